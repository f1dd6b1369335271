/*
 * Builds Rockwell L5X XML exports from connection and explicit-data descriptions: a generic
 * Ethernet module with its I/O connection, Add-On Instruction definitions that turn the module's
 * raw SINT byte arrays into typed parameters through generated ladder rungs, and a routine export
 * whose CIP Generic MESSAGE tags move explicit data blocks into a shared acyclic buffer tag. The
 * constructor fills a bit-width-to-type map and, through InitializeAcyclicDataBuffer, builds
 * user-defined string types and the buffer type. The AOI and routine exports embed those types and
 * look widths up in that map. Byte offsets are tracked with running indexes passed by ref, so each
 * member and each implicit AOI starts where the previous one ended.
 */
using EdsL5XConverter.EdsLink;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Text.RegularExpressions;

namespace EdsL5XConverter.L5xLink
{
   public class L5xTool
   {
      /// <summary>
      /// Source for one generated AOI: either an implicit input/output assembly pair, or a single
      /// explicit block that is read from (ExplicitInput) or written to (ExplicitOutput) the
      /// acyclic buffer. ToString reports which of the four sources are set, e.g. "Drive: I:True,
      /// O:True, E:False False".
      /// </summary>
      private class AvatarAoiData
      {
         public string Name;
         public Assembly ImplicitInput;
         public Assembly ImplicitOutput;
         public ExplicitData ExplicitInput;
         public ExplicitData ExplicitOutput;

         public override string ToString()
         {
            return string.Format("{0}: I:{1}, O:{2}, E:{3} {4}",
               Name,
               !object.Equals(ImplicitInput, null),
               !object.Equals(ImplicitOutput, null),
               !object.Equals(ExplicitInput, null),
               !object.Equals(ExplicitOutput, null));
         }
      }

      /// <summary>
      /// Pairs a parameter wider than 32 bits with the explicit block it came from. ToString gives
      /// its member name in the acyclic buffer type: avatar "Motor 1" and parameter "Serial No."
      /// give "Motor 1_Serial No.", which is cleaned to "Motor_1_Serial_No".
      /// </summary>
      private class AcyclicDataStringParameter
      {
         public ExplicitData ExplicitData;
         public Parameter Parameter;

         public override string ToString()
         {
            return RemoveInvalidTagNameCharacters(string.Format("{0}_{1}",
                                 ExplicitData.AvatarName,
                                 Parameter.Name));
         }
      }

      /// <summary>
      /// ModuleName and ExplicitData must be assigned before InitializeAcyclicDataBuffer runs,
      /// because it builds the buffer name from them and adds entries to DataTypes and
      /// UserDefinedTypes.
      /// </summary>
      public L5xTool(
         string moduleName,
         string ipAddress,
         Connection connection,
         List<ExplicitData> explicitData,
         bool swapBytes)
      {
         ModuleName = moduleName;
         IpAddress = ipAddress;
         Connection = connection;
         ExplicitData = explicitData;
         SwapBytes = swapBytes;

         // Keys are bit widths. InitializeAcyclicDataBuffer adds string types under their width in
         // bits, so an 80-bit string parameter maps to "<ModuleName>_10". Looking up a width that
         // has no entry throws KeyNotFoundException.
         DataTypes = new Dictionary<int, string>()
         {
             { 1, "BOOL" },
             { 8, "SINT" },
             { 16, "INT" },
             { 32, "DINT" }
         };

         UserDefinedTypes = new List<XElement>();
         // Replaced by InitializeAcyclicDataBuffer with the list of string parameters found in the
         // explicit data.
         AcyclicDataStringParameters = new List<AcyclicDataStringParameter>();

         InitializeAcyclicDataBuffer();

         // Name of the AOI local DINT that holds 2147483647. It is copied into an unsigned DINT
         // parameter whenever the raw value's top bit is set.
         MaxDintTagName = "DINT_Max";
      }

      #region Properties

      public string ModuleName { get; set; }

      public string IpAddress { get; set; }

      public Connection Connection { get; set; }

      public List<ExplicitData> ExplicitData { get; set; }

      /// <summary>
      /// When true, members wider than 8 bits get a SWPB REVERSE step around their COP, reversing
      /// the byte order between the raw array and the parameter.
      /// </summary>
      public bool SwapBytes { get; set; }

      private Dictionary<int, string> DataTypes { get; set; }

      private List<XElement> UserDefinedTypes { get; set; }

      /// <summary>
      /// Set to "&lt;ModuleName&gt;_AcyclicBuffer" and used as the name of the buffer tag, its
      /// user-defined type and the AOI InOut parameter that refers to it.
      /// </summary>
      private string AcyclicDataBufferName { get; set; }

      private List<AcyclicDataStringParameter> AcyclicDataStringParameters { get; set; }

      private string MaxDintTagName { get; set; }

      #endregion

      #region Public Methods

      /// <summary>
      /// The module export carries no context. It only wraps CreateModule's Module element in the
      /// RSLogix5000Content root.
      /// </summary>
      public XDocument CreateModuleFromEdsConnection()
      {
         XDocument L5X = new XDocument();
         XElement rsLogix5000Content = new XElement("RSLogix5000Content",
            new XAttribute("SchemaRevision", "1.0"),
            new XAttribute("SoftwareRevision", "30.00"),
            new XAttribute("TargetName", ModuleName),
            new XAttribute("TargetType", "Module"),
            new XAttribute("ContainsContext", "false"),
            new XAttribute("ExportOptions", "NoRawData L5KData DecoratedData Context Dependencies AllProjDocTrans"));
         L5X.Add(rsLogix5000Content);
         XElement module = CreateModule();
         rsLogix5000Content.Add(module);
         return L5X;
      }

