/*
 * Builds an EtherNet/IP EDS file for an island of avatars by combining an XML data-definition file
 * with parameter models fetched through the kernel's element provider. GenerateEds makes two
 * passes over the avatar topology. The first turns each avatar's cyclic XML entries into numbered
 * parameters and links them into one combined input assembly and one combined output assembly. The
 * second adds acyclic parameters per avatar and per attached device, and wraps each group in its
 * own assembly. All parameter and assembly ids come from two instance counters, so the order of
 * generation settles the numbering. The model is then written out, a name-length report goes to
 * the temp folder, and two literal sections are appended.
 */
using ArchitectureLayer.Architecture;
using DtmCommonShared;
using EthernetIpEdsManager.EdsModel;
using EthernetIpEdsManager.EdsModel.Classes;
using EthernetIpEdsManager.EdsModel.Classes.Sections;
using EthernetIpEdsManager.EdsModel.Helpers;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using Enum = EthernetIpEdsManager.EdsModel.Classes.Enum;

namespace AladdinDriveFunctionServices.EDS
{
    /// <summary>
    /// Holds all generation state in instance fields: the model under construction, the two id
    /// counters and the report buffer. None of these is reset at the start of GenerateEds. A second
    /// call on the same instance therefore keeps numbering from where the first stopped and repeats
    /// the earlier report lines.
    /// </summary>
    public class TesysIslandGenericEdsGenerator
    {
        /// <summary>
        /// Format string for an element path in the kernel's element provider, with the slot id in
        /// place of {0}. Slot "X" gives "ALADDIN#X#DeviceModule.CD.ParameterModel". Avatars,
        /// simulators, attached devices and the drive are all looked up through it.
        /// </summary>
        const string PARAMETER_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";

        /// <summary>
        /// Selector passed to the cyclic helpers. ModeInput reads the XML Input list and ModeOutput
        /// reads the Output list; any other value makes them return null.
        /// </summary>
        const int ModeInput = 0;
        const int ModeOutput = 1;

        #region EdsSections
        /// <summary>
        /// Literal text appended verbatim after the generated file. Each line already ends in its
        /// own newline, so the two section constants can be joined without a separator.
        /// </summary>
        const string EDS_Section_Capacity = "[Capacity]\nTSpec1 = Rx, 2, 10;\nTSpec2 = Tx, 8, 10;\n";

        /// <summary>
        /// Second literal section appended after the generated model. Nothing here parses or checks
        /// it, so any change to this text goes straight into the file.
        /// </summary>
        const string EDS_Section_EthernetLinkClass = "[Ethernet Link Class]\nRevision = 4;\nObject_Name = \"Ethernet Link Object\";\nObject_Class_Code = 0xF6;\nMaxInst = 99;\nNumber_Of_Static_Instances = 4;\nMax_Number_Of_Dynamic_Instances = 0;\nInterfaceLabel1 = \"Service Port\";\nInterfaceLabel2 = \"Fieldbus Port #1\";\nInterfaceLabel3 = \"Fieldbus Port #2\";\nInterfaceLabel4 = \"Internal Interface\";\n";
        #endregion
        /// <summary>
        /// Model being filled. GenerateEds replaces it with a new instance at the start of each
        /// call, and every helper adds its parameters and assemblies to whichever instance is
        /// current.
        /// </summary>
        EthernetIpEdsModel _edsModel;
        /// <summary>
        /// Source of the element provider for every model lookup. It is dereferenced without a null
        /// check wherever a brick or the topology is fetched.
        /// </summary>
        IKernel kernel;
        /// <summary>
        /// Cache behind the AvatarTopology property; it stays null until the element provider can
        /// supply the topology.
        /// </summary>
        AvatarTopology avatarTopology;

        /// <summary>
        /// Next number for "Param" ids. It starts at 1 and the RPI parameter takes Param1, so
        /// generated parameters begin at Param2. Every helper that stores a parameter increments it
        /// right after using it.
        /// </summary>
        int _parameterCounter = 1;
        /// <summary>
        /// Next number for generated "Assem" ids. It starts at 3 because Assem1 and Assem2 are
        /// hard-coded in GenerateEds. Only AddAssembly increments it, so each assembly built from
        /// it must reach AddAssembly before the next one is built, or two assemblies would share an
        /// id.
        /// </summary>
        int _assemblyCounter = 3;

        /// <summary>
        /// Report buffer for problems found during generation. Unknown data types append "missing"
        /// lines, and CheckForNameLength appends over-long names before writing the whole buffer to
        /// the temp file.
        /// </summary>
        StringBuilder _builder = new StringBuilder();

        /// <summary>
        /// Stores only the kernel. The topology and the parameter models are fetched lazily during
        /// generation, so the kernel must be populated by the time GenerateEds runs.
        /// </summary>
        public TesysIslandGenericEdsGenerator(IKernel kernel)
        {
            this.kernel = kernel;
        }

        /// <summary>
        /// Loads the XML data definition, fills a new model and writes it to edsFilePath. The order
        /// of steps matters. The RPI parameter comes first, then the cyclic parameters of every
        /// avatar, which settle the two combined cyclic assemblies. Next come the connections that
        /// copy those assemblies' sizes, then the acyclic parameters and assemblies per avatar, and
        /// last the combined output assembly. XmlDocument.Load throws on a missing or malformed
        /// file before anything is written.
        /// </summary>
        public void GenerateEds(string dataDefinitionFile, string edsFilePath)
        {
            var dataDefinition = new XmlDocument();
            dataDefinition.Load(dataDefinitionFile);

            EthernetIpEdsManager.EdsModel.EthernetIpEdsModel header = new EthernetIpEdsManager.EdsModel.EthernetIpEdsModel();
            // The creation and modification stamps are both read from the local clock at this
            // moment, as month-day-year and 24-hour time. Every run therefore produces a file
            // dated when it was generated.
            header.File.CreateDate = DateTime.Today.ToString("MM-dd-yyyy");
            header.File.CreateTime = DateTime.Now.ToString("HH:mm:ss");
            header.File.ModDate = DateTime.Today.ToString("MM-dd-yyyy");
            header.File.ModTime = DateTime.Now.ToString("HH:mm:ss");
            header.File.DescText = "TeSys island EDS file export";
            header.File.Revision = "1.0";
            // Hard-coded device identity written into the file header; nothing in this class
            // derives these strings from the topology.
            header.Device.VendCode = "243";
            header.Device.VendName = "Zallanex Electric";
            header.Device.ProdType = "14";
            header.Device.ProdTypeStr = "Programmable Logic Controller";
            header.Device.ProdName = "TeSys island";
            header.Device.ProdCode = "5121";
            header.Device.MajRev = "1";
            header.Device.MinRev = "1";
            _edsModel = header;

            EthernetIpEdsManager.EdsModel.Classes.Parameter paramRpi;
            // Shared RPI parameter, referenced by both connections in both directions. It uses
            // type code 200 with 4 bytes, the same pair the cyclic mapping uses for UDINT. Its
            // range is 5000 to 3200000 with default 100000. It is stored as Param1 because the
            // counter is still 1 here.
            paramRpi = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                Id = "Param" + _parameterCounter,
                name = "RPI",
                dataType = new Integer(200),
                dataSize = new Integer(4),
                descriptor = new Integer(0),
                minDataValues = new Integer(5000),
                maxDataValues = new Integer64(3200000L),
                defaultDataValues = new Integer(100000)
            };

            // Stored under its own id; incrementing the counter here moves every later parameter
            // to Param2 onward.
            _edsModel.Parameters.Add(paramRpi.Id, paramRpi);
            _parameterCounter++;

            //create the two combined assemblies (input and output) that contains all the avatar assemblies
            var assemblyInputCombined = new EthernetIpEdsManager.EdsModel.Classes.Assembly(_edsModel);
            // The combined input assembly keeps the hard-coded id Assem1 and the output assembly
            // keeps Assem2. The connections below refer to them by these literal ids, so renaming
            // one means changing the O2TFormat and T2OFormat strings as well.
            assemblyInputCombined.Id = "Assem1";
            assemblyInputCombined.Name = "InputAssembly";

            var assemblyOutputCombined = new EthernetIpEdsManager.EdsModel.Classes.Assembly(_edsModel);
            assemblyOutputCombined.Id = "Assem2";
            assemblyOutputCombined.Name = "OutputAssembly";

