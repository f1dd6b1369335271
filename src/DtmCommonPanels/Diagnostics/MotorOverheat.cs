/*
 * Shows a group of motor temperature parameters and a vertical bar in a WinForms panel. The
 * constructor maps each parameter code to its designer control. BuildLayout uses that map to give
 * each control the full path listed by the presenter. SetInfo hides the panel when the presenter
 * reports "TemperatureSensorUpdated" as true. SetControlValue moves the bar for D336 and sets its
 * error and warning marks from D226 and D229.
 */
using System;
using System.Collections.Generic;
using GarneVik.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonShared.Common;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.UIPresenter;

namespace DtmCommonPanels.Diagnostics
{
	public class MotorOverheat : DtmCommonPanel
	{
		private System.ComponentModel.IContainer components;

		private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterUserControlD226;

		private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterUserControlD587;

		private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterUserControlD229;

		private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterUserControlD227;

		private GarneVik.CustomControls.PanelWithBorder panelWithBorder1;

		private GarneVik.CustomControls.PanelWithBorder panelWithBorder2;

		private System.Windows.Forms.Label label1;

		private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterUserControlD336;

		private GarneVik.CustomControls.CustomVerticalProgressBarPanel customVerticalProgressBarPanel2;

		private System.Windows.Forms.Label label2;

		/// <summary>
		/// Filled once in the constructor and read only by BuildLayout, which uses it to send
		/// presenter paths to the matching controls.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, DtmCommonPanels.Common.DtmParameterUserControl> parameterControls = new System.Collections.Generic.Dictionary<string, DtmCommonPanels.Common.DtmParameterUserControl>();

		public MotorOverheat()
		{
			InitializeComponent();

			// Each key must be distinct, because Dictionary.Add throws on a duplicate code.
			parameterControls.Add("D226", dtmParameterUserControlD226);
			parameterControls.Add("D587", dtmParameterUserControlD587);
			parameterControls.Add("D229", dtmParameterUserControlD229);
			parameterControls.Add("D227", dtmParameterUserControlD227);
			parameterControls.Add("D336", dtmParameterUserControlD336);
		}

		public override void BuildLayout(string context)
		{
			// Codes that the presenter lists but this panel lacks are skipped. Controls with no
			// matching entry keep the empty path set in InitializeComponent.
			var parameterInfo = this.hmiPresenter.GetInfo("Parameters") as List<ParameterControlInfo>;
			if (parameterInfo != null)
			{
				foreach (var info in parameterInfo)
				{
					DtmParameterUserControl control = null;
					if (parameterControls.TryGetValue(info.ParameterCode, out control))
					{
						if (control != null)
						{
							control.LinkedParameterFullPath = info.FullPath;
						}
					}
				}
			}

			base.BuildLayout(context);
		}

		public override void SetInfo(string infoId, object newValue)
		{
			base.SetInfo(infoId, newValue);

			// Off the UI thread, the call posts itself again through BeginInvoke and returns, so
			// the switch below runs only on the thread that owns the controls.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new MethodInvoker(() => { this.SetInfo(infoId, newValue); }));
				return;
			}

			if (this.IsHandleCreated && !string.IsNullOrEmpty(infoId) && newValue != null)
			{
				switch (infoId)
				{
					case "TemperatureSensorUpdated":
					{
						bool isUpdated;
						// Text that does not parse as a boolean gives false and leaves the panel
						// visible, while "True" hides it.
						bool.TryParse(newValue?.ToString(), out isUpdated);
						Visible = !isUpdated;
					}
						break;
				}
			}
		}

		public override void SetControlValue(ParameterControlInfo controlInfo)
		{
			// Calls from other threads are posted back to the UI thread before the base handler or
			// the bar are touched.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new MethodInvoker(() => { this.SetControlValue(controlInfo); }));
				return;
			}

			base.SetControlValue(controlInfo);

