namespace CommonDomain.HelpManager.Common
{
    /// <summary>
    /// Constants class
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Windows messages handled by the help filter.
        /// </summary>
        public enum WindowsMessages
        {
            /// <summary>
            /// WM_KEYDOWN
            /// </summary>
            WM_KEYDOWN = 0x100
        }

        /// <summary>
        /// This is not used by developer
        /// </summary>
        public const string _GUIMANAGER_PORT_ID = "GUIManagerPort";

        /// <summary>
        /// Port ID of the parameters manager.
        /// </summary>
        public const string _PARAMETER_MANAGER_PORT_ID = "ParametersManager";

        /// <summary>
        /// Port ID when constructing Help HMI Port.
        /// </summary>
        public const string _HELP_MANAGER_PORT_ID = "HelpManagerPort";

        /// <summary>
        /// Owner string - Used in SCO file
        /// </summary>
        public const string _EXCEPTION_OWNER = "owner";

        /// <summary>
        /// IParameterPort - Used in SCO file
        /// </summary>
        public const string _EXCEPTION_PARAMETERPORT = "IParameterPort";

        /// <summary>
        /// This is the attribute ID used in SCO file.
        /// </summary>
        public const string _HELPFILE_ATTRIBUTE_ID = "HelpFile";

        /// <summary>
        /// This is the attribute ID used in SCO file.
        /// </summary>
        public const string _HELPCONTEXT_ATTRIBUTE_ID = "HelpContext";

        /// <summary>
        /// This is the attribute ID used in SCO file.
        /// </summary>
        public const string _NAVIGATION_TYPE_ATTRIBUTE_ID = "NavigationType";

        /// <summary>
        /// HMI Help Identifier for retrieving Help Information
        /// </summary>
        public const string _HELP_IDENTIFIER = "Help::HelpIdentifier";

        /// <summary>
        /// Help Full Information Identifier for retrieving Help Information
        /// </summary>
        public const string _HELP_FULLINFORMATION_ID = "HelpContext::HelpTopic::";

        /// <summary>
        /// This is the model ID used in SCO file.
        /// </summary>
        public const string _HELPMODEL_ID = "Help";

        /// <summary>
        /// Navigation type = Topic ID
        /// </summary>
        public const uint _NAVIGATION_TYPE_TOPICID = 0;

        /// <summary>
        /// Navigation type = Topic 
        /// </summary>
        public const uint _NAVIGATION_TYPE_TOPIC = 1;

        /// <summary>
        /// Navigation type = Named Dest
        /// </summary>
        public const uint _NAVIGATION_TYPE_NAMEDDEST = 2;

        /// <summary>
        /// Navigation type = Page number
        /// </summary>
        public const uint _NAVIGATION_TYPE_PAGENO = 3;

        /// <summary>
        /// If the mime type of the help file can't be determined.
        /// </summary>
        public const string _MIME_TYPE = "application/octetstream";

        /// <summary>
        /// Key string in registry to retrieve mime type.
        /// </summary>
        public const string _MIME_TYPE_REGISTRYKEY = "Content Type";

        /// <summary>
        /// ACROBAT_EXE (AcroRd32.exe)
        /// </summary>
        public const string _ACROBAT_EXE = "AcroRd32.exe";

        /// <summary>
        /// Attribute label to specify CHM (windows help file) or PDF
        /// </summary>
        public const string _HHID = "HHID";

        /// <summary>
        /// File type PDF.
        /// </summary>
        public const string _FILE_TYPE_PDF = "application/pdf";

        /// <summary>
        /// File type CHM.
        /// </summary>
        public const string _FILE_TYPE_CHM = "application/chm";

        /// <summary>
        /// Menu element: device.
        /// </summary>
        public const string _MENU_ELEMENT_DEVICE = "Device";

        /// <summary>
        /// Menu element: identifier.
        /// </summary>
        public const string _MENU_ELEMENT_ID = "ID";

        /// <summary>
        /// Menu element: display name.
        /// </summary>
        public const string _MENU_ELEMENT_DISPLAYNAME = "DisplayName";

        /// <summary>
        /// Menu element: mime type.
        /// </summary>
        public const string _MENU_ELEMENT_MIMETYPE = "MimeType";

        /// <summary>
        /// Menu element: path.
        /// </summary>
        public const string _MENU_ELEMENT_PATH = "Path";

        /// <summary>
        /// Menu element: language code.
        /// </summary>
        public const string _MENU_ELEMENT_LANGUAGECODE = "LanguageCode";

        /// <summary>
        /// Menu element: localized information.
        /// </summary>
        public const string _MENU_ELEMENT_LOCALIZEDINFO = "LocalizedInfo";

        /// <summary>
        /// This is used in parsing - HMIHelpIdenfier::HelpFile, HMIHelpIdenfier::HelpContext, HMIHelpIdenfier::NavigationType
        /// </summary>
        public const string _HHID_SPLITTER = "::";

        /// <summary>
        /// This is used to decode HHID value
        /// </summary>
        public const char _HHID_DELIMITER = ';';

        #region DDE Request constants
        /// <summary>
        /// DDE Service ID
        /// </summary>
        public const string DDE_SERVICE_ID = "Acroview";

        /// <summary>
        /// DDE Topic ID
        /// </summary>
        public const string DDE_TOPIC_ID = "Control";

        /// <summary>
        /// Command to open a document. This command has format parameter for the complete file path
        /// </summary>
        public const string CMD_DOC_OPEN = @"[DocOpen(""{0}"")]";

        /// <summary>
        /// Command to go to named destination. This command has format parameters for the 
        /// complete file path (first one) and named destination label (second parameter)
        /// </summary>
        public const string CMD_GOTO_NAMEDDEST = @"[DocGoToNameDest(""{0}"",""{1}"")]";

        /// <summary>
        /// Command to go to a page number. This command has format parameters for the 
        /// complete file path (first one) and page number (second parameter)
        /// </summary>
        public const string CMD_GOTO_PAGENO = @"[DocGoTo(""{0}"",""{1}"")]";

        #endregion DDE Request constants

        /// <summary>
        /// Model extra data pm
        /// </summary>
        public const string EXTRA_DATA_PM_MODEL = "ExtraDataPM";
        
        /// <summary>
        /// grid column attribute mapping grid attribute 
        /// </summary>
        public const string GRID_COLUMN_ATTRIBUTE_MAPPING_CONFIG = "GridColumnAttributeMapping";
        
        /// <summary>
        /// mapped help context column name
        /// </summary>
        public const string MAPPED_HELP_CONTEXT_COLUMN = "MappedHelpContext";
        
        /// <summary>
        /// mapped code column name 
        /// </summary>
        public const string MAPPED_CODE_COLUMN = "MappedCode";
    }
}
