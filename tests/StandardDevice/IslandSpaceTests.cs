using System;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using TechnologicalKernel.DtmCore;
using Xunit;

namespace DriveDtm.Tests.StandardDevice
{
    /// <summary>The island's width, weight, heat and available space (007 ParametersManagerServices.UpdateAvailableSpace).</summary>
    public class IslandSpaceTests
    {
        /// <summary>
        /// The island's width (the drive's D416) is the sum of its devices' widths, each its model's WidthParameters (005
        /// LoadDeviceRelatedParameters): the drive's 40 mm and a switch's 20 mm, and 20 mm more for the switch of an avatar added.
        /// </summary>
        [Fact]
        public void TheIslandsWidthFollowsAnAddedAvatar()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm, "D001", "Switch");
            Func<string> width = () => TopologyTests.System(dtm).SubDevices["DEV#Drive"].ParametersManager
                .GetAttribute("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D416|ATB#Value").AsString();
            Assert.Equal("60", width());

            TopologyTests.EditTopology(dtm, "D001", "Switch", "L003", "Switch");
            Assert.Equal("80", width());
            Assert.True(dtm.PrepareToRelease());
        }
    }
}
