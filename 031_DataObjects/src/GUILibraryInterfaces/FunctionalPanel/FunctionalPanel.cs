using System.ComponentModel;
using System.Windows.Forms;
using GUILibraryInterfaces.BaseClassContainer;

namespace GUILibraryInterfaces.FunctionalPanel
{
    /// <summary>
    /// A panel of a function: it reaches the other panels through the GUI tool of the HMI manager and shows its help on F1
    /// </summary>
    public class FunctionalPanel : PanelContainer
    {
        /// <summary>
        /// Panel services the HMI manager gives to the functional panels
        /// </summary>
        public interface IGUITool
        {
            IPanelContainer GetPanel(string thePanelId);

            void GetReferencedPanel(string uiOwner, ReferencedPanelContainer referencedPanelContainer);

            void ReleaseReferencedPanel(string uiOwner, ReferencedPanelContainer referencedPanelContainer);
        }

        public string PanelId
        {
            get { return panelId; }
        }

        public IGUITool GUITool { get; private set; }

        public void SetGUITool(IGUITool guiTool)
        {
            GUITool = guiTool;
        }

        public void GetReferencedPanel(string uiOwner, ReferencedPanelContainer referencedPanelContainer)
        {
            if (GUITool != null)
                GUITool.GetReferencedPanel(uiOwner, referencedPanelContainer);
        }

        public void ReleaseReferencedPanel(string uiOwner, ReferencedPanelContainer referencedPanelContainer)
        {
            if (GUITool != null)
                GUITool.ReleaseReferencedPanel(uiOwner, referencedPanelContainer);
        }

        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            var helpEventArgs = new CancelEventArgs();
            OnDTMHelpRequested(helpEventArgs);
            hevent.Handled = helpEventArgs.Cancel;
            if (!hevent.Handled)
                base.OnHelpRequested(hevent);
        }

        /// <summary>
        /// Called when the user asks for help (F1) on the panel: set Cancel when the help was shown
        /// </summary>
        protected virtual void OnDTMHelpRequested(CancelEventArgs helpEventArgs)
        {
        }

        /// <summary>
        /// Formats a help context tag (key=value;...) into the HHID the help manager shows
        /// </summary>
        protected string GetFormattedHelpContext(string helpContext)
        {
            return hmiPresenter != null ? hmiPresenter.ExtractDisplayHelpParams(helpContext) : helpContext;
        }
    }
}
