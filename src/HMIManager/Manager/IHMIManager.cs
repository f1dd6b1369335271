using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.LinkerWidgetToPM;

namespace HMIManager.Manager
{
    /// <summary>
    /// Interface to expose HMIManager capabilities
    /// </summary>
    public interface IHMIManager
    {
        /// <summary>
        /// Event handler when action is triggered. 
        /// </summary>
        /// <param name="widget">widget in question</param>
        /// <param name="eventName">should be 'click'</param>
        /// <param name="action">contains all information after SCO file and HMIExt file is read.</param>
        void ExecuteAction(IActionsControl widget, string eventName, ActionProperty action);
        object GetFullAbsoluteBinPath();
    }
}