            //loop through all the avatars in the system
            var totalInputSize = 0;
            // Running byte totals of the two combined cyclic assemblies. Each parameter's dataSize
            // is counted once here and appears as dataSize times 8 bits in the matching link.
            var totaloutputSize = 0;
            // Per-avatar results, keyed by avatar id, an underscore and "A" plus position, e.g.
            // "D001_A3". The second pass rebuilds the same key to find each entry, so both loops
            // must see the same avatars. Dictionary.Add throws if two avatars produce the same
            // key.
            Dictionary<string, AvatarData> avatarDataDictionary = new Dictionary<string, AvatarData>();
            // First pass, cyclic data only. Parameters are numbered in topology order. Within one
            // avatar the output list is generated before the input list, because object
            // initializers run in order, so the outputs take the lower Param ids.
            foreach (AvatarInfo avatarInfo in AvatarTopology.Avatars)
            {
                //Get the info that will be used to create the EDS
                var avatarId = avatarInfo.ID;
                #region Cyclic Data
                // The slot id picks the avatar's parameter brick, e.g. slot "S" gives
                // "ALADDIN#S#DeviceModule.CD.ParameterModel".
                var avatarBrickPath = string.Format(PARAMETER_BRICK_PATH, avatarInfo.SlotId);
                    // A missing brick or model leaves deviceModel and the group null. The helpers
                    // then fall back to XML labels and data ids instead of model mnemonics.
                    IModel deviceModel = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(avatarBrickPath)?.GetModel("DeviceParameters");
                // Display prefix for the avatar's parameters. Position 3 gives "A3", and a cyclic
                // parameter name such as "A3_Status".
                var avatarName = $"A{avatarInfo.Position}";
                var inputOutputGroup = deviceModel?.GetGroup("InputOutput");
                var avatarData = new AvatarData
                {
                    CyclicOutputParameters = GenerateCyclicParamsByAvatar(dataDefinition, avatarId, avatarName, ModeOutput, inputOutputGroup),
                    CyclicInputParameters = GenerateCyclicParamsByAvatar(dataDefinition, avatarId, avatarName, ModeInput, inputOutputGroup),
                    SlotId = avatarInfo.SlotId
                };

                // A null list, as when the avatar is absent from the XML, contributes nothing.
                // Example: one UDINT and two USINT outputs add 4+1+1 = 6 bytes and links of 32, 8
                // and 8 bits.
                foreach (EthernetIpEdsManager.EdsModel.Classes.Parameter parameter in avatarData.CyclicOutputParameters ?? Enumerable.Empty<EthernetIpEdsManager.EdsModel.Classes.Parameter>())
                {
                    totaloutputSize += parameter.dataSize.Value;
                    assemblyOutputCombined.BitSizeLinks.Add(new BitSizeLink(parameter.dataSize.Value * 8, parameter.Id));
                }

                // Inputs follow the same rule and feed Assem1, in the same avatar and parameter
                // order as their ids.
                foreach (EthernetIpEdsManager.EdsModel.Classes.Parameter parameter in avatarData.CyclicInputParameters ?? Enumerable.Empty<EthernetIpEdsManager.EdsModel.Classes.Parameter>())
                {
                    totalInputSize += parameter.dataSize.Value;
                    assemblyInputCombined.BitSizeLinks.Add(new BitSizeLink(parameter.dataSize.Value * 8, parameter.Id));
                }

                avatarData.AvatarId = avatarId;
                avatarData.AvatarName = avatarName;
                // AvatarId and AvatarName are set only after the parameters exist; the key built
                // here has to match the one rebuilt in the second pass.
                avatarDataDictionary.Add(avatarId + "_" + avatarName, avatarData);
                #endregion
            }

            // The sizes are set only after every avatar has been processed. The connections below
            // copy these totals as text, so they must be assigned first.
            assemblyOutputCombined.DataSize = totaloutputSize;
            // Link paths are constant literals; the output and input paths differ only in their
            // second byte.
            assemblyOutputCombined.LinkPathHexBin = "20 64 24 01";

            assemblyInputCombined.DataSize = totalInputSize;
            assemblyInputCombined.LinkPathHexBin = "20 65 24 01";

            // Both assemblies are keyed by their hard-coded ids. Generated assemblies start at
            // Assem3, so none of them collides with these two.
            _edsModel.Assemblies.Add(assemblyOutputCombined.Id, assemblyOutputCombined);
            _edsModel.Assemblies.Add(assemblyInputCombined.Id, assemblyInputCombined);

            //create the connection entries
            var conn1TriggerAndTransport = new EthernetIpEdsManager.EdsModel.Classes.TriggerAndTransport { RawValue = 0x4010002 };
            // The raw trigger-and-transport and connection-type words are used as given. The
            // transport type is set through the enum after RawValue, so it is applied on top of
            // the raw word.
            var conn1ConnectionType = new EthernetIpEdsManager.EdsModel.Classes.ConnectionType(0x44640405);
            conn1TriggerAndTransport.TransportType = EthernetIpEdsManager.EdsModel.Classes.TriggerAndTransport.TransportTypeEnum.Multicast;

            // Read-write connection. Both directions use the RPI parameter. The
            // originator-to-target side carries the output assembly Assem2 and the
            // target-to-originator side carries the input assembly Assem1, with sizes copied as
            // byte counts from the totals above.
            var connection1 = new EthernetIpEdsManager.EdsModel.Classes.Connection(_edsModel)
            {
                Name = "Input/Output connection",
                TriggerAndTransport = conn1TriggerAndTransport,
                ConnectionType = conn1ConnectionType,
                O2TRPI = new ParamReferencedLiteral(paramRpi.Id, _edsModel),
                O2TSize = new ParamReferencedLiteral(assemblyOutputCombined.DataSize.ToString(), _edsModel),
                O2TFormat = "Assem2",
                T2ORPI = new ParamReferencedLiteral(paramRpi.Id, _edsModel),
                T2OSize = new ParamReferencedLiteral(assemblyInputCombined.DataSize.ToString(), _edsModel),
                T2OFormat = "Assem1",
                Path = "20 04 24 66 2C 64 2C 65"
            };

            _edsModel.Connections.Add("Connection1", connection1);

            // The second connection sends nothing from originator to target (size "0", empty
            // format). It only receives the input assembly Assem1, using the same RPI parameter.
            var conn2TriggerAndTransport = new EthernetIpEdsManager.EdsModel.Classes.TriggerAndTransport { RawValue = 0x1010002 };
            var conn2ConnectionType = new EthernetIpEdsManager.EdsModel.Classes.ConnectionType(0x44240305);
            conn2TriggerAndTransport.TransportType = EthernetIpEdsManager.EdsModel.Classes.TriggerAndTransport.TransportTypeEnum.ClientServer;

            // Its Path literal differs from Connection1's only in the sixth byte, C7 instead of
            // 64.
            var connection2 = new EthernetIpEdsManager.EdsModel.Classes.Connection(_edsModel)
            {
                Name = "Listen only connection",
                TriggerAndTransport = conn2TriggerAndTransport,
                ConnectionType = conn2ConnectionType,
                O2TRPI = new ParamReferencedLiteral(paramRpi.Id, _edsModel),
                O2TSize = new ParamReferencedLiteral("0", _edsModel),
                O2TFormat = "",
                T2ORPI = new ParamReferencedLiteral(paramRpi.Id, _edsModel),
                T2OSize = new ParamReferencedLiteral(assemblyInputCombined.DataSize.ToString(), _edsModel),
                T2OFormat = "Assem1",
                Path = "20 04 24 66 2C C7 2C 65"
            };

            _edsModel.Connections.Add("Connection2", connection2);

