/*
 * Hosts a tab that lists avatar tiles on the left and shows one associated panel on the right,
 * with a status area and a button panel for adding and saving avatars. User actions become named
 * requests sent through hmiPresenter. Incoming parameter values and info updates refresh the
 * labels, the progress bar and the save button. The Enabled state of pnlButtons acts as the shared
 * lock: it is recomputed from AllowModification and the online flag, dropped while a request runs,
 * and restored in DisplayPanel together with the cursor.
 */
using GUILibraryInterfaces.BaseClassContainer;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GarneVik.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonPanels;
using DtmCommonPanels.src.Dialogs;
using DtmCommonShared.Common;
using GUILibraryInterfaces.UIPresenter;
using GUILibraryInterfaces.Common.PropertyModel;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Text.RegularExpressions;

namespace MelvoVex.MyAvatar
{
    public class MyAvatarTab : AvatarListView
    {
        #region automated properties

        private System.ComponentModel.IContainer components;
        private PanelWithBorder pnl_Status;
        private System.Windows.Forms.Label lblMaxLengthValue;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ProgressBar progressAvailableState;
        private SplitContainer spl_AvatarPanelHost;
        /// <summary>
        /// Its Enabled flag gates the add and save actions, and btnAddAvatar_Click also checks it
        /// directly before doing anything.
        /// </summary>
        private PanelWithBorder pnlButtons;
        private System.Windows.Forms.Label lblAvailableSpace;
        private PanelWithBorder panel1;
        private System.Windows.Forms.Label lblIslandName;
        private Button btnAddAvatar;
        private PanelWithBorder pnlAvatarListView;
        private DtmParameterUserControl dpuIslandName;
        private DtmParameterUserControl dpuMaxLength;
        private PanelWithBorder displayPanel;
        private DtmParameterUserControl dpuAvailableSpace;
        private System.Windows.Forms.Button saveAvatar;

        #endregion automated properties

        #region Constructor

        public MyAvatarTab()
        {
            InitializeComponent();
            selectOnAddAvatar = true;
        }

        #endregion Constructor

        #region Overrides

        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            UpdateButtonState();
        }

