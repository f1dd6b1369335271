/*
 * Declares what a trigger view exposes: visibility, a write-only controller reference, item
 * commands, and loading trigger data.
 */
using ParametersManager;
using ScopeGUI.Controller;
using ScopeGUI.ScopeData;
using ScopeGUI.Architecture.ScopeModel;
using TriggerData = ScopeGUI.ScopeData.TriggerData;

namespace ScopeGUI.IView
{
    public interface ITriggerView
    {
        bool IsVisible { get; set; }
        TriggerController Presenter
        {
            set;
        }

        void AddItem();
        void DeleteItem();
        void EditItem();
        
        /// <summary>
        /// Takes trigger data together with the scope configuration in one call.
        /// </summary>
        void LoadData(TriggerData triggerData, IScopeConfiguration iScopeConfiguration);
    }
}
