/*
 * Installs a throwaway application for each test: a registry key under HKLM whose Bin and Data
 * values point at a fresh folder, kernel and module files that load ParametersManagerBrick and a
 * host brick, and copies of the shipped schemas. Each test starts a Kernel on it and loads the
 * shipped ProductModel.xml through the brick's port. The tests then check navigation, ranges, save
 * and reload, reflection-loaded parameter types, malformed XML and configuration copying. Dispose
 * removes the key and the folder.
 */
using System;
using System.IO;
using ArchitectureLayer.Architecture;
using CommonTools.IO;
using DriveDtm.Tests.ArchitectureLayer;
using DtmParameterTemplate;
using KernelInterfaces.Architecture;
using Microsoft.Win32;
using ParametersManager.Architecture;
using ParametersManager.Descriptors.Parameters;
using ParametersManager.Operations;
using ParametersManager.Tools;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using Xunit;

namespace DriveDtm.Tests.ParametersManager
{
    /// <summary>
    /// The parameters manager brick run by the kernel (installed for a test application, as in the 008 tests),
    /// used through the port it provides, with the model and the schemas shipped in 059's data folder.
    /// </summary>
    public class ParametersManagerBrickTests : IDisposable
    {
        /// <summary>
        /// Creating and deleting keys under HKLM needs a process with rights to write there; each
        /// test's subkey is named by appId.
        /// </summary>
        private const string ApplicationsKey = @"SOFTWARE\Zallanex Electric\";

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own application id,
        /// registry key and bin folder.
        /// </summary>
        private readonly string appId = "PmTest" + Guid.NewGuid().ToString("N");
        private readonly string binFolder;
        private readonly string shippedData;
        /// <summary>
        /// It is passed to the kernel as both techno layer arguments. Its Messages become assertion
        /// failure texts, and its Errors must stay empty after a normal load.
        /// </summary>
        private readonly RecordingTechnoLayer technoLayer = new RecordingTechnoLayer();

        public ParametersManagerBrickTests()
        {
            string testBin = Path.GetDirectoryName(typeof(ParametersManagerBrickTests).Assembly.Location);
            // The shipped data sits four directories above the test binaries, under
            // src/ParametersManager/data; only ProductModel.xml is read from it.
            shippedData = Path.GetFullPath(Path.Combine(testBin, "../../../../src/ParametersManager/data"));
            binFolder = Path.Combine(testBin, appId);
            // File.WriteAllText does not create folders, so PmModule must exist before the module
            // files are written.
            Directory.CreateDirectory(Path.Combine(binFolder, "PmModule"));
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ApplicationsKey + appId))
            {
                key.SetValue("Bin", binFolder);
                key.SetValue("Data", binFolder);
            }
            // The names must agree across files. The topology name TestDomain, module id PmModule
            // and brick id ParametersManager combine into the element id
            // TestDomain#PmModule#ParametersManager that LoadShippedModel asks for. The brick ids
            // in kernel.context must also match those in module.config.
            Write("kernel.config",
                "<StaticTopology name='TestDomain' savedFormatVersion='1.0.0.0' savedElementVersion='1.0.0.0'>" +
                "<Modules><Module id='PmModule' module.config='PmModule/module.config'/></Modules></StaticTopology>");
            Write("kernel.context",
                "<Context name='TestDomain'><ModuleContext moduleId='PmModule'>" +
                "<BrickContext brickId='ParametersManager'><ParametersManager/></BrickContext>" +
                "<BrickContext brickId='Host'><Host/></BrickContext></ModuleContext></Context>");
            Write("PmModule/module.config",
                "<ModuleDefinition savedFormatVersion='1.0.0.0' savedElementVersion='1.0.0.0'><Bricks>" +
                "<Brick id='ParametersManager' brick.config='pm.config'/><Brick id='Host' brick.config='host.config'/></Bricks></ModuleDefinition>");
            Write("PmModule/pm.config",
                "<BrickDefinition savedFormatVersion='1.0.0.0' savedElementVersion='1.0.0.0'>" +
                "<LoadedFrom type='" + typeof(ParametersManagerBrick).FullName + "' assemblyPath='../" +
                Path.GetFileName(typeof(ParametersManagerBrick).Assembly.Location) + "'/></BrickDefinition>");
            // The host the product gives the bricks: here the 008 test brick that allows saving ("CheckOperationAllowed").
            Write("PmModule/host.config",
                "<BrickDefinition savedFormatVersion='1.0.0.0' savedElementVersion='1.0.0.0'>" +
                "<LoadedFrom type='" + typeof(ProviderTestBrick).FullName + "' assemblyPath='../" +
                Path.GetFileName(typeof(ProviderTestBrick).Assembly.Location) + "'/></BrickDefinition>");

