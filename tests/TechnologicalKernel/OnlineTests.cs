/*
 * Runs a ProductDtm online the way a frame does, against an in-process Modbus server that sits on
 * a RegisterTable. StartWithChannel takes each DTM through persistence init, environment, InitNew
 * and SetCommunication, which connects it to the device. Each test then drives one area:
 * functions, parameters, the command panel, a scope capture, export and import, process channels
 * or documentation. It ends by releasing the DTM through the Offline event of the last started
 * frame. The tests read and write the register table directly to watch the reservation or to
 * change the device's values, and Dispose stops the server and deletes the temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ArchitectureLayer.Architecture;
using Device;
using FdtFrame;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ProductDatabaseAccess;
using TechnologicalKernel.DtmCore;
using Xunit;

namespace DriveDtm.Tests.TechnologicalKernel
{
    /// <summary>
    /// The DTM online as the frame runs it: the frame's communication channel handed in, the device stand-in behind it.
    /// </summary>
    public sealed class OnlineTests : IDisposable
    {
        /// <summary>The frame's side: its container and the functions it sees finish.</summary>
        private class Frame : IFdtContainer, IDtmEvents
        {
            /// <summary>
            /// Holds the success flag of each finished invoked function; tests Take from it to wait
            /// for asynchronous functions.
            /// </summary>
            public readonly BlockingQueue Finished = new BlockingQueue();
            /// <summary>
            /// The frame grants every save and data-set lock request.
            /// </summary>
            public bool SaveRequest(string systemTag) { return true; }
            public bool LockDataSet(string systemTag) { return true; }
            public bool UnlockDataSet(string systemTag) { return true; }
            public void OnFunctionChanged(string systemTag) { }
            public void OnParameterChanged(string systemTag, string parameter) { }
            public void OnErrorMessage(string systemTag, string errorMessage) { }
            /// <summary>
            /// Starts set because the DTM is offline before it connects; going online resets it and
            /// going offline sets it again, which is what Release waits for.
            /// </summary>
            public readonly ManualResetEventSlim Offline = new ManualResetEventSlim(true);
            public void OnOnlineStateChanged(string systemTag, bool onlineState) { if (onlineState) { Offline.Reset(); } else { Offline.Set(); } }
            public void OnInvokedFunctionFinished(string invokeId, bool success) { Finished.Add(success); }
            public void OnApplicationClosed(string invokeId) { }
            public void OnUploadFinished(string invokeId, bool success) { }
            public void OnDownloadFinished(string invokeId, bool success) { }
        }

        private class BlockingQueue
        {
            private readonly Queue<bool> items = new Queue<bool>();
            /// <summary>
            /// PulseAll is called under the lock, so a Take waiting in Monitor.Wait wakes and finds
            /// the item.
            /// </summary>
            public void Add(bool item) { lock (items) { items.Enqueue(item); Monitor.PulseAll(items); } }
            /// <summary>
            /// The while loop checks the count again after each wake; a 20 s wait with nothing
            /// queued fails the assertion instead of hanging the test.
            /// </summary>
            public bool Take() { lock (items) { while (items.Count == 0) { Assert.True(Monitor.Wait(items, 20000)); } return items.Dequeue(); } }
        }

        /// <summary>
        /// The device type given to InitNew: a DtmDeviceType with only its version information.
        /// </summary>
        private const string DeviceType =
            "<FDT xmlns=\"x-schema:DTMDeviceTypesSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><DtmDeviceType>" +
            "<fdt:VersionInformation name=\"Drive\" vendor=\"Zallanex Electric\" version=\"1.0\" date=\"2026-12-10\"/></DtmDeviceType></FDT>";

        /// <summary>
        /// A folder name unique to each test instance; only the export test creates it, and Dispose
        /// deletes it only if it exists.
        /// </summary>
        private readonly string files = Path.Combine(Path.GetTempPath(), "OnlineTests" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Shared by the Modbus server and by the tests, which read and write registers directly
        /// under their own owner object.
        /// </summary>
        private readonly RegisterTable registers = new RegisterTable();
        private readonly ModbusServer device;

        public OnlineTests()
        {
            string testBin = Path.GetDirectoryName(typeof(OnlineTests).Assembly.Location);
            // The database path is relative to the test assembly's folder, four levels up to the
            // source tree, so it breaks if the output folder moves.
            new ProductDataBaseAccess().AddPropertiesFromFile(Path.Combine(testBin, "../../../../src/TechnologicalKernel/data/DriveDtm.ps3db"));
            // The identification strings are keyed by object id; the string under 0x01 is what
            // later appears as productName in the DTM's parameters.
            device = new ModbusServer(registers, new Dictionary<byte, string> { { 0x00, "Zallanex Electric" }, { 0x01, "TPRBCEIP" }, { 0x02, "V1.0" } },
                files, 0, TextWriter.Null);
        }

        public void Dispose()
        {
            // xUnit calls Dispose after each test, failed ones included, so the server and the
            // folder do not outlive the test.
            device.Dispose();
            if (Directory.Exists(files))
            {
                Directory.Delete(files, true);
            }
        }

        private static string FunctionCall(int functionId)
        {
            // Wraps a function id in the FDTFunctionCall document that InvokeFunctionRequest
            // expects.
            return "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:fct=\"x-schema:DTMFunctionsSchema.xml\">" +
                "<FDTFunctionCall fct:functionId=\"" + functionId + "\"/></FDT>";
        }

        /// <summary>The reservation id another PC gets from the device: 0xFFFF while the DTM holds it.</summary>
        private ushort ReservationSeenByAnotherPC()
        {
            // A new object serves as an owner that is neither the DTM's connection nor the test
            // itself.
            object otherPC = new object();
            ushort[] reservation;
            // While the DTM is connected this probe reads RegisterTable.NotReserved; after a
            // Disconnect it reads another value.
            Assert.True(registers.Read(otherPC, RegisterTable.ReservationRequest, 1, out reservation));
            registers.Release(otherPC);
            return reservation[0];
        }

        /// <summary>The DTM the frame starts and hands its channel to, the device stand-in behind it.</summary>
        private ProductDtm StartWithChannel(Frame frame)
        {
            // Only the last started frame is kept, so each DTM must be released before the next
            // StartWithChannel, as the export test does.
            started = frame;
            ProductDtm dtm = new ProductDtm();
            ((UCOMIPersistPropertyBag)dtm).InitNew();
            Assert.True(dtm.Environment("DTM1", frame));
            Assert.True(dtm.InitNew(DeviceType));
            // Handed its channel, the DTM without a topology identifies the device (DeepIdentify), creates its topology from it
            // (the drive it reads) and connects: it holds the device's reservation, synchronized with it.
            using (new System.Threading.Timer(delegate { foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray()) { box.BeginInvoke(new Action(box.Close)); } }, null, 100, 100))
            {
                // The surrounding timer closes any modal form every 100 ms with BeginInvoke on
                // that form's thread, so a dialog raised during SetCommunication cannot block the
                // test; disposing the timer stops it once the call returns.
                Assert.True(dtm.SetCommunication(new CommunicationChannel(device.Port)));
            }
            return dtm;
        }

        private Frame started;

        /// <summary>Releases the DTM as a frame does: its channel once the DTM told it is offline (its disconnection answered).</summary>
        private void Release(ProductDtm dtm)
        {
            // The shared helper releases the DTM only after waiting on the frame's Offline event.
            DtmWrapperTests.ReleaseOnline(dtm, started.Offline);
        }

        [Fact]
        public void ConnectReservesTheDeviceAndDisconnectReleasesIt()
        {
            Frame frame = new Frame();
            ProductDtm dtm = StartWithChannel(frame);
            Assert.Equal(RegisterTable.NotReserved, ReservationSeenByAnotherPC());
            // Once connected, Connect is disabled and Disconnect is enabled.
            string functions = dtm.GetFunctions(string.Empty);
            Assert.Contains("name=\"Connect\" enabled=\"false\"", functions);
            Assert.Contains("name=\"Disconnect\" enabled=\"true\"", functions);

            // Function 6 of the DTM's list: Disconnect.
            Assert.True(dtm.InvokeFunctionRequest("invoke1", FunctionCall(6)));
            // InvokeFunctionRequest returns at once; Take blocks until the frame is told the
            // function finished, and the true value means it succeeded.
            Assert.True(frame.Finished.Take());
            // After Disconnect, the probe no longer reads NotReserved.
            Assert.NotEqual(RegisterTable.NotReserved, ReservationSeenByAnotherPC());
            Assert.Contains("name=\"Connect\" enabled=\"true\"", dtm.GetFunctions(string.Empty));

            // Function 5: Connect.
            Assert.True(dtm.InvokeFunctionRequest("invoke2", FunctionCall(5)));
            Assert.True(frame.Finished.Take());
            // After Connect, the probe reads NotReserved again, as right after start.
            Assert.Equal(RegisterTable.NotReserved, ReservationSeenByAnotherPC());

            Release(dtm);
        }

        [Fact]
        public void TheFrameChangesTheDevicesAddressInTheDtmParametersAndReadsItBack()
        {
            ProductDtm dtm = StartWithChannel(new Frame());
            // Sets the planningEngineer user level before the parameters are set.
            Assert.True(dtm.Config("<FDT xmlns=\"x-schema:FDTUserInformationSchema.xml\"><FDTUserInformation userLevel=\"planningEngineer\"/></FDT>"));

            // Only the bus information's extended identifier is sent; the product name in the
            // parameters comes from the device's identification.
            Assert.True(dtm.SetParameters(string.Empty, "<FDT xmlns=\"x-schema:DTMParameterSchema.xml\" xmlns:cip=\"x-schema:DTMCIPDataTypeSchema.xml\">" +
                "<BusInformation><cip:ExtendedIdentifier extendedIdentifier=\"localhost\"/></BusInformation></FDT>"));

            string parameters = dtm.GetParameters(string.Empty);
            Assert.Contains("extendedIdentifier=\"localhost\"", parameters);
            Assert.Contains("productName=\"TPRBCEIP\"", parameters);
            // The device identification information also carries the product name read from the
            // device.
            Assert.Contains("productName=\"TPRBCEIP\"", dtm.GetDeviceIdentificationInformation(string.Empty, "6cd80f51-019d-4e60-aeac-b10144943b4b"));
            Release(dtm);
        }

        [Fact]
        public void OnlineACommandRequestOfTheCommandPanelWritesTheDrivesCommandWord()
        {
            ProductDtm dtm = StartWithChannel(new Frame());
            // The kernel sits in DtmWrapper's private field archiLayer; renaming that field breaks
            // this lookup.
            IKernel kernel = (IKernel)typeof(DtmWrapper).GetField("archiLayer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dtm);
            // Sets the Run bit of the command word in the parameters before the command panel's
            // request asks for it to be written.
            ElementPath.GetAttribute("ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#COMMAND|PRM#CommandWord|ATB#Value|BIT#Run", kernel)
                .ChangeFromString(null, "True");
            IAttribute request = ElementPath.GetAttribute("ALADDIN#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel|MDL#Environment|" +
                "CFG#CommandStates|PRM#Command.RunStop|ATB#command.request", kernel);

            // The run command waits for the device (1); done (2) once the command word is written to it.
            request.ChangeFromString(null, "1");
            // Polls at most 100 times at 50 ms, so about 5 s, while the request still reads "1".
            for (int wait = 0; wait < 100 && request.AsString() == "1"; wait++)
            {
                Thread.Sleep(50);
            }
            Assert.Equal("2", request.AsString());
            ushort[] commandWord;
            // Reads the command word straight from the device register 8503 that the request
            // wrote.
            Assert.True(registers.Read(this, 8503, 1, out commandWord));
            Assert.Equal(2, commandWord[0]);

            Release(dtm);
        }

        [Fact]
        public void OnlineAScopeCaptureRecordsTheDrivesRegistersOnceTheTriggerHolds()
        {
            ProductDtm dtm = StartWithChannel(new Frame());
            IKernel kernel = (IKernel)typeof(DtmWrapper).GetField("archiLayer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dtm);
            Func<string, IAttribute> scope = path => ElementPath.GetAttribute(
                "ALADDIN#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel|MDL#ScopeDataPM|" + path, kernel);
            // Polls like the command test, up to about 5 s, then asserts the condition so a
            // timeout fails the test.
            Action<Func<bool>> waitFor = done => { for (int wait = 0; wait < 100 && !done(); wait++) { Thread.Sleep(50); } Assert.True(done()); };
            // Register 3201's parameter is both recorded on channel 1 and watched by the trigger.
            const string StatusWord = "MDL#DeviceParameters|CFG#RegParamConfig|PRM#Parameter_3201";

            // Channels 1 and 2 the drive's status word and command word (their traces 1 and 5), 1 s recorded at a 200 ms rate
            // (the scope's synchronization steps every 100 ms) once the status word is above 10.
            scope("CFG#SlowChannels|PRM#SlowChannel1|ATB#ParameterPath").ChangeFromString(null, StatusWord);
            scope("CFG#SlowChannels|PRM#SlowChannel2|ATB#ParameterPath").ChangeFromString(null, "MDL#DeviceParameters|CFG#COMMAND|PRM#CommandWord");
            scope("CFG#SlowStandardTrigger1|PRM#SlowStandardTrigger1Condition1|ATB#ParameterPath").ChangeFromString(null, StatusWord);
            scope("CFG#SlowStandardTrigger1|PRM#SlowStandardTrigger1Condition1|ATB#Selected").ChangeFromString(null, "True");
            scope("CFG#SlowStandardTrigger1|PRM#SlowStandardTrigger1Condition1|ATB#Type").ChangeFromString(null, "Above");
            scope("CFG#SlowStandardTrigger1|PRM#SlowStandardTrigger1Condition1|ATB#Value1").ChangeFromString(null, "10");
            // The duration is in ms: 1000 is the 1 s recording.
            scope("CFG#Slow|CFG#Sampling|ATB#SelectedDuration").ChangeFromString(null, "1000");
            // The rate is in µs: 200000 gives the 200 ms sampling rate.
            scope("CFG#Slow|CFG#Sampling|ATB#SelectedRate").ChangeFromString(null, "200000");
            IAttribute state = scope("CFG#ScopeAcquisition|ATB#ScopeStateCurrent");
            IAttribute commandWordTrace = scope("CFG#ScopeTraces|PRM#Trace5|ATB#Trace");

            // Started as the scope's screen asks for it, the scope's synchronization runs the drive's scope services: they wait
            // for the trigger, then read both registers from the device until the duration is over.
            scope("CFG#ScopeServices|ATB#SystemStartAcquisition").ChangeFromString(null, "ExecuteServiceAsked");
            // WAITING means the trigger is armed; writing 20 to register 3201 then puts the status
            // word above 10.
            waitFor(() => state.AsString() == "WAITING");
            registers.Write(this, 3201, new ushort[] { 20 });
            // A ";0)" sample shows recording has begun with the command word still 0; only then is
            // 6 written, so later samples show the change.
            waitFor(() => commandWordTrace.AsString().Contains(";0)"));
            registers.Write(this, 8503, new ushort[] { 6 });
            // STOPPED comes once the 1 s duration is over.
            waitFor(() => state.AsString() == "STOPPED");

            // Each sample in a trace ends with ";value)", so ";20)" shows the status word recorded
            // after the trigger.
            Assert.Contains(";20)", scope("CFG#ScopeTraces|PRM#Trace1|ATB#Trace").AsString());
            Assert.Contains(";6)", commandWordTrace.AsString());
            // One sample a rate: at most 6 in 1 s (each step samples at a 100 ms rate: 10).
            Assert.InRange(commandWordTrace.AsString().Split('(').Length - 1, 2, 6);
            // The capture has given its connection back: the DTM releases its communication.
            Release(dtm);
        }

        /// <summary>
        /// The user level the export test sets on each DTM before it changes or imports parameters.
        /// </summary>
        private const string UserInformation = "<FDT xmlns=\"x-schema:FDTUserInformationSchema.xml\"><FDTUserInformation userLevel=\"planningEngineer\"/></FDT>";

        [Fact]
        public void TheFrameExportsTheDtmAndImportsItIntoANewDtmButNotAFileThatIsNoExport()
        {
            string export = Path.Combine(files, "export.dat");
            // The constructor does not create the folder, so this test creates it for its files.
            Directory.CreateDirectory(files);
            ProductDtm exported = StartWithChannel(new Frame());
            Assert.True(exported.Config(UserInformation));
            // Setting the nominal speed to 1800 gives the import a value to check in the new DTM.
            Assert.True(DtmWrapperTests.NominalSpeed(exported).ChangeFromString(this, "1800", true));
            using (FileComStream stream = new FileComStream(export, FileMode.Create))
            {
                Assert.True(exported.Export(stream));
            }
            // Released before the second DTM starts, because Release waits on the last started
            // frame only.
            Release(exported);

            ProductDtm dtm = StartWithChannel(new Frame());
            Assert.True(dtm.Config(UserInformation));
            string notAnExport = Path.Combine(files, "notAnExport.txt");
            File.WriteAllText(notAnExport, "not a DTM export");
            using (FileComStream stream = new FileComStream(notAnExport, FileMode.Open))
            {
                // A plain text file is refused: Import returns false.
                Assert.False(dtm.Import(stream));
            }
            using (FileComStream stream = new FileComStream(export, FileMode.Open))
            {
                // The real export is accepted, and the new DTM then reads back the exported
                // nominal speed of 1800.
                Assert.True(dtm.Import(stream));
            }
            Assert.Equal("1800", DtmWrapperTests.NominalSpeed(dtm).AsString());
            Release(dtm);
        }

        [Fact]
        public void TheFrameGetsTheProcessChannelsTheDtmParametersReference()
        {
            ProductDtm dtm = StartWithChannel(new Frame());

            // The channel references of the parameters, then the channels themselves, as the frame asks them.
            Assert.Contains("idref=\"TeSys_island_OUTPUT_Channel\"", dtm.GetParameters(string.Empty));
            // The frame gets two process channels from the DTM.
            IFdtChannelCollection channels = dtm.GetChannels();
            Assert.Equal(2, channels.Count);
            // get_Item takes its key by ref as an object: here an integer index or a channel id
            // string.
            object first = 1, byId = "TeSys_island_INPUT_Channel";
            // A channel's path is the system tag "DTM1", then "/", then the channel id.
            Assert.Equal("DTM1/TeSys_island_OUTPUT_Channel", channels.get_Item(ref first).GetChannelPath());
            Assert.Contains("fdt:id=\"TeSys_island_INPUT_Channel\"", channels.get_Item(ref byId).GetChannelParameters(string.Empty, "6cd80f51-019d-4e60-aeac-b10144943b4b"));
            Release(dtm);
        }

        [Fact]
        public void TheFramePrintsTheDtmDocumentation()
        {
            ProductDtm dtm = StartWithChannel(new Frame());

            XmlDocument documentation = new XmlDocument();
            // Documentation is asked for with a function call that names no function.
            documentation.LoadXml(dtm.GetDocumentation("<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\"><FDTFunctionCall/></FDT>"));

            XmlElement document = (XmlElement)documentation.GetElementsByTagName("Document")[0];
            // The first Document element must name a file that exists on disk.
            Assert.True(File.Exists(document.GetAttribute("path")));
            Release(dtm);
        }
    }
}
