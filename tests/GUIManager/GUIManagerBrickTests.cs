/*
 * Drives the GUI manager brick of a GuiTestKernel from end to end. Each test first loads the
 * shipped GUIViews.xml through the GUI manager port, with the Host brick as owner. It then talks
 * to the business side only through the UI messaging that call returns, sending one request at a
 * time and reading its one response. The wizard test also loads a wizard-set model into the
 * kernel's parameters manager and registers a provider with the wizard manager. Only then does it
 * register the view, create the WizardControl from the answer and feed it the panel's functional
 * properties. The other tests cover a synchronous and a refused asynchronous action, closing
 * statuses of a panel without presenter, and requests naming an unknown panel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using CommonDomain.WizardManager.Architecture;
using CommonDomain.WizardManager.Common;
using CommonDomain.WizardManager.HMI;
using DriveDtm.Tests.ArchitectureLayer;
using GUILibraryInterfaces.LinkerWidgetToPM;
using GUILibraryInterfaces.UIPresenter;
using GUIManager.Architecture;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;
using Xunit;

namespace DriveDtm.Tests.GUIManager
{
    /// <summary>
    /// The GUI manager inside a kernel loads the shipped views file; the HMI side (what 056's HMI manager does through
    /// the kernel's UI messenger) registers a view, builds its panel, and the panel's requests reach its business presenter.
    /// </summary>
    public class GUIManagerBrickTests
    {
        /// <summary>
        /// Panel id found in the shipped views file. LoadWizardSet also writes it as the
        /// Commissioning configuration's PanelId, so the view and the wizard set name the same
        /// panel.
        /// </summary>
        private const string WizardPanelId = "CommonDomain.WizardManager.WizardPanel";

        /// <summary>
        /// Minimal wizard provider. Its set id matches the Configuration id 'Commissioning' that
        /// LoadWizardSet writes. OnBeforeAction never sets Cancel, and OnAfterAction hands the user
        /// data back unchanged.
        /// </summary>
        private class Provider : IWizardProvider
        {
            public string WizardSetId { get { return "Commissioning"; } }
            public void OnBeforeAction(CancelEventArgs cancelArgs, ACTIONTYPE actionType, string pageId, params object[] userData) { }
            public object[] OnAfterAction(ACTIONTYPE actionType, string pageId, params object[] userData) { return userData; }
        }

        /// <summary>
        /// Must run before any Send, since it yields the messaging every later request uses. It
        /// asserts the load succeeded rather than returning the flag.
        /// </summary>
        private static IAKUIMessaging LoadShippedViews(GuiTestKernel kernel)
        {
            GUIManagerPort port = kernel.GuiManager.guiManagerPort;
            Assert.True(port.LoadGraphicalViews(new OwnerUI(kernel.Brick<ProviderTestBrick>("Host"), "Host"),
                File.ReadAllText(Path.Combine(GuiTestKernel.ShippedData, "GUIManager/GUIViews.xml"))));
            return port.GetBusinessUiMessaging();
        }

        /// <summary>
        /// Wraps a single request in an array and takes response 0, which the tests treat as the
        /// answer to that request. Callers cast it to the expected response type, so a different
        /// type fails with InvalidCastException.
        /// </summary>
        private static UiResponseMessage Send(IAKUIMessaging messaging, UiRequestMessage request)
        {
            return messaging.SendMessages(new[] { request })[0];
        }

        private static void LoadWizardSet(GuiTestKernel kernel)
        {
            // Builds the Wizards model as XML text. It declares 14 String attributes with empty
            // defaults, one Parameter 'Welcome' holding the first page's values, and one
            // Configuration 'Commissioning' that sets the panel id and button labels and
            // references Welcome.
            StringBuilder model = new StringBuilder("<Model id='Wizards'><Attributes>");
            foreach (string attribute in new[] { "PanelId", "Title", "Description", "SequenceLabel", "PageType", "PreviousPage", "NextPage",
                "HelpKeyword", "BackLabel", "NextLabel", "CancelLabel", "FinishLabel", "HelpLabel", "HelpPath" })
            {
                model.Append("<Attribute id='" + attribute + "' dataTypeId='String' defaultValue=''/>");
            }
            model.Append("</Attributes><Parameters><Parameter id='Welcome'>");
            // PageType INITIAL with empty PreviousPage and NextPage gives Welcome no neighbours.
            // Its Title is the text the first test later looks for in the built panel.
            foreach (string[] value in new[] { new[] { "PanelId", "WelcomePanel" }, new[] { "Title", "Welcome to the drive" }, new[] { "Description", "" },
                new[] { "SequenceLabel", "" }, new[] { "PageType", "INITIAL" }, new[] { "PreviousPage", "" }, new[] { "NextPage", "" }, new[] { "HelpKeyword", "" } })
            {
                model.Append("<Attribute attributeId='" + value[0] + "' defaultValue='" + value[1] + "'/>");
            }
            model.Append("</Parameter></Parameters><Configurations><Configuration id='Commissioning'>")
                .Append("<Attribute attributeId='PanelId' defaultValue='" + WizardPanelId + "'/>");
            foreach (string label in new[] { "BackLabel", "NextLabel", "CancelLabel", "FinishLabel", "HelpLabel", "HelpPath" })
            {
                // Strips "Label" to get each button caption, e.g. "NextLabel" gives "Next", the
                // caption the first test finds. "HelpPath" contains no "Label", so its default
                // stays "HelpPath".
                model.Append("<Attribute attributeId='" + label + "' defaultValue='" + label.Replace("Label", "") + "'/>");
            }
            model.Append("<Parameter parameterId='Welcome'/></Configuration></Configurations></Model>");
            kernel.ParametersManager.LoadModelFromResource(model.ToString(), null);
        }

        /// <summary>
        /// Depth-first search of the control tree. Each child's Text is checked before its own
        /// children, so the first match in Controls order wins; null when nothing matches.
        /// </summary>
        private static Control Find(Control parent, string text)
        {
            foreach (Control child in parent.Controls)
            {
                Control found = child.Text == text ? child : Find(child, text);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        [Fact]
        public void APanelOfTheViewsFileAsksItsBusinessPresenterAndShowsTheAnswer()
        {
            using (GuiTestKernel kernel = new GuiTestKernel())
            {
                IAKUIMessaging messaging = LoadShippedViews(kernel);
                LoadWizardSet(kernel);
                // Runs after LoadWizardSet, so the model holding the Commissioning configuration
                // is already in the parameters manager when a provider naming that set is
                // registered.
                Assert.True(kernel.Brick<WizardManagerBrick>("GUIModule.CD.WizardManager").RegisterWizardProvider(kernel.Brick<ProviderTestBrick>("Host"), new Provider()));

                // The HMI side registers the view and builds its panel from the answer
                RegisterViewRsp view = (RegisterViewRsp)Send(messaging, new RegisterViewRqst(WizardPanelId, -1));
                Assert.Equal("DriveDtm.dll", view.AssemblyPath);
                Assert.False(view.IsDialogBox);
                // The panel type is created by reflection from WizardControl's own assembly.
                // AssemblyPath from the answer is only asserted, never loaded.
                WizardControl panel = (WizardControl)typeof(WizardControl).Assembly.CreateInstance(view.PanelFullNameType);
                HMIPresenter presenter = panel.CreateHMIPresenter(view.PanelId);
                // Routes the presenter's synchronous requests into the same business messaging, so
                // requests the panel makes during Initialize reach its business presenter.
                presenter.SendSyncUIRequestHandler += (sender, requests) => messaging.SendMessages(requests);
                Assert.True(presenter.Initialize(new Dictionary<WidgetProperty, string>()));

                // The panel asks its business presenter for its functional properties and shows the wizard set they hold
                GetListFunctionnalPropertiesRsp properties = (GetListFunctionnalPropertiesRsp)Send(messaging, new GetListFunctionnalPropertiesRqst(view.PanelId));
                // Every functional property is set on the panel by key before
                // InitializeWizardControl runs, so the wizard control starts from the full set.
                foreach (KeyValuePair<string, object> property in properties.FunctionalPropertiesDico)
                {
                    panel.SetPropertyValue(property.Key, property.Value);
                }
                panel.InitializeWizardControl();

                // The Welcome page's Title and the "Next" caption derived from NextLabel must both
                // appear somewhere in the panel's control tree.
                Assert.NotNull(Find(panel, "Welcome to the drive"));
                Assert.NotNull(Find(panel, "Next"));
                SaveScreenshot(panel);
            }
        }

        /// <summary>Shows the panel in a window and saves the screen of it to the folder named by GUI_SCREENSHOTS, when set</summary>
        private static void SaveScreenshot(Control panel)
        {
            string folder = Environment.GetEnvironmentVariable("GUI_SCREENSHOTS");
            if (string.IsNullOrEmpty(folder))
            {
                return;
            }
            using (Form window = new Form { Text = "Wizard", ClientSize = new Size(800, 300), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) })
            {
                // Adding the panel to the window makes it a child of the form. Disposing the form
                // at the end of the using block therefore disposes the panel as well.
                panel.Dock = DockStyle.Fill;
                window.Controls.Add(panel);
                window.Show();
                // Pumps the message queue 20 times, 20 ms apart (about 400 ms), so the window has
                // painted before its pixels are read.
                for (int i = 0; i < 20; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                using (Bitmap bitmap = new Bitmap(window.Width, window.Height))
                {
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        // Copies screen pixels at the window's location, so whatever is on top
                        // there is captured too. The window is placed at 0,0 with a fixed 800x300
                        // client area.
                        graphics.CopyFromScreen(window.Location, Point.Empty, window.Size);
                    }
                    bitmap.Save(Path.Combine(folder, "WizardPanel.png"), ImageFormat.Png);
                }
            }
        }

        [Fact]
        public void AWidgetActionRunsItsServiceAndOneWithoutServiceIsRefused()
        {
            using (GuiTestKernel kernel = new GuiTestKernel())
            {
                IAKUIMessaging messaging = LoadShippedViews(kernel);

                // A synchronous action naming service "Name" is expected to answer the single
                // value "default".
                ExecuteSyncActionRsp done = (ExecuteSyncActionRsp)Send(messaging, new ExecuteSyncActionRqst(WizardPanelId) { ServiceId = "Name" });
                // An asynchronous action naming an unknown service answers with Success false
                // instead of throwing.
                OnExecuteAsyncActionRsp refused = (OnExecuteAsyncActionRsp)Send(messaging,
                    new OnExecuteAsyncActionRqst(WizardPanelId) { EventName = "Click", AsynchronousServiceId = "NoSuchService" });

                Assert.Equal(new object[] { "default" }, done.SyncResult);
                Assert.False(refused.Success);
            }
        }

        [Fact]
        public void APanelNotShownYetKeepsItsClosingStatus()
        {
            using (GuiTestKernel kernel = new GuiTestKernel())
            {
                LoadShippedViews(kernel);
                GUIManagerPort port = kernel.GuiManager.guiManagerPort;

                // The panel is loaded from the views file but not shown, so it has no business presenter yet
                port.ChangeCanBeClosedStatus(WizardPanelId, true);
                // Both statuses are set with no business presenter yet, since the panel was never
                // registered through messaging.
                port.ChangeDisplayWarningBeforeClosingStatus(WizardPanelId, true);

                // The set values read back, so the port keeps them for a panel that has only been
                // loaded.
                Assert.True(port.GetCanBeClosedStatus(WizardPanelId));
                Assert.True(port.GetDisplayWarningBeforeClosingStatus(WizardPanelId));
            }
        }

        [Fact]
        public void AMessageForAPanelWithoutPresenterFindsNoView()
        {
            using (GuiTestKernel kernel = new GuiTestKernel())
            {
                IAKUIMessaging messaging = LoadShippedViews(kernel);

                // RegisterView for an unknown panel answers null rather than a response object.
                Assert.Null(Send(messaging, new RegisterViewRqst("NoSuchPanel", -1)));
                // GetInfo for the same unknown panel throws instead, so the two request kinds
                // report a missing view differently.
                Assert.ThrowsAny<Exception>(() => Send(messaging, new GetInfoRqst("NoSuchPanel") { InfoId = "UserData" }));
            }
        }
    }
}
