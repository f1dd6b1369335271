/*
 * Reads one configuration element into a ConfigurationDescriptor and also acts as the callback
 * target for the reference loaders it owns. LoadConfiguration reads the id, persistence flag,
 * persistent attribute list and template. It creates a descriptor when none is passed and the id
 * is non-empty, and publishes it as Context.ConfigurationDescriptor while LoadConfigurationDatas
 * walks the children. Each AttributeReference, ParameterReference, SubConfiguration or
 * AttributeLink child is dispatched by loader name, and attribute and parameter references also
 * set Context.AttributeDescriptor or Context.ParameterDescriptor while their subtree loads. The
 * Set methods read those Context fields, so they work only inside those windows.
 */
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.Configurations;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.Parameters;
using ParametersManager.Descriptors.RemoteAccess;
using ParametersManager.Valorizations;
using System;
using System.Xml;

namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Load a configuration.
    /// </summary>
    internal class ConfigurationBaseLoader : Loader,
        AttributeReferenceLoader.IPropertyDatasSetter,
        ParameterReferenceLoader.IAttributeDatasSetter
    {
        #region Private Constants

        private const string _XML_CONFIGURATION_ID_ATTRIBUTE_NAME = "id";
        private const string _XML_CONFIGURATION_TEMPLATE_ID_ATTRIBUTE_NAME = "templateId";
        private const string _XML_CONFIGURATION_IS_PERSISTENT = "isPersistent";
        private const string _XML_CONFIGURATION_PERSISTENT_ATTRIBUTES = "persistentAttributes";

        #endregion Private Constants

        #region Private Fields

        /// <summary>
        /// Child loaders registered in the constructor; the attribute and parameter reference
        /// loaders also hold this object as their setter.
        /// </summary>
        private readonly AttributeReferenceLoader attributeReferenceLoader;
        private readonly ParameterReferenceLoader parameterReferenceLoader;
        private readonly SubConfigurationLoader subConfigurationLoader;
        private readonly AttributeLinkLoader attributeLinkLoader;

        #endregion Private Fields

        #region Protected Constants

        /// <summary>
        /// Debug message format whose third argument is the external link type text, and the
        /// function name for it, both available to derived loaders.
        /// </summary>
        protected const string _DebugErrorMsgUnexpectedExternalLinkType = "{0}-{1} : can not manage the external link type \"{2}\".";
        protected const string _FunctionNameLoadConfigurationDatas = "LoadConfigurationDatas";

        #endregion Protected Constants

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="myLoaderName"/> is null.</exception>
        /// <exception cref="LoadingException"><paramref name="myLoaderName"/> is an empty string.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="myLoadingContext"/> is null.</exception>
        public ConfigurationBaseLoader(string myLoaderName, ILoadingContext myLoadingContext) : base(myLoaderName, myLoadingContext)
        {
            lock (lockObject)
            {
                // ReadItemId reads this XML attribute, so it is set before any load can run.
                ItemXmlAttributeName = _XML_CONFIGURATION_ID_ATTRIBUTE_NAME;

                attributeReferenceLoader = new AttributeReferenceLoader(Context);
                attributeLinkLoader = new AttributeLinkLoader(Context);
                parameterReferenceLoader = new ParameterReferenceLoader(Context);
                subConfigurationLoader = new SubConfigurationLoader(Context);

                // Set this object as the property datas setter
                attributeReferenceLoader.PropertyDatasSetter = this;
                // Together with the line above, this routes the values these child loaders read
                // back into this object's Set methods.
                parameterReferenceLoader.AttributeDatasSetter = this;

                // Registration lets FindMatchingRegisteredLoader return these loaders for matching
                // nodes.
                RegisterLoader(attributeReferenceLoader);
                RegisterLoader(parameterReferenceLoader);
                RegisterLoader(subConfigurationLoader);
                RegisterLoader(attributeLinkLoader);
            }
        }

        #endregion Constructors

        /// <summary>
        /// Callback that writes to whatever Context.ConfigurationDescriptor holds, so it is
        /// meaningful only while LoadConfiguration runs. It takes the same lockObject that
        /// LoadConfiguration holds, and Monitor locks are re-entrant, so a callback on the loading
        /// thread does not block.
        /// </summary>
        public void SetAttributeDefaultValue(string attributeId, string attributeValue)
        {
            lock (lockObject)
            {
                Context.ConfigurationDescriptor.SetAttributeDefaultValue(attributeId, attributeValue);
            }
        }

        /// <summary>
        /// Same window as SetAttributeDefaultValue; sets the range of a configuration attribute.
        /// </summary>
        public void SetAttributeRange(string attributeId, string attributeRange)
        {
            lock (lockObject)
            {
                Context.ConfigurationDescriptor.SetAttributeRange(attributeId, attributeRange);
            }
        }

        /// <summary>
        /// Needs both Context.ConfigurationDescriptor and Context.ParameterDescriptor, so it
        /// applies only while a ParameterReference subtree is being loaded; the link data is stored
        /// for that parameter's attribute.
        /// </summary>
        public void SetAttributeExternalLinkData(string attributeId,
            ExternalLinkData linkData)
        {
            lock (lockObject)
            {
                Context.ConfigurationDescriptor.SetParameterAttributeExternalLinkData(
                    Context.ParameterDescriptor.Id, attributeId, linkData);
            }
        }

        /// <summary>
        /// Records a link from the current parameter's local id to a path; same ParameterReference
        /// window as the method above.
        /// </summary>
        public void SetParameterLinkToAttribute(string localId, string path)
        {
            lock (lockObject)
            {
                Context.ConfigurationDescriptor.AddParameterLinkToAttribute
                    (Context.ParameterDescriptor.Id, localId, path);
            }
        }

        /// <summary>
        /// Scoped to Context.ParameterDescriptor.Id, like the other parameter callbacks.
        /// </summary>
        public void SetParameterAttributeDefaultValue(string itemId, string value)
        {
            lock (lockObject)
            {
                Context.ConfigurationDescriptor.SetParameterAttributeDefaultValue(
                    Context.ParameterDescriptor.Id, itemId, value);
            }
        }

        /// <summary>
        /// Scoped to Context.ParameterDescriptor.Id, like the other parameter callbacks.
        /// </summary>
        public void SetParameterAttributeRange(string itemId, string range)
        {
            lock (lockObject)
            {
                Context.ConfigurationDescriptor.SetParameterAttributeRange(
                    Context.ParameterDescriptor.Id, itemId, range);
            }
        }

        /// <summary>
        /// Scoped to Context.AttributeDescriptor, which is set only while an AttributeReference
        /// subtree loads; outside that window it is null and the Id access throws
        /// NullReferenceException.
        /// </summary>
        public void SetPropertyDefaultValue(string propertyId, string propertyValue)
        {
            lock (lockObject)
            {
                Context.ConfigurationDescriptor.SetPropertyDefaultValue(
                    Context.AttributeDescriptor.Id, propertyId, propertyValue);
            }
        }

        /// <summary>
        /// Same AttributeReference window as SetPropertyDefaultValue.
        /// </summary>
        public void SetPropertyRange(string propertyId, string propertyRange)
        {
            lock (lockObject)
            {
                Context.ConfigurationDescriptor.SetPropertyRange(
                    Context.AttributeDescriptor.Id, propertyId, propertyRange);
            }
        }

        #region Configuration

        /// <summary>
        /// Load a new configuration and set it's values.
        /// </summary>
        /// <param name="configurationDescriptor">the configuration where to load the datas (can be null)</param>
        /// <param name="xmlReader">the xml reader to use. Can't be closed.</param>
        /// <exception cref="InvalidOperationException"><paramref name="xmlReader"/> is closed.</exception>
        public ConfigurationDescriptor LoadConfiguration(
            ConfigurationDescriptor configurationDescriptor, XmlReader xmlReader)
        {
            lock (lockObject)
            {
                // A null reader or a node CanLoad rejects returns the passed descriptor unchanged.
                if (xmlReader != null && CanLoad(xmlReader))
                {
                    string itemId = ReadItemId(xmlReader);
                    // The flag and persistent list are read even for a template, but they are used
                    // only when a new descriptor is created.
                    bool isPersistentFlag = ReadIsPersistentFlag(xmlReader);
                    string[] persistentAttributes = ReadPersistentAttributes(xmlReader);

                    // A null id loads nothing. An empty id is a template, so there is no
                    // templateId lookup and no new descriptor, though a passed-in descriptor is
                    // still filled.
                    if (itemId != null)
                    {
                        ConfigurationDescriptor templateConfigurationDescriptor = null;

                        // An empty item id means a template
                        bool isTemplate = string.IsNullOrEmpty(itemId);

                        if (!isTemplate)
                        {
                            string templateId = ReadAttributeValue(_XML_CONFIGURATION_TEMPLATE_ID_ATTRIBUTE_NAME, xmlReader);

                            if (templateId != null)
                            {
                                // The templateId is resolved through the model, and the result is
                                // passed to the constructor below; this loader reads nothing else
                                // from it.
                                templateConfigurationDescriptor = Context.ModelDescriptor.GetTemplateConfigurationDescriptor(templateId);
                            }
                        }

                        // inside configuration we do not create the configuration
                        if (configurationDescriptor == null
                            && !isTemplate)
                        {
                            // The constructor receives the persistence flag and the split
                            // attribute ids read above.
                            configurationDescriptor = new ConfigurationDescriptor(itemId,
                                isPersistentFlag, persistentAttributes, templateConfigurationDescriptor);
                        }

                        // From here we have a descriptor
                        if (configurationDescriptor != null)
                        {
                            // Published for the callbacks and for the public link path built in
                            // LoadConfigurationDatas; cleared afterwards so callbacks outside this
                            // load have no configuration.
                            Context.ConfigurationDescriptor = configurationDescriptor;

                            // Load other datas (=> model references or internal datas)
                            LoadConfigurationDatas(configurationDescriptor, xmlReader);

                            Context.ConfigurationDescriptor = null;
                        }
                    }
                }

                return configurationDescriptor;
            }
        }

        /// <summary>
        /// Reads until the reader ends, so the caller must pass a reader limited to this
        /// configuration's subtree, as ConfigurationsLoader does; each child is dispatched by its
        /// loader's name string.
        /// </summary>
        private void LoadConfigurationDatas(ConfigurationDescriptor configurationDescriptor, XmlReader xmlReader)
        {
            // Now read child nodes
            while (xmlReader.Read())
            {
                // Unmatched nodes and loaders with a null name are skipped.
                Loader matchingLoader = FindMatchingRegisteredLoader(xmlReader);

                if (matchingLoader != null)
                {
                    // To ease reading, store the name
                    string loaderName = matchingLoader.Name;

                    if (loaderName != null)
                    {
                        // If the current loader is an attribute loader
                        if (loaderName == "AttributeReference")
                        {
                            // An attribute reference needs a non-empty id that names an attribute
                            // found in the model; otherwise the element is skipped, though this
                            // loop still visits its inner nodes.
                            string attributeId = attributeReferenceLoader.ReadItemId(xmlReader);

                            if (attributeId != null && !string.IsNullOrEmpty(attributeId))
                            {
                                AttributeDescriptor attributeDescriptor =
                                    (AttributeDescriptor)Context.ModelDescriptor.GetAttributeDescriptor(attributeId);

                                if (attributeDescriptor != null)
                                {
                                    // Set before any read so that SetPropertyDefaultValue and
                                    // SetPropertyRange, called back from attributeReferenceLoader,
                                    // target this attribute.
                                    Context.AttributeDescriptor = attributeDescriptor;
                                    // Read data type
                                    IDataType dataType = null;
                                    // A missing data type reference leaves dataType null, and
                                    // AddAttribute receives it as is.
                                    string dataTypeId = attributeReferenceLoader.ReadDataType(xmlReader);

                                    if (dataTypeId != null)
                                    {
                                        dataType = Context.ModelDescriptor.GetDataType(dataTypeId);
                                    }

                                    // Add the attribute
                                    configurationDescriptor.AddAttribute(attributeId, attributeDescriptor, dataType);

                                    // Read data
                                    string attributeDefaultValue = attributeReferenceLoader.ReadDefaultValue(xmlReader);

                                    // The default value and range come from XML attributes on the
                                    // reference element and are applied after AddAttribute for the
                                    // same attributeId; null means absent and nothing is set.
                                    if (attributeDefaultValue != null)
                                    {
                                        configurationDescriptor.SetAttributeDefaultValue(attributeId, attributeDefaultValue);
                                    }

                                    string attributeRange = attributeReferenceLoader.ReadRange(xmlReader);

                                    if (attributeRange != null)
                                    {
                                        configurationDescriptor.SetAttributeRange(attributeId, attributeRange);
                                    }

                                    // Only the Public and Remote link types produce link data; any
                                    // other value returned for the link type string leaves the
                                    // attribute without link data.
                                    ExternalLinkData.LinkType
                                        externalLinkType = ExternalLinkData._GetLinkTypeFromString(
                                        attributeReferenceLoader.ReadExternalLinkType(xmlReader));
                                    ExternalLinkData linkDataFound = null;

                                    switch (externalLinkType)
                                    {
                                        case ExternalLinkData.LinkType.Public:
                                            // publicLinkPath is read from the outer reader, which
                                            // is still on the AttributeReference element because
                                            // no subtree reader has been created yet.
                                            string linkPath = xmlReader.GetAttribute("publicLinkPath");

                                            if (linkPath == null)
                                            {
                                                // Without an explicit path, one is built from four
                                                // nodes in this order: the owner id of
                                                // Context.ParameterManagerPort, the model id, the
                                                // current configuration id and the attribute id.
                                                string pMMNode = ElementPath._CreateNode("PMM",
                                                    Context.ParameterManagerPort.Owner.Id);
                                                string mdlNode = ElementPath._CreateNode("MDL",
                                                    Context.ModelDescriptor.Id);
                                                string cfgNode = ElementPath._CreateNode("CFG",
                                                    Context.ConfigurationDescriptor.Id);
                                                string atbNode = ElementPath._CreateNode("ATB",
                                                    attributeId);
                                                linkPath = ElementPath._CreatePathFromNodes(new string[] {
                                                    pMMNode,
                                                    mdlNode,
                                                    cfgNode,
                                                    atbNode});
                                            }

                                            // Public links also carry Context.DomainId.
                                            linkDataFound = new ExternalLinkDataPublic(Context.DomainId, linkPath);
                                            break;
                                        case ExternalLinkData.LinkType.Remote:
                                            // Remote links carry only the remote path type read
                                            // from the reference element.
                                            string remoteLinkPathType = attributeReferenceLoader.ReadRemoteLinkPathType(xmlReader);
                                            linkDataFound = new ExternalLinkDataRemote(remoteLinkPathType);
                                            break;
                                    }

                                    if (linkDataFound != null)
                                    {
                                        // Link data is set on the configuration's attribute before
                                        // the subtree is read.
                                        configurationDescriptor.SetAttributeExternalLinkData(attributeId,
                                            linkDataFound);
                                    }

                                    // Create a subtree for the attribute
                                    XmlReader attributeXmlReader = xmlReader
                                        .ReadSubtree();

                                    // Move to the attribute node
                                    bool hasContents = attributeXmlReader.Read();

                                    // The subtree limits LoadAttribute to this reference, and its
                                    // first Read lands on the element itself. Closing it
                                    // afterwards leaves the outer reader on the element's end tag,
                                    // so the outer loop resumes after this reference.
                                    if (hasContents)
                                    {
                                        // attributeReferenceLoader has this object as its
                                        // PropertyDatasSetter while it loads this subtree.
                                        attributeReferenceLoader.LoadAttribute
                                            (attributeDescriptor, attributeXmlReader);
                                    }

                                    // Release
                                    attributeXmlReader.Close();
                                }

                                // Cleared whether or not the attribute was found, so later
                                // callbacks have no attribute to scope to.
                                Context.AttributeDescriptor = null;
                            }
                        }
                        // If the current loader is a parameter loader
                        else if (loaderName == "ParameterReference")
                        {
                            // Parameter references follow the same pattern: a non-empty id, a
                            // model lookup, Context.ParameterDescriptor set for the callbacks, a
                            // subtree load and then a reset.
                            string parameterId = parameterReferenceLoader.ReadItemId(xmlReader);

                            if (parameterId != null && !string.IsNullOrEmpty(parameterId))
                            {
                                ParameterDescriptor parameterDescriptor =
                                    (ParameterDescriptor)Context.ModelDescriptor.GetParameterDescriptor(parameterId);

                                if (parameterDescriptor != null)
                                {
                                    // Set before AddParameterDescriptor and the subtree load so
                                    // that the parameter callbacks and
                                    // SetAttributeExternalLinkData target this parameter.
                                    Context.ParameterDescriptor = parameterDescriptor;

                                    // Add the parameter descriptor to the configuration descriptor
                                    configurationDescriptor.AddParameterDescriptor(parameterDescriptor);

                                    // Create a subtree for the parameter
                                    XmlReader attributeXmlReader = xmlReader
                                        .ReadSubtree();

                                    // Move to the parameter node
                                    bool hasContents = attributeXmlReader.Read();

                                    if (hasContents)
                                    {
                                        // The subtree reader, named attributeXmlReader here, is
                                        // limited to this parameter reference, and closing it
                                        // moves the outer reader to its end tag.
                                        parameterReferenceLoader.LoadParameter
                                            (parameterDescriptor, attributeXmlReader);
                                    }

                                    // Release
                                    attributeXmlReader.Close();
                                }

                                // Reset after each parameter reference, whether or not it was
                                // found.
                                Context.ParameterDescriptor = null;
                            }
                        }
                        else if (loaderName == "SubConfiguration")
                        {
                            // Read the sub configuration referenced configuration id
                            string subConfigurationId =
                                subConfigurationLoader.ReadItemId(xmlReader);

                            // A sub-configuration is only referenced by id; it is looked up in the
                            // model, not loaded here, and the lookup result is passed on as is.
                            if (subConfigurationId != null && !string.IsNullOrEmpty(subConfigurationId))
                            {
                                ConfigurationDescriptor subConfigurationDescriptor =
                                    (ConfigurationDescriptor)Context.ModelDescriptor.GetConfigurationDescriptor(subConfigurationId);

                                configurationDescriptor.AddSubConfigurationDescriptor(subConfigurationDescriptor);
                            }
                        }
                        else if (loaderName == AttributeLinkLoader._LOADER_NAME)
                        {
                            // Both the local id and the path are read from the AttributeLink
                            // element, and the link is added only when both are non-empty; for
                            // example, a missing path skips it.
                            string localId = attributeLinkLoader.ReadItemId(xmlReader);
                            string path = attributeLinkLoader.ReadPath(xmlReader);

                            if (!string.IsNullOrEmpty(localId) && !string.IsNullOrEmpty(path))
                            {
                                configurationDescriptor.AddLinkToAttribute(localId, path);
                            }
                        }
                    }
                }
            }
        }

        #endregion Configuration

        #region Is Persistent Flag

        /// <summary>
        /// Read the is persistent flag from current position and return it. If value can not be read, then false is returned.
        /// </summary>
        /// <param name="xmlReader">the xml reader to use. Can't be null and can't be closed.</param>
        /// <returns>bool the read value.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="xmlReader"/> is null.</exception>
        /// <exception cref="InvalidOperationException"><paramref name="xmlReader"/> is closed.</exception>
        public virtual bool ReadIsPersistentFlag(XmlReader xmlReader)
        {
            // bool.TryParse ignores letter case, so "TRUE" gives true, while a missing attribute
            // or a value such as "1" gives false.
            lock (lockObject)
            {
                bool persistent = false;
                bool.TryParse(ReadAttributeValue(_XML_CONFIGURATION_IS_PERSISTENT, xmlReader), out persistent);
                return persistent;
            }
        }

        #endregion Is Persistent Flag

        #region Persistent Attributes

        /// <summary>
        /// Read the persistent attributes from current position and return it. 
        /// If value can not be read, then null is returned.
        /// </summary>
        /// <param name="xmlReader">the xml reader to use. Can't be null and can't be closed.</param>
        /// <returns>the read attribute ids.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="xmlReader"/> is null.</exception>
        /// <exception cref="InvalidOperationException"><paramref name="xmlReader"/> is closed.</exception>
        public virtual string[] ReadPersistentAttributes(
            XmlReader xmlReader)
        {
            // Splits on ';' and drops empty entries without trimming: "a;;b;" gives ["a", "b"], "
            // a" keeps its space, and a missing or empty attribute gives null rather than an empty
            // array.
            lock (lockObject)
            {
                string[] persistentAttributes = null;
                string persistentAttrs = ReadAttributeValue(
                    _XML_CONFIGURATION_PERSISTENT_ATTRIBUTES, xmlReader);

                if (!string.IsNullOrEmpty(persistentAttrs))
                {
                    persistentAttributes = persistentAttrs.Split(new char[] { ';' },
                        StringSplitOptions.RemoveEmptyEntries);
                }

                return persistentAttributes;
            }
        }

        #endregion Persistent Attributes
    }
}
