using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AladdinDrivePanelPresenters;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using DtmCommonShared.Model;
using GUILibraryInterfaces.UIPresenter;
using UIMessagesLibrary.UISpecificMessages;
using Device;
using FdtFrame;
using KernelInterfaces.Techno;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;
using ProductDatabaseAccess;
using TechnologicalKernel.DtmCore;
using Xunit;
using IslandSystem = RENLAVO.SysDev.Architecture.SystemDeviceBrick;

namespace DriveDtm.Tests.SystemDevice
{
    /// <summary>
    /// The device services of the DTM online, as the frame runs it: its communication channel handed in, the device stand-in
    /// behind it (seeded with the register table of the device models).
    /// </summary>
    public sealed class OnlineServicesTests : IDisposable
    {
        /// <summary>The frame's side: its container and the events the DTM tells it, in order.</summary>
        private class Frame : IFdtContainer, IDtmEvents, IFdtActiveX2
        {
            /// <summary>The button the user presses in a dialog the DTM opens (none: no dialog is shown), and the rows it listed.</summary>
            public string Answer;
            public readonly List<string> Listed = new List<string>();
            public ProductDtm Dtm;

            public bool OpenDialogActiveXControlRequest(string systemTag, string functionCall)
            {
                if (Answer == null)
                {
                    return false;
                }
                using (global::TechnologicalKernel.Functions.HMIActiveX screen = new global::TechnologicalKernel.Functions.HMIActiveX())
                {
                    Assert.True(((IDtmActiveXControl)screen).Init("dialog1", functionCall, Dtm));
                    Listed.AddRange(screen.Controls.Find("modifiedParametersListView", true).OfType<ListView>().SelectMany(list => list.Items.Cast<ListViewItem>())
                        .Select(row => string.Join(" ", row.SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Select(cell => cell.Text))));
                    ((Button)screen.Controls.Find(Answer, true).Single()).PerformClick();
                    Assert.True(((IDtmActiveXControl)screen).PrepareToRelease());
                    screen.OnReadyToRelease();
                }
                return true;
            }

            public readonly BlockingCollection<string> Events = new BlockingCollection<string>();
            public bool SaveRequest(string systemTag) { return true; }
            public bool LockDataSet(string systemTag) { return true; }
            public bool UnlockDataSet(string systemTag) { return true; }
            public void OnFunctionChanged(string systemTag) { }
            public void OnParameterChanged(string systemTag, string parameter) { }
            public void OnErrorMessage(string systemTag, string errorMessage) { Events.Add("Error " + errorMessage); }
            public readonly global::System.Threading.ManualResetEventSlim Offline = new global::System.Threading.ManualResetEventSlim(true);
            public void OnOnlineStateChanged(string systemTag, bool onlineState) { if (onlineState) { Offline.Reset(); } else { Offline.Set(); } }
            public void OnInvokedFunctionFinished(string invokeId, bool success) { Events.Add("OnInvokedFunctionFinished " + invokeId + " " + success); }
            public void OnApplicationClosed(string invokeId) { }
            public void OnUploadFinished(string invokeId, bool success) { Events.Add("OnUploadFinished " + invokeId + " " + success); }
            public void OnDownloadFinished(string invokeId, bool success) { Events.Add("OnDownloadFinished " + invokeId + " " + success); }

            /// <summary>The next event told whose text starts so (the others are skipped).</summary>
            public string Next(string start)
            {
                string told;
                do
                {
                    Assert.True(Events.TryTake(out told, 20000), "no " + start);
                }
                while (!told.StartsWith(start, StringComparison.Ordinal));
                return told;
            }
        }

        private const string DeviceType =
            "<FDT xmlns=\"x-schema:DTMDeviceTypesSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><DtmDeviceType>" +
            "<fdt:VersionInformation name=\"Drive\" vendor=\"Zallanex Electric\" version=\"1.0\" date=\"2026-12-10\"/></DtmDeviceType></FDT>";

        private const string DrivePath = "MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D414|ATB#Value";
        private const ushort DriveRegister = 101;

        private readonly string files = Path.Combine(Path.GetTempPath(), "OnlineServicesTests" + Guid.NewGuid().ToString("N"));
        private readonly RegisterTable registers = new RegisterTable();
        private readonly StringWriter deviceLog = new StringWriter();
        private readonly TextWriter log;
        private readonly ModbusServer device;
        private readonly Frame frame = new Frame();
        private readonly ProductDtm dtm = new ProductDtm();

        public OnlineServicesTests()
        {
            string repository = Path.Combine(Path.GetDirectoryName(typeof(OnlineServicesTests).Assembly.Location), "../../../..");
            new ProductDataBaseAccess().AddPropertiesFromFile(Path.Combine(repository, "src/TechnologicalKernel/data/DriveDtm.ps3db"));
            foreach (string model in Directory.GetFiles(Path.Combine(repository, "src/AladdinSystemServices/data/Models"), "*.PM.xml"))
            {
                registers.Seed(model);
            }
            device = new ModbusServer(registers, new Dictionary<byte, string> { { 0x00, "Zallanex Electric" }, { 0x01, "TPRBCEIP" }, { 0x02, "V1.0" }, { 0x80, "2.0.0" } },
                files, 0, log = TextWriter.Synchronized(deviceLog));
            ((UCOMIPersistPropertyBag)dtm).InitNew();
            frame.Dtm = dtm;
            Assert.True(dtm.Environment("DTM1", frame));
            Assert.True(dtm.InitNew(DeviceType));
        }

