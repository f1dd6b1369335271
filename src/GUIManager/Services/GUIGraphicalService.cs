#region Using Directives
using System;
using System.Drawing;
using System.Windows.Forms;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.HMI;
using ArchitectureLayer.Services;
using GUILibraryInterfaces.BaseClassContainer;
using GUIManager.Manager;
using KernelInterfaces;
using KernelInterfaces.Techno;
using UIMessagesLibrary;


#endregion

namespace GUIManager.Services
{
    /// <summary>
    /// Graphical service. UI Service, contains the IScreen.
    /// </summary>
    [DefaultService(true)]
    public class GUIGraphicalService : GraphicalService
    {
        #region Private Attributes

        /// <summary>
        /// define the delegate for the SetPanel method
        /// </summary>
        private delegate void SetPanelDelegate(Control panel);

        /// <summary>
        /// Stores the UI Screen, i.e. the UI panel container
        /// </summary>
        private IDomainScreen screen;

        /// <summary>
        /// The GUI provider that registers the views to display
        /// </summary>
        private IGUIProvider uiProvider;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GUIGraphicalService"/> class.
        /// </summary>
        /// <param name="guiProvider">The GUI provider.</param>
        /// <param name="serviceId">The service id.</param>
        /// <param name="serviceOwner">The service owner.</param>
        /// <param name="panelToLoad">The panel to load.</param>
        public GUIGraphicalService(IGUIProvider guiProvider, String serviceId, IServiceOwner serviceOwner, IPanelContainer panelToLoad)
            : base(serviceId, serviceOwner)
        {
            uiProvider = guiProvider;
        }

        #endregion

        #region Protected Methods

        protected override bool InstanciateNewScreen()
        {
            DateTime t = DateTime.Now;
            bool ret = uiProvider.RegisterViewToDisplay(id);
            TimeSpan dt = DateTime.Now - t;
            return ret;
        }

        protected override bool InstanciateNewScreen(out Size controlSize)
        {
            DateTime t = DateTime.Now;
            bool ret = uiProvider.RegisterViewToDisplay(id, out controlSize);
            TimeSpan dt = DateTime.Now - t;
            return ret;
        }

        #endregion
    }
}
