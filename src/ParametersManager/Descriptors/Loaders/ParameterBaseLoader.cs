using System;
using System.Xml;
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.Parameters;
using ParametersManager.Descriptors.RemoteAccess;

namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Represents the internal tags structure shared by parameter and template parameter.
    /// </summary>
    internal class ParameterBaseLoader : Loader, AttributeReferenceLoader.IPropertyDatasSetter
    {
        // Constants
        /// <summary>
        /// Identifier attribute name for the owner (parameter or property) xml node.
        /// </summary>
        private const String _XML_PARAMETER_ID_ATTRIBUTE_NAME = "id";
        /// <summary>
        /// Template identifier attribute name for the owner (parameter or property) xml node.
        /// </summary>
        private const String _XML_PARAMETER_TEMPLATE_ID_ATTRIBUTE_NAME = "templateId";
        /// <summary>
        /// Persistence information for the owner (parameter or property) xml node.
        /// </summary>
        private const String _XML_PARAMETER_PERSISTENT_ATTRIBUTE_NAME = "isPersistent";

        // Variables
        /// <summary>
        /// Attribute reference loader.
        /// </summary>
        private readonly AttributeReferenceLoader attributeReferenceLoader;
        /// <summary>
        /// Attribute link loader.
        /// </summary>
        private readonly AttributeLinkLoader attributeLinkLoader;
               
        // Methods
        /// <summary>
        /// Creates a new parameter loader.
        /// </summary>
        /// <param name="myLoaderName">The loader name to use.</param>
        /// <param name="myLoadingContext">Loading context.</param>
        public ParameterBaseLoader(String myLoaderName, Loader.ILoadingContext myLoadingContext)
            : base(myLoaderName, myLoadingContext)
        {
            lock (lockObject)
            {
                ItemXmlAttributeName = ParameterBaseLoader._XML_PARAMETER_ID_ATTRIBUTE_NAME;

                attributeReferenceLoader = new AttributeReferenceLoader(Context);
                attributeLinkLoader = new AttributeLinkLoader(Context);

                attributeReferenceLoader.PropertyDatasSetter = this;

                RegisterLoader(attributeReferenceLoader);
                RegisterLoader(attributeLinkLoader);
            }
        }

        /// <summary>
        /// Sets the specified property default value into the attribute descriptor.
        /// </summary>
        /// <param name="propertyId">The property identifier.</param>
        /// <param name="propertyValue">Property value.</param>
        public void SetPropertyDefaultValue(string propertyId, string propertyValue)
        {
            lock (lockObject)
            {
                Context.ParameterDescriptor.SetPropertyDefaultValue(Context.AttributeDescriptor.Id, propertyId, propertyValue);
            }
        }

        /// <summary>
        /// Sets the specified property range into the attribute descriptor.
        /// </summary>
        /// <param name="propertyId">The property identifier.</param>
        /// <param name="propertyRange">Property range.</param>
        public void SetPropertyRange(string propertyId, string propertyRange)
        {
            lock (lockObject)
            {
                Context.ParameterDescriptor.SetPropertyRange(Context.AttributeDescriptor.Id, propertyId, propertyRange);
            }
        }

        /// <summary>
        /// Loads the parameter xml node.
        /// </summary>
        /// <param name="parameterDescriptor">The parameter descriptor to complete.</param>
        /// <param name="xmlReader">Xml reader placed on xml tag which corresponding is matching loader xml node type.</param>
        /// <returns>Loaded parameter descriptor if the loading was done correctly, null otherwise.</returns>
        public ParameterDescriptor LoadParameter(ParameterDescriptor parameterDescriptor, XmlReader xmlReader)
        {
            lock (lockObject)
            {
                // Searching item identifier and type.
                if (xmlReader != null && CanLoad(xmlReader))
                {
                    // Item identifier is mandatory.
                    String parameterId = ReadItemId(xmlReader);
                    if (parameterId != null)
                    {
                        ParameterDescriptor templateParameterDescriptor = null;
                        bool isPersistent = true;

                        bool isTemporaryParameterId = String.IsNullOrEmpty(parameterId);
                        if (!isTemporaryParameterId)
                        {
                            // Reading the template identifier.
                            String templateParameterId = ReadAttributeValue(_XML_PARAMETER_TEMPLATE_ID_ATTRIBUTE_NAME, xmlReader);
                            if (templateParameterId != null)
                            {
                                templateParameterDescriptor = Context.ModelDescriptor.GetTemplateParameterDescriptor(templateParameterId);
                            }

                            // Reading the persistence status identifier.
                            String persistentParameter = ReadAttributeValue(_XML_PARAMETER_PERSISTENT_ATTRIBUTE_NAME, xmlReader);
                            if ((persistentParameter != null) && (!Boolean.TryParse(persistentParameter, out isPersistent)))
                            {
                                isPersistent = true;
                            }
                        }

                        // Creates the parameter if not existing.
                        if ((parameterDescriptor == null) && (!isTemporaryParameterId))
                        {
                            parameterDescriptor = new ParameterDescriptor(parameterId, templateParameterDescriptor);
                        }

                        if (parameterDescriptor != null)
                        {
                            Context.ParameterDescriptor = parameterDescriptor;
                            parameterDescriptor.IsPersistent = isPersistent;

                            LoadParameterDatas(parameterDescriptor, xmlReader);

                            Context.ParameterDescriptor = null;
                        }
                    }
                }
                return parameterDescriptor;
            }
        }

        /// <summary>
        /// Loads all attribute involved within the parameter reading.
        /// </summary>
        /// <param name="parameterDescriptor">The descriptor to fill with the loaded datas.</param>
        /// <param name="xmlReader">Xml reader placed on xml tag which corresponding is matching loader xml node type.</param>
        private void LoadParameterDatas(ParameterDescriptor parameterDescriptor, XmlReader xmlReader)
        {
            // Reading involved sub tags. => node header must be changed or node footer is reached
            bool hasXmlNode = xmlReader.Read();
            for (; hasXmlNode; hasXmlNode = xmlReader.Read())
            {
                Loader currentLoader = FindMatchingRegisteredLoader(xmlReader);
                if (currentLoader != null)
                {
                    // Loads embedded AttributeReference element datas.
                    switch (currentLoader.Name)
                    {
                        case AttributeReferenceLoader._LOADER_NAME:
                            {
                                String attributeId = attributeReferenceLoader.ReadItemId(xmlReader);
                                if ((attributeId != null) && !String.IsNullOrEmpty(attributeId))
                                {
                                    // We can not add the attribute if not present into the model.
                                    AttributeDescriptor attributeDescriptor = (AttributeDescriptor)Context.ModelDescriptor.GetAttributeDescriptor(attributeId);
                                    if (attributeDescriptor != null)
                                    {
                                        // Useful attribute setting to allow to load its embedded properties.
                                        Context.AttributeDescriptor = attributeDescriptor;

                                        // Tries to load datatype information.
                                        IDataType dataType = null;
                                        String dataTypeId = attributeReferenceLoader.ReadDataType(xmlReader);
                                        if (dataTypeId != null)
                                        {
                                            dataType = Context.ModelDescriptor.GetDataType(dataTypeId);
                                        }

                                        // Creates the attribute instance.
                                        parameterDescriptor.AddAttribute(attributeId, attributeDescriptor, dataType);

                                        // Tries to load default value information.
                                        String defaultValue = attributeReferenceLoader.ReadDefaultValue(xmlReader);
                                        if (defaultValue != null)
                                        {
                                            parameterDescriptor.SetAttributeDefaultValue(attributeId, defaultValue);
                                        }

                                        // Tries to read the range information
                                        String range = attributeReferenceLoader.ReadRange(xmlReader);
                                        if (range != null)
                                        {
                                            parameterDescriptor.SetAttributeRange(attributeId, range);
                                        }

                                        // Loads embedded properties to initialize default value or identifier.
                                        XmlReader subReader = xmlReader.ReadSubtree();
                                        hasXmlNode = subReader.Read();
                                        // Dummy test to enter into loader.
                                        if (hasXmlNode)
                                        {
                                            attributeReferenceLoader.LoadAttribute(attributeDescriptor, subReader);
                                        }
                                        subReader.Close();

                                        Context.AttributeDescriptor = null;
                                    }
                                }
                            }
                            break;
                        case AttributeLinkLoader._LOADER_NAME:
                            {
                                String attributeId = attributeLinkLoader.ReadItemId(xmlReader);
                                if (!String.IsNullOrEmpty(attributeId))
                                {
                                    parameterDescriptor.AddLinkToAttribute(attributeId, String.Empty);
                                }
                            }
                            break;
                    }
                }
            }
        }
    }
}
