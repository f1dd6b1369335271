using System.Collections.Generic;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.ElementsProvider;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Model;
using System.IO;
using System;
using System.Xml;
using System.Xml.Serialization;
using DtmCommonShared.Common;

namespace DtmCommonShared
{
    /// <summary>
    /// avatar class to serlaize 
    /// </summary>
    [Serializable]
    public class Avatar
    {
        public Avatar()
        {
            Devices = new List<Devices>();
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public string ImagePath { get; set; }
        public string Width { get; set; }
        public string InputByteCount { get; set; }
        public string EnergyConsumption { get; set; }
        public bool IsCustomAvatar { get; set; }
        public string CustomAvatarID { get; set; }
        public string CustomAvatarLocation { get; set; }

        [XmlArrayItem("Device")]
        public List<Devices> Devices { get; set; }

        [XmlAttribute("id")]
        public string id { get; set; }

        [XmlAttribute("type")]
        public string type { get; set; }

        [XmlAttribute("isEnabled")]
        public string isEnabled { get; set; }

        [XmlAttribute("avatarType")]
        public string avatarType { get; set; }

        public object CreateObjectCopy()
        {
            return this.MemberwiseClone();
        }
    }

    /// <summary>
    /// label and soutput value linked for devices of avatar
    /// </summary>
    [Serializable]
    public class AvatarDeviceStatus
    {
        public string Label { get; set; }
        public State State { get; set; }
    }

    /// <summary>
    /// avatar collection class to serlaize 
    /// </summary>
    [Serializable]
    public class AvatarInformationCollection
    {
        public AvatarInformationCollection()
        {
            AvatarInformation = new List<Avatar>();
        }

        [XmlArray("AvatarInformation")]
        [XmlArrayItem("Avatar")]
        public List<Avatar> AvatarInformation { get; set; }
    }

    /// <summary>
    /// avatar information for deserialized avatar list which is read from XML for avatar selector
    /// </summary>
    public class AvatarInformation : IAccessible
    {
        /// <summary>
        /// id under which the avatar information is registered in the ElementsProvider
        /// </summary>
        public const string elementId = "AvatarInformation";

        public AvatarInformation()
        {
            AvatarNameAttributes = new Dictionary<string, IAttribute>();
            DeviceNameAttributes = new Dictionary<string, IAttribute>();
        }

        // parameters
        public Dictionary<string, IAttribute> AvatarNameAttributes { get; set; }
        public Dictionary<string, IAttribute> DeviceNameAttributes { get; set; }
    }

    /// <summary>
    /// AvatarTopology to store topology information for serialization
    /// </summary>
    public class AvatarTopology : IAccessible
    {
        public AvatarTopology()
        {
            Avatars = new List<AvatarInfo>();
            IoDevices = new List<AvatarDevice>();
            VimLinkedAvatars = new List<AvatarInfo>();
            Devices = new List<AvatarDevice>();
            LastPowerDevicePostion = 1;
            LastIODevicePostion = 1;
            SafetyTopology = new SafetyTopology() { SafeGroupList = new List<SafetyGroup>() };
            UnparentedChildDevice = new List<AvatarDevice>();

        }

        /// <summary>
        /// Values the island device answers.
        /// </summary>
        public enum AvatarTopologyConstants : ushort
        {
            /// <summary>
            /// Exclusive reservation status of a device not reserved, or reserved by another PC.
            /// </summary>
            DeviceReservationId = 0xFFFF
        }

        public ushort? ReservationId { get; set; }
        public bool NeedUpdate { get; set; }
        /// <summary>
        /// list of avatars in topology
        /// </summary>
        public List<AvatarInfo> Avatars { get; set; }
        public List<AvatarDevice> IoDevices { get; set; }
        public List<AvatarDevice> Devices { get; set; }
        public ushort LastPowerDevicePostion { get; set; }

        public ushort LastIODevicePostion { get; set; }

        public List<AvatarInfo> VimLinkedAvatars { get; set; }

        public SafetyTopology SafetyTopology { get; set; }

        public Dictionary<string, ushort> UnitIDMapping
        {
            get;
            set;
        }

        public List<AvatarDevice> UnparentedChildDevice
        {
            get;
            set;
        }