      /// <summary>
      /// Produces one AOI per avatar when the connection is split into per-avatar assemblies,
      /// otherwise a single AOI for the whole connection. All AOIs share one definitions element.
      /// </summary>
      public XDocument CreateAoiFromEdsData()
      {
         List<AssemblyMember> inputFormat = Connection.InputFormat.Members;
         List<AssemblyMember> outputFormat = Connection.OutputFormat.Members;

         XDocument L5X = new XDocument();
         XElement addOnInstDefs = new XElement("AddOnInstructionDefinitions",
            new XAttribute("Use", "Context"));

         // UserDefinedTypes is embedded as context so the string and buffer types named by AOI
         // parameters come with the export. It is empty when there are no string parameters.
         XElement rsLogix5000Content = new XElement("RSLogix5000Content",
            new XAttribute("SchemaRevision", "1.0"),
            new XAttribute("SoftwareRevision", "30.00"),
            new XAttribute("TargetType", "AddOnInstructionDefinition"),
            new XAttribute("ContainsContext", "true"),
            new XAttribute("ExportOptions", "References NoRawData L5KData DecoratedData Context Dependencies ForceProtectedEncoding AllProjDocTrans"),
            new XElement("Controller",
                new XAttribute("Use", "Context"),
                new XElement("DataTypes",
                    new XAttribute("Use", "Context"),
                    UserDefinedTypes),
                addOnInstDefs));
         L5X.Add(rsLogix5000Content);

         int deviceInputDataIndex = 0;
         int deviceOutputDataIndex = 0;
         // Per-avatar mode applies only when every top-level member of both formats is itself an
         // Assembly.
         if (inputFormat.All(member => member is Assembly) &&
            outputFormat.All(member => member is Assembly))
         {
            List<AvatarAoiData> avatarsWithAssemblies = new List<AvatarAoiData>();
            for (int i = 0; i < inputFormat.Count; i++)
            {
               // Input and output assemblies are paired by position: the i-th output assembly goes
               // with the i-th input assembly and takes its name.
               avatarsWithAssemblies.Add(new AvatarAoiData
               {
                  Name = inputFormat[i].Name,
                  ImplicitInput = (Assembly)inputFormat[i],
                  ImplicitOutput = (Assembly)outputFormat[i]
               });
            }

            // Every explicit block except the CombinedSystemOutput one becomes its own
            // read-direction AOI, named "<avatar>_<object>".
            avatarsWithAssemblies.AddRange(ExplicitData.Where(ex => ex.AvatarName != "CombinedSystemOutput")
                .Select(exp => new AvatarAoiData
                {
                   Name = string.Format("{0}_{1}", exp.AvatarName, exp.ObjectName),
                   ExplicitInput = exp
                }).ToList());

            // Only the first CombinedSystemOutput block is used. It becomes a write-direction AOI
            // that fills the acyclic buffer.
            var combinedData = ExplicitData.Where(ex => ex.AvatarName == "CombinedSystemOutput").FirstOrDefault();
            if (combinedData != null)
               avatarsWithAssemblies.Add(new AvatarAoiData
               {
                  Name = combinedData.AvatarName,
                  ExplicitOutput = combinedData
               });

            // The two indexes are shared across AOIs, so an avatar whose input assembly spans 4
            // bytes leaves the next avatar starting at Data[4]. Explicit AOIs use their own
            // ByteIndex and do not move these indexes.
            foreach (AvatarAoiData avatarData in avatarsWithAssemblies)
               addOnInstDefs.Add(CreateAvatarAoi(avatarData,
                  ref deviceInputDataIndex, ref deviceOutputDataIndex));
         }
         else
         {
            // The connection name becomes the AOI name, so it goes through the same tag-name
            // cleaning.
            string avatarName = RemoveInvalidTagNameCharacters(Connection.Name);
            addOnInstDefs.Add(CreateAvatarAoi(new AvatarAoiData
            {
               Name = avatarName,
               ImplicitInput = Connection.InputFormat,
               ImplicitOutput = Connection.OutputFormat
            },
               ref deviceInputDataIndex, ref deviceOutputDataIndex));
         }
         return L5X;
      }

