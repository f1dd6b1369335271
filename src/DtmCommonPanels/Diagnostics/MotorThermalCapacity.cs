/*
 * Displays five linked drive parameters in read-only controls, with a vertical bar that runs from
 * 0 to 100 percent. The constructor registers each parameter control under its code. BuildLayout
 * copies each matching parameter's full path from the presenter's "Parameters" info onto its
 * control before running the base layout. SetControlValue passes each value to the base class,
 * then on the UI thread uses D136 as the bar value, D466 and D172 as its error and warning
 * thresholds, and shows 65535 in D628 as "NA".
 */
using GarneVik.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonShared.Common;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.UIPresenter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DtmCommonPanels.Diagnostics
{
    public class MotorThermalCapacity : DtmCommonPanel
    {
        private IContainer components;
        /// <summary>
        /// Maps a parameter code to its control so BuildLayout can look it up. Each code is added
        /// once in the constructor, because a repeated Add would throw.
        /// </summary>
        private readonly Dictionary<string, DtmParameterUserControl> parameterControls = new Dictionary<string, DtmParameterUserControl>();

        public MotorThermalCapacity()
        {
            InitializeComponent();
            parameterControls.Add("D466", dtmParameterUserControlD466);
            parameterControls.Add("D172", dtmParameterUserControlD172);
            parameterControls.Add("D628", dtmParameterUserControlD628);
            parameterControls.Add("D629", dtmParameterUserControlD629);
            parameterControls.Add("D136", dtmParameterUserControlD136);
        }

        public override void BuildLayout(string context)
        {
            showParameterAlways = true;

            // The as-cast gives null when the info is missing or of another type, and then no
            // paths are linked.
            var linkedParameterList = hmiPresenter.GetInfo("Parameters") as List<ParameterControlInfo>;
            if (linkedParameterList != null)
            {
                foreach (var item in linkedParameterList)
                {
                    DtmParameterUserControl control;
                    // Codes that are not in the dictionary are skipped, so only the five
                    // registered controls receive a path.
                    if (parameterControls.TryGetValue(item.ParameterCode, out control) && control != null)
                    {
                        control.LinkedParameterFullPath = item.FullPath;
                    }
                }
            }

            // The base layout runs last, so it sees the linked paths that were just assigned.
            base.BuildLayout(context);
        }

        public override void SetControlValue(ParameterControlInfo controlInfo)
        {
            base.SetControlValue(controlInfo);

            // Off the UI thread with a handle, the whole call is posted to the UI thread and this
            // pass returns. Without a handle it carries on in the current thread.
            if (InvokeRequired && IsHandleCreated)
            {
                BeginInvoke((MethodInvoker)delegate () { SetControlValue(controlInfo); });
                return;
            }

            if (controlInfo != null && "D136".Equals(controlInfo.ParameterCode))
            {
                // Only string values are read. When TryParse fails, value is left at 0.
                if (controlInfo.Value is string)
                {
                    int value;
                    int.TryParse(controlInfo.Value.ToString(), out value);

                    // For example, "87" sets the bar to 87 and "150" is clamped to 100. "-5" fits
                    // neither branch, so the bar keeps its last value.
                    if (value >= 0 && value <= 100)
                    {
                        customVerticalProgressBarPanel1.Value = value;
                    }
                    else if (value > 100)
                    {
                        customVerticalProgressBarPanel1.Value = 100;
                    }
                }
            }
            else if (controlInfo != null && "D466".Equals(controlInfo.ParameterCode))
            {
                if (controlInfo.Value is string)
                {
                    int value;
                    int.TryParse(controlInfo.Value.ToString(), out value);

                    // D466 sets the error threshold and D172 sets the warning threshold. Text that
                    // fails to parse sets the threshold to 0.
                    customVerticalProgressBarPanel1.ThresholdErrorValue = value;
                }
            }
            else if (controlInfo != null && "D172".Equals(controlInfo.ParameterCode))
            {
                if (controlInfo.Value is string)
                {
                    int value;
                    int.TryParse(controlInfo.Value.ToString(), out value);

                    customVerticalProgressBarPanel1.ThresholdWarningValue = value;
                }
            }
            //NA condition
            else if (controlInfo != null && "D628".Equals(controlInfo.ParameterCode))
            {
                if (controlInfo.Value is string)
                {
                    int value;
                    int.TryParse(controlInfo.Value.ToString(), out value);
                    // Only 65535 is replaced with "NA". Any other D628 value is not changed here.
                    if (value == 65535)
                    {
                        dtmParameterUserControlD628.Value = "NA";
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is released only on an explicit dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MotorThermalCapacity));
            this.panelWithBorder1 = new GarneVik.CustomControls.PanelWithBorder();
            this.label2 = new System.Windows.Forms.Label();
            this.customVerticalProgressBarPanel1 = new GarneVik.CustomControls.CustomVerticalProgressBarPanel();
            this.dtmParameterUserControlD466 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControlD172 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControlD628 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControlD136 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControlD629 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.panelWithBorder2 = new GarneVik.CustomControls.PanelWithBorder();
            this.label1 = new System.Windows.Forms.Label();
            this.panelWithBorder1.SuspendLayout();
            this.panelWithBorder2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWithBorder1
            // 
            this.panelWithBorder1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.panelWithBorder1.BorderSides = System.Windows.Forms.Border3DSide.All;
            this.panelWithBorder1.Controls.Add(this.label2);
            this.panelWithBorder1.Controls.Add(this.customVerticalProgressBarPanel1);
            this.panelWithBorder1.Controls.Add(this.dtmParameterUserControlD466);
            this.panelWithBorder1.Controls.Add(this.dtmParameterUserControlD172);
            this.panelWithBorder1.Controls.Add(this.dtmParameterUserControlD628);
            this.panelWithBorder1.Controls.Add(this.dtmParameterUserControlD136);
            this.panelWithBorder1.Controls.Add(this.dtmParameterUserControlD629);
            this.panelWithBorder1.Controls.Add(this.panelWithBorder2);
            resources.ApplyResources(this.panelWithBorder1, "panelWithBorder1");
            this.panelWithBorder1.Name = "panelWithBorder1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // customVerticalProgressBarPanel1
            //
            resources.ApplyResources(this.customVerticalProgressBarPanel1, "customVerticalProgressBarPanel1");
            this.customVerticalProgressBarPanel1.MaxValue = 100;
            this.customVerticalProgressBarPanel1.MaxValueText = "100 %";
            this.customVerticalProgressBarPanel1.MidValueText = "50 %";
            this.customVerticalProgressBarPanel1.MinValue = 0;
            this.customVerticalProgressBarPanel1.MinValueText = "0 %";
            this.customVerticalProgressBarPanel1.Name = "customVerticalProgressBarPanel1";
            this.customVerticalProgressBarPanel1.ThresholdErrorValue = 100;
            this.customVerticalProgressBarPanel1.ThresholdWarningValue = 90;
            this.customVerticalProgressBarPanel1.Value = 0;
            // 
            // dtmParameterUserControlD466
            // 
            this.dtmParameterUserControlD466.BackColor = System.Drawing.Color.White;
            this.dtmParameterUserControlD466.CreatedDynamically = false;
            this.dtmParameterUserControlD466.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControlD466.EnumItems")));
            this.dtmParameterUserControlD466.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControlD466, "dtmParameterUserControlD466");
            this.dtmParameterUserControlD466.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControlD466.GroupName = null;
            this.dtmParameterUserControlD466.HideModifySymbol = true;
            this.dtmParameterUserControlD466.IsAcceptDiscard = false;
            this.dtmParameterUserControlD466.LabelText = "Name";
            this.dtmParameterUserControlD466.LabelWidth = 180F;
            this.dtmParameterUserControlD466.LinkedParameterFullPath = "";
            this.dtmParameterUserControlD466.LinkedParameterName = "D466";
            this.dtmParameterUserControlD466.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Single;
            this.dtmParameterUserControlD466.MaxValue = "";
            this.dtmParameterUserControlD466.MinValue = "";
            this.dtmParameterUserControlD466.Name = "dtmParameterUserControlD466";
            this.dtmParameterUserControlD466.ShowParameter = true;
            this.dtmParameterUserControlD466.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterUserControlD466.Unit = "";
            this.dtmParameterUserControlD466.Value = "";
            this.dtmParameterUserControlD466.ValueControlEnabled = true;
            this.dtmParameterUserControlD466.ValueControlType = DtmCommonShared.Common.ValueControlType.Readonly;
            this.dtmParameterUserControlD466.ValueControlWidth = 80F;
            this.dtmParameterUserControlD466.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterUserControlD466.VisibleEx = true;
            this.dtmParameterUserControlD466.Warning = 0;
            this.dtmParameterUserControlD466.WTooltipText = "";
            // 
            // dtmParameterUserControlD172
            // 
            this.dtmParameterUserControlD172.BackColor = System.Drawing.Color.White;
            this.dtmParameterUserControlD172.CreatedDynamically = false;
            this.dtmParameterUserControlD172.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControlD172.EnumItems")));
            this.dtmParameterUserControlD172.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControlD172, "dtmParameterUserControlD172");
            this.dtmParameterUserControlD172.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControlD172.GroupName = null;
            this.dtmParameterUserControlD172.HideModifySymbol = true;
            this.dtmParameterUserControlD172.IsAcceptDiscard = false;
            this.dtmParameterUserControlD172.LabelText = "Name";
            this.dtmParameterUserControlD172.LabelWidth = 180F;
            this.dtmParameterUserControlD172.LinkedParameterFullPath = "";
            this.dtmParameterUserControlD172.LinkedParameterName = "D172";
            this.dtmParameterUserControlD172.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Single;
            this.dtmParameterUserControlD172.MaxValue = "";
            this.dtmParameterUserControlD172.MinValue = "";
            this.dtmParameterUserControlD172.Name = "dtmParameterUserControlD172";
            this.dtmParameterUserControlD172.ShowParameter = true;
            this.dtmParameterUserControlD172.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterUserControlD172.Unit = "";
            this.dtmParameterUserControlD172.Value = "";
            this.dtmParameterUserControlD172.ValueControlEnabled = true;
            this.dtmParameterUserControlD172.ValueControlType = DtmCommonShared.Common.ValueControlType.Readonly;
            this.dtmParameterUserControlD172.ValueControlWidth = 80F;
            this.dtmParameterUserControlD172.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterUserControlD172.VisibleEx = true;
            this.dtmParameterUserControlD172.Warning = 0;
            this.dtmParameterUserControlD172.WTooltipText = "";
            // 
            // dtmParameterUserControlD628
            // 
            this.dtmParameterUserControlD628.BackColor = System.Drawing.Color.White;
            this.dtmParameterUserControlD628.CreatedDynamically = false;
            this.dtmParameterUserControlD628.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControlD628.EnumItems")));
            this.dtmParameterUserControlD628.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControlD628, "dtmParameterUserControlD628");
            this.dtmParameterUserControlD628.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControlD628.GroupName = null;
            this.dtmParameterUserControlD628.HideModifySymbol = true;
            this.dtmParameterUserControlD628.IsAcceptDiscard = false;
            this.dtmParameterUserControlD628.LabelText = "Name";
            this.dtmParameterUserControlD628.LabelWidth = 180F;
            this.dtmParameterUserControlD628.LinkedParameterFullPath = "";
            this.dtmParameterUserControlD628.LinkedParameterName = "D628";
            this.dtmParameterUserControlD628.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Single;
            this.dtmParameterUserControlD628.MaxValue = "";
            this.dtmParameterUserControlD628.MinValue = "";
            this.dtmParameterUserControlD628.Name = "dtmParameterUserControlD628";
            this.dtmParameterUserControlD628.ShowParameter = true;
            this.dtmParameterUserControlD628.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterUserControlD628.Unit = "";
            this.dtmParameterUserControlD628.Value = "";
            this.dtmParameterUserControlD628.ValueControlEnabled = true;
            this.dtmParameterUserControlD628.ValueControlType = DtmCommonShared.Common.ValueControlType.Readonly;
            this.dtmParameterUserControlD628.ValueControlWidth = 80F;
            this.dtmParameterUserControlD628.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterUserControlD628.VisibleEx = true;
            this.dtmParameterUserControlD628.Warning = 0;
            this.dtmParameterUserControlD628.WTooltipText = "";
            // 
            // dtmParameterUserControlD136
            // 
            this.dtmParameterUserControlD136.BackColor = System.Drawing.Color.White;
            this.dtmParameterUserControlD136.CreatedDynamically = false;
            this.dtmParameterUserControlD136.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControlD136.EnumItems")));
            this.dtmParameterUserControlD136.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControlD136, "dtmParameterUserControlD136");
            this.dtmParameterUserControlD136.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControlD136.GroupName = null;
            this.dtmParameterUserControlD136.HideModifySymbol = true;
            this.dtmParameterUserControlD136.IsAcceptDiscard = false;
            this.dtmParameterUserControlD136.LabelText = "Name";
            this.dtmParameterUserControlD136.LabelWidth = 180F;
            this.dtmParameterUserControlD136.LinkedParameterFullPath = "";
            this.dtmParameterUserControlD136.LinkedParameterName = "D136";
            this.dtmParameterUserControlD136.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Single;
            this.dtmParameterUserControlD136.MaxValue = "";
            this.dtmParameterUserControlD136.MinValue = "";
            this.dtmParameterUserControlD136.Name = "dtmParameterUserControlD136";
            this.dtmParameterUserControlD136.ShowParameter = true;
            this.dtmParameterUserControlD136.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterUserControlD136.Unit = "";
            this.dtmParameterUserControlD136.Value = "";
            this.dtmParameterUserControlD136.ValueControlEnabled = true;
            this.dtmParameterUserControlD136.ValueControlType = DtmCommonShared.Common.ValueControlType.Readonly;
            this.dtmParameterUserControlD136.ValueControlWidth = 80F;
            this.dtmParameterUserControlD136.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterUserControlD136.VisibleEx = true;
            this.dtmParameterUserControlD136.Warning = 0;
            this.dtmParameterUserControlD136.WTooltipText = "";
            // 
            // dtmParameterUserControlD629
            // 
            this.dtmParameterUserControlD629.BackColor = System.Drawing.Color.White;
            this.dtmParameterUserControlD629.CreatedDynamically = false;
            this.dtmParameterUserControlD629.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControlD629.EnumItems")));
            this.dtmParameterUserControlD629.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControlD629, "dtmParameterUserControlD629");
            this.dtmParameterUserControlD629.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControlD629.GroupName = null;
            this.dtmParameterUserControlD629.HideModifySymbol = true;
            this.dtmParameterUserControlD629.IsAcceptDiscard = false;
            this.dtmParameterUserControlD629.LabelText = "Name";
            this.dtmParameterUserControlD629.LabelWidth = 180F;
            this.dtmParameterUserControlD629.LinkedParameterFullPath = "";
            this.dtmParameterUserControlD629.LinkedParameterName = "D629";
            this.dtmParameterUserControlD629.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Single;
            this.dtmParameterUserControlD629.MaxValue = "";
            this.dtmParameterUserControlD629.MinValue = "";
            this.dtmParameterUserControlD629.Name = "dtmParameterUserControlD629";
            this.dtmParameterUserControlD629.ShowParameter = true;
            this.dtmParameterUserControlD629.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterUserControlD629.Unit = "";
            this.dtmParameterUserControlD629.Value = "";
            this.dtmParameterUserControlD629.ValueControlEnabled = true;
            this.dtmParameterUserControlD629.ValueControlType = DtmCommonShared.Common.ValueControlType.Readonly;
            this.dtmParameterUserControlD629.ValueControlWidth = 80F;
            this.dtmParameterUserControlD629.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterUserControlD629.VisibleEx = true;
            this.dtmParameterUserControlD629.Warning = 0;
            this.dtmParameterUserControlD629.WTooltipText = "";
            // 
            // panelWithBorder2
            // 
            this.panelWithBorder2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.panelWithBorder2.BorderSides = System.Windows.Forms.Border3DSide.All;
            this.panelWithBorder2.Controls.Add(this.label1);
            resources.ApplyResources(this.panelWithBorder2, "panelWithBorder2");
            this.panelWithBorder2.Name = "panelWithBorder2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(149)))), ((int)(((byte)(48)))));
            this.label1.Name = "label1";
            // 
            // MotorThermalCapacity
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panelWithBorder1);
            resources.ApplyResources(this, "$this");
            this.Name = "MotorThermalCapacity";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Get;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Get;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Get;
            this.panelWithBorder1.ResumeLayout(false);
            this.panelWithBorder1.PerformLayout();
            this.panelWithBorder2.ResumeLayout(false);
            this.panelWithBorder2.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// These fields are created in InitializeComponent, and the constructor's dictionary relies
        /// on them already existing.
        /// </summary>
        private PanelWithBorder panelWithBorder1;
        private DtmParameterUserControl dtmParameterUserControlD466;
        private DtmParameterUserControl dtmParameterUserControlD172;
        private DtmParameterUserControl dtmParameterUserControlD628;
        private DtmParameterUserControl dtmParameterUserControlD629;
        private PanelWithBorder panelWithBorder2;
        private System.Windows.Forms.Label label1;
        private CustomVerticalProgressBarPanel customVerticalProgressBarPanel1;
        private System.Windows.Forms.Label label2;
        private DtmParameterUserControl dtmParameterUserControlD136;
    }
}
