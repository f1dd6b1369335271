namespace AladdinDrivePanelPresenters.Properties {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AladdinDrivePanelPresenters.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   En utilisant cette classe de ressource fortement typée, remplacez la propriété CurrentUICulture du thread
        ///   actuel pour toutes les recherches de ressource effectuées.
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
        
        internal static string Label_FileDownloadComplete {
            get {
                return ResourceManager.GetString("Label_FileDownloadComplete", resourceCulture);
            }
        }
        
        internal static string Label_FileValidationFailed {
            get {
                return ResourceManager.GetString("Label_FileValidationFailed", resourceCulture);
            }
        }
        
        internal static string Label_ValidatingFile {
            get {
                return ResourceManager.GetString("Label_ValidatingFile", resourceCulture);
            }
        }
        
        internal static string Message_DownloadIsNotPossibleInCurrentState {
            get {
                return ResourceManager.GetString("Message_DownloadIsNotPossibleInCurrentState", resourceCulture);
            }
        }
        
        internal static string Message_DownloadTitle {
            get {
                return ResourceManager.GetString("Message_DownloadTitle", resourceCulture);
            }
        }
        
        internal static string Message_File_Transfer {
            get {
                return ResourceManager.GetString("Message_File_Transfer", resourceCulture);
            }
        }
        
        internal static string Message_Firmware_FileTransfer_Failed {
            get {
                return ResourceManager.GetString("Message_Firmware_FileTransfer_Failed", resourceCulture);
            }
        }
        
        internal static string Message_Firmware_FileTransfer_Succesful {
            get {
                return ResourceManager.GetString("Message_Firmware_FileTransfer_Succesful", resourceCulture);
            }
        }
        
        internal static string Message_FirmwareDownloadFailed_ValidationFailed {
            get {
                return ResourceManager.GetString("Message_FirmwareDownloadFailed_ValidationFailed", resourceCulture);
            }
        }
        
        internal static string Message_Title_FileTransfer {
            get {
                return ResourceManager.GetString("Message_Title_FileTransfer", resourceCulture);
            }
        }
    }
}
