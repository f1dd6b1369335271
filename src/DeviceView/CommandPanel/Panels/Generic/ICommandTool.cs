/*
 * Declares the services shared by commands: resolving a relative data path against the panel's
 * owner or a given architecture element, showing a modal dialog by panel id, and exposing the
 * kernel.
 */
using System.Collections.Generic;
using ArchitectureLayer.Architecture;

namespace DeviceView.CommandPanel.Panels.Generic
{
    public interface ICommandTool
    {
        #region Methods

        string GetFullAbsoluteDataPathFromCommandPanelOwner(string dataRelativePath);

        string GetFullAbsoluteDataPath(IArchitectureElement archiElement, string dataRelativePath);

        int DisplayModalDialogBox(string panelId, params object[] userData);

        #endregion Methods

        #region Properties

        IKernel Kernel
        {
            get;
        }

        /// <summary>
        /// Commands are keyed by string, which lets one command find another.
        /// </summary>
        IDictionary<string, ICommand> Commands
        {
            get;
        }

        /// <summary>
        /// A string-keyed store of untyped values.
        /// </summary>
        IDictionary<string, object> CommandData
        {
            get;
        }

        #endregion Properties
    }
}
