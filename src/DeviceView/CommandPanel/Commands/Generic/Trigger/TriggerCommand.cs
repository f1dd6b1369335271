/*
 * Drives a trigger from three directions through ActivateTrigger: its boolean state component, its
 * graphical interface and direct calls on the command. ActivateTrigger stores the new state and
 * passes it to whichever of the component and the interface did not send it. Initialize hooks the
 * component's value change and the interface's launch and release events to one handler, and the
 * component's title, colour, enabled and visible changes to the Update...Interface methods;
 * Release undoes all of them. When command requests are used, a launch from any sender other than
 * the command sets the request to waiting, and in AutoRelease mode every accepted launch is
 * followed at once by a release.
 */
using System.Drawing;

using ArchitectureLayer.Architecture;

using DeviceView.CommandPanel.Commands.Generic.InterfaceComponent;

namespace DeviceView.CommandPanel.Commands.Generic.Trigger
{
    /// <summary>
    /// Command made of one trigger (a push button): launching the trigger sets its state component (attribute and
    /// services); in auto-release mode the trigger is released right after.
    /// </summary>
    public abstract class TriggerCommand : CommandBase
    {
        private const string _RootXmlNodeName = "TriggerCommandConfiguration";

        private const string _TriggerDataXmlNodeName = "TriggerData";

        private readonly TriggerCommandStateInterfaceComponentBase triggerCommandInterfaceComponent;

        private CommandModes commandMode;

        private bool triggerActivated;

        /// <summary>
        /// True while ActivateTrigger is passing a change on, which blocks nested calls during that
        /// time.
        /// </summary>
        private bool activatingTrigger;

        protected TriggerCommand(string commandId, IKernel kernel)
            : base(commandId, kernel)
        {
            // The component receives the TriggerData node name as its configuration root; its
            // reader is registered below as a child of the command's reader.
            this.triggerCommandInterfaceComponent = new TriggerCommandStateInterfaceComponentBase(_TriggerDataXmlNodeName, kernel);

            RegisterInterfaceComponent(this.triggerCommandInterfaceComponent);

            CustomDataXmlReader.RegisterChildReader(this.triggerCommandInterfaceComponent.RootXmlReaderProvider);

            ConfigurationRootNodeName = _RootXmlNodeName;
        }

        protected TriggerCommandStateInterfaceComponentBase TriggerCommandInterfaceComponent
        {
            get { return this.triggerCommandInterfaceComponent; }
        }

        /// <summary>
        /// Null when the base interface is missing or does not implement
        /// ITriggerCommandGraphicalInterface.
        /// </summary>
        protected virtual ITriggerCommandGraphicalInterface GraphicalInterface
        {
            get { return base.GraphicalInterface as ITriggerCommandGraphicalInterface; }
        }

        public CommandModes CommandMode
        {
            get { return this.commandMode; }
            set
            {
                this.commandMode = value;

                // The mode is forwarded only if an interface exists at that moment, which is why
                // Initialize forwards it as well.
                if(GraphicalInterface != null)
                {
                    GraphicalInterface.CommandMode = this.commandMode;
                }
            }
        }

        public bool TriggerEnabled
        {
            get { return this.triggerCommandInterfaceComponent.GetEnabled(); }
        }

        public bool TriggerIsActivated()
        {
            return this.triggerActivated;
        }

        /// <summary>
        /// Launches (activate true) or releases the trigger.
        /// </summary>
        public virtual void ActivateTrigger(object sender, bool activate)
        {
            // There are three guards. activatingTrigger blocks re-entrant calls that SetValue or
            // the interface may make while the state is passed on. A call with the current state
            // does nothing. A disabled trigger still accepts changes from the command itself or
            // from its component, but not from the interface or from other callers.
            if(!this.activatingTrigger
               && this.triggerActivated != activate
               && (TriggerEnabled || sender == this || sender == this.triggerCommandInterfaceComponent))
            {
                this.activatingTrigger = true;

                this.triggerActivated = activate;

                // The component is not told of a change it reported itself; otherwise it receives
                // the new state with this command as sender.
                if(sender != this.triggerCommandInterfaceComponent)
                {
                    this.triggerCommandInterfaceComponent.SetValue(this, this.triggerActivated);
                }

                // The same rule applies to the interface: it is only told of changes it did not
                // send, and it is told with this command as sender.
                if(sender != GraphicalInterface && GraphicalInterface != null)
                {
                    GraphicalInterface.ActivateTrigger(this, this.triggerActivated);
                }

                // This is cleared before the request and auto-release steps, so the nested
                // ActivateTrigger(this, false) below is not blocked by the first guard.
                this.activatingTrigger = false;

                // A trigger launched by the user is a request to the device, as a switch command's change is.
                if(this.triggerActivated && sender != this && UseCommandRequest)
                {
                    // Launches made by the command itself, including its own calls, do not open a
                    // request, and releases never do.
                    CommandRequestState = CommandRequestStates.WaitingForRequest;
                }

                // For example, the interface sends true: the state becomes true, the component
                // receives true and the request waits. This call then releases with sender this,
                // which passes the enabled guard and sends false to both the component and the
                // interface.
                if(this.triggerActivated && CommandMode == CommandModes.AutoRelease)
                {
                    ActivateTrigger(this, false);
                }
            }
        }

        protected virtual void UpdateTriggerEnabledInterface(object sender, bool enabled)
        {
            if(GraphicalInterface != null && sender != GraphicalInterface)
            {
                GraphicalInterface.TriggerEnabled = enabled;
            }
        }

