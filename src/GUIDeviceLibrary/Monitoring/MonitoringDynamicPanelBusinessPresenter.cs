/*
 * Builds a monitoring panel whose widgets are bound live to device parameters. After
 * initialization loads the device model and its RAM configuration, the panel drives the work
 * through PerformAction requests: FillAvailableWidgetsList reads widget descriptions and their
 * property mappings from the model, SetupNextChildToDisplay picks the first parameter of the
 * chosen data source group and the widgets that fit it, and RegisterLinker binds each widget
 * mapping to a parameter attribute through the linker. Linker notifications then come back through
 * NotificationLinkedDataHasChanged, which converts the value and pushes an UpdateChildControl
 * event to the HMI. The active monitoring group is kept with a per-parameter reference count so
 * several widgets can share one parameter.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using ArchitectureLayer.Architecture.Shared;
using CommonFmkBusinessLib;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;
using Linker;
using ParametersManager.Architecture;
using ParametersManager.Services;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using UIMessagesLibrary.UISpecificMessages;

namespace GUIDeviceLibrary.Monitoring
{
    public partial class MonitoringDynamicPanelBusinessPresenter : FunctionalBusinessPresenter
    {
        /// <summary>
        /// Signature of the kernel service executor kept in _mExecuteInternalService; the first
        /// argument selects the service, the rest are passed to it.
        /// </summary>
        public delegate Object[] ServicesManagerExecuteInternalService(String serviceId, params Object[] arguments);

        public const String ParametersManagerServicesId = "ParametersManagerServices";

        /// <summary>
        /// Serves both as the SetInfo id the panel accepts and as the panel property that names the
        /// group used as data source.
        /// </summary>
        private const String DataSourceDataset = "DATA_SOURCE_DATASET";
        /// <summary>
        /// Group that holds the parameters currently monitored; entries are added and removed by
        /// reference count and the group is cleared on release.
        /// </summary>
        private const String ActiveMonitoringGroup = "ActiveMonitoringParameterList";
        /// <summary>
        /// Group whose subgroups each describe one widget type (assembly file, full type name,
        /// label and mapped attributes).
        /// </summary>
        private const String MonitoringWidgetlistGroup = "MonitoringWidgetList";
        /// <summary>
        /// Widget property that is resolved differently: it may point to a property of an attribute
        /// rather than to an attribute.
        /// </summary>
        private const String PshiddenPropertyName = "PSHidden";
        /// <summary>
        /// Appended to the kernel domain id after a "#" to locate the parameters manager brick.
        /// </summary>
        private const string ParameterManagerBrickPath = "DEV#Drive#DeviceModule.CD.ParameterModel";
        private const string DeviceModelId = "DeviceParameters";
        private const string RamConfigurationId = "RAM";

        /// <summary>
        /// Maps each RegisterdMonitoringItem id to the parameter attribute it was bound to, so a
        /// notification can be converted with that attribute; entries may hold null for the
        /// Displayed* fallbacks.
        /// </summary>
        private readonly IDictionary<String, IAttribute> _linkRegisterAttribute = new Dictionary<string, IAttribute>();
        private Linker.ILinker _linker;
        private ServicesManagerExecuteInternalService _mExecuteInternalService;
        /// <summary>
        /// Number of active widget references per parameter id; a parameter stays in the active
        /// monitoring group while its count is above zero.
        /// </summary>
        private IDictionary<String, int> _parameterReferencesCounter;
        /// <summary>
        /// Widget descriptions keyed by subgroup id; stays null until FillAvailableWidgetsList
        /// runs, and SetupNextChildToDisplay needs it filled.
        /// </summary>
        private IDictionary<String, WidgetDescription> _availableWidgets;
        protected IConfiguration RamConfiguration;
        protected IModel DeviceModel { get; set; }

        /// <summary>
        /// Initialize the Presenter.
        /// </summary>
        /// <param name="id">Identifiant of the panel.</param>
        /// <exception cref="ArgumentNullException">ArgumentNullException</exception>
        public override Boolean InitializePresenter(String id)
        {
            // An empty id is rejected the same way as null.
            if (String.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("id", "Panel Id can't be null");
            }

            if (kernel == null)
            {
                throw new ArgumentNullException("kernel can't be null");
            }

            panelId = id;

            // The linker receives this presenter and the kernel; NotificationLinkedDataHasChanged
            // expects the RegisterdMonitoringItem objects registered on it as objectId.
            _linker = new Linker.Linker(this, kernel);
            // Calling this again resets the reference counter and reloads the model.
            InitializeModel();

            return true;
        }

        /// <summary>
        /// Gets the device model, its RAM configuration and the kernel's service executor.
        /// </summary>
        private void InitializeModel()
        {
            // A fresh counter means reference counts from a previous initialization are dropped.
            _parameterReferencesCounter = new Dictionary<String, int>();
            _mExecuteInternalService = kernel.ServicesManager.ExecuteInternalService;

            // If the brick, the model or the configuration is not found, DeviceModel or
            // RamConfiguration stays null; GetParameterFromRamConfig then returns null, while
            // methods that call DeviceModel.GetGroup directly assume the model was found.
            var parametersManagerBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(kernel.DomainId + "#" + ParameterManagerBrickPath);
            if (parametersManagerBrick != null)
            {
                DeviceModel = parametersManagerBrick.GetModel(DeviceModelId);
                if (DeviceModel != null)
                {
                    RamConfiguration = DeviceModel.GetConfiguration(RamConfigurationId);
                }
            }
        }

        /// <summary>
        /// Filling AvailableWidgetsList dictionary and widget type property is set.
        /// </summary>
        private void FillAvailableWidgetsList()
        {
            // The dictionary is rebuilt from scratch on every call, so widgets from an earlier
            // call do not survive.
            _availableWidgets = new Dictionary<String, WidgetDescription>();
            IGroup monitoringWidgetListGroup = DeviceModel.GetGroup(MonitoringWidgetlistGroup);

            if (monitoringWidgetListGroup != null)
            {
                foreach (IGroup subGroup in monitoringWidgetListGroup.GetSubgroups())
                {
                    // A repeated subgroup id is skipped, so the first description for an id wins.
                    if (!_availableWidgets.ContainsKey(subGroup.Id))
                    {
                        String widgetAssemblyFileName = subGroup.GetAttribute("WidgetAssemblyFile").AsString();
                        String widgetAssemblyTypeName = subGroup.GetAttribute("WidgetFullTypeName").AsString();
                        String widgetLabel = subGroup.GetAttribute("WidgetLabel").AsString();
                        // The assembly file name is stored relative to the application; the kernel
                        // turns it into a full path before loading.
                        String fullAbsoluteBinPath = kernel.GetFullAbsoluteBinPath(widgetAssemblyFileName);

                        var widgetDesc = new WidgetDescription {Id = subGroup.Id, Label = widgetLabel};
                        Assembly assemblyFile = Assembly.LoadFrom(fullAbsoluteBinPath);

                        // If the signature check fails the method returns at once, so this
                        // subgroup and every later one are left out of the dictionary, while those
                        // already added stay.
                        if (!CsUtils.CheckAssemblySignature(assemblyFile))
                        {
                            return;
                        }

                        // Assembly.GetType returns null when the name is not found, so WidgetType
                        // can be null.
                        Type type = assemblyFile.GetType(widgetAssemblyTypeName);
                        widgetDesc.WidgetType = type;

                        Dictionary<string, IExtendedAttribute> attributes = subGroup.GetAttributes();
                        if (attributes != null)
                        {
                            // Each attribute of the widget subgroup may describe one mapping: its
                            // key is the widget property name and its value names the parameter
                            // attribute to bind.
                            foreach (KeyValuePair<string, IExtendedAttribute> attributeWidget in attributes)
                            {
                                IExtendedAttribute attribute = attributeWidget.Value;
                                IAttribute isMappingProperty = attribute.GetProperty("IsMonitoringMapping");

                                // Attributes without an IsMonitoringMapping property, or with it
                                // false, are plain widget settings and produce no mapping.
                                if (isMappingProperty != null && isMappingProperty.AsBoolean())
                                {
                                    var widgetMapping = new WidgetMapping();

                                    widgetMapping.PropertyName = attributeWidget.Key;

                                    // For PSHidden, the attribute value names either a parameter
                                    // attribute or, when HiddenElementType is "Property", a
                                    // property of the attribute named by HiddenElementName.
                                    // Example: value "P", type "Property", name "N" gives
                                    // Attribute "N", Property "P", IsProperty true; RegisterLinker
                                    // then binds property P of attribute N.
                                    if (PshiddenPropertyName.Equals(widgetMapping.PropertyName))
                                    {
                                        IAttribute hiddenElementTypeProperty = attribute.GetProperty("HiddenElementType");
                                        IAttribute hiddenElementNameProperty = attribute.GetProperty("HiddenElementName");

                                        String hiddenValue = attribute.AsString();

                                        if (hiddenElementTypeProperty != null && hiddenElementNameProperty != null)
                                        {
                                            if ("Property".Equals(hiddenElementTypeProperty.AsString()))
                                            {
                                                String hiddenElementName = hiddenElementNameProperty.AsString();
                                                widgetMapping.IsProperty = true;
                                                widgetMapping.Attribute = hiddenElementName;
                                                widgetMapping.Property = hiddenValue;
                                            }
                                            else
                                            {
                                                // Any other element type, or missing type or name
                                                // (below), treats the value as an attribute name, as
                                                // for ordinary mappings.
                                                widgetMapping.Attribute = hiddenValue;
                                            }
                                        }
                                        else
                                        {
                                            widgetMapping.Attribute = hiddenValue;
                                        }
                                    }
                                    else
                                    {
                                        widgetMapping.Attribute = attribute.AsString();
                                    }

                                    widgetDesc.MappingList.Add(widgetMapping);
                                }
                            }
                        }

                        if (!_availableWidgets.ContainsKey(widgetDesc.Id))
                        {
                            _availableWidgets.Add(widgetDesc.Id, widgetDesc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add or remove parameter from the active monitoring group.
        /// </summary>
        /// <param name="operation">Operation to execute.</param>
        /// <param name="paramId">Parameter Id.</param>
        private void AddOrRemoveActiveMonitoringParameter(String operation, String paramId)
        {
            // Expects DeviceModel to contain the active monitoring group and RAM configuration to
            // hold the parameter; the group methods are called without a null check.
            IGroup activeMonitoringParameterListGroup = DeviceModel.GetGroup(ActiveMonitoringGroup);
            IParameter parameter = GetParameterFromRamConfig(paramId);
            // Only "ADD" and "REMOVE" change anything; any other operation leaves group and
            // counter as they were.
            if (operation == "ADD")
            {
                // The first ADD puts the parameter in the group with count 1; later ADDs only
                // raise the count. Example: ADD, ADD gives count 2 with one group entry.
                if (activeMonitoringParameterListGroup.GetParameter(paramId) == null)
                {
                    activeMonitoringParameterListGroup.AddParameter(parameter, parameter.Id);
                    _parameterReferencesCounter.Add(parameter.Id, 1);
                }
                else
                {
                    _parameterReferencesCounter[parameter.Id] += 1;
                }
            }

            if (operation == "REMOVE")
            {
                // REMOVE expects an earlier ADD for the same id, since the counter entry is read
                // by indexer. Continuing the example: REMOVE gives 1 and the parameter stays; a
                // second REMOVE gives 0, removing it from the group and the counter.
                _parameterReferencesCounter[parameter.Id] -= 1;

                if (_parameterReferencesCounter[parameter.Id] == 0)
                {
                    activeMonitoringParameterListGroup.RemoveParameter(parameter.Id);
                    _parameterReferencesCounter.Remove(parameter.Id);
                }
            }
        }

        /// <summary>
        /// Gets the first parameter of the data source group and the widgets available for it.
        /// If the group has no parameter, null is returned.
        /// </summary>
        /// <returns>List that contains parameter's Id and its widget descriptions.</returns>
        private Object[] SetupNextChildToDisplay()
        {
            Object[] list = null;
            // The group name is the panel property stored under DATA_SOURCE_DATASET, which
            // SetInfoIdValue writes, so that value must be set before this action.
            var dataSourceDatasetName = GetPropertyValue(DataSourceDataset).ToString();
            IGroup group = DeviceModel.GetGroup(dataSourceDatasetName);
            // A missing group or one without parameters yields null instead of an array.
            if (group != null && group.GetParameters().Count > 0)
            {
                // Uses _availableWidgets, so FillAvailableWidgetsList must have run first.
                IList<WidgetDescription> widgetDescriptions = GetFilteredWidgets(group, _availableWidgets);
                IParameter parameter = group.GetParameters()[0];
                // Result shape is {parameter id, list of widget descriptions}; the caller can pass
                // the list back as the second element of a RegisterLinker action.
                list = new Object[] {parameter.Id, widgetDescriptions};
            }

            return list;
        }

        /// <summary>
        /// Retrieve the parameter.
        /// </summary>
        /// <param name="parameterId">Parameter Id.</param>
        /// <returns>The parameter.</returns>
        private IParameter GetParameterFromRamConfig(String parameterId)
        {
            // A null or empty id, or a missing RAM configuration, gives null rather than a lookup.
            if (!String.IsNullOrEmpty(parameterId) && RamConfiguration != null)
            {
                return RamConfiguration.GetParameter(parameterId);
            }

            return null;
        }

        /// <summary>
        /// Compute the panel caption title of a given parameter.
        /// </summary>
        /// <param name="parameterToDisplay">Parameter Id.</param>
        /// <returns>The panel caption title.</returns>
        private String GetCaptionTitle(String parameterToDisplay)
        {
            // Stays empty when the parameter is not found in the RAM configuration.
            String captionTitle = String.Empty;
            IParameter parameter = GetParameterFromRamConfig(parameterToDisplay);

            if (parameter != null)
            {
                captionTitle = CommonUtils.BuildParameterLabel(parameter);
            }

            return captionTitle;
        }

        /// <summary>
        /// Get filtered widgets descriptions.
        /// </summary>
        /// <param name="parameterGroup"> Parameter Group</param>
        /// <param name="widgetsToFilter">Dictionary of widgets to filter</param>
        /// <returns>List of filtered widgets descriptions.</returns>
        private IList<WidgetDescription> GetFilteredWidgets(IGroup parameterGroup,
                                                            IDictionary<String, WidgetDescription> widgetsToFilter)
        {
            IList<WidgetDescription> widgetDescriptions = new List<WidgetDescription>();

            // Keeps the order of the subgroups, not of the dictionary. Example: subgroups "A",
            // "B", "C" with widgets known for "A" and "C" give [A, C].
            foreach (IGroup subGroup in parameterGroup.GetSubgroups())
            {
                if (widgetsToFilter.ContainsKey(subGroup.Id))
                {
                    widgetDescriptions.Add(widgetsToFilter[subGroup.Id]);
                }
            }

            return widgetDescriptions;
        }

        /// <summary>
        /// Releases the current presenter.
        /// </summary>
        /// <returns>True if the previous panel is disposed succefully.</returns>
        public override Boolean ReleasePresenter()
        {
            // Only the active monitoring group is cleared; the reference counter is reset by the
            // next InitializePresenter.
            IGroup activeListGroup = DeviceModel.GetGroup(ActiveMonitoringGroup);
            if (activeListGroup != null)
            {
                activeListGroup.Clear();
            }

            return true;
        }

        /// <summary>
        /// Treat current request.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>UIResponseMessage.</returns>
        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            UiResponseMessage response = null;

            var setRequest = request as SetInfoRqst;

            // Requests are dispatched by type: set, get, then action; any other request type
            // yields a null response.
            if ((setRequest = request as SetInfoRqst) != null)
            {
                response = SetInfoIdValue(setRequest.InfoId, setRequest.Value);
            }
            else
            {
                var getRequest = request as GetInfoRqst;
                if ((getRequest = request as GetInfoRqst) != null)
                {
                    response = GetInfoIdValue(getRequest.InfoId);
                }
                else
                {
                    var actionRequest = request as PerformActionRqst;
                    if ((actionRequest = request as PerformActionRqst) != null)
                    {
                        response = PerformAction(actionRequest.ActionId, actionRequest.Arguments);
                    }
                }
            }

            return response;
        }

        /// <summary>
        /// Set the specified InfoId with the specified newValue.
        /// </summary>
        /// <param name="infoId">Id of info.</param>
        /// <param name="newValue">New value.</param>
        /// <returns>SetInfoRsp.</returns>
        private UiResponseMessage SetInfoIdValue(String infoId, Object newValue)
        {
            // Success stays false only when newValue is null.
            var response = new SetInfoRsp(panelId) {InfoId = infoId, Success = false};

            if (newValue != null)
            {
                // Only DATA_SOURCE_DATASET is stored; any other id with a non-null value is
                // reported as successful without being stored.
                if (infoId != null && infoId == DataSourceDataset)
                {
                    SetPropertyValue(panelId, infoId, newValue);
                    response.Success = true;
                }
                else
                {
                    response.Success = true;
                }
            }

            return response;
        }

        /// <summary>
        /// Perform the specified action.
        /// </summary>
        /// <param name="actionId">Id of action.</param>
        /// <param name="arguments">List of arguments.</param>
        /// <returns>PerformActionRsp.</returns>
        private UiResponseMessage PerformAction(String actionId, Object arguments)
        {
            // Success is true unless the action id is null or unknown; malformed arguments for the
            // array-based actions are ignored and still report success.
            var responsePerformActionRspExt = new PerformActionRspExt(panelId) {Success = true};

            if (actionId != null)
            {
                switch (actionId)
                {
                    case "FillAvailableWidgetsList":
                        FillAvailableWidgetsList();
                        break;
                    case "SetupNextChildToDisplay":
                        responsePerformActionRspExt.Result = SetupNextChildToDisplay();
                        break;
                    case "GetCaptionTitle":
                        // A non-string argument becomes null, which yields an empty caption.
                        var parameterToDisplay = arguments as String;
                        responsePerformActionRspExt.Result = GetCaptionTitle(parameterToDisplay);
                        break;
                    case "AddOrRemoveActiveMonitoringParameter":
                        // Arguments must be a two-element array {operation, parameter id}.
                        var objectArray = arguments as Object[];
                        if (objectArray != null && objectArray.Length == 2)
                        {
                            var operation = objectArray[0] as String;
                            var parameterId = objectArray[1] as String;
                            AddOrRemoveActiveMonitoringParameter(operation, parameterId);
                        }
                        break;
                    case "GetPMId":
                        // Result is left unset when the parameter is not found.
                        IParameter parameter = GetParameterFromRamConfig(arguments.ToString());
                        if (parameter != null)
                        {
                            responsePerformActionRspExt.Result = parameter.PMId;
                        }
                        break;
                    case "RegisterLinker":
                        // Arguments must be a two-element array {parameter id, widget
                        // descriptions}; the first element is looked up in the RAM configuration.
                        var objectArray2 = arguments as Object[];
                        if (objectArray2 != null && objectArray2.Length == 2)
                        {
                            var pmId = objectArray2[0] as String;
                            var widgetDescriptions = objectArray2[1] as IList<WidgetDescription>;
                            RegisterLinker(pmId, widgetDescriptions);
                        }
                        break;
                    default:
                        responsePerformActionRspExt.Success = false;
                        break;
                }
            }
            else
            {
                responsePerformActionRspExt.Success = false;
            }

            return responsePerformActionRspExt;
        }

        /// <summary>
        /// Get the specified InfoId value.
        /// </summary>
        /// <param name="infoId">Id of info.</param>
        /// <returns>GetInfoRsp</returns>
        private UiResponseMessage GetInfoIdValue(String infoId)
        {
            // Get requests are answered with null, so TreatCurrentRequest returns no response for
            // them.
            return null;
        }

        /// <summary>
        /// Notification of link datas changed.
        /// </summary>
        /// <param name="objectId">Id of link data.</param>
        /// <param name="newValue">New value.</param>
        public override void NotificationLinkedDataHasChanged(Object objectId, Object newValue)
        {
            var registerdMonitoringItem = objectId as RegisterdMonitoringItem;
            // Only items registered by RegisterLinker are handled here; any other notification
            // goes straight to the base call.
            if (registerdMonitoringItem != null && _linkRegisterAttribute.ContainsKey(registerdMonitoringItem.RegisterMonitoringItemId))
            {
                IAttribute attribute = _linkRegisterAttribute[registerdMonitoringItem.RegisterMonitoringItemId];
                // The raw value as text is the fallback when there is no attribute, no service
                // executor, the service throws, or it returns nothing.
                var intermediaryValue = newValue.ToString();
                if (attribute != null && _mExecuteInternalService != null)
                {
                    Object[] serviceResults;

                    try
                    {
                        // The parameters manager service converts the stored attribute to its
                        // displayed form; its first result is expected to be a string.
                        serviceResults = _mExecuteInternalService(ParametersManagerServicesId,
                                                                  new Object[]
                                                                  {
                                                                      PMServicesType.ATTRIBUTE_TO_PERCEPTION,
                                                                      attribute
                                                                  });
                    }
                    catch
                    {
                        // A failing conversion is swallowed so the HMI still receives the raw
                        // value.
                        serviceResults = null;
                    }

                    if (serviceResults != null && serviceResults.Length > 0)
                    {
                        intermediaryValue = (String) serviceResults[0];
                    }
                }

                // The HMI receives the item, which identifies parameter, widget and widget
                // property, together with the value to show.
                var valueArray = new Object[] {registerdMonitoringItem, intermediaryValue};
                SendInfoToHmi("UpdateChildControl", valueArray);
            }

            // The base class is notified for every change, handled here or not.
            base.NotificationLinkedDataHasChanged(objectId, newValue);
        }

        /// <summary>
        /// This function is used to Send Event to HMI.
        /// </summary>
        /// <param name="infoId">Its id.</param>
        /// <param name="newValue">Its value.</param>
        private void SendInfoToHmi(string infoId, object newValue)
        {
            // Wraps the single event in an array, the form NotifyHMIEventOccured takes.
            var eventInfo = new UIMessagesLibrary.UISpecificMessages.EventInfo(panelId) {InfoId = infoId, Value = newValue};
            NotifyHMIEventOccured(new UiEventMessage[] {eventInfo});
        }

        /// <summary>
        /// Make link between the parameter and the widget description.
        /// </summary>
        /// <param name="paramId">Parameter Id.</param>
        /// <param name="widgetDescriptions">List of widget descriptions.</param>
        private void RegisterLinker(String paramId, IList<WidgetDescription> widgetDescriptions)
        {
            // Expects the parameter to exist in the RAM configuration, since its members are used
            // without a null check below.
            IParameter parameter = GetParameterFromRamConfig(paramId);
            foreach (WidgetDescription widgetDescription in widgetDescriptions)
            {
                foreach (WidgetMapping widgetMapping in widgetDescription.MappingList)
                {
                    // Each mapping of each widget gets its own item with a new GUID, so the same
                    // parameter bound by several widgets yields separate links and separate
                    // notifications.
                    var registerMonitoringItem = new RegisterdMonitoringItem
                        {
                            RegisterMonitoringItemId = Guid.NewGuid().ToString(),
                            ParamId = paramId,
                            WidgetDescriptionId = widgetDescription.Id,
                            PsPropertyName = widgetMapping.PropertyName
                        };

                    // PSHidden mappings resolve either a property of an attribute or an attribute,
                    // as prepared by FillAvailableWidgetsList; nothing is registered if that
                    // lookup gives null.
                    if (widgetMapping.PropertyName == MonitoringDynamicPanelBusinessPresenter.PshiddenPropertyName)
                    {
                        IAttribute pshiddenAttribut;
                        if (widgetMapping.IsProperty)
                        {
                            IAttribute attribute = parameter.GetAttribute(widgetMapping.Attribute);
                            pshiddenAttribut = attribute.GetProperty(widgetMapping.Property);
                        }
                        else
                        {
                            pshiddenAttribut = parameter.GetAttribute(widgetMapping.Attribute);
                        }

                        if (pshiddenAttribut != null)
                        {
                            if (!_linkRegisterAttribute.ContainsKey(registerMonitoringItem.RegisterMonitoringItemId))
                            {
                                _linkRegisterAttribute.Add(registerMonitoringItem.RegisterMonitoringItemId,
                                                           pshiddenAttribut);
                            }

                            // Link paths are the parameter's PMId, a "|" and the path of the bound
                            // element.
                            _linker.RegisterLink(registerMonitoringItem,
                                                 parameter.PMId + "|" + pshiddenAttribut.Path);
                        }
                    }
                    else
                    {
                        IAttribute valueAttribute = parameter.GetAttribute(widgetMapping.Attribute);
                        // The attribute is stored even when null, so notifications for the
                        // Displayed* fallbacks below skip the perception conversion and send
                        // newValue.ToString().
                        if (!_linkRegisterAttribute.ContainsKey(registerMonitoringItem.RegisterMonitoringItemId))
                        {
                            _linkRegisterAttribute.Add(registerMonitoringItem.RegisterMonitoringItemId,
                                                       valueAttribute);
                        }

                        if (valueAttribute != null)
                        {
                            _linker.RegisterLink(registerMonitoringItem,
                                                 parameter.PMId + "|" + valueAttribute.Path);
                        }
                        else if (widgetMapping.Attribute == "DisplayedValue")
                        {
                            _linker.RegisterLink(registerMonitoringItem,
                                                 parameter.PMId + "|" + parameter.Path +
                                                 "|ATB#DisplayedValue");
                        }
                        else if (widgetMapping.Attribute == "DisplayedMaxValue")
                        {
                            _linker.RegisterLink(registerMonitoringItem,
                                                 parameter.PMId + "|" + parameter.Path +
                                                 "|ATB#DisplayedMaxValue");
                        }
                        else if (widgetMapping.Attribute == "DisplayedMinValue")
                        {
                            _linker.RegisterLink(registerMonitoringItem,
                                                 parameter.PMId + "|" + parameter.Path +
                                                 "|ATB#DisplayedMinValue");
                        }
                    }
                }
            }
        }
    }
}
