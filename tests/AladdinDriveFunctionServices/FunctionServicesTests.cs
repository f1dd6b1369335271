/*
 * Runs the drive DTM's functions the way an FDT frame and its user would, and checks what each
 * function leaves behind: register values on a Modbus server the DTM is connected to, files
 * written to a temporary desktop, or the values of parameter attributes. Each test starts a DTM,
 * gives it a topology or a communication channel, and calls a function by name through Invoke. It
 * then answers the function's dialogs in the order the function opens them, waits for the frame's
 * finish report, and releases the DTM. OnForm and its wrappers find the message boxes and file
 * dialogs the function opens on its own thread. The two frame classes handle the dialogs the DTM
 * asks the frame to host, and Desktop sends file output to a folder the test owns.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Device;
using ArchitectureLayer.Architecture;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using DtmCommonShared;
using FdtFrame;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;
using ParametersManager.Architecture;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using Xunit;

namespace DriveDtm.Tests.AladdinDriveFunctionServices
{
    /// <summary>
    /// The drive's functions (001), once a topology holds the drive: listed to the frame with the states 005 gives them
    /// offline, and run as the frame runs a function.
    /// </summary>
    public class FunctionServicesTests
    {
        /// <summary>Waits for the form the function shows in its thread, and acts on it in the form's thread as the user does.</summary>
        private static bool OnForm(Func<Form, bool> which, Action<Form> act)
        {
            // Polls at most 100 times with a 50 ms sleep between tries, so a form that never
            // appears costs about five seconds and makes the method return false.
            for (int i = 0; i < 100; i++)
            {
                // Application.OpenForms lists the open forms of every UI thread, which includes
                // the dialog the function shows on its own thread; the first form that matches is
                // the one acted on.
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(which);
                if (form != null)
                {
                    // Invoke runs the action on the thread that owns the form and blocks until it
                    // returns, so the dialog is closed or clicked before the caller goes on.
                    form.Invoke(new MethodInvoker(() => act(form)));
                    return true;
                }
                // The form may not be open yet, because the function opens it asynchronously after
                // the call that started it returns.
                Thread.Sleep(50);
            }
            return false;
        }

        /// <summary>Waits for the message box the function shows in its thread, and closes it as the user does.</summary>
        private static bool CloseMessageBox(string title)
        {
            // Forms are matched by title alone, so if two boxes with the same title are open, the
            // first one listed is closed.
            return OnForm(f => f.Text == title, box => box.Close());
        }

        /// <summary>Waits for the message box the function shows in its thread, and presses the button named as the user does.</summary>
        internal static bool Answer(string title, string button)
        {
            // First throws if the box has no button with exactly that text; because this runs
            // inside form.Invoke, the exception surfaces on the test thread.
            return OnForm(f => f.Text == title, box => box.Controls.OfType<Button>().First(b => b.Text == button).PerformClick());
        }

        /// <summary>Waits for the open or save file dialog the function shows in its thread, and chooses the file as the user does:
        /// its name typed, then Open or Save.</summary>
        internal static bool ChooseFile(string file)
        {
            // Matches either dialog title, so a single helper serves both the import functions
            // (Open) and the export functions (Save As).
            return OnForm(f => f.Text == "Open" || f.Text == "Save As", dialog =>
            {
                // The file name field is found as a control of exactly type ComboBox (subclasses
                // are excluded) with the editable DropDown style, which tells it apart from the
                // dialog's other combo boxes.
                dialog.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                // Clicking accepts the typed name; the dialog offers only one of the two buttons,
                // depending on whether it is an open or a save dialog.
                dialog.Controls.OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
            });
        }

        /// <summary>
        /// A desktop of the test's own (XDG_DESKTOP_DIR), where the functions write their files and the file dialogs open (a
        /// Mono file dialog opened on a missing desktop never shows its Open or Save); the previous one back and the folder
        /// deleted when disposed.
        /// </summary>
        internal sealed class Desktop : IDisposable
        {
            /// <summary>
            /// Captured in the field initializer, before the constructor overwrites the variable,
            /// so the caller's value can be put back; it is null if the variable was unset.
            /// </summary>
            private readonly string previous = Environment.GetEnvironmentVariable("XDG_DESKTOP_DIR");

            /// <summary>
            /// The variable is process-wide, so every file dialog and function started while this
            /// instance is alive uses the new folder.
            /// </summary>
            public Desktop()
            {
                // A GUID in the name gives each test its own empty folder, so the file listings
                // and file-existence checks see only that test's output.
                Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "FunctionServicesTests-" + Guid.NewGuid().ToString("N"))).FullName;
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Folder);
            }

            public string Folder { get; private set; }

            public void Dispose()
            {
                // Setting the variable back to a null previous value removes it from the
                // environment altogether.
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", previous);
                // Deleting recursively also removes the subfolders the functions create, such as
                // ContextFiles/Active.
                Directory.Delete(Folder, true);
            }
        }

        /// <summary>
        /// Looks up the function's numeric id in the DTM's function list by name, then asks the DTM
        /// to run it the way a frame does. The call returns once the request has been accepted; the
        /// function itself may still be running.
        /// </summary>
        internal static void Invoke(ProductDtm dtm, string functionName)
        {
            // The pattern relies on the attribute order functionId, name, enabled in the list, and
            // matches only an enabled function. For a disabled or unknown function,
            // Groups[1].Value is the empty string.
            string functionId = Regex.Match(dtm.GetFunctions(""), "functionId=\"(\\d+)\" name=\"" + functionName + "\" enabled=\"true\"").Groups[1].Value;
            // Fails right here for a function that is disabled or missing, instead of sending a
            // call with an empty id.
            Assert.NotEmpty(functionId);
            // The call names its function only by the fct:functionId attribute; the "invoke1" tag
            // is the invoke id passed to InvokeFunctionRequest.
            Assert.True(dtm.InvokeFunctionRequest("invoke1", "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:fct=\"x-schema:DTMFunctionsSchema.xml\">" +
                "<FDTFunctionCall fct:functionId=\"" + functionId + "\"/></FDT>"));
        }

        /// <summary>The frame's side of a dialog the DTM opens: shown as the frame shows it, the user answers OK.</summary>
        internal class FrameAnsweringOk : DtmWrapperTests.Frame, IFdtActiveX2
        {
            /// <summary>
            /// Must be set before any function opens a dialog, because the hosted screen is
            /// initialized against this DTM.
            /// </summary>
            public ProductDtm Dtm;

            /// <summary>
            /// The DTM calls this when one of its functions needs a dialog shown by the frame. The
            /// screen is built from the function call, its OK button is pressed right away, and the
            /// screen is released before the method returns true.
            /// </summary>
            public bool OpenDialogActiveXControlRequest(string systemTag, string functionCall)
            {
                using (HMIActiveX screen = new HMIActiveX())
                {
                    // Init hands the screen the DTM's function call, which decides which dialog
                    // the screen builds.
                    Assert.True(((IDtmActiveXControl)screen).Init("dialog1", functionCall, Dtm));
                    // Find searches the whole control tree, because the OK button can sit inside
                    // nested panels instead of directly on the screen.
                    Find(screen).PerformClick();
                    // PrepareToRelease, then OnReadyToRelease, then Dispose at the end of the
                    // using block: the same release sequence a frame uses when it closes a hosted
                    // control.
                    Assert.True(((IDtmActiveXControl)screen).PrepareToRelease());
                    screen.OnReadyToRelease();
                }
                return true;
            }

            /// <summary>
            /// Depth-first search. Each child is returned if it is a button whose DialogResult is
            /// OK; otherwise its own children are searched, and the first hit in control order
            /// wins. Returns null when the tree has no such button.
            /// </summary>
            private static Button Find(Control control)
            {
                return control.Controls.Cast<Control>().Select(child => child as Button != null && ((Button)child).DialogResult == DialogResult.OK ? (Button)child : Find(child))
                    .FirstOrDefault(button => button != null);
            }
        }

        /// <summary>The frame's side of a dialog the DTM opens: shown as the frame shows it, the user acts on it (Answer: reads
        /// what it shows and presses a button), each dialog's screen kept in Dialogs.</summary>
        internal class FrameAnswering : DtmWrapperTests.Frame, IFdtActiveX2
        {
            /// <summary>
            /// Must be set before a dialog opens, for the same reason as in FrameAnsweringOk.
            /// </summary>
            public ProductDtm Dtm;
            /// <summary>
            /// Runs on the thread that called OpenDialogActiveXControlRequest, while the screen is
            /// still initialized; it must be set whenever the invoked function opens a dialog,
            /// since it is called without a null check.
            /// </summary>
            public Action<Control> Answer;
            /// <summary>
            /// Every screen is recorded, even after it has been disposed, so a test can count the
            /// dialogs a function opened; an empty collection proves no dialog was shown.
            /// </summary>
            public readonly BlockingCollection<Control> Dialogs = new BlockingCollection<Control>();

            /// <summary>
            /// Same init and release sequence as FrameAnsweringOk, but the test's Answer delegate
            /// decides which button to press.
            /// </summary>
            public bool OpenDialogActiveXControlRequest(string systemTag, string functionCall)
            {
                using (HMIActiveX screen = new HMIActiveX())
                {
                    Assert.True(((IDtmActiveXControl)screen).Init("dialog1", functionCall, Dtm));
                    // Added before Answer runs, so the screen is recorded even if the answer
                    // throws.
                    Dialogs.Add(screen);
                    Answer(screen);
                    Assert.True(((IDtmActiveXControl)screen).PrepareToRelease());
                    screen.OnReadyToRelease();
                }
                return true;
            }

            /// <summary>The button of the dialog with that text, pressed as the user does.</summary>
            internal static void Press(Control dialog, string text)
            {
                // Finds the button by control name, not caption: for example, "OK" looks for a
                // control named buttonOK anywhere in the tree, and Single requires exactly one
                // such control.
                dialog.Controls.Find("button" + text, true).OfType<Button>().Single().PerformClick();
            }
        }

        /// <summary>
        /// Invoking the factory reset online, with its confirmation answered OK, should leave the
        /// drive's command register set to the expected value.
        /// </summary>
        [Fact]
        public void OnlineTheFactoryResetTheUserConfirmsWritesTheDrivesCommandRegister()
        {
            // An empty table: the test reads back only the command word the function writes.
            RegisterTable registers = new RegisterTable();
            string files = Path.Combine(Path.GetTempPath(), "FunctionServicesTests-" + Guid.NewGuid().ToString("N"));
            // A Modbus server answering from the register table, with the three device
            // identification objects the DTM reads when it identifies the device. Files written to
            // the device go under the files folder, and the server's log is discarded.
            using (ModbusServer device = new ModbusServer(registers, new Dictionary<byte, string> { { 0x00, "Zallanex Electric" }, { 0x01, "TPRBCEIP" }, { 0x02, "V1.0" } },
                files, 0, TextWriter.Null))
            {
                // FrameAnsweringOk accepts the confirmation the reset opens through the frame; Dtm
                // is assigned in the same statement, so it is set before any function can run.
                FrameAnsweringOk frame = new FrameAnsweringOk();
                ProductDtm dtm = frame.Dtm = DtmWrapperTests.StartedDtm(frame);
                // Handed its channel, the DTM identifies the device, creates its topology and connects: synchronized with the drive.
                Assert.True(dtm.SetCommunication(new CommunicationChannel(device.Port)));
                // Connected, the drive checks its firmware (reading the device's identification): the user acts once it has.
                TopologyTests.WaitForTheFirmwareCheck(TopologyTests.Kernel(dtm));

                // Runs only once the firmware check is done, because the reset is listed as
                // disabled while offline and Invoke matches enabled functions only.
                Invoke(dtm, "FactoryResetService");
                bool success;
                Assert.True(frame.FinishedFunctions.TryTake(out success, 10000));
                Assert.True(success);
                ushort[] command;
                Assert.True(registers.Read(this, RegisterTable.CommandWord, 1, out command));
                // The whole register is compared, not one bit, so any other bit set by the reset
                // would also fail this check.
                Assert.Equal(32768, command[0]);

                DtmWrapperTests.ReleaseOnline(dtm, frame.Offline);
            }
        }

        /// <summary>
        /// The file download sends the island's configuration to the device, and the file lands
        /// under the server's files folder.
        /// </summary>
        [Fact]
        public void OnlineTheFileDownloadWritesTheIslandsConfigurationFileToTheDevice()
        {
            string files = Path.Combine(Path.GetTempPath(), "FunctionServicesTests-" + Guid.NewGuid().ToString("N"));
            using (ModbusServer device = new ModbusServer(new RegisterTable(), new Dictionary<byte, string> { { 0x00, "Zallanex Electric" }, { 0x01, "TPRBCEIP" }, { 0x02, "V1.0" } },
                files, 0, TextWriter.Null))
            {
                // A plain frame: this function opens no dialog through the frame, only message
                // boxes on its own thread.
                DtmWrapperTests.Frame frame = new DtmWrapperTests.Frame();
                ProductDtm dtm = DtmWrapperTests.StartedDtm(frame);
                // The island and its avatars configured (the topology dialog's OK), then online.
                TopologyTests.CreateTopology(dtm);
                Assert.True(dtm.SetCommunication(new CommunicationChannel(device.Port)));

                Invoke(dtm, "UmasFileDownloadService");
                // The function shows two message boxes with the same title, one after the other;
                // each call waits for the next one and closes it.
                Assert.True(CloseMessageBox("File Transfer"));
                Assert.True(CloseMessageBox("File Transfer"));
                bool success;
                Assert.True(frame.FinishedFunctions.TryTake(out success, 10000));
                Assert.True(success);
                // The drive model's INSP file, its Ethernet settings.
                Assert.Contains("id=\"D235\"", File.ReadAllText(Path.Combine(files, "usr/update/config/IPCL-NG.cfg")));

                DtmWrapperTests.ReleaseOnline(dtm, frame.Offline);
            }
            // Runs after the using block, so the server has been disposed and no longer holds the
            // folder it wrote to.
            Directory.Delete(files, true);
        }

        /// <summary>
        /// The online topology compare becomes enabled only after the DTM's screen is marked
        /// visible. Running it switches the diagnostics to the compare tab and asks for the
        /// comparison to start.
        /// </summary>
        [Fact]
        public void OnlineTheTopologyCompareOpensTheDiagnosticsCompareAndStartsIt()
        {
            // Here the files folder is the temp directory itself; this test sends no files to the
            // device.
            using (ModbusServer device = new ModbusServer(new RegisterTable(), new Dictionary<byte, string> { { 0x00, "Zallanex Electric" }, { 0x01, "TPRBCEIP" }, { 0x02, "V1.0" } },
                Path.GetTempPath(), 0, TextWriter.Null))
            {
                DtmWrapperTests.Frame frame = new DtmWrapperTests.Frame();
                ProductDtm dtm = DtmWrapperTests.StartedDtm(frame);
                TopologyTests.CreateTopology(dtm);
                Assert.True(dtm.SetCommunication(new CommunicationChannel(device.Port)));
                // The system device's extra-data attributes hold the environment states that both
                // enable the function and record what it did.
                var environment = TopologyTests.Kernel(dtm).ElementsProvider
                    .GetElement<RENLAVO.SysDev.Architecture.SystemDeviceBrick>("ALADDIN#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice").ExtraDataParametersManager;
                // Builds the full attribute path under the applicative states from a short id, for
                // example "DtmGuiVisible".
                Func<string, global::ParametersManager.Valorizations.Attributes.IAttribute> state = id => environment.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#" + id);
                // The DTM's screen shown: enabled once the drive's configuration check finds it not synchronized with the project (NOSYNC).
                state("DtmGuiVisible").ChangeFrom(this, true);
                // Polls up to 100 times at 50 ms each; if the function never becomes enabled, the
                // Invoke below fails on its empty id.
                for (int wait = 0; wait < 100 && !dtm.GetFunctions("").Contains("name=\"CompareOnlineTopologyService\" enabled=\"true\""); wait++)
                {
                    Thread.Sleep(50);
                }
                Invoke(dtm, "CompareOnlineTopologyService");
                bool success;
                Assert.True(frame.FinishedFunctions.TryTake(out success, 10000));
                Assert.True(success);
                // The function's outcome is only these two state changes; the comparison itself
                // would run in the screen, which this test does not open.
                Assert.Equal("Compare", state("ActiveSubTab").AsString());
                Assert.Equal("True", state("DoCompare").AsString());

                DtmWrapperTests.ReleaseOnline(dtm, frame.Offline);
            }
        }

        /// <summary>
        /// The AML export's behavior depends on the fieldbus in the drive's reference (D11).
        /// EtherNet/IP is refused with an explanation; PROFINET writes a new file, or updates a
        /// chosen catalog file, depending on the dialog's choice.
        /// </summary>
        [Fact]
        public void ThePROFINETIslandsAMLExportWritesANewFileOrUpdatesAModuleCatalogFileAndAnEtherNetIPIslandsIsRefused()
        {
            using (Desktop desktop = new Desktop())
            {
                // No Answer is set yet: the first case must not open a frame dialog, and calling
                // the null delegate would throw.
                FrameAnswering frame = new FrameAnswering();
                ProductDtm dtm = frame.Dtm = DtmWrapperTests.StartedDtm(frame);
                TopologyTests.CreateTopology(dtm);
                // D11 in the drive's information group holds the reference that the export
                // inspects for the fieldbus.
                global::ParametersManager.Valorizations.Attributes.IAttribute reference = TopologyTests.Kernel(dtm).ElementsProvider
                    .GetElement<ParametersManagerBrick>("ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel").parameterManagerPort.GetAttribute("MDL#DeviceParameters|CFG#INFORMATION|PRM#D11|ATB#Value");
                bool success;
                // The message box's text is read by reflection from its non-public msgbox_text
                // field; the null-conditional makes the result null when the box type has no such
                // field.
                Func<Form, string> message = box => (string)box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.GetValue(box);
                string said = null;

                // An EtherNet/IP island (the system avatar description's fieldbus EtherNet/IP): refused, no dialog.
                Assert.True(reference.ChangeFromDisplayedString(this, "TPRBCEIP"));
                Invoke(dtm, "ExportAmlFileService");
                // The text is saved before the box is closed so it can be checked once the
                // function has finished.
                Assert.True(OnForm(f => f.Text == "AML File", box => { said = message(box); box.Close(); }));
                Assert.True(frame.FinishedFunctions.TryTake(out success, 10000));
                Assert.Equal("The AML file generation has been successful, but some of the references on the device are unavailable and therefore the reference to the specified drive cannot be included in the AML file.", said);
                // Combined with the message above, this proves the refusal happened before any
                // export dialog was shown.
                Assert.Empty(frame.Dialogs);

                // A PROFINET island: a new AML file, holding the island's device.
                Assert.True(reference.ChangeFromDisplayedString(this, "TPRBCPFN"));
                // Both files go on the test's desktop, which is where the save dialog opens.
                string amlFile = Path.Combine(desktop.Folder, "island.aml"), catalogUpdated = Path.Combine(desktop.Folder, "catalog.aml");
                // Answering the export dialog with OK keeps its default choice, which writes a new
                // file.
                frame.Answer = dialog => FrameAnswering.Press(dialog, "OK");
                Invoke(dtm, "ExportAmlFileService");
                // The save dialog appears after the frame dialog has been answered, so the file is
                // chosen second.
                Assert.True(ChooseFile(amlFile));
                Assert.True(CloseMessageBox("AML File"));
                Assert.True(frame.FinishedFunctions.TryTake(out success, 10000));
                Assert.True(success);
                XmlDocument written = new XmlDocument();
                written.Load(amlFile);
                // Finds the island's device element by its role class; its ID is used below to
                // recognize the same device in the updated catalog.
                XmlElement device = (XmlElement)written.SelectSingleNode("//InternalElement[SupportedRoleClass/@RefRoleClassPath='AutomationProjectConfigurationRoleClassLib/Device']");
                Assert.NotNull(device);

                // The module catalog file (the one written) updated with the island into the file chosen: the device kept by its id.
                frame.Answer = dialog =>
                {
                    ((RadioButton)dialog.Controls.Find("updateCatalogButton", true).Single()).Checked = true;
                    // The file written in the previous step is given as the catalog to update; the
                    // save dialog then picks a different output file, so the original file stays
                    // as it was.
                    dialog.Controls.Find("catalogFileTextBox", true).Single().Text = amlFile;
                    FrameAnswering.Press(dialog, "OK");
                };
                Invoke(dtm, "ExportAmlFileService");
                Assert.True(ChooseFile(catalogUpdated));
                Assert.True(CloseMessageBox("AML File"));
                Assert.True(frame.FinishedFunctions.TryTake(out success, 10000));
                XmlDocument updated = new XmlDocument();
                updated.Load(catalogUpdated);
                // The root element's FileName attribute records the path of the catalog that was
                // updated.
                Assert.Equal(amlFile, updated.DocumentElement.GetAttribute("FileName"));
                // The device keeps the same ID in the catalog, so updating the catalog re-uses the
                // device entry instead of assigning a new one.
                Assert.NotNull(updated.SelectSingleNode("//InternalElement[@ID='" + device.GetAttribute("ID") + "']"));

                // Cancel writes nothing.
                frame.Answer = dialog => FrameAnswering.Press(dialog, "Cancel");
                // Cancel in the frame dialog ends the function before any file dialog or message
                // box, so no OnForm call follows.
                Invoke(dtm, "ExportAmlFileService");
                Assert.True(frame.FinishedFunctions.TryTake(out success, 10000));
                // The sorted listing shows that only the two earlier files exist: catalog.aml
                // sorts before island.aml, and Cancel added no file.
                Assert.Equal(new[] { catalogUpdated, amlFile }, Directory.GetFiles(desktop.Folder).OrderBy(f => f));
                // Released without ReleaseOnline, since the DTM never went online in this test.
                Assert.True(dtm.PrepareToRelease());
            }
        }

        /// <summary>A PROFINET island's AML file names the type of each avatar: a standard load avatar's (L003) as the one of
        /// another (L001).</summary>
        [Fact]
        public void ThePROFINETIslandsAMLFileNamesEachAvatarsType()
        {
            // Each avatar's TypeName attribute in the AML file is collected, so the check does not
            // depend on the order of avatars in the file.
            using (Desktop desktop = new Desktop())
            {
                // The answer is set at construction, since the only dialog this export opens is
                // answered OK.
                FrameAnswering frame = new FrameAnswering { Answer = dialog => FrameAnswering.Press(dialog, "OK") };
                ProductDtm dtm = frame.Dtm = DtmWrapperTests.StartedDtm(frame);
                // Avatar types are passed in topology order, with the switch between the two load
                // avatars.
                TopologyTests.CreateTopology(dtm, "L003", "Switch", "L001");
                Assert.True(TopologyTests.Kernel(dtm).ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel")
                    .parameterManagerPort.GetAttribute("MDL#DeviceParameters|CFG#INFORMATION|PRM#D11|ATB#Value").ChangeFromDisplayedString(this, "TPRBCPFN"));
                string amlFile = Path.Combine(desktop.Folder, "island.aml");
                Invoke(dtm, "ExportAmlFileService");
                Assert.True(ChooseFile(amlFile));
                Assert.True(CloseMessageBox("AML File"));
                bool success;
                Assert.True(frame.FinishedFunctions.TryTake(out success, 10000));
                XmlDocument written = new XmlDocument();
                written.Load(amlFile);
                // Collects every TypeName value in the file; the checks below only require that
                // the two expected names are among them.
                string[] typeNames = written.SelectNodes("//Attribute[@Name='TypeName']/Value").Cast<XmlNode>().Select(value => value.InnerText).ToArray();
                Assert.Contains("Motor One Direction", typeNames);
                Assert.Contains("Power Interface", typeNames);
                Assert.True(dtm.PrepareToRelease());
            }
        }

        /// <summary>
        /// The DTM's state is saved through the COM property-bag persistence a frame uses, then
        /// loaded into a new DTM that must rebuild the same avatar topology.
        /// </summary>
        [Fact]
        public void ADtmLoadedBackHoldsTheAvatarsOfItsTopology()
        {
            // Started without a frame argument; no function is run, so no dialog needs answering.
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm);
            DtmWrapperTests.PropertyBag saved = new DtmWrapperTests.PropertyBag();
            ((UCOMIPersistPropertyBag)dtm).Save(saved, true, true);
            // The first DTM is released before the second loads, so the loaded topology can only
            // come from the bag.
            Assert.True(dtm.PrepareToRelease());

            // Load comes before Environment and SetLanguage, which is the order a frame uses to
            // restore a DTM.
            ProductDtm loaded = new ProductDtm();
            ((UCOMIPersistPropertyBag)loaded).Load(saved, null);
            Assert.True(loaded.Environment("DTM2", new DtmWrapperTests.Frame()));
            // 1033 is the Windows locale id for US English.
            Assert.True(loaded.SetLanguage(1033));
            // Compares ID:Position pairs in order, so both the avatar types and their positions
            // must survive the round trip.
            Assert.Equal(new[] { "S001:0", "D001:1" }, TopologyTests.Kernel(loaded).ElementsProvider.GetElement<AvatarTopology>("AvatarTopology").Avatars
                .Select(avatar => avatar.ID + ":" + avatar.Position));
            Assert.True(loaded.PrepareToRelease());
        }

        /// <summary>
        /// Before a topology exists the context file function is not listed at all; afterwards, the
        /// drive's offline functions are listed as enabled or disabled.
        /// </summary>
        [Fact]
        public void TheContextFileFunctionWritesTheTopologyAndModelsOfTheIsland()
        {
            using (Desktop desktop = new Desktop())
            {
                DtmWrapperTests.Frame frame = new DtmWrapperTests.Frame();
                ProductDtm dtm = DtmWrapperTests.StartedDtm(frame);
                // With no topology yet, the function does not appear in the list at all.
                Assert.DoesNotContain("ContextFileService", dtm.GetFunctions(""));
                TopologyTests.CreateTopology(dtm);

                // The drive's functions, with their offline states.
                string functions = dtm.GetFunctions("");
                // Group 2 is the enabled flag; a name missing from the list gives the empty
                // string, which fails the comparison below.
                Func<string, string> state = name => Regex.Match(functions, "functionId=\"(\\d+)\" name=\"" + name + "\" enabled=\"(\\w+)\"").Groups[2].Value;
                // The functions that need the device (reset, restart, compare) are disabled
                // offline; the file functions are enabled.
                Assert.Equal(new[] { "true", "true", "true", "true", "false", "false", "false" },
                    new[] { "ContextFileService", "ExportEdsFileService", "ExportL5XFileService", "ImportPreSalesFileService", "FactoryResetService", "SystemRestartService", "CompareOnlineTopologyService" }.Select(state));

                // Matched without the enabled clause, since its state has already been checked
                // above.
                string functionId = Regex.Match(functions, "functionId=\"(\\d+)\" name=\"ContextFileService\"").Groups[1].Value;
                Assert.True(dtm.InvokeFunctionRequest("invoke1", "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:fct=\"x-schema:DTMFunctionsSchema.xml\">" +
                    "<FDTFunctionCall fct:functionId=\"" + functionId + "\"/></FDT>"));
                // The function writes into ContextFiles/Active under the desktop set by the
                // Desktop instance.
                string folder = Path.Combine(desktop.Folder, "ContextFiles", "Active");
                Assert.True(CloseMessageBox("Context File"));
                bool success;
                // This function is given a 5000 wait instead of the 10000 used elsewhere.
                Assert.True(frame.FinishedFunctions.TryTake(out success, 5000));
                Assert.True(success);

                // The island's avatars (the drive, S001, and the avatar of slot 2) with their devices, and the settings of each.
                XmlDocument context = new XmlDocument();
                context.Load(Path.Combine(folder, "Context.xml"));
                // Context.xml lists each avatar with its type and its avatarNumber, in topology
                // order.
                Assert.Equal(new[] { "S001:0", "D001:1" }, context.SelectNodes("/Context/Avatar").Cast<XmlElement>()
                    .Select(a => a.GetAttribute("type") + ":" + a.GetAttribute("avatarNumber")));
                XmlDocument topology = new XmlDocument();
                topology.Load(Path.Combine(folder, "topology.xml"));
                Assert.Equal("PowerDevice", ((XmlElement)topology.SelectSingleNode("/Topology/Device")).GetAttribute("type"));
                // Each avatar's settings file is named from its type and avatar number, for
                // example D001 and 1.
                Assert.True(File.Exists(Path.Combine(folder, "AvatarSettings_D001_1.xml")));
                Assert.True(File.Exists(Path.Combine(folder, "PredictiveAlarmsFile.xml")));
                Assert.True(dtm.PrepareToRelease());
            }
        }

        /// <summary>
        /// The pre-sales export saves the island with an avatar setting; after the topology is
        /// emptied, importing the file restores the avatar, its setting and the configured state,
        /// and the restored setting survives a save and load.
        /// </summary>
        [Fact]
        public void APreSalesFileImportedBringsBackTheTopologyAndTheAvatarsSettings()
        {
            using (Desktop desktop = new Desktop())
            {
                DtmWrapperTests.Frame frame = new DtmWrapperTests.Frame();
                ProductDtm dtm = DtmWrapperTests.StartedDtm(frame);
                TopologyTests.CreateTopology(dtm);
                IKernel kernel = TopologyTests.Kernel(dtm);
                // The lambda reads the variable kernel each time it runs, so after kernel is
                // reassigned to the loaded DTM, d524 reads that DTM's attributes.
                Func<int, global::ParametersManager.Valorizations.Attributes.IAttribute> d524 = slot => kernel.ElementsProvider.GetElement<ParametersManagerBrick>(
                    "ALADDIN#DEV#Drive$DEV#Slot" + slot + "#DeviceModule.CD.ParameterModel").parameterManagerPort.GetAttribute("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D524|ATB#Value");
                // The slot 2 avatar gets a value that must be carried by the exported file.
                d524(2).ChangeFromString(this, "7.50");
                bool success;

                // Exported, the avatar of slot 2 with its setting.
                string preSales = Path.Combine(desktop.Folder, "island.xml");
                Invoke(dtm, "ExportPreSalesFileService");
                // Export asks for the file first and confirms afterwards.
                Assert.True(ChooseFile(preSales));
                Assert.True(Answer("Pre-Sales Tool File", "OK"));
                Assert.True(frame.FinishedFunctions.TryTake(out success, 10000));
                Assert.True(success);

                // The topology changed (no avatar left), then the file imported: the avatar is back (in the first slot, the file
                // holding the avatars and their devices) with its setting.
                TopologyTests.EditTopology(dtm, "DigitalIO", "Switch");
                Invoke(dtm, "ImportPreSalesFileService");
                // Import confirms first and asks for the file afterwards, the reverse of the
                // export's order.
                Assert.True(Answer("Pre-Sales Tool File", "OK"));
                Assert.True(ChooseFile(preSales));
                Assert.True(frame.FinishedFunctions.TryTake(out success, 10000));
                Assert.True(success);
                // The avatar comes back in slot 1, not in slot 2 where it was exported from, so
                // its setting is read below through d524(1).
                Assert.Equal(new[] { "S001:0:DEV#Drive", "D001:1:DEV#Drive$DEV#Slot1" }, kernel.ElementsProvider.GetElement<AvatarTopology>("AvatarTopology").Avatars
                    .Select(avatar => avatar.ID + ":" + avatar.Position + ":" + avatar.SlotId));
                Assert.Equal("7.50", d524(1).AsString());
                // The import also marks the island as configured in the environment states.
                Assert.True(DeviceViewTabsPanel.DeviceViewTabsTests.ExtraData(dtm).GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ISLAND_CONFIGURED").AsBoolean());

                // The context file holds the avatar's settings.
                Invoke(dtm, "ContextFileService");
                Assert.True(CloseMessageBox("Context File"));
                Assert.True(frame.FinishedFunctions.TryTake(out success, 5000));
                // The settings file stores D524 as "16", while the attribute shows "7.50"; the
                // check is on the exact text in the file.
                Assert.Contains("<Setting id=\"D524\" value=\"16\"", File.ReadAllText(Path.Combine(desktop.Folder, "ContextFiles", "Active", "AvatarSettings_D001_1.xml")));

                // Saved with the project and loaded back: the imported setting is applied, not an edit the device view's Cancel
                // would revert.
                DtmWrapperTests.PropertyBag saved = new DtmWrapperTests.PropertyBag();
                ((UCOMIPersistPropertyBag)dtm).Save(saved, true, true);
                Assert.True(dtm.PrepareToRelease());
                ProductDtm loaded = new ProductDtm();
                ((UCOMIPersistPropertyBag)loaded).Load(saved, null);
                Assert.True(loaded.Environment("DTM2", new DtmWrapperTests.Frame()));
                Assert.True(loaded.SetLanguage(1033));
                // Reassigning kernel moves d524 onto the loaded DTM, so the check below reads the
                // value that was restored from the bag.
                kernel = TopologyTests.Kernel(loaded);
                Assert.Equal("7.50", d524(1).AsString());
                Assert.True(loaded.PrepareToRelease());
            }
        }

        /// <summary>
        /// The process variables of a pump avatar are exported, removed with the topology, and must
        /// come back in the same order after import.
        /// </summary>
        [Fact]
        public void APreSalesFileImportedBringsBackThePumpsProcessVariables()
        {
            using (Desktop desktop = new Desktop())
            {
                DtmWrapperTests.Frame frame = new DtmWrapperTests.Frame();
                ProductDtm dtm = DtmWrapperTests.StartedDtm(frame);
                TopologyTests.CreateTopology(dtm, "Switch", "A001");
                IKernel kernel = TopologyTests.Kernel(dtm);
                // Each path is relative to the avatar's DeviceParameters model; the order here
                // matches the values in typed.
                string[] paths = { "AIMANAGEMENT|PRM#D1072", "AIMANAGEMENT|PRM#D1067", "AIMANAGEMENT|PRM#D1068", "DIMANAGEMENT|PRM#D1083", "DIMANAGEMENT|PRM#D1078" };
                // Builds a new array of attributes for the given slot on every call, so pump(1)
                // after the import reads the avatar in its new slot.
                Func<int, global::ParametersManager.Valorizations.Attributes.IAttribute[]> pump = slot => paths.Select(path => kernel.ElementsProvider.GetElement<ParametersManagerBrick>(
                    "ALADDIN#DEV#Drive$DEV#Slot" + slot + "#DeviceModule.CD.ParameterModel").parameterManagerPort.GetAttribute("MDL#DeviceParameters|CFG#" + path + "|ATB#Value")).ToArray();
                string[] typed = { "2", "Inflow", "Level", "1", "Valve" };
                for (int i = 0; i < paths.Length; i++)
                {
                    // Values are given in string form, not display form, and each change must be
                    // accepted.
                    Assert.True(pump(2)[i].ChangeFromString(this, typed[i]));
                }
                bool success;

                // Exported with its process variables, the pump removed, then the file imported: the pump is back with them.
                string preSales = Path.Combine(desktop.Folder, "island.xml");
                Invoke(dtm, "ExportPreSalesFileService");
                Assert.True(ChooseFile(preSales));
                Assert.True(Answer("Pre-Sales Tool File", "OK"));
                Assert.True(frame.FinishedFunctions.TryTake(out success, 10000));
                TopologyTests.EditTopology(dtm, "DigitalIO", "Switch");
                Invoke(dtm, "ImportPreSalesFileService");
                Assert.True(Answer("Pre-Sales Tool File", "OK"));
                Assert.True(ChooseFile(preSales));
                Assert.True(frame.FinishedFunctions.TryTake(out success, 10000));
                // The pump is back in slot 1, the only slot after the import, and every value is
                // compared in path order.
                Assert.Equal(typed, pump(1).Select(attribute => attribute.AsString()));
                Assert.True(dtm.PrepareToRelease());
            }
        }

        /// <summary>
        /// L006's energy management and motor temperature sensor are set, exported, and restored by
        /// import, and the restored avatar also comes back VIM-enabled.
        /// </summary>
        [Fact]
        public void APreSalesFileImportedBringsBackTheAvatarsEnergyManagementAndMotorTemperatureSensor()
        {
            using (Desktop desktop = new Desktop())
            {
                DtmWrapperTests.Frame frame = new DtmWrapperTests.Frame();
                ProductDtm dtm = DtmWrapperTests.StartedDtm(frame);
                TopologyTests.CreateTopology(dtm, "L006", "D002");
                IKernel kernel = TopologyTests.Kernel(dtm);
                // The first two paths are parameter values set below; the third, vimEnabled, is
                // never set by the test and is only checked after the import.
                string[] paths = { "CFG#ENERGYMANAGEMENT|PRM#D162|ATB#Value", "CFG#INFORMATION|PRM#D701|ATB#Value", "CFG#AvatarModules|ATB#vimEnabled" };
                Func<global::ParametersManager.Valorizations.Attributes.IAttribute[]> l006 = () => paths.Select(path => kernel.ElementsProvider.GetElement<ParametersManagerBrick>(
                    "ALADDIN#DEV#Drive$DEV#Slot1#DeviceModule.CD.ParameterModel").parameterManagerPort.GetAttribute("MDL#DeviceParameters|" + path)).ToArray();
                // The changes use display strings, and the check after the import reads the values
                // back as those same strings.
                Assert.True(l006()[0].ChangeFromDisplayedString(this, "Yes"));
                Assert.True(l006()[1].ChangeFromDisplayedString(this, "Yes"));
                bool success;

                // Exported with L006's energy management (D162 = 1) and motor temperature sensor, the avatars removed, then the file
                // imported: L006 is back with both, VIM-enabled.
                string preSales = Path.Combine(desktop.Folder, "island.xml");
                Invoke(dtm, "ExportPreSalesFileService");
                Assert.True(ChooseFile(preSales));
                Assert.True(Answer("Pre-Sales Tool File", "OK"));
                Assert.True(frame.FinishedFunctions.TryTake(out success, 10000));
                // Checks the exported file directly, so a failure shows whether the export or the
                // import lost the value.
                Assert.Contains("<Parameter id=\"D162\" name=\"Energy management\" value=\"1\"", File.ReadAllText(preSales));
                TopologyTests.EditTopology(dtm, "DigitalIO", "Switch");
                Invoke(dtm, "ImportPreSalesFileService");
                Assert.True(Answer("Pre-Sales Tool File", "OK"));
                Assert.True(ChooseFile(preSales));
                Assert.True(frame.FinishedFunctions.TryTake(out success, 10000));
                // Compared in path order: both parameters back as "Yes", and vimEnabled as "True".
                Assert.Equal(new[] { "Yes", "Yes", "True" }, l006().Select(attribute => attribute.AsString()));
                Assert.True(dtm.PrepareToRelease());
            }
        }

        /// <summary>
        /// Importing a custom avatar file copies it into the custom avatar store. Importing one
        /// with the same custom avatar id asks first: No leaves the stored file as it was, and Yes
        /// overwrites it.
        /// </summary>
        [Fact]
        public void ACustomAvatarImportedAgainReplacesTheOneThereOnlyWhenTheUserSaysYes()
        {
            DtmWrapperTests.Frame frame = new DtmWrapperTests.Frame();
            ProductDtm dtm = DtmWrapperTests.StartedDtm(frame);
            TopologyTests.CreateTopology(dtm);
            // A random id keeps this test's stored file apart from any other custom avatar in the
            // store.
            string id = "Test" + Guid.NewGuid().ToString("N");
            // The stored file is named after the custom avatar id, not after the file that was
            // picked, which is why both imports end up in the same file.
            string imported = Path.Combine(CustomAvatarHelper.GetCustomAvatarsFilePath(), id + ".xml");
            // The files the user picks, in a folder of their own, the desktop (where the file dialogs open, the folder last chosen gone).
            Desktop desktop = new Desktop();
            Func<string, string> customAvatar = value =>
            {
                string file = Path.Combine(desktop.Folder, value + ".xml");
                // Both files share the same custom avatar id and differ only in D414's value, so a
                // comparison of contents shows which file was stored.
                File.WriteAllText(file, "<CustomAvatar version=\"0.1\" custom_avatar_id=\"" + id + "\" id=\"D001\" type=\"Avatar\">" +
                    "<Parameters><Parameter id=\"D414\" value=\"" + value + "\"/></Parameters></CustomAvatar>");
                return file;
            };
            // The first file holds D414 "400" and the second "500".
            string first = customAvatar("400"), second = customAvatar("500");
            try
            {
                bool success;
                Invoke(dtm, "ImportCustomAvatarFileService");
                Assert.True(ChooseFile(first));
                // The OK answers the box shown after the file has been picked.
                Assert.True(Answer("Import Custom Avatar", "OK"));
                Assert.True(frame.FinishedFunctions.TryTake(out success, 10000));
                Assert.Equal(File.ReadAllText(first), File.ReadAllText(imported));

                // The same custom avatar again: No keeps the one there, Yes replaces it.
                Invoke(dtm, "ImportCustomAvatarFileService");
                Assert.True(ChooseFile(second));
                // No keeps the stored file, which is still the same as the first file picked.
                Assert.True(Answer("Import Custom Avatar", "No"));
                Assert.True(frame.FinishedFunctions.TryTake(out success, 10000));
                Assert.Equal(File.ReadAllText(first), File.ReadAllText(imported));

                Invoke(dtm, "ImportCustomAvatarFileService");
                Assert.True(ChooseFile(second));
                // Yes answers the replace question; a confirmation box follows and is answered OK.
                Assert.True(Answer("Import Custom Avatar", "Yes"));
                Assert.True(Answer("Import Custom Avatar", "OK"));
                Assert.True(frame.FinishedFunctions.TryTake(out success, 10000));
                Assert.Equal(File.ReadAllText(second), File.ReadAllText(imported));
                Assert.True(dtm.PrepareToRelease());
            }
            finally
            {
                // Runs even when an assertion fails, so the environment variable is restored and
                // the picked files are removed.
                desktop.Dispose();
                // The stored file lives outside the desktop folder, so it has to be deleted on its
                // own.
                File.Delete(imported);
            }
        }
    }
}
