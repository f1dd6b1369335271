using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace RENLAVO.SysDev.System
{
    /// <summary>
    /// ExportLoaderData by asking SubDevice
    /// </summary>
    [DefaultService(true)]
    public class ExportLoaderData : SynchronousService
    {
        private const string _ServiceID = "ExportLoaderData";

        // these service Ids should be same with their Provider Services
        //  LoaderService.cs => internal class GetLoaderData : InputService
        //  PeerServiceProvider.cs => public class ExportLoaderData : SynchronousService (same as this class)
        //  ScopeSynchroService.cs => public void NotifyAsynchronousServiceExecutionFinished()
        private const string _SubDevice_ExportLoaderData = "ExportDeviceLoaderData";
        private const string _Device_GetProtocolID = "LoaderGetProtocolID";
        private const string _GetExportData = "GetDataToExport";

        private readonly IDeviceBrick systemDevice;

        /// <summary>
        /// All data are filling in XML format, to be exported to file and/or to MLC203.
        /// Format example:
        /// <?xml version="1.0" encoding="utf-8"?>
        /// <n1:SystemConfigurationFile SystemCfgTransferMode=”MLC203” xmlns:n1="http://schemas.vendor.example/ML/configuration/1.0" xsi:schemaLocation="http://schemas.vendor.example/ML/configuration/1.0 LoaderConfig.xsd" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance">
        ///     <Device DeviceSlot="0.0" DeviceID="************">
        ///         <DeviceCompatibilityData>MinCode=”4.14” MaxCode=”4.20”</DeviceCompatibilityData>
        ///         <ConfigurationSlot ConfigurationSlotID="**************">
        ///             <CfgFile DataSize="**" CfgFileID="**">
        ///                 <Data>encode string with base64</Data>
        ///             </CfgFile>
        ///         </ConfigurationSlot>
        ///         <Device DeviceSlot="0.1" DeviceID="*******">
        ///             <DeviceCompatibilityData>MinCode=”4.14” MaxCode=”4.20”</DeviceCompatibilityData>
        ///             <ConfigurationSlot ConfigurationSlotID="***********">
        ///                 <CfgFile DataSize="**" CfgFileID="**">
        ///                     <Data>encode string with base64</Data>
        ///                 </CfgFile>
        ///             </ConfigurationSlot>
        ///         </Device>
        ///     </Device>
        /// </n1:SystemConfigurationFile>
        /// </summary>
        protected const string _XmlFormatVersion = "http://schemas.vendor.example/ML/configuration/1.0";
        protected const string _XmlFormatVersionNamespace = "n1";

        // File Tag
        private const string _SystemConfigFile = "SystemConfigurationFile";

        /// <summary>
        /// specify the transfer mode to MLC203, Values: “Ethernet”, “Lonworks”, “Modbus”, “MLC203”.
        /// </summary>
        private const string _SystemConfigFileAttribute_TransferMode = "SystemCfgTransferMode";
        private const string _SystemConfigFileComment = "SystemConfigurationFilecomment";

        // Device Tag
        private const string _DeviceNode = "Device";

        // Device Attribute "Device Slot":
        // The Device slot is used in case of several SCL device connected to a same loader device
        // slot is undefined for the master device.
        // • Master device is identified by the slot number 0.
        // • Loader Device and its sub-device is identified by the slot number 0.
        // • Slot for sub-devices is identified by a number separated with a dot - [MasterSlot].[DeviceSlot].
        // • Projected device is detected in the system environment by loader device created its component.
        private const string _DeviceNodeAttribute_DeviceSlot = "DeviceSlot";

        // Device AttributeDeviceID can be found in following file of each device.
        // @ Client\dd_fdt\devices\EtherNetIP_devices\Generic_Ethernet_IP_Device_EtherNetIP\*.xml
        // (XPath: //fdt:ProductCode [fdt:DeviceIdentification/@versionNumber = "" and fdt:DeviceIdentification/@revisionNumber = ""])
        // @ PEER Device Selection window
        private const string _DeviceNodeAttribute_DeviceID = "DeviceID";

        /// <summary>
        /// MasterCodeVersion range
        /// e.g. <MinCode=”2.01” MaxCode=”4.20”>
        /// </summary>
        private const string _DeviceCompatibilityData = "DeviceCompatibilityData";

        // Configuration Tag
        private const string _DeviceConfigurationSlot = "ConfigurationSlot";
        private const string _DeviceConfigurationSlotAttribute_SlotID = "ConfigurationSlotID";

        // Files Tag
        private const string _ConfigFile = "CfgFile";
        private const string _ConfigFileAttribute_DataSize = "DataSize";
        private const string _ConfigFileAttribute_FileID = "CfgFileID";
        private const string _ConfigFile_Data = "Data";

        /// <summary>constructor
        /// serviceName => should be the class name
        /// </summary>
        public ExportLoaderData(IArchitectureElement serviceOwner)
            : base(_ServiceID, serviceOwner)
        {
            systemDevice = (IDeviceBrick)serviceOwner;
        }

        /// <summary>
        /// main process code
        /// </summary>
        protected override object[] DoExecute(params object[] arguments)
        {
            bool retval = true;

            StringBuilder sb = new StringBuilder();
            XmlWriter writer = Tools.Xml.Writing.CreateXmlWriter(false, true, sb);

            // Without declaration make file, MLC203 show error message "Device Open Error"
            // get device protocol ID
            // <prefix:Variant dataType="ascii">
            //    <prefix:StringData string="9B076729-4786-4306-9F53-6F9D35F04398"/>
            // </prefix:Variant>
            object[] result = systemDevice.ExecuteSynchronousDeviceService(_Device_GetProtocolID);
            WriteConfigFileHeader(writer, _XmlFormatVersion, result[0] as string);

            // Configuration File Data Format:
            // <Device DeviceSlot="0.0" DeviceID="************">
            //     <DeviceCompatibilityData>MinCode=”3.00” MaxCode=””</DeviceCompatibilityData>
            //     <ConfigurationSlot ConfigurationSlotID="**************">
            //         <CfgFile DataSize="**" CfgFileID="**">
            //             <Data>encode string with base64</Data>
            //         </CfgFile>
            //     </ConfigurationSlot>      
            //     <Device DeviceSlot="0.1" DeviceID="*******">
            //         <DeviceCompatibilityData>MinCode=”3.00” MaxCode=””</DeviceCompatibilityData>
            //         <ConfigurationSlot ConfigurationSlotID="***********">
            //             <CfgFile DataSize="**" CfgFileID="**">
            //                 <Data>encode string with base64</Data>
            //             </CfgFile>
            //         </ConfigurationSlot>
            //     </Device>
            // </n1:SystemConfigurationFile>
            DeviceStructure ds = (DeviceStructure)this.systemDevice.ExecuteSynchronousDeviceService(_GetExportData)[0];
            WriteDeviceNode(writer, _XmlFormatVersion, ds);

            Tools.Xml.Writing.CloseBuffer(writer);

            return new object[] { retval, sb.ToString() };
        }

        /// <summary>write Config File Header
        /// </summary>
        protected void WriteConfigFileHeader(XmlWriter writer, string version, string transfertMode)
        {
            writer.WriteStartDocument();

            writer.WriteStartElement(_XmlFormatVersionNamespace, _SystemConfigFile, _XmlFormatVersion);

            writer.WriteAttributeString(_SystemConfigFileAttribute_TransferMode, transfertMode);
            writer.WriteAttributeString("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance", _XmlFormatVersion + " LoaderConfig.xsd");
        }   // end WriteConfigFileHeader

        /// <summary>write top level COnfigFile comment
        /// </summary>
        protected void WriteConfigFileComment(XmlWriter writer, string version, string comment)
        {
            writer.WriteElementString(_SystemConfigFileComment, comment);
        }   // end WriteConfigFileComment

        /// <summary>write config Node
        /// </summary>
        protected void WriteDeviceNode(XmlWriter writer, string version, DeviceStructure ds)
        {
            // Needed for recursive DeviceData creation
            this.StartWritingDeviceNode(writer, _XmlFormatVersion, ds);

            this.WriteCompatibilityData(writer, _XmlFormatVersion, ds.CompatibilityData);

            foreach (LoaderConfigWrapper lcWrapper in ds.Configuration)
            {
                this.StartWritingConfigNode(writer, _XmlFormatVersion, lcWrapper.ConfigName);

                foreach (KeyValuePair<string, string> kvp in lcWrapper.ConfigFiles)
                {
                    this.WriteFileNode(writer, _XmlFormatVersion, kvp.Key, kvp.Value);
                }

                writer.WriteEndElement();       // ConfigurationSlot
            }

            foreach (DeviceStructure sd in ds.SubDevices)
            {
                this.WriteDeviceNode(writer, _XmlFormatVersion, sd);
            }

            writer.WriteEndElement();   // Device
        }

        protected void StartWritingDeviceNode(XmlWriter writer, string version, DeviceStructure ds)
        {
            writer.WriteStartElement(_DeviceNode);
            writer.WriteAttributeString(_DeviceNodeAttribute_DeviceSlot, ds.Slot);
            writer.WriteAttributeString(_DeviceNodeAttribute_DeviceID, ds.DeviceID);
        }   // end StartWritingDeviceNode

        protected void WriteCompatibilityData(XmlWriter writer, string version, string compatData)
        {
            writer.WriteElementString(_DeviceCompatibilityData, compatData);
        }   // end WriteCompatibilityData

        /// <summary>write config Node
        /// </summary>
        protected void StartWritingConfigNode(XmlWriter writer, string version, string confId)
        {
            writer.WriteStartElement(_DeviceConfigurationSlot);
            writer.WriteAttributeString(_DeviceConfigurationSlotAttribute_SlotID, confId);
        }

        /// <summary>write file node
        /// </summary>
        protected void WriteFileNode(XmlWriter writer, string version, string fileId, string fileData)
        {
            writer.WriteStartElement(_ConfigFile);
            writer.WriteAttributeString(_ConfigFileAttribute_DataSize, fileData.Length.ToString());
            writer.WriteAttributeString(_ConfigFileAttribute_FileID, fileId);
            writer.WriteElementString(_ConfigFile_Data, fileData);

            writer.WriteEndElement();
        }   // end WriteFileNode
    }   // end ExportLoaderData


    public class LoaderConfigWrapper
    {
        // Config Name
        private string configName = "";
        public string ConfigName
        {
            get { return this.configName; }
            set { this.configName = value; }
        }

        // Config Files: key=fileID, value=Data
        private Dictionary<string, string> configFiles = new Dictionary<string, string>();
        public Dictionary<string, string> ConfigFiles
        {
            get { return this.configFiles; }
            set { this.configFiles = value; }
        }
    }   // end LoaderConfigWrapper
}
