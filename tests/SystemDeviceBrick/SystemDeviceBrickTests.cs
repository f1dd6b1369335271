using System;
using System.IO;
using ArchitectureLayer.Architecture;
using CommonTools.IO;
using DriveDtm.Tests.ArchitectureLayer;
using KernelInterfaces.Architecture;
using ProductDatabaseAccess;
using Xunit;

namespace DriveDtm.Tests.SystemDeviceBrick
{
    /// <summary>
    /// The system device (063) in the kernel started from the shipped configuration, called as the DTM calls it.
    /// </summary>
    public class SystemDeviceBrickTests
    {
        [Fact]
        public void TheSystemDeviceAnswersTheDtmsServices()
        {
            // The DTM's entries in the product database, as its installer adds them.
            string testBin = Path.GetDirectoryName(typeof(SystemDeviceBrickTests).Assembly.Location);
            new ProductDataBaseAccess().AddPropertiesFromFile(Path.Combine(testBin, "../../../../src/TechnologicalKernel/data/DriveDtm.ps3db"));
            RecordingTechnoLayer technoLayer = new RecordingTechnoLayer();
            IArchiLayer kernel = new Kernel();
            try
            {
                Assert.True(kernel.Initialize(technoLayer, technoLayer, "DriveDtm", new FilesManager("DriveDtm")), string.Join(Environment.NewLine, technoLayer.Messages));
                IInternalServicesProvider services = kernel.GetServiceProvider();

                // The functions the system device registered, as the frame lists them.
                string functions = services.ExecuteInternalService("GetFunctions", "<GetFunctionsArgs operationPhase='Engineering'/>");
                Assert.Contains("name=\"Connect\"", functions);
                Assert.Contains("name=\"RefreshConfiguration\"", functions);

                // The user level the frame sets becomes the kernel's.
                Assert.Contains("successed=\"true\"", services.ExecuteInternalService("SetUserInfo", "<SetUserInfoArgs userLevel='observer' userName='u' projectName='p'/>"));
                Assert.Equal(UserLevel.Observer, ((IKernel)kernel).UserLevel);
                Assert.False(((IKernel)kernel).AllowModification);

                // A service nobody provides is refused.
                Assert.Null(services.ExecuteInternalService("NoSuchService", "<NoSuchServiceArgs/>"));
            }
            finally
            {
                kernel.PrepareToRelease();
            }
        }
    }
}