      /// <summary>
      /// Returns null when there is no explicit data. Otherwise it builds one RLL routine per
      /// avatar, a MESSAGE tag and a BOOL per block, and the acyclic buffer tag with per-byte
      /// comments.
      /// </summary>
      public XDocument CreateAcyclicDataL5x()
      {
         if (ExplicitData.Count < 1)
            return null;

         XDocument L5X = new XDocument();
         XElement routines = new XElement("Routines",
            new XAttribute("Use", "Context"));
         XElement program = new XElement("Program",
            new XAttribute("Use", "Context"),
            routines);
         XElement programs = new XElement("Programs",
            new XAttribute("Use", "Context"),
            program);
         XElement tags = new XElement("Tags",
            new XAttribute("Use", "Context"));

         XElement rsLogix5000Content = new XElement("RSLogix5000Content",
            new XAttribute("SchemaRevision", "1.0"),
            new XAttribute("SoftwareRevision", "30.00"),
            new XAttribute("TargetType", "Routine"),
            new XAttribute("TargetSubType", "RLL"),
            new XAttribute("ContainsContext", "true"),
            new XAttribute("ExportOptions", "References NoRawData L5KData DecoratedData Context Dependencies ForceProtectedEncoding AllProjDocTrans"),
            new XElement("Controller",
                new XAttribute("Use", "Context"),
                new XAttribute("name", "empty"),
                new XElement("DataTypes",
                    new XAttribute("Use", "Context"),
                    UserDefinedTypes),
                tags,
                programs));
         L5X.Add(rsLogix5000Content);

         List<AssemblyMember> members = new List<AssemblyMember>();
         List<XElement> tagNodes = new List<XElement>();

         // GroupBy keeps groups in the order in which each avatar name first appears, which sets
         // the routine order.
         IEnumerable<IGrouping<string, ExplicitData>> groups = ExplicitData
             .GroupBy(ex => ex.AvatarName);
         // This counter runs across all groups, so BOOL tag names stay unique across routines.
         // With two blocks in the first group, the next group's first block gets "_XIO3". Rung
         // numbers inside each routine restart at 0 through i.
         int mainRoutineRungNumber = 1;
         foreach (IGrouping<string, ExplicitData> group in groups)
         {
            List<ExplicitData> dataBlocks = group.ToList();
            List<XElement> rungs = new List<XElement>();
            for (int i = 0; i < dataBlocks.Count(); i++)
            {
               ExplicitData dataBlock = dataBlocks[i];
               Assembly assembly = dataBlock.Assembly;

               // The same cleaned assembly name is used for the MESSAGE tag below, so the MSG
               // operand in the rung names an existing tag.
               string messageTagName = RemoveInvalidTagNameCharacters(assembly.Name);
               // Members from all blocks are gathered in group order. InsertComments numbers their
               // bytes from 0 in that same order.
               members.AddRange(assembly.Members);

               string serviceCode = "";
               int requestLength = 0;
               XAttribute destinationAttribute = null;
               // Points at the block's first byte in the buffer, e.g.
               // "Mod_AcyclicBuffer.DATA[12]".
               string byteTagName = string.Format(string.Format("{0}.DATA[{1}]",
                  AcyclicDataBufferName, dataBlock.ByteIndex));

               // The combined output block is sent with CIP service 0x02 (Set_Attributes_All):
               // DataBlockSize bytes from LocalElement. Other blocks use 0x01
               // (Get_Attributes_All), with RequestedLength 0 and the reply landing at
               // DestinationTag.
               if (dataBlock.AvatarName.Contains("CombinedSystemOutput"))
               {
                  serviceCode = "16#0002";
                  requestLength = dataBlock.DataBlockSize;
                  destinationAttribute = new XAttribute("LocalElement", byteTagName);
               }
               else
               {
                  serviceCode = "16#0001";
                  destinationAttribute = new XAttribute("DestinationTag", byteTagName);
               }
               // MESSAGE tags are held in tagNodes and added after the buffer tag at the end.
               tagNodes.Add(new XElement("Tag",
                   new XAttribute("Name", RemoveInvalidTagNameCharacters(assembly.Name)),
                   new XAttribute("TagType", "Base"),
                   new XAttribute("DataType", "MESSAGE"),
                   new XAttribute("ExternalAccess", "Read/Write"),
                   new XElement("Data",
                       new XAttribute("Format", "Message"),
                       new XElement("MessageParameters",
                           new XAttribute("MessageType", "CIP Generic"),
                           new XAttribute("RequestedLength", requestLength),
                           new XAttribute("ConnectedFlag", "2"),
                           new XAttribute("ConnectionPath", ModuleName),
                           new XAttribute("CommTypeCode", "0"),
                           new XAttribute("ServiceCode", serviceCode),
                           new XAttribute("ObjectType", string.Format("16#00{0}", assembly.Path[1])),
                           new XAttribute("TargetObject", Convert.ToInt32(assembly.Path[3], 16)),
                           new XAttribute("AttributeNumber", "16#0000"),
                           new XAttribute("LocalIndex", "0"),
                           destinationAttribute,
                           new XAttribute("LargePacketUsage", "false")))));

               // BOOL named "<ModuleName>_XIO<n>", which gates the message rung. It is declared
               // with initial value 0.
               string msgDoneBitName = RemoveInvalidTagNameCharacters(string.Format("{0}_XIO{1}", ModuleName, mainRoutineRungNumber));
               tags.Add(new XElement("Tag",
                   new XAttribute("Name", msgDoneBitName),
                   new XAttribute("TagType", "Base"),
                   new XAttribute("DataType", "BOOL"),
                   new XAttribute("Radix", "Decimal"),
                   new XAttribute("Constant", "false"),
                   new XAttribute("ExternalAccess", "Read/Write"),
                   new XElement("Data",
                       new XAttribute("Format", "L5K"),
                       new XCData("0")),
                   new XElement("Data",
                       new XAttribute("Format", "Decorated"),
                       new XElement("DataValue",
                           new XAttribute("DataType", "BOOL"),
                           new XAttribute("Radix", "Decimal"),
                           new XAttribute("Value", "0")))));
               mainRoutineRungNumber++;

               // XIO passes while the BOOL is 0, so the rung energizes the MSG instruction
               // whenever its gating bit is clear.
               rungs.Add(new XElement("Rung",
                new XAttribute("Number", i),
                new XAttribute("Type", "N"),
                new XElement("Text", new XCData(
                    string.Format("XIO({0})MSG({1});", msgDoneBitName, messageTagName)))));
            }
            // The routine is named with the raw avatar name from the group key, without tag-name
            // cleaning.
            routines.Add(new XElement("Routine",
                new XAttribute("Use", "Target"),
                new XAttribute("Name", group.Key),
                new XAttribute("Type", "RLL"),
                new XElement("RLLContent", rungs)));
         }

         // Total bytes of all blocks. This equals the DATA dimension given to the buffer type in
         // InitializeAcyclicDataBuffer.
         int byteCount = ExplicitData.Sum(ex => ex.DataBlockSize);
         XElement comments = InsertComments(new XElement("Comments"), members);
         // Decorated default data lists the string members first and then DATA, in the same order
         // as the user-defined type's members.
         tags.Add(new XElement("Tag",
             new XAttribute("Name", AcyclicDataBufferName),
             new XAttribute("TagType", "Base"),
             new XAttribute("DataType", AcyclicDataBufferName),
             new XAttribute("Constant", "false"),
             new XAttribute("ExternalAccess", "Read/Write"),
             comments,
             new XElement("Data",
                 new XAttribute("Format", "Decorated"),
                 new XElement("Structure",
                     new XAttribute("DataType", AcyclicDataBufferName),
                     CreateAcyclicBufferMembers(),
                     CreateArrayMember("Data", "SINT", byteCount, "Decimal")))));

         tags.Add(tagNodes);

         return L5X;
      }

      #endregion

      #region Private Methods

