/*
 * Base of a device brick: it consumes the device's parameters managers and GUI, protocols and
 * scope ports, links sub-devices and additional modules, and forwards its services to the kernel's
 * services manager with itself as owner. Factory settings and macro configurations hierarchies are
 * built from the groups of the DeviceParameters model that carry a source attribute, with each
 * sub-device's hierarchy appended. When one is applied, each sub-device's part is split off and
 * sent back to that sub-device. Print requests fall back on the device's parameter group tables.
 * Loading must run before Initializing: it creates the DeviceServicesManager and keeps the
 * DeviceServices element that Initializing loads after the models.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Schema;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using CD.PrintManager.Tools;
using CommonDomain.HelpManager.Architecture;
using DependenciesEngine;
using GroupHierarchyTools.Architecture;
using GUIManager.Architecture;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using RENLAVO.FM.Architecture;
using RENLAVO.ProtMgr.Architecture;
using RENLAVO.SysDev.DeviceServices;
using RENLAVO.SysDev.Scope.ScopeInterface;
using ScopeGUI;
using ScopeGUI.tools;

namespace RENLAVO.SysDev.Architecture
{
    /// <summary>
    /// Base of the device bricks: the device's parameters managers and protocols manager (consumed ports), the
    /// functions manager, its sub-devices and additional modules, the services it owns (loaded by protocol by its
    /// DeviceServicesManager from the brick configuration) and the hooks of its life cycle.
    /// </summary>
    public abstract class DeviceBrick : Brick, IDeviceBrick
    {
        #region Constants

        protected const string _ModuleIdDynamicTag = "{moduleId}";
        /// <summary>
        /// Attribute of the root device's extra-data parameters manager that the print path
        /// compares with _SynchronizedAttributeEnumYesId to tell whether the device is online.
        /// </summary>
        protected const string _SynchronizedAttributeParametersManagerPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Synchronized|ATB#value";
        protected const string _SynchronizedAttributeEnumYesId = "YES";
        protected const string _ParametersManagerDataNodeName = "ParametersManagerData";
        protected const string _ParametersManagerDataVersionAttributeName = "version";
        protected const string _ParametersManagerDataVersionAttributeDefaultValue = "1.0.0.0";
        /// <summary>
        /// A const can name a const declared after it, so this resolves to
        /// "DeviceData/ParametersManagerData".
        /// </summary>
        protected const string _SavedDatasParametersManagerModelsDatasXPath = _DeviceDataNodeName + "/" + _ParametersManagerDataNodeName;
        protected const string _DeviceDataNodeName = "DeviceData";
        protected const string TOOLBAR_PANEL_ID = "DeviceView.ToolBarsPanel";
        protected const string ParameterListPanelId = "ParameterListPanel";
        protected const string FaultPanelId = "DeviceView.AlarmFaultStatusPanel";
        protected const string _DataToPrintTopologyXmlFileSystemDeviceValidationSchemaName = ".\\data\\Schemas\\DtmFmk\\DeviceDomain\\SystemDevice\\DD.SysDev.DataToPrint.TopologyTable.xsd";

        /// <summary>
        /// Element of the brick configuration listing the device services by protocol (read by DeviceServicesManager).
        /// </summary>
        private const string _DeviceServicesXmlNodeName = "DeviceServices";

        /// <summary>
        /// Service run by ApplyGroupHierarchy with the device's own factory settings groups once
        /// the sub-device parts are removed.
        /// </summary>
        private const string _ApplyFactorySettingsServiceId = "ApplyFactorySettingsService";
        private const string _ApplyMacroConfigurationsServiceId = "ApplyMacroConfigurationsService";
        /// <summary>
        /// Read from the root element of the hierarchy being applied and passed to the apply
        /// service as a Version.
        /// </summary>
        private const string _GroupHierarchyVersionXmlAttributeName = "version";
        /// <summary>
        /// Children of the hierarchy's root with this name are the sub-devices' parts;
        /// ApplyGroupHierarchy matches them to sub-devices by their deviceId attribute.
        /// </summary>
        private const string _DeviceXmlNodeName = "DeviceGroupHierarchy";
        private const string _DeviceIdXmlAttributeName = "deviceId";
        private const string _GroupXmlNodeName = "Group";
        /// <summary>
        /// Only groups of this model of the parameters manager are listed in the hierarchies and
        /// looked up for printing.
        /// </summary>
        private const string _DeviceParametersModelId = "DeviceParameters";
        /// <summary>
        /// A group takes part in the factory settings hierarchy only when it has an attribute with
        /// this id; its value is not read.
        /// </summary>
        private const string _FactorySettingsSourceAttributeId = "FactorySetting_SourceAttribute";
        private const string _MacroConfigurationsSourceAttributeId = "MacroConfiguration_SourceAttribute";
        /// <summary>
        /// Path, under the element context, of the element whose file attribute names the tab page
        /// list.
        /// </summary>
        private const string _TabPageListFileXmlNodePath = "UserInterfacesFiles/DeviceViewFiles/TabPageListFile";
        private const string _GetParameterTableToPrintServiceId = "DeviceGetParameterTableToPrint";
        private const string _CustomDataToPrintServiceId = "CustomDataToPrint";

        #endregion

        #region Consumed ports

        [ConsumedPort("ParametersManager", InitializationRequired.Yes)]
        public IParametersManagerPort parametersManager;

        [ConsumedPort("ExtraDataParametersManager", InitializationRequired.Yes)]
        public IParametersManagerPort extraDataParametersManager;

        [ConsumedPort("ProtocolsManager", InitializationRequired.No)]
        public IProtocolsManagerPort protocolsManager;

        [ConsumedPort("GUIManager", InitializationRequired.Yes)]
        public IGUIManagerPort guiManager;

        [ConsumedPort("DependenciesEngine", InitializationRequired.No)]
        public IDependenciesEngine dependenciesEngine;

        [ConsumedPort("HelpManager", InitializationRequired.No)]
        public IHelpManagerPort helpManagerPort;

        /// <summary>
        /// May stay null; SetDevicesPM then does nothing.
        /// </summary>
        [ConsumedPort("DevicesPMPort", InitializationRequired.No)]
        public IDevicesPMPort devicesPMPort;

        #endregion

        #region Data

        /// <summary>
        /// Set in Initializing to the first functions manager the kernel's elements provider lists;
        /// stays null when there is none.
        /// </summary>
        public FunctionsManagerBrick functionManager;

        protected string deviceId;
        /// <summary>
        /// Set by the parent's SetSubDevice, not by the device itself.
        /// </summary>
        protected string slotId;
        /// <summary>
        /// Set and cleared by the parent's SetSubDevice; GetRootDevice walks these links upward.
        /// </summary>
        protected IDeviceBrick parentDevice;
        protected ISystemDevice systemDevice;
        protected bool isSystemDevice;
        protected bool scopeSupported;
        protected OwnerUI ownerUI;
        /// <summary>
        /// Created in Loading, so the service methods and UpdateDeviceServices need Loading to have
        /// run first.
        /// </summary>
        protected DeviceServicesManager deviceServicesManager;
        /// <summary>
        /// Kept from Loading until Initializing, where it is given to the services manager; null
        /// when the configuration has no DeviceServices element.
        /// </summary>
        private XmlElement deviceServicesDefinition;
        /// <summary>
        /// Content read from the tab page list file named by the context; stays null when the
        /// context names none, and is passed as is to REGISTER_CLIENT.
        /// </summary>
        private string tabPageListBuffer;
        protected List<string> parametersManagerModelFiles = new List<string>();
        protected List<string> dependenciesEngineFiles = new List<string>();
        /// <summary>
        /// Each linked sub-device's own tree is a child of this one, keyed by the sub-device's id.
        /// </summary>
        protected readonly ITreeElement devicePMTree = new TreeElement();
        protected readonly PrintManager printManager = new PrintManager();
        protected readonly GroupHierarchyBuilderTools MyGroupHierarchyBuilderTools = new GroupHierarchyBuilderTools();
        /// <summary>
        /// Keyed by device id, not by slot id; enumeration order decides which sub-device answers
        /// first when printing.
        /// </summary>
        protected readonly Dictionary<string, IDeviceBrick> subDevices = new Dictionary<string, IDeviceBrick>();
        protected readonly Dictionary<string, IAdditionalModule> additionalModules = new Dictionary<string, IAdditionalModule>();

        /// <summary>
        /// Set by Start and never reset here, not even by Stop.
        /// </summary>
        private bool brickIsAlreadyStarted;

        #endregion

        #region Properties

        public string DeviceId
        {
            get { return this.deviceId; }
        }

        public string SlotId
        {
            get { return this.slotId; }
        }

        public IDeviceBrick ParentDevice
        {
            get { return this.parentDevice; }
        }

        public Dictionary<string, IDeviceBrick> SubDevices
        {
            get { return this.subDevices; }
        }

        public IParametersManagerPort ParametersManager
        {
            get { return this.parametersManager; }
        }

        public IParametersManagerPort ExtraDataParametersManager
        {
            get { return this.extraDataParametersManager; }
        }

        public IProtocolsManagerPort ProtocolsManager
        {
            get { return this.protocolsManager; }
        }

        /// <summary>
        /// Same port as ProtocolsManager.
        /// </summary>
        public IProtocolsManagerPort ProtocolManager
        {
            get { return this.protocolsManager; }
        }

        public FunctionsManagerBrick FunctionManager
        {
            get { return this.functionManager; }
        }

        public OwnerUI OwnerUI
        {
            get { return this.ownerUI; }
        }

        public bool ScopeSupported
        {
            get { return this.scopeSupported; }
        }

        public ITreeElement DevicePMTree
        {
            get { return this.devicePMTree; }
        }

        public ScopeInterfaceAttributes ScopeInterface { get; set; }

        /// <summary>
        /// The device's printable datas and the providers of its data to print.
        /// </summary>
        public PrintManager PrintManager
        {
            get { return this.printManager; }
        }

        protected DataToPrintProvider MyDatasToPrintProvider
        {
            get { return this.printManager.DatasToPrintProvider; }
        }

        /// <summary>
        /// Path (parameters manager id, then the path in it) of the attribute labelling the device in its factory settings hierarchy.
        /// </summary>
        public string FactorySettingsGroupHierarchyDeviceLabelId { get; set; }

        /// <summary>
        /// Path (parameters manager id, then the path in it) of the attribute labelling the device in its macro configurations hierarchy.
        /// </summary>
        public string MacroConfigurationsGroupHierarchyDeviceLabelId { get; set; }

        /// <summary>
        /// Built anew at each read, so it uses the label path set at that moment.
        /// </summary>
        protected IGroupHierarchyBuilderDataProvider MyFactorySettingsGroupHierarchyBuilderDataProvider
        {
            get { return new GroupHierarchyBuilderDataProvider(this, this.FactorySettingsGroupHierarchyDeviceLabelId); }
        }

        protected IGroupHierarchyBuilderDataProvider MyMacroConfigurationsGroupHierarchyBuilderDataProvider
        {
            get { return new GroupHierarchyBuilderDataProvider(this, this.MacroConfigurationsGroupHierarchyDeviceLabelId); }
        }

        protected bool BrickIsAlreadyStarted
        {
            get { return this.brickIsAlreadyStarted; }
        }

        #endregion

        #region Topology

        /// <summary>
        /// Returns this device when it has no parent; otherwise follows ParentDevice links up to
        /// the device that has none.
        /// </summary>
        public IDeviceBrick GetRootDevice()
        {
            IDeviceBrick device = this;
            while (device.ParentDevice != null)
            {
                device = device.ParentDevice;
            }
            return device;
        }

        /// <summary>
        /// Hands the tree of the devices' parameters managers to the scope (its "DevicesPMPort").
        /// </summary>
        protected void SetDevicesPM()
        {
            if (this.devicesPMPort != null)
            {
                this.devicesPMPort.SetDevicesPM(this.devicePMTree);
            }
        }

        /// <summary>
        /// Only keeps the system device; overrides can do more.
        /// </summary>
        public virtual void InitializeDevice(ISystemDevice systemDevice)
        {
            this.systemDevice = systemDevice;
        }

        /// <summary>
        /// Links a sub-device in the given slot (or unlinks it when the sub-device is null).
        /// </summary>
        public void SetSubDevice(string slotId, string deviceId, IDeviceBrick subDevice)
        {
            // A null sub-device unlinks: the entry under deviceId is removed from the dictionary
            // and from the parameters managers tree, and slotId is not used.
            if (subDevice == null)
            {
                IDeviceBrick removed;
                // The removed device's parent link is cleared only when it is a DeviceBrick, since
                // other implementations expose no field for it.
                if (this.subDevices.TryGetValue(deviceId, out removed) && removed is DeviceBrick)
                {
                    ((DeviceBrick)removed).parentDevice = null;
                }
                this.subDevices.Remove(deviceId);
                this.devicePMTree.RemoveChild(deviceId);
                return;
            }

            // Replaces any device already linked under that id.
            this.subDevices[deviceId] = subDevice;
            // The sub-device's parameters manager joins the tree of the devices' parameters managers (the scope's devices).
            subDevice.DevicePMTree.SetElement(slotId + "," + deviceId, deviceId, subDevice.ParametersManager);
            this.devicePMTree.AddChild(deviceId, subDevice.DevicePMTree);
            // Only a DeviceBrick learns its parent and slot; another IDeviceBrick stays without a
            // parent, so GetRootDevice stops at it.
            DeviceBrick subDeviceBrick = subDevice as DeviceBrick;
            if (subDeviceBrick != null)
            {
                subDeviceBrick.parentDevice = this;
                subDeviceBrick.slotId = slotId;
            }
        }

        public void SetAdditionalModule(string additionalModuleId, IAdditionalModule additionalModule)
        {
            // A null module removes the entry, whatever was registered under that id.
            if (additionalModule == null)
            {
                this.additionalModules.Remove(additionalModuleId);
            }
            else
            {
                this.additionalModules[additionalModuleId] = additionalModule;
            }
        }

        #endregion

        #region Device services

        public virtual bool UpdateDeviceServices(string protocolId)
        {
            return this.deviceServicesManager.UpdateDeviceServices(protocolId);
        }

        /// <summary>
        /// The lookup is for a service registered with this brick as owner, so another device's
        /// service of the same id is not found.
        /// </summary>
        public bool SynchronousServiceExists(string serviceId)
        {
            return this.kernel.ServicesManager.SynchronousServiceRegistered(serviceId, this);
        }

        public bool AsynchronousServiceExists(string serviceId)
        {
            return this.kernel.ServicesManager.AsynchronousServiceRegistered(serviceId, this);
        }

        public bool InitSynchronousDeviceService(string serviceId, params object[] arguments)
        {
            return this.kernel.ServicesManager.InitInternalService(serviceId, this, arguments);
        }

        public object[] ExecuteSynchronousDeviceService(string serviceId, params object[] arguments)
        {
            return this.kernel.ServicesManager.ExecuteInternalService(serviceId, this, arguments);
        }

        public void EndSynchronousDeviceService(string serviceId, params object[] arguments)
        {
            this.kernel.ServicesManager.EndInternalService(serviceId, this, arguments);
        }

        public bool ExecuteAsynchronousDeviceService(string serviceId, IAsynchronousServiceLauncher launcher, params object[] arguments)
        {
            return this.kernel.ServicesManager.Start(serviceId, this, launcher, arguments);
        }

        public bool StopAsynchronousDeviceService(string serviceId)
        {
            return this.kernel.ServicesManager.Stop(serviceId, this);
        }

        public bool StopAsynchronousDeviceService(string serviceId, ManualResetEvent stopped)
        {
            return this.kernel.ServicesManager.Stop(serviceId, this, stopped);
        }

        /// <summary>
        /// Unlike the other calls, no owner is passed: the check is by service id alone.
        /// </summary>
        public bool IsServiceRunning(string serviceId)
        {
            return this.kernel.ServicesManager.IsRunning(serviceId);
        }

        #endregion

        #region Factory settings and macro configurations

        /// <summary>
        /// Hierarchy of the factory settings groups of the device and of its sub-devices (DD.SysDev.SGH.xsd): the groups of
        /// its DeviceParameters model that name a factory setting source; empty for a device without any.
        /// </summary>
        public virtual string GetFactorySettings(IHierarchyDataProvidersCollector dataProvidersCollector)
        {
            // The collector is only passed on to sub-devices; the device's own part is labelled
            // through its own data provider.
            return this.GetGroupHierarchy(this.MyFactorySettingsGroupHierarchyBuilderDataProvider, _FactorySettingsSourceAttributeId,
                subDevice => subDevice.GetFactorySettings(dataProvidersCollector));
        }

        /// <summary>
        /// Hierarchy of the macro configurations groups of the device and of its sub-devices (DD.SysDev.SGH.xsd); empty for
        /// a device without any.
        /// </summary>
        public virtual string GetMacroConfigurations(IHierarchyDataProvidersCollector dataProvidersCollector)
        {
            return this.GetGroupHierarchy(this.MyMacroConfigurationsGroupHierarchyBuilderDataProvider, _MacroConfigurationsSourceAttributeId,
                subDevice => subDevice.GetMacroConfigurations(dataProvidersCollector));
        }

        /// <summary>
        /// Applies the selected groups of a factory settings hierarchy (DD.SysDev.SGH.xsd): each sub-device's part through
        /// the sub-device, the device's own groups through its "ApplyFactorySettingsService" (on the device too when it is online).
        /// </summary>
        public virtual void ApplyFactorySettings(bool isDeviceOnline, string factorySettingsHierarchy)
        {
            this.ApplyGroupHierarchy(factorySettingsHierarchy, _ApplyFactorySettingsServiceId, isDeviceOnline,
                (subDevice, hierarchy) => subDevice.ApplyFactorySettings(isDeviceOnline, hierarchy));
        }

        /// <summary>
        /// Applies the selected groups of a macro configurations hierarchy: each sub-device's part through the sub-device,
        /// the device's own groups through its "ApplyMacroConfigurationsService".
        /// </summary>
        public virtual void ApplyMacroConfigurations(bool isDeviceOnline, string macroConfigurationsHierarchy)
        {
            this.ApplyGroupHierarchy(macroConfigurationsHierarchy, _ApplyMacroConfigurationsServiceId, isDeviceOnline,
                (subDevice, hierarchy) => subDevice.ApplyMacroConfigurations(isDeviceOnline, hierarchy));
        }

        private string GetGroupHierarchy(IGroupHierarchyBuilderDataProvider dataProvider, string sourceAttributeId, Func<DeviceBrick, string> subDeviceHierarchy)
        {
            // Fragment conformance lets sibling Group elements and sub-device hierarchies be
            // written with no root element around them yet.
            XmlWriterSettings settings = new XmlWriterSettings { OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Fragment };
            StringBuilder childs = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(childs, settings))
            {
                // With no parameters manager or no DeviceParameters model, only sub-devices can
                // contribute.
                IModel model = this.parametersManager != null ? this.parametersManager.GetModel(_DeviceParametersModelId) : null;
                foreach (IGroup group in model != null ? model.GetGroups() : new List<IGroup>())
                {
                    if (group.GetAttribute(sourceAttributeId) != null)
                    {
                        writer.WriteStartElement(_GroupXmlNodeName);
                        // The label is the group id, and every group starts unselected.
                        writer.WriteAttributeString("label", group.Id);
                        writer.WriteAttributeString("selected", "false");
                        writer.WriteAttributeString("groupId", group.Id);
                        writer.WriteEndElement();
                    }
                }
                foreach (IDeviceBrick subDevice in this.subDevices.Values)
                {
                    // Sub-devices that are not DeviceBrick instances are skipped.
                    if (subDevice is DeviceBrick)
                    {
                        // Raw writing inserts a sub-device's serialized hierarchy unchanged; an
                        // empty one adds nothing.
                        writer.WriteRaw(subDeviceHierarchy((DeviceBrick)subDevice));
                    }
                }
            }
            // When neither the device nor any sub-device wrote anything, no root is written and
            // the result is empty, which lets a parent leave this device out.
            if (childs.Length == 0)
            {
                return string.Empty;
            }

            StringBuilder hierarchy = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(hierarchy, settings))
            {
                // The root element and its label come from the builder tools and the data
                // provider, around the collected children.
                this.MyGroupHierarchyBuilderTools.WriteDeviceGroupHierarchyRootNodeStart(dataProvider, writer);
                writer.WriteRaw(childs.ToString());
                this.MyGroupHierarchyBuilderTools.WriteDeviceGroupHierarchyRootNodeEnd(dataProvider, writer);
            }
            return hierarchy.ToString();
        }

        private void ApplyGroupHierarchy(string groupHierarchy, string serviceId, bool isDeviceOnline, Action<DeviceBrick, string> applyToSubDevice)
        {
            XmlDocument document = new XmlDocument();
            // Throws on a malformed hierarchy, before any part has been applied.
            document.LoadXml(groupHierarchy);
            // The matches are copied to a list before any child is removed, so the removals cannot
            // disturb the iteration.
            foreach (XmlElement subDeviceHierarchy in new List<XmlNode>(document.DocumentElement.SelectNodes(_DeviceXmlNodeName).Cast<XmlNode>()))
            {
                // Each sub-device part is removed, even one with no matching sub-device, so the
                // service receives only the device's own groups.
                document.DocumentElement.RemoveChild(subDeviceHierarchy);
                IDeviceBrick subDevice;
                // A part whose deviceId names no linked DeviceBrick is dropped and applied
                // nowhere.
                if (this.subDevices.TryGetValue(subDeviceHierarchy.GetAttribute(_DeviceIdXmlAttributeName), out subDevice) && subDevice is DeviceBrick)
                {
                    applyToSubDevice((DeviceBrick)subDevice, subDeviceHierarchy.OuterXml);
                }
            }
            // Without the service, the device's own groups are not applied, though the sub-device
            // parts already were.
            if (this.SynchronousServiceExists(serviceId))
            {
                // The version comes from the hierarchy as received, before the sub-device parts
                // were removed.
                this.ExecuteSynchronousDeviceService(serviceId, this, isDeviceOnline, document.DocumentElement.OuterXml, _GetGroupHierarchyVersion(groupHierarchy));
            }
        }

        /// <summary>
        /// Reads the version attribute of the root element; a missing or empty attribute gives
        /// null, while a malformed value makes new Version throw.
        /// </summary>
        private static Version _GetGroupHierarchyVersion(string groupHierarchy)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(groupHierarchy)))
            {
                reader.MoveToContent();
                string version = reader.GetAttribute(_GroupHierarchyVersionXmlAttributeName);
                return string.IsNullOrEmpty(version) ? null : new Version(version);
            }
        }

        #endregion

        #region Print

        protected DeviceBrick()
        {
            // Makes GetParameterGroupDataToPrint the default provider of this device's print data.
            this.printManager.DatasToPrintProvider.DefaultProvider = this.GetParameterGroupDataToPrint;
        }

        /// <summary>
        /// The table of a group of the device's DeviceParameters model (the data source), as its "DeviceGetParameterTableToPrint"
        /// service prints it in the representation (the grid setting model of the root device's extra-data parameters
        /// manager); another data source, as the device's "CustomDataToPrint" service gives it (041: the island's document,
        /// "TESYS_ISLAND"); for what the device does not give, the table a sub-device gives.
        /// </summary>
        private string GetParameterGroupDataToPrint(string title, string dataSourceId, string representationId, Dictionary<string, string> filters)
        {
            IModel model = this.parametersManager != null ? this.parametersManager.GetModel(_DeviceParametersModelId) : null;
            // The root device must be a DeviceBrick, or this cast throws.
            DeviceBrick root = (DeviceBrick)this.GetRootDevice();
            // Kept as a function so the root's Synchronized attribute is read only when a service
            // is actually run.
            Func<bool> online = () => root.extraDataParametersManager.GetAttribute(_SynchronizedAttributeParametersManagerPath).AsString() == _SynchronizedAttributeEnumYesId;
            // The table service is used only when the data source id is a group of the
            // DeviceParameters model and the service is registered.
            if (model != null && model.GetGroup(dataSourceId) != null && this.SynchronousServiceExists(_GetParameterTableToPrintServiceId))
            {
                // The table is taken as the first element of the service's result.
                return (string)this.ExecuteSynchronousDeviceService(_GetParameterTableToPrintServiceId,
                    model, online(), title, dataSourceId, root.extraDataParametersManager.GetModel(representationId), filters)[0];
            }
            // Reached when the data source is not a group of the model or the table service is
            // missing; an empty result from it falls through to the sub-devices.
            if (this.SynchronousServiceExists(_CustomDataToPrintServiceId))
            {
                string dataToPrint = (string)this.ExecuteSynchronousDeviceService(_CustomDataToPrintServiceId, online(), title, dataSourceId, representationId, filters)[0];
                if (!string.IsNullOrEmpty(dataToPrint))
                {
                    return dataToPrint;
                }
            }
            // The first sub-device giving a non-empty string wins; non-DeviceBrick sub-devices
            // give nothing.
            foreach (IDeviceBrick subDevice in this.subDevices.Values)
            {
                string dataToPrint = subDevice is DeviceBrick ? ((DeviceBrick)subDevice).printManager.DatasToPrintProvider.GetDataToPrint(title, dataSourceId, representationId, filters) : string.Empty;
                if (!string.IsNullOrEmpty(dataToPrint))
                {
                    return dataToPrint;
                }
            }
            // Empty when neither the device nor any sub-device gives the data.
            return string.Empty;
        }

        #endregion

        #region Life cycle

        protected override void Loading(XmlDocument architectureElementConfiguration)
        {
            this.deviceServicesManager = new DeviceServicesManager(this.kernel, this);
            // The indexer gives the first child element of that name, or null when there is none.
            this.deviceServicesDefinition = architectureElementConfiguration != null && architectureElementConfiguration.DocumentElement != null
                ? architectureElementConfiguration.DocumentElement[_DeviceServicesXmlNodeName]
                : null;
        }

        protected override void OnLoadContext(XmlElement elementContext)
        {
            // The tab pages the device owns in the device view (a TabPageDescriptionList), from the file its context names.
            XmlElement tabPageListFile = elementContext != null ? elementContext.SelectSingleNode(_TabPageListFileXmlNodePath) as XmlElement : null;
            if (tabPageListFile != null)
            {
                // The file path is resolved against this brick's data path, and the file's content
                // is kept as a string.
                this.tabPageListBuffer = this.kernel.FilesManager.BuildStringReader(this.kernel.GetFullAbsoluteDataPath(this, tabPageListFile.GetAttribute("file")));
            }
        }

        protected override void Initializing()
        {
            // When several functions managers exist, only the first is kept.
            IList<FunctionsManagerBrick> functionsManagers = this.kernel.ElementsProvider.GetElements<FunctionsManagerBrick>();
            if (functionsManagers.Count > 0)
            {
                this.functionManager = functionsManagers[0];
            }
            // The models are loaded through this hook before the service definitions.
            this.LoadPMAndDE();
            // The device's services, once the elements they look up are registered and the models loaded.
            this.deviceServicesManager.LoadDeviceServicesDefinition(this.deviceServicesDefinition, this.deviceId);
        }

        protected virtual void LoadPMAndDE()
        {
        }

        protected virtual void RegisterToAttributesChanges()
        {
        }

        protected virtual void LoadDataInLinkedBricks()
        {
        }

        /// <summary>
        /// The device becomes a client of the device view's panels (UNREGISTER_CLIENT undoes it): its owner id, its extra-data
        /// (configuration) and parameters (data) managers, and the tab pages it owns.
        /// </summary>
        protected virtual void InitializeDeviceView(OwnerUI ownerUI)
        {
            // The key is specific to the device, for example "REGISTER_CLIENT#D1" for device id
            // D1.
            this.guiManager.SetFunctionalProperty("REGISTER_CLIENT#" + this.deviceId,
                new object[] { ownerUI.UIOwnerId, this.extraDataParametersManager, this.parametersManager, this.tabPageListBuffer });
        }

        protected virtual void ReleaseDeviceView()
        {
        }

        protected virtual void InitializeScope()
        {
        }

        public virtual void ReadAndUpdateParameter(IParameter parameter)
        {
        }

        protected override void LoadingData(XmlElement dataElement)
        {
        }

        protected override void Saving(XmlElement savedDataElement)
        {
            // The device's data in its own element, as the loading reads it (BrickData/DeviceData/…, 063 ImportConversionData).
            XmlElement deviceDataElement = savedDataElement.OwnerDocument.CreateElement(_DeviceDataNodeName);
            // The element is appended before DoSave, so overrides write into an element that is
            // already in the saved document.
            savedDataElement.AppendChild(deviceDataElement);
            this.DoSave(deviceDataElement);
        }

        protected virtual void DoSave(XmlElement deviceDataElement)
        {
        }

        protected override void Releasing()
        {
            // The view is released before the services are prepared for release and before the
            // links are cleared.
            this.ReleaseDeviceView();
            if (this.deviceServicesManager != null)
            {
                // Null when Loading never ran.
                this.deviceServicesManager.PrepareToRelease();
            }
            this.subDevices.Clear();
            this.additionalModules.Clear();
        }

        public override void Start()
        {
            this.brickIsAlreadyStarted = true;
        }

        public override void Stop()
        {
        }

        public override void BeforeRelease()
        {
        }

        protected override void PortReleasing(string consumedPortId, IFunctionalPort releasingFunctionalPort)
        {
        }

        protected override void PortInitialized(string consumedPortId, IFunctionalPort initializedFunctionalPort)
        {
        }

        protected override void DomainInformationsListChanged(string domainId, List<string> addedInformations, List<string> removedInformations)
        {
        }

        protected override void RemoteDomainAdded(string addedRemoteDomainId, List<string> addedRemoteDomainInformationsList)
        {
        }

        protected override void RemoteDomainRemoved(string removedRemoteDomainId)
        {
        }

        #endregion

        #region XML validation

        /// <summary>
        /// Validation state of an XML document checked against a schema (false once the handler got an error).
        /// </summary>
        public class XmlValidationState
        {
            /// <summary>
            /// Starts valid; only the handler can change it.
            /// </summary>
            private bool isValid = true;

            public bool IsValid
            {
                get { return this.isValid; }
            }

            /// <summary>
            /// Any validation event, warning or error alike, marks the document invalid, since the
            /// severity is not checked.
            /// </summary>
            public void ValidationEventHandler(object sender, ValidationEventArgs e)
            {
                this.isValid = false;
            }
        }

        #endregion
    }
}
