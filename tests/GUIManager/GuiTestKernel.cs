/*
 * Builds a throwaway kernel application on disk and in the registry for one test. A unique app id
 * names both a registry key under LocalMachine, whose Bin and Data values point at a fresh folder
 * under the test binaries, and that folder. The constructor writes kernel.config, kernel.context,
 * module.config and one config per brick from the Bricks table and Links list. It copies schema
 * folders from the source tree, then initializes the kernel with a RecordingTechnoLayer and
 * asserts success. Bricks are fetched by element id "TestDomain#module#brickId". Dispose releases
 * the kernel, then deletes the registry subtree and the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using CommonDomain.WizardManager.Architecture;
using CommonTools.IO;
using DependenciesEngine;
using DriveDtm.Tests.ArchitectureLayer;
using GUIManager.Architecture;
using KernelInterfaces.Architecture;
using Microsoft.Win32;
using ParametersManager.Architecture;
using Xunit;

namespace DriveDtm.Tests.GUIManager
{
    /// <summary>
    /// The GUI module of a kernel installed for a test application (as PmTestKernel does for one brick): the GUI manager
    /// and the wizard manager (053 and 020, with the ports and links the product's module configuration gives them), a
    /// parameters manager, 037's dependencies engine and the Host test brick;
    /// on request also the system device module's extra-data parameters manager (the id the grid presenters look up).
    /// </summary>
    public sealed class GuiTestKernel : IDisposable
    {
        /// <summary>
        /// Registry path under LocalMachine. The subkey named by the app id holds the Bin and Data
        /// folders the kernel is given.
        /// </summary>
        private const string ApplicationsKey = @"SOFTWARE\Zallanex Electric\";
        private const string Module = "GUIModule";
        private const string ExtraDataModule = "SystemDeviceModule";
        /// <summary>
        /// The extra-data parameters manager lives in its own module, so its element id uses
        /// ExtraDataModule instead of GUIModule.
        /// </summary>
        public const string ExtraDataPmBrickId = "SystemDeviceModule.CD.ExtraData.ParameterModel";

        /// <summary>Bricks: id, class, and the links "provider.port>consumer.port" they are wired by</summary>
        private static readonly Dictionary<string, Type> Bricks = new Dictionary<string, Type>
        {
            { "GUIModule.CD.ParameterModel", typeof(ParametersManagerBrick) },
            { "GUIModule.CD.DependenciesEngine", typeof(DependencyEngineBrick) },
            { "GUIModule.CD.GUIManager", typeof(GUIManagerBrick) },
            { "GUIModule.CD.WizardManager", typeof(WizardManagerBrick) },
            { "Host", typeof(ProviderTestBrick) }
        };
        /// <summary>
        /// Each entry is "provider&gt;consumer", split at '&gt;' and then at the last '.' so dotted
        /// brick ids stay whole. For example "GUIModule.CD.GUIManager.GUIManagerPort" gives owner
        /// "GUIModule.CD.GUIManager" and port "GUIManagerPort".
        /// </summary>
        private static readonly string[] Links =
        {
            "GUIModule.CD.ParameterModel.ParametersManager>GUIModule.CD.GUIManager.ParametersManager",
            "GUIModule.CD.DependenciesEngine.DependenciesEngine>GUIModule.CD.GUIManager.DependenciesEngine",
            "GUIModule.CD.ParameterModel.ParametersManager>GUIModule.CD.WizardManager.ParametersManager",
            "GUIModule.CD.DependenciesEngine.DependenciesEngine>GUIModule.CD.WizardManager.DependenciesEngine",
            "GUIModule.CD.GUIManager.GUIManagerPort>GUIModule.CD.WizardManager.GUIManagerPort"
        };

        /// <summary>
        /// The "N" format gives 32 hex digits without dashes, so each kernel gets its own registry
        /// key and bin folder name.
        /// </summary>
        private readonly string appId = "GuiTest" + Guid.NewGuid().ToString("N");
        public readonly string BinFolder;
        /// <summary>
        /// Passed as both techno arguments of Initialize. Its recorded messages become the
        /// assertion text if initialization fails.
        /// </summary>
        public readonly RecordingTechnoLayer TechnoLayer = new RecordingTechnoLayer();
        public readonly IArchiLayer Kernel;

        /// <summary>The shipped data folder of the GUI manager (src/GUIManager/data)</summary>
        public static readonly string ShippedData = Path.GetFullPath(Path.Combine(
            Path.GetDirectoryName(typeof(GuiTestKernel).Assembly.Location), "../../../../src/GUIManager/data"));

        public GuiTestKernel(bool withExtraDataPm = false)
        {
            string testBin = Path.GetDirectoryName(typeof(GuiTestKernel).Assembly.Location);
            BinFolder = Path.Combine(testBin, appId);
            Directory.CreateDirectory(Path.Combine(BinFolder, Module));
            // Bin and Data both point at BinFolder, so configs and copied schemas share one tree.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ApplicationsKey + appId))
            {
                key.SetValue("Bin", BinFolder);
                key.SetValue("Data", BinFolder);
            }
            // The topology name TestDomain must match the Context name below and the prefix used
            // by Brick<T>.
            Write("kernel.config",
                "<StaticTopology name='TestDomain' savedFormatVersion='1.0.0.0' savedElementVersion='1.0.0.0'>" +
                "<Modules><Module id='" + Module + "' module.config='" + Module + "/module.config'/>" +
                (withExtraDataPm ? "<Module id='" + ExtraDataModule + "' module.config='" + ExtraDataModule + "/module.config'/>" : "") + "</Modules></StaticTopology>");
            StringBuilder context = new StringBuilder("<Context name='TestDomain'><ModuleContext moduleId='" + Module + "'>");
            StringBuilder module = new StringBuilder("<ModuleDefinition savedFormatVersion='1.0.0.0' savedElementVersion='1.0.0.0'><Bricks>");
            foreach (KeyValuePair<string, Type> brick in Bricks)
            {
                // Each brick's context element is named after its class's short name. Its config
                // file is "<ClassName>.config" inside the module folder.
                context.Append("<BrickContext brickId='" + brick.Key + "'><" + brick.Value.Name + "/></BrickContext>");
                module.Append("<Brick id='" + brick.Key + "' brick.config='" + brick.Value.Name + ".config'/>");
                Write(Module + "/" + brick.Value.Name + ".config", BrickConfig(brick.Value));
            }
            module.Append("</Bricks><Links>");
            foreach (string link in Links)
            {
                string[] ends = link.Split('>');
                // The left end becomes the provided port and the right end the consumed port.
                module.Append("<Link><InternalProvidedPort ownerId='" + Owner(ends[0]) + "' functionalPortId='" + Port(ends[0]) + "'/>" +
                    "<InternalConsumedPort ownerId='" + Owner(ends[1]) + "' functionalPortId='" + Port(ends[1]) + "'/></Link>");
            }
            Write(Module + "/module.config", module.Append("</Links></ModuleDefinition>").ToString());
            context.Append("</ModuleContext>");
            if (withExtraDataPm)
            {
                Directory.CreateDirectory(Path.Combine(BinFolder, ExtraDataModule));
                // The extra module registers a ParametersManager context with a single brick and
                // no links. Its brick config is pm.config, written from the ParametersManagerBrick
                // type.
                context.Append("<ModuleContext moduleId='" + ExtraDataModule + "'><BrickContext brickId='" + ExtraDataPmBrickId + "'><ParametersManager/></BrickContext></ModuleContext>");
                Write(ExtraDataModule + "/module.config", "<ModuleDefinition savedFormatVersion='1.0.0.0' savedElementVersion='1.0.0.0'><Bricks>" +
                    "<Brick id='" + ExtraDataPmBrickId + "' brick.config='pm.config'/></Bricks></ModuleDefinition>");
                Write(ExtraDataModule + "/pm.config", BrickConfig(typeof(ParametersManagerBrick)));
            }
            Write("kernel.context", context.Append("</Context>").ToString());

            // Schema folders come from data folders next to ShippedData and keep their relative
            // path under BinFolder/data.
            CopySchemas(Path.Combine(ShippedData, "../../ArchitectureLayer/data"), "Schemas/CommonFmk/ArchitectureLayer");
            CopySchemas(Path.Combine(ShippedData, "../../ParametersManager/data"), "Schemas/CommonFmk/CommonDomain/ParametersManager");
            CopySchemas(ShippedData, "Schemas/CommonFmk/CommonDomain/GUIManager");

            Kernel = new Kernel();
            // Kernel creation comes last, after every config and schema file is in place.
            Assert.True(Kernel.Initialize(TechnoLayer, TechnoLayer, appId, new FilesManager(appId)), string.Join(Environment.NewLine, TechnoLayer.Messages));
        }

        /// <summary>
        /// The assembly path is relative and holds only the assembly's file name, prefixed by
        /// "../".
        /// </summary>
        private static string BrickConfig(Type brickType)
        {
            return "<BrickDefinition savedFormatVersion='1.0.0.0' savedElementVersion='1.0.0.0'>" +
                "<LoadedFrom type='" + brickType.FullName + "' assemblyPath='../" + Path.GetFileName(brickType.Assembly.Location) + "'/></BrickDefinition>";
        }

        /// <summary>
        /// Everything before the last dot, i.e. the brick id.
        /// </summary>
        private static string Owner(string end)
        {
            return end.Substring(0, end.LastIndexOf('.'));
        }

        /// <summary>
        /// Everything after the last dot, i.e. the port id.
        /// </summary>
        private static string Port(string end)
        {
            return end.Substring(end.LastIndexOf('.') + 1);
        }

        /// <summary>
        /// Copies only the top-level files of the source folder. File.Copy does not overwrite,
        /// which suits the fresh per-app-id folder.
        /// </summary>
        private void CopySchemas(string dataFolder, string schemas)
        {
            Directory.CreateDirectory(Path.Combine(BinFolder, "data", schemas));
            foreach (string schema in Directory.GetFiles(Path.Combine(dataFolder, schemas)))
            {
                File.Copy(schema, Path.Combine(BinFolder, "data", schemas, Path.GetFileName(schema)));
            }
        }

        /// <summary>
        /// Casts through object; a T that does not match the element's type throws
        /// InvalidCastException.
        /// </summary>
        public T Brick<T>(string brickId)
        {
            return (T)(object)((IKernel)Kernel).ElementsProvider.GetElement("TestDomain#" + Module + "#" + brickId);
        }

        public GUIManagerBrick GuiManager
        {
            get { return Brick<GUIManagerBrick>("GUIModule.CD.GUIManager"); }
        }

        public IParametersManagerPort ParametersManager
        {
            get { return Brick<ParametersManagerBrick>("GUIModule.CD.ParameterModel").parameterManagerPort; }
        }

        /// <summary>The extra-data parameters manager (when the kernel was made with it)</summary>
        public IParametersManagerPort ExtraDataParametersManager
        {
            // Only meaningful when the kernel was built with withExtraDataPm; otherwise no such
            // module was configured.
            get { return ((ParametersManagerBrick)((IKernel)Kernel).ElementsProvider.GetElement("TestDomain#" + ExtraDataModule + "#" + ExtraDataPmBrickId)).parameterManagerPort; }
        }

        private void Write(string relativePath, string content)
        {
            File.WriteAllText(Path.Combine(BinFolder, relativePath), content);
        }

        public void Dispose()
        {
            // The kernel is released before its registry key and files are removed.
            Kernel.PrepareToRelease();
            Registry.LocalMachine.DeleteSubKeyTree(ApplicationsKey + appId);
            Directory.Delete(BinFolder, true);
        }
    }
}
