/*
 * A wizard page panel that keeps no button or progress state of its own: every button flag and
 * progress call is forwarded to the Wizard held in BaseWizard, so BaseWizard must be set before
 * those members or OnSetActive are used. When activated, OnSetActive builds the layout if needed,
 * chooses between the normal navigation buttons and an OK/Cancel pair depending on IsAdvancePage,
 * and enables Back/Next from the page's position in the wizard. A page can also own child pages,
 * each handed the wizard context as it is added. DestroyLayout and Unload pass down to children
 * that are FunctionalPanels. The navigation callbacks are empty virtual hooks for subclasses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace HMIDeviceLibrary.Wizard
{
    public class WizardPage : GUILibraryInterfaces.FunctionalPanel.FunctionalPanel, IWizardPage
    {
        private IContainer components;

        public WizardPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True from BuildLayout until DestroyLayout, so OnSetActive builds the layout on first
        /// activation and again after a destroy, but not on every activation.
        /// </summary>
        private bool _layoutBuilt;

        public override void BuildLayout(string context)
        {
            _layoutBuilt = true;
            base.BuildLayout(context);
        }

        public override void DestroyLayout()
        {
            // Resetting both flags means the next activation rebuilds the layout and starts from
            // the normal navigation buttons; children are torn down before the base panel, and
            // children that are not FunctionalPanels are skipped.
            _layoutBuilt = false;
            IsAdvancePage = false;
            foreach (var currentPage in _pages)
            {
                var fp = currentPage as GUILibraryInterfaces.FunctionalPanel.FunctionalPanel;
                if (fp != null)
                {
                    fp.DestroyLayout();
                }
            }
            base.DestroyLayout();
        }

        public override void Unload()
        {
            // Unlike DestroyLayout this leaves _layoutBuilt untouched; after the children are
            // unloaded the list is emptied, so GetChildPage returns null afterwards.
            IsAdvancePage = false;
            foreach (var currentPage in _pages)
            {
                var fp = currentPage as GUILibraryInterfaces.FunctionalPanel.FunctionalPanel;
                if (fp != null)
                {
                    fp.Unload();
                }
            }
            _pages.Clear();
            base.Unload();
        }

        /// <summary>
        /// Each button property reads and writes through BaseWizard, so with BaseWizard null any
        /// get or set throws NullReferenceException.
        /// </summary>
        public virtual bool AdvancedButtonEnable
        {
            get { return BaseWizard.AdvancedButtonEnable; }
            set { BaseWizard.AdvancedButtonEnable = value; }
        }

        public virtual bool BackButtonEnable
        {
            get { return BaseWizard.BackButtonEnable; }
            set { BaseWizard.BackButtonEnable = value; }
        }

        public virtual bool NextButtonEnable
        {
            get { return BaseWizard.NextButtonEnable; }
            set { BaseWizard.NextButtonEnable = value; }
        }

        public virtual bool FinishButtonEnable
        {
            get { return BaseWizard.FinishButtonEnable; }
            set { BaseWizard.FinishButtonEnable = value; }
        }

        public virtual bool OKButtonEnable
        {
            get { return BaseWizard.OKButtonEnable; }
            set { BaseWizard.OKButtonEnable = value; }
        }

        public virtual bool CancelButtonEnable
        {
            get { return BaseWizard.CancelButtonEnable; }
            set { BaseWizard.CancelButtonEnable = value; }
        }

        public virtual bool AdvancedButtonVisible
        {
            get { return BaseWizard.AdvancedButtonVisible; }
            set { BaseWizard.AdvancedButtonVisible = value; }
        }

        public virtual bool BackButtonVisible
        {
            get { return BaseWizard.BackButtonVisible; }
            set { BaseWizard.BackButtonVisible = value; }
        }

        public virtual bool NextButtonVisible
        {
            get { return BaseWizard.NextButtonVisible; }
            set { BaseWizard.NextButtonVisible = value; }
        }

        public virtual bool FinishButtonVisible
        {
            get { return BaseWizard.FinishButtonVisible; }
            set { BaseWizard.FinishButtonVisible = value; }
        }

        public virtual bool OKButtonVisible
        {
            get { return BaseWizard.OKButtonVisible; }
            set { BaseWizard.OKButtonVisible = value; }
        }

        public virtual bool CancelButtonVisible
        {
            get { return BaseWizard.CancelButtonVisible; }
            set { BaseWizard.CancelButtonVisible = value; }
        }

        public virtual bool ShowProgress
        {
            get { return BaseWizard.ShowProgress; }
            set { BaseWizard.ShowProgress = value; }
        }

        /// <summary>
        /// When true, OnSetActive shows and enables OK and Cancel and hides Back, Next and Finish;
        /// DestroyLayout and Unload set it back to false.
        /// </summary>
        public bool IsAdvancePage { get; set; }

        readonly List<IWizardPage> _pages = new List<IWizardPage>();

        /// <summary>
        /// Hands out the live list, so children added here skip the context call that AddPage
        /// makes.
        /// </summary>
        public IList<IWizardPage> Page
        {
            get { return _pages; }
        }

        public virtual void OnSetActive(CancelEventArgs e)
        {
            Focus();

            if (!_layoutBuilt)
            {
                // The layout is built with an empty context here, not with WizardContext.
                BuildLayout("");
            }

            // Advance pages get only OK/Cancel; ordinary pages hide those and show the navigation
            // buttons.
            OKButtonEnable = IsAdvancePage;
            CancelButtonEnable = IsAdvancePage;
            OKButtonVisible = IsAdvancePage;
            CancelButtonVisible = IsAdvancePage;
            AdvancedButtonVisible = !(IsAdvancePage);
            FinishButtonVisible = !(IsAdvancePage);
            NextButtonVisible = !(IsAdvancePage);
            BackButtonVisible = !(IsAdvancePage);

            // These lines override the Advanced visibility set just above, so HasAdvancePage alone
            // decides whether Advanced is shown and enabled, even on an advance page.
            AdvancedButtonVisible = HasAdvancePage;
            AdvancedButtonEnable = HasAdvancePage;

            // Progress is 1-based: with index 1 of 4 pages, progress is set to 2 and the text
            // reads "Step 2 / 4".
            int Index = BaseWizard.GetActiveIndex();
            int maxIndex = BaseWizard.Pages.Count;
            BaseWizard.SetProgress(Index + 1);
            BaseWizard.SetProgress(String.Format(
                "Step {0} / {1}",
                Index + 1,
                maxIndex));
            // With a single page, index 0 is both first and last, so this branch disables Back
            // and, since 0 equals maxIndex - 1, Next as well; in the last-page branch the index is
            // never 0, so Back is enabled; middle pages enable both.
            if (Index == 0)
            {
                BackButtonEnable = false;
                NextButtonEnable = (Index != maxIndex - 1);
            }
            else if (Index == maxIndex - 1)
            {
                NextButtonEnable = false;
                BackButtonEnable = (Index != 0);
            }
            else
            {
                BackButtonEnable = true;
                NextButtonEnable = true;
            }
        }

        public string PageTitle { get; set; }

        public bool IsPageEnabled { get; set; }

        public event PageEnableStateChangeDelegate PageEnableStateChangedEvent;

        public virtual void OnWizardNext(WizardPageEventArgs e)
        {
        }

        public virtual void OnWizardBack(WizardPageEventArgs e)
        {
        }

        public virtual void OnWizardFinish(CancelEventArgs e)
        {
        }

        public virtual void OnWizardOk(CancelEventArgs e)
        {
        }

        public virtual void OnWizardCancel(CancelEventArgs e)
        {
        }

        public virtual void OnQueryCancel(CancelEventArgs e)
        {
        }

        public virtual void OnSetContext(string context)
        {
            // Stores the context only; subclasses overriding this should call the base to keep
            // WizardContext set.
            WizardContext = context;
        }

        public void AddPage(IWizardPage childPage, String wizardContext)
        {
            // The child receives the context before it is listed; nothing stops the same page
            // being added twice.
            childPage.OnSetContext(wizardContext);
            _pages.Add(childPage);
        }

        public IWizardPage GetChildPage()
        {
            // Returns the first child added, or null when there are no children.
            if (_pages.Count > 0)
            {
                return _pages[0];
            }
            else
                return null;
        }

        public IWizardPage GetChildPage(string childId)
        {
            // Linear search returning the first child whose Id matches; a child with a null Id
            // makes the Equals call throw.
            foreach (var currentPage in _pages)
            {
                if (currentPage.Id.Equals(childId))
                {
                    return currentPage;
                }
            }
            return null;
        }

        public void ShowAdvancePage(string advancePageId)
        {
            BaseWizard.ShowAdvancePage(advancePageId);
        }

        public void SetBannerColor(Color backcolor1, Color backcolor2)
        {
            BaseWizard.SetBannerColor(backcolor1, backcolor2);
        }

        public string GetActivePageId()
        {
            // Guarded against a missing wizard or active page, returning an empty string instead
            // of throwing.
            if (BaseWizard != null && BaseWizard.GetActivePage() != null)
            {
                return BaseWizard.GetActivePage().Id;
            }
            return string.Empty;
        }

        public IWizardPage GetActivePage()
        {
            // Returns null rather than throwing when no wizard is attached.
            if (BaseWizard != null)
            {
                return BaseWizard.GetActivePage();
            }

            return null;
        }

        public IWizardPage GetParentPage()
        {
            // Not null-guarded, unlike the two methods above.
            return BaseWizard.GetParentPage(this);
        }

        [Category("Appearance")]
        public string Title { get; set; }

        [Category("Appearance")]
        public Image Image { get; set; }

        [Category("Appearance")]
        public string Description { get; set; }

        public Wizard BaseWizard { get; set; }

        public string PagePanelId { get; set; }

        public String WizardContext { get; set; }

        public bool HasAdvancePage { get; set; }

        public string Id { get; set; }

        public bool HasMultipleAdvancePage { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(WizardPage));
            SuspendLayout();
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Name = "WizardPage";
            PSBackColor.AttributeName = "";
            PSBackColor.AttributeType = "";
            PSBackColor.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            PSVisible.AttributeName = "";
            PSVisible.AttributeType = "";
            PSVisible.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            PSWidgetIdentifer.AttributeName = "";
            PSWidgetIdentifer.AttributeType = "";
            PSWidgetIdentifer.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            ResumeLayout(false);
        }

        public delegate void WizardPageEventHandler(object sender, WizardPageEventArgs e);
    }

    /// <summary>
    /// Cancellable arguments for OnWizardNext and OnWizardBack, adding NewPage alongside the
    /// inherited Cancel flag.
    /// </summary>
    public class WizardPageEventArgs : CancelEventArgs
    {

        public string NewPage { get; set; }
    }
}