        public void Dispose()
        {
            // The drive's firmware check, started when it connected, ends first: once ended it writes the day's check, which the next test's check would read.
            TopologyTests.WaitForTheFirmwareCheck(Kernel);
            dtm.PrepareToReleaseCommunication();
            frame.Offline.Wait(5000);
            dtm.ReleaseCommunication();
            dtm.PrepareToRelease();
            device.Dispose();
            if (Directory.Exists(files))
            {
                Directory.Delete(files, true);
            }
        }

        private static void CloseDialogs()
        {
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
            {
                box.BeginInvoke(new Action(box.Close));
            }
        }

        /// <summary>
        /// Online with the topology D001, D002 and a switch, the device holding the project's own configuration files.
        /// </summary>
        private void GoOnlineWithTheProjectsFilesOnTheDevice()
        {
            GoOnline();
            TopologyTests.WaitForTheFirmwareCheck(Kernel);
            TopologyTests.EditTopology(dtm, "D001", "D002", "Switch");
            DtmCommonShared.Common.ContextFileHelper context = new DtmCommonShared.Common.ContextFileHelper(Kernel);
            string folder = Path.Combine(files, "usr/active/config");
            Ionic.Zip.ZipFile.Read(new MemoryStream(context.GetDataForDownload())).ExtractAll(folder);
            File.WriteAllBytes(Path.Combine(folder, "IPCL-NG.cfg"), context.CreateInspConfigFile());
        }

        /// <summary>Hands the DTM the frame's channel: without a topology, it identifies the device, creates its topology and goes online.</summary>
        private void GoOnline()
        {
            using (new System.Threading.Timer(delegate { CloseDialogs(); }, null, 100, 100))
            {
                Assert.True(dtm.SetCommunication(new CommunicationChannel(device.Port)));
            }
        }