            // Second pass, acyclic data. It reloads each avatar's model and rebuilds the
            // dictionary key. An avatar not seen in the first pass makes the indexer throw
            // KeyNotFoundException. Parameters numbered here follow all the cyclic ones.
            foreach (AvatarInfo avatarInfo in AvatarTopology.Avatars)
            {
                var avatarId = avatarInfo.ID;
                var avatarBrickPath = string.Format(PARAMETER_BRICK_PATH, avatarInfo.SlotId);
                    IModel deviceModel = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(avatarBrickPath)?.GetModel("DeviceParameters");
                var avatarName = $"A{avatarInfo.Position}";
                var inputOutputGroup = deviceModel?.GetGroup("InputOutput");
                var avatarDataKey = avatarId + "_" + avatarName;
                AvatarData avatarData = avatarDataDictionary[avatarDataKey];
                // Position is stored only now. GenerateAcylicAssemblyByAvatar and
                // CreateCombinedOutputObject use it for link paths and names.
                avatarData.AvatarPosition = avatarInfo.Position;

                // Avatar S001 gets the four system-level groups and, when any VIM-linked avatar
                // exists, one drive device. Every other avatar gets per-avatar groups, an optional
                // simulator and its attached devices.
                if (avatarId.Equals("S001"))
                {
                    #region Acyclic Data
                    //System level
                    //Diagnostic
                    avatarData.AcyclicParametersDiagnostic = GenerateAcyclicParams(dataDefinition, "Avatars/AcyclicData/SystemDiagnostic", avatarName, inputOutputGroup, avatarName);
                    //Energy
                    avatarData.AcyclicParametersEnergy = GenerateAcyclicParams(dataDefinition, "Avatars/AcyclicData/SystemEnergy", avatarName, inputOutputGroup, avatarName);
                    //Asset management
                    avatarData.AcyclicParametersAssetManagement = GenerateAcyclicParams(dataDefinition, "Avatars/AcyclicData/SystemAssetManagement", avatarName, inputOutputGroup, avatarName);
                    //System time
                    avatarData.AcyclicSystemTime = GenerateAcyclicParams(dataDefinition, "Avatars/AcyclicData/SystemTime", avatarName, inputOutputGroup, avatarName);

                    //Now any VIM attached to the drive
                    if (AvatarTopology.VimLinkedAvatars.Count > 0)
                    {
                        // The drive is looked up at a constant element path, whichever avatars are
                        // linked. Only one drive entry is added, however many linked avatars
                        // exist.
                        var driveId = string.Format(PARAMETER_BRICK_PATH, "DEV#Drive$DEV#Slot0");
                        IModel driveModel = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(driveId)?.GetModel("DeviceParameters");
                        var driveInputGroup = driveModel?.GetGroup("InputOutput");
                        var driveDevicePositionAttribute = driveModel?.GetChild("CFG#DeviceModule|ATB#DevicePosition") as IAttribute;
                        var driveTag = (driveModel?.GetChild("CFG#INFORMATION|PRM#D498|ATB#Value") as IAttribute)?.AsString();
                        // A missing or non-numeric position leaves drivePosition at 0. That gives
                        // the prefix "D0" and, later, the link byte 99 = 0x63.
                        ushort.TryParse(driveDevicePositionAttribute?.AsString(), out var drivePosition);
                        var deviceData = new DeviceData
                        {
                            Position = drivePosition,
                            DeviceTag = driveTag
                        };
                        // Device parameters use the device tag as avatarName and "D" plus position
                        // as prefix, e.g. "D2_Label" for position 2. A null tag still works here,
                        // but the assembly name later becomes just "_AssetManagement".
                        avatarData.AcyclicParametersDevices.Add(deviceData, GenerateAcyclicParams(dataDefinition, "Avatars/AcyclicData/AssetManagement", driveTag, driveInputGroup, $"D{drivePosition}"));
                    }
                    #endregion
                }
                else
                {
                    #region AvatarDeviceAcyclicData
                    // Avatars D004 and D005 get no control, energy or diagnostic groups. The same
                    // test in GenerateAcylicAssemblyByAvatar skips their assemblies. Both places
                    // must change together, or empty zero-size assemblies appear.
                    if (!avatarId.Equals("D004") && !avatarId.Equals("D005"))
                    {
                        //Control
                        avatarData.AcyclicParametersControl = GenerateAcyclicParams(dataDefinition, "Avatars/AcyclicData/Control", avatarName, inputOutputGroup, avatarName);
                        //Energy
                        avatarData.AcyclicParametersEnergy = GenerateAcyclicParams(dataDefinition, "Avatars/AcyclicData/Energy", avatarName, inputOutputGroup, avatarName);
                        //Diagnostic
                        avatarData.AcyclicParametersDiagnostic = GenerateAcyclicParams(dataDefinition, "Avatars/AcyclicData/Diagnostic", avatarName, inputOutputGroup, avatarName);
                    }

                    #endregion

                    #region SimulatorDevice
                    //Now any simulators attached to the avatar
                    if (avatarInfo.SimEnabled)
                    {
                        // The simulator brick is found through the avatar's SIMID rather than a
                        // slot id. Its position and tag are read with AsDisplayedValue, whereas
                        // the drive and the devices use AsString.
                        var simId = string.Format(PARAMETER_BRICK_PATH, avatarInfo.SIMID);
                        IModel simModel = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(simId)?.GetModel("DeviceParameters");
                        var simInputGroup = simModel?.GetGroup("InputOutput");
                        var simDevicePositionAttribute = simModel?.GetChild("CFG#DeviceModule|ATB#DevicePosition") as IAttribute;
                        // A failed parse leaves simPosition at 0, which yields the prefix "D0" and
                        // the link byte 0x63.
                        ushort.TryParse(simDevicePositionAttribute?.AsDisplayedValue(), out var simPosition);
                        var driveTag = (simModel?.GetChild("CFG#INFORMATION|PRM#D498|ATB#Value") as IAttribute)?.AsDisplayedValue();
                        var deviceData = new DeviceData
                        {
                            Position = simPosition,
                            DeviceTag = driveTag
                        };

                        avatarData.AcyclicParametersDevices.Add(deviceData, GenerateAcyclicParams(dataDefinition, "Avatars/AcyclicData/AssetManagement", driveTag, simInputGroup, $"D{simPosition}"));
                    }
                    #endregion

                    #region Devices
                    //Now do devices
                    var devices = avatarInfo.Devices;
                    // Each attached device's position comes from the topology entry, not from its
                    // model. It becomes both the device's name prefix and the source of its link
                    // byte.
                    foreach (var device in devices)
                    {
                        var deviceId = string.Format(PARAMETER_BRICK_PATH, device.SlotId);
                        IModel deviceModel1 = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(deviceId)?.GetModel("DeviceParameters");
                        var driveTag = (deviceModel1?.GetChild("CFG#INFORMATION|PRM#D498|ATB#Value") as IAttribute)?.AsString();
                        var deviceInputGroup = deviceModel1?.GetGroup("InputOutput");
                        DeviceData deviceData = new DeviceData
                        {
                            Position = device.Position,
                            DeviceTag = driveTag,
                        };

                        // Same naming as for the drive: the tag is the avatarName and "D" plus the
                        // topology position is the prefix.
                        avatarData.AcyclicParametersDevices.Add(deviceData, GenerateAcyclicParams(dataDefinition, "Avatars/AcyclicData/AssetManagement", driveTag, deviceInputGroup, $"D{device.Position}"));
                    }
                    #endregion
                }

                // Builds this avatar's acyclic assemblies and stores them on the same object. The
                // dictionary entry is already updated, and the returned reference is that same
                // instance.
                avatarData = GenerateAcylicAssemblyByAvatar(avatarData);
            }

            // Built after every avatar's acyclic assemblies, so the combined output takes the next
            // free Assem id. Its command parameters also enter the model under new Param ids.
            var assemblyCombinedOutputSize = CreateCombinedOutputObject(dataDefinition, avatarDataDictionary);
            AddAssembly(assemblyCombinedOutputSize);

            // Runs before writing, so the report covers every parameter, including the command
            // parameters. Names and enum descriptions are checked against a 40-character limit.
            CheckForNameLength(40);
            //write out the EDS file
            EthernetIpEdsManager.EdsGenerator.Generate(_edsModel, edsFilePath);

            //append Capacity, Ethernet and Class3 objects
            var extraSections = new StringBuilder();
            // Appended after the generated model, so these two sections end up last in the file.
            // File.AppendAllText creates the file if it does not exist.
            extraSections.Append(EDS_Section_Capacity);
            extraSections.Append(EDS_Section_EthernetLinkClass);
            File.AppendAllText(edsFilePath, extraSections.ToString());
        }

        /// <summary>
        /// Appends a line for each parameter name and each enum description longer than maxLength.
        /// It then writes the whole report buffer, including earlier "missing" type lines, to
        /// ParaNamesIssue.txt in the temp folder, replacing any earlier file. Example: with a limit
        /// of 40, a 41-character name on Param7 yields a line beginning "NAME LENGTH ISSUE:Param7 -
        /// ". Names are reported only, never shortened.
        /// </summary>
        void CheckForNameLength(int maxLength)
        {
            // loop through the parameters and build-up a list of parameters where the name exceeds the requirement
            foreach (var parameter in _edsModel.Parameters)
            {
                var parameterP = parameter.Value;
                if (parameterP.name.Length > maxLength)
                {
                    _builder.AppendLine("NAME LENGTH ISSUE:" + parameterP.Id + " - " + parameterP.name);
                }

                foreach (var enumP in parameterP.Enums)
                {
                    if (enumP.Description.Length > maxLength)
                    {
                        // Enum lines carry the parameter id, a comma and the enum position, e.g.
                        // "Param7,3 " followed by the description.
                        _builder.AppendLine("NAME LENGTH ISSUE:" + parameterP.Id + "," + enumP.Position + " " + enumP.Description);
                    }
                }
            }

            File.WriteAllText(Path.Combine(Path.GetTempPath(), "ParaNamesIssue.txt"), _builder.ToString());
        }

        /// <summary>
        /// Stores a generated assembly under its id and advances the assembly counter. A null
        /// assembly is ignored and does not advance the counter. Every generate-then-add pair
        /// relies on this increment for unique ids.
        /// </summary>
        void AddAssembly(EthernetIpEdsManager.EdsModel.Classes.Assembly assembly)
        {
            if (assembly != null)
            {
                _edsModel.Assemblies.Add(assembly.Id, assembly);
                _assemblyCounter++;
            }
        }

