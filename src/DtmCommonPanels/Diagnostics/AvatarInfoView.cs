/*
 * A WinForms panel with a header label showing an avatar name, a left column of diagnostic group
 * entries (ListViewControl) and a right-hand container that hosts one child panel at a time.
 * BuildLayout reads "AVATAR_INFORMATION" from the presenter to create the entries, selects the
 * first, then applies "VIM_ENABLED" to show or hide the power/voltage entry. SetInfo reacts to
 * "AVATAR_NAME" and "VIM_PRESENCE" on the UI thread. Clicking an entry goes through
 * OnControlSelectChanged, which destroys the shown child panel, builds the new one and reports the
 * entry Id to the presenter. DestroyLayout and Unload unhook and dispose entries and child panels.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.UIPresenter;
using DtmCommonShared;
using DtmCommonPanels.Common;
using GarneVik.CustomControls;
using System.Linq;
using System.Drawing;

namespace DtmCommonPanels.Diagnostics
{
    public class AvatarInfoView : DtmCommonPanel
    {

        #region Attributes

        /// <summary>
        /// Every child panel loaded by LoadSelectedListControlInformation is appended here; entries
        /// are removed only in DestroyLayout and Unload, which first call the matching method on
        /// each.
        /// </summary>
        private List<DtmCommonPanel> childPanels = new List<DtmCommonPanel>();
        /// <summary>
        /// Starts as a placeholder that is never in the flow panel; it must stay non-null for
        /// OnControlSelectChanged to accept a click, and SelectFirstControl replaces it with a real
        /// entry.
        /// </summary>
        private ListViewControl selectedlistViewControl = new ListViewControl();
        /// <summary>
        /// The child panel currently in panelContainer; its DestroyLayout runs before another panel
        /// is loaded.
        /// </summary>
        private IPanelContainer selectedPanel;
        private IContainer components;
        private PanelWithBorder panelWithBorder;
        private Label labelAvatarName;
        private PanelWithBorder panel;
        private Panel panelContainer;
        private FlowLayoutPanel flowLayoutPanel;

        #endregion

        #region Constructor

        public AvatarInfoView()
        {
            InitializeComponent();
        }

        #endregion

        #region Panel methods

        public override void BuildLayout(String context)
        {
            base.BuildLayout(context);
            // Null when the info is missing or not a DiagInfo; then no entries are added and
            // SelectFirstControl finds nothing to select.
            DiagInfo diagInfo = hmiPresenter.GetInfo("AVATAR_INFORMATION") as DiagInfo;
            if (diagInfo != null)
            {
                SetAvatarName(diagInfo.Name);
                diagInfo.DiagGroupInfoList.ForEach(item =>
                {
                    ListViewControl listViewControl = new ListViewControl
                    {
                        Id = item.Id,
                        Title = item.Name,
                        PanelID = item.PanelId,
                        Selected = false,
                        SizeH = 200
                    };

                    // Entries are 10 pixels narrower than the list; with the designer width of 205
                    // each entry is 195 wide.
                    listViewControl.Size = new Size(flowLayoutPanel.Size.Width - 10, listViewControl.Size.Height);
                    listViewControl.OnControlSelected += OnControlSelectChanged;

                    flowLayoutPanel.Controls.Add(listViewControl);
                });
            }

            SelectFirstControl();

            var vimEnabled = hmiPresenter.GetInfo("VIM_ENABLED");
            if (vimEnabled != null)
            {
                // ShowHidePowerVoltageTab unboxes this value, so it must be a bool.
                ShowHidePowerVoltageTab(vimEnabled);
            }
        }

        public override void SetInfo(string infoId, object newValue)
        {
            // Runs before the thread check, so a call from a worker thread reaches base.SetInfo
            // twice: once here and again in the re-entrant call on the UI thread.
            base.SetInfo(infoId, newValue);

            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    SetInfo(infoId, newValue);
                }));
            }
            else
            {
                // Without a handle InvokeRequired is false, so updates arriving before the handle
                // exists are dropped here rather than queued.
                if (this.IsHandleCreated)
                {
                    if ("AVATAR_NAME".Equals(infoId))
                    {
                        SetAvatarName(newValue as string);
                    }

                    // Conditional visibility in the left panel
                    if ("VIM_PRESENCE".Equals(infoId))
                    {
                        ShowHidePowerVoltageTab(newValue);
                    }
                }
            }
        }

        public override void DestroyLayout()
        {
            // Handlers are removed before disposal so a disposed entry cannot trigger a selection
            // change.
            GetFlowLayoutControls()?.ForEach(x =>
            {
                x.OnControlSelected -= OnControlSelectChanged;
                x.Dispose();
            });

            if (childPanels != null)
            {
                foreach (var childPanel in childPanels)
                {
                    childPanel.DestroyLayout();
                }

                flowLayoutPanel.Controls.Clear();
                childPanels.Clear();
            }

            panelContainer.Controls.Clear();

            // The base teardown runs last, after entries, child panels and both containers are
            // cleared.
            base.DestroyLayout();
        }

        public override void Unload()
        {
            // Same teardown as DestroyLayout, except that child panels get Unload instead of
            // DestroyLayout.
            GetFlowLayoutControls()?.ForEach(x =>
            {
                x.OnControlSelected -= OnControlSelectChanged;
                x.Dispose();
            });

            if (childPanels != null)
            {
                foreach (var childPanel in childPanels)
                {
                    childPanel.Unload();
                }

                flowLayoutPanel.Controls.Clear();
                childPanels.Clear();
            }

            panelContainer.Controls.Clear();

            base.Unload();
        }

        #endregion

        #region Private methods
        
        private void SetAvatarName(string avatarName)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    SetAvatarName(avatarName);
                }));
            }
            else
            {
                labelAvatarName.Text = avatarName;
            }
        }

        private void ShowHidePowerVoltageTab(object newValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    ShowHidePowerVoltageTab(newValue);
                }));
            }
            else
            {
                // Null or a non-bool value throws on this unboxing.
                var isVIMPresent = (bool)newValue;

                if (!isVIMPresent)
                {
                    // Moves the selection to the first entry before the power/voltage entry may be
                    // hidden.
                    SelectFirstControl();
                }
                
                var powerVoltageListViewControl = GetFlowLayoutControls().Find(x => x.PanelID.Equals("SystemAvatarPowerVoltage"));
                if (powerVoltageListViewControl != null)
                {
                    powerVoltageListViewControl.Visible = isVIMPresent;
                }
            }
        }

        private void OnControlSelectChanged(object sender, EventArgs e)
        {
            try
            {
                // The finally block restores the default cursor even if loading the child panel
                // throws.
                this.Cursor = Cursors.WaitCursor;
                ListViewControl tmpSender = sender as ListViewControl;

                // Clicking the entry that is already selected does nothing, so the shown panel is
                // not rebuilt.
                if (tmpSender != null && selectedlistViewControl != null && selectedlistViewControl != tmpSender)
                {
                    selectedlistViewControl.Selected = false;
                    selectedlistViewControl = tmpSender;
                    selectedlistViewControl.Selected = true;

                    // The cast throws if hmiPresenter is another type; the null-conditional
                    // operator only guards null.
                    LoadSelectedListControlInformation();
                    ((HMIPresenter)hmiPresenter)?.SetInfo("SetActiveFunction", tmpSender.Id);
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void LoadSelectedListControlInformation()
        {
            // The old panel is destroyed before GetPanel is tried, so if the result is not a
            // DtmCommonPanel the container keeps a destroyed panel.
            if (selectedlistViewControl != null && flowLayoutPanel.Controls.Count > 0)
            {
                if (selectedPanel != null)
                {
                    selectedPanel.DestroyLayout();
                }

                string panelID = selectedlistViewControl.PanelID;

                DtmCommonPanel panel = GetPanel(panelID) as DtmCommonPanel;
                if (panel != null)
                {
                    panel.Name = panelID;
                    // Owner ID and data source are set, and the panel is placed at the container's
                    // origin, before BuildLayout runs.
                    panel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                    panel.SetPropertyValue("DATA_SOURCE_ID", panelID, true);
                    childPanels.Add(panel);
                    selectedPanel = panel;

                    panelContainer.Controls.Clear();
                    (selectedPanel as Control).Location = new Point(0, 0);
                    panelContainer.Controls.Add(selectedPanel as Control);
                    selectedPanel.BuildLayout(panelID);
                }
            }
        }

        /// <summary>
        /// Returns a fresh list, so callers can dispose entries while iterating.
        /// </summary>
        private List<ListViewControl> GetFlowLayoutControls() => flowLayoutPanel.Controls.OfType<ListViewControl>()?.ToList() ?? new List<ListViewControl>();

        private void SelectFirstControl()
        {
            var firstControl = GetFlowLayoutControls().FirstOrDefault();
            if (firstControl != null)
            {
                firstControl.SelectControl();
                selectedlistViewControl = firstControl;
            }
        }

        #endregion

        #region WinForms Designer
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The header is docked top at 32 pixels high, and the lower panel fills the rest. Controls
        /// added later dock first, so the header takes the top before the lower panel fills. Inside
        /// the lower panel, the 205-pixel list docks left before panelContainer fills the remaining
        /// width.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelWithBorder = new GarneVik.CustomControls.PanelWithBorder();
            this.labelAvatarName = new System.Windows.Forms.Label();
            this.panel = new GarneVik.CustomControls.PanelWithBorder();
            this.panelContainer = new System.Windows.Forms.Panel();
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.panelWithBorder.SuspendLayout();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWithBorder
            // 
            this.panelWithBorder.BackColor = System.Drawing.Color.White;
            this.panelWithBorder.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.panelWithBorder.BorderSides = System.Windows.Forms.Border3DSide.All;
            this.panelWithBorder.Controls.Add(this.labelAvatarName);
            this.panelWithBorder.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelWithBorder.Location = new System.Drawing.Point(0, 0);
            this.panelWithBorder.Name = "panelWithBorder";
            this.panelWithBorder.Size = new System.Drawing.Size(633, 32);
            this.panelWithBorder.TabIndex = 2;
            // 
            // labelAvatarName
            // 
            this.labelAvatarName.AutoSize = true;
            this.labelAvatarName.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.labelAvatarName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(149)))), ((int)(((byte)(48)))));
            this.labelAvatarName.Location = new System.Drawing.Point(12, 8);
            this.labelAvatarName.Name = "labelAvatarName";
            this.labelAvatarName.Size = new System.Drawing.Size(0, 16);
            this.labelAvatarName.TabIndex = 0;
            // 
            // panel
            // 
            this.panel.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.panel.BorderSides = System.Windows.Forms.Border3DSide.Left | System.Windows.Forms.Border3DSide.Right | System.Windows.Forms.Border3DSide.Bottom;
            this.panel.Controls.Add(this.panelContainer);
            this.panel.Controls.Add(this.flowLayoutPanel);
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(0, 32);
            this.panel.Name = "panel";
            this.panel.Padding = new System.Windows.Forms.Padding(1, 0, 1, 1);
            this.panel.Size = new System.Drawing.Size(633, 428);
            this.panel.TabIndex = 3;
            // 
            // panelContainer
            // 
            this.panelContainer.AutoScroll = true;
            this.panelContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelContainer.Location = new System.Drawing.Point(206, 0);
            this.panelContainer.Name = "panelContainer";
            this.panelContainer.Padding = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.panelContainer.Size = new System.Drawing.Size(426, 427);
            this.panelContainer.TabIndex = 1;
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.flowLayoutPanel.Location = new System.Drawing.Point(1, 0);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.flowLayoutPanel.Size = new System.Drawing.Size(205, 427);
            this.flowLayoutPanel.TabIndex = 0;
            // 
            // AvatarInfoView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.Controls.Add(this.panel);
            this.Controls.Add(this.panelWithBorder);
            this.Name = "AvatarInfoView";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.Size = new System.Drawing.Size(633, 460);
            this.panelWithBorder.ResumeLayout(false);
            this.panelWithBorder.PerformLayout();
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
