using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DriveDtm.Tests.AladdinDriveFunctionServices;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using DtmCommonPanels.Common;
using Jigfdt.Fdt100;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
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
        /// <summary>The frame showing the dialog, in which the user does what the test says.</summary>
        private sealed class FrameShowingTheDialog : FunctionServicesTests.FrameAnsweringOk, IFdtActiveX2
        {
            public Action<HMIActiveX> User;

            public new bool OpenDialogActiveXControlRequest(string systemTag, string functionCall)
            {
                using (HMIActiveX dialog = new HMIActiveX())
                {
                    Assert.True(((IDtmActiveXControl)dialog).Init("dialog1", functionCall, Dtm));
                    User(dialog);
                    Assert.True(((IDtmActiveXControl)dialog).PrepareToRelease());
                    dialog.OnReadyToRelease();
                }
                return true;
            }
        }

        private readonly FrameShowingTheDialog dialogFrame;

        public TimeOfUseTests() : this(new FrameShowingTheDialog())
        {
        }

        private TimeOfUseTests(FrameShowingTheDialog frame) : base(frame, "Switch", "D001")
        {
            dialogFrame = frame;
        }

        [Fact]
        public void OnlineTheDialogShowsTheDevicesSettingsAndItsOkWritesTheChangedOnes()
        {
            // The device's settings: channel 1's active energy 7, channel 1 recording (bit 2 of 713).
            Assert.True(registers.Write(this, 1450, new ushort[] { 7 }));
            Assert.True(registers.Write(this, 713, new ushort[] { 0x0004 }));
            string shown = null;
            // The user changes channel 2's active energy and presses OK.
            dialogFrame.User = dialog =>
            {
                DtmParameterUserControl channel1 = Control(dialog, "D545");
                WaitFor(() => channel1.Value == "7");
                shown = channel1.Value;
                Edit(Control(dialog, "D546"), "9");
                FunctionServicesTests.FrameAnswering.Press(dialog, "OK");
            };

            OpenTheDialog();

            try
            {
                Assert.Equal("7", shown);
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

        [Fact]
        public void ItsCancelLeavesTheModelAsTheDialogOpenedItAndEditsMadeOutsideIt()
        {
            // The device: channel 1 recording (bit 2 of 713), channel 4's reactive energy 5; a drive setting edited outside the dialog.
            Assert.True(registers.Write(this, 713, new ushort[] { 0x0004 }));
            Assert.True(registers.Write(this, 1457, new ushort[] { 5 }));
            IAttribute outside = Attribute("ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel", "CONFIGURATION|PRM#D414");
            Assert.True(outside.ChangeFromString(this, "500"));
            // The user turns channel 1's recording off, changes channel 4's reactive energy and presses Cancel.
            dialogFrame.User = dialog =>
            {
                DtmParameterUserControl recording = Control(dialog, "D324");
                WaitFor(() => recording.Value == "Yes");
                Find<ComboBox>(recording).First().SelectedItem = "No";
                typeof(DtmParameterUserControl).GetMethod("OnValueEdited", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(recording, null);
                Edit(Control(dialog, "D556"), "99");
                FunctionServicesTests.FrameAnswering.Press(dialog, "Cancel");
            };

            OpenTheDialog();

            try
            {
                IAttribute d324 = Attribute("ALADDIN#DEV#Drive$DEV#Slot2#DeviceModule.CD.ParameterModel", "ENERGYMANAGEMENT|PRM#D324");
                IAttribute d556 = Attribute("ALADDIN#DEV#Drive$DEV#Slot2#DeviceModule.CD.ParameterModel", "ENERGYMANAGEMENT|PRM#D556");
                Assert.Equal(new object[] { "Yes", false, "5", false }, new object[] { d324.AsDisplayedValue(), d324.Modified, d556.AsDisplayedValue(), d556.Modified });
                Assert.Equal(new object[] { "500", true }, new object[] { outside.AsString(), outside.Modified });
            }
            finally
            {
                // The edit not applied, closing the device view asks whether to apply it.
                DtmWrapperTests.AnswerTheMessage("No");
            }
        }

        private void OpenTheDialog()
        {
            TopologyTests.Kernel(dtm).ElementsProvider.GetElements<FunctionsManagerBrick>()[0].DisplayComplexDialogBox("TouConfigurationDialog", "DEV#Drive$DEV#Slot2");
        }

        private IAttribute Attribute(string parameterBrick, string path)
        {
            return TopologyTests.Kernel(dtm).ElementsProvider.GetElement<ParametersManagerBrick>(parameterBrick).parameterManagerPort
                .GetAttribute("MDL#DeviceParameters|CFG#" + path + "|ATB#Value");
        }

        private static DtmParameterUserControl Control(HMIActiveX dialog, string parameter)
        {
            return Find<DtmParameterUserControl>(dialog).Single(control => control.LinkedParameterName == parameter);
        }
    }
}
