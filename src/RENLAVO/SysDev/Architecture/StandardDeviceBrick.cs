using System.Xml;
using GUIManager.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ParametersManager.Valorizations.Attributes;

namespace RENLAVO.SysDev.Architecture
{
    /// <summary>
    /// The device brick of every device module the topology loads ("DeviceModule.DD.Device": the island's head, its VIM and
    /// the devices and avatars of its slots). Its device is the module (its id, e.g. "DEV#Drive$DEV#Slot1", is the device id
    /// the system device links by); it registers with the system device (its port "SystemDevice") while it is loaded, and
    /// holds the device services its brick configuration lists and those of its kind its context lists (DeviceServices);
    /// it loads the model files its context names (ModelFilePath) into its parameters manager, and the dependencies files it
    /// names (DependenciesFilePath) into the dependencies engine, over its parameters manager.
    /// </summary>
    public class StandardDeviceBrick : DeviceBrick
    {
        [ConsumedPort("SystemDevice", InitializationRequired.Yes)]
        public SystemDevicePort systemDevicePort;

        private SystemDeviceBrick registeredSystemDevice;

        private XmlElement contextDeviceServices;

        protected override void Loading(XmlDocument architectureElementConfiguration)
        {
            base.Loading(architectureElementConfiguration);
            this.deviceId = this.ArchitectureOwner.Id;
        }

        protected override void OnLoadContext(XmlElement elementContext)
        {
            base.OnLoadContext(elementContext);
            if (elementContext != null)
            {
                foreach (XmlElement modelFile in elementContext.SelectNodes("ModelFilePath"))
                {
                    this.parametersManagerModelFiles.Add(this.kernel.GetFullAbsoluteDataPath(this, modelFile.GetAttribute("file")));
                }
                foreach (XmlElement dependenciesFile in elementContext.SelectNodes("DependenciesFilePath"))
                {
                    this.dependenciesEngineFiles.Add(this.kernel.GetFullAbsoluteDataPath(this, dependenciesFile.GetAttribute("file")));
                }
                this.contextDeviceServices = elementContext["DeviceServices"];
            }
        }

        /// <summary>
        /// Its models and dependencies, loaded as the system device loads its own (DeviceBrick.Initializing calls it). Its model
        /// files but the last are read into their model's descriptor only, so the model is valorized once, from all of them: a
        /// valorized attribute keeps its data type, which a later file's declaration of its parameter (a device kind's reference
        /// D11 of its own type after Device.PM.xml's) would not reach.
        /// </summary>
        protected override void LoadPMAndDE()
        {
            int last = this.parametersManagerModelFiles.Count - 1;
            for (int file = 0; file < last; file++)
            {
                ((ParametersManager.Architecture.ParametersManagerBrick)this.parametersManager.Owner).LoadModelFromFile(this.parametersManagerModelFiles[file]);
            }
            if (last >= 0)
            {
                this.parametersManager.LoadModelFromResource(this.deviceId, this.parametersManagerModelFiles[last], null);
            }
            if (this.dependenciesEngineFiles.Count > 0)
            {
                this.dependenciesEngine.RegisterAttributeProvider(this.parametersManager);
                foreach (string dependenciesFile in this.dependenciesEngineFiles)
                {
                    this.dependenciesEngine.LoadDependencies(this.deviceId, dependenciesFile, true, this.deviceId);
                }
            }
        }

        protected override void Initializing()
        {
            base.Initializing();
            this.registeredSystemDevice = (SystemDeviceBrick)this.systemDevicePort.Owner;
            this.registeredSystemDevice.RegisterDevice(this);
            this.InitializeScope();
            this.ownerUI = new OwnerUI(this, this.deviceId);
            if (this.registeredSystemDevice.IsTopologyInitialized)
            {
                // Loaded by a topology applied anew: the device joins the device view once the topology is applied, when the
                // avatar topology (005) describes its slot again.
                this.registeredSystemDevice.TopologyApplied += this.OnTopologyApplied;
            }
            else
            {
                this.InitializeDeviceView(this.ownerUI);
            }
        }

        private void OnTopologyApplied()
        {
            this.registeredSystemDevice.TopologyApplied -= this.OnTopologyApplied;
            this.InitializeDeviceView(this.ownerUI);
        }

        protected override void ReleaseDeviceView()
        {
            if (this.ownerUI != null && this.guiManager != null)
            {
                this.guiManager.SetFunctionalProperty("UNREGISTER_CLIENT#" + this.deviceId, new object[] { this.ownerUI.UIOwnerId });
            }
        }

        /// <summary>
        /// The device supports the scope when its model says so (the attribute the scope reads, 062 DeviceParameterService).
        /// </summary>
        protected override void InitializeScope()
        {
            IAttribute supported = this.parametersManager.GetElement("MDL#DeviceParameters|GRP#Scope|ATB#ScopeFunctionSupported") as IAttribute;
            this.scopeSupported = supported != null && supported.AsBoolean();
        }

        /// <summary>
        /// The services of its kind once the device stands in the system device's tree, whose root they look up.
        /// </summary>
        public override void InitializeDevice(ISystemDevice systemDevice)
        {
            base.InitializeDevice(systemDevice);
            this.deviceServicesManager.LoadDeviceServicesDefinition(this.contextDeviceServices, this.deviceId);
            this.contextDeviceServices = null;
        }

        /// <summary>
        /// Its dependencies are unloaded while the ports they use still stand.
        /// </summary>
        public override void BeforeRelease()
        {
            if (this.dependenciesEngineFiles.Count > 0)
            {
                this.dependenciesEngine.UnloadDependenciesFromGroup(this.deviceId);
                this.dependenciesEngine.UnregisterAttributeProvider(this.parametersManager);
            }
            base.BeforeRelease();
        }

        protected override void Releasing()
        {
            if (this.registeredSystemDevice != null)
            {
                this.registeredSystemDevice.TopologyApplied -= this.OnTopologyApplied;
                this.registeredSystemDevice.UnregisterDevice(this);
                this.registeredSystemDevice = null;
            }
            base.Releasing();
        }
    }
}
