/*
 * Shows two collapsible sections, power voltage status and dip and swell, each wrapping a child
 * panel fetched by name and stacked in a flow layout. BuildLayout runs the base first.
 * InitializeControls then creates each ExpandPanel2, sizes it to the flow layout width less
 * WIDTH_OFFSET but not below WIDTH_MIN, and builds and adds its child. Child sizes recorded on the
 * first build are kept in orinalSize and reused on later builds. Unload and DestroyLayout forward
 * to each child and clear the flow layout, while the Resize handler reapplies the width rule to
 * every section.
 */
using System.Windows.Forms;
using DtmCommonPanels.Common;
using DtmCommonPanels.Properties;
using System.Drawing;
using GarneVik;
using System.Collections.Generic;
using DtmCommonShared.Common;
using System;

namespace DtmCommonPanels.Diagnostics
{
    
    public partial class SystemAvatarPowerVoltage : DtmCommonPanel
    {
        /// <summary>
        /// For example, a 700-wide flow layout gives 675, while a 600-wide one gives 575, which is
        /// below 650, so 650 is used.
        /// </summary>
        private const int WIDTH_OFFSET = 25;
		private const int WIDTH_MIN = 650;
        List<DtmCommonPanel> childPanels = new List<DtmCommonPanel>();
        /// <summary>
        /// Keyed by child panel instance. Unload and DestroyLayout clear childPanels but not this
        /// map, so later builds reuse the first recorded size.
        /// </summary>
        Dictionary<Control, Size> orinalSize = new Dictionary<Control, Size>();
        /// <summary>
        /// Keyed by section name, so a rebuild replaces the entries rather than adding new ones.
        /// </summary>
        Dictionary<string, ExpandPanel2> expandPanels = new Dictionary<string, ExpandPanel2>();
        public SystemAvatarPowerVoltage()
        {
            InitializeComponent();
            // Subscribed once for the panel's lifetime; the handler reacts to this panel's resize
            // but measures flowLayoutPanel.
            this.Resize += OnFlowLayoutResize;
        }

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            InitializeControls();
        }

        private void InitializeControls()
        {
            ExpandPanel2 expandPanelPowerVoltage = new ExpandPanel2
            {
                Header = Resources.Label_PowerVoltageStatus,
				isProtectionButtonEnabled = false
            };

			// The else-if branch covers every width the first branch does not, so the section
			// always ends up at least WIDTH_MIN wide.
			var wd = flowLayoutPanel.Size.Width - WIDTH_OFFSET;
			if (wd >= WIDTH_MIN)
			{
				expandPanelPowerVoltage.Width = wd;
			}
			else if (wd < WIDTH_MIN)
			{
				expandPanelPowerVoltage.Width = WIDTH_MIN;
			}
			flowLayoutPanel.Controls.Add(expandPanelPowerVoltage);
            expandPanels["PowerVoltageStatus"] = expandPanelPowerVoltage;
            var powerVoltageStatus = GetPanel("PowerVoltageStatus") as DtmCommonPanel;
            if (powerVoltageStatus != null)
            {
                // On a rebuild, a child whose height reads 0 gets its stored size back before it
                // is built and added.
                if (orinalSize.ContainsKey(powerVoltageStatus))
                {
                    if (powerVoltageStatus.Size.Height == 0)
                    {
                        powerVoltageStatus.Size = orinalSize[powerVoltageStatus];
                    }
                }                
                childPanels.Add(powerVoltageStatus);
                powerVoltageStatus.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                powerVoltageStatus.BuildLayout("");
                // On the first build AddChildPanel works from the child's current size; later
                // builds pass the stored size instead.
                if (!orinalSize.ContainsKey(powerVoltageStatus))
                {
                    expandPanelPowerVoltage.AddChildPanel(powerVoltageStatus);
                }
                else
                {
                    expandPanelPowerVoltage.AddChildPanel(powerVoltageStatus, orinalSize[powerVoltageStatus]);
                }
                // Docking happens after the child is added, so the size handed to AddChildPanel is
                // the undocked one.
                powerVoltageStatus.Dock = DockStyle.Fill;
                // Only the first build records a size, and it is taken after docking.
                if (!orinalSize.ContainsKey(powerVoltageStatus))
                {
                    orinalSize[powerVoltageStatus] = powerVoltageStatus.Size;
                }
            }

            ExpandPanel2 expandPanelPowerVoltageDipAndSwell = new ExpandPanel2
            {
                Header = Resources.Label_PowerVoltageDipAndSwell,
				isProtectionButtonEnabled = false
            };

			wd = flowLayoutPanel.Size.Width - WIDTH_OFFSET;
			if (wd >= WIDTH_MIN)
			{
				expandPanelPowerVoltageDipAndSwell.Width = wd;
			}
			else if (wd < WIDTH_MIN)
			{
				expandPanelPowerVoltageDipAndSwell.Width = WIDTH_MIN;
			}
            flowLayoutPanel.Controls.Add(expandPanelPowerVoltageDipAndSwell);
            expandPanels["PowerVoltageDipSwell"] = expandPanelPowerVoltageDipAndSwell;
            var powerVoltageDipSwell = GetPanel("PowerVoltageDipSwell") as DtmCommonPanel;
            if (powerVoltageDipSwell != null)
            {
                if (orinalSize.ContainsKey(powerVoltageDipSwell))
                {
                    if (powerVoltageDipSwell.Size.Height == 0)
                    {
                        powerVoltageDipSwell.Size = orinalSize[powerVoltageDipSwell];
                    }
                }
                childPanels.Add(powerVoltageDipSwell);
                powerVoltageDipSwell.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                powerVoltageDipSwell.BuildLayout("");
                if (!orinalSize.ContainsKey(powerVoltageDipSwell))
                {
                    expandPanelPowerVoltageDipAndSwell.AddChildPanel(powerVoltageDipSwell);
                }
                else
                {
                    expandPanelPowerVoltageDipAndSwell.AddChildPanel(powerVoltageDipSwell, orinalSize[powerVoltageDipSwell]);
                }
                // Adds 5 pixels of height to the dip and swell section after its child is added.
                expandPanelPowerVoltageDipAndSwell.Height += 5;
                powerVoltageDipSwell.Dock = DockStyle.Fill;
                if (!orinalSize.ContainsKey(powerVoltageDipSwell))
                {
                    orinalSize[powerVoltageDipSwell] = powerVoltageDipSwell.Size;
                }
            }

        }

        public override void Unload()
        {
            if (childPanels != null)
            {
                foreach (var childPanel in childPanels)
                {
                    childPanel.Unload();
                }
                // Clearing also removes the expand panels, and the next BuildLayout creates new
                // ones.
                flowLayoutPanel.Controls.Clear();
                childPanels.Clear();
            }
            base.Unload();
        }

        public override void DestroyLayout()
        {
            if (childPanels != null)
            {
                foreach (var childPanel in childPanels)
                {
                    childPanel.DestroyLayout();
                }
                flowLayoutPanel.Controls.Clear();
                childPanels.Clear();
            }
            base.DestroyLayout();
        }

        private void OnFlowLayoutResize(object sender, EventArgs e)
        {
            // The width is recomputed per entry but from the same flow layout width, so every
            // section gets the same value.
            foreach (var expandPanel in expandPanels)
            {
				var wd = flowLayoutPanel.Size.Width - WIDTH_OFFSET;
				if (wd >= WIDTH_MIN)
				{
					expandPanel.Value.Width = wd;
				}
				else if (wd < WIDTH_MIN)
				{
					expandPanel.Value.Width = WIDTH_MIN;
				}
			}
        }

    }
}
