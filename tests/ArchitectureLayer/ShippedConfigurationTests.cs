/*
 * Starts the kernel as application "DriveDtm" from the configuration shipped into the test output
 * folder, after first adding product database properties from the source tree. It then checks
 * three things: initialization reports no message, the domain is ALADDIN, and the parameters, GUI,
 * wizard and dependency bricks are loaded and share their ports and dependencies engine.
 * PrepareToRelease runs in finally, so a failed assertion still releases the kernel.
 */
using System;
using System.IO;
using ArchitectureLayer.Architecture;
using CommonDomain.WizardManager.Architecture;
using CommonTools.IO;
using DependenciesEngine;
using GUIManager.Architecture;
using KernelInterfaces.Architecture;
using ParametersManager.Architecture;
using ProductDatabaseAccess;
using Xunit;

namespace DriveDtm.Tests.ArchitectureLayer
{
    /// <summary>
    /// The kernel as the DTM starts it (IArchiLayer, application "DriveDtm"), from the configuration shipped in 008's data
    /// folder to the Bin folder (this test's output folder).
    /// </summary>
    public class ShippedConfigurationTests
    {
        [Fact]
        public void TheKernelRunsFromTheShippedConfiguration()
        {
            // The product database names the protocols chain, as the DTM's installer adds it.
            string testBin = Path.GetDirectoryName(typeof(ShippedConfigurationTests).Assembly.Location);
            // The path climbs four folders from the test output folder into the source tree.
            new ProductDataBaseAccess().AddPropertiesFromFile(Path.Combine(testBin, "../../../../src/TechnologicalKernel/data/DriveDtm.ps3db"));
            RecordingTechnoLayer technoLayer = new RecordingTechnoLayer();
            IArchiLayer kernel = new Kernel();
            try
            {
                // If initialization fails, the messages the kernel reported become the assertion
                // text.
                Assert.True(kernel.Initialize(technoLayer, technoLayer, "DriveDtm", new FilesManager("DriveDtm")), string.Join(Environment.NewLine, technoLayer.Messages));
                Assert.Empty(technoLayer.Messages);
                Assert.NotNull(kernel.GetServiceProvider());
                Assert.Equal("ALADDIN", ((IKernel)kernel).DomainId);

                var elements = ((IKernel)kernel).ElementsProvider;
                Assert.NotNull(elements.GetElement<ParametersManagerBrick>("ALADDIN#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel").parameterManagerPort.GetModel("Drive"));
                GUIManagerBrick guiManager = elements.GetElement<GUIManagerBrick>("ALADDIN#GUIModule#GUIModule.CD.GUIManager");
                // The wizard brick must hold the same GUI manager port object that the GUI manager
                // brick provides.
                Assert.Same(guiManager.guiManagerPort, elements.GetElement<WizardManagerBrick>("ALADDIN#GUIModule#GUIModule.CD.WizardManager").guiManagerPort);
                Assert.Same(elements.GetElement<DependencyEngineBrick>("ALADDIN#DependencyModule#DependencyModule.CD.DependencyEngine").dependenciesEngine, guiManager.dependenciesEngine);
            }
            finally
            {
                kernel.PrepareToRelease();
            }
        }
    }
}
