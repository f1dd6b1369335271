/*
 * Builds a throwaway application for the kernel. It creates a uniquely named folder beside the
 * test assembly and an HKLM key whose Bin and Data values point to it. The folder gets the kernel
 * config and context, one module config, a brick config per brick, and copies of the schemas. The
 * module holds the parameters manager brick and a Host brick, plus an optional brick linked to the
 * parameters manager's provided port through the given consumed port. The constructor initializes
 * the kernel; Dispose releases it and deletes the registry key and the folder, so an undisposed
 * instance leaves both behind.
 */
using System;
using System.IO;
using ArchitectureLayer.Architecture;
using CommonTools.IO;
using DriveDtm.Tests.ArchitectureLayer;
using KernelInterfaces.Architecture;
using Microsoft.Win32;
using ParametersManager.Architecture;
using Xunit;

namespace DriveDtm.Tests.HelpManager
{
    /// <summary>
    /// A kernel installed for a test application (as in the 008 and 059 tests) with the system device module's
    /// parameters manager ("SystemDeviceModule.CD.ExtraData.ParameterModel", the id the help manager looks up)
    /// and one more brick of the product consuming its port.
    /// </summary>
    public sealed class PmTestKernel : IDisposable
    {
        /// <summary>
        /// The base of the per-application registry key; the app id is appended to it.
        /// </summary>
        private const string ApplicationsKey = @"SOFTWARE\Zallanex Electric\";
        private const string Module = "SystemDeviceModule";
        public const string PmBrickId = "SystemDeviceModule.CD.ExtraData.ParameterModel";

        /// <summary>
        /// A new GUID per instance keeps the folders and registry keys of different kernels apart;
        /// the "N" format has no hyphens.
        /// </summary>
        private readonly string appId = "CdTest" + Guid.NewGuid().ToString("N");
        public readonly string BinFolder;
        public readonly RecordingTechnoLayer TechnoLayer = new RecordingTechnoLayer();
        public IArchiLayer Kernel;

        /// <param name="brickId">Id of the brick consuming the parameters manager port (none when its type is null)</param>
        /// <param name="brickType">Its class</param>
        /// <param name="consumedPortId">The port id it consumes the parameters manager by</param>
        public PmTestKernel(string brickId, Type brickType, string consumedPortId)
        {
            string testBin = Path.GetDirectoryName(typeof(PmTestKernel).Assembly.Location);
            BinFolder = Path.Combine(testBin, appId);
            // Creating the module folder also creates BinFolder itself.
            Directory.CreateDirectory(Path.Combine(BinFolder, Module));
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ApplicationsKey + appId))
            {
                key.SetValue("Bin", BinFolder);
                key.SetValue("Data", BinFolder);
            }
            Write("kernel.config",
                "<StaticTopology name='TestDomain' savedFormatVersion='1.0.0.0' savedElementVersion='1.0.0.0'>" +
                "<Modules><Module id='" + Module + "' module.config='" + Module + "/module.config'/></Modules></StaticTopology>");
            // The context gives each brick id its context element; the optional brick gets one
            // only when brickType is set, matching the module config below.
            Write("kernel.context",
                "<Context name='TestDomain'><ModuleContext moduleId='" + Module + "'>" +
                "<BrickContext brickId='" + PmBrickId + "'><ParametersManager/></BrickContext>" +
                "<BrickContext brickId='Host'><Host/></BrickContext>" +
                (brickType == null ? "" : "<BrickContext brickId='" + brickId + "'><Brick/></BrickContext>") + "</ModuleContext></Context>");
            // Without a brick type the Links element is left out too, so only the parameters
            // manager and Host are loaded, with no link between them.
            Write(Module + "/module.config",
                "<ModuleDefinition savedFormatVersion='1.0.0.0' savedElementVersion='1.0.0.0'><Bricks>" +
                "<Brick id='" + PmBrickId + "' brick.config='pm.config'/><Brick id='Host' brick.config='host.config'/>" +
                (brickType == null ? "</Bricks>" : "<Brick id='" + brickId + "' brick.config='brick.config'/></Bricks>" +
                "<Links><Link><InternalProvidedPort ownerId='" + PmBrickId + "' functionalPortId='ParametersManager'/>" +
                "<InternalConsumedPort ownerId='" + brickId + "' functionalPortId='" + consumedPortId + "'/></Link></Links>") + "</ModuleDefinition>");
            WriteBrickConfig("pm.config", typeof(ParametersManagerBrick));
            WriteBrickConfig("host.config", typeof(ProviderTestBrick));
            if (brickType != null)
            {
                WriteBrickConfig("brick.config", brickType);
            }

            // The architecture layer's and the parameters manager's schemas, as shipped (copied beside the tests).
            foreach (string schemas in new[] { "data/Schemas/CommonFmk/ArchitectureLayer", "data/Schemas/CommonFmk/CommonDomain/ParametersManager" })
            {
                // Copies schemas file by file from the same relative folders under the test bin;
                // the folder is new, so no copy meets an existing file.
                Directory.CreateDirectory(Path.Combine(BinFolder, schemas));
                foreach (string schema in Directory.GetFiles(Path.Combine(testBin, schemas)))
                {
                    File.Copy(schema, Path.Combine(BinFolder, schemas, Path.GetFileName(schema)));
                }
            }

            Kernel = new Kernel();
            // The app id serves as the application name the kernel finds under the registry key; a
            // failure shows the techno layer's messages.
            Assert.True(Kernel.Initialize(TechnoLayer, TechnoLayer, appId, new FilesManager(appId)), string.Join(Environment.NewLine, TechnoLayer.Messages));
        }

        public T Brick<T>(string brickId)
        {
            // Ids are TestDomain, the module and the brick joined with '#', TestDomain being the
            // name set in kernel.config. Casting through object lets T be any type, with a
            // mismatch failing at run time.
            return (T)(object)((IKernel)Kernel).ElementsProvider.GetElement("TestDomain#" + Module + "#" + brickId);
        }

        public IParametersManagerPort ParametersManager
        {
            get { return Brick<ParametersManagerBrick>(PmBrickId).parameterManagerPort; }
        }

        public void Write(string relativePath, string content)
        {
            File.WriteAllText(Path.Combine(BinFolder, relativePath), content);
        }

        private void WriteBrickConfig(string fileName, Type brickType)
        {
            Write(Module + "/" + fileName,
                "<BrickDefinition savedFormatVersion='1.0.0.0' savedElementVersion='1.0.0.0'>" +
                "<LoadedFrom type='" + brickType.FullName + "' assemblyPath='../" + Path.GetFileName(brickType.Assembly.Location) + "'/></BrickDefinition>");
        }

        public void Dispose()
        {
            // The kernel is released before its files and registry key are deleted.
            Kernel.PrepareToRelease();
            Registry.LocalMachine.DeleteSubKeyTree(ApplicationsKey + appId);
            Directory.Delete(BinFolder, true);
        }
    }
}
