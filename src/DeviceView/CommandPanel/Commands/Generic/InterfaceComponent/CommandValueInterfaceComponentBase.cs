/*
 * Keeps one typed command value in step with an optional bound parameter attribute and reports
 * each change to listeners through events. Every change, whether from the user or from the
 * attribute, goes through SetValue, which skips equal values. OnValueChanged then writes the
 * attribute back unless the attribute was the source, raises ValueChanged, refreshes the displayed
 * text and launches the change service, in that order. Bounds and labels are plain stored values,
 * each with its own events. The attribute path, bounds and labels come from a ValueData node read
 * through an XML reader registered in the constructor, and derived classes supply comparison and
 * text conversion.
 */
using System.Xml;

using ArchitectureLayer.Architecture;

using ParametersManager.Valorizations.Attributes;

using Tools.Xml;

namespace DeviceView.CommandPanel.Commands.Generic.InterfaceComponent
{
    /// <summary>
    /// Interface component of a command holding a value: the value (kept in step with its attribute), its bounds,
    /// its labels and its displayed (text) form.
    /// </summary>
    /// <typeparam name="CommandValueType">Type of the value.</typeparam>
    public abstract class CommandValueInterfaceComponentBase<CommandValueType> : CommandInterfaceComponentBase
    {
        #region Attributes

        /// <summary>
        /// Starts at the type's default (false, 0 or null) until it is first set.
        /// </summary>
        private CommandValueType value;

        private IAttribute valueAttribute = null;

        private CommandValueType minimumValue;

        private CommandValueType maximumValue;

        private string valueLabel = null;

        private string minimumValueLabel = null;

        private string maximumValueLabel = null;

        /// <summary>
        /// Text form of the value, kept up to date by OnValueChanged; null until the first change.
        /// </summary>
        private string displayedValue = null;

        private bool valueInterfaceUpdateAllowed = true;

        private bool valueLabelInterfaceUpdateAllowed = true;

        private bool valueAttributeUpdateAllowed = true;

        /// <summary>
        /// When false, SetValue ignores every change while no attribute is bound, so the value can
        /// only come from an attribute.
        /// </summary>
        private bool updateValueFromNoAttributeAllowed = true;

        // ValueData

        private readonly CustomNodeReader.StaticReaderProviderFromName interfaceDataValueDataXmlReaderProvider = null;

        private readonly CustomNodeReader interfaceDataValueDataXmlReader = new CustomNodeReader(_InterfaceDataValueDataXmlNodeName);

        private const string _InterfaceDataValueDataXmlNodeName = "ValueData";

        private const string _ValueAttributeFullPathXmlAttributeName = "valueAttributeFullPath";

        private const string _MinimumValueXmlAttributeName = "minimumValue";

        private const string _MaximumValueXmlAttributeName = "maximumValue";

        private const string _ValueLabelXmlAttributeName = "valueLabel";

        private const string _MinimumValueLabelXmlAttributeName = "minimumValueLabel";

        private const string _MaximumValueLabelXmlAttributeName = "maximumValueLabel";

        #endregion

        #region Constructor

        protected CommandValueInterfaceComponentBase(IKernel kernel)
            : base(kernel)
        {
            // LoadValueDataConfiguration runs when the reader meets the root of a ValueData node
            // under the interface data node.
            this.interfaceDataValueDataXmlReader.RootRead += this.LoadValueDataConfiguration;

            this.interfaceDataValueDataXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(this.interfaceDataValueDataXmlReader, _InterfaceDataValueDataXmlNodeName);

            this.InterfaceDataXmlReader.RegisterChildReader(this.interfaceDataValueDataXmlReaderProvider);
        }

        #endregion

        #region Delegates and events

        public delegate void ValueEventHandler(object sender, CommandValueType value);

        public delegate void AttributeEventHandler(object sender, IAttribute attribute);

        public delegate void ValueLabelEventHandler(object sender, string label);

        public delegate void DisplayedValueEventHandler(object sender, string value);

        public event ValueEventHandler ValueChanged;

        public event AttributeEventHandler ValueAttributeChanged;

        public event ValueEventHandler MinimumValueChanged;

        public event ValueEventHandler MaximumValueChanged;

        public event ValueLabelEventHandler ValueLabelChanged;

        public event ValueLabelEventHandler MinimumValueLabelChanged;

        public event ValueLabelEventHandler MaximumValueLabelChanged;

        public event DisplayedValueEventHandler DisplayedValueChanged;

        public event DisplayedValueEventHandler DisplayedMinimumValueChanged;

        public event DisplayedValueEventHandler DisplayedMaximumValueChanged;

        #endregion

        #region Value policy

        public abstract bool ValuesAreEquals(CommandValueType value1, CommandValueType value2);

        public abstract bool ValueIsGreater(CommandValueType value1, CommandValueType value2);

        public abstract bool ValueIsLower(CommandValueType value1, CommandValueType value2);

