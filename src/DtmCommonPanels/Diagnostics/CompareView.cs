/*
 * Hosts two sub-panels, an avatar compare view and a device compare view, each created on first
 * need and docked into its own tab of tbCompareView. BuildLayout asks the presenter whether a
 * context file exists, loads the avatar view when it does, and otherwise loads and selects the
 * device view. The avatar tab is enabled only while a context exists. SetInfo lets the presenter
 * later switch tabs or change the context flag. User tab changes are reported back to the
 * presenter, and Unload and DestroyLayout are passed on to whichever sub-panels were created.
 */
namespace DtmCommonPanels.Diagnostics
{
    using GUILibraryInterfaces.Common.PropertyModel;
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Resources;
    using System.Windows.Forms;
    using DtmCommonPanels.Common;
    using GUILibraryInterfaces.BaseClassContainer;
    using GUILibraryInterfaces.UIPresenter;
    using KernelInterfaces;
    using UIMessagesLibrary;

    /// <summary>
    /// Compare view panel holding the avatar and device compare views.
    /// </summary>
    public partial class CompareView : DtmCommonPanel
    {
        #region Declarations
        /// <summary>
        /// Compare Device view Panel
        /// </summary>
        private DtmCommonPanel compareDeviceViewPanel = null;

        /// <summary>
        /// Indicates whether a context file exists
        /// </summary>
        private bool contextFileExists = false;

        /// <summary>
        /// Compare Avatar view Panel
        /// </summary>
        private DtmCommonPanel compareAvatarViewPanel = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CompareView"/> class.
        /// </summary>
        public CompareView()
        {
            this.InitializeComponent();
        }
        #endregion

        #region IPanelContainer implementation
        /// <summary>
        /// Builds the layout of the controller
        /// </summary>
        /// <param name="context">The context.</param>
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);

            // The presenter must return a boxed bool for "CONTEXT_EXISTS"; the unboxing cast
            // throws if it returns null or any other type.
            this.contextFileExists = (bool)this.hmiPresenter.GetInfo("CONTEXT_EXISTS");

            if (this.contextFileExists)
            {
                this.CheckAndLoadAvatarView();
            }
            else
            {
                // Without a context the device view is loaded and its tab selected, so the
                // disabled avatar tab is not left showing.
                this.CheckAndLoadDeviceView();
                this.tbCompareView.SelectedTab = this.compareDeviceViewTabPage;
            }

            // The device tab is enabled in both cases; only the avatar tab follows the context
            // flag.
            this.compareAvatarViewTabPage.Enabled = this.contextFileExists;
            this.compareDeviceViewTabPage.Enabled = true;

