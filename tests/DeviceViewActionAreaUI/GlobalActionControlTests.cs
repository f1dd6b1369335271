/*
 * Starts a full kernel from the shipped product database and configuration, then wires a
 * GlobalActionControl to the business side by hand. A one-panel views XML is loaded into the GUI
 * manager, a RegisterViewRqst returns the panel type to instantiate, and the panel's presenter is
 * connected both ways to the business UI messaging. The test then clicks the buttons in a shown
 * form and reads the system device's extra-data attributes IsEditing and CloseApplication to see
 * each button's effect. The kernel is released in the finally block whatever fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using CommonTools.IO;
using DeviceView.ActionArea.Common;
using DeviceView.ActionArea.UI;
using DeviceView.ActionArea.UI.ActionControls;
using DriveDtm.Tests.ArchitectureLayer;
using GUILibraryInterfaces.LinkerWidgetToPM;
using GUIManager.Architecture;
using KernelInterfaces.Architecture;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ProductDatabaseAccess;
using RENLAVO.SysDev.Architecture;
using UIMessagesLibrary.UISpecificMessages;
using Xunit;

namespace DriveDtm.Tests.DeviceViewActionAreaUI
{
    /// <summary>
    /// The OK/Cancel/Apply strip of the action area (011) in the kernel started from the shipped configuration: its panel is
    /// registered with the GUI manager together with 040's GlobalActionsBusinessPresenter, as the HMI manager registers a view,
    /// and its buttons run the system device's OK, Cancel and Apply services through that presenter.
    /// </summary>
    public class GlobalActionControlTests
    {
        private const string PanelId = "GlobalActions";

        /// <summary>
        /// The views XML declares only this panel with its presenter class and an empty views list;
        /// LoadGraphicalViews receives it with the system device as owner.
        /// </summary>
        private const string Views = "<GUIModule><Panels><Panel id='" + PanelId + "' assembly='DriveDtm.dll' className='DeviceView.ActionArea.UI.GlobalActionControl' " +
            "presenterAssemblyName='DriveDtm.dll' presenterClassName='DeviceView.ActionArea.Business.GlobalActionsBusinessPresenter' isDialogBox='false'/></Panels><Views/></GUIModule>";

        private static Button Find(Control panel, string name)
        {
            return (Button)panel.Controls.Find(name, true).Single();
        }

        [Fact]
        public void ApplyEndsTheEditAndOkAsksToCloseTheWindow()
        {
            string testBin = Path.GetDirectoryName(typeof(GlobalActionControlTests).Assembly.Location);
            // The product database is read from the source tree by a path relative to the test's
            // binary folder, so the test depends on that folder layout.
            new ProductDataBaseAccess().AddPropertiesFromFile(Path.Combine(testBin, "../../../../src/TechnologicalKernel/data/DriveDtm.ps3db"));
            RecordingTechnoLayer technoLayer = new RecordingTechnoLayer();
            IArchiLayer kernel = new Kernel();
            try
            {
                // The messages the techno layer recorded are the failure text, so a failed
                // initialization shows why.
                Assert.True(kernel.Initialize(technoLayer, technoLayer, "DriveDtm", new FilesManager("DriveDtm")), string.Join(Environment.NewLine, technoLayer.Messages));
                IKernel elements = (IKernel)kernel;
                GUIManagerPort port = ((GUIManagerBrick)elements.ElementsProvider.GetElement(elements.DomainId + "#GUIModule#GUIModule.CD.GUIManager")).guiManagerPort;
                DeviceBrick systemDevice = (DeviceBrick)elements.ElementsProvider.GetElement(elements.DomainId + "#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice");
                Assert.True(port.LoadGraphicalViews(new OwnerUI(systemDevice, "SystemDevice"), Views));
                IAKUIMessaging messaging = port.GetBusinessUiMessaging();

                // The response gives the panel's type name, which is created by reflection from
                // the control's assembly, and the panel id the presenter is created for.
                RegisterViewRsp view = (RegisterViewRsp)messaging.SendMessages(new UiRequestMessage[] { new RegisterViewRqst(PanelId, -1) })[0];
                var control = (GlobalActionControl)typeof(GlobalActionControl).Assembly.CreateInstance(view.PanelFullNameType);
                var presenter = (GlobalActionsPresenter)control.CreateHMIPresenter(view.PanelId);
                // Requests go out synchronously through the business messaging; coming back, only
                // the events carrying this panel's id are forwarded to the presenter.
                presenter.SendSyncUIRequestHandler += (sender, requests) => messaging.SendMessages(requests);
                messaging.DtmSpecificEventOccured += events => presenter.SetMessagesFromExternal(events.Where(e => e.PanelId == view.PanelId).ToArray());
                presenter.Initialize(new Dictionary<WidgetProperty, string>());

                IParametersManagerPort extraData = systemDevice.extraDataParametersManager;
                IAttribute isEditing = extraData.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#IsEditing");
                using (var form = new Form())
                {
                    form.Controls.Add(control);
                    control.BuildLayout("");
                    form.Show();

                    // Not editing, not a PS3 FDT: OK and Cancel enabled, Apply shown but disabled until a value is edited
                    Assert.True(Find(control, "btnOK").Visible && Find(control, "btnOK").Enabled);
                    Assert.False(Find(control, "btnApply").Enabled);
                    Assert.True(isEditing.ChangeFrom(this, true));
                    // DoEvents runs pending window messages so the change to IsEditing can reach
                    // the button before its state is checked.
                    Application.DoEvents();
                    Assert.True(Find(control, "btnApply").Enabled);

                    Find(control, "btnApply").PerformClick();
                    Application.DoEvents();
                    Assert.False(isEditing.AsBoolean());
                    Assert.False(Find(control, "btnApply").Enabled);
                    // Apply with nothing edited is refused
                    Assert.Equal(new object[] { false, null }, presenter.ExecuteAction(GlobalActions.ApplyAction));

                    // In the shipped blocked mode, Cancel with nothing edited and OK each ask to close the window
                    IAttribute closeApplication = extraData.GetAttribute("MDL#ExtraDataPM|CFG#ActionArea|ATB#CloseApplication");
                    Find(control, "btnCancel").PerformClick();
                    Assert.True(closeApplication.AsBoolean());
                    // The flag is reset so that OK's own effect can be seen; otherwise the
                    // assertion after OK would pass on the value Cancel left.
                    closeApplication.ChangeFrom(this, false);
                    Find(control, "btnOK").PerformClick();
                    Assert.True(closeApplication.AsBoolean());
                }
            }
            finally
            {
                // Runs even when an assertion fails, ending the kernel the test started.
                kernel.PrepareToRelease();
            }
        }
    }
}
