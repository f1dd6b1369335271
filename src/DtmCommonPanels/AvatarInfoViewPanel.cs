/*
 * Builds a two-section view from the avatar information the HMI presenter returns: a description
 * area and a characteristics strip laid out in columns 405 pixels wide. BuildLayout fills the
 * description either with parameter controls spread over three flow columns or with one embedded
 * child panel. It then places a picture, a position label and parameter controls for each fixed
 * module, and records in lastLocationX where those columns end. Optional and PV modules, the VIM
 * panel and the SIM panel are placed after that point. The vimActive and simActive flags and the
 * optionalIoPanels count decide how far right each later panel goes. Every public update method
 * first moves itself onto the UI thread with BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GarneVik.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonPanels.Properties;
using DtmCommonShared;
using DtmCommonShared.Common;
using GUILibraryInterfaces.UIPresenter;

namespace DtmCommonPanels
{
    /// <summary>
    /// Avatar info view 
    /// </summary>
    public class AvatarInfoViewPanel : DtmCommonPanel
    {
        /// <summary>
        /// Backing value for MotorRatingUnitKw; it decides which of the two parameter pairs below
        /// is shown.
        /// </summary>
        bool motorRatingUnitKw;
        /// <summary>
        /// Child panels that get DestroyLayout or Unload when this panel does. When a description
        /// panel exists it is added first, so it sits at index 0.
        /// </summary>
        IList<DtmCommonPanel> childPanels = new List<DtmCommonPanel>();
        /// <summary>
        /// Height of each description panel, keyed by PanelId and recorded the first time the panel
        /// is seen. Later builds reuse that height rather than the height the panel has after being
        /// docked.
        /// </summary>
        Dictionary<string, int> panelHeights = new Dictionary<string, int>();
        /// <summary>
        /// Optional I/O panels keyed by slot id. Its Count sets how far right the next new panel
        /// goes.
        /// </summary>
        Dictionary<string, DtmCommonPanel> optionalIoPanels = new Dictionary<string, DtmCommonPanel>();
        /// <summary>
        /// X just past the last fixed module column. For example, two fixed modules give 27 + 2 *
        /// 405 = 837. VIM, SIM and optional panels are placed from here.
        /// </summary>
        int lastLocationX = 0;
        bool vimActive = false;
        bool simActive = false;
        /// <summary>
        /// Extra height the description area grew to fit the parameter columns;
        /// SetAutoScrollMinBasedOnPanelSize adds it to the scroll height.
        /// </summary>
        int pnlDescriptionHeight = 0;

        #region Properties

        /// <summary>
        /// Setting this shows D524 and D414 when false and D525 and D645 when true, on the controls
        /// already in SketchviewControls. Controls created later get the same rule in
        /// IntializeParameterControls.
        /// </summary>
        public bool MotorRatingUnitKw
        {
            get { return motorRatingUnitKw; }
            set
            {
                motorRatingUnitKw = value;
                foreach (DtmParameterUserControl control in SketchviewControls)
                {
                    if (control != null)
                    {
                        if (control.LinkedParameterName == "D524" || control.LinkedParameterName == "D414")
                        {
                            control.ShowParameter = !motorRatingUnitKw;
                            control.VisibleEx = !motorRatingUnitKw;
                        }
                        if (control.LinkedParameterName == "D525" || control.LinkedParameterName == "D645")
                        {
                            control.ShowParameter = motorRatingUnitKw;
                            control.VisibleEx = motorRatingUnitKw;
                        }
                    }
                }
            }
        }
        #endregion


        /// <summary>
        /// Constructor
        /// </summary>
        public AvatarInfoViewPanel()
        {
            InitializeComponent();
        }

        public override void BuildLayout(string context)
        {
            // Starting scroll size only; the call to SetAutoScrollMinBasedOnPanelSize at the end
            // of IntializeParameterControls replaces it.
            AutoScrollMinSize = new Size(525, 500);
            isTooltipNeeded = true;
            // Resets the description height to its base value, so that any growth for tall
            // parameter columns starts from 237 on each build.
            pnlDescription.Height = 237;
            IntializeParameterControls();
            base.BuildLayout(context);
            // Runs after the children are built, so the enabled state also reaches the new
            // controls.
            UpdateControlState();
        }

        /// <summary>
        /// Synchronized State Changed
        /// </summary>
        /// <param name="online"></param>
        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            // Sections are editable only while offline, so they are re-enabled or disabled
            // whenever the online state changes.
            UpdateControlState();
        }


        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);
            UpdateControlState();
        }


        /// <summary>
        /// Create HMI Presenter Instance
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public override HMIPresenter CreateHMIPresenter(string id)
        {
            // The stored presenter is the one IntializeParameterControls queries, so it must exist
            // before BuildLayout runs.
            hmiPresenter = new AvatarInfoViewHMIPresenter(id, this);
            return hmiPresenter;
        }

        public override void DestroyLayout()
        {
            base.DestroyLayout();
            AutoScrollMinSize = new Size(0, 0);
            // Children are destroyed before the lists are cleared, so each child tears down its
            // own layout first.
            if (childPanels != null)
            {
                foreach (var childPanel in childPanels)
                {
                    childPanel.DestroyLayout();
                }
                // Only the description panel, at index 0, lives in pnlDescriptionControls; the
                // other children live in pnlCharacteristicsControls, which is cleared below.
                if (childPanels.Count > 0 && pnlDescriptionControls.Controls.Contains(childPanels[0]))
                {
                    pnlDescriptionControls.Controls.Remove(childPanels[0]);
                }
                childPanels.Clear();
                optionalIoPanels.Clear();
            }
            pnlCharacteristicsControls.Controls.Clear();
            // Resetting the flags lets the next build place panels as if no VIM or SIM panel were
            // shown.
            vimActive = false;
            simActive = false;
        }

        public override void Unload()
        {
            // Same teardown as DestroyLayout, but each child gets Unload and the VIM and SIM flags
            // keep their values.
            base.Unload();
            AutoScrollMinSize = new Size(0, 0);
            if (childPanels != null)
            {
                foreach (var childPanel in childPanels)
                {
                    childPanel.Unload();
                }
                if (childPanels.Count > 0 && pnlDescriptionControls.Controls.Contains(childPanels[0]))
                {
                    pnlDescriptionControls.Controls.Remove(childPanels[0]);
                }
                childPanels.Clear();
                optionalIoPanels.Clear();
            }
            pnlCharacteristicsControls.Controls.Clear();
        }

        internal void UpdateOptionalDevice(bool isOptionalDeviceEnabled, string slotId)
        {
            // If called off the UI thread, the work is queued and the method continues on the
            // calling thread.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    UpdateOptionalDevice(isOptionalDeviceEnabled, slotId);
                }));
            }
            else
            {
                if (isOptionalDeviceEnabled == true)
                {
                    String clientId = GetPropertyValue("CLIENT_OWNER_ID") as string;
                    int newLocation = lastLocationX;
                    int count = 0;
                    // Picks the lowest number from 1 to 6 with no AnalogIoPanel of that number
                    // already present. For example, with panels 1 and 2 present, count is 3. If
                    // all six are present, count stays 0 and "AnalogIoPanel0" is requested.
                    for (int i = 1; i <= 6; i++)
                    {
                        if (pnlCharacteristicsControls.Controls.OfType<DtmCommonPanel>().Count(x => x.PanelId.Contains(string.Format("AnalogIoPanel{0}", i))) == 0)
                        {
                            count = i; break;
                        }
                    }
                    DtmCommonPanel newPanel = GetPanel("AnalogIoPanel" + count) as DtmCommonPanel;
                    // Starts from lastLocationX and moves right by 405 for each active VIM or SIM
                    // panel. For example, 837 with VIM active gives 1242.
                    if (vimActive == true)
                    {
                        newLocation = lastLocationX + 405;
                    }
                    if (simActive == true)
                    {
                        newLocation = newLocation + 405;
                    }
                    if (newPanel != null)
                    {
                        // Tags the new panel with the slot it serves, so it is bound to that
                        // slot's data before it is built.
                        newPanel.SetPropertyValue("CLIENT_OWNER_ID", slotId, true);
                        // The offset is taken before the panel is added to optionalIoPanels, so
                        // the first optional panel gets no extra offset.
                        newPanel.Location = GetOptionalIoPanelNewLocation(newLocation);
                        pnlCharacteristicsControls.Controls.Add(newPanel);
                        childPanels.Add(newPanel);
                        // Dictionary.Add throws ArgumentException if this slot id is already
                        // present.
                        optionalIoPanels.Add(slotId, newPanel);
                        newPanel.BuildLayout("");
                    }
                }
                else
                {
                    // Disabling a slot that has no panel changes nothing apart from the scroll
                    // size.
                    if (optionalIoPanels.ContainsKey(slotId))
                    {
                        DtmCommonPanel panel = optionalIoPanels[slotId];
                        pnlCharacteristicsControls.Controls.Remove(panel);
                        if (childPanels.Contains(panel))
                        {
                            childPanels.Remove(panel);
                        }
                        if (optionalIoPanels.ContainsKey(slotId))
                        {
                            optionalIoPanels.Remove(slotId);
                        }
                        panel.DestroyLayout();
                        // The remaining optional panels are found by Name, in control-collection
                        // order, and packed again with no gaps.
                        var optionalIoPanelList = pnlCharacteristicsControls.Controls.OfType<DtmCommonPanel>().Where(x => x.Name.Contains("AnalogIoPanel")).ToList();

                        if (optionalIoPanelList != null && optionalIoPanelList.Count > 0)
                        {
                            int location = simActive ? 405 : 0;
                            if (vimActive)
                            {
                                location = location + 405;
                            }
                            for (int i = 0; i < optionalIoPanelList.Count; i++)
                            {
                                if (optionalIoPanelList[i] != null)
                                {
                                    // The single-int Point constructor puts the low 16 bits in X
                                    // and the high 16 bits in Y, so Y is 0 at these widths. For
                                    // example, with lastLocationX 837, SIM active and VIM
                                    // inactive, panel index 1 lands at 837 + 405 + 405 = 1647.
                                    optionalIoPanelList[i].Location = new Point(lastLocationX + location + (405 * i));
                                }
                            }
                        }
                    }
                }
            }
            SetAutoScrollMinBasedOnPanelSize();
        }

        /// <summary>
        /// Returns x = location + count * 408 and y = 0. For example, with two panels already
        /// present and location 837, this gives 816 + 837 = 1653. The +3 form applies only if the
        /// dictionary were null.
        /// </summary>
        private Point GetOptionalIoPanelNewLocation(int location)
        {
            Point newLocation = new Point((location + 3), 0);
            if (optionalIoPanels != null)
            {
                newLocation = new Point((optionalIoPanels.Count * (405 + 3)) + location, 0);
            }
            return newLocation;
        }

        public void Updatecharacteristics(bool energyEnabled)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    Updatecharacteristics(energyEnabled);
                }));
            }
            else
            {
                if (energyEnabled == true)
                {
                    // The VIM panel always takes the first slot after the fixed modules. It is
                    // built before being added, and it is not put in childPanels.
                    int newLocation = lastLocationX;
                    DtmCommonPanel newPanel = GetPanel("VIMCharacterisiticPanel") as DtmCommonPanel;
                    if (newPanel != null)
                    {
                        newPanel.Location = new Point(newLocation + 3, 0);
                        newPanel.BuildLayout("");
                        pnlCharacteristicsControls.Controls.Add(newPanel);
                    }
                    var simPanels = pnlCharacteristicsControls.Controls.OfType<DtmCommonPanel>().Where(x => x.Name.Contains("SIMCharacterisiticPanel"))?.ToList();
                    if (simPanels != null && simPanels.Count > 0)
                    {
                        // SIM moves one column right to make room for VIM.
                        simPanels[0].Location = new Point(lastLocationX + (405 * 1));
                    }

                    var optionalIoPanelList = pnlCharacteristicsControls.Controls.OfType<DtmCommonPanel>().Where(x => x.Name.Contains("AnalogIoPanel")).ToList();
                    if (optionalIoPanelList != null && optionalIoPanelList.Count > 0)
                    {
                        // Optional panels start one column after VIM, or two columns if SIM is
                        // also shown. For example, 837 + 810 + 405 * i.
                        int loc = 405;
                        if (simPanels != null && simPanels.Count > 0)
                        {
                            loc = (405 * 2);
                        }
                        for (var i = 0; i < optionalIoPanelList.Count; i++)
                        {
                            optionalIoPanelList[i].Location = new Point(lastLocationX + (loc + (405 * i)));
                        }
                    }
                    vimActive = true;
                }
                else
                {
                    // Remove VIMCharacterisiticPanel   
                    var panels = pnlCharacteristicsControls.Controls.OfType<DtmCommonPanel>().Where(x => x.Name.Contains("VIMCharacterisiticPanel"))?.ToList();
                    // VIM panels are only removed from the container here; DestroyLayout is not
                    // called on them.
                    if (panels != null)
                    {
                        foreach (var panel in panels)
                        {
                            pnlCharacteristicsControls.Controls.Remove(panel);
                        }
                    }

                    var simPanels = pnlCharacteristicsControls.Controls.OfType<DtmCommonPanel>().Where(x => x.Name.Contains("SIMCharacterisiticPanel"))?.ToList();
                    if (simPanels != null && simPanels.Count > 0)
                    {
                        // With VIM gone, SIM moves back to the first free column.
                        simPanels[0].Location = new Point(lastLocationX);
                    }

                    var optionalIoPanelList = pnlCharacteristicsControls.Controls.OfType<DtmCommonPanel>().Where(x => x.Name.Contains("AnalogIoPanel")).ToList();
                    if (optionalIoPanelList != null && optionalIoPanelList.Count > 0)
                    {
                        // Optional panels start right after the fixed columns, or one column later
                        // when SIM is present.
                        int location = 0;
                        if (simPanels != null && simPanels.Count > 0)
                        {
                            location = 405;
                        }
                        for (var i = 0; i < optionalIoPanelList.Count; i++)
                        {
                            optionalIoPanelList[i].Location = new Point(lastLocationX + location + (405 * i));
                        }
                    }
                    // Cleared even when no VIM panel was found, so later placements assume VIM is
                    // absent.
                    vimActive = false;
                }
            }
            SetAutoScrollMinBasedOnPanelSize();
        }

        public void UpdateSIMModule(bool simEnabled)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    UpdateSIMModule(simEnabled);
                }));
            }
            else
            {
                if (simEnabled == true)
                {
                    // The client id is this panel's own owner id; the SIM panel is built with it.
                    String clientId = GetPropertyValue("CLIENT_OWNER_ID") as string;
                    int newLocation = lastLocationX;
                    DtmCommonPanel newPanel = GetPanel("SIMCharacterisiticPanel") as DtmCommonPanel;
                    if (vimActive == true)
                    {
                        newLocation = lastLocationX + 405;
                    }
                    var optionalIoPanelList = pnlCharacteristicsControls.Controls.OfType<DtmCommonPanel>().Where(x => x.Name.Contains("AnalogIoPanel"))?.ToList();
                    if (optionalIoPanelList != null && optionalIoPanelList.Count > 0)
                    {
                        // Optional panels move one column right for SIM, plus one more if VIM is
                        // active. For example, with VIM active: 837 + 810 + 405 * i.
                        int location = 0;
                        if (vimActive == true)
                        {
                            location = 405;
                        }
                        location = location + 405;
                        for (int i = 0; i < optionalIoPanelList.Count; i++)
                        {
                            optionalIoPanelList[i].Location = new Point(lastLocationX + location + (405 * i));
                        }
                    }
                    if (newPanel != null)
                    {
                        // SIM sits right after VIM when VIM is active, otherwise in the first free
                        // column.
                        newPanel.Location = new Point(newLocation + 3, 0);
                        pnlCharacteristicsControls.Controls.Add(newPanel);
                        childPanels.Add(newPanel);
                        newPanel.BuildLayout(clientId);
                        // Set only when a SIM panel was actually created, so a null from GetPanel
                        // leaves the flag false.
                        simActive = true;
                    }
                }
                else
                {
                    // Remove SIMCharacterisiticPanel   
                    var panels = pnlCharacteristicsControls.Controls.OfType<DtmCommonPanel>().Where(x => x.Name.Contains("SIMCharacterisiticPanel"))?.ToList();
                    if (panels != null)
                    {
                        foreach (var panel in panels)
                        {
                            pnlCharacteristicsControls.Controls.Remove(panel);
                            // Unlike VIM, SIM is tracked in childPanels, so it is removed from the
                            // list as well and its layout destroyed.
                            if (childPanels.Contains(panel))
                            {
                                childPanels.Remove(panel);
                            }
                            panel.DestroyLayout();
                        }
                    
                        // Optional panels are packed again only when some exist. With VIM active
                        // they start at lastLocationX + 445, otherwise at lastLocationX.
                        if (optionalIoPanels.Count > 0)
                        {
                            var optionalIoPanelList = pnlCharacteristicsControls.Controls.OfType<DtmCommonPanel>().Where(x => x.Name.Contains("AnalogIoPanel"))?.ToList();
                            if (optionalIoPanelList != null && optionalIoPanelList.Count > 0)
                            {
                                int location = vimActive ? (lastLocationX + 405 + 40) : lastLocationX;
                                for (int i = 0; i < optionalIoPanelList.Count; i++)
                                {
                                    optionalIoPanelList[i].Location = new Point(location + (405 * i));
                                }
                            }
                        }
                    }

                    // Cleared regardless of whether a SIM panel was found.
                    simActive = false;
                }
            }
            SetAutoScrollMinBasedOnPanelSize();
        }

        /// <summary>
        /// Update reference
        /// </summary>
        /// <param name="reference"></param>
        public void UpdateReference(string reference)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    UpdateReference(reference);
                }));
            }
            else
            {
                // Only direct children of the characteristics container are searched, so D11
                // controls inside nested child panels are not updated.
                foreach (var control in pnlCharacteristicsControls.Controls)
                {
                    DtmParameterUserControl referenceControl = control as DtmParameterUserControl;
                    if (referenceControl != null && referenceControl.LinkedParameterName == "D11")
                    {
                        referenceControl.Value = reference;
                    }
                }

            }
        }

        /// <summary>
        /// Update Avatar Position
        /// </summary>
        /// <param name="tagName"></param>
        /// <param name="position"></param>
        public void UpdatePosition(string tagName, String position)
        {
            // Empty input is dropped before any thread switch.
            if (string.IsNullOrEmpty(tagName) || string.IsNullOrEmpty(position))
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    UpdatePosition(tagName, position);
                }));
            }
            else
            {
                // The module picture and label carry the module PmID in Tag. object.Equals matches
                // only when that Tag equals the given string, and the name filter picks the label
                // rather than the picture.
                var avatarPosition = pnlCharacteristicsControls.Controls.Cast<Control>().FirstOrDefault(control => object.Equals(control.Tag, tagName) && control.Name.Contains("PositionLabel"));
                if (avatarPosition != null)
                {
                    var label = avatarPosition as Label;
                    if (label != null)
                    {
                        // AvatarPosition is a format string that gets the position as its first
                        // argument.
                        label.Text = String.Format(Resources.AvatarPosition, position);
                    }
                }
            }
        }

        /// <summary>
        /// Update Avatar image 
        /// </summary>
        /// <param name="tagName"></param>
        /// <param name="imagePath"></param>
        public void UpdateDeviceImage(string tagName, string imagePath)
        {
            // Same matching as UpdatePosition, but it selects the PictureBox and points it at a
            // new image location.
            if (string.IsNullOrEmpty(tagName) || string.IsNullOrEmpty(imagePath))
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    UpdateDeviceImage(tagName, imagePath);
                }));
            }
            else
            {
                var avatarImage = pnlCharacteristicsControls.Controls.Cast<Control>().FirstOrDefault(control => object.Equals(control.Tag, tagName) && control.Name.Contains("PictureBox"));
                if (avatarImage != null)
                {
                    var pictureBox = avatarImage as PictureBox;
                    if (pictureBox != null)
                    {
                        pictureBox.ImageLocation = imagePath;
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the parameter controls.
        /// </summary>
        private void IntializeParameterControls()
        {
            // Needs hmiPresenter set by CreateHMIPresenter. A null or non-avatar result skips the
            // description and the module layout, but the VIM and SIM checks below still run.
            MyAvatarInformation avatarInfo = hmiPresenter.GetInfo("AVATAR_INFORMATION") as MyAvatarInformation;
            // Parameter codes in these lists go to the second and third flow columns; every other
            // code goes to the first column.
            List<String> singleColumnList = new List<string> { "D427", "D425", "D162", "D701", "D527", "D1194" };
            List<String> rightColumnList = new List<string> { "D1067", "D1068", "D1069", "D1070", "D1071", "D1078", "D1079", "D1080", "D1081", "D1082" };
            flowLayoutPanel1.Visible = false;
            flowLayoutPanel2.Visible = false;
            flowLayoutPanel3.Visible = false;
            // One counter numbers both description and module controls, so the generated control
            // names do not repeat.
            int index = 0;
            // The presenter must return a boxed bool here and for VIM_ENABLE and SIM_ENABLE; a
            // null or any other type makes the cast throw.
            MotorRatingUnitKw = (bool)hmiPresenter.GetInfo("RATING_UNIT");
            if (avatarInfo != null && avatarInfo.Description != null)
            {
                if ("Parameter".Equals(avatarInfo.Description.Type))
                {
                    flowLayoutPanel1.Visible = true;
                    foreach (var paramInfo in avatarInfo.Description.ParameterControlInfos)
                    {
                        index++;
                        var parameterControl = new DtmParameterUserControl
                        {
                            Name = "dtmParameterUserControl" + index,
                            LinkedParameterName = paramInfo.ParameterCode,
                            LinkParameterType = LinkParameterType.Parameter,
                            LinkedParameterFullPath = paramInfo.FullPath,
                            ValueControlType = paramInfo.ValueControlType,
                            MaxValue = paramInfo.MaxValue,
                            Size = new Size(450, 32),
                            LabelWidth = 275.0F,
                            HideModifySymbol = true,
                            ValueControlWidth = 150.0F,
                            CreatedDynamically = true,
                            ExcludeSpecialChars = paramInfo.ParameterCode.Equals("D67")
                        };
                        if (parameterControl.LinkedParameterName == "D524" || parameterControl.LinkedParameterName == "D414")
                        {
                            parameterControl.ShowParameter = !MotorRatingUnitKw;
                            parameterControl.VisibleEx = !MotorRatingUnitKw;
                        }
                        if (parameterControl.LinkedParameterName == "D525" || parameterControl.LinkedParameterName == "D645")
                        {
                            parameterControl.ShowParameter = MotorRatingUnitKw;
                            parameterControl.VisibleEx = MotorRatingUnitKw;
                        }

                        if (singleColumnList.Contains(paramInfo.ParameterCode))
                        {
                            flowLayoutPanel2.Visible = true;
                            flowLayoutPanel2.Controls.Add(parameterControl);
                        }
                        else if (rightColumnList.Contains(paramInfo.ParameterCode))
                        {
                            flowLayoutPanel3.Visible = true;
                            flowLayoutPanel3.Controls.Add(parameterControl);
                        }
                        else
                        {
                            flowLayoutPanel1.Controls.Add(parameterControl);
                        }
                    }
                    // Grows the description area by the amount the tallest column overflows. For
                    // example, columns 300 high in a 200-high container take 237 to 337, and the
                    // panel is set to 342.
                    int max = DtmCommonShared.Common.Utilities.Max(flowLayoutPanel1.Size.Height, flowLayoutPanel2.Size.Height, flowLayoutPanel3.Size.Height);
                    if (max > pnlDescriptionControls.Height)
                    {
                        pnlDescriptionHeight = pnlDescription.Height + (max - pnlDescriptionControls.Height);
                        pnlDescription.Height = pnlDescriptionHeight + 5;
                    }
                }
                else
                {
                    // Any description type other than "Parameter" embeds the panel named by
                    // PanelId instead of building controls.
                    string panelId = avatarInfo.Description.PanelId;
                    if (!string.IsNullOrEmpty(panelId))
                    {
                        var avatarDescriptionControl = GetPanel(panelId) as DtmCommonPanel;
                        if (avatarDescriptionControl != null)
                        {
                            if (!panelHeights.ContainsKey(avatarDescriptionControl.PanelId))
                            {
                                panelHeights.Add(avatarDescriptionControl.PanelId, avatarDescriptionControl.Height);
                            }
                            avatarDescriptionControl.Dock = DockStyle.Left;
                            // Uses the cached first height plus 20, so repeated builds do not keep
                            // resizing the area.
                            pnlDescription.Height = panelHeights[avatarDescriptionControl.PanelId] + 20;
                            pnlDescriptionControls.Controls.Add(avatarDescriptionControl);
                            childPanels.Add(avatarDescriptionControl);
                            avatarDescriptionControl.BuildLayout("");
                        }
                    }
                }
            }
            // inital positions
            if (avatarInfo?.Characteristics?.DeviceModuleInfo != null)
            {
                List<DeviceModule> deviceModuleInfoList = avatarInfo.Characteristics.DeviceModuleInfo;
                // Each fixed module gets one column, starting at x 27 and moving 405 to the right
                // per module.
                int offset = 27;

                foreach (DeviceModule deviceModule in deviceModuleInfoList)
                {
                    // skip optional device or PV device to render at last
                    if (deviceModule.IsOptionalDevice == true || deviceModule.IsPvDevice == true)
                    {
                        continue;
                    }
                    // Picture and parameters start near the top of each column. The label is
                    // placed below the picture's height at creation, which is 210.
                    int vOffset = 10;
                    PictureBox pictureBox = new PictureBox
                    {
                        Name = deviceModule.ModuleName + "PictureBox",
                        Size = new Size(68, 210),
                        Location = new Point(offset + 3, vOffset + 3),
                        ImageLocation = deviceModule.ModuleImagePath,
                        SizeMode = PictureBoxSizeMode.AutoSize,
                        Tag = deviceModule.PmID,
                    };
                    Label positionLabel = new Label
                    {
                        Name = deviceModule.ModuleName + "PositionLabel",
                        AutoSize = false,
                        Size = new Size(100, 17),
                        TextAlign = ContentAlignment.TopLeft,
                        Location = new Point(offset + 3, vOffset + pictureBox.Height + 20),
                        Text = String.Format(Resources.AvatarPosition, deviceModule.ModulePosition),
                        ForeColor = Color.FromArgb(98, 100, 105),
                        Tag = deviceModule.PmID
                    };

                    pnlCharacteristicsControls.Controls.Add(pictureBox);
                    pnlCharacteristicsControls.Controls.Add(positionLabel);

                    foreach (var paramInfo in deviceModule.ParameterControlInfos)
                    {
                        // Parameters sit 60 pixels right of the picture and stack down 35 pixels
                        // apart, from y 11.
                        var parameterControl = new DtmParameterUserControl
                        {
                            Name = deviceModule.ModuleName + "DtmParameterUserControl" + index,
                            LinkedParameterName = paramInfo.ParameterCode,
                            LinkParameterType = LinkParameterType.Parameter,
                            LinkedParameterFullPath = paramInfo.FullPath,
                            ValueControlType = paramInfo.ValueControlType,
                            Size = new Size(330, 32),
                            MaxValue = paramInfo.MaxValue,
                            LabelWidth = 165.0F,
                            ValueControlWidth = 120.0F,
                            HideModifySymbol = true,
                            ShowHelpSymbol = false,
                            Location = new Point(offset + 63, vOffset + 1),
                            CreatedDynamically = true,
                            ExcludeSpecialChars = paramInfo.ParameterCode.Equals("D498")
                        };
                        pnlCharacteristicsControls.Controls.Add(parameterControl);
                        vOffset = vOffset + 35;
                        index++;
                    }
                    offset += 405;
                }
                // Fixed modules are all placed before this point, so optional panels always start
                // after the last fixed column.
                lastLocationX = offset;
                // Optional and PV modules are added in list order, each in the next free slot from
                // UpdateOptionalDevice.
                foreach (DeviceModule deviceModule in deviceModuleInfoList)
                {
                    if (deviceModule.IsOptionalDevice == true || deviceModule.IsPvDevice == true)
                    {
                        UpdateOptionalDevice(true, deviceModule.SlotId);
                    }
                }
            }
            // VIM and SIM are added after the optional panels and move them right. On the UI
            // thread this happens at once; otherwise it is queued.
            if ((bool)hmiPresenter.GetInfo("VIM_ENABLE") == true)
            {
                Updatecharacteristics(true);
            }
            if ((bool)hmiPresenter.GetInfo("SIM_ENABLE") == true)
            {
                UpdateSIMModule(true);
            }
            SetAutoScrollMinBasedOnPanelSize();
        }

        private void SetAutoScrollMinBasedOnPanelSize()
        {
            // Width is the wider of the two sections' preferred widths, so horizontal scrolling
            // covers every added column.
            int width = pnlCharacteristicsControls.PreferredSize.Width > pnlDescriptionControls.PreferredSize.Width ? pnlCharacteristicsControls.PreferredSize.Width : pnlDescriptionControls.PreferredSize.Width;
            // Height is 305 plus any description growth, but never below 510. For example, growth
            // 0 gives 510 and growth 337 gives 642.
            int height = 280 + (pnlDescriptionHeight) + 25;
            height = height >= 510 ? height : 510;
            AutoScrollMinSize = new Size(width, height);
        }

        private void UpdateControlState()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    UpdateControlState();
                }));
            }
            else
            {
                // Both sections are editable only when offline and modification is allowed.
                pnlCharacteristics.Enabled = !isOnline && AllowModification;
                pnlDescription.Enabled = !isOnline && AllowModification;
            }
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private PanelWithBorder pnlDescriptionHeader;
        private Label lblDescription;
        private PanelWithBorder pnlDescription;
        private PanelWithBorder pnlDescriptionControls;
        private PanelWithBorder pnlCharacteristics;
        private PanelWithBorder pnlCharacteristicsControls;
        private PanelWithBorder pnlCharacteristicsHeader;
        private Label lblCharacteristics;
        private FlowLayoutPanel flowLayoutPanel3;
        private FlowLayoutPanel flowLayoutPanel2;
        private FlowLayoutPanel flowLayoutPanel1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Properties not set here come from the class resources through ApplyResources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AvatarInfoViewPanel));
            this.pnlDescriptionHeader = new PanelWithBorder();
            this.lblDescription = new Label();
            this.pnlDescription = new PanelWithBorder();
            this.pnlDescriptionControls = new PanelWithBorder();
            this.flowLayoutPanel3 = new FlowLayoutPanel();
            this.flowLayoutPanel2 = new FlowLayoutPanel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.pnlCharacteristics = new PanelWithBorder();
            this.pnlCharacteristicsControls = new PanelWithBorder();
            this.pnlCharacteristicsHeader = new PanelWithBorder();
            this.lblCharacteristics = new Label();
            this.pnlDescriptionHeader.SuspendLayout();
            this.pnlDescription.SuspendLayout();
            this.pnlDescriptionControls.SuspendLayout();
            this.pnlCharacteristics.SuspendLayout();
            this.pnlCharacteristicsHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlDescriptionHeader
            // 
            this.pnlDescriptionHeader.BackColor = Color.White;
            this.pnlDescriptionHeader.BorderColor = Color.FromArgb(203, 203, 203);
            this.pnlDescriptionHeader.BorderSides = Border3DSide.All;
            this.pnlDescriptionHeader.Controls.Add(this.lblDescription);
            resources.ApplyResources(this.pnlDescriptionHeader, "pnlDescriptionHeader");
            this.pnlDescriptionHeader.Name = "pnlDescriptionHeader";
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.ForeColor = Color.FromArgb(0, 149, 48);
            this.lblDescription.Name = "lblDescription";
            // 
            // pnlDescription
            // 
            this.pnlDescription.BorderColor = Color.FromArgb(203, 203, 203);
            this.pnlDescription.BorderSides = Border3DSide.All;
            this.pnlDescription.Controls.Add(this.pnlDescriptionControls);
            this.pnlDescription.Controls.Add(this.pnlDescriptionHeader);
            resources.ApplyResources(this.pnlDescription, "pnlDescription");
            this.pnlDescription.Name = "pnlDescription";
            // 
            // pnlDescriptionControls
            // 
            this.pnlDescriptionControls.BackColor = Color.FromArgb(247, 247, 247);
            this.pnlDescriptionControls.BorderColor = Color.FromArgb(203, 203, 203);
            this.pnlDescriptionControls.BorderSides = Border3DSide.Left | Border3DSide.Right;
            this.pnlDescriptionControls.Controls.Add(this.flowLayoutPanel3);
            this.pnlDescriptionControls.Controls.Add(this.flowLayoutPanel2);
            this.pnlDescriptionControls.Controls.Add(this.flowLayoutPanel1);
            resources.ApplyResources(this.pnlDescriptionControls, "pnlDescriptionControls");
            this.pnlDescriptionControls.Name = "pnlDescriptionControls";
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // pnlCharacteristics
            // 
            this.pnlCharacteristics.BorderColor = Color.FromArgb(203, 203, 203);
            this.pnlCharacteristics.BorderSides = Border3DSide.All;
            this.pnlCharacteristics.Controls.Add(this.pnlCharacteristicsControls);
            this.pnlCharacteristics.Controls.Add(this.pnlCharacteristicsHeader);
            resources.ApplyResources(this.pnlCharacteristics, "pnlCharacteristics");
            this.pnlCharacteristics.Name = "pnlCharacteristics";
            // 
            // pnlCharacteristicsControls
            // 
            this.pnlCharacteristicsControls.BackColor = Color.FromArgb(247, 247, 247);
            this.pnlCharacteristicsControls.BorderColor = Color.FromArgb(203, 203, 203);
            this.pnlCharacteristicsControls.BorderSides = Border3DSide.Left | Border3DSide.Right | Border3DSide.Bottom;
            resources.ApplyResources(this.pnlCharacteristicsControls, "pnlCharacteristicsControls");
            this.pnlCharacteristicsControls.Name = "pnlCharacteristicsControls";
            // 
            // pnlCharacteristicsHeader
            // 
            this.pnlCharacteristicsHeader.BackColor = Color.White;
            this.pnlCharacteristicsHeader.BorderColor = Color.FromArgb(203, 203, 203);
            this.pnlCharacteristicsHeader.BorderSides = Border3DSide.All;
            this.pnlCharacteristicsHeader.Controls.Add(this.lblCharacteristics);
            resources.ApplyResources(this.pnlCharacteristicsHeader, "pnlCharacteristicsHeader");
            this.pnlCharacteristicsHeader.ForeColor = Color.Black;
            this.pnlCharacteristicsHeader.Name = "pnlCharacteristicsHeader";
            // 
            // lblCharacteristics
            // 
            resources.ApplyResources(this.lblCharacteristics, "lblCharacteristics");
            this.lblCharacteristics.ForeColor = Color.FromArgb(0, 149, 48);
            this.lblCharacteristics.Name = "lblCharacteristics";
            // 
            // AvatarInfoViewPanel
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.BackColor = Color.FromArgb(247, 247, 247);
            this.Controls.Add(this.pnlCharacteristics);
            this.Controls.Add(this.pnlDescription);
            this.Name = "AvatarInfoViewPanel";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.pnlDescriptionHeader.ResumeLayout(false);
            this.pnlDescriptionHeader.PerformLayout();
            this.pnlDescription.ResumeLayout(false);
            this.pnlDescriptionControls.ResumeLayout(false);
            this.pnlDescriptionControls.PerformLayout();
            this.pnlCharacteristics.ResumeLayout(false);
            this.pnlCharacteristicsHeader.ResumeLayout(false);
            this.pnlCharacteristicsHeader.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
