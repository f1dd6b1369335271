using System;
using System.Collections.Generic;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
using ScopeCommon;
using ScopeGUI.Architecture.ScopeModel;
using ScopeGUI.Services;

namespace ScopeGUI.Architecture
{
    /// <summary>
    /// Contains the model information for the device and its subdevices
    /// </summary>
    public class DeviceModel : IDeviceModel, IParameterModelAware
    {
        #region Private Fields

        private readonly List<IDeviceModel> deviceModels;

        private ScopeType activeScopeType;
        private ScopeSettings fastScopeSettings;
        private readonly string id;
        private readonly string deviceName;
        private IDeviceModel parent;
        private ScopeSettings slowScopeSettings;
        private readonly string deviceLabel;
        private bool _modelLoaded;
        #endregion

        #region Public Constructor

        /// <summary>
        /// Creates a DeviceModel object and loads the Scope Model Information
        /// </summary>
        /// <param name="devId">UUID for the device</param>
        /// <param name="deviceParameter">Device tree where device was loaded from</param>
        /// <param name="parent">Parent device for current device</param>
        /// <param name="servicesManager">Services manager for getting required services</param>
        public DeviceModel(string devId, IParametersManagerPort deviceParameter, IDeviceModel parent, ServiceManager servicesManager)
        {
            deviceModels = new List<IDeviceModel>();
            this.parent = parent;
            id = devId;
            var lastCommaIndex = devId.LastIndexOf(',');
            var devname = devId.Substring(lastCommaIndex + 1);
            string label = null;
            if (lastCommaIndex == 0)
            {
                label = devname;
            }
            else if (lastCommaIndex > 0)
            {
                label = devId.Substring(0, lastCommaIndex);
            }
            deviceName = devname;
            deviceLabel = label;
            LoadFromModel(deviceParameter, servicesManager); //Load the contents of the device
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the active scope type
        /// </summary>
        public ScopeType ActiveScopeType
        {
            get { return activeScopeType; }
            set
            {
                activeScopeType = value;
                foreach (var deviceModel in deviceModels)
                {
                    ChangeScopeType(deviceModel);
                }
            }
        }

        /// <summary>
        /// Gets or sets settings for fast scope
        /// </summary>
        public ScopeSettings FastScopeSettings
        {
            get { return fastScopeSettings; }
            set { fastScopeSettings = value; }
        }

        /// <summary>
        /// Gets or sets settings for slow scope
        /// </summary>
        public ScopeSettings SlowScopeSettings
        {
            get { return slowScopeSettings; }
            set { slowScopeSettings = value; }
        }

        /// <summary>
        /// Gets the scope settings corresponding to the active scope
        /// </summary>
        public ScopeSettings ActiveScopeSettings
        {
            get { return (ActiveScopeType != ScopeType.Slow ? fastScopeSettings : slowScopeSettings); }
        }

        /// <summary>
        /// Gets the list of subdevices for current device
        /// </summary>
        public List<IDeviceModel> DeviceModels
        {
            get { return deviceModels; }
        }
        

        /// <summary>
        /// Gets the name of current device
        /// </summary>
        public string DeviceName
        {
            get { return deviceName; }
        }

        /// <summary>
        /// Gets the label for current device
        /// </summary>
        public string DeviceLabel
        {
            get { return deviceLabel; }
        }

        /// <summary>
        /// Gets the Id of current device
        /// </summary>
        public string Id
        {
            get { return id; }
        }

        /// <summary>
        /// Gets or sets the parent device
        /// </summary>
        public IDeviceModel Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns subdevice for a given id
        /// </summary>
        /// <param name="subDeviceId">sub device Id</param>
        /// <returns>The sub device or null if not found</returns>
        public IDeviceModel GetSubDeviceById(string subDeviceId)
        {
            IDeviceModel foundDevice = null;
            foreach (var device in DeviceModels)
            {
                if (device.Id == subDeviceId)
                {
                    foundDevice = device;
                    break;
                }
                else
                {
                    foundDevice = device.GetSubDeviceById(subDeviceId);
                    if (foundDevice != null)
                        break;
                }
            }
            return foundDevice;
        }

        /// <summary>
        /// Returns true if model is loaded
        /// </summary>
        public bool ModelLoaded
        {
            get { return _modelLoaded; }
        }
        /// <summary>
        /// Loads the contents from the Architecture Model to the model classes
        /// </summary>
        /// <param name="deviceParameterProvider">Device tree where device was loaded from</param>
        /// <param name="servicesManager">Services manager for getting required services</param>
        public bool LoadFromModel(IParametersManagerPort deviceParameterProvider, ServiceManager servicesManager)
        {
            //Load Information for Slow Scope
            
            SlowScopeSettings = new ScopeSettings(ScopeType.Slow, deviceParameterProvider, deviceName, servicesManager);

            //Load Information for Fast Scope
            FastScopeSettings = new ScopeSettings(ScopeType.Fast, deviceParameterProvider, deviceName, servicesManager);

            //Check if the model has been loaded correctly
            //If there is no scope configuration available it means the model hasn't been loaded
            if (servicesManager.GetService<IScopeConfiguration>() != null)
                _modelLoaded = true;
            return _modelLoaded;
        }
        #endregion

        #region Private Methods

        private void ChangeScopeType(IDeviceModel parentDevice)
        {
            parentDevice.ActiveScopeType = activeScopeType;
            foreach (var deviceModel in parentDevice.DeviceModels)
            {
                ChangeScopeType(deviceModel);
            }
        }
        #endregion
    }

