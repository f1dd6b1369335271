/*
 * Applies link settings from the "Settings.Links" configuration to the avatar list view panel
 * configurations held by the base presenter, per device or module. Initialization sets the
 * configuration root before base setup runs. Loading fills only entries that already exist, and
 * unloading empties one entry's link settings and then removes it.
 */
using System.Collections.Generic;
using DtmCommonPresenter;
namespace AladdinDtmKernelPresenters.Settings
{
    public class SettingsPresenter : AvatarListViewPresenter
    {

        public override bool InitializePresenter(string id)
        {
            // Set before the base call so the root prefix is already in place while base
            // initialization runs.
            RootConfigName = "Settings.";
            return base.InitializePresenter(id);
        }

        protected override void LoadPanelConfigurations()
        {
            foreach (var supportedDevicesAndModule in supportedDevicesAndModules)
            {
            // Only entries already present get link settings; this loop never creates a new panel
            // configuration.
            if (AvatarListViewPanelConfigurations.ContainsKey(supportedDevicesAndModule.ToString()))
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
            // An unknown key does nothing, so unloading the same device or module twice is a
            // no-op.
            if (AvatarListViewPanelConfigurations.ContainsKey(supportedDevicesAndModule))
            {
                AvatarListViewPanelConfigurations[supportedDevicesAndModule].AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings.Clear();
                AvatarListViewPanelConfigurations.Remove(supportedDevicesAndModule);
            }
        }

        public override bool ReleasePresenter()
        {
            return base.ReleasePresenter();
        }
    }
}