        /// <summary>
        /// Builds and registers an assembly from one avatar's cyclic input or output list, named
        /// after avatarId. An unknown mode leaves the assembly null; AddAssembly ignores it and it
        /// is returned as null.
        /// </summary>
        EthernetIpEdsManager.EdsModel.Classes.Assembly GenerateCyclicAssemblyByAvatar(AvatarData avatarData, string avatarId, int mode)
        {
            EthernetIpEdsManager.EdsModel.Classes.Assembly assembly = null;
            switch (mode)
            {
                case ModeInput:
                    assembly = GenerateCyclicAssemblyEntries(avatarData.CyclicInputParameters);
                    assembly.Name = avatarId;
                    break;
                case ModeOutput:
                    assembly = GenerateCyclicAssemblyEntries(avatarData.CyclicOutputParameters);
                    assembly.Name = avatarId;
                    break;
            }
            AddAssembly(assembly);

            return assembly;
        }

        /// <summary>
        /// Links each parameter as dataSize times 8 bits in list order and sums the bytes into
        /// DataSize. It takes its id from the current counter without advancing it. It iterates the
        /// list directly, so a null list throws, unlike the acyclic variant.
        /// </summary>
        EthernetIpEdsManager.EdsModel.Classes.Assembly GenerateCyclicAssemblyEntries(List<EthernetIpEdsManager.EdsModel.Classes.Parameter> parameters)
        {
            //Generate id
            var id = "Assem" + _assemblyCounter;

            //get size of the assembly
            var assemblySize = 0;

            var assembly = new EthernetIpEdsManager.EdsModel.Classes.Assembly(_edsModel);
            assembly.Id = id;

            foreach (var parameter in parameters)
            {
                assembly.BitSizeLinks.Add(new BitSizeLink(parameter.dataSize.Value * 8, parameter.Id));
                assemblySize += parameter.dataSize.Value;
            }

            assembly.DataSize = assemblySize;

            return assembly;
        }

        /// <summary>
        /// Finds the Avatar element whose id attribute matches, then generates parameters from its
        /// Input or Output list. It returns null, not an empty list, when the element is missing or
        /// the mode is unknown; callers guard with an empty sequence.
        /// </summary>
        List<EthernetIpEdsManager.EdsModel.Classes.Parameter> GenerateCyclicParamsByAvatar(XmlDocument dataDefinition, string avatarId, string avatarName, int mode, IGroup inputOutputGroup)
        {
            List<EthernetIpEdsManager.EdsModel.Classes.Parameter> paramsPerAvatar = null;
            // Absolute XPath: the root element must be Avatars, and the id is inserted between
            // single quotes.
            var avatarDataNode = dataDefinition.SelectSingleNode($"/Avatars/Avatar[@id='{avatarId}']");
            if (avatarDataNode != null)
            {
                switch (mode)
                {
                    case ModeInput:
                        //search input parameters
                        var inputParameters = avatarDataNode.SelectNodes("./CyclicData/Input/Parameter");

                        paramsPerAvatar = GenerateCyclicParameterEntries(avatarName, inputParameters, inputOutputGroup);
                        break;
                    case ModeOutput:
                        //search output parameters
                        var outputParameters = avatarDataNode.SelectNodes("./CyclicData/Output/Parameter");

                        paramsPerAvatar = GenerateCyclicParameterEntries(avatarName, outputParameters, inputOutputGroup);
                        break;
                }
            }

            return paramsPerAvatar;
        }

        /// <summary>
        /// Turns each XML Parameter element into a model parameter, gives it the next Param id,
        /// registers it in the model and returns the list in document order. Example: with the
        /// counter at 5, three elements become Param5, Param6 and Param7, and the counter ends at
        /// 8.
        /// </summary>
        List<EthernetIpEdsManager.EdsModel.Classes.Parameter> GenerateCyclicParameterEntries(string avatarName, XmlNodeList cyclicParameter, IGroup inputOutputGroup)
        {
            var paramList = new List<EthernetIpEdsManager.EdsModel.Classes.Parameter>();
            foreach (XmlElement parameter in cyclicParameter)
            {
                EthernetIpEdsManager.EdsModel.Classes.Parameter parametern = GenerateCyclicParameterEntry(avatarName, parameter, inputOutputGroup);
                var parameterId = "Param" + _parameterCounter;
                parametern.Id = parameterId;
                _edsModel.Parameters.Add(parameterId, parametern);
                paramList.Add(parametern);
                _parameterCounter++;
            }

            return paramList;
        }

