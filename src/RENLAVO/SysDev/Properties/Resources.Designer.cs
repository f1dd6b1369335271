namespace RENLAVO.SysDev.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RENLAVO.SysDev.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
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
        ///   Looks up a localized string similar to The connection with the device has been lost.
        /// </summary>
        internal static string CONNECTION_LOST {
            get {
                return ResourceManager.GetString("CONNECTION_LOST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The connection with the device has been lost. The changes not applied to the device are kept in the project.
        /// </summary>
        internal static string CONNECTION_LOST_WHEN_NON_APPLIED_CHANGES {
            get {
                return ResourceManager.GetString("CONNECTION_LOST_WHEN_NON_APPLIED_CHANGES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The device cannot be disconnected while a command is active. Stop the command first.
        /// </summary>
        internal static string DISCONNECT_REFUSED_DURING_COMMAND_ACTIVE_MESSAGE {
            get {
                return ResourceManager.GetString("DISCONNECT_REFUSED_DURING_COMMAND_ACTIVE_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disconnect refused
        /// </summary>
        internal static string DISCONNECT_REFUSED_DURING_COMMAND_ACTIVE_TITLE {
            get {
                return ResourceManager.GetString("DISCONNECT_REFUSED_DURING_COMMAND_ACTIVE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The device cannot be disconnected during a scope acquisition. Stop the acquisition first.
        /// </summary>
        internal static string DISCONNECT_REFUSED_DURING_SCOPE_ACQUISITION_MESSAGE {
            get {
                return ResourceManager.GetString("DISCONNECT_REFUSED_DURING_SCOPE_ACQUISITION_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disconnect refused
        /// </summary>
        internal static string DISCONNECT_REFUSED_DURING_SCOPE_ACQUISITION_TITLE {
            get {
                return ResourceManager.GetString("DISCONNECT_REFUSED_DURING_SCOPE_ACQUISITION_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The DTM is offline.
        /// </summary>
        internal static string DTM_IS_OFFLINE {
            get {
                return ResourceManager.GetString("DTM_IS_OFFLINE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Another DTM is already in synchronized mode with this device.
        /// </summary>
        internal static string MESSAGE_ANOTHER_DTM_IN_SYNC_MODE {
            get {
                return ResourceManager.GetString("MESSAGE_ANOTHER_DTM_IN_SYNC_MODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disconnecting...
        /// </summary>
        internal static string MESSAGE_DISCONNECTING {
            get {
                return ResourceManager.GetString("MESSAGE_DISCONNECTING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The configuration of the project will be downloaded to the device. Do you want to continue?
        /// </summary>
        internal static string MESSAGE_DOWNLOAD_CONFIRMATION {
            get {
                return ResourceManager.GetString("MESSAGE_DOWNLOAD_CONFIRMATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Download confirmation
        /// </summary>
        internal static string MESSAGE_DOWNLOAD_CONFIRMATION_TITLE {
            get {
                return ResourceManager.GetString("MESSAGE_DOWNLOAD_CONFIRMATION_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The device could not be identified.
        /// </summary>
        internal static string MESSAGE_IDENTIFICATION_ERROR {
            get {
                return ResourceManager.GetString("MESSAGE_IDENTIFICATION_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Identification
        /// </summary>
        internal static string MESSAGE_IDENTIFICATION_TITLE {
            get {
                return ResourceManager.GetString("MESSAGE_IDENTIFICATION_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file could not be imported.
        /// </summary>
        internal static string MESSAGE_IMPORT_ERROR {
            get {
                return ResourceManager.GetString("MESSAGE_IMPORT_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import error
        /// </summary>
        internal static string MESSAGE_IMPORT_ERROR_TITLE {
            get {
                return ResourceManager.GetString("MESSAGE_IMPORT_ERROR_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The topology of the device is not consistent with the topology of the project.
        /// </summary>
        internal static string MESSAGE_TOPOLOGY_IS_NOT_CONSTISTENT {
            get {
                return ResourceManager.GetString("MESSAGE_TOPOLOGY_IS_NOT_CONSTISTENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The configuration of the device will be uploaded to the project. Do you want to continue?
        /// </summary>
        internal static string MESSAGE_UPLOAD_CONFIRMATION {
            get {
                return ResourceManager.GetString("MESSAGE_UPLOAD_CONFIRMATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload confirmation
        /// </summary>
        internal static string MESSAGE_UPLOAD_CONFIRMATION_TITLE {
            get {
                return ResourceManager.GetString("MESSAGE_UPLOAD_CONFIRMATION_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None
        /// </summary>
        internal static string SCOPE_STATE_NONE {
            get {
                return ResourceManager.GetString("SCOPE_STATE_NONE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ready
        /// </summary>
        internal static string SCOPE_STATE_READY {
            get {
                return ResourceManager.GetString("SCOPE_STATE_READY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stopped
        /// </summary>
        internal static string SCOPE_STATE_STOPPED {
            get {
                return ResourceManager.GetString("SCOPE_STATE_STOPPED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Triggering
        /// </summary>
        internal static string SCOPE_STATE_TRIGGERING {
            get {
                return ResourceManager.GetString("SCOPE_STATE_TRIGGERING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waiting
        /// </summary>
        internal static string SCOPE_STATE_WAITING {
            get {
                return ResourceManager.GetString("SCOPE_STATE_WAITING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No channel of the scope records a parameter of the device: choose a channel before starting the acquisition.
        /// </summary>
        internal static string SCOPE_NO_CHANNEL {
            get {
                return ResourceManager.GetString("SCOPE_NO_CHANNEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The scope configuration of the device {1} in slot {0} failed.
        /// </summary>
        internal static string SCOPE_SYSTEM_CONFIGURE_SCOPE_FAILED {
            get {
                return ResourceManager.GetString("SCOPE_SYSTEM_CONFIGURE_SCOPE_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This function is supported only in synchronized mode.
        /// </summary>
        internal static string SUPPORTED_ONLY_IN_SYNCHRONIZED {
            get {
                return ResourceManager.GetString("SUPPORTED_ONLY_IN_SYNCHRONIZED", resourceCulture);
            }
        }
    }
}
