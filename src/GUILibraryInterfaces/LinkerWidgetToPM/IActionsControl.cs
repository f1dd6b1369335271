using System.Collections.Generic;

namespace GUILibraryInterfaces.LinkerWidgetToPM
{
    /// <summary>
    /// polymorphism data manager interface used throught the linker widget to pm
    /// </summary>
    public interface IActionsControl
    {
        /// <summary>
        /// methode required to initialize the widget
        /// </summary>
        /// <param name="handlerIUIOccured">coming from the mmi unit</param>
        void SetActionSubscriber(Architecture.IUIHandler handlerIUIOccured);

        /// <summary>
        /// Returns action mapping to operate the widget from external (unpredictable)
        /// for instance various buttons :ok, cancel, refresh ... can call this method 
        /// </summary>
        /// <returns> the mapping list action event</returns>
        Dictionary<string, Common.ActionProperty> GetEventActionsList();
    }
}
