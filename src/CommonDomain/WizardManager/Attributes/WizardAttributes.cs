/*
 * Stores the settings of one wizard page in plain fields behind get/set properties, and lets a
 * changed configuration attribute be applied by name through SetAttributeValue. WizardController
 * creates one instance per configuration parameter and sets every property during initialization.
 * Afterwards only the properties handled by SetAttributeValue follow attribute changes.
 */
using System.Drawing;

using CommonDomain.WizardManager.Common;


namespace CommonDomain.WizardManager.Attributes
{
    public class WizardAttributes : IWizardAttributes
    {
        #region ATTRIBUTES

        #region Private Fields

        private string strTitle;
        private string strDescription;
        private Image imgPageBitmap;
        private string strSequenceLabel;

        /// <summary>
        /// Defaults to PAGETYPE.None, the enum's zero value, until assigned.
        /// </summary>
        private PAGETYPE enmPageType;
        /// <summary>
        /// All four button flags are false until WizardController sets them from the page type.
        /// </summary>
        private bool IsBackButton;
        private bool IsNextButton;
        private bool IsCancelButton;
        private bool IsFinishButton;

        private string strPreviousPage;
        private string strNextPage;
        private string strHelpKeyword;
        private string strPanelId;

        #endregion Private Fields

        #endregion

        #region CONSTRUCTOR

        public WizardAttributes()
        {
        }

        #endregion

        #region EXTERNAL METHOD

        #region SetAttributeValue

        /// <summary>
        /// Summary:
        ///     This method updates the attribute store when a configuration attribute is updated
        ///     
        /// </summary>
        /// <param name="AttribId"></param>
        /// <param name="value"></param>
        public void SetAttributeValue(string AttribId, string value)
        {
            // Matching is by exact, case-sensitive attribute name from Constants: an attribute
            // named "Title" changes Title, while "title" matches no case. Ids with no case, such
            // as the button names, help keyword or panel id, leave the object unchanged.
            switch (AttribId)
            {
                case Constants._TITLE:
                    this.Title = value;
                    break;
                case Constants._DESCRIPTION:
                    this.Description = value;
                    break;
                case Constants._PREVIOUSPAGE:
                    this.PreviousPage = value;
                    break;
                case Constants._NEXTPAGE:
                    this.NextPage = value;
                    break;
                case Constants._BITMAP:
                    break;
                case Constants._PAGETYPE:
                    break;
                case Constants._SEQUENCE_LABEL:
                    this.SequenceLabel = value;
                    break;
            }
        }
        #endregion
        #endregion

        #region PROPERTIES

        public string Title
        {
            get
            {
                return this.strTitle;
            }
            set
            {
                this.strTitle = value;
            }
        }

        public string Description
        {
            get
            {
                return this.strDescription;
            }
            set
            {
                this.strDescription = value;
            }
        }

        /// <summary>
        /// Null when no bitmap file was found at initialization.
        /// </summary>
        public Image PageBitmap
        {
            get
            {
                return this.imgPageBitmap;
            }
            set
            {
                this.imgPageBitmap = value;
            }
        }

        public string SequenceLabel
        {
            get
            {
                return this.strSequenceLabel;
            }
            set
            {
                this.strSequenceLabel = value;
            }
        }

        /// <summary>
        /// Drives button visibility only at initialization; changing it later does not recompute
        /// the button flags.
        /// </summary>
        public PAGETYPE PageType
        {
            get
            {
                return this.enmPageType;
            }
            set
            {
                this.enmPageType = value;
            }
        }

        /// <summary>
        /// Back is false only on Initial pages, as set by WizardController.
        /// </summary>
        public bool BackButton
        {
            get
            {
                return this.IsBackButton;
            }
            set
            {
                this.IsBackButton = value;
            }
        }

        public bool NextButton
        {
            get
            {
                return this.IsNextButton;
            }
            set
            {
                this.IsNextButton = value;
            }
        }

        public bool CancelButton
        {
            get
            {
                return this.IsCancelButton;
            }
            set
            {
                this.IsCancelButton = value;
            }
        }

        /// <summary>
        /// Always the opposite of NextButton after initialization, so only Terminal pages show
        /// Finish.
        /// </summary>
        public bool FinishButton
        {
            get
            {
                return this.IsFinishButton;
            }
            set
            {
                this.IsFinishButton = value;
            }
        }

        /// <summary>
        /// Page id that WizardController.GetPageActionId returns for Previous navigation.
        /// </summary>
        public string PreviousPage
        {
            get
            {
                return this.strPreviousPage;
            }
            set
            {
                this.strPreviousPage = value;
            }
        }

        /// <summary>
        /// Page id that WizardController.GetPageActionId returns for Next navigation.
        /// </summary>
        public string NextPage
        {
            get
            {
                return this.strNextPage;
            }
            set
            {
                this.strNextPage = value;
            }
        }

        public string HelpKeyword
        {
            get
            {
                return this.strHelpKeyword;
            }
            set
            {
                this.strHelpKeyword = value;
            }
        }

        /// <summary>
        /// Panel shown for this page; the same pair is recorded in the controller's ScreenList.
        /// </summary>
        public string PanelId
        {
            get
            {
                return this.strPanelId;
            }
            set
            {
                this.strPanelId = value;
            }
        }
        #endregion
    }
}