        protected virtual void UpdateTriggerVisibleInterface(object sender, bool visible)
        {
            if(GraphicalInterface != null && sender != GraphicalInterface)
            {
                GraphicalInterface.TriggerVisible = visible;
            }
        }

        protected virtual void UpdateTriggerLabelInterface(object sender, string label)
        {
            // The label and the two colours below are applied only while the component's
            // TitleInterfaceUpdateAllowed is true.
            if(this.triggerCommandInterfaceComponent.TitleInterfaceUpdateAllowed && GraphicalInterface != null && sender != GraphicalInterface)
            {
                GraphicalInterface.TriggerLabel = label ?? string.Empty;
            }
        }

        protected virtual void UpdateTriggerBackColorInterface(object sender, Color color)
        {
            if(this.triggerCommandInterfaceComponent.TitleInterfaceUpdateAllowed && !color.Equals(Color.Empty) && GraphicalInterface != null && sender != GraphicalInterface)
            {
                GraphicalInterface.TriggerBackColor = color;
            }
        }

        protected virtual void UpdateTriggerForeColorInterface(object sender, Color color)
        {
            if(this.triggerCommandInterfaceComponent.TitleInterfaceUpdateAllowed && !color.Equals(Color.Empty) && GraphicalInterface != null && sender != GraphicalInterface)
            {
                GraphicalInterface.TriggerForeColor = color;
            }
        }

        protected override void UpdateInterface()
        {
            base.UpdateInterface();

            UpdateTriggerLabelInterface(this, this.triggerCommandInterfaceComponent.GetTitleValue());
            UpdateTriggerBackColorInterface(this, this.triggerCommandInterfaceComponent.GetTitleBackColor());
            UpdateTriggerForeColorInterface(this, this.triggerCommandInterfaceComponent.GetTitleForeColor());
            // Uses TriggerEnabled, which reads the component's enabled state.
            UpdateTriggerEnabledInterface(this, TriggerEnabled);
            UpdateTriggerVisibleInterface(this, this.triggerCommandInterfaceComponent.GetVisible());
        }

        private void TriggerChangedHandler(object sender, bool state)
        {
            // Events that this command sent are ignored. Others reach ActivateTrigger with their
            // original sender, so the guards there can tell the interface and the component apart.
            if(sender != this)
            {
                ActivateTrigger(sender, state);
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            this.triggerCommandInterfaceComponent.ValueChanged += TriggerChangedHandler;
            this.triggerCommandInterfaceComponent.TitleValueChanged += UpdateTriggerLabelInterface;
            this.triggerCommandInterfaceComponent.TitleBackColorChanged += UpdateTriggerBackColorInterface;
            this.triggerCommandInterfaceComponent.TitleForeColorChanged += UpdateTriggerForeColorInterface;
            this.triggerCommandInterfaceComponent.EnabledChanged += UpdateTriggerEnabledInterface;
            this.triggerCommandInterfaceComponent.VisibleChanged += UpdateTriggerVisibleInterface;

            if(GraphicalInterface != null)
            {
                GraphicalInterface.CommandMode = this.commandMode;
                // Launch and release events share one handler, because the state they carry tells
                // ActivateTrigger which of the two it is.
                GraphicalInterface.TriggerLaunched += TriggerChangedHandler;
                GraphicalInterface.TriggerReleased += TriggerChangedHandler;
            }
        }

        public override void Release()
        {
            if(GraphicalInterface != null)
            {
                // These are unhooked first, mirroring Initialize, which hooked them last.
                GraphicalInterface.TriggerLaunched -= TriggerChangedHandler;
                GraphicalInterface.TriggerReleased -= TriggerChangedHandler;
            }

            this.triggerCommandInterfaceComponent.ValueChanged -= TriggerChangedHandler;
            this.triggerCommandInterfaceComponent.TitleValueChanged -= UpdateTriggerLabelInterface;
            this.triggerCommandInterfaceComponent.TitleBackColorChanged -= UpdateTriggerBackColorInterface;
            this.triggerCommandInterfaceComponent.TitleForeColorChanged -= UpdateTriggerForeColorInterface;
            this.triggerCommandInterfaceComponent.EnabledChanged -= UpdateTriggerEnabledInterface;
            this.triggerCommandInterfaceComponent.VisibleChanged -= UpdateTriggerVisibleInterface;

            base.Release();
        }

        public override bool Enabled
        {
            set
            {
                base.Enabled = value;

                this.triggerCommandInterfaceComponent.SetEnabled(this, Enabled);
            }
        }

        public override bool Visible
        {
            set
            {
                base.Visible = value;

                this.triggerCommandInterfaceComponent.SetVisible(this, Visible);
            }
        }

        protected override void OnCommandRequestStateChanged(object sender, int requestState)
        {
            // When command requests are used, a new request or a new cancel request is answered at
            // once by setting the state back to no request; any other state is left as it is.
            if(UseCommandRequest)
            {
                switch(requestState)
                {
                    case CommandRequestStates.NewRequest:
                    case CommandRequestStates.NewCancelRequest:
                        CommandRequestState = CommandRequestStates.NoRequest;
                        break;
                }
            }
        }

        /// <summary>
        /// AutoRelease, value 0, is the only mode, and it is also the default value of the
        /// commandMode field.
        /// </summary>
        public enum CommandModes
        {
            /// <summary>
            /// The trigger is released as soon as it is launched (push button).
            /// </summary>
            AutoRelease = 0
        }
    }
}