        /// <summary>
        /// Update unit id mapping dictionary parameter path to unit id it's using APP Layer
        /// DeviceModule are using DeviceModule1 ~ DeviceModule15 in ALADDIN parameter bricks
        /// using unitID as their postinion so the DeviceModule1 will placed in position 1 (unitId = 0)
        /// </summary>
        public void UpdateUnitIdMapping()
        {
            UnitIDMapping = new Dictionary<string, ushort>();

            string aladinParameterBrickPath = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";

            // for power/safety device information updating

            foreach (AvatarInfo avatarInfo in Avatars)
            {
                if ("DEV#Drive".Equals(avatarInfo.SlotId))
                {
                    UnitIDMapping.Add(string.Format(aladinParameterBrickPath, avatarInfo.SlotId), 255);
                }

                else
                {
                    ushort avatarUnitId = (ushort)(avatarInfo.Position - 1);

                    UnitIDMapping.Add(string.Format(aladinParameterBrickPath, avatarInfo.SlotId), avatarUnitId);

                    // generate the device unit id from avatar postion
                    foreach (AvatarDevice deviceInfo in avatarInfo.Devices)
                    {
                        avatarUnitId = (ushort)(100 + deviceInfo.Position - 1);
                        UnitIDMapping[string.Format(aladinParameterBrickPath, deviceInfo.SlotId)] = avatarUnitId;
                    }

                    if (avatarInfo.SimEnabled)
                    {
                        int simUnitID = 100 + avatarInfo.SimLocation - 1;

                        if (!string.IsNullOrEmpty(avatarInfo.SIMID))
                        {
                            string simKey = string.Format(aladinParameterBrickPath, avatarInfo.SIMID);
                            UnitIDMapping[simKey] = (ushort)simUnitID;
                        }
                    }
                }
            }

            // fix the VIM unit id
            if (VimLinkedAvatars.Count > 0)
            {
                int vimPosition = IoDevices.Count + 2;
                ushort vimUnitId = (ushort)(100 + vimPosition - 1);
                UnitIDMapping.Add(string.Format(aladinParameterBrickPath, "DEV#Drive$DEV#Slot0"), vimUnitId);
            }

            // Drive Device Text is loading properly but Device are in blank should consider this when avatarInfo list count = 1
            // this is happending for avatar layout parameter updating because we didn't have avatar layout
            if (Avatars.Count == 1 && Devices.Count > 1)
            {
                foreach (AvatarDevice deviceInfo in Devices)
                {
                    if (!(deviceInfo.SlotId == "DEV#Drive"))
                    {
                        ushort avatarUnitId = (ushort)(100 + deviceInfo.Position - 1);
                        UnitIDMapping[string.Format(aladinParameterBrickPath, deviceInfo.SlotId)] = avatarUnitId;
                    }
                }
            }
        }
    }

    /// <summary>
    /// AvatarInfo
    /// </summary>
    public class AvatarInfo : IComparable<AvatarInfo>
    {
        public AvatarInfo()
        {
            Devices = new List<AvatarDevice>();
        }

        /// <summary>
        /// id of the avatar
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// unique id of the avatar
        /// </summary>
        public string SlotId { get; set; }

        /// <summary>
        /// type of the avatar
        /// </summary>
        public AvatarType Type { get; set; }

        /// <summary>
        /// position of the avtar
        /// </summary>
        public ushort Position { get; set; }

        /// <summary>
        /// devices available for the avatar
        /// </summary>
        public List<AvatarDevice> Devices { get; set; }


        /// <summary>
        /// need update
        /// </summary>
        public bool NeedUpdate { get; set; }

        /// <summary>
        /// flag to check the hardware has changed due to model change
        /// </summary>
        public bool NewAvatar { get; set; }

        public int CompareTo(AvatarInfo other)
        {
            if (this.Position > other.Position)
            {
                return 1;
            }
            if (this.Position < other.Position)
            {
                return -1;
            }
            return 0;
        }

        public bool VimEnabled { get; set; }

        public bool SimEnabled { get; set; }

        public string SIMID { get; set; }

        public bool SimLinked { get; set; }

        public int GroupId { get; set; }

        public int SimLocation { get; set; }

        public string ParentSlotId { get; set; }

        /// <summary>
        /// Flag indicating the CustomAvatar or not
        /// </summary>
        public bool IsCustomAvatar { get; set; }
        
        /// <summary>
        /// Custom Avatar ID in Store
        /// </summary>
        public string CustomAvatarID { get; set; }
    }

    /// <summary>
    /// AvatarInfoEx holds more detail of avatar information like graph layout and parameters location
    /// it use the postions and other information like layout and parameter data which was create during avatar selection
    /// </summary>
    public class AvatarInfoEx : AvatarInfo
    {
        public AvatarInfoEx()
        {
            Devices = new List<AvatarDevice>();
        }

        /// <summary>
        /// devices of the avatar context
        /// </summary>
        public new List<AvatarDevice> Devices { get; set; }

        /// <summary>
        /// graphic setting file name
        /// </summary>
        public string SettingFile { get; set; }

        /// <summary>
        /// avatar input parameter location
        /// </summary>
        public string ParametersXml { get; set; }

        /// <summary>
        /// seat island parameter 
        /// </summary>
        public string IslandParametersXml { get; set; }

        /// <summary>
        /// Setting File Data
        /// </summary>
        public byte[] SettingFileData { get; set; }
    }

    public class AvatarDevice
    {
        /// <summary>
        /// dtm dboard id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// position of the avatar device
        /// </summary>
        public ushort Position { get; set; }

        /// <summary>
        /// type of the avatar device
        /// </summary>
        public DeviceType Type { get; set; }

        /// <summary>
        /// unique id of the avatar device
        /// </summary>
        public string SlotId { set; get; }

        /// <summary>
        /// unique id of the parent of the avatar device
        /// </summary>
        public string ParentSlotId { set; get; }

