#region
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
using ScopeCommon;
using ScopeGUI.Services;
#endregion


namespace ScopeGUI.Architecture
{
    /// <summary>
    /// Delegate for changed.
    /// </summary>
    /// <param name="sender">sender object.</param>
    public delegate void Changed(object sender);

    /// <summary>
    /// Interface for deviceModel.
    /// </summary>
    public interface IDeviceModel 
    {
        /// <summary>
        /// Gets or sets ActiveScopeType.
        /// </summary>
        ScopeType ActiveScopeType { get; set; }

        /// <summary>
        /// Gets or sets FastScopeSettings.
        /// </summary>
        ScopeSettings FastScopeSettings { get; set; }

        /// <summary>
        /// Gets or sets SlowScopeSettings.
        /// </summary>
        ScopeSettings SlowScopeSettings { get; set; }

        /// <summary>
        /// Gets ActiveScopeSettings.
        /// </summary>
        ScopeSettings ActiveScopeSettings { get; }
        
        /// <summary>
        /// Gets DeviceModels.
        /// </summary>
        List<IDeviceModel> DeviceModels { get; }

        /// <summary>
        /// Gets Id.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets or sets Parent.
        /// </summary>
        IDeviceModel Parent { get; set; }

        /// <summary>
        /// Gets DeviceName.
        /// </summary>
        string DeviceName { get; }

        /// <summary>
        /// Gets DeviceLabel.
        /// </summary>
        string DeviceLabel { get; }

        /// <summary>
        /// Gets subDeviceById.
        /// </summary>
        /// <param name="subDeviceId">subDeviceId.</param>
        /// <returns>DeviceModel.</returns>
        IDeviceModel GetSubDeviceById(string subDeviceId);

        /// <summary>
        /// Load the deviceModel.
        /// </summary>
        /// <param name="deviceParameterProvider">The device parameter provider.</param>
        /// <param name="servicesManager">The servicesManager.</param>
        /// <returns>True if the model is loaded.</returns>
        bool LoadFromModel(IParametersManagerPort deviceParameterProvider, ServiceManager servicesManager);
    }
    
    /// <summary>
    /// Interface for deviceParameterService.
    /// </summary>
    public interface IDeviceParameterService
    {
        /// <summary>
        /// Gets the root deviceModel.
        /// </summary>
        IDeviceModel RootDeviceModel { get; }
        
        /// <summary>
        /// Gets DeviceModels.
        /// </summary>
        List<IDeviceModel> DeviceModels { get; }

        /// <summary>
        /// Gets DeviceParameterTreeCollection.
        /// </summary>
        Dictionary<string, IParametersManagerPort> DeviceParameterTreeCollection { get; }
        
        /// <summary>
        /// Gets parameter by id.
        /// </summary>
        /// <typeparam name="T">T.</typeparam>
        /// <param name="parameterPath">The parameter path.</param>
        /// <param name="deviceName">The target device name.</param>
        /// <returns>Parameter info.</returns>
        IParameter GetParameter<T>(string parameterPath, string deviceName);

        /// <summary>
        /// Gets FastScopeCapabilities.
        /// </summary>
        IDevicesScopeCapabilities FastScopeCapabilities { get; }

        /// <summary>
        /// Gets SlowScopeCapabilities.
        /// </summary>
        IDevicesScopeCapabilities SlowScopeCapabilities { get; }

        /// <summary>
        /// Gets ActiveScopeCapabilities.
        /// </summary>
        IDevicesScopeCapabilities ActiveScopeCapabilities { get; }

        /// <summary>
        /// Gets the owner ID.
        /// </summary>
        String OwnerId { get; }

        /// <summary>
        /// The event when something on the service has changed.
        /// </summary>
        event Changed OnChanged;

        /// <summary>
        /// Sets active scope.
        /// </summary>
        /// <param name="scopeType">ScopeType.</param>
        void SetActiveScope(ScopeType scopeType);
    }

    /// <summary>
    /// Interface for devicesScopeCapabilities.
    /// </summary>
    public interface IDevicesScopeCapabilities
    {
        /// <summary>
        /// Gets or sets a value indicating whether full scopeType is supported.
        /// </summary>
        bool ScopeTypeSupported { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether full remainingTime is supported.
        /// </summary>
        bool RemainingTimeSupported { get; set; }

        /// <summary>
        /// Gets or sets remainingTime unit.
        /// </summary>
        string RemainingTimeUnit { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the model is reseted.
        /// </summary>
        bool IsReseted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether full capturedData is supported.
        /// </summary>
        bool CaptureDataSupported { get; set; }

        /// <summary>
        /// Gets or sets maximum supported capturedData.
        /// </summary>
        int MaxSupportedCapturedData { get; set; }

        /// <summary>
        /// Gets or sets maximum supported channel.
        /// </summary>
        int MaxSupportedChannels { get; set; }

        /// <summary>
        /// Gets or sets maximum supported setting.
        /// </summary>
        int MaxSupportedSettings { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether forceTrigger enabled.
        /// </summary>
        bool ForceTriggerSupported { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether triggerDisable enabled.
        /// </summary>
        bool TriggerDisableSupported { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether multipleTrigger enabled.
        /// </summary>
        bool MultiTriggerSupported { get; set; }
        
        /// <summary>
        /// Gets supportedTimeDuration.
        /// </summary>
        List<RateDuration> SupportedDurations { get; }

        /// <summary>
        /// Gets supportedRates.
        /// </summary>
        List<RateDuration> SupportedRates { get; }

        /// <summary>
        /// Gets supportedRates.
        /// </summary>
        List<Preset> SupportedPresetRates { get; }

        /// <summary>
        /// Gets supportedRdc.
        /// </summary>
        List<Rdc> SupportedRdc { get; }

        /// <summary>
        /// Gets supportedTriggerModes.
        /// </summary>
        List<EnumDataObject> SupportedTriggerModes { get; }

        /// <summary>
        /// Gets supportedTriggerTypes.
        /// </summary>
        List<EnumDataObject> SupportedTriggerTypes { get; }
        /// <summary>
        /// Gets supportedTriggerDelay.
        /// </summary>
        List<RateDuration> SupportedTriggerDelays { get; }

        /// <summary>
        /// Gets supportedTriggerFilter.
        /// </summary>
        List<RateDuration> SupportedTriggerFilters { get; }

        /// <summary>
        /// Gets supportedTriggerConditions.
        /// </summary>
        List<EnumDataObject> SupportedTriggerConditions { get; }
        
        /// <summary>
        /// Gets ScopeType.
        /// </summary>
        ScopeType ScopeType { get; }

        /// <summary>
        /// Reset all supported capabilities.
        /// </summary>
        void ResetAll();
    }
    
    /// <summary>
    /// Interface for parameterModelAware.
    /// </summary>
    public interface IParameterModelAware
    {
        /// <summary>
        /// Load from model.
        /// </summary>
        /// <param name="parametersManagerPort">The parameters Manager Port.</param>
        /// <param name="servicesManager">The services Manager.</param>
        /// <returns>True if the parameter is loaded.</returns>
        bool LoadFromModel(IParametersManagerPort parametersManagerPort, ServiceManager servicesManager);
    }
}