      /// <summary>
      /// Creates a <see cref="XElement"/> that represents an AoI.
      /// </summary>
      /// <param name="avatarAoiData">A data source which creates an AoI for either the Implicit input and output assemblies, or a single Explicit Data object.</param>
      private XElement CreateAvatarAoi(AvatarAoiData avatarAoiData, ref int inputDataIndex, ref int outputDataIndex)
      {
         // EnableIn and EnableOut are the system parameters every AOI definition starts with. Data
         // parameters are appended after them.
         XElement aoiParameters = new XElement("Parameters",
             new XElement("Parameter",
                 new XAttribute("Name", "EnableIn"),
                 new XAttribute("TagType", "Base"),
                 new XAttribute("DataType", "BOOL"),
                 new XAttribute("Usage", "Input"),
                 new XAttribute("Radix", "Decimal"),
                 new XAttribute("Required", "false"),
                 new XAttribute("Visible", "false"),
                 new XAttribute("ExternalAccess", "Read Only"),
                 new XElement("Description", new XCData("Enable Input - System Defined Parameter"))),
             new XElement("Parameter",
                 new XAttribute("Name", "EnableOut"),
                 new XAttribute("TagType", "Base"),
                 new XAttribute("DataType", "BOOL"),
                 new XAttribute("Usage", "Output"),
                 new XAttribute("Radix", "Decimal"),
                 new XAttribute("Required", "false"),
                 new XAttribute("Visible", "false"),
                 new XAttribute("ExternalAccess", "Read Only"),
                 new XElement("Description", new XCData("Enable Output - System Defined Parameter"))));

         XElement localTags = new XElement("LocalTags");
         int rungNumber = 0;
         XElement rllContent = new XElement("RLLContent");
         XElement logicRoutine = new XElement("Routine",
             new XAttribute("Name", "Logic"),
             new XAttribute("Type", "RLL"),
             rllContent);
         XElement routines = new XElement("Routines", logicRoutine);

         XElement addOnInstDef = new XElement("AddOnInstructionDefinition",
            new XAttribute("Use", "Target"),
            new XAttribute("Name", avatarAoiData.Name),
            new XAttribute("ExecutePrescan", false),
            new XAttribute("ExecutePostscan", false),
            new XAttribute("ExecuteEnableInFalse", false),
            new XAttribute("SoftwareRevision", "v30.00"),
            aoiParameters,
            localTags,
            routines);

         // Implicit mode exposes the module's input and output tags as InOut parameters. Their
         // data types must match the names GetRockwellDataTypeIO gives the module connection tags.
         if (avatarAoiData.ImplicitInput != null && avatarAoiData.ImplicitOutput != null)
         {
            // CIP type code 0xC8 is UDINT. The clamp constant is declared only when such a member
            // exists. Members with an Id are treated as Parameters here.
            if (avatarAoiData.ImplicitInput.Members.Any(mem => mem.Id != null && IsUnsignedDint((Parameter)mem)))
               localTags.Add(CreateAoiLocalTag(MaxDintTagName, DataTypes[32], "2147483647"));

            string inputTagName = string.Format("{0}_Input", ModuleName);
            List<AssemblyMember> inputMembers = avatarAoiData.ImplicitInput.Members;
            string outputTagName = string.Format("{0}_Output", ModuleName);
            List<AssemblyMember> outputMembers = avatarAoiData.ImplicitOutput.Members;
            aoiParameters.Add(
                new XElement("Parameter",
                    new XAttribute("Name", inputTagName),
                    new XAttribute("TagType", "Base"),
                    new XAttribute("DataType", GetRockwellDataTypeIO(true)),
                    new XAttribute("Usage", "InOut"),
                    new XAttribute("Required", "true"),
                    new XAttribute("Visible", "true"),
                    new XAttribute("Constant", "false")),
                new XElement("Parameter",
                    new XAttribute("Name", outputTagName),
                    new XAttribute("TagType", "Base"),
                    new XAttribute("DataType", GetRockwellDataTypeIO(false)),
                    new XAttribute("Usage", "InOut"),
                    new XAttribute("Required", "true"),
                    new XAttribute("Visible", "true"),
                    new XAttribute("Constant", "false")));
            // The caller's input and output indexes advance here, which is how consecutive AOIs
            // pick up at the right byte.
            AddMemberDataToAoi(ref rungNumber, ref inputDataIndex, inputMembers, true,
                inputTagName, aoiParameters, localTags, rllContent);
            AddMemberDataToAoi(ref rungNumber, ref outputDataIndex, outputMembers, false,
                outputTagName, aoiParameters, localTags, rllContent);
         }

         // Explicit mode reads from or writes to the acyclic buffer through a single InOut
         // parameter of the buffer type.
         if(avatarAoiData.ExplicitInput != null || avatarAoiData.ExplicitOutput != null)
         {
            if (avatarAoiData.ExplicitInput?.Assembly.Members.Any(mem => mem.Id != null && IsUnsignedDint((Parameter)mem)) == true)
               localTags.Add(CreateAoiLocalTag(MaxDintTagName, "DINT", "2147483647"));

            aoiParameters.Add(
                new XElement("Parameter",
                    new XAttribute("Name", AcyclicDataBufferName),
                    new XAttribute("TagType", "Base"),
                    new XAttribute("DataType", AcyclicDataBufferName),
                    new XAttribute("Usage", "InOut"),
                    new XAttribute("Required", "true"),
                    new XAttribute("Visible", "true"),
                    new XAttribute("Constant", "false")));

            // bufferIndex is a local copy that starts at the block's ByteIndex, so explicit AOIs
            // leave the caller's implicit indexes unchanged.
            int bufferIndex = 0;
            bool isExplicitInput = avatarAoiData.ExplicitInput != null;
            List<AssemblyMember> bufferMembers = null;
            if (isExplicitInput)
            {
               bufferIndex = avatarAoiData.ExplicitInput.ByteIndex;
               bufferMembers = avatarAoiData.ExplicitInput.Assembly.Members;
            }
            else
            {
               bufferIndex = avatarAoiData.ExplicitOutput.ByteIndex;
               bufferMembers = avatarAoiData.ExplicitOutput.Assembly.Members;
            }
            AddMemberDataToAoi(ref rungNumber, ref bufferIndex, bufferMembers, isExplicitInput,
                AcyclicDataBufferName, aoiParameters, localTags, rllContent);
         }

         return addOnInstDef;
      }

      /// <summary>
      /// Usage is inverted from the device's view: data read from the device is published as an AOI
      /// Output, and data sent to the device is taken as an AOI Input. The default value is 0 in
      /// both L5K and decorated forms.
      /// </summary>
      private XElement CreateAoiTag(string name, string dataType, bool isForDeviceInputMember)
      {
         string usage = isForDeviceInputMember ? "Output" : "Input";
         return new XElement("Parameter",
             new XAttribute("Name", name),
             new XAttribute("TagType", "Base"),
             new XAttribute("DataType", dataType),
             new XAttribute("Usage", usage),
             new XAttribute("Radix", "Decimal"),
             new XAttribute("Required", "false"),
             new XAttribute("Visible", "true"),
             new XAttribute("ExternalAccess", "Read/Write"),
             new XElement("DefaultData",
                 new XAttribute("Format", "L5K"),
                 new XCData("0")),
             new XElement("DefaultData",
                 new XAttribute("Format", "Decorated"),
                 new XElement("DataValue",
                     new XAttribute("DataType", dataType),
                     new XAttribute("Radix", "Decimal"),
                     new XAttribute("Value", "0"))));
      }

