using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DtmCommonPanels.Common;

namespace DtmCommonPanels.Diagnostics
{
    /// <summary>
    /// The diagnostics tab page (business presenter DiagnosticsPresenter): its sub tabs Avatar, Device and Compare, the sub tab
    /// the DTM's state names active (ActiveSubTab, which the diagnostics service reads), each showing its panel, and the
    /// device's test and forced modes, each with its exit command.
    /// </summary>
    public class DiagnosticsPanel : DtmCommonPanel
    {
        /// <summary>The sub tabs (their ActiveSubTab values) and the panels they show.</summary>
        private static readonly Dictionary<string, string> SubTabPanels = new Dictionary<string, string>
        {
            { "Avatar", "DiagnosticsAvatarView" },
            { "Device", "DiagnosticsDeviceView" },
            { "Compare", "DiagnosticsCompareView" }
        };

        private readonly TabControl subTabs;
        private readonly Button exitTestMode;
        private readonly Button exitForceMode;
        private bool selectingSubTab;

        public DiagnosticsPanel()
        {
            subTabs = new TabControl { Name = "subTabs", Dock = DockStyle.Fill };
            foreach (string subTab in SubTabPanels.Keys)
                subTabs.TabPages.Add(new TabPage(subTab) { Name = subTab, BackColor = Color.FromArgb(247, 247, 247) });
            subTabs.SelectedIndexChanged += (sender, e) => ShowSubTab(true);

            exitTestMode = new Button { Name = "exitTestMode", Text = "Exit test mode", AutoSize = true, Visible = false };
            exitTestMode.Click += (sender, e) => hmiPresenter.SendPerformActionRequest("TestModeExitCommand", null);
            exitForceMode = new Button { Name = "exitForceMode", Text = "Exit forced mode", AutoSize = true, Visible = false };
            exitForceMode.Click += (sender, e) => hmiPresenter.SendPerformActionRequest("ForceModeExitCommand", null);
            var modes = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            modes.Controls.Add(exitTestMode);
            modes.Controls.Add(exitForceMode);

            Controls.Add(subTabs);
            Controls.Add(modes);
            BackColor = Color.FromArgb(247, 247, 247);
        }

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            SetInfo("TestModeSts", hmiPresenter.GetInfo("TestModeSts"));
            SetInfo("ForceModeSts", hmiPresenter.GetInfo("ForceModeSts"));
            string activeSubTab = hmiPresenter.GetInfo("GetActiveSubTab") as string;
            SelectSubTab(activeSubTab);
            // A DTM loaded names none (005 ResetAnyPesistedAttributes): the sub tab shown is the active one
            ShowSubTab(string.IsNullOrEmpty(activeSubTab));
        }

        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => SetInfo(infoId, newValue)));
                return;
            }

            if ("SetActiveTab".Equals(infoId))
                SelectSubTab(newValue as string);
            else if ("TestModeSts".Equals(infoId) && newValue is bool)
                exitTestMode.Visible = (bool)newValue;
            else if ("ForceModeSts".Equals(infoId) && newValue is bool)
                exitForceMode.Visible = (bool)newValue;
        }

        public override void DestroyLayout()
        {
            foreach (TabPage page in subTabs.TabPages)
                foreach (Control panel in page.Controls)
                    ((DtmCommonPanel)panel).DestroyLayout();
            base.DestroyLayout();
        }

        private void SelectSubTab(string subTab)
        {
            if (!string.IsNullOrEmpty(subTab) && subTabs.TabPages.ContainsKey(subTab))
            {
                selectingSubTab = true;
                subTabs.SelectedTab = subTabs.TabPages[subTab];
                selectingSubTab = false;
            }
        }

        /// <summary>
        /// Shows the panel of the selected sub tab (loaded once), and tells the DTM it is the active one when the user chose it
        /// or the DTM names none.
        /// </summary>
        private void ShowSubTab(bool chosenByUser)
        {
            TabPage page = subTabs.SelectedTab;
            if (page == null)
                return;

            if (page.Controls.Count == 0)
            {
                var panel = GetPanel(SubTabPanels[page.Name]) as DtmCommonPanel;
                if (panel != null)
                {
                    panel.Dock = DockStyle.Fill;
                    page.Controls.Add(panel);
                    panel.BuildLayout(string.Empty);
                }
            }

            if (chosenByUser && !selectingSubTab)
                hmiPresenter.SetInfo("ActiveSubTab", page.Name);
        }
    }
}
