/*
 * Builds a GroupDescriptor from a group XML element by handing each child element to one of four
 * child loaders: attribute references, attribute links, group parameters and subgroups.
 * LoadConfiguration reads the group id and persistence flag, resolves an optional template group
 * from the model descriptor and creates a descriptor when none is supplied. While the children are
 * read, that descriptor is held as Context.GroupDescriptor. The class is also the property-data
 * setter for the attribute reference loader, so nested property defaults and ranges come back here
 * and are applied to the group and attribute held in the shared context.
 */
using ParametersManager.Architecture;
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.Groups;
using ParametersManager.Descriptors.Model;
using System;
using System.Xml;
using static ParametersManager.Descriptors.Loaders.AttributeReferenceLoader;
using static ParametersManager.Descriptors.Loaders.Loader;

namespace ParametersManager.Descriptors.Loaders
{
    internal class GroupBaseLoader : Loader, IPropertyDatasSetter
    {
        /// <summary>
        /// Names of the XML attributes read from the group element itself.
        /// </summary>
        private const string _XML_GROUP_ID_ATTRIBUTE_NAME = "id";
        private const string _XML_GROUP_TEMPLATE_ID_ATTRIBUTE_NAME = "templateId";
        private const string _XML_GROUP_IS_PERSISTENT = "isPersistent";
        /// <summary>
        /// Child loaders built over this loader's context; each reads the attributes of one kind of
        /// child element.
        /// </summary>
        private readonly AttributeLinkLoader attributeLinkLoader;
        private readonly AttributeReferenceLoader attributeReferenceLoader;
        private readonly GroupParameterLoader groupParameterLoader;
        private readonly SubGroupLoader subGroupLoader;

        /// <summary>
        /// Constructs the group loader and its associated children loader.
        /// </summary>
        /// <param name="myLoaderName">The name of this loader.</param>
        /// <param name="myLoadingContext">The loading context.</param>
        public GroupBaseLoader(string myLoaderName, ILoadingContext myLoadingContext) : base(myLoaderName, myLoadingContext)
        {
            lock (lockObject)
            {
                // Names the XML attribute that ReadItemId reads for group elements.
                ItemXmlAttributeName = _XML_GROUP_ID_ATTRIBUTE_NAME;

                attributeReferenceLoader = new AttributeReferenceLoader(Context);
                attributeLinkLoader = new AttributeLinkLoader(Context);
                groupParameterLoader = new GroupParameterLoader(Context);
                subGroupLoader = new SubGroupLoader(Context);

                // The attribute reference loader calls back into SetPropertyDefaultValue and
                // SetPropertyRange, which depend on the group and attribute stored in the context.
                attributeReferenceLoader.PropertyDatasSetter = this;

                // Group children loader registration
                RegisterLoader(attributeReferenceLoader);
                RegisterLoader(attributeLinkLoader);
                RegisterLoader(groupParameterLoader);
                RegisterLoader(subGroupLoader);
            }
        }

        #region IPropertyDatasSetter methods

        /// <summary>
        /// Sets the default value from the specified string.
        /// </summary>
        /// <param name="propertyId">The identifier of the property.</param>
        /// <param name="propertyValue">The default value.</param>
        public void SetPropertyDefaultValue(string propertyId, string propertyValue)
        {
            lock (lockObject)
            {
                // Only meaningful while LoadConfiguration has set Context.GroupDescriptor and
                // LoadGroupAttribute has set Context.AttributeDescriptor, which is the window in
                // which the attribute reference loader reads nested data.
                Context.GroupDescriptor.SetPropertyDefaultValue(Context.AttributeDescriptor.Id, propertyId, propertyValue);
            }
        }

        /// <summary>
        /// Sets the range from the specified string.
        /// </summary>
        /// <param name="propertyId">The identifier of the property.</param>
        /// <param name="propertyRange">The specified range.</param>
        public void SetPropertyRange(string propertyId, string propertyRange)
        {
            lock (lockObject)
            {
                Context.GroupDescriptor.SetPropertyRange(Context.AttributeDescriptor.Id, propertyId, propertyRange);
            }
        }

        #endregion IPropertyDatasSetter methods

