/*
 * Lists the device parameters the scope records as settings, built on ParameterWidget: Offered
 * asks the controller for the parameter tree, and Chosen reads the active scope's settings list
 * from the configuration. Chosen stays empty until LoadData has run, and AddItem needs both
 * LoadData's data and Presenter. After a change, EditItem refreshes the lists.
 */
using System.Collections.Generic;
using System.Linq;
using ScopeCommon;
using ScopeGUI.Architecture.ScopeModel;
using ScopeGUI.Controller;
using ScopeGUI.IView;
using ScopeGUI.ScopeData;

namespace ScopeGUI.ScopeViewBase
{
    /// <summary>
    /// The device parameters whose settings the scope records with each trace.
    /// </summary>
    public class SettingsView : ParameterWidget, ISettingsView
    {
        /// <summary>
        /// Set only through the write-only Presenter property; while it is null, adding and
        /// removing do nothing and nothing is offered.
        /// </summary>
        private SettingsController presenter;
        private IScopeConfiguration scopeConfiguration;
        private SettingsData data;

        public SettingsView() : base("Parameters settings")
        {
        }

        public SettingsController Presenter
        {
            set { presenter = value; }
        }

        /// <summary>
        /// Keeps the configuration and data for later adds, then refreshes the lists through
        /// EditItem.
        /// </summary>
        public void LoadData(SettingsData settingsData, IScopeConfiguration iScopeConfiguration, DeviceScopeAttributeMapping scopeAttribMapping)
        {
            scopeConfiguration = iScopeConfiguration;
            data = settingsData;
            EditItem();
        }

        protected override ParameterTreeInfo Offered()
        {
            return presenter != null ? presenter.GetParameterList() : null;
        }

        protected override IEnumerable<ParamControlInfo> Chosen()
        {
            // Each call builds new rows from the active scope, carrying code, device name and
            // path.
            return scopeConfiguration == null ? Enumerable.Empty<ParamControlInfo>()
                : scopeConfiguration.ActiveScope.SettingsData.ParameterList.Select(p => (ParamControlInfo)new SettingParamControlInfo { Code = p.Id, DeviceName = p.DeviceName, Path = p.Path });
        }

        /// <summary>The controller lets the user pick the parameters (its selection dialog), as many as the scope takes.</summary>
        public override void AddItem()
        {
            if (presenter != null && data != null)
            {
                // Hands the controller the scope's maximum parameter count, then refreshes the
                // lists.
                presenter.AddParameter(data.ScopeMaxParameters);
                EditItem();
            }
        }

        public override void DeleteItem()
        {
            SettingParamControlInfo parameter = SelectedChosen as SettingParamControlInfo;
            // Only a selected chosen row of the settings kind is removed, and the lists refresh
            // only when the controller reports the removal.
            if (presenter != null && parameter != null && presenter.RemoveParameter(parameter))
            {
                EditItem();
            }
        }
    }
}