			if (controlInfo != null)
			{
				// Only string values are handled here; a value of any other type leaves the bar
				// unchanged.
				if ("D336".Equals(controlInfo.ParameterCode) && controlInfo.Value is string)
				{
					int preheatingValue;
					// Text that does not parse gives 0. The result is then clamped to the bar's
					// 0..200 range, so "250" shows 200 and "-5" shows 0.
					Int32.TryParse(controlInfo.Value.ToString(), out preheatingValue);

					if (preheatingValue >= 0 && preheatingValue <= 200)
					{
						customVerticalProgressBarPanel2.Value = preheatingValue;
					}
					else if (preheatingValue > 200)
					{
						customVerticalProgressBarPanel2.Value = 200;
					}
					else
					{
						customVerticalProgressBarPanel2.Value = 0;
					}
				}
				else if ("D226".Equals(controlInfo.ParameterCode) && controlInfo.Value is string)
				{
					int thresholdErrorValue;
					Int32.TryParse(controlInfo.Value.ToString(), out thresholdErrorValue);
					// Replaces the designer default of 130; text that does not parse sets the mark
					// to 0.
					customVerticalProgressBarPanel2.ThresholdErrorValue = thresholdErrorValue;
				}
				else if ("D229".Equals(controlInfo.ParameterCode) && controlInfo.Value is string)
				{
					int thresholdWarningValue;
					Int32.TryParse(controlInfo.Value.ToString(), out thresholdWarningValue);
					// Replaces the designer default of 110; text that does not parse sets the mark
					// to 0.
					customVerticalProgressBarPanel2.ThresholdWarningValue = thresholdWarningValue;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The bar's 0..200 range and its 130 and 110 marks set here remain the starting state
		/// until SetControlValue receives D336, D226 or D229.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MotorOverheat));
            this.dtmParameterUserControlD226 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControlD587 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControlD229 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControlD227 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.panelWithBorder1 = new GarneVik.CustomControls.PanelWithBorder();
            this.label2 = new System.Windows.Forms.Label();
            this.customVerticalProgressBarPanel2 = new GarneVik.CustomControls.CustomVerticalProgressBarPanel();
            this.dtmParameterUserControlD336 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.panelWithBorder2 = new GarneVik.CustomControls.PanelWithBorder();
            this.label1 = new System.Windows.Forms.Label();
            this.panelWithBorder1.SuspendLayout();
            this.panelWithBorder2.SuspendLayout();
            this.SuspendLayout();
            // 
            // dtmParameterUserControlD226
            // 
            this.dtmParameterUserControlD226.BackColor = System.Drawing.Color.White;
            this.dtmParameterUserControlD226.CreatedDynamically = false;
            this.dtmParameterUserControlD226.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControlD226.EnumItems")));
            this.dtmParameterUserControlD226.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControlD226, "dtmParameterUserControlD226");
            this.dtmParameterUserControlD226.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControlD226.GroupName = null;
            this.dtmParameterUserControlD226.HideModifySymbol = true;
            this.dtmParameterUserControlD226.IsAcceptDiscard = false;
            this.dtmParameterUserControlD226.LabelText = "Name";
            this.dtmParameterUserControlD226.LabelWidth = 180F;
            this.dtmParameterUserControlD226.LinkedParameterFullPath = "";
            this.dtmParameterUserControlD226.LinkedParameterName = "D226";
            this.dtmParameterUserControlD226.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Basic;
            this.dtmParameterUserControlD226.MaxValue = "";
            this.dtmParameterUserControlD226.MinValue = "";
            this.dtmParameterUserControlD226.Name = "dtmParameterUserControlD226";
            this.dtmParameterUserControlD226.ShowParameter = true;
            this.dtmParameterUserControlD226.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterUserControlD226.Unit = "";
            this.dtmParameterUserControlD226.Value = "";
            this.dtmParameterUserControlD226.ValueControlEnabled = true;
            this.dtmParameterUserControlD226.ValueControlType = DtmCommonShared.Common.ValueControlType.NumericTextBox;
            this.dtmParameterUserControlD226.ValueControlWidth = 80F;
            this.dtmParameterUserControlD226.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterUserControlD226.VisibleEx = true;
            this.dtmParameterUserControlD226.Warning = 0;
            this.dtmParameterUserControlD226.WTooltipText = "";
            // 
            // dtmParameterUserControlD587
            // 
            this.dtmParameterUserControlD587.BackColor = System.Drawing.Color.White;
            this.dtmParameterUserControlD587.CreatedDynamically = false;
            this.dtmParameterUserControlD587.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControlD587.EnumItems")));
            this.dtmParameterUserControlD587.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControlD587, "dtmParameterUserControlD587");
            this.dtmParameterUserControlD587.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControlD587.GroupName = null;
            this.dtmParameterUserControlD587.HideModifySymbol = true;
            this.dtmParameterUserControlD587.IsAcceptDiscard = false;
            this.dtmParameterUserControlD587.LabelText = "Name";
            this.dtmParameterUserControlD587.LabelWidth = 180F;
            this.dtmParameterUserControlD587.LinkedParameterFullPath = "";
            this.dtmParameterUserControlD587.LinkedParameterName = "D587";
            this.dtmParameterUserControlD587.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Basic;
            this.dtmParameterUserControlD587.MaxValue = "";
            this.dtmParameterUserControlD587.MinValue = "";
            this.dtmParameterUserControlD587.Name = "dtmParameterUserControlD587";
            this.dtmParameterUserControlD587.ShowParameter = true;
            this.dtmParameterUserControlD587.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterUserControlD587.Unit = "";
            this.dtmParameterUserControlD587.Value = "";
            this.dtmParameterUserControlD587.ValueControlEnabled = true;
            this.dtmParameterUserControlD587.ValueControlType = DtmCommonShared.Common.ValueControlType.NumericTextBox;
            this.dtmParameterUserControlD587.ValueControlWidth = 80F;
            this.dtmParameterUserControlD587.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterUserControlD587.VisibleEx = true;
            this.dtmParameterUserControlD587.Warning = 0;
            this.dtmParameterUserControlD587.WTooltipText = "";
            // 
            // dtmParameterUserControlD229
            // 
            this.dtmParameterUserControlD229.BackColor = System.Drawing.Color.White;
            this.dtmParameterUserControlD229.CreatedDynamically = false;
            this.dtmParameterUserControlD229.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControlD229.EnumItems")));
            this.dtmParameterUserControlD229.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControlD229, "dtmParameterUserControlD229");
            this.dtmParameterUserControlD229.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControlD229.GroupName = null;
            this.dtmParameterUserControlD229.HideModifySymbol = true;
            this.dtmParameterUserControlD229.IsAcceptDiscard = false;
            this.dtmParameterUserControlD229.LabelText = "Name";
            this.dtmParameterUserControlD229.LabelWidth = 180F;
            this.dtmParameterUserControlD229.LinkedParameterFullPath = "";
            this.dtmParameterUserControlD229.LinkedParameterName = "D229";
            this.dtmParameterUserControlD229.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Basic;
            this.dtmParameterUserControlD229.MaxValue = "";
            this.dtmParameterUserControlD229.MinValue = "";
            this.dtmParameterUserControlD229.Name = "dtmParameterUserControlD229";
            this.dtmParameterUserControlD229.ShowParameter = true;
            this.dtmParameterUserControlD229.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterUserControlD229.Unit = "";
            this.dtmParameterUserControlD229.Value = "";
            this.dtmParameterUserControlD229.ValueControlEnabled = true;
            this.dtmParameterUserControlD229.ValueControlType = DtmCommonShared.Common.ValueControlType.NumericTextBox;
            this.dtmParameterUserControlD229.ValueControlWidth = 80F;
            this.dtmParameterUserControlD229.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterUserControlD229.VisibleEx = true;
            this.dtmParameterUserControlD229.Warning = 0;
            this.dtmParameterUserControlD229.WTooltipText = "";
            // 
            // dtmParameterUserControlD227
            // 
            this.dtmParameterUserControlD227.BackColor = System.Drawing.Color.White;
            this.dtmParameterUserControlD227.CreatedDynamically = false;
            this.dtmParameterUserControlD227.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControlD227.EnumItems")));
            this.dtmParameterUserControlD227.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControlD227, "dtmParameterUserControlD227");
            this.dtmParameterUserControlD227.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControlD227.GroupName = null;
            this.dtmParameterUserControlD227.HideModifySymbol = true;
            this.dtmParameterUserControlD227.IsAcceptDiscard = false;
            this.dtmParameterUserControlD227.LabelText = "Name";
            this.dtmParameterUserControlD227.LabelWidth = 180F;
            this.dtmParameterUserControlD227.LinkedParameterFullPath = "";
            this.dtmParameterUserControlD227.LinkedParameterName = "D227";
            this.dtmParameterUserControlD227.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Basic;
            this.dtmParameterUserControlD227.MaxValue = "";
            this.dtmParameterUserControlD227.MinValue = "";
            this.dtmParameterUserControlD227.Name = "dtmParameterUserControlD227";
            this.dtmParameterUserControlD227.ShowParameter = true;
            this.dtmParameterUserControlD227.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterUserControlD227.Unit = "";
            this.dtmParameterUserControlD227.Value = "";
            this.dtmParameterUserControlD227.ValueControlEnabled = true;
            this.dtmParameterUserControlD227.ValueControlType = DtmCommonShared.Common.ValueControlType.NumericTextBox;
            this.dtmParameterUserControlD227.ValueControlWidth = 80F;
            this.dtmParameterUserControlD227.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterUserControlD227.VisibleEx = true;
            this.dtmParameterUserControlD227.Warning = 0;
            this.dtmParameterUserControlD227.WTooltipText = "";
            // 
            // panelWithBorder1
            // 
            this.panelWithBorder1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.panelWithBorder1.BorderSides = System.Windows.Forms.Border3DSide.All;
            this.panelWithBorder1.Controls.Add(this.label2);
            this.panelWithBorder1.Controls.Add(this.customVerticalProgressBarPanel2);
            this.panelWithBorder1.Controls.Add(this.dtmParameterUserControlD226);
            this.panelWithBorder1.Controls.Add(this.dtmParameterUserControlD587);
            this.panelWithBorder1.Controls.Add(this.dtmParameterUserControlD229);
            this.panelWithBorder1.Controls.Add(this.dtmParameterUserControlD336);
            this.panelWithBorder1.Controls.Add(this.dtmParameterUserControlD227);
            this.panelWithBorder1.Controls.Add(this.panelWithBorder2);
            resources.ApplyResources(this.panelWithBorder1, "panelWithBorder1");
            this.panelWithBorder1.Name = "panelWithBorder1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // customVerticalProgressBarPanel2
            // 
            resources.ApplyResources(this.customVerticalProgressBarPanel2, "customVerticalProgressBarPanel2");
            this.customVerticalProgressBarPanel2.MaxValue = 200;
            this.customVerticalProgressBarPanel2.MaxValueText = "200 °C";
            this.customVerticalProgressBarPanel2.MidValueText = "100 °C";
            this.customVerticalProgressBarPanel2.MinValue = 0;
            this.customVerticalProgressBarPanel2.MinValueText = "0 °C";
            this.customVerticalProgressBarPanel2.Name = "customVerticalProgressBarPanel2";
            this.customVerticalProgressBarPanel2.ThresholdErrorValue = 130;
            this.customVerticalProgressBarPanel2.ThresholdWarningValue = 110;
            this.customVerticalProgressBarPanel2.Value = 0;
            // 
            // dtmParameterUserControlD336
            // 
            this.dtmParameterUserControlD336.BackColor = System.Drawing.Color.White;
            this.dtmParameterUserControlD336.CreatedDynamically = false;
            this.dtmParameterUserControlD336.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControlD336.EnumItems")));
            this.dtmParameterUserControlD336.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControlD336, "dtmParameterUserControlD336");
            this.dtmParameterUserControlD336.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControlD336.GroupName = null;
            this.dtmParameterUserControlD336.HideModifySymbol = true;
            this.dtmParameterUserControlD336.IsAcceptDiscard = false;
            this.dtmParameterUserControlD336.LabelText = "Name";
            this.dtmParameterUserControlD336.LabelWidth = 180F;
            this.dtmParameterUserControlD336.LinkedParameterFullPath = "";
            this.dtmParameterUserControlD336.LinkedParameterName = "D336";
            this.dtmParameterUserControlD336.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Basic;
            this.dtmParameterUserControlD336.MaxValue = "";
            this.dtmParameterUserControlD336.MinValue = "";
            this.dtmParameterUserControlD336.Name = "dtmParameterUserControlD336";
            this.dtmParameterUserControlD336.ShowParameter = true;
            this.dtmParameterUserControlD336.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterUserControlD336.Unit = "";
            this.dtmParameterUserControlD336.Value = "";
            this.dtmParameterUserControlD336.ValueControlEnabled = true;
            this.dtmParameterUserControlD336.ValueControlType = DtmCommonShared.Common.ValueControlType.NumericTextBox;
            this.dtmParameterUserControlD336.ValueControlWidth = 80F;
            this.dtmParameterUserControlD336.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterUserControlD336.VisibleEx = true;
            this.dtmParameterUserControlD336.Warning = 0;
            this.dtmParameterUserControlD336.WTooltipText = "";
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
            // MotorOverheat
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panelWithBorder1);
            resources.ApplyResources(this, "$this");
            this.Name = "MotorOverheat";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Assignment;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Assignment;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Assignment;
            this.panelWithBorder1.ResumeLayout(false);
            this.panelWithBorder1.PerformLayout();
            this.panelWithBorder2.ResumeLayout(false);
            this.panelWithBorder2.PerformLayout();
            this.ResumeLayout(false);

		}
	}
}
