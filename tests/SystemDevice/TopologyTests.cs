using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using GUIDeviceLibrary.TopologyPanel;
using GUILibrary.Controls.Syncfusion;
using ArchitectureLayer.Architecture;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;
using RENLAVO.SysDev.Architecture;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using DriveDtm.Tests.TechnologicalKernel;
using Xunit;
using IslandSystem = RENLAVO.SysDev.Architecture.SystemDeviceBrick;

namespace DriveDtm.Tests.SystemDevice
{
    /// <summary>
    /// The topology of the DTM the frame started (064's test frame), edited in the topology dialog as the frame shows it:
    /// applying it loads the drive's module and those of its slots as sub-devices of the system device.
    /// </summary>
    public class TopologyTests
    {
        internal static IKernel Kernel(ProductDtm dtm)
        {
            return (IKernel)typeof(DtmWrapper).GetField("archiLayer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dtm);
        }

        /// <summary>Waits for the drive's firmware check, which connecting starts (reading the device's identification), to end.</summary>
        internal static void WaitForTheFirmwareCheck(IKernel kernel)
        {
            for (int wait = 0; wait < 400 && kernel.ServicesManager.IsRunning("FirmwareCheckService"); wait++)
            {
                global::System.Threading.Thread.Sleep(50);
            }
        }

        internal static IslandSystem System(ProductDtm dtm)
        {
            return Kernel(dtm).ElementsProvider.GetElement<IslandSystem>("ALADDIN#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice");
        }

        private static void Collect<T>(Control control, List<T> found) where T : Control
        {
            foreach (Control child in control.Controls)
            {
                if (child is T)
                {
                    found.Add((T)child);
                }
                Collect(child, found);
            }
        }

        /// <summary>
        /// The topology dialog as the frame shows it for a function call (a function's number, or the panel id of a dialog the
        /// DTM opens itself): its combo boxes (reference, firmware version, slot 0, slot 1, ...) and its OK button.
        /// </summary>
        private static HMIActiveX TopologyDialog(ProductDtm dtm, string functionId, List<PSComboBoxAdv> combos, out PSButton ok)
        {
            string functionCall = "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:fct=\"x-schema:DTMFunctionsSchema.xml\">" +
                "<FDTFunctionCall fct:functionId=\"" + functionId + "\"/></FDT>";
            Assert.Equal(typeof(HMIActiveX).FullName, dtm.GetActiveXProgId(functionCall));
            HMIActiveX screen = new HMIActiveX();
            Assert.True(((IDtmActiveXControl)screen).Init("invoke1", functionCall, dtm));
            List<IslandTopologyPanel> panels = new List<IslandTopologyPanel>();
            Collect(screen, panels);
            Collect(panels[0], combos);
            List<PSButton> buttons = new List<PSButton>();
            Collect(panels[0], buttons);
            ok = buttons.Find(button => "OK".Equals(button.Tag));
            return screen;
        }

        private static void PressOk(HMIActiveX screen, PSButton ok)
        {
            Assert.True(ok.Enabled);
            ok.PerformClick();
            Assert.True(((IDtmActiveXControl)screen).PrepareToRelease());
            screen.OnReadyToRelease();
        }

        /// <summary>Creates the topology as the user does in the frame: function 1's dialog, two slot devices picked (or those
        /// given, from slot 1), OK.</summary>
        internal static void CreateTopology(ProductDtm dtm, params string[] slots)
        {
            List<PSComboBoxAdv> combos = new List<PSComboBoxAdv>();
            PSButton ok;
            HMIActiveX screen = TopologyDialog(dtm, "1", combos, out ok);
            // A new topology has the drive, its VIM and no other device.
            Assert.Equal(new object[] { "TPRBCEIP", "V1.0", "VIM", null }, new[] { combos[0].SelectedItem, combos[1].SelectedItem, combos[2].SelectedItem, combos[3].SelectedItem });
            // The drive "not used": the dialog refuses to apply.
            combos[0].SelectedIndex = 0;
            Assert.False(ok.Enabled);
            combos[0].SelectedIndex = 1;
            slots = slots.Length == 0 ? new[] { "Switch", "D001" } : slots;
            for (int slot = 0; slot < slots.Length; slot++)
            {
                combos[3 + slot].SelectedItem = slots[slot];
            }
            PressOk(screen, ok);
        }

        /// <summary>Edits the topology as the user does in the frame: function 2's dialog, the devices given picked from slot 1, OK.</summary>
        internal static void EditTopology(ProductDtm dtm, params string[] slots)
        {
            List<PSComboBoxAdv> combos = new List<PSComboBoxAdv>();
            PSButton ok;
            HMIActiveX screen = TopologyDialog(dtm, "EditTopologyDialog", combos, out ok);
            for (int slot = 0; slot < slots.Length; slot++)
            {
                combos[3 + slot].SelectedItem = slots[slot];
            }
            PressOk(screen, ok);
        }

        private static string ModuleOfSlot(IslandSystem system, int slot)
        {
            return system.ParametersManager.GetAttribute(string.Format(
                "MDL#Topology|CFG#System_Current|CFG#Drive_Current|CFG#Slot{0}_Current|ATB#DeviceModuleToLoad", slot)).AsString();
        }

        [Fact]
        public void CreatingTheTopologyLoadsTheDriveAndItsSlotDevices()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            IslandSystem system = System(dtm);

            CreateTopology(dtm);

            Assert.True(system.IsTopologyInitialized);
            IDeviceBrick drive = system.SubDevices["DEV#Drive"];
            Assert.Equal(new[] { "DEV#Drive$DEV#Slot0", "DEV#Drive$DEV#Slot1", "DEV#Drive$DEV#Slot2" }, new List<string>(drive.SubDevices.Keys));
            IDeviceBrick avatar = drive.SubDevices["DEV#Drive$DEV#Slot2"];
            Assert.Same(system, avatar.GetRootDevice());
            // Each device is its module's brick, with its module's parameters manager.
            Assert.Same(avatar, Kernel(dtm).ElementsProvider.GetElement("ALADDIN#DEV#Drive$DEV#Slot2#DeviceModule.DD.Device"));
            Assert.NotNull(avatar.ParametersManager.GetModel("DeviceParameters"));
            Assert.Equal("{data/Avatar.Switch.V1}", ModuleOfSlot(system, 2).Replace('\\', '/'));
            // The topology is created: the function list offers its edition instead of its creation.
            string functions = dtm.GetFunctions("");
            Assert.DoesNotContain("\"CreateTopologyDialog\"", functions);
            Assert.Contains("\"EditTopologyDialog\"", functions);
            Assert.True(dtm.PrepareToRelease());
        }