        /// <summary>
        /// Used for attribute strings and for the minimumValue and maximumValue configuration
        /// attributes; if the conversion throws, the exception reaches the caller.
        /// </summary>
        protected abstract CommandValueType ConvertValueFromString(string valueString);

        protected virtual string ConvertValueToString(CommandValueType value)
        {
            // The null test only matters for reference types such as string; a bool gives "True"
            // or "False".
            return value == null ? null : value.ToString();
        }

        #endregion

        #region Value

        public bool ValueInterfaceUpdateAllowed
        {
            get { return this.valueInterfaceUpdateAllowed; }
            set { this.valueInterfaceUpdateAllowed = value; }
        }

        public bool ValueAttributeUpdateAllowed
        {
            get { return this.valueAttributeUpdateAllowed; }
            set { this.valueAttributeUpdateAllowed = value; }
        }

        /// <summary>
        /// Whether the value may change while no value attribute is bound.
        /// </summary>
        public bool UpdateValueFromNoAttributeAllowed
        {
            get { return this.updateValueFromNoAttributeAllowed; }
            set { this.updateValueFromNoAttributeAllowed = value; }
        }

        public CommandValueType GetValue()
        {
            return this.value;
        }

        public void SetValue(object sender, CommandValueType newValue)
        {
            // Equal values are ignored, which also ends the loop when an attribute echoes a change
            // back; with no attribute bound, a change also needs
            // updateValueFromNoAttributeAllowed.
            if(!this.ValuesAreEquals(this.value, newValue)
               && (this.valueAttribute != null || this.updateValueFromNoAttributeAllowed))
            {
                this.value = newValue;

                this.OnValueChanged(sender, this.value);
            }
        }

        protected virtual void OnValueChanged(object sender, CommandValueType newValue)
        {
            // The attribute is updated before listeners hear of the change, so handlers that read
            // the attribute see the new value.
            this.UpdateValueAttribute(sender, newValue);

            if(this.ValueChanged != null)
            {
                this.ValueChanged(sender, newValue);
            }

            // The displayed text follows the value: an int set to 42 shows "42", and
            // DisplayedValueChanged fires only if the text actually differs.
            this.SetDisplayedValue(sender, this.ConvertValueToString(newValue));

            this.LaunchValueChangeService();
        }

        /// <summary>
        /// Launches the service(s) bound to a change of the value.
        /// </summary>
        protected virtual void LaunchValueChangeService()
        {
        }

        protected virtual void UpdateValueAttribute(object sender, CommandValueType newValue)
        {
            // Skipped when the change came from the attribute itself, so a value read from the
            // attribute is not written back to it; the original sender is passed on.
            if(this.valueAttributeUpdateAllowed && this.valueAttribute != null && sender != this.valueAttribute)
            {
                this.valueAttribute.ChangeFrom(sender, newValue);
            }
        }

        public IAttribute ValueAttribute
        {
            get { return this.valueAttribute; }
            set
            {
                // Assigning the same attribute again does nothing, so no handler is subscribed
                // twice.
                if(value != this.valueAttribute)
                {
                    if(this.valueAttribute != null)
                    {
                        // Detaches from the old attribute so its changes stop reaching this
                        // component.
                        this.valueAttribute.ValueChanged -= this.ValueAttributeValueChanged;
                    }

                    this.valueAttribute = value;

                    if(this.valueAttribute != null)
                    {
                        this.valueAttribute.ValueChanged += this.ValueAttributeValueChanged;

                        // Reads the new attribute's value at once; setting null only detaches and
                        // leaves the current value as it is.
                        this.SetValueFromAttribute(this.valueAttribute);
                    }

                    if(this.ValueAttributeChanged != null)
                    {
                        this.ValueAttributeChanged(this, this.valueAttribute);
                    }
                }
            }
        }

        private void ValueAttributeValueChanged(object sender, IAttribute attribute)
        {
            // Ignores notifications whose sender is this component.
            if(sender != this)
            {
                this.SetValueFromAttribute(attribute);
            }
        }

        private void SetValueFromAttribute(IAttribute attribute)
        {
            string attributeValue = attribute.AsString();

            // Null or empty attribute text leaves the value unchanged; otherwise the attribute is
            // passed as sender, so UpdateValueAttribute does not write the value back to it.
            if(!string.IsNullOrEmpty(attributeValue))
            {
                this.SetValue(attribute, this.ConvertValueFromString(attributeValue));
            }
        }

        /// <summary>
        /// Handler registered for the configured path; it receives the resolved attribute, or null,
        /// and rebinds through the ValueAttribute setter.
        /// </summary>
        private void UpdateValueAttributeObject(IAttribute attribute)
        {
            this.ValueAttribute = attribute;
        }

        #endregion

        #region Bounds

        public CommandValueType GetMinimumValue()
        {
            return this.minimumValue;
        }

