namespace AladdinDrivePanels.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings and images.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AladdinDrivePanels.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static System.Drawing.Bitmap ethernet {
            get {
                object obj = ResourceManager.GetObject("ethernet", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ethernet_b {
            get {
                object obj = ResourceManager.GetObject("ethernet_b", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Message_Connected_to_Server {
            get {
                return ResourceManager.GetString("Message_Connected_to_Server", resourceCulture);
            }
        }
        
        internal static string Message_Connection_to_server_failed {
            get {
                return ResourceManager.GetString("Message_Connection_to_server_failed", resourceCulture);
            }
        }
        
        internal static string Message_Download_Failed {
            get {
                return ResourceManager.GetString("Message_Download_Failed", resourceCulture);
            }
        }
        
        internal static string Message_Download_Successful {
            get {
                return ResourceManager.GetString("Message_Download_Successful", resourceCulture);
            }
        }
        
        internal static string Message_Downloading_firmware_package {
            get {
                return ResourceManager.GetString("Message_Downloading_firmware_package", resourceCulture);
            }
        }
        
        internal static string Message_Sync_With_Catalog {
            get {
                return ResourceManager.GetString("Message_Sync_With_Catalog", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap modbus {
            get {
                object obj = ResourceManager.GetObject("modbus", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap modbus_b {
            get {
                object obj = ResourceManager.GetObject("modbus_b", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap profibus {
            get {
                object obj = ResourceManager.GetObject("profibus", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap profibus_b {
            get {
                object obj = ResourceManager.GetObject("profibus_b", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap profinet {
            get {
                object obj = ResourceManager.GetObject("profinet", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap profinet_b {
            get {
                object obj = ResourceManager.GetObject("profinet_b", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
