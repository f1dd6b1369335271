/*
 * Declares the contract for the settings view, which a SettingsController drives.
 */
using ScopeGUI.Architecture.ScopeModel;
using ScopeGUI.Controller;
using ScopeGUI.ScopeData;

namespace ScopeGUI.IView
{
    public interface ISettingsView
    {
        bool IsVisible { get; set; }
        SettingsController Presenter
        {
            set;
        }
        void AddItem();
        void DeleteItem();
        void EditItem();

        /// <summary>
        /// LoadData combines settings data, the scope configuration and a device attribute mapping
        /// in a single call.
        /// </summary>
        void LoadData(SettingsData settingsData, IScopeConfiguration iScopeConfiguration, DeviceScopeAttributeMapping scopeAttribMapping);
    }
}