    /// <summary>
    /// Contain Information for the Capturing for a device and scope type
    /// </summary>
    public class CaptureSettings : IParameterModelAware
    {
        #region Private Constants

        private const string _CaptureDataSupported = "CaptureDataSupported";
        private const string _GrpFastCaptureParameters = "FastSupportedCaptureDataParameters";
        private const string _GrpSlowCaptureParameters = "SlowSupportedCaptureDataParameters";
        private const string _MaxCaptureDataSupported = "MaxCaptureDataSupported";

        #endregion

        #region Private Fields

        private readonly IList<IParameterInfo> captureDataParameters;
        private readonly string deviceName;
        private readonly ScopeType scopeType;

        private int dataCaptureCount;
        private bool dataCaptureSupported;
        private DeviceScopeAttributeMapping scopeMapping;

        #endregion

        #region Public Constructor

        /// <summary>
        /// Create a CaptureSettings object for given scope type and device
        /// </summary>
        /// <param name="scopeType">Scope type</param>
        /// <param name="deviceName">Device Name</param>
        /// <param name="scopeMapping">Mapping object</param>
        public CaptureSettings(ScopeType scopeType, string deviceName, DeviceScopeAttributeMapping scopeMapping)
        {
            if (string.IsNullOrEmpty(deviceName))
                throw new ArgumentNullException("deviceName");
            if (scopeMapping == null)
                throw new ArgumentNullException("scopeMapping");

            this.scopeType = scopeType;
            this.deviceName = deviceName;
            this.scopeMapping = scopeMapping;
            this.captureDataParameters = new List<IParameterInfo>();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the list of Capture Data Parameters
        /// </summary>
        public IList<IParameterInfo> CaptureDataParameters
        {
            get { return captureDataParameters; }
        }

        /// <summary>
        /// Loads the capture settings of the device: supported flag, maximum count and the parameters that can be captured.
        /// </summary>
        public bool LoadFromModel(IParametersManagerPort parametersManagerPort, ServiceManager servicesManager)
        {
            var group = Utility._GetGroupFromModel(parametersManagerPort, scopeType == ScopeType.Slow ? _GrpSlowCaptureParameters : _GrpFastCaptureParameters);
            if (group == null)
            {
                return false;
            }

            IAttribute supported = group.GetAttribute(_CaptureDataSupported);
            dataCaptureSupported = supported != null && supported.AsBoolean();
            IAttribute maxCount = group.GetAttribute(_MaxCaptureDataSupported);
            dataCaptureCount = maxCount != null ? int.Parse(maxCount.AsString()) : 0;
            Utility._AddParameterInfosFromGroup(captureDataParameters, group, deviceName, scopeMapping, (id, parameter) => new CaptureDataParameterInfo(id, parameter, scopeMapping));
            return true;
        }

        /// <summary>
        /// Gets or sets the maximum number of capture data
        /// </summary>
        public int MaxDataCapture
        {
            get { return dataCaptureCount; }
            set { dataCaptureCount = value; }
        }

        /// <summary>
        /// Gets Capture Data Support Status
        /// </summary>
        public bool DataCaptureSupported
        {
            get { return dataCaptureSupported; }
            set { dataCaptureSupported = value; }
        }

        #endregion
    }

    /// <summary>
    /// Contains Information for channels
    /// </summary>
    public class ChannelSettings : IParameterModelAware
    {
        #region Private Constants

        private const string _GrpFastChannelParameters = "FastSupportedChannelParameters";
        private const string _GrpFastDuration = "FastDurations";
        private const string _GrpFastPresets = "FastPresets";
        private const string _GrpFastRate = "FastRates";
        private const string _GrpFastRateDuration = "FastRateDurationCompatibilities";
        private const string _GrpFastSampling = "FastSampling";
        private const string _GrpSlowChannelParameters = "SlowSupportedChannelParameters";
        private const string _GrpSlowDuration = "SlowDurations";
        private const string _GrpSlowPresets = "SlowPresets";
        private const string _GrpSlowRate = "SlowRates";
        private const string _GrpSlowRateDuration = "SlowRateDurationCompatibilities";
        private const string _GrpSlowSampling = "SlowSampling";
        private const string _MaxSupportedChannels = "MaxSupportedChannels";
        private const string _Rate = "Rate";
        private const string _Value = "ScopeValue";

        #endregion

        #region Private Fields

        private readonly IList<IParameterInfo> channelParameters;
        private readonly string deviceName;
        private readonly ScopeType scopeType;

