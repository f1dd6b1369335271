/*
 * Builds a tree of device models that mirrors a device tree, and keeps it in step with that tree.
 * It keeps a flat map from tree-element id to parameter port, and merges every device's slow and
 * fast scope settings into two capability aggregates. The constructor loads the whole hierarchy,
 * subscribes to add and remove events on every loaded node, then computes capabilities once. Each
 * structural change handled afterwards recomputes the aggregates, reloads the scope
 * configuration's parameter lists and raises OnChanged. The active scope is chosen once, on the
 * first recompute that finds a scope configuration service: Fast if any device supports it,
 * otherwise Slow.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
using ScopeCommon;
using ScopeGUI.Architecture.ScopeModel;
using ScopeGUI.Services;
using ScopeGUI.tools;

namespace ScopeGUI.Architecture
{
    /// <summary>
    /// Concrete implementation for Device parameter Service
    /// </summary>
    class DeviceParameterService : IDeviceParameterService
    {
        #region private Fields
        /// <summary>
        /// Only whether this attribute exists on a newly added child is checked; its value is never
        /// read. A child without it gets no model.
        /// </summary>
        private const string scopeSupportedAttributePath = @"MDL#DeviceParameters|GRP#Scope|ATB#ScopeFunctionSupported";
        private readonly ServiceManager servicesManager;
        /// <summary>
        /// Keyed by tree-element id, covering the root and every loaded descendant. Dictionary.Add
        /// throws on a duplicate id, so the same id cannot be registered twice.
        /// </summary>
        private readonly Dictionary<string, IParametersManagerPort> deviceParameterTree;
        /// <summary>
        /// The constructor puts only the root here. Descendants live in the nested DeviceModels
        /// lists of their parents, so lookups below search this list and then recurse with
        /// GetSubDeviceById.
        /// </summary>
        private readonly List<IDeviceModel> deviceModels;
        private readonly IDevicesScopeCapabilities m_fastScopeCapabilities = new DevicesScopeCapabilities(ScopeType.Fast);
        private readonly IDevicesScopeCapabilities m_slowScopeCapabilities = new DevicesScopeCapabilities(ScopeType.Slow);
        private readonly IDeviceModel rootDeviceModel;
        /// <summary>
        /// Stays null until SetActiveScope runs. That happens on the first UpdateCapabilities call
        /// that finds a scope configuration, or on a direct call.
        /// </summary>
        private IDevicesScopeCapabilities m_activeScopeCapabilities;
        /// <summary>
        /// Makes the default scope choice happen only once. It also tells OnChildAdded whether a
        /// new device should copy its parent's scope type.
        /// </summary>
        private bool scopeTypeSet;
        private readonly string _ownerId;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the capabilities for all devices with Fast scope
        /// </summary>
        public IDevicesScopeCapabilities FastScopeCapabilities
        {
            get { return m_fastScopeCapabilities; }
        }

        /// <summary>
        /// Gets the capabilities for all devices with Slow scope
        /// </summary>
        public IDevicesScopeCapabilities SlowScopeCapabilities
        {
            get { return m_slowScopeCapabilities; }
        }

        /// <summary>
        /// Gets the capabilities for all devices with Active scope
        /// </summary>
        public IDevicesScopeCapabilities ActiveScopeCapabilities
        {
            get { return m_activeScopeCapabilities; }                
        }
        #endregion

        #region Public Constructor
        ///<summary>
        ///  Build ArchitectureModels using deviceTree
        ///</summary>
        public DeviceParameterService(ITreeElement deviceTree, ServiceManager servicesManager)
        {
            this.servicesManager = servicesManager;
            var kStopWatch = new Stopwatch();
            kStopWatch.Start();

            if (deviceTree == null)
                throw new ArgumentNullException("deviceTree", @"Device Tree is null");

            // The owner id comes from the tree's BrickId, not from its Id, which keys the root
            // model.
            _ownerId = deviceTree.BrickId;
            deviceModels = new List<IDeviceModel>();
            deviceParameterTree = new Dictionary<string, IParametersManagerPort>();
            var deviceParameter = deviceTree.Element as IParametersManagerPort;
            // The root is registered before its children are loaded. A descendant with the same id
            // would then make Dictionary.Add throw inside LoadFromModel.
            deviceParameterTree.Add(deviceTree.Id, deviceParameter);//Root device parameter
            rootDeviceModel = new DeviceModel(deviceTree.Id, deviceParameter, null, servicesManager);
            // The root is subscribed here and each descendant in LoadFromModel, so a change at any
            // depth reaches the same handlers.
            deviceTree.OnChildAdded += DeviceTree_OnChildAdded;

            deviceTree.OnChildRemoved += DeviceTree_OnChildRemoved;
            deviceTree.OnAllChildsRemoved += DeviceTree_OnAllChildsRemoved;
            deviceModels.Add(rootDeviceModel);
            // The hierarchy must be fully loaded before UpdateCapabilities, or the aggregates and
            // the default scope choice would ignore the sub-devices.
            LoadFromModel(deviceTree, rootDeviceModel, servicesManager);
            UpdateCapabilities();
        }

        #endregion

        #region IDeviceParameterService methods

        /// <summary>
        /// Gets the root device model object
        /// </summary>
        /// <returns>Root Device Model object</returns>
        public IDeviceModel RootDeviceModel
        {
            get { return rootDeviceModel; }
        }

        /// <summary>
        /// Gets the List of device models included in current device hierarchy
        /// </summary>
        /// <returns>List of device models</returns>
        public List<IDeviceModel> DeviceModels
        {
            get { return deviceModels; }
        }

        /// <summary>
        /// Gets the dictionary containing the device-parameter tree connection
        /// </summary>
        /// <returns>Dictionary of device-parametertree</returns>
        public Dictionary<string, IParametersManagerPort> DeviceParameterTreeCollection
        {
            get { return deviceParameterTree; }
        }

        /// <summary>
        /// Returns the parameter for a given attribute path and Device Id
        /// </summary>
        /// <param name="parameterPath">Attribute Path</param>
        /// <param name="deviceName">Device Id</param>
        /// <typeparam name="T">Expecting Type T of parameter</typeparam>
        /// <returns>The parameter or null if wrong</returns>
        public IParameter GetParameter<T>(string parameterPath, string deviceName)
        {
            // The search compares against the dictionary keys, which are full tree-element ids
            // rather than the DeviceModel.DeviceName suffix. The result is null when no key
            // matches or the element is not an IParameter.
            IParameter parameter = null;
            foreach (var device in deviceParameterTree)
            {
                if (device.Key.Equals(deviceName))
                {
                    parameter = device.Value.GetElement(parameterPath) as IParameter;
                    break;
                }
            }
            return parameter;
        }

        /// <summary>
        /// Raised only by the tree-event handlers below, and only after they changed the model and
        /// recomputed capabilities.
        /// </summary>
        public event Changed OnChanged;
        public string OwnerId { get { return _ownerId; } }
        #endregion

        #region Private Methods

        /// <summary>
        /// Sets the capabilities by adding the model settings for each device found in the model
        /// </summary>
        public void UpdateCapabilities()
        {
            // Both aggregates are cleared so the merge starts from scratch.
            // GetDeviceModelCapabilities relies on IsReseted to tell the first contributing device
            // from later ones.
            m_slowScopeCapabilities.ResetAll();
            m_fastScopeCapabilities.ResetAll();

            // Each top-level model is walked recursively, so every device in the hierarchy
            // contributes.
            foreach (var deviceModel in deviceModels)
            {
                GetDeviceAndSubDevicesModelCapabilities(deviceModel);
            }

            var config = servicesManager.GetService<IScopeConfiguration>();
            // Without a configuration service, the reload and the default scope choice are
            // skipped. Because scopeTypeSet stays false, the default is chosen on a later call
            // instead.
            if (config != null)
            {
                config.SlowScope.Capture.ReloadParameterList(ScopeType.Slow);
                config.SlowScope.SettingsData.ReloadParameterList(ScopeType.Slow);
                foreach (var channelInfo in config.SlowScope.Channels)
                {
                    // Channels that have no parameter path assigned are not reloaded.
                    if (!string.IsNullOrEmpty(channelInfo.ParameterPath))
                        channelInfo.ReloadParameterList(ScopeType.Slow);
                }
                config.SlowScope.Triggers.ReloadParameterList(ScopeType.Slow);

                config.FastScope.Capture.ReloadParameterList(ScopeType.Fast);
                config.FastScope.SettingsData.ReloadParameterList(ScopeType.Fast);
                foreach (var channelInfo in config.FastScope.Channels)
                {
                    if (!string.IsNullOrEmpty(channelInfo.ParameterPath))
                        channelInfo.ReloadParameterList(ScopeType.Fast);
                }
                config.FastScope.Triggers.ReloadParameterList(ScopeType.Fast);


                //Set default Scope Type
                if (!scopeTypeSet)
                {
                    scopeTypeSet = true;
                    if (FastScopeCapabilities.ScopeTypeSupported)
                    {
                        SetActiveScope(ScopeType.Fast);
                        // The configuration's active type is kept in line with the capabilities
                        // this service exposes as active.
                        config.ActiveScopeType = ScopeType.Fast;
                    }
                    else
                    {
                        SetActiveScope(ScopeType.Slow);
                        config.ActiveScopeType = ScopeType.Slow;
                    }
                }
            }
        }

        /// <summary>
        ///  Loads device-parameter model subscribing via proxy scope features and also alter proxies
        /// </summary>
        /// <param name="iTreeElement">Tree element to be loaded</param>
        /// <param name="parentDevice">Parent device model for the loaded children</param>
        /// <param name="serviceManager">Services manager for getting required services</param>
        private void LoadFromModel(ITreeElement iTreeElement, IDeviceModel parentDevice, ServiceManager serviceManager)
        {
            // Depth-first walk. Each child gets a model, event subscriptions, a place in its
            // parent's list and a dictionary entry. Unlike OnChildAdded, there is no
            // scope-supported attribute check here and no AddToUsedDevices call.
            foreach (var treeElement in iTreeElement.GetChilds())
            {
                var parameters = treeElement.Value.Element as IParametersManagerPort;
                var device = new DeviceModel(treeElement.Value.Id, parameters, parentDevice, serviceManager);

                treeElement.Value.OnChildAdded += DeviceTree_OnChildAdded;
                treeElement.Value.OnChildRemoved += DeviceTree_OnChildRemoved;
                treeElement.Value.OnAllChildsRemoved += DeviceTree_OnAllChildsRemoved;
                parentDevice.DeviceModels.Add(device);
                deviceParameterTree.Add(treeElement.Value.Id, parameters);
                // Recursion only goes into nodes that have children, so leaves end the walk.
                if (treeElement.Value.GetChilds().Count > 0)
                {
                    LoadFromModel(treeElement.Value, device, servicesManager);
                }
            }
        }

        /// <summary>
        /// Finds the removed child among the top-level models or anywhere below them, and handles
        /// only the first match.
        /// </summary>
        void DeviceTree_OnChildRemoved(ITreeElement parent, string childId)
        {
            bool found = false;
            foreach (var deviceModel in deviceModels)
            {
                if (string.Equals(deviceModel.Id, childId))
                {
                    // Removing from the list being enumerated is safe only because the loop breaks
                    // right after.
                    deviceModels.Remove(deviceModel);
                    deviceParameterTree.Remove(deviceModel.Id);
                    found = true;
                    break;
                }
                var subDev = deviceModel.GetSubDeviceById(childId);
                if (subDev != null)
                {
                    // The subtree's ids are unregistered before the node itself is detached from
                    // its parent. The configuration is then told about the node's DeviceName, the
                    // text after the id's last comma.
                    RemoveSubDevicesModels(subDev);
                    subDev.Parent.DeviceModels.Remove(subDev);
                    deviceParameterTree.Remove(subDev.Id);
                    found = true;
                    servicesManager.GetService<IScopeConfiguration>().
                        RemovedFromUsedDevices(subDev.DeviceName);
                    break;
                }
            }
            // Recomputing and notifying happen only when a model matched, so events for untracked
            // nodes are ignored.
            if (found)
            {
                UpdateCapabilities();
                if (OnChanged != null)
                    OnChanged(this);
            }
        }

        void DeviceTree_OnChildAdded(ITreeElement parent, string childId)
        {
            // A null child id means the parent's own data changed rather than a child being added.
            // The parent model is reloaded instead.
            if (childId == null)
            {
                UpdateDataForParentNode(parent);
                return;
            }
            bool found = false;
            var treeElement = parent.GetChild(childId);
            var parameters = treeElement.Element as IParametersManagerPort;
            IDeviceModel actualParent = null;
            // The parent model is located with the same two-level search used for removals.
            foreach (var deviceModel in deviceModels)
            {
                if (string.Equals(deviceModel.Id, parent.Id))
                {
                    actualParent = deviceModel;
                    break;
                }
                var subDev = deviceModel.GetSubDeviceById(parent.Id);
                if (subDev != null)
                {
                    actualParent = subDev;
                    break;
                }
            }
            // A new model needs both a known parent model and a parameter port. Otherwise nothing
            // changes and no event is raised.
            if (actualParent != null && parameters!=null)
            {
                var attribute =
                    parameters.GetElement(scopeSupportedAttributePath) as IExtendedAttribute;
                // Children lacking the scope-supported attribute are ignored entirely, including
                // their own later add and remove events.
                if (attribute != null)
                {
                    var device = new DeviceModel(treeElement.Id, parameters, actualParent, servicesManager);
                    servicesManager.GetService<IScopeConfiguration>().AddToUsedDevices(device.DeviceName);
                    treeElement.OnChildAdded += DeviceTree_OnChildAdded;
                    treeElement.OnChildRemoved += DeviceTree_OnChildRemoved;
                    treeElement.OnAllChildsRemoved += DeviceTree_OnAllChildsRemoved;
                    actualParent.DeviceModels.Add(device);
                    // A new device only copies its parent's scope type once a default has been
                    // chosen. Before that, SetActiveScope pushes the type to the whole tree.
                    if (scopeTypeSet)
                        device.ActiveScopeType = actualParent.ActiveScopeType;
                    // Add throws if this id is already registered, after the model has already
                    // been attached to its parent.
                    deviceParameterTree.Add(treeElement.Id, parameters);
                    found = true;
                }
            }
            if (found)
            {
                UpdateCapabilities();
                if (OnChanged != null)
                    OnChanged(this);
            }
        }

        /// <summary>
        /// Finds the model for the changed node and reloads its scope settings only if the earlier
        /// load did not complete. A load is incomplete when no scope configuration service existed
        /// at the time.
        /// </summary>
        private void UpdateDataForParentNode(ITreeElement treeElement)
        {
            foreach (DeviceModel devModel in deviceModels)
            {
                var model = string.Equals(devModel.Id, treeElement.Id)
                                ? devModel
                                : ((IDeviceModel)devModel).GetSubDeviceById(treeElement.Id) as DeviceModel;
                if (model != null)
                {
                    if (!model.ModelLoaded)
                    {
                        model.LoadFromModel(treeElement.Element as IParametersManagerPort, servicesManager);
                    }
                    // Capabilities are recomputed and OnChanged raised on the first match, even
                    // when the model was already loaded.
                    UpdateCapabilities();
                    if (OnChanged != null)
                        OnChanged(this);
                    break;
                }
            }
        }

        /// <summary>
        /// Clears every descendant of the matching node but keeps the node itself and its
        /// dictionary entry.
        /// </summary>
        void DeviceTree_OnAllChildsRemoved(ITreeElement parent)
        {
            bool found = false;
            foreach (var deviceModel in deviceModels)
            {
                if (string.Equals(deviceModel.Id, parent.Id))
                {
                    RemoveSubDevicesModels(deviceModel);
                    found = true;
                    break;
                }
                var subDev = deviceModel.GetSubDeviceById(parent.Id);
                if (subDev != null)
                {
                    RemoveSubDevicesModels(subDev);
                    found = true;
                    break;
                }
            }
            if (found)
            {
                UpdateCapabilities();
                if (OnChanged != null)
                    OnChanged(this);
            }
        }

        /// <summary>
        /// Post-order walk: each child's subtree is unregistered before the child's own id. The
        /// list is cleared only after the loop, because clearing it while enumerating would throw.
        /// </summary>
        private void RemoveSubDevicesModels(IDeviceModel parentDevModel)
        {
            foreach (var deviceModel in parentDevModel.DeviceModels)
            {
                RemoveSubDevicesModels(deviceModel);
                deviceParameterTree.Remove(deviceModel.Id);
            }
            parentDevModel.DeviceModels.Clear();
        }

        /// <summary>
        /// Gets the capabilities for scope type to be provided by the device or its sub-devices.
        /// </summary>
        /// <param name="devModel">Selected device model</param>
        private void GetDeviceAndSubDevicesModelCapabilities(IDeviceModel devModel)
        {
            // A device whose settings for a scope type are null adds nothing to that aggregate,
            // but its children are still visited.
            if (devModel.SlowScopeSettings != null)
            {
                GetDeviceModelCapabilities(m_slowScopeCapabilities, devModel.SlowScopeSettings);
            }

            if (devModel.FastScopeSettings != null)
            {
                GetDeviceModelCapabilities(m_fastScopeCapabilities, devModel.FastScopeSettings);
            }

            foreach (var model in devModel.DeviceModels)
            {
                GetDeviceAndSubDevicesModelCapabilities(model);
            }
        }

        /// <summary>
        /// Only devices that support the scope type contribute. The first one seeds every value.
        /// Later ones combine with it: remaining time is AND-ed, capture, force trigger and trigger
        /// disable are OR-ed, channel and capture maxima take the minimum, setting counts add up,
        /// and lists are intersected.
        /// </summary>
        public void GetDeviceModelCapabilities(IDevicesScopeCapabilities scopeCapabilities, ScopeSettings scopeSettings)
        {
            if (scopeSettings.ScopeTypeSupported)
            {
                scopeCapabilities.ScopeTypeSupported = true;
                // Seeding copies this device's values as they are. The lists rely on the reset
                // having emptied them, since AddRange appends.
                if (scopeCapabilities.IsReseted)
                {
                    scopeCapabilities.RemainingTimeSupported = scopeSettings.RemainingTimeSupported;
                    scopeCapabilities.RemainingTimeUnit = scopeSettings.RemainingTimeUnit;
                    scopeCapabilities.MaxSupportedChannels = scopeSettings.Channels.MaxChannels;
                    scopeCapabilities.SupportedDurations.AddRange(scopeSettings.Channels.SupportedDurations);
                    scopeCapabilities.SupportedPresetRates.AddRange(scopeSettings.Channels.SupportedPresets);
                    scopeCapabilities.SupportedRdc.AddRange(scopeSettings.Channels.SupportedRateDurationCompatibilities);
                    scopeCapabilities.SupportedRates.AddRange(scopeSettings.Channels.SupportedRates);
                    scopeCapabilities.MaxSupportedSettings = scopeSettings.ConfigurableParameters.Count;
                    scopeCapabilities.CaptureDataSupported = scopeSettings.DataCapture.DataCaptureSupported;
                    scopeCapabilities.MaxSupportedCapturedData = scopeSettings.DataCapture.MaxDataCapture;
                    scopeCapabilities.ForceTriggerSupported = scopeSettings.Triggers.IsForceTriggerSupported;
                    scopeCapabilities.TriggerDisableSupported = scopeSettings.Triggers.IsTriggerDisableSupported;
                    scopeCapabilities.MultiTriggerSupported = scopeSettings.Triggers.MultiConditionSupported;
                    scopeCapabilities.SupportedTriggerConditions.AddRange(scopeSettings.Triggers.SupportedConditions);
                    scopeCapabilities.SupportedTriggerDelays.AddRange(scopeSettings.Triggers.SupportedDelays);
                    scopeCapabilities.SupportedTriggerFilters.AddRange(scopeSettings.Triggers.SupportedFilters);
                    scopeCapabilities.SupportedTriggerModes.AddRange(scopeSettings.Triggers.SupportedModes);
                    scopeCapabilities.SupportedTriggerTypes.AddRange(scopeSettings.Triggers.SupportedTypes);
                    // Marks the aggregate as seeded so every later device takes the combining
                    // branch.
                    scopeCapabilities.IsReseted = false;
                }
                else
                {
                    // One device without remaining-time support turns it off for the aggregate,
                    // for example true && false gives false.
                    scopeCapabilities.RemainingTimeSupported = scopeCapabilities.RemainingTimeSupported &&
                                                               scopeSettings.RemainingTimeSupported;
                    if (scopeCapabilities.RemainingTimeSupported)
                    {
                        // Remaining time stays on only while all devices report the same unit. A
                        // device reporting a different unit clears both the unit and the flag.
                        if (scopeCapabilities.RemainingTimeUnit == null)
                        {
                            scopeCapabilities.RemainingTimeUnit = scopeSettings.RemainingTimeUnit;
                        }
                        else if (scopeCapabilities.RemainingTimeUnit != scopeSettings.RemainingTimeUnit)
                        {
                            scopeCapabilities.RemainingTimeUnit = null;
                            scopeCapabilities.RemainingTimeSupported = false;
                        }
                    }
                    else
                        scopeCapabilities.RemainingTimeUnit = null;
                    // The aggregate can only use as many channels as the most limited device, for
                    // example Math.Min(8, 4) gives 4.
                    scopeCapabilities.MaxSupportedChannels = Math.Min(scopeCapabilities.MaxSupportedChannels,
                                                                      scopeSettings.Channels.MaxChannels);

                    //Must only get Sampling-Rate-Duration compatibility that excludes all others
                    var supportedDurations =
                        CalculateObjectListIntersection(scopeCapabilities.SupportedDurations,
                                                        scopeSettings.Channels.SupportedDurations);
                    // The intersection is built into a new list first, because clearing the
                    // aggregate list before computing it would empty the source.
                    scopeCapabilities.SupportedDurations.Clear();
                    scopeCapabilities.SupportedDurations.AddRange(supportedDurations);

                    var supPresets = CalculateObjectListIntersection(scopeCapabilities.SupportedPresetRates,
                                                                     scopeSettings.Channels.SupportedPresets);
                    scopeCapabilities.SupportedPresetRates.Clear();
                    scopeCapabilities.SupportedPresetRates.AddRange(supPresets);

                    var suppRateDurCompatis =
                        CalculateObjectListIntersection(scopeCapabilities.SupportedRdc,
                                                        scopeSettings.Channels.
                                                            SupportedRateDurationCompatibilities);
                    scopeCapabilities.SupportedRdc.Clear();
                    scopeCapabilities.SupportedRdc.AddRange(suppRateDurCompatis);

                    var suppRates = CalculateObjectListIntersection(scopeCapabilities.SupportedRates,
                                                                    scopeSettings.Channels.SupportedRates);
                    scopeCapabilities.SupportedRates.Clear();
                    scopeCapabilities.SupportedRates.AddRange(suppRates);

                    // Configurable parameters add up across devices, for example 3 + 5 gives 8.
                    scopeCapabilities.MaxSupportedSettings += scopeSettings.ConfigurableParameters.Count;

                    scopeCapabilities.CaptureDataSupported = scopeCapabilities.CaptureDataSupported ||
                                                             scopeSettings.DataCapture.DataCaptureSupported;
                    // The minimum is taken only over devices that report capture support, so
                    // devices without it do not lower the maximum.
                    if (scopeSettings.DataCapture.DataCaptureSupported)
                        scopeCapabilities.MaxSupportedCapturedData = Math.Min(scopeCapabilities.MaxSupportedCapturedData,
                                                                              scopeSettings.DataCapture.
                                                                                  MaxDataCapture);

                    scopeCapabilities.ForceTriggerSupported = scopeCapabilities.ForceTriggerSupported ||
                                                              scopeSettings.Triggers.IsForceTriggerSupported;
                    scopeCapabilities.TriggerDisableSupported = scopeCapabilities.TriggerDisableSupported ||
                                                                scopeSettings.Triggers.IsTriggerDisableSupported;

                    var suppTriggerConds =
                        CalculateObjectListIntersection(scopeCapabilities.SupportedTriggerConditions,
                                                        scopeSettings.Triggers.SupportedConditions);
                    scopeCapabilities.SupportedTriggerConditions.Clear();
                    scopeCapabilities.SupportedTriggerConditions.AddRange(suppTriggerConds);

                    var suppTriggerDelays =
                        CalculateObjectListIntersection(scopeCapabilities.SupportedTriggerDelays,
                                                        scopeSettings.Triggers.SupportedDelays);
                    scopeCapabilities.SupportedTriggerDelays.Clear();
                    scopeCapabilities.SupportedTriggerDelays.AddRange(suppTriggerDelays);

                    var suppTriggerFilters =
                        CalculateObjectListIntersection(scopeCapabilities.SupportedTriggerFilters,
                                                        scopeSettings.Triggers.SupportedFilters);
                    scopeCapabilities.SupportedTriggerFilters.Clear();
                    scopeCapabilities.SupportedTriggerFilters.AddRange(suppTriggerFilters);

                    var suppTriggerModes =
                        CalculateObjectListIntersection(scopeCapabilities.SupportedTriggerModes,
                                                        scopeSettings.Triggers.SupportedModes);
                    scopeCapabilities.SupportedTriggerModes.Clear();
                    scopeCapabilities.SupportedTriggerModes.AddRange(suppTriggerModes);

                    var suppTriggerTypes =
                        CalculateObjectListIntersection(scopeCapabilities.SupportedTriggerTypes,
                                                        scopeSettings.Triggers.SupportedTypes);
                    scopeCapabilities.SupportedTriggerTypes.Clear();
                    scopeCapabilities.SupportedTriggerTypes.AddRange(suppTriggerTypes);
                }
            }
        }

        /// <summary>
        /// Compares every pair with Equals and keeps the order of list1. An item is added once per
        /// equal entry in list2, so list1 [A] with list2 [A, A] gives [A, A]. An empty input gives
        /// an empty result.
        /// </summary>
        private static List<T> CalculateObjectListIntersection<T>(List<T> list1, List<T> list2)
        {
            var resultList = new List<T>();
            foreach (var item in list1)
            {
                foreach (var item2 in list2)
                {
                    if (item.Equals(item2))
                    {
                        resultList.Add(item);
                    }
                }
            }
            return resultList;
        }

        /// <summary>
        /// Values other than Fast and Slow leave the active capabilities unchanged but are still
        /// pushed to the models.
        /// </summary>
        public void SetActiveScope(ScopeType scopeType)
        {
            if (scopeType == ScopeType.Fast)
            {
                m_activeScopeCapabilities = m_fastScopeCapabilities;
            }
            else if (scopeType == ScopeType.Slow)
            {
                m_activeScopeCapabilities = m_slowScopeCapabilities;
            }
            foreach (var model in deviceModels)
            {
                // Setting the type on each top-level model reaches every descendant, because the
                // DeviceModel setter passes it down recursively.
                model.ActiveScopeType = scopeType;
            }
        }

        
        #endregion
    }
}
