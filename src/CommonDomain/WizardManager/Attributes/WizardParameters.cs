/*
 * Holds the wizard-wide settings that WizardController builds: button labels, help path and
 * navigator, the initial page id, and the per-page attributes keyed by page id. Every value is a
 * plain field behind a get/set property, with no checks on assignment.
 */
using System.Collections.Generic;

using CommonDomain.WizardManager.Common;

namespace CommonDomain.WizardManager.Attributes
{
    public class WizardParameters : IWizardParameters
    {
        #region ATTRIBUTES

        #region Private Fields

        private string strWizardID;
        private string strInitialPage;
        /// <summary>
        /// Created empty with the object so pages can be added at once. The setter replaces the
        /// whole map, and a null assigned there makes later lookups and additions throw.
        /// </summary>
        Dictionary<string, IWizardAttributes> wizardPageParamter = new Dictionary<string, IWizardAttributes>();

        private string strBackLabel;
        private string strNextLabel;
        private string strCancelLabel;
        private string strFinishLabel;
        private string strHelpLabel;
        private string strHelpPath;
        /// <summary>
        /// Would default to AssociateIndex, the enum's zero value, but WizardController always
        /// assigns it, falling back to TableOfContents.
        /// </summary>
        private HELPNAVIGATOR enmHelpNavigator;

        #endregion Private Fields

        #endregion

        #region CONSTRUCTOR
        public WizardParameters()
        {
        }

        #endregion

        #region PROPERTIES
        public string WizardID
        {
            get
            {
                return this.strWizardID;
            }
            set
            {
                this.strWizardID = value;
            }
        }

        public Dictionary<string, IWizardAttributes> WizardPageParamterCollection
        {
            get
            {
                return this.wizardPageParamter;
            }
            set
            {
                this.wizardPageParamter = value;
            }
        }

        /// <summary>
        /// Set to the id of the page whose type is Initial. When several pages are Initial the last
        /// one read wins; with none it stays null.
        /// </summary>
        public string InitialPage
        {
            get
            {
                return this.strInitialPage;
            }
            set
            {
                this.strInitialPage = value;
            }
        }

        /// <summary>
        /// Label texts come from the configuration's BackLabel, NextLabel, CancelLabel, FinishLabel
        /// and HelpLabel attributes.
        /// </summary>
        public string BackLabel
        {
            get
            {
                return this.strBackLabel;
            }
            set
            {
                this.strBackLabel = value;
            }
        }

        public string NextLabel
        {
            get
            {
                return this.strNextLabel;
            }
            set
            {
                this.strNextLabel = value;
            }
        }

        public string CancelLabel
        {
            get
            {
                return this.strCancelLabel;
            }
            set
            {
                this.strCancelLabel = value;
            }
        }

        public string FinishLabel
        {
            get
            {
                return this.strFinishLabel;
            }
            set
            {
                this.strFinishLabel = value;
            }
        }

        public string HelpLabel
        {
            get
            {
                return this.strHelpLabel;
            }
            set
            {
                this.strHelpLabel = value;
            }
        }

        public string HelpPath
        {
            get
            {
                return this.strHelpPath;
            }
            set
            {
                this.strHelpPath = value;
            }
        }

        public HELPNAVIGATOR HelpNavigator
        {
            get
            {
                return this.enmHelpNavigator;
            }
            set
            {
                this.enmHelpNavigator = value;
            }
        }
        #endregion

    }
}