        private readonly List<RateDuration> supportedDurations;
        private readonly List<Preset> supportedPresets;
        private readonly List<Rdc> supportedRateDurationCompatibilities;
        private readonly List<RateDuration> supportedRates;
        private int maxChannels;
        private DeviceScopeAttributeMapping scopeMapping;

        #endregion

        #region Public Constructor

        /// <summary>
        /// Create a ChannelSettings object for given scope type and device
        /// </summary>
        /// <param name="scopeType">Scope type</param>
        /// <param name="deviceName">Device Name</param>
        /// <param name="scopeMapping">Mapping object</param>
        public ChannelSettings(ScopeType scopeType, string deviceName, DeviceScopeAttributeMapping scopeMapping)
        {
            if (string.IsNullOrEmpty(deviceName))
                throw new ArgumentNullException("deviceName");

            this.scopeType = scopeType;
            this.deviceName = deviceName;
            this.scopeMapping = scopeMapping;
            channelParameters = new List<IParameterInfo>();
            supportedDurations = new List<RateDuration>();
            supportedPresets = new List<Preset>();
            supportedRateDurationCompatibilities = new List<Rdc>();
            supportedRates = new List<RateDuration>();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the list of Channel parameters for scope type
        /// </summary>
        public IList<IParameterInfo> ChannelParameters
        {
            get { return channelParameters; }
        }

        /// <summary>
        /// Gets the list of supported durations for current scope type
        /// </summary>
        public List<RateDuration> SupportedDurations
        {
            get { return supportedDurations; }
        }

        /// <summary>
        /// Gets the list of supported Preset rates for current scope type
        /// </summary>
        public List<Preset> SupportedPresets
        {
            get { return supportedPresets; }
        }

        /// <summary>
        /// Gets the list of supported rates for current scope type
        /// </summary>
        public List<RateDuration> SupportedRates
        {
            get { return supportedRates; }
        }

        /// <summary>
        /// Gest the list of supported Rate-Duration Compatibilities
        /// </summary>
        public List<Rdc> SupportedRateDurationCompatibilities
        {
            get { return supportedRateDurationCompatibilities; }
        }

        /// <summary>
        /// Gets the max channels supported
        /// </summary>
        public int MaxChannels
        {
            get { return maxChannels; }
        }

        /// <summary>
        /// Loads the channel settings of the device: channel parameters, rates, durations, presets, rate/duration
        /// compatibilities and maximum number of channels.
        /// </summary>
        public bool LoadFromModel(IParametersManagerPort parametersManagerPort, ServiceManager servicesManager)
        {
            bool slow = scopeType == ScopeType.Slow;
            var parametersGroup = Utility._GetGroupFromModel(parametersManagerPort, slow ? _GrpSlowChannelParameters : _GrpFastChannelParameters);
            if (parametersGroup == null)
            {
                return false;
            }

            Utility._AddParameterInfosFromGroup(channelParameters, parametersGroup, deviceName, scopeMapping, (id, parameter) => new ChannelParameterInfo(id, parameter, scopeMapping));
            supportedRates.AddRange(Utility._GetRateDurationsFromGroup(Utility._GetGroupFromModel(parametersManagerPort, slow ? _GrpSlowRate : _GrpFastRate)));
            supportedDurations.AddRange(Utility._GetRateDurationsFromGroup(Utility._GetGroupFromModel(parametersManagerPort, slow ? _GrpSlowDuration : _GrpFastDuration)));

            var presetsGroup = Utility._GetGroupFromModel(parametersManagerPort, slow ? _GrpSlowPresets : _GrpFastPresets);
            if (presetsGroup != null)
            {
                foreach (var preset in presetsGroup.GetSubgroups())
                {
                    supportedPresets.Add(Utility.GetPresetFromGroup(preset));
                }
            }

            var compatibilitiesGroup = Utility._GetGroupFromModel(parametersManagerPort, slow ? _GrpSlowRateDuration : _GrpFastRateDuration);
            if (compatibilitiesGroup != null)
            {
                foreach (var compatibility in compatibilitiesGroup.GetSubgroups())
                {
                    RateDuration rate = null;
                    var durations = new List<RateDuration>();
                    foreach (var item in compatibility.GetSubgroups())
                    {
                        if (item.Id.Contains(_Rate))
                        {
                            rate = Utility.GetRateDurationFromGroup(item);
                        }
                        else
                        {
                            durations.Add(Utility.GetRateDurationFromGroup(item));
                        }
                    }
                    supportedRateDurationCompatibilities.Add(new Rdc(rate, durations));
                }
            }

            var samplingGroup = Utility._GetGroupFromModel(parametersManagerPort, slow ? _GrpSlowSampling : _GrpFastSampling);
            IAttribute max = samplingGroup != null ? samplingGroup.GetAttribute(_MaxSupportedChannels) : null;
            maxChannels = max != null ? int.Parse(max.AsString()) : 0;
            return true;
        }

        #endregion
    }
}
