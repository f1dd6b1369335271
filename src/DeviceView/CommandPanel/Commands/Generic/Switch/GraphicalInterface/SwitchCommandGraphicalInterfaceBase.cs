/*
 * Holds the on/off flags of a switch command's two states and turns user requests into events,
 * leaving controls and drawing to derived classes. ActivateFirstState and ActivateSecondState set
 * a flag without raising events. OnUserFirstState and OnUserSecondState, which derived classes
 * call on user input, set the flag and then raise the entered or left event. Every flag change
 * calls ShowStates and UpdateTitlePicture. UpdateTitlePicture packs the visibility, enabled and on
 * flags into a SwitchCommandGraphicalState, lets an optional handler rework it and shows the
 * picture mapped to the result.
 */
using System.Collections.Generic;
using System.Drawing;

using DeviceView.CommandPanel.Commands.Generic.GraphicalInterface;

namespace DeviceView.CommandPanel.Commands.Generic.Switch.GraphicalInterface
{
    /// <summary>
    /// Common part of the graphical interfaces of the switch commands: the two states (activated, enabled, visible),
    /// the events raised when the user enters or leaves a state, and the title picture chosen from the graphical state.
    /// The derived interfaces hold the controls and show the states.
    /// </summary>
    public abstract class SwitchCommandGraphicalInterfaceBase : CommandBaseGraphicalInterface, ISwitchCommandGraphicalInterface
    {
        /// <summary>
        /// Only stored here; derived interfaces read it to decide how a click maps to a state
        /// request.
        /// </summary>
        private SwitchCommand.CommandModes commandMode;

        private bool firstStateOn;

        private bool secondStateOn;

        /// <summary>
        /// Keyed by exact flag combinations; a state missing from the map leaves the title picture
        /// as it is.
        /// </summary>
        private IDictionary<SwitchCommandGraphicalState, Image> stateTitlePictures;

        /// <summary>
        /// Optional hook that may rewrite the computed state before the picture lookup.
        /// </summary>
        private SwitchCommandGraphicalStateUpdateHandler titlePictureGraphicalStateUpdateHandler;

        public event SwitchCommandStateEventHandler FirstStateEntered;

        public event SwitchCommandStateEventHandler FirstStateLeft;

        public event SwitchCommandStateEventHandler SecondStateEntered;

        public event SwitchCommandStateEventHandler SecondStateLeft;

        public SwitchCommand.CommandModes CommandMode
        {
            get { return this.commandMode; }
            set { this.commandMode = value; }
        }

        public abstract Color FirstStateBackColor { get; set; }

        public abstract Color FirstStateForeColor { get; set; }

        public abstract string FirstStateLabel { get; set; }

        public abstract Image FirstStatePicture { get; set; }

        public abstract bool FirstStatePictureVisible { get; set; }

        public abstract bool FirstStateEnabled { get; set; }

        public abstract bool FirstStateVisible { get; set; }

        public abstract Color SecondStateBackColor { get; set; }

        public abstract Color SecondStateForeColor { get; set; }

        public abstract string SecondStateLabel { get; set; }

        public abstract Image SecondStatePicture { get; set; }

        public abstract bool SecondStatePictureVisible { get; set; }

        public abstract bool SecondStateEnabled { get; set; }

        public abstract bool SecondStateVisible { get; set; }

        /// <summary>
        /// Shows the activated states on the controls.
        /// </summary>
        protected abstract void ShowStates();

        public void ActivateFirstState(object sender, bool activate)
        {
            // Sets the flag without raising FirstStateEntered or FirstStateLeft, so a state
            // applied from the command does not come back as a user request.
            this.firstStateOn = activate;
            this.ShowStates();
            this.UpdateTitlePicture();
        }

        public bool FirstStateIsActivated()
        {
            return this.firstStateOn;
        }

        public void ActivateSecondState(object sender, bool activate)
        {
            this.secondStateOn = activate;
            this.ShowStates();
            this.UpdateTitlePicture();
        }

