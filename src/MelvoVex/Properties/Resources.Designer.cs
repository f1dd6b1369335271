#pragma warning disable 1591

namespace MelvoVex.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MelvoVex.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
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
        ///   Looks up a localized string similar to Save custom avatar
        /// </summary>
        internal static string Save_Custom_Avatar_Text {
            get {
                return ResourceManager.GetString("Save_Custom_Avatar_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enter the custom avatar name
        /// </summary>
        internal static string Enter_Custom_Avatar_Name_Text {
            get {
                return ResourceManager.GetString("Enter_Custom_Avatar_Name_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The custom avatar was saved successfully.
        /// </summary>
        internal static string Custom_Avatar_Saved_Successfully_Text {
            get {
                return ResourceManager.GetString("Custom_Avatar_Saved_Successfully_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The custom avatar could not be saved.
        /// </summary>
        internal static string Custom_Avatar_Not_Saved_Successfully_Text {
            get {
                return ResourceManager.GetString("Custom_Avatar_Not_Saved_Successfully_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Position
        /// </summary>
        internal static string Label_Position {
            get {
                return ResourceManager.GetString("Label_Position", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Device type
        /// </summary>
        internal static string Label_DeviceType {
            get {
                return ResourceManager.GetString("Label_DeviceType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Name tag
        /// </summary>
        internal static string Label_NameTag {
            get {
                return ResourceManager.GetString("Label_NameTag", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reference
        /// </summary>
        internal static string Label_Reference {
            get {
                return ResourceManager.GetString("Label_Reference", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Avatar location
        /// </summary>
        internal static string Label_AvatarLocation {
            get {
                return ResourceManager.GetString("Label_AvatarLocation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Safety group
        /// </summary>
        internal static string Label_SafetyGroup {
            get {
                return ResourceManager.GetString("Label_SafetyGroup", resourceCulture);
            }
        }
    }
}