        /// <summary>
        /// Loads a group
        /// </summary>
        /// <param name="groupDescriptor">An already instantiated group, can be null.</param>
        /// <param name="xmlReader">The xml reader.</param>
        /// <returns>Returns an already instantiate configuration, a new group or null.</returns>
        public GroupDescriptor LoadConfiguration(GroupDescriptor groupDescriptor, XmlReader xmlReader)
        {
            lock (lockObject)
            {
                // A null reader or an element this loader cannot handle returns the passed
                // descriptor unchanged, possibly null.
                if (xmlReader != null && CanLoad(xmlReader))
                {
                    var id = ReadItemId(xmlReader);
                    var isPersistent = ReadIsPersistentFlag(xmlReader);

                    // A null id skips all loading, so the argument is returned as given.
                    if (id != null)
                    {
                        GroupDescriptor template = null;
                        // An empty id marks a template group: no template is looked up and no
                        // descriptor is created, so only a caller-supplied descriptor is filled;
                        // with id "" and a null argument the result is null.
                        bool isTemplateGroup = string.IsNullOrEmpty(id);
                        if (!isTemplateGroup)
                        {
                            var templateId = xmlReader[_XML_GROUP_TEMPLATE_ID_ATTRIBUTE_NAME];
                            if (templateId != null)
                            {
                                template = Context.ModelDescriptor.GetTemplateGroupDescriptor(templateId);
                            }
                        }

                        if (groupDescriptor == null && !isTemplateGroup)
                        {
                            groupDescriptor = new GroupDescriptor(id, isPersistent, template); // Descriptor template must exist in the model descriptor
                        }
                        if (groupDescriptor != null)
                        {
                            // Setting the current group lets child loaders and the property setter
                            // callbacks target it; it is cleared afterwards so later reads cannot
                            // modify this group.
                            Context.GroupDescriptor = groupDescriptor;
                            LoadGroupDatas(groupDescriptor, xmlReader);
                            Context.GroupDescriptor = null;
                        }
                    }
                }
                return groupDescriptor;
            }
        }

        #region Private methods

        /// <summary>
        /// Loads all the child of a group node.
        /// </summary>
        /// <param name="groupDescriptor">The currently loading group descriptor.</param>
        /// <param name="xmlReader">The xml reader.</param>
        private void LoadGroupDatas(GroupDescriptor groupDescriptor, XmlReader xmlReader)
        {
            // Advances through every remaining node of the reader; nodes without a matching
            // registered loader are skipped.
            while (xmlReader.Read())
            {
                var loader = FindMatchingRegisteredLoader(xmlReader);
                if (loader == null)
                {
                    continue;
                }

                var name = loader.Name;
                if(name == null)
                {
                    continue;
                }

                // These literals must equal the Name of the matching child loader; any other name
                // is ignored.
                switch (name)
                {
                    case "AttributeReference":
                        LoadGroupAttribute(groupDescriptor, xmlReader);
                        break;
                    case "AttributeLink":
                        LoadGroupAttributeLink(groupDescriptor, xmlReader);
                        break;
                    case "GroupParameter":
                        LoadGroupParameter(groupDescriptor, xmlReader);
                        break;
                    case "SubGroup":
                        LoadSubGroup(groupDescriptor, xmlReader);
                        break;
                    default:
                        // Not supported
                        break;
                }
            }
        }

        /// <summary>
        /// Resolves the referenced attribute in the model, adds it with an optional data type,
        /// applies the default and range from the element, then reads the nested property data with
        /// Context.AttributeDescriptor set.
        /// </summary>
        private void LoadGroupAttribute(GroupDescriptor groupDescriptor, XmlReader xmlReader)
        {
            var id = attributeReferenceLoader.ReadItemId(xmlReader);
            if (id == null)
            {
                return;
            }
            // Empty ids are dropped just like missing ones, as are ids unknown to the model.
            if (string.IsNullOrEmpty(id))
            {
                return;
            }
            var attributeDescriptor = (AttributeDescriptor)Context.ModelDescriptor.GetAttributeDescriptor(id);
            if (attributeDescriptor == null)
            {
                return;
            }

            Context.AttributeDescriptor = attributeDescriptor;
            IDataType dataType = null;
            var dataTypeId = attributeReferenceLoader.ReadDataType(xmlReader);
            if (dataTypeId != null)
            {
                dataType = Context.ModelDescriptor.GetDataType(dataTypeId);
            }
            // The data type stays null when no data type id is given or the model does not know
            // it.
            groupDescriptor.AddAttribute(id, attributeDescriptor, dataType);

            var defaultValue = attributeReferenceLoader.ReadDefaultValue(xmlReader);
            if (defaultValue != null)
            {
                groupDescriptor.SetAttributeDefaultValue(id, defaultValue);
            }

            var range = attributeReferenceLoader.ReadRange(xmlReader);
            if (range != null)
            {
                groupDescriptor.SetAttributeRange(id, range);
            }

            // The subtree reader confines nested reading to this element; closing it moves the
            // outer reader to the element's end, so the outer loop continues with the next
            // sibling.
            var subReader = xmlReader.ReadSubtree();
            var hasAny = subReader.Read();
            if (hasAny)
            {
                attributeReferenceLoader.LoadAttribute(attributeDescriptor, subReader);
            }
            subReader.Close();

            // Cleared so later callbacks cannot target this attribute.
            Context.AttributeDescriptor = null;
        }

