namespace DtmCommonShared.Common
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using System.Xml;
    using AladdinSystemServices.Common;
    using ArchitectureLayer.Architecture;
    using Ionic.Zip;
    using ParametersManager.Architecture;
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Groups;
    using ParametersManager.Valorizations.Model;
    using ParametersManager.Valorizations.Parameters;

    /// <summary>
    /// Builds the island's context, topology and summary files from the DTM's avatar topology, and reads the files and the
    /// identification the island device holds (through the CommunicationProvider, or from the local context file cache
    /// Desktop\ContextFiles\Active when the DTM configuration says not to upload from the device).
    /// </summary>
    public class ContextFileHelper
    {
        #region Constants

        /// <summary>Short name of the parameters brick of a slot</summary>
        private const string PARAMETER_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";

        /// <summary>Slot of the island avatar (S001, the bus coupler)</summary>
        private const string ISLAND_SLOT_ID = "DEV#Drive";

        /// <summary>Name of an avatar (and of the island for the island avatar)</summary>
        private const string AVATAR_NAME_PATH = "CFG#IDENTIFICATION|PRM#D67|ATB#Value";

        /// <summary>Reference and name of a device in its model, where the upload and the pre-sales import write them back</summary>
        private const string DEVICE_REFERENCE_PATH = "CFG#INFORMATION|PRM#D11|ATB#Value";
        private const string DEVICE_TAG_PATH = "CFG#INFORMATION|PRM#D498|ATB#Value";

        /// <summary>Group of the avatar parameters written to the context file</summary>
        private const string AVATAR_DESCRIPTION_GROUP = "MyAvatar.Description";

        /// <summary>Folder of the active configuration files in the device</summary>
        private const string DEVICE_CONFIG_FOLDER = "/usr/active/config/";

        /// <summary>Context file name</summary>
        private const string CONTEXT_FILE_NAME = "Context.xml";

        /// <summary>Topology file the device keeps of its physical devices</summary>
        private const string TOPOLOGY_FILE_NAME = "LocalTopology.tpl";

        /// <summary>Summary file: names and hashes of the configuration files of the device</summary>
        private const string SUMMARY_FILE_NAME = "Summary.xml";

        /// <summary>Configuration file of the island device (INSP file of the drive model)</summary>
        private const string INSP_FILE_NAME = "IPCL-NG.cfg";

        /// <summary>Version of the files declared once in a model</summary>
        private const string DEFAULT_FILE_VERSION = "V1";

        /// <summary>Unit id of the bus coupler</summary>
        private const ushort BUS_COUPLER_UNIT_ID = 0xff;

        /// <summary>Extended device identification (all objects, private ones included)</summary>
        private const byte EXTENDED_IDENTIFICATION = 0x3;

        /// <summary>Identification object: MajorMinorRevision (software version)</summary>
        private const string SOFTWARE_VERSION_OBJECT_ID = "02";

        /// <summary>Identification object: first private object, the delivery package number</summary>
        private const string DELIVERY_PACKAGE_OBJECT_ID = "80";

        #endregion

        #region Fields

        private readonly IKernel kernel;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the helper for the DTM of the given kernel.
        /// </summary>
        /// <param name="kernel">The kernel</param>
        public ContextFileHelper(IKernel kernel)
        {
            this.kernel = kernel;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the DTM configuration (registered by the upload service), null when there is none yet.
        /// </summary>
        public DtmConfiguration DtmConfiguration
        {
            get
            {
                return this.kernel != null && this.kernel.ElementsProvider.ContainsElement("DtmConfiguration")
                    ? this.kernel.ElementsProvider.GetElement<DtmConfiguration>("DtmConfiguration")
                    : null;
            }
        }

        private CommunicationProvider CommunicationProvider
        {
            get
            {
                return this.kernel != null && this.kernel.ElementsProvider.ContainsElement("CommunicationProvider")
                    ? this.kernel.ElementsProvider.GetElement<CommunicationProvider>("CommunicationProvider")
                    : null;
            }
        }

        private AvatarTopology AvatarTopology
        {
            get
            {
                return this.kernel != null && this.kernel.ElementsProvider.ContainsElement("AvatarTopology")
                    ? this.kernel.ElementsProvider.GetElement<AvatarTopology>("AvatarTopology")
                    : null;
            }
        }

        #endregion

        #region Device identification

        /// <summary>
        /// Reads the software version of the bus coupler from its device identification.
        /// </summary>
        /// <returns>The version, empty when the device does not answer</returns>
        public string GetBCSoftwareVersion()
        {
            return this.ReadIdentificationObject(SOFTWARE_VERSION_OBJECT_ID);
        }

        /// <summary>
        /// Reads the number of the software delivery package installed in the device from its device identification.
        /// </summary>
        /// <returns>The package number, empty when the device does not answer or has none</returns>
        public string GetDeliveryPackageNumberFromDevice()
        {
            return this.ReadIdentificationObject(DELIVERY_PACKAGE_OBJECT_ID);
        }

        #endregion

        #region Island

        /// <summary>
        /// Gets the island name: the name of the island avatar.
        /// </summary>
        /// <returns>The island name</returns>
        public string GetIslandName()
        {
            IModel islandModel = this.GetDeviceModel(ISLAND_SLOT_ID);
            return (islandModel?.GetChild(AVATAR_NAME_PATH) as IAttribute)?.AsString() ?? string.Empty;
        }

        /// <summary>
        /// Gets the version under which the model of the avatar declares the given file.
        /// </summary>
        /// <param name="fileName">File name (AvatarParameters, AvatarSettings)</param>
        /// <param name="avatarId">Avatar id (S001, L001, ...)</param>
        /// <returns>The version of the file</returns>
        public string GetFileVersion(string fileName, string avatarId)
        {
            string version = DEFAULT_FILE_VERSION;
            AvatarInfo avatar = this.AvatarTopology?.Avatars.Find(a => a.ID == avatarId);
            var model = this.GetDeviceModel(avatar?.SlotId) as ParametersManager.Valorizations.Model.Model;
            var versions = model?.GetDescriptor().GetFileDescriptors().Where(f => f.GetName() == fileName).Select(f => f.GetVersion()).ToList();
            if (versions != null && versions.Count > 0)
            {
                version = versions.Contains(avatarId) ? avatarId : versions[0];
            }

            return version;
        }

        /// <summary>
        /// Gets the devices of the island in the project, in island order: the devices of each avatar by position,
        /// then the devices of the topology no avatar holds.
        /// </summary>
        /// <returns>The devices</returns>
        public List<AvatarDevice> GetIslandDevices()
        {
            var devices = new List<AvatarDevice>();
            if (this.AvatarTopology != null)
            {
                foreach (AvatarInfo avatar in this.AvatarTopology.Avatars.OrderBy(a => a.Position))
                {
                    devices.AddRange((avatar as AvatarInfoEx)?.Devices ?? avatar.Devices);
                }

                devices.AddRange(this.AvatarTopology.Devices.Where(d => !devices.Contains(d)));
            }

            return devices;
        }

        /// <summary>
        /// Gets the configuration file of the island device, encoded from the INSP file of the island model.
        /// </summary>
        /// <returns>The file content, null when there is no island model or it holds no INSP file</returns>
        public byte[] CreateInspConfigFile()
        {
            var model = this.GetDeviceModel(ISLAND_SLOT_ID) as ParametersManager.Valorizations.Model.Model;
            return model != null && model.FileExists("INSP", DEFAULT_FILE_VERSION) ? model.GetFileContent("INSP", DEFAULT_FILE_VERSION) : null;
        }

        #endregion

        #region Topology file

        /// <summary>
        /// Builds the topology file of the project's island devices and its hash.
        /// </summary>
        /// <param name="topologyFile">The topology file</param>
        /// <returns>The hash of the topology file</returns>
        public string BuildTopologyFileHash(out byte[] topologyFile)
        {
            var document = new XmlDocument();
            XmlElement root = document.CreateElement("Topology");
            document.AppendChild(root);
            foreach (AvatarDevice device in this.GetIslandDevices())
            {
                root.AppendChild(CreateDeviceElement(document, device));
            }

            topologyFile = ToBytes(document);
            return ComputeHash(topologyFile);
        }

        /// <summary>
        /// Reads the topology file of the device and gives its devices.
        /// </summary>
        /// <param name="devices">The devices of the island, in island order</param>
        /// <returns>True if the file was read and parsed</returns>
        public bool UploadAndParseTopologyFile(out List<AvatarDevice> devices)
        {
            devices = new List<AvatarDevice>();
            byte[] topologyFile = this.ReadDeviceFile(TOPOLOGY_FILE_NAME);
            XmlDocument document = LoadXml(topologyFile);
            if (document?.DocumentElement == null)
            {
                return false;
            }

            foreach (XmlElement deviceElement in document.DocumentElement.SelectNodes("Device"))
            {
                devices.Add(ParseDeviceElement(deviceElement));
            }

            return true;
        }

        /// <summary>
        /// Gets the hash of the topology file of the device.
        /// </summary>
        /// <returns>The hash, empty when the file cannot be read</returns>
        public string GetTopologyFileHashFromDevice()
        {
            byte[] topologyFile = this.ReadDeviceFile(TOPOLOGY_FILE_NAME);
            return topologyFile != null ? ComputeHash(topologyFile) : string.Empty;
        }

        /// <summary>
        /// Whether the devices of the device's topology file are those of the project (same references in the same order).
        /// </summary>
        /// <returns>True if they are the same</returns>
        public bool IsDeviceAndDtmTopologySame()
        {
            List<AvatarDevice> islandDevices;
            List<AvatarDevice> projectDevices = this.GetIslandDevices();
            return this.UploadAndParseTopologyFile(out islandDevices)
                && islandDevices.Count == projectDevices.Count
                && islandDevices.Select(d => d.Reference).SequenceEqual(projectDevices.Select(d => d.Reference));
        }

        #endregion

        #region Context file

        /// <summary>
        /// Creates the context file of the island: its avatars, their devices and their description parameters.
        /// </summary>
        /// <param name="hash">The hash of the context file</param>
        /// <returns>The context file</returns>
        public string CreateContextFile(out string hash)
        {
            var document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement root = document.CreateElement("Context");
            root.SetAttribute("islandName", this.GetIslandName());
            document.AppendChild(root);

            if (this.AvatarTopology != null)
            {
                foreach (AvatarInfo avatar in this.AvatarTopology.Avatars.OrderBy(a => a.Position))
                {
                    IModel model = this.GetDeviceModel(avatar.SlotId);
                    XmlElement avatarElement = document.CreateElement("Avatar");
                    avatarElement.SetAttribute("name", (model?.GetChild(AVATAR_NAME_PATH) as IAttribute)?.AsString() ?? string.Empty);
                    avatarElement.SetAttribute("avatarNumber", avatar.Position.ToString(CultureInfo.InvariantCulture));
                    avatarElement.SetAttribute("type", avatar.ID);
                    avatarElement.SetAttribute("settingsFile", GetSettingsFileName(avatar));
                    root.AppendChild(avatarElement);

                    foreach (AvatarDevice device in avatar.Devices)
                    {
                        avatarElement.AppendChild(CreateDeviceElement(document, device));
                    }

                    IList<IParameter> parameters = model?.GetGroup(AVATAR_DESCRIPTION_GROUP)?.GetParameters();
                    if (parameters != null)
                    {
                        foreach (IParameter parameter in parameters)
                        {
                            XmlElement parameterElement = document.CreateElement("Parameter");
                            parameterElement.SetAttribute("id", parameter.Id);
                            parameterElement.SetAttribute("name", parameter.GetAttribute("LongLabel")?.AsString() ?? string.Empty);
                            parameterElement.SetAttribute("value", Convert.ToString(parameter.GetAttribute("Value")?.AsObject(), CultureInfo.InvariantCulture));
                            avatarElement.AppendChild(parameterElement);
                        }
                    }
                }
            }

            string contextFile = document.OuterXml;
            hash = ComputeHash(Encoding.UTF8.GetBytes(contextFile));
            return contextFile;
        }

        /// <summary>
        /// Reads a pre-sales file (a context file) and gives its avatars.
        /// </summary>
        /// <param name="fileName">Path of the pre-sales file</param>
        /// <param name="avatars">The avatars of the file</param>
        /// <param name="hasAvatarConfigInHmiStationInfo">Whether the file holds its avatar configuration in an HmiStationInfo section</param>
        /// <returns>True if the file was read and all its avatars are valid</returns>
        public bool ParsePreSaleFile(string fileName, out List<AvatarInfoEx> avatars, out bool hasAvatarConfigInHmiStationInfo)
        {
            bool invalidAvatar;
            XmlDocument document = LoadXml(File.Exists(fileName) ? File.ReadAllBytes(fileName) : null);
            hasAvatarConfigInHmiStationInfo = document?.SelectSingleNode("//HmiStationInfo//Avatar") != null;
            return ParseContext(document, out avatars, out invalidAvatar) && !invalidAvatar;
        }

        /// <summary>
        /// Reads the context file of the device and gives its avatars.
        /// </summary>
        /// <param name="avatars">The avatars of the context file</param>
        /// <param name="invalidAvatar">True if an avatar of the file cannot be read</param>
        /// <returns>True if the file was read and all its avatars are valid</returns>
        public bool UploadAndParseContextFile(out List<AvatarInfoEx> avatars, out bool invalidAvatar)
        {
            XmlDocument document = LoadXml(this.ReadDeviceFile(CONTEXT_FILE_NAME));
            return ParseContext(document, out avatars, out invalidAvatar) && !invalidAvatar;
        }

        /// <summary>
        /// Reads the settings file of each avatar from the device.
        /// </summary>
        /// <param name="avatars">The avatars</param>
        /// <returns>True if every settings file was read</returns>
        public bool UploadSettingFiles(List<AvatarInfoEx> avatars)
        {
            bool result = true;
            foreach (AvatarInfoEx avatar in avatars.Where(a => !string.IsNullOrEmpty(a.SettingFile)))
            {
                avatar.SettingFileData = this.UploadSettingFile(avatar.SettingFile);
                result &= avatar.SettingFileData != null;
            }

            return result;
        }

        /// <summary>
        /// Reads a configuration file from the device.
        /// </summary>
        /// <param name="fileName">The file name</param>
        /// <returns>The file content, null if it cannot be read</returns>
        public byte[] UploadSettingFile(string fileName)
        {
            return this.ReadDeviceFile(fileName);
        }

        /// <summary>
        /// Gets the files to download to the device, zipped: the context file and the settings file of each avatar.
        /// </summary>
        /// <returns>The zip</returns>
        public byte[] GetDataForDownload()
        {
            string hash;
            using (var zip = new ZipFile())
            using (var stream = new MemoryStream())
            {
                zip.AddEntry(CONTEXT_FILE_NAME, Encoding.UTF8.GetBytes(this.CreateContextFile(out hash)));
                foreach (AvatarInfo avatar in this.AvatarTopology?.Avatars ?? new List<AvatarInfo>())
                {
                    zip.AddEntry(GetSettingsFileName(avatar), this.CreateSettingsFile(avatar));
                }

                zip.Save(stream);
                return stream.ToArray();
            }
        }

        #endregion

        #region Summary file

        /// <summary>
        /// Builds the summary file of the project: name and hash of each file of the context.
        /// </summary>
        /// <param name="summaryFile">The summary file</param>
        /// <returns>The hash of the summary file</returns>
        public string BuildSummaryFileHash(out byte[] summaryFile)
        {
            Dictionary<string, SummaryFileInfo> fileInfos;
            return this.BuildSummaryFileHash(out summaryFile, out fileInfos);
        }

        /// <summary>
        /// Builds the summary file of the project: name and hash of each file of the context.
        /// </summary>
        /// <param name="summaryFile">The summary file</param>
        /// <param name="fileInfos">The files of the summary by file name, with the slot of their avatar</param>
        /// <returns>The hash of the summary file</returns>
        public string BuildSummaryFileHash(out byte[] summaryFile, out Dictionary<string, SummaryFileInfo> fileInfos)
        {
            string hash;
            fileInfos = new Dictionary<string, SummaryFileInfo>();
            fileInfos[CONTEXT_FILE_NAME] = new SummaryFileInfo { FileName = CONTEXT_FILE_NAME, FileData = Encoding.UTF8.GetBytes(this.CreateContextFile(out hash)), SlotId = ISLAND_SLOT_ID };
            fileInfos[INSP_FILE_NAME] = new SummaryFileInfo { FileName = INSP_FILE_NAME, FileData = this.CreateInspConfigFile(), SlotId = ISLAND_SLOT_ID };
            foreach (AvatarInfo avatar in this.AvatarTopology?.Avatars.OrderBy(a => a.Position) ?? Enumerable.Empty<AvatarInfo>())
            {
                string fileName = GetSettingsFileName(avatar);
                fileInfos[fileName] = new SummaryFileInfo { FileName = fileName, FileData = this.CreateSettingsFile(avatar), SlotId = avatar.SlotId };
            }

            var document = new XmlDocument();
            XmlElement root = document.CreateElement("Summary");
            document.AppendChild(root);
            foreach (SummaryFileInfo fileInfo in fileInfos.Values)
            {
                XmlElement fileElement = document.CreateElement("File");
                fileElement.SetAttribute("name", fileInfo.FileName);
                fileElement.SetAttribute("hash", fileInfo.FileData != null ? ComputeHash(fileInfo.FileData) : string.Empty);
                root.AppendChild(fileElement);
            }

            summaryFile = ToBytes(document);
            return ComputeHash(summaryFile);
        }

        /// <summary>
        /// Reads the summary file of the device.
        /// </summary>
        /// <returns>The summary file, null if it cannot be read</returns>
        public byte[] GetSummaryFileFromDevice()
        {
            return this.ReadDeviceFile(SUMMARY_FILE_NAME);
        }

        /// <summary>
        /// Gets the hash of the summary file of the device.
        /// </summary>
        /// <returns>The hash, empty when the file cannot be read</returns>
        public string GetSummaryFileHashFromDevice()
        {
            byte[] summaryFile = this.GetSummaryFileFromDevice();
            return summaryFile != null ? ComputeHash(summaryFile) : string.Empty;
        }

        /// <summary>
        /// Whether the configuration in the device is the project's: same summary file hash.
        /// </summary>
        /// <returns>True if they are the same</returns>
        public bool IsDeviceAndDtmConfigurationSame()
        {
            byte[] summaryFile;
            return string.Equals(this.BuildSummaryFileHash(out summaryFile), this.GetSummaryFileHashFromDevice());
        }

        #endregion

        #region Private methods

        private string ReadIdentificationObject(string objectId)
        {
            string value = string.Empty;
            CommunicationProvider communicationProvider = this.CommunicationProvider;
            if (communicationProvider != null && !communicationProvider.IsInTimeout())
            {
                object[] identification = communicationProvider.GetIdentification(BUS_COUPLER_UNIT_ID, EXTENDED_IDENTIFICATION);
                var objects = identification != null && identification.Length > 0 ? identification[identification.Length - 1] as List<string[]> : null;
                string[] identificationObject = objects?.FirstOrDefault(o => o.Length == 2 && o[0] == objectId);
                if (identificationObject != null)
                {
                    value = identificationObject[1];
                }
            }

            return value;
        }

        private byte[] ReadDeviceFile(string fileName)
        {
            byte[] data = null;
            if (this.DtmConfiguration != null && !this.DtmConfiguration.UploadFromDevice)
            {
                string filePath = Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "ContextFiles"), "Active"), fileName);
                if (File.Exists(filePath))
                {
                    data = File.ReadAllBytes(filePath);
                }
            }
            else if (this.CommunicationProvider != null && !this.CommunicationProvider.IsInTimeout())
            {
                data = this.CommunicationProvider.UploadFile(DEVICE_CONFIG_FOLDER + fileName);
            }

            return data;
        }

        private IModel GetDeviceModel(string slotId)
        {
            string brickPath = string.Format(PARAMETER_BRICK_PATH, slotId);
            return slotId != null && this.kernel != null && this.kernel.ElementsProvider.ContainsElement(brickPath)
                ? this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(brickPath)?.GetModel("DeviceParameters")
                : null;
        }

        /// <summary>
        /// Writes the avatar settings of the model of the avatar as the settings file: one Setting (parameter id, value) an element.
        /// </summary>
        private byte[] CreateSettingsFile(AvatarInfo avatar)
        {
            var document = new XmlDocument();
            XmlElement root = document.CreateElement("Settings");
            document.AppendChild(root);
            IModel model = this.GetDeviceModel(avatar.SlotId);
            string version = this.GetFileVersion("AvatarSettings", avatar.ID);
            if (model != null && model.FileExists("AvatarSettings", version))
            {
                foreach (var element in model.GetIFileContent("AvatarSettings", version).GetContent())
                {
                    IAttribute attribute = element.GetAttribute();
                    if (attribute?.Parent != null)
                    {
                        XmlElement settingElement = document.CreateElement("Setting");
                        settingElement.SetAttribute("id", attribute.Parent.Id);
                        settingElement.SetAttribute("value", Convert.ToString(attribute.AsObject(), CultureInfo.InvariantCulture));
                        root.AppendChild(settingElement);
                    }
                }
            }

            return ToBytes(document);
        }

        private static string GetSettingsFileName(AvatarInfo avatar)
        {
            return string.Format(CultureInfo.InvariantCulture, "AvatarSettings_{0}_{1}.xml", avatar.ID, avatar.Position);
        }

        private static bool ParseContext(XmlDocument document, out List<AvatarInfoEx> avatars, out bool invalidAvatar)
        {
            avatars = new List<AvatarInfoEx>();
            invalidAvatar = false;
            if (document?.DocumentElement == null)
            {
                return false;
            }

            foreach (XmlElement avatarElement in document.DocumentElement.SelectNodes("Avatar"))
            {
                ushort position;
                string id = avatarElement.GetAttribute("type");
                if (string.IsNullOrEmpty(id) || !ushort.TryParse(avatarElement.GetAttribute("avatarNumber"), NumberStyles.Integer, CultureInfo.InvariantCulture, out position))
                {
                    invalidAvatar = true;
                    continue;
                }

                var avatar = new AvatarInfoEx
                {
                    ID = id,
                    Position = position,
                    SettingFile = avatarElement.GetAttribute("settingsFile"),
                    ParametersXml = avatarElement.OuterXml,
                    IslandParametersXml = "S001".Equals(id) ? avatarElement.OuterXml : null
                };

                foreach (XmlElement deviceElement in avatarElement.SelectNodes("Device"))
                {
                    avatar.Devices.Add(ParseDeviceElement(deviceElement));
                }

                avatars.Add(avatar);
            }

            return true;
        }

        private XmlElement CreateDeviceElement(XmlDocument document, AvatarDevice device)
        {
            IModel model = this.GetDeviceModel(device.SlotId);
            XmlElement deviceElement = document.CreateElement("Device");
            deviceElement.SetAttribute("id", device.Id ?? string.Empty);
            deviceElement.SetAttribute("position", device.Position.ToString(CultureInfo.InvariantCulture));
            deviceElement.SetAttribute("type", device.Type.ToString());
            deviceElement.SetAttribute("reference", (model?.GetChild(DEVICE_REFERENCE_PATH) as IAttribute)?.AsString() ?? device.Reference ?? string.Empty);
            deviceElement.SetAttribute("tag", (model?.GetChild(DEVICE_TAG_PATH) as IAttribute)?.AsString() ?? device.Tag ?? string.Empty);
            foreach (DevicePort port in device.DevicePort ?? new List<DevicePort>())
            {
                XmlElement portElement = document.CreateElement("Port");
                portElement.SetAttribute("device", port.DevicePortName ?? string.Empty);
                portElement.SetAttribute("avatar", port.AvatarPortName ?? string.Empty);
                portElement.SetAttribute("label", port.AvatarPortLabel ?? string.Empty);
                deviceElement.AppendChild(portElement);
            }

            return deviceElement;
        }

        private static AvatarDevice ParseDeviceElement(XmlElement deviceElement)
        {
            ushort position;
            DeviceType type;
            ushort.TryParse(deviceElement.GetAttribute("position"), NumberStyles.Integer, CultureInfo.InvariantCulture, out position);
            Enum.TryParse(deviceElement.GetAttribute("type"), true, out type);
            return new AvatarDevice
            {
                Id = deviceElement.GetAttribute("id"),
                Position = position,
                Type = type,
                Reference = deviceElement.GetAttribute("reference"),
                Tag = deviceElement.GetAttribute("tag"),
                DevicePort = deviceElement.SelectNodes("Port").Cast<XmlElement>().Select(p => new DevicePort
                {
                    DevicePortName = p.GetAttribute("device"),
                    AvatarPortName = p.GetAttribute("avatar"),
                    AvatarPortLabel = p.GetAttribute("label")
                }).ToList()
            };
        }

        private static XmlDocument LoadXml(byte[] data)
        {
            XmlDocument document = null;
            if (data != null)
            {
                try
                {
                    document = new XmlDocument();
                    using (var stream = new MemoryStream(data))
                    {
                        document.Load(stream);
                    }
                }
                catch (XmlException)
                {
                    document = null;
                }
            }

            return document;
        }

        private static byte[] ToBytes(XmlDocument document)
        {
            using (var stream = new MemoryStream())
            {
                document.Save(stream);
                return stream.ToArray();
            }
        }

        private static string ComputeHash(byte[] data)
        {
            using (SHA256Managed sha256 = new SHA256Managed())
            {
                return BitConverter.ToString(sha256.ComputeHash(data)).Replace("-", string.Empty);
            }
        }

        #endregion
    }
}
