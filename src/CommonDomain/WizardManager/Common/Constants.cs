/*
 * Gathers the constants of the wizard manager: port ids used in the brick's port attributes,
 * schema file paths, and the attribute names read from wizard configurations and their parameters.
 * It also holds the path segment ids used to split an attribute path, the accepted page-type and
 * help-navigator strings, and argument names passed to exceptions.
 */
namespace CommonDomain.WizardManager.Common
{
    /// <summary>
    /// Internal, so these names are visible only inside this assembly.
    /// </summary>
    internal class Constants
    {
        #region ATTRIBUTES

        public const string _WIZARD_MANAGER_ID = "WizardManager";
        public const string _GUIMANAGER_PORT_ID = "GUIManagerPort";
        public const string _DEPENDENCY_ENGINE_PORT_ID = "DependenciesEngine";
        public const string _PARAMETER_MANAGER_PORT_ID = "ParametersManager";
        /// <summary>
        /// The ConsumedPort and ProvidedPort attributes in WizardManagerBrick refer to these ids.
        /// </summary>
        public const string _WIZARD_MANAGER_PORT_ID = "WizardPort";

        public const string _DEPENDENCIES_XML_VALIDATION_SCHEMA_NAME = ".\\data\\Schemas\\CommonFmk\\CommonDomain\\DependeciesEngine\\Dependencies.xsd";
        private const string _MODEL_XML_VALIDATION_SCHEMA_NAME = ".\\data\\Schemas\\CommonFmk\\CommonDomain\\ParametersManager\\CD.PM.ModelSchema.xsd";
        private const string _VIEWS_XML_VALIDATION_SCHEMA_NAME = ".\\data\\Schemas\\CommonFmk\\CommonDomain\\GUIManager\\CD.GUI.ViewsSchema.xsd";

        #region Parameter attribute names
        /// <summary>
        /// Names looked up with GetAttribute, either on a configuration (labels, help path,
        /// navigator, panel id) or on each of its parameters (page settings). SetAttributeValue
        /// matches the same names when an attribute changes.
        /// </summary>
        public const string _PANELID = "PanelId";
        public const string _INITIALPAGE = "InitialPage";
        public const string _TITLE = "Title";
        public const string _DESCRIPTION = "Description";
        public const string _PAGETYPE = "PageType";
        public const string _BITMAP = "BitmapPath";
        public const string _SEQUENCE_LABEL = "SequenceLabel";
        public const string _BACKBUTTON = "BackButton";
        public const string _NEXTBUTTON = "NextButton";
        public const string _CANCELBUTTON = "CancelButton";
        public const string _FINISHBUTTON = "FinishButton";
        public const string _BACKLABEL = "BackLabel";
        public const string _NEXTLABEL = "NextLabel";
        public const string _CANCELLABLE = "CancelLabel";
        public const string _FINISHLABEL = "FinishLabel";
        public const string _HELPLABEL = "HelpLabel";
        public const string _PREVIOUSPAGE = "PreviousPage";
        public const string _NEXTPAGE = "NextPage";
        public const string _HELPPATH = "HelpPath";
        public const string _HELPKEYWORD = "HelpKeyword";
        public const string _HELPNAVIGATOR = "HelpNavigator";

        #endregion

        /// <summary>
        /// Segment ids passed to Utilities.GetAttributeValue to extract the configuration,
        /// parameter (page) and attribute names from an attribute path.
        /// </summary>
        public const string _MODEL_ATTRIB_ID = "MDL";
        public const string _CONFIGURATION_ATTRIB_ID = "CFG";
        public const string _PARAMETER_ATTRIB_ID = "PRM";
        public const string _ATTRIBUTE_ATTRIB_ID = "ATB";

        #region Page Type attribute
        /// <summary>
        /// GetCurrentPageType compares against these same strings written as literals, so the two
        /// must stay equal.
        /// </summary>
        public const string _PAGETYPE_NONE = "NONE";
        public const string _PAGETYPE_INITIAL = "INITIAL";
        public const string _PAGETYPE_CENTRAL = "CENTRAL";
        public const string _PAGETYPE_TERMINAL = "TERMINAL";
        #endregion

        #region Help Navigator attribute
        /// <summary>
        /// GetHelpNavigator compares against these same strings written as literals, so the two
        /// must stay equal.
        /// </summary>
        public const string _HELPNAVIG_ASSOCIATEINDEX = "AssociateIndex";
        public const string _HELPNAVIG_FIND = "Find";
        public const string _HELPNAVIG_INDEX = "Index";
        public const string _HELPNAVIG_KEYWORDINDEX = "KeywordIndex";
        public const string _HELPNAVIG_TABLEOFCONTENTS = "TableOfContents";
        public const string _HELPNAVIG_TOPIC = "Topic";
        public const string _HELPNAVIG_TOPICID = "TopicId";
        #endregion

        #region Exception Messages
        /// <summary>
        /// Passed as the paramName of ArgumentNullException in RegisterWizardProvider.
        /// </summary>
        public const string _EXCEPTION_OWNER = "owner";
        public const string _EXCEPTION_PARAMETERPORT = "IParameterPort";
        #endregion

        #region Ressources

        public const int _WIZARD_BANNERS_TOTAL_HEIGHT = 137;
        public const int _WIZARD_BANNERS_MINIMUM_WIDTH = 797;

        #endregion

        #endregion
    }
}
