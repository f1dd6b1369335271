namespace ArchitectureLayer.Properties {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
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
        ///   Retourne l'instance de ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArchitectureLayer.Properties.Resources", typeof(Resources).Assembly);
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
        ///   Recherche une chaîne localisée semblable à STIP DataStorage.
        /// </summary>
        internal static string CLOSURE_BOX_TITLE {
            get {
                return ResourceManager.GetString("CLOSURE_BOX_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Souhaitez vous sauvegarder le domaine courant ?.
        /// </summary>
        internal static string CLOSURE_WARNING_MESSAGE {
            get {
                return ResourceManager.GetString("CLOSURE_WARNING_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à {0},
        ///Problème de cyber-sécurité et contrôle d’intégrité des fichiers.
        ///Le processus {0} n’a pas pu démarrer.
        ///En cas de récurrence, merci de contacter le support..
        /// </summary>
        internal static string CYBERSECURITY_ERROR {
            get {
                return ResourceManager.GetString("CYBERSECURITY_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Error during loading of data %1 %2 : %3.
        /// </summary>
        internal static string ERROR_DURING_LOADING_OF_DATA {
            get {
                return ResourceManager.GetString("ERROR_DURING_LOADING_OF_DATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Error during loading of data %1 %2 : %3.
        ///FullId:%4.
        /// </summary>
        internal static string ERROR_DURING_LOADING_OF_DATA_FULLID {
            get {
                return ResourceManager.GetString("ERROR_DURING_LOADING_OF_DATA_FULLID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The data version (%1) is greater than the maximum data version here (%2), some information might be lost...
        /// </summary>
        internal static string EXCEPTION_DATA_VERSION_GREATER {
            get {
                return ResourceManager.GetString("EXCEPTION_DATA_VERSION_GREATER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Security Error: DataCompatibilityVersion exceeded - The data version (%1) is greater than the maximum data version here (%2).
        /// </summary>
        internal static string EXCEPTION_SAVEDDATA_VERSION_TOO_BIG {
            get {
                return ResourceManager.GetString("EXCEPTION_SAVEDDATA_VERSION_TOO_BIG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le projet actuel n&apos;est pas en cohérence avec votre outil de configuration. 
        ///Veuillez vous rapprocher de l&apos;équipe support pour recevoir la mise à jour..
        /// </summary>
        internal static string PLEASE_DOWNLOAD_DTM_MESSAGE {
            get {
                return ResourceManager.GetString("PLEASE_DOWNLOAD_DTM_MESSAGE", resourceCulture);
            }
        }
    }
}
