/*
 * Builds a scrollable, single-column settings view made of collapsible sections for fieldbus,
 * Ethernet services and system settings, each holding a child panel fetched with GetPanel.
 * BuildLayout creates the sections in order and registers each in expandPanels by Id. It also
 * records each child panel's first measured size in originalSize, so a later rebuild can restore a
 * panel that comes back with zero height. Flags read from hmiPresenter at build time control
 * whether the FDR list, the Ethernet section and the power-voltage list are visible, and SetInfo
 * updates them later on the UI thread. Every resize sets each section to the flow width minus 25,
 * with a floor of 1100.
 */
using GarneVik;
using GarneVik.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonPanels.Properties;
using GUILibraryInterfaces.Common.PropertyModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DtmCommonPanels
{
    public class BusCouplerSettingsInfoViewPanel : DtmCommonPanel
    {
        /// <summary>
        /// Subtracted from the flow panel width to get a section's width. With the designer width
        /// of 1125 this gives 1100, exactly WIDTH_MIN.
        /// </summary>
        const int WIDTH_OFFSET = 25;
        /// <summary>
        /// Lower bound on section width. For example, a flow width of 900 gives 875, which is below
        /// this, so the section is set to 1100 and the flow panel scrolls horizontally.
        /// </summary>
        const int WIDTH_MIN = 1100;
        private IContainer components = null;
        private FlowLayoutPanel flowLayoutPanel;
        /// <summary>
        /// Child panels placed into sections. DestroyLayout and Unload pass the call on to each of
        /// them, then empty this list.
        /// </summary>
        private List<DtmCommonPanel> childPanels = new List<DtmCommonPanel>();
        /// <summary>
        /// Keyed by child panel instance and filled once, after that panel's first build. It is
        /// never cleared, so the sizes survive DestroyLayout and Unload and are reused on every
        /// rebuild.
        /// </summary>
        private Dictionary<Control, Size> originalSize = new Dictionary<Control, Size>();
        /// <summary>
        /// Keyed by the Ids "FIELDBUS", "ETHERNET SERVICES" and "SystemSettings", and never
        /// cleared. After DestroyLayout an entry can point to a section no longer in
        /// flowLayoutPanel, so some lookups also check Controls.Contains.
        /// </summary>
        private Dictionary<string, ExpandPanel2> expandPanels = new Dictionary<string, ExpandPanel2>();

        public BusCouplerSettingsInfoViewPanel()
        {
            InitializeComponent();

            // The handler is attached to this panel, not to flowLayoutPanel. Because the flow
            // panel is docked Fill, its width follows this panel's width.
            this.Resize += new System.EventHandler(this.OnFlowLayoutResize);
        }

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);

            //Create Fieldbus Header
            ExpandPanel2 expandPanelFieldbus = new ExpandPanel2();
            expandPanelFieldbus.Id = "FIELDBUS";
            expandPanelFieldbus.Header = Resources.Title_FIELDBUS;

            int width = flowLayoutPanel.Size.Width - WIDTH_OFFSET;
            if (width >= WIDTH_MIN)
            {
                expandPanelFieldbus.Width = width;
            }
            else if (width < WIDTH_MIN)
            {
                expandPanelFieldbus.Width = WIDTH_MIN;
            }

            // The indexer overwrites the entry left by an earlier build, so the key always maps to
            // the newest section.
            expandPanels[expandPanelFieldbus.Id] = expandPanelFieldbus;

            flowLayoutPanel.Controls.Add(expandPanelFieldbus);

            //Add Fieldbus Information panel to Fieldbus Header
            DtmCommonPanel fieldbusInfoPanel = GetPanel("FieldbusInformation") as DtmCommonPanel;
            if (fieldbusInfoPanel != null)
            {
                // When a reused panel now has zero height, its recorded size is put back before it
                // is rebuilt.
                if (originalSize.ContainsKey(fieldbusInfoPanel))
                {
                    if (fieldbusInfoPanel.Size.Height == 0)
                       fieldbusInfoPanel.Size = originalSize[fieldbusInfoPanel];
                }

                childPanels.Add(fieldbusInfoPanel);
                // Child panels are always built with an empty context.
                fieldbusInfoPanel.BuildLayout("");

                // On the first build the panel is added at its own size; on later builds the
                // recorded size is passed instead.
                if (!originalSize.ContainsKey(fieldbusInfoPanel))
                    expandPanelFieldbus.AddChildPanel(fieldbusInfoPanel);
                else
                    expandPanelFieldbus.AddChildPanel(fieldbusInfoPanel, originalSize[fieldbusInfoPanel]);
                // Docking is set after adding, so the panel fills its section.
                fieldbusInfoPanel.Dock = DockStyle.Fill;
                // The size is recorded only once, after the first build and add, so later rebuilds
                // cannot change it.
                if (!originalSize.ContainsKey(fieldbusInfoPanel))
                    originalSize[fieldbusInfoPanel] = fieldbusInfoPanel.Size;
            }

            //Create Ethernet Services Header
            ExpandPanel2 expandPanelEthernetServices = new ExpandPanel2();
            expandPanelEthernetServices.Id = "ETHERNET SERVICES";
            expandPanelEthernetServices.Header = Resources.Title_ETHERNETSERVICES;

            width = flowLayoutPanel.Size.Width - WIDTH_OFFSET;
            if (width >= WIDTH_MIN)
            {
                expandPanelEthernetServices.Width = width;
            }
            else if (width < WIDTH_MIN)
            {
                expandPanelEthernetServices.Width = WIDTH_MIN;
            }

            expandPanels[expandPanelEthernetServices.Id] = expandPanelEthernetServices;

            flowLayoutPanel.Controls.Add(expandPanelEthernetServices);

            //Add Ethernet Service Information panel to Ethernet Services Header
            DtmCommonPanel ethernetInfoPanel = GetPanel("EthernetServiceInformation") as DtmCommonPanel;
            if (ethernetInfoPanel != null)
            {
                if (originalSize.ContainsKey(ethernetInfoPanel))
                {
                    if (ethernetInfoPanel.Size.Height == 0)
                        ethernetInfoPanel.Size = originalSize[ethernetInfoPanel];
                }
                childPanels.Add(ethernetInfoPanel);
                ethernetInfoPanel.BuildLayout("");

                if (!originalSize.ContainsKey(ethernetInfoPanel))
                    expandPanelEthernetServices.AddChildPanel(ethernetInfoPanel);
                else
                    expandPanelEthernetServices.AddChildPanel(ethernetInfoPanel, originalSize[ethernetInfoPanel]);
                ethernetInfoPanel.Dock = DockStyle.Fill;
                if (!originalSize.ContainsKey(ethernetInfoPanel))
                    originalSize[ethernetInfoPanel] = ethernetInfoPanel.Size;

                // The Ethernet section starts collapsed; the fieldbus section is left as
                // ExpandPanel2 creates it.
                expandPanelEthernetServices.Collapse();
            }

            //Update FDR and Ethernet Services section by default
            object isAddonFdrEnabled = hmiPresenter.GetInfo("GET_FDR_SHOW_HIDE_FLAG");
            ShowHideFdrSection((isAddonFdrEnabled != null) ? (bool)isAddonFdrEnabled : false);

            object isAddonEthernetEnabled = hmiPresenter.GetInfo("GET_ETHERNET_SHOW_HIDE_FLAG");
            ShowHideEthernetSection((isAddonEthernetEnabled != null) ? (bool)isAddonEthernetEnabled : false);

            //Create System Settings Header
            object vimPresence = hmiPresenter.GetInfo("VIM_ENABLED");
            // This runs last, so System Settings sits below the other sections in the top-down
            // flow.
            ConfigureSystemSettingsSection((vimPresence != null) ? (bool)vimPresence : false);
        }

        public override void DestroyLayout()
        {
            // Children are torn down before the flow panel is cleared. expandPanels and
            // originalSize are kept for the next BuildLayout.
            if (childPanels != null)
            {
                foreach (var panel in childPanels)
                {
                    panel.DestroyLayout();
                }
                flowLayoutPanel.Controls.Clear();
                childPanels.Clear();
            }
            
            base.DestroyLayout();
        }

        /// <summary>
        /// Same cascade as DestroyLayout, but calls Unload on each child.
        /// </summary>
        public override void Unload()
        {
            if (childPanels != null)
            {
                foreach (var panel in childPanels)
                {
                    panel.Unload();
                }
                flowLayoutPanel.Controls.Clear();
                childPanels.Clear();
            }

            base.Unload();
        }

        public override void SetInfo(string infoId, object newValue)
        {
            // When called from another thread, base.SetInfo runs here and again in the re-entered
            // call on the UI thread.
            base.SetInfo(infoId, newValue);

            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => {
                    SetInfo(infoId, newValue);
                }));
            }
            else if (this.IsHandleCreated)
            {
                if ("VIM_PRESENCE".Equals(infoId))
                {
                    // newValue must be a boxed bool. A null value throws on unboxing.
                    ConfigureSystemSettingsSection((bool)newValue);
                }
                else if ("GET_FDR_SHOW_HIDE_FLAG".Equals(infoId))
                {
                    ShowHideFdrSection((bool)newValue);
                }
                else if ("GET_ETHERNET_SHOW_HIDE_FLAG".Equals(infoId))
                {
                    ShowHideEthernetSection((bool)newValue);
                }
            }
        }

        private void OnFlowLayoutResize(object sender, EventArgs e)
        {
            foreach (var panelInfo in expandPanels)
            {
                // The width is the same for every entry; out-of-date entries in expandPanels are
                // resized as well.
                int width = flowLayoutPanel.Size.Width - WIDTH_OFFSET;
                if (width >= WIDTH_MIN)
                {
                    panelInfo.Value.Width = width;
                }
                else if (width < WIDTH_MIN)
                {
                    panelInfo.Value.Width = WIDTH_MIN;
                }
            }
        }

        /// <summary>
        /// Reuses the System Settings section only if it is still in the flow panel. Otherwise it
        /// builds a new one and replaces the dictionary entry. Each call ends by collapsing the
        /// section.
        /// </summary>
        private void ConfigureSystemSettingsSection(bool showVoltageSection)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => {
                    ConfigureSystemSettingsSection(showVoltageSection);
                }));
                return;
            }

            ExpandPanel2 expandPanelSystemSettings = null;
            if (expandPanels.ContainsKey("SystemSettings") && flowLayoutPanel.Controls.Contains(expandPanels["SystemSettings"]))
            {
                expandPanelSystemSettings = expandPanels["SystemSettings"];
            }

            if (expandPanelSystemSettings == null)
            {
                //Create System Settings Header
                expandPanelSystemSettings = new ExpandPanel2();
                expandPanelSystemSettings.Id = "SystemSettings";
                expandPanelSystemSettings.Header = Resources.SystemSettings;

                int width = flowLayoutPanel.Size.Width - WIDTH_OFFSET;
                if (width >= WIDTH_MIN)
                {
                    expandPanelSystemSettings.Width = width;
                }
                else if (width < WIDTH_MIN)
                {
                    expandPanelSystemSettings.Width = WIDTH_MIN;
                }

                expandPanels[expandPanelSystemSettings.Id] = expandPanelSystemSettings;

                flowLayoutPanel.Controls.Add(expandPanelSystemSettings);

                //Add Vim Settings panel to System Settings Header
                DtmCommonPanel vimSettingsPanel = GetPanel("SettingsPanelInformation") as DtmCommonPanel;
                if (vimSettingsPanel != null)
                {
                    if (originalSize.ContainsKey(vimSettingsPanel))
                    {
                        if (vimSettingsPanel.Size.Height == 0)
                            vimSettingsPanel.Size = originalSize[vimSettingsPanel];
                    }
                    childPanels.Add(vimSettingsPanel);
                    vimSettingsPanel.BuildLayout("");

                    // Unlike the other sections, the size is recorded right after adding and the
                    // panel is not docked to Fill.
                    if (!originalSize.ContainsKey(vimSettingsPanel))
                    {
                        expandPanelSystemSettings.AddChildPanel(vimSettingsPanel);
                        originalSize[vimSettingsPanel] = vimSettingsPanel.Size;
                    }
                    else
                        expandPanelSystemSettings.AddChildPanel(vimSettingsPanel, originalSize[vimSettingsPanel]);
                }
            }

            // Controls.Find matches by control Name, searching all nested controls, so only list
            // controls named "ListViewControl" are found. They are then filtered by PanelID.
            ListViewControl lvPowerVoltageSection = expandPanelSystemSettings.Controls.Find(typeof(ListViewControl).Name, true).OfType<ListViewControl>().ToList().Find(x => x.PanelID.Equals("PowerVoltageSettings"));
            if (lvPowerVoltageSection != null)
            {
                lvPowerVoltageSection.Visible = showVoltageSection;
            }

            // Runs on every call, so a VIM_PRESENCE update collapses the section even after the
            // user has expanded it.
            expandPanelSystemSettings.Collapse();
        }

        /// <summary>
        /// Does nothing unless the Ethernet section exists and is still in the flow panel.
        /// </summary>
        private void ShowHideFdrSection(bool showHideSection)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => {
                    ShowHideFdrSection(showHideSection);
                }));
                return;
            }

            ExpandPanel2 expandPanelEthernetServices = null;
            if (expandPanels.ContainsKey("ETHERNET SERVICES") && flowLayoutPanel.Controls.Contains(expandPanels["ETHERNET SERVICES"]))
            {
                expandPanelEthernetServices = expandPanels["ETHERNET SERVICES"];
            }

            if (expandPanelEthernetServices != null)
            {
                // Finds list controls by Name, the same way as in ConfigureSystemSettingsSection.
                List<ListViewControl> lvList = expandPanelEthernetServices.Controls.Find(typeof(ListViewControl).Name, true)?.OfType<ListViewControl>()?.ToList();
                ListViewControl fdrControl = lvList?.Find(x => x.PanelID.Equals("FieldbusFDRSettings"));

                if (fdrControl != null)
                {
                    fdrControl.Visible = showHideSection;
                }

                // When the FDR list is hidden, the SNMP list is selected through SelectControl;
                // showing the list changes no selection.
                if (!showHideSection)
                {
                    ListViewControl snmpControl = lvList?.Find(x => x.PanelID.Equals("FieldbusSnmpSettings"));
                    snmpControl?.SelectControl();
                }
            }
        }

        private void ShowHideEthernetSection(bool showHideSection)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => {
                    ShowHideEthernetSection(showHideSection);
                }));
                return;
            }

            ExpandPanel2 expandPanelEthernetServices = null;
            // Only checks that the key exists, not that the section is still in the flow panel.
            if (expandPanels != null && expandPanels.ContainsKey("ETHERNET SERVICES"))
            {
                expandPanelEthernetServices = expandPanels["ETHERNET SERVICES"];
            }

            if (expandPanelEthernetServices != null)
            {
                //Show or Hide Ethernet Services Section
                expandPanelEthernetServices.Visible = showHideSection;
                // The section is collapsed whether it is being shown or hidden.
                expandPanelEthernetServices.Collapse();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components is never assigned in this file, so only the base disposal does any work
            // here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer size of 1125 matches AutoScrollMinSize, so the flow panel scrolls
        /// horizontally when narrower. Top-down flow without wrapping stacks the sections in one
        /// column.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.AutoScroll = true;
            this.flowLayoutPanel.AutoScrollMinSize = new System.Drawing.Size(1125, 0);
            this.flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Size = new System.Drawing.Size(1125, 590);
            this.flowLayoutPanel.TabIndex = 1;
            this.flowLayoutPanel.WrapContents = false;
            // 
            // BusCouplerSettingsInfoViewPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.flowLayoutPanel);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "BusCouplerSettingsInfoViewPanel";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = default(OperationValue);
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = default(OperationValue);
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = default(OperationValue);
            this.Size = new System.Drawing.Size(1125, 590);
            this.ResumeLayout(false);
        }
    }
}
