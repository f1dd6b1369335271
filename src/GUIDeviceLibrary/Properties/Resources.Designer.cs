namespace GUIDeviceLibrary.Properties {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou regénérez votre projet VS.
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
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GUIDeviceLibrary.Properties.Resources", typeof(Resources).Assembly);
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
        ///   Recherche une chaîne localisée semblable à Cette action peut perturber la télétransmission en cours et être source d&apos;erreurs..
        /// </summary>
        internal static string DownloadInterruption_DangerDialogBody {
            get {
                return ResourceManager.GetString("DownloadInterruption_DangerDialogBody", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource de type System.Drawing.Bitmap localisée.
        /// </summary>
        internal static System.Drawing.Bitmap ExclamBlack {
            get {
                object obj = ResourceManager.GetObject("ExclamBlack", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une ressource de type System.Drawing.Bitmap localisée.
        /// </summary>
        internal static System.Drawing.Bitmap ExclamWhite {
            get {
                object obj = ResourceManager.GetObject("ExclamWhite", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une ressource de type System.Drawing.Bitmap localisée.
        /// </summary>
        internal static System.Drawing.Bitmap Frame {
            get {
                object obj = ResourceManager.GetObject("Frame", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Continuer.
        /// </summary>
        internal static string Lbl_Btn_Continue {
            get {
                return ResourceManager.GetString("Lbl_Btn_Continue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à {0} est actuellement utilisé par un autre service, Voulez-vous forcer l&apos;envoi ou envoyer ce fichier ultérieurement ?.
        /// </summary>
        internal static string Message_CommandActiveDialogBody {
            get {
                return ResourceManager.GetString("Message_CommandActiveDialogBody", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible d&apos;ouvrir le fichier.
        /// </summary>
        internal static string Message_CommandActiveDialogFailure {
            get {
                return ResourceManager.GetString("Message_CommandActiveDialogFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Liste des fichiers en attente d&apos;envoi.
        /// </summary>
        internal static string Message_CommandActiveDialogFooter {
            get {
                return ResourceManager.GetString("Message_CommandActiveDialogFooter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nom et emplacement des fichiers.
        /// </summary>
        internal static string Message_CommandActiveDialogHeader {
            get {
                return ResourceManager.GetString("Message_CommandActiveDialogHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Attention.
        /// </summary>
        internal static string Message_CommandActiveDialogTitle {
            get {
                return ResourceManager.GetString("Message_CommandActiveDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à {0} est modifié, Êtes-vous sûr de vouloir continuer ? Cela peut perturber la communication avec le produit..
        /// </summary>
        internal static string Message_DangerDialogBody {
            get {
                return ResourceManager.GetString("Message_DangerDialogBody", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible de transfèrer les fichiers suivants.
        /// </summary>
        internal static string Message_DangerDialogFailure {
            get {
                return ResourceManager.GetString("Message_DangerDialogFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Liste des fichiers en cours de transfert.
        /// </summary>
        internal static string Message_DangerDialogFooter {
            get {
                return ResourceManager.GetString("Message_DangerDialogFooter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nom et emplacement des fichiers.
        /// </summary>
        internal static string Message_DangerDialogHeader {
            get {
                return ResourceManager.GetString("Message_DangerDialogHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ATTENTION.
        /// </summary>
        internal static string Message_DangerTitle {
            get {
                return ResourceManager.GetString("Message_DangerTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Les valeurs équipement sont différentes, voulez-vous les sauvegarder ? (actif seulement sur équipement valide).
        /// </summary>
        internal static string Message_StoreCompare {
            get {
                return ResourceManager.GetString("Message_StoreCompare", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Voulez-vous transférer vos données ?.
        /// </summary>
        internal static string Message_TryStore {
            get {
                return ResourceManager.GetString("Message_TryStore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Les valeurs équipement sont différentes, voulez-vous les téléverser ? (actif seulement sur équipement valide).
        /// </summary>
        internal static string Message_UploadCompare {
            get {
                return ResourceManager.GetString("Message_UploadCompare", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à {0} n&apos;est pas accessible, Voulez-vous forcer l&apos;envoi ou envoyer ce fichier ultérieurement ?.
        /// </summary>
        internal static string Message_WarningDialogBody {
            get {
                return ResourceManager.GetString("Message_WarningDialogBody", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le fichier suivant n&apos;a pas été trouvé..
        /// </summary>
        internal static string Message_WarningDialogFailure {
            get {
                return ResourceManager.GetString("Message_WarningDialogFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Liste des fichiers en attente d&apos;envoi.
        /// </summary>
        internal static string Message_WarningDialogFooter {
            get {
                return ResourceManager.GetString("Message_WarningDialogFooter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nom et emplacement des fichiers.
        /// </summary>
        internal static string Message_WarningDialogHeader {
            get {
                return ResourceManager.GetString("Message_WarningDialogHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Attention.
        /// </summary>
        internal static string Message_WarningTitle {
            get {
                return ResourceManager.GetString("Message_WarningTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource de type System.Drawing.Bitmap localisée.
        /// </summary>
        internal static System.Drawing.Bitmap PaperFrame {
            get {
                object obj = ResourceManager.GetObject("PaperFrame", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cette action peut perturber la communication avec le produit et risque de déprogrammer l&apos;appareil.
        ///Êtes-vous sûr de vouloir continuer ?.
        /// </summary>
        internal static string Transfer_DangerDialogBody {
            get {
                return ResourceManager.GetString("Transfer_DangerDialogBody", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à {0} est modifié, Êtes-vous sûr de vouloir continuer ? Voulez vous forcer la sauvegarde ?.
        /// </summary>
        internal static string Transfer_DangerDialogHeader {
            get {
                return ResourceManager.GetString("Transfer_DangerDialogHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Interruption du transfert.
        /// </summary>
        internal static string Transfer_DangerTransferInterruptionFailure {
            get {
                return ResourceManager.GetString("Transfer_DangerTransferInterruptionFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mettre à jour l&apos;identification.
        /// </summary>
        internal static string UpdateIdentifyButton {
            get {
                return ResourceManager.GetString("UpdateIdentifyButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lecture...
        /// </summary>
        internal static string UpdateIdentifyButtonInProgress {
            get {
                return ResourceManager.GetString("UpdateIdentifyButtonInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cette action peut perturber la communication avec le produit.
        ///Êtes-vous sûr de vouloir continuer ?.
        /// </summary>
        internal static string UploadInterruption_DangerDialogBody {
            get {
                return ResourceManager.GetString("UploadInterruption_DangerDialogBody", resourceCulture);
            }
        }
    }
}
