using System.Linq;
using DriveDtm.Tests.AladdinDriveFunctionServices;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using DtmCommonPanels.Common;
using Jigfdt.Fdt100;
using RENLAVO.FM.Architecture;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using Xunit;
using static DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests;

namespace DriveDtm.Tests.CommonPresenters
{
    /// <summary>
    /// An avatar's time of use configuration dialog (015 TouConfigurationDialog with 016 TouConfigurationDialogPresenter),
    /// online with the device stand-in, opened through the functions manager as the Time of use screen's presenter opens it.
    /// </summary>
    public sealed class TimeOfUseTests : OnlineDeviceViewTests
    {
        /// <summary>The frame showing the dialog: the user changes channel 2's active energy and presses OK.</summary>
        private sealed class FrameChangingChannel2 : FunctionServicesTests.FrameAnsweringOk, IFdtActiveX2
        {
            public string Shown;

            public new bool OpenDialogActiveXControlRequest(string systemTag, string functionCall)
            {
                using (HMIActiveX dialog = new HMIActiveX())
                {
                    Assert.True(((IDtmActiveXControl)dialog).Init("dialog1", functionCall, Dtm));
                    DtmParameterUserControl channel1 = Find<DtmParameterUserControl>(dialog).Single(control => control.LinkedParameterName == "D545");
                    WaitFor(() => channel1.Value == "7");
                    Shown = channel1.Value;
                    DtmParameterUserControl channel2 = Find<DtmParameterUserControl>(dialog).Single(control => control.LinkedParameterName == "D546");
                    Edit(channel2, "9");
                    Find<System.Windows.Forms.Button>(dialog).Single(button => button.Text == "OK").PerformClick();
                    Assert.True(((IDtmActiveXControl)dialog).PrepareToRelease());
                    dialog.OnReadyToRelease();
                }
                return true;
            }
        }

        private readonly FrameChangingChannel2 dialogFrame;

        public TimeOfUseTests() : this(new FrameChangingChannel2())
        {
        }

        private TimeOfUseTests(FrameChangingChannel2 frame) : base(frame, "Switch", "D001")
        {
            dialogFrame = frame;
        }

        [Fact]
        public void OnlineTheDialogShowsTheDevicesSettingsAndItsOkWritesTheChangedOnes()
        {
            // The device's settings: channel 1's active energy 7, channel 1 recording (bit 2 of 713).
            Assert.True(registers.Write(this, 1450, new ushort[] { 7 }));
            Assert.True(registers.Write(this, 713, new ushort[] { 0x0004 }));

            TopologyTests.Kernel(dtm).ElementsProvider.GetElements<FunctionsManagerBrick>()[0].DisplayComplexDialogBox("TouConfigurationDialog", "DEV#Drive$DEV#Slot2");

            try
            {
                Assert.Equal("7", dialogFrame.Shown);
                ushort[] written;
                Assert.True(registers.Read(this, 1452, 1, out written));
                Assert.Equal(9, written[0]);
                // The setting bits as the dialog read them (channel 1 recording), and channel 2's active energy marked changed (bit 10).
                Assert.True(registers.Read(this, 713, 1, out written));
                Assert.Equal(0x0404, written[0]);
            }
            catch
            {
                // The edit not applied, closing the device view asks whether to apply it.
                DtmWrapperTests.AnswerTheMessage("No");
                throw;
            }
        }
    }
}
