/*
 * Drives the address mismatch warning from tests and checks both the text it shows and the value
 * it returns. Each test gives the frame an Answer callback that runs when the dialog opens: it
 * reads the two radio buttons' texts into a captured array, checks one button and presses OK. The
 * assertions then read that array once the call that opened the dialog has returned. The first
 * test calls the functions manager directly, twice, and changes the captured pick in between so
 * the same callback gives two answers. The second test reaches the dialog through an upload over
 * Modbus TCP to a local Modbus server, then checks where the picked address ends up.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AladdinSystemServices.Common;
using Device;
using DriveDtm.Tests.AladdinDriveFunctionServices;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using FdtFrame;
using JaldeMex.Cet.FrameDtm;
using Jigfdt.Fdt100;
using RENLAVO.FM.Architecture;
using RENLAVO.ProtMgr.Architecture;
using TechnologicalKernel.DtmCore;
using ArchitectureLayer.Architecture;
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
            // Stays null until a dialog opens, so if no dialog appears the later equality on it
            // fails.
            string[] shown = null;
            // The callback captures the variable, not its value, so reassigning it before the
            // second call changes which button the next dialog checks.
            string pick = "dtmButton";
            FunctionServicesTests.FrameAnswering frame = new FunctionServicesTests.FrameAnswering();
            frame.Answer = dialog =>
            {
                // Find with searchAll true also searches nested containers, and Single throws if a
                // button is missing or doubled; the order of the two names sets the order of the
                // shown array, channel text first and project text second.
                shown = new[] { "comButton", "dtmButton" }.Select(name => dialog.Controls.Find(name, true).Single().Text).ToArray();
                ((RadioButton)dialog.Controls.Find(pick, true).Single()).Checked = true;
                FunctionServicesTests.FrameAnswering.Press(dialog, "OK");
            };
            // The frame needs the DTM to answer dialogs and StartedDtm needs the frame, so the DTM
            // is started with the frame and the same value is then stored on it.
            ProductDtm dtm = frame.Dtm = DtmWrapperTests.StartedDtm(frame);
            // Takes the first functions manager element the kernel provides; indexing throws if
            // there is none.
            FunctionsManagerBrick functionsManager = TopologyTests.Kernel(dtm).ElementsProvider.GetElements<FunctionsManagerBrick>()[0];
            // The Com fields feed the "Communication settings" line and the Dtm fields feed the
            // "Project" line, as the assertion after the first call checks.
            AddressMismatchInfo addresses = new AddressMismatchInfo { ComAddress = "127.0.0.1", DtmAddress = "192.168.1.10", ComDeviceName = "TPRBCEIP", DtmDeviceName = "TPRBCPFN" };

            // The result holds exactly one element, the word for the checked button: with
            // "dtmButton" checked it is "DTM".
            Assert.Equal(new object[] { "DTM" }, functionsManager.DisplayComplexDialogBox("AddressMismatchWarningDialog", new object[] { addresses }));
            Assert.Equal(new[] { "Communication settings: 127.0.0.1 (TPRBCEIP)", "Project: 192.168.1.10 (TPRBCPFN)" }, shown);
            pick = "comButton";
            // Same input with "comButton" checked gives "COM"; the shown array is filled again but
            // not checked again.
            Assert.Equal(new object[] { "COM" }, functionsManager.DisplayComplexDialogBox("AddressMismatchWarningDialog", new object[] { addresses }));
            Assert.True(dtm.PrepareToRelease());
        }

        /// <summary>A CET (PS3) frame: it hands the DTM its frame callback and is told the uploads' end.</summary>
        private class CetFrame : FunctionServicesTests.FrameAnswering, IDtmEvents, ICetFrame
        {
            /// <summary>
            /// The upload ends on another thread, so each OnUploadFinished adds its success flag
            /// here and the test thread blocks on the collection until it arrives.
            /// </summary>
            public readonly BlockingCollection<bool> Uploads = new BlockingCollection<bool>();
            void IDtmEvents.OnUploadFinished(string invokeId, bool success) { Uploads.Add(success); }
            /// <summary>
            /// Reports not found with both out values null, so the frame provides no presenter for
            /// any function.
            /// </summary>
            public int GetActiveXPresenter(string dtmID, string functionID, ICetPropertyServer activeX, out string propertyList, out ICetFrameActiveXPresenter presenter)
            {
                propertyList = null;
                presenter = null;
                return (int)ICetLayerError.CET_FRM_ERR_NOT_FOUND;
            }
        }

        [Fact]
        public void InACetFrameOverModbusTcpTheUploadWarnsOfTheProjectsAddressAndGoesOnWithTheOnePicked()
        {
            // A new GUID per run keeps the server's files apart from those of any other run.
            string files = Path.Combine(Path.GetTempPath(), "AddressMismatchTests-" + Guid.NewGuid().ToString("N"));
            // The using disposes the server at the end of the test; TextWriter.Null discards
            // whatever it writes.
            using (ModbusServer device = new ModbusServer(new RegisterTable(), new Dictionary<byte, string> { { 0x00, "Zallanex Electric" }, { 0x01, "TPRBCEIP" }, { 0x02, "V1.0" } },
                files, 0, TextWriter.Null))
            {
                string[] shown = null;
                CetFrame frame = new CetFrame();
                frame.Answer = dialog =>
                {
                    // Unlike the first test, this callback always checks the project's button.
                    shown = new[] { "comButton", "dtmButton" }.Select(name => dialog.Controls.Find(name, true).Single().Text).ToArray();
                    ((RadioButton)dialog.Controls.Find("dtmButton", true).Single()).Checked = true;
                    FunctionServicesTests.FrameAnswering.Press(dialog, "OK");
                };
                ProductDtm dtm = frame.Dtm = DtmWrapperTests.StartedDtm(frame);
                // The topology must exist before the drive's sub device is looked up to set its
                // address.
                TopologyTests.CreateTopology(dtm);
                // Zero is the result the test takes as success.
                Assert.Equal(0, dtm.SetFrameCallback("DTM1", frame));
                // The project's IP address (D235) 127.0.0.2; the channel's, Modbus TCP, the product database's 127.0.0.1.
                TopologyTests.System(dtm).SubDevices["DEV#Drive"].ParametersManager.GetAttribute("MDL#DeviceParameters|CFG#COMM.ETHERNET|PRM#D235|ATB#Value")
                    .ChangeFromString(null, "2130706434");
                // The channel is set after the project's address is changed, so the two addresses
                // differ when the upload compares them.
                Assert.True(dtm.SetCommunication(new CommunicationChannel(device.Port, CommunicationChannel.ModbusTCPId)));

                // True only means the request was accepted; the upload's result comes later
                // through OnUploadFinished.
                Assert.True(dtm.UploadRequest("upload1", ""));
                // The project's address picked, the protocol and the frame are handed it: no device answers there.
                bool uploaded;
                // Waits at most 20 seconds; on timeout TryTake returns false and the test fails
                // instead of hanging.
                Assert.True(frame.Uploads.TryTake(out uploaded, 20000));
                Assert.False(uploaded);
                // The channel's line shows empty parentheses, so no device name is known on the
                // channel side here.
                Assert.Equal(new[] { "Communication settings: 127.0.0.1 ()", "Project: 127.0.0.2 (TPRBCEIP)" }, shown);
                IKernel kernel = TopologyTests.Kernel(dtm);
                // The first user connection value of the protocols manager is the address the
                // protocol was handed.
                Assert.Equal("127.0.0.2", kernel.ElementsProvider.GetElements<ProtocolsManagerBrick>()[0].GetUserConnectionInfoAsObjects()[0]);
                Assert.Equal("127.0.0.2", TopologyTests.System(dtm).extraDataParametersManager
                    .GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#AddressUsedByDTM").AsString());
                DtmWrapperTests.ReleaseOnline(dtm, frame.Offline);
            }
        }
    }
}
