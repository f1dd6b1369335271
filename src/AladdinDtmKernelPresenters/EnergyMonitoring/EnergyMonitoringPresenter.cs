/*
 * Specializes the avatar list view presenter for energy monitoring by setting the configuration
 * root prefix before base initialization. It then keeps each supported device or module's panel
 * link settings in step with configuration. Link settings are looked up under the root prefix plus
 * "Links", so the prefix has to be set before any load runs.
 */
using System.Collections.Generic;
using KernelInterfaces.Techno;
using AladdinSystemServices;
using DtmCommonPresenter;
namespace AladdinDtmKernelPresenters.EnergyMonitoring
{
    public class EnergyMonitoringPresenter : AvatarListViewPresenter
    {   

        public override bool InitializePresenter(string id)
        {
            // With this prefix the link lookup key becomes "EnergyMonitor.Links".
            RootConfigName = "EnergyMonitor.";
            return base.InitializePresenter(id);   
        }

        protected override void LoadPanelConfigurations()
        {
            // Devices or modules without an existing panel configuration are skipped rather than
            // added.
            foreach (var supportedDevicesAndModule in supportedDevicesAndModules)
            {
                if (AvatarListViewPanelConfigurations.ContainsKey(supportedDevicesAndModule))
                {
                    AvatarListViewPanelConfigurations[supportedDevicesAndModule].AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings = GetLinkSettings(RootConfigName + "Links", supportedDevicesAndModule);
                }
               
            }
        }

        protected override void LoadPanelConfigurations(string supportedDevicesAndModule)
        {
            if (AvatarListViewPanelConfigurations.ContainsKey(supportedDevicesAndModule))
            {
                AvatarListViewPanelConfigurations[supportedDevicesAndModule].AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings = GetLinkSettings(RootConfigName + "Links", supportedDevicesAndModule); 
            }
        }

        protected override void UnloadPanelConfigurations(string supportedDevicesAndModule)
        {
            if (AvatarListViewPanelConfigurations.ContainsKey(supportedDevicesAndModule))
            {
                // The link list is emptied before the entry is removed; an unknown key does
                // nothing.
                AvatarListViewPanelConfigurations[supportedDevicesAndModule].AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings.Clear();
                AvatarListViewPanelConfigurations.Remove(supportedDevicesAndModule);
            }            
        }
    }
}
