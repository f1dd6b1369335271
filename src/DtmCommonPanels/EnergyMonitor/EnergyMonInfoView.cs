/*
 * A panel that builds a list of selectable entries from the diagnostic info the presenter supplies
 * and shows, in a container beside the list, the child panel named by the selected entry.
 * BuildLayout creates one ListViewControl per group, hooks its selection event and selects the
 * first entry. OnControlSelectChanged moves the selection, loads the matching child panel through
 * GetPanel and tells the presenter which function is active. SetInfo reacts to avatar-name and VIM
 * presence updates, and a false VIM value hides the power monitor entry. DestroyLayout and Unload
 * unhook and dispose the entries and pass the call to every child panel created so far.
 */
using GarneVik.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonPanels.Properties;
using DtmCommonShared;
using DtmCommonShared.Common;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.FunctionalPanel;
using GUILibraryInterfaces.UIPresenter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DtmCommonPanels.EnergyMonitor
{
    public class EnergyMonInfoView : DtmCommonPanel
    {
        /// <summary>
        /// Gains one panel on each successful selection and is not trimmed when the selection
        /// changes, so it holds every panel loaded since the last teardown.
        /// </summary>
        List<DtmCommonPanel> childPanels = new List<DtmCommonPanel>();
        /// <summary>
        /// The child panel currently shown; its layout is destroyed before the next one is loaded.
        /// </summary>
        GUILibraryInterfaces.BaseClassContainer.IPanelContainer selectedPanel = null;
        /// <summary>
        /// Starts as an unattached placeholder rather than null, because OnControlSelectChanged
        /// ignores selections while this field is null.
        /// </summary>
        ListViewControl selectedlistViewControl = new ListViewControl();
        public EnergyMonInfoView()
        {
            InitializeComponent();
        }

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            DiagInfo diagInfo = hmiPresenter.GetInfo(InformationKeys.AVATAR_INFORMATION) as DiagInfo;
            if (diagInfo != null)
            {
                SetAvatarName(diagInfo.Name);

                // Entries are added to the flow layout in the order of the group list.
                diagInfo.DiagGroupInfoList.ForEach(item =>
                {
                    ListViewControl listViewControl = new ListViewControl()
                    {
                        Id = item.Id,
                        Title = item.Name,
                        PanelID = item.PanelId,
                        Selected = false,
                        SizeH = 200
                    };
                    // Width follows the flow layout less 10 pixels, for example 250 gives 240,
                    // while the height is kept.
                    listViewControl.Size = new System.Drawing.Size(flowLayoutPanel.Size.Width - 10, listViewControl.Size.Height);
                    listViewControl.OnControlSelected += OnControlSelectChanged;
                    flowLayoutPanel.Controls.Add(listViewControl);
                });
            }
            // If no groups were added, there is no first entry, so the placeholder selection is
            // kept.
            SelectFirstControl();

            // The value must be a boxed bool, because ShowHidePowerVoltageTab casts it.
            object vimEnabled = hmiPresenter.GetInfo(DiagGroupInformation.VIM_ENABLED);
            if (vimEnabled != null)
            {
                ShowHidePowerVoltageTab(vimEnabled);
            }
        }

        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);
            // Off the UI thread the whole call is posted back to the UI thread, so the base
            // SetInfo runs again when the posted call executes.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() =>
                {
                    SetInfo(infoId, newValue);
                }));
                return;
            }
            // Before the handle exists the update is dropped, not stored for later.
            if (IsHandleCreated)
            {
                if (DiagGroupInformation.AVATAR_NAME.Equals(infoId))
                {
                    SetAvatarName(newValue as string);
                }
                else if (InformationKeys.VIM_PRESENCE.Equals(infoId))
                {
                    ShowHidePowerVoltageTab(newValue);
                }
            }
        }
        public override void DestroyLayout()
        {
            // Handlers are removed before disposal so that a disposed entry cannot call back into
            // this panel.
            GetFlowLayoutControls()?.ForEach(x =>
            {
                x.OnControlSelected -= OnControlSelectChanged;
                x.Dispose();
            });

            if (childPanels != null)
            {
                foreach (var childPanel in childPanels)
                {
                    // Each panel loaded since the last teardown is torn down, not only the one
                    // shown.
                    childPanel.DestroyLayout();
                }

                flowLayoutPanel.Controls.Clear();
                childPanels.Clear();
            }

            // Cleared after the children are torn down, so the shown panel is removed from the
            // view.
            panelContainer.Controls.Clear();

            base.DestroyLayout();
        }

        public override void Unload()
        {
            // Mirrors DestroyLayout, but calls Unload on the children and on the base.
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

        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);
            // The settings button depends on both this flag and the online state, so both change
            // handlers refresh it.
            UpdateButtonState();
        }

        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            UpdateButtonState();
        }
        private void ShowHidePowerVoltageTab(object newValue)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() =>
                {
                    ShowHidePowerVoltageTab(newValue);
                }));
                return;
            }
            // When VIM is absent, the first entry is marked selected before the power monitor
            // entry is hidden.
            bool isVimPresent = (bool)newValue;
            if (!isVimPresent)
            {
                SelectFirstControl();
            }
            // Entries are matched by PanelID against the enum member's name.
            ListViewControl powerMonitorControl = GetFlowLayoutControls().Find(x => x.PanelID.Equals(DtmEnergyTabPanels.PowerMonitorPanel.ToString()));
            if (powerMonitorControl != null)
            {
                powerMonitorControl.Visible = isVimPresent;
            }
        }
        /// <summary>
        /// Sets the display name of the avatar
        /// </summary>
        /// <param name="avatarName"></param>
        private void SetAvatarName(string avatarName)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() =>
                {
                    SetAvatarName(avatarName);
                }));
                return;
            }
            labelAvatarName.Text = avatarName;
        }

        private void OnControlSelectChanged(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                ListViewControl selectedControl = sender as ListViewControl;
                // Clicking the entry that is already selected does nothing, and no panel is
                // reloaded.
                if (selectedControl != null && selectedlistViewControl != null && selectedlistViewControl != selectedControl)
                {
                    selectedlistViewControl.Selected = false;
                    selectedlistViewControl = selectedControl;
                    selectedlistViewControl.Selected = true;
                    LoadSelectedListControlInformation();
                    // The presenter receives the group Id of the new entry, not its PanelID.
                    hmiPresenter?.SetInfo(UIPropertyTypes.SetActiveFunction, selectedControl.Id);
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// This is the logic for load other layouts
        /// </summary>
        private void LoadSelectedListControlInformation()
        {
            if (selectedlistViewControl != null && flowLayoutPanel.Controls.Count > 0)
            {
                if (selectedPanel != null)
                {
                    // The previous panel's layout is destroyed but the panel stays in childPanels
                    // until teardown.
                    selectedPanel.DestroyLayout();
                }
                string panelName = selectedlistViewControl.PanelID;
                // If no DtmCommonPanel comes back for this name, the container keeps its previous
                // content, whose layout has already been destroyed.
                DtmCommonPanel panel = GetPanel(panelName) as DtmCommonPanel;
                if (panel != null)
                {
                    panel.Name = panelName;
                    object clientOwnerId = GetPropertyValue(UIPropertyTypes.CLIENT_OWNER_ID);
                    // Both properties are set before BuildLayout, which is given the same client
                    // owner id as its context.
                    panel.SetPropertyValue(UIPropertyTypes.CLIENT_OWNER_ID, clientOwnerId, true);
                    panel.SetPropertyValue(UIPropertyTypes.DATA_SOURCE_ID, panelName, true);
                    childPanels.Add(panel);
                    selectedPanel = panel;
                    panelContainer.Controls.Clear();
                    selectedPanel.Location = new System.Drawing.Point(0, 0);
                    selectedPanel.Dock = DockStyle.Fill;
                    panelContainer.Controls.Add(selectedPanel as Control);

                    selectedPanel.BuildLayout(clientOwnerId?.ToString());
                }

                // The settings button is shown only while the time-of-use panel is selected.
                pbSettings.Visible = DtmEnergyTabPanels.TimeofusePanel.ToString().Equals(panelName);
                UpdateButtonState();
            }
        }
        /// <summary>
        /// Method to update the Settings button state
        /// </summary>
        private void UpdateButtonState()
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() =>
                {
                    UpdateButtonState();
                }));
                return;
            }
            // The gray image marks the disabled state; both require online and modification
            // allowed.
            pbSettings.Enabled = (isOnline && AllowModification);
            pbSettings.Image = isOnline && AllowModification ? Properties.Resources.Settings : Properties.Resources.SettingsGray;
        }
        private List<ListViewControl> GetFlowLayoutControls()
        {
            // Returns a new list holding only the ListViewControl entries, empty when there are
            // none.
            return flowLayoutPanel.Controls.OfType<ListViewControl>().ToList() ?? new List<ListViewControl>();
        }
        /// <summary>
        /// Selects the first item of the listview
        /// </summary>
        private void SelectFirstControl()
        {
            var control = GetFlowLayoutControls().FirstOrDefault();
            if (control != null)
            {
                // Marks the entry selected and records it directly, without going through
                // OnControlSelectChanged.
                control.SelectControl();
                selectedlistViewControl = control;
            }
        }

        private void PbSettings_Click(object sender, EventArgs e)
        {
            TimeofusePanel timeofusePanel = selectedPanel as TimeofusePanel;
            // Repeats the enabled condition of the button, and does nothing unless the shown panel
            // is a TimeofusePanel.
            if (timeofusePanel != null && isOnline && AllowModification)
            {
                timeofusePanel.TouConfigImg_Click();
            }
        }

        /// <summary>
        /// Holds designer components; it stays null unless components are added to it.
        /// </summary>
        System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer components, when there are any, before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnergyMonInfoView));
            this.panelWithBorder = new GarneVik.CustomControls.PanelWithBorder();
            this.pbSettings = new System.Windows.Forms.PictureBox();
            this.labelAvatarName = new System.Windows.Forms.Label();
            this.panel = new GarneVik.CustomControls.PanelWithBorder();
            this.panelContainer = new System.Windows.Forms.Panel();
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.panelWithBorder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbSettings)).BeginInit();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWithBorder
            // 
            this.panelWithBorder.BackColor = System.Drawing.Color.White;
            this.panelWithBorder.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.panelWithBorder.BorderSides = System.Windows.Forms.Border3DSide.All;
            this.panelWithBorder.Controls.Add(this.pbSettings);
            this.panelWithBorder.Controls.Add(this.labelAvatarName);
            resources.ApplyResources(this.panelWithBorder, "panelWithBorder");
            this.panelWithBorder.Name = "panelWithBorder";
            // 
            // pbSettings
            // 
            resources.ApplyResources(this.pbSettings, "pbSettings");
            this.pbSettings.Image = global::DtmCommonPanels.Properties.Resources.SettingsGray;
            this.pbSettings.Name = "pbSettings";
            this.pbSettings.TabStop = false;
            this.pbSettings.Click += new System.EventHandler(this.PbSettings_Click);
            // 
            // labelAvatarName
            // 
            resources.ApplyResources(this.labelAvatarName, "labelAvatarName");
            this.labelAvatarName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(149)))), ((int)(((byte)(48)))));
            this.labelAvatarName.Name = "labelAvatarName";
            // 
            // panel
            // 
            this.panel.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.panel.BorderSides = ((System.Windows.Forms.Border3DSide)(((System.Windows.Forms.Border3DSide.Left | System.Windows.Forms.Border3DSide.Right) 
            | System.Windows.Forms.Border3DSide.Bottom)));
            this.panel.Controls.Add(this.panelContainer);
            this.panel.Controls.Add(this.flowLayoutPanel);
            resources.ApplyResources(this.panel, "panel");
            this.panel.Name = "panel";
            // 
            // panelContainer
            // 
            resources.ApplyResources(this.panelContainer, "panelContainer");
            this.panelContainer.Name = "panelContainer";
            // 
            // flowLayoutPanel
            // 
            resources.ApplyResources(this.flowLayoutPanel, "flowLayoutPanel");
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            // 
            // EnergyMonInfoView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.Controls.Add(this.panel);
            this.Controls.Add(this.panelWithBorder);
            this.Name = "EnergyMonInfoView";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            resources.ApplyResources(this, "$this");
            this.panelWithBorder.ResumeLayout(false);
            this.panelWithBorder.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbSettings)).EndInit();
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private GarneVik.CustomControls.PanelWithBorder panelWithBorder;
        private System.Windows.Forms.Label labelAvatarName;
        private GarneVik.CustomControls.PanelWithBorder panel;
        private System.Windows.Forms.Panel panelContainer;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private System.Windows.Forms.PictureBox pbSettings;

        #endregion  
    }
}