        [Fact]
        public void TheWizardsTopologyPageShowsTheTopologyPanelAndFinishAppliesTheChoiceMadeOnIt()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            IslandSystem system = System(dtm);

            // Function 12 (CreateTopologyWizard): its Topology page holds the topology panel; a slot device picked on it.
            List<PSComboBoxAdv> combos = new List<PSComboBoxAdv>();
            PSButton ok;
            HMIActiveX screen = TopologyDialog(dtm, "12", combos, out ok);
            List<CommonDomain.WizardManager.HMI.WizardControl> wizard = new List<CommonDomain.WizardManager.HMI.WizardControl>();
            Collect(screen, wizard);
            combos[3].SelectedItem = "Switch";
            wizard[0].OnPageAction(CommonDomain.WizardManager.Common.ACTIONTYPE.Next);
            Assert.False(system.IsTopologyInitialized);
            wizard[0].OnPageAction(CommonDomain.WizardManager.Common.ACTIONTYPE.Finish);

            Assert.True(system.IsTopologyInitialized);
            Assert.Equal(new[] { "DEV#Drive$DEV#Slot0", "DEV#Drive$DEV#Slot1" }, new List<string>(system.SubDevices["DEV#Drive"].SubDevices.Keys));
        }

        [Fact]
        public void EditingASlotReplacesItsDeviceModule()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            IslandSystem system = System(dtm);
            CreateTopology(dtm);
            IDeviceBrick switchDevice = system.SubDevices["DEV#Drive"].SubDevices["DEV#Drive$DEV#Slot1"];
            IDeviceBrick avatar = system.SubDevices["DEV#Drive"].SubDevices["DEV#Drive$DEV#Slot2"];

