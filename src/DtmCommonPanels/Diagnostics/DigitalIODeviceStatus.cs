/*
 * A diagnostics panel that shows a digital I/O device's parameters and lets the user switch two
 * outputs. BuildLayout asks the presenter for status info, binds each parameter control to the
 * entry with a matching parameter code, and then reads the current command state of both outputs
 * to label their buttons. SetInfo takes pushed state changes for each output on the UI thread and
 * relabels the matching button. The two stored booleans decide both each button's caption and the
 * command its click sends. Buttons are enabled only while the panel is online and modification is
 * allowed, and this is rechecked whenever either of those changes.
 */
using DtmCommonPanels.Common;
using DtmCommonPanels.Properties;
using DtmCommonShared;
using DtmCommonShared.Common;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.UIPresenter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DtmCommonPanels.Diagnostics
{
    public class DigitalIODeviceStatus : DtmCommonPanel
    {
        /// <summary>
        /// Last known command state of output 0: true makes the button read Title_Reset and a click
        /// send RESET. It is written only by BuildLayout and SetInfo and stays false until one of
        /// them supplies a value.
        /// </summary>
        private bool output00_CmdStatus;
        private bool output01_CmdStatus;

        public DigitalIODeviceStatus()
        {
            InitializeComponent();
        }

        public override void BuildLayout(string context)
        {
            // Parameter links are written before base.BuildLayout is called, so any layout work
            // the base does meets controls whose paths are already set; keep this order when
            // moving the call.
            object statusInfo = this.hmiPresenter.GetInfo("GET_STATUS_INFO");
            UpdateStatusInfo(statusInfo);

            base.BuildLayout(context);

            Dictionary<string, bool> outputCmds = this.hmiPresenter.GetInfo("OutputCmds") as Dictionary<string, bool>;
            // Both keys must be present or neither output is read, which leaves the fields and
            // button captions as they were; for example, {"Output00": true, "Output01": false}
            // gives Title_Reset on button 0 and Title_Set on button 1.
            if (outputCmds != null && outputCmds.ContainsKey("Output00") && outputCmds.ContainsKey("Output01"))
            {
                this.output00_CmdStatus = outputCmds["Output00"];
                this.output01_CmdStatus = outputCmds["Output01"];
                this.btnCloseOutput0.Text = this.output00_CmdStatus ? Resources.Title_Reset : Resources.Title_Set;
                this.btnCloseOutput1.Text = this.output01_CmdStatus ? Resources.Title_Reset : Resources.Title_Set;
            }
        }

        public override void SetAllowModificationValue(bool allowModification)
        {
            // The base updates AllowModification first, so the button state computed next sees the
            // new value.
            base.SetAllowModificationValue(allowModification);

            this.UpdateButtonState();
        }

        public override void SynchronizedStateChanged(bool online)
        {
            // The base records the new online state before the buttons are rechecked against it.
            base.SynchronizedStateChanged(online);

            this.UpdateButtonState();
        }

        public override void SetInfo(string infoId, object newValue)
        {
            // base.SetInfo runs before the thread check, so a call from a worker thread reaches
            // the base once there and again when the posted call re-enters on the UI thread.
            base.SetInfo(infoId, newValue);
            if (this.InvokeRequired)
            {
                // The same call is queued to the UI thread without waiting, and this call ends
                // here; the button work below then runs on the thread that owns the controls.
                this.BeginInvoke((MethodInvoker)(() =>
                {
                    this.SetInfo(infoId, newValue);
                }));
                return;
            }
            // Updates that arrive before the window handle exists are dropped, so the stored state
            // and captions keep their earlier values.
            if (this.IsHandleCreated)
            {
                // Values that are not bool are ignored for both output ids, and any other id
                // leaves the buttons untouched.
                if ("Output00CmdStatus".Equals(infoId) && newValue is bool)
                {
                    this.output00_CmdStatus = (bool)newValue;
                    this.btnCloseOutput0.Text = this.output00_CmdStatus ? Resources.Title_Reset : Resources.Title_Set;
                }
                else if ("Output01CmdStatus".Equals(infoId) && newValue is bool)
                {
                    this.output01_CmdStatus = (bool)newValue;
                    this.btnCloseOutput1.Text = this.output01_CmdStatus ? Resources.Title_Reset : Resources.Title_Set;
                }
            }
        }

        private void UpdateStatusInfo(object statusInfo)
        {
            // Anything other than a DiagDeviceStatus, including null, makes the method return
            // without changing any control.
            DiagDeviceStatus info = statusInfo as DiagDeviceStatus;
            if (info == null)
            {
                return;
            }

            // Each lookup matches on an exact parameter code. When no entry matches, that control
            // keeps the link set by the designer. When one does, its full path and Id replace the
            // designer link and the link type is set to Unavailable.
            ParameterControlInfo nameTagParameterControl = info.ParameterControlInfos.Find(param => param.ParameterCode == "D498");
            if (nameTagParameterControl != null)
            {
                this.dpNameTag.LinkedParameterFullPath = nameTagParameterControl.FullPath;
                this.dpNameTag.LinkedParameterName = nameTagParameterControl.Id;
                this.dpNameTag.LinkParameterType = LinkParameterType.Unavailable;
            }

            ParameterControlInfo referenceParameterControl = info.ParameterControlInfos.Find(param => param.ParameterCode == "D11");
            if (referenceParameterControl != null)
            {
                this.dpReference.LinkedParameterFullPath = referenceParameterControl.FullPath;
                this.dpReference.LinkedParameterName = referenceParameterControl.Id;
                this.dpReference.LinkParameterType = LinkParameterType.Unavailable;
            }

            ParameterControlInfo deviceStatusParameterControl = info.ParameterControlInfos.Find(param => param.ParameterCode == "D833");
            if (deviceStatusParameterControl != null)
            {
                this.dpDeviceStatus.LinkedParameterFullPath = deviceStatusParameterControl.FullPath;
                this.dpDeviceStatus.LinkedParameterName = deviceStatusParameterControl.Id;
                this.dpDeviceStatus.LinkParameterType = LinkParameterType.Unavailable;
            }

            ParameterControlInfo input00 = info.ParameterControlInfos.Find(param => param.ParameterCode == "D_Input00");
            if (input00 != null)
            {
                this.dpInput00.LinkedParameterFullPath = input00.FullPath;
                this.dpInput00.LinkedParameterName = input00.Id;
                this.dpInput00.LinkParameterType = LinkParameterType.Unavailable;
            }

            ParameterControlInfo input01 = info.ParameterControlInfos.Find(param => param.ParameterCode == "D_Input01");
            if (input01 != null)
            {
                this.dpInput01.LinkedParameterFullPath = input01.FullPath;
                this.dpInput01.LinkedParameterName = input01.Id;
                this.dpInput01.LinkParameterType = LinkParameterType.Unavailable;
            }

            ParameterControlInfo input02 = info.ParameterControlInfos.Find(param => param.ParameterCode == "D_Input02");
            if (input02 != null)
            {
                this.dpInput02.LinkedParameterFullPath = input02.FullPath;
                this.dpInput02.LinkedParameterName = input02.Id;
                this.dpInput02.LinkParameterType = LinkParameterType.Unavailable;
            }

            ParameterControlInfo input03 = info.ParameterControlInfos.Find(param => param.ParameterCode == "D_Input03");
            if (input03 != null)
            {
                this.dpInput03.LinkedParameterFullPath = input03.FullPath;
                this.dpInput03.LinkedParameterName = input03.Id;
                this.dpInput03.LinkParameterType = LinkParameterType.Unavailable;
            }

            ParameterControlInfo output00 = info.ParameterControlInfos.Find(param => param.ParameterCode == "D_Output00");
            if (output00 != null)
            {
                this.dpOutput00.LinkedParameterFullPath = output00.FullPath;
                this.dpOutput00.LinkedParameterName = output00.Id;
                this.dpOutput00.LinkParameterType = LinkParameterType.Unavailable;
            }

            ParameterControlInfo output01 = info.ParameterControlInfos.Find(param => param.ParameterCode == "D_Output01");
            if (output01 != null)
            {
                this.dpOutput01.LinkedParameterFullPath = output01.FullPath;
                this.dpOutput01.LinkedParameterName = output01.Id;
                this.dpOutput01.LinkParameterType = LinkParameterType.Unavailable;
            }
        }

        private void UpdateButtonState()
        {
            // Calls from other threads are queued to the UI thread, which is where the Enabled
            // flags are written.
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)(() =>
                {
                    UpdateButtonState();
                }));
                return;
            }

            // Both buttons share one rule: enabled only when online and modification is allowed,
            // so being offline alone disables them.
            this.btnCloseOutput0.Enabled = this.isOnline && this.AllowModification;
            this.btnCloseOutput1.Enabled = this.isOnline && this.AllowModification;
        }

        private void btnCloseOutput1_Click(object sender, EventArgs e)
        {
            // With no presenter a click does nothing.
            if (this.hmiPresenter != null)
            {
                // The owner id is null when the property is missing or is not a string, and it is
                // passed on as it is.
                string clientOwner = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                // The stored state is not flipped here; caption and next command change only after
                // SetInfo or BuildLayout report the new state, so repeated clicks before that send
                // the same command again.
                this.hmiPresenter.ExecuteService(new ExecuteServiceArgs()
                {
                    ServiceId = "TestCommandService",
                    OwnerId = clientOwner,
                    Command = this.output01_CmdStatus ? "RESET" : "SET",
                    CommandType = CommandType.OutputCmd1
                });
            }
        }

        private void btnCloseOutput0_Click(object sender, EventArgs e)
        {
            if (this.hmiPresenter != null)
            {
                // Same flow as output 1, but it reads output00_CmdStatus and tags the request with
                // CommandType.OutputCmd0.
                string clientOwner = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                this.hmiPresenter.ExecuteService(new ExecuteServiceArgs()
                {
                    ServiceId = "TestCommandService",
                    OwnerId = clientOwner,
                    Command = this.output00_CmdStatus ? "RESET" : "SET",
                    CommandType = CommandType.OutputCmd0
                });
            }
        }

        #region Generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// The parameter controls get their live links in UpdateStatusInfo; the designer's
        /// LinkedParameterName values remain when no matching code is found.
        /// </summary>
        private DtmCommonPanels.Common.DtmParameterUserControl dpReference;
        private DtmCommonPanels.Common.DtmParameterUserControl dpDeviceStatus;
        /// <summary>
        /// Its caption is switched at run time between Title_Set and Title_Reset, replacing the
        /// text applied from resources.
        /// </summary>
        private Button btnCloseOutput1;
        private Panel panel2;
        private TableLayoutPanel tableLayoutPanel;
        private Panel panel1;
        private Button btnCloseOutput0;
        private Label label9;
        private Label label10;
        private DtmCommonPanels.Common.DtmParameterUserControl dpInput00;
        private DtmCommonPanels.Common.DtmParameterUserControl dpInput01;
        private DtmCommonPanels.Common.DtmParameterUserControl dpInput03;
        private DtmCommonPanels.Common.DtmParameterUserControl dpInput02;
        private DtmCommonPanels.Common.DtmParameterUserControl dpOutput00;
        private DtmCommonPanels.Common.DtmParameterUserControl dpOutput01;
        private DtmCommonPanels.Common.DtmParameterUserControl dpNameTag;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The container is released only on an explicit dispose, not from a finalizer path;
            // the base then disposes the control itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DigitalIODeviceStatus));
            this.btnCloseOutput1 = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.dpNameTag = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dpInput03 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dpInput02 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dpInput01 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dpInput00 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.btnCloseOutput0 = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dpReference = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dpDeviceStatus = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dpOutput00 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dpOutput01 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCloseOutput1
            // 
            resources.ApplyResources(this.btnCloseOutput1, "btnCloseOutput1");
            this.btnCloseOutput1.Name = "btnCloseOutput1";
            this.btnCloseOutput1.UseVisualStyleBackColor = true;
            this.btnCloseOutput1.Click += new System.EventHandler(this.btnCloseOutput1_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.dpNameTag);
            this.panel2.Controls.Add(this.dpInput03);
            this.panel2.Controls.Add(this.dpInput02);
            this.panel2.Controls.Add(this.dpInput01);
            this.panel2.Controls.Add(this.dpInput00);
            this.panel2.Controls.Add(this.label10);
            this.panel2.Controls.Add(this.label9);
            this.panel2.Controls.Add(this.btnCloseOutput0);
            this.panel2.Controls.Add(this.panel1);
            this.panel2.Controls.Add(this.btnCloseOutput1);
            this.panel2.Controls.Add(this.dpReference);
            this.panel2.Controls.Add(this.dpDeviceStatus);
            this.panel2.Controls.Add(this.dpOutput00);
            this.panel2.Controls.Add(this.dpOutput01);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // dpNameTag
            // 
            this.dpNameTag.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpNameTag.CreatedDynamically = false;
            this.dpNameTag.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpNameTag.EnumItems")));
            this.dpNameTag.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpNameTag, "dpNameTag");
            this.dpNameTag.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpNameTag.GroupName = null;
            this.dpNameTag.HideModifySymbol = true;
            this.dpNameTag.IsAcceptDiscard = false;
            this.dpNameTag.LabelText = "";
            this.dpNameTag.LabelWidth = 200F;
            this.dpNameTag.LinkedParameterFullPath = "";
            this.dpNameTag.LinkedParameterName = "D498";
            this.dpNameTag.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Unavailable;
            this.dpNameTag.MaxValue = "";
            this.dpNameTag.MinValue = "";
            this.dpNameTag.Name = "dpNameTag";
            this.dpNameTag.ShowParameter = true;
            this.dpNameTag.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpNameTag.Unit = "";
            this.dpNameTag.Value = "";
            this.dpNameTag.ValueControlEnabled = true;
            this.dpNameTag.ValueControlType = DtmCommonShared.Common.ValueControlType.Text;
            this.dpNameTag.ValueControlWidth = 180F;
            this.dpNameTag.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpNameTag.VisibleEx = true;
            this.dpNameTag.Warning = DtmCommonShared.Common.ParameterWarning.None;
            this.dpNameTag.WTooltipText = "";
            // 
            // dpInput03
            // 
            this.dpInput03.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpInput03.CreatedDynamically = false;
            this.dpInput03.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpInput03.EnumItems")));
            this.dpInput03.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpInput03, "dpInput03");
            this.dpInput03.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpInput03.GroupName = null;
            this.dpInput03.HideModifySymbol = true;
            this.dpInput03.IsAcceptDiscard = false;
            this.dpInput03.LabelText = "";
            this.dpInput03.LabelWidth = 200F;
            this.dpInput03.LinkedParameterFullPath = "";
            this.dpInput03.LinkedParameterName = "";
            this.dpInput03.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Unavailable;
            this.dpInput03.MaxValue = "";
            this.dpInput03.MinValue = "";
            this.dpInput03.Name = "dpInput03";
            this.dpInput03.ShowParameter = true;
            this.dpInput03.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpInput03.Unit = "";
            this.dpInput03.Value = "";
            this.dpInput03.ValueControlEnabled = true;
            this.dpInput03.ValueControlType = DtmCommonShared.Common.ValueControlType.Text;
            this.dpInput03.ValueControlWidth = 180F;
            this.dpInput03.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpInput03.VisibleEx = true;
            this.dpInput03.Warning = DtmCommonShared.Common.ParameterWarning.None;
            this.dpInput03.WTooltipText = "";
            // 
            // dpInput02
            // 
            this.dpInput02.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpInput02.CreatedDynamically = false;
            this.dpInput02.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpInput02.EnumItems")));
            this.dpInput02.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpInput02, "dpInput02");
            this.dpInput02.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpInput02.GroupName = null;
            this.dpInput02.HideModifySymbol = true;
            this.dpInput02.IsAcceptDiscard = false;
            this.dpInput02.LabelText = "";
            this.dpInput02.LabelWidth = 200F;
            this.dpInput02.LinkedParameterFullPath = "";
            this.dpInput02.LinkedParameterName = "";
            this.dpInput02.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Unavailable;
            this.dpInput02.MaxValue = "";
            this.dpInput02.MinValue = "";
            this.dpInput02.Name = "dpInput02";
            this.dpInput02.ShowParameter = true;
            this.dpInput02.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpInput02.Unit = "";
            this.dpInput02.Value = "";
            this.dpInput02.ValueControlEnabled = true;
            this.dpInput02.ValueControlType = DtmCommonShared.Common.ValueControlType.Text;
            this.dpInput02.ValueControlWidth = 180F;
            this.dpInput02.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpInput02.VisibleEx = true;
            this.dpInput02.Warning = DtmCommonShared.Common.ParameterWarning.None;
            this.dpInput02.WTooltipText = "";
            // 
            // dpInput01
            // 
            this.dpInput01.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpInput01.CreatedDynamically = false;
            this.dpInput01.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpInput01.EnumItems")));
            this.dpInput01.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpInput01, "dpInput01");
            this.dpInput01.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpInput01.GroupName = null;
            this.dpInput01.HideModifySymbol = true;
            this.dpInput01.IsAcceptDiscard = false;
            this.dpInput01.LabelText = "";
            this.dpInput01.LabelWidth = 200F;
            this.dpInput01.LinkedParameterFullPath = "";
            this.dpInput01.LinkedParameterName = "";
            this.dpInput01.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Unavailable;
            this.dpInput01.MaxValue = "";
            this.dpInput01.MinValue = "";
            this.dpInput01.Name = "dpInput01";
            this.dpInput01.ShowParameter = true;
            this.dpInput01.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpInput01.Unit = "";
            this.dpInput01.Value = "";
            this.dpInput01.ValueControlEnabled = true;
            this.dpInput01.ValueControlType = DtmCommonShared.Common.ValueControlType.Text;
            this.dpInput01.ValueControlWidth = 180F;
            this.dpInput01.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpInput01.VisibleEx = true;
            this.dpInput01.Warning = DtmCommonShared.Common.ParameterWarning.None;
            this.dpInput01.WTooltipText = "";
            // 
            // dpInput00
            // 
            this.dpInput00.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpInput00.CreatedDynamically = false;
            this.dpInput00.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpInput00.EnumItems")));
            this.dpInput00.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpInput00, "dpInput00");
            this.dpInput00.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpInput00.GroupName = null;
            this.dpInput00.HideModifySymbol = true;
            this.dpInput00.IsAcceptDiscard = false;
            this.dpInput00.LabelText = "";
            this.dpInput00.LabelWidth = 200F;
            this.dpInput00.LinkedParameterFullPath = "";
            this.dpInput00.LinkedParameterName = "";
            this.dpInput00.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Unavailable;
            this.dpInput00.MaxValue = "";
            this.dpInput00.MinValue = "";
            this.dpInput00.Name = "dpInput00";
            this.dpInput00.ShowParameter = true;
            this.dpInput00.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpInput00.Unit = "";
            this.dpInput00.Value = "";
            this.dpInput00.ValueControlEnabled = true;
            this.dpInput00.ValueControlType = DtmCommonShared.Common.ValueControlType.Text;
            this.dpInput00.ValueControlWidth = 180F;
            this.dpInput00.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpInput00.VisibleEx = true;
            this.dpInput00.Warning = DtmCommonShared.Common.ParameterWarning.None;
            this.dpInput00.WTooltipText = "";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // btnCloseOutput0
            // 
            resources.ApplyResources(this.btnCloseOutput0, "btnCloseOutput0");
            this.btnCloseOutput0.Name = "btnCloseOutput0";
            this.btnCloseOutput0.UseVisualStyleBackColor = true;
            this.btnCloseOutput0.Click += new System.EventHandler(this.btnCloseOutput0_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // dpReference
            // 
            this.dpReference.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpReference.CreatedDynamically = false;
            this.dpReference.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpReference.EnumItems")));
            this.dpReference.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpReference, "dpReference");
            this.dpReference.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpReference.GroupName = null;
            this.dpReference.HideModifySymbol = true;
            this.dpReference.IsAcceptDiscard = false;
            this.dpReference.LabelText = "";
            this.dpReference.LabelWidth = 200F;
            this.dpReference.LinkedParameterFullPath = "";
            this.dpReference.LinkedParameterName = "D11";
            this.dpReference.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Unavailable;
            this.dpReference.MaxValue = "";
            this.dpReference.MinValue = "";
            this.dpReference.Name = "dpReference";
            this.dpReference.ShowParameter = true;
            this.dpReference.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpReference.Unit = "";
            this.dpReference.Value = "";
            this.dpReference.ValueControlEnabled = true;
            this.dpReference.ValueControlType = DtmCommonShared.Common.ValueControlType.Text;
            this.dpReference.ValueControlWidth = 180F;
            this.dpReference.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpReference.VisibleEx = true;
            this.dpReference.Warning = DtmCommonShared.Common.ParameterWarning.None;
            this.dpReference.WTooltipText = "";
            // 
            // dpDeviceStatus
            // 
            this.dpDeviceStatus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpDeviceStatus.CreatedDynamically = false;
            this.dpDeviceStatus.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpDeviceStatus.EnumItems")));
            this.dpDeviceStatus.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpDeviceStatus, "dpDeviceStatus");
            this.dpDeviceStatus.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpDeviceStatus.GroupName = null;
            this.dpDeviceStatus.HideModifySymbol = true;
            this.dpDeviceStatus.IsAcceptDiscard = false;
            this.dpDeviceStatus.LabelText = "";
            this.dpDeviceStatus.LabelWidth = 200F;
            this.dpDeviceStatus.LinkedParameterFullPath = "";
            this.dpDeviceStatus.LinkedParameterName = "";
            this.dpDeviceStatus.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Unavailable;
            this.dpDeviceStatus.MaxValue = "";
            this.dpDeviceStatus.MinValue = "";
            this.dpDeviceStatus.Name = "dpDeviceStatus";
            this.dpDeviceStatus.ShowParameter = true;
            this.dpDeviceStatus.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpDeviceStatus.Unit = "";
            this.dpDeviceStatus.Value = "";
            this.dpDeviceStatus.ValueControlEnabled = true;
            this.dpDeviceStatus.ValueControlType = DtmCommonShared.Common.ValueControlType.Text;
            this.dpDeviceStatus.ValueControlWidth = 180F;
            this.dpDeviceStatus.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpDeviceStatus.VisibleEx = true;
            this.dpDeviceStatus.Warning = DtmCommonShared.Common.ParameterWarning.None;
            this.dpDeviceStatus.WTooltipText = "";
            // 
            // dpOutput00
            // 
            this.dpOutput00.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpOutput00.CreatedDynamically = false;
            this.dpOutput00.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpOutput00.EnumItems")));
            this.dpOutput00.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpOutput00, "dpOutput00");
            this.dpOutput00.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpOutput00.GroupName = null;
            this.dpOutput00.HideModifySymbol = true;
            this.dpOutput00.IsAcceptDiscard = false;
            this.dpOutput00.LabelText = "";
            this.dpOutput00.LabelWidth = 200F;
            this.dpOutput00.LinkedParameterFullPath = "";
            this.dpOutput00.LinkedParameterName = "";
            this.dpOutput00.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Unavailable;
            this.dpOutput00.MaxValue = "";
            this.dpOutput00.MinValue = "";
            this.dpOutput00.Name = "dpOutput00";
            this.dpOutput00.ShowParameter = true;
            this.dpOutput00.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpOutput00.Unit = "";
            this.dpOutput00.Value = "";
            this.dpOutput00.ValueControlEnabled = true;
            this.dpOutput00.ValueControlType = DtmCommonShared.Common.ValueControlType.Text;
            this.dpOutput00.ValueControlWidth = 180F;
            this.dpOutput00.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpOutput00.VisibleEx = true;
            this.dpOutput00.Warning = DtmCommonShared.Common.ParameterWarning.None;
            this.dpOutput00.WTooltipText = "";
            // 
            // dpOutput01
            // 
            this.dpOutput01.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpOutput01.CreatedDynamically = false;
            this.dpOutput01.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpOutput01.EnumItems")));
            this.dpOutput01.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpOutput01, "dpOutput01");
            this.dpOutput01.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpOutput01.GroupName = null;
            this.dpOutput01.HideModifySymbol = true;
            this.dpOutput01.IsAcceptDiscard = false;
            this.dpOutput01.LabelText = "";
            this.dpOutput01.LabelWidth = 200F;
            this.dpOutput01.LinkedParameterFullPath = "";
            this.dpOutput01.LinkedParameterName = "";
            this.dpOutput01.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Unavailable;
            this.dpOutput01.MaxValue = "";
            this.dpOutput01.MinValue = "";
            this.dpOutput01.Name = "dpOutput01";
            this.dpOutput01.ShowParameter = true;
            this.dpOutput01.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpOutput01.Unit = "";
            this.dpOutput01.Value = "";
            this.dpOutput01.ValueControlEnabled = true;
            this.dpOutput01.ValueControlType = DtmCommonShared.Common.ValueControlType.Text;
            this.dpOutput01.ValueControlWidth = 180F;
            this.dpOutput01.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpOutput01.VisibleEx = true;
            this.dpOutput01.Warning = DtmCommonShared.Common.ParameterWarning.None;
            this.dpOutput01.WTooltipText = "";
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.panel2, 1, 1);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // DigitalIODeviceStatus
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "DigitalIODeviceStatus";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            resources.ApplyResources(this, "$this");
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
