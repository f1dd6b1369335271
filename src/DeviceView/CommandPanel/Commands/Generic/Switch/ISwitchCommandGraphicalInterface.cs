/*
 * Defines the graphical contract for a two-state switch command. Each state has its own colors,
 * label, picture, enabled and visible flags, an activation method, a query, and entered and left
 * events. The combined look is read back as one SwitchCommandGraphicalState flag value. A
 * dictionary can map such values to title pictures, and a settable handler can rewrite a state
 * before the picture is updated. UpdateTitlePicture applies the result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DeviceView.CommandPanel.Commands.Generic.Switch
{
    /// <summary>
    /// Bit flags that combine into one value. For example, Visible, Enabled, FirstStateVisible and
    /// FirstStateOn give 1+2+4+16 = 23.
    /// </summary>
    [FlagsAttribute]
    public enum SwitchCommandGraphicalState
    {
        /// <summary>
        /// Zero means no flag is set, so it cannot be tested with HasFlag; every value contains
        /// zero.
        /// </summary>
        NullState           = 0,
        Visible             = 1 << 0,
        Enabled             = 1 << 1,
        FirstStateVisible   = 1 << 2,
        FirstStateEnabled   = 1 << 3,
        FirstStateOn        = 1 << 4,
        SecondStateVisible  = 1 << 5,
        SecondStateEnabled  = 1 << 6,
        SecondStateOn       = 1 << 7
    }

    /// <summary>
    /// Takes a state and returns a state, so a handler can pass it through unchanged or return a
    /// different combination of flags.
    /// </summary>
    public delegate SwitchCommandGraphicalState SwitchCommandGraphicalStateUpdateHandler(object sender, SwitchCommandGraphicalState state);

    /// <summary>
    /// The bool carries the state flag that goes with the entered or left notification.
    /// </summary>
    public delegate void SwitchCommandStateEventHandler(object sender, bool state);

    public interface ISwitchCommandGraphicalInterface : ICommandBaseGraphicalInterface
    {
        #region Command mode

        SwitchCommand.CommandModes CommandMode
        {
            get;
            set;
        }

        #endregion

        #region First state

        Color FirstStateBackColor
        {
            get;
            set;
        }

        Color FirstStateForeColor
        {
            get;
            set;
        }

        string FirstStateLabel
        {
            get;
            set;
        }

        Image FirstStatePicture
        {
            get;
            set;
        }

        bool FirstStatePictureVisible
        {
            get;
            set;
        }

        bool FirstStateEnabled
        {
            get;
            set;
        }

        bool FirstStateVisible
        {
            get;
            set;
        }

        void ActivateFirstState(object sender, bool activate);

        bool FirstStateIsActivated();

        event SwitchCommandStateEventHandler FirstStateEntered;

        event SwitchCommandStateEventHandler FirstStateLeft;

        #endregion

        #region Second state

        Color SecondStateBackColor
        {
            get;
            set;
        }

        Color SecondStateForeColor
        {
            get;
            set;
        }

        string SecondStateLabel
        {
            get;
            set;
        }

        Image SecondStatePicture
        {
            get;
            set;
        }

        bool SecondStatePictureVisible
        {
            get;
            set;
        }

        bool SecondStateEnabled
        {
            get;
            set;
        }

        bool SecondStateVisible
        {
            get;
            set;
        }

        void ActivateSecondState(object sender, bool activate);

        bool SecondStateIsActivated();

        event SwitchCommandStateEventHandler SecondStateEntered;

        event SwitchCommandStateEventHandler SecondStateLeft;
        
        #endregion

        #region Graphical state

        /// <summary>
        /// Read-only combination of the flags above, describing the switch's current look.
        /// </summary>
        SwitchCommandGraphicalState State
        {
            get;
        }

        /// <summary>
        /// Each key stands for a whole combination of flags, such as 23, and not for a single bit.
        /// </summary>
        IDictionary<SwitchCommandGraphicalState, Image> StateTitlePictures
        {
            get;
            set;
        }

        /// <summary>
        /// Settable hook of the delegate type above, so callers can swap in their own state
        /// mapping.
        /// </summary>
        SwitchCommandGraphicalStateUpdateHandler TitlePictureGraphicalStateUpdateHandler
        {
            get;
            set;
        }

        #endregion

        #region Title picture auto-update

        // Done in base interface
        #endregion

        void UpdateTitlePicture();
    }
}
