/*
 * Reads one attribute element from XML into an AttributeDescriptor, either filling a descriptor
 * passed in or creating one from the element's id and data type. LoadAttribute first reads the
 * element's own XML attributes and resolves the data type and template through
 * Context.ModelDescriptor. Where the element gives no default value or range, it takes the
 * template's. It then hands the reader to LoadAttributeDatas, which walks the remaining nodes and,
 * through the registered PropertyReferenceLoader, attaches each referenced property as a
 * sub-attribute with its own default value and range. The constructor and LoadAttribute run under
 * lockObject.
 */
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations;
using System;
using System.Xml;

namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Load an attribute.
    /// </summary>
    internal class AttributeBaseLoader : Loader
    {
        #region Private constants

        /// <summary>
        /// Names of the XML attributes read from the attribute element; the id name becomes
        /// ItemXmlAttributeName so that the base class's ReadItemId reads it.
        /// </summary>
        private const string _XML_ATTRIBUTE_DATA_TYPE_ID_ATTRIBUTE_NAME = "dataTypeId";
        private const string _XML_ATTRIBUTE_DEFAULT_VALUE_ATTRIBUTE_NAME = "defaultValue";
        private const string _XML_ATTRIBUTE_ID_ATTRIBUTE_NAME = "id";
        private const string _XML_ATTRIBUTE_RANGE_ATTRIBUTE_NAME = "range";
        private const string _XML_ATTRIBUTE_IS_STATIC_ATTRIBUTE_NAME = "isStatic";
        private const string _XML_ATTRIBUTE_RANGE_CHECK_REQUIRED_ATTRIBUTE_NAME = "rangeCheckRequired";
        private const string _XML_ATTRIBUTE_TEMPLATE_ID_ATTRIBUTE_NAME = "templateId";

        #endregion Private constants

        #region Private fields

        /// <summary>
        /// Child loader used both to match PropertyReference nodes and to read their id, default
        /// value and range; it is registered in the constructor so FindMatchingRegisteredLoader can
        /// return it.
        /// </summary>
        private readonly PropertyReferenceLoader attributePropertyLoader;

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="myLoaderName"/> is null.</exception>
        /// <exception cref="LoadingException"><paramref name="myLoaderName"/> is an empty string.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="myLoadingContext"/> is null.</exception>
        public AttributeBaseLoader(string myLoaderName, ILoadingContext myLoadingContext) : base(myLoaderName, myLoadingContext)
        {
            lock (lockObject)
            {
                // ReadItemId reads the value of this XML attribute, so it is set here before any
                // load can run.
                ItemXmlAttributeName = _XML_ATTRIBUTE_ID_ATTRIBUTE_NAME;

                attributePropertyLoader = new PropertyReferenceLoader(Context);
                RegisterLoader(attributePropertyLoader);
            }
        }

        #endregion Constructors

        #region LoadAttributeDescriptor Methods

        /// <summary>
        /// Load a new attribute and set it's values.
        /// </summary>
        /// <param name="attributeDescriptor">the attribute descriptor where to load the datas. It can be null.</param>
        /// <param name="xmlReader">the xml reader to use. Can't be closed.</param>
        /// <exception cref="InvalidOperationException"><paramref name="xmlReader"/> is closed.</exception>
        public AttributeDescriptor LoadAttribute(
            AttributeDescriptor attributeDescriptor, XmlReader xmlReader)
        {
            // A null reader or a node CanLoad rejects leaves the input descriptor untouched and
            // returns it as given, which may be null.
            lock (lockObject)
            {
                if (xmlReader != null && CanLoad(xmlReader))
                {
                    // A null id skips all loading; an empty id is treated as a template, for which
                    // none of the element's own XML attributes are read.
                    string itemId = ReadItemId(xmlReader);

                    if (itemId != null)
                    {
                        IDataType dataType = null;
                        AttributeDescriptor templateAttributeDescriptor = null;
                        string defaultValue = null;
                        string range = null;
                        bool isStatic = false;
                        bool isRangeCheckRequired = true;

                        // An empty item id means a template
                        bool isTemplate = string.IsNullOrEmpty(itemId);

                        if (!isTemplate)
                        {
                            // A missing dataTypeId leaves dataType null, which prevents creating a
                            // new descriptor below but not filling one passed in.
                            string dataTypeId = ReadAttributeValue(_XML_ATTRIBUTE_DATA_TYPE_ID_ATTRIBUTE_NAME, xmlReader);

                            if (dataTypeId != null)
                            {
                                dataType = Context.ModelDescriptor.GetDataType(dataTypeId);
                            }

                            string templateId = ReadAttributeValue(_XML_ATTRIBUTE_TEMPLATE_ID_ATTRIBUTE_NAME, xmlReader);

                            if (templateId != null)
                            {
                                templateAttributeDescriptor = Context.ModelDescriptor.GetTemplateAttributeDescriptor(templateId);
                            }

                            defaultValue = ReadAttributeValue(_XML_ATTRIBUTE_DEFAULT_VALUE_ATTRIBUTE_NAME, xmlReader);
                            range = ReadAttributeValue(_XML_ATTRIBUTE_RANGE_ATTRIBUTE_NAME, xmlReader);
                            // bool.TryParse accepts "true" or "false" in any letter case; a
                            // missing or other value leaves isStatic false.
                            bool.TryParse(ReadAttributeValue(_XML_ATTRIBUTE_IS_STATIC_ATTRIBUTE_NAME, xmlReader), out isStatic);

                            // If there is no defined required check, 
                            // then no range check is required
                            if (!bool.TryParse(ReadAttributeValue(_XML_ATTRIBUTE_RANGE_CHECK_REQUIRED_ATTRIBUTE_NAME, xmlReader), out isRangeCheckRequired))
                            {
                                // So a missing or unparsable value such as "yes" turns the range
                                // check off; only "true", in any letter case, turns it on.
                                isRangeCheckRequired = false;
                            }
                        }

                        // inside configuration we do not create the attribute
                        if (attributeDescriptor == null
                            && !isTemplate
                            && dataType != null)
                        {
                            // A descriptor is created only for a non-template element with a
                            // resolved data type, and only when none was passed in; the fourth
                            // constructor argument is passed as false.
                            attributeDescriptor = new AttributeDescriptor(itemId, dataType,
                                isStatic, false, templateAttributeDescriptor, isRangeCheckRequired);
                        }

                        // From here on the element's values override the descriptor's own;
                        // template values are used only where the element gave none.
                        if (attributeDescriptor != null)
                        {
                            // if values don't exist, then take the template values
                            if (defaultValue == null && templateAttributeDescriptor != null)
                            {
                                // The default value falls back to the template only when the XML
                                // attribute is absent (null); defaultValue="" is kept and applied
                                // as an empty value.
                                defaultValue = templateAttributeDescriptor.GetValue();
                            }

                            if (defaultValue != null)
                            {
                                attributeDescriptor.SetValue(defaultValue);
                            }

                            // if values don't exist, then take the template values
                            if (string.IsNullOrEmpty(range) && templateAttributeDescriptor != null)
                            {
                                // Unlike the default value, the range also falls back when it is
                                // empty, and an empty range is never applied to the descriptor.
                                range = templateAttributeDescriptor.GetRange();
                            }

                            if (!string.IsNullOrEmpty(range))
                            {
                                attributeDescriptor.SetRange(range);
                            }

                            // Children are read only after the descriptor's own values are set,
                            // and only when a descriptor exists; with no descriptor the reader is
                            // not advanced here.
                            LoadAttributeDatas(attributeDescriptor, xmlReader);
                        }
                    }
                }

                return attributeDescriptor;
            }
        }

        /// <summary>
        /// Reads until the reader has no more nodes, so it expects a reader limited to this
        /// element's subtree, which AttributesLoader provides.
        /// </summary>
        private void LoadAttributeDatas(AttributeDescriptor attributeDescriptor, XmlReader xmlReader)
        {
            // Now read child nodes
            while (xmlReader.Read())
            {
                // Nodes for which no registered loader matches are skipped.
                Loader matchingLoader = FindMatchingRegisteredLoader(xmlReader);

                if (matchingLoader != null)
                {
                    // To ease reading, store the name
                    string loaderName = matchingLoader.Name;

                    // The constructor registers only attributePropertyLoader, and it is recognised
                    // here by its name string.
                    if (loaderName != null && loaderName == "PropertyReference")
                    {
                        string subItemId = attributePropertyLoader.ReadItemId(xmlReader);

                        if (subItemId != null && !string.IsNullOrEmpty(subItemId))
                        {
                            // The property is looked up in the model, not created, and then cast
                            // to AttributeDescriptor. A descriptor of another type throws
                            // InvalidCastException, while a missing one yields null and is
                            // skipped.
                            AttributeDescriptor subAttributeDescriptor = (AttributeDescriptor)Context.ModelDescriptor.GetPropertyDescriptor(subItemId);

                            if (subAttributeDescriptor != null)
                            {
                                attributeDescriptor.AddSubAttribute(subAttributeDescriptor);
                                // The default value and range are applied by subItemId after
                                // AddSubAttribute; a null value means the XML attribute was absent
                                // and nothing is applied.
                                string subPropertyDefaultValue = attributePropertyLoader.ReadDefaultValue(xmlReader);

                                if (subPropertyDefaultValue != null)
                                {
                                    attributeDescriptor.SetSubAttributeDefaultValue(subItemId, subPropertyDefaultValue);
                                }

                                string subPropertyRange = attributePropertyLoader.ReadRange(xmlReader);

                                if (subPropertyRange != null)
                                {
                                    attributeDescriptor.SetSubAttributeRange(subItemId, subPropertyRange);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion LoadAttributeDescriptor Methods
    }
}
