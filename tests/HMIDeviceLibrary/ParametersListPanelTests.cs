/*
 * Runs a full kernel on the application's files and product database, and loads a one-tab tree
 * configuration into the extra-data parameters manager. It then has the GUI manager load the
 * parameters list panel, with a business presenter class given by name. The view is registered to
 * obtain its panel id, and the presenter's client is set through a functional property. HMI
 * requests go straight to the business messaging, and business events come back filtered by panel
 * id. The panel is shown in a form, its tree lines and link colour are checked before and after a
 * Synchronized event, and the kernel is released in finally.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System;
using ArchitectureLayer.Architecture;
using CommonFmkHmiLib.Controls.ExtPSTreeView;
using CommonTools.IO;
using DriveDtm.Tests.ArchitectureLayer;
using GUILibraryInterfaces.LinkerWidgetToPM;
using GUILibraryInterfaces.UIPresenter;
using GUIManager.Architecture;
using GUIManager.UIMessenger;
using HMIDeviceLibrary.ParameterList;
using KernelInterfaces.Architecture;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ProductDatabaseAccess;
using RENLAVO.SysDev.Architecture;
using Syncfusion.Windows.Forms.Tools;
using UIMessagesLibrary.UISpecificMessages;
using Xunit;

namespace DriveDtm.Tests.HMIDeviceLibrary
{
    /// <summary>
    /// The parameters list, loaded by the GUI manager with 054's tree-view screen business presenter: its tree shows the
    /// nodes the tree configuration (extra-data model) gives for the loaded device model, and the panel takes the colours
    /// of the synchronization state of the environment model when it changes.
    /// </summary>
    public class ParametersListPanelTests
    {
        /// <summary>The tree configuration: one tab, whose tree is the Settings configuration and its two parameters (a group is declared before the groups holding it)</summary>
        private static readonly string TreeConfiguration =
            "<Model id='ExtraDataPM'><DataTypes><DataType typeName='Enum' baseType='UInt16' id='AreaType'><Item id='Text' value='0'/><Item id='Bitmap' value='1'/><Item id='None' value='2'/></DataType></DataTypes>" +
            "<Attributes><Attribute id='label' dataTypeId='String' defaultValue=''/><Attribute id='order' dataTypeId='UInt16' defaultValue='0'/><Attribute id='Selected' dataTypeId='Boolean' defaultValue='False'/>" +
            "<Attribute id='tabId' dataTypeId='String' defaultValue=''/><Attribute id='treeViewStructureId' dataTypeId='String' defaultValue=''/>" +
            "<Attribute id='Selectable' dataTypeId='Boolean' defaultValue='True'/><Attribute id='Expanded' dataTypeId='Boolean' defaultValue='True'/>" +
            "<Attribute id='area1Type' dataTypeId='AreaType' defaultValue='Text'/><Attribute id='area1Value' dataTypeId='String' defaultValue=''/></Attributes>" +
            "<Parameters><Parameter id='Parameters'><Attribute attributeId='label' defaultValue='Parameters'/><Attribute attributeId='order'/><Attribute attributeId='Selected' defaultValue='True'/></Parameter>" +
            "<Parameter id='ParametersTree'><Attribute attributeId='tabId' defaultValue='Parameters'/><Attribute attributeId='treeViewStructureId' defaultValue='Root'/></Parameter></Parameters>" +
            "<Configurations><Configuration id='Monitoring.Tabs'><Parameter parameterId='Parameters'/></Configuration>" +
            "<Configuration id='Monitoring.TreeViewStructureTabLinks'><Parameter parameterId='ParametersTree'/></Configuration></Configurations><Groups>" +
            Node("AccelerationTime", "Acceleration time", "") + Node("NominalSpeed", "Nominal speed", "") +
            Node("Settings", "Settings", "<SubGroup groupId='AccelerationTime'/><SubGroup groupId='NominalSpeed'/>") + "<Group id='Root'><SubGroup groupId='Settings'/></Group></Groups></Model>";

        /// <summary>
        /// Builds one group of the tree: it names the Selectable, Expanded and area1Type attributes
        /// with their model defaults and sets area1Value to the label, the text the tree is
        /// expected to show. subGroups is raw SubGroup XML, empty for a leaf; for example
        /// Node("NominalSpeed", "Nominal speed", "") gives a leaf labelled Nominal speed.
        /// </summary>
        private static string Node(string id, string label, string subGroups)
        {
            return "<Group id='" + id + "'><Attribute attributeId='Selectable'/><Attribute attributeId='Expanded'/><Attribute attributeId='area1Type'/>" +
                "<Attribute attributeId='area1Value' defaultValue='" + label + "'/>" + subGroups + "</Group>";
        }

        /// <summary>The nodes of the tree, one line each, indented by level</summary>
        private static IEnumerable<string> Lines(TreeNodeAdvCollection nodes, string indent)
        {
            // Depth-first, each parent before its children, each level adding two spaces: a
            // Settings node with two children yields "Settings", "  Acceleration time", "  Nominal
            // speed".
            foreach (TreeNodeAdv node in nodes)
            {
                yield return indent + node.Text;
                foreach (string line in Lines(node.Nodes, indent + "  "))
                {
                    yield return line;
                }
            }
        }

        private static IEnumerable<Control> All(Control parent)
        {
            // Flattens the control tree depth-first, each control followed by all of its
            // descendants, so a control nested at any depth can be found by type.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        [Fact]
        public void TheTreeShowsTheConfiguredNodesOfTheModelAndTheColoursFollowTheSynchronization()
        {
            // The database path climbs four folders up from the test assembly into the source
            // tree, so the test relies on running from the build output layout.
            string testBin = Path.GetDirectoryName(typeof(ParametersListPanelTests).Assembly.Location);
            new ProductDataBaseAccess().AddPropertiesFromFile(Path.Combine(testBin, "../../../../src/TechnologicalKernel/data/DriveDtm.ps3db"));
            // The recording techno layer keeps the kernel's messages, which are joined into the
            // failure text if Initialize returns false.
            RecordingTechnoLayer technoLayer = new RecordingTechnoLayer();
            IArchiLayer kernel = new Kernel();
            try
            {
                Assert.True(kernel.Initialize(technoLayer, technoLayer, "DriveDtm", new FilesManager("DriveDtm")), string.Join(System.Environment.NewLine, technoLayer.Messages));
                IKernel elements = (IKernel)kernel;
                // Elements are looked up by the domain id, module id and element id joined with
                // '#', and each one is cast to the brick type whose port is needed.
                IParametersManagerPort extraData = ((ParametersManagerBrick)elements.ElementsProvider.GetElement(elements.DomainId + "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel")).parameterManagerPort;
                IParametersManagerPort deviceParameters = ((ParametersManagerBrick)elements.ElementsProvider.GetElement(elements.DomainId + "#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel")).parameterManagerPort;
                DeviceBrick systemDevice = (DeviceBrick)elements.ElementsProvider.GetElement(elements.DomainId + "#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice");
                GUIManagerBrick guiManager = (GUIManagerBrick)elements.ElementsProvider.GetElement(elements.DomainId + "#GUIModule#GUIModule.CD.GUIManager");
                // The tree configuration goes into the extra-data model, which is later handed to
                // the presenter as its client's extra data.
                extraData.LoadModelFromResource(TreeConfiguration, null);
                GUIManagerPort gui = guiManager.guiManagerPort;
                // The GUI module XML declares a single non-dialog panel, with its view class given
                // by full type name and its business presenter given by class name; the Views
                // element is empty.
                Assert.True(gui.LoadGraphicalViews(new OwnerUI(systemDevice, "SystemDevice"),
                    "<GUIModule><Panels><Panel id='ParameterListPanel' assembly='DriveDtm.dll' className='" + typeof(ParametersListPanel).FullName + "' presenterAssemblyName='DriveDtm.dll' " +
                    "presenterClassName='GUIDeviceLibrary.Monitoring.MonitoringPanelBusinessPresenter' isDialogBox='false'/></Panels><Views/></GUIModule>"));
                var messaging = gui.GetBusinessUiMessaging();
                // Registering with -1 returns the response whose PanelId is used both to create
                // the HMI presenter and to filter events below.
                var view = (RegisterViewRsp)messaging.SendMessages(new UiRequestMessage[] { new RegisterViewRqst("ParameterListPanel", -1) })[0];
                // Registers the system device as the panel's client, passing its id with the
                // extra-data and device parameter managers.
                guiManager.SetFunctionalProperty("ParameterListPanel", "REGISTER_CLIENT#SystemDevice", new object[] { "SystemDevice", extraData, deviceParameters });
                var panel = new ParametersListPanel();
                HMIPresenter presenter = panel.CreateHMIPresenter(view.PanelId);
                // Synchronous requests from the HMI presenter go to the business messaging, and
                // its responses are returned to the presenter.
                presenter.SendSyncUIRequestHandler += (sender, requests) => messaging.SendMessages(requests);
                // The HMI side hands each panel the events of its own business presenter, on the panel's thread
                messaging.DtmSpecificEventOccured += events =>
                {
                    // Events of other panels are dropped. Off the UI thread the batch is posted
                    // with BeginInvoke, so the presenter is only called on the panel's thread.
                    UiEventMessage[] own = events.Where(e => e.PanelId == view.PanelId).ToArray();
                    if (panel.InvokeRequired)
                        panel.BeginInvoke((MethodInvoker)(() => presenter.SetMessagesFromExternal(own)));
                    else
                        presenter.SetMessagesFromExternal(own);
                };
                // The presenter is initialized with no widget properties, before the panel is
                // shown or laid out.
                Assert.True(presenter.Initialize(new Dictionary<WidgetProperty, string>()));
                // A fixed size at the screen origin gives the screenshot a known place and size.
                using (var form = new Form { ClientSize = new Size(1004, 588), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) })
                {
                    panel.Dock = DockStyle.Fill;
                    form.Controls.Add(panel);
                    form.Show();
                    // The layout is built only after the panel is docked and the form is shown;
                    // the tree is read right after.
                    panel.BuildLayout(null);

                    // Single fails unless exactly one tree view exists anywhere in the panel.
                    ExtPSTreeView tree = All(panel).OfType<ExtPSTreeView>().Single();
                    // Only Settings appears at the top level, because the Root group that the
                    // configuration links to the tab is not shown as a node.
                    Assert.Equal(new[] { "Settings", "  Acceleration time", "  Nominal speed" }, Lines(tree.Nodes, "").ToArray());

                    // Not synchronized (the environment model's default): the blue colours
                    LinkLabel expand = (LinkLabel)panel.Controls.Find("linkLabelExpand", true).Single();
                    // The colour with no synchronization event received yet.
                    Assert.Equal(Color.FromArgb(0, 153, 203), expand.LinkColor);
                    // The Synchronized info the business presenter sends when the device gets synchronized, as the GUI manager hands it on
                    ((BusinessUIMessaging)messaging).NotifyDtmEventOccured(new EventInfo(view.PanelId) { InfoId = "Synchronized", Value = true });
                    // Checked right after the notification, so it holds when the event is raised
                    // on this thread and the handler above calls the presenter directly.
                    Assert.Equal(Color.FromArgb(254, 159, 65), expand.LinkColor);
                    // The screenshot is taken only when GUI_SCREENSHOTS is set.
                    SaveScreenshot(form, "ParametersListPanel.png");
                }
            }
            finally
            {
                // Runs even when an assertion fails, so the kernel never outlives the test.
                kernel.PrepareToRelease();
            }
        }

        /// <summary>Saves the screen of the window to the folder named by GUI_SCREENSHOTS, when set</summary>
        private static void SaveScreenshot(Form window, string fileName)
        {
            string folder = System.Environment.GetEnvironmentVariable("GUI_SCREENSHOTS");
            if (string.IsNullOrEmpty(folder))
            {
                return;
            }
            // Twenty rounds of message pumping with 20 ms pauses (about 400 ms) let the form
            // finish painting before the screen is copied.
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            using (Bitmap bitmap = new Bitmap(window.Width, window.Height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    // Copies whatever is on screen over the window's area, so anything covering
                    // the window ends up in the image.
                    graphics.CopyFromScreen(window.Location, Point.Empty, window.Size);
                }
                bitmap.Save(Path.Combine(folder, fileName), ImageFormat.Png);
            }
        }
    }
}
