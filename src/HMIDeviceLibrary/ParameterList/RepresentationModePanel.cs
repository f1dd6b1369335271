/*
 * Shows a white toolstrip of toggle buttons, one per representation mode, and reports which mode
 * the user picks. Callers add modes by id, enable or disable them through an availability map, and
 * mark the current one. The add, select and availability methods re-post themselves to the
 * control's thread with BeginInvoke when called from another thread, so they return before the
 * change is made. Clicking a button whose name differs from the stored current id checks that
 * button, raises OnRepresentationModeSelected with the id, and stores it. A second map ties
 * attribute texts to the button property they update, and Release detaches handlers and empties
 * both maps.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

namespace HMIDeviceLibrary.ParameterList
{
    public class RepresentationModePanel : UserControl
    {
        /// <summary>
        /// These private delegates let each method re-queue itself through BeginInvoke with its own
        /// parameter list.
        /// </summary>
        private delegate void InvokeAddRepresentationMode(string representationId, string labelAttr,string iconAttr);

        private delegate void InvokeOnAttributeChanged(object sender, string attributeValue);

        private delegate void InvokeRemoveRepresentationMode(string representationId);

        private delegate void InvokeSetCurrentRepresentationMode(string represModeId);

        private delegate void InvokeSetCurrentRepresentationModeAvailabilty(Dictionary<string, bool> reprModesAvailability);

        private delegate void InvokeUpdateButtonsSelection(ToolStripButton selectedButton);

        /// <summary>
        /// The third argument is the clicked button's Name, which is the id given to
        /// AddRepresentationMode.
        /// </summary>
        public delegate void OnRepresentationModeSelectedHandler(object sender, EventArgs e, string representationModeId);

        private const string _LABEL_PROPERTY_NAME = "Label";

        /// <summary>
        /// Tag values that OnAttributeChanged compares by string equality to decide which button
        /// property an attribute text drives.
        /// </summary>
        private const string _TOOLTIP_PROPERTY_NAME = "ToolTip";

        private const string _BITMAP_PROPERTY_NAME = "Bitmap";

        private ToolStripEx toolStripEx;

        /// <summary>
        /// Keyed by representation id, and each button's Name is that same id, which is how the
        /// click handler recovers it.
        /// </summary>
        private readonly Dictionary<string, ToolStripButton> representationButtons = new Dictionary<string, ToolStripButton>();

        /// <summary>
        /// Id of the last selected mode; a click on the button with this id raises no event. It is
        /// null until the first selection.
        /// </summary>
        private string currentRepresentationModeId;

        /// <summary>
        /// Maps an attribute text (a label value or an icon path) to its button and to the property
        /// it drives. The first registration wins, so a second mode with the same label or icon
        /// text gets no entry.
        /// </summary>
        private readonly Dictionary<string, KeyValuePair<ToolStripButton, string>> _attributesControlsDictionary = new Dictionary<string, KeyValuePair<ToolStripButton, string>>();

        private string bitmapsFolderPath;

        /// <summary>
        /// Folder that OnAttributeChanged prefixes to a bitmap attribute value to build the file
        /// path.
        /// </summary>
        public string BitmapsFolderPath
        {
            get
            {
                return this.bitmapsFolderPath;
            }
            set
            {
                this.bitmapsFolderPath = value;
            }
        }

        public event OnRepresentationModeSelectedHandler OnRepresentationModeSelected;

        public RepresentationModePanel()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Layout is suspended while the toolstrip is configured and added, then resumed. The
        /// custom renderer suppresses the strip border.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RepresentationModePanel));
            this.toolStripEx = new ToolStripEx();
            base.SuspendLayout();
            this.toolStripEx.BackColor = Color.White;
            resources.ApplyResources(this.toolStripEx, "toolStripEx");
            this.toolStripEx.ForeColor = Color.MidnightBlue;
            this.toolStripEx.Image = null;
            this.toolStripEx.ImageScalingSize = new Size(24, 24);
            this.toolStripEx.LauncherStyle = LauncherStyle.Office2007;
            this.toolStripEx.LayoutStyle = ToolStripLayoutStyle.Flow;
            this.toolStripEx.Name = "toolStripEx";
            this.toolStripEx.Office12Mode = false;
            this.toolStripEx.OfficeColorScheme = ToolStripEx.ColorScheme.Black;
            this.toolStripEx.Renderer = new CustomToolStripProfessionalRenderer();
            this.toolStripEx.ShowCaption = false;
            this.toolStripEx.ShowItemToolTips = true;
            this.toolStripEx.ShowLauncher = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.Controls.Add(this.toolStripEx);
            this.ForeColor = Color.Black;
            base.Name = "RepresentationModePanel";
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Unchecks every registered button, then checks the given one; passing null leaves all of
        /// them unchecked.
        /// </summary>
        private void UpdateButtonsSelection(ToolStripButton selectedButton)
        {
            if (InvokeRequired)
            {
                // Posted rather than sent, so the caller continues before the check state changes.
                BeginInvoke(new InvokeUpdateButtonsSelection(UpdateButtonsSelection), new object[] { selectedButton });
            }
            else
            {
                foreach (var button in representationButtons.Values)
                {
                    button.Checked = false;
                    button.CheckState = CheckState.Unchecked;
                }
                if (selectedButton != null)
                {
                    selectedButton.Checked = true;
                    selectedButton.CheckState = CheckState.Checked;
                }
            }
        }

        /// <summary>
        /// It does not check InvokeRequired, so call it on the thread that owns the control.
        /// </summary>
        public void Release()
        {
            foreach (var pair in representationButtons)
            {
                var button = pair.Value;
                if (button != null)
                {
                    button.Click -= this.ButtonRepresentationMode_OnClick;
                    // Keys are collected first because removing from a Dictionary while
                    // enumerating its Keys throws.
                    List<string> toRemove = new List<string>();
                    foreach (string key in _attributesControlsDictionary.Keys)
                    {
                        if (_attributesControlsDictionary[key].Key == button)
                        {
                            toRemove.Add(key);
                        }
                    }
                    foreach (string key in toRemove)
                    {
                        _attributesControlsDictionary.Remove(key);
                    }
                    toRemove.Clear();
                    toolStripEx.Items.Remove(button);

                }
            }
            // This also drops map entries whose button was null, which the loop above skipped.
            representationButtons.Clear();
            _attributesControlsDictionary.Clear();
        }

        /// <summary>
        /// Does nothing when the toolstrip already holds an item with that name. New buttons start
        /// disabled and stay unclickable until SetCurrentRepresentationModeAvailabilty enables
        /// them.
        /// </summary>
        public void AddRepresentationMode(string representationId, string labelAttrValue, string iconAttrValue)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new InvokeAddRepresentationMode(AddRepresentationMode), new object[] { representationId, labelAttrValue, iconAttrValue });
            }
            else
            {
                if (toolStripEx.Items.ContainsKey(representationId) == false)
                {
                    ToolStripButton button = new ToolStripButton();
                    button.Name = representationId;
                    button.Size = new Size(33, 33);
                    button.Enabled = false;
                    button.Checked = false;
                    button.CheckState = CheckState.Unchecked;
                    button.Margin = new Padding(2, 4, 2, 4);
                    button.BackColor = Color.Transparent;

                    // If the icon path does not exist, the button is added without an image.
                    if (File.Exists(iconAttrValue))
                    {
                        button.Image = Image.FromFile(iconAttrValue);
                    }

                    toolStripEx.Items.Add(button);
                    button.Click += this.ButtonRepresentationMode_OnClick;

                    // The label text is registered to drive the tooltip. No tooltip is set here;
                    // it is set only when OnAttributeChanged receives that text.
                    KeyValuePair<ToolStripButton, string> dataToolTip =
                         new KeyValuePair<ToolStripButton, string>(button, _TOOLTIP_PROPERTY_NAME);
                    if (!_attributesControlsDictionary.ContainsKey(labelAttrValue))
                    {
                        _attributesControlsDictionary.Add(labelAttrValue, dataToolTip);
                    }
                    KeyValuePair<ToolStripButton, string> dataBitmap =
                   new KeyValuePair<ToolStripButton, string>(button, _BITMAP_PROPERTY_NAME);
                    if (!_attributesControlsDictionary.ContainsKey(iconAttrValue))
                    {
                        _attributesControlsDictionary.Add(iconAttrValue, dataBitmap);
                    }

                    if (!representationButtons.ContainsKey(representationId))
                    {
                        representationButtons.Add(representationId, button);
                    }
                }
            }
        }

        /// <summary>
        /// All checks are cleared first, so a null or unknown id leaves no button checked and keeps
        /// the previous current id.
        /// </summary>
        public void SetCurrentRepresentationMode(string represModeId)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new InvokeSetCurrentRepresentationMode(SetCurrentRepresentationMode), new object[] { represModeId });
            }
            else
            {
                UpdateButtonsSelection(null);
                if (represModeId != null && representationButtons.ContainsKey(represModeId))
                {
                    ToolStripButton representationButton = representationButtons[represModeId];
                    representationButton.Checked = true;
                    representationButton.CheckState = CheckState.Checked;
                    currentRepresentationModeId = represModeId;
                }
            }
        }

        /// <summary>
        /// Unregistered ids are ignored, and registered ids missing from the map keep their Enabled
        /// state. Example: the map {"A": true, "X": false}, with only A registered, enables A and
        /// skips X.
        /// </summary>
        public void SetCurrentRepresentationModeAvailabilty(IDictionary<string, bool> reprModesAvailability)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new InvokeSetCurrentRepresentationModeAvailabilty(SetCurrentRepresentationModeAvailabilty), new object[] { reprModesAvailability });
            }
            else
            {
                foreach (string reprModeId in reprModesAvailability.Keys)
                {
                    if (representationButtons.ContainsKey(reprModeId))
                    {
                        representationButtons[reprModeId].Enabled = reprModesAvailability[reprModeId];
                    }
                }
            }
        }

        public void SetColors(Color mainColor, Color darkColor)
        {
        }

        /// <summary>
        /// An unknown text does nothing. For a bitmap entry it builds folder, separator and text,
        /// so the folder "icons" and the text "mode.png" give "icons/mode.png" on a '/' platform,
        /// and loads that file if it exists. For a tooltip entry the text itself becomes the
        /// tooltip.
        /// </summary>
        private void OnAttributeChanged(object sender, string attributeValue)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new InvokeOnAttributeChanged(OnAttributeChanged), new object[] { sender, attributeValue });
            }
            else
            {
                if (_attributesControlsDictionary.ContainsKey(attributeValue))
                {
                    KeyValuePair<ToolStripButton, string> pair = _attributesControlsDictionary[attributeValue];
                    if (pair.Value == _BITMAP_PROPERTY_NAME)
                    {
                        string bitmapPath = BitmapsFolderPath + Path.DirectorySeparatorChar + attributeValue;
                        // Any load failure is swallowed, leaving the button's previous image in
                        // place.
                        try
                        {
                            if (File.Exists(bitmapPath))
                            {
                                pair.Key.Image = Image.FromFile(bitmapPath);
                            }
                        }
                        catch (Exception)
                        {
                            //Porteggir acceso al archivo
                        }
                    }
                    else if (pair.Value == _TOOLTIP_PROPERTY_NAME)
                    {
                        pair.Key.ToolTipText = attributeValue;
                    }
                }
            }
        }

        /// <summary>
        /// The wait cursor covers the event handlers' work. Clicking the button that is already
        /// current only toggles the cursor.
        /// </summary>
        private void ButtonRepresentationMode_OnClick(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            ToolStripButton sentButton = (ToolStripButton)sender;
            string representationModeId = sentButton.Name;
            if (currentRepresentationModeId != representationModeId)
            {
                UpdateButtonsSelection(sentButton);
                if (OnRepresentationModeSelected != null)
                {
                    OnRepresentationModeSelected(sender, e, representationModeId);
                }
                currentRepresentationModeId = representationModeId;
            }
            Cursor = Cursors.Default;
        }
    }

    /// <summary>
    /// Leaving the border override empty means no toolstrip border line is drawn.
    /// </summary>
    internal class CustomToolStripProfessionalRenderer : ToolStripProfessionalRenderer
    {
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            //Avoud draw line in right side
        }
    }
}
