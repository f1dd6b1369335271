/*
 * Shows a wizard, one page at a time, in pnlPage under a gradient banner. BuildLayout asks the
 * WizardHMIPresenter for the page definitions and looks up each page and its child pages by panel
 * id, so CreateHMIPresenter must run first or no pages are built. _activeIndex holds the position
 * in _pages, while _activePage holds what is on screen. These two differ while an advance page is
 * shown: it replaces its parent without changing the index. Each button first calls the active
 * page's handler and only moves on if the handler leaves Cancel false. OK and Cancel return from
 * an advance page by activating the same index again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GUILibraryInterfaces.FunctionalPanel;
using GUILibraryInterfaces.UIPresenter;

namespace HMIDeviceLibrary.Wizard
{
    /// <summary>
    /// The wizard: shows one <see cref="WizardPage"/> at a time under a banner, with the progress through the pages and the
    /// Advanced, Back, Next, Finish, OK and Cancel buttons. Its pages are the panels its business presenter names
    /// (GetPanels); an advance page is a child page shown in place of its parent page and left with OK or Cancel.
    /// </summary>
    public class Wizard : FunctionalPanel
    {
        /// <summary>
        /// Only top-level pages are kept here; child pages are held by their parent WizardPage.
        /// </summary>
        private readonly List<IWizardPage> _pages = new List<IWizardPage>();
        private WizardHMIPresenter _hmiPresenter;
        private IWizardPage _activePage;
        /// <summary>
        /// Stays -1 until a page is activated; Next, Back and LeaveAdvancePage compare it with the
        /// bounds of _pages.
        /// </summary>
        private int _activeIndex = -1;
        /// <summary>
        /// Both gradient colours start out white, so the banner paints solid white until
        /// SetBannerColor is called.
        /// </summary>
        private Color _bannerColor1 = Color.White;
        private Color _bannerColor2 = Color.White;

        private Panel pnlBanner;
        private Label lblTitle;
        private Panel pnlPage;
        private Panel pnlButtons;
        private ProgressBar progressBar;
        private Label lblProgress;
        private Button btnAdvanced;
        private Button btnBack;
        private Button btnNext;
        private Button btnFinish;
        private Button btnOK;
        private Button btnCancel;

        public Wizard()
        {
            InitializeComponent();
        }

        public IList<IWizardPage> Pages
        {
            get { return _pages; }
        }

        /// <summary>
        /// These pass straight through to the buttons; nothing else in this class changes whether a
        /// button is enabled or visible.
        /// </summary>
        public bool AdvancedButtonEnable { get { return btnAdvanced.Enabled; } set { btnAdvanced.Enabled = value; } }
        public bool BackButtonEnable { get { return btnBack.Enabled; } set { btnBack.Enabled = value; } }
        public bool NextButtonEnable { get { return btnNext.Enabled; } set { btnNext.Enabled = value; } }
        public bool FinishButtonEnable { get { return btnFinish.Enabled; } set { btnFinish.Enabled = value; } }
        public bool OKButtonEnable { get { return btnOK.Enabled; } set { btnOK.Enabled = value; } }
        public bool CancelButtonEnable { get { return btnCancel.Enabled; } set { btnCancel.Enabled = value; } }

        public bool AdvancedButtonVisible { get { return btnAdvanced.Visible; } set { btnAdvanced.Visible = value; } }
        public bool BackButtonVisible { get { return btnBack.Visible; } set { btnBack.Visible = value; } }
        public bool NextButtonVisible { get { return btnNext.Visible; } set { btnNext.Visible = value; } }
        public bool FinishButtonVisible { get { return btnFinish.Visible; } set { btnFinish.Visible = value; } }
        public bool OKButtonVisible { get { return btnOK.Visible; } set { btnOK.Visible = value; } }
        public bool CancelButtonVisible { get { return btnCancel.Visible; } set { btnCancel.Visible = value; } }

        /// <summary>
        /// The progress bar and its text label are shown and hidden together.
        /// </summary>
        public bool ShowProgress
        {
            get { return progressBar.Visible; }
            set
            {
                progressBar.Visible = value;
                lblProgress.Visible = value;
            }
        }

        public override HMIPresenter CreateHMIPresenter(string id)
        {
            panelId = id;
            // The presenter is created only once. A later call updates panelId but returns the
            // presenter built with the first id.
            return _hmiPresenter ?? (_hmiPresenter = new WizardHMIPresenter(id, this));
        }

        /// <summary>Builds the pages its business presenter names and shows the first one.</summary>
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            UIMessagesLibrary.CommonObjects.Wizard definition = _hmiPresenter != null ? _hmiPresenter.GetPages() : null;
            // With no presenter, or no definition returned, the current pages are kept as they
            // are.
            if (definition == null)
            {
                return;
            }

            _pages.Clear();
            foreach (UIMessagesLibrary.CommonObjects.WizardPage pageDefinition in definition.Pages)
            {
                WizardPage page = CreatePage(pageDefinition, definition.Context);
                // A definition whose panel is not a WizardPage is skipped, together with all of
                // its children.
                if (page != null)
                {
                    foreach (UIMessagesLibrary.CommonObjects.WizardPage childDefinition in pageDefinition.Child)
                    {
                        WizardPage child = CreatePage(childDefinition, definition.Context);
                        if (child != null)
                        {
                            page.AddPage(child, definition.Context);
                        }
                    }
                    _pages.Add(page);
                }
            }

            if (_pages.Count > 0)
            {
                // If no page was built, _activeIndex stays -1 and nothing is shown.
                ActivatePage(0);
            }
        }

        private WizardPage CreatePage(UIMessagesLibrary.CommonObjects.WizardPage pageDefinition, string context)
        {
            WizardPage page = GetPanel(pageDefinition.PagePanelId) as WizardPage;
            if (page != null)
            {
                page.Id = pageDefinition.Id;
                page.PagePanelId = pageDefinition.PagePanelId;
                page.PageTitle = pageDefinition.PageTitle;
                page.HasAdvancePage = pageDefinition.HasAdvancePage;
                page.HasMultipleAdvancePage = pageDefinition.HasMultipleAdvancePage;
                // Gives the page a back-reference so it can reach this wizard.
                page.BaseWizard = this;
                page.OnSetContext(context);
            }
            return page;
        }

        public int GetActiveIndex()
        {
            return _activeIndex;
        }

        public IWizardPage GetActivePage()
        {
            return _activePage;
        }

        /// <summary>The page of the wizard whose child (advance) page the given page is.</summary>
        public IWizardPage GetParentPage(WizardPage page)
        {
            foreach (IWizardPage parent in _pages)
            {
                WizardPage parentPage = parent as WizardPage;
                // Only top-level pages are searched, so a top-level page or an unknown page gives
                // null.
                if (parentPage != null && parentPage.Page.Contains(page))
                {
                    return parent;
                }
            }
            return null;
        }

        public void SetProgress(int step)
        {
            // The maximum is the page count, or 1 when there are no pages. The value is clamped to
            // the bar's range: with 3 pages, step 5 shows 3, and step -2 shows the minimum.
            progressBar.Maximum = Math.Max(_pages.Count, 1);
            progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(step, progressBar.Maximum));
        }

        public void SetProgress(string text)
        {
            lblProgress.Text = text;
        }

        public void SetBannerColor(Color backcolor1, Color backcolor2)
        {
            _bannerColor1 = backcolor1;
            _bannerColor2 = backcolor2;
            pnlBanner.Invalidate();
        }

        /// <summary>Shows the child page of the active page in its place, until OK or Cancel.</summary>
        public void ShowAdvancePage(string advancePageId)
        {
            // The advance page is looked up among the children of the page at _activeIndex, even
            // while another advance page is on screen.
            WizardPage parentPage = (_activeIndex >= 0 && _activeIndex < _pages.Count) ? _pages[_activeIndex] as WizardPage : null;
            WizardPage advancePage = parentPage != null ? parentPage.GetChildPage(advancePageId) as WizardPage : null;
            if (advancePage != null)
            {
                advancePage.BaseWizard = this;
                // This flag is what tells LeaveAdvancePage to go back to the parent.
                advancePage.IsAdvancePage = true;
                // ShowPage is used rather than ActivatePage, so _activeIndex still names the
                // parent page.
                ShowPage(advancePage);
            }
        }

        private void ActivatePage(int index)
        {
            _activeIndex = index;
            ShowPage(_pages[index]);
        }

        private void ShowPage(IWizardPage page)
        {
            _activePage = page;
            // Removes the previous page from the page area before the new one is docked in.
            pnlPage.Controls.Clear();
            Control pageControl = page as Control;
            if (pageControl != null)
            {
                pageControl.Dock = DockStyle.Fill;
                pnlPage.Controls.Add(pageControl);
            }
            WizardPage wizardPage = page as WizardPage;
            lblTitle.Text = wizardPage != null ? wizardPage.PageTitle : string.Empty;
            // The page is told it is active only after it has been docked and the title has been
            // set.
            page.OnSetActive(new CancelEventArgs());
        }

        private void BtnNext_Click(object sender, EventArgs e)
        {
            WizardPageEventArgs args = new WizardPageEventArgs();
            _activePage.OnWizardNext(args);
            // On the last page the page's handler still runs, but nothing moves; with 3 pages,
            // index 2 stays at 2.
            if (!args.Cancel && _activeIndex < _pages.Count - 1)
            {
                ActivatePage(_activeIndex + 1);
            }
        }

        private void BtnBack_Click(object sender, EventArgs e)
        {
            WizardPageEventArgs args = new WizardPageEventArgs();
            _activePage.OnWizardBack(args);
            // On the first page, index 0, the handler runs but the index stays at 0.
            if (!args.Cancel && _activeIndex > 0)
            {
                ActivatePage(_activeIndex - 1);
            }
        }

        private void BtnFinish_Click(object sender, EventArgs e)
        {
            // Finish only notifies the page; the wizard neither changes page nor closes.
            _activePage.OnWizardFinish(new CancelEventArgs());
        }

        private void BtnAdvanced_Click(object sender, EventArgs e)
        {
            WizardPage wizardPage = _activePage as WizardPage;
            // The child page picked by the parent is then shown through ShowAdvancePage, using its
            // Id.
            IWizardPage advancePage = wizardPage != null ? wizardPage.GetChildPage() : null;
            if (advancePage != null)
            {
                ShowAdvancePage(advancePage.Id);
            }
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            CancelEventArgs args = new CancelEventArgs();
            _activePage.OnWizardOk(args);
            if (!args.Cancel)
            {
                // On a page that is not an advance page, OK does nothing more after the page's
                // handler.
                LeaveAdvancePage();
            }
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            CancelEventArgs args = new CancelEventArgs();
            // OnQueryCancel can veto. The same arguments then go to OnWizardCancel, and
            // LeaveAdvancePage runs whatever OnWizardCancel sets.
            _activePage.OnQueryCancel(args);
            if (!args.Cancel)
            {
                _activePage.OnWizardCancel(args);
                LeaveAdvancePage();
            }
        }

        private void LeaveAdvancePage()
        {
            WizardPage wizardPage = _activePage as WizardPage;
            if (wizardPage != null && wizardPage.IsAdvancePage && _activeIndex >= 0)
            {
                // The flag is cleared before reactivating, and ActivatePage shows the parent again
                // and calls its OnSetActive once more.
                wizardPage.IsAdvancePage = false;
                ActivatePage(_activeIndex);
            }
        }

        private void PnlBanner_Paint(object sender, PaintEventArgs e)
        {
            // A gradient brush cannot be built from an empty rectangle, for example while the
            // banner is collapsed.
            if (pnlBanner.ClientRectangle.Width > 0 && pnlBanner.ClientRectangle.Height > 0)
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(pnlBanner.ClientRectangle, _bannerColor1, _bannerColor2, LinearGradientMode.Horizontal))
                {
                    e.Graphics.FillRectangle(brush, pnlBanner.ClientRectangle);
                }
            }
        }

        private Button CreateButton(string name, string text, EventHandler click)
        {
            // Each button is docked to the right edge of the button bar, with its click handler
            // wired up here.
            Button button = new Button { Name = name, Text = text, AutoSize = true, Dock = DockStyle.Right };
            button.Click += click;
            pnlButtons.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Builds the banner, page area and button bar; pages are placed into pnlPage later, by
        /// ShowPage.
        /// </summary>
        private void InitializeComponent()
        {
            pnlBanner = new Panel { Name = "pnlBanner", Dock = DockStyle.Top, Height = 40 };
            lblTitle = new Label { Name = "lblTitle", Dock = DockStyle.Fill, BackColor = Color.Transparent, TextAlign = ContentAlignment.MiddleLeft };
            pnlPage = new Panel { Name = "pnlPage", Dock = DockStyle.Fill };
            pnlButtons = new Panel { Name = "pnlButtons", Dock = DockStyle.Bottom, Height = 30 };
            progressBar = new ProgressBar { Name = "progressBar", Dock = DockStyle.Left, Width = 120 };
            lblProgress = new Label { Name = "lblProgress", Dock = DockStyle.Left, AutoSize = true, TextAlign = ContentAlignment.MiddleLeft };
            SuspendLayout();
            pnlBanner.Controls.Add(lblTitle);
            pnlBanner.Paint += PnlBanner_Paint;
            btnCancel = CreateButton("btnCancel", "Cancel", BtnCancel_Click);
            btnOK = CreateButton("btnOK", "OK", BtnOK_Click);
            btnFinish = CreateButton("btnFinish", "Finish", BtnFinish_Click);
            btnNext = CreateButton("btnNext", "Next >", BtnNext_Click);
            btnBack = CreateButton("btnBack", "< Back", BtnBack_Click);
            btnAdvanced = CreateButton("btnAdvanced", "Advanced", BtnAdvanced_Click);
            pnlButtons.Controls.Add(lblProgress);
            pnlButtons.Controls.Add(progressBar);
            Controls.Add(pnlPage);
            Controls.Add(pnlButtons);
            Controls.Add(pnlBanner);
            Name = "Wizard";
            ResumeLayout(false);
        }
    }
}