        public bool IsOptionalDevice { get; set; }

        public bool IsPvDevice { get; set; }

        /// <summary>
        /// Device Reference
        /// </summary>
        public string Reference { set; get; }

        /// <summary>
        /// Device Name
        /// </summary>
        public string Tag { set; get; }
        public List<DevicePort> DevicePort { get; set; }
    }

    public class DevicePort
    {
        public string DevicePortName { get; set; }
        public string AvatarPortName { get; set; }
        public string AvatarPortLabel { get; set; }
    }

    public class SafetyTopology
    {
        public List<SafetyGroup> SafeGroupList { get; set; }
    }


    public class SafetyGroup
    {
        public SafetyGroup()
        {
            SafetyModules = new List<AvatarInfo>();
        }

        /// <summary>
        /// Group ID
        /// </summary>
        public int GroupID { get; set; }

        public List<AvatarInfo> SafetyModules;

        /// <summary>
        /// Linked Avatar Info
        /// </summary>
        public AvatarInfo LinkedAvatarInfo { get; set; }

        /// <summary>
        /// SIM Power Module
        /// </summary>
        public string SimPMId { get; set; }

        /// <summary>
        /// SIM Position
        /// </summary>
        public int SimPosition { get; set; }

        /// <summary>
        /// Compare the module position
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(SafetyGroup other)
        {
            if (SimPosition > other.SimPosition)
            {
                return 1;
            }
            if (SimPosition < other.SimPosition)
            {
                return -1;
            }
            return 0;
        }
    }

    #region Property Page Parameters Data
    /// <summary>
    /// AvatarListViewPropertyData
    /// </summary>
    public class AvatarListViewPropertyData
    {
        public AvatarListViewPanelSetting AvatarListViewScreenPanelConfiguration { get; set; }
        public object ConfigurationPMPort { get; set; }
        public object DataSourcePMPort { get; set; }
    }

    #endregion

    #region AvatarListViewScreenPanelConfiguration
    [Serializable]
    public sealed class AvatarListViewPanelSetting : ICloneable
    {
        public string OwnerId { get; set; }
        public Dictionary<string, AvatarListViewLinkSetting> AvatarListViewLinkSettings { get; set; }

        public AvatarListViewPanelSetting(string ownerId)
        {
            OwnerId = ownerId;
            AvatarListViewLinkSettings = new Dictionary<string, AvatarListViewLinkSetting>();
        }

        public object Clone()
        {
            var clone = MemberwiseClone() as AvatarListViewPanelSetting;
            if (clone != null)
            {
                clone.AvatarListViewLinkSettings = Utilities.CloneDictionaryCloningValues(AvatarListViewLinkSettings);
            }
            return clone;
        }
    }

    [Serializable]
    public sealed class AvatarListViewLinkSetting : ICloneable
    {
        /// <summary>
        /// GUID of the owner client.
        /// </summary>
        public string ClientOwnerId { get; set; }

        /// <summary>
        /// Combination of the Client GUID and the instance Tag.
        /// </summary>
        public string Id { get; set; }

        public string DataSourceId { get; set; }
        public string DataSourceLabelAttrValue { get; set; }

        public string PanelId { get; set; }
        public string NodeId { get; set; }

        public AvatarNode AvatarNode { get; set; }
        #region ICloneable Members

        public object Clone()
        {
            var clone = MemberwiseClone() as AvatarListViewLinkSetting;
            if (clone != null)
            {
                clone.AvatarNode = this.AvatarNode != null ? this.AvatarNode.Clone() as AvatarNode : null;
            }
            return clone;
        }
        #endregion
    }

    [Serializable]
    public sealed class AvatarNode : ICloneable
    {
        public AvatarNode(string nodeId)
        {
            Id = nodeId;
            Selectable = true;
        }
        public string Id { get; set; }
        public string SettingFile { get; set; }
        public ushort Position { get; set; }
        public bool Selectable { get; set; }
        public bool Selected { get; set; }
        public bool Visibility { get; set; }
        public bool DragAllowed { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string BitmapFile { get; set; }
        public bool CanDelete { get; set; }
        public bool CanDrag { get; set; }
        public string Status { get; set; }

        #region ICloneable Members

        public object Clone()
        {
            return MemberwiseClone();
        }
        #endregion
    }
    #endregion

    public class NodeElements
    {
        public string OwnerId { get; set; }
        public string Element { get; set; }
        public string NodeId { get; set; }
        public object AvatarNameAttribute { get; set; }
        public object DescriptionAttribute { get; set; }
    }

    [Serializable]
    public class BillOfMaterial
    {
        public string Position { get; set; }
        public string Designation { get; set; }
        public string NameTag { get; set; }
        public string Reference { get; set; }
        public string DeviceImagePath { get; set; }
        public string SafetyGroup { get; set; }
        public string AvatarLocation { get; set; }
        public string SlotId { get; set; }
        public bool IsAccessory { get; set; }

        public string Width { get; set; }
        public string HeatDissipation { get; set; }
        public string EnergyConsumption { get; set; }
        public string Weight { get; set; }
    }
}
