using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using System.Xml.Xsl;
using System.IO;
using ArchitectureLayer;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev;
using RENLAVO.SysDev.Architecture;
using ParametersManager.Valorizations.Model;

namespace RENLAVO.SysDev.System
{
    /// <summary>
    /// Load data saved in .psdDevice or .psdDeviceZ format and update the new device (power brick) with it.
    /// The format does not correspond to the Driv'Right ones.
    /// The result has to be compatible with any devices.
    /// </summary>
    [DefaultService(true)]
    public class ImportConversionData : SynchronousService
    {
        public const string _SetTopologyServiceId = "DeviceConversion.SetTopology";
        public const string _BeforeSystemConvertServiceId = "DeviceConversion.BeforeSystemConvert";
        public const string _SystemConvertServiceId = "DeviceConversion.SystemConvert";
        public const string _AfterSystemConvertServiceId = "DeviceConversion.AfterSystemConvert";
        public const string _ServiceId = "ImportConversionData";

        private const string _DeviceConversion = "DeviceConversion";
        private const string _TargetDTMApplicationType = "TargetDTMApplicationType";
        private const string _IdAttribute = "id";
        private const string _SourceDTMInformation = "SourceDTMInformation";

        private readonly SystemDeviceBrick systemDevice;
        private string storedData;
        private string sourceDTMId;
        private Version sourceDTMVersion;

        private Guid guidTargetApplicationType = Guid.Empty;
        
        private List<DeviceSavedPMStructure> topologyModelList = new List<DeviceSavedPMStructure>();
        private List<DeviceSavedPMStructure> deviceModelList = new List<DeviceSavedPMStructure>();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="serviceOwner"></param>
        public ImportConversionData(SystemDeviceBrick serviceOwner)
            : base(_ServiceId, serviceOwner)
        {
            systemDevice = serviceOwner;
        }

        /// <summary>
        /// Load a model from a part of the DriveWizard saved file.
        /// </summary>
        /// <param name="savedModelNode">Xml node</param>
        /// <param name="xslTransform">Xsl compiled transformation</param>
        private void LoadModelFromSavedXmlNode(XmlNode savedModelNode, XslCompiledTransform xslTransform)
        {
            StringWriter swModelResource = new StringWriter();

            xslTransform.Transform(savedModelNode, null, swModelResource);

            // Load the Model from the resource (Warning: if it already exists, it will be updated)
            systemDevice.deviceConversionPMPort.LoadModelFromResource(swModelResource.ToString(), null);
        }