        /// <summary>
        /// Single rule for the button panel: it is usable only when modification is allowed and the
        /// view is not online. The two overrides around it call this after their state changes.
        /// </summary>
        private void UpdateButtonState()
        {
            pnlButtons.Enabled = AllowModification && !isOnline;
        }

        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);
            UpdateButtonState();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            // The list panel is created only once, so a recreated handle does not add a second
            // one. It is added before the base call so it already exists when base handling and
            // HandleCreated handlers run.
            if (avatarListViewLayoutPanel == null)
            {
                avatarListViewLayoutPanel = new FlowLayoutPanel
                {
                    Dock = System.Windows.Forms.DockStyle.Fill,
                    WrapContents = false,
                    FlowDirection = System.Windows.Forms.FlowDirection.TopDown,
                    AutoScroll = true
                };
                pnlAvatarListView.Controls.Add(avatarListViewLayoutPanel);
            }

            base.OnHandleCreated(e);
        }

        public override void SetControlValue(DtmCommonShared.Common.ParameterControlInfo controlInfo)
        {
            base.SetControlValue(controlInfo);

            // Labels are touched only once the handle exists. The switch keys are the same strings
            // as the Name values given to the three parameter controls in InitializeComponent.
            if (IsHandleCreated && controlInfo != null)
            {
                switch (controlInfo.Id)
                {
                    case "dpuIslandName":
                        lblIslandName.Text = controlInfo.Value.ToString();
                        break;

                    case "dpuMaxLength":
                        lblMaxLengthValue.Text =controlInfo.Value +" "+ controlInfo.Unit;
                        break;

                    case "dpuAvailableSpace":
                        if (controlInfo.Value != null)
                        {
                            int availableSpace;
                            // If the text does not parse, availableSpace stays 0, so the label
                            // reads 0 followed by the unit. NumberStyles.Any with the invariant
                            // culture reads "1,024" as 1024.
                            int.TryParse(controlInfo.Value.ToString(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out availableSpace);
                            lblAvailableSpace.Text = string.Format("{0} {1}", availableSpace, controlInfo.Unit);
                            // ProgressBar.Value throws outside Minimum..Maximum, so out-of-range
                            // values update only the label. With a 0 to 100 range, a value of 150
                            // leaves the bar at its previous value.
                            if (availableSpace >= progressAvailableState.Minimum &&
                                availableSpace <= progressAvailableState.Maximum)
                            {
                                progressAvailableState.Value = availableSpace;
                            }
                            controlInfo.ValueControlVisible = false;
                        }
                        break;
                }
            }
        }

        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);
            // Controls may only be touched on the UI thread, so a call from another thread is
            // posted back to it with BeginInvoke and returns at once.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => SetInfo(infoId, newValue)));
            }
            else
            {
                if (IsHandleCreated)
                {
                    if ("ActiveAvatarNode".Equals(infoId) && newValue is string)
                    {
                        // Saving is blocked when the active node is exactly "DEV#Drive" and
                        // allowed for any other string.
                        saveAvatar.Enabled = !"DEV#Drive".Equals(newValue);
                    }
                }
            }
        }

        public override void DisplayPanel(IPanelContainer associatedPanel)
        {
            try
            {
                if (associatedPanel != null && associatedPanel is Control)
                {
                    displayPanel.Controls.Clear();
                    displayPanel.Controls.Add(associatedPanel as Control);
                    // The panel is laid out and docked after it is added, so it fills
                    // displayPanel, which holds only this one panel.
                    associatedPanel.BuildLayout(string.Empty);
                    ((Control)associatedPanel).Dock = DockStyle.Fill;
                }
            }
            finally
            {
                // This runs even if adding or laying out throws. It resets the wait cursor set in
                // btnAddAvatar_Click and re-derives the button panel state that was disabled
                // there.
                Cursor = Cursors.Default;
                pnlButtons.Enabled = AllowModification && !isOnline;
            }
        }

        public override void RemoveAvatar(GarneVik.CustomControls.AvatarInfoTile avatarInfo)
        {
            // Buttons are locked while the removal is checked. On success they are re-enabled
            // directly; otherwise the normal rule decides.
            pnlButtons.Enabled = false;
            hmiPresenter.UpdateModifiedDataType(KernelInterfaces.Techno.TypeOfDatasetChange.UI);
            if (hmiPresenter.ValidateModification() && avatarInfo != null)
            {
                hmiPresenter.SendPerformActionExtRequest("RemoveAvatar", avatarInfo.Tag);
                pnlButtons.Enabled = true;
            }
            else
            {
                UpdateButtonState();
            }
        }

        public override void ReorderAvatar(System.Collections.Generic.IList<GarneVik.CustomControls.AvatarInfoTile> avatarInfos)
        {
            hmiPresenter.UpdateModifiedDataType(KernelInterfaces.Techno.TypeOfDatasetChange.UI);
            // Only a pair of tiles is acted on, and their Tags are sent in list order. Any other
            // count is ignored.
            if (hmiPresenter.ValidateModification() && avatarInfos != null && avatarInfos.Count == 2)
            {
                hmiPresenter.SendPerformActionExtRequest("ReorderAvatar", new object[] { avatarInfos[0].Tag, avatarInfos[1].Tag });
            }
        }

        #endregion Overrides

        #region Events

        private void btnAddAvatar_Click(object sender, EventArgs e)
        {
            if (avatarListViewLayoutPanel != null && pnlButtons.Enabled)
            {
                // Adding takes three requests: CanAddAvatar must return true, AddAvatarDialog must
                // return a non-null value, and that value is then passed to AddAvatar.
                object okRaised = hmiPresenter.SendPerformActionExtRequest("CanAddAvatar", null);
                if (okRaised != null && okRaised is bool canAddAvatar && canAddAvatar)
                {
                    object askHost = hmiPresenter.SendPerformActionExtRequest("AddAvatarDialog", null);
                    if (askHost != null)
                    {
                        // DisplayPanel's finally block is where this class resets the cursor set
                        // here.
                        pnlButtons.Enabled = false;
                        Cursor = Cursors.WaitCursor;
                        hmiPresenter.SendPerformActionExtRequest("AddAvatar", askHost);
                    }
                }
            }
        }
        private void SaveAvatar_Click(object sender, EventArgs e)
        {
            string tag = ActiveAvatarNode;
            object[] answers = hmiPresenter.SendPerformActionExtRequest("CanSaveAvatar", tag) as object[];
            // True in the first slot means saving is allowed. The second slot is then read as the
            // string passed as the dialog's first argument, so the reply must hold at least two
            // entries.
            if (answers != null && answers[0] is bool && (bool)answers[0])
            {
                CustomAvatarInputDialog customAvatarInputDialog = new CustomAvatarInputDialog();
                string inputAvatarName = string.Empty;
                if (customAvatarInputDialog.ShowInputDialogForAvatarName(answers[1] as string, Properties.Resources.Save_Custom_Avatar_Text, Properties.Resources.Enter_Custom_Avatar_Name_Text, ref inputAvatarName) == DialogResult.OK)
                {
                    // The node tag and the typed name go out as a two-element string array. Only a
                    // boolean true reply counts as success; anything else shows the error message.
                    object ans = hmiPresenter.SendPerformActionExtRequest("SaveCustomAvatar", new[] { tag, inputAvatarName });
                    if (ans is bool && (bool)ans)
                    {
                        MessageBox.Show(Properties.Resources.Custom_Avatar_Saved_Successfully_Text, Properties.Resources.Save_Custom_Avatar_Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(Properties.Resources.Custom_Avatar_Not_Saved_Successfully_Text, Properties.Resources.Save_Custom_Avatar_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }
        #endregion Events

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) 
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree. The split container's fixed left pane holds the avatar list,
        /// the button panel and the status panel. The right pane holds displayPanel, the host that
        /// DisplayPanel fills. Each parameter control is tied to a parameter by its
        /// LinkedParameterFullPath.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MyAvatarTab));
            this.pnl_Status = new GarneVik.CustomControls.PanelWithBorder();
            this.panel1 = new GarneVik.CustomControls.PanelWithBorder();
            this.lblIslandName = new System.Windows.Forms.Label();
            this.lblMaxLengthValue = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblAvailableSpace = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.progressAvailableState = new System.Windows.Forms.ProgressBar();
            this.dpuMaxLength = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dpuIslandName = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.spl_AvatarPanelHost = new System.Windows.Forms.SplitContainer();
            this.pnlAvatarListView = new GarneVik.CustomControls.PanelWithBorder();
            this.pnlButtons = new GarneVik.CustomControls.PanelWithBorder();
            this.btnAddAvatar = new System.Windows.Forms.Button();
            this.saveAvatar = new System.Windows.Forms.Button();
            this.dpuAvailableSpace = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.displayPanel = new GarneVik.CustomControls.PanelWithBorder();
            this.pnl_Status.SuspendLayout();
            this.panel1.SuspendLayout();
            this.spl_AvatarPanelHost.Panel1.SuspendLayout();
            this.spl_AvatarPanelHost.Panel2.SuspendLayout();
            this.spl_AvatarPanelHost.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            //
            // pnl_Status
            //
            this.pnl_Status.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.pnl_Status.BorderSides = System.Windows.Forms.Border3DSide.All;
            this.pnl_Status.Controls.Add(this.panel1);
            this.pnl_Status.Controls.Add(this.lblAvailableSpace);
            this.pnl_Status.Controls.Add(this.label1);
            this.pnl_Status.Controls.Add(this.progressAvailableState);
            resources.ApplyResources(this.pnl_Status, "pnl_Status");
            this.pnl_Status.Name = "pnl_Status";
            //
            // panel1
            //
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.panel1.BorderSides = System.Windows.Forms.Border3DSide.All;
            this.panel1.Controls.Add(this.lblIslandName);
            this.panel1.Controls.Add(this.lblMaxLengthValue);
            this.panel1.Controls.Add(this.label2);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            //
            // lblIslandName
            //
            resources.ApplyResources(this.lblIslandName, "lblIslandName");
            this.lblIslandName.AutoEllipsis = true;
            this.lblIslandName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(149)))), ((int)(((byte)(48)))));
            this.lblIslandName.Name = "lblIslandName";
            //
            // lblMaxLengthValue
            //
            resources.ApplyResources(this.lblMaxLengthValue, "lblMaxLengthValue");
            this.lblMaxLengthValue.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(149)))), ((int)(((byte)(48)))));
            this.lblMaxLengthValue.Name = "lblMaxLengthValue";
            //
            // label2
            //
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(149)))), ((int)(((byte)(48)))));
            this.label2.Name = "label2";
            //
            // lblAvailableSpace
            //
            resources.ApplyResources(this.lblAvailableSpace, "lblAvailableSpace");
            this.lblAvailableSpace.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblAvailableSpace.Name = "lblAvailableSpace";
            //
            // label1
            //
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.label1.Name = "label1";
            //
            // progressAvailableState
            //
            this.progressAvailableState.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            resources.ApplyResources(this.progressAvailableState, "progressAvailableState");
            this.progressAvailableState.Name = "progressAvailableState";
            this.progressAvailableState.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressAvailableState.Value = 100;
            //
            // dpuMaxLength
            //
            this.dpuMaxLength.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpuMaxLength.CreatedDynamically = false;
            this.dpuMaxLength.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpuMaxLength.EnumItems")));
            this.dpuMaxLength.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpuMaxLength, "dpuMaxLength");
            this.dpuMaxLength.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpuMaxLength.GroupName = null;
            this.dpuMaxLength.IsAcceptDiscard = false;
            this.dpuMaxLength.LabelText = "Name";
            this.dpuMaxLength.LabelWidth = 214F;
            this.dpuMaxLength.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#CONFIGUR" +
    "ATION|PRM#D417";
            this.dpuMaxLength.LinkedParameterName = "D417";
            this.dpuMaxLength.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Exact;
            this.dpuMaxLength.MaxValue = "";
            this.dpuMaxLength.MinValue = "";
            this.dpuMaxLength.Name = "dpuMaxLength";
            this.dpuMaxLength.ShowParameter = true;
            this.dpuMaxLength.Unit = "";
            this.dpuMaxLength.ValidateChars = ((System.Text.RegularExpressions.Regex)(null));
            this.dpuMaxLength.Value = "";
            this.dpuMaxLength.ValueControlEnabled = true;
            this.dpuMaxLength.ValueControlType = DtmCommonShared.Common.ValueControlType.Label;
            this.dpuMaxLength.ValueControlWidth = 0F;
            this.dpuMaxLength.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dpuMaxLength.VisibleEx = true;
            this.dpuMaxLength.Warning = ((ushort)(0));
            this.dpuMaxLength.WTooltipText = "";
            //
            // dpuIslandName
            //
            this.dpuIslandName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpuIslandName.CreatedDynamically = false;
            this.dpuIslandName.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpuIslandName.EnumItems")));
            this.dpuIslandName.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpuIslandName, "dpuIslandName");
            this.dpuIslandName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpuIslandName.GroupName = null;
            this.dpuIslandName.IsAcceptDiscard = false;
            this.dpuIslandName.LabelText = "Name";
            this.dpuIslandName.LabelWidth = 214F;
            this.dpuIslandName.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#IDENTIF" +
    "ICATION|PRM#D412";
            this.dpuIslandName.LinkedParameterName = "D412";
            this.dpuIslandName.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Exact;
            this.dpuIslandName.MaxValue = "";
            this.dpuIslandName.MinValue = "";
            this.dpuIslandName.Name = "dpuIslandName";
            this.dpuIslandName.ShowParameter = true;
            this.dpuIslandName.Unit = "";
            this.dpuIslandName.ValidateChars = ((System.Text.RegularExpressions.Regex)(null));
            this.dpuIslandName.Value = "";
            this.dpuIslandName.ValueControlEnabled = true;
            this.dpuIslandName.ValueControlType = DtmCommonShared.Common.ValueControlType.Label;
            this.dpuIslandName.ValueControlWidth = 0F;
            this.dpuIslandName.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dpuIslandName.VisibleEx = true;
            this.dpuIslandName.Warning = ((ushort)(0));
            this.dpuIslandName.WTooltipText = "";
            //
            // spl_AvatarPanelHost
            //
            resources.ApplyResources(this.spl_AvatarPanelHost, "spl_AvatarPanelHost");
            this.spl_AvatarPanelHost.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spl_AvatarPanelHost.Name = "spl_AvatarPanelHost";
            //
            // spl_AvatarPanelHost.Panel1
            //
            this.spl_AvatarPanelHost.Panel1.Controls.Add(this.pnlAvatarListView);
            this.spl_AvatarPanelHost.Panel1.Controls.Add(this.pnlButtons);
            this.spl_AvatarPanelHost.Panel1.Controls.Add(this.pnl_Status);
            //
            // spl_AvatarPanelHost.Panel2
            //
            this.spl_AvatarPanelHost.Panel2.Controls.Add(this.displayPanel);
            //
            // pnlAvatarListView
            //
            this.pnlAvatarListView.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.pnlAvatarListView.BorderSides = ((System.Windows.Forms.Border3DSide)((System.Windows.Forms.Border3DSide.Left | System.Windows.Forms.Border3DSide.Right)));
            resources.ApplyResources(this.pnlAvatarListView, "pnlAvatarListView");
            this.pnlAvatarListView.Name = "pnlAvatarListView";
            //
            // pnlButtons
            //
            this.pnlButtons.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.pnlButtons.BorderSides = System.Windows.Forms.Border3DSide.All;
            this.pnlButtons.Controls.Add(this.btnAddAvatar);
            this.pnlButtons.Controls.Add(this.dpuIslandName);
            this.pnlButtons.Controls.Add(this.dpuMaxLength);
            this.pnlButtons.Controls.Add(this.saveAvatar);
            this.pnlButtons.Controls.Add(this.dpuAvailableSpace);
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.Name = "pnlButtons";
            //
            // btnAddAvatar
            //
            this.btnAddAvatar.AutoEllipsis = true;
            this.btnAddAvatar.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            resources.ApplyResources(this.btnAddAvatar, "btnAddAvatar");
            this.btnAddAvatar.Name = "btnAddAvatar";
            this.btnAddAvatar.UseVisualStyleBackColor = true;
            this.btnAddAvatar.Click += new System.EventHandler(this.btnAddAvatar_Click);
            //
            // saveAvatar
            //
            this.saveAvatar.AutoEllipsis = true;
            resources.ApplyResources(this.saveAvatar, "saveAvatar");
            this.saveAvatar.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.saveAvatar.Name = "saveAvatar";
            this.saveAvatar.UseVisualStyleBackColor = true;
            this.saveAvatar.Click += new System.EventHandler(this.SaveAvatar_Click);
            //
            // dpuAvailableSpace
            //
            this.dpuAvailableSpace.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpuAvailableSpace.CreatedDynamically = false;
            this.dpuAvailableSpace.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpuAvailableSpace.EnumItems")));
            this.dpuAvailableSpace.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpuAvailableSpace, "dpuAvailableSpace");
            this.dpuAvailableSpace.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpuAvailableSpace.GroupName = null;
            this.dpuAvailableSpace.IsAcceptDiscard = false;
            this.dpuAvailableSpace.LabelText = "Name";
            this.dpuAvailableSpace.LabelWidth = 214F;
            this.dpuAvailableSpace.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#INFORMAT" +
    "ION|PRM#D698";
            this.dpuAvailableSpace.LinkedParameterName = "D698";
            this.dpuAvailableSpace.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Exact;
            this.dpuAvailableSpace.MaxValue = "";
            this.dpuAvailableSpace.MinValue = "";
            this.dpuAvailableSpace.Name = "dpuAvailableSpace";
            this.dpuAvailableSpace.ShowParameter = true;
            this.dpuAvailableSpace.Unit = "";
            this.dpuAvailableSpace.ValidateChars = ((System.Text.RegularExpressions.Regex)(null));
            this.dpuAvailableSpace.Value = "";
            this.dpuAvailableSpace.ValueControlEnabled = true;
            this.dpuAvailableSpace.ValueControlType = DtmCommonShared.Common.ValueControlType.Label;
            this.dpuAvailableSpace.ValueControlWidth = 0F;
            this.dpuAvailableSpace.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dpuAvailableSpace.VisibleEx = true;
            this.dpuAvailableSpace.Warning = ((ushort)(0));
            this.dpuAvailableSpace.WTooltipText = "";
            //
            // displayPanel
            //
            this.displayPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.displayPanel.BorderColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.displayPanel, "displayPanel");
            this.displayPanel.Name = "displayPanel";
            //
            // MyAvatarTab
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.Controls.Add(this.spl_AvatarPanelHost);
            this.Name = "MyAvatarTab";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = ((GUILibraryInterfaces.Common.PropertyModel.OperationValue)(GUILibraryInterfaces.Common.PropertyModel.OperationValue.Value));
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = ((GUILibraryInterfaces.Common.PropertyModel.OperationValue)(GUILibraryInterfaces.Common.PropertyModel.OperationValue.Value));
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = ((GUILibraryInterfaces.Common.PropertyModel.OperationValue)(GUILibraryInterfaces.Common.PropertyModel.OperationValue.Value));
            this.pnl_Status.ResumeLayout(false);
            this.pnl_Status.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.spl_AvatarPanelHost.Panel1.ResumeLayout(false);
            this.spl_AvatarPanelHost.Panel2.ResumeLayout(false);
            this.spl_AvatarPanelHost.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
