using System;

namespace CommonDomain.HelpManager.Common
{
    /// <summary>
    /// Defines the static fields of Help manager
    /// </summary>
    public class Constants
    {
        #region Help Manager Port
        /// <summary>
        /// GUIManager Port Id
        /// </summary>
        public const string _GUIMANAGER_PORT_ID = "GUIManagerPort";

        /// <summary>
        /// Parameter Port Id
        /// </summary>
        public const string _PARAMETER_MANAGER_PORT_ID = "HelpBrickPm";

        /// <summary>
        /// Help Port Id
        /// </summary>
        public const string _HELP_MANAGER_PORT_ID = "HelpManagerPort";
        #endregion

        #region Exception
        /// <summary>
        /// The owner
        /// </summary>
        public const string _EXCEPTION_OWNER = "owner";

        /// <summary>
        /// I parameter port
        /// </summary>
        public const string _EXCEPTION_PARAMETERPORT = "IParameterPort";
        #endregion

        #region Attributes
        /// <summary>
        /// The _HELPFILE_ATTRIBUTE_ID
        /// </summary>
        public const string _HELPFILE_ATTRIBUTE_ID = "HelpFile";

        /// <summary>
        /// The _HELPCONTEXT_ATTRIBUTE_ID
        /// </summary>
        public const string _HELPCONTEXT_ATTRIBUTE_ID = "HelpContext";

        /// <summary>
        /// The _NAVIGATION_TYPE_ATTRIBUTE_ID
        /// </summary>
        public const string _NAVIGATION_TYPE_ATTRIBUTE_ID = "NavigationType";

        /// <summary>
        /// The _HELP_IDENTIFIER
        /// </summary>
        public const string _HELP_IDENTIFIER = "Help::HelpIdentifier";

        /// <summary>
        /// The _HELP_FULLINFORMATION_ID
        /// </summary>
        public const string _HELP_FULLINFORMATION_ID = "HelpContext::HelpTopic::";

        /// <summary>
        /// The _HELPMODEL_ID
        /// </summary>
        public const string _HELPMODEL_ID = "Help";

        /// <summary>
        /// The _NAVIGATION_TYPE_TOPICID
        /// </summary>
        public const uint _NAVIGATION_TYPE_TOPICID = 0;

        /// <summary>
        /// The _NAVIGATION_TYPE_TOPIC
        /// </summary>
        public const uint _NAVIGATION_TYPE_TOPIC = 1;

        /// <summary>
        /// The _NAVIGATION_TYPE_NAMEDDEST
        /// </summary>
        public const uint _NAVIGATION_TYPE_NAMEDDEST = 2;

        /// <summary>
        /// The _NAVIGATION_TYPE_PAGENO
        /// </summary>
        public const uint _NAVIGATION_TYPE_PAGENO = 3;
        #endregion

        #region File Type
        /// <summary>
        /// The _MIME_TYPE
        /// </summary>
        public const string _MIME_TYPE = "application/octetstream";

        /// <summary>
        /// The _MIME_TYPE_REGISTRYKEY
        /// </summary>
        public const string _MIME_TYPE_REGISTRYKEY = "Content Type";

        /// <summary>
        /// The _ACROBAT_EXE
        /// </summary>
        public const string _ACROBAT_EXE = "AcroRd32.exe";
        #endregion

        #region  Topicid

        /// <summary>
        /// The _HHID
        /// </summary>
        public const string _HHID = "HHID";
        #endregion
        /// <summary>
        /// The _FILE_TYPE_PDF
        /// </summary>
        public const string _FILE_TYPE_PDF = "application/pdf";

        /// <summary>
        /// The _FILE_TYPE_CHM
        /// </summary>
        public const string _FILE_TYPE_CHM = "application/chm";

        /// <summary>
        /// The _MENU_ELEMENT_DEVICE
        /// </summary>
        public const string _MENU_ELEMENT_DEVICE = "Device";

        /// <summary>
        /// The _MENU_ELEMENT_ID
        /// </summary>
        public const string _MENU_ELEMENT_ID = "ID";

        /// <summary>
        /// The _MENU_ELEMENT_DISPLAYNAME
        /// </summary>
        public const string _MENU_ELEMENT_DISPLAYNAME = "DisplayName";

        /// <summary>
        /// The _MENU_ELEMENT_MIMETYPE
        /// </summary>
        public const string _MENU_ELEMENT_MIMETYPE = "MimeType";

        /// <summary>
        /// The _MENU_ELEMENT_PATH
        /// </summary>
        public const string _MENU_ELEMENT_PATH = "Path";

        /// <summary>
        /// The _MENU_ELEMENT_LANGUAGECODE
        /// </summary>
        public const string _MENU_ELEMENT_LANGUAGECODE = "LanguageCode";

        /// <summary>
        /// The _MENU_ELEMENT_LOCALIZEDINFO
        /// </summary>
        public const string _MENU_ELEMENT_LOCALIZEDINFO = "LocalizedInfo";

        /// <summary>
        /// The HHID spliter
        /// </summary>
        public const string _HHID_SPLITTER = "::";

        /// <summary>
        /// The HHID delimiter
        /// </summary>
        public const Char _HHID_DELIMITER = ';';

        #region Adobe DDE related parameters
        /// <summary>
        /// The DDE Service
        /// </summary>
        public const string DDE_SERVICE_ID = "Acroview";

        /// <summary>
        /// The DDE Topic
        /// </summary>
        public const string DDE_TOPIC_ID = "Control";

        /// <summary>
        /// The open command
        /// </summary>
        public const string CMD_DOC_OPEN = "[DocOpen(\"{0}\")]";
        #endregion

        #region Adobe GOTO Destination
        /// <summary>
        /// The Goto NameDest
        /// </summary>
        public const string CMD_GOTO_NAMEDDEST = "[DocGoToNameDest(\"{0}\",\"{1}\")]";

        /// <summary>
        /// The Goto PageNo
        /// </summary>
        public const string CMD_GOTO_PAGENO = "[DocGoTo(\"{0}\",\"{1}\")]";
        #endregion

        /// <summary>
        /// The extra data PM model
        /// </summary>
        public const string EXTRA_DATA_PM_MODEL = "ExtraDataPM";

        /// <summary>
        /// The grid column attribute mapping configuration
        /// </summary>
        public const string GRID_COLUMN_ATTRIBUTE_MAPPING_CONFIG = "GridColumnAttributeMapping";

        /// <summary>
        /// The mapped help context column
        /// </summary>
        public const string MAPPED_HELP_CONTEXT_COLUMN = "MappedHelpContext";

        /// <summary>
        /// The mapped code column
        /// </summary>
        public const string MAPPED_CODE_COLUMN = "MappedCode";

        /// <summary>
        /// Windows messages
        /// </summary>
        public enum WindowsMessages
        {
            /// <summary>
            /// Key down message
            /// </summary>
            WM_KEYDOWN = 0x100,
        }
    }
}
