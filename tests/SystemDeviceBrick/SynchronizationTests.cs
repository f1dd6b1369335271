using System;
using System.IO;
using ArchitectureLayer.Architecture;
using CommonTools.IO;
using DriveDtm.Tests.ArchitectureLayer;
using KernelInterfaces.Architecture;
using ParametersManager.Valorizations.Attributes;
using ProductDatabaseAccess;
using RENLAVO.SysDev.Architecture;
using Xunit;

namespace DriveDtm.Tests.SystemDeviceBrick
{
    /// <summary>
    /// The system device's synchronization attribute (an enum NO/YES of the environment model) set by its numeric value,
    /// as the connect service sets it, in the kernel started from the shipped configuration.
    /// </summary>
    public class SynchronizationTests
    {
        [Fact]
        public void TheSynchronizedValueSetsTheSystemDeviceInSynchroMode()
        {
            string testBin = Path.GetDirectoryName(typeof(SynchronizationTests).Assembly.Location);
            new ProductDataBaseAccess().AddPropertiesFromFile(Path.Combine(testBin, "../../../../src/TechnologicalKernel/data/DriveDtm.ps3db"));
            RecordingTechnoLayer technoLayer = new RecordingTechnoLayer();
            IArchiLayer kernel = new Kernel();
            try
            {
                Assert.True(kernel.Initialize(technoLayer, technoLayer, "DriveDtm", new FilesManager("DriveDtm")), string.Join(Environment.NewLine, technoLayer.Messages));
                IKernel elements = (IKernel)kernel;
                var systemDevice = (RENLAVO.SysDev.Architecture.SystemDeviceBrick)elements.ElementsProvider.GetElement(elements.DomainId + "#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice");
                IAttribute synchronized = systemDevice.extraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Synchronized|ATB#value");

                Assert.True(synchronized.ChangeFrom(this, 1u));
                Assert.Equal("YES", synchronized.AsString());
                Assert.True(systemDevice.IsInSynchroMode);

                Assert.True(synchronized.ChangeFrom(this, 0u));
                Assert.False(systemDevice.IsInSynchroMode);
                // A value that is no item of the enum is refused and leaves the state as it was.
                Assert.False(synchronized.ChangeFrom(this, 7u));
                Assert.Equal("NO", synchronized.AsString());
            }
            finally
            {
                kernel.PrepareToRelease();
            }
        }
    }
}
