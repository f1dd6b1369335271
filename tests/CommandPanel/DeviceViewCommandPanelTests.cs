/*
 * Starts the kernel with the shipped product database and adds a drive module whose parameters
 * manager holds the shipped drive model. The HMI manager then loads the device view's command
 * panel into a container shown in a form. FrameAnsweringOk is passed to the kernel's Initialize
 * twice; it records messages and confirms each modal screen through the kernel's UI messenger.
 * DtmMessaging passes the HMI manager's messages to that same messenger. The test marks the system
 * as synchronized, activates the panel by its lever, and checks the command word bits and command
 * requests that Run and Fault reset produce. It then releases the kernel and deletes the drive
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using CommonTools.IO;
using DeviceView.CommandPanel.Commands.Generic.Controls;
using DeviceView.CommandPanel.Panels;
using DriveDtm.Tests.ArchitectureLayer;
using GUILibraryInterfaces.BaseClassContainer;
using KernelInterfaces.Architecture;
using KernelInterfaces.Techno;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ProductDatabaseAccess;
using UIMessagesLibrary.UISpecificMessages;
using Xunit;

namespace DriveDtm.Tests.CommandPanel
{
    /// <summary>
    /// The device view's command panel in the kernel started from the shipped configuration: the HMI manager (056)
    /// loads it into the device view's container as DeviceViewPanel asks it, the system device having configured it
    /// from its shipped files; activated by its lever once online, its Run button sets the drive's run bit and
    /// waits for the device side to answer its request.
    /// </summary>
    public class DeviceViewCommandPanelTests
    {
        /// <summary>
        /// Full path of the system device's Environment model; the state and command-state
        /// attributes checked below are appended to it.
        /// </summary>
        private const string Environment = "ALADDIN#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel|MDL#Environment";
        /// <summary>
        /// The drive's command word, whose bits are reached by appending |BIT# and a name. Its
        /// prefix is the context name ALADDIN, the module id DEV#Drive and the brick id
        /// DeviceModule.CD.ParameterModel given in the topology below.
        /// </summary>
        private const string CommandWord = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#COMMAND|PRM#CommandWord|ATB#Value";

        /// <summary>The drive's shipped model (its command word, the bits the panel commands, the speed reference).</summary>
        private static readonly string DriveModel = System.Text.RegularExpressions.Regex.Replace(System.IO.File.ReadAllText(System.IO.Path.Combine(
            System.IO.Path.GetDirectoryName(typeof(DeviceViewCommandPanelTests).Assembly.Location), "../../../../src/AladdinSystemServices/data/Models/Drive.PM.xml")), @"^<\?xml[^>]*\?>", "");

        /// <summary>The frame's side: a modal screen the DTM opens is answered OK by the user (the HMI reports it on closing).</summary>
        private sealed class FrameAnsweringOk : RecordingTechnoLayer, ITechnoLayer
        {
            /// <summary>
            /// Assigned from the kernel's UI messenger after Initialize, and it must be set before
            /// any modal screen is opened, since the handler below sends through it.
            /// </summary>
            public IAKUIMessaging Messaging;
            /// <summary>
            /// Function ids of the modal screens opened, in order; the test expects exactly the
            /// first activation danger screen.
            /// </summary>
            public readonly List<string> ModalScreens = new List<string>();

            /// <summary>
            /// The class lists ITechnoLayer again, so calls made through that interface reach this
            /// method rather than the base class's, and the base method is not called from here.
            /// </summary>
            public new string ExecuteExternalService(string serviceId, string arguments)
            {
                if (serviceId == "OpenScreenInModalWindow")
                {
                    // Takes the value of the functionId attribute quoted in the service arguments.
                    string panelId = Regex.Match(arguments, "functionId=\"([^\"]*)\"").Groups[1].Value;
                    ModalScreens.Add(panelId);
                    // The screen is registered as a view under its id, then given the dialog
                    // result 1, each in its own send, before this call returns.
                    Messaging.SendMessages(new UiRequestMessage[] { new RegisterViewRqst(panelId, -1) });
                    Messaging.SendMessages(new UiRequestMessage[] { new SetDialogResultRqst(panelId) { DialogResult = new object[] { 1 } } });
                }
                // Every service, the modal screen one included, returns null.
                return null;
            }
        }

        /// <summary>The DTM's side of the HMI manager's messages (as 064 DtmWrapper passes them on): to the kernel's UI messenger.</summary>
        private sealed class DtmMessaging : IAKUIMessaging, INoComUIMessaging
        {
            /// <summary>
            /// Every messaging member forwards to this kernel messenger unchanged.
            /// </summary>
            private readonly IAKUIMessaging kernelMessaging;

            public DtmMessaging(IAKUIMessaging kernelMessaging)
            {
                this.kernelMessaging = kernelMessaging;
            }

            /// <summary>
            /// Reported as running in a single process.
            /// </summary>
            public bool IsMultiProc { get { return false; } }
            public IAsyncResult BeginSendMessages(UiRequestMessage[] requests, Delegate callback, object asyncState) { return kernelMessaging.BeginSendMessages(requests, callback, asyncState); }
            public void CancelSendMessages(IAsyncResult asyncResult) { kernelMessaging.CancelSendMessages(asyncResult); }
            public UiResponseMessage[] EndSendMessages(IAsyncResult asyncResult) { return kernelMessaging.EndSendMessages(asyncResult); }
            public UiResponseMessage[] SendMessages(UiRequestMessage[] requests) { return kernelMessaging.SendMessages(requests); }
            public event DtmEventOccuredEventHandler DtmSpecificEventOccured { add { kernelMessaging.DtmSpecificEventOccured += value; } remove { kernelMessaging.DtmSpecificEventOccured -= value; } }
            /// <summary>
            /// NoCom callback registration is accepted and ignored, so no callback ever reaches a
            /// registered object.
            /// </summary>
            public void RegisterNoComUICallbackMessaging(INoComUICallBackMessaging callback) { }
            public void UnregisterNoComUICallbackMessaging(INoComUICallBackMessaging callback) { }
            public IAsyncResult BeginSendNoComMessages(UiRequestMessage[] requests) { return kernelMessaging.BeginSendMessages(requests, null, null); }
            /// <summary>
            /// The progress object and the completion-callback flag are dropped; only the async
            /// state is passed on, with no callback.
            /// </summary>
            public IAsyncResult BeginSendNoComMessages(UiRequestMessage[] requests, object progress, bool callbackSendCompleteIsNeeded, object asyncState) { return kernelMessaging.BeginSendMessages(requests, null, asyncState); }
            public UiResponseMessage[] EndSendNoComMessages(IAsyncResult asyncResult) { return kernelMessaging.EndSendMessages(asyncResult); }
            public UiResponseMessage[] SendNoComMessages(UiRequestMessage[] requests) { return kernelMessaging.SendMessages(requests); }
        }

        /// <summary>
        /// Depth-first search below parent, which is not itself tested: a matching child of type T
        /// is returned, otherwise that child's own children are searched, so a T that does not
        /// match is searched through as well; null if nothing matches.
        /// </summary>
        private static T Find<T>(Control parent, Func<T, bool> match) where T : Control
        {
            return parent.Controls.Cast<Control>().Select(child => child is T && match((T)child) ? (T)child : Find(child, match)).FirstOrDefault(found => found != null);
        }

        [Fact]
        public void RunFromTheDeviceViewsCommandPanelSetsTheDrivesRunBit()
        {
            // The test runs from its build output folder; the shipped database and model files are
            // reached four folders up, under src.
            string testBin = Path.GetDirectoryName(typeof(DeviceViewCommandPanelTests).Assembly.Location);
            // Product properties come from the shipped database and are loaded before the kernel
            // is initialized.
            new ProductDataBaseAccess().AddPropertiesFromFile(Path.Combine(testBin, "../../../../src/TechnologicalKernel/data/DriveDtm.ps3db"));
            string driveFolder = Path.Combine(testBin, "Data", "CommandPanelTestDrive");
            FrameAnsweringOk frame = new FrameAnsweringOk();
            IArchiLayer kernel = new Kernel();
            try
            {
                // On failure, the frame's recorded messages, one per line, become the assertion
                // text.
                Assert.True(kernel.Initialize(frame, frame, "DriveDtm", new FilesManager("DriveDtm")), string.Join(System.Environment.NewLine, frame.Messages));
                // Taken only once Initialize has succeeded, and before anything can open a modal
                // screen.
                frame.Messaging = kernel.GetUIMessengerProvider();
                IKernel architecture = (IKernel)kernel;

                // The drive, loaded as a topology loads a device: its module with its parameters manager.
                Directory.CreateDirectory(driveFolder);
                // module.config names one brick, the drive's parameters manager, whose definition
                // is the pm.config written beside it.
                File.WriteAllText(Path.Combine(driveFolder, "module.config"), "<ModuleDefinition savedFormatVersion='1.0.0.0' savedElementVersion='1.0.0.0'><Bricks>" +
                    "<Brick id='DeviceModule.CD.ParameterModel' brick.config='pm.config'/></Bricks></ModuleDefinition>");
                // The brick is created from ParametersManagerBrick in DriveDtm.dll, with its extra
                // data type and operation folders.
                File.WriteAllText(Path.Combine(driveFolder, "pm.config"), "<BrickDefinition savedFormatVersion='1.0.0.0' savedElementVersion='1.0.0.0'>" +
                    "<LoadedFrom type='ParametersManager.Architecture.ParametersManagerBrick' assemblyPath='DriveDtm.dll'/>" +
                    "<AdditionalDataTypesFolder folder='DataTypes'/><AdditionalOperationsFolder folder='Operations'/></BrickDefinition>");
                // Loads the folder written above as module DEV#Drive and, in context ALADDIN,
                // fills its brick's ModelBuffer with the drive model. The model has had its XML
                // declaration stripped, because a declaration may only start a document and cannot
                // sit inside another element.
                Assert.True(architecture.ModulesManager.UpdateDynamicModules(new List<string>(),
                    "<DynamicTopology><Modules><Module id='DEV#Drive' module.config='CommandPanelTestDrive/module.config'/></Modules><Links/></DynamicTopology>",
                    "<Context name='ALADDIN'><ModuleContext moduleId='DEV#Drive'><BrickContext brickId='DeviceModule.CD.ParameterModel'><ParametersManager><ModelBuffer>" +
                    DriveModel + "</ModelBuffer></ParametersManager></BrickContext></ModuleContext></Context>"), string.Join(System.Environment.NewLine, frame.Messages));

                // The device view's container of the command panel, filled by the HMI manager.
                global::HMIManager.Manager.HMIManager hmiManager = new global::HMIManager.Manager.HMIManager(new DtmMessaging(frame.Messaging));
                // The container names the panel to load, and GetReferencedPanel for
                // DeviceViewPanel puts the loaded panel in its ReferencedPanel.
                ReferencedPanelContainer container = new ReferencedPanelContainer();
                container.PSReferencedPanelId.identifierPanel = "DeviceView.CommandPanel";
                hmiManager.GetReferencedPanel("DeviceViewPanel", container);
                // Assert.IsType fails unless a MainCommandPanel was loaded, and returns it typed.
                MainCommandPanel panel = Assert.IsType<MainCommandPanel>(container.ReferencedPanel);
                panel.BuildLayout(string.Empty);

                using (Form form = new Form())
                {
                    // The container goes in the form rather than the panel alone; showing it makes
                    // the buttons visible so PerformClick can act.
                    form.Controls.Add(container);
                    form.Show();
                    // The first lever switch found is taken as the activation lever.
                    LeverSwitch activation = Find<LeverSwitch>(panel, lever => true);
                    // Run is found by layout as the first of exactly two controls in a parent; the
                    // second of them is Stop, read below.
                    Button run = Find<Button>(panel, button => button.Parent.Controls.Count == 2 && button.Parent.Controls[0] == button);

                    // Offline, the panel cannot be activated.
                    Assert.False(activation.Enabled);

                    // Online (synchronized with the device), the user activates it and confirms the danger screen.
                    ElementPath.GetAttribute(Environment + "|CFG#States|CFG#ApplicativeStates|PRM#Synchronized|ATB#value", architecture).ChangeFromString(null, "YES");
                    // Checking the lever asks for activation and opens the danger screen, which
                    // the frame confirms within this same call, so the asserts right after see the
                    // panel connected.
                    activation.Checked = true;
                    // Exactly one modal screen was opened, the first activation danger screen.
                    Assert.Equal(new[] { "DeviceView.CommandPanel.FirstActivationDangerScreen" }, frame.ModalScreens);
                    // Connect's command state reads True, compared ignoring case.
                    Assert.Equal("True", ElementPath.GetAttribute(Environment + "|CFG#CommandStates|PRM#Command.Connect|ATB#command.state", architecture).AsString(), true);
                    Assert.True(run.Enabled);

                    // Run sets the run bit of the command word and waits for the device side (request 1), then for its answer (2).
                    run.PerformClick();

                    // The Run bit of the command word reads True.
                    Assert.Equal("True", ElementPath.GetAttribute(CommandWord + "|BIT#Run", architecture).AsString(), true);
                    // The word as a whole is checked too, so any further bit set by the click
                    // would make it differ from 2.
                    Assert.Equal("2", ElementPath.GetAttribute(CommandWord, architecture).AsString());
                    // Run/stop request state, asserted as 1 while the command waits for the device
                    // side.
                    IAttribute request = ElementPath.GetAttribute(Environment + "|CFG#CommandStates|PRM#Command.RunStop|ATB#command.request", architecture);
                    Button stop = (Button)run.Parent.Controls[1];
                    Assert.Equal("1", request.AsString());
                    // Stop stays disabled while the run request is pending.
                    Assert.False(stop.Enabled);
                    // Writing 2 acts as the device side's answer; the command then puts the
                    // request back to 0 and enables Stop.
                    request.ChangeFromString(null, "2");
                    Assert.Equal("0", request.AsString());
                    Assert.True(stop.Enabled);

                    // The fault reset sets its bit and is a request to the device as well.
                    Find<Button>(panel, button => button.Text == "Fault reset").PerformClick();
                    // The fault reset sets its own bit in the same word, and its request reads 1,
                    // left pending because no answer is written.
                    Assert.Equal("True", ElementPath.GetAttribute(CommandWord + "|BIT#FaultReset", architecture).AsString(), true);
                    Assert.Equal("1", ElementPath.GetAttribute(Environment + "|CFG#CommandStates|PRM#Command.Reset|ATB#command.request", architecture).AsString());
                }
            }
            finally
            {
                // Released in finally, so a failed assertion still shuts the kernel down; the
                // drive folder is then removed so the next run writes it afresh.
                kernel.PrepareToRelease();
                if (Directory.Exists(driveFolder))
                {
                    Directory.Delete(driveFolder, true);
                }
            }
        }
    }
}