      /// <summary>
      /// Local tags are hidden from outside access and start at the given value, e.g. "2147483647"
      /// for the DINT clamp or "0" for swap and sign temporaries.
      /// </summary>
      private XElement CreateAoiLocalTag(string name, string dataType, string initialValue)
      {
         return new XElement("LocalTag",
             new XAttribute("Name", name),
             new XAttribute("DataType", dataType),
             new XAttribute("Radix", "Decimal"),
             new XAttribute("ExternalAccess", "None"),
             new XElement("DefaultData",
                 new XAttribute("Format", "L5K"),
                 new XCData(initialValue)),
             new XElement("DefaultData",
                 new XAttribute("Format", "Decorated"),
                 new XElement("DataValue",
                     new XAttribute("DataType", dataType),
                     new XAttribute("Radix", "Decimal"),
                     new XAttribute("Value", initialValue))));
      }

      /// <summary>
      /// Builds the COP text without a trailing semicolon, so several instructions can be joined
      /// into one rung before CreateRung closes it.
      /// </summary>
      private string CreateCopRungString(string source, string destination,
         string length)
      {
         return string.Format("COP({0},{1},{2})",
             source,
             destination,
             length);
      }

      /// <summary>
      /// For input members the raw bytes are copied first and then byte-reversed:
      /// "COP(Mod_Input.Data[4],_Speed,2)SWPB(_Speed, REVERSE, Speed)". For output members the
      /// order and directions flip: the parameter is reversed into the swap tag, which is then
      /// copied to the raw array.
      /// </summary>
      private string CreateCopSwpbRungString(bool areInputMembers,
         string extTagNameLocation, string localTagName, string exposedMemberName, string length)
      {
         string copSource = areInputMembers ? extTagNameLocation : localTagName;
         string copDestination = areInputMembers ? localTagName : extTagNameLocation;
         string copRungString = CreateCopRungString(copSource, copDestination, length);

         string swpbSource = areInputMembers ? localTagName : exposedMemberName;
         string swpbDestination = areInputMembers ? exposedMemberName : localTagName;
         string swapRungString = string.Format("SWPB({0}, REVERSE, {1})",
             swpbSource,
             swpbDestination);

         string rungString1 = areInputMembers ? copRungString : swapRungString;
         string rungString2 = areInputMembers ? swapRungString : copRungString;
         return string.Format("{0}{1}", rungString1, rungString2);
      }

      /// <summary>
      /// Copies one bit: the destination coil follows the source bit on every scan.
      /// </summary>
      private string CreateXicOteRungString(string source, string destination)
      {
         return string.Format("XIC({0})OTE({1})", source, destination);
      }

      /// <summary>
      /// Appends the semicolon that ends the rung text.
      /// </summary>
      private XElement CreateRung(string rungNumber, string rungString)
      {
         return new XElement("Rung",
             new XAttribute("Number", rungNumber),
             new XAttribute("Type", "N"),
             new XElement("Text", new XCData(rungString + ";")));
      }

