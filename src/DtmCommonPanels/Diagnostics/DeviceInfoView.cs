/*
 * Builds a device diagnostics view by asking the presenter for the "DEVICE_INFORMATION" info and
 * adding one ExpandPanel2 per diagnostic group to a flow layout. A group that names a child panel
 * gets it hosted inside its expand panel, after the child receives this panel's CLIENT_OWNER_ID
 * and DATA_SOURCE_ID values. expandPanels, keyed by group id, lets SetInfo retitle a group header,
 * and resizing keeps every expand panel's width in step with the flow layout. DestroyLayout and
 * Unload pass on to the child panels, then clear the flow layout and the child list, while
 * orinalSize and expandPanels keep their entries across rebuilds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GarneVik;
using DtmCommonPanels.Common;
using DtmCommonShared;
using GUILibraryInterfaces.UIPresenter;

namespace DtmCommonPanels.Diagnostics
{
    public partial class DeviceInfoView : DtmCommonPanel
    {
        /// <summary>
        /// Expand panels are the flow layout width minus this, but never below WIDTH_MIN: a 900
        /// wide layout gives 875, while a 600 wide one gives 575, which is raised to 650.
        /// </summary>
        private const int WIDTH_OFFSET = 25;
        private const int WIDTH_MIN = 650;

        private List<DtmCommonPanel> childPanels = new List<DtmCommonPanel>();
        /// <summary>
        /// First size seen for each child panel, recorded after its first build and hosting; later
        /// builds use it to restore a zero height and to size the panel in its expand panel.
        /// </summary>
        private Dictionary<Control, Size> orinalSize = new Dictionary<Control, Size>();
        /// <summary>
        /// A later group with an Id already present replaces the entry, but both expand panels stay
        /// in the flow layout.
        /// </summary>
        private Dictionary<string, ExpandPanel2> expandPanels = new Dictionary<string, ExpandPanel2>();

        public DeviceInfoView()
        {
            InitializeComponent();
            // The handler fires when this control resizes, not the flow layout itself.
            this.Resize += OnFlowLayoutResize;
        }

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            ////fill in the panels

            HMIPresenter devInfoPresenter = hmiPresenter;
            DiagInfo devInfo = devInfoPresenter.GetInfo("DEVICE_INFORMATION") as DiagInfo;
            foreach (var dg in devInfo.DiagGroupInfoList)
            {
                ExpandPanel2 expandPanel = new ExpandPanel2()
                {
                    Header = dg.Name
                };
                // Same width rule as OnFlowLayoutResize.
                int wodth = flowLayoutPanel.Size.Width - WIDTH_OFFSET;
                if (wodth >= WIDTH_MIN)
                {
                    expandPanel.Width = wodth;
                }
                else if (wodth < WIDTH_MIN)
                {
                    expandPanel.Width = WIDTH_MIN;
                }
                flowLayoutPanel.Controls.Add(expandPanel);
                expandPanels[dg.Id] = expandPanel;
                if (!string.IsNullOrEmpty(dg.PanelId))
                {
                    // A PanelId that yields no DtmCommonPanel leaves the group as an empty expand
                    // panel with only its header.
                    DtmCommonPanel childPanel = GetPanel(dg.PanelId) as DtmCommonPanel;
                    if (childPanel != null)
                    {
                        if (orinalSize.ContainsKey(childPanel))
                        {
                            // A panel reused from an earlier build can come back with zero height,
                            // so its recorded size is restored before it is built again.
                            if (childPanel.Size.Height == 0)
                            {
                                childPanel.Size = orinalSize[childPanel];
                            }
                        }
                        childPanels.Add(childPanel);

                        //pass on the values of our PSs
                        childPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                        // These values are copied before the child's BuildLayout so it builds
                        // against the same owner and data source.
                        childPanel.SetPropertyValue("DATA_SOURCE_ID", GetPropertyValue("DATA_SOURCE_ID"), true);

                        //then do a build layout
                        childPanel.BuildLayout("");

                        // We cannot just add the Group Panel into FlowLayoutPanel and set its width.
                        // Add it into a ExpandPanel so that the scroll bar is moved to the right, instead of ruining the vertical alignment of all group panels.
                        if (!orinalSize.ContainsKey(childPanel))
                        {
                            expandPanel.AddChildPanel(childPanel);
                        }
                        else
                        {
                            // On a rebuild the recorded first size is passed, so the expand panel
                            // is sized as it was the first time.
                            expandPanel.AddChildPanel(childPanel, orinalSize[childPanel]);
                        }
                        childPanel.Dock = DockStyle.Fill;
                        if (!orinalSize.ContainsKey(childPanel))
                        {
                            // Recorded only once, after hosting and docking, so later builds never
                            // overwrite the first size.
                            orinalSize[childPanel] = childPanel.Size;
                        }
                    }
                }
            }
        }

        public override void DestroyLayout()
        {
            if (childPanels != null)
            {
                foreach (var cPanel in childPanels)
                {
                    cPanel.DestroyLayout();
                }
                //remove from the flow layout panel
                flowLayoutPanel.Controls.Clear();
                childPanels.Clear();
            }
            base.DestroyLayout();
        }

        public override void Unload()
        {
            if (childPanels != null)
            {
                foreach (var cPanel in childPanels)
                {
                    cPanel.Unload();
                }
                //remove from the flow layout panel
                flowLayoutPanel.Controls.Clear();
                childPanels.Clear();
            }
            base.Unload();
        }

        public override void SetInfo(string infoId, object newValue)
        {
            // This runs before the thread check, so a call from another thread runs base.SetInfo
            // twice: once here and again on the UI thread.
            base.SetInfo(infoId, newValue);
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    //call our self
                    SetInfo(infoId, newValue);
                }));
                return;
            }
            // Before the handle exists no header is updated.
            if (IsHandleCreated)
            {
                //cast it to the right type
                string newValueAsString = newValue as string;

                //do nothing if this is not our info
                if ((expandPanels != null) && expandPanels.ContainsKey(infoId))
                {
                    // A value that is not a string sets the header to null.
                    expandPanels[infoId].Header = newValueAsString;
                }
            }
        }

        private void OnFlowLayoutResize(object sender, EventArgs e)
        {
            // The width is the same for every panel.
            foreach (KeyValuePair<string, ExpandPanel2> pair in expandPanels)
            {
                int width = flowLayoutPanel.Size.Width - WIDTH_OFFSET;
                if (width >= WIDTH_MIN)
                {
                    pair.Value.Width = width;
                }
                else if (width < WIDTH_MIN)
                {
                    pair.Value.Width = WIDTH_MIN;
                }
            }
        }
    }
}
