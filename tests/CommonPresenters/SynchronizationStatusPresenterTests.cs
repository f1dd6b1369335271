/*
 * Runs the synchronization bar's presenter against a small model loaded into a test kernel. The
 * model has one DtmSynchronized parameter with four enum states and NOSYNC as its default. After
 * initialization, the test moves the state to SYNCING. It then checks the two
 * OnSynchronizationChanged payloads the presenter raised, each made of the state's number, its
 * label and its tooltip.
 */
using System.Collections.Generic;
using System.Linq;
using AladdinDtmKernelPresenters.SynchronizationStatus;
using ArchitectureLayer.Architecture;
using DriveDtm.Tests.HelpManager;
using UIMessagesLibrary.UISpecificMessages;
using Xunit;

namespace DriveDtm.Tests.CommonPresenters
{
    /// <summary>
    /// The synchronization status bar's presenter (003) shows the label of the DTM's synchronization state, and the
    /// tooltip only for the not synchronized state.
    /// </summary>
    public class SynchronizationStatusPresenterTests
    {
        /// <summary>
        /// The attribute path used below follows the nesting of States over ApplicativeStates.
        /// </summary>
        private const string Environment =
            "<Model id='Environment'><DataTypes><DataType typeName='Enum' baseType='UInt16' id='Enum_Sync'>" +
            "<Item id='NOCON' value='0'/><Item id='NOSYNC' value='1'/><Item id='SYNC' value='2'/><Item id='SYNCING' value='3'/></DataType></DataTypes>" +
            "<Attributes><Attribute id='value' dataTypeId='Enum_Sync' defaultValue='NOSYNC'/></Attributes>" +
            "<Parameters><Parameter id='DtmSynchronized'><Attribute attributeId='value'/></Parameter></Parameters>" +
            "<Configurations><Configuration id='ApplicativeStates'><Parameter parameterId='DtmSynchronized'/></Configuration>" +
            "<Configuration id='States'><SubConfiguration configurationId='ApplicativeStates'/></Configuration></Configurations></Model>";

        [Fact]
        public void TheBarShowsTheLabelOfTheStateAndATooltipOnlyWhenNotSynchronized()
        {
            using (var kernel = new PmTestKernel(null, null, null))
            {
                kernel.ParametersManager.LoadModelFromResource(Environment, null);
                var presenter = new SynchronizationStatusBusinessPresenter();
                presenter.SetKernel((IKernel)kernel.Kernel);
                var shown = new List<object[]>();
                // Only OnSynchronizationChanged events are kept, each as its object array.
                presenter.BusinessEventOccured += messages => shown.AddRange(messages.OfType<EventInfo>()
                    .Where(e => e.InfoId == "OnSynchronizationChanged").Select(e => (object[])e.Value));

                // Initializing raises the first event with the default NOSYNC state, before any
                // change.
                presenter.InitializePresenter("SynchroBar");
                kernel.ParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#DtmSynchronized|ATB#value")
                    .ChangeFromString(this, "SYNCING");

                // NOSYNC is 1, and its tooltip repeats the label. SYNCING is 3 and has an empty
                // tooltip.
                Assert.Equal(new object[] { (ushort)1, "Non synchronized", "Non synchronized" }, shown[0]);
                Assert.Equal(new object[] { (ushort)3, "Synchronizing", string.Empty }, shown[1]);
            }
        }
    }
}
