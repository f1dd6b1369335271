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
    /// holds the device services its brick configuration lists.
    /// </summary>
    public class StandardDeviceBrick : DeviceBrick
    {
        [ConsumedPort("SystemDevice", InitializationRequired.Yes)]
        public SystemDevicePort systemDevicePort;

        private SystemDeviceBrick registeredSystemDevice;

        protected override void Loading(XmlDocument architectureElementConfiguration)
        {
            base.Loading(architectureElementConfiguration);
            this.deviceId = this.ArchitectureOwner.Id;
        }

        /// <summary>
        /// The device's models (its context's files), loaded into its parameters manager as the system device loads its own.
        /// </summary>
        protected override void LoadPMAndDE()
        {
            foreach (string modelFile in this.parametersManagerModelFiles)
            {
                this.parametersManager.LoadModelFromResource(this.deviceId, modelFile, null);
            }
        }

        protected override void Initializing()
        {
            base.Initializing();
            this.registeredSystemDevice = (SystemDeviceBrick)this.systemDevicePort.Owner;
            this.registeredSystemDevice.RegisterDevice(this);
            this.InitializeScope();
            this.ownerUI = new OwnerUI(this, this.deviceId);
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

        protected override void Releasing()
        {
            if (this.registeredSystemDevice != null)
            {
                this.registeredSystemDevice.UnregisterDevice(this);
                this.registeredSystemDevice = null;
            }
            base.Releasing();
        }
    }
}