        /// <summary>
        /// Load the parameter models of the different devices from the DAT file.
        /// </summary>
        private void LoadParameterModels()
        {
            topologyModelList.Clear();
            deviceModelList.Clear();

            // Load the DAT into an Xml document
            XmlDocument datDoc = new XmlDocument();
            datDoc.LoadXml(storedData);

            // Get the source DTM ID & version
            XmlNode savedDataNode = datDoc.SelectSingleNode("SavedData");
            if(savedDataNode != null)
            {
                sourceDTMId = savedDataNode.Attributes["name"].Value;
                sourceDTMVersion = new Version(savedDataNode.Attributes["version"].Value);
            }

            // Prepare the Xsl Transform for the conversion of each saved parameter model of the DAT into ParametersManager format
            XslCompiledTransform xslTransform = new XslCompiledTransform();
            kernel.GetFullAbsoluteDataPath(null, "data/DeviceConversionModule/DeviceConversionSavedDataToPM.xslt");
            xslTransform.Load(kernel.GetFullAbsoluteDataPath(null, "data/DeviceConversionModule/DeviceConversionSavedDataToPM.xslt"));

            // Extract and transform all parameter models stored in the saved file
            foreach (XmlNode savedModelNode in datDoc.SelectNodes("SavedData/ModuleData/BrickData/ParametersManagerData/ModelData"))
            {
                // Get the ModelId
                XmlAttribute modelIdAttribute = savedModelNode.Attributes["modelId"];

                if (modelIdAttribute != null)
                {
                    // The devicePath allow us to know to who each model belongs
                    // We are sure that we are into this tree structure:
                    // root\ModuleData\BrickData\ParametersManagerData\ModelData
                    // devicePath is the DeviceId (SavedData with attribute "name") + the ModuleId (ModuleData with attribute "moduleId")
                    string devicePath = savedModelNode.ParentNode.ParentNode.ParentNode.ParentNode.Attributes["name"].Value +
                        "#" + savedModelNode.ParentNode.ParentNode.ParentNode.Attributes["moduleId"].Value + "#" +
                        savedModelNode.ParentNode.ParentNode.Attributes["brickId"].Value;
                    string modelIdToBeTransformed = modelIdAttribute.Value;
                    // The Model Id based on the {DeviceId}ModelId concept for export management
                    string modelIdConverted = DeviceSavedPMStructure.InternalModelId(devicePath, modelIdToBeTransformed);

                    // Update the ModelId
                    modelIdAttribute.Value = modelIdConverted;

                    LoadModelFromSavedXmlNode(savedModelNode, xslTransform);

                    // Store values into the conversion lists
                    if (modelIdToBeTransformed == "Topology")
                    {
                        topologyModelList.Add(new DeviceSavedPMStructure(devicePath, modelIdToBeTransformed, systemDevice.deviceConversionPMPort));
                    }
                    else
                    {
                        deviceModelList.Add(new DeviceSavedPMStructure(devicePath, modelIdToBeTransformed, systemDevice.deviceConversionPMPort));
                    }
                }
            }

            // Extract and transform all parameter models saved in the saved file for the devices connected under the communication card
            foreach (XmlNode savedModelNode in datDoc.SelectNodes("SavedData/ModuleData/BrickData/DeviceData/DeviceData/ModuleData/BrickData/ParametersManagerData/ModelData"))
            {
                // Get the ModelId
                XmlAttribute modelIdAttribute = savedModelNode.Attributes["modelId"];

                if (modelIdAttribute != null)
                {
                    string devicePath = savedModelNode.ParentNode.ParentNode.ParentNode.ParentNode.Attributes["deviceId"].Value;
                    string modelIdToBeTransformed = modelIdAttribute.Value;
                    // The Model Id based on the {DeviceId}ModelId concept for export management
                    string modelIdConverted = DeviceSavedPMStructure.InternalModelId(devicePath, modelIdToBeTransformed);

                    // Update the ModelId
                    modelIdAttribute.Value = modelIdConverted;

                    LoadModelFromSavedXmlNode(savedModelNode, xslTransform);

                    // Store values into the conversion lists
                    deviceModelList.Add(new DeviceSavedPMStructure(devicePath, modelIdToBeTransformed, systemDevice.deviceConversionPMPort));
                }
            }
        }

        // Step 1
        private bool SetTopology()
        {
            bool setTopologyResult = true;

            object[] resultService = systemDevice.ExecuteSynchronousDeviceService(_SetTopologyServiceId, sourceDTMId, sourceDTMVersion, guidTargetApplicationType, topologyModelList);
            try
            {
                setTopologyResult = (bool)resultService[0];
            }
            catch
            {
                kernel.ServicesManager.NotifyError(ErrorLevel.FatalError, "Unable to launch the service '" + _SetTopologyServiceId + "': " + resultService.ToString());
                setTopologyResult = false;
            }

            return setTopologyResult;
        }
        
        // Step 2
        private bool BeforeSystemConvert()
        {
            bool result = true;

            object[] resultService = systemDevice.ExecuteSynchronousDeviceService(_BeforeSystemConvertServiceId);
            try
            {
                result = (bool)resultService[0];
            }
            catch
            {
                kernel.ServicesManager.NotifyError(ErrorLevel.FatalError, "Unable to launch the service '" + _BeforeSystemConvertServiceId + "': " + resultService.ToString());
                result = false;
            }

            return result;
        }
        
        // Step 3
        private bool SystemConvert()
        {
            bool systemConvertResult = true;

            object[] resultService = systemDevice.ExecuteSynchronousDeviceService(_SystemConvertServiceId, sourceDTMId, sourceDTMVersion, guidTargetApplicationType, deviceModelList);
            try
            {
                systemConvertResult = (bool)resultService[0];
            }
            catch
            {
                kernel.ServicesManager.NotifyError(ErrorLevel.FatalError, "Unable to launch the service '" + _SystemConvertServiceId + "': " + resultService.ToString());
                systemConvertResult = false;
            }

            return systemConvertResult;
        }

