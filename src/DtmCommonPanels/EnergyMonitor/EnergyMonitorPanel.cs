/*
 * Shows two energy totals, parameter codes D489 and D304, as tiles and lets the user send a reset
 * request for each. The constructor maps those codes to hidden parameter controls. BuildLayout
 * links each mapped control to its full path from the presenter, shows reset buttons only in the
 * "DEV#Drive" context and wires the tiles' reset handlers. SetControlValue runs on the UI thread
 * and writes each incoming value, with its unit, into the matching tile. After the base class
 * handles an online or permission change, UpdateButtonState refreshes the reset buttons.
 */
using DtmCommonPanels.Common;
using DtmCommonShared;
using DtmCommonShared.Common;
using GUILibraryInterfaces.UIPresenter;
using System.Collections.Generic;
using System.Windows.Forms;
namespace DtmCommonPanels.EnergyMonitor
{
    public class EnergyMonitorPanel : DtmCommonPanel
    {
        /// <summary>
        /// Keyed by enum member name, the same strings compared against ParameterCode in
        /// BuildLayout and in the SetControlValue switch.
        /// </summary>
        Dictionary<string, DtmParameterUserControl> parameterControls = new Dictionary<string, DtmParameterUserControl>();
        public EnergyMonitorPanel()
        {
            InitializeComponent();
            parameterControls.Add(ParameterCodes.D304.ToString(), dpTotalReactiveEnergy);
            parameterControls.Add(ParameterCodes.D489.ToString(), dpTotalActiveEnergy);
        }

