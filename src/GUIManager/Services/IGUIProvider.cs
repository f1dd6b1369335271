using System;
using System.Drawing;

namespace GUIManager.Services
{
    /// <summary>
    /// Interface for gui services.
    /// This interface is used to retrieve a panel to be displayed
    /// </summary>
    public interface IGUIProvider
    {
        /// <summary>
        /// Register an ui to be displayed
        /// </summary>
        bool RegisterViewToDisplay(String panelId);

        /// <summary>
        /// Register an ui to be displayed
        /// </summary>
        /// <param name="controlSize">The graphical control size corresponding to the panel</param>
        bool RegisterViewToDisplay(String panelId, out Size controlSize);
    }
}