        private IKernel Kernel
        {
            get { return (IKernel)typeof(DtmWrapper).GetField("archiLayer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dtm); }
        }

        private IslandSystem System
        {
            get { return Kernel.ElementsProvider.GetElement<IslandSystem>("ALADDIN#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice"); }
        }

        private ushort Register(ushort address)
        {
            ushort[] values;
            Assert.True(registers.Read(this, address, 1, out values));
            return values[0];
        }

        [Fact]
        public void DownloadWritesTheEditedParametersToTheDevice()
        {
            GoOnline();
            // An edit applied (in blocked mode, an edit not yet applied has the download ask the user first).
            System.SubDevices["DEV#Drive"].ParametersManager.GetAttribute(DrivePath).ChangeFromString(this, "230", true);

            Assert.True(dtm.DownloadRequest("download1", ""));
            Assert.Equal("OnDownloadFinished download1 True", frame.Next("OnDownloadFinished"));
            Assert.Equal(0, Register(DriveRegister));
        }

        [Fact]
        public void DownloadWritesTheConfigurationOfTheAvatarsAndDevicesNotWhatTheyReport()
        {
            GoOnline();
            TopologyTests.WaitForTheFirmwareCheck(Kernel);
            TopologyTests.EditTopology(dtm, "D001", "D002", "Switch");
            // The writes the device has logged when the download marks the file transfer in progress and when it ends (the device
            // view's polling, 006 DiagnosticService, waits while it is in progress).
            Func<int[]> writes = () => Regex.Matches(deviceLog.ToString(), @" write (\d+):").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToArray();
            List<string> marked = new List<string>();
            System.ExtraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#FileTransferInProgress").ValueChanged +=
                (sender, attribute) => { lock (log) { marked.Add(attribute.AsBoolean() + " " + writes().Length); } };
            int before = writes().Length;

            Assert.True(dtm.DownloadRequest("download1", ""));
            Assert.Equal("OnDownloadFinished download1 True", frame.Next("OnDownloadFinished"));
            int[] written = writes();
            Assert.Equal(new[] { "True " + before, "False " + written.Length }, marked);
            // The drive's and the avatars' settings (101: D414, 158: D624, 1001: D164) are written; not the drive's serial number
            // (100), voltage dips and swells (156-157), forced mode and safe stop states (123-133), the VIM's and the switch's
            // identification, diagnostics, inputs and outputs (500-614), the avatars' diagnostics, control, forced mode and
            // monitoring (1032-1098), energies and powers (1100-1107), trip flags (1108), PV input levels (1151-1155), inputs and
            // outputs (1182-1187).
            Assert.Contains(101, written);
            Assert.Contains(158, written);
            Assert.Contains(1001, written);
            Assert.DoesNotContain(written, a => a == 100 || (a >= 123 && a <= 133) || a == 156 || a == 157 || (a >= 500 && a <= 614)
                || (a >= 1032 && a <= 1098) || (a >= 1100 && a <= 1108) || (a >= 1151 && a <= 1155) || (a >= 1182 && a <= 1187));
        }

        [Fact]
        public void OnlineTheActionAreasApplyWritesTheEditedSettingToTheDevice()
        {
            GoOnline();
            TopologyTests.WaitForTheFirmwareCheck(Kernel);
            // A setting of the drive edited in the device view (blocked mode: it waits for Apply), then the action area's Apply.
            global::ParametersManager.Valorizations.Attributes.IAttribute setting = System.SubDevices["DEV#Drive"].ParametersManager.GetAttribute(DrivePath);
            Assert.True(setting.ChangeFromString(this, "500"));
            frame.Answer = "buttonOK";

            Assert.Equal(true, System.ExecuteSynchronousDeviceService("ApplyActionService", null)[0]);
            Assert.Equal(3, Register(DriveRegister));
            Assert.Equal("500", setting.PersistedValueAsString());
        }

        [Fact]
        public void OnlineTheApplyShowsTheValuesItWillWriteAndItsCancelWritesNothing()
        {
            GoOnline();
            TopologyTests.WaitForTheFirmwareCheck(Kernel);
            Assert.True(System.SubDevices["DEV#Drive"].ParametersManager.GetAttribute(DrivePath).ChangeFromString(this, "500"));
            frame.Answer = "buttonCancel";

            System.ExecuteSynchronousDeviceService("ApplyActionService", null);
            Assert.Equal(1, Register(DriveRegister));
            Assert.Contains("Island main voltage 380-415 V 500 V", frame.Listed);
        }

        [Fact]
        public void OnlineTheApplyWritesAnAvatarsSetting()
        {
            // An L003 avatar in the drive's slot 1, its thermal overload trip D534 edited, then the action area's Apply.
            TopologyTests.CreateTopology(dtm, "L003");
            GoOnline();
            TopologyTests.WaitForTheFirmwareCheck(Kernel);
            Assert.True(System.SubDevices["DEV#Drive"].SubDevices["DEV#Drive$DEV#Slot1"].ParametersManager
                .GetAttribute("MDL#DeviceParameters|CFG#LPRTHOVERLOAD|PRM#D534|ATB#Value").ChangeFromString(this, "1"));
            frame.Answer = "buttonOK";

            Assert.Equal(true, System.ExecuteSynchronousDeviceService("ApplyActionService", null)[0]);
            Assert.Contains("Thermal overload trip 0 1", frame.Listed);
            Assert.Equal(1, Register(1142));
        }

        [Fact]
        public void InInchesTheIslandTabShowsTheMaximumWidthInInchesAndTheInchesTypedAreAppliedInMillimetres()
        {
            GoOnline();
            TopologyTests.WaitForTheFirmwareCheck(Kernel);
            global::TechnologicalKernel.Functions.HMIActiveX screen = DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests.OpenDeviceView(dtm);
            Func<global::DtmCommonPanels.Common.DtmParameterUserControl> width = () => DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests
                .Find<global::DtmCommonPanels.Common.DtmParameterUserControl>(screen).FirstOrDefault(control => control.LinkedParameterName == "D417");
            DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests.WaitFor(() => width() != null && width().Unit == "mm");
            // The unit customization's length in inches (as its dialog's OK sets it): the island tab's maximum width D417 follows, then is typed in inches.
            global::ParametersManager.Architecture.IParametersManagerPort drive = System.SubDevices["DEV#Drive"].ParametersManager;
            Assert.True(drive.GetAttribute("MDL#DeviceParameters|CFG#UnitCustomization|PRM#UnitLength|ATB#Value").ChangeFromString(this, "in", true));
            DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests.WaitFor(() => width().Unit == "in");
            Assert.Equal("39", width().Value);
            DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests.Edit(width(), "47");
            frame.Answer = "buttonOK";

            System.ExecuteSynchronousDeviceService("ApplyActionService", null);
            Assert.Contains("Maximum width 39 in 47 in", frame.Listed);
            Assert.Equal(1194, Register(103));
            global::DriveDtm.Tests.TechnologicalKernel.DtmWrapperTests.AnswerTheMessage("No");
            Assert.True(((IDtmActiveXControl)screen).PrepareToRelease());
            screen.OnReadyToRelease();
        }

        [Fact]
        public void DownloadToAnotherDriveThanTheProjectsIsRefused()
        {
            GoOnline();
            // The project's drive is now another firmware version than the device's.
            System.ParametersManager.GetAttribute("MDL#Topology|CFG#System_Current|CFG#Drive_Current|PRM#Drive_Identification|ATB#Drive_Firmware Version")
                .ChangeFromString(this, "V2.0", true);
            System.SubDevices["DEV#Drive"].ParametersManager.GetAttribute(DrivePath).ChangeFromString(this, "230", true);

            Assert.True(dtm.DownloadRequest("download1", ""));
            Assert.Equal("OnDownloadFinished download1 False", frame.Next("OnDownloadFinished"));
            Assert.Equal(1, Register(DriveRegister));
        }

        [Fact]
        public void ADtmWithoutATopologyOutOfEditingModeGivesTheFrameBackItsChannelCall()
        {
            // Another DTM of the project, out of editing mode (its functions suspended): it cannot identify the device.
            Frame other = new Frame();
            ProductDtm locked = new ProductDtm();
            ((UCOMIPersistPropertyBag)locked).InitNew();
            Assert.True(locked.Environment("DTM2", other));
            Assert.True(locked.InitNew(DeviceType));
            IKernel kernel = (IKernel)typeof(DtmWrapper).GetField("archiLayer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(locked);
            kernel.ElementsProvider.GetElement<IslandSystem>("ALADDIN#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice").ExtraDataParametersManager
                .GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#EditingMode").ChangeFrom(this, false);

            global::System.Threading.Thread setCommunication = new global::System.Threading.Thread(() => locked.SetCommunication(new CommunicationChannel(device.Port))) { IsBackground = true };
            setCommunication.Start();
            Assert.True(setCommunication.Join(20000), "SetCommunication did not return");

            locked.PrepareToReleaseCommunication();
            other.Offline.Wait(5000);
            locked.ReleaseCommunication();
            Assert.True(locked.PrepareToRelease());
        }

        [Fact]
        public void DownloadWhileOfflineIsRefused()
        {
            Assert.False(dtm.DownloadRequest("download1", ""));
            Assert.Contains("Download not allowed", frame.Next("Error"));
        }

        [Fact]
        public void UploadReadsTheDevicesConfigurationAndTellsTheFrameItsEnd()
        {
            GoOnline();
            // The device holds the island's configuration files, as the project's own (its context and island configuration
            // file), the island's Ethernet setting D235 changed on the device.
            DtmCommonShared.Common.ContextFileHelper context = new DtmCommonShared.Common.ContextFileHelper(Kernel);
            string folder = Path.Combine(files, "usr/active/config");
            Ionic.Zip.ZipFile.Read(new MemoryStream(context.GetDataForDownload())).ExtractAll(folder);
            File.WriteAllText(Path.Combine(folder, "IPCL-NG.cfg"), Regex.Replace(
                global::System.Text.Encoding.UTF8.GetString(context.CreateInspConfigFile()), "id=\"D235\" value=\"[^\"]*\"", "id=\"D235\" value=\"1\""));

            Assert.True(dtm.UploadRequest("upload1", ""));
            // The drive's upload (UploadDevice, run by the system's UploadSystem) reads the island's configuration files from the device.
            Assert.Equal("OnUploadFinished upload1 True", frame.Next("OnUploadFinished"));
            Assert.Contains("/usr/active/config/Context.xml", deviceLog.ToString());
            Assert.Equal("1", System.SubDevices["DEV#Drive"].ParametersManager.GetAttribute("MDL#DeviceParameters|CFG#COMM.ETHERNET|PRM#D235|ATB#Value").AsString());
        }

        [Fact]
        public void TheIslandStatesAnUploadSetsAreAppliedWithItsEditsAndSavedWithTheProject()
        {
            GoOnline();
            DtmCommonShared.Common.ContextFileHelper context = new DtmCommonShared.Common.ContextFileHelper(Kernel);
            string folder = Path.Combine(files, "usr/active/config");
            Ionic.Zip.ZipFile.Read(new MemoryStream(context.GetDataForDownload())).ExtractAll(folder);
            File.WriteAllBytes(Path.Combine(folder, "IPCL-NG.cfg"), context.CreateInspConfigFile());
            Assert.True(dtm.UploadRequest("upload1", ""));
            Assert.Equal("OnUploadFinished upload1 True", frame.Next("OnUploadFinished"));

            // The device view closed, the user applies the values the upload set; a DTM loaded from the project has its island configured.
            global::TechnologicalKernel.Functions.HMIActiveX screen = DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests.OpenDeviceView(dtm);
            global::DriveDtm.Tests.TechnologicalKernel.DtmWrapperTests.AnswerTheMessage("Yes");
            Assert.True(((IDtmActiveXControl)screen).PrepareToRelease());
            screen.OnReadyToRelease();
            var saved = new global::DriveDtm.Tests.TechnologicalKernel.DtmWrapperTests.PropertyBag();
            ((UCOMIPersistPropertyBag)dtm).Save(saved, true, true);
            ProductDtm loaded = new ProductDtm();
            ((UCOMIPersistPropertyBag)loaded).Load(saved, null);
            Assert.True(loaded.Environment("DTM2", new global::DriveDtm.Tests.TechnologicalKernel.DtmWrapperTests.Frame()));
            Assert.True(loaded.SetLanguage(1033));
            Assert.True(DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests.ExtraData(loaded).GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#AVATAR_CONFIGURED").AsBoolean());
            Assert.True(loaded.PrepareToRelease());
        }

        [Fact]
        public void AfterAnUploadTheIslandTabListsTheDriveOnceAndNoVim()
        {
            // The device holds the project's own files: its context file lists the drive's device (position 1, its reference) in
            // the system avatar and the switch in D002.
            GoOnlineWithTheProjectsFilesOnTheDevice();
            Assert.True(dtm.UploadRequest("upload1", ""));
            Assert.True(DriveDtm.Tests.AladdinDriveFunctionServices.FunctionServicesTests.Answer("Topology mismatch", "Yes"));
            Assert.Equal("OnUploadFinished upload1 True", frame.Next("OnUploadFinished"));
            Assert.Equal("TPRBCEIP", System.SubDevices["DEV#Drive"].ParametersManager.GetAttribute("MDL#DeviceParameters|CFG#INFORMATION|PRM#D11|ATB#Value").AsString());

            global::TechnologicalKernel.Functions.HMIActiveX screen = DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests.OpenDeviceView(dtm);
            Form window = new Form();
            window.Controls.Add(screen);
            window.Show();
            DataGridView grid = DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests.Find<DataGridView>(screen).First(control => control.Name == "billOfMaterialGridView");
            Func<string[]> listed = () => grid.Rows.Cast<DataGridViewRow>()
                .Select(row => (DtmCommonShared.BillOfMaterial)row.DataBoundItem).Select(bom => bom.Position + " " + bom.SlotId + " " + bom.Reference).ToArray();
            // The drive's row with its reference, then a third row if one comes.
            DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests.WaitFor(() => listed().Any(row => row.EndsWith("TPRBCEIP")));
            DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests.WaitFor(() => listed().Length > 2);
            Assert.Equal(new[] { "1  TPRBCEIP", "2 DEV#Drive$DEV#Slot3 " }, listed());
            global::DriveDtm.Tests.TechnologicalKernel.DtmWrapperTests.AnswerTheMessage("No");
            Assert.True(((IDtmActiveXControl)screen).PrepareToRelease());
            screen.OnReadyToRelease();
            window.Close();
        }

        [Fact]
        public void AnUploadOverAnotherMountingDirectionEndsWithTheDevicesOne()
        {
            // The device holds the project's own files, its mounting direction D523 (104) Vertical, the project's Horizontal.
            GoOnlineWithTheProjectsFilesOnTheDevice();
            registers.Write(this, 104, new ushort[] { 1 });

            Assert.True(dtm.UploadRequest("upload1", ""));
            Assert.True(DriveDtm.Tests.AladdinDriveFunctionServices.FunctionServicesTests.Answer("Topology mismatch", "Yes"));
            // The slots' devices the upload replaced no longer answer the drive's D523 read after it: no error, the frame told its end.
            Assert.Equal("OnUploadFinished upload1 True", frame.Next("OnUploadFinished"));
            Assert.Equal("Vertical", System.SubDevices["DEV#Drive"].ParametersManager.GetAttribute("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D523|ATB#Value").AsString());
        }
    

        [Fact]
        public void ACounterResetIsWrittenToTheAvatarsRegister()
        {
            // The topology as the user creates it: a D001 avatar in the drive's slot 2 (005's avatar topology holds it).
            TopologyTests.CreateTopology(dtm);
            GoOnline();
            // The avatar counters panel's presenter, as the GUI manager creates it for the avatar's panel.
            FunctionalBusinessPresenter presenter = (FunctionalBusinessPresenter)Activator.CreateInstance(
                typeof(DtmCommonPresenter.Common.DtmCommonBusinessPresenter).Assembly.GetType("DtmCommonPresenter.Diagnostics.AvatarCountersPresenter"), true);
            presenter.SetKernel(Kernel);
            Assert.True(presenter.InitializePresenter("AvatarCounters"));
            presenter.SetPropertyValue("AvatarCounters", "CLIENT_OWNER_ID", "DEV#Drive$DEV#Slot2");
            presenter.SetPropertyValue("AvatarCounters", "DATA_SOURCE_ID", "Diagnostic.TripCounters");

            presenter.TreatCurrentRequest(new PerformActionRqst("AvatarCounters") { ActionId = "ResetCounter", Arguments = "Warning" });
            presenter.TreatCurrentRequest(new PerformActionRqst("AvatarCounters") { ActionId = "SystemAvatarResetCounter", Arguments = "SystemWarningsCntrRstCmd" });

            Assert.Equal((ushort)DtmCommonShared.Commands.RstCmd.WRN, Register(1188));
            Assert.Equal((ushort)DtmCommonShared.Commands.CntrResetCmd.RESET_WARNING, Register(1189));
            presenter.ReleasePresenter();
        }
    

        [Fact]
        public void WhileOnlineTheDiagnosticsKeepTheAvatarsRegistersUpToDate()
        {
            // The island's avatars as 005's parameters manager registers them: the D001 avatar of the drive's slot 2.
            TopologyTests.CreateTopology(dtm);
            GoOnline();
            // The DTM's screen is shown (the device view says so): the drive's diagnostics read the device while it is.
            System.ExtraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DtmGuiVisible").ChangeFrom(this, true);
            global::ParametersManager.Valorizations.Attributes.IAttribute value = System.SubDevices["DEV#Drive"].SubDevices["DEV#Drive$DEV#Slot2"].ParametersManager
                .GetAttribute("MDL#DeviceParameters|CFG#RegParamConfig|PRM#Parameter_452|ATB#Value");

            // The device's register changes (its own doing): the DTM's value follows.
            Assert.True(registers.Write(this, 452, new ushort[] { 77 }));
            DateTime end = DateTime.Now.AddSeconds(10);
            while (value.AsString() != "77" && DateTime.Now < end)
            {
                global::System.Threading.Thread.Sleep(100);
            }
            Assert.Equal("77", value.AsString());
        }
    

        [Fact]
        public void TheSynchronizationBarShowsWhetherTheDeviceHoldsTheProjectsConfigurationWhileConnected()
        {
            GoOnline();
            AladdinDtmKernelPresenters.SynchronizationStatus.SynchronizationStatusBusinessPresenter presenter =
                new AladdinDtmKernelPresenters.SynchronizationStatus.SynchronizationStatusBusinessPresenter();
            presenter.SetKernel(Kernel);
            BlockingCollection<string> shown = new BlockingCollection<string>();
            presenter.BusinessEventOccured += messages =>
            {
                foreach (global::UIMessagesLibrary.UISpecificMessages.EventInfo info in messages.OfType<global::UIMessagesLibrary.UISpecificMessages.EventInfo>().Where(e => e.InfoId == "OnSynchronizationChanged"))
                {
                    shown.Add((string)((object[])info.Value)[1]);
                }
            };
            Func<string, bool> shows = label =>
            {
                string told;
                while (shown.TryTake(out told, 10000))
                {
                    if (told == label) return true;
                }
                return false;
            };
            Assert.True(presenter.InitializePresenter("DeviceView.SynchronizationStatusPanel"));
            // The DTM's screen is shown: the drive's configuration check compares the project's summary file with the device's,
            // which holds none.
            System.ExtraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DtmGuiVisible").ChangeFrom(this, true);
            Assert.True(shows("Non synchronized"));

            // The device now holds the project's configuration (its summary file, as the device lists the files it holds).
            byte[] summary;
            new DtmCommonShared.Common.ContextFileHelper(Kernel).BuildSummaryFileHash(out summary);
            Directory.CreateDirectory(Path.Combine(files, "usr/active/config"));
            File.WriteAllBytes(Path.Combine(files, "usr/active/config/Summary.xml"), summary);
            Assert.True(shows("Synchronized"));

            // The frame's Disconnect (function 6).
            Assert.True(dtm.InvokeFunctionRequest("disconnect1", "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" " +
                "xmlns:fct=\"x-schema:DTMFunctionsSchema.xml\"><FDTFunctionCall fct:functionId=\"6\"/></FDT>"));
            Assert.True(shows("Not connected"));
            presenter.ReleasePresenter();
        }

        /// <summary>
        /// The update server stand-in, reached as this process's HTTP proxy (its certificate, the one server this process trusts
        /// besides the machine's).
        /// </summary>
        internal static IDisposable UpdateServerAsProxy()
        {
            string repository = Path.Combine(Path.GetDirectoryName(typeof(OnlineServicesTests).Assembly.Location), "../../../..");
            global::System.Security.Cryptography.X509Certificates.X509Certificate2 certificate = UpdateServer.Server.CreateCertificate("www.update.example");
            UpdateServer.Server server = new UpdateServer.Server(Path.Combine(repository, "stubs/UpdateServer/Site"), "www.update.example", certificate, 0, TextWriter.Null);
            global::System.Net.IWebProxy proxy = global::System.Net.WebRequest.DefaultWebProxy;
            global::System.Net.WebRequest.DefaultWebProxy = new global::System.Net.WebProxy("127.0.0.1", server.Port);
            global::System.Net.ServicePointManager.ServerCertificateValidationCallback = (sender, presented, chain, errors) =>
                errors == global::System.Net.Security.SslPolicyErrors.None || presented.GetCertHashString() == certificate.GetCertHashString();
            return new Restore(delegate
            {
                global::System.Net.ServicePointManager.ServerCertificateValidationCallback = null;
                global::System.Net.WebRequest.DefaultWebProxy = proxy;
                server.Dispose();
            });
        }

        private class Restore : IDisposable
        {
            private readonly Action restore;
            public Restore(Action restore) { this.restore = restore; }
            public void Dispose() { restore(); }
        }

        [Fact]
        public void ConnectedTheDriveChecksItsFirmwarePackageAgainstTheServersCatalogue()
        {
            // The check is made once a day: the day's check not made yet.
            File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Zallanex Electric/TeSys_island/CheckFirmware"));
            Func<string, string> states = id => System.ExtraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#" + id).AsString();
            using (UpdateServerAsProxy())
            {
                // Connecting, the drive (its BeforeConnectedMode) starts its firmware check.
                GoOnline();
                for (int wait = 0; wait < 400 && states("NewFirmwareAvailable") != "True"; wait++)
                {
                    global::System.Threading.Thread.Sleep(50);
                }
            }

            Assert.Equal("2.0.0", states("DevicePackageNumber"));
            Assert.Equal("2.1.0", states("NewPackageNumber"));
            Assert.Equal("True", states("NewFirmwareAvailable"));
        }

        [Fact]
        public void TheFirmwareUpdateDownloadsThePackageAndWritesItToTheDevice()
        {
            GoOnline();
            TopologyTests.WaitForTheFirmwareCheck(Kernel);
            string downloaded = Path.Combine(Path.GetTempPath(), "CyneTro/Packages/ZIP/TeSysIslandFirmware_2.1.0");
            if (Directory.Exists(downloaded))
            {
                Directory.Delete(downloaded, true);
            }
            using (UpdateServerAsProxy())
            {
                // The firmware update dialog's presenter, as the GUI manager creates it for the dialog.
                FirmwareUpdateDialogPresenter presenter = new FirmwareUpdateDialogPresenter();
                presenter.SetKernel(Kernel);
                Assert.True(presenter.InitializePresenter("FirmwareUpdateDialog"));
                presenter.TreatCurrentExternalRequest(new PerformActionRqst("FirmwareUpdateDialog") { ActionId = "SYNC_WITH_SERVER" });
                List<FirmwarePackage> packages = (List<FirmwarePackage>)((GetInfoRsp)presenter.TreatCurrentExternalRequest(
                    new GetInfoRqst("FirmwareUpdateDialog") { InfoId = "GetFirmWarePackages" })).Value;
                Assert.Equal("2.1.0", packages.Single().PackageVersion);
                // Newer than the device's package (read by the drive's firmware check when it connected): an update, which the dialog allows.
                Assert.Equal(FirmwareUpdateOption.Update, packages[0].UpdateOption);

                UiResponseMessage updated;
                using (new global::System.Threading.Timer(delegate { CloseDialogs(); }, null, 100, 100))
                {
                    updated = presenter.TreatCurrentExternalRequest(new PerformActionRqst("FirmwareUpdateDialog")
                    {
                        ActionId = "UPDATE_FIRMWARE",
                        Arguments = new object[] { packages[0], true }
                    });
                }
                presenter.ReleasePresenter();

                Assert.True(((PerformActionRsp)updated).Success);
            }
            Directory.Delete(downloaded, true);
            Assert.True(File.Exists(Path.Combine(files, "usr/update/dlvpkg/TeSysIsland_2.1.0.sedp")));
            Assert.Equal(1, Register(RegisterTable.PackageValidationStatus));
        }

        /// <summary>A device's log that disconnects the device as it validates a firmware package, before it answers.</summary>
        private sealed class DisconnectingAtTheValidation : StringWriter
        {
            public ModbusServer Device;

            public override void WriteLine(string value)
            {
                base.WriteLine(value);
                if (value.Contains(" package "))
                {
                    Device.Dispose();
                }
            }
        }

        [Fact]
        public void TheFirmwareUpdateEndsAndFailsWhenTheDeviceDisconnectsDuringItsValidation()
        {
            DisconnectingAtTheValidation disconnecting = new DisconnectingAtTheValidation();
            using (disconnecting.Device = new ModbusServer(registers, new Dictionary<byte, string> { { 0x00, "Zallanex Electric" }, { 0x01, "TPRBCEIP" }, { 0x02, "V1.0" }, { 0x80, "2.0.0" } },
                files, 0, disconnecting))
            using (UpdateServerAsProxy())
            {
                using (new global::System.Threading.Timer(delegate { CloseDialogs(); }, null, 100, 100))
                {
                    Assert.True(dtm.SetCommunication(new CommunicationChannel(disconnecting.Device.Port)));
                }
                TopologyTests.WaitForTheFirmwareCheck(Kernel);
                FirmwareUpdateDialogPresenter presenter = new FirmwareUpdateDialogPresenter();
                presenter.SetKernel(Kernel);
                Assert.True(presenter.InitializePresenter("FirmwareUpdateDialog"));
                presenter.TreatCurrentExternalRequest(new PerformActionRqst("FirmwareUpdateDialog") { ActionId = "SYNC_WITH_SERVER" });
                FirmwarePackage package = ((List<FirmwarePackage>)((GetInfoRsp)presenter.TreatCurrentExternalRequest(
                    new GetInfoRqst("FirmwareUpdateDialog") { InfoId = "GetFirmWarePackages" })).Value).Single();

                // The package is written, the device gone as it validates it: the update ends (failed) instead of polling forever.
                UiResponseMessage updated = null;
                global::System.Threading.Thread update = new global::System.Threading.Thread(() => updated = presenter.TreatCurrentExternalRequest(
                    new PerformActionRqst("FirmwareUpdateDialog") { ActionId = "UPDATE_FIRMWARE", Arguments = new object[] { package, true } })) { IsBackground = true };
                using (new global::System.Threading.Timer(delegate { CloseDialogs(); }, null, 100, 100))
                {
                    update.Start();
                    Assert.True(update.Join(60000));
                }
                presenter.ReleasePresenter();

                Assert.False(((PerformActionRsp)updated).Success);
                Assert.True(File.Exists(Path.Combine(files, "usr/update/dlvpkg/TeSysIsland_2.1.0.sedp")));
            }
            Directory.Delete(Path.Combine(Path.GetTempPath(), "CyneTro/Packages/ZIP/TeSysIslandFirmware_2.1.0"), true);
        }

        /// <summary>The value of an attribute once it reads so (or the last value read, after 5 s).</summary>
        private static string Awaited(global::ParametersManager.Valorizations.Attributes.IAttribute attribute, string expected)
        {
            for (int wait = 0; wait < 100 && attribute.AsString() != expected; wait++)
            {
                global::System.Threading.Thread.Sleep(50);
            }
            return attribute.AsString();
        }

        [Fact]
        public void RefreshConfigurationReadsTheDrivesConfigurationFromTheDevice()
        {
            GoOnline();
            // The DTM's screen is shown: its configuration check finds the project's configuration not the device's, which enables the refresh.
            System.ExtraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DtmGuiVisible").ChangeFrom(this, true);
            string refresh = "functionId=\"8\" name=\"RefreshConfiguration\" enabled=\"true\"";
            for (int wait = 0; wait < 100 && !dtm.GetFunctions("").Contains(refresh); wait++)
            {
                global::System.Threading.Thread.Sleep(50);
            }
            Assert.True(registers.Write(this, DriveRegister, new ushort[] { 0 }));

            Assert.True(dtm.InvokeFunctionRequest("refresh1", "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" " +
                "xmlns:fct=\"x-schema:DTMFunctionsSchema.xml\"><FDTFunctionCall fct:functionId=\"8\"/></FDT>"));
            Assert.Equal("OnInvokedFunctionFinished refresh1 True", frame.Next("OnInvokedFunctionFinished"));
            Assert.Equal("230", Awaited(System.SubDevices["DEV#Drive"].ParametersManager.GetAttribute(DrivePath), "230"));
        }

        [Fact]
        public void AFaultTheDeviceReportsShowsInTheDeviceViewsAlarmAndFaultStatus()
        {
            GoOnline();
            System.ExtraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DtmGuiVisible").ChangeFrom(this, true);
            // The device view's alarm and fault status panel's presenter, as the GUI manager creates it.
            GUIDeviceLibrary.AlarmAndFaultStatusPanel.AlarmFaultStatusBusinessPresenter presenter = new GUIDeviceLibrary.AlarmAndFaultStatusPanel.AlarmFaultStatusBusinessPresenter();
            presenter.SetKernel(Kernel);
            Assert.True(presenter.InitializePresenter("DeviceView.AlarmFaultStatusPanel"));
            global::ParametersManager.Valorizations.Attributes.IAttribute fault = System.ExtraDataParametersManager.GetAttribute("MDL#ExtraDataPM|CFG#AlarmAndFaultStatus|ATB#FaultLabel");

            // The drive trips (its trip register), which its diagnostics read.
            Assert.True(registers.Write(this, 453, new ushort[] { 5 }));
            Assert.Equal("Fault", Awaited(fault, "Fault"));
            object[] info = (object[])((GetInfoRsp)presenter.TreatCurrentRequest(new GetInfoRqst("DeviceView.AlarmFaultStatusPanel") { InfoId = "AlarmFaultInfo" })).Value;
            Assert.Equal(new object[] { "Fault", "" }, new[] { info[0], info[3] });
            presenter.ReleasePresenter();
        }

        [Fact]
        public void ATopologyAppliedOnlineKeepsTheConnection()
        {
            GoOnline();
            TopologyTests.WaitForTheFirmwareCheck(Kernel);
            global::ParametersManager.Valorizations.Attributes.IAttribute synchronized =
                System.ExtraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Synchronized|ATB#value");

            // Function 2's dialog applied again and again: the kernel loads the devices' modules (its exchanges with the frame
            // held back meanwhile) while the drive's presence check reads the device.
            for (int apply = 0; apply < 6; apply++)
            {
                TopologyTests.EditTopology(dtm, apply % 2 == 0 ? new[] { "D001", "Switch", "D002" } : new[] { "D002", "Switch", "D001" });
                global::System.Threading.Thread.Sleep(300);
            }

            Assert.Equal("YES", synchronized.AsString());
            Assert.DoesNotContain(frame.Events.ToArray(), told => told.Contains("lost"));
            Assert.DoesNotContain("write 20026", deviceLog.ToString());
        }
    }
}
