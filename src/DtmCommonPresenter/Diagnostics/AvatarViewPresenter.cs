/*
 * Diagnostics flavour of the avatar list presenter. It fixes the configuration root to
 * "Diagnostics." and fills each panel configuration's link settings from the key RootConfigName +
 * _CONFIG_LINKS, looked up per supported device or module. Loading only refreshes entries already
 * in AvatarListViewPanelConfigurations. Unloading empties an entry's link settings and then
 * removes the entry, so a later load of that key finds nothing to fill.
 */
#region Using directives

using System.Collections.Generic;
using UIMessagesLibrary.UISpecificMessages;
using KernelInterfaces.Techno;
using DtmCommonPresenter.Common;
using DtmCommonShared;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Model;

#endregion

namespace DtmCommonPresenter.Diagnostics
{
    /// <summary>
    /// Avatar panel presenter.
    /// </summary>
    public class AvatarViewPresenter : AvatarListViewPresenter
    {
        /// <summary>
        /// Initialize the presenter
        /// </summary>
        /// <param name="id"></param>
        public override bool InitializePresenter(string id)
        {
            // Set before delegating to the base so the prefix is already in place whenever link
            // settings are built from RootConfigName + _CONFIG_LINKS, which gives a key starting
            // with "Diagnostics.".
            RootConfigName = "Diagnostics.";

            return base.InitializePresenter(id);
        }

        /// <summary>
        /// Load all panel configurations
        /// </summary>
        protected override void LoadPanelConfigurations()
        {
            // A key with no existing panel configuration is skipped rather than created, so this
            // only replaces link settings on entries already registered.
            foreach (var supportedDevicesAndModule in supportedDevicesAndModules)
            {
                if (AvatarListViewPanelConfigurations.ContainsKey(supportedDevicesAndModule))
                {
                    AvatarListViewPanelConfigurations[supportedDevicesAndModule].AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings = GetLinkSettings(RootConfigName + _CONFIG_LINKS, supportedDevicesAndModule);
                }
            }
        }

        /// <summary>
        /// Load panel onfigurations
        /// </summary>
        /// <param name="supportedDevicesAndModule">supported devices and modules</param>
        protected override void LoadPanelConfigurations(string supportedDevicesAndModule)
        {
            // Single-key form of the bulk load above; an unknown key is a no-op.
            if (AvatarListViewPanelConfigurations.ContainsKey(supportedDevicesAndModule))
            {
                AvatarListViewPanelConfigurations[supportedDevicesAndModule].AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings = GetLinkSettings(RootConfigName + _CONFIG_LINKS, supportedDevicesAndModule);
            }
        }

        /// <summary>
        /// Unload panel configuration.
        /// </summary>
        protected override void UnloadPanelConfigurations(string supportedDevicesAndModule)
        {
            if (AvatarListViewPanelConfigurations.ContainsKey(supportedDevicesAndModule))
            {
                // The link settings list is cleared before the entry is dropped; an unknown key
                // leaves the dictionary untouched.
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
