using System.Windows.Forms;
using GUIDeviceLibrary.TopologyPanel.TopologyControl;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;

namespace GUIDeviceLibrary.TopologyPanel
{
    /// <summary>
    /// The topology dialog of the island (CreateTopologyDialog, and EditTopologyDialog in update mode): a topology control
    /// whose combo boxes edit the topology being edited (System_Temp): the drive's reference and firmware version and,
    /// below it, the device of each slot (0: the VIM), the values 007 GetDeviceModuleToLoad maps to device modules; index 0
    /// of each combo box is "not used". The OK button is allowed (Topology_OK_Button_State) once the drive is chosen.
    /// </summary>
    public class IslandTopologyPanel : TopologyPanel
    {
        private const string DrivePath = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|";
        private const string SlotIdPath = DrivePath + "CFG#Slot{0}_Temp|PRM#Slot{0}_Identification|ATB#Slot{0}_ID";
        private const string OkButtonStatePath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Topology_OK_Button_State|ATB#value";
        private const string StatesPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#";
        private const int SlotsCount = 50;

        private static readonly string[] SlotDevices =
        {
            "", "Switch", "SafeSwitch", "PIM", "SIM", "DigitalIO", "AnalogIO", "DeviceAnalogIO",
            "D001", "D002", "D003", "D004", "D005", "A001", "A003", "A004", "A005", "A006", "A007", "A008",
            "L001", "L002", "L003", "L004", "L005", "L006", "L007", "L008", "L009", "L010",
            "L011", "L012", "L013", "L014", "L015", "L016", "L017", "L018", "L019"
        };

        private readonly TopologyControl.TopologyControl topologyControl = new TopologyControl.TopologyControl();
        private readonly SettingsGroup driveGroup = new SettingsGroup();
        private readonly SettingsGroup slotsGroup = new SettingsGroup();

        public IslandTopologyPanel()
        {
            this.driveGroup.GroupBoxControl.Text = "Drive";
            this.driveGroup.ParameterItemsList.Add(Item("Reference", DrivePath + "PRM#Drive_Identification|ATB#Drive_Reference", "", "TPRBCEIP"));
            this.driveGroup.ParameterItemsList.Add(Item("Firmware version", DrivePath + "PRM#Drive_Identification|ATB#Drive_Firmware Version", "", "V1.0"));
            this.slotsGroup.GroupBoxControl.Text = "Slots";
            this.slotsGroup.ParameterItemsList.Add(Item("Slot 0", string.Format(SlotIdPath, 0), "", "VIM"));
            for (int slot = 1; slot < SlotsCount; slot++)
            {
                this.slotsGroup.ParameterItemsList.Add(Item("Slot " + slot, string.Format(SlotIdPath, slot)));
            }
            // The control's device type and name are not linked to the topology; its groups are laid out by the panel.
            this.topologyControl.DeviceType = false;
            this.topologyControl.DeviceProjetName = false;
            this.topologyControl.SettingGroupLayout = TopologyControl.TopologyControl.ESettingsGroupLayoutMode.Flat;
            this.driveGroup.SubSettingsGroupsCollection.Add(this.slotsGroup);
            this.topologyControl.DeviceSettingsCollection.Add(this.driveGroup);
            // The groups' heights: that of their rows (35 each, SettingsGroup; the slots' row is their group's height + 10).
            this.slotsGroup.GroupBoxControl.AutoSize = false;
            this.slotsGroup.GroupBoxControl.Height = 35 * SlotsCount + 20;
            this.driveGroup.GroupBoxControl.AutoSize = false;
            this.driveGroup.GroupBoxControl.Height = 35 * 2 + this.slotsGroup.GroupBoxControl.Height + 10 + 20;

            Panel scrolled = new Panel();
            scrolled.AutoScroll = true;
            scrolled.Dock = DockStyle.Fill;
            this.driveGroup.GroupBoxControl.Dock = DockStyle.Top;
            scrolled.Controls.Add(this.driveGroup.GroupBoxControl);
            this.topologyControl.Visible = false;
            scrolled.Controls.Add(this.topologyControl);
            this.panelTopologyActions.Dock = DockStyle.Bottom;
            this.panelTopologyActions.Height = 40;
            this.Controls.Add(scrolled);
            scrolled.BringToFront();
        }

        private static ParameterItem Item(string label, string attributePath, params string[] values)
        {
            ParameterItem item = new ParameterItem();
            item.DescriptionName = label;
            item.EditComboBoxControl.PSSelectedItem.AttributeName = attributePath;
            item.EditComboBoxControl.Items.AddRange(values);
            return item;
        }

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);

            // The combo boxes join the panel now, linked by the control (not by the screen's generic links, which the screen
            // made for the widgets the panel held when it was created).
            this.topologyControl.UpdatePanel();
            this.topologyControl.SetKernel(this.kernel);
            this.topologyControl.SetTopologyMode(this.EditionMode);
            this.topologyControl.topologyAsChangedHandler += this.OnTopologyChanged;
            // A new topology starts with its slots not used: their devices are offered once the control has given each
            // combo box of the drive its first value.
            if (!this.creationModeActivated)
            {
                this.OfferSlotDevices();
            }
            this.topologyControl.LinkTopologyInterface(true, this);
            if (this.creationModeActivated)
            {
                this.OfferSlotDevices();
            }
            this.OnTopologyChanged(true);
        }

        public override void DestroyLayout()
        {
            this.topologyControl.topologyAsChangedHandler -= this.OnTopologyChanged;
            this.topologyControl.LinkTopologyInterface(false, this);
            base.DestroyLayout();
        }

        private void OfferSlotDevices()
        {
            for (int slot = 1; slot < SlotsCount; slot++)
            {
                this.slotsGroup[slot].EditComboBoxControl.Items.AddRange(SlotDevices);
            }
        }

        /// <summary>
        /// The island and its avatars applied: configured, as 001's pre-sales import marks an island it applies.
        /// </summary>
        protected override void ClickingButtonOK()
        {
            ParametersManagerBrick environment = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(
                this.kernel.DomainId + "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel");
            (environment.GetElement(StatesPath + "DTM_STATE") as IAttribute).ChangeFrom(this, "ISLAND_AVATAR_CONFIGURED", true);
            (environment.GetElement(StatesPath + "ISLAND_CONFIGURED") as IAttribute).ChangeFrom(this, true, true);
            (environment.GetElement(StatesPath + "AVATAR_CONFIGURED") as IAttribute).ChangeFrom(this, true, true);
        }

        private void OnTopologyChanged(bool topologyCanBeApplied)
        {
            bool driveChosen = this.driveGroup.ParameterItemsList.TrueForAll(item => item.IsValueSelected());
            ParametersManagerBrick environment = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(
                this.kernel.DomainId + "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel");
            IAttribute okButtonState = environment.GetElement(OkButtonStatePath) as IAttribute;
            okButtonState.ChangeFrom(this, driveChosen);
        }
    }
}