      /// <summary>
      /// Walks members in order and emits AOI parameters, local tags and rungs for each Parameter.
      /// dataIndex advances by each member's byte size so the next member reads the correct offset.
      /// </summary>
      private void AddMemberDataToAoi(ref int rungNumber, ref int dataIndex,
         List<AssemblyMember> assemblyMembers,
         bool areInputMembers, string extTagName, XElement parameters,
         XElement localTags, XElement rllContent)
      {
         foreach (AssemblyMember member in assemblyMembers)
         {
            Parameter param = null;
            if ((param = member as Parameter) != null)
            {
               // Sizes are in bits, so a 16-bit INT gives length 2, which is used both as the COP
               // length and as the index step.
               int length = param.SizeFromReferrer / 8;
               int paramSize = param.SizeFromReferrer;
               string rockwellDataType = DataTypes[paramSize];
               StringBuilder rungStrings = new StringBuilder();
               // Without an Enum the member is copied as a value. With an Enum each named bit
               // becomes its own BOOL parameter.
               if (param.Enum == null)
               {
                  // Raw byte operand for this member, e.g. "Mod_Input.Data[6]".
                  string extTagSource = string.Format("{0}{1}[{2}]", extTagName, ".Data", dataIndex);
                  string localTagName = "";

                  //If Data Access Acyclic Data Channel, create copy rung to the acyclic data buffer's location of the EDS parameter
                  if (param.DataTypeCode == "0xD0")
                  {
                     // The matching entry was collected by InitializeAcyclicDataBuffer, and its
                     // ToString names the buffer member, giving e.g.
                     // "Mod_AcyclicBuffer.Motor_1_Serial_No.DATA[0]". No AOI parameter is created
                     // for such a string.
                     string prefix = AcyclicDataStringParameters.Where(a => a.Parameter.Id == param.Id).FirstOrDefault().ToString();
                     localTagName = string.Format("{0}.{1}.DATA[0]", AcyclicDataBufferName, prefix);
                     rungStrings.Append(CreateCopRungString(extTagSource, localTagName, length.ToString()));
                  }
                  //Else create standard copy rung, including swap, nested COP for unsigned DINTs, 
                  else
                  {
                     // The prefixes name helper tags: "S_" for the sign-switch temporary, "_" for
                     // the byte-swap temporary, and suffix "_O" for the unsigned-overflow bit.
                     localTagName = RemoveInvalidTagNameCharacters(param.Name);
                     string switchInsertString = "S_";
                     string swapInsertString = "_";
                     string unsignedInsertString = "_O";

                     // Sign switching applies to input USINT or UINT values whose range exceeds
                     // the signed type. The exposed parameter gets the next wider type: a 16-bit
                     // UINT with MaxValue 65535 becomes a DINT through DataTypes[32].
                     bool addSwitch = SwapSign(param) && areInputMembers && !IsUnsignedDint(param);
                     bool addSwap = SwapBytes && paramSize > 8;
                     bool isUnsignedDint = IsUnsignedDint(param);

                     parameters.Add(CreateAoiTag(
                         localTagName,
                         addSwitch ? DataTypes[paramSize * 2] : rockwellDataType,
                         areInputMembers));
                     // For UDINT inputs the overflow bit copies bit 7 of the most significant raw
                     // byte: Data[dataIndex+3] in little-endian order, or Data[dataIndex] when
                     // swapped. With dataIndex 8 and no swap this reads Mod_Input.Data[11].7. When
                     // the bit is set, the parameter is loaded with 2147483647. Otherwise the main
                     // rung, prefixed with XIO of that bit, copies the value.
                     if (isUnsignedDint && areInputMembers)
                     {
                        string mskBitTagName = localTagName + unsignedInsertString;
                        parameters.Add(CreateAoiTag(mskBitTagName, DataTypes[1], true));
                        int unsignedValidBitByteIndex = addSwap ? dataIndex : dataIndex + 3;

                        string validBitCheckString = extTagName + ".Data[" + unsignedValidBitByteIndex + "].7";
                        rllContent.Add(CreateRung(rungNumber.ToString(), "XIC("
                            + validBitCheckString + ")OTE(" + mskBitTagName + ")"));
                        rungNumber++;
                        rllContent.Add(CreateRung(rungNumber.ToString(), "XIC(" + mskBitTagName + ")COP("
                            + MaxDintTagName + "," + localTagName + ",4)"));
                        rungNumber++;
                        rungStrings.Append("XIO(" + mskBitTagName + ")");
                     }
                     // Both temporaries use the raw width type, e.g. INT for a 16-bit member, and
                     // start at 0.
                     if (addSwap)
                        localTags.Add(CreateAoiLocalTag(swapInsertString + localTagName, rockwellDataType, "0"));
                     if (addSwitch)
                        localTags.Add(CreateAoiLocalTag(switchInsertString + localTagName, rockwellDataType, "0"));
                     // When both swapping and sign switching apply, SWPB writes into the S_
                     // temporary instead of the parameter, and the BTD below widens it.
                     if (addSwap)
                     {
                        rungStrings.Append(CreateCopSwpbRungString(areInputMembers, extTagSource,
                           swapInsertString + localTagName,
                           addSwitch ? switchInsertString + localTagName : localTagName,
                           length.ToString()));
                     }
                     else
                     {
                        // Without swapping, input COP copies raw bytes into the parameter (or into
                        // S_ when switching), and output COP copies the parameter into the raw
                        // bytes.
                        string copSource = areInputMembers ? extTagSource : localTagName;
                        System.Text.StringBuilder copDestination = new System.Text.StringBuilder(areInputMembers ? localTagName : extTagSource);
                        if (addSwitch)
                           copDestination.Insert(0, switchInsertString);
                        rungStrings.Append(CreateCopRungString(copSource, copDestination.ToString(), length.ToString()));
                     }
                     // BTD copies only the raw width's bits into bit 0 onward of the wider
                     // parameter and leaves the upper bits at their default 0. A raw INT of -1
                     // (0xFFFF) therefore reads as 65535 in the DINT.
                     if (addSwitch && areInputMembers)
                        rungStrings.Append(string.Format("BTD({0},0,{1},0,{2})",
                           switchInsertString + localTagName, localTagName, paramSize));
                  }

                  // All instructions for one member share a single rung, e.g.
                  // "XIO(Count_O)COP(Mod_Input.Data[8],Count,4);".
                  rllContent.Add(CreateRung(rungNumber.ToString(), rungStrings.ToString()));
                  dataIndex += length;
                  rungNumber++;
               }
               else
               {
                  // Bit j of byte i uses Enum[i*8 + j - 1], so byte 1, bit 3 uses Enum[10] and
                  // operand Data[n].2. Unnamed and "reserved" bits get no tag, but every byte
                  // still advances dataIndex by one.
                  for (int i = 0; i < length; i++)
                  {
                     for (int j = 1; j <= 8; j++)
                     {
                        string name = param.Enum[j + (i * 8) - 1];
                        if (name == null || name.IndexOf("reserved", StringComparison.OrdinalIgnoreCase) >= 0)
                           continue;

                        string tagName = RemoveInvalidTagNameCharacters(name);
                        parameters.Add(CreateAoiTag(tagName, DataTypes[1], areInputMembers));
                        string sourceTag = string.Format("{0}{1}[{2}].{3}",
                            extTagName, ".Data", dataIndex, j - 1);
                        string source = areInputMembers ? sourceTag : tagName;
                        string destination = areInputMembers ? tagName : sourceTag;
                        string rungString = CreateXicOteRungString(source, destination);
                        rllContent.Add(CreateRung(rungNumber.ToString(), rungString));
                        rungNumber++;
                     }
                     dataIndex++;
                  }
               }
            }
            else
            {
               // Members that are not Parameters produce no tags or rungs. Only their bytes are
               // skipped.
               int length = member.SizeFromReferrer / 8;
               dataIndex += length;
            }
         }
      }

      /// <summary>
      /// Removes all characters that are neither word characters nor whitespace, limits the
      /// length, trims the result and replaces each run of whitespace with an underscore, as
      /// these characters are not valid in Rockwell tag names.
      /// </summary>
      /// <param name="value">
      /// A string for which invalid tag name characters should be deleted.
      /// </param>
      /// <returns>
      /// The modified string.
      /// </returns>
      private static string RemoveInvalidTagNameCharacters(string value)
      {
         // "Motor 1 (rpm)" becomes "Motor 1 rpm" here and "Motor_1_rpm" at the end. Underscores
         // survive because \w includes them. Strings longer than 40 characters are cut to their
         // first 39 characters. Trimming happens before the whitespace replacement, so the result
         // has no leading or trailing underscore from spaces.
         var noSpecialCharacters = Regex.Replace(value, @"[^\w_\s]+", "");

         if (noSpecialCharacters.Length > 40)
            noSpecialCharacters = noSpecialCharacters.Substring(0, 39);

         noSpecialCharacters = noSpecialCharacters.Trim();

         //Each run of whitespace is converted to an underscore
         var singleSpaced = Regex.Replace(noSpecialCharacters, @"\s+", "_");

         return singleSpaced;
      }

      private XElement InsertComments(XElement comments, List<AssemblyMember> assemblyMembers)
      {
         int tagNumberCounter = 0; //Byte number counter
         foreach (AssemblyMember member in assemblyMembers)
         {
            int length = member.SizeFromReferrer / 8;
            if (member is Parameter)
            {
               Parameter param = (Parameter)member;
               for (int i = 0; i < length; i++)
               {
                  comments.Add(new XElement("Comment",
                     new XAttribute("Operand", string.Format(".DATA[{0}]", tagNumberCounter)),
                     new XCData(string.Format("{0}: {1}", param.Referrer.Name, param.Name))));

                  //If Parameter has an Enum, process it to create more comments.
                  if (param.Enum != null)
                  {
                     //Will have to break the Enum up into separate comments for each bit
                     for (int j = 1; j <= 8; j++) //Inner loop for each bit of the current byte
                     {
                        string enumComment = param.Enum[j + (i * 8) - 1];
                        if (enumComment != null)
                           comments.Add(new XElement("Comment",
                              new XAttribute("Operand", string.Format(".DATA[{0}].{1}", tagNumberCounter, j - 1)),
                              new XCData(enumComment)));
                     }
                  }
                  tagNumberCounter++;
               }
            }
            else
            {
               tagNumberCounter += length;
            }
         }
         return comments;
      }

