using System.Linq;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using TechnologicalKernel.DtmCore;
using Xunit;

namespace DriveDtm.Tests.AladdinParametersManager
{
    /// <summary>The avatar topology of the island (005 AladdinParametersManagerBrick) made again when function 2 applies a topology.</summary>
    public class AvatarPositionTests
    {
        /// <summary>
        /// The avatar of slot 4 replaced in the topology dialog: its module is loaded after the others, and the avatars keep the
        /// numbers of their slots (the drive 0), the new one that of the slot it takes.
        /// </summary>
        [Fact]
        public void AReplacedAvatarIsNumberedByItsSlot()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm, "D001", "L003", "Switch", "A004", "L001");
            TopologyTests.EditTopology(dtm, "D001", "L003", "Switch", "A005", "L001");
            Assert.Equal(new[] { "0", "1", "2", "3", "4" }, new[] { "DEV#Drive", "DEV#Drive$DEV#Slot1", "DEV#Drive$DEV#Slot2", "DEV#Drive$DEV#Slot4", "DEV#Drive$DEV#Slot5" }
                .Select(slot => (TopologyTests.Kernel(dtm).ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#" + slot + "#DeviceModule.CD.ParameterModel")
                .GetElement("MDL#DeviceParameters|CFG#AvatarModules|ATB#AvatarPosition") as IAttribute).AsString()).ToArray());
        }
    }
}
