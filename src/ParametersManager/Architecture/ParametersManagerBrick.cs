/*
 * Hosts the parameters manager inside the architecture lifecycle: it reads its configuration and
 * context, loads model descriptors from XML, turns them into models through valorization, and
 * applies saved data to them. Configuration and context are schema-checked in Loading and
 * OnLoadContext, which only store folders, file paths and buffers. Initializing then sets up the
 * factory managers, loads all buffered and file models, valorizes them and applies any buffered
 * data. PostInitializing resolves external links and releases descriptors. The public API serves
 * lookups, constant attributes and loads or unloads at runtime, and every change in the loaded
 * data types is reported through the provided port.
 */
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;

using CommonTools.IO;

using KernelInterfaces;

using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.File;
using ParametersManager.Descriptors.Loaders;
using ParametersManager.Descriptors.Parameters;
using ParametersManager.Descriptors.Model;
using ParametersManager.Operations;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.RemoteAccess;
using ParametersManager.Valorizations.Serializers;
using ParametersManager.Valorizators;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace ParametersManager.Architecture
{

    /// <summary>Brick of ParametersManager architecture element.</summary>
    public class ParametersManagerBrick : Brick
    {

        #region Inner classes

        /// <summary>Xml validation state.</summary>
        protected class XmlValidationState
        {

            #region Members

            /// <summary>
            /// Holds the outcome of the latest validation run; one instance is shared by every
            /// DocumentIsValid call, so it describes only the most recent document validated.
            /// </summary>
            bool isValid;
            XmlSchemaException lastException;

            #endregion

            #region Accessors

            /// <summary>Get the validation event handler for the associated state.</summary>
            public ValidationEventHandler ValidationEventHandler
            {
                // Reading this property resets the state to valid with no exception, so it must be
                // read right before each Validate call; reading it after validating would erase
                // the result.
                get
                {
                    isValid = true;
                    lastException = null;
                    return new ValidationEventHandler(InternalValidationEventHandler);
                }
            }

            /// <summary>Get a value indicating if the state is valid.</summary>
            public bool IsValid { get { return isValid; } }

            /// <summary>Get the last occured exception.</summary>
            public XmlSchemaException LastException { get { return lastException; } }

            #endregion

            #region Events methods

            /// <summary>Internal validation event handler.</summary>
            /// <param name="sender">Event sender.</param>
            /// <param name="eventArguments">Associated event arguments.</param>
            private void InternalValidationEventHandler(object sender, ValidationEventArgs eventArguments)
            {
                // Any validation event received marks the document invalid, and only the last
                // exception is kept, so earlier errors of the same run are overwritten.
                isValid = false;
                lastException = eventArguments.Exception;
            }

            #endregion
        }

        /// <summary>Manager for UpdateExternalLinksManager</summary>
        protected class ExternalLinkDomainChangedManager : Valorizator.IExternalLinkDomainChangedManager
        {
            #region IExternalLinkDomainChangedManager Members

            /// <summary>Event raised when a linked domain changed.</summary>
            public event ExternalLinkManagerRemote.DomainChangedHandler DomainChangedEvent;

            /// <summary>Notify that the informations list of domain changed.</summary>
            /// <param name="domainId">New id of the domain changed.</param>
            /// <param name="addedInformations">List of added informations.</param>
            /// <param name="removedInformations">List of removed informations.</param>
            public void DomainInformationsListChanged(string domainId, IList<string> addedInformations, IList<string> removedInformations)
            {
                // Nothing is raised without subscribers. Otherwise additions and removals are
                // raised as two separate events, additions first, and an empty list raises no
                // event. Both lists must be non-null because their Count is read.
                if (DomainChangedEvent != null)
                {
                    if (addedInformations.Count != 0)
                    {
                        DomainChangedEvent(this, new ExternalLinkManagerRemote.DomainChangedDefaultEventArgs(ExternalLinkManagerRemote.DomainChangedBaseEventArgs.ChangeType.InformationsAdded, domainId, addedInformations));
                    }
                    if (removedInformations.Count != 0)
                    {
                        DomainChangedEvent(this, new ExternalLinkManagerRemote.DomainChangedDefaultEventArgs(ExternalLinkManagerRemote.DomainChangedBaseEventArgs.ChangeType.InformationsRemoved, domainId, removedInformations));
                    }
                }
            }

            /// <summary>Notify that a new remote domain linked.</summary>
            /// <param name="addedRemoteDomainId">Id of linked remote domain added.</param>
            /// <param name="addedRemoteDomainInformationsList">List of available informations for the remote domain added.</param>
            public void RemoteDomainAdded(string addedRemoteDomainId, IList<string> addedRemoteDomainInformationsList)
            {
                // A remote domain that arrives with no informations raises no event at all.
                if (DomainChangedEvent != null && addedRemoteDomainInformationsList.Count != 0)
                {
                    DomainChangedEvent(this, new ExternalLinkManagerRemote.DomainChangedDefaultEventArgs(ExternalLinkManagerRemote.DomainChangedBaseEventArgs.ChangeType.InformationsAdded, addedRemoteDomainId, addedRemoteDomainInformationsList));
                }
            }

            /// <summary>Notify that a linked remote domain removed.</summary>
            /// <param name="removedRemoteDomainId">Id of linked remote domain removed.</param>
            public void RemoteDomainRemoved(string removedRemoteDomainId)
            {
                if (DomainChangedEvent != null)
                {
                    // Domain removal carries a null informations list, so handlers must not
                    // enumerate it for this change type.
                    DomainChangedEvent(this, new ExternalLinkManagerRemote.DomainChangedDefaultEventArgs(ExternalLinkManagerRemote.DomainChangedBaseEventArgs.ChangeType.DomainRemoved, removedRemoteDomainId, null));
                }
            }

            #endregion
        }

        #endregion

        #region Constants

        /// <summary>
        /// Prefix and separator build the key of constant attributes; with typeId "Int" and value
        /// "5" the key is "Constant_Int_5".
        /// </summary>
        private const string _CONSTANT_PREFIX = "Constant";
        private const string _CONSTANT_SEPARATOR = "_";

        /// <summary>Xml validation base schema file name for Configuration.</summary>
        protected const string _CONFIGURATION_XML_VALIDATION_BASE_SCHEMA_NAME = @".\data\Schemas\CommonFmk\ArchitectureLayer\modules.config.xsd";

        /// <summary>Xml validation schema file name for Configuration.</summary>
        protected const string _CONFIGURATION_XML_VALIDATION_SCHEMA_NAME = @".\data\Schemas\CommonFmk\CommonDomain\ParametersManager\CD.PM.Config.xsd";

        /// <summary>Xml validation schema file name for XML context.</summary>
        protected const string _CONTEXT_XML_VALIDATION_SCHEMA_NAME = @".\data\Schemas\CommonFmk\CommonDomain\ParametersManager\CD.PM.context.xsd";

        /// <summary>Xml node for data type folder.</summary>
        protected const string _DATA_TYPES_FOLDER_XML_ATTRIBUTE_NAME = "folder";

        /// <summary>Xml node for data type folder.</summary>
        protected const string _DATA_TYPES_FOLDER_XML_NODE_NAME = "AdditionalDataTypesFolder";

        /// <summary>Xml node for model buffer list.</summary>
        protected const string _MODEL_BUFFER_XML_NODE_NAME = "ModelBuffer";

        /// <summary>Xml node for model file path.</summary>
        protected const string _MODEL_FILE_PATH_XML_NODE_NAME = "ModelFilePath";

        /// <summary>Xml validation schema file name for parameters and configurations.</summary>
        protected const string _MODEL_XML_VALIDATION_SCHEMA_NAME = @".\data\Schemas\CommonFmk\CommonDomain\ParametersManager\CD.PM.ModelSchema.xsd";

        /// <summary>Xml node for model folder.</summary>
        protected const string _OPERATIONS_FOLDER_XML_ATTRIBUTE_NAME = "folder";

        /// <summary>Xml settings for the Culture of a PM file</summary>
        
        private const string _defaultSettingsForCulturePMFile = "CulturePMFile";
        /// <summary>Xml node for operations folder.</summary>
        protected const string _OPERATIONS_FOLDER_XML_NODE_NAME = "AdditionalOperationsFolder";

        /// <summary>Xml node for ports of PM.</summary>
        protected const string _PARAMETERS_MANAGER_PORT_NAME = "ParametersManager";

        /// <summary>Xml node for remote mode.</summary>
        protected const string _REMOTE_MODE_XML_ATTRIBUTE_NAME = "activateRemoteMode";

        /// <summary>
        /// These attribute names are read both on a ModelFilePath node and on its CulturePMFile
        /// children, so both levels use "file" for the path.
        /// </summary>
        private const string _ContextXmlFileParametersManagerModelFilePathAttributeName = "file";
        private const string _ContextXmlFileParametersManagerModelCultureAttributeName = "culture";

        /// <summary>Xml validation base schema file name for Data.</summary>
        protected const string _SAVE_XML_VALIDATION_BASE_SCHEMA_NAME = @".\data\Schemas\CommonFmk\ArchitectureLayer\SavedData.xsd";

        /// <summary>Xml validation schema file name for Data.</summary>
        protected const string _SAVE_XML_VALIDATION_SCHEMA_NAME = @".\data\Schemas\CommonFmk\CommonDomain\ParametersManager\CD.PM.SavedData.xsd";

        /// <summary>Brick configuration not valid</summary>
        protected const string BrickConfigNotValid = " : PM config not valid";

        /// <summary>Brick context not valid</summary>
        protected const string BrickContextNotValid = " : PM context not valid";

        /// <summary>Brick data not valid</summary>
        protected const string BrickDataNotValid = " : PM data not valid";

        /// <summary>Xml root node.</summary>
        protected const string XML_PARAMETERS_ROOT_NODE = "Model";

        #endregion

        #region Private Members

        // XmlValidationState
        protected readonly XmlValidationState ConfigurationXmlValidationState = new XmlValidationState();

        /// <summary>
        /// Set up in Initializing from the configured data types folder. It is also handed to every
        /// ModelLoader and serves as the fallback source of data types in BuildConstantAttribute.
        /// </summary>
        protected readonly DataTypeFactoriesManager dataTypeFactoriesManager = new DataTypeFactoriesManager();

        /// <summary>
        /// Only initialized when an encoder configuration file was configured; it is passed to
        /// every valorization context regardless.
        /// </summary>
        protected readonly FileConverterManager fileConverterManager;

        /// <summary>
        /// Initialized from the templates file in Initializing and disposed at the end of
        /// PostInitializing.
        /// </summary>
        protected readonly ParameterTypesManager parameterTypesManager;

        /// <summary>
        /// A single instance is shared by every valorization context, and the brick forwards all
        /// domain notifications to it, so subscribers registered during valorization receive later
        /// changes.
        /// </summary>
        protected readonly ExternalLinkDomainChangedManager externalLinkDomainChangedManager = new ExternalLinkDomainChangedManager();

        /// <summary>
        /// Clones of ModelBuffer context nodes, kept until Initializing parses them; clones stay
        /// independent of the context document.
        /// </summary>
        protected readonly List<XmlNode> modelBuffers = new List<XmlNode>();

        // Loaded models.
        private readonly Dictionary<string, ModelDescriptor> modelDescriptors = new Dictionary<string, ModelDescriptor>();

        /// <summary>
        /// Absolute model paths, already resolved for the UI culture; each context load replaces
        /// the list rather than appending to it.
        /// </summary>
        protected List<string> modelFilePaths = new List<string>();

        /// <summary>
        /// Valorized models keyed by model id; descriptors use the same keys, which lets release
        /// and unload code remove matching entries from both dictionaries.
        /// </summary>
        private readonly Dictionary<string, Model> models = new Dictionary<string, Model>();

        protected readonly OperationFactoriesManager operationFactoriesManager = new OperationFactoriesManager();

        /// <summary>
        /// Saved data received before initialization; Initializing applies it once after models
        /// exist, then clears it and sets it to null.
        /// </summary>
        protected XmlElement datasBuffer;

        /// <summary>
        /// Schemas used to validate the configuration document, base schema first; the constructor
        /// fills this list and the ones for context and saved data.
        /// </summary>
        protected List<string> configSchemas = new List<string>();

        protected string dataTypesFolder = string.Empty;

        protected string templatesConfigurationFile = string.Empty;

        /// <summary>
        /// Null means no encoder was configured, and then the file converter manager is not
        /// initialized.
        /// </summary>
        protected string encoderConfigFile = null;

        protected List<string> contextSchemas = new List<string>();

        protected string operationsFolder = string.Empty;

        /// <summary>
        /// PM service port.
        /// </summary>
        [ProvidedPort(_PARAMETERS_MANAGER_PORT_NAME)]
        public IParametersManagerPort parameterManagerPort;

        /// <summary>
        /// Read from the context root attribute; bool.TryParse leaves it false when the text is not
        /// a boolean.
        /// </summary>
        protected bool remoteMode;
        /// <summary>
        /// Both flags are copied into each new ValorizationContext, so they only affect models
        /// valorized after they are set.
        /// </summary>
        protected bool valorizeWithoutEncoder;
        protected bool valorizeWithAllProperties;

        protected List<string> savedDataSchemas = new List<string>();

        /// <summary>
        /// Replaced by a new list each time UpdateDataTypesList runs, so a reference obtained
        /// earlier through SupportedDataTypes does not reflect later changes.
        /// </summary>
        protected IList<string> supportedDataTypes = new List<string>();

        /// <summary>
        /// Wall-clock time summed over all model loads made by this brick.
        /// </summary>
        protected TimeSpan totalDuration = TimeSpan.Zero;

        /// <summary>
        /// Passed unchanged to ModelValorizator.Valorize for every model.
        /// </summary>
        protected bool deviceParameterModel;

        /// <summary>
        /// Write-only; affects later valorizations through the context built in
        /// ValorizeModelDescriptor.
        /// </summary>
        public bool ValorizeWithoutEncoder
        {
            set { this.valorizeWithoutEncoder = value;}
        }

        public bool ValorizeWithAllProperties
        {
            set { this.valorizeWithAllProperties = value;}
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Fills the three schema lists. Each document kind is validated against a base schema plus
        /// the manager schema, and context and saved data also include the model schema because
        /// they may embed model XML.
        /// </summary>
        public ParametersManagerBrick()
        {
            this.fileConverterManager = new FileConverterManager();
            this.parameterTypesManager = new ParameterTypesManager();

            this.configSchemas.Add(_CONFIGURATION_XML_VALIDATION_BASE_SCHEMA_NAME);
            this.configSchemas.Add(_CONFIGURATION_XML_VALIDATION_SCHEMA_NAME);
            this.contextSchemas.Add(_CONTEXT_XML_VALIDATION_SCHEMA_NAME);
            this.contextSchemas.Add(_MODEL_XML_VALIDATION_SCHEMA_NAME);
            this.savedDataSchemas.Add(_SAVE_XML_VALIDATION_BASE_SCHEMA_NAME);
            this.savedDataSchemas.Add(_SAVE_XML_VALIDATION_SCHEMA_NAME);
            this.savedDataSchemas.Add(_MODEL_XML_VALIDATION_SCHEMA_NAME);
        }

        #endregion

        #region Accessors

        /// <summary>Get the list of data types available for SET/GET.</summary>
        public IList<string> SupportedDataTypes { get { return this.supportedDataTypes; } }

        #endregion

        #region Brick life state management

        /// <summary>
        /// An invalid or null configuration is reported through DocumentIsValid and skips
        /// DoLoadConfiguration, so the port is then never created.
        /// </summary>
        protected override void Loading(XmlDocument architectureElementConfiguration)
        {
            if (this.DocumentIsValid(architectureElementConfiguration, this.configSchemas))
            {
                this.DoLoadConfiguration(architectureElementConfiguration);
            }
        }

        #region Private methods

        /// <summary>
        /// Reads optional folder and file settings; each node that is present must carry its
        /// attribute, as its Value is read directly. Missing nodes leave the defaults, which are
        /// empty strings or null for the encoder file.
        /// </summary>
        protected virtual void DoLoadConfiguration(XmlDocument configDocument)
        {
            XmlNode additionalDataTypesNode = configDocument.DocumentElement.SelectSingleNode(_DATA_TYPES_FOLDER_XML_NODE_NAME);
            if (additionalDataTypesNode != null)
            {
                this.dataTypesFolder = additionalDataTypesNode.Attributes[_DATA_TYPES_FOLDER_XML_ATTRIBUTE_NAME].Value;
            }

            XmlNode additionalOperationsNode = configDocument.DocumentElement.SelectSingleNode(_OPERATIONS_FOLDER_XML_NODE_NAME);
            if (additionalOperationsNode != null)
            {
                this.operationsFolder = additionalOperationsNode.Attributes[_OPERATIONS_FOLDER_XML_ATTRIBUTE_NAME].Value;
            }

            XmlNode additionalParameterTypesNode = configDocument.DocumentElement.SelectSingleNode("AdditionalParameterTypes");
            if (additionalParameterTypesNode != null && additionalParameterTypesNode.Attributes != null)
            {
                this.templatesConfigurationFile = additionalParameterTypesNode.Attributes["templatesConfigurationFile"].Value;
            }
            
            XmlNode filesEncodersNode = configDocument.DocumentElement.SelectSingleNode("FilesEncoders");
            if (filesEncodersNode != null)
            {
                this.encoderConfigFile = filesEncodersNode.Attributes["encoderConfigurationFile"].Value;
            }

            // The port is created here, after the settings are read; the loaders, serializers and
            // notifications later use it.
            this.parameterManagerPort = new ParametersManagerPort(this, this);
        }

        /// <summary>
        /// Returns false for a null document. When the data folder is zipped, schema validation is
        /// skipped and a non-null document counts as valid. On failure it reports an important
        /// error with the schema names, the last schema message and the whole document XML.
        /// </summary>
        protected virtual bool DocumentIsValid(XmlDocument xmlDocument, List<string> schemas)
        {
            bool isValid = true;

            if (xmlDocument == null)
            {
                isValid = false;
            }

            if( isValid && !this.kernel.FilesManager.DataFolderZipped )
            {
                foreach (string schemaName in schemas)
                {
                    // Schema names are resolved against the data path and added to the document's
                    // own schema set, so the same document should not be validated twice with this
                    // method.
                    string fullSchemaName = this.Kernel.GetFullAbsoluteDataPath(null, schemaName);

                    xmlDocument.Schemas.Add(null, fullSchemaName);
                }

                // The handler getter resets the shared state just before validating, so IsValid
                // read next reflects only this document.
                xmlDocument.Validate(this.ConfigurationXmlValidationState.ValidationEventHandler);
                isValid = this.ConfigurationXmlValidationState.IsValid;
            }

            if (!isValid)
            {
                XmlSchemaException lastException = this.ConfigurationXmlValidationState.LastException;
                string exceptionMessage = "";
                if (lastException != null)
                {
                    exceptionMessage = " : " + lastException.Message;
                }

                string schemasList = "";
                foreach (string schema in schemas)
                {
                    schemasList += schema + " ";
                }

                string documentXml = xmlDocument != null ? xmlDocument.InnerXml : string.Empty;
                // FullId comes first in the message, so the failing brick can be told apart in the
                // error log.
                this.kernel.ServicesManager.NotifyError(ErrorLevel.Important, FullId + " : Document not valid (" + schemasList + ")" + exceptionMessage + Environment.NewLine + documentXml + Environment.NewLine);
            }

            return isValid;
        }

        #endregion

        /// <summary>
        /// Order matters here: factories and templates are set up first because model loading and
        /// valorization use them. Buffered models load before file models, every descriptor is
        /// valorized only after all are loaded, and buffered saved data is applied last, once
        /// models exist for it to target.
        /// </summary>
        protected override void Initializing()
        {

            string fullAbsoluteDataTypesFolder = this.Kernel.GetFullAbsoluteBinPath(this.dataTypesFolder);
            this.dataTypeFactoriesManager.Initialize(fullAbsoluteDataTypesFolder);

            if (this.encoderConfigFile != null)
            {
                string fullEncoderConfigFile = this.kernel.GetFullAbsoluteBinPath(this.encoderConfigFile);
                this.fileConverterManager.Initialize(fullEncoderConfigFile, this.Kernel);
            }

            string fullAbsoluteOperationsFolder = this.Kernel.GetFullAbsoluteBinPath(this.operationsFolder);
            this.operationFactoriesManager.Initialize(fullAbsoluteOperationsFolder);

            //loading the templates
            if (
                !string.IsNullOrEmpty(this.templatesConfigurationFile)
            )
            {
                string fullTemplatesConfigurationFile = this.kernel.GetFullAbsoluteBinPath(this.templatesConfigurationFile);
                this.parameterTypesManager.Initialize(fullTemplatesConfigurationFile, this.Kernel);
            }

            // Buffers and files share one descriptor dictionary; a later source with an id already
            // loaded is merged into that descriptor by LoadModelFromXml rather than added twice.
            int modelBuffersNumber = this.modelBuffers.Count;
            for (int i = 0; i < modelBuffersNumber; i++)
            {
                XmlNode modelBuffer = this.modelBuffers[i];
                XmlReaderSettings modelReaderSettings = this.BuildModelReaderSettings();
                // Wrapping the node reader with the model reader settings applies the same schema
                // settings as file loading.
                XmlReader modelReader = XmlReader.Create(new XmlNodeReader(modelBuffer), modelReaderSettings);
                this.LoadModelFromXml(modelReader);
            }

            int filePathNumber = this.modelFilePaths.Count;
            for (int i = 0; i < filePathNumber; i++)
            {
                string modelFilePath = this.modelFilePaths[i];
                this.LoadModelFromFile(modelFilePath);
            }

            foreach (ModelDescriptor modelDescriptor in this.modelDescriptors.Values)
            {
                this.ValorizeModelDescriptor(modelDescriptor);
            }

            // Buffered data is applied once and then dropped, so a later LoadingData call goes
            // straight to LoadModelsDatas.
            if (this.datasBuffer != null)
            {
                string modelDatas = this.datasBuffer.InnerXml;
                this.LoadModelsDatas(modelDatas);
                this.datasBuffer.RemoveAll();
                this.datasBuffer = null;
            }
        }

        /// <summary>
        /// External links are resolved only now, when all models of this brick exist. Models that
        /// allow it then release their descriptor and the brick drops its copy too, so
        /// GetModelDescriptor returns null for them afterwards.
        /// </summary>
        protected override void PostInitializing()
        {
            foreach (ModelDescriptor modelDescriptor in this.modelDescriptors.Values)
            {
                this.PostValorizeModelDescriptor(modelDescriptor);
            }

            // Release all descriptors procesed by models
            foreach (KeyValuePair<string, Model> item in this.models)
            {
                if (item.Value.DescriptorReleaseEnabled)
                {
                    if (this.modelDescriptors.ContainsKey(item.Key))
                    {
                        this.modelDescriptors.Remove(item.Key);
                    }
                    item.Value.ReleaseDescriptor();
                }
            }

            // Release unnecessary third party memory
            if (this.parameterTypesManager != null)
            {
                // Disposed after initialization completes; valorizations started later still
                // receive this same manager in their context.
                this.parameterTypesManager.Dispose();
            }
        }

        /// <summary>
        /// Before initialization the element is cloned and kept because no model exists yet to
        /// receive it. After initialization it is loaded right away. A null element is ignored in
        /// both cases.
        /// </summary>
        protected override void LoadingData(XmlElement dataElement)
        {
            if (!this.isAlreadyInitialized && dataElement != null)
            {
                this.datasBuffer = (XmlElement)dataElement.Clone();
            }
            else
            {
                if (this.isAlreadyInitialized && dataElement != null)
                {
                    if (dataElement != null)
                    {
                        string model = dataElement.InnerXml;
                        this.LoadModelsDatas(model);
                    }
                }
            }
        }

        /// <summary>
        /// Notifies the port first, while models still exist. It then releases attributes of
        /// parameters, configurations and groups, plus custom parameters, before clearing both
        /// dictionaries and dropping the port. The cast requires the port created in
        /// DoLoadConfiguration.
        /// </summary>
        protected override void Releasing()
        {
            // Notify that the library will be released
            ((ParametersManagerPort)this.parameterManagerPort).NotifyReleasing();

            // Not used anymore
            foreach (Model model in models.Values)
            {
                foreach (IConfiguration configuration in model.GetConfigurations())
                {
                    foreach (IParameter parameter in configuration.GetParameters())
                    {
                        this.ReleaseAttributes(parameter.GetAttributes());
                        ICustomParameter customParameter = parameter as ICustomParameter;
                        if (customParameter != null)
                        {
                            customParameter.Release();
                        }
                    }
                    this.ReleaseAttributes(configuration.GetAttributes());
                }
                foreach (IGroup group in model.GetGroups())
                {
                    this.ReleaseAttributes(group.GetAttributes());
                }
            }
            models.Clear();
            modelDescriptors.Clear();
            this.parameterManagerPort = null;
        }

        /// <summary>
        /// Only entries stored under their own Id are released. An entry whose key differs, such as
        /// key "A" holding an attribute with Id "B", is skipped, so an attribute reached through
        /// another key is not released through that entry.
        /// </summary>
        private void ReleaseAttributes(Dictionary<string, IExtendedAttribute> attributes)
        {
            if (attributes != null)
            {
                foreach (KeyValuePair<string, IExtendedAttribute> item in attributes)
                {
                    // Because of SubstituteAttribute
                    if (item.Key == item.Value.Id)
                    {
                        item.Value.Release();
                    }
                }
            }
        }

        /// <summary>
        /// Appends the serialized data of all models to the element supplied by the architecture.
        /// </summary>
        protected override void Saving(XmlElement savedDataElement)
        {
            this.SaveModelsDatas(savedDataElement);
        }

        /// <summary>Method called when a port is released.</summary>
        /// <param name="consumedPortId">Id of the consumed port of the brick.</param>
        /// <param name="releasingFunctionalPort">Provider functional port that is released.</param>
        protected override void PortReleasing(string consumedPortId, IFunctionalPort releasingFunctionalPort)
        {
        }

        /// <summary>Method callled to notify that one a linked domain informations list changed.</summary>
        /// <param name="domainId">Id of the domain linked.</param>
        /// <param name="addedInformations">List of added informations.</param>
        /// <param name="removedInformations">List of removed informations.</param>
        protected override void DomainInformationsListChanged(string domainId, List<string> addedInformations, List<string> removedInformations)
        {
            // Forwarded to the shared manager, which turns the two lists into separate added and
            // removed events.
            this.externalLinkDomainChangedManager.DomainInformationsListChanged(domainId, addedInformations, removedInformations);
        }

        /// <summary>Method callled to notify that one a link with a remote domain added</summary>
        /// <param name="addedRemoteDomainId">Id of the remote domain linked.</param>
        /// <param name="addedRemoteDomainInformationsList">List of available informations for the remote domain added.</param>
        protected override void RemoteDomainAdded(string addedRemoteDomainId, List<string> addedRemoteDomainInformationsList)
        {
            // Forwarded to the shared manager; an empty list raises nothing there.
            this.externalLinkDomainChangedManager.RemoteDomainAdded(addedRemoteDomainId, addedRemoteDomainInformationsList);
        }

        /// <summary>Method callled to notify that one a link with a remote domain removed</summary>
        /// <param name="removedRemoteDomainId">Id of the remote domain removed.</param>
        protected override void RemoteDomainRemoved(string removedRemoteDomainId)
        {
            // Forwarded to the shared manager as a DomainRemoved change with no informations list.
            this.externalLinkDomainChangedManager.RemoteDomainRemoved(removedRemoteDomainId);
        }

        #region Not implemented brick life's methods.
        public override void BeforeRelease()
        {
        
        }

        public override void Start()
        {
        }

        public override void Stop()
        {
        }
        #endregion

        #endregion

        #region Context load

        /// <summary>
        /// The context element is copied into a standalone document so it can be schema-validated
        /// with its own schema set; a null or invalid context leaves paths and buffers unchanged.
        /// </summary>
        protected override void OnLoadContext(XmlElement elementContext)
        {
            if (elementContext != null)
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.InnerXml = elementContext.OuterXml;

                if (this.DocumentIsValid(xmlDocument, this.contextSchemas))
                {
                    this.DoLoadContext(xmlDocument);
                }
            }
        }

        /// <summary>
        /// Stores the remote flag, the model file paths and model buffers; nothing is parsed as a
        /// model until Initializing.
        /// </summary>
        protected virtual void DoLoadContext(XmlDocument contextDocument)
        {
            XmlElement element = contextDocument.DocumentElement;

            XmlAttribute remoteModeAttribute = element.Attributes[_REMOTE_MODE_XML_ATTRIBUTE_NAME];
            if (remoteModeAttribute != null)
            {
                bool.TryParse(remoteModeAttribute.Value, out this.remoteMode);
            }

            XmlNodeList modelFilePathNodeList = element.SelectNodes(ParametersManagerBrick._MODEL_FILE_PATH_XML_NODE_NAME);
            // Each ModelFilePath node yields one path, either its culture-specific file when one
            // matches and exists, or its default file.
            this.modelFilePaths = this.RetreiveListOfPMSortByCulture(modelFilePathNodeList, _ContextXmlFileParametersManagerModelFilePathAttributeName);

            XmlNodeList modelBufferNodeList = element.SelectNodes(ParametersManagerBrick._MODEL_BUFFER_XML_NODE_NAME);
            foreach (XmlNode modelNode in modelBufferNodeList)
            {
                // Buffers are appended, so several context loads accumulate buffers while file
                // paths are replaced.
                this.modelBuffers.Add(modelNode.Clone());
            }
        }

        #endregion

        #region API

        /// <summary>
        /// Returns a new list, so callers cannot change the dictionary; descriptors already
        /// released after loading are absent.
        /// </summary>
        public virtual IList<IModelDescriptor> GetModelDescriptors()
        {
            List<IModelDescriptor> modelDescriptors = new List<IModelDescriptor>();
            foreach (ModelDescriptor modelDescriptor in this.modelDescriptors.Values)
            {
                modelDescriptors.Add(modelDescriptor);
            }

            return modelDescriptors;
        }

        /// <summary>
        /// Returns null for an unknown id or for a descriptor that was released after loading.
        /// </summary>
        public virtual IModelDescriptor GetModelDescriptor(string modelId)
        {
            IModelDescriptor modelDescriptor = null;
            if (this.modelDescriptors.ContainsKey(modelId))
            {
                modelDescriptor = this.modelDescriptors[modelId];
            }

            return modelDescriptor;
        }

        public virtual IList<IModel> GetModels()
        {
            IList<IModel> models = new List<IModel>();
            foreach (Model model in this.models.Values)
            {
                models.Add(model);
            }

            return models;
        }

        /// <summary>
        /// Returns null when no model with that id is loaded.
        /// </summary>
        public virtual IModel GetModel(string modelId)
        {
            IModel model = null;
            if (this.models.ContainsKey(modelId))
            {
                model = this.models[modelId];
            }

            return model;
        }

        /// <summary>
        /// The first path node must be of type MDL and name a loaded model; anything else returns
        /// null. The rest of the path is resolved by the model's GetChild, and a path with only the
        /// model node returns the model itself.
        /// </summary>
        public virtual IElement GetElement(string elementFullPath)
        {
            IElement parameter = null;
            string firstNode = ElementPath._GetFirstNode(elementFullPath);
            string elementType = ElementPath._GetFirstElementType(firstNode);
            string elementId = ElementPath._GetFirstElementId(firstNode);
            if (elementType != null && elementType == "MDL")
            {
                if (this.models.ContainsKey(elementId))
                {
                    parameter = this.models[elementId];
                }
            }

            if (parameter != null)
            {
                string remainingPath = ElementPath._RemoveFirstNode(elementFullPath);
                if (!string.IsNullOrEmpty(remainingPath))
                {
                    parameter = parameter.GetChild(remainingPath);
                }
            }
            return parameter;
        }

        /// <summary>
        /// Delegates to the operation factories loaded from the configured operations folder.
        /// </summary>
        public virtual IOperation GetOperation(OperationSignature signature)
        {
            return this.operationFactoriesManager.GetOperation(signature);
        }

        /// <summary>
        /// The first model that knows typeId decides the outcome. If its data type cannot parse the
        /// value, the search stops and null is returned without trying the factories. The factory
        /// fallback is used only when no loaded model defines the type.
        /// </summary>
        public virtual IAttribute BuildConstantAttribute(string attributeValue, string typeId)
        {
            StringBuilder attributeKey = new StringBuilder();
            attributeKey.Append(_CONSTANT_PREFIX);
            attributeKey.Append(_CONSTANT_SEPARATOR);
            attributeKey.Append(typeId);
            attributeKey.Append(_CONSTANT_SEPARATOR);
            attributeKey.Append(attributeValue);

            IAttribute constantAttribute = null;
            bool parsingStatus = true;
            foreach (Model model in this.models.Values)
            {
                DataType dataType = model.GetDataType(typeId) as DataType;
                if (dataType != null)
                {
                    if (dataType.CanParse(attributeValue))
                    {
                        constantAttribute = dataType.InstantiateAttribute(attributeKey.ToString(), true, attributeValue);
                    }
                    else
                    {
                        parsingStatus = false;
                    }
                    break;
                }
            }
            // The factory is asked only when no model produced an attribute and no model rejected
            // the value; with both operands boolean the single & gives the same result as &&.
            if (constantAttribute == null & parsingStatus == true && this.dataTypeFactoriesManager.DataTypeFactories.ContainsKey(typeId))
            {
                DataType dataType =  this.dataTypeFactoriesManager.DataTypeFactories[typeId].InstantiateDataType(typeId) as DataType;
                if (dataType != null && dataType.CanParse(attributeValue))
                {
                    constantAttribute = dataType.InstantiateAttribute(attributeKey.ToString(), true, attributeValue);
                }
            }

            return constantAttribute;
        }

        /// <summary>
        /// Lists the operation signatures the loaded operation factories can serve.
        /// </summary>
        public virtual IList<OperationSignature> GetSupportedOperations()
        {
            return this.operationFactoriesManager.GetSupportedOperations();
        }

        #endregion

        #region Loaders

        /// <summary>
        /// Returns null for a null or empty path, or when no kernel is set, since the reader then
        /// stays null. The finally block disposes the zip file before closing the reader. The
        /// elapsed time is added to totalDuration even when nothing was loaded.
        /// </summary>
        internal ModelDescriptor LoadModelFromFile(string modelFilePath)
        {
            DateTime loadStartDate = DateTime.Now;
            ModelDescriptor model = null;

            XmlReader modelReader = null;
            try
            {
                if (modelFilePath != null)
                {
                    if (!string.IsNullOrEmpty(modelFilePath))
                    {
                        if (this.kernel != null)
                        {
                            modelReader = this.kernel.FilesManager.BuildXmlReader(modelFilePath, BuildModelReaderSettings());
                        }
                        model = this.LoadModelFromXml(modelReader);
                    }
                }
            }
            finally
            {
                if (modelReader != null)
                {
                    if (this.kernel!= null)
                    {
                        this.kernel.FilesManager.DisposeZipFile();

                    }
                    modelReader.Close();
                }
            }
            TimeSpan loadDuration = DateTime.Now - loadStartDate;
            this.totalDuration = this.totalDuration + loadDuration;
            
            return model;
        }

        /// <summary>
        /// All files are loaded before any is valorized, as in Initializing. Data buffers are
        /// applied after valorization so their models exist. Descriptor release comes after
        /// UpdateDataTypesList because that method reads data types only from descriptors still in
        /// the dictionary.
        /// </summary>
        public virtual void LoadModelsFromFiles(IList<string> modelFilePathsList, IList<string> modelDataBuffersList)
        {
            if (modelFilePathsList != null)
            {
                IList<ModelDescriptor> modelDescriptors = new List<ModelDescriptor>();
                foreach (string modelFilePath in modelFilePathsList)
                {
                    ModelDescriptor modelDescriptor = this.LoadModelFromFile(modelFilePath);
                    if (modelDescriptor != null)
                    {
                        modelDescriptors.Add(modelDescriptor);
                    }
                }
                foreach (ModelDescriptor modelDescriptor in modelDescriptors)
                {
                    this.ValorizeModelDescriptor(modelDescriptor);
                }
            }

            if (modelDataBuffersList != null)
            {
                foreach (string modelDatas in modelDataBuffersList)
                {
                    this.LoadModelsDatas(modelDatas);
                }
            }

            // Computed before descriptors are released below, so the types of the models just
            // loaded are counted.
            this.UpdateDataTypesList();

            // Release all descriptors procesed by models
            foreach (KeyValuePair<string, Model> item in this.models)
            {
                if (item.Value.DescriptorReleaseEnabled)
                {
                    if (this.modelDescriptors.ContainsKey(item.Key))
                    {
                        this.modelDescriptors.Remove(item.Key);
                    }
                    item.Value.ReleaseDescriptor();
                }
            }
        }

        /// <summary>Update the data types list available from models.</summary>
        protected virtual void UpdateDataTypesList()
        {
            // The new list is the union of all descriptor data types, and a diff against the old
            // list drives notifications. With previous {A, B} and descriptors giving {B, C}, C is
            // added and A removed, and removals are notified before additions.
            IList<string> previousDataTypes = new List<string>(this.supportedDataTypes);
            IList<string> addedDataTypes = new List<string>();
            IList<string> removedDataTypes = new List<string>();
            IList<string> availableDataTypes = new List<string>();

            foreach (ModelDescriptor modelDescriptor in this.modelDescriptors.Values)
            {
                foreach (IDataType dataType in modelDescriptor.GetDataTypes())
                {
                    string dataTypeId = dataType.Id;
                    if (!availableDataTypes.Contains(dataTypeId))
                    {
                        availableDataTypes.Add(dataTypeId);
                        if (!previousDataTypes.Contains(dataTypeId))
                        {
                            addedDataTypes.Add(dataTypeId);
                        }
                    }
                }
            }

            foreach (string dataTypeId in previousDataTypes)
            {
                if (!availableDataTypes.Contains(dataTypeId))
                {
                    removedDataTypes.Add(dataTypeId);
                }
            }

            // The list is replaced before notifying, so listeners that query SupportedDataTypes
            // during a notification see the new list.
            this.supportedDataTypes = availableDataTypes;

            if (removedDataTypes.Count > 0)
            {
                this.NotifyRemovedTypes(removedDataTypes);
            }
            if (addedDataTypes.Count > 0)
            {
                this.NotifyAddedTypes(addedDataTypes);
            }
        }

        /// <summary>
        /// Requires the port created in DoLoadConfiguration to be a ParametersManagerPort.
        /// </summary>
        protected virtual void NotifyAddedTypes(IList<string> addedDataTypesList)
        {
            ((ParametersManagerPort)this.parameterManagerPort).NotifyAddedTypes(addedDataTypesList);
        }

        /// <summary>Notify dependent components that data types were removed.</summary>
        /// <param name="removedDataTypesList">Ids of the removed data types.</param>
        protected virtual void NotifyRemovedTypes(IList<string> removedDataTypesList)
        {
            ((ParametersManagerPort)this.parameterManagerPort).NotifyRemovedTypes(removedDataTypesList);
        }

        /// <summary>Load a model from string.</summary>
        public virtual void LoadModelFromResource(string modelBuffer, string modelDataBuffer)
        {
            // A null buffer gives a null descriptor, which ValorizeModelDescriptor ignores, but
            // the data buffer is still loaded and the type list updated. Time is counted and the
            // descriptor released only when a model was actually loaded.
            DateTime loadStartDate = DateTime.Now;
            ModelDescriptor modelDescriptor = this.LoadModelFromResource(modelBuffer);
            this.ValorizeModelDescriptor(modelDescriptor);
            this.LoadModelsDatas(modelDataBuffer);
            this.UpdateDataTypesList();
            if (modelDescriptor != null)
            {
                TimeSpan loadDuration = DateTime.Now - loadStartDate;
                this.totalDuration = this.totalDuration + loadDuration;
            }
            if (modelDescriptor != null)
            {
                Model model = this.models.ContainsKey(modelDescriptor.Id) ? this.models[modelDescriptor.Id] : null;
                if (model != null && model.DescriptorReleaseEnabled)
                {
                    model.ReleaseDescriptor();
                    if (this.modelDescriptors.ContainsKey(modelDescriptor.Id))
                    {
                        this.modelDescriptors.Remove(modelDescriptor.Id);
                    }
                }
            }
        }

        /// <summary>Load a model from a file of a module.</summary>
        public virtual void LoadModelFromResource(string moduleId, string modelFilePath, string modelDataBuffer)
        {
            // The model file goes through CheckAndUpdateModuleId with the model schema and a
            // prepared error message; it may return a temporary file path, which is deleted in the
            // finally block even when loading throws.
            DateTime loadStartDate = DateTime.Now;
            // Check if file is valid if necessary
            string schemaFilePath = base.Kernel.GetFullAbsoluteBinPath(_MODEL_XML_VALIDATION_SCHEMA_NAME);

            string error = string.Format("Model file {0} is not valid against the schema {1}", modelFilePath, schemaFilePath);
            string tmpFilePath = null;
            XmlReader xRead = base.CheckAndUpdateModuleId(moduleId, modelFilePath, schemaFilePath, error, out tmpFilePath);
            ModelDescriptor modelDescriptor = null;
            try
            {
                modelDescriptor = this.LoadModelFromXml(xRead);
            }
            finally
            {
                if (xRead != null)
                {
                    base.Kernel.FilesManager.DisposeZipFile();
                    xRead.Close();
                }
                if (tmpFilePath != null)
                {
                    base.DeleteIsolatedStorageFile(tmpFilePath);
                }
            }

            // Valorization, data loading and type updates run only when a descriptor was produced,
            // unlike the buffer overload, which always loads the data buffer.
            if (modelDescriptor != null)
            {
                this.ValorizeModelDescriptor(modelDescriptor);
                this.LoadModelsDatas(modelDataBuffer);
                this.UpdateDataTypesList();

                TimeSpan loadDuration = DateTime.Now - loadStartDate;
                this.totalDuration = this.totalDuration + loadDuration;
                Model model = this.models.ContainsKey(modelDescriptor.Id) ? this.models[modelDescriptor.Id] : null;
                if (model != null && model.DescriptorReleaseEnabled)
                {
                    model.ReleaseDescriptor();
                    if (this.modelDescriptors.ContainsKey(modelDescriptor.Id))
                    {
                        this.modelDescriptors.Remove(modelDescriptor.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when no kernel is set, in which case callers building readers with
        /// XmlReader.Create get its default, non-validating settings.
        /// </summary>
        protected virtual XmlReaderSettings BuildModelReaderSettings()
        {
            XmlReaderSettings settings = null;
            if (this.Kernel != null)
            {
                settings = this.kernel.FilesManager.BuildXmlReaderSettings(this.Kernel.GetFullAbsoluteBinPath(ParametersManagerBrick._MODEL_XML_VALIDATION_SCHEMA_NAME), null);
            }
            return settings;
        }

        /// <summary>
        /// Positions the reader on the Model element, reads its id and merges into any descriptor
        /// already loaded under that id. Only a newly created descriptor is added to the
        /// dictionary. Returns null for a null reader or content the loader cannot load.
        /// </summary>
        internal ModelDescriptor LoadModelFromXml(XmlReader xmlReader)
        {
            ModelDescriptor modelDescriptor = null;
            if (xmlReader != null)
            {
                // The first Read may land on an XML declaration or another node, so the reader
                // skips ahead to the first Model element when needed.
                xmlReader.Read();
                if(xmlReader.Name != "Model")
                {
                    xmlReader.ReadToFollowing(XML_PARAMETERS_ROOT_NODE);
                }

                // The loading context gives loaders the domain id, the port and the data type
                // factories; this.kernel must be set at this point.
                ModelLoader modelLoader = new ModelLoader(new Loader.LoadingContext(this.kernel.DomainId, this.parameterManagerPort, this.dataTypeFactoriesManager));
                if (modelLoader.CanLoad(xmlReader))
                {
                    ModelDescriptor currentModel = null;

                    string modelId = modelLoader.ReadItemId(xmlReader);
                    if (this.modelDescriptors.ContainsKey(modelId))
                    {
                        currentModel = this.modelDescriptors[modelId];
                    }

                    // ReadSubtree limits the loader to this Model element, and closing the subtree
                    // reader leaves the outer reader after the element.
                    XmlReader modelReader = xmlReader.ReadSubtree();
                    if (modelReader.Read())
                    {
                        modelDescriptor = modelLoader.LoadModel(currentModel, modelReader);
                    }
                    modelReader.Close();

                    if (modelDescriptor != null && modelDescriptor != currentModel)
                    {
                        this.modelDescriptors.Add(modelDescriptor.Id, modelDescriptor);
                    }
                }
            }
            return modelDescriptor;
        }
        
        /// <summary>
        /// Maps each ModelFilePath node to one absolute path. A CulturePMFile child matches when
        /// its culture equals the UI culture LCID as text or its name ignoring case, so "1033" and
        /// "en-US" both select the same entry. The last matching child whose file exists wins;
        /// otherwise the node's default file is used.
        /// </summary>
        private List<string> RetreiveListOfPMSortByCulture(XmlNodeList xmlNodesList, string PMFileAttribute)
        {
            CultureInfo cultureInfo = this.kernel.ServicesManager.GetUICulture();
            string cultureLCIDString = "unknown";

            if (cultureInfo != null)
            {
                //convert to LCID
                cultureLCIDString = cultureInfo.LCID.ToString(); 
            }

            List<string> resultList = new List<string>();

            for (int i = 0; i < xmlNodesList.Count; i++)
            {
                string ParametersManagerModelFilePath = string.Empty;
                string ParametersManagerModelFilePathFromCulture = null;

                XmlNode xmlPMNode = xmlNodesList[i];
                XmlAttribute xmlPMAttribute;

                // Get the file (without culture)
                xmlPMAttribute = xmlPMNode.Attributes[PMFileAttribute];
                if (xmlPMAttribute != null)
                {
                    ParametersManagerModelFilePath = xmlPMAttribute.Value;
                }

                XmlNodeList xmlCultureNodeList = xmlPMNode.SelectNodes(_defaultSettingsForCulturePMFile);
                for (int j = 0; j < xmlCultureNodeList.Count; j++)
                {
                    XmlAttributeCollection cultureAttributeCollection = xmlCultureNodeList[j].Attributes;
                    string culture = string.Empty;
                    xmlPMAttribute = cultureAttributeCollection[_ContextXmlFileParametersManagerModelCultureAttributeName];
                    if (xmlPMAttribute != null)
                    {
                        // culture can be "en-US" or "1033" for example ..
                        culture = xmlPMAttribute.Value;
                    }
                    // The culture name is compared only when the attribute is non-empty, so a
                    // child without culture can match only through the LCID string.
                    if (culture == cultureLCIDString || (cultureInfo != null && culture.Length > 0 && string.Equals(culture, cultureInfo.Name, StringComparison.OrdinalIgnoreCase)))
                    {
                        xmlPMAttribute = cultureAttributeCollection[_ContextXmlFileParametersManagerModelFilePathAttributeName];
                        if (xmlPMAttribute != null)
                        {
                            string ParametersManagerModelFilePathFromCultureTiny = xmlPMAttribute.Value;

                            string FileNameWithPath = base.Kernel.GetFullAbsoluteDataPath(this, ParametersManagerModelFilePathFromCultureTiny);
                            bool exist;
                            // Existence is checked inside the archive when the data folder is
                            // zipped and on disk otherwise; a missing culture file falls back to
                            // the default path.
                            if (base.Kernel.FilesManager.DataFolderZipped)
                            {
                                exist = kernel.FilesManager.IsFileExist(FileNameWithPath);
                            }
                            else
                            {
                                exist = File.Exists(FileNameWithPath);
                            }
                            if (exist)
                            {
                                ParametersManagerModelFilePathFromCulture = FileNameWithPath;
                            }
                        }
                    }
                }
                // A node with no file attribute still yields a path, resolved from an empty
                // string.
                if(ParametersManagerModelFilePathFromCulture == null)
                {
                    // No specific culture file exist or (at least) the file do not exist
                    string modelFilePath = base.Kernel.GetFullAbsoluteDataPath(this, ParametersManagerModelFilePath);
                    resultList.Add(modelFilePath);
                }
                else
                {
                    // Specific culture file exist. So take this one.
                    resultList.Add(ParametersManagerModelFilePathFromCulture);
                }
            }
            return resultList;
        }

        /// <summary>Load a model from string.</summary>
        /// <param name="buffer">Buffer of the model.</param>
        /// <returns>Returns the model descriptor.</returns>
        internal ModelDescriptor LoadModelFromResource(string buffer)
        {
            // A null buffer returns null; otherwise the string is parsed with the same schema
            // settings as model files.
            ModelDescriptor modelDescriptor = null;
            if (buffer != null)
            {
                XmlReader modelReader = XmlReader.Create(new StringReader(buffer), this.BuildModelReaderSettings());
                modelDescriptor = this.LoadModelFromXml(modelReader);
            }
            return modelDescriptor;
        }

        /// <summary>
        /// Removes the descriptor and model with that id if present and then recomputes data types,
        /// which notifies removals. A null id skips removal but still updates the type list.
        /// </summary>
        public virtual void UnloadModel(string modelId)
        {
            if (modelId != null)
            {
                if (this.modelDescriptors.ContainsKey(modelId))
                {
                    this.modelDescriptors.Remove(modelId);
                }
                if (this.models.ContainsKey(modelId))
                {
                    this.models.Remove(modelId);
                }
            }
            this.UpdateDataTypesList();
        }

        /// <summary>
        /// Parsing happens with no resolver, so external entities and DTDs are not fetched;
        /// malformed text makes LoadXml throw.
        /// </summary>
        public virtual void LoadModelsDatas(string modelDatas)
        {
            if (modelDatas != null)
            {
                XmlDocument savedDataDocument = new XmlDocument();
                savedDataDocument.XmlResolver = null;
                savedDataDocument.LoadXml(modelDatas);
                this.LoadModelsDatas(savedDataDocument.DocumentElement);
            }
        }

        /// <summary>
        /// Works on a copy so the caller's element is not changed. Under a ParametersManagerData
        /// root, each ZippedModelData element is decompressed into a ModelData element with the
        /// same modelId. The copy is then validated and loaded, so invalid data is only reported.
        /// </summary>
        public virtual void LoadModelsDatas(XmlElement xmlElement)
        {
            if (xmlElement != null)
            {
                XmlDocument savedDataDocument = new XmlDocument();

                savedDataDocument.InnerXml = xmlElement.OuterXml;

                if (savedDataDocument.HasChildNodes)
                {
                    XmlElement rootElement = savedDataDocument.ChildNodes[0] as XmlElement;

                    if (rootElement != null && rootElement.Name == "ParametersManagerData")
                    {
                        // GetElementsByTagName returns a live list, so replacements are collected
                        // first and applied after the loop; the new ModelData elements end up
                        // after the other children of the root.
                        XmlNodeList modelDataList = rootElement.GetElementsByTagName("ZippedModelData");
                        List<XmlElement> newChildElements = new List<XmlElement>();
                        List<XmlElement> oldChildElements = new List<XmlElement>();
                        foreach (XmlNode childNode in modelDataList)
                        {
                            XmlElement childElement = childNode as XmlElement;
                            if (childElement != null)
                            {
                                string uncompressedModelData = FilesManager.Decompress(childNode.InnerText);
                                XmlElement uncompressedModelDataNode = savedDataDocument.CreateElement("ModelData");
                                uncompressedModelDataNode.SetAttribute("modelId", childElement.GetAttribute("modelId"));
                                uncompressedModelDataNode.InnerXml = uncompressedModelData;

                                oldChildElements.Add(childElement);
                                newChildElements.Add(uncompressedModelDataNode);
                            }
                        }
                        foreach (XmlElement oldChildElement in oldChildElements)
                        {
                            rootElement.RemoveChild(oldChildElement);
                        }
                        foreach (XmlElement newChildElement in newChildElements)
                        {
                            rootElement.AppendChild(newChildElement);
                        }
                    }
                }

                if (this.DocumentIsValid(savedDataDocument, this.savedDataSchemas))
                {
                    this.DoLoadModelDatas(savedDataDocument);
                }
            }
        }

        /// <summary>
        /// The serializer loads the data only when it recognizes the root element; otherwise the
        /// document is silently ignored.
        /// </summary>
        protected virtual void DoLoadModelDatas(XmlDocument savedDataDocument)
        {
            XmlElement savedDataElement = savedDataDocument.DocumentElement;
            ParametersManagerSerializer parametersManagerSerializer = new ParametersManagerSerializer(new Serializer.SerializationContext(savedDataDocument, this.parameterManagerPort));
            if (parametersManagerSerializer.CanLoad(savedDataElement))
            {
                parametersManagerSerializer.Load(savedDataElement);
            }
        }

        /// <summary>
        /// A null element or a serializer that produces nothing leaves the element unchanged.
        /// </summary>
        protected virtual void SaveModelsDatas(XmlElement xmlElement)
        {
            if (xmlElement != null)
            {
                ParametersManagerSerializer parametersManagerSerializer = new ParametersManagerSerializer(new Serializer.SerializationContext(xmlElement.OwnerDocument, this.parameterManagerPort));
                XmlElement parametersManagerElement = parametersManagerSerializer.Save();
                if (parametersManagerElement != null)
                {
                    xmlElement.AppendChild(parametersManagerElement);
                }
            }
        }

        /// <summary>
        /// Returns an empty string for a null or unknown id or when the serializer produces no
        /// element; the XML is built in a fresh document and returned as text.
        /// </summary>
        public virtual string SaveModelDatas(string modelId)
        {
            string result = string.Empty;
            
            if (modelId != null && this.models.ContainsKey(modelId))
            {
                Model model = this.models[modelId];
                ModelSerializer modelSerializer = new ModelSerializer(new Serializer.SerializationContext(new XmlDocument(), this.parameterManagerPort));
                XmlElement modelElement = modelSerializer.Save(model);
                if (modelElement != null)
                {
                    result = modelElement.OuterXml;
                }
            }

            return result;
        }

        #endregion

        #region Valorizator

        /// <summary>
        /// A new context is built on each call, so the current encoder and property flags apply. An
        /// existing model with the same id is passed in to be updated, and only a new model is
        /// stored. Links are then updated and the port is notified of the loaded model.
        /// </summary>
        internal void ValorizeModelDescriptor(ModelDescriptor modelDescriptor)
        {
            if (modelDescriptor != null)
            {
                Valorizator.ValorizationContext valorizationContext = new Valorizator.ValorizationContext(this.fileConverterManager, parameterTypesManager){
                    ParametersManager = parameterManagerPort,
                    InformationsManager = this.kernel.InformationsManager,
                    ServicesManager = this.kernel.ServicesManager,
                    ArchitectureOwner = this,
                    ExternalLinkDomainChangedManager = this.externalLinkDomainChangedManager,
                    WithoutEncoder = this.valorizeWithoutEncoder,
                    ValorizeWithAllProperties = this.valorizeWithAllProperties
                };
                Model previousModel = null;
                if (this.models.ContainsKey(modelDescriptor.Id))
                {
                    previousModel = this.models[modelDescriptor.Id];
                }

                ModelValorizator modelValorizator = new ModelValorizator(valorizationContext);
                Model model = modelValorizator.Valorize(previousModel, modelDescriptor, FullId, deviceParameterModel);
                if (model != null && model != previousModel)
                {
                    this.models.Add(model.Id, model);
                }
                model.UpdateLinks();

                ((ParametersManagerPort)this.parameterManagerPort).NotifyModelLoaded(model);
            }
        }

        /// <summary>
        /// Resolves external links of the model built from this descriptor; descriptors without a
        /// model are skipped.
        /// </summary>
        internal void PostValorizeModelDescriptor(ModelDescriptor modelDescriptor)
        {
            if (modelDescriptor != null && this.models.ContainsKey(modelDescriptor.Id))
            {
                this.models[modelDescriptor.Id].UpdateExternalLinks(this);
            }
        }

        #endregion
        
        /// <summary>Method called when a port is initialized.</summary>
        /// <param name="consumedPortId">Id of the consumed port of the brick.</param>
        /// <param name="initializedFunctionalPort">Provider functional port that is initialized.</param>
        protected override void PortInitialized(string consumedPortId, IFunctionalPort initializedFunctionalPort)
        { 
        }
   }
}