      /// <summary>
      /// Describes a generic Ethernet module at IpAddress with primary connection sizes taken from
      /// the two formats. The config tag declares size 0 but carries a 400-element SINT array of
      /// zeros.
      /// </summary>
      private XElement CreateModule()
      {
         XElement connections = CreateInputOutputConnection();

         return new XElement("Module",
             new XAttribute("Use", "Target"),
             new XAttribute("Name", ModuleName),
             new XAttribute("CatalogNumber", "ETHERNET-MODULE"),
             new XAttribute("Vendor", "1"),
             new XAttribute("ProductType", "0"),
             new XAttribute("ProductCode", "18"),
             new XAttribute("Major", "1"),
             new XAttribute("Minor", "1"),
             new XAttribute("ParentModule", ""),
             new XAttribute("ParentModPortId", ""),
             new XAttribute("Inhibited", "false"),
             new XAttribute("MajorFault", "false"),
             new XElement("EKey",
                 new XAttribute("State", "Disabled")),
             new XElement("Ports",
                 new XElement("Port",
                     new XAttribute("Id", "2"),
                     new XAttribute("Address", IpAddress),
                     new XAttribute("Type", "Ethernet"),
                     new XAttribute("Upstream", "true"))),
             new XElement("Communications",
                 new XAttribute("CommMethod", "536870916"),
                 new XAttribute("PrimCxnInputSize", Connection.InputFormat.SizeFromReferrer),
                 new XAttribute("PrimCxnOutputSize", Connection.OutputFormat.SizeFromReferrer),
                 new XElement("ConfigTag",
                     new XAttribute("ConfigSize", 0),
                     new XAttribute("ExternalAccess", "Read/Write"),
                     new XElement("Data",
                         new XAttribute("Format", "Decorated"),
                         new XElement("Structure",
                             new XAttribute("DataType", "AB:ETHERNET_MODULE:C:0"),
                             CreateArrayMember("Data", "SINT", 400, "Hex")))),
                 connections));
      }

      /// <summary>
      /// Produces one Element per index with a zero written in the radix's form ("16#00" for Hex,
      /// "0" otherwise). A dimension of 0 yields an empty array.
      /// </summary>
      private XElement CreateArrayMember(string name, string dataType, int dimensions, string radix)
      {
         string value = radix == "Hex" ? "16#00" : "0";
         List<XElement> elements = new List<XElement>();
         for (int i = 0; i < dimensions; i++)
         {
            elements.Add(new XElement("Element",
                new XAttribute("Index", string.Format("[{0}]", i)),
                new XAttribute("Value", value)));
         }
         return new XElement("ArrayMember",
             new XAttribute("Name", name),
             new XAttribute("DataType", dataType),
             new XAttribute("Dimensions", dimensions.ToString()),
             new XAttribute("Radix", radix),
             elements);
      }

      private XElement CreateInputOutputConnection()
      {
         // Flattens one level: a top-level Assembly is replaced by its members, so comment offsets
         // run through every avatar's data in connection order.
         List<AssemblyMember> inputAssemblyMembers = Connection.InputFormat.Members
             .SelectMany(avatar => avatar is Assembly ? ((Assembly)avatar).Members : new List<AssemblyMember> { avatar }).ToList();
         List<AssemblyMember> outputAssemblyMembers = Connection.OutputFormat.Members
             .SelectMany(avatar => avatar is Assembly ? ((Assembly)avatar).Members : new List<AssemblyMember> { avatar }).ToList();
         XElement inputComments = InsertComments(new XElement("Comments"), inputAssemblyMembers);
         XElement outputComments = InsertComments(new XElement("Comments"), outputAssemblyMembers);

         int outputDimensions = Connection.OutputFormat.SizeFromReferrer;
         int inputDimensions = Connection.InputFormat.SizeFromReferrer;
         // Connection points are parsed from hex Path[1] strings, e.g. "64" gives 100. Input and
         // output tag sizes come from the formats' SizeFromReferrer.
         return new XElement("Connections",
             new XElement("Connection",
                 new XAttribute("Name", "Standard"),
                 new XAttribute("RPI", "10000"),
                 new XAttribute("Type", "Output"),
                 new XAttribute("InputCxnPoint", Convert.ToInt32(Connection.InputFormat.Path[1], 16)),
                 new XAttribute("OutputCxnPoint", Convert.ToInt32(Connection.OutputFormat.Path[1], 16)),
                 new XAttribute("OutputSize", outputDimensions),
                 new XAttribute("InputSize", inputDimensions),
                 new XAttribute("EventID", "0"),
                 new XAttribute("ProgrammaticallySendEventTrigger", "false"),
                 new XAttribute("Unicast", "true"),
                 new XElement("InputTag",
                     new XAttribute("ExternalAccess", "Read/Write"),
                     inputComments,
                     new XElement("Data",
                         new XAttribute("Format", "Decorated"),
                         new XElement("Structure",
                             new XAttribute("DataType", GetRockwellDataTypeIO(true)),
                             CreateArrayMember("Data", "SINT", inputDimensions, "Decimal")))),
                 new XElement("OutputTag",
                     new XAttribute("ExternalAccess", "Read/Write"),
                     outputComments,
                     new XElement("Data",
                         new XAttribute("Format", "Decorated"),
                         new XElement("Structure",
                             new XAttribute("DataType", GetRockwellDataTypeIO(false)),
                             CreateArrayMember("Data", "SINT", outputDimensions, "Decimal"))))));
      }

