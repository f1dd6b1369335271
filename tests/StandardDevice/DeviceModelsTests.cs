/*
 * Builds a throwaway kernel setup on disk so that each shipped DeviceParameters model loads as a
 * parameters manager brick, then probes paths in the loaded models. The constructor registers a
 * per-run application key whose Bin and Data values point at a per-run folder. It then writes
 * topology, module, brick and context XML so that the model bricks share one brick configuration
 * and each context names its own model file, copies the models and the schemas, and initializes
 * the kernel. Dispose releases the kernel and removes the key and the folder. The single test
 * first requires every model to load without kernel errors, then reads attributes, parameters and
 * groups by path, and finally checks that no Modbus address is chosen twice across all the models.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ArchitectureLayer.Architecture;
using CommonTools.IO;
using DriveDtm.Tests.ArchitectureLayer;
using DtmCommonShared;
using KernelInterfaces.Architecture;
using Microsoft.Win32;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using Xunit;

namespace DriveDtm.Tests.StandardDevice
{
    /// <summary>
    /// The DeviceParameters models shipped in 007's data (Models/*.PM.xml), each loaded by a parameters manager brick from
    /// its context's ModelFilePath as a device module loads it; a sample of the paths the code reads resolves in each.
    /// </summary>
    public sealed class DeviceModelsTests : IDisposable
    {
        /// <summary>
        /// Lives under LocalMachine, so creating and deleting the subkey needs write access to that
        /// hive; without it the constructor throws.
        /// </summary>
        private const string ApplicationsKey = @"SOFTWARE\Zallanex Electric\";
        /// <summary>
        /// Each name X serves as the brick id, the file X.PM.xml copied from the shipped folder and
        /// the context entry; adding a name needs a shipped file of that name.
        /// </summary>
        private static readonly string[] Models = { "Drive", "VIM", "SIM", "Device", "Avatar" };

        /// <summary>
        /// The GUID makes the registry key and the folder unique, and xUnit builds a new instance
        /// for each test, so every test gets its own.
        /// </summary>
        private readonly string appId = "ModelsTest" + Guid.NewGuid().ToString("N");
        private readonly string binFolder;
        /// <summary>
        /// Collects the kernel's messages and errors; it is passed as both layer arguments to
        /// Initialize and its messages are printed when loading fails.
        /// </summary>
        private readonly RecordingTechnoLayer technoLayer = new RecordingTechnoLayer();
        private readonly IArchiLayer kernel;

        public DeviceModelsTests()
        {
            string testBin = Path.GetDirectoryName(typeof(DeviceModelsTests).Assembly.Location);
            // Climbs four folders from the test output to the source tree, so it depends on how
            // deep the build output sits.
            string shipped = Path.GetFullPath(Path.Combine(testBin, "../../../../src/AladdinSystemServices/data/Models"));
            // The folder lies inside the test output, so an assembly path of "../" plus a file
            // name resolves to the test output, where the brick assemblies are.
            binFolder = Path.Combine(testBin, appId);
            Directory.CreateDirectory(Path.Combine(binFolder, "DeviceModule"));
            // The same appId is passed to Initialize and FilesManager below, which ties the kernel
            // to these Bin and Data values.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ApplicationsKey + appId))
            {
                key.SetValue("Bin", binFolder);
                key.SetValue("Data", binFolder);
            }
            // Every model brick uses this one definition, so it must name the parameters manager
            // type and its assembly exactly.
            string pmConfig = "<BrickDefinition savedFormatVersion='1.0.0.0' savedElementVersion='1.0.0.0'><LoadedFrom type='" +
                typeof(ParametersManagerBrick).FullName + "' assemblyPath='../" + Path.GetFileName(typeof(ParametersManagerBrick).Assembly.Location) + "'/></BrickDefinition>";
            Write("DeviceModule/pm.config", pmConfig);
            // The host brick's definition is the same text with the type and the assembly file
            // swapped for ProviderTestBrick's.
            Write("DeviceModule/host.config", pmConfig.Replace(typeof(ParametersManagerBrick).FullName, typeof(ProviderTestBrick).FullName)
                .Replace(Path.GetFileName(typeof(ParametersManagerBrick).Assembly.Location), Path.GetFileName(typeof(ProviderTestBrick).Assembly.Location)));
            foreach (string model in Models)
            {
                // File.Copy throws if a shipped model is missing, so such a model fails
                // construction rather than the test.
                File.Copy(Path.Combine(shipped, model + ".PM.xml"), Path.Combine(binFolder, "DeviceModule", model + ".PM.xml"));
            }
            Write("kernel.config", "<StaticTopology name='TestDomain' savedFormatVersion='1.0.0.0' savedElementVersion='1.0.0.0'>" +
                "<Modules><Module id='DeviceModule' module.config='DeviceModule/module.config'/></Modules></StaticTopology>");
            // Links each brick id to its model file; the Host brick gets an empty Host context.
            Write("kernel.context", "<Context name='TestDomain'><ModuleContext moduleId='DeviceModule'>" +
                string.Concat(Models.Select(m => "<BrickContext brickId='" + m + "'><ParametersManager><ModelFilePath file='" + m + ".PM.xml'/></ParametersManager></BrickContext>")) +
                "<BrickContext brickId='Host'><Host/></BrickContext></ModuleContext></Context>");
            Write("DeviceModule/module.config", "<ModuleDefinition savedFormatVersion='1.0.0.0' savedElementVersion='1.0.0.0'><Bricks>" +
                string.Concat(Models.Select(m => "<Brick id='" + m + "' brick.config='pm.config'/>")) +
                "<Brick id='Host' brick.config='host.config'/></Bricks></ModuleDefinition>");
            // The schemas are copied to the same relative paths under the per-run folder that they
            // have under the test output.
            foreach (string schemas in new[] { "data/Schemas/CommonFmk/ArchitectureLayer", "data/Schemas/CommonFmk/CommonDomain/ParametersManager" })
            {
                Directory.CreateDirectory(Path.Combine(binFolder, schemas));
                foreach (string schema in Directory.GetFiles(Path.Combine(testBin, schemas)))
                {
                    File.Copy(schema, Path.Combine(binFolder, schemas, Path.GetFileName(schema)));
                }
            }
            kernel = new Kernel();
            // On failure the message lists every message the kernel reported during
            // initialization.
            Assert.True(kernel.Initialize(technoLayer, technoLayer, appId, new FilesManager(appId)), string.Join(Environment.NewLine, technoLayer.Messages));
        }

        public void Dispose()
        {
            // The kernel is released first; the key is then deleted with all its subkeys, and
            // Delete with true removes the folder with all its contents.
            kernel.PrepareToRelease();
            Registry.LocalMachine.DeleteSubKeyTree(ApplicationsKey + appId);
            Directory.Delete(binFolder, true);
        }

        private void Write(string relativePath, string content)
        {
            File.WriteAllText(Path.Combine(binFolder, relativePath), content);
        }

        private ParametersManagerBrick Brick(string model)
        {
            // The element id joins the domain, module and brick ids from kernel.config and
            // module.config.
            return (ParametersManagerBrick)((IKernel)kernel).ElementsProvider.GetElement("TestDomain#DeviceModule#" + model);
        }

        private IAttribute Attribute(string model, string path)
        {
            // as gives null both for a missing path and for an element that is not an attribute;
            // the assertion message names the model and the path so a failing probe can be found.
            IAttribute attribute = Brick(model).GetElement("MDL#DeviceParameters|" + path) as IAttribute;
            Assert.True(attribute != null, model + ": " + path);
            return attribute;
        }

        [Fact]
        public void EachModelLoadsAndHoldsThePathsTheCodeReads()
        {
            foreach (string model in Models)
            {
                // A null model means the brick did not load its file; the kernel's messages are
                // added to the failure.
                Assert.True(Brick(model).GetModel("DeviceParameters") != null, model + " did not load: " + string.Join(Environment.NewLine, technoLayer.Messages));
            }
            // Errors fail the test even when every model loaded.
            Assert.Empty(technoLayer.Errors);

            // Drive: 003 island presenter, 007 parameters services, 050 unit customization, 015 settings panels, 016 IP
            // settings, 001 L5X export, 003 fault status, 005 system avatar status, 006 diagnostics, 041 channels.
            Assert.Equal("Three Phase", Attribute("Drive", "CFG#CONFIGURATION|PRM#D762|ATB#Value").AsString());
            // IsType wants exactly ushort, so a value of another integer type fails.
            Assert.IsType<ushort>(Attribute("Drive", "CFG#INFORMATION|PRM#D698|ATB#Value").AsObject());
            Assert.Equal((ushort)0, (ushort)Attribute("Drive", "CFG#UnitCustomization|PRM#UnitDateFormat|ATB#Value").AsObject());
            Assert.NotNull(Attribute("Drive", "CFG#FDR|PRM#D1011|ATB#Value"));
            Assert.Equal(string.Empty, Attribute("Drive", "CFG#FieldbusSnmp|PRM#SnmpContact|ATB#Value").AsString());
            Assert.IsAssignableFrom<IParameter>(Brick("Drive").GetElement("MDL#DeviceParameters|CFG#AvatarModules|CFG#INFORMATION|PRM#D11"));
            Assert.IsType<ushort>(Attribute("Drive", "CFG#COMM.ETHERNET|PRM#D235|ATB#mbAddress").AsObject());
            Assert.Equal("3201", Attribute("Drive", "CFG#RegParamConfig|PRM#Parameter_3201|ATB#mbAddress").AsString());
            Assert.Equal(2, Attribute("Drive", "CFG#RegParamConfig|PRM#Parameter_453|ATB#Value").AsBytes().Length);
            Assert.False(Attribute("Drive", "CFG#STATUS|PRM#D530|ATB#Value").AsBoolean());
            Assert.NotNull(Attribute("Drive", "CFG#AvatarModules.DeviceModule1|ATB#DeviceStatus"));
            IModel drive = Brick("Drive").GetModel("DeviceParameters");
            Assert.NotNull(drive.GetConfiguration("IDENTIFICATION").GetParameter("D22"));
            Assert.NotNull(drive.GetConfiguration("SAFESTOP0").GetParameter("D875"));
            Assert.NotNull(drive.GetConfiguration("IOScanningConfiguration").GetParameter("IOScanning_RPI"));
            // 016 DeviceInfoPresenter's and 029 factory settings' groups.
            IGroup diagnostics = drive.GetGroup("Diagnostics.AvatarModules.DeviceModule1");
            Assert.Equal(3, diagnostics.GetSubgroups().Count);
            Assert.NotEmpty(diagnostics.GetSubgroup("Diagnostics.AvatarModules.DeviceModule1.Status").GetParameters());
            Assert.NotNull(drive.GetGroup("AvatarModules.DeviceModule1").GetParameter("D498"));
            IGroup factory = drive.GetGroup("FactorySettings");
            Assert.Equal("FactoryValue", factory.GetAttribute("FactorySetting_SourceAttribute").AsString());
            Assert.NotNull(factory.GetParameter("Parameter 1").GetAttribute("FactoryValue"));

            // Devices, VIM, SIM: 003 avatar presenter, 005 device topology (DeviceType parsed as 017's DeviceType), 016 device info.
            foreach (string model in new[] { "VIM", "SIM", "Device" })
            {
                Assert.NotNull(Attribute(model, "CFG#DeviceModule|ATB#DevicePosition"));
                // Enum.Parse throws for a string that is not a DeviceType name, which fails the
                // test without an assertion.
                Enum.Parse(typeof(DeviceType), Attribute(model, "CFG#DeviceModule|ATB#DeviceType").AsString());
                IModel device = Brick(model).GetModel("DeviceParameters");
                Assert.NotNull(device.GetGroup("DeviceModule").GetParameter("D11"));
                Assert.NotEmpty(device.GetGroup("Diagnostics.DeviceModule").GetSubgroup("Diagnostics.DeviceModule.Identification").GetParameters());
            }
            Assert.False(Attribute("Device", "CFG#DIMANAGEMENT|PRM#D238|ATB#Value").AsBoolean());

            // Avatar: 003 avatar presenter, 016 status presenters (bits of a register), 005 energy monitoring, 016 counters.
            Assert.False(Attribute("Avatar", "CFG#AvatarModules|ATB#simEnabled").AsBoolean());
            IAttribute energy = Attribute("Avatar", "CFG#ENERGYMANAGEMENT|PRM#D162|ATB#Value");
            // The label "Yes" is taken and stored as the number 1, which the next line checks.
            Assert.True(energy.ChangeFromString(this, "Yes"));
            Assert.Equal((ushort)1, (ushort)energy.AsObject());
            Assert.False(Attribute("Avatar", "CFG#RegParamConfig|PRM#Parameter_13201|ATB#Value|BIT#Bit6").AsBoolean());
            Assert.Equal("13201", Attribute("Avatar", "CFG#RegParamConfig|PRM#Parameter_13201|ATB#mbAddress").AsString());
            Assert.IsType<ushort>(Attribute("Avatar", "CFG#Prot_ProtRO|PRM#protRstCmd|ATB#mbAddress").AsObject());
            IAttribute reset = Attribute("Avatar", "CFG#SYSAppOpRunDataBlock|PRM#sysAppOpRunCountEvtsR1Cmd|ATB#Value");
            // Likewise the label "RESET_WARNING" is stored as 4.
            Assert.True(reset.ChangeFromString(this, "RESET_WARNING"));
            Assert.Equal((ushort)4, (ushort)reset.AsObject());

            // One register table: every chosen address is used once over the five models (Parameter_N stands at N; the setting
            // bits of a register, the parameter mapping's SettingBitParameters, stand at their register).
            ParameterMapping mapping = Newtonsoft.Json.JsonConvert.DeserializeObject<ParameterMapping>(File.ReadAllText(Path.Combine(
                Path.GetDirectoryName(typeof(DeviceModelsTests).Assembly.Location), "../../../../src/AladdinSystemServices/data/parametermapping.json")));
            // Addresses are compared as strings, so the same number written two ways would count
            // as two.
            List<string> chosen = new List<string>();
            foreach (string model in Models)
            {
                // Only the parameters each configuration returns are visited, over all five
                // models.
                foreach (IParameter parameter in Brick(model).GetModel("DeviceParameters").GetConfigurations().SelectMany(c => c.GetParameters()))
                {
                    IAttribute address = parameter.GetAttribute("mbAddress");
                    // Parameter_N entries and the mapping's setting bits are left out because they
                    // share their register's address on purpose.
                    if (address != null && !parameter.Id.StartsWith("Parameter_", StringComparison.Ordinal) && !mapping.SettingBitParameters.Contains(parameter.Id))
                    {
                        chosen.Add(address.AsString());
                    }
                }
            }
            // Passes only when there are no duplicates: two parameters with the same address give
            // a count of 2 but a distinct count of 1.
            Assert.Equal(chosen.Count, chosen.Distinct().Count());
        }
    }
}