		/// <summary>
		/// Adds a link only when both the id and the path are non-empty.
		/// </summary>
		private void LoadGroupAttributeLink(GroupDescriptor groupDescriptor, XmlReader xmlReader)
		{
            var id = attributeLinkLoader.ReadItemId(xmlReader);
            var path = attributeLinkLoader.ReadPath(xmlReader);
            if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(path))
            {
                return;
            }
            groupDescriptor.AddLinkToAttribute(id, path);
		}

		/// <summary>
		/// Unprefixed paths are local and added as given; prefixed paths into this model are made
		/// relative, and other prefixed paths become links to parameters elsewhere.
		/// </summary>
		private void LoadGroupParameter(GroupDescriptor groupDescriptor, XmlReader xmlReader)
		{
            var id = groupParameterLoader.ReadItemId(xmlReader);
            var path = groupParameterLoader.ReadFullPath(xmlReader);
            if (id == null || path == null)
            {
                return;
            }
            // An architecture owner is required even for unprefixed paths.
            if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(path) || Context.ParameterManagerPort.Owner.ArchitectureOwner == null)
            {
                return;
            }

            string DEVICEPATHBEGIN = "DEV#";
            string MODELPATHBEGIN = "MDL#";
            if (!path.StartsWith(DEVICEPATHBEGIN) && !path.StartsWith(MODELPATHBEGIN))
            {
                groupDescriptor.AddParameterDescriptor(id, path);
            }
            else
            {
                var architectureId = Context.ParameterManagerPort.Owner.ArchitectureOwner.Id;
                var modelId = Context.ModelDescriptor.Id;
                var modelPath = MODELPATHBEGIN + modelId;
                var deviceModelPath = architectureId + "|" + modelPath;
                // Example: model id "M1" gives modelPath "MDL#M1"; path "MDL#M1|a|b" loses its
                // prefix plus the separator (7 characters) and becomes "a|b".
                if (path.StartsWith(deviceModelPath + "|") || path.StartsWith(modelPath + "|"))
                {
                    path = path.Substring((path.StartsWith(deviceModelPath + "|") ? deviceModelPath.Length : modelPath.Length) + 1);
                    groupDescriptor.AddParameterDescriptor(id, path);
                }
                else if ((path != deviceModelPath) && (path != modelPath) && (path.StartsWith(DEVICEPATHBEGIN) || path.StartsWith(MODELPATHBEGIN)))
                {
                    groupDescriptor.AddLinkToParameter(id, path);
                }
            }

        }

		/// <summary>
		/// Adds a subgroup known to the model unless the group already has one with that id;
		/// unknown or empty ids are ignored.
		/// </summary>
		private void LoadSubGroup(GroupDescriptor groupDescriptor, XmlReader xmlReader)
		{
            var id = subGroupLoader.ReadItemId(xmlReader);
            if (id != null && !string.IsNullOrEmpty(id))
            {
                // Checking the group first keeps a repeated subgroup element from adding a second
                // entry.
                GroupDescriptor subGroup = (GroupDescriptor)groupDescriptor.GetSubgroupDescriptor(id);
                if (subGroup == null)
                {
                    subGroup = (GroupDescriptor)Context.ModelDescriptor.GetGroupDescriptor(id);
                    if (subGroup != null)
                    {
                        groupDescriptor.AddSubGroupDescriptor(subGroup);
                    }
                }
            }
		}

		/// <summary>
		/// Reads the flag that indicates if the group must be persisted,
		/// </summary>
		/// <param name="xmlReader">The xml reader.</param>
		/// <returns>The flag that indicates if the group must be persisted.</returns>
		public virtual bool ReadIsPersistentFlag(XmlReader xmlReader)
        {
            // Virtual so derived loaders can read persistence differently.
            lock (lockObject)
            {
                bool parseResult = false;
                // Boolean.TryParse accepts "true" or "false" in any letter case; a missing or
                // other value such as "yes" leaves parseResult false.
                Boolean.TryParse(ReadAttributeValue(_XML_GROUP_IS_PERSISTENT, xmlReader), out parseResult);
                return parseResult;
            }
        }

        #endregion Private methods
    }
}