        public void SetMinimumValue(object sender, CommandValueType newValue)
        {
            // Bounds are stored as given: the current value is not compared with them here, and
            // both events fire even when the bound does not change.
            this.minimumValue = newValue;

            if(this.MinimumValueChanged != null)
            {
                this.MinimumValueChanged(sender, newValue);
            }

            if(this.DisplayedMinimumValueChanged != null)
            {
                // The displayed bound uses the same conversion as the value, so an int minimum of
                // 0 shows as "0".
                this.DisplayedMinimumValueChanged(sender, this.GetDisplayedMinimumValue());
            }
        }

        public CommandValueType GetMaximumValue()
        {
            return this.maximumValue;
        }

        public void SetMaximumValue(object sender, CommandValueType newValue)
        {
            this.maximumValue = newValue;

            if(this.MaximumValueChanged != null)
            {
                this.MaximumValueChanged(sender, newValue);
            }

            if(this.DisplayedMaximumValueChanged != null)
            {
                this.DisplayedMaximumValueChanged(sender, this.GetDisplayedMaximumValue());
            }
        }

        public string GetDisplayedMinimumValue()
        {
            return this.ConvertValueToString(this.minimumValue);
        }

        public string GetDisplayedMaximumValue()
        {
            return this.ConvertValueToString(this.maximumValue);
        }

        #endregion

        #region Labels

        public bool ValueLabelInterfaceUpdateAllowed
        {
            get { return this.valueLabelInterfaceUpdateAllowed; }
            set { this.valueLabelInterfaceUpdateAllowed = value; }
        }

        public string GetValueLabel()
        {
            return this.valueLabel;
        }

        public void SetValueLabel(object sender, string label)
        {
            this.valueLabel = label;

            if(this.ValueLabelChanged != null)
            {
                this.ValueLabelChanged(sender, label);
            }
        }

        public string GetMinimumValueLabel()
        {
            return this.minimumValueLabel;
        }

        public void SetMinimumValueLabel(object sender, string label)
        {
            this.minimumValueLabel = label;

            if(this.MinimumValueLabelChanged != null)
            {
                this.MinimumValueLabelChanged(sender, label);
            }
        }

        public string GetMaximumValueLabel()
        {
            return this.maximumValueLabel;
        }

        public void SetMaximumValueLabel(object sender, string label)
        {
            this.maximumValueLabel = label;

            if(this.MaximumValueLabelChanged != null)
            {
                this.MaximumValueLabelChanged(sender, label);
            }
        }

        #endregion

        #region Displayed value

        public string GetDisplayedValue()
        {
            return this.displayedValue;
        }

        public void SetDisplayedValue(object sender, string newDisplayedValue)
        {
            // Strings are compared by content, so setting the same text again raises nothing.
            if(newDisplayedValue != this.displayedValue)
            {
                this.displayedValue = newDisplayedValue;

                if(this.DisplayedValueChanged != null)
                {
                    this.DisplayedValueChanged(sender, newDisplayedValue);
                }
            }
        }

        #endregion

        #region Configuration

        public virtual void LoadValueDataConfiguration(XmlReader configurationReader)
        {
            string xmlAttributeValue = configurationReader[_ValueAttributeFullPathXmlAttributeName];

            // The path is not resolved here; it is registered so that a later update resolves it
            // and hands the attribute to UpdateValueAttributeObject.
            if(!string.IsNullOrEmpty(xmlAttributeValue))
            {
                this.RegisterUpdatableAttribute(xmlAttributeValue, this.UpdateValueAttributeObject);
            }

            xmlAttributeValue = configurationReader[_MinimumValueXmlAttributeName];

            // Empty bound attributes are skipped; minimumValue="0" on an int component sets the
            // minimum to 0 and raises both minimum events.
            if(!string.IsNullOrEmpty(xmlAttributeValue))
            {
                this.SetMinimumValue(this, this.ConvertValueFromString(xmlAttributeValue));
            }

            xmlAttributeValue = configurationReader[_MaximumValueXmlAttributeName];

            if(!string.IsNullOrEmpty(xmlAttributeValue))
            {
                this.SetMaximumValue(this, this.ConvertValueFromString(xmlAttributeValue));
            }

            xmlAttributeValue = configurationReader[_ValueLabelXmlAttributeName];

            // Labels skip only a missing attribute, so an empty label attribute sets an empty
            // label.
            if(xmlAttributeValue != null)
            {
                this.SetValueLabel(this, xmlAttributeValue);
            }

            xmlAttributeValue = configurationReader[_MinimumValueLabelXmlAttributeName];

            if(xmlAttributeValue != null)
            {
                this.SetMinimumValueLabel(this, xmlAttributeValue);
            }

            xmlAttributeValue = configurationReader[_MaximumValueLabelXmlAttributeName];

            if(xmlAttributeValue != null)
            {
                this.SetMaximumValueLabel(this, xmlAttributeValue);
            }
        }

        public override void Release()
        {
            base.Release();
            // Clearing the attribute unsubscribes this component from the attribute's ValueChanged
            // event.
            this.ValueAttribute = null;
        }

        #endregion
    }
}
