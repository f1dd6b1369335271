using System;
using System.Xml;
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.Parameters;
using ParametersManager.Descriptors.RemoteAccess;
using ParametersManager.Valorizations;

namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Represents the configuration parameterReference xml node structure.
    /// </summary>
    internal class ParameterReferenceLoader : Loader
    {
        // Interfaces
        /// <summary>
        /// Defines interface to set newly created attribute involved into the configuration parameter reading..
        /// </summary>
        public interface IAttributeDatasSetter
        {
            /// <summary>
            /// Sets default value of the attribute which has the parameter identifier given in parameter.
            /// </summary>
            /// <param name="attributeId">The attribute identifier.</param>
            /// <param name="attributeValue">Default value of the attribute.</param>
            void SetAttributeDefaultValue(string attributeId, string attributeValue);

            /// <summary>
            /// Sets attribute range check information.
            /// </summary>
            /// <param name="attributeId">The attribute identifier.</param>
            /// <param name="attributeRange">Attribute range.</param>
            void SetAttributeRange(string attributeId, String attributeRange);

            /// <summary>
            /// Sets external access information for the attribute which has the parameter identifier given in parameter.
            /// </summary>
            /// <param name="attributeId">The attribute identifier.</param>
            /// <param name="linkData">Information concerning external access.</param>
            void SetAttributeExternalLinkData(string attributeId, ExternalLinkData linkData);

            /// <summary>
            /// Sets parameter to attribute link.
            /// </summary>
            /// <param name="localId">Local attribute identifier.</param>
            /// <param name="path">Attribute path to access.</param>
            void SetParameterLinkToAttribute(string localId, String path);

            /// <summary>
            /// Sets default value of the parameter attribute which has the local identifier given in parameter.
            /// </summary>
            /// <param name="itemId">The local attribute identifier.</param>
            /// <param name="value">Default value of the attribute.</param>
            void SetParameterAttributeDefaultValue(String itemId, String value);

            /// <summary>
            /// Sets attribute range check information.
            /// </summary>
            /// <param name="itemId">The attribute identifier.</param>
            /// <param name="range">Attribute range.</param>
            void SetParameterAttributeRange(String itemId, String range);
        }
        // Constants
        /// <summary>
        /// Configuration parameter reference loader name.
        /// </summary>
        public const String _LOADER_NAME = "ParameterReference";
        /// <summary>
        /// Parameter identifier attribute name for the configuration parameterReference xml node.
        /// </summary>
        private const String _XML_PARAMETER_ID_ATTRIBUTE_NAME = "parameterId";
        /// <summary>
        /// Configuration parameter reference xml node.
        /// </summary>
        private const String _XML_PARAMETER_NODE_NAME = "Parameter";
        /// <summary>
        /// Internal debug message when an unexpected exception occurs.
        /// </summary>
        protected const String _DebugErrorMsgUnexpectedExternalLinkType = "{0}-{1} : can not manage the external link type \"{2}\".";

        // Variables
        /// <summary>
        /// Attribute reference loader.
        /// </summary>
        private readonly AttributeReferenceLoader attributeReferenceLoader;
        /// <summary>
        /// Attribute link loader.
        /// </summary>
        private readonly AttributeLinkLoader attributeLinkLoader;

        ///<summary>
        /// Keeps track of the attribute datas setter interface whose the instance expects that value related to newly added attributes within the current loaded configuration parameter.
        /// </summary>
        private IAttributeDatasSetter attributeDatasSetter;

        /// <summary>
        /// Internal constant regarding the name of the function to load external link datas.
        /// </summary>
        protected const String _FunctionNameLoadParameterDatas = "LoadParameterDatas";

        // Methods
        /// <summary>
        /// Creates a new configuration parameter reference loader.
        /// </summary>
        /// <param name="myLoadingContext">Loading context.</param>
        public ParameterReferenceLoader(Loader.ILoadingContext myLoadingContext)
            : base(ParameterReferenceLoader._LOADER_NAME, myLoadingContext)
        {
            lock (lockObject)
            {
                LoaderXmlNodeName = ParameterReferenceLoader._XML_PARAMETER_NODE_NAME;
                ItemXmlAttributeName = ParameterReferenceLoader._XML_PARAMETER_ID_ATTRIBUTE_NAME;

                attributeReferenceLoader = new AttributeReferenceLoader(Context);
                attributeLinkLoader = new AttributeLinkLoader(Context);
                RegisterLoader(attributeReferenceLoader);
                RegisterLoader(attributeLinkLoader);
            }
        }

        /// <summary>
        /// Sets the attribute datas setter interface.
        /// </summary>
        public IAttributeDatasSetter AttributeDatasSetter 
        {
            set 
            {
                lock (lockObject)
                {
                    attributeDatasSetter = value;
                }
            }
        }

        /// <summary>
        /// Loads the configuration parameter reference xml node.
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
                    if (parameterDescriptor == null)
                    {
                        // Item identifier is mandatory.
                        String parameterId = ReadItemId(xmlReader);
                        if (parameterId != null)
                        {
                            parameterDescriptor = (ParameterDescriptor) Context.ModelDescriptor.GetParameterDescriptor(parameterId);
                        }
                    }
                    if (parameterDescriptor != null)
                    {
                        LoadParameterDatas(parameterDescriptor, xmlReader);
                    }
                }
                return parameterDescriptor;
            }
        }

        /// <summary>
        /// Loads all parameter reference tags datas.
        /// </summary>
        /// <param name="parameterDescriptor">The parameter descriptor to fill.</param>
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
                    // Loads embedded Attribute element datas.
                    switch (currentLoader.Name)
                    {
                        case AttributeReferenceLoader._LOADER_NAME:
                            {
                                String attributeId = attributeReferenceLoader.ReadItemId(xmlReader);
                                if ((attributeId != null) && !String.IsNullOrEmpty(attributeId))
                                {
                                    // Retrieves the related attribute.
                                    AttributeDescriptor parameterAttributeDescriptor = (AttributeDescriptor) parameterDescriptor.GetAttributeDescriptor(attributeId);
                                    if (parameterAttributeDescriptor != null)
                                    {
                                        // Useful attribute setting to allow to load its embedded properties.
                                        Context.AttributeDescriptor = parameterAttributeDescriptor;

                                        // Tries to read the default value information
                                        String defaultValue = attributeReferenceLoader.ReadDefaultValue(xmlReader);
                                        if ((defaultValue != null) && (attributeDatasSetter != null))
                                        {
                                            attributeDatasSetter.SetParameterAttributeDefaultValue(attributeId, defaultValue);
                                        }

                                        // Tries to read the range information
                                        String range = attributeReferenceLoader.ReadRange(xmlReader);
                                        if ((range != null) && (attributeDatasSetter != null))
                                        {
                                            attributeDatasSetter.SetParameterAttributeRange(attributeId, range);
                                        }

                                        // Tries to read external link type information.
                                        // Default value is none.
                                        ExternalLinkData.LinkType externalLinkType = ExternalLinkData._GetLinkTypeFromString(attributeReferenceLoader.ReadExternalLinkType(xmlReader));
                                        ExternalLinkData linkData = null;
                                        switch (externalLinkType)
                                        {
                                            case ExternalLinkData.LinkType.Public:
                                                // Tries to read the public access relative path.
                                                String linkPath = xmlReader.GetAttribute("publicLinkPath");
                                                if (linkPath == null)
                                                {
                                                    // No defined link we create the default global path.
                                                    String pmmPath = ElementPath._CreateNode("PMM", Context.ParameterManagerPort.Owner.Id);
                                                    String mdlPath = ElementPath._CreateNode("MDL", Context.ModelDescriptor.Id);
                                                    String cfgPath = ElementPath._CreateNode("CFG", Context.ConfigurationDescriptor.Id);
                                                    String prmPath = ElementPath._CreateNode("PRM", parameterDescriptor.Id);
                                                    String atbPath = ElementPath._CreateNode("ATB", attributeId);
                                                    linkPath = ElementPath._CreatePathFromNodes(new String[]{pmmPath, mdlPath, cfgPath, prmPath, atbPath});
                                                }
                                                linkData = new ExternalLinkDataPublic(Context.DomainId, linkPath);
                                                break;
                                            case ExternalLinkData.LinkType.Remote:
                                                // Tries to read the remote access relative path.
                                                linkPath = attributeReferenceLoader.ReadRemoteLinkPathType(xmlReader);
                                                // Creates the remote link data from the read path.
                                                linkData = new ExternalLinkDataRemote(linkPath);
                                                break;
                                            case ExternalLinkData.LinkType.None:
                                                // No link
                                                break;
                                        }
                                        // Sets attribute external link value.
                                        if (linkData != null)
                                        {
                                            attributeDatasSetter.SetAttributeExternalLinkData(attributeId, linkData);
                                        }

                                        Context.AttributeDescriptor = null;
                                    }
                                }
                            }
                            break;
                        case AttributeLinkLoader._LOADER_NAME:
                            {
                                String attributeId = attributeLinkLoader.ReadItemId(xmlReader);
                                String path = attributeLinkLoader.ReadPath(xmlReader);
                                bool isInvalidDatas = String.IsNullOrEmpty(attributeId);
                                bool isInvalidPath = String.IsNullOrEmpty(path);
                                if (!isInvalidDatas && !isInvalidPath)
                                {
                                    attributeDatasSetter.SetParameterLinkToAttribute(attributeId, path);
                                }
                            }
                            break;
                    }
                }
            }
        }
    }
}