            // Function 2's dialog, as the frame opens it when the DTM asks for it by its panel id: the current topology, edited.
            List<PSComboBoxAdv> combos = new List<PSComboBoxAdv>();
            PSButton ok;
            HMIActiveX screen = TopologyDialog(dtm, "EditTopologyDialog", combos, out ok);
            Assert.Equal("D001", combos[4].SelectedItem);
            combos[4].SelectedItem = "A001";
            PressOk(screen, ok);

            IDeviceBrick drive = system.SubDevices["DEV#Drive"];
            Assert.Same(switchDevice, drive.SubDevices["DEV#Drive$DEV#Slot1"]);
            IDeviceBrick replaced = drive.SubDevices["DEV#Drive$DEV#Slot2"];
            Assert.NotSame(avatar, replaced);
            Assert.Same(replaced, Kernel(dtm).ElementsProvider.GetElement("ALADDIN#DEV#Drive$DEV#Slot2#DeviceModule.DD.Device"));
            Assert.Equal("{data/Avatar.A001.V1}", ModuleOfSlot(system, 2).Replace('\\', '/'));
            Assert.True(dtm.PrepareToRelease());
        }

        private const string DriveValue = "MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D414|ATB#Value";
        private const string IslandStatesPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#";

        [Fact]
        public void ASavedTopologyLoadsBackWithItsDevicesAndTheirValues()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            CreateTopology(dtm);
            // A value of the drive edited and applied before the save (in blocked mode an edit is saved once applied).
            System(dtm).SubDevices["DEV#Drive"].ParametersManager.GetAttribute(DriveValue).ChangeFromString(null, "500", true);
            DtmWrapperTests.PropertyBag savedInstance = new DtmWrapperTests.PropertyBag();
            ((UCOMIPersistPropertyBag)dtm).Save(savedInstance, true, true);
            Assert.True(dtm.PrepareToRelease());

            ProductDtm loaded = new ProductDtm();
            ((UCOMIPersistPropertyBag)loaded).Load(savedInstance, null);
            Assert.True(loaded.Environment("DTM2", new DtmWrapperTests.Frame()));
            Assert.True(loaded.SetLanguage(1033));
            IslandSystem system = System(loaded);

            Assert.True(system.IsTopologyInitialized);
            Assert.Equal(new[] { "DEV#Drive$DEV#Slot0", "DEV#Drive$DEV#Slot1", "DEV#Drive$DEV#Slot2" },
                new List<string>(system.SubDevices["DEV#Drive"].SubDevices.Keys));
            Assert.Equal("{data/Avatar.Switch.V1}", ModuleOfSlot(system, 2).Replace('\\', '/'));
            Assert.Equal("500", system.SubDevices["DEV#Drive"].ParametersManager.GetAttribute(DriveValue).AsString());
            Assert.Contains("\"EditTopologyDialog\"", loaded.GetFunctions(""));
            // The environment's island states come back as the topology dialog's OK left them: the device view enables its tabs by them.
            Assert.Equal("ISLAND_AVATAR_CONFIGURED", DeviceViewTabsPanel.DeviceViewTabsTests.ExtraData(loaded).GetAttribute(IslandStatesPath + "DTM_STATE").AsString());
            Assert.True(DeviceViewTabsPanel.DeviceViewTabsTests.ExtraData(loaded).GetAttribute(IslandStatesPath + "ISLAND_CONFIGURED").AsBoolean());
            Assert.True(loaded.PrepareToRelease());
        }
    }
}