        public bool SecondStateIsActivated()
        {
            return this.secondStateOn;
        }

        /// <summary>
        /// The user asks for the first state to be entered (true) or left (false).
        /// </summary>
        protected void OnUserFirstState(bool activate)
        {
            // Requests equal to the current flag are dropped, so no event fires for them.
            if(activate != this.firstStateOn)
            {
                // The flag is set before the event is raised, so handlers see the new state
                // through FirstStateIsActivated.
                this.ActivateFirstState(this, activate);

                // One handler signature serves both events; activate tells which direction was
                // taken.
                SwitchCommandStateEventHandler handler = activate ? this.FirstStateEntered : this.FirstStateLeft;

                if(handler != null)
                {
                    handler(this, activate);
                }
            }
        }

        /// <summary>
        /// The user asks for the second state to be entered (true) or left (false).
        /// </summary>
        protected void OnUserSecondState(bool activate)
        {
            if(activate != this.secondStateOn)
            {
                this.ActivateSecondState(this, activate);

                SwitchCommandStateEventHandler handler = activate ? this.SecondStateEntered : this.SecondStateLeft;

                if(handler != null)
                {
                    handler(this, activate);
                }
            }
        }

        public SwitchCommandGraphicalState State
        {
            get
            {
                // Each true flag adds its bit: a visible, enabled control whose two states are
                // both visible and enabled, with only the first on, gives Visible | Enabled |
                // FirstStateVisible | FirstStateEnabled | FirstStateOn | SecondStateVisible |
                // SecondStateEnabled.
                SwitchCommandGraphicalState state = SwitchCommandGraphicalState.NullState;

                if(this.Visible) state |= SwitchCommandGraphicalState.Visible;
                if(this.Enabled) state |= SwitchCommandGraphicalState.Enabled;
                if(this.FirstStateVisible) state |= SwitchCommandGraphicalState.FirstStateVisible;
                if(this.FirstStateEnabled) state |= SwitchCommandGraphicalState.FirstStateEnabled;
                if(this.firstStateOn) state |= SwitchCommandGraphicalState.FirstStateOn;
                if(this.SecondStateVisible) state |= SwitchCommandGraphicalState.SecondStateVisible;
                if(this.SecondStateEnabled) state |= SwitchCommandGraphicalState.SecondStateEnabled;
                if(this.secondStateOn) state |= SwitchCommandGraphicalState.SecondStateOn;

                return state;
            }
        }

        public IDictionary<SwitchCommandGraphicalState, Image> StateTitlePictures
        {
            get { return this.stateTitlePictures; }
            set
            {
                this.stateTitlePictures = value;
                // Applies the new map to the current state at once.
                this.UpdateTitlePicture();
            }
        }

        public SwitchCommandGraphicalStateUpdateHandler TitlePictureGraphicalStateUpdateHandler
        {
            get { return this.titlePictureGraphicalStateUpdateHandler; }
            set
            {
                this.titlePictureGraphicalStateUpdateHandler = value;
                this.UpdateTitlePicture();
            }
        }

        /// <summary>
        /// Shows the title picture bound to the current graphical state (as reworked by the update handler).
        /// </summary>
        public void UpdateTitlePicture()
        {
            SwitchCommandGraphicalState state = this.State;

            if(this.titlePictureGraphicalStateUpdateHandler != null)
            {
                // The handler receives this interface as sender along with the computed state, and
                // its return value becomes the lookup key.
                state = this.titlePictureGraphicalStateUpdateHandler(this, state);
            }

            Image picture;

            // With no map, or no entry for the state, the current TitlePicture is kept rather than
            // cleared.
            if(this.stateTitlePictures != null && this.stateTitlePictures.TryGetValue(state, out picture))
            {
                this.TitlePicture = picture;
            }
        }

        protected override void OnEnabledChanged(System.EventArgs e)
        {
            // Enabled is part of the state, so the title picture is looked up again once it
            // changes.
            base.OnEnabledChanged(e);
            this.UpdateTitlePicture();
        }
    }
}
