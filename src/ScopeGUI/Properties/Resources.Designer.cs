namespace ScopeGUI.Properties {
    /// <summary>
    ///   Classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ScopeGUI.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Comma seperated files (*.csv)|*.csv.
        /// </summary>
        internal static string CopyTrace_Filter {
            get {
                return ResourceManager.GetString("CopyTrace_Filter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DeviceParameterMgr is null..
        /// </summary>
        internal static string Exception_DevicePMNull {
            get {
                return ResourceManager.GetString("Exception_DevicePMNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Runtime Error: There is no DockPanel is defined for controling your Event Viewer, OutputWindows, Toolboxs... etc .
        /// </summary>
        internal static string Exception_DialogPanelNotDefined {
            get {
                return ResourceManager.GetString("Exception_DialogPanelNotDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à  //TODO+++++ Retourner les messages en PMessage !.
        /// </summary>
        internal static string Exception_DialogPanelNotDefined1 {
            get {
                return ResourceManager.GetString("Exception_DialogPanelNotDefined1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Export trace data failed.
        /// </summary>
        internal static string Exception_ExportTrace_Failed {
            get {
                return ResourceManager.GetString("Exception_ExportTrace_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Import trace data failed: .
        /// </summary>
        internal static string Exception_ImportTrace_Failed {
            get {
                return ResourceManager.GetString("Exception_ImportTrace_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Invalid .trc format or all traces are not used.
        /// </summary>
        internal static string Exception_ImportTrace_InvalidFile {
            get {
                return ResourceManager.GetString("Exception_ImportTrace_InvalidFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à No available channel inside the oscilloscope..
        /// </summary>
        internal static string Exception_NoFreeChannel {
            get {
                return ResourceManager.GetString("Exception_NoFreeChannel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à One of the arguments is null..
        /// </summary>
        internal static string Exception_NullArgs {
            get {
                return ResourceManager.GetString("Exception_NullArgs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Device type mismatch..
        /// </summary>
        internal static string Exception_OpenConfig_DeviceMisMatch {
            get {
                return ResourceManager.GetString("Exception_OpenConfig_DeviceMisMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Open configuration file failed..
        /// </summary>
        internal static string Exception_OpenConfig_Failed {
            get {
                return ResourceManager.GetString("Exception_OpenConfig_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Invalid configuration file format or file not compatible with current Oscilloscope..
        /// </summary>
        internal static string Exception_OpenConfig_InvalidFile {
            get {
                return ResourceManager.GetString("Exception_OpenConfig_InvalidFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Save configuration was failed =&gt;.
        /// </summary>
        internal static string Exception_SaveConfig_Failed {
            get {
                return ResourceManager.GetString("Exception_SaveConfig_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Save configuration was failed =&gt;.
        /// </summary>
        internal static string Exception_SaveConfig_Failed1 {
            get {
                return ResourceManager.GetString("Exception_SaveConfig_Failed1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Can't save configuration file because read only attribute present in the file..
        /// </summary>
        internal static string Exception_SaveConfig_FileReadOnly {
            get {
                return ResourceManager.GetString("Exception_SaveConfig_FileReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Save trace data failed: .
        /// </summary>
        internal static string Exception_SaveTraces_Failed {
            get {
                return ResourceManager.GetString("Exception_SaveTraces_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ScopePM is null..
        /// </summary>
        internal static string Exception_ScopePMNull {
            get {
                return ResourceManager.GetString("Exception_ScopePMNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Unauthorized access no rights to save this file..
        /// </summary>
        internal static string Exception_UnAuthorisedFileAccess {
            get {
                return ResourceManager.GetString("Exception_UnAuthorisedFileAccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Date time.
        /// </summary>
        internal static string Export_DateTime {
            get {
                return ResourceManager.GetString("Export_DateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Device Name:.
        /// </summary>
        internal static string Export_DeviceName {
            get {
                return ResourceManager.GetString("Export_DeviceName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Time.
        /// </summary>
        internal static string Export_Time {
            get {
                return ResourceManager.GetString("Export_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Trace data.
        /// </summary>
        internal static string Export_TraceData {
            get {
                return ResourceManager.GetString("Export_TraceData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The following Devices:\t.
        /// </summary>
        internal static string Export_UsedDevices {
            get {
                return ResourceManager.GetString("Export_UsedDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Value.
        /// </summary>
        internal static string Export_Value {
            get {
                return ResourceManager.GetString("Export_Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Value.
        /// </summary>
        internal static string Export_Value1 {
            get {
                return ResourceManager.GetString("Export_Value1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Comment.
        /// </summary>
        internal static string Export_XL_Comment {
            get {
                return ResourceManager.GetString("Export_XL_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Computer Name.
        /// </summary>
        internal static string Export_XL_ComputerName {
            get {
                return ResourceManager.GetString("Export_XL_ComputerName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Device Name.
        /// </summary>
        internal static string Export_XL_DeviceName {
            get {
                return ResourceManager.GetString("Export_XL_DeviceName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Parameter.
        /// </summary>
        internal static string Export_XL_Parameter {
            get {
                return ResourceManager.GetString("Export_XL_Parameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Used Devices.
        /// </summary>
        internal static string Export_XL_UsedDevices {
            get {
                return ResourceManager.GetString("Export_XL_UsedDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à time (ms).
        /// </summary>
        internal static string Label_AxisXUnit {
            get {
                return ResourceManager.GetString("Label_AxisXUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Current Configuration / Parameters file already exists, Do you want to over write ?.
        /// </summary>
        internal static string Message_ConfigOverwrite {
            get {
                return ResourceManager.GetString("Message_ConfigOverwrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à You are about to reset all your traces.
        ///Do you want to continue ?.
        /// </summary>
        internal static string Message_DeleteAllTraces {
            get {
                return ResourceManager.GetString("Message_DeleteAllTraces", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à  Trigger Link Can only have two values: Linked / UnLinked. .
        /// </summary>
        internal static string Message_DTMTriggerLinks {
            get {
                return ResourceManager.GetString("Message_DTMTriggerLinks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Trigger modes can only have two values: AUTO/ SINGLE.
        /// </summary>
        internal static string Message_DTMTriggerModes {
            get {
                return ResourceManager.GetString("Message_DTMTriggerModes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à  Trigger Types Can either be Rising or Falling. .
        /// </summary>
        internal static string Message_DTMTriggerTypes {
            get {
                return ResourceManager.GetString("Message_DTMTriggerTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Do you want to save the configuration and trace settings ?.
        /// </summary>
        internal static string Message_Save_Scope_Configuration_Trace {
            get {
                return ResourceManager.GetString("Message_Save_Scope_Configuration_Trace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Delete all traces.
        /// </summary>
        internal static string Message_Title_DeleteAllTrace {
            get {
                return ResourceManager.GetString("Message_Title_DeleteAllTrace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Error.
        /// </summary>
        internal static string Message_Title_Error {
            get {
                return ResourceManager.GetString("Message_Title_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Info.
        /// </summary>
        internal static string Message_Title_Info {
            get {
                return ResourceManager.GetString("Message_Title_Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Information.
        /// </summary>
        internal static string Message_Title_Information {
            get {
                return ResourceManager.GetString("Message_Title_Information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Warning.
        /// </summary>
        internal static string Message_Title_Warning {
            get {
                return ResourceManager.GetString("Message_Title_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Invalid file name and file format is not compatible for current configuration countinue with file extension (.cnf) have been done..
        /// </summary>
        internal static string Scope_WrongExtension {
            get {
                return ResourceManager.GetString("Scope_WrongExtension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Scope Configuration(*.sco)|*.sco.
        /// </summary>
        internal static string ScopeConfig_FileFilter {
            get {
                return ResourceManager.GetString("ScopeConfig_FileFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Untitled.
        /// </summary>
        internal static string Setting_Untitled_FileName {
            get {
                return ResourceManager.GetString("Setting_Untitled_FileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Trace(1).
        /// </summary>
        internal static string Setting_Untitled_TraceFileName {
            get {
                return ResourceManager.GetString("Setting_Untitled_TraceFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Excel Workbook (*.XLS)|*.XLS.
        /// </summary>
        internal static string TraceExport_FileFilter {
            get {
                return ResourceManager.GetString("TraceExport_FileFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Untitled Image.
        /// </summary>
        internal static string TraceImage_FileName {
            get {
                return ResourceManager.GetString("TraceImage_FileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Trace Configuration(*.trc)|*.trc.
        /// </summary>
        internal static string TraceImport_FileFilter {
            get {
                return ResourceManager.GetString("TraceImport_FileFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à  Do you want to apply these configuration and change channel variation type. .
        /// </summary>
        internal static string USER_CONFIRMATION_ON_TYPE_CHANGE {
            get {
                return ResourceManager.GetString("USER_CONFIRMATION_ON_TYPE_CHANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à  Channel variation type.
        /// </summary>
        internal static string USER_CONFIRMATION_ON_TYPE_CHANGE_TITLE {
            get {
                return ResourceManager.GetString("USER_CONFIRMATION_ON_TYPE_CHANGE_TITLE", resourceCulture);
            }
        }
    }
}
