using System;
using System.IO;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Messages;
using ArchitectureLayer.Services;
using CommonTools.IO;
using KernelInterfaces.Architecture;
using Microsoft.Win32;
using Xunit;

namespace DriveDtm.Tests.ArchitectureLayer
{
    /// <summary>
    /// The kernel as the DTM drives it (IArchiLayer), on a configuration installed for a test application:
    /// its Bin and Data folders are registered as the installer does, the bricks come from this test assembly.
    /// </summary>
    public class KernelTests : IDisposable
    {
        private const string ApplicationsKey = @"SOFTWARE\Zallanex Electric\";
        private readonly string appId = "KernelTest" + Guid.NewGuid().ToString("N");
        private readonly string binFolder;
        private readonly RecordingTechnoLayer technoLayer = new RecordingTechnoLayer();

        public KernelTests()
        {
            binFolder = Path.Combine(Path.GetDirectoryName(typeof(KernelTests).Assembly.Location), appId);
            Directory.CreateDirectory(Path.Combine(binFolder, "TestModule"));
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ApplicationsKey + appId))
            {
                key.SetValue("Bin", binFolder);
                key.SetValue("Data", binFolder);
            }
            Write("kernel.config",
                "<StaticTopology name='TestDomain' savedFormatVersion='1.0.0.0' savedElementVersion='1.0.0.0'>" +
                "<Modules><Module id='TestModule' module.config='TestModule/module.config'/></Modules></StaticTopology>");
            Write("kernel.context",
                "<Context name='TestDomain'><ModuleContext moduleId='TestModule'>" +
                "<BrickContext brickId='Provider'><Provider/></BrickContext><BrickContext brickId='Consumer'><Consumer/></BrickContext>" +
                "</ModuleContext></Context>");
            Write("TestModule/module.config",
                "<ModuleDefinition savedFormatVersion='1.0.0.0' savedElementVersion='1.0.0.0'><Bricks>" +
                "<Brick id='Provider' brick.config='provider.config'/><Brick id='Consumer' brick.config='consumer.config'/></Bricks>" +
                "<Links><Link><InternalProvidedPort ownerId='Provider' functionalPortId='Counter'/>" +
                "<InternalConsumedPort ownerId='Consumer' functionalPortId='Counter'/></Link></Links></ModuleDefinition>");
            WriteBrickConfig("provider.config", typeof(ProviderTestBrick));
            WriteBrickConfig("consumer.config", typeof(ConsumerTestBrick));
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(ApplicationsKey + appId);
            Directory.Delete(binFolder, true);
        }

        private void Write(string relativePath, string xml)
        {
            File.WriteAllText(Path.Combine(binFolder, relativePath), xml);
        }

        private void WriteBrickConfig(string fileName, Type brickType)
        {
            Write("TestModule/" + fileName,
                "<BrickDefinition savedFormatVersion='1.0.0.0' savedElementVersion='1.0.0.0'>" +
                "<LoadedFrom type='" + brickType.FullName + "' assemblyPath='../" + Path.GetFileName(brickType.Assembly.Location) + "'/></BrickDefinition>");
        }

        private IArchiLayer StartKernel()
        {
            IArchiLayer kernel = new Kernel();
            Assert.True(kernel.Initialize(technoLayer, technoLayer, appId, new FilesManager(appId)));
            return kernel;
        }

        private static T Brick<T>(IArchiLayer kernel, string brickId)
        {
            return (T)(object)((IKernel)kernel).ElementsProvider.GetElement("TestDomain#TestModule#" + brickId);
        }

        [Fact]
        public void InitializeLoadsTheBricksWiresTheConsumedPortAndRuns()
        {
            IArchiLayer kernel = StartKernel();

            ProviderTestBrick provider = Brick<ProviderTestBrick>(kernel, "Provider");
            ConsumerTestBrick consumer = Brick<ConsumerTestBrick>(kernel, "Consumer");
            Assert.Same(provider.counterPort, consumer.counter);
            Assert.Same(provider.counterPort, consumer.InitializedPort);
            Assert.NotNull(kernel.GetServiceProvider());
            Assert.Empty(technoLayer.Errors);

            kernel.PrepareToRelease();
        }

        [Fact]
        public void AServiceRunsByItsId()
        {
            IArchiLayer kernel = StartKernel();

            Assert.Equal(new object[] { 5 }, kernel.GetServiceProvider().ExecuteInternalService("Count", 5));
            Assert.Equal(new object[] { 7 }, ((IKernel)kernel).ServicesManager.ExecuteInternalService("Count", 2));
            Assert.Null(((IKernel)kernel).ServicesManager.ExecuteInternalService("NoSuchService"));
            Assert.Equal("consumer", kernel.GetServiceProvider().ExecuteInternalService("Name", ""));
            Assert.Equal(new object[] { "default" }, ((IKernel)kernel).ServicesManager.ExecuteInternalService("Name", Brick<ProviderTestBrick>(kernel, "Provider"), new object[0]));

            kernel.PrepareToRelease();
        }

        [Fact]
        public void SavedDataLoadsBackTheSame()
        {
            IArchiLayer kernel = StartKernel();
            kernel.GetServiceProvider().ExecuteInternalService("Count", 42);
            string saved = kernel.GetDataToSave();
            kernel.PrepareToRelease();

            IArchiLayer other = StartKernel();
            Assert.Equal(0, Brick<ProviderTestBrick>(other, "Provider").counterPort.Value);
            Assert.True(other.SetDataToLoad(saved));
            Assert.Equal(42, Brick<ProviderTestBrick>(other, "Provider").counterPort.Value);
            Assert.Equal(saved, other.GetDataToSave());
            other.PrepareToRelease();
        }

        [Fact]
        public void DataSavedInAnOlderFormatIsConvertedToTheBricksFormat()
        {
            string assembly = "../" + Path.GetFileName(typeof(ProviderTestBrick).Assembly.Location);
            Write("TestModule/provider.config",
                "<BrickDefinition savedFormatVersion='2.0.0.0' savedElementVersion='1.0.0.0'>" +
                "<LoadedFrom type='" + typeof(ProviderTestBrick).FullName + "' assemblyPath='" + assembly + "'/>" +
                "<Converters><Converter type='" + typeof(CounterConverter).FullName + "' assemblyPath='" + assembly + "' fromVersion='1.0.0.0'/></Converters></BrickDefinition>");
            IArchiLayer kernel = StartKernel();
            kernel.GetServiceProvider().ExecuteInternalService("Count", 42);
            string saved = kernel.GetDataToSave().Replace("compatibilityVersion=\"2.0.0.0\"", "compatibilityVersion=\"1.0.0.0\"");
            kernel.PrepareToRelease();

            IArchiLayer other = StartKernel();
            Assert.True(other.SetDataToLoad(saved));
            Assert.Equal(42, Brick<ProviderTestBrick>(other, "Provider").counterPort.Value);
            Assert.Equal("2.0.0.0", Brick<ProviderTestBrick>(other, "Provider").LoadedDataVersion);
            other.PrepareToRelease();
        }

        [Fact]
        public void TheStatesRefuseWhatTheyDoNotAllow()
        {
            Kernel kernel = new Kernel();
            IArchiLayer archiLayer = kernel;
            Assert.Null(archiLayer.GetServiceProvider());
            Assert.Equal(string.Empty, archiLayer.GetDataToSave());
            ((MessageExecutor)kernel.MessageExecutor).Stop();

            IArchiLayer running = StartKernel();
            Assert.False(running.Initialize(technoLayer, technoLayer, appId, new FilesManager(appId)));
            running.PrepareToRelease();
        }

        [Fact]
        public void AConfigurationErrorFailsTheInitializationAndIsNotified()
        {
            File.Delete(Path.Combine(binFolder, "TestModule/module.config"));

            IArchiLayer kernel = new Kernel();
            Assert.False(kernel.Initialize(technoLayer, technoLayer, appId, new FilesManager(appId)));
            Assert.Contains(ErrorLevel.FatalError, technoLayer.Errors);

            kernel.PrepareToRelease();
        }
    }
}
