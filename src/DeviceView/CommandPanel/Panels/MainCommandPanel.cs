/*
 * Hosts a group of command panels in one WinForms panel. Each time configuration data is loaded,
 * the first panel that load adds is given this panel's Enabled state, docked left and made a child
 * control, so the panels sit side by side. Later Enabled changes are pushed to every hosted panel.
 * Layout build and teardown are forwarded to each panel's control, which must implement
 * IPanelContainer or the cast throws.
 */
using System.Windows.Forms;
using System.Xml;

using DeviceView.CommandPanel.Panels.Generic;

using GUILibraryInterfaces.BaseClassContainer;

namespace DeviceView.CommandPanel.Panels
{
    /// <summary>
    /// The device view's command panel (gui id "DeviceView.CommandPanel"): it regroups the command panels its
    /// configuration names, shows them side by side, and hands them its enabled state and its layout.
    /// </summary>
    public class MainCommandPanel : MultiCommandPanelBase
    {
        /// <summary>
        /// Only marks the panel initialized and enabled; the child panels come from configuration
        /// loading.
        /// </summary>
        public override void Initialize()
        {
            this.IsInitialized = true;
            this.Enabled = true;
        }

        protected override void LoadCommandPanelConfigurationData(XmlReader configurationReader)
        {
            int count = this.CommandPanels.Count;
            base.LoadCommandPanelConfigurationData(configurationReader);
            // Only the panel at the old count, the first one this call added, is wired; if the
            // base added none, nothing happens.
            if (this.CommandPanels.Count > count)
            {
                ICommandPanel commandPanel = this.CommandPanels[count];
                commandPanel.Enabled = this.Enabled;
                commandPanel.CommandPanelControl.Dock = DockStyle.Left;
                this.Controls.Add(commandPanel.CommandPanelControl);
            }
        }

        protected override void UpdateEnabledInterface()
        {
            foreach (ICommandPanel commandPanel in this.CommandPanels)
            {
                commandPanel.Enabled = this.Enabled;
            }
        }

        public override void BuildLayout(string context)
        {
            // Children are built after the base layout and destroyed before it.
            base.BuildLayout(context);
            foreach (ICommandPanel commandPanel in this.CommandPanels)
            {
                ((IPanelContainer)commandPanel.CommandPanelControl).BuildLayout(context);
            }
        }

        public override void DestroyLayout()
        {
            foreach (ICommandPanel commandPanel in this.CommandPanels)
            {
                ((IPanelContainer)commandPanel.CommandPanelControl).DestroyLayout();
            }
            base.DestroyLayout();
        }
    }
}
