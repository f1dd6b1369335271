using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ArchitectureLayer.Architecture;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;
using ParametersManager.Architecture;
using ProductDatabaseAccess;
using RENLAVO.SysDev.Architecture;
using TechnologicalKernel.DtmCore;
using Xunit;
using IslandSystem = RENLAVO.SysDev.Architecture.SystemDeviceBrick;

namespace DriveDtm.Tests.SystemDevice
{
    /// <summary>
    /// The topology of the DTM the frame started: applying it loads the drive's module and those of its slots as sub-devices
    /// of the system device.
    /// </summary>
    public class TopologyTests
    {
        private class Frame : IFdtContainer, IDtmEvents
        {
            public bool SaveRequest(string systemTag) { return true; }
            public bool LockDataSet(string systemTag) { return true; }
            public bool UnlockDataSet(string systemTag) { return true; }
            public void OnFunctionChanged(string systemTag) { }
            public void OnParameterChanged(string systemTag, string parameter) { }
            public void OnErrorMessage(string systemTag, string errorMessage) { }
            public void OnOnlineStateChanged(string systemTag, bool onlineState) { }
            public void OnInvokedFunctionFinished(string invokeId, bool success) { }
            public void OnApplicationClosed(string invokeId) { }
            public void OnUploadFinished(string invokeId, bool success) { }
            public void OnDownloadFinished(string invokeId, bool success) { }
        }

        private const string DeviceType =
            "<FDT xmlns=\"x-schema:DTMDeviceTypesSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><DtmDeviceType>" +
            "<fdt:VersionInformation name=\"Drive\" vendor=\"Zallanex Electric\" version=\"1.0\" date=\"2026-12-10\"/>" +
            "</DtmDeviceType></FDT>";

        internal const string Temp = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|";

        static TopologyTests()
        {
            // The DTM's entries in the product database, as its installer adds them.
            string testBin = Path.GetDirectoryName(typeof(TopologyTests).Assembly.Location);
            new ProductDataBaseAccess().AddPropertiesFromFile(Path.Combine(testBin, "../../../../064_TechnologicalKernel/data/DriveDtm.ps3db"));
        }

        internal static ProductDtm StartedDtm()
        {
            ProductDtm dtm = new ProductDtm();
            ((UCOMIPersistPropertyBag)dtm).InitNew();
            Assert.True(dtm.Environment("DTM1", new Frame()));
            Assert.True(dtm.InitNew(DeviceType));
            return dtm;
        }

        internal static IKernel Kernel(ProductDtm dtm)
        {
            return (IKernel)typeof(DtmWrapper).GetField("archiLayer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dtm);
        }

        internal static IslandSystem System(ProductDtm dtm)
        {
            return Kernel(dtm).ElementsProvider.GetElement<IslandSystem>("ALADDIN#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice");
        }

        /// <summary>Sets a value of the topology being edited (System_Temp, below the drive).</summary>
        internal static void Set(IslandSystem system, string path, string value)
        {
            Assert.True(system.ParametersManager.GetAttribute(Temp + path).ChangeFromString(typeof(TopologyTests), value, true));
        }

        internal static string SlotId(int slot)
        {
            return string.Format("CFG#Slot{0}_Temp|PRM#Slot{0}_Identification|ATB#Slot{0}_ID", slot);
        }

        [Fact]
        public void ApplyingATopologyLoadsTheDriveAndItsSlotDevices()
        {
            ProductDtm dtm = StartedDtm();
            IslandSystem system = System(dtm);

            // As the create topology dialog does: edit the Temp topology, then apply it.
            system.PrepareForEditTopology(true);
            Set(system, "PRM#Drive_Identification|ATB#Drive_Firmware Version", "V1.0");
            Set(system, SlotId(1), "Switch");
            Set(system, SlotId(2), "D001");
            system.ApplyTopology(true);

            Assert.True(system.IsTopologyInitialized);
            IDeviceBrick drive = system.SubDevices["DEV#Drive"];
            Assert.Equal(new[] { "DEV#Drive$DEV#Slot0", "DEV#Drive$DEV#Slot1", "DEV#Drive$DEV#Slot2" }, new List<string>(drive.SubDevices.Keys));
            IDeviceBrick avatar = drive.SubDevices["DEV#Drive$DEV#Slot2"];
            Assert.Same(system, avatar.GetRootDevice());
            // Each device is its module's brick, with its module's parameters manager.
            Assert.Same(avatar, Kernel(dtm).ElementsProvider.GetElement("ALADDIN#DEV#Drive$DEV#Slot2#DeviceModule.DD.Device"));
            Assert.NotNull(avatar.ParametersManager.GetModel("DeviceParameters"));
            Assert.Equal("data/Avatar.Switch.V1", system.ParametersManager.GetAttribute(
                "MDL#Topology|CFG#System_Current|CFG#Drive_Current|CFG#Slot2_Current|ATB#DeviceModuleToLoad").AsString().Trim('{', '}'));
            // The topology is created: the function list offers its edition instead of its creation.
            string functions = dtm.GetFunctions("");
            Assert.DoesNotContain("\"CreateTopologyDialog\"", functions);
            Assert.Contains("\"EditTopologyDialog\"", functions);
            Assert.True(dtm.PrepareToRelease());
        }
    }
}