      /// <summary>
      /// Creates the Rockwell Datatype name of the module's Input or Output tag based on the size
      /// of the Input or Output assembly.
      /// </summary>
      /// <param name="isInput">
      /// Indicates if the Input Datatype should be retrieved. If false, the Output Datatype will be
      /// retrieved.
      /// </param>
      /// <returns>
      /// The name of the auto-generated Rockwell datatype.
      /// </returns>
      private string GetRockwellDataTypeIO(bool isInput)
      {
         string prefix = "AB:ETHERNET_MODULE";
         // A 12-byte input format gives "AB:ETHERNET_MODULE_SINT_12Bytes:I:0".
         return string.Format("{0}_SINT_{1}Bytes:{2}:0", prefix,
             isInput ? Connection.InputFormat.SizeFromReferrer : Connection.OutputFormat.SizeFromReferrer,
             isInput ? "I" : "O");
      }

      /// <summary>
      /// Members with an Id and a size above 32 bits are treated as strings. For each distinct byte
      /// length a string-family type is built: 82 bytes gives "&lt;ModuleName&gt;_82" with LEN DINT
      /// and DATA SINT[82], registered in DataTypes under 656 bits. The buffer type then gets one
      /// member per string parameter plus a DATA byte array covering all blocks. When there are no
      /// string parameters, nothing is added to UserDefinedTypes.
      /// </summary>
      private void InitializeAcyclicDataBuffer()
      {
         AcyclicDataBufferName = string.Format("{0}_AcyclicBuffer", ModuleName);
         AcyclicDataStringParameters = ExplicitData.SelectMany(ex =>
             ex.Assembly.Members.Where(mem => mem.Id != null && ((Parameter)mem).SizeFromReferrer > 32)
             .Select(mem => new AcyclicDataStringParameter { ExplicitData = ex, Parameter = (Parameter)mem })).ToList();
         if (AcyclicDataStringParameters.Count() > 0)
         {
            // Distinct lengths keep each string type and its DataTypes key from being added twice.
            List<int> paramLengths = AcyclicDataStringParameters.Select(
               stringParam => stringParam.Parameter.SizeFromReferrer / 8).Distinct().ToList();

            List<XElement> userDefinedTypeDependencies = new List<XElement>();
            foreach (int size in paramLengths)
            {
               string newTypeName = string.Format("{0}_{1}", ModuleName, size);
               DataTypes.Add(size * 8, newTypeName);
               UserDefinedTypes.Add(new XElement("DataType",
                  new XAttribute("Name", newTypeName),
                  new XAttribute("Family", "StringFamily"),
                  new XAttribute("Class", "User"),
                  new XElement("Members",
                     CreateUserDefinedTypeMember("LEN", "DINT", "0", "Decimal"),
                     CreateUserDefinedTypeMember("DATA", "SINT", size.ToString(), "ASCII"))));
               userDefinedTypeDependencies.Add(new XElement("Dependency",
                  new XAttribute("Type", "DataType"),
                  new XAttribute("Name", newTypeName)));
            }

            List<XElement> structMembers = new List<XElement>();
            foreach (AcyclicDataStringParameter stringParam in AcyclicDataStringParameters)
            {
               //Datatype is based on size, which is equivalent to string size * 8
               structMembers.Add(CreateUserDefinedTypeMember(stringParam.ToString(),
                  DataTypes[stringParam.Parameter.SizeFromReferrer],
                  "0", "NullType")); //ToString is overridden to custom tag name string
            }

            // The buffer type depends on the string types, so they are listed under Dependencies.
            UserDefinedTypes.Add(new XElement("DataType",
               new XAttribute("Name", AcyclicDataBufferName),
               new XAttribute("Family", "NoFamily"),
               new XAttribute("Class", "User"),
               new XElement("Members",
                  structMembers,
                  CreateUserDefinedTypeMember("DATA", "SINT",
                     ExplicitData.Sum(exp => exp.DataBlockSize).ToString(), "Decimal")),
               new XElement("Dependencies", userDefinedTypeDependencies)));
         }
      }

      private XElement CreateUserDefinedTypeMember(string name, string dataType, string dimension, string radix)
      {
         return new XElement("Member",
             new XAttribute("Name", name),
             new XAttribute("DataType", dataType),
             new XAttribute("Dimension", dimension),
             new XAttribute("Radix", radix),
             new XAttribute("Hidden", "false"),
             new XAttribute("ExternalAccess", "Read/Write"));
      }

      /// <summary>
      /// Decorated defaults for each string member of the buffer tag: LEN 0 and empty DATA. The
      /// order matches the type's members because both iterate AcyclicDataStringParameters.
      /// </summary>
      private List<XElement> CreateAcyclicBufferMembers()
      {
         List<XElement> members = new List<XElement>();
         if (this.AcyclicDataStringParameters.Count > 0)
         {
            foreach (AcyclicDataStringParameter stringParam in AcyclicDataStringParameters)
            {
               members.Add(new XElement("StructureMember",
                  new XAttribute("Name", stringParam.ToString()),
                  new XAttribute("DataType", DataTypes[stringParam.Parameter.SizeFromReferrer]),
                  new XElement("DataValueMember",
                     new XAttribute("Name", "LEN"),
                     new XAttribute("DataType", "DINT"),
                     new XAttribute("Radix", "Decimal"),
                     new XAttribute("Value", "0")),
                  new XElement("DataValueMember",
                     new XAttribute("Name", "DATA"),
                     new XAttribute("DataType", DataTypes[stringParam.Parameter.SizeFromReferrer]),
                     new XAttribute("Radix", "ASCII"),
                     new XCData(""))));
            }
         }
         return members;
      }

      /// <summary>
      /// Codes 0xC6, 0xC7 and 0xC8 are CIP USINT, UINT and UDINT. The result is true when MaxValue
      /// exceeds the signed range of the same width or is missing, since the comparison with a null
      /// MaxValue is false and the HasValue check catches it. A UINT with MaxValue 1000 returns
      /// false and keeps the INT type.
      /// </summary>
      private bool SwapSign(Parameter param)
      {
         switch (param.DataTypeCode)
         {
            case "0xC6":
               if (param.MaxValue > 127 || !param.MaxValue.HasValue)
                  return true;
               break;
            case "0xC7":
               if (param.MaxValue > 32767 || !param.MaxValue.HasValue)
                  return true;
               break;
            case "0xC8":
               if (param.MaxValue > 2147483647 || !param.MaxValue.HasValue)
                  return true;
               break;
         }
         return false;
      }

      private bool IsUnsignedDint(Parameter parameter)
      {
         // Only code 0xC8 (CIP UDINT) counts. Its top bit is handled through the overflow bit and
         // clamp instead of by widening.
         return parameter.DataTypeCode == "0xC8";
      }

      #endregion
   }
}
