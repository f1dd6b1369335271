/*
 * Builds an EtherNet/IP EDS file from an XML data definition and from parameter models that the
 * kernel's element provider returns for each slot. GenerateEds drives everything. It fills the
 * shared _edsModel with file and device identity and an RPI parameter, then adds per-avatar cyclic
 * parameters and assemblies and two fixed connections. After that come per-avatar and per-device
 * acyclic assemblies and one combined command assembly, and the model then goes to EdsGenerator,
 * with two static sections appended afterwards. Parameter and assembly IDs come from two instance
 * counters that each helper advances as it registers entries, so the order of calls fixes the
 * numbering. Issues found along the way, such as unmapped data types or over-long names, collect
 * in a shared StringBuilder that is written to a temporary text file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using EthernetIpEdsManager;
using EthernetIpEdsManager.EdsModel;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Groups;
using DtmCommonShared;
using ArchitectureLayer.Architecture;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using System.IO;
using EthernetIpEdsManager.EdsModel.Classes;
using EthernetIpEdsManager.EdsModel.Classes.Sections;
using EthernetIpEdsManager.EdsModel.Helpers;

namespace AladdinDriveFunctionServices.EDS
{
    /// <summary>
    /// Keeps the model, both ID counters and the issue log in instance fields. GenerateEds
    /// recreates only the model, so calling it twice on one instance continues the ParamN and
    /// AssemN numbering and writes the earlier log lines again.
    /// </summary>
    public class TesysIslandEdsGenerator
    {
        /// <summary>
        /// Format pattern for the element path of a parameter brick. {0} receives a slot ID, the
        /// SIMID of an avatar or a device slot, and every brick lookup in this class uses this same
        /// pattern.
        /// </summary>
        private const string PARAMETER_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";

        /// <summary>
        /// The model under construction. It is recreated at the start of each GenerateEds call and
        /// shared by every helper, each of which adds its parameters and assemblies to it directly.
        /// </summary>
        private EthernetIpEdsModel _edsModel;

        /// <summary>
        /// Next number for a ParamN key. It starts at 1, so on a fresh instance the RPI parameter
        /// becomes Param1. Each registration increments it once, so IDs follow the order in which
        /// the helpers run.
        /// </summary>
        private int _parameterCounter = 1;
        /// <summary>
        /// Next number for an AssemN key. It starts at 3 because Assem1 and Assem2 are built by
        /// hand in GenerateEds. Only AddAssembly advances it, so an assembly that is built but
        /// never added leaves its ID free for the next one.
        /// </summary>
        private int _assemblyCounter = 3;

        /// <summary>
        /// Source of the element provider used for every brick lookup and for the topology lookup.
        /// </summary>
        private IKernel kernel;

        /// <summary>
        /// Cache behind the AvatarTopology property, filled on the first successful lookup.
        /// </summary>
        private AvatarTopology avatarTopology;
        // used to store the paramename issues
        private StringBuilder _builder = new StringBuilder();
        //[Capacity] section to define the produce and consumer connection numbers
        private const string EDS_Section_Capacity = "[Capacity]\n" +
                    "TSpec1 = Rx, 2, 10;\n" +
                    "TSpec2 = Tx, 8, 10;\n";
        //[Ethernet Link clas] section is static for equpiment with TCP/IP module. Use on Rockwell
        private const string EDS_Section_EthernetLinkClass = "[Ethernet Link Class]\n" +
                    "Revision = 4;\n" +
                    "Object_Name = \"Ethernet Link Object\";\n" +
                    "Object_Class_Code = 0xF6;\n" +
                    "MaxInst = 99;\n" +
                    "Number_Of_Static_Instances = 4;\n" +
                    "Max_Number_Of_Dynamic_Instances = 0;\n" +
                    "InterfaceLabel1 = \"Service Port\";\n" +
                    "InterfaceLabel2 = \"Fieldbus Port #1\";\n" +
                    "InterfaceLabel3 = \"Fieldbus Port #2\";\n" +
                    "InterfaceLabel4 = \"Internal Interface\";\n";

        /// <summary>
        /// Stores only the kernel. The topology and the parameter bricks are looked up later, when
        /// GenerateEds runs.
        /// </summary>
        public TesysIslandEdsGenerator(IKernel kernel)
        {
            this.kernel = kernel;
        }

#region Private Methods
        /// <summary>
        /// Mode selector shared by the cyclic helpers: ModeInput picks the XML CyclicData/Input
        /// nodes and the avatar's input list, and ModeOutput picks the Output ones.
        /// GenerateCyclicAssemblyByAvatar switches on the literals 0 and 1, which equal these two
        /// values.
        /// </summary>
        private const int ModeInput = 0;
        private const int ModeOutput = 1;
#endregion

#region Public Methods

        /// <summary>
        /// This generator builds a simple EDS document using several calls. 
        /// First the XML data definitions are used to populate the EDS Model. The model
        /// consists of all the necessary Parameter (params), Connections (connections)
        /// and Assembly Data (assemblies).
        /// 
        /// Once the Model has been generated, the EdsGenerator class is used to 
        /// write the EDS entries to the file path. 
        /// </summary>
        /// <param name="dataDefinitionFile">a full path name for the custom data definition </param>
        /// <param name="edsFilePath">where the EDS document needs to be placed</param>
        public void GenerateEds(string dataDefinitionFile, string edsFilePath)
        {
            // The whole definition is loaded once, and every helper that receives it queries it
            // with XPath.
            XmlDocument dataDefinition = new XmlDocument();
            // With no resolver, the loader does not fetch external resources such as a DTD
            // referenced by the definition file. Load still throws if the file is missing or the
            // XML is malformed.
            dataDefinition.XmlResolver = null;
            dataDefinition.Load(dataDefinitionFile);

            #region File Data

            // A fresh model per call, so parameters and assemblies from a previous call are
            // dropped. The counters are not reset here.
            _edsModel = new EthernetIpEdsModel();

            SectionFile file = _edsModel.File;
            // Dates use month-day-year with two-digit month and day, and times use the 24-hour
            // clock. Creation and modification are both stamped with the moment of generation.
            file.CreateDate = DateTime.Today.ToString("MM-dd-yyyy"); // format as needed
            file.CreateTime = DateTime.Now.ToString("HH:mm:ss");
            file.ModDate = DateTime.Today.ToString("MM-dd-yyyy"); // format as needed
            file.ModTime = DateTime.Now.ToString("HH:mm:ss");
            _edsModel.File.DescText = "TeSys island EDS file export";
            _edsModel.File.Revision = "1.0";

            // Fixed identity written into the device section. None of these values depend on the
            // topology or the definition file.
            SectionDevice device = _edsModel.Device;
            device.VendCode = "243";
            device.VendName = "Zallanex Electric";
            device.ProdType = "14";
            device.ProdTypeStr = "Programmable Logic Controller";
            device.ProdName = "TeSys island";
            device.ProdCode = "5121";
            device.MajRev = "1";
            device.MinRev = "1";

            #endregion
            #region RPI Values

            // create our RPI Param - this data is required
           Parameter rpiParam = new Parameter()
            {
                Id = "Param" + _parameterCounter,
                name = "RPI",
                dataType = new Integer(200),
                dataSize = new Integer(4),
                descriptor = new Integer(0),
                minDataValues = new Integer(5000), //!!! DO NOT CHANGE - MIN RPI
                maxDataValues = new Integer64(3200000L),
                defaultDataValues = new Integer(100000) // default RPI 100ms
            };

            // The RPI parameter is registered before anything else, so on a fresh instance it
            // takes Param1, and both connections refer to it by its ID. Its type code 200 with
            // size 4 is what the UDINT case maps to elsewhere, and its range runs from 5000 to
            // 3200000 with a default of 100000.
            _edsModel.Parameters.Add(rpiParam.Id, rpiParam);
            _parameterCounter++;

            #endregion //(RPP Values)
            #region Assembly Data

            //Assembly objects
            Assembly taInputAssembly = new Assembly(_edsModel) { Id = "Assem1", Name = "InputAssembly" }; 
            // Assem1 and Assem2 are the top-level input and output assemblies, and the connections
            // name them by these literal IDs. They get their sizes and links only after the avatar
            // loop, and they are added to the model after the per-avatar cyclic assemblies, which
            // start at Assem3.
            Assembly taOutputAssembly = new Assembly(_edsModel) { Id = "Assem2", Name = "OutputAssembly" }; 

            // increment for connection or parameter generation as we move forward
            int combinedCyclicOutputSize = 0;
            // Running byte totals of all the avatars' cyclic assemblies. They become the sizes of
            // Assem2 and Assem1: for example, avatars with 5 and 3 output bytes give a combined
            // output size of 8.
            int combinedCyclicInputSize = 0;

            // define and create Linked Parameters
            Dictionary<string, AvatarData> avatarDataDictionary = new Dictionary<string, AvatarData>();

            // First pass over the topology, building the cyclic part for each avatar. The property
            // returns null when no AvatarTopology element is registered, and Avatars is
            // dereferenced without a check, so the topology must exist before GenerateEds runs.
            foreach (AvatarInfo avatarInfo in AvatarTopology.Avatars)
            {
                string avatarID = avatarInfo.ID;
                string parameterBrickPath = string.Format(PARAMETER_BRICK_PATH, avatarInfo.SlotId);

                ParametersManagerBrick brick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parameterBrickPath);

                // Every lookup here uses null-conditional access. A missing brick therefore gives
                // a null model, a null avatar name and a null InputOutput group rather than an
                // exception, and the helpers then fall back to the XML dataId for names.
                IModel deviceParameters = brick?.GetModel("DeviceParameters");
                string parameterModel_AvatarName = (deviceParameters?.GetChild("CFG#IDENTIFICATION|PRM#D67|ATB#Value") as IAttribute)?.AsString();

                IGroup inputOutputGroup = deviceParameters?.GetGroup("InputOutput");

                // Output parameters are generated before input parameters, so for each avatar the
                // output ParamN numbers come first. Both lists are null when the definition has no
                // Avatar node whose id attribute matches the avatar ID.
                AvatarData avatarData = new AvatarData()
                {
                    CyclicOutputParameters = GenerateCyclicParamsByAvatar(dataDefinition, avatarID, parameterModel_AvatarName, ModeOutput, inputOutputGroup),
                    CyclicInputParameters = GenerateCyclicParamsByAvatar(dataDefinition, avatarID, parameterModel_AvatarName, ModeInput, inputOutputGroup),
                    SlotId = avatarInfo.SlotId
                }; 

                // Output assembly first, then input. Each call registers its assembly and advances
                // the counter, so an avatar takes two consecutive IDs: on a fresh instance the
                // first avatar gets Assem3 for output and Assem4 for input.
                avatarData.CyclicOutputAssembly = GenerateCyclicAssemblyByAvatar(avatarData, parameterModel_AvatarName, ModeOutput);
                avatarData.CyclicInputAssembly = GenerateCyclicAssemblyByAvatar(avatarData, parameterModel_AvatarName, ModeInput);

                Assembly avatarOutputAssembly = avatarData.CyclicOutputAssembly;

                // For modes 0 and 1 both assemblies exist and carry a size, because the entries
                // helper always builds an assembly and sets its size, to 0 for a null list. An
                // avatar absent from the XML therefore still adds zero-bit links to Assem1 and
                // Assem2.
                if (avatarOutputAssembly != null && avatarOutputAssembly.DataSize!=null)
                {
                    Assembly avatarInputAssembly = avatarData.CyclicInputAssembly;
                    if (avatarInputAssembly != null && avatarInputAssembly.DataSize!=null)
                    {
                        combinedCyclicOutputSize += avatarData.CyclicOutputAssembly.DataSize.Value;
                        combinedCyclicInputSize += avatarData.CyclicInputAssembly.DataSize.Value;
                        // Each top-level link covers a whole avatar assembly, sized in bits from
                        // its byte size: a 5-byte avatar output assembly becomes a 40-bit link to
                        // that assembly's ID. Links are appended in topology order, which sets the
                        // order of the avatars' data inside Assem1 and Assem2.
                        taOutputAssembly.BitSizeLinks.Add(new BitSizeLink(avatarData.CyclicOutputAssembly.DataSize.Value * 8,avatarData.CyclicOutputAssembly.Id));
                        taInputAssembly.BitSizeLinks.Add(new BitSizeLink(avatarData.CyclicInputAssembly.DataSize.Value * 8, avatarData.CyclicInputAssembly.Id));
                    }
                }

                avatarData.AvatarId = avatarID;
                avatarData.AvatarName = parameterModel_AvatarName;
                // The key joins ID and name so the second pass can find this entry again, and a
                // null name yields a key that ends in the underscore. Dictionary.Add throws if two
                // avatars produce the same key.
                avatarDataDictionary.Add(avatarID + "_" + parameterModel_AvatarName, avatarData);
            }

            //combine it for output assembly
            taOutputAssembly.DataSize = combinedCyclicOutputSize;
            taOutputAssembly.LinkPathHexBin = "20 64 24 01";//instance 100

            //combine it for input assembly
            taInputAssembly.DataSize = combinedCyclicInputSize;
            taInputAssembly.LinkPathHexBin = "20 65 24 01";// instance 101

            //save them
            _edsModel.Assemblies.Add(taOutputAssembly.Id, taOutputAssembly);
            // Assem2 and Assem1 are added directly rather than through AddAssembly, so the
            // assembly counter does not advance for these two fixed IDs.
            _edsModel.Assemblies.Add(taInputAssembly.Id, taInputAssembly);

            #endregion //(Assembly Data)
            #region Connection 1 

            // The connection settings come from fixed raw constants, and only the transport type
            // is set by name.
            TriggerAndTransport connection1Transport = new TriggerAndTransport(0) { RawValue = 0x04010002 };
            ConnectionType connection1ConnectionType =  new ConnectionType(0x44640405); 
            connection1Transport.TransportType = TriggerAndTransport.TransportTypeEnum.PointToPoint;
            // Both directions take their RPI from the RPI parameter by its ID. Both sizes are the
            // combined byte sizes from above turned into decimal text, so a combined output size
            // of 8 gives an O2TSize of "8". The format fields name Assem2 and Assem1 literally, so
            // those IDs must stay as they are.
            Connection connection1 = new Connection(_edsModel) {
                Name = "Input/Output connection",
                TriggerAndTransport = connection1Transport,
                ConnectionType = connection1ConnectionType,
                O2TRPI = new ParamReferencedLiteral(rpiParam.Id, _edsModel),
                O2TSize = new ParamReferencedLiteral("" + taOutputAssembly.DataSize, _edsModel), //include size of Assem2
                O2TFormat = "Assem2",
                T2ORPI = new ParamReferencedLiteral(rpiParam.Id, _edsModel),
                T2OSize = new ParamReferencedLiteral("" + taInputAssembly.DataSize, _edsModel), //include size of Assem1
                T2OFormat = "Assem1",
                Path = "20 04 24 66 2C 64 2C 65" // configCasses = 0x66, consume = 0x64, produce = 0x65
            };

            // The connection keys Connection1 and Connection2 are fixed strings, unlike the
            // counted parameter and assembly IDs.
            _edsModel.Connections.Add("Connection1", connection1);

            #endregion //(Connection 1)
            #region Connection 2 

            TriggerAndTransport connection2Transport = new TriggerAndTransport(0) { RawValue = 0x01010002 };
            ConnectionType connection2ConnectionType =  new ConnectionType(0x44240405);
            connection2Transport.TransportType = TriggerAndTransport.TransportTypeEnum.MultiCast;
            // The second connection carries nothing from originator to target: its size is 0 and
            // its format is empty. Its target-to-originator side reuses the same RPI parameter and
            // the same Assem1 data as the first connection.
            Connection connection2 = new Connection(_edsModel) {
                Name = "Listen only connection",
                TriggerAndTransport = connection2Transport,
                ConnectionType = connection2ConnectionType,
                O2TRPI = new ParamReferencedLiteral(rpiParam.Id, _edsModel),
                O2TSize = new ParamReferencedLiteral("0", _edsModel), 
                O2TFormat = "", 
                T2ORPI = new ParamReferencedLiteral(rpiParam.Id, _edsModel),
                T2OSize = new ParamReferencedLiteral("" + taInputAssembly.DataSize, _edsModel), //include size of Assem1
                T2OFormat = "Assem1",
                Path = "20 04 24 66 2C C7 2C 65" // configCasses = 0x66, consume = 0xC7, produce = 0x65
            };

            _edsModel.Connections.Add("Connection2", connection2);

            #endregion
            #region Acyclic AvatarTopology
            // Second pass over the same topology, building the acyclic part. It reads the avatar
            // name from the brick again, and that name must match the first pass for the
            // dictionary lookup to succeed.
            foreach (AvatarInfo avatarInfo in this.AvatarTopology.Avatars)
            {
                string avatarId = avatarInfo.ID;
                string parameterBrickPath = string.Format(PARAMETER_BRICK_PATH, avatarInfo.SlotId);

                ParametersManagerBrick brick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parameterBrickPath);

                IModel deviceParameters = brick?.GetModel("DeviceParameters");
                string avatarName = (deviceParameters?.GetChild("CFG#IDENTIFICATION|PRM#D67|ATB#Value") as IAttribute)?.AsString();

                IGroup inputOutputGroup = deviceParameters?.GetGroup("InputOutput");

                // The indexer throws KeyNotFoundException if this ID and name pair was not stored
                // in the first pass.
                AvatarData avatarData = avatarDataDictionary[avatarId + "_" + avatarName];

                // The position is stored only at this point. It later sets the instance number of
                // the avatar's acyclic assemblies and the A-prefixed name used for its command
                // parameters.
                avatarData.AvatarPosition = avatarInfo.Position;

                // The avatar with ID S001 gets four system lists from fixed XPath locations, and
                // every other avatar gets per-avatar lists plus device lists. Each
                // GenerateAcyclicParams call registers its parameters right away, so the order of
                // these calls sets their ParamN numbers.
                if (avatarId.Equals("S001"))
                {
                    avatarData.AcyclicParametersDiagnostic = GenerateAcyclicParams(dataDefinition, "Avatars/AcyclicData/SystemDiagnostic", avatarName, inputOutputGroup);
                    avatarData.AcyclicParametersEnergy = GenerateAcyclicParams(dataDefinition, "Avatars/AcyclicData/SystemEnergy", avatarName, inputOutputGroup);
                    avatarData.AcyclicParametersAssetManagement = GenerateAcyclicParams(dataDefinition, "Avatars/AcyclicData/SystemAssetManagement", avatarName, inputOutputGroup);
                    avatarData.AcyclicSystemTime = GenerateAcyclicParams(dataDefinition, "Avatars/AcyclicData/SystemTime", avatarName, inputOutputGroup);

                    // additionally generate Vim 
                    if (AvatarTopology.VimLinkedAvatars.Count > 0)
                    {
                        // The Vim device is found at one fixed slot path rather than from a
                        // topology entry. It is processed only when the topology lists at least
                        // one linked avatar, and its asset management list is attached to the S001
                        // avatar.
                        string vimParameterBrickPath = string.Format(PARAMETER_BRICK_PATH, "DEV#Drive$DEV#Slot0");
                        ParametersManagerBrick vimBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(vimParameterBrickPath);

                        IModel vimParameters = vimBrick?.GetModel("DeviceParameters");
                        IGroup vimInputOutputGroup = vimParameters?.GetGroup("InputOutput");
                        IAttribute vimPositionAttribute = vimParameters?.GetChild("CFG#DeviceModule|ATB#DevicePosition") as IAttribute;

                        // The serial number read here becomes the device tag. That tag names the
                        // device's assembly and is passed to the parameter helper as the avatar
                        // name.
                        string vimSerialNumber = (vimParameters?.GetChild("CFG#INFORMATION|PRM#D498|ATB#Value") as IAttribute)?.AsString();

                        ushort position;
                        // TryParse leaves the position at 0 when the attribute is missing or is
                        // not a number in the ushort range.
                        ushort.TryParse(vimPositionAttribute?.AsString(), out position);

                        DeviceData vimData = new DeviceData()
                        {
                            Position = position,
                            DeviceTag = vimSerialNumber
                        };

                        // The Vim list is generated from the AssetManagement definition, the same
                        // one used below for SIM cards and other devices.
                        avatarData.AcyclicParametersDevices.Add(vimData,GenerateAcyclicParams(dataDefinition, "Avatars/AcyclicData/AssetManagement", vimSerialNumber, vimInputOutputGroup));
                    }
                }
                else
                {
                    // Avatars with IDs D004 and D005 skip the control, energy and diagnostic
                    // lists, which stay unset. The assembly step skips the same IDs, so it never
                    // reads those lists.
                    if (!avatarId.Equals("D004") && !avatarId.Equals("D005")) // for auxiliart contact only those 3 vars are relevant
                    {
                        avatarData.AcyclicParametersControl = GenerateAcyclicParams(dataDefinition, "Avatars/AcyclicData/Control", avatarName, inputOutputGroup);
                        avatarData.AcyclicParametersEnergy = GenerateAcyclicParams(dataDefinition, "Avatars/AcyclicData/Energy", avatarName, inputOutputGroup);
                        avatarData.AcyclicParametersDiagnostic = GenerateAcyclicParams(dataDefinition, "Avatars/AcyclicData/Diagnostic", avatarName, inputOutputGroup);
                    }

                    // if an indentification card is supported it is generated here
                    if (avatarInfo.SimEnabled)
                    {
                        // The SIM card's brick is found through avatarInfo.SIMID in place of a
                        // slot ID.
                        string idCardParameterBrickPath = string.Format(PARAMETER_BRICK_PATH, avatarInfo.SIMID);

                        ParametersManagerBrick simBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(idCardParameterBrickPath);

                        IModel idDeviceParameters = simBrick?.GetModel("DeviceParameters");
                        IGroup idCardInputOutputGroup = idDeviceParameters?.GetGroup("InputOutput");

                        IAttribute idPositionAttribute = idDeviceParameters?.GetChild("CFG#DeviceModule|ATB#DevicePosition") as IAttribute;

                        ushort simPosition;
                        // Unlike the Vim branch, position and serial number come from
                        // AsDisplayedValue rather than AsString. A failed parse leaves the
                        // position at 0.
                        ushort.TryParse(idPositionAttribute?.AsDisplayedValue(),out simPosition);

                        string simSerialNumber = (idDeviceParameters?.GetChild("CFG#INFORMATION|PRM#D498|ATB#Value") as IAttribute)?.AsDisplayedValue();

                        DeviceData idCardData = new DeviceData()
                        {
                            Position = simPosition,
                            DeviceTag = simSerialNumber
                        };

                        avatarData.AcyclicParametersDevices.Add(idCardData, GenerateAcyclicParams(dataDefinition, "Avatars/AcyclicData/AssetManagement", simSerialNumber, idCardInputOutputGroup));
                    }

                    // if one or more devices are found they are added here - avatarInfo holds all the data as boolean flags
                    foreach (AvatarDevice avatarDevice in avatarInfo.Devices)
                    {

                        // Devices take their position from the topology entry, not from their
                        // brick. Only the serial number and the InputOutput group come from the
                        // brick, and both are null when the brick is missing, in which case the
                        // assembly name becomes just "_AssetManagement".
                        IModel deviceBrickParameters = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(string.Format(PARAMETER_BRICK_PATH,avatarDevice.SlotId))?.GetModel("DeviceParameters");

                        string deviceSerialNumber = (deviceBrickParameters?.GetChild("CFG#INFORMATION|PRM#D498|ATB#Value") as IAttribute)?.AsString();
                        IGroup deviceInputOutputGroup = deviceBrickParameters?.GetGroup("InputOutput");

                        DeviceData deviceData = new DeviceData()
                        {
                            Position = avatarDevice.Position,
                            DeviceTag = deviceSerialNumber
                        };

                        avatarData.AcyclicParametersDevices.Add(deviceData, GenerateAcyclicParams(dataDefinition, "Avatars/AcyclicData/AssetManagement", deviceSerialNumber, deviceInputOutputGroup));
                    }
                }
                // Once all of its lists are filled, this avatar's assemblies are built and
                // registered at once, so its acyclic AssemN IDs follow its own parameters before
                // the next avatar starts.
                avatarData = GenerateAcylicAssemblyByAvatar(avatarData);
            }

            // The combined command assembly is built after every avatar has been processed. Its ID
            // is taken from the counter before its own parameters are generated, and AddAssembly
            // registers it only afterwards.
            Assembly combinedOutputAssembly = CreateCombinedOutputObject(dataDefinition,avatarDataDictionary);
            AddAssembly(combinedOutputAssembly);
            // The name check runs after every parameter exists, including the command parameters
            // just added, and it writes the issue file before the EDS is generated. 40 is the
            // character limit applied to names and enum descriptions.
            CheckForNameLength(40);

            #endregion
            // time to generate the model
            EdsGenerator.Generate(_edsModel, edsFilePath);

            // add the equipment with TCP/IP module[Capacity] and [Ethernet Link clas] that are static and we add directly thurgh file IO
            StringBuilder builder = new StringBuilder();
            // The two static sections are appended after the generated content, so they end up at
            // the end of the file. AppendAllText creates the file if it does not exist.
            builder.Append(EDS_Section_Capacity);
            builder.Append(EDS_Section_EthernetLinkClass);

            File.AppendAllText(edsFilePath, builder.ToString());
        }

        /// <summary>
        /// Checks every registered parameter name and enum description against maxLength and
        /// appends a line for each one that is longer. It then overwrites ParaNamesIssue.txt in the
        /// temporary folder with the whole log, including the type messages collected earlier. With
        /// maxLength 40, a 41-character name logs "NAME LENGTH ISSUE:" followed by the parameter
        /// ID, " - " and the name.
        /// </summary>
        private void CheckForNameLength(int maxLength)
        {
            foreach (KeyValuePair<string, Parameter> kvp in _edsModel.Parameters)
            {
                Parameter parameter = kvp.Value;
                // A name exactly maxLength long passes. Cyclic parameters that carry enums have an
                // empty name, so only their descriptions can be flagged.
                if (parameter.name.Length > maxLength)
                    _builder.AppendLine("NAME LENGTH ISSUE:" + parameter.Id + " - " + parameter.name);
                foreach (EthernetIpEdsManager.EdsModel.Classes.Enum enumValue in parameter.Enums)
                {
                    if (enumValue.Description.Length > maxLength)
                        _builder.AppendLine("NAME LENGTH ISSUE:" + parameter.Id + "," + enumValue.Position + " " + enumValue.Description);
                }
            }

            File.WriteAllText(Path.Combine(Path.GetTempPath(), "ParaNamesIssue.txt"), _builder.ToString());
        }

        /// <summary>
        /// Registers an assembly under its ID and advances the assembly counter; null is ignored
        /// and leaves the counter unchanged. Each generator reads the counter when it builds an
        /// assembly, so every assembly must be added before the next one is built, or two
        /// assemblies would share one AssemN ID.
        /// </summary>
        private void AddAssembly(Assembly assembly)
        {
            if (assembly != null)
            {
                _edsModel.Assemblies.Add(assembly.Id, assembly);
                _assemblyCounter++;
            }
        }
        /// <summary>
        /// Builds the avatar's input assembly (mode 0) or output assembly (mode 1) from its cyclic
        /// parameter list, names it with the passed string and registers it. Any other mode leaves
        /// the assembly null, so nothing is added and null is returned. GenerateEds passes the
        /// avatar name as the parameter called avatarId.
        /// </summary>
        private Assembly GenerateCyclicAssemblyByAvatar(AvatarData avatarData, string avatarId, int mode)
        {
            Assembly assembly = null;

            switch (mode)
            {
                case 0:
                    assembly = GenerateCyclicAssemblyEntries(avatarData.CyclicInputParameters);
                    assembly.Name = avatarId;
                    break;
                case 1:
                    assembly = GenerateCyclicAssemblyEntries(avatarData.CyclicOutputParameters);
                    assembly.Name = avatarId;
                    break;
            }
            AddAssembly(assembly);
            return assembly;
        }

        /// <summary>
        /// Creates an assembly with the next AssemN ID and one bit-size link per parameter, in list
        /// order; sizes are counted in bytes and links in bits. A USINT and a UDINT parameter give
        /// links of 8 and 32 bits and a DataSize of 5, while a null list gives an empty assembly of
        /// size 0. The assembly is not registered here.
        /// </summary>
        private Assembly GenerateCyclicAssemblyEntries(List<Parameter> parameters)
        {
            string assemblyID = "Assem" + _assemblyCounter;
            int dataSize = 0;

            Assembly assembly = new Assembly(_edsModel) { Id = assemblyID };
            foreach (Parameter param in parameters ?? Enumerable.Empty<Parameter>())
            {
                assembly.BitSizeLinks.Add(new BitSizeLink(param.dataSize.Value * 8, param.Id));
                dataSize += param.dataSize.Value;
            }

            assembly.DataSize = dataSize;

            return assembly;
        }

        /// <summary>
        /// Selects the Avatar node whose id attribute equals avatarId and generates the parameters
        /// under its CyclicData Input or Output node. Returns null when no such node exists or the
        /// mode is unknown, and an empty list when the node has no parameters there.
        /// </summary>
        private List<Parameter> GenerateCyclicParamsByAvatar(XmlDocument dataDefinition,string avatarId, string avatarName, int mode, IGroup inputOutputGroup)
        {
            List<Parameter> parameters = null;
            XmlNode availableAvatar = dataDefinition.SelectSingleNode("/Avatars/Avatar[@id='" + avatarId + "']");
            if (availableAvatar != null)
            {
                switch (mode)
                {
                    case ModeInput:
                        XmlNodeList cyclicInput = availableAvatar.SelectNodes("./CyclicData/Input/Parameter");
                        parameters = GenerateCyclicParameterEntries(avatarName, cyclicInput, inputOutputGroup);
                        break;
                    case ModeOutput:
                        XmlNodeList cyclicOutput = availableAvatar.SelectNodes("./CyclicData/Output/Parameter");
                        parameters = GenerateCyclicParameterEntries(avatarName, cyclicOutput, inputOutputGroup);
                        break;
                }
            }
            return parameters;
        }


        /// <summary>
        /// Turns each XML Parameter element into a model parameter, gives it the next ParamN ID and
        /// registers it, in document order. The returned list holds the same objects that were
        /// registered, so assemblies built from it link to those IDs.
        /// </summary>
        private List<Parameter> GenerateCyclicParameterEntries(string avatarName, XmlNodeList cyclicParameter, IGroup inputOutputGroup)
        {
            //id
            //name
            //dataType
            //dataSize
            //descriptor
            //minDataValue
            //maxDataValue
            //defaultDataValue

            List<Parameter> parameters = new List<Parameter>();

            foreach (XmlElement parameter in cyclicParameter)
            {
                Parameter newParameter = GenerateCyclicParameterEntry(avatarName, parameter, inputOutputGroup);
                string paramID = "Param" + _parameterCounter;
                newParameter.Id = paramID;
                _edsModel.Parameters.Add(paramID, newParameter);
                parameters.Add(newParameter);
                _parameterCounter++;
            }

            return parameters;
        }

        /// <summary>
        /// Maps one cyclic XML Parameter element to a model parameter that has no ID yet. The type
        /// attribute selects code and byte size: USINT gives 198 and 1, UDINT 200 and 4, INT 195
        /// and 2, and any other type keeps 198 and 1 and logs the type name. Names come from
        /// shortLabel, else from the Mnemo attribute of the InputOutput parameter with the same
        /// dataId, else from the dataId itself.
        /// </summary>
        private Parameter GenerateCyclicParameterEntry(string avatarName, XmlElement parameter, IGroup inputOutputGroup)
        {
            //add the enumArray
            bool hasEnumArray = false;
            if (parameter.Attributes != null && parameter.Attributes["enums"] != null)
                hasEnumArray = true;

            Parameter newParameter = new Parameter();
            newParameter.linkPathSize = new Integer(0);
            newParameter.descriptor = new Integer(0);
            newParameter.defaultDataValues = new Integer(0);
            // NOW THIS DEPEND ON THE DATATYPE
            string dataType = parameter.GetAttribute("type");

            Integer dataTypeInt = new Integer(198);
            Integer dataSizeInt = new Integer(1);

            switch (dataType)
            {
                case "USINT":
                    dataTypeInt = new Integer(198);
                    dataSizeInt = new Integer(1);
                    // Only USINT parameters read the enums attribute. Each Entry child becomes an
                    // enum item at its position, labelled by the same fallback chain as parameter
                    // names, and an Entry without a position or dataId attribute throws.
                    if (hasEnumArray == true)
                    {
                        XmlNodeList cyclicParameter = parameter.SelectNodes("./Entry");
                        for (int i = 0; i < cyclicParameter.Count; i++)
                        {
                            XmlNode entry = cyclicParameter[i];
                            int position = int.Parse(entry.Attributes["position"].Value);
                            string dataId = entry.Attributes["dataId"].Value;
                            string name = entry.Attributes["shortLabel"]?.Value;
                            if (string.IsNullOrEmpty(name))
                            {
                                name = inputOutputGroup?.GetParameter(dataId)?.GetAttribute("Mnemo")?.AsString();
                            }
                            EthernetIpEdsManager.EdsModel.Classes.Enum enumValue = new EthernetIpEdsManager.EdsModel.Classes.Enum();
                            enumValue.Position = position;
                            enumValue.Description = string.IsNullOrEmpty(name) ? dataId : name;
                            newParameter.Enums.Add(enumValue);
                        }
                    }
                    break;
                case "UDINT":
                    dataTypeInt = new Integer(200);
                    dataSizeInt = new Integer(4);
                    break;
                case "INT":
                    dataTypeInt = new Integer(195);
                    dataSizeInt = new Integer(2);
                    break;
                default:
                    // GetAttribute returns an empty string for a missing attribute, so a missing
                    // type also reaches this log, as a line reading " missing".
                    if (dataType != null)
                        _builder.AppendLine(dataType + " missing");
                    break;

            }

            string byteoffset = parameter.Attributes["byteOffset"].Value;
            // A parameter that carries enums gets an empty name, and its items carry the labels.
            // Every other parameter needs a dataId attribute, or reading it throws.
            if (hasEnumArray == true)
            {
                newParameter.name = "";
            }
            else
            {
                string dataId = parameter.Attributes["dataId"].Value;
                string name = parameter.Attributes["shortLabel"]?.Value;
                if (string.IsNullOrEmpty(name))
                {
                    name = inputOutputGroup?.GetParameter(dataId)?.GetAttribute("Mnemo")?.AsString();
                }
                newParameter.name = string.IsNullOrEmpty(name) ? dataId : name;
            }
            newParameter.dataType = dataTypeInt;
            newParameter.dataSize = dataSizeInt;



            string min = parameter.GetAttribute("min");
            string max = parameter.GetAttribute("max");

            // Min is parsed as a 32-bit int and max as a 64-bit long, so a max of 4294967295 fits
            // while the same value as a min would throw. A missing attribute comes back as an
            // empty string, which also throws.
            newParameter.minDataValues = new Integer(int.Parse(min));
            newParameter.maxDataValues = new Integer64(long.Parse(max));

            return newParameter;
        }

        /// <summary>
        /// Selects one node by an absolute XPath and generates acyclic parameters from its
        /// Parameter children; avatarName is used only for name prefixes. Returns null when the
        /// path is not in the definition, and the assembly step treats null as an empty list.
        /// </summary>
        private List<Parameter> GenerateAcyclicParams(XmlDocument dataDefinition, string xPath, string avatarName, IGroup inputOutputGroup)
        {
            List<Parameter> acyclicParams = null;
            XmlNode avatarNode = dataDefinition.SelectSingleNode(xPath);
            if (avatarNode != null)
            {
                XmlNodeList acyclicParameters = avatarNode.SelectNodes("./Parameter");
                acyclicParams = GenerateAcyclicParameterEntries(avatarName, acyclicParameters, inputOutputGroup);
            }
            return acyclicParams;
        }

        /// <summary>
        /// One XML element can expand into several model parameters for date-time and record types,
        /// and each part gets its own ParamN ID in order. A DT element takes seven consecutive IDs,
        /// one for each of its parts.
        /// </summary>
        private List<Parameter> GenerateAcyclicParameterEntries(string avatarName, XmlNodeList acyclicParameters, IGroup inputOutputGroup)
        {
            List<Parameter> parameters = new List<Parameter>();

            foreach (XmlElement parameter in acyclicParameters)
            {
                foreach (Parameter mspec in GenerateAcyclicParameterEntry(parameter, avatarName, inputOutputGroup))
                {
                    string paramID = "Param" + _parameterCounter;
                    mspec.Id = paramID;
                    _edsModel.Parameters.Add(paramID, mspec);
                    parameters.Add(mspec);
                    _parameterCounter++;
                }
            }

            return parameters;
        }

        /// <summary>
        /// Maps one acyclic XML Parameter element to one or more model parameters. Type and size
        /// come first from the InputOutput model parameter with the same dataId and otherwise from
        /// the element's dataType attribute. Structured types return early with a fixed expansion,
        /// which skips the enum, name-prefix, ignoreName and min/max handling below; every other
        /// type yields a single parameter.
        /// </summary>
        private  List<Parameter> GenerateAcyclicParameterEntry(XmlElement parameter,string avatarName, IGroup inputOutputGroup)
        {
            List<Parameter> acyclicparams = new List<Parameter>();

            Parameter newParameter = new Parameter();
            newParameter.linkPathSize = new Integer(0);
            newParameter.descriptor = new Integer(0);
            newParameter.defaultDataValues = new Integer(0);
            // NOW THIS DEPEND ON THE DATATYPE
            string dataId = parameter.Attributes["dataId"].Value;

            // The model's Size attribute is read as a bit count, and the third branch below shifts
            // it right by three to get bytes, so 256 bits give 32. That byte count matters only
            // for string-like types, where it becomes the maximum length.
            string dataType = inputOutputGroup?.GetParameter(dataId)?.GetAttribute("DataType")?.AsString();
            string dataSize = inputOutputGroup?.GetParameter(dataId)?.GetAttribute("Size")?.AsString();
            bool useAvatarName = false;
            if (parameter.Attributes["useAvatarNameForParameter"] != null)
                useAvatarName = true;

            ushort eNum = 0;

            // When the model gives no type, the element's dataType attribute is used instead. A
            // form such as STRING(32) is split into the type STRING and a length of 32 taken from
            // between the parentheses.
            if (string.IsNullOrEmpty(dataType))
            {
                dataType = parameter.Attributes["dataType"]?.Value;

                if (dataType != null)
                {
                    // handle strings with given char length STRING(2) would be USINT[2]
                    if (dataType.Contains("STRING"))
                    {
                        int startBrace = dataType.IndexOf('(');
                        int endBrace = dataType.IndexOf(')');
                        // Trace for STRING(32): startBrace is 6 and endBrace is 9, so Substring(7,
                        // 2) gives "32" and eNum becomes 32. Without a "(" the length stays 0, and
                        // a "(" with no ")" after it makes Substring throw.
                        if (startBrace > 0 && startBrace < dataType.Length)
                        {
                            dataSize = dataType.Substring(startBrace + 1, endBrace - startBrace - 1);
                            ushort.TryParse(dataSize, out eNum);
                        }
                        dataType = "STRING";
                    }

                }
            }
            else if (string.IsNullOrEmpty(dataSize) && "STRING".Equals(dataType))
            {
                // A model type of STRING that has no size takes its length from the element's
                // attribute, parsed the same way. If the element has no dataType attribute, the
                // type becomes null and ends up in the default case.
                dataType = parameter.Attributes["dataType"]?.Value;

                if (dataType != null)
                {
                    // handle strings with given char length STRING(2) would be UINT8[2]
                    if (dataType.Contains("STRING"))
                    {
                        int startBrace = dataType.IndexOf('(');
                        int endBrace = dataType.IndexOf(')');
                        if (startBrace > 0 && startBrace < dataType.Length)
                        {
                            dataSize = dataType.Substring(startBrace + 1, endBrace - startBrace - 1);
                            ushort.TryParse(dataSize, out eNum);
                        }
                        dataType = "STRING";
                    }

                }
            }
            else if (!String.IsNullOrEmpty(dataSize))
            {
                // TryParse leaves eNum at 0 for a non-numeric size, and any size under 8 bits also
                // gives 0 bytes after the shift.
                ushort.TryParse(dataSize, out eNum);

                eNum = (ushort)(eNum >> 3);
            }

            // The display name uses the same fallback chain as cyclic parameters: shortLabel, then
            // the model's Mnemo, then the dataId.
            string name = parameter.Attributes["shortLabel"]?.Value;

            if (string.IsNullOrEmpty(name))
            {
                name = inputOutputGroup?.GetParameter(dataId)?.GetAttribute("Mnemo")?.AsString();
            }

            string paramName = string.IsNullOrEmpty(name)   ? dataId : name;

            Integer dataTypeInt = new Integer(198);
            Integer dataSizeInt = new Integer(1);

            // Scalar types map to a code and a byte size: USINT to 198 and 1, UDINT to 200 and 4,
            // INT to 195 and 2, DINT to 196 and 4, and UINT to 199 and 2. EDT_PHASE and EDT_NOYES
            // are stored the same way as USINT.
            switch (dataType)
            {

                case "USINT":
                    dataTypeInt = new Integer(198);
                    dataSizeInt = new Integer(1);
                    break;
                case "UDINT":
                    dataTypeInt = new Integer(200);
                    dataSizeInt = new Integer(4);
                    break;
                case "INT":
                    dataTypeInt = new Integer(195);
                    dataSizeInt = new Integer(2);
                    break;
                case "DINT":
                    dataTypeInt = new Integer(196);
                    dataSizeInt = new Integer(4);
                    break;
                case "UINT":
                    dataTypeInt = new Integer(199);
                    dataSizeInt = new Integer(2);
                    break;
                case "MINFAULTREC":
                    // Record and date-time types return their multi-parameter expansions at once,
                    // named from paramName without any avatar prefix.
                    acyclicparams = GenerateAcyclicParameterEntryMinEventRec(paramName);
                    return acyclicparams;
                case "TRIPREC":
                    acyclicparams = GenerateAcyclicParameterEntryTripRec(paramName);
                    return acyclicparams;
                case "EDT_SAFESTOP":
                    acyclicparams = GenerateAcyclicParameterEntrySafeStop(paramName);
                    return acyclicparams;

                case "DT":
                    acyclicparams = GenerateAcyclicParameterEntryDT(paramName);
                    return acyclicparams;

                case "DT_MAC":
                    acyclicparams = GenerateAcyclicParameterEntryDTMAC(paramName);
                    return acyclicparams;
                case "EDT_PHASE":
                case "EDT_NOYES":
                    dataTypeInt = new Integer(198);
                    dataSizeInt = new Integer(1);
                    break;
                case "STRING":
                case "EDT_REFERENCE":
                case "EDT_SREFERENCE":
                case "EDT_SSREFERENCE":
                case "EDT_AREFERENCE":
                case "EDT_DREFERENCE":
                case "EDT_PREFERENCE":
                case "EDT_SMREFERENCE":
                case "EDT_VMREFERENCE":
                    // String and reference types use code 208, with the character count as
                    // maxDataValues and no numeric default, and the assembly step sizes them by
                    // that count rather than by dataSize. A default text is taken from the model's
                    // Value attribute when that value is not empty.
                    dataTypeInt = new Integer(208);
                    dataSizeInt = new Integer(1);
                    newParameter.minDataValues = new Integer(0);
                    newParameter.maxDataValues = new Integer64(eNum);
                    newParameter.defaultDataValues = null;
                    string defaultValue = inputOutputGroup?.GetParameter(dataId)?.GetAttribute("Value")?.AsString();
                    if (string.IsNullOrEmpty(defaultValue))
                        break;
                    newParameter.defaultDataValueText = defaultValue;
                    break;
                // Unmapped types are logged together with their dataId and stored as one byte of
                // code 198, so the EDS still gets an entry for them.
                default:
                    if (dataType != null)
                    {
                        _builder.AppendLine(dataId + " " + dataType  + " missing");
                    }
                    else
                    {
                        _builder.AppendLine("DataType for " + dataId +  " is null");
                    }

                    dataTypeInt = new Integer(198);
                    dataSizeInt = new Integer(1);
                    break;
            }

            //add the enumArray
            bool hasEnumArray = false;
            // The enum list is filled here for any type, not only USINT. Entries that carry the
            // ignore attribute tested below are skipped whatever its value, so their positions are
            // simply absent from the list.
            if (parameter.Attributes != null && parameter.Attributes["enums"] != null)
                hasEnumArray = true;
            if (hasEnumArray == true)
            {

                XmlNodeList enumNode = parameter.SelectNodes("./Entry");
                for (int i = 0; i < enumNode.Count; i++)
                {
                    XmlNode entry = enumNode[i];
                    bool ensureIgnore = false;
                    if (entry.Attributes["ignoreForRockwell"] != null)
                    {
                        ensureIgnore = true;
                    }

                    if (ensureIgnore == false)
                    {
                        // Positions come straight from the XML, so gaps or duplicates pass through
                        // unchanged.
                        int position = int.Parse(entry.Attributes["position"].Value);
                        dataId = entry.Attributes["dataId"].Value;
                        name = entry.Attributes["shortLabel"]?.Value;
                        EthernetIpEdsManager.EdsModel.Classes.Enum enumValue = new EthernetIpEdsManager.EdsModel.Classes.Enum();
                        enumValue.Position = position;
                        enumValue.Description = string.IsNullOrEmpty(name) ? dataId : name;
                        // add avatarname to parameter names that are universal across Multiple avatar and the only distinction is the avatarname

                        if (useAvatarName == true)
                        {
                            // With the prefix flag set, a labelled entry becomes avatarName, an
                            // underscore and the label: avatar name A3 and label Start give
                            // A3_Start. An entry without a label keeps the bare dataId.
                            enumValue.Description = string.IsNullOrEmpty(name) ? dataId : avatarName + "_" + name;
                        }
                        newParameter.Enums.Add(enumValue);
                    }
                }
            }

            // add avatarname to parameter names that are universal across Multiple avatar and the only distinction is the avatarname
            if (useAvatarName == true)
            {
                // The same prefix is applied to the parameter name, so the command parameters of
                // several avatars that share one definition stay distinct, for example A2_Reset
                // and A3_Reset. A null avatarName leaves only a leading underscore.
                newParameter.name = avatarName + "_" + paramName;
            }
            else
            {
                newParameter.name = paramName;
            }

            bool ensurIgnore = false;
            // ignoreName is true only when the attribute parses as a boolean true; a missing or
            // malformed value leaves it false. The assembly step then links a code-208 parameter
            // under an empty name instead of its ID.
            _ = bool.TryParse(parameter.Attributes["ignoreName"]?.Value, out ensurIgnore);
            newParameter.ignoreName = ensurIgnore;

            newParameter.dataType = dataTypeInt;
            newParameter.dataSize = dataSizeInt;


            string min = parameter.GetAttribute("min");
            string max = parameter.GetAttribute("max");

            //if min and max are set to "-" this means that there is no min and max because the datatype is a string and therefore no min and max values exist.
            if (!min.Equals("-") && !max.Equals("-"))
            {
                // A min or max of "-" leaves both limits unset. Otherwise both must parse, min as
                // an int and max as a long, and a missing attribute comes back as an empty string,
                // which makes int.Parse throw.
                newParameter.minDataValues = new Integer(int.Parse(min));
                newParameter.maxDataValues = new Integer64(long.Parse(max));
            }


            // Raises a default of 0 up to the minimum, for example to 1 when min is 1. String-like
            // types skip this step because their default was set to null above.
            if (newParameter.defaultDataValues != null && newParameter.defaultDataValues.Value < newParameter.minDataValues.Value)
                newParameter.defaultDataValues.Value = newParameter.minDataValues.Value;

            acyclicparams.Add(newParameter);

            return acyclicparams;
        }

        #region EDT_DT
        /// <summary>
        /// Expands a date-time into seven parameters in fixed order, each named name plus a suffix
        /// such as " - M". Y is a two-byte value of code 199 with no limits, followed by one-byte
        /// parts: M from 1 to 12, D from 1 to 31, h from 0 to 23, min and sec from 0 to 59, and cs
        /// from 0 to 99. Month and day default to 1 and all other parts to 0, so the parts total 8
        /// bytes in the assembly.
        /// </summary>
        private List<Parameter> GenerateAcyclicParameterEntryDT(string name)
        { 
            List<Parameter> acyclicParams = new List<Parameter>();

            Parameter newParameterY = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(199),
                dataSize = new Integer(2),
                name = name + " - Y"
            };
            acyclicParams.Add(newParameterY); 

            Parameter newParameterM = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(1),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(1),
                maxDataValues = new Integer64(12L),
                name = name + " - M",
            };
            acyclicParams.Add(newParameterM);

            Parameter newParameterD = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(1),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(1),
                maxDataValues = new Integer64(31L),
                name = name + " - D",
            };
            acyclicParams.Add(newParameterD);

            Parameter newParameterh = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(0),
                maxDataValues = new Integer64(23L),
                name = name + " - h"
            };
            acyclicParams.Add(newParameterh);

            Parameter newParametermin = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(0),
                maxDataValues = new Integer64(59L),
                name = name + " - min"
            };
            acyclicParams.Add(newParametermin);

            Parameter newParametersec = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(0),
                maxDataValues = new Integer64(59L),
                name = name + " - sec"
            };
            acyclicParams.Add(newParametersec);


            Parameter newParametercs = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(0),
                maxDataValues = new Integer64(99L),
                name = name + " - cs"
            };
            acyclicParams.Add(newParametercs);
            return acyclicParams;
        }
        #endregion

        #region EDT_DTMAC
        /// <summary>
        /// Expands into six one-byte parameters of code 198 with the suffixes XX, YY, ZZ, UU, VV
        /// and WW, no limits and a default of 0, for 6 bytes in all.
        /// </summary>
        private List<Parameter> GenerateAcyclicParameterEntryDTMAC(string name)
        {
            List<Parameter> acyclicParams = new List<Parameter>();

            Parameter newParameterXX = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                name = name + " - XX"
            };
            acyclicParams.Add(newParameterXX); 

            Parameter newParameterYY = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                name = name + " - YY"
            };
            acyclicParams.Add(newParameterYY); 

            Parameter newParameterZZ = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                name = name + " - ZZ"
            };
            acyclicParams.Add(newParameterZZ); 

            Parameter newParameterUU = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                name = name + " - UU"
            };
            acyclicParams.Add(newParameterUU);


            Parameter newParameterVV = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                name = name + " - VV"
            };
            acyclicParams.Add(newParameterVV);


            Parameter newParameterWW = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                name = name + " - WW"
            };
            acyclicParams.Add(newParameterWW);
            return acyclicParams;
        }
        #endregion

        #region EDT_SafeStop
        /// <summary>
        /// Produces one one-byte parameter of code 198 with six enum items at positions 0 to 5.
        /// Each description is the name joined to a fixed word without a separator, so a name of
        /// SafeStop gives SafeStopNormalOperation at position 5, and a long name can push
        /// descriptions past the 40-character check.
        /// </summary>
        private List<Parameter> GenerateAcyclicParameterEntrySafeStop(string name)
        {

            List<Parameter> acyclicParams = new List<Parameter>();

            Parameter newParameter = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                name = name,
            };

            //SafeStop
            EthernetIpEdsManager.EdsModel.Classes.Enum enum1 = new EthernetIpEdsManager.EdsModel.Classes.Enum() { Position = 0, Description = name + "SILGroupNotPresent" };
            newParameter.Enums.Add(enum1);
            EthernetIpEdsManager.EdsModel.Classes.Enum enum2 = new EthernetIpEdsManager.EdsModel.Classes.Enum() { Position = 1, Description = name + "AvatarDeviceEvent" };
            newParameter.Enums.Add(enum2);
            EthernetIpEdsManager.EdsModel.Classes.Enum enum3 = new EthernetIpEdsManager.EdsModel.Classes.Enum() { Position = 2, Description = name + "SILStartersNotOpen" };
            newParameter.Enums.Add(enum3);
            EthernetIpEdsManager.EdsModel.Classes.Enum enum4 = new EthernetIpEdsManager.EdsModel.Classes.Enum() { Position = 3, Description = name + "AllSILStartersOpen" };
            newParameter.Enums.Add(enum4);
            EthernetIpEdsManager.EdsModel.Classes.Enum enum5 = new EthernetIpEdsManager.EdsModel.Classes.Enum() { Position = 4, Description = name + "CommandOnlyOneTerminal" };
            newParameter.Enums.Add(enum5);
            EthernetIpEdsManager.EdsModel.Classes.Enum enum6 = new EthernetIpEdsManager.EdsModel.Classes.Enum() { Position = 5, Description = name + "NormalOperation" };
            newParameter.Enums.Add(enum6);
            acyclicParams.Add(newParameter);
            return acyclicParams;
        }
        #endregion

        #region EDT_MinEventRec
        /* 
        * <Parameter name="MinFaultRec" dataType="MinFaultRec" min="0" max="4294967295" explicitByteAddress="81" bitSize="88" readWrite="read" >
        */
        private List<Parameter> GenerateAcyclicParameterEntryMinEventRec(string name)
        {
            // Produces the same seven date-time parts as GenerateAcyclicParameterEntryDT, followed
            // by a two-byte EvtIdentifier of code 199, which gives eight parameters and 10 bytes
            // in the assembly.
            List<Parameter> acyclicparams = new List<Parameter>();

            Parameter minFaultCategory = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(199),
                dataSize = new Integer(2),
                name = name + " - Y",
            };
            acyclicparams.Add(minFaultCategory);

            Parameter minFaultM = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(1),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(1),
                maxDataValues = new Integer64(12L),
                name = name + " - M",
            };
            acyclicparams.Add(minFaultM);

            Parameter minFaultD = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(1),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(1),
                maxDataValues = new Integer64(31L),
                name = name + " - D",
            };
            acyclicparams.Add(minFaultD);

            Parameter minFaultH = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(0),
                maxDataValues = new Integer64(23L),
                name = name + " - h",
            };
            acyclicparams.Add(minFaultH);

            Parameter minFaultmin = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(0),
                maxDataValues = new Integer64(59L),
                name = name + " - min",
            };
            acyclicparams.Add(minFaultmin);

            Parameter minFaultsec = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(0),
                maxDataValues = new Integer64(59L),
                name = name + " - sec",
            };
            acyclicparams.Add(minFaultsec);

            Parameter minFaultcs = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(0),
                maxDataValues = new Integer64(99L),
                name = name + " - cs",
            };
            acyclicparams.Add(minFaultcs);



            Parameter minFaultEvtIdentifier = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(199),
                dataSize = new Integer(2),
                name = name + " - EvtIdentifier"
            };
            acyclicparams.Add(minFaultEvtIdentifier);

            return acyclicparams;
        }
        #endregion

        #region EDT_TripRec 
        /*
        * <Parameter name="TripRec" dataType="TripRec" min="0" max="4294967295" explicitByteAddress="95" bitSize="88" readWrite="read" >
        */
        private List<Parameter> GenerateAcyclicParameterEntryTripRec(string name)
        {
            // Produces the same seven date-time parts, followed by a two-byte TripId of code 199
            // with enum items at positions 0 to 12. Each item is named name plus a fixed word
            // without a separator, which gives eight parameters and 10 bytes in all.
            List<Parameter> acyclicparams = new List<Parameter>();

            Parameter tripRecCategory = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(199),
                dataSize = new Integer(2),
                name = name + " - Y",
            };
            acyclicparams.Add(tripRecCategory);

            Parameter tripRecM = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(1),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(1),
                maxDataValues = new Integer64(12L),
                name = name + " - M",
            };
            acyclicparams.Add(tripRecM);

            Parameter tripRecD = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(1),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(1),
                maxDataValues = new Integer64(31L),
                name = name + " - D"
            };
            acyclicparams.Add(tripRecD);

            Parameter tripRech = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(0),
                maxDataValues = new Integer64(23L),
                name = name + " - h",
            };

            acyclicparams.Add(tripRech);

            Parameter tripRecmin = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(0),
                maxDataValues = new Integer64(59L),
                name = name + " - min"
            };
            acyclicparams.Add(tripRecmin);

            Parameter tripRecsec = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(0),
                maxDataValues = new Integer64(59L),
                name = name + " - sec",
            };

            acyclicparams.Add(tripRecsec);

            Parameter tripReccs = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(0),
                maxDataValues = new Integer64(99L),
                name = name + " - cs",
            };

            acyclicparams.Add(tripReccs);


            Parameter tripRecTripId = new Parameter()
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(199),
                dataSize = new Integer(2),
                name = name + " - TripId",
            };

            EthernetIpEdsManager.EdsModel.Classes.Enum enum0 = new EthernetIpEdsManager.EdsModel.Classes.Enum() { Position = 0, Description = name + "NoEvt" };
            tripRecTripId.Enums.Add(enum0);
            EthernetIpEdsManager.EdsModel.Classes.Enum enum1 = new EthernetIpEdsManager.EdsModel.Classes.Enum() { Position = 1, Description = name + "ThermalOverload" };
            tripRecTripId.Enums.Add(enum1);
            EthernetIpEdsManager.EdsModel.Classes.Enum enum2 = new EthernetIpEdsManager.EdsModel.Classes.Enum() { Position = 2, Description = name + "MotorOverheat" };
            tripRecTripId.Enums.Add(enum2);
            EthernetIpEdsManager.EdsModel.Classes.Enum enum3 = new EthernetIpEdsManager.EdsModel.Classes.Enum() { Position = 3, Description = name + "Jam" };
            tripRecTripId.Enums.Add(enum3);
            EthernetIpEdsManager.EdsModel.Classes.Enum enum4 = new EthernetIpEdsManager.EdsModel.Classes.Enum() { Position = 4, Description = name + "Undercurrent" };
            tripRecTripId.Enums.Add(enum4);
            EthernetIpEdsManager.EdsModel.Classes.Enum enum5 = new EthernetIpEdsManager.EdsModel.Classes.Enum() { Position = 5, Description = name + "LongStart" };
            tripRecTripId.Enums.Add(enum5);
            EthernetIpEdsManager.EdsModel.Classes.Enum enum6 = new EthernetIpEdsManager.EdsModel.Classes.Enum() { Position = 6, Description = name + "Overcurrent" };
            tripRecTripId.Enums.Add(enum6);
            EthernetIpEdsManager.EdsModel.Classes.Enum enum7 = new EthernetIpEdsManager.EdsModel.Classes.Enum() { Position = 7, Description = name + "Stall" };
            tripRecTripId.Enums.Add(enum7);
            EthernetIpEdsManager.EdsModel.Classes.Enum enum8 = new EthernetIpEdsManager.EdsModel.Classes.Enum() { Position = 8, Description = name + "GroundCurrent" };
            tripRecTripId.Enums.Add(enum8);
            EthernetIpEdsManager.EdsModel.Classes.Enum enum9 = new EthernetIpEdsManager.EdsModel.Classes.Enum() { Position = 9, Description = name + "CurrentPhaseReversal" };
            tripRecTripId.Enums.Add(enum9);
            EthernetIpEdsManager.EdsModel.Classes.Enum enum10 = new EthernetIpEdsManager.EdsModel.Classes.Enum() { Position = 10, Description = name + "PhaseConfiguration" };
            tripRecTripId.Enums.Add(enum10);
            EthernetIpEdsManager.EdsModel.Classes.Enum enum11 = new EthernetIpEdsManager.EdsModel.Classes.Enum() { Position = 11, Description = name + "CurrentPhaseUnbalance" };
            tripRecTripId.Enums.Add(enum11);
            EthernetIpEdsManager.EdsModel.Classes.Enum enum12 = new EthernetIpEdsManager.EdsModel.Classes.Enum() { Position = 12, Description = name + "CurrentPhaseLoss" };
            tripRecTripId.Enums.Add(enum12);
            acyclicparams.Add(tripRecTripId);

            return acyclicparams;
        }
        #endregion

        /// <summary>
        /// Builds, registers and records the acyclic assemblies of one avatar from the lists filled
        /// in the second pass, then one assembly for each attached device. Each assembly takes the
        /// next AssemN ID and is added before the next one is built, which keeps the IDs unique.
        /// Returns the same AvatarData instance it was given, now holding these assemblies.
        /// </summary>
        private AvatarData GenerateAcylicAssemblyByAvatar(AvatarData avatarData)
        {
            Assembly assembly;

            // The S001 avatar gets four assemblies with fixed link paths at instance 1. A null
            // list, for example from a missing definition node, yields an empty assembly that is
            // still added.
            if (avatarData.AvatarId.Equals("S001"))
            {
                assembly = GenerateAcyclicAssemblyEntries(avatarData.AcyclicParametersDiagnostic);
                assembly.Name = avatarData.AvatarName + "_Diagnostic";
                assembly.LinkPathHexBin = "20 67 24 01";
                AddAssembly(assembly);
                avatarData.AcyclicAvatarAssemblies.Add(assembly);

                assembly = GenerateAcyclicAssemblyEntries(avatarData.AcyclicParametersEnergy);
                assembly.Name = avatarData.AvatarName + "_Energy";
                assembly.LinkPathHexBin = "20 68 24 01";
                AddAssembly(assembly);
                avatarData.AcyclicAvatarAssemblies.Add(assembly);

                assembly = GenerateAcyclicAssemblyEntries(avatarData.AcyclicParametersAssetManagement);
                assembly.Name = avatarData.AvatarName + "_AssetManagement";
                assembly.LinkPathHexBin = "20 69 24 01";
                AddAssembly(assembly);
                avatarData.AcyclicAvatarAssemblies.Add(assembly);

                assembly = GenerateAcyclicAssemblyEntries(avatarData.AcyclicSystemTime);
                assembly.Name = avatarData.AvatarName + "_SystemTime";
                assembly.LinkPathHexBin = "20 70 24 01";
                AddAssembly(assembly);
                avatarData.AcyclicAvatarAssemblies.Add(assembly); 
            }
            else
            {
                // Other avatars take their instance from their rail position plus 8, written as at
                // least two hex digits: position 3 gives 11 and the path suffix 0B. A position
                // above 247 gives three digits, because X2 sets only a minimum width.
                int instanceAddition = avatarData.AvatarPosition + 8;
               
                // Avatars with IDs D004 and D005 get no per-avatar assemblies, matching the second
                // pass, which filled no lists for them; their devices are still handled below.
                if (!avatarData.AvatarId.Equals("D004") && !avatarData.AvatarId.Equals("D005"))
                {
                    assembly = GenerateAcyclicAssemblyEntries(avatarData.AcyclicParametersControl);
                    assembly.Name = avatarData.AvatarName + "_Control";
                    assembly.LinkPathHexBin = "20 6A 24 " + instanceAddition.ToString("X2");
                    AddAssembly(assembly);
                    avatarData.AcyclicAvatarAssemblies.Add(assembly);

                    assembly = GenerateAcyclicAssemblyEntries(avatarData.AcyclicParametersEnergy);
                    assembly.Name = avatarData.AvatarName + "_Energy";
                    assembly.LinkPathHexBin = "20 6B 24 " + instanceAddition.ToString("X2");
                    AddAssembly(assembly);
                    avatarData.AcyclicAvatarAssemblies.Add(assembly);

                    assembly = GenerateAcyclicAssemblyEntries(avatarData.AcyclicParametersDiagnostic);
                    assembly.Name = avatarData.AvatarName + "_Diagnostic";
                    assembly.LinkPathHexBin = "20 6C 24 " + instanceAddition.ToString("X2");
                    AddAssembly(assembly);
                    avatarData.AcyclicAvatarAssemblies.Add(assembly);
                }

            }

            // Every device list, including the Vim list attached to S001, gets one AssetManagement
            // assembly named after the device tag. The device position sets the instance in its
            // link path.
            foreach (KeyValuePair<DeviceData, List<Parameter>> kvp in avatarData.AcyclicParametersDevices)
            {
                DeviceData deviceData = kvp.Key;
                List<Parameter> parameters = kvp.Value;

                assembly = GenerateAcyclicAssemblyEntries(parameters);
                assembly.Name = deviceData.DeviceTag + "_AssetManagement";
            
                int endInstance = 99 + deviceData.Position; // 99 is the CIP basic device asset instance (see CIP spec)

                // Position 5 gives endInstance 104, written as 68, so the path ends in "24 68".
                assembly.LinkPathHexBin = "20 6D 24 " + endInstance.ToString("X2"); ;
                AddAssembly(assembly);
                // Device assemblies are stored under their position in AcyclicDeviceAssemblies.
                avatarData.AcyclicDeviceAssemblies.Add(deviceData.Position,assembly);
            }
            return avatarData;
        }

        /// <summary>
        /// Works like the cyclic version but sizes code-208 parameters by their maxDataValues
        /// character count: a STRING(32) and a UINT give links of 256 and 16 bits and a DataSize of
        /// 34 bytes. A null list gives an empty assembly of size 0. A parameter with ignoreName
        /// gets a link with no ID, so its bytes are reserved but not tied to a parameter.
        /// </summary>
        private Assembly GenerateAcyclicAssemblyEntries(List<Parameter> parameters)
        {
            string assemblyID = "Assem" + _assemblyCounter;
            int dataSize = 0;

            Assembly assembly = new Assembly(_edsModel) { Id = assemblyID };

            foreach (Parameter param in parameters ?? Enumerable.Empty<Parameter>())
            {
                switch (param.dataType.Value) {
                    case 193: // ShortString
                        assembly.BitSizeLinks.Add(new BitSizeLink(param.dataSize.Value , param.Id));
                        break;
                    case 208: // STRING
                        // The long maximum is cast to int before it is multiplied by 8.
                        assembly.BitSizeLinks.Add(new BitSizeLink(((int)(param.maxDataValues.Value)) * 8, param.ignoreName ? string.Empty : param.Id));
                        break;
                    default: // alle others with fixed size
                        assembly.BitSizeLinks.Add(new BitSizeLink(param.dataSize.Value * 8, param.Id));
                        break;
                }

                // The byte total follows the same choice as the links: the character count for
                // code 208, and dataSize for every other code.
                dataSize += param.dataType.Value == 208 ? (int)param.maxDataValues.Value : param.dataSize.Value;
            }

            assembly.DataSize = dataSize;

            return assembly;
        }



        private Assembly CreateCombinedInputObject(Dictionary<string, AvatarData> avatarDataDictionary)
        {
            string assemblyID = "Assem" + _assemblyCounter;
            Assembly assembly = new Assembly(_edsModel) { Id = assemblyID };

            foreach (KeyValuePair<string, AvatarData> kvp in avatarDataDictionary)
            {
                foreach (Assembly avatarAssembly in kvp.Value.AcyclicAvatarAssemblies)
                {
                    assembly.BitSizeLinks.Add(new BitSizeLink(avatarAssembly.DataSize.Value * 8, avatarAssembly.Id));
                }
            }

            // sort the devices based on the position on the islands rail
            SortedDictionary<ushort, Assembly> deviceDictionary = new SortedDictionary<ushort, Assembly>();

            foreach (KeyValuePair<string, AvatarData> kvp in avatarDataDictionary)
            {
                foreach (KeyValuePair<ushort, Assembly> deviceKvp in kvp.Value.AcyclicDeviceAssemblies)
                {
                    ushort position = deviceKvp.Key;
                    Assembly deviceAssembly = deviceKvp.Value;

                    deviceDictionary.Add(position, deviceAssembly);
                }
            }
            
            // add all sorted device assemblies
            foreach (KeyValuePair<ushort, Assembly> deviceKvp in deviceDictionary)
            {
                Assembly deviceAssembly = deviceKvp.Value;

                assembly.BitSizeLinks.Add(new BitSizeLink(deviceAssembly.DataSize.Value * 8, deviceAssembly.Id));
            }

            assembly.Name = "CombinedSystemInput";
            assembly.LinkPathHexBin = "20 6E 24 01";

            return assembly;
        }

        /// <summary>
        /// Builds, without registering it, one assembly holding the command parameters of all
        /// avatars, with its ID taken from the counter before those parameters are created. S001
        /// uses the SystemCommands definition under its own name when that node is present. Every
        /// other avatar, and S001 when that node is missing, uses AvatarCommands under the name A
        /// plus its position, which keeps prefixed names unique. When neither node exists, the
        /// assembly has no links.
        /// </summary>
        private Assembly CreateCombinedOutputObject(XmlDocument dataDefinition, Dictionary<string, AvatarData> avatarDataDictionary)
        {
            string assemblyID = "Assem" + _assemblyCounter;
            Assembly assembly = new Assembly(_edsModel) { Id = assemblyID, Name = "CombinedSystemOutput", LinkPathHexBin = "20 6F 24 01" };

            XmlNode systemCommandXnode = dataDefinition.SelectSingleNode("/Avatars/AcyclicData/SystemCommands");
            XmlNode avatarCommandXnode = dataDefinition.SelectSingleNode("/Avatars/AcyclicData/AvatarCommands");

            foreach (KeyValuePair<string, AvatarData> kvp in avatarDataDictionary)
            {
                AvatarData avatarData = kvp.Value;

                string parameterBrickPath = string.Format(PARAMETER_BRICK_PATH, avatarData.SlotId);
                ParametersManagerBrick brick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parameterBrickPath);
                IModel deviceParameters = brick?.GetModel("DeviceParameters");
                string avatarName = (deviceParameters?.GetChild("CFG#IDENTIFICATION|PRM#D67|ATB#Value") as IAttribute)?.AsString();

                IGroup inputOutputGroup = deviceParameters?.GetGroup("InputOutput");
                List<Parameter> parameters = null;

                // process system command if available otherwise output only Avatar Commmands

                if (avatarData.AvatarId.Equals("S001") && systemCommandXnode != null)
                {
                    // Uses the avatar name stored during the first pass, not the one just read
                    // from the brick.
                    parameters = (GenerateAcyclicParameterEntries(avatarData.AvatarName, systemCommandXnode.SelectNodes("./Parameter"), inputOutputGroup));
                }
                else if (avatarCommandXnode != null)
                {
                    // Position 3 gives the name A3, which becomes the prefix of any parameter
                    // whose definition asks for the avatar name.
                    avatarName = "A" + avatarData.AvatarPosition;
                    parameters = (GenerateAcyclicParameterEntries(avatarName, avatarCommandXnode.SelectNodes("./Parameter"), inputOutputGroup));
                }

                if (parameters != null)
                {
                    foreach (Parameter parameter in parameters)
                    {
                        // Each command parameter is linked at its dataSize in bits, for example 16
                        // bits for a UINT.
                        assembly.BitSizeLinks.Add(new BitSizeLink(parameter.dataSize.Value * 8, parameter.Id));
                    }
                }
            }
            return assembly;
        }

        /// <summary>
        /// Looks the topology up lazily and caches it once found. While the element is absent it
        /// returns null and tries again on the next access.
        /// </summary>
        private AvatarTopology AvatarTopology
        {
            get
            {
                if (avatarTopology == null && kernel.ElementsProvider.ContainsElement("AvatarTopology"))
                {
                    avatarTopology = kernel.ElementsProvider.GetElement<AvatarTopology>("AvatarTopology");
                }

                return avatarTopology;
            }
        }
#endregion
    }
}
