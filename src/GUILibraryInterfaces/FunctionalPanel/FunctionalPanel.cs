using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GUILibraryInterfaces.BaseClassContainer;
using UIMessagesLibrary.UISpecificMessages;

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

        private readonly Dictionary<string, Action<object[]>> propertySubscribers = new Dictionary<string, Action<object[]>>();

        /// <summary>
        /// Calls the handler with the values each time the property is set on the panel
        /// </summary>
        public void SubscribeProperty(string propertyName, Action<object[]> handler)
        {
            Action<object[]> handlers;
            propertySubscribers.TryGetValue(propertyName, out handlers);
            propertySubscribers[propertyName] = handlers - handler + handler;
        }

        public override void SetPropertyValue(string propertyName, object propertyValue)
        {
            base.SetPropertyValue(propertyName, propertyValue);
            Action<object[]> handlers;
            if (propertySubscribers.TryGetValue(propertyName, out handlers) && handlers != null)
                handlers(propertyValue as object[] ?? new[] { propertyValue });
        }

        public void SetGUITool(IGUITool guiTool)
        {
            GUITool = guiTool;
        }

        /// <summary>
        /// The panel of the given id, as the GUI tool of the HMI manager gives it
        /// </summary>
        public IPanelContainer GetPanel(string thePanelId)
        {
            return GUITool != null ? GUITool.GetPanel(thePanelId) : null;
        }

        /// <summary>
        /// Shows the help page the help context names
        /// </summary>
        public void ShowHelp(HelpContext helpContext)
        {
            Help.ShowHelp(this, helpContext.FilePath, (HelpNavigator)helpContext.NavigationType, helpContext.Context);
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
