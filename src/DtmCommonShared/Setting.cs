using System;
using System.Collections.Generic;

namespace DtmCommonShared
{
    /// <summary>
    /// Setting information class
    /// This class is used when passing the protection information to MMI services from other SW
    /// </summary>
    [Serializable]
    public class SettingsInformation
    {
        /// <summary>
        /// Gets or sets / Analog input output.
        /// </summary>
        public ProtectionGroup AnalogIOConfiguration { get; set; }

        /// <summary>
        /// Gets or sets thermal protection.
        /// </summary>
        public ProtectionGroup ThermalProtection { get; set; }

        /// <summary>
        /// Gets or sets load protection.
        /// </summary>
        public ProtectionGroup LoadProtection { get; set; }

        /// <summary>
        /// Gets or sets /ElectricalProtection.
        /// </summary>
        public ProtectionGroup ElectricalProtection { get; set; }

        /// <summary>
        /// Gets or sets /Automatic settings
        /// </summary>
        public ProtectionGroup AutomaticReset { get; set; }

        /// <summary>
        /// Gets or sets /General settings.
        /// </summary>
        public ProtectionGroup GeneralSettings { get; set; }

        /// <summary>
        /// Gets or sets /Predictive alarms.
        /// </summary>
        public ProtectionGroup PredictiveAlarms { get; set; }


    }

    /// <summary>
    /// Protection group class
    /// </summary>
    public class ProtectionGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProtectionGroup"/> class.
        /// </summary>
        public ProtectionGroup()
        {
            isEnabled = true;
            ProtectionGroups = new List<ProtectionGroup>();
        }
        /// <summary>
        /// Gets or sets /protection name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets protection id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether /is vigi protection group enable.
        /// </summary>
        public bool isEnabled { get; set; }

        /// <summary>
        /// Gets or sets protection group.
        /// </summary>
        public List<ProtectionGroup> ProtectionGroups { get; set; }

        /// <summary>
        /// Gets or sets a list of parameter configuration
        /// </summary>
        public IList<Common.ParameterControlInfo> ParameterControlInfos { get; set; }

    }


    /// <summary>
    /// Diagnostic information class
    /// </summary>
    [Serializable]
    public class DiagInfo
    {
        /// <summary>
        /// Gets or sets name of diag tab
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a list of DiagGroupInfo
        /// </summary>
        public List<DiagGroupInfo> DiagGroupInfoList { get; set; }

        /// <summary>
        /// Diag Constructor
        /// </summary>
        public DiagInfo()
        {
            DiagGroupInfoList = new List<DiagGroupInfo>();
        }
    }

    /// <summary>
    /// DiagGroupInfo class
    /// </summary>
    public class DiagGroupInfo
    {

        /// <summary>
        /// Gets or sets panel id
        /// </summary>
        public string PanelId { get; set; }

        /// <summary>
        /// Gets or sets group id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets group name
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// DiagDeviceStatus class
    /// </summary>
    public class DiagDeviceStatus : DiagGroupInfo
    {
        /// <summary>
        /// Diagnostics Device Status
        /// </summary>
        public DiagDeviceStatus()
        {
            ParameterControlInfos = new List<Common.ParameterControlInfo>();
        }
        /// <summary>
        /// Parameter Control infos
        /// </summary>
        public List<Common.ParameterControlInfo> ParameterControlInfos { get; set; }
    }

    /// <summary>
    /// DiagDeviceIdentification class
    /// </summary>
    public class DiagDeviceIdentification : DiagGroupInfo
    {
        /// <summary>
        /// Diagnostics Device Identification
        /// </summary>
        public DiagDeviceIdentification()
        {
            ParameterControlInfos = new List<Common.ParameterControlInfo>();
        }

        /// <summary>
        /// Parameter Control infos
        /// </summary>
        public IList<Common.ParameterControlInfo> ParameterControlInfos { get; set; }
    }

    /// <summary>
    /// DiagDeviceAsset class
    /// </summary>
    public class DiagDeviceAsset : DiagGroupInfo
    {
        /// <summary>
        /// Diagnostics Device Asset
        /// </summary>
        public DiagDeviceAsset()
        {
            ParameterControlInfos = new List<Common.ParameterControlInfo>();
        }


        /// <summary>
        /// Parameter Control infos
        /// </summary>
        public IList<Common.ParameterControlInfo> ParameterControlInfos { get; set; }
    }

}
