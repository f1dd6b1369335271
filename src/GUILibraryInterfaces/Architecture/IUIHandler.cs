using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.LinkerWidgetToPM;

namespace GUILibraryInterfaces.Architecture
{
    /// <summary>
    /// Receives the property changes and the actions of the widgets subscribed to it
    /// </summary>
    public interface IUIHandler
    {
        void OnWidgetPropertyChanged(IWidgetControl widget, string propertyName);

        void OnWidgetAction(IActionsControl widget, string eventName, ActionProperty action);
    }
}
