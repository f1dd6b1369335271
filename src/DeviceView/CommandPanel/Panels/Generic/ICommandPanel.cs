/*
 * Declares the panel contract: initialize and release with matching state flags, a read-only
 * title, and loading from a file path. It adds Enabled and Visible switches and the hosting
 * control, plus events for title and activation changes. The two delegates declared here are also
 * used by the activation manager.
 */
using System.Windows.Forms;

namespace DeviceView.CommandPanel.Panels.Generic
{
    /// <summary>
    /// The new title is passed as the only argument, without a sender.
    /// </summary>
    public delegate void CommandPanelTitleChangeDelegate(string title);

    public delegate void CommandPanelActivatedChangeDelegate(bool activated);

    public interface ICommandPanel
    {
        #region Initialization methods

        void Initialize();

        bool IsInitialized
        {
            get;
        }

        void Release();

        bool IsReleased
        {
            get;
        }

        #endregion Initialization methods

        #region Properties

        string Title { get; }

        event CommandPanelTitleChangeDelegate TitleChanged;

        event CommandPanelActivatedChangeDelegate ActivatedChanged;

        void LoadConfiguration(string configurationFilePath);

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

        Control CommandPanelControl
        {
            get;
        }

        #endregion Properties
    }
}
