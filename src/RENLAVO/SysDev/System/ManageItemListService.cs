/*
 * Exposes the device's communication items through three actions chosen by the first argument.
 * Read returns the value text of the first item, Write applies values from an XML buffer to items
 * matched by id, and Get builds an FDT item-list XML describing every item. The items live in a
 * list that the constructor seeds with one CommunicationProtocolId entry. DecodeParameters and
 * EncodeResult pass data through unchanged, so the array from ExecuteService is the service
 * result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using ArchitectureLayer.Services;
using ArchitectureLayer.Architecture.Attributes;
using RENLAVO.SysDev.Architecture;
using Tools.Xml;

namespace RENLAVO.SysDev.System
{
    /// <summary>
    /// Service that manages the list of communication items
    /// </summary>
    [DefaultService(true)]
    class ManageItemListService : InputService
    {
        #region Fields
        private const string FdtElement           = "FDT";
        private const string DataItemInfoListElement = "DtmItemInfoList";
        private const string DataItemElement      = "DtmItemInfo";

        private const string IdAttribute          = "id";
        private const string NameAttribute        = "name";
        private const string DataTypeAttribute    = "dataType";
        private const string ItemTypeAttribute    = "itemType";
        private const string ItemKindAttribute    = "itemKind";
        private const string ItemKindElement      = "ItemKind";

        /// <summary>
        /// Default namespace of the FDT root element built by GetItemList.
        /// </summary>
        private const string fdtNameSpace         = "x-schema:DTMItemListSchema.xml";
        private const string _NS_FDT_PREFIX       = "fdt";
        /// <summary>
        /// Namespace bound to the fdt prefix; it qualifies the id, name and dataType attributes
        /// both when GetItemList writes them and when WriteItems reads ids.
        /// </summary>
        private const string _NS_FDT_DATATYPES_SCHEMA = "x-schema:FDTDataTypesSchema.xml";

        private SystemDeviceBrick systemDevice = null;

        /// <summary>
        /// The items this service serves; only the constructor adds to it.
        /// </summary>
        private List<IDataAccessItem> items = new List<IDataAccessItem>();
        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageItemListService"/> class with all required parameters.
        /// </summary>
        /// <param name="serviceOwner">The service owner.</param>
        public ManageItemListService(SystemDeviceBrick serviceOwner)
            : base("ManageItemListService", serviceOwner)
        {
            systemDevice = serviceOwner;
            items.Add(new CommunicationProtocolId());
        }

        #endregion Construction

        #region ExecutionControl

        /// <summary>
        /// Allow to decode input parameters
        /// </summary>
        /// <param name="parameters">parameters to decode</param>
        /// <returns></returns>
        protected override object[] DecodeParameters(object[] parameters)
        {
            return parameters;
        }

        /// <summary>
        /// Allow to do an service execution 
        /// </summary>
        /// <param name="arguments">they are parameters used by the service</param>
        /// <returns>this service does not return any result</returns>
        protected override object[] ExecuteService(object[] arguments)
        {
            object[] result = null;
            // Null or empty arguments make the service return null.
            if (arguments != null && arguments.Length > 0)
            {
                object[] subArgs = arguments;
                if (subArgs != null && subArgs.Length > 0)
                {
                    string action = subArgs[0] as string;
                    if (!string.IsNullOrEmpty(action) && action != null)
                    {
                        // Action names are matched case-sensitively; any other text falls through
                        // and returns null.
                        switch (action)
                        {
                            case "Read":
                                result = this.ReadItems();
                                break;
                            case "Write":
                                // Write without a buffer argument leaves the result null.
                                if (subArgs.Length > 1)
                                {
                                    result = this.WriteItems(subArgs[1] as string);
                                }
                                break;
                            case "Get":
                                result = this.GetItemList();
                                break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Allow to encode results
        /// </summary>
        /// <param name="parameters">parameters to encode</param>
        /// <returns></returns>
        protected override object[] EncodeResult(object[] parameters)
        {
            return parameters;
        }

        #endregion ExecutionControl

        private object[] ReadItems()
        {
            string itemsValues = string.Empty;
            // The loop breaks after the first item, so only that item's value is returned; an
            // empty list yields a one-element array holding string.Empty.
            foreach (IDataAccessItem item in items)
            {
                itemsValues = item.GetDataItem(null);
                break;
            }
            return new object[] { itemsValues };
        }

        private object[] WriteItems(string itemsInfo)
        {
            global::System.Xml.XmlReader xmlReader = Tools.Xml.Reading.CreateXmlReader(itemsInfo, true, true, true);
            while (xmlReader.Read())
            {
                // Name is the qualified name, so only elements written exactly as DtmItem match;
                // all other nodes are passed over.
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name.Equals("DtmItem"))
                {
                    // The id is read from the FDT data-types namespace; an element without it is
                    // ignored.
                    string itemId = xmlReader.GetAttribute(IdAttribute, _NS_FDT_DATATYPES_SCHEMA);
                    if (!string.IsNullOrEmpty(itemId))
                    {
                        foreach (IDataAccessItem item in items)
                        {
                            // Every item with an equal id is updated, not just the first one, and
                            // ids are compared case-sensitively.
                            if (item.Id.Equals(itemId))
                            {
                                // The item gets this service's kernel before SetDataItem reads its
                                // value from the reader, which is positioned on the DtmItem
                                // element.
                                item.Kernel = this.kernel;
                                item.SetDataItem(xmlReader);
                            }
                        }
                    }
                }
            }
            // Always returns an empty string, whether or not any item matched.
            return new object[] { string.Empty };
        }

        private object[] GetItemList()
        {
            KeyValuePair<string, string> fdtNameSpacePair = new KeyValuePair<string, string>(_NS_FDT_PREFIX, _NS_FDT_DATATYPES_SCHEMA);
            StringBuilder output = new StringBuilder();
            global::System.Xml.XmlWriter xmlWriter = Tools.Xml.Writing.CreateXmlWriter(true, true, output);

            // Opens the FDT root element in the item-list schema namespace, with the fdt prefix
            // bound to the data-types schema.
            Tools.Xml.Writing.StartBuffer(xmlWriter, FdtElement, fdtNameSpace, fdtNameSpacePair);
            xmlWriter.WriteStartElement(DataItemInfoListElement);

            foreach (IDataAccessItem item in items)
            {
                xmlWriter.WriteStartElement(DataItemElement);

                // id, name and dataType are qualified with the data-types namespace, while
                // itemType is written without a namespace.
                xmlWriter.WriteAttributeString(IdAttribute, _NS_FDT_DATATYPES_SCHEMA, item.Id);
                xmlWriter.WriteAttributeString(NameAttribute, _NS_FDT_DATATYPES_SCHEMA, item.Name);
                xmlWriter.WriteAttributeString(DataTypeAttribute, _NS_FDT_DATATYPES_SCHEMA, item.DataType);
                xmlWriter.WriteAttributeString(ItemTypeAttribute, item.ItemType);

                // Each DtmItemInfo holds one ItemKind child that carries the itemKind attribute.
                xmlWriter.WriteStartElement(ItemKindElement);
                xmlWriter.WriteAttributeString(ItemKindAttribute, item.ItemKind);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();
            }
            // Closes DtmItemInfoList; CloseBuffer then ends the writer before the buffer text is
            // taken.
            xmlWriter.WriteEndElement();
            Tools.Xml.Writing.CloseBuffer(xmlWriter);
            return new object[] { output.ToString() };
        }
    }
}
