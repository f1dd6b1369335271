using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ArchitectureLayer.Architecture;
using CommonTools.IO;
using DriveDtm.Tests.ArchitectureLayer;
using GUIManager.Architecture;
using KernelInterfaces.Architecture;
using ParametersManager.Architecture;
using ProductDatabaseAccess;
using Xunit;

namespace DriveDtm.Tests.Simulator
{
    /// <summary>
    /// The simulator (033) as the kernel loads it from the shipped configuration, in its debug module: it finds the functions
    /// manager, loads its DebugFunctions model through the functions manager's port and hands the device view's tabs panel
    /// its tab page, whose panel gets the kernel's parameters managers.
    /// </summary>
    public class SimulatorBrickTests
    {
        [Fact]
        public void TheDebugModulesSimulatorAddsItsTabPageToTheTabsPanel()
        {
            string testBin = Path.GetDirectoryName(typeof(SimulatorBrickTests).Assembly.Location);
            new ProductDataBaseAccess().AddPropertiesFromFile(Path.Combine(testBin, "../../../../src/TechnologicalKernel/data/DriveDtm.ps3db"));
            RecordingTechnoLayer technoLayer = new RecordingTechnoLayer();
            IArchiLayer kernel = new Kernel();
            try
            {
                Assert.True(kernel.Initialize(technoLayer, technoLayer, "DriveDtm", new FilesManager("DriveDtm")), string.Join(Environment.NewLine, technoLayer.Messages));
                IKernel architecture = (IKernel)kernel;
                IParametersManagerPort functionsPm = architecture.ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#FunctionModule#FunctionModule.CD.ParameterModel").parameterManagerPort;
                GUIManagerBrick guiManager = architecture.ElementsProvider.GetElement<GUIManagerBrick>("ALADDIN#GUIModule#GUIModule.CD.GUIManager");

                // The device view's tabs panel (the system device's panel, in the shipped views), then the debug module loaded
                // again: its simulator removes its tab page and unloads its model on release, and adds them again when it starts.
                string debugModule = Path.Combine(testBin, "Data", "data", "DebugModule");
                Assert.True(architecture.ModulesManager.UpdateDynamicModules(new List<string> { "DebugModule" },
                    File.ReadAllText(Path.Combine(debugModule, "debug.config")),
                    File.ReadAllText(Path.Combine(debugModule, "debug.context")).Replace("{DomainId}", "ALADDIN")), string.Join(Environment.NewLine, technoLayer.Messages));
                Assert.Empty(technoLayer.Messages);

                object[] tabPage = (object[])guiManager.GetPanelData("DeviceView.TabsPanel").GetFunctionnalProperties()["ADD_DEBUG_TAB_PAGE"].Last().Value;
                Assert.Equal(new object[] { "Simulator", "DeviceView.TabsPanel.SimulatorPanel", "SimulatorTabPage" }, tabPage.Take(3));
                var attributeProviders = (Dictionary<string, Dictionary<string, IParametersManagerPort>>)tabPage[5];
                Assert.Same(functionsPm, attributeProviders["Simulator"][functionsPm.PMId]);
                string title = (string)tabPage[3];
                Assert.Equal("Simulator", functionsPm.GetAttribute(title.Substring(title.IndexOf('|') + 1)).AsString());

                var panelPms = (List<IParametersManagerPort>)guiManager.GetPanelData("DeviceView.TabsPanel.SimulatorPanel").GetFunctionnalProperties()["ParametersManagerPorts"].Last().Value;
                Assert.Contains(functionsPm, panelPms);
            }
            finally
            {
                kernel.PrepareToRelease();
            }
            Assert.Empty(technoLayer.Messages);
        }
    }
}
