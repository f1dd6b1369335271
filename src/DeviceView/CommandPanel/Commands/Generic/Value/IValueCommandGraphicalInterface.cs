/*
 * Defines the graphical contract for a command that edits a typed value. It exposes the typed
 * value with its bounds and step sizes, and a text form of it with its own colors, bounds and
 * flags. A settable per-character check runs on input, and separate events signal a change and a
 * validation of the displayed text. The generic parameter fixes the type of the value, bounds and
 * steps.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DeviceView.CommandPanel.Commands.Generic.Value
{
    #region Component events and delegates

    /// <summary>
    /// Generic so the value event carries the command's own value type rather than object.
    /// </summary>
    public delegate void ValueCommandValueChangedDelegate<CommandValueType>(object sender, CommandValueType value);

    /// <summary>
    /// Returns a bool for each character, so the check gives an accept or reject answer one char at
    /// a time.
    /// </summary>
    public delegate bool ValueCommandDisplayedValueCheckCharDelegate(object sender, char value);

    public delegate void ValueCommandDisplayedValueChangedDelegate(object sender, string value);

    public delegate void ValueCommandDisplayedValueValidatedDelegate(object sender, string value);

    #endregion

    public interface IValueCommandGraphicalInterface<CommandValueType> : ICommandBaseGraphicalInterface
    {
        #region Value

        void SetValue(object sender, CommandValueType newValue);

        CommandValueType GetValue();

        /// <summary>
        /// The bounds and both steps use the same type as the value itself.
        /// </summary>
        CommandValueType MinimumValue
        {
            get;
            set;
        }

        CommandValueType MaximumValue
        {
            get;
            set;
        }

        CommandValueType ValueMinimumStep
        {
            get;
            set;
        }

        CommandValueType ValueMaximumStep
        {
            get;
            set;
        }

        event ValueCommandValueChangedDelegate<CommandValueType> ValueChanged;

        #endregion Value

        #region Displayed Real Value

        Color DisplayedValueBackColor
        {
            get;
            set;
        }

        Color DisplayedValueForeColor
        {
            get;
            set;
        }

        bool DisplayedValueEnabled
        {
            get;
            set;
        }

        bool DisplayedValueVisible
        {
            get;
            set;
        }

        /// <summary>
        /// The displayed value is a string kept apart from the typed value, and has its own setter,
        /// getter and events.
        /// </summary>
        void SetDisplayedValue(object sender, string newValue);

        string GetDisplayedValue();

        /// <summary>
        /// The bounds are also held as strings, for display beside the typed MinimumValue and
        /// MaximumValue.
        /// </summary>
        string DisplayedMinimumValue
        {
            get;
            set;
        }

        string DisplayedMaximumValue
        {
            get;
            set;
        }

        /// <summary>
        /// Write-only: the check can be installed but not read back through this interface.
        /// </summary>
        ValueCommandDisplayedValueCheckCharDelegate DisplayedValueCheckChar
        {
            set;
        }

        event ValueCommandDisplayedValueChangedDelegate DisplayedValueChanged;

        /// <summary>
        /// A separate event from DisplayedValueChanged, so editing the text and validating it can
        /// be handled differently.
        /// </summary>
        event ValueCommandDisplayedValueValidatedDelegate DisplayedValueValidated;

        #endregion Displayed Real Value

        #region Labels

        string ValueLabel
        {
            get;
            set;
        }

        string MinimumValueLabel
        {
            get;
            set;
        }

        string MaximumValueLabel
        {
            get;
            set;
        }

        #endregion
    }
}
