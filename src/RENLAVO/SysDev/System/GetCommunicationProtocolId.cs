/*
 * Exposes the active communication protocol identifier as an FDT data item. SetDataItem reads a
 * DtmItem whose fdt:id equals Id, extracts the StringData string attribute into Data, and writes
 * it to the CurrentCommProtocol attribute of the system device parameter model. When the stored
 * value changes, it raises OnParameterChanged. GetDataItem does the reverse: it reads the same
 * attribute and formats it into a DtmItemList XML document, falling back to a built-in identifier
 * when the attribute is absent or empty. Both directions locate the parameter model through the
 * Kernel, which must be set beforehand.
 */
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using System;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using System.Xml;

namespace RENLAVO.SysDev.System
{
    [DefaultService(true)]
    class CommunicationProtocolId : IDataAccessItem
    {
        private const string DataItemElement = "DtmItem";
        private const string IdAttribute = "id"; //id = fdt:id
        private const string DataElement = "StringData";
        private const string stringAttribute = "string";
        /// <summary>
        /// Namespace URI used to read the fdt:id attribute by namespace, so the match does not
        /// depend on the prefix chosen in the input.
        /// </summary>
        private const string _NS_FDT_DATATYPES_SCHEMA = "x-schema:FDTDataTypesSchema.xml";
        
        /// <summary>
        /// Set value on id="activeProtocolId"
        /// </summary>
        /// <param name="dataItemReader"></param>
        public void SetDataItem(XmlReader dataItemReader)
        {
            // <DtmItem fdt:id="activeProtocolId">
            //     <TimeStamp fdt:time="2016-07-28T17:28:41.902"/>
            //     <Quality qualityBits="good"/>
            //     <fdt:Variant dataType="string">
            //         <fdt:StringData string="FB235082-7F2C-4633-91C6-7C7C5CF1DA42"/>
            //     </fdt:Variant>
            // </DtmItem>
            bool dataRead = false;
            // The reader must already be positioned on a DtmItem element with attributes;
            // otherwise nothing is read and the method returns early.
            if (dataItemReader != null && dataItemReader.NodeType == XmlNodeType.Element && dataItemReader.Name.Equals(DataItemElement) && dataItemReader.AttributeCount > 0)
            {
                var idValue = dataItemReader.GetAttribute(IdAttribute, _NS_FDT_DATATYPES_SCHEMA);
                if (!string.IsNullOrEmpty(idValue) && idValue.Equals(this.Id))
                {
                    // Scans forward from the DtmItem element until the first StringData element
                    // that carries attributes. When none is found, the reader ends up at the end
                    // of the input.
                    while (dataItemReader.Read())
                    {
                        // The expected qualified name is built from the current node's own prefix.
                        // For example, fdt:StringData matches whatever prefix the document
                        // declared for it.
                        if (dataItemReader.NodeType == XmlNodeType.Element && dataItemReader.Name.Equals(dataItemReader.Prefix + ":" + DataElement) && dataItemReader.AttributeCount > 0)
                        {
                            // Data is replaced even if the string attribute is absent, in which
                            // case it becomes null and dataRead stays false.
                            this.Data = dataItemReader.GetAttribute(stringAttribute);
                            dataRead = this.Data != null;
                            break;
                        }
                    }
                }
            }

            if (!dataRead)
            {
                return;
            }

            // save into system environment
            try
            {
                string currentCommProPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#CurrentCommProtocol";
                string softLibPath = "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel";

                // Without a kernel and domain id, the value read stays only in Data and nothing is
                // stored.
                if (kernel != null && kernel.DomainId != null)
                {
                    // The parameter model is looked up by the kernel domain id followed by
                    // softLibPath.
                    ParametersManagerBrick parametersManagerBrick = this.kernel.ElementsProvider.GetElement(this.kernel.DomainId + softLibPath) as ParametersManagerBrick;

                    if (parametersManagerBrick != null)
                    {
                        IAttribute attrCurrentCommProPath = parametersManagerBrick.GetElement(currentCommProPath) as IAttribute;
                        if (attrCurrentCommProPath != null)
                        {
                            // The comparison is made before the change so that OnParameterChanged
                            // fires only when the stored protocol actually differs.
                            Boolean needToRaiseEvent = false;
                            if (!attrCurrentCommProPath.AsString().Equals(this.Data))
                            {
                                needToRaiseEvent = true;
                            }

                            attrCurrentCommProPath.ChangeFrom(this, this.Data, true);

                            // notify to update appliance configuration setting information
                            if (needToRaiseEvent)
                            {
                                kernel.ServicesManager.NotifyEvent("OnParameterChanged", "<OnParameterChanged/>");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while storing is reported as an Info-level error and not rethrown to
                // the caller.
                this.kernel.ServicesManager.NotifyError(ErrorLevel.Info, "Error occured while setting communication parameters data.\r\nMessage:" + ex.Message);
            }
        }

        public string GetDataItem(XmlWriter writer)
        {
            // Template for string.Format. {0} is its only placeholder, so any literal brace added
            // to it would need doubling.
            string formatString = "<?xml version='1.0' encoding='utf-8'?>"
                + "<FDT xmlns='x-schema:DTMItemListSchema.xml' xmlns:fdt='x-schema:FDTDataTypesSchema.xml'>"
                + "<DtmItemList>"
                + "<DtmItem fdt:id='activeProtocolId'>"
                + "<TimeStamp fdt:time='2016-07-07T11:56:59.528'/>"
                + "<Quality qualityBits='good'/>"
                + "<fdt:Variant dataType='ascii'>"
                + "<fdt:StringData string='{0}'/>"
                + "</fdt:Variant>"
                + "</DtmItem>"
                + "</DtmItemList>"
                + "</FDT>";

            string currentCommProPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#CurrentCommProtocol";
            string softLibPath = "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel";

            // Default identifier returned when the kernel, the parameter model or a non-empty
            // attribute value is unavailable.
            string dataValue = "59629a41-285f-11db-a98b-0800200c9a66";
            if (kernel != null && kernel.DomainId != null)
            {
                ParametersManagerBrick parametersManagerBrick = this.kernel.ElementsProvider.GetElement(this.kernel.DomainId + softLibPath) as ParametersManagerBrick;

                if (parametersManagerBrick != null)
                {
                    IAttribute attrCurrentCommProPath = parametersManagerBrick.GetElement(currentCommProPath) as IAttribute;
                    if (attrCurrentCommProPath != null)
                    {
                        if (!string.IsNullOrEmpty(attrCurrentCommProPath.AsString()))
                        {
                            dataValue = attrCurrentCommProPath.AsString();
                        }
                    }
                }
            }
            var outputString = string.Format(formatString, dataValue);

            return outputString;
        }

        /// <summary>
        /// SetDataItem compares the incoming fdt:id with this value to accept an item.
        /// </summary>
        public string Id
        {
            get { return "activeProtocolId"; }
        }

        public string Name
        {
            get { return "activeProtocol"; }
        }

        public string DataType
        {
            get { return "ascii"; }
        }

        public string ItemType
        {
            get { return "specific"; }
        }

        public string ItemKind
        {
            get { return "device"; }
        }

        public string Data
        {
            get;
            set;
        }

        /// <summary>
        /// Write-only from outside; the kernel it sets is what both SetDataItem and GetDataItem use
        /// to reach the parameter model.
        /// </summary>
        public IKernel Kernel
        {
            private get { return this.kernel; }
            set { this.kernel = value; }
        }

        private IKernel kernel;
    }
}
