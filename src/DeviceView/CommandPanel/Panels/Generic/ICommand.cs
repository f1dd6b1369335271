/*
 * Declares what a command panel needs from each command: tool, control, id, title, enabled and
 * visible state. It also covers loading from a configuration file path, launching with any number
 * of arguments, initialize and release. The last group of methods is called at points in the
 * panel's own lifecycle.
 */
using System.Windows.Forms;

namespace DeviceView.CommandPanel.Panels.Generic
{
    public interface ICommand
    {
        #region Properties

        ICommandTool Tool
        {
            get;
            set;
        }

        Control Control
        {
            get;
        }

        string Id
        {
            get;
        }

        string Title
        {
            get;
        }

        bool Enabled
        {
            get;
            set;
        }

        bool Visible
        {
            get;
            set;
        }

        #endregion Properties

        #region Methods

        void LoadConfiguration(string configurationFilePath);

        /// <summary>
        /// Declared with params, so callers can pass zero or more arguments of any type.
        /// </summary>
        void LaunchCommand(params object[] arguments);

        void Initialize();

        void Release();

        #endregion Methods

        #region Events

        /// <summary>
        /// These are ordinary methods, not events, so the panel calls each command directly at each
        /// stage.
        /// </summary>
        void CommandPanelIsInitialized();
        void CommandPanelIsGoingToBeReleased();
        void CommandPanelIsGoingToBeDisplayed();
        void CommandPanelIsGoingToBeHidden();
        void CommandPanelIsGoingToBeActivated();
        void CommandPanelIsGoingToBeDeactivated();

        #endregion Events
    }
}
