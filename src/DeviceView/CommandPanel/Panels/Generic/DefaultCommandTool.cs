using System.Collections.Generic;

using ArchitectureLayer.Architecture;

using GUILibraryInterfaces.DialogBox;

using RENLAVO.FM.Architecture;

namespace DeviceView.CommandPanel.Panels.Generic
{
    /// <summary>
    /// Command tool a command panel hands to its commands: the kernel, the registered commands, the command data,
    /// the data paths relative to the panel's owner and the modal dialog boxes (shown by the functions manager).
    /// </summary>
    public class DefaultCommandTool : ICommandTool
    {
        private IKernel kernel;

        private IDictionary<string, ICommand> commands;

        private IDictionary<string, object> commandData;

        private IArchitectureElement architectureElementOwner;

        public IKernel Kernel
        {
            get { return this.kernel; }
            set { this.kernel = value; }
        }

        public IDictionary<string, ICommand> Commands
        {
            get { return this.commands; }
            set { this.commands = value; }
        }

        public IDictionary<string, object> CommandData
        {
            get { return this.commandData; }
            set { this.commandData = value; }
        }

        /// <summary>
        /// Architecture element owning the command panel (base of its data paths).
        /// </summary>
        public IArchitectureElement ArchitectureElementOwner
        {
            get { return this.architectureElementOwner; }
            set { this.architectureElementOwner = value; }
        }

        public string GetFullAbsoluteDataPathFromCommandPanelOwner(string dataRelativePath)
        {
            return this.GetFullAbsoluteDataPath(this.architectureElementOwner, dataRelativePath);
        }

        public string GetFullAbsoluteDataPath(IArchitectureElement archiElement, string dataRelativePath)
        {
            return this.kernel.GetFullAbsoluteDataPath(archiElement, dataRelativePath);
        }

        public int DisplayModalDialogBox(string panelId, params object[] userData)
        {
            int result = (int)DialogBoxResult.Canceled;

            IList<FunctionsManagerBrick> functionsManagers = this.kernel.ElementsProvider.GetElements<FunctionsManagerBrick>();

            if(functionsManagers.Count > 0)
            {
                // A dialog box that was not shown (or closed without an answer) answers nothing: it is a cancel.
                object[] answer = functionsManagers[0].DisplayComplexDialogBox(panelId, userData);
                if ((answer != null) && (answer.Length > 0) && (answer[0] is int))
                {
                    result = (int)answer[0];
                }
            }

            return result;
        }
    }
}
