/*
 * Shows one row per parameter from the presenter's "Parameters" info, each as a parameter control
 * created at run time, and adds a reset button beside the rows whose code is in a fixed list.
 * BuildLayout fills the grid, and Unload and DestroyLayout detach the button handlers and forget
 * the buttons. A button is enabled only while modification is allowed and the panel is online, and
 * this is checked again whenever either of these changes. Clicking a button sends the presenter
 * the action request that matches the button's parameter code.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GarneVik.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonPanels.Properties;
using DtmCommonShared.Common;
using GUILibraryInterfaces.UIPresenter;

namespace DtmCommonPanels.EnergyMonitor
{
    public class PowerMonitorPanel : DtmCommonPanel
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Two-column grid: column 0 holds the parameter controls and column 1 the optional reset
        /// buttons, one row per parameter. It stays hidden while it is being rebuilt.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel;
       
        /// <summary>
        /// Parameter codes that get a reset button. Each one also needs a case in
        /// OnResetButtonClick, or its button does nothing when clicked.
        /// </summary>
        private List<string> parameterWithReset = new List<string>() { "D139", "D142", "D302", "D303", "D509", "D481", "D648", "D607", "D623" };

        /// <summary>
        /// Reset buttons created by the last InitializeControls, kept so their enabled state can be
        /// refreshed and their Click handlers detached.
        /// </summary>
        private List<Button> buttons = new List<Button>();

        public PowerMonitorPanel()
        {
            InitializeComponent();
        }

        public override void BuildLayout(string context)
        {
            // The grid is hidden first so the rebuild is not shown row by row; InitializeControls
            // makes it visible again at its end.
            tableLayoutPanel.Visible = false;

            InitializeControls();
            base.BuildLayout(context);
        }

        public override void Unload()
        {
            tableLayoutPanel.Visible = false;
            // Handlers are detached before the list is cleared, because afterwards the panel no
            // longer holds the buttons to unsubscribe from.
            buttons.ForEach(b => b.Click -= OnResetButtonClick);
            buttons.Clear();
            base.Unload();
        }

        public override void DestroyLayout()
        {
            tableLayoutPanel.Visible = false;
            buttons.ForEach(b => b.Click -= OnResetButtonClick);
            buttons.Clear();
            base.DestroyLayout();
        }

        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);
            // Runs after the base call so the buttons see whatever state that call updated.
            UpdateButtonState();
        }

        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            UpdateButtonState();
        }

        private void UpdateButtonState()
        {
            // This may be called from any thread. Off the UI thread it re-posts itself with
            // BeginInvoke and returns, so the Enabled flags are only changed on the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    UpdateButtonState();
                }));
                return;
            }
            // A button is enabled only when both flags are true. For example, modification allowed
            // but offline leaves every reset button disabled.
            buttons.ForEach(b => b.Enabled = AllowModification && isOnline);
        }

        private void InitializeControls()
        {
            // Removes the controls of a previous build, so the rows start again at 0.
            tableLayoutPanel.Controls.Clear();

            // A null result, or one that is not this list type, skips the loop and leaves an empty
            // but visible grid.
            List<ParameterControlInfo> parameterControlInfos = this.hmiPresenter.GetInfo("Parameters") as List<ParameterControlInfo>;
            int controlCount = 0;
            int row = 0;
            if (parameterControlInfos != null)
            {
                parameterControlInfos.ToList().ForEach(parameterControlInfo =>
                {
                    // The pre-increment numbers controls from 1, so the first row is named
                    // dtmParameterUserControl1. Each parameter goes in column 0 of its own row.
                    tableLayoutPanel.Controls.Add(GetDtmParameterUserControl(++controlCount, parameterControlInfo), 0, row);
                    if(this.parameterWithReset.Contains(parameterControlInfo.ParameterCode))
                    {                         
                        // The Tag carries the parameter code, which both the click handler and
                        // SetControlValue use to find this button. Its initial Enabled follows the
                        // same rule as UpdateButtonState.
                        Button resetButton = new Button()
                        {
                            Text = Resources.Label_Reset,
                            ForeColor = Color.FromArgb(51, 51, 51),
                            BackColor = Color.FromArgb(247, 247, 247),
                            Tag = parameterControlInfo.ParameterCode,
                            Enabled = AllowModification && isOnline,
                            UseVisualStyleBackColor = true,
                            Margin = new Padding(3, 5, 3, 3)                            
                        };
                        buttons.Add(resetButton);
                        resetButton.Click += OnResetButtonClick;
                        tableLayoutPanel.Controls.Add(resetButton, 1, row);               
                    }
                    // The row advances for every parameter, with or without a button, so each
                    // button stays on the same row as its control.
                    row++;
                });
            }
            tableLayoutPanel.Visible = true;
        }

        public override void SetControlValue(ParameterControlInfo controlInfo)
        {
            // Marshals to the UI thread the same way as UpdateButtonState before touching any
            // control.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    SetControlValue(controlInfo);
                }));
                return;
            }
            base.SetControlValue(controlInfo);
            // Only D481's reset button follows the visibility of its parameter's value control;
            // the other buttons keep their visibility.
            if (controlInfo != null && "D481".Equals(controlInfo.ParameterCode))
            {
                // Finds the first control whose Tag equals the code, which is the reset button
                // created for it. If none is found, nothing changes.
                Control resetControl = tableLayoutPanel.Controls?.Cast<Control>().FirstOrDefault(control => object.Equals(control.Tag, controlInfo.ParameterCode));
                if (resetControl != null)
                {
                    resetControl.Visible = controlInfo.ValueControlVisible;
                }
            }
        }

        /// <summary>
        /// Builds a fixed 550 by 32 row control, bound by parameter code and full path, that shows
        /// the value with its range and takes MaxValue from the parameter info.
        /// </summary>
        private Control GetDtmParameterUserControl(int controlCount, ParameterControlInfo parameterControlInfo)
        {
            return new DtmParameterUserControl()
            {
                Name = "dtmParameterUserControl" + controlCount,
                LinkedParameterName = parameterControlInfo.ParameterCode,
                LinkParameterType = LinkParameterType.ParameterCode,
                LinkedParameterFullPath = parameterControlInfo.FullPath,
                ValueControlType = ValueControlType.ValueWithRange,
                MaxValue = parameterControlInfo.MaxValue,
                Size = new Size(550, 32),
                LabelWidth = 350,
                HideModifySymbol = true,
                ValueControlWidth = 180,
                CreatedDynamically = true,
                Dock = DockStyle.None,
                Margin = new Padding(1),
                Padding = new Padding(5, 0, 0, 0),
                TitleLabelContentAlignment = ContentAlignment.MiddleLeft,
                ValueLabelContentAlignment = ContentAlignment.MiddleLeft
            };
        }

        private void OnResetButtonClick(object sender, EventArgs e)
        {
            var clicked = sender as Button;
            // Senders that are not tagged buttons are ignored, and a tag with no matching case
            // sends nothing.
            if (clicked != null && clicked.Tag != null)
            {
                switch (clicked.Tag.ToString())
                {
                    case "D139":
                        // Each case sends one named action to the presenter with no argument.
                        this.hmiPresenter.SendPerformActionRequestAsync("ResetMaxTotalActivePower", null);
                        break;
                    case "D142":
                        this.hmiPresenter.SendPerformActionRequestAsync("ResetMaxTotalReactivePower", null);
                        break;
                    case "D302":
                        this.hmiPresenter.SendPerformActionRequestAsync("ResetMinTruePowerFactor", null);
                        break;
                    case "D303":
                        this.hmiPresenter.SendPerformActionRequestAsync("ResetMaxTruePowerFactor", null);
                        break;
                    case "D509":
                        this.hmiPresenter.SendPerformActionRequestAsync("ResetMaxRMSVoltage", null);
                        break;
                    case "D481":
                        this.hmiPresenter.SendPerformActionRequestAsync("ResetMaxMaxUnbalancedVoltage", null);
                        break;
                    case "D648":
                        this.hmiPresenter.SendPerformActionRequestAsync("VoltageFluctuationStsRstCmd", null);
                        break;
                    case "D607":
                        this.hmiPresenter.SendPerformActionRequestAsync("VoltageDipCntrRstCmd", null);
                        break;
                    case "D623":
                        this.hmiPresenter.SendPerformActionRequestAsync("VoltageSwellCntrRstCmd", null);
                        break;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Frees the designer's component container only on an explicit dispose, then lets the
            // base class release the rest.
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
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.AutoSize = true;
            this.tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 1;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.Size = new System.Drawing.Size(667, 364);
            this.tableLayoutPanel.TabIndex = 14;
            // 
            // PowerMonitorPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "PowerMonitorPanel";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Assignment;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Assignment;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Assignment;
            this.Size = new System.Drawing.Size(675, 375);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
