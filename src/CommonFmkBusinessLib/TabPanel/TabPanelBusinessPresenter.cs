/*
 * Drives a tab panel view by turning property changes, action requests and service calls into HMI
 * event messages, while keeping a per-owner set of attribute providers that resolve tab titles and
 * bitmaps. Properties enter through ApplyProperty and are cached in functionalProperties. Once
 * InitializePresenter has found the parameter bricks, each property goes through
 * ApplyPropertyValues to SetProperty, and InitializePresenter itself replays the cache. A
 * registration property sets the current owner id first, then adds that owner's provider and,
 * optionally, tabs read from a validated XML list whose titles and bitmaps come from GetAttribute.
 * Nested TabsPanelService subclasses expose the same operations as synchronous services: they are
 * created in InitializePresenter, registered when the KERNEL property is applied and unregistered
 * by ReleasePresenter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using ArchitectureLayer.Services;
using CommonFmkMessages;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using Tools.Xml;
using UIMessagesLibrary.UISpecificMessages;

namespace CommonFmkBusinessLib.TabPanel
{

    //=============================================================================
    /// <summary>
    /// This class represents the functional businees presenter of the TabPanel
    /// </summary>
    public class TabPanelBusinessPresenter : FunctionalBusinessPresenter, IServiceOwner
    {
        #region Constants
        /// <summary>
        /// Error text templates share one placeholder order: {0} is a type name and {1} a function
        /// name, followed by the parameter, property, provider or buffer being reported.
        /// </summary>
        private const string _ErrorMsgParameterCanNotBeNullOrEmpty = "{0}-{1} : parameter \"{2}\" can not be null or empty.";
        private const string _ErrorMsgParameterCanNotBeNull = "{0}-{1} : parameter \"{2}\" can not be null.";
        private const string _ErrorMsgPropertyHasBadType = "{0}-{1} : the given property value for \"{2}\" has the bad type \"{3}\" : type \"{4}\" is expected.";
        private const string _ErrorMsgCanNotFindAttributeProvider = "{0}-{1} : can not find the attribute provider \"{2}\" with owner \"{3}\".";
        private const string _ErrorMsgCanNotFindAttribute = "{0}-{1} : can not find the attribute \"{2}\".";
        /// <summary>
        /// Formatted in AddTabPagesFromBuffer with the full type name, the function name constant
        /// and the whole XML buffer. The result is stored as the user message of the validation
        /// handler state before the reader is created.
        /// </summary>
        private const string _ErrorMsgNotAValidTabPageList = "{0}-{1} : not a valid tab page list : \"{2}\".";
        private const string _ErrorMsgGuiPropertyOwnerIsNull = "{0}-{1} : no owner id is set for the property \"{2}\".";

        /// <summary>
        /// Prefixes of composite property names: a name starting with one of these followed by '#'
        /// carries an object array of registration or unregistration data. UNREGISTER_CLIENT#
        /// contains REGISTER_CLIENT# starting at its third character, so prefix matching must test
        /// for index 0 rather than plain containment.
        /// </summary>
        private const string _REGISTER_CLIENT = "REGISTER_CLIENT";
        private const string _UNREGISTER_CLIENT = "UNREGISTER_CLIENT";
        /// <summary>
        /// Model id that a brick's parameter port must expose before ChangeActiveTabID looks up the
        /// active-tab attribute through _ACTIVE_TAB_ATTR_PATH.
        /// </summary>
        private const string _ENVIRONMENT_MODELID = "Environment";
        private const string _ACTIVE_TAB_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveTab";

        //Function names
        private const string _FunctionNameAddAttributeProvider = "AddAttributeProvider";
        private const string _FunctionNameRemoveAttributeProvider = "RemoveAttributeProvider";
        private const string _FunctionNameRemoveAttributeProviderOwner = "RemoveAttributeProviderOwner";
        private const string _FunctionNameSetPropertyValue = "SetPropertyValue";
        private const string _FunctionNameGetAttribute = "GetAttribute";
        private const string _FunctionNameAddTabFromBuffer = "AddTabFromBuffer";

        //Parameters names
        private const string _ParameterNameAttributeProvider = "attributeProvider";
        private const string _ParameterNameMyOwnerId = "myOwnerId";
        private const string _ParameterNameXmlBuffer = "xmlBuffer";

        /// <summary>
        /// Relative schema path. The kernel turns it into an absolute path before the tab page list
        /// buffer is validated against it.
        /// </summary>
        private const string _TabPagelistSchemaPath = @".\data\Schemas\DtmFmk\DeviceDomain\DeviceView\TabsPanel\DD.DeviceView.TabsPanel.TabPageDescriptionListSchema.xsd";
        /// <summary>
        /// XML names read from a tab page list. The list element carries the default-tab attribute.
        /// Each tab description carries the id, the title and bitmap attribute paths, the panel id,
        /// the order, the visibility, the help context and the closable flag.
        /// </summary>
        private const string _DefaultActivatedTabPageXmlAttributeName = "defaultActivatedTabPageIdReference";
        private const string _TabPageDescritionListXmlNodeName = "TabPageDescriptionList";
        private const string _TabPageDescritionXmlNodeName = "TabPageDescription";
        private const string _TabPageIdXmlAttributeName = "tabPageId";
        private const string _TitleAttributeFullPathXmlAttributeName = "titleAttributeFullPath";
        private const string _BitmapAttributeFullPathAttributeName = "bitmapAttributeFullPath";
        private const string _PanelIdXmlAttributeName = "panelId";
        private const string _TabOrdreXmlAttributeName = "tabOrder";
        private const string _VisibleXmlAttributeName = "visible";
        private const string _HelpContextXmlAttributeName = "helpContext";
        private const string _ClosableTabXmlAttributeName = "closable";

        /// <summary>
        /// Public GUI property ids recognised by SetProperty. Any name not matched there falls
        /// through to the base presenter's SetPropertyValue.
        /// </summary>
        public const string _PropertyOwnerIdGuiPropertyId = "PROPERTY_OWNER_ID";
        public const string _AddAttributeProviderGuiPropertyId = "ATTRIBUTE_PROVIDER_TO_ADD";
        public const string _RemoveAttributeProviderGuiPropertyId = "ATTRIBUTE_PROVIDER_TO_REMOVE";
        public const string _RemoveAttributeProviderOwnerGuiPropertyId = "OWNER_ID_ATTRIBUTE_PROVIDERS_TO_REMOVE";
        public const string _AddTabPageListGuiPropertyId = "TAB_PAGE_LIST_BUFFER_TO_ADD";
        public const string _RemoveOwnerIdGuiPropertyId = "OWNER_ID_TAB_PAGES_TO_REMOVE";
        /// <summary>
        /// Applying this property with a non-null value registers the nested services. SetProperty
        /// does not keep the value itself.
        /// </summary>
        public const string _KernelGuiPropertyId = "KERNEL";
        #endregion

        #region Fields
        /// <summary>
        /// Default activated tab state, taken from the first tab page list buffer processed. Once
        /// defaultActivatedTabPageId is non-null, including the empty string, later buffers leave
        /// both fields unchanged.
        /// </summary>
        private string defaultActivatedTabPageOwnerId;
        private string defaultActivatedTabPageId;

        /// <summary>
        /// Taken from the kernel in InitializePresenter. RegisterServices uses it directly, so the
        /// KERNEL property only takes effect after initialization. UnregisterServices skips the
        /// call while it is still null.
        /// </summary>
        private IServicesManager servicesManager;

        /// <summary>
        /// Owner id set by the PROPERTY_OWNER_ID property. The add-provider, remove-provider and
        /// add-tab-list properties act for whichever owner was set last, which is why registration
        /// sets it before anything else.
        /// </summary>
        private string guiPropertyOwnerId;

        /// <summary>
        /// Attribute providers grouped by owner id, then keyed by each provider's PMId.
        /// GetAttribute uses the first node of a full attribute path to pick the provider inside an
        /// owner's group.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, IParametersManagerPort>> attributeProviders = new Dictionary<string, Dictionary<string, IParametersManagerPort>>();

        /// <summary>
        /// Cache of applied properties by name, where the last value wins, excluding unregistration
        /// names. It backs GetPropertyValue and is replayed by ApplyProperties during
        /// initialization.
        /// </summary>
        private readonly Dictionary<string, object> functionalProperties = new Dictionary<string, object>();

        /// <summary>
        /// Parameter manager bricks from the kernel. ChangeActiveTabID scans them for ports that
        /// hold the Environment model.
        /// </summary>
        private IList<ParametersManagerBrick> paramPmsBrick;

        /// <summary>
        /// Service instances built in InitializePresenter with this presenter as their target. They
        /// must exist before RegisterServices passes them to the services manager.
        /// </summary>
        AddAttributeProviderService addAttributeProviderService;
        RemoveAttributeProviderService removeAttributeProviderService;
        RemoveOwnerAttributeProvidersService removeOwnerAttributeProvidersService;
        AddTabPagesFromBufferService addTabPagesFromBufferService;
        AddTabPageService addTabPageService;
        RemoveTabPageService removeTabPageService;
        RemoveTabPagesOwnerService removeTabPageOwnerService;
        ActivateTabPageService activateTabPageService;
        ShowTabPageService showTabPageService;
        ChangeVisibilityOfTabService changeVisibilityOfTabPageService;
        EnableTabPageService enableTabPageService;

        /// <summary>
        /// True only when the kernel returned a brick list. While it is false, ApplyProperty caches
        /// values without applying them.
        /// </summary>
        private bool isInitialized;
        #endregion

        #region Constructor

        /// <summary>
        /// All real setup happens in InitializePresenter, which must run before cached properties
        /// take effect or services can be registered.
        /// </summary>
        public TabPanelBusinessPresenter()
            : base()
        {
        }

        #endregion

        #region Methods
        #region UIPresenter_Implementation

        /// <summary>
        /// Treat a request received by the UIElement.
        /// </summary>
        /// <param name="request"> request</param>
        /// <returns>the result of the request treatment </returns>
        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            // Requests are matched by runtime type, in the order action, get-info, set-info. Any
            // other request type gets a null response. A get-info request with a null InfoId, or
            // with the excluded id tested below, also gets null.
            UiResponseMessage uiResponseMessage = null;

            var performActionRqst = request as PerformActionRqst;
            if (performActionRqst != null)
            {
                // Action requests are handled by the overridable GetNotificationInfo, which
                // returns null for unknown action ids.
                uiResponseMessage = GetNotificationInfo(performActionRqst);
            }
            else
            {
                var getInfoRsq = request as GetInfoRqst;
                if (getInfoRsq != null)
                {
                    //set specific case for PS3/FdT switch
                    //just return null for the getinfo Rsq
                    if (getInfoRsq.InfoId != null && getInfoRsq.InfoId != "IsPS3FDT")
                    {
                        // The response only echoes the id; no stored value is looked up.
                        uiResponseMessage = GetInfoIdValue(getInfoRsq.InfoId);
                    }
                }
                else
                {
                    var setInfoRqst = request as SetInfoRqst;
                    if (setInfoRqst != null)
                    {
                        // Set-info requests are acknowledged but not stored.
                        uiResponseMessage = GetSetInfoIdValue(setInfoRqst);
                    }
                }
            }

            return uiResponseMessage;
        }

        /// <summary>
        /// Set the functional business presenter property with the given property's name and value.
        /// </summary>
        /// <param name="panelId">the name of the panel on which the property has been set</param>
        /// <param name="propertyName">the property's name</param>
        /// <param name="propertyValue">the property's value</param>
        public override void ApplyProperty(string panelId, string propertyName, object propertyValue)
        {
            // Names containing UNREGISTER_CLIENT# anywhere are not cached, so ApplyProperties
            // never replays an unregistration. They are still applied below when the presenter is
            // initialized.
            if (propertyName.IndexOf(_UNREGISTER_CLIENT + "#") < 0)
            {
                if (!functionalProperties.ContainsKey(propertyName))
                {
                    functionalProperties.Add(propertyName, propertyValue);
                }
                else
                {
                    // An existing name is overwritten, so the cache always holds the latest value
                    // per name.
                    functionalProperties[propertyName] = propertyValue;
                }
            }

            // Before initialization the value lives only in the cache. InitializePresenter later
            // replays it through ApplyProperties.
            if (isInitialized)
            {
                ApplyPropertyValues(propertyName, propertyValue);
            }
        }

        /// <summary>
        /// Gets the value of the functional property known by the functional business presenter using the given property name.
        /// </summary>
        /// <param name="propertyName"> name of the functional property</param>
        /// <returns>the functional property value, or null if the given property name is not known</returns>
        /// <exception cref="ArgumentNullException">if "propertyName" argument is null.</exception>
        public override object GetPropertyValue(string propertyName)
        {
            // Unknown names give null. A null name makes Dictionary.ContainsKey throw
            // ArgumentNullException.
            object propertyValue = null;

            if (functionalProperties.ContainsKey(propertyName))
            {
                propertyValue = functionalProperties[propertyName];
            }

            return propertyValue;
        }

        /// <summary>
        /// Initialize the FunctionalBusinessPresenter to prepare his operation.
        /// </summary>
        /// <param name="panelId">the panel id on which the presenter is binded</param>
        public override bool InitializePresenter(string panelId)
        {
            // Reset first so ChangeActiveTabID iterates an empty list when the kernel returns no
            // bricks.
            paramPmsBrick = new List<ParametersManagerBrick>();
            this.panelId = panelId;
            // Récupération du pm brick, recupere la valeur courante, les données sont dans le brick
            IList<ParametersManagerBrick> bricks = this.kernel.ElementsProvider.GetElements<ParametersManagerBrick>();
            // A null brick list leaves the presenter uninitialized, so later ApplyProperty calls
            // only cache. Initialization still builds the services and replays the cached
            // properties below.
            if (bricks != null)
            {
                paramPmsBrick = bricks;
                isInitialized = true;
            }
            else
            {
                isInitialized = false;
            }

            // Taken before the services are built and before ApplyProperties runs, because
            // replaying a cached KERNEL property calls RegisterServices, which uses this manager.
            this.servicesManager = this.kernel.ServicesManager;

            // Each service keeps a reference to this presenter and forwards its call to it. New
            // instances are built on every InitializePresenter call.
            addAttributeProviderService = new AddAttributeProviderService(this);
            removeAttributeProviderService = new RemoveAttributeProviderService(this);
            removeOwnerAttributeProvidersService = new RemoveOwnerAttributeProvidersService(this);
            addTabPagesFromBufferService = new AddTabPagesFromBufferService(this);
            addTabPageService = new AddTabPageService(this);
            removeTabPageService = new RemoveTabPageService(this);
            removeTabPageOwnerService = new RemoveTabPagesOwnerService(this);
            activateTabPageService = new ActivateTabPageService(this);
            showTabPageService = new ShowTabPageService(this);
            changeVisibilityOfTabPageService = new ChangeVisibilityOfTabService(this);
            enableTabPageService = new EnableTabPageService(this);

            // Replays cached properties whatever isInitialized is. Dictionary enumeration order
            // gives no guaranteed order between separate cached properties. The owner-id-first
            // rule therefore holds only inside a single REGISTER_CLIENT array.
            ApplyProperties();
            return (isInitialized);
        }

        /// <summary>
        /// This method releases the functional presenter bricks.
        /// </summary>
        /// <returns>false if the release process failed</returns>
        public override bool ReleasePresenter()
        {
            // Hands this presenter to the services manager for unregistration, then drops every
            // owner's providers. Cached properties, the current owner id and the default tab state
            // are not reset.
            UnregisterServices();

            attributeProviders.Clear();

            return true;
        }

        /// <summary>
        /// Answers a get-info request with a response for this panel that carries the same InfoId
        /// and no value. Null or empty ids yield null.
        /// </summary>
        public UiResponseMessage GetInfoIdValue(string infoId)
        {
            if (String.IsNullOrEmpty(infoId))
            {
                return null;
            }
            GetInfoRsp getInfoRsp = new GetInfoRsp(panelId);
            getInfoRsp.InfoId = infoId;
            return getInfoRsp;
        }

        /// <summary>
        /// Acknowledges a set-info request with a response that carries the same InfoId. Nothing is
        /// stored. A null request or an empty InfoId gives null.
        /// </summary>
        UiResponseMessage GetSetInfoIdValue(SetInfoRqst setInfoRqst)
        {
            SetInfoRsp setInfoRsp = null;
            if (setInfoRqst != null)
            {
                if (String.IsNullOrEmpty(setInfoRqst.InfoId))
                {
                    return null;
                }

                setInfoRsp = new SetInfoRsp(panelId);
                setInfoRsp.InfoId = setInfoRqst.InfoId;
            }
            return setInfoRsp;
        }
        #endregion

        /// <summary>
        /// Writes the given tab id into the active-tab attribute of each brick port that holds the
        /// Environment model. The result is that of the last ChangeFrom call. For example, two
        /// matching bricks returning true then false give false. With no matching brick the result
        /// stays false.
        /// </summary>
        private bool ChangeActiveTabID(string tabDescritorID)
        {
            bool result = false;
            foreach (var brick in paramPmsBrick)
            {
                // The port must exist and expose the Environment model before the attribute path
                // is looked up.
                if ((brick.parameterManagerPort != null) && (brick.parameterManagerPort.GetModel(_ENVIRONMENT_MODELID) != null))
                {
                    IAttribute activeTabID = brick.parameterManagerPort.GetAttribute(_ACTIVE_TAB_ATTR_PATH);
                    if (activeTabID != null)
                    {
                        result = activeTabID.ChangeFrom(this, tabDescritorID);
                    }
                }
            }
            return result;
        }
        #region Internal_methods
        /// <summary>
        /// Apply the given functionnal property value to the gui, using his name as identifier
        /// </summary>
        /// <param name="propertyName">the gui property name</param>
        /// <param name="propertyValue">the gui property value</param>
        public void ApplyPropertyValues(string propertyName, object propertyValue)
        {
            // Stays empty for ordinary names, which the switch sends to the default branch.
            string propertyID = string.Empty;

            //For specific _REGISTER_CLIENT and _UNREGISTER_CLIENT case, extract true propertyName with starting index to the _REGISTER_CLIENT# string.
            if (propertyName.IndexOf(_REGISTER_CLIENT + "#") == 0)
            {
                propertyID = _REGISTER_CLIENT;
            }
            else if (propertyName.IndexOf(_UNREGISTER_CLIENT + "#") == 0)
            {
                propertyID = _UNREGISTER_CLIENT;
            }

            if (propertyID != null)
            {
                switch (propertyID)
                {
                    // Note: registration is always made before unregistration, no issue due to distribution of
                    //       updates all at once (RAZ always before update)
                    case _REGISTER_CLIENT:
                        // Array layout: [0] owner id string, [1] IParametersManagerPort, and an
                        // optional [3] tab page list XML read only when the array has exactly four
                        // elements; [2] is not read here. A value that is not an object[] throws
                        // InvalidCastException.
                        object[] propertyValues = (object[])propertyValue;

                        // Prior registration
                        //  (1) - add owner Id (mandatory)
                        SetProperty(panelId, _PropertyOwnerIdGuiPropertyId, propertyValues[0]);
                        //  (2) - add attribute provider (mandatory)
                        SetProperty(panelId, _AddAttributeProviderGuiPropertyId, propertyValues[1]);

                        // Post registration
                        if (propertyValues.Length == 4)
                        {
                            //  (1) - add tabs providing by attribute providers (optional)
                            SetProperty(panelId, _AddTabPageListGuiPropertyId, propertyValues[3]);
                        }

                        break;

                    case _UNREGISTER_CLIENT:
                        // Only [0], the owner id, is read. It drives both tab removal and provider
                        // removal.
                        propertyValues = (object[])propertyValue;

                        // remove tabs
                        NotifyHMIEventOccured(new HMIEventMessage(panelId, "RemovingInProgress", true));
                        // Tabs are removed before the owner's providers. This is the reverse of
                        // registration, where providers are added before the tabs whose titles
                        // they resolve.
                        SetProperty(panelId, _RemoveOwnerIdGuiPropertyId, propertyValues[0]);
                        SetProperty(panelId, _RemoveAttributeProviderOwnerGuiPropertyId, propertyValues[0]);
                        NotifyHMIEventOccured(new HMIEventMessage(panelId, "RemovingInProgress", false));

                        break;

                    default:
                        // Note: this is important to keep ONLY the owner Id free
                        //  if not, services that require owner Id to be set will be invalidated (see AddAttributeProvider).
                        SetProperty(panelId, propertyName, propertyValue);

                        break;
                }
            }
        }

        /// <summary>
        /// Set the given gui property to the gui
        /// </summary>
        /// <param name="panelId">panel that support the given gui property</param>
        /// <param name="propertyName">gui property name (identifier)</param>
        /// <param name="propertyValue">gui property value</param>
        public void SetProperty(string panelId, string propertyName, object propertyValue)
        {
            bool isBaseProperty = true;

            if (propertyName != null)
            {
                switch (propertyName)
                {
                    case _KernelGuiPropertyId:
                        // Both the kernel field and the value must be non-null. servicesManager
                        // must already have been set by InitializePresenter.
                        if (kernel != null && propertyValue != null)
                        {
                            RegisterServices();
                        }

                        isBaseProperty = false;
                        break;

                    case _PropertyOwnerIdGuiPropertyId:
                        // check nullity
                        if (propertyValue != null && propertyValue is string)
                        {
                            // Later owner-relative properties use this id until another owner id
                            // is set. The HMI side receives an event carrying the new id.
                            guiPropertyOwnerId = (string)propertyValue;

                            NotifyHMIEventOccured(new HMIEventMessage(panelId, _PropertyOwnerIdGuiPropertyId, guiPropertyOwnerId));
                        }

                        isBaseProperty = false;
                        break;

                    case _AddTabPageListGuiPropertyId:
                        // check nullity
                        if (propertyValue != null && propertyValue is string && guiPropertyOwnerId != null)
                        {
                            AddTabPagesFromBuffer(guiPropertyOwnerId, (string)propertyValue);
                        }

                        isBaseProperty = false;
                        break;
                    case _AddAttributeProviderGuiPropertyId:
                        // check nullity
                        if (propertyValue != null && propertyValue is IParametersManagerPort)
                        {
                            AddAttributeProvider(guiPropertyOwnerId, (IParametersManagerPort)propertyValue);
                        }

                        isBaseProperty = false;
                        break;

                    case _RemoveAttributeProviderGuiPropertyId:
                        // check nullity
                        if (propertyValue != null && propertyValue is IParametersManagerPort)
                        {
                            RemoveAttributeProvider(guiPropertyOwnerId, (IParametersManagerPort)propertyValue);
                        }

                        isBaseProperty = false;
                        break;

                    case _RemoveAttributeProviderOwnerGuiPropertyId:
                        // check nullity
                        if (propertyValue != null && propertyValue is string)
                        {
                            RemoveAttributeProviderOwner((string)propertyValue);
                        }

                        isBaseProperty = false;
                        break;

                    case _RemoveOwnerIdGuiPropertyId:
                        // check nullity
                        if (propertyValue != null && propertyValue is string)
                        {
                            NotifyHMIEventOccured(new HMIEventMessage(panelId, "RemoveTabPageOwner", propertyValue as string));
                        }

                        isBaseProperty = false;
                        break;

                    // for test purpose only
                    case "ADD_DEBUG_TAB_PAGE":
                        // Expects six elements: [0] owner id, [1] panel id, [2] tab page id, [3]
                        // title attribute path, [4] bitmap attribute path, and [5] providers
                        // mapped from owner id to PMId to port. Other lengths and non-array values
                        // are ignored.
                        object[] debugValues = propertyValue as object[];
                        if (debugValues != null && debugValues.Length == 6)
                        {
                            // Providers are registered before the title and bitmap lookups below,
                            // which depend on them.
                            foreach (KeyValuePair<string, Dictionary<string, IParametersManagerPort>> item in debugValues[5] as Dictionary<string, Dictionary<string, IParametersManagerPort>>)
                            {
                                foreach (KeyValuePair<string, IParametersManagerPort> innerItem in item.Value)
                                {
                                    AddAttributeProvider(item.Key, innerItem.Value);
                                }
                            }

                            AddTabPageAttribute tabItem = new AddTabPageAttribute();
                            tabItem.OwnerID = (string)debugValues[0];
                            tabItem.TabPageID = (string)debugValues[2];
                            List<string> title = GetAttribute((string)debugValues[0], (string)debugValues[3]);
                            // GetAttribute returns either an empty list or exactly [attribute id,
                            // string value], so Count > 1 means the attribute was found.
                            if (title != null && title.Count > 1)
                            {
                                if (title[0] != null)
                                {
                                    tabItem.TitleAttributeID = title[0];
                                }

                                if (title[1] != null)
                                {
                                    tabItem.TitleAttribute = title[1];
                                }
                            }

                            List<string> bitmap = GetAttribute((string)debugValues[0], (string)debugValues[4]);
                            if (bitmap != null && bitmap.Count > 1)
                            {
                                if (bitmap[0] != null)
                                {
                                    tabItem.BitmapAttributeID = bitmap[0];
                                }

                                if (bitmap[1] != null)
                                {
                                    tabItem.BitmapAttribute = bitmap[1];
                                }
                            }

                            tabItem.PanelID = (string)debugValues[1];
                            // -1 is the tab order used throughout this class when none is given.
                            tabItem.TabOrder = -1;
                            tabItem.Visible = true;
                            tabItem.HelpContext = string.Empty;

                            List<AddTabPageAttribute> addTabPageAttributes = new List<AddTabPageAttribute>();
                            addTabPageAttributes.Add(tabItem);
                            NotifyHMIEventOccured(new HMIEventMessage(panelId, "AddTabPage", addTabPageAttributes));
                        }
                        isBaseProperty = false;
                        break;
                    case "REMOVE_DEBUG_TAB_PAGE":
                        // Expects [0] owner id and [1] tab page id. The tab removal event goes out
                        // before the owner's providers are dropped.
                        object[] removedebugValues = propertyValue as object[];
                        if (removedebugValues != null && removedebugValues.Length == 2)
                        {
                            RemoveTabPageAttribute removeTabItem = new RemoveTabPageAttribute();

                            removeTabItem.OwnerID = (string)removedebugValues[0];
                            removeTabItem.TabPageID = (string)removedebugValues[1];

                            NotifyHMIEventOccured(new HMIEventMessage(panelId, "RemoveTabPage", removeTabItem));
                            RemoveAttributeProviderOwner((string)removedebugValues[0]);
                        }
                        isBaseProperty = false;
                        break;
                }
            }

            // Unrecognised names are passed to the base with this.panelId, not with the panelId
            // argument.
            if (isBaseProperty)
            {
                base.SetPropertyValue(this.panelId, propertyName, propertyValue);
            }
        }

        /// <summary>
        /// Replays every cached property through ApplyPropertyValues. It returns true whenever none
        /// of them throws.
        /// </summary>
        private bool ApplyProperties()
        {
            foreach (var item in functionalProperties)
            {
                ApplyPropertyValues(item.Key, item.Value);
            }
            return true;
        }

        #region Actions management

        /// <summary>
        /// This method process an action request.
        /// </summary>
        /// <param name="request">presentation message resquest</param>
        /// <returns>the response message related to the treatment of the action</returns>
        public virtual UiResponseMessage GetNotificationInfo(PerformActionRqst request)
        {
            // Builds one response per known ActionId. Unknown ids, a null request and a null
            // ActionId give null. Arguments are read with as string, so a non-string argument
            // becomes null instead of throwing.
            string performActionRspId;

            if (request != null)
            {
                if (request.ActionId != null)
                {
                    performActionRspId = request.ActionId;

                    PerformActionRspExt performActionRsp = new PerformActionRspExt(panelId);

                    performActionRsp.ActionId = request.ActionId;

                    switch (performActionRspId)
                    {
                        // The GetAttribute action is acknowledged with an empty response; no
                        // Result is set.
                        case _FunctionNameGetAttribute:
                            return performActionRsp;
                        // treat action "GetFullAbsoluteDataPath" in prior of this FBP
                        case "GetFullAbsoluteDataPath":
                            // Result is the kernel's absolute path for the relative path given as
                            // the argument.
                            performActionRsp.Result = GetFullAbsoluteDataPath(request.Arguments as string);
                            return performActionRsp;

                        case _RemoveAttributeProviderOwnerGuiPropertyId:
                            // Result is always true, since RemoveAttributeProviderOwner reports
                            // success even for an unknown owner.
                            performActionRsp.Result = RemoveAttributeProviderOwner(request.Arguments as string);
                            return performActionRsp;
                        case "ChangeActiveTabID":
                            // Result is the outcome of the last brick write in ChangeActiveTabID,
                            // false when no brick matched.
                            performActionRsp.Result = ChangeActiveTabID(request.Arguments as string);
                            return performActionRsp;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// This method returns the absolute data file path using the kernel.
        /// </summary>
        /// <remarks>
        /// Use the following format:
        /// Data\XXXXXX\YYYYYY\...\ZZZZZZ
        /// </remarks>
        /// <param name="relativeFilePath">the data file path relative to the Data directory (Data node)</param>
        /// <returns>the corresponding absolute data file path</returns>
        private object GetFullAbsoluteDataPath(string relativeFilePath)
        {
            // Passes null as the first argument and the relative path as the second.
            // AddTabPagesFromBuffer makes the same call to resolve the schema path.
            return kernel.GetFullAbsoluteDataPath(null, relativeFilePath);
        }
        #endregion Actions management

        #region TreatmentServices
        /// <summary>
        /// Creates the owner's group on first use and keys each provider by its PMId. A second
        /// provider whose PMId is already present for the same owner is ignored, so the first one
        /// stays. A null owner id or a null provider throws when used as a key or dereferenced.
        /// </summary>
        public void AddAttributeProvider(string myOwnerId, IParametersManagerPort attributeProvider)
        {
            if (!attributeProviders.ContainsKey(myOwnerId))
            {
                attributeProviders.Add(myOwnerId, new Dictionary<string, IParametersManagerPort>());
            }

            Dictionary<string, IParametersManagerPort> ownerAttributeProviders = attributeProviders[myOwnerId];
            if (!ownerAttributeProviders.ContainsKey(attributeProvider.PMId))
            {
                ownerAttributeProviders.Add(attributeProvider.PMId, attributeProvider);
            }
        }

        /// <summary>
        /// Removes the provider whose PMId matches. Removing the owner's last provider leaves an
        /// empty group behind. Unknown owners and PMIds are no-ops.
        /// </summary>
        public void RemoveAttributeProvider(string myOwnerId, IParametersManagerPort attributeProvider)
        {
            if (attributeProviders.ContainsKey(myOwnerId))
            {
                Dictionary<string, IParametersManagerPort> ownerAttributeProviders = attributeProviders[myOwnerId];
                if (ownerAttributeProviders.ContainsKey(attributeProvider.PMId))
                {
                    ownerAttributeProviders.Remove(attributeProvider.PMId);
                }
            }
        }

        /// <summary>
        /// Drops all providers of the owner and returns true in every case, including unknown
        /// owners. Tabs are not touched.
        /// </summary>
        public bool RemoveAttributeProviderOwner(string myOwnerId)
        {
            if (attributeProviders.ContainsKey(myOwnerId))
            {
                // NOTE: From .NET doc : Dictionary <TKey, TValue>.Remove(TKey) : Returns : true if the element is 
                // successfully removed; otherwise, false. This method returns false if key is not found in the 
                // Dictionary <TKey, TValue>.
                attributeProviders.Remove(myOwnerId);
            }
            return true;
        }
        #endregion

        #region PrivateServices
        /// <summary>
        /// Passes all eleven service instances to the services manager. This runs on every KERNEL
        /// property application, so applying that property again calls registration again for the
        /// same instances.
        /// </summary>
        private void RegisterServices()
        {
            // Do registration for all services
            servicesManager.RegisterSynchronousService(addAttributeProviderService);
            servicesManager.RegisterSynchronousService(removeAttributeProviderService);
            servicesManager.RegisterSynchronousService(removeOwnerAttributeProvidersService);
            servicesManager.RegisterSynchronousService(addTabPagesFromBufferService);
            servicesManager.RegisterSynchronousService(addTabPageService);
            servicesManager.RegisterSynchronousService(removeTabPageService);
            servicesManager.RegisterSynchronousService(removeTabPageOwnerService);
            servicesManager.RegisterSynchronousService(activateTabPageService);
            servicesManager.RegisterSynchronousService(showTabPageService);
            servicesManager.RegisterSynchronousService(enableTabPageService);
            servicesManager.RegisterSynchronousService(changeVisibilityOfTabPageService);
        }

        /// <summary>
        /// Null until InitializePresenter has run, in which case release skips unregistration.
        /// </summary>
        private void UnregisterServices()
        {
            if (servicesManager != null)
            {
                servicesManager.UnregisterServices(this);
            }
        }

        /// <summary>
        /// Resolves a full attribute path against an owner's providers. The first node names the
        /// provider's PMId, and the rest is the path handed to that provider. Returns [attribute
        /// id, attribute value as string] on success. Returns an empty list, never null, when the
        /// owner, provider or attribute is missing.
        /// </summary>
        private List<string> GetAttribute(string myOwnerId, string attributeFullPath)
        {
            List<string> stringAttributes = new List<string>();
            IAttribute attribute = null;

            // ElementPath splits the path. The first node must equal a PMId registered for this
            // owner, or the lookup yields nothing.
            string pmId = ElementPath._GetFirstNode(attributeFullPath);
            if (attributeProviders.ContainsKey(myOwnerId))
            {
                Dictionary<string, IParametersManagerPort> ownerAttributeProviders = attributeProviders[myOwnerId];
                if (ownerAttributeProviders.ContainsKey(pmId))
                {
                    IParametersManagerPort attributeProvider = ownerAttributeProviders[pmId];
                    string relativePath = ElementPath._RemoveFirstNode(attributeFullPath);
                    attribute = attributeProvider.GetAttribute(relativePath);
                }
            }

            if (attribute != null)
            {
                stringAttributes.Add(attribute.Id);
                stringAttributes.Add(attribute.AsString());
            }

            return stringAttributes;
        }

        /// <summary>
        /// Validates an XML tab page list and turns its TabPageDescription elements into one
        /// AddTabPage event tagged with the owner id. The first call also fixes and announces the
        /// default activated tab. Titles and bitmaps are resolved through the owner's providers, so
        /// those providers must be added beforehand.
        /// </summary>
        public void AddTabPagesFromBuffer(string myOwnerId, string xmlBuffer)
        {
            // The schema is located relative to the data directory through the kernel.
            string[] xsdPaths = new string[] { kernel.GetFullAbsoluteDataPath(null, _TabPagelistSchemaPath) };
            ValidationEventHandlerState eventHandlerState = new ValidationEventHandlerState();
            // Message attached to validation failures; it embeds the whole buffer.
            eventHandlerState.UserMessage = string.Format(CultureInfo.InvariantCulture, _ErrorMsgNotAValidTabPageList, GetType().FullName,
                                                                                    _FunctionNameAddTabFromBuffer, xmlBuffer);

            XmlReader reader = Reading.CreateXmlReader(xmlBuffer, true, true, eventHandlerState.ValidationEventHandler, xsdPaths);
            // Positions the reader on the list element so that its default-tab attribute can be
            // read.
            reader.ReadToFollowing(_TabPageDescritionListXmlNodeName);

            // Runs only for the first buffer. Afterwards defaultActivatedTabPageId holds either
            // the attribute value or the empty string, never null.
            if (defaultActivatedTabPageId == null)
            {
                defaultActivatedTabPageId = reader[_DefaultActivatedTabPageXmlAttributeName];

                // The owner id is recorded only with a non-empty default id. Otherwise the
                // announced pair keeps the previous owner id, null on first use, together with an
                // empty tab id.
                if (!string.IsNullOrEmpty(defaultActivatedTabPageId))
                {
                    defaultActivatedTabPageOwnerId = myOwnerId;
                }
                else
                {
                    defaultActivatedTabPageId = string.Empty;
                }
                // Sent as [owner id, tab page id] in that order.
                List<string> defaultActivatedTabPageData = new List<string>();
                defaultActivatedTabPageData.Add(defaultActivatedTabPageOwnerId);
                defaultActivatedTabPageData.Add(defaultActivatedTabPageId);

                SetDefaultActivatedTabPageId(defaultActivatedTabPageData);
            }

            // Each read moves the reader to the next TabPageDescription element. The loop ends
            // when no further element follows.
            bool hadTabToRead = reader.ReadToFollowing(_TabPageDescritionXmlNodeName);
            List<AddTabPageAttribute> tabPageAttributes = new List<AddTabPageAttribute>();
            while (hadTabToRead)
            {
                string tabPageId = reader[_TabPageIdXmlAttributeName];
                string titleAttributeFullPath = reader[_TitleAttributeFullPathXmlAttributeName];
                string bitmapAttributeFullPath = reader[_BitmapAttributeFullPathAttributeName];
                // This local panelId shadows the field. The final event therefore uses
                // this.panelId for the presenter's own panel.
                string panelId = reader[_PanelIdXmlAttributeName];

                int tabOrder;
                // A missing or non-integer tabOrder gives -1. For example, "2" gives 2 and "two"
                // gives -1.
                if (!int.TryParse(reader[_TabOrdreXmlAttributeName], out tabOrder))
                {
                    tabOrder = -1;
                }

                string visibleString = reader[_VisibleXmlAttributeName];
                // A missing visible attribute defaults to true. bool.TryParse sets false when
                // parsing fails, so "yes" yields false. "True" and "false" parse
                // case-insensitively.
                bool visible = true;
                if (visibleString != null)
                {
                    bool.TryParse(visibleString, out visible);
                }

                string helpContext = reader[_HelpContextXmlAttributeName];

                CommonFmkMessages.AddTabPageAttribute tabItem = new CommonFmkMessages.AddTabPageAttribute();
                tabItem.OwnerID = myOwnerId;
                tabItem.TabPageID = tabPageId;
                // An unresolved title leaves the tab's title fields unset rather than failing the
                // whole list.
                List<string> title = GetAttribute(myOwnerId, titleAttributeFullPath);
                if (title != null && title.Count > 1)
                {
                    if (title[0] != null)
                    {
                        tabItem.TitleAttributeID = title[0];
                    }

                    if (title[1] != null)
                    {
                        tabItem.TitleAttribute = title[1];
                    }
                }

                List<string> bitmap = GetAttribute(myOwnerId, bitmapAttributeFullPath);
                if (bitmap != null && bitmap.Count > 1)
                {
                    if (bitmap[0] != null)
                    {
                        tabItem.BitmapAttributeID = bitmap[0];
                    }

                    if (bitmap[1] != null)
                    {
                        tabItem.BitmapAttribute = bitmap[1];
                    }
                }

                tabItem.PanelID = panelId;
                tabItem.TabOrder = tabOrder;
                tabItem.Visible = visible;
                tabItem.HelpContext = helpContext;

                string closableString = reader[_ClosableTabXmlAttributeName];

                // Closable defaults to false. An unparseable value also leaves it false.
                bool closable = false;
                if (closableString != null)
                {
                    bool.TryParse(closableString, out closable);
                }
                tabItem.Closable = closable;

                tabPageAttributes.Add(tabItem);

                hadTabToRead = reader.ReadToFollowing(_TabPageDescritionXmlNodeName);
            }

            // One event carries every tab of the buffer. It is sent even when the list is empty.
            NotifyHMIEventOccured(new HMIEventMessage(this.panelId, "AddTabPage", tabPageAttributes));
        }

        /// <summary>
        /// The event helpers from here on each wrap one payload in an HMIEventMessage for this
        /// panel under a fixed event name. The nested service classes can call them despite their
        /// private access because they are nested types.
        /// </summary>
        private void SetDefaultActivatedTabPageId(List<string> defaultActivatedTabPageData)
        {
            NotifyHMIEventOccured(new HMIEventMessage(panelId, "SetDefaultActivatedTabPageId", defaultActivatedTabPageData));
        }

        private void RemoveTabPageOwner(string myOwnerId)
        {
            NotifyHMIEventOccured(new HMIEventMessage(panelId, "RemoveTabPageOwner", myOwnerId));
        }

        private void ActivateTabPage(ActivateTabPageAttribute activateTabPageAttribute)
        {
            NotifyHMIEventOccured(new HMIEventMessage(panelId, "ActivateTabPage", activateTabPageAttribute));
        }

        private void ShowTabPage(ShowTabPageAttribute showTabPageAttribute)
        {
            NotifyHMIEventOccured(new HMIEventMessage(panelId, "ShowTabPage", showTabPageAttribute));
        }

        /// <summary>
        /// Reached from AddTabPageService with a one-element list. AddTabPagesFromBuffer sends the
        /// same event name directly.
        /// </summary>
        private void AddTabPages(List<AddTabPageAttribute> tabPageAttributes)
        {
            NotifyHMIEventOccured(new HMIEventMessage(panelId, "AddTabPage", tabPageAttributes));
        }

        private void RemoveTabPage(RemoveTabPageAttribute removeTabPageAttribute)
        {
            NotifyHMIEventOccured(new HMIEventMessage(panelId, "RemoveTabPage", removeTabPageAttribute));
        }

        private void EnableTabPage(EnableTabPageAttribute enableTabPageAttribute)
        {
            NotifyHMIEventOccured(new HMIEventMessage(panelId, "EnableTabPage", enableTabPageAttribute));
        }

        private void ChangeVisibilityOfTabPage(TabPageVisibilityChangeAttribute tabPageVisibilityChangeAttribute)
        {
            NotifyHMIEventOccured(new HMIEventMessage(panelId, "ChangeVisibilityOfTabPage", tabPageVisibilityChangeAttribute));
        }
        #endregion

        #endregion

        //=============================================================================
        /// <summary>
        /// This class represents parent service of TabsPanel services
        /// </summary>
        public abstract class TabsPanelService : SynchronousService
        {
            #region Fields
            private readonly TabPanelBusinessPresenter TabPanel;
            #endregion

            #region Methods
            #region Constructors
            /// <summary>
            /// Hands the service id and the presenter, as owner, to SynchronousService, and keeps
            /// the presenter for LaunchService implementations.
            /// </summary>
            protected TabsPanelService(string serviceId, TabPanelBusinessPresenter myTabsPanel) :
                base(serviceId, myTabsPanel)
            {
                TabPanel = myTabsPanel;
            }
            #endregion
            #region Properties

            public TabPanelBusinessPresenter MyTabsPanel
            {
                get { return TabPanel; }
            }

            #endregion

            #region SynchronousService Implementation

            /// <summary>
            /// Overridable execution of the given synchronous service.
            /// </summary>
            /// <param name="arguments">The arguments to call the service with.</param>
            /// <returns>The arguments returned by the execution of the synchronous service.</returns>
            /// <exception cref="ArgumentNullException"><paramref name="arguments"/> is null.</exception>
            /// <exception cref="ArgumentException">Function arguments is not valid in the context of the service call.</exception>
            /// <exception cref="SynchronousServiceException">Service arguments are valid but the service itself has failed.</exception>
            protected override object[] DoExecute(params object[] arguments)
            {
                // LaunchService's return value is discarded; every execution returns an empty
                // array.
                LaunchService(arguments);
                return new object[] { };
            }

            /// <summary>
            /// Definition of the launchservice delegate
            /// </summary>
            /// <param name="arguments"></param>
            /// <returns></returns>
            private delegate object[] LaunchServiceDeg(object[] arguments);

            /// <summary>
            /// Implementations read their arguments by ServiceArgs index. A wrong type throws
            /// InvalidCastException and a short array throws IndexOutOfRangeException; both escape
            /// DoExecute.
            /// </summary>
            protected abstract object[] LaunchService(object[] data);

            #endregion
            #endregion
        }

        #region Tabpanel services
        #region Services
        //=============================================================================
        /// <summary>
        /// This class represents the AddAttributeProvider service
        /// </summary>
        public class AddAttributeProviderService : TabsPanelService
        {
            #region Constants
            /// <summary>
            /// Service id for adding a provider. The arguments are [owner id,
            /// IParametersManagerPort].
            /// </summary>
            public const string _ServiceId = "DeviceView.TabsPanel.AddAttributeProvider";

            //Function name
            private const string _FunctionNameDoExecute = "DoExecute";
            //Parameters name 
            private const string _ParameterNameMyOwnerId = "myOwnerId";
            private const string _ParameterNameAttributeProvider = "attributeProvider";

            //ErrorMessage
            private const string _ErrorMsgBadParametersCount = "{0}-{1} : find \"{2}\" parameters, should have \"{3}\".";
            private const string _ErrorMsgBadParameterType = "{0}-{1} : bad parameter type for parameter \"{2}\".";
            #endregion

            #region Fields


            #endregion

            #region Methods
            #region Constructors

            //=============================================================================
            /// <summary>
            /// Service definition
            /// </summary>
            /// <param name="myTabsPanel">instance of the TabsPanel</param>
            public AddAttributeProviderService(TabPanelBusinessPresenter myTabsPanel)
                : base(_ServiceId, myTabsPanel)
            {

            }
            #endregion

            #region SynchronousService
            //=============================================================================
            /// <summary>
            /// Specific Implementation
            /// Cast method arguments and give them to the domain method
            /// Make domain method call.
            /// </summary>
            /// <param name="data">service data</param>
            /// <exception cref="InvalidCastException">if the type is not valid</exception>
            protected override object[] LaunchService(object[] data)
            {
                object[] tempData = data;

                // Unlike the property path, the owner id comes from the caller rather than from
                // the presenter's current owner id.
                string myOwnerId = (string)tempData[(int)ServiceArgs.OwnerId];
                IParametersManagerPort attributeProviderToAdd = (IParametersManagerPort)tempData[(int)ServiceArgs.AttributeProvider];

                MyTabsPanel.AddAttributeProvider(myOwnerId, attributeProviderToAdd);

                return new object[] { };
            }

            /// <summary>
            /// service arguments indexes
            /// </summary>
            public enum ServiceArgs
            {
                /// <summary>
                /// Indexes into the argument array. Count equals the number of expected arguments.
                /// </summary>
                OwnerId,
                AttributeProvider,

                Count
            }
            #endregion
            #endregion
        }
        #endregion

        #region Services

        /// <summary>
        /// Service form of RemoveAttributeProvider with arguments [owner id, provider]. Removal
        /// matches the provider's PMId.
        /// </summary>
        private class RemoveAttributeProviderService : TabsPanelService
        {
            #region Constants
            public const string _ServiceId = "DeviceView.TabsPanel.RemoveAttributeProvider";

            //Function name	
            private const string _FunctionNameDoExecute = "DoExecute";

            //Parameters name        
            private const string _ParameterNameMyOwnerId = "myOwnerId";
            private const string _ParameterNameAttributeProvider = "attributeProvider";

            //ErrorMessages
            private const string _ErrorMsgBadParametersCount = "{0}-{1} : find \"{2}\" parameters, should have \"{3}\".";
            private const string _ErrorMsgBadParameterType = "{0}-{1} : bad parameter type for parameter \"{2}\".";
            #endregion

            #region Fields
            #endregion
            #region Methods

            //=============================================================================
            /// <summary>
            /// Service definition
            /// </summary>
            /// <param name="myTabsPanel">instance of the TabsPanel</param>
            public RemoveAttributeProviderService(TabPanelBusinessPresenter myTabsPanel)
                : base(_ServiceId, myTabsPanel)
            {

            }
            //=============================================================================
            /// <summary>
            /// Specific Implementation
            /// Cast method arguments and give them to the domain method
            /// Make domain method call.
            /// </summary>
            /// <param name="data">service data</param>
            /// <exception cref="InvalidCastException">if the type is not valid</exception>
            protected override object[] LaunchService(object[] data)
            {
                object[] tempData = data;

                string myOwnerId = (string)tempData[(int)ServiceArgs.OwnerId];
                IParametersManagerPort attributeProviderToRemove = (IParametersManagerPort)tempData[(int)ServiceArgs.AttributeProvider];

                MyTabsPanel.RemoveAttributeProvider(myOwnerId, attributeProviderToRemove);

                return new object[] { };
            }

            /// <summary>
            /// service arguments indexes
            /// </summary>
            public enum ServiceArgs
            {
                OwnerId,
                AttributeProvider,

                Count
            }
            #endregion
        }
        /// <summary>
        /// Service form of RemoveAttributeProviderOwner with the single argument [owner id]. It
        /// drops providers only, not tabs.
        /// </summary>
        private class RemoveOwnerAttributeProvidersService : TabsPanelService
        {
            #region Constants
            public const string _ServiceId = "DeviceView.TabsPanel.RemoveOwnerAttributeProviders";

            //Function name	
            private const string _FunctionNameDoExecute = "DoExecute";

            //Parameters name        
            private const string _ParameterNameMyOwnerId = "myOwnerId";

            //ErrorMessages
            private const string _ErrorMsgBadParametersCount = "{0}-{1} : find \"{2}\" parameters, should have \"{3}\".";
            private const string _ErrorMsgBadParameterType = "{0}-{1} : bad parameter type for parameter \"{2}\".";
            #endregion

            #region Fields
            #endregion
            #region Methods
            //=============================================================================
            /// <summary>
            /// Service definition
            /// </summary>
            /// <param name="myTabsPanel">instance of the TabsPanel</param>
            public RemoveOwnerAttributeProvidersService(TabPanelBusinessPresenter myTabsPanel)
                : base(_ServiceId, myTabsPanel)
            {

            }


            //=============================================================================
            /// <summary>
            /// Specific Implementation
            /// Cast method arguments and give them to the domain method
            /// Make domain method call.
            /// </summary>
            /// <param name="data">service data</param>
            /// <exception cref="InvalidCastException">if the type is not valid</exception>
            protected override object[] LaunchService(object[] data)
            {
                string myOwnerId = (string)data[(int)ServiceArgs.OwnerId];

                // The presenter's always-true result is not passed back to the caller.
                MyTabsPanel.RemoveAttributeProviderOwner(myOwnerId);

                return new object[] { };
            }

            /// <summary>
            /// service arguments indexes
            /// </summary>
            public enum ServiceArgs
            {
                OwnerId,

                Count
            }
            #endregion
        }
        /// <summary>
        /// Service form of AddTabPagesFromBuffer with arguments [owner id, XML buffer]. Titles
        /// resolve only if that owner's providers were added first.
        /// </summary>
        private class AddTabPagesFromBufferService : TabsPanelService
        {
            #region Constants
            public const string _ServiceId = "DeviceView.TabsPanel.AddTabsFromBuffer";

            //Function name	
            private const string _FunctionNameDoExecute = "DoExecute";

            //Parameters name        
            private const string _ParameterNameMyOwnerId = "myOwnerId";
            private const string _ParameterNameMyTabPageListBuffer = "myTabPageListBuffer";
            private const string _ParameterNameMyBitmapAttributeFullPath = "myBitmapAttributeFullPath";
            private const string _ParameterNameMyPanelId = "myPanelId";

            //ErrorMessages
            private const string _ErrorMsgBadParametersCount = "{0}-{1} : find \"{2}\" parameters, should have \"{3}\".";
            private const string _ErrorMsgBadParameterType = "{0}-{1} : bad parameter type for parameter \"{2}\".";
            #endregion

            #region Fields
            #endregion
            #region Methods
            //=============================================================================
            /// <summary>
            /// Service definition
            /// </summary>
            /// <param name="myTabsPanel">instance of the TabsPanel</param>
            public AddTabPagesFromBufferService(TabPanelBusinessPresenter myTabsPanel)
                : base(_ServiceId, myTabsPanel)
            {

            }



            //=============================================================================
            /// <summary>
            /// Specific Implementation
            /// Cast method arguments and give them to the domain method
            /// Make domain method call.
            /// </summary>
            /// <param name="data">service data</param>
            /// <exception cref="InvalidCastException">if the type is not valid</exception>
            protected override object[] LaunchService(object[] data)
            {
                object[] tempData = data;
                string myOwnerId = (string)tempData[(int)ServiceArgs.OwnerId];
                string myTabPageListBuffer = (string)tempData[(int)ServiceArgs.TabPageListBuffer];

                // The owner id here also decides the default tab owner when this is the first
                // buffer processed.
                MyTabsPanel.AddTabPagesFromBuffer(myOwnerId, myTabPageListBuffer);

                return new object[] { };
            }

            /// <summary>
            /// service arguments indexes
            /// </summary>
            public enum ServiceArgs
            {
                OwnerId,
                TabPageListBuffer,

                Count
            }
            #endregion
        }
        /// <summary>
        /// Builds a single tab from explicit arguments [owner id, tab page id, title path, bitmap
        /// path, panel id], plus an optional tab order string, and sends it as a one-element
        /// AddTabPage list.
        /// </summary>
        private class AddTabPageService : TabsPanelService
        {
            #region Constants
            public const string _ServiceId = "DeviceView.TabsPanel.AddTab";

            //Function name	
            private const string _FunctionNameDoExecute = "DoExecute";

            //Parameters name        
            private const string _ParameterNameMyOwnerId = "myOwnerId";
            private const string _ParameterNameMyTabPageId = "myTabPageId";
            private const string _ParameterNameMyTitleAttributeFullPath = "myTitleAttributeFullPath";
            private const string _ParameterNameMyBitmapAttributeFullPath = "myBitmapAttributeFullPath";
            private const string _ParameterNameMyPanelId = "myPanelId";

            //ErrorMessages
            private const string _ErrorMsgBadParametersCount = "{0}-{1} : find \"{2}\" parameters, should have \"{3}\".";
            private const string _ErrorMsgBadParameterType = "{0}-{1} : bad parameter type for parameter \"{2}\".";
            #endregion

            #region Fields
            #endregion
            #region Methods
            #region Constructors
            //=============================================================================
            /// <summary>
            /// Service definition
            /// </summary>
            /// <param name="myTabsPanel">instance of the TabsPanel</param>
            public AddTabPageService(TabPanelBusinessPresenter myTabsPanel)
                : base(_ServiceId, myTabsPanel)
            {

            }
            #endregion

            #region SynchronousService

            //=============================================================================
            /// <summary>
            /// Specific Implementation
            /// Cast method arguments and give them to the domain method
            /// Make domain method call.
            /// </summary>
            /// <param name="data">service data</param>
            /// <exception cref="InvalidCastException">if the type is not valid</exception>
            protected override object[] LaunchService(object[] data)
            {
                object[] tempData = data;
                string myOwnerId = (string)tempData[(int)ServiceArgs.OwnerId];
                string myTabPageId = (string)tempData[(int)ServiceArgs.TabPageId];
                string myTitleAttributeFullPath = (string)tempData[(int)ServiceArgs.TitleAttributeFullPath];
                string myBitmapAttributeFullPath = (string)tempData[(int)ServiceArgs.BitmapAttributeFullPath];
                string myPanelId = (string)tempData[(int)ServiceArgs.PanelId];
                // Default tab order when none is supplied or it fails to parse.
                short myTabOrder = -1;
                // TabOrder is 6 in ServiceArgs because it comes after Count, so the order is read
                // only from a seven-element array at index 6; index 5 is never read. For example,
                // seven elements with "3" at index 6 give order 3, while six elements give -1.
                if (tempData.Length == (int)ServiceArgs.TabOrder + 1)
                {
                    // Parsed as a short from a string. A non-string at index 6 throws
                    // InvalidCastException, and "70000" fails to parse and gives -1.
                    if (!short.TryParse((string)tempData[(int)ServiceArgs.TabOrder], out myTabOrder))
                    {
                        myTabOrder = -1;
                    }
                }

                CommonFmkMessages.AddTabPageAttribute tabItem = new CommonFmkMessages.AddTabPageAttribute();
                tabItem.OwnerID = myOwnerId;
                tabItem.TabPageID = myTabPageId;
                List<string> title = MyTabsPanel.GetAttribute(myOwnerId, myTitleAttributeFullPath);
                if (title != null && title.Count > 1)
                {
                    if (title[0] != null)
                    {
                        tabItem.TitleAttributeID = title[0];
                    }

                    if (title[1] != null)
                    {
                        tabItem.TitleAttribute = title[1];
                    }
                }

                List<string> bitmap = MyTabsPanel.GetAttribute(myOwnerId, myBitmapAttributeFullPath);
                if (bitmap != null && bitmap.Count > 1)
                {
                    if (bitmap[0] != null)
                    {
                        tabItem.BitmapAttributeID = bitmap[0];
                    }

                    if (bitmap[1] != null)
                    {
                        tabItem.BitmapAttribute = bitmap[1];
                    }
                }

                tabItem.PanelID = myPanelId;
                tabItem.TabOrder = myTabOrder;
                // Tabs added this way are always visible and have an empty help context. Closable
                // is not set here.
                tabItem.Visible = true;
                tabItem.HelpContext = string.Empty;
                List<CommonFmkMessages.AddTabPageAttribute> addTabPageAttributes = new List<AddTabPageAttribute>();
                addTabPageAttributes.Add(tabItem);
                // Add tab
                MyTabsPanel.AddTabPages(addTabPageAttributes);

                return new object[] { };
            }

            /// <summary>
            /// service arguments indexes
            /// </summary>
            public enum ServiceArgs
            {
                OwnerId,
                TabPageId,
                TitleAttributeFullPath,
                BitmapAttributeFullPath,
                PanelId,


                /// <summary>
                /// Count is 5, the number of mandatory arguments. TabOrder after it takes 6 and
                /// marks the optional argument.
                /// </summary>
                Count,
                TabOrder

            }
            #endregion
            #endregion
        }
        /// <summary>
        /// Removes one tab identified by [owner id, tab page id] through a RemoveTabPage event. The
        /// owner's providers are untouched.
        /// </summary>
        private class RemoveTabPageService : TabsPanelService
        {
            #region Constants
            public const string _ServiceId = "DeviceView.TabsPanel.RemoveTab";

            //Function name	
            private const string _FunctionNameDoExecute = "DoExecute";

            //Parameters name        
            private const string _ParameterNameMyOwnerId = "myOwnerId";
            private const string _ParameterNameMyTabPageId = "myTabPageId";

            //ErrorMessages
            private const string _ErrorMsgBadParametersCount = "{0}-{1} : find \"{2}\" parameters, should have \"{3}\".";
            private const string _ErrorMsgBadParameterType = "{0}-{1} : bad parameter type for parameter \"{2}\".";
            #endregion

            #region Fields
            #endregion
            #region Methods
            #region Constructors

            //=============================================================================
            /// <summary>
            /// Service definition
            /// </summary>
            /// <param name="myTabsPanel">instance of the TabsPanel</param>
            public RemoveTabPageService(TabPanelBusinessPresenter myTabsPanel)
                : base(_ServiceId, myTabsPanel)
            {

            }
            #endregion
            #region SynchronousService



            //=============================================================================
            /// <summary>
            /// Specific Implementation
            /// Cast method arguments and give them to the domain method
            /// Make domain method call.
            /// </summary>
            /// <param name="data">service data</param>
            /// <exception cref="InvalidCastException">if the type is not valid</exception>

            protected override object[] LaunchService(object[] data)
            {
                object[] tempData = data;

                string myOwnerId = (string)tempData[(int)ServiceArgs.OwnerId];
                string myTabPageId = (string)tempData[(int)ServiceArgs.TabPageId];

                CommonFmkMessages.RemoveTabPageAttribute tabItem = new CommonFmkMessages.RemoveTabPageAttribute();
                tabItem.OwnerID = myOwnerId;
                tabItem.TabPageID = myTabPageId;

                // Remove tab
                MyTabsPanel.RemoveTabPage(tabItem);

                return new object[] { };
            }

            /// <summary>
            /// service arguments indexes
            /// </summary>
            public enum ServiceArgs
            {
                OwnerId,
                TabPageId,

                Count
            }
            #endregion
            #endregion
        }
        /// <summary>
        /// Removes all tabs of [owner id] through the RemoveTabPageOwner event, the same event the
        /// remove-owner GUI property raises. Providers stay registered.
        /// </summary>
        private class RemoveTabPagesOwnerService : TabsPanelService
        {
            #region Constants
            public const string _ServiceId = "DeviceView.TabsPanel.RemoveTabsOwner";

            //Function name	
            private const string _FunctionNameDoExecute = "DoExecute";

            //Parameters name        
            private const string _ParameterNameMyOwnerId = "myOwnerId";

            //ErrorMessages
            private const string _ErrorMsgBadParametersCount = "{0}-{1} : find \"{2}\" parameters, should have \"{3}\".";
            private const string _ErrorMsgBadParameterType = "{0}-{1} : bad parameter type for parameter \"{2}\".";
            #endregion

            #region Fields
            #endregion
            #region Methods
            //=============================================================================
            /// <summary>
            /// Service definition
            /// </summary>
            /// <param name="myTabsPanel">instance of the TabsPanel</param>
            public RemoveTabPagesOwnerService(TabPanelBusinessPresenter myTabsPanel)
                : base(_ServiceId, myTabsPanel)
            {

            }
            #region SynchronousService
            //=============================================================================
            /// <summary>
            /// Specific Implementation
            /// Cast method arguments and give them to the domain method
            /// Make domain method call.
            /// </summary>
            /// <param name="data">service data</param>
            /// <exception cref="InvalidCastException">if the type is not valid</exception>
            protected override object[] LaunchService(object[] data)
            {
                string myOwnerId = (string)data[(int)ServiceArgs.OwnerId];

                MyTabsPanel.RemoveTabPageOwner(myOwnerId);

                return new object[] { };
            }

            /// <summary>
            /// service arguments indexes
            /// </summary>
            public enum ServiceArgs
            {
                OwnerId,

                Count
            }
            #endregion
            #endregion
        }
        /// <summary>
        /// Activates one tab identified by [owner id, tab page id] through an ActivateTabPage
        /// event.
        /// </summary>
        private class ActivateTabPageService : TabsPanelService
        {
            #region Constantes
            public const string _ServiceId = "DeviceView.TabsPanel.ActivateTab";

            //Function name	
            private const string _FunctionNameDoExecute = "DoExecute";

            //Parameters name        
            private const string _ParameterNameMyOwnerId = "myOwnerId";
            private const string _ParameterNameMyTabPageId = "myTabPageId";

            //ErrorMessages
            private const string _ErrorMsgBadParametersCount = "{0}-{1} : find \"{2}\" parameters, should have \"{3}\".";
            private const string _ErrorMsgBadParameterType = "{0}-{1} : bad parameter type for parameter \"{2}\".";
            #endregion

            #region Fields
            #endregion
            #region Methods
            //=============================================================================
            /// <summary>
            /// Service definition
            /// </summary>
            /// <param name="myTabsPanel">instance of the TabsPanel</param>
            public ActivateTabPageService(TabPanelBusinessPresenter myTabsPanel)
                : base(_ServiceId, myTabsPanel)
            {

            }
            #region SynchronousService
            //=============================================================================
            /// <summary>
            /// Specific Implementation
            /// Cast method arguments and give them to the domain method
            /// Make domain method call.
            /// </summary>
            /// <param name="data">service data</param>
            /// <exception cref="InvalidCastException">if the type is not valid</exception>
            protected override object[] LaunchService(object[] data)
            {
                object[] tempData = data;

                string myOwnerId = (string)tempData[(int)ServiceArgs.OwnerId];
                string myTabPageId = (string)tempData[(int)ServiceArgs.TabPageId];

                CommonFmkMessages.ActivateTabPageAttribute activateTabPageAttribute = new CommonFmkMessages.ActivateTabPageAttribute();
                activateTabPageAttribute.OwnerID = myOwnerId;
                activateTabPageAttribute.TabPageID = myTabPageId;

                MyTabsPanel.ActivateTabPage(activateTabPageAttribute);

                return new object[] { };
            }

            /// <summary>
            /// service arguments indexes
            /// </summary>
            public enum ServiceArgs
            {
                OwnerId,
                TabPageId,

                Count
            }
            #endregion
            #endregion
        }
        /// <summary>
        /// Shows or hides one tab with [owner id, tab page id, bool] through a ShowTabPage event.
        /// </summary>
        private class ShowTabPageService : TabsPanelService
        {
            #region Constantes
            public const string _ServiceId = "DeviceView.TabsPanel.ShowTab";

            //Function name	
            private const string _FunctionNameDoExecute = "DoExecute";

            //Parameters name        
            private const string _ParameterNameMyOwnerId = "myOwnerId";
            private const string _ParameterNameMyTabPageId = "myTabPageId";
            private const string _ParameterNameShowedState = "showedState";

            //ErrorMessages
            private const string _ErrorMsgBadParametersCount = "{0}-{1} : find \"{2}\" parameters, should have \"{3}\".";
            private const string _ErrorMsgBadParameterType = "{0}-{1} : bad parameter type for parameter \"{2}\".";
            #endregion
            #region Fields
            #endregion
            #region Methods
            //=============================================================================
            /// <summary>
            /// Service definition
            /// </summary>
            /// <param name="myTabsPanel">instance of the TabsPanel</param>
            public ShowTabPageService(TabPanelBusinessPresenter myTabsPanel)
                : base(_ServiceId, myTabsPanel)
            {

            }

            #region SynchronousService
            //=============================================================================
            /// <summary>
            /// Specific Implementation
            /// Cast method arguments and give them to the domain method
            /// Make domain method call.
            /// </summary>
            /// <param name="data">service data</param>
            /// <exception cref="InvalidCastException">if the type is not valid</exception>
            protected override object[] LaunchService(object[] data)
            {
                object[] tempData = data;

                string myOwnerId = (string)tempData[(int)ServiceArgs.OwnerId];
                string myTabPageId = (string)tempData[(int)ServiceArgs.TabPageId];
                // Unboxing requires an actual bool. A string such as "true" throws
                // InvalidCastException.
                bool showedState = (bool)tempData[(int)ServiceArgs.ShowedState];

                CommonFmkMessages.ShowTabPageAttribute showTabPageAttribute = new CommonFmkMessages.ShowTabPageAttribute();
                showTabPageAttribute.OwnerID = myOwnerId;
                showTabPageAttribute.TabPageID = myTabPageId;
                showTabPageAttribute.ShowedState = showedState;

                MyTabsPanel.ShowTabPage(showTabPageAttribute);

                return new object[] { };
            }

            /// <summary>
            /// service arguments indexes
            /// </summary>
            public enum ServiceArgs
            {
                OwnerId,
                TabPageId,
                ShowedState,

                Count
            }
            #endregion
            #endregion
        }
        /// <summary>
        /// Takes the same argument shape as ShowTabPageService but sends a
        /// ChangeVisibilityOfTabPage event carrying a TabPageVisibilityChangeAttribute.
        /// </summary>
        private class ChangeVisibilityOfTabService : TabsPanelService
        {
            #region Constantes
            public const string _ServiceId = "DeviceView.TabsPanel.ChangeVisibilityOfTab";

            //Function name	
            private const string _FunctionNameDoExecute = "DoExecute";

            //Parameters name        
            private const string _ParameterNameMyOwnerId = "myOwnerId";
            private const string _ParameterNameMyTabPageId = "myTabPageId";
            private const string _ParameterNameShowedState = "visible";

            //ErrorMessages
            private const string _ErrorMsgBadParametersCount = "{0}-{1} : find \"{2}\" parameters, should have \"{3}\".";
            private const string _ErrorMsgBadParameterType = "{0}-{1} : bad parameter type for parameter \"{2}\".";
            #endregion
            #region Fields
            #endregion
            #region Methods
            //=============================================================================
            /// <summary>
            /// Service definition
            /// </summary>
            /// <param name="myTabsPanel">instance of the TabsPanel</param>
            public ChangeVisibilityOfTabService(TabPanelBusinessPresenter myTabsPanel)
                : base(_ServiceId, myTabsPanel)
            {

            }
            #region SynchronousService
            //=============================================================================
            /// <summary>
            /// Specific Implementation
            /// Cast method arguments and give them to the domain method
            /// Make domain method call.
            /// </summary>
            /// <param name="data">service data</param>
            /// <exception cref="InvalidCastException">if the type is not valid</exception>
            protected override object[] LaunchService(object[] data)
            {
                object[] tempData = data;

                string myOwnerId = (string)tempData[(int)ServiceArgs.OwnerId];
                string myTabPageId = (string)tempData[(int)ServiceArgs.TabPageId];
                // The Visible argument fills the ShowedState member of the visibility attribute,
                // and it too must be a boxed bool.
                bool showedState = (bool)tempData[(int)ServiceArgs.Visible];

                CommonFmkMessages.TabPageVisibilityChangeAttribute tabPageVisibilityChangeAttribute = new CommonFmkMessages.TabPageVisibilityChangeAttribute();
                tabPageVisibilityChangeAttribute.OwnerID = myOwnerId;
                tabPageVisibilityChangeAttribute.ShowedState = showedState;
                tabPageVisibilityChangeAttribute.TabPageID = myTabPageId;

                MyTabsPanel.ChangeVisibilityOfTabPage(tabPageVisibilityChangeAttribute);

                return new object[] { };
            }

            /// <summary>
            /// service arguments indexes
            /// </summary>
            public enum ServiceArgs
            {
                OwnerId,
                TabPageId,
                Visible,

                Count
            }
            #endregion
            #endregion
        }
        /// <summary>
        /// Enables or disables one tab with [owner id, tab page id, bool] through an EnableTabPage
        /// event.
        /// </summary>
        private class EnableTabPageService : TabsPanelService
        {
            #region Constantes
            public const string _ServiceId = "DeviceView.TabsPanel.EnableTab";

            //Function name	
            private const string _FunctionNameDoExecute = "DoExecute";

            //Parameters name        
            private const string _ParameterNameMyOwnerId = "myOwnerId";
            private const string _ParameterNameMyTabPageId = "myTabPageId";
            private const string _ParameterNameEnabledState = "enabledState";

            //ErrorMessages
            private const string _ErrorMsgBadParametersCount = "{0}-{1} : find \"{2}\" parameters, should have \"{3}\".";
            private const string _ErrorMsgBadParameterType = "{0}-{1} : bad parameter type for parameter \"{2}\".";
            #endregion
            #region Fields
            #endregion
            #region Methods
            //=============================================================================
            /// <summary>
            /// Service definition
            /// </summary>
            /// <param name="myTabsPanel">instance of the TabsPanel</param>
            public EnableTabPageService(TabPanelBusinessPresenter myTabsPanel)
                : base(_ServiceId, myTabsPanel)
            {

            }
            //=============================================================================
            /// <summary>
            /// Specific Implementation
            /// Cast method arguments and give them to the domain method
            /// Make domain method call.
            /// </summary>
            /// <param name="data">service data</param>
            /// <exception cref="InvalidCastException">if the type is not valid</exception>
            protected override object[] LaunchService(object[] data)
            {
                object[] tempData = data;

                string myOwnerId = (string)tempData[(int)ServiceArgs.OwnerId];
                string myTabPageId = (string)tempData[(int)ServiceArgs.TabPageId];
                bool enabledState = (bool)tempData[(int)ServiceArgs.EnabledState];

                CommonFmkMessages.EnableTabPageAttribute enableTabPageAttribute = new CommonFmkMessages.EnableTabPageAttribute();
                enableTabPageAttribute.OwnerID = myOwnerId;
                enableTabPageAttribute.TabPageID = myTabPageId;
                // The enabled flag is sent as EnableState. A non-bool argument has already thrown
                // InvalidCastException at the unboxing above.
                enableTabPageAttribute.EnableState = enabledState;

                MyTabsPanel.EnableTabPage(enableTabPageAttribute);

                return new object[] { };
            }
            /// <summary>
            /// service arguments indexes
            /// </summary>
            public enum ServiceArgs
            {
                OwnerId,
                TabPageId,
                EnabledState,

                Count
            }
            #endregion
        }
        #endregion
        #endregion
        #endregion Methods
    }
}