        /// <summary>
        /// Maps one cyclic XML element to a parameter: the type string gives a type code and byte
        /// size, enum entries are optional, the name joins the avatar name and a label, and min and
        /// max are parsed from attributes. It sets no id. A missing byteOffset attribute
        /// dereferences null, and an empty min or max fails to parse.
        /// </summary>
        EthernetIpEdsManager.EdsModel.Classes.Parameter GenerateCyclicParameterEntry(string avatarName, XmlElement parameter, IGroup inputOutputGroup)
        {
            //if the parameter has enums then use the below
            var hasEnums = parameter.Attributes != null && parameter.Attributes["enums"] != null;

            //Default parameter stuff
            EthernetIpEdsManager.EdsModel.Classes.Parameter paraCyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0)
            };

            //get params
            var type = parameter.GetAttribute("type");
            // These defaults equal the USINT pair, so an unknown type ends up as code 198 with 1
            // byte after being logged.
            var dataType = new Integer(198);
            var dataSize = new Integer(1);

            switch (type)
            {
                case "USINT":
                    dataType = new Integer(198);
                    dataSize = new Integer(1);
                    // Enum entries are read only for USINT. For other types, hasEnums still
                    // changes how the name is built below.
                    if (hasEnums)
                    {
                        var entries = parameter.SelectNodes("./Entry");
                        for (var i = 0; i < entries.Count; i++)
                        {
                            XmlNode entry = entries[i];
                            // Each Entry needs a numeric position and a dataId. The description
                            // falls back from shortLabel, to the model's Mnemo for that dataId, to
                            // the dataId itself.
                            var position = int.Parse(entry.Attributes["position"].Value);
                            var dataId = entry.Attributes["dataId"].Value;
                            var shortLabelValue = entry.Attributes["shortLabel"]?.Value;
                            if (string.IsNullOrEmpty(shortLabelValue))
                            {
                                shortLabelValue = inputOutputGroup?.GetParameter($"{dataId}")?.GetAttribute("Mnemo")?.AsString();
                            }

                            paraCyclic.Enums.Add(new EthernetIpEdsManager.EdsModel.Classes.Enum
                            {
                                Position = position,                               
                                Description = string.IsNullOrEmpty(shortLabelValue) ? dataId : shortLabelValue
                            });
                        }
                    }
                    break;
                case "UDINT":
                    dataType = new Integer(200);
                    dataSize = new Integer(4);
                    break;
                case "INT":
                    dataType = new Integer(195);
                    dataSize = new Integer(2);
                    break;
                default:
                    // GetAttribute returns an empty string for a missing attribute, so a missing
                    // type is also logged, as " missing".
                    if (type != null)
                    {
                        _builder.AppendLine(type + " missing");
                    }

                    break;
            }

            var byteOffset = parameter.Attributes["byteOffset"].Value;

            // With enums, the name uses the element's own shortLabel, e.g. "A2_Status". Without a
            // shortLabel the name ends in an underscore, because the model mnemonic is not
            // consulted on this branch.
            if (hasEnums)
            {
                //If we are dealing with an enum just use the avatar name e.g. A1 or D1
                var enumShortLabel = parameter.Attributes["shortLabel"]?.Value;
                paraCyclic.name = avatarName + "_" + enumShortLabel;
            }
            else
            {
                // Without enums, the label falls back from shortLabel to the model's Mnemo to
                // dataId. Example: no labels and dataId "X" give "A2_X".
                var dataId = parameter.Attributes["dataId"].Value;
                var shortLabelValue = parameter.Attributes["shortLabel"]?.Value;
                if (string.IsNullOrEmpty(shortLabelValue))
                {
                    shortLabelValue = inputOutputGroup?.GetParameter($"{dataId}")?.GetAttribute("Mnemo")?.AsString();
                }

                paraCyclic.name = avatarName + "_" + (string.IsNullOrEmpty(shortLabelValue) ? dataId : shortLabelValue);
            }

            paraCyclic.dataType = dataType;
            paraCyclic.dataSize = dataSize;

            var minDataValue = parameter.GetAttribute("min");
            var maxDataValue = parameter.GetAttribute("max");

            // Min must fit in an int, while max may use the full long range, e.g. min "0" with max
            // "4294967295", a value an int could not hold.
            paraCyclic.minDataValues = new Integer(int.Parse(minDataValue));
            paraCyclic.maxDataValues = new Integer64(long.Parse(maxDataValue));

            return paraCyclic;
        }

        /// <summary>
        /// Selects one group element by XPath and generates its Parameter children with ids and an
        /// optional prefix. It returns null when the XPath matches nothing;
        /// GenerateAcyclicAssemblyEntries then treats the group as empty.
        /// </summary>
        List<EthernetIpEdsManager.EdsModel.Classes.Parameter> GenerateAcyclicParams(XmlDocument dataDefinition, string xPath, string avatarName, IGroup inputOutputGroup, string paramPrefix = "")
        {
            List<EthernetIpEdsManager.EdsModel.Classes.Parameter> paramsPerAvatar = null;
            var avatarDataNode = dataDefinition.SelectSingleNode(xPath);
            if (avatarDataNode != null)
            {
                var acyclicNode = avatarDataNode.SelectNodes("./Parameter");
                paramsPerAvatar = GenerateAcyclicParameterEntries(avatarName, acyclicNode, inputOutputGroup, paramPrefix);
            }

            return paramsPerAvatar;
        }

        /// <summary>
        /// One XML element can expand into several parameters, as the date-time and record types
        /// do. Each gets its own Param id and, if paramPrefix is non-empty, the prefix and an
        /// underscore. Example: prefix "D2" with names "Trip - Y" and "Trip - M" gives "D2_Trip -
        /// Y" and "D2_Trip - M" with consecutive ids.
        /// </summary>
        List<EthernetIpEdsManager.EdsModel.Classes.Parameter> GenerateAcyclicParameterEntries(string avatarName, XmlNodeList acyclicParameters, IGroup inputOutputGroup, string paramPrefix = "")
        {
            var paramList = new List<EthernetIpEdsManager.EdsModel.Classes.Parameter>();
            foreach (XmlElement acyclicParameter in acyclicParameters)
            {
                foreach (EthernetIpEdsManager.EdsModel.Classes.Parameter parameter in GenerateAcyclicParameterEntry(acyclicParameter, avatarName, inputOutputGroup))
                {
                    var parameterId = "Param" + _parameterCounter;
                    parameter.Id = parameterId;
                    if (!string.IsNullOrEmpty(paramPrefix))
                    {
                        parameter.name = paramPrefix + "_" + parameter.name;
                    }

                    _edsModel.Parameters.Add(parameterId, parameter);
                    paramList.Add(parameter);
                    _parameterCounter++;
                }
            }

            return paramList;
        }

        /// <summary>
        /// Works out the data type from the model first and the XML second, picks a type code and
        /// size, then adds enums, name, range and default. Composite types return early from the
        /// switch with their own expanded list, so they skip the enum, naming, range and default
        /// steps. No ids are set here; the caller assigns them.
        /// </summary>
        List<EthernetIpEdsManager.EdsModel.Classes.Parameter> GenerateAcyclicParameterEntry(XmlElement parameter, string avatarName, IGroup inputOutputGroup)
        {
            var paramList = new List<EthernetIpEdsManager.EdsModel.Classes.Parameter>();

            //Default parameter stuff
            EthernetIpEdsManager.EdsModel.Classes.Parameter paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0)
            };

            //get params
            var dataId = parameter.Attributes[@"dataId"].Value;
            // Both lookups go through the model group by dataId. With no group or no such
            // parameter, both stay null and the XML dataType attribute decides.
            var dataTypeNew = inputOutputGroup?.GetParameter($"{dataId}")?.GetAttribute("DataType")?.AsString();
            var dataSize = inputOutputGroup?.GetParameter($"{dataId}")?.GetAttribute("Size")?.AsString();
            var isStringCase = false;

            // Only the attribute's presence counts. It turns on avatar-name prefixing of the
            // parameter name and of labelled enum descriptions.
            if (parameter.Attributes["useAvatarNameForParameter"] != null)
            {
                isStringCase = true;
            }
            ushort numberOfChar = 0;

            if (!string.IsNullOrEmpty(dataTypeNew))
            {
                // When the model says STRING but gives no Size, the length comes from the XML
                // dataType instead. If that attribute is absent or not a STRING type, dataTypeNew
                // keeps whatever the attribute held, possibly null, and the switch below logs it.
                if (string.IsNullOrEmpty(dataSize) && "STRING".Equals(dataTypeNew))
                {
                    dataTypeNew = parameter.Attributes["dataType"]?.Value;
                    if (dataTypeNew != null && dataTypeNew.Contains("STRING"))
                    {
                        var indexOfOpenBracket = dataTypeNew.IndexOf('(');
                        var indexOfCloseBracket = dataTypeNew.IndexOf(')');
                        if (indexOfOpenBracket > 0 && indexOfOpenBracket < dataTypeNew.Length)
                        {
                            // Takes the text between the brackets. "STRING(32)" has '(' at index 6
                            // and ')' at 9, so Substring(7, 2) yields "32" and numberOfChar 32.
                            // Without a '(' after the first character the length stays 0, but the
                            // type still becomes STRING.
                            dataSize = dataTypeNew.Substring(indexOfOpenBracket + 1, (indexOfCloseBracket - indexOfOpenBracket) - 1);
                            ushort.TryParse(dataSize, out numberOfChar);
                        }
                        dataTypeNew = "STRING";
                    }
                }
                else if (!string.IsNullOrEmpty(dataSize))
                {
                    // A model Size is divided by 8 to get the character count, e.g. 256 gives 32;
                    // a non-numeric size gives 0.
                    ushort.TryParse(dataSize, out numberOfChar);
                    numberOfChar = (ushort)(numberOfChar / 8);
                }
            }
            else
            {
                // With no model type, the XML dataType attribute is used, with the same bracket
                // parsing for STRING(n).
                dataTypeNew = parameter.Attributes["dataType"]?.Value;
                if (dataTypeNew != null && dataTypeNew.Contains("STRING"))
                {
                    var indexOfOpenBracket = dataTypeNew.IndexOf('(');
                    var indexOfCloseBracket = dataTypeNew.IndexOf(')');
                    if (indexOfOpenBracket > 0 && indexOfOpenBracket < dataTypeNew.Length)
                    {
                        dataSize = dataTypeNew.Substring(indexOfOpenBracket + 1, (indexOfCloseBracket - indexOfOpenBracket) - 1);
                        ushort.TryParse(dataSize, out numberOfChar);
                    }
                    dataTypeNew = "STRING";
                }
            }

            var shortLabelValue = parameter.Attributes["shortLabel"]?.Value;
            if (string.IsNullOrEmpty(shortLabelValue))
            {
                shortLabelValue = inputOutputGroup?.GetParameter($"{dataId}")?.GetAttribute("Mnemo")?.AsString();
            }

            // Resolved label, used for the name and passed to the composite builders: shortLabel,
            // else the model's Mnemo, else dataId.
            var dataName = string.IsNullOrEmpty(shortLabelValue) ? dataId : shortLabelValue;

            // These defaults equal USINT, so unknown types fall through to code 198 with 1 byte
            // after logging.
            var dataType = new Integer(198);
            var dataSizeOne = new Integer(1);

            switch (dataTypeNew)
            {
                case "USINT":
                    dataType = new Integer(198);
                    dataSizeOne = new Integer(1);
                    break;
                case "UDINT":
                    dataType = new Integer(200);
                    dataSizeOne = new Integer(4);
                    break;
                case "INT":
                    dataType = new Integer(195);
                    dataSizeOne = new Integer(2);
                    break;
                case "DINT":
                    dataType = new Integer(196);
                    dataSizeOne = new Integer(4);
                    break;
                case "UINT":
                    dataType = new Integer(199);
                    dataSizeOne = new Integer(2);
                    break;
                // These types expand into several parameters built by dedicated methods and return
                // at once; dataName becomes their base name.
                case "MINFAULTREC":
                    paramList = GenerateAcyclicParameterEntryMinEventRec(dataName);
                    return paramList;
                case "TRIPREC":
                    paramList = GenerateAcyclicParameterEntryTripRec(dataName);
                    return paramList;
                case "EDT_SAFESTOP":
                    paramList = GenerateAcyclicParameterEntrySafeStop(dataName);
                    return paramList;
                case "DT":
                    paramList = GenerateAcyclicParameterEntryDT(dataName);
                    return paramList;
                case "DT_MAC":
                    paramList = GenerateAcyclicParameterEntryDTMAC(dataName);
                    return paramList;
                // EDT_PHASE and EDT_NOYES map to the same one-byte code as USINT.
                case "EDT_PHASE":
                    dataType = new Integer(198);
                    dataSizeOne = new Integer(1);
                    break;
                case "EDT_NOYES":
                    dataType = new Integer(198);
                    dataSizeOne = new Integer(1);
                    break;
                // String-like types use code 208 with size 1; the real length sits in
                // maxDataValues as numberOfChar, and min is 0. The numeric default is cleared,
                // which also skips the default-versus-min check below. It is replaced by the
                // model's Value text when there is one.
                case "STRING":
                case "EDT_REFERENCE":
                case "EDT_SREFERENCE":
                case "EDT_SSREFERENCE":
                case "EDT_AREFERENCE":
                case "EDT_DREFERENCE":
                case "EDT_PREFERENCE":
                case "EDT_SMREFERENCE":
                case "EDT_VMREFERENCE":
                    dataType = new Integer(208);
                    dataSizeOne = new Integer(1);
                    paraAcyclic.minDataValues = new Integer(0);
                    paraAcyclic.maxDataValues = new Integer64(numberOfChar);
                    paraAcyclic.defaultDataValues = null;
                    var paramDefaultData = inputOutputGroup?.GetParameter($"{dataId}")?.GetAttribute("Value")?.AsString();
                    if (string.IsNullOrEmpty(paramDefaultData))
                    {
                        break;
                    }
                    paraAcyclic.defaultDataValueText = paramDefaultData;
                    break;
                default:

                    // Unknown types are logged with their dataId and null types with a separate
                    // line. Both fall back to one byte of code 198.
                    if (dataTypeNew != null)
                    {
                        _builder.AppendLine(dataId + " " + dataTypeNew + " missing");
                    }
                    else
                    {
                        _builder.AppendLine("DataType for " + dataId + " is null");
                    }

                    dataType = new Integer(198);
                    dataSizeOne = new Integer(1);
                    break;
            }

            //if the parameter has enums then use the below
            var hasEnums = parameter.Attributes != null && parameter.Attributes["enums"] != null;

            // Enum entries are read for any non-composite type. This loop reuses dataId and
            // shortLabelValue for each Entry, but dataName was set above, so the parameter name is
            // unaffected.
            if (hasEnums)
            {
                var entries = parameter.SelectNodes("./Entry");
                for (var i = 0; i < entries.Count; i++)
                {
                    XmlNode entry = entries[i];
                    var position = int.Parse(entry.Attributes["position"].Value);
                    dataId = entry.Attributes["dataId"].Value;
                    shortLabelValue = entry.Attributes["shortLabel"]?.Value;

                    var enumP = new EthernetIpEdsManager.EdsModel.Classes.Enum
                    {
                        Position = position,
                        Description = string.IsNullOrEmpty(shortLabelValue) ? dataId : shortLabelValue
                    };
                    // With useAvatarNameForParameter, a labelled entry gets the avatar name in
                    // front, e.g. "A1_Run". An entry without a shortLabel keeps its bare dataId.
                    if (isStringCase)
                    {
                        enumP.Description = string.IsNullOrEmpty(shortLabelValue) ? dataId : avatarName + "_" + shortLabelValue;
                    }

                    paraAcyclic.Enums.Add(enumP);
                }
            }

            // The avatar name is prepended only when useAvatarNameForParameter is present. The
            // caller may add its own prefix on top.
            if (isStringCase)
            {
                paraAcyclic.name = avatarName + "_" + dataName;
            }
            else
            {
                paraAcyclic.name = dataName;
            }
            paraAcyclic.dataType = dataType;
            paraAcyclic.dataSize = dataSizeOne;

            var minDataValue = parameter.GetAttribute("min");
            var maxDataValue = parameter.GetAttribute("max");
            // A "-" in either attribute keeps the range set earlier: 0 to numberOfChar for
            // strings, nothing new for other types. A missing attribute reads as an empty string,
            // which is not "-" and fails to parse.
            if (!minDataValue.Equals("-") && !maxDataValue.Equals("-"))
            {
                paraAcyclic.minDataValues = new Integer(int.Parse(minDataValue));
                paraAcyclic.maxDataValues = new Integer64(long.Parse(maxDataValue));
            }

            // verify the default value is not less than min value
            if (paraAcyclic.defaultDataValues != null && paraAcyclic.defaultDataValues.Value < paraAcyclic.minDataValues.Value)
            {
                // Example: min 1 with the initial default 0 gives a default of 1. The existing
                // Integer object is changed in place.
                paraAcyclic.defaultDataValues.Value = paraAcyclic.minDataValues.Value;
            }

            paramList.Add(paraAcyclic);
            return paramList;
        }

        /// <summary>
        /// Expands one date-time value into seven parameters named after the base name with the
        /// suffixes " - Y", " - M", " - D", " - h", " - min", " - sec" and " - cs". The first is 2
        /// bytes with code 199 and no range. The rest are 1 byte with code 198 and ranges 1-12,
        /// 1-31, 0-23, 0-59, 0-59 and 0-99, with default 1 for M and D and 0 otherwise. Total: 8
        /// bytes, 64 bits in an acyclic assembly.
        /// </summary>
        List<EthernetIpEdsManager.EdsModel.Classes.Parameter> GenerateAcyclicParameterEntryDT(string name)
        {
            //output new acyclic datetime type array            
            List<EthernetIpEdsManager.EdsModel.Classes.Parameter> paramList = new List<EthernetIpEdsManager.EdsModel.Classes.Parameter>();
            EthernetIpEdsManager.EdsModel.Classes.Parameter paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(199),
                dataSize = new Integer(2),
                name = name + " - Y"

            };

            // Each Add is followed by a new object, so every list entry is a distinct instance
            // that later gets its own id and prefix.
            paramList.Add(paraAcyclic);
            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(1),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(1),
                maxDataValues = new Integer64(12),
                name = name + " - M"

            };
            paramList.Add(paraAcyclic);
            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(1),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(1),
                maxDataValues = new Integer64(31),
                name = name + " - D"

            };
            paramList.Add(paraAcyclic);
            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(0),
                maxDataValues = new Integer64(23),
                name = name + " - h"

            };
            paramList.Add(paraAcyclic);
            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(0),
                maxDataValues = new Integer64(59),
                name = name + " - min"

            };

            paramList.Add(paraAcyclic);
            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(0),
                maxDataValues = new Integer64(59),
                name = name + " - sec"
            };
            paramList.Add(paraAcyclic);

            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(0),
                maxDataValues = new Integer64(99),
                name = name + " - cs"

            };
            paramList.Add(paraAcyclic);            
            return paramList;
        }

        /// <summary>
        /// Expands one value into six one-byte parameters of code 198, suffixed " - XX" through " -
        /// WW", each with default 0 and no range set. Total: 6 bytes.
        /// </summary>
        List<EthernetIpEdsManager.EdsModel.Classes.Parameter> GenerateAcyclicParameterEntryDTMAC(string name)
        {            
            List<EthernetIpEdsManager.EdsModel.Classes.Parameter> paramList = new List<EthernetIpEdsManager.EdsModel.Classes.Parameter>();
            EthernetIpEdsManager.EdsModel.Classes.Parameter paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),                
                name = name + " - XX"
            };
            paramList.Add(paraAcyclic);
            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                name = name + " - YY"
            };
            paramList.Add(paraAcyclic);
            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),                
                name = name + " - ZZ"
            };
            paramList.Add(paraAcyclic);
            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),                
                name = name + " - UU"
            };
            paramList.Add(paraAcyclic);

            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                name = name + " - VV"
            };
            paramList.Add(paraAcyclic);
            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),                
                name = name + " - WW"
            };
            paramList.Add(paraAcyclic);
            return paramList;
        }

        /// <summary>
        /// Produces a single one-byte parameter, named with the base name, that has six enum
        /// entries at positions 0 to 5. Each description is the base name joined to a constant word
        /// without a separator. Base "Stop" gives "StopNormalOperation" at position 5, and these
        /// descriptions count toward the 40-character check.
        /// </summary>
        List<EthernetIpEdsManager.EdsModel.Classes.Parameter> GenerateAcyclicParameterEntrySafeStop(string name)
        {
            //output new acyclic stop event array            
            List<EthernetIpEdsManager.EdsModel.Classes.Parameter> paramList = new List<EthernetIpEdsManager.EdsModel.Classes.Parameter>();
            EthernetIpEdsManager.EdsModel.Classes.Parameter paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                name = name

            };
            paraAcyclic.Enums.Add(new Enum { Position = 0, Description = name + "SILGroupNotPresent" });
            paraAcyclic.Enums.Add(new Enum { Position = 1, Description = name + "AvatarDeviceEvent" });
            paraAcyclic.Enums.Add(new Enum { Position = 2, Description = name + "SILStartersNotOpen" });
            paraAcyclic.Enums.Add(new Enum { Position = 3, Description = name + "AllSILStartersOpen" });
            paraAcyclic.Enums.Add(new Enum { Position = 4, Description = name + "CommandOnlyOneTerminal" });
            paraAcyclic.Enums.Add(new Enum { Position = 5, Description = name + "NormalOperation" });
            paramList.Add(paraAcyclic);
            return paramList;
        }

        /// <summary>
        /// Uses the same seven date-time parts as the DT expansion, followed by a 2-byte code-199
        /// parameter suffixed " - EvtIdentifier" with no range or enums. Total: 10 bytes.
        /// </summary>
        List<EthernetIpEdsManager.EdsModel.Classes.Parameter> GenerateAcyclicParameterEntryMinEventRec(string name)
        {
            //output new acyclic event record array            
            List<EthernetIpEdsManager.EdsModel.Classes.Parameter> paramList = new List<EthernetIpEdsManager.EdsModel.Classes.Parameter>();
            EthernetIpEdsManager.EdsModel.Classes.Parameter paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(199),
                dataSize = new Integer(2),
                name = name + " - Y"

            };
            paramList.Add(paraAcyclic);

            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(1),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(1),
                maxDataValues = new Integer64(12),
                name = name + " - M"

            };
            paramList.Add(paraAcyclic);

            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(1),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(1),
                maxDataValues = new Integer64(31),
                name = name + " - D"

            };
            paramList.Add(paraAcyclic);
            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(0),
                maxDataValues = new Integer64(23),
                name = name + " - h"

            };
            paramList.Add(paraAcyclic);
            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(0),
                maxDataValues = new Integer64(59),
                name = name + " - min"

            };

            paramList.Add(paraAcyclic);
            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(0),
                maxDataValues = new Integer64(59),
                name = name + " - sec"
            };
            paramList.Add(paraAcyclic);

            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(0),
                maxDataValues = new Integer64(99),
                name = name + " - cs"

            };
            paramList.Add(paraAcyclic);

            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(199),
                dataSize = new Integer(2),
                name = name + " - EvtIdentifier"
            };

            paramList.Add(paraAcyclic);
            return paramList;
        }

        /// <summary>
        /// Uses the same seven date-time parts, followed by a 2-byte code-199 " - TripId" parameter
        /// whose thirteen enum entries cover positions 0 to 12. Total: 10 bytes.
        /// </summary>
        List<EthernetIpEdsManager.EdsModel.Classes.Parameter> GenerateAcyclicParameterEntryTripRec(string name)
        {
            //output new acyclic trip record array            
            List<EthernetIpEdsManager.EdsModel.Classes.Parameter> paramList = new List<EthernetIpEdsManager.EdsModel.Classes.Parameter>();
            EthernetIpEdsManager.EdsModel.Classes.Parameter paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(199),
                dataSize = new Integer(2),
                name = name + " - Y"

            };
            paramList.Add(paraAcyclic);

            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(1),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(1),
                maxDataValues = new Integer64(12),
                name = name + " - M"

            };
            paramList.Add(paraAcyclic);

            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(1),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(1),
                maxDataValues = new Integer64(31),
                name = name + " - D"

            };
            paramList.Add(paraAcyclic);
            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(0),
                maxDataValues = new Integer64(23),
                name = name + " - h"

            };
            paramList.Add(paraAcyclic);
            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(0),
                maxDataValues = new Integer64(59),
                name = name + " - min"

            };

            paramList.Add(paraAcyclic);
            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(0),
                maxDataValues = new Integer64(59),
                name = name + " - sec"
            };
            paramList.Add(paraAcyclic);

            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(198),
                dataSize = new Integer(1),
                minDataValues = new Integer(0),
                maxDataValues = new Integer64(99),
                name = name + " - cs"

            };
            paramList.Add(paraAcyclic);
            
            paraAcyclic = new EthernetIpEdsManager.EdsModel.Classes.Parameter
            {
                linkPathSize = new Integer(0),
                descriptor = new Integer(0),
                defaultDataValues = new Integer(0),
                dataType = new Integer(199),
                dataSize = new Integer(2),
                name = name + " - TripId"
            };

            // add the description
            paraAcyclic.Enums.Add(new Enum { Position = 0, Description = name + "NoEvt" });
            // Each description is the base name plus a constant word with no separator, e.g. base
            // "Trip" at position 3 gives "TripJam".
            paraAcyclic.Enums.Add(new Enum { Position = 1, Description = name + "ThermalOverload" });
            paraAcyclic.Enums.Add(new Enum { Position = 2, Description = name + "MotorOverheat" });
            paraAcyclic.Enums.Add(new Enum { Position = 3, Description = name + "Jam" });
            paraAcyclic.Enums.Add(new Enum { Position = 4, Description = name + "Undercurrent" });
            paraAcyclic.Enums.Add(new Enum { Position = 5, Description = name + "LongStart" });
            paraAcyclic.Enums.Add(new Enum { Position = 6, Description = name + "Overcurrent" });
            paraAcyclic.Enums.Add(new Enum { Position = 7, Description = name + "Stall" });
            paraAcyclic.Enums.Add(new Enum { Position = 8, Description = name + "GroundCurrent" });
            paraAcyclic.Enums.Add(new Enum { Position = 9, Description = name + "CurrentPhaseReversal" });
            paraAcyclic.Enums.Add(new Enum { Position = 10, Description = name + "PhaseConfiguration" });
            paraAcyclic.Enums.Add(new Enum { Position = 11, Description = name + "CurrentPhaseUnbalance" });
            paraAcyclic.Enums.Add(new Enum { Position = 12, Description = name + "CurrentPhaseLoss" });

            paramList.Add(paraAcyclic);
            return paramList;
        }

        /// <summary>
        /// Wraps each acyclic parameter group of an avatar in its own assembly, registers it and
        /// records it on the avatar. S001 gets four; other avatars except D004 and D005 get three;
        /// every avatar gets one more per attached device. Each assembly is generated and added
        /// before the next, which keeps the ids unique and consecutive.
        /// </summary>
        AvatarData GenerateAcylicAssemblyByAvatar(AvatarData avatarData)
        {
            EthernetIpEdsManager.EdsModel.Classes.Assembly assembly;
            #region SystemAcyclicAssemblies
            if (avatarData.AvatarId.Equals("S001"))
            {
                //Diagnostic  
                assembly = GenerateAcyclicAssemblyEntries(avatarData.AcyclicParametersDiagnostic);
                assembly.Name = avatarData.AvatarName + "_Diagnostic";
                // System assemblies use constant link paths that differ only in the second byte:
                // 67, 68, 69 and 70.
                assembly.LinkPathHexBin = "20 67 24 01";
                AddAssembly(assembly);
                avatarData.AcyclicAvatarAssemblies.Add(assembly);

                //Energy
                assembly = GenerateAcyclicAssemblyEntries(avatarData.AcyclicParametersEnergy);
                assembly.Name = avatarData.AvatarName + "_Energy";
                assembly.LinkPathHexBin = "20 68 24 01";
                AddAssembly(assembly);
                avatarData.AcyclicAvatarAssemblies.Add(assembly);

                //Asset management
                assembly = GenerateAcyclicAssemblyEntries(avatarData.AcyclicParametersAssetManagement);
                assembly.Name = avatarData.AvatarName + "_AssetManagement";
                assembly.LinkPathHexBin = "20 69 24 01";
                AddAssembly(assembly);
                avatarData.AcyclicAvatarAssemblies.Add(assembly);

                //System Time assembly
                assembly = GenerateAcyclicAssemblyEntries(avatarData.AcyclicSystemTime);
                assembly.Name = avatarData.AvatarName + "_SystemTime";
                assembly.LinkPathHexBin = "20 70 24 01";
                AddAssembly(assembly);
                avatarData.AcyclicAvatarAssemblies.Add(assembly);
            }
            #endregion
            else
            {
                #region AvatarDeviceAcyclicAssemblies
                // The last link-path byte for this avatar is its position plus 8, in two-digit
                // hex. Position 3 gives 11 and "0B"; position 10 gives 18 and "12".
                var DestLinkPathPartPosition = avatarData.AvatarPosition + 8;
                if (!avatarData.AvatarId.Equals("D004") && !avatarData.AvatarId.Equals("D005"))
                {
                    //Control
                    assembly = GenerateAcyclicAssemblyEntries(avatarData.AcyclicParametersControl);
                    assembly.Name = avatarData.AvatarName + "_Control";
                    assembly.LinkPathHexBin = "20 6A 24 " + DestLinkPathPartPosition.ToString("X2");
                    AddAssembly(assembly);
                    avatarData.AcyclicAvatarAssemblies.Add(assembly);

                    //Energy
                    assembly = GenerateAcyclicAssemblyEntries(avatarData.AcyclicParametersEnergy);
                    assembly.Name = avatarData.AvatarName + "_Energy";
                    assembly.LinkPathHexBin = "20 6B 24 " + DestLinkPathPartPosition.ToString("X2");
                    AddAssembly(assembly);
                    avatarData.AcyclicAvatarAssemblies.Add(assembly);

                    //Diagnostic
                    assembly = GenerateAcyclicAssemblyEntries(avatarData.AcyclicParametersDiagnostic);
                    assembly.Name = avatarData.AvatarName + "_Diagnostic";
                    assembly.LinkPathHexBin = "20 6C 24 " + DestLinkPathPartPosition.ToString("X2");
                    AddAssembly(assembly);
                    avatarData.AcyclicAvatarAssemblies.Add(assembly);
                }
                #endregion
            }

            #region DeviceAcyclicAssemblies
            // Every avatar, S001 included, may have device groups. The last link byte is 99 plus
            // the device position in hex: position 1 gives 100 and "64", and position 0 gives
            // "63". From position 157 upward the value exceeds 255, and X2 prints three digits.
            foreach (var d in avatarData.AcyclicParametersDevices)
            {
                var device = d.Key;
                var parameters = d.Value;

                assembly = GenerateAcyclicAssemblyEntries(parameters);
                assembly.Name = device.DeviceTag + "_AssetManagement";
                var cnt = 99 + device.Position;
                assembly.LinkPathHexBin = "20 6D 24 " + cnt.ToString("X2");
                AddAssembly(assembly);
                // Recorded by device position, the key CreateCombinedInputObject later sorts on.
                avatarData.AcyclicDeviceAssemblies.Add(device.Position, assembly);
            }
            #endregion

            return avatarData;
        }

        /// <summary>
        /// Works like the cyclic version, but accepts a null list, giving an empty assembly of size
        /// 0, and sizes links by type code. Code 193 uses dataSize directly as bits, code 208 uses
        /// maxDataValues bytes times 8, and all other codes use dataSize times 8. Example: a
        /// STRING(32) and a UDINT give links of 256 and 32 bits and a DataSize of 36. It takes its
        /// id from the counter without advancing it.
        /// </summary>
        EthernetIpEdsManager.EdsModel.Classes.Assembly GenerateAcyclicAssemblyEntries(List<EthernetIpEdsManager.EdsModel.Classes.Parameter> parameters)
        {
            //Generate id
            var id = "Assem" + _assemblyCounter;

            //get size of the assembly
            var assemblySize = 0;

            var assembly = new EthernetIpEdsManager.EdsModel.Classes.Assembly(_edsModel);
            assembly.Id = id;

            foreach (var parameter in parameters ?? Enumerable.Empty<EthernetIpEdsManager.EdsModel.Classes.Parameter>())
            {
                switch (parameter.dataType.Value)
                {
                    case 193:
                        assembly.BitSizeLinks.Add(new BitSizeLink(parameter.dataSize.Value, parameter.Id));
                        break;
                    case 208:
                        assembly.BitSizeLinks.Add(new BitSizeLink((int)(parameter.maxDataValues.Value * 8), parameter.Id));
                        break;
                    default:
                        assembly.BitSizeLinks.Add(new BitSizeLink(parameter.dataSize.Value * 8, parameter.Id));
                        break;
                }
                // Bytes added: maxDataValues for code 208, and dataSize for every other code.
                assemblySize += parameter.dataType.Value == 208 ? (int)parameter.maxDataValues.Value : parameter.dataSize.Value;
            }

            assembly.DataSize = assemblySize;

            return assembly;
        }

        /// <summary>
        /// Builds an assembly that links other assemblies. First come all avatar-level acyclic
        /// assemblies in dictionary order, then all device assemblies ordered by position across
        /// every avatar. Each link is that assembly's DataSize times 8 bits. The SortedDictionary
        /// throws if two avatars use the same device position. It sets no DataSize and does not
        /// register itself.
        /// </summary>
        EthernetIpEdsManager.EdsModel.Classes.Assembly CreateCombinedInputObject(Dictionary<string, AvatarData> avatarDataDictionary)
        {
            //Generate id
            var id = "Assem" + _assemblyCounter;

            var assembly = new EthernetIpEdsManager.EdsModel.Classes.Assembly(_edsModel);
            assembly.Id = id;

            // add the system wide acyclic assemblies
            foreach (var avatarData in avatarDataDictionary)
            {
                foreach (var avatarAssembly in avatarData.Value.AcyclicAvatarAssemblies)
                {
                    assembly.BitSizeLinks.Add(new BitSizeLink(avatarAssembly.DataSize.Value * 8, avatarAssembly.Id));
                }
            }

            // add the device assemblies
            SortedDictionary<ushort, EthernetIpEdsManager.EdsModel.Classes.Assembly> deviceAssemblies = new SortedDictionary<ushort, EthernetIpEdsManager.EdsModel.Classes.Assembly>();

            foreach (var avatarData in avatarDataDictionary)
            {
                foreach (var avatarAssemblyPair in avatarData.Value.AcyclicDeviceAssemblies)
                {
                    var position = avatarAssemblyPair.Key;
                    var avatarAssembly = avatarAssemblyPair.Value;
                    // Positions sort ascending, so devices at 5, 2 and 9 are linked as 2, 5, 9.
                    deviceAssemblies.Add(position, avatarAssembly);
                }
            }

            foreach (var avatarAssePair in deviceAssemblies)
            {
                var avatarAssembly = avatarAssePair.Value;
                assembly.BitSizeLinks.Add(new BitSizeLink(avatarAssembly.DataSize.Value * 8,
                    avatarAssembly.Id));
            }

            assembly.Name = "CombinedSystemInput";
            assembly.LinkPathHexBin = "20 6E 24 01";
            return assembly;
        }

        /// <summary>
        /// Creates command parameters for every avatar from two XML groups and links them into one
        /// assembly with the next free id. S001 uses SystemCommands with its avatar name and an
        /// "A"-plus-position prefix. Other avatars use AvatarCommands, with "A"-plus-position as
        /// avatarName and no prefix. A missing group skips that avatar. The parameters enter the
        /// model with new ids; DataSize is not set.
        /// </summary>
        EthernetIpEdsManager.EdsModel.Classes.Assembly CreateCombinedOutputObject(XmlDocument dataDefinition, Dictionary<string, AvatarData> avatarDataDictionary)
        {
            //Generate id
            var id = "Assem" + _assemblyCounter;

            var combinedAssembly = new EthernetIpEdsManager.EdsModel.Classes.Assembly(_edsModel);
            combinedAssembly.Id = id;
            combinedAssembly.Name = "CombinedSystemOutput";
            combinedAssembly.LinkPathHexBin = "20 6F 24 01";

            //search Data
            var systemNode = dataDefinition.SelectSingleNode("/Avatars/AcyclicData/SystemCommands");
            var avatarNode = dataDefinition.SelectSingleNode("/Avatars/AcyclicData/AvatarCommands");

            foreach (var dataPair in avatarDataDictionary)
            {
                var avatarData = dataPair.Value;
                var avatarBrickPath = string.Format(PARAMETER_BRICK_PATH, avatarData.SlotId);
                IModel deviceModel = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(avatarBrickPath)?.GetModel("DeviceParameters");
                var productRef = (deviceModel?.GetChild("CFG#IDENTIFICATION|PRM#D67|ATB#Value") as IAttribute)?.AsString();
                var inputOutputGroup = deviceModel?.GetGroup("InputOutput");

                List<EthernetIpEdsManager.EdsModel.Classes.Parameter> parameters = null;

                // From here productRef is "A" plus the position, e.g. "A4". For every avatar this
                // is the same text as its AvatarName.
                productRef = $"A{avatarData.AvatarPosition}";
                // Generate system wide commands
                if (avatarData.AvatarId.Equals("S001") && systemNode != null)
                {
                    parameters = GenerateAcyclicParameterEntries(avatarData.AvatarName,
                        systemNode.SelectNodes("./Parameter"), inputOutputGroup, productRef);
                }
                else if (avatarNode != null) // Generate avatar wide commands
                {
                    parameters = GenerateAcyclicParameterEntries(productRef, avatarNode.SelectNodes("./Parameter"),
                        inputOutputGroup);
                }

                if (parameters != null)
                {
                    foreach (var parameter in parameters)
                    {
                        // Each command parameter is linked as dataSize times 8 bits, without the
                        // code-208 string rule that acyclic group assemblies use.
                        combinedAssembly.BitSizeLinks.Add(new BitSizeLink(parameter.dataSize.Value * 8, parameter.Id));
                    }
                }
            }

            return combinedAssembly;
        }

        //base for this class
        AvatarTopology AvatarTopology
        {
            // Looks the topology up once and caches it. While the provider has no "AvatarTopology"
            // element, the getter returns null and tries again on the next access. GenerateEds
            // reads it at the start of both passes.
            get
            {
                if (avatarTopology == null)
                {
                    if (this.kernel.ElementsProvider.ContainsElement("AvatarTopology") == true)
                    {
                        avatarTopology = this.kernel.ElementsProvider.GetElement<AvatarTopology>
                          ("AvatarTopology");
                    }
                }
                return avatarTopology;
            }
        }
    }
}