        public override void BuildLayout(string context)
        {
            // If the presenter's "Parameters" info is not a List<ParameterControlInfo>, the cast
            // yields null and no control gets linked.
            List<ParameterControlInfo> parameterControlInfos = hmiPresenter.GetInfo("Parameters") as List<ParameterControlInfo>;
            if (parameterControlInfos != null)
            {
                foreach (var item in parameterControlInfos)
                {
                    DtmParameterUserControl result = null;
                    // Codes missing from the map are skipped. For example, an item with code D489
                    // sets dpTotalActiveEnergy.LinkedParameterFullPath to that item's FullPath.
                    if (parameterControls.TryGetValue(item.ParameterCode, out result) && result != null)
                    {
                        result.LinkedParameterFullPath = item.FullPath;
                    }
                }
            }

            base.BuildLayout(context);
            // The comparison is exact and case-sensitive, so any other context hides both reset
            // buttons.
            ShowResetButtons("DEV#Drive".Equals(context));
            widgetActiveEnergy.OnResetClicked += WidgetActiveEnergy_OnResetClicked;
            widgetReactiveEnergy.OnResetClicked += WidgetReactiveEnergy_OnResetClicked;

            // The linked parameter controls stay hidden; their values are displayed through the
            // tiles in SetControlValue.
            dpTotalActiveEnergy.Visible = false;
            dpTotalReactiveEnergy.Visible = false;
        }
        /// <summary>
        /// Set the value of the parameters
        /// </summary>
        /// <param name="controlInfo"></param>
        public override void SetControlValue(ParameterControlInfo controlInfo)
        {
            // On a non-UI thread the call re-queues itself with BeginInvoke and returns at once,
            // so the update happens later on the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() =>
                {
                    SetControlValue(controlInfo);
                }));
                return;
            }
            base.SetControlValue(controlInfo);
            // Before the handle exists only the base class sees the value, and the tiles keep
            // their previous text.
            if (IsHandleCreated)
            {
                if (controlInfo?.Value != null)
                {
                    // A Value of 1200 with Unit "kWh" gives "1200 kWh". A null Unit leaves a
                    // trailing space.
                    string paramValue = $"{controlInfo.Value.ToString()} {controlInfo.Unit}";
                    string paramCode = controlInfo.ParameterCode;

                    // nameof yields "D489" and "D304", matching the keys built in the constructor.
                    // Other codes fall through without touching either tile.
                    switch (paramCode)
                    {
                        case nameof(ParameterCodes.D489):
                            widgetActiveEnergy.ParameterLabel = controlInfo.LongLabel;
                            widgetActiveEnergy.ParameterValue = paramValue;
                            break;
                        case nameof(ParameterCodes.D304):
                            widgetReactiveEnergy.ParameterLabel = controlInfo.LongLabel;
                            widgetReactiveEnergy.ParameterValue = paramValue;
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            UpdateButtonState();
        }
        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);
            UpdateButtonState();
        }

        private void WidgetReactiveEnergy_OnResetClicked(object sender, System.EventArgs e)
        {
            hmiPresenter.SendPerformActionRequest(MessageIds.PerformAction.ResetTotalReactiveEnergy, null);
        }

        private void WidgetActiveEnergy_OnResetClicked(object sender, System.EventArgs e)
        {
            hmiPresenter.SendPerformActionRequest(MessageIds.PerformAction.ResetTotalActiveEnergy, null);
        }

        private void UpdateButtonState()
        {
            // Uses the same marshalling as SetControlValue, so callers on any thread are safe to
            // invoke it.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() =>
                {
                    UpdateButtonState();
                }));
                return;
            }
            // Both buttons use one rule. They are enabled only when modification is allowed and
            // the panel is online.
            widgetActiveEnergy.ResetButtonState = AllowModification && isOnline;
            widgetReactiveEnergy.ResetButtonState = AllowModification && isOnline;
        }
        private void ShowResetButtons(bool value)
        {
            widgetActiveEnergy.ShowResetButton = value;
            widgetReactiveEnergy.ShowResetButton = value;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The designer container is disposed only on an explicit dispose, not from a finalizer
        /// path.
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnergyMonitorPanel));
            this.dpTotalActiveEnergy = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dpTotalReactiveEnergy = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.widgetActiveEnergy = new GarneVik.CustomControls.EnergyValueTile();
            this.widgetReactiveEnergy = new GarneVik.CustomControls.EnergyValueTile();
            this.SuspendLayout();
            // 
            // dpTotalActiveEnergy
            // 
            this.dpTotalActiveEnergy.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpTotalActiveEnergy.CreatedDynamically = false;
            this.dpTotalActiveEnergy.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpTotalActiveEnergy.EnumItems")));
            this.dpTotalActiveEnergy.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpTotalActiveEnergy, "dpTotalActiveEnergy");
            this.dpTotalActiveEnergy.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpTotalActiveEnergy.GroupName = null;
            this.dpTotalActiveEnergy.HideLongLabel = true;
            this.dpTotalActiveEnergy.HideModifySymbol = true;
            this.dpTotalActiveEnergy.IsAcceptDiscard = false;
            this.dpTotalActiveEnergy.LabelText = "";
            this.dpTotalActiveEnergy.LabelWidth = 0F;
            this.dpTotalActiveEnergy.LinkedParameterFullPath = "";
            this.dpTotalActiveEnergy.LinkedParameterName = "D489";
            this.dpTotalActiveEnergy.LinkParameterType = DtmCommonShared.Common.LinkParameterType.CODE;
            this.dpTotalActiveEnergy.MaxValue = "";
            this.dpTotalActiveEnergy.MinValue = "";
            this.dpTotalActiveEnergy.Name = "dpTotalActiveEnergy";
            this.dpTotalActiveEnergy.ShowParameter = false;
            this.dpTotalActiveEnergy.Unit = "";
            this.dpTotalActiveEnergy.Value = "";
            this.dpTotalActiveEnergy.ValueControlEnabled = true;
            this.dpTotalActiveEnergy.ValueControlType = DtmCommonShared.Common.ValueControlType.TEXTBOXEDITNUMERIC;
            this.dpTotalActiveEnergy.ValueControlWidth = 0F;
            this.dpTotalActiveEnergy.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpTotalActiveEnergy.VisibleEx = false;
            this.dpTotalActiveEnergy.Warning = 0;
            this.dpTotalActiveEnergy.WTooltipText = "";
            // 
            // dpTotalReactiveEnergy
            // 
            this.dpTotalReactiveEnergy.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpTotalReactiveEnergy.CreatedDynamically = false;
            this.dpTotalReactiveEnergy.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpTotalReactiveEnergy.EnumItems")));
            this.dpTotalReactiveEnergy.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpTotalReactiveEnergy, "dpTotalReactiveEnergy");
            this.dpTotalReactiveEnergy.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpTotalReactiveEnergy.GroupName = null;
            this.dpTotalReactiveEnergy.HideLongLabel = true;
            this.dpTotalReactiveEnergy.HideModifySymbol = true;
            this.dpTotalReactiveEnergy.IsAcceptDiscard = false;
            this.dpTotalReactiveEnergy.LabelText = "";
            this.dpTotalReactiveEnergy.LabelWidth = 0F;
            this.dpTotalReactiveEnergy.LinkedParameterFullPath = "";
            this.dpTotalReactiveEnergy.LinkedParameterName = "D304";
            this.dpTotalReactiveEnergy.LinkParameterType = DtmCommonShared.Common.LinkParameterType.CODE;
            this.dpTotalReactiveEnergy.MaxValue = "";
            this.dpTotalReactiveEnergy.MinValue = "";
            this.dpTotalReactiveEnergy.Name = "dpTotalReactiveEnergy";
            this.dpTotalReactiveEnergy.ShowParameter = false;
            this.dpTotalReactiveEnergy.Unit = "";
            this.dpTotalReactiveEnergy.Value = "";
            this.dpTotalReactiveEnergy.ValueControlEnabled = true;
            this.dpTotalReactiveEnergy.ValueControlType = DtmCommonShared.Common.ValueControlType.TEXTBOXEDITNUMERIC;
            this.dpTotalReactiveEnergy.ValueControlWidth = 0F;
            this.dpTotalReactiveEnergy.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpTotalReactiveEnergy.VisibleEx = false;
            this.dpTotalReactiveEnergy.Warning = 0;
            this.dpTotalReactiveEnergy.WTooltipText = "";
            // 
            // widgetActiveEnergy
            // 
            this.widgetActiveEnergy.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.widgetActiveEnergy, "widgetActiveEnergy");
            this.widgetActiveEnergy.Name = "widgetActiveEnergy";
            this.widgetActiveEnergy.ParameterLabel = "Total Active Energy";
            this.widgetActiveEnergy.ParameterValue = "224,436";
            // 
            // widgetReactiveEnergy
            // 
            this.widgetReactiveEnergy.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.widgetReactiveEnergy, "widgetReactiveEnergy");
            this.widgetReactiveEnergy.Name = "widgetReactiveEnergy";
            this.widgetReactiveEnergy.ParameterLabel = "Total Active Energy";
            this.widgetReactiveEnergy.ParameterValue = "224,436";
            // 
            // EnergyMonitorPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.widgetReactiveEnergy);
            this.Controls.Add(this.widgetActiveEnergy);
            this.Controls.Add(this.dpTotalReactiveEnergy);
            this.Controls.Add(this.dpTotalActiveEnergy);
            this.Name = "EnergyMonitorPanel";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.ResumeLayout(false);
        }

        private DtmCommonPanels.Common.DtmParameterUserControl dpTotalActiveEnergy;
        private DtmCommonPanels.Common.DtmParameterUserControl dpTotalReactiveEnergy;
        /// <summary>
        /// These tiles display the label and value text and raise OnResetClicked, which the reset
        /// handlers above forward to the presenter.
        /// </summary>
        private GarneVik.CustomControls.EnergyValueTile widgetActiveEnergy;
        private GarneVik.CustomControls.EnergyValueTile widgetReactiveEnergy;
        #endregion
    }
}
