/*
 * Provides the shared WinForms layout and synchronisation for a command that edits one value of
 * type CommandValueType between a minimum and a maximum. It uses a horizontal scroll bar, a text
 * box with a small inverted vertical scroll bar, and labels for the minimum, maximum and value.
 * Subclasses supply equality and the two conversions between a value and an integer scroll
 * position, and every range, position and step here is computed through them. SetValue stores the
 * value, moves whichever scroll bars did not start the change and raises ValueChanged, while the
 * text box text is kept and reported separately through SetDisplayedValue, DisplayedValueChanged
 * and DisplayedValueValidated. The valueIsSetting and ValueUpdateAllowedInternal flags keep the
 * control events fired by these programmatic updates from feeding back into SetValue or
 * SetDisplayedValue, and the setters that touch controls marshal themselves onto the UI thread
 * with Invoke.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DeviceView.CommandPanel.Commands.Generic.GraphicalInterface;

namespace DeviceView.CommandPanel.Commands.Generic.Value.GraphicalInterface
{
    /// <summary>Base class for the graphical interfaces of the value commands.</summary>
    /// <typeparam name="CommandValueType">Type of the command value.</typeparam>
    public abstract class ValueCommandBaseGraphicalInterface<CommandValueType> : Commands.Generic.GraphicalInterface.CommandBaseGraphicalInterface,
                                                                                 IValueCommandGraphicalInterface<CommandValueType>
    {
        #region Constants

        private const    string _FunctionNameConvertToDecimal                     = "ConvertToDecimal";
        /// <summary>
        /// Composite format strings: this one expects four arguments and the next one three.
        /// </summary>
        private const    string _ErrorMsgCanNotConvertStringToValue               = "{0}-{1} : can not convert the string \"{2}\" to the value type \"{3}\".";
        private const    string _ErrorMsgCanNotFindAttribute                      = "{0}-{1} : can not find the attribute \"{2}\".";

        /// <summary>
        /// Default control size in pixels, passed to SetDefaultAndCurrentSize in the constructor
        /// and reused as Size in InitializeComponent.
        /// </summary>
        protected const  int    _ValueCommandDefaultWidth                         = 220;
        protected const  int    _ValueCommandDefaultHeight                        = 108;

        #endregion

        #region Variables

        /// <summary>Value.</summary>
        private CommandValueType                        value;

        /// <summary>Minimum of the value.</summary>
        private CommandValueType                        minimumValue;

        /// <summary>Maximum of the value.</summary>
        private CommandValueType                        maximumValue;

        /// <summary>Value minimum step.</summary>
        private CommandValueType                        valueMinimumStep;

        /// <summary>Value maximum step.</summary>
        private CommandValueType                        valueMaximumStep;

        /// <summary>Check if a character is authorized inside the displayed value.</summary>
        private ValueCommandDisplayedValueCheckCharDelegate displayedValueCheckChar;

        /// <summary>Value is being setting ?.</summary>
        private bool                                    valueIsSetting;

        /// <summary>Internal sender tool.</summary>
        private readonly                                InternalSenderTool internalSenderTool;

        /// <summary>Original sender</summary>
        private object                                  originalSender;

        /// <summary>Update allow ?.</summary>
        private bool                                    valueUpdateAllowedInternal                     = true;

        /// <summary>
        /// Added to every scroll bar Maximum together with the integer maximum step. A WinForms
        /// scroll bar only lets the user reach Maximum - LargeChange + 1, and LargeChange is set to
        /// the maximum step. With minimum 0, maximum 100 and maximum step 10, the bar Maximum
        /// becomes 100 + 10 - 1 = 109, and the highest reachable position is 109 - 10 + 1 = 100.
        /// </summary>
        private int                                     _ValueScrollBarMaximumValueCorrection          = -1;

        /// <summary>
        /// Cached flags returned by DisplayedValueEnabled and DisplayedValueVisible; they record
        /// the last request, since the scroll bars' own Enabled state is also rewritten by the
        /// position updates.
        /// </summary>
        private bool                                    displayedValueIsEnabled                        = true;
        private bool                                    displayedValueIsVisible                        = true;

        #endregion

        #region Constructors

        /// <summary>
        /// Order matters: the inner controls only exist after InitializeComponent, so the sender
        /// tool is created and given the three input controls afterwards; registering them earlier
        /// would pass null fields.
        /// </summary>
        protected ValueCommandBaseGraphicalInterface()
        {
            SetDefaultAndCurrentSize(_ValueCommandDefaultWidth, _ValueCommandDefaultHeight);

            InitializeComponent();

            // OriginalSender starts as the control itself; the property is protected so derived
            // classes can replace it.
            OriginalSender      = this;
            internalSenderTool  = new InternalSenderTool(this);

            internalSenderTool.RegisterInternalSender(ValueScrollBarControl);
            internalSenderTool.RegisterInternalSender(DisplayedValueScrollBarControl);
            internalSenderTool.RegisterInternalSender(DisplayedValueControl);
        }

        /// <summary>
        /// On finalisation the sender tool is asked to unregister what the constructor registered.
        /// </summary>
        ~ValueCommandBaseGraphicalInterface()
        {
            internalSenderTool.UnregisterInternalSender();
        }

        #endregion

        #region Properties

        /// <summary>Internal sender tool.</summary>
        protected InternalSenderTool InternalSenderTool
        {
            get
            {
                return internalSenderTool;
            }
        }

        /// <summary>Value is being setting ?.</summary>
        protected bool ValueIsSetting
        {
            // Exposed so derived classes can ignore control events raised during a programmatic
            // update, as the handlers here do.
            get
            {
                return valueIsSetting;
            }
        }

        /// <summary>Original sender</summary>
        protected object OriginalSender
        {
            get
            {
                return originalSender;
            }
            set
            {
                originalSender = value;
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Enter ('\r') raises DisplayedValueValidated with the current text instead of being
        /// checked. Any other character is passed to DisplayedValueCheckChar when one is set, and a
        /// false answer marks the key as handled so the text box drops it. With no checker, every
        /// character is accepted.
        /// </summary>
        private void displayedValueControl_KeyPress(object sender, KeyPressEventArgs eventArguments)
        {
            if (sender != this)
            {
                if (eventArguments.KeyChar == '\r')
                {
                    if (DisplayedValueValidated != null)
                    {
                        DisplayedValueValidated(sender, GetDisplayedValue());
                    }
                }
                else
                {
                    if (displayedValueCheckChar != null)
                    {
                        eventArguments.Handled = !displayedValueCheckChar(sender, eventArguments.KeyChar);
                    }
                }
            }
        }

        /// <summary>
        /// Only user edits are forwarded; while valueIsSetting is true the text is being written by
        /// SetDisplayedValue itself, and forwarding it would raise DisplayedValueChanged twice.
        /// Passing the text box as sender makes SetDisplayedValue report the change without writing
        /// the text back. The typed text is not converted into the value here.
        /// </summary>
        private void displayedValueControl_TextChanged(object sender, EventArgs eventArguments)
        {
            if ((sender != this) && (ValueIsSetting == false))
            {
                SetDisplayedValue(sender, DisplayedValueControl.Text);
            }
        }

        /// <summary>
        /// Wired to LostFocus in InitializeComponent, so leaving the text box validates the text
        /// just as pressing Enter does.
        /// </summary>
        private void displayedValueControl_TextValidated(object sender, EventArgs eventArguments)
        {
            if ((sender != this) && (DisplayedValueValidated != null))
            {
                DisplayedValueValidated(sender, GetDisplayedValue());
            }
        }

        /// <summary>
        /// Converts the horizontal bar position back to a value and stores it with the bar as
        /// sender, so SetValue does not move this bar again. Ignored while a programmatic update is
        /// running.
        /// </summary>
        private void valueScrollBarControl_ValueChanged(object sender, EventArgs eventArguments)
        {
            if ((sender != this) && (ValueIsSetting == false))
            {
                CommandValueType newValue = ComputeValueFromIntegerValue(ValueScrollBarControl.Value);

                SetValue(sender, newValue);
            }
        }

        /// <summary>
        /// The vertical bar runs inverted because its position grows downwards, so the value
        /// integer is maximum - position + minimum. With minimum 0 and maximum 100, position 70
        /// gives 100 - 70 + 0 = 30.
        /// </summary>
        private void displayedValueScrollBarControl_ValueChanged(object sender, EventArgs eventArguments)
        {
            if ((sender != this) && (ValueIsSetting == false))
            {
                int              integerValue  = (ComputeIntegerValueFromValue(MaximumValue) - DisplayedValueScrollBarControl.Value + ComputeIntegerValueFromValue(MinimumValue));
                CommandValueType newValue     = ComputeValueFromIntegerValue(integerValue);

                SetValue(sender, newValue);
            }
        }

        #endregion

        #region Methods

        #region Displayed value

        /// <summary>Background color of the displayed value.</summary>
        public virtual Color DisplayedValueBackColor
        {
            get
            {
                return DisplayedValueControl.BackColor;
            }
            // Goes through SetDisplayedValueBackColor so that a call from another thread is
            // marshalled to the UI thread; the other display properties follow the same pattern.
            set
            {
                SetDisplayedValueBackColor(value);
            }
        }

        /// <summary>Foreground color of the displayed value.</summary>
        public virtual Color DisplayedValueForeColor
        {
            get
            {
                return DisplayedValueControl.ForeColor;
            }
            set
            {
                SetDisplayedValueForeColor(value);
            }
        }

        /// <summary>Is the displayed value enabled ?.</summary>
        public virtual bool DisplayedValueEnabled
        {
            get
            {
                return displayedValueIsEnabled;
            }
            set
            {
                SetDisplayedValueEnabled(value);
            }
        }

        /// <summary>Is the displayed value visible ?.</summary>
        public virtual bool DisplayedValueVisible
        {
            get
            {
                return displayedValueIsVisible;
            }
            set
            {
                // Shows or hides all eight inner controls together.
                SetDisplayedValueVisible(value);
            }
        }

        #endregion

        #region ValueCommandGraphicalInterface implementation

        /// <summary>
        /// Cleared while the scroll bar ranges are rebuilt. UpdateValueScrollBarPosition assigns
        /// Value, which fires the bar's ValueChanged. When the rebuild comes from a step setter,
        /// valueIsSetting is still false, so this flag is what keeps that event from reaching
        /// SetValue.
        /// </summary>
        private bool ValueUpdateAllowedInternal
        {
            get
            {
                return valueUpdateAllowedInternal;
            }
            set
            {
                valueUpdateAllowedInternal = value;
            }
        }

        /// <summary>
        /// Ignored while the ranges are rebuilt, or when ValuesAreEquals finds the new value equal
        /// to the current one, so repeated or echoed values raise no event. valueIsSetting stays
        /// true throughout so the scroll bar handlers, fired when positions are set here, do not
        /// call back in. The sending bar is not repositioned because it already shows the value,
        /// and the text box is not touched. No range check is made: a value outside the limits is
        /// stored and the position updates then disable the bars.
        /// </summary>
        public virtual void SetValue(object sender, CommandValueType newValue)
        {
            if ((ValueUpdateAllowedInternal == true) &&
                (ValuesAreEquals(GetValue(), newValue) == false))
            {
                valueIsSetting = true;

                value = newValue;

                if (sender != ValueScrollBarControl)
                {
                    UpdateValueScrollBarPosition();
                }

                if (sender != DisplayedValueScrollBarControl)
                {
                    UpdateDisplayedValueScrollBarPosition();
                }

                if (ValueChanged != null)
                {
                    // The sender is passed through InternalSenderTool, where the three inner input
                    // controls were registered. The event is raised on the calling thread, since
                    // this method does not marshal.
                    ValueChanged(this.InternalSenderTool.GetSenderForOutside(sender), value);
                }

                valueIsSetting = false;
            }
        }

        public virtual CommandValueType GetValue()
        {
            return value;
        }

        public virtual CommandValueType MinimumValue
        {
            get
            {
                return minimumValue;
            }
            set
            {
                // Neither limit clamps the current value. After a change, both bar ranges and
                // steps are rebuilt, and a value now outside the range leaves its bars disabled.
                if (ValuesAreEquals(minimumValue, value) == false)
                {
                    valueIsSetting = true;

                    minimumValue   = value;

                    UpdateValueScrollBars();

                    valueIsSetting = false;
                }
            }
        }

        public virtual CommandValueType MaximumValue
        {
            get
            {
                return maximumValue;
            }
            set
            {
                // Same as MinimumValue; raising the maximum from 100 to 200 with maximum step 10
                // sets each bar Maximum to 200 + 10 - 1 = 209.
                if (ValuesAreEquals(maximumValue, value) == false)
                {
                    valueIsSetting = true;

                    maximumValue   = value;

                    UpdateValueScrollBars();

                    valueIsSetting = false;
                }
            }
        }

        public virtual CommandValueType ValueMinimumStep
        {
            get
            {
                return valueMinimumStep;
            }
            // Unlike the limits, steps rebuild the bars on every assignment, even when unchanged.
            // The maximum step also widens each bar Maximum, as traced at
            // _ValueScrollBarMaximumValueCorrection.
            set
            {
                valueMinimumStep = value;

                UpdateValueScrollBars();
            }
        }

        public virtual CommandValueType ValueMaximumStep
        {
            get
            {
                return valueMaximumStep;
            }
            set
            {
                valueMaximumStep = value;

                UpdateValueScrollBars();
            }
        }

        public event ValueCommandValueChangedDelegate<CommandValueType> ValueChanged;

        /// <summary>
        /// Marshals to the UI thread first. An edit from the text box always raises
        /// DisplayedValueChanged and leaves the text alone. Any other sender writes the text only
        /// when it differs, with valueIsSetting set so the TextChanged handler ignores the write,
        /// and then raises DisplayedValueChanged with the new text.
        /// </summary>
        public virtual void SetDisplayedValue(object sender, string newValue)
        {
            if (this.InvokeRequired == true)
            {
                Invoke(new SetTextSenderDelegate(SetDisplayedValue), new object[] { sender, newValue });

                return;
            }

            if ((sender == DisplayedValueControl) || (GetDisplayedValue().Equals(newValue) == false))
            {
                valueIsSetting = true;

                if (sender != DisplayedValueControl)
                {
                    DisplayedValueControl.Text = newValue;
                }

                if (DisplayedValueChanged != null)
                {
                    DisplayedValueChanged(this.InternalSenderTool.GetSenderForOutside(sender), GetDisplayedValue());
                }

                valueIsSetting = false;
            }
        }

        public virtual string GetDisplayedValue()
        {
            return DisplayedValueControl.Text;
        }

        public virtual string DisplayedMinimumValue
        {
            get
            {
                return DisplayedMinimumValueControl.Text;
            }
            set
            {
                SetDisplayedMinimumValue(value);
            }
        }

        public virtual string DisplayedMaximumValue
        {
            get
            {
                return DisplayedMaximumValueControl.Text;
            }
            set
            {
                SetDisplayedMaximumValue(value);
            }
        }

        public ValueCommandDisplayedValueCheckCharDelegate DisplayedValueCheckChar
        {
            get
            {
                return displayedValueCheckChar;
            }
            set
            {
                displayedValueCheckChar = value;
            }
        }

        /// <summary>
        /// DisplayedValueChanged carries the text after each edit or programmatic change.
        /// DisplayedValueValidated fires on Enter or loss of focus and receives the raw inner
        /// control as sender, not one passed through the sender tool.
        /// </summary>
        public event ValueCommandDisplayedValueChangedDelegate   DisplayedValueChanged;
        public event ValueCommandDisplayedValueValidatedDelegate DisplayedValueValidated;

        public virtual string ValueLabel
        {
            get
            {
                return ValueLabelControl.Text;
            }
            set
            {
                SetValueLabel(value);
            }
        }

        public virtual string MinimumValueLabel
        {
            get
            {
                return MinimumValueLabelControl.Text;
            }
            set
            {
                SetMinimumValueLabel(value);
            }
        }

        public virtual string MaximumValueLabel
        {
            get
            {
                return MaximumValueLabelControl.Text;
            }
            set
            {
                SetMaximumValueLabel(value);
            }
        }

        #endregion

        #region Tools

        /// <summary>
        /// Ranges are set before steps; UpdateValueScrollBarsSteps then sets LargeChange to the
        /// maximum step, which, together with the enlarged Maximum, fixes the reachable range.
        /// </summary>
        protected virtual void UpdateValueScrollBars()
        {
            UpdateValueScrollBar();
            UpdateDisplayedValueScrollBar();
            UpdateValueScrollBarsSteps();
        }

        /// <summary>
        /// Re-runs itself on the UI thread when called from another thread. Minimum is the integer
        /// form of MinimumValue, while Maximum adds the maximum step and the -1 correction. The
        /// position is then refreshed against the new range.
        /// </summary>
        protected virtual void UpdateValueScrollBar()
        {
            if (this.InvokeRequired == true)
            {
                Invoke(new CommandBaseGraphicalInterface.SetVoidDelegate (UpdateValueScrollBar));

                return;
            }

            ValueUpdateAllowedInternal        = false;

            int valueScrollBarMinimumValue    = ComputeIntegerValueFromValue (MinimumValue);
            int valueScrollBarMaximumValue    = ComputeIntegerValueFromValue (MaximumValue);

            ValueScrollBarControl.Minimum     = valueScrollBarMinimumValue;
            ValueScrollBarControl.Maximum     = valueScrollBarMaximumValue + ComputeIntegerValueFromValue(valueMaximumStep) + _ValueScrollBarMaximumValueCorrection;

            UpdateValueScrollBarPosition();

            ValueUpdateAllowedInternal        = true;
        }

        protected virtual void UpdateValueScrollBarPosition()
        {
            if (this.InvokeRequired == true)
            {
                Invoke(new CommandBaseGraphicalInterface.SetVoidDelegate (UpdateValueScrollBarPosition));

                return;
            }

            int valueScrollBarValue           = ComputeIntegerValueFromValue (GetValue());

            // Setting a ScrollBar Value outside Minimum..Maximum throws, so an out-of-range value
            // disables the bar instead. The check uses the widened Maximum, so an integer between
            // the maximum and maximum + step - 1 is still placed.
            if ((valueScrollBarValue                >=
                 ValueScrollBarControl.Minimum)     &&
                (valueScrollBarValue                <=
                 ValueScrollBarControl.Maximum))
            {
                // Enabled is set here on every update, whatever SetDisplayedValueEnabled last set.
                ValueScrollBarControl.Enabled  = true;
                ValueScrollBarControl.Value    = valueScrollBarValue;
            }
            else
            {
                ValueScrollBarControl.Enabled  = false;
            }
        }

        /// <summary>
        /// Same as UpdateValueScrollBar for the vertical bar, with the same range, since the
        /// inversion maps the minimum to the maximum and back within it.
        /// </summary>
        protected virtual void UpdateDisplayedValueScrollBar()
        {
            if (this.InvokeRequired == true)
            {
                Invoke(new CommandBaseGraphicalInterface.SetVoidDelegate (UpdateDisplayedValueScrollBar));

                return;
            }

            ValueUpdateAllowedInternal                 = false;

            int displayedValueScrollBarMinimumValue    = ComputeIntegerValueFromValue (MinimumValue);
            int displayedValueScrollBarMaximumValue    = ComputeIntegerValueFromValue (MaximumValue);

            DisplayedValueScrollBarControl.Minimum     = displayedValueScrollBarMinimumValue;
            DisplayedValueScrollBarControl.Maximum     = displayedValueScrollBarMaximumValue + ComputeIntegerValueFromValue(valueMaximumStep) + _ValueScrollBarMaximumValueCorrection;

            UpdateDisplayedValueScrollBarPosition();

            ValueUpdateAllowedInternal                 = true;
        }

        protected virtual void UpdateDisplayedValueScrollBarPosition()
        {
            if (this.InvokeRequired == true)
            {
                Invoke(new CommandBaseGraphicalInterface.SetVoidDelegate (UpdateDisplayedValueScrollBarPosition));

                return;
            }

            // Inverted position: with minimum 0, maximum 100 and value 30 the bar is set to 100 -
            // 30 + 0 = 70. The maximum value puts the bar at its top end and the minimum value at
            // its bottom end.
            int displayedValueScrollBarValue           = (ComputeIntegerValueFromValue (MaximumValue) - ComputeIntegerValueFromValue (GetValue()) + ComputeIntegerValueFromValue (MinimumValue));

            if ((displayedValueScrollBarValue          >=
                 DisplayedValueScrollBarControl.Minimum)     &&
                (displayedValueScrollBarValue          <=
                 DisplayedValueScrollBarControl.Maximum))
            {
                DisplayedValueScrollBarControl.Enabled = true;
                DisplayedValueScrollBarControl.Value   = displayedValueScrollBarValue;
            }
            else
            {
                DisplayedValueScrollBarControl.Enabled = false;
            }
        }

        /// <summary>
        /// Both bars share the same steps: SmallChange for arrow clicks, and LargeChange for clicks
        /// in the track, which also fixes the highest reachable position.
        /// </summary>
        protected virtual void UpdateValueScrollBarsSteps()
        {
            if (this.InvokeRequired == true)
            {
                Invoke(new CommandBaseGraphicalInterface.SetVoidDelegate (UpdateValueScrollBarsSteps));

                return;
            }

            ValueScrollBarControl.SmallChange          = ComputeIntegerValueFromValue (ValueMinimumStep);
            ValueScrollBarControl.LargeChange          = ComputeIntegerValueFromValue (ValueMaximumStep);

            DisplayedValueScrollBarControl.SmallChange = ComputeIntegerValueFromValue (ValueMinimumStep);
            DisplayedValueScrollBarControl.LargeChange = ComputeIntegerValueFromValue (ValueMaximumStep);
        }

        /// <summary>
        /// Subclass contract: ValuesAreEquals decides when a set or limit change is skipped, and
        /// the two conversions map between a value and a scroll position. The step sizes go through
        /// the same conversion as values, so a step becomes a number of scroll positions.
        /// </summary>
        protected abstract bool ValuesAreEquals                (CommandValueType value1, CommandValueType value2);
        protected abstract CommandValueType ComputeValueFromIntegerValue(int integerValue);
        protected abstract int ComputeIntegerValueFromValue(CommandValueType value);

        #endregion

        #region Accessors

        /// <summary>Displayed value control.</summary>
        public TextBox DisplayedValueControl
        {
            // These accessors expose the inner controls directly; changes made through them skip
            // the marshalling and the flags used by the setters.
            get
            {
                return displayedValueControl;
            }
        }

        /// <summary>Displayed value scroll bar control.</summary>
        public VScrollBar DisplayedValueScrollBarControl
        {
            get
            {
                return displayedValueScrollBarControl;
            }
        }

        /// <summary>Displayed minimum value label control.</summary>
        public Label DisplayedMinimumValueControl
        {
            get
            {
                return displayedMinimumValueControl;
            }
        }

        /// <summary>Displayed maximum value label control.</summary>
        public Label DisplayedMaximumValueControl
        {
            get
            {
                return displayedMaximumValueControl;
            }
        }

        /// <summary>Value label control.</summary>
        public Label ValueLabelControl
        {
            get
            {
                return valueLabelControl;
            }
        }

        /// <summary>Minimum value label control.</summary>
        public Label MinimumValueLabelControl
        {
            get
            {
                return minimumValueLabelControl;
            }
        }

        /// <summary>Maximum value label control.</summary>
        public Label MaximumValueLabelControl
        {
            get
            {
                return maximumValueLabelControl;
            }
        }

        /// <summary>Value scroll bar control.</summary>
        public HScrollBar ValueScrollBarControl
        {
            get
            {
                return valueScrollBarControl;
            }
        }

        #endregion

        #region Setters

        /// <summary>
        /// Each setter below re-invokes itself on the UI thread with its argument when called from
        /// another thread, then assigns the property on the inner control.
        /// </summary>
        protected void SetDisplayedValueBackColor(Color color)
        {
            if (this.InvokeRequired == true)
            {
                Invoke(new CommandBaseGraphicalInterface.SetColorDelegate (SetDisplayedValueBackColor), new object[] { color });

                return;
            }

            DisplayedValueControl.BackColor = color;
        }

        protected void SetDisplayedValueForeColor(Color color)
        {
            if (this.InvokeRequired == true)
            {
                Invoke(new CommandBaseGraphicalInterface.SetColorDelegate (SetDisplayedValueForeColor), new object[] { color });

                return;
            }

            DisplayedValueControl.ForeColor = color;
        }

        protected void SetDisplayedValueEnabled(bool enabled)
        {
            if (this.InvokeRequired == true)
            {
                Invoke(new CommandBaseGraphicalInterface.SetBoolDelegate (SetDisplayedValueEnabled), new object[] { enabled });

                return;
            }

            displayedValueIsEnabled               = enabled;

            // The labels stay enabled; only the text box and the two scroll bars follow the flag.
            DisplayedValueControl.Enabled         = displayedValueIsEnabled;
            DisplayedValueScrollBarControl.Enabled= displayedValueIsEnabled;
            ValueScrollBarControl.Enabled         = displayedValueIsEnabled;
        }

        protected void SetDisplayedValueVisible(bool visible)
        {
            if (this.InvokeRequired == true)
            {
                Invoke(new CommandBaseGraphicalInterface.SetBoolDelegate(SetDisplayedValueVisible), new object[] { visible });

                return;
            }

            displayedValueIsVisible = visible;

            MinimumValueLabelControl.Visible = displayedValueIsVisible;
            ValueLabelControl.Visible = displayedValueIsVisible;
            MaximumValueLabelControl.Visible = displayedValueIsVisible;

            DisplayedMinimumValueControl.Visible = displayedValueIsVisible;
            DisplayedValueControl.Visible = displayedValueIsVisible;
            DisplayedValueScrollBarControl.Visible = displayedValueIsVisible;
            DisplayedMaximumValueControl.Visible = displayedValueIsVisible;

            ValueScrollBarControl.Visible = displayedValueIsVisible;
        }

        /// <summary>
        /// Sets only the label text; the MinimumValue property is separate and is not changed by
        /// this string.
        /// </summary>
        protected void SetDisplayedMinimumValue(string value)
        {
            if (this.InvokeRequired == true)
            {
                Invoke(new CommandBaseGraphicalInterface.SetTextDelegate (SetDisplayedMinimumValue), new object[] { value });

                return;
            }

            DisplayedMinimumValueControl.Text = value;
        }

        protected void SetDisplayedMaximumValue(string value)
        {
            if (this.InvokeRequired == true)
            {
                Invoke(new CommandBaseGraphicalInterface.SetTextDelegate (SetDisplayedMaximumValue), new object[] { value });

                return;
            }

            DisplayedMaximumValueControl.Text = value;
        }

        protected void SetValueLabel(string label)
        {
            if (this.InvokeRequired == true)
            {
                Invoke(new CommandBaseGraphicalInterface.SetTextDelegate (SetValueLabel), new object[] { label });

                return;
            }

            ValueLabelControl.Text = label;
        }

        protected void SetMinimumValueLabel(string label)
        {
            if (this.InvokeRequired == true)
            {
                Invoke(new CommandBaseGraphicalInterface.SetTextDelegate (SetMinimumValueLabel), new object[] { label });

                return;
            }

            MinimumValueLabelControl.Text = label;
        }

        protected void SetMaximumValueLabel(string label)
        {
            if (this.InvokeRequired == true)
            {
                Invoke(new CommandBaseGraphicalInterface.SetTextDelegate (SetMaximumValueLabel), new object[] { label });

                return;
            }

            MaximumValueLabelControl.Text = label;
        }

        #endregion

        #endregion

        #region ICommandGraphicalInterface implementation

        /// <summary>
        /// Explicit implementation mapping straight onto Enabled and Visible of the whole control,
        /// unlike DisplayedValueEnabled and DisplayedValueVisible, which affect only the inner
        /// controls.
        /// </summary>
        bool ICommandBaseGraphicalInterface.Enabled
        {
            get
            {
                return Enabled;
            }
            set
            {
                Enabled = value;
            }
        }

        bool ICommandBaseGraphicalInterface.Visible
        {
            get
            {
                return Visible;
            }
            set
            {
                Visible = value;
            }
        }

        #endregion

        #region Visual element

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when one exists, then lets the base class dispose
            // the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() 
        {
            this.minimumValueLabelControl   = new System.Windows.Forms.Label();
            this.valueLabelControl          = new System.Windows.Forms.Label();
            this.maximumValueLabelControl   = new System.Windows.Forms.Label();
            this.displayedMinimumValueControl   = new System.Windows.Forms.Label();
            this.displayedMaximumValueControl   = new System.Windows.Forms.Label();
            this.valueScrollBarControl      = new System.Windows.Forms.HScrollBar();
            this.displayedValueControl   = new System.Windows.Forms.TextBox();
            this.displayedValueScrollBarControl      = new System.Windows.Forms.VScrollBar();
            this.SuspendLayout();
            // 
            // ControlsPanel
            //
            this.ControlsPanel.Controls.Add(this.valueScrollBarControl);
            this.ControlsPanel.Controls.Add(this.displayedMaximumValueControl);
            this.ControlsPanel.Controls.Add(this.displayedMinimumValueControl);
            this.ControlsPanel.Controls.Add(this.displayedValueControl);
            this.ControlsPanel.Controls.Add(this.displayedValueScrollBarControl);
            this.ControlsPanel.Controls.Add(this.maximumValueLabelControl);
            this.ControlsPanel.Controls.Add(this.valueLabelControl);
            this.ControlsPanel.Controls.Add(this.minimumValueLabelControl);
            // 
            // minimumValueLabelControl
            // 
            this.minimumValueLabelControl.Location = new System.Drawing.Point(4, 6);
            this.minimumValueLabelControl.Name = "minimumValueLabelControl";
            this.minimumValueLabelControl.Size = new System.Drawing.Size(53, 13);
            this.minimumValueLabelControl.TabIndex = 0;
            this.minimumValueLabelControl.Text = "minimumValueLabelControl";
            this.minimumValueLabelControl.TextAlign =  System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // valueLabelControl
            // 
            this.valueLabelControl.Anchor = (System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this.valueLabelControl.Location = new System.Drawing.Point(63, 6);
            this.valueLabelControl.Name = "valueLabelControl";
            this.valueLabelControl.Size = new System.Drawing.Size(90, 13);
            this.valueLabelControl.TabIndex = 1;
            this.valueLabelControl.Text = "valueLabelControl";
            this.valueLabelControl.TextAlign =  System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // maximumValueLabelControl
            // 
            this.maximumValueLabelControl.Anchor = (System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.maximumValueLabelControl.Location = new System.Drawing.Point(159, 6);
            this.maximumValueLabelControl.Name = "maximumValueLabelControl";
            this.maximumValueLabelControl.Size = new System.Drawing.Size(53, 13);
            this.maximumValueLabelControl.TabIndex = 2;
            this.maximumValueLabelControl.Text = "maximumValueLabelControl";
            this.maximumValueLabelControl.TextAlign =  System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // displayedMinimumValueControl
            // 
            this.displayedMinimumValueControl.Location = new System.Drawing.Point(3, 31);
            this.displayedMinimumValueControl.Name = "displayedMinimumValueControl";
            this.displayedMinimumValueControl.Size = new System.Drawing.Size(53, 17);
            this.displayedMinimumValueControl.TabIndex = 4;
            this.displayedMinimumValueControl.Text = "displayedMinimumValueControl";
            this.displayedMinimumValueControl.TextAlign =  System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // displayedMaximumValueControl
            // 
            this.displayedMaximumValueControl.Anchor = (System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.displayedMaximumValueControl.Location = new System.Drawing.Point(159, 31);
            this.displayedMaximumValueControl.Name = "displayedMaximumValueControl";
            this.displayedMaximumValueControl.Size = new System.Drawing.Size(53, 17);
            this.displayedMaximumValueControl.TabIndex = 5;
            this.displayedMaximumValueControl.Text = "displayedMaximumValueControl";
            this.displayedMaximumValueControl.TextAlign =  System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // valueScrollBarControl
            // 
            this.valueScrollBarControl.Anchor = (System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this.valueScrollBarControl.Location = new System.Drawing.Point(4, 57);
            this.valueScrollBarControl.Name = "valueScrollBarControl";
            this.valueScrollBarControl.Size = new System.Drawing.Size(208, 15);
            this.valueScrollBarControl.TabIndex = 6;
            this.valueScrollBarControl.ValueChanged += new System.EventHandler(this.valueScrollBarControl_ValueChanged);
            // 
            // displayedValueControl
            // 
            this.displayedValueControl.Anchor = (System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this.displayedValueControl.Location = new System.Drawing.Point(63, 28);
            this.displayedValueControl.Name = "displayedValueControl";
            this.displayedValueControl.Size = new System.Drawing.Size(79, 20);
            this.displayedValueControl.TabIndex = 7;
            this.displayedValueControl.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.displayedValueControl.TextChanged += new System.EventHandler(this.displayedValueControl_TextChanged);
            this.displayedValueControl.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.displayedValueControl_KeyPress);
            this.displayedValueControl.LostFocus += new System.EventHandler(this.displayedValueControl_TextValidated);
            // 
            // displayedValueScrollBarControl
            // 
            this.displayedValueScrollBarControl.Anchor = (System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.displayedValueScrollBarControl.Location = new System.Drawing.Point(143, 28);
            this.displayedValueScrollBarControl.Name = "displayedValueScrollBarControl";
            this.displayedValueScrollBarControl.Size = new System.Drawing.Size(10, 20);
            this.displayedValueScrollBarControl.TabIndex = 8;
            this.displayedValueScrollBarControl.ValueChanged += new System.EventHandler(this.displayedValueScrollBarControl_ValueChanged);
            // 
            // ValueCommandBaseGraphicalInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "ValueCommandBaseGraphicalInterface";
            this.Size = new System.Drawing.Size(_ValueCommandDefaultWidth, _ValueCommandDefaultHeight);
            this.ResumeLayout(false);
        }

        #endregion

        #region Variables

        /// <summary>
        /// Designer component container; Dispose only disposes it when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion

        #region Controls

        /// <summary>
        /// Inner controls created in InitializeComponent and placed in the base class's
        /// ControlsPanel.
        /// </summary>
        private System.Windows.Forms.Label    minimumValueLabelControl;
        private System.Windows.Forms.Label    maximumValueLabelControl;
        private System.Windows.Forms.Label    valueLabelControl;
        private System.Windows.Forms.Label    displayedMinimumValueControl;
        private System.Windows.Forms.Label    displayedMaximumValueControl;

        /// <summary>
        /// The horizontal bar holds positions in value order, and the vertical bar holds them
        /// inverted.
        /// </summary>
        private System.Windows.Forms.HScrollBar      valueScrollBarControl;
        private System.Windows.Forms.VScrollBar      displayedValueScrollBarControl;

        /// <summary>
        /// Holds the displayed text, which is reported through its own events and is not parsed
        /// into the value here.
        /// </summary>
        private System.Windows.Forms.TextBox         displayedValueControl;

        #endregion
    }
}
