using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using Jigfdt.COMInterop;
using TechnologicalKernel.DtmCore;
using Xunit;
using static DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests;

namespace DriveDtm.Tests.ArchitectureLayer
{
    /// <summary>The system device's environment (Environment.PM.xml) saved with the DTM's data, as the frame saves and loads it.</summary>
    public class EnvironmentTests
    {
        private const string StatesPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#";

        [Fact]
        public void TheIslandsConfiguredStatesAreSavedAndLoadedBack()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm, "D001", "L003", "A001");
            DtmWrapperTests.PropertyBag savedInstance = new DtmWrapperTests.PropertyBag();
            ((UCOMIPersistPropertyBag)dtm).Save(savedInstance, true, true);
            Assert.True(dtm.PrepareToRelease());

            ProductDtm loaded = new ProductDtm();
            ((UCOMIPersistPropertyBag)loaded).Load(savedInstance, null);
            Assert.True(loaded.Environment("DTM2", new DtmWrapperTests.Frame()));
            Assert.True(loaded.SetLanguage(1033));

            // The device view enables its tabs by the DTM's state, as the topology dialog's OK left it.
            Assert.Equal("ISLAND_AVATAR_CONFIGURED", ExtraData(loaded).GetAttribute(StatesPath + "DTM_STATE").AsString());
            Assert.True(ExtraData(loaded).GetAttribute(StatesPath + "ISLAND_CONFIGURED").AsBoolean());
            Assert.True(loaded.PrepareToRelease());
        }
    }
}
