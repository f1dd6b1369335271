/*
 * Lays out a WinForms panel with one column per device module, taken from the Characteristics
 * object the presenter returns. Each column shows the module's picture, a position label under it,
 * and a stack of parameter user controls. Columns step right by 375 pixels, and parameter rows
 * step down by 35 pixels. SetInfo takes live updates: "UPDATE_POSITION" rewrites one module's
 * position label, and "UPDATE_Charachteristic" disposes all child controls and rebuilds them.
 * Calls made off the UI thread are re-posted with BeginInvoke.
 */
using DtmCommonPanels.Common;
using DtmCommonShared;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.UIPresenter;
using DtmCommonShared.Common;
using DtmCommonPanels.Properties;

namespace DtmCommonPanels
{
    public partial class AnalogIoPanel : DtmCommonPanel
    {
        public AnalogIoPanel()
        {
            InitializeComponent();
        }

        public override void BuildLayout(string context)
        {
            isTooltipNeeded = true;
            // The module controls are created and added before the base layout step runs.
            BuildCharacteristics(context);
            base.BuildLayout(context);
        }

        public override void DestroyLayout()
        {
            base.DestroyLayout();
            // Clear only detaches the children; unlike RemoveExistingControls, it does not dispose
            // them.
            this.Controls.Clear();
        }

        public override void Unload()
        {
            base.Unload();
            this.Controls.Clear();
        }