            // The architecture layer's and the parameters manager's schemas, as shipped (copied beside the tests).
            foreach (string schemas in new[] { "data/Schemas/CommonFmk/ArchitectureLayer", "data/Schemas/CommonFmk/CommonDomain/ParametersManager" })
            {
                // CreateDirectory builds the nested path in one call; File.Copy would throw if a
                // schema already existed, which the fresh folder rules out.
                Directory.CreateDirectory(Path.Combine(binFolder, schemas));
                foreach (string schema in Directory.GetFiles(Path.Combine(testBin, schemas)))
                {
                    File.Copy(schema, Path.Combine(binFolder, schemas, Path.GetFileName(schema)));
                }
            }
        }

        public void Dispose()
        {
            // The key is removed with all its values and subkeys, and the folder is deleted
            // recursively with everything the tests wrote.
            Registry.LocalMachine.DeleteSubKeyTree(ApplicationsKey + appId);
            Directory.Delete(binFolder, true);
        }

        private void Write(string relativePath, string xml)
        {
            File.WriteAllText(Path.Combine(binFolder, relativePath), xml);
        }

        private IArchiLayer StartKernel()
        {
            IArchiLayer kernel = new Kernel();
            // A false result from Initialize fails the test, with the recorded messages as its
            // text.
            Assert.True(kernel.Initialize(technoLayer, technoLayer, appId, new FilesManager(appId)), string.Join(Environment.NewLine, technoLayer.Messages));
            return kernel;
        }

        private IParametersManagerPort LoadShippedModel(IArchiLayer kernel)
        {
            // The brick is fetched by its element id and cast to reach its port; the shipped model
            // text is then read from disk and loaded with a null second argument.
            IParametersManagerPort port = ((ParametersManagerBrick)((IKernel)kernel).ElementsProvider.GetElement("TestDomain#PmModule#ParametersManager")).parameterManagerPort;
            port.LoadModelFromResource(File.ReadAllText(Path.Combine(shippedData, "ParametersManager/ProductModel.xml")), null);
            return port;
        }

        [Fact]
        public void TheBrickLoadsTheModelAndReachesItsAttributesByPath()
        {
            IArchiLayer kernel = StartKernel();
            IParametersManagerPort port = LoadShippedModel(kernel);

            // The shipped model is expected to hold a Drive model whose Settings configuration has
            // exactly two parameters, with AccelerationTime defaulting to 30.
            IModel model = port.GetModel("Drive");
            IConfiguration settings = model.GetConfiguration("Settings");
            Assert.Equal(2, settings.GetParameters().Count);
            IParameter acceleration = settings.GetParameter("AccelerationTime");
            Assert.Equal("30", acceleration.GetAttributeValue("Value"));
            // The port's path lookup, built from the parameter's Path plus |ATB#Unit, must return
            // the same attribute instance that navigation does.
            Assert.Same(acceleration.GetAttribute("Unit"), port.GetAttribute(acceleration.Path + "|ATB#Unit"));
            Assert.Empty(technoLayer.Errors);

            kernel.PrepareToRelease();
        }

        [Fact]
        public void AValueIsWrittenWithinItsRangeAndRefusedOutOfIt()
        {
            IArchiLayer kernel = StartKernel();
            IAttribute speed = LoadShippedModel(kernel).GetModel("Drive").GetConfiguration("Settings").GetParameter("NominalSpeed").GetAttribute("Value");

            Assert.True(speed.ChangeFromString(this, "1800"));
            Assert.False(speed.ChangeFromString(this, "40000"));
            Assert.Equal("1800", speed.AsString());

            kernel.PrepareToRelease();
        }

        [Fact]
        public void SavedValuesLoadBack()
        {
            IArchiLayer kernel = StartKernel();
            IAttribute acceleration = LoadShippedModel(kernel).GetModel("Drive").GetConfiguration("Settings").GetParameter("AccelerationTime").GetAttribute("Value");
            Assert.True(acceleration.ChangeFromString(this, "55"));
            // ApplyChanges runs before GetDataToSave, so the saved text is expected to carry 55.
            Assert.True(acceleration.ApplyChanges());
            string saved = kernel.GetDataToSave();
            Assert.True(saved.Length > 0, string.Join(Environment.NewLine, technoLayer.Messages));
            kernel.PrepareToRelease();

            IArchiLayer other = StartKernel();
            // A second kernel loads the model afresh, so AccelerationTime starts again at 30.
            IParameter loaded = LoadShippedModel(other).GetModel("Drive").GetConfiguration("Settings").GetParameter("AccelerationTime");
            Assert.Equal("30", loaded.GetAttributeValue("Value"));
            // SetDataToLoad runs after the parameter was fetched, and the test expects that same
            // parameter object to read 55 afterwards.
            Assert.True(other.SetDataToLoad(saved), string.Join(Environment.NewLine, technoLayer.Messages));
            Assert.Equal("55", loaded.GetAttributeValue("Value"));
            other.PrepareToRelease();
        }
    
        [Fact]
        public void ACustomParameterTypeIsLoadedByReflection()
        {
            IArchiLayer kernel = StartKernel();
            IParametersManagerPort port = LoadShippedModel(kernel);
            // A second model, Device, is loaded into the same port. Its MacAddress parameter uses
            // template Mac, which templates.config maps to MacParameter by full type name and
            // assembly file.
            port.LoadModelFromResource(
                "<Model id='Device'><Attributes><Attribute id='Value' dataTypeId='String' defaultValue=''/></Attributes>" +
                "<Parameters><Template id='Mac'><Attribute attributeId='Value'/></Template><Parameter id='MacAddress' templateId='Mac'/></Parameters></Model>", null);
            Write("templates.config", "<Templates><Template id='Mac' className='" + typeof(MacParameter).FullName +
                "' assemblyPath='../" + Path.GetFileName(typeof(MacParameter).Assembly.Location) + "'/></Templates>");
            ParameterTypesManager parameterTypes = new ParameterTypesManager();
            parameterTypes.Initialize(Path.Combine(binFolder, "templates.config"), (IKernel)kernel);

            MacParameter mac = Assert.IsType<MacParameter>(parameterTypes.GetParameterInstance(
                port.GetModelDescriptor("Device").GetParameterDescriptor("MacAddress"), ((IKernel)kernel).ServicesManager));
            mac.SetAttributeValue("Value", "0080F4A1B2C3");
            // After Value is set to twelve hex digits, the test expects MacAddress to give them as
            // dash-separated pairs.
            Assert.Equal("00-80-F4-A1-B2-C3", mac.MacAddress);

            kernel.PrepareToRelease();
        }

        [Fact]
        public void AModelThatIsNotXmlIsRefused()
        {
            IArchiLayer kernel = StartKernel();
            IParametersManagerPort port = LoadShippedModel(kernel);

            // ThrowsAny also accepts exceptions derived from XmlException; after the failure, no
            // model named Bad may be registered.
            Assert.ThrowsAny<System.Xml.XmlException>(() => port.LoadModelFromResource("<Model id='Bad'><Attributes>", null));
            Assert.Null(port.GetModel("Bad"));

            kernel.PrepareToRelease();
        }
    
        [Fact]
        public void AConfigurationIsCopiedToAnotherModelAndComparedEqual()
        {
            IArchiLayer kernel = StartKernel();
            IParametersManagerPort port = LoadShippedModel(kernel);
            // The Backup model is the shipped text with id="Drive" replaced, so this relies on
            // that attribute being written with double quotes.
            port.LoadModelFromResource(File.ReadAllText(Path.Combine(shippedData, "ParametersManager/ProductModel.xml")).Replace("id=\"Drive\"", "id=\"Backup\""), null);
            IConfiguration source = port.GetModel("Drive").GetConfiguration("Settings");
            IConfiguration copy = port.GetModel("Backup").GetConfiguration("Settings");
            source.GetParameter("NominalSpeed").GetAttribute("Value").ChangeFromString(this, "1750", true);

            new ModelCopier().CopyConfiguration(source, copy);

            IAttribute sourceSpeed = source.GetParameter("NominalSpeed").GetAttribute("Value");
            IAttribute copiedSpeed = copy.GetParameter("NominalSpeed").GetAttribute("Value");
            // The Equal operation is looked up from the port by both attributes' data types, and
            // its result is read as a boolean.
            IOperation equal = port.GetOperation(new OperationSignature("Equal", sourceSpeed.DataType, copiedSpeed.DataType));
            Assert.True(equal.Execute(sourceSpeed, copiedSpeed).AsBoolean());
            Assert.Equal("1750", copiedSpeed.AsString());

            kernel.PrepareToRelease();
        }
    }
}