            // A sub-tab name stored by the presenter overrides the selection made above; null or
            // empty keeps it, and SetActiveTab ignores names it does not know.
            string activeSubTab = this.hmiPresenter.GetInfo("GetCompareActiveSubTab") as string;
            if (!string.IsNullOrEmpty(activeSubTab))
            {
                this.SetActiveTab(activeSubTab);
            }
        }

        /// <summary>
        /// Loads the compare avatar view panel if not loaded yet.
        /// </summary>
        private void CheckAndLoadAvatarView()
        {
            // The panel is created only once; later calls do nothing, so it can be called on every
            // tab switch. If GetPanel returns null or a type that is not a DtmCommonPanel, the
            // field stays null and the next call tries again.
            if (this.compareAvatarViewPanel == null)
            {
                this.compareAvatarViewPanel = this.GetPanel("DiagnosticsCompareAvatarView") as DtmCommonPanel;

                if (this.compareAvatarViewPanel != null)
                {
                    this.compareAvatarViewPanel.Location = new Point(5, 5);
                    this.compareAvatarViewPanel.Dock = DockStyle.Fill;
                    this.compareAvatarViewTabPage.Controls.Add(this.compareAvatarViewPanel);
                    // The layout is built only after the panel is docked and added to its tab
                    // page, and it is given an empty context string.
                    this.compareAvatarViewPanel.BuildLayout(string.Empty);
                }
            }
        }

        /// <summary>
        /// Loads the compare device view panel if not loaded yet.
        /// </summary>
        private void CheckAndLoadDeviceView()
        {
            if (this.compareDeviceViewPanel == null)
            {
                // Same once-only loading as the avatar view, for the device tab.
                this.compareDeviceViewPanel = this.GetPanel("DiagnosticsCompareDeviceView") as DtmCommonPanel;

                if (this.compareDeviceViewPanel != null)
                {
                    this.compareDeviceViewPanel.Location = new Point(5, 5);
                    this.compareDeviceViewPanel.Dock = DockStyle.Fill; 
                    this.compareDeviceViewTabPage.Controls.Add(this.compareDeviceViewPanel);
                    this.compareDeviceViewPanel.BuildLayout(string.Empty);
                }
            }
        }

        /// <summary>
        /// The base implementation runs on the calling thread first; a cross-thread call then
        /// re-posts the whole method to the UI thread, so base.SetInfo runs once on each thread.
        /// </summary>
        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(delegate { this.SetInfo(infoId, newValue); }));
                return;
            }

            // Before the handle exists, everything after the base call is dropped; BuildLayout
            // later reads the same two values from the presenter.
            if (this.IsHandleCreated)
            {
                if ("SetCompareActiveTab".Equals(infoId) && newValue is string)
                {
                    if ("AvatarView".Equals(newValue.ToString()))
                    {
                        this.CheckAndLoadAvatarView();
                        // Index 0 is the avatar tab and 1 the device tab, the same mapping
                        // SetActiveTab and tbCompareView_SelectedIndexChanged use.
                        tbCompareView.SelectedIndex = 0;
                        return;
                    }

                    if ("DeviceView".Equals(newValue.ToString()))
                    {
                        this.CheckAndLoadDeviceView();
                        tbCompareView.SelectedIndex = 1;
                        return;
                    }
                }
                else if ("CONTEXT_EXISTS".Equals(infoId) && newValue is bool)
                {
                    this.contextFileExists = (bool)newValue;

                    // When the context appears, the avatar tab is loaded and enabled without
                    // changing the selection. When it goes away, the device tab is selected, and
                    // tbCompareView_Selecting refuses the avatar tab from then on.
                    if (this.contextFileExists)
                    {
                        this.CheckAndLoadAvatarView();
                        this.compareAvatarViewTabPage.Enabled = this.contextFileExists;
                    }
                    else
                    {
                        this.CheckAndLoadDeviceView();
                        this.compareDeviceViewTabPage.Enabled = true;
                        this.tbCompareView.SelectedTab = this.compareDeviceViewTabPage;
                    }
                }
            }

        }

        /// <summary>
        /// Unloads the panel and its sub panels.
        /// </summary>
        public override void Unload()
        {
            // Only sub-panels created so far are unloaded, and they go before this panel.
            if (this.compareAvatarViewPanel != null)
            {
                this.compareAvatarViewPanel.Unload();
            }

            if (this.compareDeviceViewPanel != null)
            {
                this.compareDeviceViewPanel.Unload();
            }

            base.Unload();
        }

        /// <summary>
        /// Destroys the layout.
        /// </summary>
        public override void DestroyLayout()
        {
            // The created sub-panels are torn down before the base layout, in the same order as
            // Unload.
            if (this.compareAvatarViewPanel != null)
            {
                this.compareAvatarViewPanel.DestroyLayout();
            }

            if (this.compareDeviceViewPanel != null)
            {
                this.compareDeviceViewPanel.DestroyLayout();
            }

            base.DestroyLayout();
        }
        #endregion

        /// <summary>
        /// Any name other than the two cases leaves the tab selection unchanged.
        /// </summary>
        private void SetActiveTab(string activeSubTab)
        {
            switch (activeSubTab)
            {
                case "AvatarView":
                    this.CheckAndLoadAvatarView();
                    tbCompareView.SelectedIndex = 0;
                    break;

                case "DeviceView":
                    this.CheckAndLoadDeviceView();
                    tbCompareView.SelectedIndex = 1;
                    break;
            }
        }

        /// <summary>
        /// Tbs the compare view_ selected index changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbCompareView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any index other than 0 or 1, for example -1 when no tab is selected, is reported as
            // an empty string.
            string activesubtab = this.tbCompareView.SelectedIndex == 0 ? "AvatarView" : this.tbCompareView.SelectedIndex == 1 ? "DeviceView" : "";
            this.hmiPresenter.SetInfo("SetActiveCompareSubTab", activesubtab);
        }

        /// <summary>
        /// Tbs the compare view_ selecting.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbCompareView_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // Tabs are matched by Name. While no context exists, a switch to the avatar tab is
            // cancelled before it happens.
            if (!this.contextFileExists && string.Equals(e.TabPage.Name, this.compareAvatarViewTabPage.Name))
            {
                e.Cancel = true;
                return;
            }

            // The device view is created here on demand, before its tab is shown.
            if (string.Equals(e.TabPage.Name, compareDeviceViewTabPage.Name))
            {
                this.CheckAndLoadDeviceView();
            }
        }

 
    }
}
