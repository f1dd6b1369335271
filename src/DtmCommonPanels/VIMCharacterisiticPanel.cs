/*
 * Builds one column for each device module from the VIM_CHARCTERISTIC value the presenter returns.
 * Each column has a module image, a position label below it and parameter controls beside the
 * image. After the build, only the position labels change. They change through UPDATE_POSITION
 * messages, which are moved onto the UI thread and matched to a label by the module's PmID Tag.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DtmCommonPanels.Common;
using DtmCommonShared;
using DtmCommonShared.Common;
using DtmCommonPanels.Properties;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.UIPresenter;

namespace DtmCommonPanels
{
    public class VIMCharacterisiticPanel : DtmCommonPanel
    {
        public VIMCharacterisiticPanel()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the tooltip flag and adds the module controls before base.BuildLayout runs, so the
        /// base layout works on a filled panel.
        /// </summary>
        public override void BuildLayout(string context)
        {
            this.isTooltipNeeded = true;
            BuildCharacteristics();
            base.BuildLayout(context);
        }

        /// <summary>
        /// Set Info
        /// </summary>
        /// <param name="infoId"></param>
        /// <param name="newValue"></param>
        public override void SetInfo(string infoId, object newValue)
        {
            // Base handling runs first. Off the UI thread, the call is then re-queued with
            // BeginInvoke and returns without waiting.
            base.SetInfo(infoId, newValue);
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)(() => this.SetInfo(infoId, newValue)));
                return;
            }
            // Only UPDATE_POSITION is handled here, and only once the window handle exists. Any
            // other id gets base handling only.
            if (this.IsHandleCreated && "UPDATE_POSITION".Equals(infoId))
            {
                var values = newValue as object[];
                // Exactly two items are expected: the module's PmID and the position text. Other
                // shapes are ignored.
                if (values != null && values.Length == 2)
                {
                    UpdatePosition(values[0].ToString(), values[1].ToString());
                }
            }
        }

        private void BuildCharacteristics()
        {
            // The presenter is asked without any context. A null result, a non-Characteristics
            // result or a missing DeviceModuleInfo leaves the panel with no dynamic controls.
            var vimCharacterisitcs = this.hmiPresenter.GetInfo("VIM_CHARCTERISTIC") as Characteristics;

            if (vimCharacterisitcs != null && vimCharacterisitcs.DeviceModuleInfo != null)
            {
                var avatars = vimCharacterisitcs.DeviceModuleInfo;
                var avatarCount = 0;
                // Columns share a y start of 10 and move right by 375 per module, so three modules
                // begin at x = 27, 402 and 777.
                var referenceYLocationOfTable = 10;
                var referenceXLocationOfTable = 27;
                // The counter is shared across all modules and added to control names, so names
                // stay distinct even when modules repeat a parameter.
                var parameterUserControlCounter = 0;

                foreach (var avatar in avatars)
                {
                    avatarCount++;
                    const int PictureBoxHeightFor3X3 = 210;
                    const int Offset = 3; 
                    var pYLocation = referenceYLocationOfTable;
                    var pXLocation = referenceXLocationOfTable;

                    // Avatar Image
                    var imageBox = new PictureBox
                    {
                        Name = avatar.ModuleName + "PictureBox",
                        Size = new System.Drawing.Size(68, PictureBoxHeightFor3X3),
                        Location = new System.Drawing.Point(pXLocation + Offset, pYLocation + Offset),
                        ImageLocation = avatar.ModuleImagePath,
                        SizeMode = PictureBoxSizeMode.Normal,
                        Tag = avatar.PmID
                    };

                    // Avatar Position
                    const int VerticalOffset = 20;
                    // For the first module the image top is 13 (10 + 3) and the label top is 240
                    // (10 + 210 + 20), both at x = 30.
                    var positionLabel = new Label
                    {
                        Name = avatar.ModuleName + "PositionLabel",
                        AutoSize = false,
                        Size = new System.Drawing.Size(100, 23),
                        TextAlign = ContentAlignment.TopLeft,
                        Location = new System.Drawing.Point(pXLocation + Offset, pYLocation + imageBox.Height + VerticalOffset),
                        Text = string.Format(Resources.AvatarPosition, avatar.ModulePosition),
                        ForeColor = System.Drawing.Color.FromArgb(98, 100, 105),
                        Tag = avatar.PmID
                    };

                    this.Controls.Add(imageBox);
                    this.Controls.Add(positionLabel);

                    foreach (var parameterControlInfo in avatar.ParameterControlInfos)
                    {
                        // Parameters shown as editable combo boxes are left out, and they do not
                        // move the row position or the counter.
                        if (parameterControlInfo.ValueControlType != ValueControlType.Combobox_Editable)
                        {
                            // User Control
                            var parameterUserControl = new DtmParameterUserControl
                            {
                                Name = avatar.ModuleName + "DtmParameterUserControl" + parameterUserControlCounter,
                                LinkedParameterName = parameterControlInfo.ParameterCode,
                                LinkParameterType = LinkParameterType.Label,
                                LinkedParameterFullPath = parameterControlInfo.FullPath,
                                ValueControlType = parameterControlInfo.ValueControlType,
                                Size = new System.Drawing.Size(320, 32),
                                MaxValue = parameterControlInfo.MaxValue,
                                LabelWidth = 165,
                                ValueControlWidth = 120,
                                HideModifySymbol = true,
                                ShowHelpSymbol = false,
                                Location = new System.Drawing.Point(pXLocation + 52 + 3, pYLocation + 1),
                                CreatedDynamically = true,
                                ExcludeSpecialChars = parameterControlInfo.ParameterCode.Equals("D498")
                            };

                            this.Controls.Add(parameterUserControl);
                            // Rows start at x + 55 and y + 1 and step down 35 pixels, so the first
                            // module's rows are at (82, 11), (82, 46) and (82, 81).
                            pYLocation = pYLocation + 35;
                            parameterUserControlCounter = parameterUserControlCounter + 1;
                        }
                    }

                    // A 320-pixel control placed 55 pixels into its column ends exactly where the
                    // next column starts.
                    referenceXLocationOfTable = referenceXLocationOfTable + 375;
                }
            }
        }

        /// <summary>
        /// Update Position
        /// </summary>
        /// <param name="tagName"></param>
        /// <param name="position"></param>
        private void UpdatePosition(string tagName, string position)
        {
            // An empty tag or position ends the call before any switch to the UI thread.
            if (string.IsNullOrEmpty(tagName) || string.IsNullOrEmpty(position))
            {
                return;
            }

            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)(() => this.UpdatePosition(tagName, position)));
                return;
            }

            // The image shares the label's Tag, so the name filter picks the label. Tag is
            // compared by object equality with the passed string. Only the first match is updated;
            // with no match, nothing changes.
            var control = this.Controls.Cast<Control>()
                .FirstOrDefault(control1 => Equals(control1.Tag, tagName) && control1.Name.Contains("PositionLabel"));
            if (control != null)
            {
                if (control is Label)
                {
                    var avatarLabel = control as Label;
                    avatarLabel.Text = string.Format(Resources.AvatarPosition, position);
                }
            }
        }

        /// <summary>
        /// Disposes the designer container when there is one, then hands off to the base class.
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
        /// Designer setup: a 400 by 270 size, inherited scaling and PS property bindings cleared
        /// with operation None. Unlike the SIM panel, no background colour is set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // VIMCharacterisiticPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "VIMCharacterisiticPanel";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = OperationValue.None;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = OperationValue.None;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = OperationValue.None;
            this.Size = new System.Drawing.Size(400, 270);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
    }
}
