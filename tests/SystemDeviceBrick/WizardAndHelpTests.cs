using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using CommonDomain.WizardManager.Common;
using CommonDomain.WizardManager.HMI;
using CommonTools.IO;
using DriveDtm.Tests.ArchitectureLayer;
using GUIManager.Architecture;
using GUIManager.Common;
using KernelInterfaces.Architecture;
using KernelInterfaces.Techno;
using ParametersManager.Valorizations.Attributes;
using ProductDatabaseAccess;
using UIMessagesLibrary.UISpecificMessages;
using Xunit;

namespace DriveDtm.Tests.SystemDeviceBrick
{
    /// <summary>
    /// The system device's wizard (the topology's creation, registered with the wizard manager) and the DTM's F1 help (registered
    /// with the help manager), in the kernel started from the shipped configuration.
    /// </summary>
    public class WizardAndHelpTests
    {
        /// <summary>The techno layer, keeping the events the DTM raises to the frame.</summary>
        private class EventsTechnoLayer : RecordingTechnoLayer, ITechnoLayer
        {
            public readonly List<string> Events = new List<string>();
            void ITechnoLayer.OnEvent(string eventId, string eventsArgs) { Events.Add(eventId); }
        }

        private static IKernel StartKernel(EventsTechnoLayer technoLayer)
        {
            string testBin = Path.GetDirectoryName(typeof(WizardAndHelpTests).Assembly.Location);
            new ProductDataBaseAccess().AddPropertiesFromFile(Path.Combine(testBin, "../../../../src/TechnologicalKernel/data/DriveDtm.ps3db"));
            IArchiLayer kernel = new Kernel();
            Assert.True(kernel.Initialize(technoLayer, technoLayer, "DriveDtm", new FilesManager("DriveDtm")), string.Join(Environment.NewLine, technoLayer.Messages));
            return (IKernel)kernel;
        }

        private static bool Shows(Control control, string text)
        {
            foreach (Control child in control.Controls)
            {
                if (child.Text == text || Shows(child, text))
                {
                    return true;
                }
            }
            return false;
        }

        [Fact]
        public void TheWizardWalksItsPagesAndOnlyFinishAppliesTheTopology()
        {
            EventsTechnoLayer technoLayer = new EventsTechnoLayer();
            IKernel kernel = StartKernel(technoLayer);
            try
            {
                var systemDevice = kernel.ElementsProvider.GetElement<RENLAVO.SysDev.Architecture.SystemDeviceBrick>(kernel.DomainId + "#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice");
                IAttribute temporary = systemDevice.parametersManager.GetAttribute("MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|ATB#DeviceModuleToLoad");
                IAttribute current = systemDevice.parametersManager.GetAttribute("MDL#Topology|CFG#System_Current|CFG#Drive_Current|ATB#DeviceModuleToLoad");

                // The wizard pane gets the wizard set and its provider the system device registered on its panel, as the HMI manager hands them
                PanelData pane = kernel.ElementsProvider.GetElements<GUIManagerBrick>()[0].GetPanelData("CommonDomain.WizardManager.WizardPanel");
                WizardControl wizard = new WizardControl();
                foreach (KeyValuePair<string, List<FunctionalProperty>> property in pane.GetFunctionnalProperties())
                {
                    wizard.SetPropertyValue(property.Key, property.Value[0].Value);
                }
                wizard.BuildLayout("");
                Assert.True(Shows(wizard, "Topology"));
                wizard.OnPageAction(ACTIONTYPE.Next);
                Assert.True(Shows(wizard, "Create the topology"));
                wizard.OnPageAction(ACTIONTYPE.Back);
                Assert.False(Shows(wizard, "Create the topology"));

                // Cancel leaves the topology as it was
                Assert.True(temporary.ChangeFromString(this, "{Head.Smart.V1}"));
                wizard.OnPageAction(ACTIONTYPE.Cancel);
                Assert.Equal("{}", current.AsString());
                Assert.DoesNotContain("OnTopologyChanged", technoLayer.Events);
                IAttribute islandConfigured = systemDevice.ExtraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ISLAND_CONFIGURED");
                Assert.False(islandConfigured.AsBoolean());

                // Finish is refused until the drive is chosen (a VIM alone cannot load), then applies the topology: it changes,
                // the island and its avatars are configured (as the topology dialog's OK marks them) and the frame is asked to save
                Assert.True(temporary.ChangeFromString(this, "{}"));
                wizard.BuildLayout("");
                wizard.OnPageAction(ACTIONTYPE.Next);
                wizard.OnPageAction(ACTIONTYPE.Finish);
                Assert.DoesNotContain("OnTopologyChanged", technoLayer.Events);
                Assert.True(systemDevice.ExtraDataParametersManager.GetAttribute(
                    "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Topology_OK_Button_State|ATB#value").ChangeFromString(this, "True", true));
                wizard.OnPageAction(ACTIONTYPE.Finish);
                Assert.Contains("OnTopologyChanged", technoLayer.Events);
                Assert.Contains("SaveRequest", technoLayer.Events);
                Assert.True(islandConfigured.AsBoolean());
                Assert.True(systemDevice.ExtraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#AVATAR_CONFIGURED").AsBoolean());
                Assert.Equal("ISLAND_AVATAR_CONFIGURED", systemDevice.ExtraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DTM_STATE").AsString());
            }
            finally
            {
                ((IArchiLayer)kernel).PrepareToRelease();
            }
        }

        [Fact]
        public void F1ResolvesAScreensHelpContextToTheShippedHelpFileAndTopic()
        {
            EventsTechnoLayer technoLayer = new EventsTechnoLayer();
            IKernel kernel = StartKernel(technoLayer);
            try
            {
                GUIManagerBrick guiManager = kernel.ElementsProvider.GetElements<GUIManagerBrick>()[0];

                // The device view's help context: the shipped help file, its topic, reached by topic as a help file
                object[] helpData = guiManager.guiManagerPort.GetHelpData("DeviceViewPanel");
                Assert.Contains("id=\"DeviceViewPanel\"", File.ReadAllText((string)helpData[0]));
                Assert.Equal(1u, helpData[1]);
                Assert.Equal("DeviceViewPanel", helpData[2]);
                Assert.Equal("application/chm", helpData[3]);

                // A screen without help context gets no answer from the GUI manager: the HMI shows nothing
                UiResponseMessage[] answer = guiManager.guiManagerPort.GetBusinessUiMessaging().SendMessages(
                    new UiRequestMessage[] { new GetHelpDataRqst(string.Empty) { DeviceID = "StatusBar" } });
                Assert.Null(answer[0]);
            }
            finally
            {
                ((IArchiLayer)kernel).PrepareToRelease();
            }
        }
    }
}
