/*
 * Holds a boolean attribute value as two copies. Edits change a working value, ApplyChanges
 * commits it into a persisted value, and CancelChanges restores it from there, with Modified true
 * while the two differ. Each write path (the Value property, From with an object, FromString and
 * FromHexString) converts its input to bool. It checks the result against Range when a non-default
 * range applies, then funnels into ChangeValue. ChangeValue updates the working value, optionally
 * the persisted one, and notifies only when something actually changed. Writing the persisted
 * value also marks the nearest enclosing parameter as modified from default.
 */
using System;
using System.Globalization;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.Properties;
using ParametersManager.Valorizations.Parameters;
using Tools;

namespace ParametersManager.Valorizations.Attributes
{
    /// <summary>
    /// Fixed texts used for output: hex form is a single digit "1" or "0" rather than a padded
    /// byte, and text form is "True" or "False".
    /// </summary>
    public class BooleanAttributeConstants
    {
        public const string TrueHexStringValue = "1";
        public const string FalseHexStringValue = "0";

        public const string TrueStringValue = "True";
        public const string FalseStringValue = "False";
    }

    public sealed class BooleanAttribute : Attribute
    {
        #region Construction

        /// <summary>
        /// The data type must parse initialValue into a boxed bool, otherwise the cast throws;
        /// working and persisted copies start equal, so a new attribute is not Modified.
        /// </summary>
        public BooleanAttribute(IDataType type, string myId, bool asConstant, string initialValue)
            : base(type, myId, asConstant, initialValue)
        {
            this.internalValue = (bool)type.ParseStringValue(initialValue);
            this.persistedValue = this.internalValue;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reads return the working value. Writes are silently ignored when the attribute is
        /// constant; otherwise they go through ChangeValue with persistence, so a write here is
        /// committed at once and CancelChanges will not undo it.
        /// </summary>
        public bool Value
        {
            get
            {
                return InternalValue;
            }
            set
            {
                if (!ISConstant)
                {
                    ChangeValue(null, value);
                }
            }
        }

        /// <summary>
        /// Get or Set the linked parameter Path. For MMI reasons.
        /// </summary>
        public string LinkedParameterPath
        {
            get;
            set;
        }

        /// <summary>
        /// Plain backing accessor with no side effects, so CancelChanges can restore the working
        /// value without touching the enclosing parameter.
        /// </summary>
        private bool InternalValue
        {
            get
            {
                return internalValue;
            }
            set
            {
                internalValue = value;                    
            }
        }

        /// <summary>
        /// Each write climbs the Parent chain to the first element that is an IParameter and sets
        /// its IsModifiedFromDefault, including ApplyChanges calls that leave the value unchanged;
        /// with no parameter ancestor the value is only stored.
        /// </summary>
        private bool PersistedValue
        {
            get
            {
                return this.persistedValue;
            }
            set
            {
                this.persistedValue = value;

                // To indicate that the enclosing Parameter of this attribbute has been modified
                IParameter currentParameter = this.Parent as IParameter;
                IElement currentParent = this.Parent;
                // Starts from Parent itself, so when Parent is already a parameter the loop body
                // never runs.
                while (currentParameter == null && currentParent != null)
                {
                    currentParameter = currentParent as IParameter;

                    currentParent = currentParent.Parent;
                }
                if (currentParameter != null)
                {
                    currentParameter.IsModifiedFromDefault = true;
                }
            }
        }

        #endregion

        #region IAttribute Implement

        public override bool Modified
        {
            get
            {
                return !(InternalValue == PersistedValue);
            }
        }

        /// <summary>
        /// Commits the working value; sends no notification and returns true.
        /// </summary>
        public override bool ApplyChanges()
        {
            PersistedValue = InternalValue;

            return true;
        }

        /// <summary>
        /// Restores the working value from the committed copy and notifies without persistence,
        /// even when the two were already equal.
        /// </summary>
        public override bool CancelChanges()
        {
            InternalValue = PersistedValue;

            // Notify only on Cancel changes, use the ApplyChanges mechanism on the Valorizations Parameter instead
            this.NotifyValueChanged(this, false);

            return true;
        }

        /// <summary>
        /// A change is taken when the working value differs, or when persisting and the persisted
        /// value differs. Example: working true, persisted false, new value true with persistence:
        /// the first test fails but the second holds, so persisted becomes true and listeners are
        /// notified. The same call without persistence does nothing.
        /// </summary>
        private void ChangeValue(object sender, bool newValue, bool applyToPersistedValue)
        {
            bool hasChanged = false;

            if ((internalValue != newValue) || (applyToPersistedValue && (PersistedValue != newValue)))
            {
                internalValue = newValue;

                if (applyToPersistedValue)
                {
                    PersistedValue = internalValue;
                }

                hasChanged = true;
            }

            if (hasChanged)
            {
                NotifyValueChanged(sender, applyToPersistedValue);
            }
        }

        /// <summary>
        /// Shortcut used by Value, From and the two-argument FromString and FromHexString; it
        /// always persists.
        /// </summary>
        private void ChangeValue(object sender, bool newValue)
        {
            ChangeValue(sender, newValue, true);
        }

        public override string AsHexString()
        {
            string hexValue;
            // Hex string value of a boolean is 0 or 1
            if (InternalValue)
            {
                hexValue = BooleanAttributeConstants.TrueHexStringValue;
            }
            else
            {
                hexValue = BooleanAttributeConstants.FalseHexStringValue;
            }
            return hexValue;
        }

        public override string PersistedValueAsHexString()
        {
            string hexValue;
            // Hex string value of a boolean is 0 or 1
            if (PersistedValue)
            {
                hexValue = BooleanAttributeConstants.TrueHexStringValue;
            }
            else
            {
                hexValue = BooleanAttributeConstants.FalseHexStringValue;
            }
            return hexValue;
        }

        public override string PersistedValueAsString()
        {
            return Convert.ToString(this.PersistedValue, CultureInfo.InvariantCulture);
        }

        public override string AsString()
        {
            return Convert.ToString(InternalValue, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// BitConverter writes a bool as one byte, 1 for true and 0 for false.
        /// </summary>
        public override byte[] AsBytes()
        {
            return BitConverter.GetBytes(InternalValue);
        }

        public override byte[] PersistedValueAsBytes()
        {
            return BitConverter.GetBytes(this.PersistedValue);
        }

        public override bool AsBoolean()
        {
            return InternalValue;
        }

        public override bool PersistedValueAsBoolean()
        {
            return PersistedValue;
        }

        /// <summary>
        /// Convert.ToBoolean accepts a bool, any numeric type (nonzero is true) or the text
        /// "True"/"False"; other input throws, and the catch turns it into false. A value rejected
        /// by the range also returns false without changing anything.
        /// </summary>
        protected override bool From(object sender, object value)
        {
            bool retCode = true;

            try
            {
                bool boolValue = Convert.ToBoolean(value, CultureInfo.InvariantCulture);

                if (RangeCheckRequired && Range != null && !Range.IsDefaultRange)
                {
                    retCode = Range.IsInRange(boolValue);
                }
                else
                {
                    retCode = true;
                }

                // Any exception raised while changing the value or notifying is caught below and
                // reported as false.
                if (retCode)
                {
                    retCode = false;
                    ChangeValue(sender, boolValue);
                    retCode = true;
                }
            }
            catch
            {
                retCode = false;
            }

            return retCode;
        }

        /// <summary>
        /// Same conversion and range check as the two-argument From, but the caller decides whether
        /// the persisted value follows.
        /// </summary>
        protected override bool From(object sender, object value, bool applyToPersistedValue)
        {
            bool retCode = true;

            try
            {
                bool boolValue = Convert.ToBoolean(value, CultureInfo.InvariantCulture);

                if (RangeCheckRequired && Range != null && !Range.IsDefaultRange)
                {
                    retCode = Range.IsInRange(boolValue);
                }
                else
                {
                    retCode = true;
                }

                if (retCode)
                {
                    retCode = false;
                    ChangeValue(sender, boolValue, applyToPersistedValue);
                    retCode = true;
                }
            }
            catch
            {
                retCode = false;
            }

            return retCode;
        }

        protected override bool FromString(object sender, string value)
        {
            return this.ChangeValueFromString(sender, value);
        }

        /// <summary>
        /// Parsing runs in two stages. First bool.TryParse, which accepts "True" or "False" in any
        /// letter case. If that fails or the range rejects the result, the text is read as an
        /// unsigned integer, where zero is false and anything else true. Examples: "true" and "5"
        /// set true, "0" sets false, while "-1" and "" fail. If "True" parses but the range rejects
        /// it, the integer fallback fails too, so false is returned and nothing changes.
        /// </summary>
        private bool ChangeValueFromString(object sender, string value)
        {
            bool boolValue;
            bool ret = bool.TryParse(value, out boolValue);

            if (ret && RangeCheckRequired && Range != null && !Range.IsDefaultRange)
            {
                ret = Range.IsInRange(boolValue);
            }

            if (ret)
            {
                this.ChangeValue(sender, boolValue);
            }
            else
            {
                ulong tryResult;
                ret = ulong.TryParse(value, out tryResult);

                if (ret)
                {
                    boolValue = (tryResult != 0) ? true : false;

                    // The integer result is range-checked again, since it may differ from the
                    // first stage.
                    if (RangeCheckRequired && Range != null && !Range.IsDefaultRange)
                    {
                        ret = Range.IsInRange(boolValue);
                    }
                }

                if (ret)
                {
                    this.ChangeValue(sender, boolValue);
                }
            }

            return ret;
        }

        protected override bool FromString(object sender, string value, bool applyToPersistedValue)
        {
            return this.ChangeValueFromString(sender, value, applyToPersistedValue);
        }

        /// <summary>
        /// Same two-stage parse as the overload above, passing the caller's persistence choice to
        /// ChangeValue.
        /// </summary>
        private bool ChangeValueFromString(object sender, string value, bool applyToPersistedValue)
        {
            bool boolValue;
            bool ret = bool.TryParse(value, out boolValue);

            if (ret && RangeCheckRequired && Range != null && !Range.IsDefaultRange)
            {
                ret = Range.IsInRange(boolValue);
            }

            if (ret)
            {
                this.ChangeValue(sender, boolValue, applyToPersistedValue);
            }
            else
            {
                ulong tryResult;
                ret = ulong.TryParse(value, out tryResult);

                if (ret)
                {
                    boolValue = (tryResult != 0) ? true : false;

                    if (RangeCheckRequired && Range != null && !Range.IsDefaultRange)
                    {
                        ret = Range.IsInRange(boolValue);
                    }
                }

                if (ret)
                {
                    this.ChangeValue(sender, boolValue, applyToPersistedValue);
                }
            }

            return ret;
        }

        /// <summary>
        /// Any character other than '0' makes the value true, so "00" is false while "01", "FF" or
        /// "x" is true. An empty string leaves boolValue at false and is accepted; the string must
        /// not be null, since Replace is called on it. The result is false only when the range
        /// rejects the value.
        /// </summary>
        protected override bool FromHexString(object sender, string value)
        {
            bool retCode = false;
            bool boolValue = false;

            if (value.Replace("0", string.Empty).Length > 0)
            {
                boolValue = true;
            }
            else if (value.Length > 0)
            {
                boolValue = false;
            }
            if (RangeCheckRequired && Range != null && !Range.IsDefaultRange)
            {
                retCode = Range.IsInRange(boolValue);
            }
            else
            {
                retCode = true;
            }

            if (retCode)
            {
                this.ChangeValue(sender, boolValue);

                retCode = true;
            }

            return retCode;
        }

        /// <summary>
        /// Same hex rule as the overload above, with the caller's persistence choice.
        /// </summary>
        protected override bool FromHexString(object sender, string value, bool applyToPersistedValue)
        {
            bool retCode = false;
            bool boolValue = false;

            if (value.Replace("0", string.Empty).Length > 0)
            {
                boolValue = true;
            }
            else if (value.Length > 0)
            {
                boolValue = false;
            }
            if (RangeCheckRequired && Range != null && !Range.IsDefaultRange)
            {
                retCode = Range.IsInRange(boolValue);
            }
            else
            {
                retCode = true;
            }

            if (retCode)
            {
                this.ChangeValue(sender, boolValue, applyToPersistedValue);

                retCode = true;
            }

            return retCode;
        }

        public override object AsObject()
        {
            return InternalValue;
        }

        public override object PersistedValueAsObject()
        {
            return PersistedValue;
        }

        #endregion

        #region Members
        /// <summary>
        /// Working value changed by edits; persistedValue is the committed copy that Modified
        /// compares against and CancelChanges restores.
        /// </summary>
        private bool internalValue;
        private bool persistedValue;

        #endregion

        
    }
}
