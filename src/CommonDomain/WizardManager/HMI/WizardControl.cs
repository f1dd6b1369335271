/*
 * Hosts a wizard in one panel, with a banner at the top, a button strip at the bottom and the
 * current page filling the rest. The configuration and provider arrive as property values and must
 * be set before BuildLayout. BuildLayout initializes the WizardController (button labels, the Init
 * action, the initial page), looks up the panel named for each wizard screen and loads the
 * resulting pages. Every button goes through OnPageAction. There the controller may cancel the
 * action, turns the current page's user data into data for the next page and picks that page.
 * Finish and Cancel tear the pages down and request the screen's unload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CommonDomain.WizardManager.Architecture;
using CommonDomain.WizardManager.Attributes;
using CommonDomain.WizardManager.Common;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.FunctionalPanel;
using ParametersManager.Valorizations.Configurations;

namespace CommonDomain.WizardManager.HMI
{
    /// <summary>
    /// The wizard pane: shows the pages of a wizard set one at a time, with its banner
    /// (title, description, bitmap) and the Back, Next, Finish, Cancel and Help buttons.
    /// The wizard set configuration and its provider are the functional properties
    /// "iConfig" and "iWizardProvider" that the wizard manager stores on the panel.
    /// </summary>
    public class WizardControl : FunctionalPanel, IWizardControl
    {
        #region ATTRIBUTES

        /// <summary>
        /// Matched in SetPropertyValue; other property names are only passed to the base class.
        /// </summary>
        private const string _CONFIGURATION_PROPERTY = "iConfig";
        private const string _WIZARD_PROVIDER_PROPERTY = "iWizardProvider";

        /// <summary>
        /// Created once and kept across initialize and unload cycles.
        /// </summary>
        private readonly WizardController wizardController = new WizardController();
        private IConfiguration configuration;
        private IWizardProvider wizardProvider;
        /// <summary>
        /// Keyed by page id. LoadWizardPanel replaces it as a whole, and unload resets it to a new
        /// empty dictionary.
        /// </summary>
        private Dictionary<string, FunctionalPanel> wizardScreens = new Dictionary<string, FunctionalPanel>();
        /// <summary>
        /// Containers built in BuildLayout, kept so unload can call DestroyLayout on each.
        /// </summary>
        private readonly List<PanelContainer> pagePanels = new List<PanelContainer>();
        /// <summary>
        /// Null before the first page is shown and after unload. ShowPage sets it only to ids found
        /// in the page parameters.
        /// </summary>
        private string currentPageId;

        private readonly Panel bannerPanel = new Panel();
        private readonly PictureBox pageBitmap = new PictureBox();
        private readonly Label titleLabel = new Label();
        private readonly Label descriptionLabel = new Label();
        private readonly Label sequenceLabel = new Label();
        private readonly Panel pagePanel = new Panel();
        private readonly FlowLayoutPanel buttonsPanel = new FlowLayoutPanel();
        private readonly Button helpButton = new Button();
        private readonly Button cancelButton = new Button();
        private readonly Button finishButton = new Button();
        private readonly Button nextButton = new Button();
        private readonly Button backButton = new Button();

        #endregion

        #region CONSTRUCTOR

        public WizardControl()
        {
            // Layout is suspended while the children are docked, and ResumeLayout(false) at the
            // end skips an immediate layout pass.
            this.SuspendLayout();

            this.pageBitmap.Dock = DockStyle.Right;
            this.pageBitmap.SizeMode = PictureBoxSizeMode.Zoom;
            this.pageBitmap.Width = 80;
            this.titleLabel.Dock = DockStyle.Top;
            this.titleLabel.Font = new Font(this.Font, FontStyle.Bold);
            this.titleLabel.Height = 24;
            this.descriptionLabel.Dock = DockStyle.Fill;
            this.sequenceLabel.Dock = DockStyle.Bottom;
            this.bannerPanel.Dock = DockStyle.Top;
            // With the 40-pixel button strip, banner plus buttons add up to the minimum height set
            // below.
            this.bannerPanel.Height = Constants._WIZARD_BANNERS_TOTAL_HEIGHT - 40;
            this.bannerPanel.Controls.Add(this.descriptionLabel);
            this.bannerPanel.Controls.Add(this.sequenceLabel);
            this.bannerPanel.Controls.Add(this.titleLabel);
            // WinForms docks the last-added control first, so the bitmap takes the right edge,
            // then the title the top and the sequence label the bottom, and the description fills
            // what is left.
            this.bannerPanel.Controls.Add(this.pageBitmap);

            this.buttonsPanel.Dock = DockStyle.Bottom;
            this.buttonsPanel.Height = 40;
            this.buttonsPanel.FlowDirection = FlowDirection.RightToLeft;
            // With right-to-left flow the first control added sits rightmost, so the buttons read
            // Back, Next, Finish, Cancel, Help from left to right.
            this.buttonsPanel.Controls.AddRange(new Control[] { this.helpButton, this.cancelButton, this.finishButton, this.nextButton, this.backButton });

            this.pagePanel.Dock = DockStyle.Fill;

            this.Controls.Add(this.pagePanel);
            this.Controls.Add(this.buttonsPanel);
            // Added last so it is docked first: the banner takes the top, the buttons the bottom,
            // and pagePanel fills the middle.
            this.Controls.Add(this.bannerPanel);
            this.MinimumSize = new Size(Constants._WIZARD_BANNERS_MINIMUM_WIDTH, Constants._WIZARD_BANNERS_TOTAL_HEIGHT);

            // Every button routes to OnPageAction with its own action type.
            this.backButton.Click += delegate { this.OnPageAction(ACTIONTYPE.Back); };
            this.nextButton.Click += delegate { this.OnPageAction(ACTIONTYPE.Next); };
            this.finishButton.Click += delegate { this.OnPageAction(ACTIONTYPE.Finish); };
            this.cancelButton.Click += delegate { this.OnPageAction(ACTIONTYPE.Cancel); };
            this.helpButton.Click += delegate { this.OnPageAction(ACTIONTYPE.Help); };

            this.ResumeLayout(false);
        }

        #endregion

        #region IWizardControl

        [Obsolete("Use InitializeWizardControl()")]
        public void InitializeWizardControl(IConfiguration configuration, IWizardProvider iWizardInfoPage)
        {
            // Takes the values as arguments instead of property values, then runs the same
            // initialization.
            this.configuration = configuration;
            this.wizardProvider = iWizardInfoPage;
            this.InitializeWizardControl();
        }

        public void InitializeWizardControl()
        {
            // Stays null when no kernel is set.
            WizardController.KernelGetFullAbsoluteBitmapsPath getFullAbsoluteBitmapsPath = null;
            if (this.kernel != null)
            {
                getFullAbsoluteBitmapsPath = this.kernel.GetFullAbsoluteBitmapsPath;
            }

            // Reads the stored configuration and provider, so both must already have been set.
            this.wizardController.InitializeWizardInfo(this.wizardProvider);
            this.wizardController.InitializeWizardParameters(this.configuration, getFullAbsoluteBitmapsPath);

            IWizardParameters wizardParameters = this.wizardController.GetWizardParameterInstance();
            this.backButton.Text = wizardParameters.BackLabel;
            this.nextButton.Text = wizardParameters.NextLabel;
            this.finishButton.Text = wizardParameters.FinishLabel;
            this.cancelButton.Text = wizardParameters.CancelLabel;
            this.helpButton.Text = wizardParameters.HelpLabel;

            CancelEventArgs cancelArgs = new CancelEventArgs();
            // The Cancel flag of the Init before-action is not checked. The initial page is shown
            // with whatever user data the after-action returns.
            this.wizardController.OnBeforeAction(cancelArgs, ACTIONTYPE.Init, wizardParameters.InitialPage);
            object[] userData = this.wizardController.OnAfterAction(ACTIONTYPE.Init, wizardParameters.InitialPage);
            // During BuildLayout no pages are loaded yet, so this sets the banner, the buttons and
            // currentPageId but shows no page body. LoadWizardPanel later re-shows that page.
            this.ShowPage(wizardParameters.InitialPage, userData);
        }

        public void LoadWizardPanel(Dictionary<string, FunctionalPanel> wizardScreenCollection)
        {
            this.wizardScreens = wizardScreenCollection;
            if (this.currentPageId != null)
            {
                // Null user data leaves the page's own data untouched, since ShowPage writes data
                // only when it is given some.
                this.ShowPage(this.currentPageId, null);
            }
        }

        public Dictionary<string, string> GetWizardScreens()
        {
            // Keys become page ids and values the PanelIds that BuildLayout looks up.
            return this.wizardController.GetWizardScreensList();
        }

        [Obsolete("Use UnLoadWizardControl()")]
        public void UnLoadWizardControl(IConfiguration configuration)
        {
            // The controller is uninitialized before the containers are destroyed. Clearing
            // currentPageId keeps a later LoadWizardPanel from showing a stale page.
            this.wizardController.UnInitializeWizardParameters(configuration);
            foreach (PanelContainer panel in this.pagePanels)
            {
                panel.DestroyLayout();
            }
            this.pagePanels.Clear();
            this.pagePanel.Controls.Clear();
            this.wizardScreens = new Dictionary<string, FunctionalPanel>();
            this.currentPageId = null;
        }

        public void UnLoadWizardControl()
        {
#pragma warning disable 618
            // Warning 618 is the obsolete-member warning, raised by calling the obsolete overload
            // with the stored configuration.
            this.UnLoadWizardControl(this.configuration);
#pragma warning restore 618
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Shown as a screen, the pane starts the wizard set the GUI manager handed it.
        /// </summary>
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            // Runs before the pages exist, showing only the initial page's banner; LoadWizardPanel
            // at the end re-shows it with its panel.
            this.InitializeWizardControl();

            // Each page shows the panel its PanelId names, as the GUI manager gives it (a dialog's panel, e.g. the topology's, in a page).
            Dictionary<string, FunctionalPanel> pages = new Dictionary<string, FunctionalPanel>();
            foreach (KeyValuePair<string, string> screen in this.GetWizardScreens())
            {
                // An empty PanelId, or a panel that is not a PanelContainer, adds no page for that
                // key. Its banner still shows, over an empty page area.
                PanelContainer panel = string.IsNullOrEmpty(screen.Value) ? null : this.GetPanel(screen.Value) as PanelContainer;
                if (panel != null)
                {
                    panel.BuildLayout(context);
                    this.pagePanels.Add(panel);
                    FunctionalPanel page = panel as FunctionalPanel;
                    // A container that is already a FunctionalPanel is used directly; any other is
                    // wrapped in a new FunctionalPanel that it fills.
                    if (page == null)
                    {
                        page = new FunctionalPanel();
                        panel.Dock = DockStyle.Fill;
                        page.Controls.Add(panel);
                    }
                    pages[screen.Key] = page;
                }
            }
            this.LoadWizardPanel(pages);
        }

        public override void SetPropertyValue(string propertyName, object propertyValue)
        {
            // The base class gets every property. Only the two wizard values are also cached, and
            // a value of the wrong type is cached as null.
            base.SetPropertyValue(propertyName, propertyValue);

            if (propertyName == _CONFIGURATION_PROPERTY)
            {
                this.configuration = propertyValue as IConfiguration;
            }
            else if (propertyName == _WIZARD_PROVIDER_PROPERTY)
            {
                this.wizardProvider = propertyValue as IWizardProvider;
            }
        }

        /// <summary>
        /// Runs a button action: the provider may cancel it before, then the wizard moves to the
        /// next or previous page, shows the help, or ends.
        /// </summary>
        /// <param name="actionType">Button pressed</param>
        public void OnPageAction(ACTIONTYPE actionType)
        {
            // Read before the controller sees the action and passed to both calls. The
            // after-action's result replaces it and goes to the next page.
            object[] userData = this.GetCurrentPageUserData();

            CancelEventArgs cancelArgs = new CancelEventArgs();
            this.wizardController.OnBeforeAction(cancelArgs, actionType, this.currentPageId, userData);
            // A cancelled action runs no after-action and leaves the current page in place.
            if (cancelArgs.Cancel)
            {
                return;
            }

            userData = this.wizardController.OnAfterAction(actionType, this.currentPageId, userData);
            switch (actionType)
            {
                case ACTIONTYPE.Next:
                    // An id that is empty or absent from the page parameters leaves the current
                    // page unchanged.
                    this.ShowPage(this.wizardController.GetPageActionId(PAGEACTION.Next, this.currentPageId), userData);
                    break;
                case ACTIONTYPE.Back:
                    this.ShowPage(this.wizardController.GetPageActionId(PAGEACTION.Previous, this.currentPageId), userData);
                    break;
                case ACTIONTYPE.Help:
                    this.ShowWizardHelp();
                    break;
                case ACTIONTYPE.Finish:
                // Finish and Cancel end the same way here, differing only in the action type the
                // controller received.
                case ACTIONTYPE.Cancel:
                    // Pages are destroyed and state cleared before the screen asks to be closed.
                    this.UnLoadWizardControl();
                    // The wizard has ended: its screen is closed.
                    this.RequestToUnload();
                    break;
            }
        }

        private object[] GetCurrentPageUserData()
        {
            FunctionalPanel page;
            // Returns null when no page is shown, the current page has no panel, or the page
            // exposes no wizard data.
            if (this.currentPageId != null && this.wizardScreens.TryGetValue(this.currentPageId, out page))
            {
                IWizardDataAccessor dataAccessor = page as IWizardDataAccessor;
                if (dataAccessor != null && dataAccessor.WizardData != null)
                {
                    return dataAccessor.WizardData.GetUserData();
                }
            }
            return null;
        }

        private void ShowPage(string pageId, object[] userData)
        {
            IWizardAttributes pageAttributes;
            // On an unknown or empty id nothing changes, not even currentPageId.
            if (string.IsNullOrEmpty(pageId) ||
                !this.wizardController.GetWizardParameterInstance().WizardPageParamterCollection.TryGetValue(pageId, out pageAttributes))
            {
                return;
            }

            this.currentPageId = pageId;
            this.titleLabel.Text = pageAttributes.Title;
            this.descriptionLabel.Text = pageAttributes.Description;
            this.sequenceLabel.Text = pageAttributes.SequenceLabel;
            this.pageBitmap.Image = pageAttributes.PageBitmap;
            this.backButton.Visible = pageAttributes.BackButton;
            this.nextButton.Visible = pageAttributes.NextButton;
            this.finishButton.Visible = pageAttributes.FinishButton;
            // Help is not among the page attributes, so its button keeps its visibility on every
            // page.
            this.cancelButton.Visible = pageAttributes.CancelButton;

            // Cleared first so only one page is hosted. A page id without a panel leaves the area
            // empty under the updated banner.
            this.pagePanel.Controls.Clear();
            FunctionalPanel page;
            if (this.wizardScreens.TryGetValue(pageId, out page))
            {
                IWizardDataAccessor dataAccessor = page as IWizardDataAccessor;
                // Without user data the page keeps its own data.
                if (dataAccessor != null && dataAccessor.WizardData != null && userData != null)
                {
                    dataAccessor.WizardData.SetUserData(userData);
                }
                page.Dock = DockStyle.Fill;
                this.pagePanel.Controls.Add(page);
            }
        }

        private void ShowWizardHelp()
        {
            IWizardParameters wizardParameters = this.wizardController.GetWizardParameterInstance();
            // currentPageId is only ever set to ids present in this collection. With no page shown
            // it is null, and the indexer throws.
            IWizardAttributes pageAttributes = wizardParameters.WizardPageParamterCollection[this.currentPageId];
            // Maps the configured navigator to the WinForms HelpNavigator by name; Enum.Parse
            // throws when no member has that name.
            HelpNavigator helpNavigator = (HelpNavigator)Enum.Parse(typeof(HelpNavigator), wizardParameters.HelpNavigator.ToString());
            // The kernel turns the configured path into an absolute one under the bin folder.
            // Without a kernel the path is used as given.
            string helpPath = this.kernel != null ? this.kernel.GetFullAbsoluteBinPath(wizardParameters.HelpPath) : wizardParameters.HelpPath;
            Help.ShowHelp(this, helpPath, helpNavigator, pageAttributes.HelpKeyword);
        }

        #endregion
    }
}
