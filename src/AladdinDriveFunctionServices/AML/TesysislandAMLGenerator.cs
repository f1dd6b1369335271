/*
 * Turns the parameter models held by the kernel into an AutomationML (CAEX 2.15) document for a
 * Profinet or a Profibus variant of the device, chosen by the reference string. Each public entry
 * point creates a bus-specific generator. That generator first builds an in-memory AMLFileModel
 * tree: project root, device folder, device and rack, then one item per avatar, per device, per
 * VIM and per safety group. It then either writes the whole tree to a new file or splices the
 * device subtree into a copy of an existing file. Common holds the shared pieces: the
 * type-identifier templates, the lazy topology lookup, ID persistence and the recursive XML
 * writers. Element IDs are read from parameter attributes and written back to them, so a
 * regenerated tree keeps the IDs an earlier file used, and the update path relies on this to find
 * the element it replaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using ArchitectureLayer;
using ArchitectureLayer.Architecture;
using DtmCommonShared;
using DtmCommonShared.Common;
using ParaValorization = ParametersManager.Valorizations;
using System.ComponentModel;
using ParametersManager.Valorizations.Attributes;

namespace AladdinDriveFunctionServices.AML
{
    /// <summary>
    /// Implements IAMLGenerator by creating a new bus-specific generator on every call and handing
    /// it the kernel. Model building and XML writing happen entirely in the nested classes, so no
    /// model or topology state carries over between a generate call and a later update call.
    /// </summary>
    internal class TesysislandAMLGenerator : IAMLGenerator
    {
        #region Private Members

        IKernel kernel;
        AvatarTopology avatarTopology;
        string amlFileName;

        Dictionary<string, string> _avatarTypeNameLookupDictionary;
        Dictionary<string, string> _deviceTypeNameLookupDictionary;

        /// <summary>
        /// Template for the element-provider key of a slot's parameter brick, with {0} a slot id;
        /// "DEV#Drive" yields "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel". Every
        /// parameter-model lookup in this file, for the drive, avatars, devices, the VIM slot and
        /// the SIL slots, goes through this format.
        /// </summary>
        private const string PARAMETER_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fileName">AML file name to be generated.</param>
        /// <param name="kernel">Kernel/layer object that holds all the parameters.</param>
        public TesysislandAMLGenerator(string fileName, IKernel kernel)

        {
            amlFileName = fileName;
            // The kernel is the only source the bus generators read parameters and topology from.
            // They receive it again on each call instead of sharing fields with this class.
            this.kernel = kernel;
        }
        #endregion

        #region Overridden Methods

        /// <summary>
        /// Creates AML File for the dtm.
        /// </summary>
        /// <param name="amlFilePath">AML file path</param>
        /// <param name="reference">Current device reference</param>

        public void GenerateAMLFile(string amlFilePath, string reference)
        {
            // The reference selects the bus: "TPRBCPFN" builds the Profinet layout and "TPRBCPFB"
            // builds the Profibus layout. Any other reference writes no file and raises no error.
            // In both branches the model is built completely first, which also stores any newly
            // created element IDs into the parameters through GetID, and only then is it written
            // out.
            if (reference == "TPRBCPFN")
            {
                var  profinetAMLGenerator = new ProfinetAMLGenerator(kernel);
                var profinetAMLModel =  profinetAMLGenerator.PrepareModelProfinet(amlFilePath);

                profinetAMLGenerator.GenerateAMLFile(profinetAMLModel);
            }
            else if (reference == "TPRBCPFB")
            {
                var profibusAMLGenerator = new ProfibusAMLGenerator(kernel);
                var profibusAMLModel = profibusAMLGenerator.PrepareModelProfibus(amlFilePath);

                profibusAMLGenerator.GenerateAMLFile(profibusAMLModel);
            }
        }

        /// <summary>
        /// Updates AML File for the dtm.
        /// </summary>
        /// <param name="sourceAMLFilePath">AML file path</param>
        /// <param name="destinationAMLFilePath">AML file path</param>
        /// <param name="reference">Current device reference</param>

        public void UpdateAMLFile(string sourceAMLFilePath, string destinationAMLFilePath, string reference)
        {
            // Same dispatch as GenerateAMLFile, but the prepared model only supplies the device
            // subtree. The bus generator returns without writing if the model's FileName is empty;
            // otherwise the file written is destinationAMLFilePath, produced by copying
            // sourceAMLFilePath with that subtree replaced. Unknown references leave both files
            // untouched.
            if (reference == "TPRBCPFN")
            {
                var profinetAMLGenerator = new ProfinetAMLGenerator(kernel);
                var profinetAMLModel = profinetAMLGenerator.PrepareModelProfinet(destinationAMLFilePath);

                profinetAMLGenerator.UpdateAMLFile(profinetAMLModel, sourceAMLFilePath, destinationAMLFilePath);
            }
            else if (reference == "TPRBCPFB")
            {
                var profibusAMLGenerator = new ProfibusAMLGenerator(kernel);
                var profibusAMLModel = profibusAMLGenerator.PrepareModelProfibus(destinationAMLFilePath);

                profibusAMLGenerator.UpdateAMLFile(profibusAMLModel, sourceAMLFilePath, destinationAMLFilePath);
            }
        }
        #endregion

        #region Inner Class- Common
        /// <summary>
        /// Helpers shared by both bus generators. Each generator method creates its own instance,
        /// so the lazily loaded topology is cached per instance and nothing survives between calls.
        /// GetID writes new IDs back into the parameter attributes it reads them from, which
        /// changes kernel data as a side effect of building a model.
        /// </summary>
        private class Common
        {
            readonly IKernel _kernel;
            private AvatarTopology _avatarTopology;
            readonly string _gsdmlFileRefParam1;
            readonly string _gsdmlFileRefParam2;
            readonly string _gsdFileRefParam1;
            readonly string _gsdFileRefParam2;

            public Common(IKernel kernel)
            {
                _kernel = kernel;
                // Type-identifier templates. The Param1 forms take one code, such as "D" for the
                // device, "R" for the rack or "DAP" for the head. The Param2 forms take a code
                // plus a module id, such as "M" with a module number. The GSDML pair is used by
                // the Profinet layout and the GSD pair by the Profibus layout.
                _gsdmlFileRefParam1 = @"GSD:GSDML-V2.35-JALDEMEX-TESYSISLAND-20200404.XML/{0}";
                _gsdmlFileRefParam2 = @"GSD:GSDML-V2.35-JALDEMEX-TESYSISLAND-20200404.XML/{0}/{1}";
                _gsdFileRefParam1 = @"GSD:SCHE1135.GSD/{0}";
                _gsdFileRefParam2 = @"GSD:SCHE1135.GSD/{0}/{1}";
            }

            public string GSDMLFileParam1 { get { return _gsdmlFileRefParam1; } }
            public string GSDMLFileParam2 { get { return _gsdmlFileRefParam2; } }
            public string GSDFileParam1 { get { return _gsdFileRefParam1; } }
            public string GSDFileParam2 { get { return _gsdFileRefParam2; } }

            /// <summary>
            /// Loaded on first access and cached in _avatarTopology. If the kernel has no
            /// "AvatarTopology" element, the property returns null and repeats the lookup on the
            /// next access. Both PrepareModel methods dereference Avatars, VimLinkedAvatars and
            /// SafetyTopology without null checks, so the element must exist before a model is
            /// generated.
            /// </summary>
            public AvatarTopology AvatarTopology
            {
                get
                {
                    if (_avatarTopology == null && _kernel.ElementsProvider.ContainsElement("AvatarTopology"))
                    {
                        _avatarTopology = _kernel.ElementsProvider.GetElement<AvatarTopology>("AvatarTopology");
                    }
                    return _avatarTopology;
                }
            }

            public IKernel Kernel { get { return _kernel; } }

            /// <summary>
            /// Adds the Profibus node "PB1" under the given interface element. Its ID comes from
            /// the model's AMLNodeID attribute through GetID, so it stays the same once stored.
            /// NetworkAddress is the string form of the COMM.PROFIBUS D237 value, or null when the
            /// model or parameter is missing; in that case the writer emits the Attribute element
            /// without a Value.
            /// </summary>
            public void CreateCommunicationInterfaceModule(ParaValorization.Model.IModel avatarDeviceModel, AMLFileModel.InstanceHierarchy.InternalElement parent)
            {
                var attr = avatarDeviceModel?.GetChild("CFG#AMLGUID|ATB#AMLNodeID") as ParaValorization.Attributes.IAttribute;
                var pnAvatarDeviceID = GetID(attr);

                // Network module
                var network = new AMLFileModel.InstanceHierarchy.InternalElement("PB1", @"AutomationProjectConfigurationRoleClassLib/Node", new AMLFileModel.InstanceHierarchy.InternalElement.ExternalInterface(
                    "LogicalEndPoint_Node", @"CommunicationInterfaceClassLib/LogicalEndPoint"), pnAvatarDeviceID);

                parent.ListInternalElements.Add(network);
                network.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("Type", AMLFileModel.AMLDataType.String, "Profibus"));
                var profibusAddress = avatarDeviceModel?.GetChild("CFG#COMM.PROFIBUS|PRM#D237|ATB#Value") as ParaValorization.Attributes.IAttribute;
                string nodeAddress = profibusAddress?.AsString();
                network.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("NetworkAddress", AMLFileModel.AMLDataType.String, nodeAddress));
            }

            /// <summary>
            /// Always reads from the drive's own brick (slot "DEV#Drive"), whichever item is being
            /// built: D235 gives the IP address and D236 the subnet mask, both under COMM.ETHERNET.
            /// Each output is an empty string when the brick, model or attribute is missing, and
            /// otherwise the text produced by GetIpAddressFromUInt32Value.
            /// </summary>
            public void GetIPAddressAndSubnetMask(out string ipAddress, out string subnetMask)
            {
                ipAddress = string.Empty;
                subnetMask = string.Empty;
                string slot = string.Format(PARAMETER_BRICK_PATH, "DEV#Drive");

                var deviceBrick = Kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(slot);
                var deviceParamModel = deviceBrick?.GetModel("DeviceParameters");
                var ipAddr1 = deviceParamModel?.GetChild("CFG#COMM.ETHERNET|PRM#D235|ATB#Value") as ParaValorization.Attributes.IAttribute;
                ipAddress = GetIpAddressFromUInt32Value(ipAddr1);
                var ipAddr2 = deviceParamModel?.GetChild("CFG#COMM.ETHERNET|PRM#D236|ATB#Value") as ParaValorization.Attributes.IAttribute;
                subnetMask = GetIpAddressFromUInt32Value(ipAddr2);
            }

            /// <summary>
            /// Converts an attribute that holds an IPv4 address as a 32-bit value into text through
            /// the UIntToIpAddressString extension. A null attribute gives an empty string. The
            /// cast unboxes AsObject(), so the stored object must be a boxed uint or an
            /// InvalidCastException is thrown.
            /// </summary>
            public string GetIpAddressFromUInt32Value(ParaValorization.Attributes.IAttribute attribute)
            {
                var ipAddress = string.Empty;
                if (attribute != null)
                {
                    uint value = (uint)attribute.AsObject();
                    ipAddress = value.UIntToIpAddressString();
                }
                return ipAddress;
            }
            /// <summary>
            /// Generate AML XMl for each internal element
            /// </summary>
            /// <param name="writer">XmlWriter</param>
            /// <param name="type"></param>
            /// <param name="element">AML InternalElement</param>
            public void GenerateInternalElementsXML(XmlWriter writer, String type, AMLFileModel.InstanceHierarchy.InternalElement element)
            {

                // Writes the top-level project element only. Unlike the int overload, attribute
                // values go into a Value XML attribute instead of a Value child element, there is
                // no empty-name check, and only the first child element is written. That child
                // goes through the int overload, which then recurses through all of its
                // descendants.
                writer.WriteStartElement("InternalElement");
                writer.WriteAttributeString("Name", element.Name);
                // An element with no ID gets a random GUID at write time only; the model is not
                // updated, so the written ID differs on every write.
                writer.WriteAttributeString("ID", string.IsNullOrEmpty(element.ID) ? Guid.NewGuid().ToString() : element.ID);
                foreach (AMLFileModel.InstanceHierarchy.InternalElement.Attribute attribute in element.ListAttributes)
                {
                    writer.WriteStartElement("Attribute");
                    writer.WriteAttributeString("Name", attribute.Name);
                    writer.WriteAttributeString("AttributeDataType", attribute.DataType);
                    if (!String.IsNullOrEmpty(attribute.Value))
                    {
                        writer.WriteAttributeString("Value", attribute.Value);
                    }
                    if (!string.IsNullOrEmpty(attribute.DefaultValue))
                    {
                        writer.WriteAttributeString("DefaultValue", attribute.DefaultValue);
                    }
                    writer.WriteEndElement();
                }

                if (element._externalInterface != null && !String.IsNullOrEmpty(element._externalInterface.Name))
                {
                    writer.WriteStartElement("ExternalInterface");
                    writer.WriteAttributeString("Name", element._externalInterface.Name);
                    writer.WriteAttributeString("ID", Guid.NewGuid().ToString());
                    writer.WriteAttributeString("RefBaseClassPath", element._externalInterface.RefBaseClassPath);
                    writer.WriteEndElement();
                }

                if (element.ListInternalElements.Count > 0)
                {
                    GenerateInternalElementsXML(writer, 0, element.ListInternalElements[0], "");
                }
                // SupportedRoleClass is written last, after any children, and the following
                // WriteEndElement closes the InternalElement opened at the top of the method.
                writer.WriteStartElement("SupportedRoleClass");
                writer.WriteAttributeString("RefRoleClassPath", element.SupportedRoleClass);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            /// <summary>
            /// To generate internal elements xml under the topmost AutomationProject Element
            /// </summary>
            /// <param name="writer"></param>
            /// <param name="type">If called from GenerateAMLFile , 0 or different from 0 says that it should related to content of the main application 
            /// If called from UpdateAMLFile, type should be 3</param>
            /// <param name="element"></param>
            public void GenerateInternalElementsXML(XmlWriter writer, int type, AMLFileModel.InstanceHierarchy.InternalElement element, String name = "")
            {
                // Recursive writer for every element below the project root and for the
                // replacement subtree in ReadWriteDocument. An element whose Name is null or empty
                // is skipped together with all its children. So an item whose name parameter is
                // missing from the kernel, for example a null D498 device name, is absent from the
                // written file. The name argument overrides element.Name only at this level;
                // children are always written under their own names.
                if (element == null || String.IsNullOrEmpty(element?.Name))
                {
                    return;
                }

                writer.WriteStartElement("InternalElement");

                //Internal element name will be device name
                writer.WriteAttributeString("Name", string.IsNullOrEmpty(name) ? element.Name : name);
                writer.WriteAttributeString("ID", string.IsNullOrEmpty(element.ID) ? Guid.NewGuid().ToString() : element.ID);
                foreach (AMLFileModel.InstanceHierarchy.InternalElement.Attribute attribute in element.ListAttributes)
                {
                    writer.WriteStartElement("Attribute");
                    writer.WriteAttributeString("Name", attribute.Name);
                    writer.WriteAttributeString("AttributeDataType", attribute.DataType);
                    if (!String.IsNullOrEmpty(attribute.Value))
                    {
                        // The value is written as a Value child element with escaped text. A null
                        // or empty value produces no Value element, leaving only Name and
                        // AttributeDataType, and possibly DefaultValue.
                        writer.WriteStartElement("Value");
                        writer.WriteString(attribute.Value);
                        writer.WriteEndElement();
                    }
                    if (!String.IsNullOrEmpty(attribute.DefaultValue))
                    {
                        writer.WriteAttributeString("DefaultValue", attribute.DefaultValue);
                    }
                    writer.WriteEndElement();
                }

                if (element._externalInterface != null && !String.IsNullOrEmpty(element._externalInterface.Name))
                {
                    writer.WriteStartElement("ExternalInterface");
                    writer.WriteAttributeString("Name", element._externalInterface.Name);
                    writer.WriteAttributeString("ID", Guid.NewGuid().ToString());
                    writer.WriteAttributeString("RefBaseClassPath", element._externalInterface.RefBaseClassPath);
                    writer.WriteEndElement();
                }

                // Children are written in the order they were added to ListInternalElements, so
                // the order of the Add calls in the PrepareModel methods is the order of elements
                // in the file.
                foreach (AMLFileModel.InstanceHierarchy.InternalElement childElement in element.ListInternalElements)
                {
                    GenerateInternalElementsXML(writer, 0, childElement, "");
                }
                writer.WriteStartElement("SupportedRoleClass");
                writer.WriteAttributeString("RefRoleClassPath", element.SupportedRoleClass);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            /// <summary>
            /// Read the AML source file and write into the Destination file
            /// </summary>
            /// <param name="deviceElement">Devices InternalElement that are being created in the AML file.</param>
            /// <param name="sourceFile">Source File name</param>
            /// <param name="destFile">Destination File name</param>
            public void ReadWriteDocument(AMLFileModel.InstanceHierarchy.InternalElement deviceElement, string sourceFile, string destFile)
            {
                // Streams the source CAEX file into destFile node by node, starting at the first
                // AdditionalInformation element. The InternalElement whose ID equals
                // deviceElement.ID is replaced by a freshly written subtree that keeps the source
                // element's Name. The writer opens its own CAEXFile root, and the source root's
                // closing tag, reached at the end of the stream, closes it.
                XmlWriter writer = null;
                try
                {
                    // The reader is disposed by the using block. The writer is created inside that
                    // block but closed in finally, so both are released on success and on any
                    // exception thrown after the writer exists.
                    using (XmlReader reader = XmlReader.Create(sourceFile))
                    {
                        writer = XmlWriter.Create(destFile);
                        writer.WriteStartDocument();
                        writer.WriteStartElement("CAEXFile");
                        writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                        // FileName receives the sourceFile argument as given, which may be a full
                        // path, while the GenerateAMLFile methods record only the file name part.
                        writer.WriteAttributeString("FileName", sourceFile);
                        writer.WriteAttributeString("SchemaVersion", "2.15");
                        writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", null, "CAEX_ClassModel_V2.15.xsd");

                        //First child element must be additional info in CAEX file.
                        reader.MoveToContent();
                        // ReadToFollowing skips the source CAEXFile start tag and everything
                        // before the first AdditionalInformation. The do-while handles that
                        // element before calling Read, so it is copied as well. If the source has
                        // no AdditionalInformation, the reader ends at end of file and nothing
                        // beyond the new root is copied.
                        reader.ReadToFollowing("AdditionalInformation");
                        do
                        {
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    if (reader.Name.Equals("InternalElement"))
                                    {
                                        // Matching is by ID only. The device element's ID comes
                                        // from the persisted AMLDeviceID attribute, so the element
                                        // written by an earlier GenerateAMLFile for the same
                                        // parameters is the one found here.
                                        if (reader.GetAttribute("ID") == deviceElement?.ID)
                                        {
                                            string name = reader.GetAttribute("Name");
                                            if (deviceElement != null)
                                            {
                                                GenerateInternalElementsXML(writer, 0, deviceElement, name);
                                            }
                                            // ReadSubtree().Close() moves the reader to the end
                                            // tag of the replaced element, so the loop's Read
                                            // steps past it. The old content and its EndElement
                                            // are therefore never copied; without this call the
                                            // old children would follow the new subtree and an
                                            // extra end tag would be written.
                                            reader.ReadSubtree().Close();
                                            break;
                                        }
                                    }
                                    // Every other element, including InternalElements with a
                                    // different ID, is copied as a start tag with its attributes.
                                    // WriteAttributes with true also copies attributes that come
                                    // from defaults.
                                    writer.WriteStartElement(reader.Name);
                                    writer.WriteAttributes(reader, true);
                                    if (reader.IsEmptyElement) //Check if the Source is empty element. Write it as it is 
                                        writer.WriteEndElement();
                                    break;
                                case XmlNodeType.Text:  //Write the text value of the element
                                    writer.WriteString(reader.Value);  
                                    break;
                                case XmlNodeType.Whitespace:
                                case XmlNodeType.SignificantWhitespace:
                                    writer.WriteWhitespace(reader.Value);
                                    break;
                                case XmlNodeType.CDATA:
                                    writer.WriteCData(reader.Value);
                                    break;
                                case XmlNodeType.EntityReference:
                                    writer.WriteEntityRef(reader.Name);
                                    break;
                                case XmlNodeType.ProcessingInstruction:
                                case XmlNodeType.XmlDeclaration:
                                    writer.WriteProcessingInstruction(reader.Name, reader.Value);
                                    break;
                                // Each copied non-empty start tag is closed here. The last
                                // EndElement, from the source CAEXFile root, closes the root
                                // opened at the top of the method.
                                case XmlNodeType.EndElement:
                                    writer.WriteEndElement();
                                    break;
                            }
                        }
                        while (reader.Read());
                    }
                }
                finally
                {
                    // Flush and Close run even when reading fails, so whatever was written before
                    // the error remains in destFile. Close also writes end tags for any elements
                    // still open.
                    writer?.Flush();
                    writer?.Close();
                }
            }

            /// <summary>
            /// Generate Empty Slots for TeSys island AML
            /// </summary>
            /// <param name="Parent"></param>
            /// <param name="filledSlotsCount"></param>
            public void GenerateEmptySlotsForAvatar(AMLFileModel.InstanceHierarchy.InternalElement Parent, int filledSlotsCount)
            {
                // Fills the avatar slots after the used ones with placeholder DeviceItems, up to
                // 100 in total. Names start at "Empty Slot_" + filledSlotsCount and PositionNumber
                // is one higher. With 5 filled slots, 95 items are added, named Empty Slot_5 to
                // Empty Slot_99, at positions 6 to 100. The guard compares filledSlotsCount with
                // the remaining count, so it throws ArgumentOutOfRangeException once
                // filledSlotsCount reaches 50 (50 >= 50).
                const int TOTAL_SLOTS_TO_GENERATE = 100;

                var result = TOTAL_SLOTS_TO_GENERATE - filledSlotsCount;

                if (filledSlotsCount >= result)
                {
                    throw new ArgumentOutOfRangeException("startingCount", "startingCount should be less than totalSlotsToGenerate");
                }

                for (int index = 1; index <= result; index++)
                {
                    int currentElement = filledSlotsCount + index - 1;
                    var emptySlotElement = new AMLFileModel.InstanceHierarchy.InternalElement("Empty Slot_" + currentElement, @"AutomationProjectConfigurationRoleClassLib/DeviceItem", "");
                    Parent.ListInternalElements.Add(emptySlotElement);
                    emptySlotElement.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("PositionNumber", AMLFileModel.AMLDataType.Int, (currentElement + 1).ToString()));
                    emptySlotElement.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("BuiltIn", AMLFileModel.AMLDataType.Boolean, "false"));
                    // Every placeholder uses the "M" code with module "2" in the GSD two-argument
                    // template, and has no ID, so the writer assigns a new GUID each time.
                    emptySlotElement.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("TypeIdentifier", AMLFileModel.AMLDataType.String, string.Format(GSDFileParam2, "M", "2")));
                }
            }
            /// <summary>
            /// Adds placeholders after the filled device slots until there are 21 device slots in
            /// total. Numbering starts at 100 + filledSlotsCount and positions are one higher. With
            /// 3 filled slots, 18 items named Empty Slot_103 to Empty Slot_120 are added at
            /// positions 104 to 121. With none filled, the 21 items run from Empty Slot_100 at
            /// position 101. The method throws ArgumentOutOfRangeException when 21 or more slots
            /// are filled.
            /// </summary>
            public void GenerateEmptySlotsForDevices(AMLFileModel.InstanceHierarchy.InternalElement Parent, int filledSlotsCount)
            {
                const int TOTAL_SLOTS_TO_GENERATE = 21;

                var result = TOTAL_SLOTS_TO_GENERATE - filledSlotsCount;

                if (filledSlotsCount >= TOTAL_SLOTS_TO_GENERATE)
                {
                    throw new ArgumentOutOfRangeException("startingCount", "startingCount should be less than totalSlotsToGenerate");
                }

                for (int index = 1; index <= result; index++)
                {
                    int currentElement = 99 + filledSlotsCount + index;
                    var emptySlotElement = new AMLFileModel.InstanceHierarchy.InternalElement("Empty Slot_" + currentElement, @"AutomationProjectConfigurationRoleClassLib/DeviceItem", "");
                    Parent.ListInternalElements.Add(emptySlotElement);
                    emptySlotElement.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("PositionNumber", AMLFileModel.AMLDataType.Int, (currentElement + 1).ToString()));
                    emptySlotElement.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("BuiltIn", AMLFileModel.AMLDataType.Boolean, "false"));
                    emptySlotElement.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("TypeIdentifier", AMLFileModel.AMLDataType.String, string.Format(GSDFileParam2, "M", "2")));
                }
            }

            /// <summary>
            /// Returns the attribute's stored ID. When the value is null, empty or "0", it creates
            /// a GUID and stores it back through SetID, so the next call and later updates return
            /// the same ID; a zero-valued attribute therefore counts as unset. With a null
            /// attribute nothing is stored and every call yields a different GUID, so an element
            /// built from a missing attribute gets a new ID on each generation.
            /// </summary>
            public string GetID(ParaValorization.Attributes.IAttribute attr)
            {
                var id = attr?.AsString();
                if (string.IsNullOrEmpty(id) || "0".Equals(id))
                {
                    id = Guid.NewGuid().ToString();
                    SetID(attr, id);
                }
                return id;
            }

            /// <summary>
            /// Passes this Common instance as the change source and true as the third ChangeFrom
            /// argument. A null attribute is ignored.
            /// </summary>
            private void SetID(ParaValorization.Attributes.IAttribute attr, string value)
            {
                attr?.ChangeFrom(this, value, true);
            }
        }
        #endregion
        #region inner class- Profinet

        /// <summary>
        /// Builds the Profinet layout under the rack. It adds the head item for avatar S001, with
        /// its input, output and acyclic submodules and its Ethernet interface, then one module per
        /// other avatar, one item per device of those avatars, one VIM item and one SIL item per
        /// safety group. Type names come from the two TID_ lookup tables.
        /// </summary>
        private class ProfinetAMLGenerator
        {
            Dictionary<string, string> _avatarTypeNameLookupDictionary;
            Dictionary<string, string> _deviceTypeNameLookupDictionary;

            IKernel _kernel;
            /// <summary>
            /// The constructor fills both lookup tables, so each new instance builds them afresh
            /// before PrepareModelProfinet reads them.
            /// </summary>
            public ProfinetAMLGenerator(IKernel kernel)
            {
                _kernel = kernel;
                FillAvatarTypeNameLookupDictionary();
                FillDeviceTypeNameLookupDictionary();
            }

            /// <summary>
            /// Prepare the model for Profinet CAEX file
            /// </summary>
            /// <param name="amlFilePath">AML file path</param>
            /// <returns>Return AML data model</returns>
            public AMLFileModel PrepareModelProfinet(string amlFilePath)
            {
                // Model
                AMLFileModel AMLFileModel = null;
                // The drive brick supplies the device and rack IDs. deviceParameterModel is later
                // reassigned for each avatar, device, VIM and safety group, so each read below
                // uses the model of the item being built at that point.
                var common = new Common(_kernel);
                string slot = string.Format(PARAMETER_BRICK_PATH, "DEV#Drive");
                var deviceBrick = common.Kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(slot);
                var deviceParameterModel = deviceBrick?.GetModel("DeviceParameters");

                try
                {
                    // The hierarchy is project root, then the "Tesys Island Devices" folder, then
                    // the device, then the rack. UpdateAMLFile reaches the device at index
                    // [0][0][0], so this nesting and the order of these first Add calls must stay
                    // as they are.
                    AMLFileModel = new AMLFileModel(amlFilePath);

                    // Additional information
                    var documentVersions = new AMLFileModel.AdditionalInformation(AMLFileModel, "DocumentVersions");
                    AMLFileModel.listAdditionalInfo.Add(documentVersions);

                    // InstanceHierarchy
                    var instanceHierarchy = new AMLFileModel.InstanceHierarchy(AMLFileModel, "Tesys Island Instance Hierarchy");
                    AMLFileModel.instanceHierarchy = instanceHierarchy;

                    var rootObject = new AMLFileModel.InstanceHierarchy.InternalElement(instanceHierarchy, "Tesys Island Topmost element", "AutomationProjectConfigurationRoleClassLib/AutomationProject");
                    rootObject.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("ProjectManufacturer", AMLFileModel.AMLDataType.String));
                    rootObject.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("ProjectSign", AMLFileModel.AMLDataType.String));
                    rootObject.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("ProjectRevision", AMLFileModel.AMLDataType.String));
                    rootObject.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("ProjectInformation", AMLFileModel.AMLDataType.String));

                    instanceHierarchy.ListInternalElements.Add(rootObject);

                    var tesysDevices = new AMLFileModel.InstanceHierarchy.InternalElement("Tesys Island Devices", @"AutomationProjectConfigurationRoleClassLib/DeviceUserFolder");

                    rootObject.ListInternalElements.Add(tesysDevices);
                    var attr = deviceParameterModel?.GetChild("CFG#AMLGUID|ATB#AMLDeviceID") as ParametersManager.Valorizations.Attributes.IAttribute;
                    var deviceID = common.GetID(attr);
                    // The device element is named after the first 23 characters of its ID; for a
                    // 36-character GUID as created by GetID, this is the first four
                    // hyphen-separated groups. A stored ID shorter than 23 characters makes
                    // Substring throw.
                    var deviceInternalElement = new AMLFileModel.InstanceHierarchy.InternalElement(deviceID?.Substring(0, 23), @"AutomationProjectConfigurationRoleClassLib/Device", deviceID);

                    tesysDevices.ListInternalElements.Add(deviceInternalElement);
                    deviceInternalElement.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("TypeIdentifier", AMLFileModel.AMLDataType.String,
                                                                                     string.Format(common.GSDMLFileParam1, "D")));
                    attr = deviceParameterModel?.GetChild("CFG#AMLGUID|ATB#AMLRackID") as ParametersManager.Valorizations.Attributes.IAttribute;
                    string idAML = common.GetID(attr);
                    // The rack uses its own persisted AMLRackID. Every avatar, device, VIM and SIL
                    // item below is added to this rack in the order of the loops that follow.
                    var RackElement = new AMLFileModel.InstanceHierarchy.InternalElement("Rack", @"AutomationProjectConfigurationRoleClassLib/DeviceItem", idAML);
                    deviceInternalElement.ListInternalElements.Add(RackElement);
                    RackElement.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("TypeName", AMLFileModel.AMLDataType.String, "Rack"));
                    RackElement.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("PositionNumber", AMLFileModel.AMLDataType.Int, "0"));
                    RackElement.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("BuiltIn", AMLFileModel.AMLDataType.Boolean, "false"));
                    RackElement.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("TypeIdentifier", AMLFileModel.AMLDataType.String,
                                                                                         string.Format(common.GSDMLFileParam2, "R", "DIM 1 V2.2.0")));

                    var deviceInternalElementRackElement = RackElement;
                    // The first pass over the avatars creates one rack item each, reading each
                    // avatar's brick by its SlotId. S001 becomes the head module. All other
                    // avatars become modules whose position is Position - 1, so the avatar at
                    // Position 2 gets PositionNumber 1.
                    foreach (var avatarInfo in common.AvatarTopology.Avatars)
                    {
                        slot = string.Format(PARAMETER_BRICK_PATH, avatarInfo.SlotId);
                        var avatarDeviceParaBrick = common.Kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(slot);
                        deviceParameterModel = avatarDeviceParaBrick?.GetModel("DeviceParameters");

                        if (avatarInfo.ID == "S001")
                        {
                            // The head's element name is the COMM.ETHERNET D664 value, replaced by
                            // "TeSysisland_Profinet" when that value is missing or empty.
                            var deviceName = deviceParameterModel?.GetConfiguration("COMM.ETHERNET")?.GetParameter("D664")?.GetAttribute("Value")?.AsString();

                            var attrSlot = deviceParameterModel?.GetChild("CFG#AMLGUID|ATB#AMLAvatarID") as ParametersManager.Valorizations.Attributes.IAttribute;
                            var avatarSlotID = common.GetID(attrSlot);
                            var tpnCoumm = string.IsNullOrEmpty(deviceName) ? "TeSysisland_Profinet" : deviceName;
                            var parameterMapping = new AMLFileModel.InstanceHierarchy.InternalElement(tpnCoumm, @"AutomationProjectConfigurationRoleClassLib/DeviceItem", avatarSlotID);
                            deviceInternalElementRackElement.ListInternalElements.Add(parameterMapping);
                            parameterMapping.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("TypeName", AMLFileModel.AMLDataType.String, "TeSys island - PROFINET communication"));
                            parameterMapping.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("DeviceItemType", AMLFileModel.AMLDataType.String, "HeadModule"));
                            parameterMapping.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("PositionNumber", AMLFileModel.AMLDataType.Int, "0"));
                            parameterMapping.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("BuiltIn", AMLFileModel.AMLDataType.Boolean, "false"));
                            parameterMapping.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("TypeIdentifier", AMLFileModel.AMLDataType.String,
                                                                                         string.Format(common.GSDMLFileParam2, "DAP", "DIM 1 V2.2.0")));
                            // The head's submodules take positions 0 to 2 and its network
                            // interface X1 takes position 3, all inside the head item.
                            CreateInputModule(parameterMapping, "0");
                            CreateOutputModule(parameterMapping, "1");
                            CreateAcyclicModule(parameterMapping, "2");

                            // The interface and port IDs come from the S001 avatar's model, but
                            // the IP address and subnet mask come from the drive brick through
                            // GetIPAddressAndSubnetMask.
                            CreateNetworkInterfaceModuleXML(deviceParameterModel, parameterMapping, _kernel);
                        }
                        else
                        {
                            // The module element takes its name from IDENTIFICATION D67. A null
                            // name drops the whole module, submodules included, from the written
                            // file.
                            var ExtprmValue = (deviceParameterModel?.GetChild("CFG#IDENTIFICATION|PRM#D67|ATB#Value") as ParametersManager.Valorizations.Attributes.IAttribute)?.AsString();
                            var attrSlot = deviceParameterModel?.GetChild("CFG#AMLGUID|ATB#AMLAvatarID") as ParametersManager.Valorizations.Attributes.IAttribute;
                            var avatarSlotID = common.GetID(attrSlot);
                            var parameterMapping = new AMLFileModel.InstanceHierarchy.InternalElement(ExtprmValue, @"AutomationProjectConfigurationRoleClassLib/DeviceItem", avatarSlotID);
                            deviceInternalElementRackElement.ListInternalElements.Add(parameterMapping);
                            string avatarTypeName = string.Empty;
                            // The type-name key is "TID_" + avatar ID. It switches to the "_LCTRL"
                            // variant only when IsStandardLoadAvatar holds and that key exists;
                            // for example, ID "L003" with the suffixed key present looks up
                            // "TID_L003_LCTRL". An ID missing from the table gives an empty
                            // TypeName.
                            string avatarTypeKey = "TID_" + avatarInfo.ID;
                            if (avatarInfo.ID.IsStandardLoadAvatar() && _avatarTypeNameLookupDictionary.ContainsKey(avatarTypeKey + "_LCTRL")) { avatarTypeKey = avatarTypeKey + "_LCTRL"; }
                            if (_avatarTypeNameLookupDictionary.ContainsKey(avatarTypeKey))
                            {
                                avatarTypeName = _avatarTypeNameLookupDictionary[avatarTypeKey];
                            }
                            parameterMapping.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("TypeName", AMLFileModel.AMLDataType.String, avatarTypeName));
                            var position = avatarInfo.Position - 1;
                            parameterMapping.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("PositionNumber", AMLFileModel.AMLDataType.Int, position.ToString()));
                            parameterMapping.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("BuiltIn", AMLFileModel.AMLDataType.Boolean, "false"));

                            // The TypeIdentifier suffix is added whenever IsStandardLoadAvatar
                            // holds, whether or not the lookup table has the suffixed key. This
                            // gives, for example, "M" with "L003_LCTRL" in the GSDML template.
                            string type = avatarInfo.ID;
                            if (avatarInfo.ID.IsStandardLoadAvatar()) { type = type + "_LCTRL"; }
                            parameterMapping.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("TypeIdentifier", AMLFileModel.AMLDataType.String,
                                                                                                 string.Format(common.GSDMLFileParam2, "M", type)));

                            CreateInputModule(parameterMapping, "0");
                            CreateOutputModule(parameterMapping, "1");
                            CreateAcyclicModule(parameterMapping, "2");
                        }
                    }

                    // The second pass adds the devices of every avatar other than S001, placed
                    // after all avatar items. Each device's position is 100 + Position - 1, so a
                    // device at Position 3 becomes PositionNumber 102. The device's own
                    // AMLAvatarID attribute supplies its ID, and its name comes from INFORMATION
                    // D498.
                    foreach (var avatarInfo in common.AvatarTopology.Avatars)
                    {
                        if (!avatarInfo.ID.Equals("S001"))
                        {
                            foreach (AvatarDevice device in avatarInfo.Devices)
                            {
                                slot = string.Format(PARAMETER_BRICK_PATH, device.SlotId);
                                deviceParameterModel = _kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(slot)?.GetModel("DeviceParameters");
                                string deviceSlotName = (deviceParameterModel?.GetChild("CFG#INFORMATION|PRM#D498|ATB#Value") as ParametersManager.Valorizations.Attributes.IAttribute)?.AsString();
                                attr = deviceParameterModel?.GetChild("CFG#AMLGUID|ATB#AMLAvatarID") as ParametersManager.Valorizations.Attributes.IAttribute;
                                idAML = common.GetID(attr);
                                var parameterMapping = new AMLFileModel.InstanceHierarchy.InternalElement(deviceSlotName, @"AutomationProjectConfigurationRoleClassLib/DeviceItem", idAML);
                                deviceInternalElementRackElement.ListInternalElements.Add(parameterMapping);
                                string VarValue = string.Empty;
                                // GetDeviceId maps the device's product code to a TID_ key for
                                // TypeName and, through VarValue, to the module id used in
                                // TypeIdentifier. An unknown code leaves both empty.
                                string deviceId  = GetDeviceId(device.SlotId,out VarValue);
                                string deviceTypeName = string.Empty;
                                if (_deviceTypeNameLookupDictionary.ContainsKey(deviceId))
                                {
                                    deviceTypeName = _deviceTypeNameLookupDictionary[deviceId];
                                }
                                int position = 100 + device.Position - 1;
                                parameterMapping.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("TypeName", AMLFileModel.AMLDataType.String, deviceTypeName));
                                parameterMapping.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("PositionNumber", AMLFileModel.AMLDataType.Int, position.ToString()));
                                parameterMapping.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("BuiltIn", AMLFileModel.AMLDataType.Boolean, "false"));
                                parameterMapping.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("TypeIdentifier", AMLFileModel.AMLDataType.String,
                                                                                                     string.Format(common.GSDMLFileParam2, "M", VarValue)));
                                CreateAcyclicModule(parameterMapping, "0");
                            }
                        }
                    }
                    // One VIM item is added whenever any avatar is linked to a VIM, however many
                    // are linked. Its model comes from the fixed slot "DEV#Drive$DEV#Slot0". A
                    // DevicePosition that does not parse as a UInt16 leaves VIMPosition at 0,
                    // giving PositionNumber 99.
                    if (common.AvatarTopology.VimLinkedAvatars.Count > 0)
                    {
                        slot = string.Format(PARAMETER_BRICK_PATH, "DEV#Drive$DEV#Slot0");
                        deviceParameterModel = _kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(slot)?.GetModel("DeviceParameters");
                        var devicePosition = deviceParameterModel?.GetChild("CFG#DeviceModule|ATB#DevicePosition") as ParametersManager.Valorizations.Attributes.IAttribute;
                        
                        string VIMDeviceName = (deviceParameterModel?.GetChild("CFG#INFORMATION|PRM#D498|ATB#Value") as ParametersManager.Valorizations.Attributes.IAttribute)?.AsString();
                        UInt16.TryParse(devicePosition?.AsString(),out ushort VIMPosition);
                        attr = deviceParameterModel?.GetChild("CFG#AMLGUID|ATB#AMLAvatarID") as ParametersManager.Valorizations.Attributes.IAttribute;
                        idAML = common.GetID(attr);
                        var parameterMapping = new AMLFileModel.InstanceHierarchy.InternalElement(VIMDeviceName, @"AutomationProjectConfigurationRoleClassLib/DeviceItem", idAML);
                        deviceInternalElementRackElement.ListInternalElements.Add(parameterMapping);
                        string vimDeviceTypeName = string.Empty;
                        if (_deviceTypeNameLookupDictionary.ContainsKey("TID_VIM"))
                        {
                            vimDeviceTypeName = _deviceTypeNameLookupDictionary["TID_VIM"];
                        }
                        int position = 100 + VIMPosition - 1;
                        parameterMapping.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("TypeName", AMLFileModel.AMLDataType.String, vimDeviceTypeName));
                        parameterMapping.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("PositionNumber", AMLFileModel.AMLDataType.Int, position.ToString()));
                        parameterMapping.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("BuiltIn", AMLFileModel.AMLDataType.Boolean, "false"));
                        parameterMapping.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("TypeIdentifier", AMLFileModel.AMLDataType.String,
                                                                                             string.Format(common.GSDMLFileParam2, "M", "Mod_VIM")));
                        CreateAcyclicModule(parameterMapping, "0");
                    }
                                  
                    // Adds one SIL interface item per safety group, read from the group's SimPMId
                    // brick and placed at 100 + SimPosition - 1. SafetyTopology and SafeGroupList
                    // are dereferenced directly, so the topology must provide them.
                    foreach (var SafeGroupDetail in common.AvatarTopology.SafetyTopology.SafeGroupList)
                    {
                       slot = string.Format(PARAMETER_BRICK_PATH, SafeGroupDetail.SimPMId);
                       deviceParameterModel = _kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(slot)?.GetModel("DeviceParameters");
                       string safeSIMDeviceName = (deviceParameterModel?.GetChild("CFG#INFORMATION|PRM#D498|ATB#Value") as ParametersManager.Valorizations.Attributes.IAttribute)?.AsString();
                       attr = deviceParameterModel?.GetChild("CFG#AMLGUID|ATB#AMLAvatarID") as ParametersManager.Valorizations.Attributes.IAttribute;
                       idAML = common.GetID(attr);
                       var parameterMapping = new AMLFileModel.InstanceHierarchy.InternalElement(safeSIMDeviceName, @"AutomationProjectConfigurationRoleClassLib/DeviceItem", idAML);
                       deviceInternalElementRackElement.ListInternalElements.Add(parameterMapping);
                       string safesimDeviceTypeName = string.Empty;
                       if (_deviceTypeNameLookupDictionary.ContainsKey("TID_SIM"))
                       {
                           safesimDeviceTypeName = _deviceTypeNameLookupDictionary["TID_SIM"];
                       }
                       int position = 100 + SafeGroupDetail.SimPosition - 1;

                       parameterMapping.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("TypeName", AMLFileModel.AMLDataType.String, safesimDeviceTypeName));
                       parameterMapping.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("PositionNumber", AMLFileModel.AMLDataType.Int, position.ToString()));
                       parameterMapping.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("BuiltIn", AMLFileModel.AMLDataType.Boolean, "false"));
                       parameterMapping.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("TypeIdentifier", AMLFileModel.AMLDataType.String,
                                                                                            string.Format(common.GSDMLFileParam2, "M", "Mod_SIM")));
                       CreateAcyclicModule(parameterMapping, "0");
                    }
                }
                catch (Exception)
                {
                    throw;
                }

                return AMLFileModel;
            }

            /// <summary>
            /// Create file for Profinet
            /// </summary>
            /// <param name="model">AML Model object for profinet</param>
            public void GenerateAMLFile(AMLFileModel model)
            {
                // Writes the whole model: the CAEXFile root with its schema attributes, two fixed
                // AdditionalInformation blocks, then InstanceHierarchy containing the project root
                // element. A null or empty FileName writes nothing. Only the first top-level
                // element of the hierarchy is written.
                var common = new Common(_kernel);
                if (string.IsNullOrEmpty(model?.FileName))
                    return;


                // XmlWriter.Create with a path creates the file or overwrites an existing one.
                using (XmlWriter writer = XmlWriter.Create(model.FileName))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("CAEXFile");
                    writer.WriteAttributeString("FileName", Path.GetFileName(model.FileName));
                    writer.WriteAttributeString("SchemaVersion", "2.15");

                    writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                    writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", null, "CAEX_ClassModel_V2.15.xsd");

                    writer.WriteStartElement("AdditionalInformation");
                    writer.WriteAttributeString("AutomationMLVersion", "2.0");
                    writer.WriteEndElement();


                    // Write additional information
                    writer.WriteStartElement("AdditionalInformation");
                    writer.WriteAttributeString("DocumentVersions", "Recommendations");
                    writer.WriteStartElement("Document");
                    writer.WriteAttributeString("DocumentIdentifier", "AR APC");
                    writer.WriteAttributeString("Version", "1.0.0");
                    writer.WriteEndElement();
                    writer.WriteEndElement();


                    // PrepareModelProfinet always gives the hierarchy a name, so InstanceHierarchy
                    // is opened here and closed by the WriteEndElement below. Disposing the writer
                    // then closes the still-open CAEXFile root.
                    if (model.instanceHierarchy != null && !String.IsNullOrEmpty(model.instanceHierarchy.Name))
                    {
                        writer.WriteStartElement("InstanceHierarchy");
                        writer.WriteAttributeString("Name", model.instanceHierarchy.Name);
                    }
                    if (model.instanceHierarchy.ListInternalElements.Count > 0)
                    {
                        common.GenerateInternalElementsXML(writer, "0", model.instanceHierarchy.ListInternalElements[0]);
                    }
                    writer.WriteEndElement();
                    writer.Flush();
                }
            }

            /// <summary>
            /// Updates AML file for the Profinet
            /// </summary>
            /// <param name="model"></param>
            /// <param name="sourceFile"></param>
            /// <param name="destFile"></param>
            public void UpdateAMLFile(AMLFileModel model, String sourceFile, String destFile)
            {
                // Selects the device element (root [0], devices folder [0], device [0]) and lets
                // ReadWriteDocument replace the element with the same ID in sourceFile, writing
                // the result to destFile. The rest of the source file, including other elements'
                // names and IDs, is copied unchanged.
                var common = new Common(_kernel);
                if (string.IsNullOrEmpty(model?.FileName))
                    return;

                AMLFileModel.InstanceHierarchy.InternalElement internalElement = model.instanceHierarchy.ListInternalElements[0].ListInternalElements[0].ListInternalElements[0];
                common.ReadWriteDocument(internalElement, sourceFile, destFile);
            }

            /// <summary>
            /// Keys are "TID_" plus an avatar ID. Some IDs appear only in their "_LCTRL" form,
            /// which the lookup in PrepareModelProfinet chooses when IsStandardLoadAvatar holds.
            /// </summary>
            private void FillAvatarTypeNameLookupDictionary() => _avatarTypeNameLookupDictionary = new Dictionary<string, string>
                {
                    {"TID_D001","Switch"},
                    {"TID_D002","Switch - SIL Stop, W. Cat 1/2" },
                    {"TID_D003","Switch - SIL Stop, W. Cat 3/4"},
                    {"TID_D004","Digital I/O"},
                    {"TID_D005","Analog I/O"},
                    {"TID_L001","Power Interface"},
                    {"TID_L002","Power Interface with IO"},
                    {"TID_L003_LCTRL","Motor One Direction"},
                    {"TID_L004","Motor One Direction - SIL Stop, W. Cat 1/2"},
                    {"TID_L005","Motor One Direction - SIL Stop, W. Cat 3/4"},
                    {"TID_L006_LCTRL","Motor Two Directions"},
                    {"TID_L007",	"Motor Two Directions - SIL Stop, W. Cat 1/2"},
                    {"TID_L008",	"Motor Two Directions - SIL Stop, W. Cat 3/4"},
                    {"TID_L009_LCTRL",	"Motor Y/D One Direction"},
                    {"TID_L010_LCTRL",	"Motor Y/D Two Directions"},
                    {"TID_L011_LCTRL","Motor Two Speeds"},
                    {"TID_L012","Motor Two Speeds - SIL Stop, W. Cat 1/2"},
                    {"TID_L013","Motor Two Speeds - SIL Stop, W. Cat 3/4"},
                    {"TID_L014_LCTRL","Motor Two Speeds Two Directions"},
                    {"TID_L015","Motor Two Speeds Two Directions - SIL Stop, W. Cat 1/2"},
                    {"TID_L016","Motor Two Speeds Two Directions - SIL Stop, W. Cat 3/4"},
                    {"TID_L017","Resistor"},
                    {"TID_L018","Power Supply"},
                    {"TID_L019","Transformer"},
                    {"TID_A001","Pump"},
                    {"TID_A005","Conveyor One Direction"},
                    {"TID_A006","Conveyor One Direction - SIL Stop, W. Cat 1/2"},
                    {"TID_A007","Conveyor Two Directions"},
                    {"TID_A008","Conveyor Two Directions - SIL Stop, W. Cat 1/2"}
                };

            /// <summary>
            /// Keyed by the TID_ names that GetDeviceId returns. TID_VIM and TID_SIM are also
            /// looked up directly for the VIM and safety-group items.
            /// </summary>
            private void FillDeviceTypeNameLookupDictionary() => _deviceTypeNameLookupDictionary = new Dictionary<string, string>
                {
                    {"TID_SIM","SIL Interface Module"},
                    {"TID_VIM","Voltage Interface Module"},
                    {"TID_PIM","Power Interface Module"},
                    {"TID_IOM","I/O Module"},
                    {"TID_StarterD","Standard or SIL Starter"},
                };

            /// <summary>
            /// Reads the product code from INFORMATION D11 of the slot's brick and groups it. The
            /// listed starter codes, the VIM code, the SIM code, two I/O codes and three
            /// power-interface codes each map to a TID_ key, which is returned, and a Mod_ module
            /// id, passed back through moduleId. A missing brick or an unlisted code gives empty
            /// strings for both.
            /// </summary>
            private string GetDeviceId(string deviceSlotId,out string moduleId)
            {
                string deviceName = string.Empty;
                moduleId = string.Empty;
                string slot = string.Format(PARAMETER_BRICK_PATH, deviceSlotId);

                // D11 is read from the brick in one step through its full MDL#DeviceParameters
                // path, instead of through GetModel as elsewhere in this file.
                var deviceIdentifier = _kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(slot)?.
                                         GetElement("MDL#DeviceParameters|CFG#INFORMATION|PRM#D11|ATB#Value") as ParametersManager.Valorizations.Attributes.IAttribute;

                switch (deviceIdentifier?.AsString())
                {
                    case "TPRST009":
                    case "TPRSS009":
                    case "TPRST025":
                    case "TPRSS025":
                    case "TPRST038":
                    case "TPRSS038":
                    case "TPRST065":
                    case "TPRSS065":
                    case "TPRST080":
                    case "TPRSS080":
                        deviceName = "TID_StarterD";
                        moduleId = "Mod_Starter";
                        break;
                    case "TPRVM001":
                        deviceName = "TID_VIM";
                        moduleId = "Mod_VIM";
                        break;
                    case "TPRSM001":
                        deviceName = "TID_SIM";
                        moduleId = "Mod_SIM";
                        break;
                    case "TPRAN2X1":
                    case "TPRDG4X2":
                        deviceName = "TID_IOM";
                        moduleId = "Mod_IOM";
                        break;
                    case "TPRPM009":
                    case "TPRPM038":
                    case "TPRPM080":
                        deviceName = "TID_PIM";
                        moduleId = "Mod_PIM";
                        break;
                }
                return deviceName;
            }
            /// <summary>
            /// Creates EmptyInput module for Profinet Avatars
            /// </summary>
            /// <param name="parent"></param>
            /// <param name="positionNumber"></param>
            private void CreateInputModule(AMLFileModel.InstanceHierarchy.InternalElement parent, string positionNumber)
            {
                // Built-in placeholder submodule with an empty ID, so the writer gives it a new
                // GUID on each write. The output and acyclic helpers below differ only in element
                // name.
                var inputSubmodule = new AMLFileModel.InstanceHierarchy.InternalElement("Input submodule", @"AutomationProjectConfigurationRoleClassLib/DeviceItem", "");
                parent.ListInternalElements.Add(inputSubmodule);
                inputSubmodule.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("PositionNumber", AMLFileModel.AMLDataType.Int, positionNumber));
                inputSubmodule.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("BuiltIn", AMLFileModel.AMLDataType.Boolean, "true"));
            }

            /// <summary>
            /// Creates EmptyOutput module for Profinet Avatars
            /// </summary>
            /// <param name="parent"></param>
            /// <param name="positionNumber"></param>
            private void CreateOutputModule(AMLFileModel.InstanceHierarchy.InternalElement parent, string positionNumber)
            {
                var outputSubmodule = new AMLFileModel.InstanceHierarchy.InternalElement("Output submodule", @"AutomationProjectConfigurationRoleClassLib/DeviceItem", "");
                parent.ListInternalElements.Add(outputSubmodule);
                outputSubmodule.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("PositionNumber", AMLFileModel.AMLDataType.Int, positionNumber));
                outputSubmodule.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("BuiltIn", AMLFileModel.AMLDataType.Boolean, "true"));
            }

            /// <summary>
            /// Creates EmptyAcyclic module for Profinet Avatars
            /// </summary>
            /// <param name="parent"></param>
            /// <param name="positionNumber"></param>
            private void CreateAcyclicModule(AMLFileModel.InstanceHierarchy.InternalElement parent, string positionNumber)
            {
                // Used alone at position 0 for device, VIM and SIL items, and at position 2 beside
                // the input and output submodules for avatars.
                var acyclicSubmodule = new AMLFileModel.InstanceHierarchy.InternalElement("Acyclic submodule", @"AutomationProjectConfigurationRoleClassLib/DeviceItem", "");
                parent.ListInternalElements.Add(acyclicSubmodule);
                acyclicSubmodule.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("PositionNumber", AMLFileModel.AMLDataType.Int, positionNumber));
                acyclicSubmodule.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("BuiltIn", AMLFileModel.AMLDataType.Boolean, "true"));
            }

            /// <summary>
            /// Create Network Interface Module for S001(System avatar)
            /// </summary>
            /// <param name="avatarDeviceModel">Current avatar device model</param>
            /// <param name="parent">Parent element</param>
            /// <param name="kernelObj">Kernel/Architecture object</param>
            private void CreateNetworkInterfaceModuleXML(ParaValorization.Model.IModel avatarDeviceModel, AMLFileModel.InstanceHierarchy.InternalElement parent, IKernel kernelObj)
            {
                // Builds interface X1, which holds the Ethernet node IE1 and ports P1 and P2. Each
                // gets its own persisted ID from the avatar model's AMLGUID attributes. A new
                // Common is created from the kernel passed in, so no cached state is shared with
                // the caller's instance.
                var common = new Common(kernelObj);
                var attr = avatarDeviceModel?.GetChild("CFG#AMLGUID|ATB#AMLCommunicationInterfaceID") as ParametersManager.Valorizations.Attributes.IAttribute;
                var iD = common.GetID(attr);

                // Commnication interface
                var networkInterface = new AMLFileModel.InstanceHierarchy.InternalElement("X1", @"AutomationProjectConfigurationRoleClassLib/CommunicationInterface",
                    new AMLFileModel.InstanceHierarchy.InternalElement.ExternalInterface("LogicalEndPoint_Interface", @"CommunicationInterfaceClassLib/LogicalEndPoint"), iD);

                parent.ListInternalElements.Add(networkInterface);
                networkInterface.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("Label", AMLFileModel.AMLDataType.String, "X1"));
                networkInterface.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("PositionNumber", AMLFileModel.AMLDataType.Int, "3"));
                networkInterface.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("BuiltIn", AMLFileModel.AMLDataType.Boolean, "true"));


                // Network module
                attr = avatarDeviceModel?.GetChild("CFG#AMLGUID|ATB#AMLNodeID") as ParametersManager.Valorizations.Attributes.IAttribute;
                iD = common.GetID(attr);
                var network = new AMLFileModel.InstanceHierarchy.InternalElement("IE1", @"AutomationProjectConfigurationRoleClassLib/Node", new AMLFileModel.InstanceHierarchy.InternalElement.ExternalInterface("LogicalEndPoint_Node", @"CommunicationInterfaceClassLib/LogicalEndPoint"), iD);

                networkInterface.ListInternalElements.Add(network);
                network.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("Type", AMLFileModel.AMLDataType.String, "Ethernet"));
                string IPAddress, SubnetMask;
                common.GetIPAddressAndSubnetMask(out IPAddress, out SubnetMask);
                if (!"0.0.0.0".Equals(IPAddress))
                {
                    network.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("NetworkAddress", AMLFileModel.AMLDataType.String, IPAddress));
                    network.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("SubnetMask", AMLFileModel.AMLDataType.String, SubnetMask));
                }
                // IpProtocolSelection is always "Project", whether or not an address was added.
                network.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("IpProtocolSelection", AMLFileModel.AMLDataType.String, "Project"));
                //Port 1
                attr = avatarDeviceModel?.GetChild("CFG#AMLGUID|ATB#AMLPort1ID") as ParametersManager.Valorizations.Attributes.IAttribute;
                iD = common.GetID(attr);
                var port1 = new AMLFileModel.InstanceHierarchy.InternalElement("Port 1", @"AutomationProjectConfigurationRoleClassLib/CommunicationPort", iD);

                networkInterface.ListInternalElements.Add(port1);
                port1.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("Label", AMLFileModel.AMLDataType.String, "P1"));
                port1.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("PositionNumber", AMLFileModel.AMLDataType.Int, "1"));
                port1.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("BuiltIn", AMLFileModel.AMLDataType.Boolean, "true"));
                //Port 2
                attr = avatarDeviceModel?.GetChild("CFG#AMLGUID|ATB#AMLPort2ID") as ParametersManager.Valorizations.Attributes.IAttribute;
                iD = common.GetID(attr);
                var port2 = new AMLFileModel.InstanceHierarchy.InternalElement("Port 2", @"AutomationProjectConfigurationRoleClassLib/CommunicationPort", iD);

                networkInterface.ListInternalElements.Add(port2);
                port2.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("Label", AMLFileModel.AMLDataType.String, "P2"));
                port2.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("PositionNumber", AMLFileModel.AMLDataType.Int, "2"));
                port2.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("BuiltIn", AMLFileModel.AMLDataType.Boolean, "true"));
            }
        }
        #endregion Inner class Profinet

        #region Inner Class Profibus

        /// <summary>
        /// Builds the Profibus layout. It adds the rack with the interface head
        /// "TeSysisland_Profibus" and its PB1 node, then one slot per avatar, S001 included, at its
        /// own Position, and placeholders up to position 100. Device, VIM and SIL items follow from
        /// position 100, with placeholders filling up to 21 device slots. TypeIdentifiers use the
        /// GSD templates with numeric module ids.
        /// </summary>
        private class ProfibusAMLGenerator
        {
            private readonly IKernel _kernel;

            private Dictionary<string, string> _avatarModuleIDLookupDictionary;
            private Dictionary<string, string> _deviceModuleIDLookupDictionary;

            /// <summary>
            /// The constructor fills both lookup tables, so they are ready before
            /// PrepareModelProfibus runs.
            /// </summary>
            public ProfibusAMLGenerator(IKernel kernel)
            {
                _kernel = kernel;
                FillAvatarModuleIDLookupDictionary();
                FillDeviceModuleIDLookupDictionary();
            }

            /// <summary>
            /// Prepare the model for Profibus CAEX file
            /// </summary>
            /// <param name="amlFilePath">AML file path</param>
            /// <returns>Return AML data model</returns>
            public AMLFileModel PrepareModelProfibus(string amlFilePath)
            {
                // Model
                AMLFileModel AMLFileModel = null;
                // The drive model read here supplies the device, rack, head and node IDs. S001
                // also reads it in the avatar loop, for as long as deviceParameterModel has not
                // been reassigned.
                var common = new Common(_kernel);
                string slot = string.Format(PARAMETER_BRICK_PATH, "DEV#Drive");
                var deviceParameterModel = common.Kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(slot)?.GetModel("DeviceParameters");

                try
                {
                    // Same model skeleton as the Profinet layout (root, devices folder, device,
                    // rack), which the Profibus UpdateAMLFile also indexes as [0][0][0].
                    AMLFileModel = new AMLFileModel(amlFilePath);

                    // Additional information
                    var documentVersions = new AMLFileModel.AdditionalInformation(AMLFileModel, "DocumentVersions");
                    AMLFileModel.listAdditionalInfo.Add(documentVersions);

                    // InstanceHierarchy
                    var instanceHierarchy = new AMLFileModel.InstanceHierarchy(AMLFileModel, "Tesys Island Instance Hierarchy");
                    AMLFileModel.instanceHierarchy = instanceHierarchy;

                    var rootObject = new AMLFileModel.InstanceHierarchy.InternalElement(instanceHierarchy, "Tesys Island Topmost element", "AutomationProjectConfigurationRoleClassLib/AutomationProject");
                    rootObject.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("ProjectManufacturer", AMLFileModel.AMLDataType.String));
                    rootObject.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("ProjectSign", AMLFileModel.AMLDataType.String));
                    rootObject.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("ProjectRevision", AMLFileModel.AMLDataType.String));
                    rootObject.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("ProjectInformation", AMLFileModel.AMLDataType.String));

                    instanceHierarchy.ListInternalElements.Add(rootObject);

                    var tesysDevices = new AMLFileModel.InstanceHierarchy.InternalElement("Tesys Island Devices", @"AutomationProjectConfigurationRoleClassLib/DeviceUserFolder");
                    rootObject.ListInternalElements.Add(tesysDevices);

                    var attr = deviceParameterModel?.GetChild("CFG#AMLGUID|ATB#AMLDeviceID") as ParametersManager.Valorizations.Attributes.IAttribute;
                    var deviceID = common.GetID(attr);
                    // Named from the first 23 characters of the ID, as in the Profinet layout,
                    // with the same requirement on the ID's length.
                    var deviceInternalElement = new AMLFileModel.InstanceHierarchy.InternalElement(deviceID?.Substring(0, 23), @"AutomationProjectConfigurationRoleClassLib/Device", deviceID);

                    tesysDevices.ListInternalElements.Add(deviceInternalElement);
                    deviceInternalElement.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("TypeIdentifier", AMLFileModel.AMLDataType.String,
                                                                                     string.Format(common.GSDFileParam1, "D")));

                    attr = deviceParameterModel?.GetChild("CFG#AMLGUID|ATB#AMLRackID") as ParametersManager.Valorizations.Attributes.IAttribute;
                    string idAML = common.GetID(attr);
                    var RackElement = new AMLFileModel.InstanceHierarchy.InternalElement("Rack", @"AutomationProjectConfigurationRoleClassLib/DeviceItem", idAML);
                    deviceInternalElement.ListInternalElements.Add(RackElement);
                    // The Profibus rack has no TypeName and uses the one-argument GSD template
                    // with "R".
                    RackElement.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("PositionNumber", AMLFileModel.AMLDataType.Int, "0"));
                    RackElement.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("BuiltIn", AMLFileModel.AMLDataType.Boolean, "false"));
                    RackElement.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("TypeIdentifier", AMLFileModel.AMLDataType.String,
                                                                                         string.Format(common.GSDFileParam1, "R")));

                    var deviceInternalElementRackElement = RackElement;
                    attr = deviceParameterModel?.GetChild("CFG#AMLGUID|ATB#AMLAvatarID") as ParametersManager.Valorizations.Attributes.IAttribute;
                    string iD = common.GetID(attr);

                    // The head interface item sits at position 0 in the rack and uses the drive
                    // model's AMLAvatarID. The PB1 node is added beneath it from the same drive
                    // model.
                    var profibusAVDevice = new AMLFileModel.InstanceHierarchy.InternalElement("TeSysisland_Profibus", @"AutomationProjectConfigurationRoleClassLib/CommunicationInterface",
                                                                                                 new AMLFileModel.InstanceHierarchy.InternalElement.ExternalInterface("LogicalEndPoint_Interface", @"CommunicationInterfaceClassLib/LogicalEndPoint"), iD);

                    RackElement.ListInternalElements.Add(profibusAVDevice);
                    profibusAVDevice.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("DeviceItemType", AMLFileModel.AMLDataType.String, "HeadModule"));
                    profibusAVDevice.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("PositionNumber", AMLFileModel.AMLDataType.Int, "0"));
                    profibusAVDevice.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("BuiltIn", AMLFileModel.AMLDataType.Boolean, "false"));
                    profibusAVDevice.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("TypeIdentifier", AMLFileModel.AMLDataType.String,
                                                                                        string.Format(common.GSDFileParam1, "DAP")));

                    common.CreateCommunicationInterfaceModule(deviceParameterModel, profibusAVDevice);
                    string avatarModuleID = string.Empty;
                    // Avatar slot items. S001 takes its ID from AMLSystemAvatarID and its name
                    // from D67 of whatever model deviceParameterModel holds at that moment; that
                    // is the drive model only if no other avatar is visited before S001. Other
                    // avatars read their own brick. PositionNumber is Position itself, not
                    // Position - 1 as in the Profinet layout.
                    foreach (var avatarInfo in common.AvatarTopology.Avatars)
                    {
                        if (avatarInfo.ID == "S001")
                        {
                            attr = deviceParameterModel?.GetChild("CFG#AMLGUID|ATB#AMLSystemAvatarID") as ParametersManager.Valorizations.Attributes.IAttribute;
                            iD = common.GetID(attr);
                        }
                        else
                        {
                            slot = string.Format(PARAMETER_BRICK_PATH, avatarInfo.SlotId);
                            var avatarDeviceParaBrick = common.Kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(slot);
                            deviceParameterModel = avatarDeviceParaBrick?.GetModel("DeviceParameters");
                            attr = deviceParameterModel?.GetChild("CFG#AMLGUID|ATB#AMLAvatarID") as ParametersManager.Valorizations.Attributes.IAttribute;
                            iD = common.GetID(attr);
                        }

                        var modelValue = (deviceParameterModel?.GetChild("CFG#IDENTIFICATION|PRM#D67|ATB#Value") as ParametersManager.Valorizations.Attributes.IAttribute)?.AsString();
                        var internalSlotTeSysIsland = new AMLFileModel.InstanceHierarchy.InternalElement(modelValue, @"AutomationProjectConfigurationRoleClassLib/DeviceItem", iD);

                        deviceInternalElementRackElement.ListInternalElements.Add(internalSlotTeSysIsland);
                        avatarModuleID = string.Empty;
                        // Module ids come from _avatarModuleIDLookupDictionary, keyed by the bare
                        // avatar ID. For example, "L003" gives "10", so TypeIdentifier is the GSD
                        // template filled with "M" and "10". Unknown IDs give an empty module id.
                        if (_avatarModuleIDLookupDictionary.ContainsKey(avatarInfo.ID))
                        {
                            avatarModuleID = _avatarModuleIDLookupDictionary[avatarInfo.ID];
                        }
                        internalSlotTeSysIsland.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("PositionNumber", AMLFileModel.AMLDataType.Int, avatarInfo.Position.ToString()));
                        internalSlotTeSysIsland.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("BuiltIn", AMLFileModel.AMLDataType.Boolean, "false"));
                        internalSlotTeSysIsland.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("TypeIdentifier", AMLFileModel.AMLDataType.String,
                                                                                        string.Format(common.GSDFileParam2, "M", avatarModuleID)));
                    }
                    // The placeholder count is based on Avatars.Count with S001 included; with 5
                    // avatars the placeholders take positions 6 to 100. Fifty or more avatars make
                    // GenerateEmptySlotsForAvatar throw.
                    common.GenerateEmptySlotsForAvatar(deviceInternalElementRackElement, common.AvatarTopology.Avatars.Count);

                    // Counts every device item, the VIM item and each safety-group item, so the
                    // device placeholders are numbered after them.
                    int filledSlotsCount = 0;
                    foreach (var avatarInfo in common.AvatarTopology.Avatars)
                    {
                        if (!avatarInfo.ID.Equals("S001"))
                        {
                            // OrderByDescending followed by Reverse gives the devices in ascending
                            // Position order, which is the order their items are added to the
                            // rack.
                            foreach (AvatarDevice device in avatarInfo.Devices.OrderByDescending(device => device.Position).Reverse())
                            {
                                filledSlotsCount++;
                                slot = string.Format(PARAMETER_BRICK_PATH, device.SlotId);
                                deviceParameterModel = _kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(slot)?.GetModel("DeviceParameters");
                                string deviceSlotName = (deviceParameterModel?.GetChild("CFG#INFORMATION|PRM#D498|ATB#Value") as ParametersManager.Valorizations.Attributes.IAttribute)?.AsString();
                                attr = deviceParameterModel?.GetChild("CFG#AMLGUID|ATB#AMLAvatarID") as ParametersManager.Valorizations.Attributes.IAttribute;
                                idAML = common.GetID(attr);

                                var attributesSIMProductCode = new AMLFileModel.InstanceHierarchy.InternalElement(deviceSlotName, @"AutomationProjectConfigurationRoleClassLib/DeviceItem", idAML);
                                deviceInternalElementRackElement.ListInternalElements.Add(attributesSIMProductCode);

                                string deviceModuleID = string.Empty;
                                // The module id written into TypeIdentifier comes from
                                // GetDeviceId's out parameter. An unlisted product code gives an
                                // empty id.
                                var deviceId = GetDeviceId(device.SlotId,out deviceModuleID);
                                string sIMDeviceID = string.Empty;
                                if (_deviceModuleIDLookupDictionary.ContainsKey(deviceId))
                                {
                                    sIMDeviceID = _deviceModuleIDLookupDictionary[deviceId];
                                }

                                // As in the Profinet layout, device positions start at 100, so a
                                // device at Position 1 becomes PositionNumber 100.
                                int position = 100 + device.Position - 1;
                                attributesSIMProductCode.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("PositionNumber", AMLFileModel.AMLDataType.Int, position.ToString()));
                                attributesSIMProductCode.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("BuiltIn", AMLFileModel.AMLDataType.Boolean, "false"));
                                attributesSIMProductCode.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("TypeIdentifier", AMLFileModel.AMLDataType.String,
                                                                                                     string.Format(common.GSDFileParam2, "M", deviceModuleID)));

                            }
                        }
                    }
                    // As in the Profinet layout, one VIM item is built from slot
                    // "DEV#Drive$DEV#Slot0" at 100 + DevicePosition - 1, here with module id "34".
                    // It counts as one filled slot.
                    if (common.AvatarTopology.VimLinkedAvatars.Count > 0)
                    {
                        filledSlotsCount++;
                        slot = string.Format(PARAMETER_BRICK_PATH, "DEV#Drive$DEV#Slot0");
                        deviceParameterModel = _kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(slot)?.GetModel("DeviceParameters");
                        var devicePosition = deviceParameterModel?.GetChild("CFG#DeviceModule|ATB#DevicePosition") as ParametersManager.Valorizations.Attributes.IAttribute;
                        
                        var vimDevice = (deviceParameterModel?.GetChild("CFG#INFORMATION|PRM#D498|ATB#Value") as ParametersManager.Valorizations.Attributes.IAttribute)?.AsString();
                        UInt16.TryParse(devicePosition?.AsString(),out ushort VIMPosition);
                        attr = deviceParameterModel?.GetChild("CFG#AMLGUID|ATB#AMLAvatarID") as ParametersManager.Valorizations.Attributes.IAttribute;
                        idAML = common.GetID(attr);

                        var attributesVIMFN = new AMLFileModel.InstanceHierarchy.InternalElement(vimDevice, @"AutomationProjectConfigurationRoleClassLib/DeviceItem", idAML);
                        deviceInternalElementRackElement.ListInternalElements.Add(attributesVIMFN);


                        int position = 100 + VIMPosition - 1;
                        attributesVIMFN.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("PositionNumber", AMLFileModel.AMLDataType.Int, position.ToString()));
                        attributesVIMFN.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("BuiltIn", AMLFileModel.AMLDataType.Boolean, "false"));
                        attributesVIMFN.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("TypeIdentifier", AMLFileModel.AMLDataType.String,
                                                                                             string.Format(common.GSDFileParam2, "M", "34")));
                    }
                    // Each safety group adds one SIL item at 100 + SimPosition - 1 with module id
                    // "35", and counts as one filled slot.
                    foreach (var SafeGroupDetail in common.AvatarTopology.SafetyTopology.SafeGroupList)
                    {
                        filledSlotsCount++;
                        slot = string.Format(PARAMETER_BRICK_PATH, SafeGroupDetail.SimPMId);
                        deviceParameterModel = _kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(slot)?.GetModel("DeviceParameters");
                        string safeSIMDeviceName = (deviceParameterModel?.GetChild("CFG#INFORMATION|PRM#D498|ATB#Value") as ParametersManager.Valorizations.Attributes.IAttribute)?.AsString();
                        attr = deviceParameterModel?.GetChild("CFG#AMLGUID|ATB#AMLAvatarID") as ParametersManager.Valorizations.Attributes.IAttribute;
                        idAML = common.GetID(attr);
                        var attributesSIMPB = new AMLFileModel.InstanceHierarchy.InternalElement(safeSIMDeviceName, @"AutomationProjectConfigurationRoleClassLib/DeviceItem", idAML);
                        deviceInternalElementRackElement.ListInternalElements.Add(attributesSIMPB);
                        int position = 100 + SafeGroupDetail.SimPosition - 1;
                        attributesSIMPB.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("PositionNumber", AMLFileModel.AMLDataType.Int, position.ToString()));
                        attributesSIMPB.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("BuiltIn", AMLFileModel.AMLDataType.Boolean, "false"));
                        attributesSIMPB.ListAttributes.Add(new AMLFileModel.InstanceHierarchy.InternalElement.Attribute("TypeIdentifier", AMLFileModel.AMLDataType.String,
                                                                                             string.Format(common.GSDFileParam2, "M", "35")));
                    }           
                    // Runs after all filled device items are added, so the placeholders are
                    // appended after them. Twenty-one or more filled device slots make it throw.
                    common.GenerateEmptySlotsForDevices(deviceInternalElementRackElement, filledSlotsCount);
                }
                catch (Exception)
                {
                    throw;
                }

                return AMLFileModel;
            }
            /// <summary>
            /// Create file for Profibus
            /// </summary>
            /// <param name="model">AML Model object for profibus</param>
            public void GenerateAMLFile(AMLFileModel model)
            {
                // Produces the same file structure as the Profinet writer; only the model content
                // differs.
                var common = new Common(_kernel);
                if (string.IsNullOrEmpty(model?.FileName))
                    return;

                using (XmlWriter writer = XmlWriter.Create(model.FileName))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("CAEXFile");

                    writer.WriteAttributeString("FileName", Path.GetFileName(model.FileName));
                    writer.WriteAttributeString("SchemaVersion", "2.15");

                    writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                    writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", null, "CAEX_ClassModel_V2.15.xsd");

                    writer.WriteStartElement("AdditionalInformation");
                    writer.WriteAttributeString("AutomationMLVersion", "2.0");
                    writer.WriteEndElement();


                    // Write additional information
                    writer.WriteStartElement("AdditionalInformation");
                    writer.WriteAttributeString("DocumentVersions", "Recommendations");
                    writer.WriteStartElement("Document");
                    writer.WriteAttributeString("DocumentIdentifier", "AR APC");
                    writer.WriteAttributeString("Version", "1.0.0");
                    writer.WriteEndElement();
                    writer.WriteEndElement();


                    if (model.instanceHierarchy != null && !String.IsNullOrEmpty(model.instanceHierarchy.Name))
                    {
                        writer.WriteStartElement("InstanceHierarchy");
                        writer.WriteAttributeString("Name", model.instanceHierarchy.Name);
                    }
                    if (model.instanceHierarchy.ListInternalElements.Count > 0)
                    {
                        common.GenerateInternalElementsXML(writer, "0", model.instanceHierarchy.ListInternalElements[0]);
                    }
                    writer.WriteEndElement();
                    writer.Flush();
                }

            }

            /// <summary>
            /// Updates AML file for the Profibus
            /// </summary>
            /// <param name="model"></param>
            /// <param name="sourceFile"></param>
            /// <param name="destFile"></param>
            public void UpdateAMLFile(AMLFileModel model, String sourceFile, String destFile)
            {
                // Same device-element selection and splice as the Profinet update. The Profibus
                // head, avatar slots, device items and placeholders all live inside that device
                // subtree, so they are rewritten together.
                var common = new Common(_kernel);
                if (string.IsNullOrEmpty(model?.FileName))
                    return;

                AMLFileModel.InstanceHierarchy.InternalElement deviceInternalElement = model.instanceHierarchy.ListInternalElements[0].ListInternalElements[0].ListInternalElements[0];
                common.ReadWriteDocument(deviceInternalElement, sourceFile, destFile);
            }

            /// <summary>
            /// Keys are bare avatar IDs, unlike the TID_-prefixed Profinet table. The values are
            /// the module ids placed into the GSD TypeIdentifier.
            /// </summary>
            private void FillAvatarModuleIDLookupDictionary()
            {
                _avatarModuleIDLookupDictionary = new Dictionary<string, string>
                {
                    {"S001","1"},
                    {"D001","3"},
                    {"D002","4"},
                    {"D003","5"},
                    {"D004","6"},
                    {"D005","7"},
                    {"L001","8"},
                    {"L002","9"},
                    {"L003","10"},
                    {"L004","11"},
                    {"L005","12"},
                    {"L006","13"},
                    {"L007","14"},
                    {"L008","15"},
                    {"L009","16"},
                    {"L010","17"},
                    {"L011","18"},
                    {"L012","19"},
                    {"L013","20"},
                    {"L014","21"},
                    {"L015","22"},
                    {"L016","23"},
                    {"L017","24"},
                    {"L018","25"},
                    {"L019","26"},
                    {"A001","27"},
                    {"A005","28"},
			        {"A006","29"},
			        {"A007","30"},
                    {"A008","31"}
                };
            }

            /// <summary>
            /// Keyed by the short names GetDeviceId returns. Its values match the module ids that
            /// GetDeviceId also returns directly through moduleId.
            /// </summary>
            private void FillDeviceModuleIDLookupDictionary() => _deviceModuleIDLookupDictionary = new Dictionary<string, string>
                {
                    {"Starter","32"},
                    {"PIM","33"},
                    {"VIM","34"},
                    {"SIM","35"},
                    {"IOM","36"}
                };

            /// <summary>
            /// Same product-code grouping as the Profinet GetDeviceId, but it returns short names
            /// and numeric GSD module ids. Unlisted codes or a missing brick give empty strings.
            /// </summary>
            private string GetDeviceId(string deviceSlotId,out string moduleId)
            {
                string deviceName = string.Empty;
                moduleId = string.Empty;
                string slot = string.Format(PARAMETER_BRICK_PATH, deviceSlotId);

                var deviceParameterModel = _kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(slot);
                var deviceIdentifier = deviceParameterModel?.GetElement("MDL#DeviceParameters|CFG#INFORMATION|PRM#D11|ATB#Value") as ParametersManager.Valorizations.Attributes.IAttribute;

                switch (deviceIdentifier?.AsString())
                {
                    case "TPRST009":
                    case "TPRSS009":
                    case "TPRST025":
                    case "TPRSS025":
                    case "TPRST038":
                    case "TPRSS038":
                    case "TPRST065":
                    case "TPRSS065":
                    case "TPRST080":
                    case "TPRSS080":
                        deviceName = "Starter";
                        moduleId = "32";
                        break;
                    case "TPRVM001":
                        deviceName = "VIM";
                        moduleId = "34";
                        break;
                    case "TPRSM001":
                        deviceName = "SIM";
                        moduleId = "35";
                        break;
                    case "TPRAN2X1":
                    case "TPRDG4X2":
                        deviceName = "IOM";
                        moduleId = "36";
                        break;
                    case "TPRPM009":
                    case "TPRPM038":
                    case "TPRPM080":
                        deviceName = "PIM";
                        moduleId = "33";
                        break;
                }
                return deviceName;
            }
        }

        #endregion  //Inner class - Profibus

    }
}
