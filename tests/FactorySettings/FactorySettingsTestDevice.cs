/*
 * Test device brick with the id "Drive" that builds three factory settings services on itself when
 * it loads.
 */
using System.Xml;
using ArchitectureLayer.Architecture.Attributes;
using DeviceDomain.FactorySettingsDefaultServices.Services;
using RENLAVO.SysDev.Architecture;

namespace DriveDtm.Tests.FactorySettings
{
    /// <summary>
    /// A device of the topology ("Drive") owning the factory settings services (029) its configuration gives it.
    /// </summary>
    public class FactorySettingsTestDevice : DeviceBrick
    {
        [ProvidedService]
        private ApplyFactorySettingsService applyFactorySettings;
        [ProvidedService]
        private ApplyFactorySettingsOfflineService applyFactorySettingsOffline;
        [ProvidedService]
        private ApplyFactorySettingsOnlineService applyFactorySettingsOnline;

        protected override void Loading(XmlDocument architectureElementConfiguration)
        {
            // The id is set before the base loading, so it is already in place when that loading
            // and the services run; "Drive" matches the id the tests give the kernel and the
            // hierarchy's deviceId.
            this.deviceId = "Drive";
            base.Loading(architectureElementConfiguration);
            this.applyFactorySettings = new ApplyFactorySettingsService(this);
            this.applyFactorySettingsOffline = new ApplyFactorySettingsOfflineService(this);
            this.applyFactorySettingsOnline = new ApplyFactorySettingsOnlineService(this);
        }
    }
}
