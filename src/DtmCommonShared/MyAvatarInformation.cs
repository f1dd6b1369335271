using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DtmCommonShared
{
    /// <summary>
    /// MyAvatarInformation class will have all the descriptions of the functional groups.
    /// </summary>
    [Serializable]
    public class MyAvatarInformation
    {
        /// <summary>
        /// Gets or Sets description functional group
        /// </summary>
        public Description Description { get; set; }

        /// <summary>
        /// Gets or Sets Characteristics functional group
        /// </summary>
        public Characteristics Characteristics { get; set; }
    }

    /// <summary>
    /// Description class
    /// </summary>
    public class Description
    {
        /// <summary>
        /// Description Constructor
        /// </summary>
        public Description()
        {
            this.ParameterControlInfos = new List<Common.ParameterControlInfo>();
        }
        /// <summary>
        /// Gets or Sets Type
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Gets or Sets PanelId
        /// </summary>
        public string PanelId { get; set; }

        /// <summary>
        /// Gets or Sets parameter control infos
        /// </summary>
        public IList<Common.ParameterControlInfo> ParameterControlInfos { get; set; }
    }

    /// <summary>
    /// Characteristics class
    /// </summary>
    public class Characteristics
    {
        /// <summary>
        /// Gets or Sets Type
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Gets or Sets PanelId
        /// </summary>
        public string PanelId { get; set; }

        /// <summary>
        /// Gets or Sets DeviceModuleInfo
        /// </summary>
        public List<DeviceModule> DeviceModuleInfo { get; set; }
    }

    /// <summary>
    /// DeviceModule class
    /// </summary>
    public class DeviceModule
    {
        /// <summary>
        /// Device Module
        /// </summary>
        public DeviceModule()
        {
            this.ParameterControlInfos = new List<Common.ParameterControlInfo>();
        }
        /// <summary>
        /// Gets or Sets device module name
        /// </summary>
        public string ModuleName { get; set; }

        /// <summary>
        /// Gets or Sets device module image path
        /// </summary>
        public string ModuleImagePath { get; set; }

        /// <summary>
        /// Gets or Sets device module position
        /// </summary>
        public int ModulePosition { get; set; }

        /// <summary>
        /// Gets or Sets parameter control infos
        /// </summary>
        public IList<Common.ParameterControlInfo> ParameterControlInfos { get; set; }

        /// <summary>
        /// ModuleID
        /// </summary>
        public string PmID { get; set; }

        /// <summary>
        /// IsOptionalDevice
        /// </summary>
        public bool IsOptionalDevice { get; set; }


        /// <summary>
        /// IsPvDevice
        /// </summary>
        public bool IsPvDevice { get; set; }

        /// <summary>
        /// SlotId
        /// </summary>
        public string SlotId { get; set; }
    }

    /// <summary>
    /// AvatarModule class
    /// </summary>
    public class AvatarModule
    {
        /// <summary>
        /// AvatarModule
        /// </summary>
        public AvatarModule()
        {
            this.DeviceModules = new List<DeviceModule>();
        }
        /// <summary>
        /// Gets or Sets OwnerID. This is same as pmid
        /// </summary>
        public string OwnerId { get; set; }

        /// <summary>
        /// Gets or Sets AvatarPosition
        /// </summary>
        public int AvatarPosition { get; set; }

        /// <summary>
        /// Gets or Sets DeviceCount
        /// </summary>
        public int DeviceCount { get; set; }

        /// <summary>
        /// Get or Sets DeviceModule
        /// </summary>
        public IList<DeviceModule> DeviceModules { get; set; }       
    }
}