        // Step 4
        private bool AfterSystemConvert()
        {
            bool result = true;

            object[] resultService = systemDevice.ExecuteSynchronousDeviceService(_AfterSystemConvertServiceId);
            try
            {
                result = (bool)resultService[0];
            }
            catch
            {
                kernel.ServicesManager.NotifyError(ErrorLevel.FatalError, "Unable to launch the service '" + _AfterSystemConvertServiceId + "': " + resultService.ToString());
                result = false;
            }

            return result;
        }

        protected override object[] DoExecute(params object[] arguments)
        {
            bool result = true;
            string dataToImport = (string)arguments[0];

            //  1b). Decode stream arguments
            DecodeArguments(arguments);

            if (storedData != null)
            {
                // Load the System Device Conversion Module
                // This module updates ParametersManager, Connection and Communication configuration to be compliant
                // Firmware MyDrive data
                systemDevice.LoadConversionModule();

                // 2b). Load parameter models in the SystemModule PMManager
                LoadParameterModels();

                // 3. Prepare device for topology modification
                systemDevice.PrepareForEditTopology(true);

                // 4. Set brick / module topology in PMSystem
                result = SetTopology();
                if (result)
                {
                    // User validates the new topology
                    systemDevice.ApplyTopology(true);

                    // 5. Load Protocol information (BeforeSystemConvert) to prepare the runtime of devices
                    result = BeforeSystemConvert();
                    if (result)
                    {
                        // 6. Write the Firmware Chart ... depends on the loaded protocol
                        result = SystemConvert();

                        // Allow to disconnect correctly before asking the services to be unpaused
                        result = AfterSystemConvert() && result;
                    }
                }

                // Unload the System Device Conversion Module
                systemDevice.UnloadConversionModule();
            }
            else
            {
                kernel.ServicesManager.NotifyError(ErrorLevel.FatalError, "Invalid buffer format:\tBUFFER TO IMPORT: " + dataToImport);
                result = false;
            }

            return new object[] { result };
        }

        private void DecodeArguments(object[] arguments)
        {
            string dataToExport = (string)arguments[0];
            // Default values...
            storedData = null;
            guidTargetApplicationType = Guid.Empty;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(dataToExport);

                if (xmlDoc.DocumentElement != null)
                {
                    XmlNode rootNode = xmlDoc.DocumentElement;

                    if (rootNode.Name == _DeviceConversion)
                    {
                        rootNode = rootNode.FirstChild;

                        // Target DTM Application Type
                        if (rootNode != null && rootNode.Name == _TargetDTMApplicationType)
                        {
                            XmlNode id = rootNode.Attributes.GetNamedItem(_IdAttribute);
                            if (id != null)
                            {
                                guidTargetApplicationType = new Guid(id.Value);
                                Trace.WriteLine("SD::ImportConversionData Service: TargetDTMApplicationType=" + guidTargetApplicationType.ToString());
                            }

                            rootNode = rootNode.NextSibling;
                        }

                        // + Source DTM Information
                        if (rootNode != null && rootNode.Name == _SourceDTMInformation)
                        {
                            if (rootNode.FirstChild.Name == "ZippedSavedData")
                            {
                                storedData = CommonTools.IO.FilesManager.Decompress(rootNode.FirstChild.InnerText);
                            }
                            else
                            {
                                // +... SavedData root node (xml)
                                storedData = rootNode.InnerXml;
                            }
                        }
                    }
                }
            }
            catch (XmlException e)
            {
                kernel.ServicesManager.NotifyError(ErrorLevel.FatalError, e.Message + "\tBUFFER TO IMPORT: " + dataToExport);
            }
        }        
    }
    
    public class DeviceSavedPMStructure
    {
        public string DeviceId { get; private set; }
        public string ModelId { get; private set; }
        public IModel Model { get; private set; }

        public DeviceSavedPMStructure(string deviceId, string modelId, ParametersManager.Architecture.IParametersManagerPort internalPMPort)
        {
            DeviceId = deviceId;
            ModelId = modelId;

            // Get the model
            Model = internalPMPort.GetModel(InternalModelId(deviceId, modelId));
        }

        public static string InternalModelId(string deviceId, string modelId)
        {
            return "{" + deviceId + "}" + modelId;
        }
    }
}
