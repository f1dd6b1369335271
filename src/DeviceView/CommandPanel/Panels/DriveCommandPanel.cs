/*
 * Builds the drive's command panel from five commands, each registered under a fixed id: panel
 * activation, run/stop, forward/reverse, an integer value and reset.
 */
using ArchitectureLayer.Architecture;

using DeviceView.CommandPanel.Commands.Standard.ActivateCommandPanel;
using DeviceView.CommandPanel.Commands.Standard.ForwardReverse;
using DeviceView.CommandPanel.Commands.Standard.Reset;
using DeviceView.CommandPanel.Commands.Standard.RunStop;
using DeviceView.CommandPanel.Commands.Standard.Value;
using DeviceView.CommandPanel.Panels.Generic;

namespace DeviceView.CommandPanel.Panels
{
    /// <summary>
    /// The drive's command panel: activating the panel, run/stop, forward/reverse, the set-point value and the
    /// fault reset, each bound by its configuration file (named in the panel's description) to the device's attributes.
    /// </summary>
    public class DriveCommandPanel : CommandPanelBase
    {
        protected override void RegisterCommands()
        {
            // Each command is given its id and the panel's kernel; the value command is created
            // from its class directly, and the other four come from the private nested classes
            // below.
            this.RegisterCommand(new ActivateCommand("ActivateCommandPanel", this.Kernel));
            this.RegisterCommand(new RunStopCommand("RunStop", this.Kernel));
            this.RegisterCommand(new ForwardReverseCommand("ForwardReverse", this.Kernel));
            this.RegisterCommand(new ValueCommandInteger("Value", this.Kernel));
            this.RegisterCommand(new ResetCommand("Reset", this.Kernel));
        }

        /// <summary>
        /// Each nested class adds only a constructor that passes the id and the kernel on to its
        /// base class; none of them overrides anything.
        /// </summary>
        private sealed class ActivateCommand : ActivateCommandPanelCommandDefault
        {
            public ActivateCommand(string commandId, IKernel kernel) : base(commandId, kernel) { }
        }

        private sealed class RunStopCommand : RunStopCommandBase
        {
            public RunStopCommand(string commandId, IKernel kernel) : base(commandId, kernel) { }
        }

        private sealed class ForwardReverseCommand : ForwardReverseCommandBase
        {
            public ForwardReverseCommand(string commandId, IKernel kernel) : base(commandId, kernel) { }
        }

        private sealed class ResetCommand : ResetCommandBase
        {
            public ResetCommand(string commandId, IKernel kernel) : base(commandId, kernel) { }
        }
    }
}
