using System.Linq;
using System.Windows.Forms;
using AladdinSystemServices.Common;
using DriveDtm.Tests.AladdinDriveFunctionServices;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using RENLAVO.FM.Architecture;
using TechnologicalKernel.DtmCore;
using Xunit;

namespace DriveDtm.Tests.StandardDevice
{
    /// <summary>
    /// The address mismatch warning 007 CheckOperationAllowed.CheckComSettings opens through the functions manager when the
    /// project's IP address differs from the channel's: it names both addresses and devices, and answers the address to go
    /// on with as CheckComSettings reads it ("COM" the channel's, "DTM" the project's).
    /// </summary>
    public class AddressMismatchWarningDialogTests
    {
        [Fact]
        public void TheWarningNamesBothAddressesAndDevicesAndAnswersTheOneTheUserPicks()
        {
            string[] shown = null;
            string pick = "dtmButton";
            FunctionServicesTests.FrameAnswering frame = new FunctionServicesTests.FrameAnswering();
            frame.Answer = dialog =>
            {
                shown = new[] { "comButton", "dtmButton" }.Select(name => dialog.Controls.Find(name, true).Single().Text).ToArray();
                ((RadioButton)dialog.Controls.Find(pick, true).Single()).Checked = true;
                FunctionServicesTests.FrameAnswering.Press(dialog, "OK");
            };
            ProductDtm dtm = frame.Dtm = DtmWrapperTests.StartedDtm(frame);
            FunctionsManagerBrick functionsManager = TopologyTests.Kernel(dtm).ElementsProvider.GetElements<FunctionsManagerBrick>()[0];
            AddressMismatchInfo addresses = new AddressMismatchInfo { ComAddress = "127.0.0.1", DtmAddress = "192.168.1.10", ComDeviceName = "TPRBCEIP", DtmDeviceName = "TPRBCPFN" };

            Assert.Equal(new object[] { "DTM" }, functionsManager.DisplayComplexDialogBox("AddressMismatchWarningDialog", new object[] { addresses }));
            Assert.Equal(new[] { "Communication settings: 127.0.0.1 (TPRBCEIP)", "Project: 192.168.1.10 (TPRBCPFN)" }, shown);
            pick = "comButton";
            Assert.Equal(new object[] { "COM" }, functionsManager.DisplayComplexDialogBox("AddressMismatchWarningDialog", new object[] { addresses }));
            Assert.True(dtm.PrepareToRelease());
        }
    }
}
