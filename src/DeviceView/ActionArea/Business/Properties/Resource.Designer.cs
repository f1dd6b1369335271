namespace DeviceView.ActionArea.Business.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resource() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DeviceView.ActionArea.Business.Properties.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to action is in progress. Wait until it is finished.
        /// </summary>
        internal static string Action_IN_Progress {
            get {
                return ResourceManager.GetString("Action_IN_Progress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The application has changed values that are not applied. Do you want to apply them?
        /// </summary>
        internal static string Applicaton_Has_ChngedValues {
            get {
                return ResourceManager.GetString("Applicaton_Has_ChngedValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply
        /// </summary>
        internal static string Apply_Action {
            get {
                return ResourceManager.GetString("Apply_Action", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel
        /// </summary>
        internal static string Cancel_Action {
            get {
                return ResourceManager.GetString("Cancel_Action", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Information
        /// </summary>
        internal static string Close_Window_Title {
            get {
                return ResourceManager.GetString("Close_Window_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The action is not possible while the control panel is active.
        /// </summary>
        internal static string Message_ControlPanelActive {
            get {
                return ResourceManager.GetString("Message_ControlPanelActive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The action is not possible while the motor is running.
        /// </summary>
        internal static string Message_MotorRunning {
            get {
                return ResourceManager.GetString("Message_MotorRunning", resourceCulture);
            }
        }
    }
}
