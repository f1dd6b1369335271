using ParametersManager;
using ParametersManager.Valorizations.Units.Default;
using ScopeGUI.Controller;
using ScopeGUI.ScopeData;
using ScopeGUI.Architecture.ScopeModel;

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
        
        void LoadData(TriggerData triggerData, IScopeConfiguration iScopeConfiguration);
    }
}