        public override void SetInfo(string infoId, object newValue)
        {
            // The base call runs before the thread check, so a call made off the UI thread reaches
            // base.SetInfo twice: once here and again when the re-posted call runs.
            base.SetInfo(infoId, newValue);
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => SetInfo(infoId, newValue)));
                return;
            }

            // If the handle has not been created yet, the update is dropped rather than queued.
            if (this.IsHandleCreated)
            {
                if ("UPDATE_POSITION".Equals(infoId))
                {
                    object[] newDataModified = newValue as object[];

                    // The payload must be a two-element array of the module tag and the new
                    // position; both are converted with ToString, so a null element throws.
                    if (newDataModified != null && newDataModified.Length == 2)
                    {
                        this.UpdatePosition(newDataModified[0].ToString(), newDataModified[1].ToString());
                    }
                }
                else if ("UPDATE_Charachteristic".Equals(infoId))
                {
                    object[] newDataModified = newValue as object[];

                    // Exactly three elements are required, but only the first is read. If it is
                    // not a Characteristics, null is passed, and the panel is left empty after the
                    // old controls are removed.
                    if (newDataModified != null && newDataModified.Length == 3)
                    {
                        this.ReloadCharacteristics(newDataModified[0] as Characteristics);
                    }
                }
            }
        }

        private void BuildCharacteristics(string context)
        {
            // The cast uses "as", so a missing or differently typed result gives null and no
            // module controls are built.
            Characteristics deviceCharacteristics = this.hmiPresenter.GetInfo("OPTIONAL_DEVICE_CHARCTERISTIC") as Characteristics;

            this.LoadAndUpdateControls(deviceCharacteristics);
        }

        public void ReloadCharacteristics(Characteristics deviceCharacteristics)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => ReloadCharacteristics(deviceCharacteristics)));
                return;
            }
            // The old controls go first so the rebuilt columns start from an empty panel.
            // globalIndex restarts at 0, so reused control names cannot clash with live ones.
            RemoveExistingControls();
            LoadAndUpdateControls(deviceCharacteristics);
        }

        private void LoadAndUpdateControls(Characteristics deviceCharacteristics)
        {
            if (deviceCharacteristics != null)
            {
                if (deviceCharacteristics.DeviceModuleInfo != null)
                {
                    List<DeviceModule> deviceModuleList = deviceCharacteristics.DeviceModuleInfo;

                    int i = 0;
                    // This is the left edge of the first column, and it grows by 375 per module.
                    // For example, the third module's column starts at 27 + 750 = 777.
                    int xaxis = 27;

                    int globalIndex = 0;
                    foreach (DeviceModule deviceModuleInfo in deviceModuleList)
                    {
                        // The vertical cursor resets for each module. The picture sits at y 13,
                        // and the label at 10 + 210 + 20 = 240.
                        int yaxis = 10;
                        i++;
                      
                        PictureBox pbImage = new PictureBox() //drawing the module image at the top of its column
                        {
                            Name = deviceModuleInfo.ModuleName + "PictureBox",
                            Size = new Size(68, 210),
                            Location = new Point(xaxis + 3, yaxis + 3),
                            ImageLocation = deviceModuleInfo.ModuleImagePath,
                            SizeMode = PictureBoxSizeMode.Normal,
                            Tag = deviceModuleInfo.PmID
                        };

                       
                        Label lblTitle = new Label() //drawing the module position title below the module image
                        {
                            Name = deviceModuleInfo.ModuleName + "PositionLabel",
                            AutoSize = false,
                            Size = new Size(100, 23),
                            TextAlign = ContentAlignment.TopLeft,
                            Location = new Point(xaxis + 3, yaxis + pbImage.Height + 20),
                            Text = string.Format(Properties.Resources.AvatarPosition, deviceModuleInfo.ModulePosition),
                            ForeColor = Color.FromArgb(98, 100, 105),
                            Tag = deviceModuleInfo.PmID
                        };

                        this.Controls.Add(pbImage);
                        this.Controls.Add(lblTitle);

                       
                        foreach (ParameterControlInfo parameterControlInfo in deviceModuleInfo.ParameterControlInfos) //creates a user control(DtmParameterUserControl) for every non-button parameter and copies its properties (Name, Size, Location, MaxValue ... etc) 
                        {
                            if (parameterControlInfo.ValueControlType != ValueControlType.Button)
                            {
                                // globalIndex counts across all modules, so every parameter
                                // control name is unique on the panel. Button entries are skipped
                                // and do not advance the index or the row position.
                                DtmParameterUserControl parameterControl = new DtmParameterUserControl()
                                {
                                    Name = deviceModuleInfo.ModuleName + "DtmParameterUserControl" + globalIndex,
                                    LinkedParameterName = parameterControlInfo.ParameterCode,
                                    LinkParameterType = LinkParameterType.ReadOnRequest,                                    
                                    LinkedParameterFullPath = parameterControlInfo.FullPath,
                                    ValueControlType = parameterControlInfo.ValueControlType,
                                    Size = new Size(320, 32),
                                    MaxValue = parameterControlInfo.MaxValue,
                                    LabelWidth = 165f,
                                    ValueControlWidth = 120f,
                                    HideModifySymbol = true,
                                    ShowHelpSymbol = false,
                                    Location = new Point(xaxis + 55, yaxis + 1),
                                    CreatedDynamically = true,
                                    ExcludeSpecialChars = parameterControlInfo.ParameterCode.Equals("D498")
                                };
                                this.Controls.Add(parameterControl);
                                // Row k of a column is placed at y 11 + 35k.
                                yaxis += 35;
                                globalIndex++;
                            }
                        }
                        xaxis += 375;
                    }
                }
            }
        }

        private void RemoveExistingControls()
        {
            // The children are copied to an array first, so the loop does not walk the live
            // collection while Clear empties it and the controls are disposed.
            Control[] existingControls = this.Controls.Cast<Control>().ToArray();
            this.Controls.Clear();
            foreach (Control existingControl in existingControls)
            {
                existingControl.Dispose();
            }
        }

        private void UpdatePosition(string tagName, string position)
        {
            // An empty tag or position is ignored before any thread marshaling.
            if (string.IsNullOrEmpty(tagName) || string.IsNullOrEmpty(position))
            {
                return;
            }

            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => UpdatePosition(tagName, position)));
                return;
            }

            // Tag holds the module's PmID, and object.Equals compares it with the string, so a
            // match needs a PmID equal to tagName. The name filter picks the label over the
            // picture box with the same Tag, and only the first match is updated.
            Control control = this.Controls.Cast<Control>().FirstOrDefault(control1 => Equals(control1.Tag, tagName) && control1.Name.Contains("PositionLabel"));

            if (control != null)
            {
                Label label = control as Label;
                if (label != null)
                {
                    // The same resource format as the initial title is used, so updated labels
                    // read the same way.
                    label.Text = string.Format(Resources.AvatarPosition, position);
                }
            }
        }
    }
}
