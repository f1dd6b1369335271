using ArchitectureLayer.Architecture;
using CommonTools.IO;
using KernelInterfaces.Architecture;
using Xunit;

namespace DriveDtm.Tests.ArchitectureLayer
{
    public class ShippedConfigurationTests
    {
        [Fact]
        public void TheKernelRunsFromTheShippedConfiguration()
        {
            RecordingTechnoLayer technoLayer = new RecordingTechnoLayer();
            IArchiLayer kernel = new Kernel();

            bool initialized = kernel.Initialize(technoLayer, technoLayer, "DriveDtm", new FilesManager("DriveDtm"));
            Assert.Empty(technoLayer.Messages);
            Assert.True(initialized);
            Assert.NotNull(kernel.GetServiceProvider());
            Assert.Equal("DriveDtm", ((IKernel)kernel).DomainId);

            kernel.PrepareToRelease();
        }
    }
}
