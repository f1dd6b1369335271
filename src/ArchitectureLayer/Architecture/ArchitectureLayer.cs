/*
 * Provides the base types for XML-configured architecture elements, with the concrete Brick
 * element that wires itself to its owner and kernel through reflection. ArchitectureElement stores
 * the identity, versions, owner and kernel that Load assigns, and drives a life cycle in which
 * each public step calls a protected hook. The steps are Load, LoadContext, Initialize,
 * PostInitialize, LoadData, PostLoadData and PrepareToRelease, and Initialize throws unless
 * LoadContext stored a context first. Brick scans its own attributed fields to publish ports,
 * services and informations. It binds consumed ports and reacts to FunctionalPort events, and it
 * loads saved BrickData by running it through a chain of version converters. ErrorMessage carries
 * load problems to the owner.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;

using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.IO;
using System.IO.IsolatedStorage;

using Tools.Xml;

using ArchitectureLayer.Services;
using ArchitectureLayer.Informations;
using ArchitectureLayer.Properties;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Architecture.Serialization;
using ArchitectureLayer.Architecture.Shared;

namespace ArchitectureLayer.Architecture
{
    /// <summary>
    /// Subclasses implement the abstract On* hooks, and the public life-cycle methods here call
    /// them after their own bookkeeping.
    /// </summary>
    public abstract class ArchitectureElement : IArchitectureElement, IServiceOwner, ElementsProvider.IAccessible
    {
        #region Member Variables

        /// <summary>
        /// Local identifier within the owner; FullId prefixes it with the owner's FullId.
        /// </summary>
        protected string id;
        /// <summary>
        /// Set by LoadElementInformations from the configuration root and written into saved data
        /// by Brick.Save.
        /// </summary>
        protected System.Version elementVersion = new System.Version("1.0.0.0");
        /// <summary>
        /// Filled from the saved data's "version" attribute each time CheckDataCompatibility runs.
        /// </summary>
        protected System.Version savedElementVersion = new System.Version("1.0.0.0");
        /// <summary>
        /// Newest saved-data format this element accepts; read from the configuration and compared
        /// with the saved format in CheckDataCompatibility.
        /// </summary>
        protected System.Version dataCompatibilityVersion = new System.Version("1.0.0.0");
        protected System.Version savedCompatibilityVersion = new System.Version("1.0.0.0");
        /// <summary>
        /// Built during Load from the configuration root, queried by Brick.OnLoadData for the
        /// converter chain, and cleaned in PrepareToRelease.
        /// </summary>
        protected SerializationConverterInformationsList converterInformations;

        /// <summary>
        /// Assigned by Load and set to null in PrepareToRelease; FullId, CheckDataCompatibility and
        /// port registration all dereference it.
        /// </summary>
        protected IArchitectureElementOwner elementOwner;
        /// <summary>
        /// Stays "." until Load replaces it with the caller's value.
        /// </summary>
        private string dataFolderRelativePath = ".";
        /// <summary>
        /// Assigned by Load and set to null in PrepareToRelease, after the release hook has
        /// finished its kernel calls.
        /// </summary>
        protected IKernel kernel;
        protected string name;

        /// <summary>
        /// Attribute names written on saved BrickData and read back by CheckDataCompatibility; they
        /// differ from the configuration attribute names declared further down.
        /// </summary>
        public const string _ELEMENT_VERSION_ATTRIBUTE_NAME = "version";
        public const string _COMPATIBILITY_VERSION_ATTRIBUTE_NAME = "compatibilityVersion";

        private const string _EXCEPTION_DATA_VERSION_GREATER = "version (%1) is greater than the  supported version(%2)";
        #endregion
        #region IArchitectureElement Members
        public abstract void BeforeRelease();

        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        /// <summary>
        /// Joins the owner's full id and this id with "#", e.g. owner "Root" and id "b1" give
        /// "Root#b1". It needs a non-null owner, so it works only between Load and
        /// PrepareToRelease.
        /// </summary>
        public string FullId
        {
            get
            {
                return this.elementOwner.FullId + "#" + this.id;
            }
        }

        public System.Version ElementVersion
        {
            get
            {
                return elementVersion;
            }
        }

        public System.Version SavedElementVersion
        {
            get
            {
                return savedElementVersion;
            }
        }

        public System.Version DataCompatibilityVersion
        {
            get
            {
                return dataCompatibilityVersion;
            }
        }

        public System.Version SavedCompatibilityVersion
        {
            get
            {
                return savedCompatibilityVersion;
            }
        }

        public IArchitectureElementOwner ArchitectureOwner
        {
            get
            {
                return elementOwner;
            }
        }

        public string DataFolderRelativePath
        {
            get
            {
                return this.dataFolderRelativePath;
            }
        }

        public IKernel Kernel
        {
            get { return kernel; }
        }

        /// <summary>
        /// The fields are assigned first because converter loading uses the kernel and OnLoad needs
        /// the owner. Versions are read before converters because converter loading takes
        /// DataCompatibilityVersion.
        /// </summary>
        public void Load(IArchitectureElementOwner architectureElementOwner, IKernel kernelInstance, string architectureElementId, System.Xml.XmlDocument architectureElementConfiguration, string dtFolderRelativePath)
        {
            this.id = architectureElementId;
            this.elementOwner = architectureElementOwner;
            this.kernel = kernelInstance;
            this.dataFolderRelativePath = dtFolderRelativePath;

            // Both helpers read only the configuration's root element; OnLoad receives the whole
            // document.
            this.LoadElementInformations(architectureElementConfiguration.DocumentElement);
            this.LoadConverterInformations(architectureElementConfiguration.DocumentElement);
            // Brick.OnLoad registers ports, informations and services here, so those registrations
            // happen during Load.
            OnLoad(architectureElementConfiguration);
        }

        public abstract void PrepareToInitialize();

        #region Element Informations
        /// <summary>
        /// System.Version parsing throws if the attribute text is not a version of two to four
        /// numeric parts, which makes Load fail before OnLoad runs.
        /// </summary>
        private void LoadElementInformations(XmlElement architectureElementConfiguration)
        {
            // The configuration's "savedFormatVersion" attribute becomes the supported data
            // format, and "savedElementVersion" becomes the element version.
            string savedCompat = XmlUtils.GetSafeAttribute(architectureElementConfiguration, _ELEMENT_COMPAT_VERSION_ATTRIBUTE_NAME);
            this.dataCompatibilityVersion = new System.Version(savedCompat);

            string versionStr = XmlUtils.GetSafeAttribute(architectureElementConfiguration, _ELEMENT_ELEMENT_VERSION_ATTRIBUTE_NAME);
            this.elementVersion = new System.Version(versionStr);
        }

        private void LoadConverterInformations(XmlElement topology)
        {
            this.converterInformations = new SerializationConverterInformationsList();
            // The target format and the kernel's absolute bin path for an empty relative path are
            // both passed to the converter list.
            this.converterInformations.Load(topology, this.DataCompatibilityVersion, this.kernel.GetFullAbsoluteBinPath(""));
        }
        #endregion


        public virtual bool CheckDataCompatibility(XmlElement dataToCheck)
        {
            bool res = true;

            string saved = XmlUtils.GetSafeAttribute(dataToCheck, _ELEMENT_VERSION_ATTRIBUTE_NAME);
            this.savedElementVersion = new System.Version(saved);

            // GetAttribute yields an empty string for a missing attribute, so data saved without
            // it is treated as format 1.0.0.0.
            string savedCompat = dataToCheck.GetAttribute(_COMPATIBILITY_VERSION_ATTRIBUTE_NAME);
            savedCompat = string.IsNullOrEmpty(savedCompat) ? "1.0.0.0" : savedCompat;
            this.savedCompatibilityVersion = new System.Version(savedCompat);

            // Data with an equal format compares as 0 and passes.
            if (this.savedCompatibilityVersion.CompareTo(this.DataCompatibilityVersion) > 0)
            {
                res = false;
                ErrorMessage message = null;

                // The first message names the element's FullId. The second repeats the version
                // conflict and adds a message built from the kernel's domain id. Neither is
                // thrown, so the caller decides what to do with the false result.
                message = new ErrorMessage(this, false, ErrorMessage.MessageType.ERRROR, Resources.ERROR_DURING_LOADING_OF_DATA_FULLID.Replace("%1", FullId) + " " + Resources.EXCEPTION_DATA_VERSION_GREATER.Replace("%1", this.savedCompatibilityVersion.ToString()).Replace("%2", this.DataCompatibilityVersion.ToString()));
                this.elementOwner.NotifyErrorMessage(message);


                message = new ErrorMessage(this, false, ErrorMessage.MessageType.ERRROR,
                        "ERROR:" + Resources.ERROR_DURING_LOADING_OF_DATA + "\n"
                                 + Resources.EXCEPTION_DATA_VERSION_GREATER.Replace("%1", this.savedCompatibilityVersion.ToString()).Replace("%2", this.DataCompatibilityVersion.ToString()) + "\n"
                                    + Resources.PLEASE_DOWNLOAD_DTM_MESSAGE.Replace("%1", this.kernel.DomainId));

                this.elementOwner.NotifyErrorMessage(message);
            }

            return res;
        }

        #region Life Cycle

        /// <summary>
        /// Guards Initialize so that repeated calls run OnInitialize at most once.
        /// </summary>
        protected bool isAlreadyInitialized = false;

        /// <summary>
        /// Throws when LoadContext has not stored a non-null context.
        /// </summary>
        public void Initialize()
        {
            if (!this.isAlreadyInitialized)
            {
                if (this.context == null)
                {
                    throw new Exception(_EXCEPTION_CONTEXT_NOT_SET.Replace("%1", FullId));
                }

                // The flag is set before the hook, so a nested Initialize call made from inside
                // OnInitialize returns without doing anything. If the hook throws, the flag stays
                // set and later calls do not retry.
                this.isAlreadyInitialized = true;
                OnInitialize();
            }
        }

        public void PostInitialize()
        {
            OnPostInitialize();
        }

        /// <summary>
        /// Brick validates, upgrades and then loads the element in OnLoadData.
        /// </summary>
        public void LoadData(XmlElement elementData)
        {
            OnLoadData(elementData);
        }

        public void PostLoadData()
        {
            OnPostLoadData();
        }

        /// <summary>
        /// The hook runs first because Brick's release still needs the kernel, the owner-based
        /// FullId and the converter list. Only afterwards are those references dropped, so FullId
        /// and kernel access fail on a released element.
        /// </summary>
        public void PrepareToRelease()
        {
            OnPrepareToRelease();

            this.context = null;
            // converterInformations is created in Load, so this step expects Load to have run.
            this.converterInformations.Clean();
            this.elementOwner = null;
            this.kernel = null;
        }
        #endregion


        public abstract void Save(XmlElement parentData);

        public abstract void SetConsumedPort(string consumedPortId, IFunctionalPort functionalPort);

        public abstract void Start();

        public abstract void Stop();

        public abstract void NotifyDomainInformationsListChanged(string domainId, List<string> addedInformations, List<string> removedInformations);

        public abstract void NotifyDomainAdded(string addedRemoteDomainId, List<string> addedRemoteDomainInformationsList);

        public abstract void NotifyDomainRemoved(string removedRemoteDomainId);
        #endregion

        protected abstract void OnLoad(XmlDocument architectureElementConfiguration);

        protected abstract void OnInitialize();

        protected virtual void OnPostInitialize()
        { }

        protected virtual void OnPostLoadData()
        { }


        protected abstract void OnLoadData(XmlElement elementSavedData);

        /// <summary>
        /// Attribute names read from the configuration root, as opposed to the saved-data attribute
        /// names above.
        /// </summary>
        internal const string _ELEMENT_NAME_ATTRIBUTE_NAME = "name";
        internal const string _ELEMENT_COMPAT_VERSION_ATTRIBUTE_NAME = "savedFormatVersion";
        internal const string _ELEMENT_ELEMENT_VERSION_ATTRIBUTE_NAME = "savedElementVersion";

        /// <summary>
        /// Stored by LoadContext; Initialize requires it to be non-null.
        /// </summary>
        protected XmlElement context = null;
        protected bool isContextLoaded = false;

        private const string _EXCEPTION_CONTEXT_NOT_SET = "Element (%1) context not set";

        /// <summary>
        /// The context is stored before the hook runs, so both the hook and a later Initialize see
        /// it. Passing null leaves Initialize throwing.
        /// </summary>
        public void LoadContext(XmlElement elementContext)
        {
            context = elementContext;
            OnLoadContext(elementContext);
        }

        /// <summary>
        /// Takes the first direct child named "Families" and collects the "id" attribute of each of
        /// its child nodes. Every such child must carry that attribute, or the attribute lookup
        /// fails. Without a Families child, the element registers with an empty list.
        /// </summary>
        public void RegisterElement(XmlNode contextElement)
        {
            List<string> families = new List<string>();
            foreach (XmlNode child in contextElement.ChildNodes)
            {
                if (child.Name == "Families")
                {
                    foreach (XmlNode child2 in child.ChildNodes)
                    {
                        string id = child2.Attributes["id"].Value;
                        families.Add(id);
                    }
                    // Later "Families" siblings are ignored.
                    break;
                }
            }

            // Registration is keyed by FullId; Brick.OnPrepareToRelease unregisters the same key.
            this.kernel.ElementsProvider.RegisterElement(this.FullId, this, families);
        }

        protected abstract void OnLoadContext(XmlElement elementContext);
        protected abstract void OnPrepareToRelease();
    }

    /// <summary>
    /// Subclasses implement the -ing hooks, which are called by the overrides of the base
    /// life-cycle hooks.
    /// </summary>
    public abstract class Brick : ArchitectureElement
    {
        public const string _BRICKDATA_ELEMENT_NAME = "BrickData";
        public const string _BRICKDATA_BRICKID_ATTRIBUTE_NAME = "brickId";
        public const string _BRICKDATA_VERSION_ATTRIBUTE_NAME = "version";

        const string _EXCEPTION_BRICKDATA_CORRUPTED = "BrickData corrupted (%1)";
        const string _EXCEPTION_WRONG_BRICKDATA = "Wrong BrickData name (%1 instead of %2)";
        const string _EXCEPTION_BRICKDATA_VERSION_TOO_BIG = "BrickData version (%1) is greater than the  supported version(%2)";
        const string _EXCEPTION_CONVERSION_CANCELED = "BrickData : canceled conversion from version %1 to version %2 (%3)";
        
        const string _EXCEPTION_UNKNOWN_CONSUMED_PORT = "Brick (%1) does not require port %2";
        const string _EXCEPTION_FATAL_LINK_ERROR = "Brick (%1) fatal link set on %2 (%3)";

        private const string _ModuleIdDynamicTag = "{moduleId}";
        private const string _ReplaceModuleId = "replaceModuleId";

        #region Member Variables
        /// <summary>
        /// Keyed by the published port id from the ProvidedPort attribute; Dictionary.Add throws on
        /// a second field with the same id.
        /// </summary>
        protected Dictionary<string, IFunctionalPort> providedPorts = new Dictionary<string, IFunctionalPort>();
        /// <summary>
        /// Keyed by the ConsumedPort attribute's port id; a duplicate id throws in
        /// RegisterFunctionalPorts.
        /// </summary>
        protected Dictionary<string, ConsumedPortInformation> consumedPortInformations = new Dictionary<string, ConsumedPortInformation>();

        /// <summary>
        /// Owners of bound ports whose ConsumedPort attribute demands initialization, without
        /// duplicates. It is filled by SetConsumedPort, handed to the ModulesManager in
        /// PrepareToInitialize and cleared on release.
        /// </summary>
        private readonly List<IArchitectureElement> architectureElementsToInitializeBefore = new List<IArchitectureElement>();
        #endregion


        protected abstract void Loading(XmlDocument architectureElementConfiguration);

        protected abstract void Initializing();

        protected abstract void LoadingData(XmlElement dataElement);

        protected abstract void Releasing();

        protected abstract void Saving(XmlElement savedDataElement);

        protected abstract void PortReleasing(string consumedPortId, IFunctionalPort releasingFunctionalPort);

        protected abstract void PortInitialized(string consumedPortId, IFunctionalPort initializedFunctionalPort);

        protected abstract void DomainInformationsListChanged(string domainId, List<string> addedInformations, List<string> removedInformations);

        protected abstract void RemoteDomainAdded(string addedRemoteDomainId, List<string> addedRemoteDomainInformationsList);

        protected abstract void RemoteDomainRemoved(string removedRemoteDomainId);

        #region Life Cycle
        /// <summary>
        /// Loading runs first because provided-port fields must be instantiated there, or
        /// RegisterFunctionalPorts throws. The service and information fields are also only read
        /// after Loading.
        /// </summary>
        protected override void OnLoad(XmlDocument architectureElementConfiguration)
        {
            Loading(architectureElementConfiguration);

            RegisterFunctionalPorts();
            RegisterInformations();
            RegisterServices();
        }

        /// <summary>
        /// Registers the functional ports of the brick: every public field marked with the ProvidedPort or the ConsumedPort attribute.
        /// </summary>
        private void RegisterFunctionalPorts()
        {
            // GetFields without flags returns public fields only, so ports are found on public
            // fields, while services and informations are found on non-public ones.
            FieldInfo[] fields = this.GetType().GetFields();
            foreach (FieldInfo fieldInfo in fields)
            {
                object[] providedPortAttributes = fieldInfo.GetCustomAttributes(typeof(ProvidedPort), true);
                object[] consumedPortAttributesArray = fieldInfo.GetCustomAttributes(typeof(ConsumedPort), true);

                // A field carrying both attributes is treated only as a provided port.
                if (providedPortAttributes.Length > 0)
                {
                    #region Provided port

                    ProvidedPort providedPortAttribute;
                    IFunctionalPort publishedFunctionalPort;
                    try
                    {
                        providedPortAttribute = (ProvidedPort)providedPortAttributes[0];
                        // Reads the field's value. A value of the wrong type fails the cast and is
                        // rethrown with the field name; a null value passes the cast and is caught
                        // by the next check.
                        publishedFunctionalPort = (IFunctionalPort)this.GetType().InvokeMember(fieldInfo.Name, BindingFlags.GetField, null, this, new object[] { });
                    }
                    catch (InvalidCastException)
                    {
                        throw new InvalidCastException("Provided port of field '" + fieldInfo.Name + "' does not implement :" + typeof(IFunctionalPort));
                    }

                    if (publishedFunctionalPort == null)
                        throw new NullReferenceException("Provided port of attribute'" + fieldInfo.Name + "' has not been instanciated in the Loading method.");

                    // The attribute's id overrides any Id already on the port object, so the port
                    // is known by the same id in this brick and in the owner.
                    publishedFunctionalPort.Id = providedPortAttribute.PublishedPortId;
                    this.providedPorts.Add(providedPortAttribute.PublishedPortId, publishedFunctionalPort);

                    // The owner receives the brick's local id, not its FullId.
                    this.elementOwner.RegisterProvidedPort(this.id, providedPortAttribute.PublishedPortId, publishedFunctionalPort);
                    #endregion
                }
                else if (consumedPortAttributesArray.Length > 0)
                {
                    #region consumed port
                    // The field's declared type goes to the owner with the port id; the actual
                    // link arrives later through SetConsumedPort.
                    ConsumedPortInformation newConsumedPortInformation = new ConsumedPortInformation((ConsumedPort)consumedPortAttributesArray[0], fieldInfo);
                    this.consumedPortInformations.Add(newConsumedPortInformation.PortId, newConsumedPortInformation);
                    this.elementOwner.RegisterConsumedPort(id, newConsumedPortInformation.PortId, fieldInfo.FieldType);
                    #endregion
                }
            }
        }

        /// <summary>
        /// The brick's own Initializing runs before its provided ports are initialized. Consumers
        /// that subscribed to those ports are therefore told only after the brick has set itself
        /// up.
        /// </summary>
        protected override void OnInitialize()
        {
            Initializing();

            foreach (IFunctionalPort functionalPort in this.providedPorts.Values)
            {
                functionalPort.Initialize();
            }
        }

        protected override void OnPostInitialize()
        {
            PostInitializing();
        }

        protected override void OnPostLoadData()
        {
            PostLoading();
        }

        protected virtual void PostInitializing()
        {
        }

        protected virtual void PostLoading()
        {
        }
        #region registrations

        /// <summary>
        /// Scans non-public instance fields marked ProvidedService. The value's runtime type
        /// selects the registration, checked in the order synchronous, asynchronous, graphical. A
        /// null value, or one of none of these types, is skipped.
        /// </summary>
        private void RegisterServices()
        {
            FieldInfo[] fields = this.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (FieldInfo fieldInfo in fields)
            {
                object[] serviceProvidedPortAttribute = fieldInfo.GetCustomAttributes(typeof(ProvidedService), true);

                if (serviceProvidedPortAttribute.Length > 0)
                {
                    #region Provided Service

                    Service providedService = fieldInfo.GetValue(this) as Service;

                    if (typeof(SynchronousService).IsInstanceOfType(providedService))
                    {
                        this.kernel.ServicesManager.RegisterSynchronousService((SynchronousService)providedService);
                    }
                    else if (typeof(AsynchronousService).IsInstanceOfType(providedService))
                    {
                        this.kernel.ServicesManager.RegisterAsynchronousService((AsynchronousService)providedService);
                    }
                    else if (typeof(GraphicalService).IsInstanceOfType(providedService))
                    {
                        this.kernel.ServicesManager.RegisterGraphicalService((GraphicalService)providedService);
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Manager notifications are switched off while all ProvidedInformation fields are
        /// registered and switched back on once at the end.
        /// </summary>
        private void RegisterInformations()
        {
            this.kernel.InformationsManager.AllowNotifications(false);
            FieldInfo[] fields = this.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (FieldInfo fieldInfo in fields)
            {
                object[] informationProvidedPortAttribute = fieldInfo.GetCustomAttributes(typeof(ProvidedInformation), true);

                if (informationProvidedPortAttribute.Length > 0)
                {
                    #region Provided Information

                    Information providedInformation = fieldInfo.GetValue(this) as Information;

                    this.kernel.InformationsManager.RegisterInformation(providedInformation);

                    #endregion
                }
            }
            this.kernel.InformationsManager.AllowNotifications(true);

        }
        #endregion

        #region Unregistrations

        private void UnregisterServices()
        {
            this.kernel.ServicesManager.UnregisterServices(this);
        }

        private void UnregisterInformations()
        {
            this.kernel.InformationsManager.UnregisterInformations(this);
        }
        #endregion

        /// <summary>
        /// Rejects null data, data not named BrickData and data whose brickId differs from this id
        /// by throwing. Data with a newer format only triggers the error messages and then returns
        /// without loading.
        /// </summary>
        protected override void OnLoadData(XmlElement brickSavedData)
        {
            if (brickSavedData == null)
                throw new XmlSchemaValidationException(Brick._EXCEPTION_BRICKDATA_CORRUPTED.Replace("%1", "null"));
            if (brickSavedData.Name.Equals(_BRICKDATA_ELEMENT_NAME) == false)
                throw new XmlSchemaValidationException(Brick._EXCEPTION_BRICKDATA_CORRUPTED.Replace("%1", brickSavedData.OuterXml));

            string savedId = XmlUtils.GetSafeAttribute(brickSavedData, _BRICKDATA_BRICKID_ATTRIBUTE_NAME);
            if (savedId.Equals(this.id) == false)
                throw new Exception(Brick._EXCEPTION_WRONG_BRICKDATA.Replace("%1", savedId).Replace("%2", this.id));

            // A false result ends loading here, so LoadingData is not called.
            if (CheckDataCompatibility(brickSavedData) == false)
                return;

            //Recompute converters
            List<SerializationConverterInformation> conv = this.converterInformations.GetConverters(this.SavedCompatibilityVersion);
            // Converters run in list order, each one reading the previous element. For example,
            // with saved format 1.0 and a list 1.0→1.1, 1.1→2.0, a 1.1 element is built from the
            // original, a 2.0 element is built from that, and LoadingData gets the 2.0 one. With
            // an empty list, the original element is loaded directly.
            XmlElement previousElement = brickSavedData;
            foreach (SerializationConverterInformation converter in conv)
            {
                XmlElement outputElement = previousElement;
                // Each new BrickData is appended to the parent of the element it is built from, so
                // the original needs a parent, and the intermediate elements stay in the document.
                // Each new element is stamped with the converter's target version and this brick's
                // id before the conversion fills it.
                previousElement = brickSavedData.OwnerDocument.CreateElement(_BRICKDATA_ELEMENT_NAME);
                outputElement.ParentNode.AppendChild(previousElement);
                previousElement.SetAttribute(_BRICKDATA_VERSION_ATTRIBUTE_NAME, converter.ToVersion.ToString());
                previousElement.SetAttribute(_BRICKDATA_BRICKID_ATTRIBUTE_NAME, this.id);
                // Any converter failure aborts loading with an exception naming both versions and
                // the inner message.
                ISerializationConverter localConverter = converter.LoadConverter();
                try
                {
                    localConverter.Convert(outputElement, previousElement);
                }
                catch (Exception ex)
                {
                    throw new Exception(_EXCEPTION_CONVERSION_CANCELED.Replace("%1", converter.FromVersion.ToString()).Replace("%2", converter.ToVersion.ToString()).Replace("%3", ex.Message));
                }
            }

            LoadingData(previousElement);
        }

        /// <summary>
        /// This must run after the consumed ports have been bound, since only then does the list
        /// hold every owner to initialize first.
        /// </summary>
        public override void PrepareToInitialize()
        {
            this.kernel.ModulesManager.RegisterInitializationDependencies(this, architectureElementsToInitializeBefore);
        }

        /// <summary>
        /// Releasing runs while ports, informations and services are still registered, and the base
        /// class clears the kernel only after this method returns.
        /// </summary>
        protected override void OnPrepareToRelease()
        {
            Releasing();

            UnsubscribeOnFunctionalPorts();
            this.kernel.ModulesManager.UnregisterInitializationDependencies(this);
            UnregisterInformations();
            UnsubscribeInformationChanges();
            UnregisterServices();
            // Matches the FullId-keyed registration made in RegisterElement.
            this.kernel.ElementsProvider.UnregisterElement(this.FullId);

            this.providedPorts.Clear();
            this.consumedPortInformations.Clear();

            this.architectureElementsToInitializeBefore.Clear();
        }

        /// <summary>
        /// Only ports still bound are unhooked; ports released earlier were already unhooked in
        /// FunctionalPort_Releasing.
        /// </summary>
        private void UnsubscribeOnFunctionalPorts()
        {
            Dictionary<string, ConsumedPortInformation>.ValueCollection consumedPortInformationsValues = this.consumedPortInformations.Values;
            foreach (ConsumedPortInformation consumedPortInformation in consumedPortInformationsValues)
            {
                if (consumedPortInformation.ConsumedPort != null)
                {
                    consumedPortInformation.ConsumedPort.Initialized -= FunctionalPort_Initialized;
                    consumedPortInformation.ConsumedPort.Releasing -= FunctionalPort_Releasing;
                }
            }
        }

        private void UnsubscribeInformationChanges()
        {
            this.kernel.InformationsManager.UnsubscribeInformationChanges(this);
        }
        #endregion

        /// <summary>
        /// The element is stamped with the id and version attributes that OnLoadData and
        /// CheckDataCompatibility read back. It is attached to the parent before Saving fills it.
        /// </summary>
        public override void Save(XmlElement parentData)
        {
            XmlElement brickData = parentData.OwnerDocument.CreateElement(_BRICKDATA_ELEMENT_NAME);
            brickData.SetAttribute(_BRICKDATA_BRICKID_ATTRIBUTE_NAME, this.id);
            brickData.SetAttribute(_BRICKDATA_VERSION_ATTRIBUTE_NAME, this.elementVersion.ToString());
            brickData.SetAttribute(_COMPATIBILITY_VERSION_ATTRIBUTE_NAME, this.dataCompatibilityVersion.ToString());
            parentData.AppendChild(brickData);

            Saving(brickData);
        }


        /// <summary>
        /// Throws for an id that no ConsumedPort field declared. The public field is assigned
        /// through reflection, and a failure is wrapped with the brick id and port id. Passing null
        /// clears both the field and the stored link.
        /// </summary>
        public override void SetConsumedPort(string consumedPortId, IFunctionalPort functionalPort)
        {
            if (!this.consumedPortInformations.ContainsKey(consumedPortId))
                throw new Exception(_EXCEPTION_UNKNOWN_CONSUMED_PORT.Replace("%1", this.id).Replace("%2", consumedPortId));
            
            ConsumedPortInformation cpi = this.consumedPortInformations[consumedPortId];
            try
            {
                this.GetType().InvokeMember(cpi.FieldInfo.Name, BindingFlags.SetField, null, this, new object[] { functionalPort });
            }
            catch (Exception ex)
            {
                throw new Exception(_EXCEPTION_FATAL_LINK_ERROR.Replace("%1", this.id).Replace("%2", consumedPortId).Replace("%3",ex.Message), ex);
            }
            cpi.ConsumedPort = functionalPort;

            // Subscribing to Initialized calls the handler at once if the port is already
            // initialized, so PortInitialized may fire during this call.
            if (functionalPort != null)
            {
                functionalPort.Releasing += FunctionalPort_Releasing;
                functionalPort.Initialized += FunctionalPort_Initialized;

                // Adds the port's owner as an initialization dependency once, and only when the
                // attribute demands it.
                if (cpi.InitializationRequired && this.architectureElementsToInitializeBefore.Contains(functionalPort.Owner) == false)
                    this.architectureElementsToInitializeBefore.Add(functionalPort.Owner);
            }
        }

        /// <summary>
        /// Reverse lookup by reference, because one port object may be bound to several consumed
        /// ids; each matching id gets its own PortInitialized call.
        /// </summary>
        private void FunctionalPort_Initialized(IFunctionalPort initializedFunctionalPort)
        {
            foreach (KeyValuePair<string, ConsumedPortInformation> kvp in this.consumedPortInformations)
            {
                if (kvp.Value.ConsumedPort == initializedFunctionalPort)
                {
                    string consumedPortId = kvp.Key;
                    this.PortInitialized(consumedPortId, initializedFunctionalPort);
                }
            }
        }

        /// <summary>
        /// Raised by FunctionalPort.Release after DoRelease and before the port drops its owner.
        /// For each matching id, the subclass is notified first and the field is then cleared.
        /// </summary>
        private void FunctionalPort_Releasing(IFunctionalPort releasingFunctionalPort)
        {
            foreach (KeyValuePair<string, ConsumedPortInformation> kvp in this.consumedPortInformations)
            {
                if (kvp.Value.ConsumedPort == releasingFunctionalPort)
                {
                    string consumedPortId = kvp.Key;
                    this.PortReleasing(consumedPortId, releasingFunctionalPort);
                    // Passing null clears the field and link without subscribing again; only a
                    // property of the stored value changes, so the dictionary being enumerated is
                    // untouched.
                    this.SetConsumedPort(consumedPortId, null);
                    // Removing a handler that is not subscribed has no effect, so repeating this
                    // for several matching ids does not fail.
                    releasingFunctionalPort.Releasing -= FunctionalPort_Releasing;
                    releasingFunctionalPort.Initialized -= FunctionalPort_Initialized;
                }
            }
        }

        /// <summary>
        /// The three notifications forward unchanged to the subclass hooks.
        /// </summary>
        public override void NotifyDomainInformationsListChanged(string domainId, List<string> addedInformations, List<string> removedInformations)
        {
            this.DomainInformationsListChanged(domainId, addedInformations, removedInformations);
        }

        public override void NotifyDomainAdded(string addedRemoteDomainId, List<string> addedRemoteDomainInformationsList)
        {
            this.RemoteDomainAdded(addedRemoteDomainId, addedRemoteDomainInformationsList);
        }

        public override void NotifyDomainRemoved(string removedRemoteDomainId)
        {
            this.RemoteDomainRemoved(removedRemoteDomainId);
        }

        /// <summary>
        /// Returns a validating reader over the file, possibly with every "{moduleId}" text
        /// replaced by moduleId. The replacement copy lives in isolated storage, and its name comes
        /// back through the out parameter so the caller can later pass it to
        /// DeleteIsolatedStorageFile. The out parameter stays null when no copy is made.
        /// </summary>
        public XmlReader CheckAndUpdateModuleId(string moduleId, string fileToBeChecked, string schema, string errorMessgae, out string isoltaedStorageFileName)
        {
            ValidationEventHandlerState valState = new ValidationEventHandlerState();
            valState.UserMessage = errorMessgae;
            XmlReaderSettings xmlSettings=null;
            XmlReader reader = null;
            string isolatedStorageFileName;
            // A fresh GUID gives each call its own isolated storage file name.
            isolatedStorageFileName = Guid.NewGuid().ToString();
            isoltaedStorageFileName = null;

            if (kernel != null)
            {
                xmlSettings = kernel.FilesManager.BuildXmlReaderSettings(schema, valState.ValidationEventHandler);
                reader = kernel.FilesManager.BuildXmlReader(fileToBeChecked, xmlSettings);
            }

            bool updateRequired = true;
            // A null setting in the kernel counts as true, so the file's own attribute decides; an
            // explicit false skips both the scan and the replacement.
            if (kernel.ModuleIdUpdateRequired == null || kernel.ModuleIdUpdateRequired == true)
            {
                // Reads only up to the first element that has any attribute, usually the root. If
                // no such element exists, the loop reaches the end and replacement stays required.
                while (reader.Read())
                {
                    if (reader.IsStartElement() && reader.NodeType == XmlNodeType.Element && reader.AttributeCount > 0)
                    {
                        // A missing or empty attribute keeps the default of true. Text TryParse
                        // cannot read, such as "yes", sets the flag to false, just as "false"
                        // does.
                        string temp = reader.GetAttribute(_ReplaceModuleId);
                        if (!String.IsNullOrEmpty(temp))
                            Boolean.TryParse(temp, out updateRequired);
                        reader.Close();
                        // When replacement is needed, the closed reader is left as it is because
                        // the branch below replaces it.
                        if (updateRequired)
                            break;
                        // When no replacement is needed, the reader is reopened from the start,
                        // since the scan already consumed part of it.
                        if (kernel != null)
                            reader = kernel.FilesManager.BuildXmlReader(fileToBeChecked, xmlSettings);
                        break;
                    }
                }
            }
            else
            {
                updateRequired = false;
            }
            
            if (updateRequired)
            {
                bool exceptionOccured = false;
                StreamWriter isolatedStreamWriter = null;
                StreamReader reader2 = null;
                IsolatedStorageFile isoFile = null;
                IsolatedStorageFileStream isoStream = null;
                try
                {
                    // The copy goes to the per-user, per-assembly store, which is the same store
                    // that DeleteIsolatedStorageFile opens.
                    isoFile = IsolatedStorageFile.GetUserStoreForAssembly();
                    isoStream = new IsolatedStorageFileStream(isolatedStorageFileName, FileMode.Create, isoFile);
                    // The out name is set as soon as the stream exists, so a failure later in the
                    // copy still reports it.
                    isoltaedStorageFileName = isolatedStorageFileName;

                    isolatedStreamWriter = new StreamWriter(isoStream);
                    reader2 = kernel.FilesManager.BuildStreamReader(fileToBeChecked);
                    String line;
                    // Copies line by line with the tag replaced; WriteLine ends each line with the
                    // platform newline.
                    while ((line = reader2.ReadLine()) != null)
                    {
                        line = line.Replace(_ModuleIdDynamicTag, moduleId);
                        isolatedStreamWriter.WriteLine(line);
                    }
                    isolatedStreamWriter.Flush();
                    isoStream.Flush();
                    reader2.Close();
                    // Rewinds so the new reader starts at the beginning of the copy just written.
                    isoStream.Seek(0L, SeekOrigin.Begin);
                    reader = XmlReader.Create(isoStream, xmlSettings);
                    isoFile.Close();
                }
                catch (Exception)
                {
                    // Any failure during the copy closes whatever was opened and switches to the
                    // in-memory fallback.
                    exceptionOccured = true;
                }
                finally
                {
                    if (exceptionOccured)
                    {
                        if (reader2 != null)
                            reader2.Close();
                        if (isolatedStreamWriter != null)
                            isolatedStreamWriter.Close();
                        if (isoStream != null)
                            isoStream.Close();
                        if (isoFile != null)
                            isoFile.Close();
                        reader.Close();
                    }
                }
                // The fallback builds the reader from the file's text with the same replacement,
                // without using isolated storage.
                if (exceptionOccured)
                    reader = XmlReader.Create(kernel.FilesManager.BuildStringReader(fileToBeChecked).Replace(_ModuleIdDynamicTag, moduleId), xmlSettings);
            }
            return reader;
        }

        /// <summary>
        /// Does nothing for a null or empty name. Otherwise it deletes the file from the current
        /// user's assembly store when a file with exactly that name exists.
        /// </summary>
        public void DeleteIsolatedStorageFile(string filename)
        {
            if (!String.IsNullOrEmpty(filename))
            {
                IsolatedStorageFile isoFile =System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForAssembly();
                // The name is used as a search pattern, and the equality check below keeps only an
                // exact match.
                string[] fileNames = isoFile.GetFileNames(filename);
                foreach (string file in fileNames)
                {
                    if (file == filename)
                    {
                        // A failing delete is ignored, so cleanup never throws from here.
                        try
                        {
                            isoFile.DeleteFile(filename);
                        }
                        catch (IsolatedStorageException)
                        {
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds what one ConsumedPort field declares (its port id, its initialization demand, the
    /// field and its type) plus the port currently bound to it.
    /// </summary>
    public class ConsumedPortInformation : IDisposable
    {
        const string _DEBUG_CONSUMEDPORTSET = "Consumed port (%1/%2) is already set. Overwritten by %3/%4.";
        const string _DEBUG_CONSUMEDPORTRELEASED = "Consumed port (%1/%2) released.";

        private FieldInfo fieldInfo;
        private readonly Type portType;
        private readonly bool initializationRequired;

        /// <summary>
        /// Null until SetConsumedPort binds a port, and set back to null when that port is
        /// released.
        /// </summary>
        private IFunctionalPort consumedPort;
        private readonly string portId = string.Empty;

        /// <summary>
        /// The id and the initialization flag come from the attribute, and the type from the
        /// field's declared type.
        /// </summary>
        public ConsumedPortInformation(ConsumedPort consumedPortAttribute, FieldInfo reflectedFieldInfo)
        {
            this.fieldInfo = reflectedFieldInfo;
            this.portId = consumedPortAttribute.PublishedPortId;
            this.initializationRequired = consumedPortAttribute.InitializationIsRequired;
            this.portType = reflectedFieldInfo.FieldType;
        }

        public string PortId
        {
            get
            {
                return this.portId;
            }
        }

        public System.Type PortType
        {
            get
            {
                return this.portType;
            }
        }

        public System.Reflection.FieldInfo FieldInfo
        {
            get
            {
                return this.fieldInfo;
            }
        }

        public bool InitializationRequired
        {
            get
            {
                return this.initializationRequired;
            }
        }

        public IFunctionalPort ConsumedPort
        {
            get
            {
                return this.consumedPort;
            }
            set
            {
                this.consumedPort = value;
            }
        }

        /// <summary>
        /// Clears both references; the id, type and flag remain readable.
        /// </summary>
        public void Dispose()
        {
            this.fieldInfo = null;
            this.consumedPort = null;
        }
    }

    #region IFunctionalPort implementation
    /// <summary>
    /// Base class for ports. It tracks whether the port is initialized, so that a late Initialized
    /// subscriber is still told.
    /// </summary>
    public abstract class FunctionalPort : IFunctionalPort
    {
        protected IArchitectureElement owner;
        protected string id;
        /// <summary>
        /// Set by Initialize and cleared by Release; the Initialized add accessor reads it.
        /// </summary>
        private bool isInitialized;

        protected string portType = string.Empty;

        protected FunctionalPort(IArchitectureElement portOwner)
        {
            this.owner = portOwner;
            this.isInitialized = false;
        }

        /// <summary>
        /// Reports the runtime class's full name, so each subclass reports its own type.
        /// </summary>
        public string PortType
        {
            get
            {
                return this.GetType().FullName;
            }
        }

        /// <summary>
        /// Raising the event on every call means a second Initialize notifies subscribers again.
        /// </summary>
        public void Initialize()
        {
            this.isInitialized = true;
            if (this.internalInitialized != null)
            {
                this.internalInitialized(this);
            }
        }

        /// <summary>
        /// Subscribers, such as consuming bricks, receive Releasing after DoRelease and while Owner
        /// is still set; the owner is dropped last.
        /// </summary>
        public void Release()
        {
            this.isInitialized = false;
            this.DoRelease();
            if (this.Releasing != null)
            {
                this.Releasing(this);
            }

            this.owner = null;
        }

        protected abstract void DoRelease();

        public IArchitectureElement Owner
        {
            get
            {
                return this.owner;
            }
        }

        public string Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        public event IReleasingHandler Releasing;

        /// <summary>
        /// Backing store for Initialized, raised directly by Initialize.
        /// </summary>
        private event InitializedHandler internalInitialized;
        /// <summary>
        /// A handler added after initialization is called at once and then subscribed. It therefore
        /// learns of the initialized state no matter when it subscribes, and it is called once, not
        /// twice.
        /// </summary>
        public event InitializedHandler Initialized
        {
            add
            {
                if (this.isInitialized)
                {
                    value(this);
                }
                this.internalInitialized += value;
            }
            remove
            {
                this.internalInitialized -= value;
            }
        }
    }
    #endregion

    /// <summary>
    /// Passed to IArchitectureElementOwner.NotifyErrorMessage; CheckDataCompatibility builds these
    /// with a false result and the ERRROR type.
    /// </summary>
    public class ErrorMessage
    {
        public ErrorMessage(IArchitectureElement architectureElement, bool result, MessageType messageType, string messageReason)
        {
            this.architectureElement = architectureElement;
            this.result = result;
            this.messageType = messageType;
            this.messageReason = messageReason;
        }

        public enum MessageType
        {
            ERRROR, WARNING
        }

        #region member variables

        private IArchitectureElement architectureElement;
        private bool result;
        private MessageType messageType;

        private string message;
        private readonly string messageReason;


        #endregion

        public bool Result
        {
            get
            {
                return this.result;
            }
        }

        /// <summary>
        /// Returns the reason given to the constructor, copying it into the message field on each
        /// read; it is virtual so subclasses can change the text.
        /// </summary>
        public virtual string Message
        {
            get
            {
                this.message = this.messageReason;
                return this.message;
            }
        }

        public IArchitectureElement ArchitectureElement
        {
            get
            {
                return this.architectureElement;
            }
        }
    }
}
