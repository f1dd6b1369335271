/*
 * Stores a 16-bit signed attribute value as a working copy and a persisted copy. Modified is true
 * while they differ, ApplyChanges commits and CancelChanges restores. Input from objects, decimal
 * strings and hex strings is checked against Range whenever a range is set. It then goes to
 * ChangeValue, which notifies only on a real change and, by default, also persists. Increment and
 * Decrement add or subtract a step clamped to the Int16 limits and hand the result to ChangeFrom.
 * Hex output is lowercase and unpadded, and hex input reads it back as two's complement.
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
    /// Lowercase hex with no padding or prefix, e.g. 255 gives "ff" and -1 gives "ffff".
    /// </summary>
    public class Int16AttributeConstants
    {
        public const string StringHexadecimalFormat = "{0:x}";
    }

    public sealed class Int16Attribute : Attribute, IIncrementable
    {
        #region Constructors - Destructor
        /// <summary>
        /// The data type must parse initialValue into a boxed Int16, otherwise the cast throws;
        /// both copies start equal.
        /// </summary>
        public Int16Attribute(IDataType type, string myId, bool asConstant, string initialValue)
            : base(type, myId, asConstant, initialValue)
        {
            this.internalValue = (Int16)type.ParseStringValue(initialValue);
            this.persistedValue = this.internalValue;
        }
        #endregion Constructors

        #region Getters - Setters
        /// <summary>
        /// Writes go straight to ChangeValue with persistence, with no check of the constant flag
        /// or Range.
        /// </summary>
        public Int16 Value
        {
            get
            {
                return InternalValue;
            }
            set
            {
                ChangeValue(null, value);
            }
        }

        private Int16 InternalValue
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
        /// Each write climbs the Parent chain to the nearest IParameter and sets
        /// IsModifiedFromDefault, including commits that leave the value unchanged.
        /// </summary>
        private Int16 PersistedValue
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

        #endregion Getters - Setters

        #region IAttribute Implement

        public override bool Modified
        {
            get
            {
                return !(InternalValue == PersistedValue);
            }
        }

        public override bool ApplyChanges()
        {
            PersistedValue = InternalValue;

            return true;
        }

        /// <summary>
        /// Restores the working value from the committed copy and notifies without persistence,
        /// even when nothing differed.
        /// </summary>
        public override bool CancelChanges()
        {
            InternalValue = PersistedValue;

            // Notify only on Cancel changes, use the ApplyChanges mechanism on the Valorizations Parameter instead
            this.NotifyValueChanged(this, false);

            return true;
        }

        private void ChangeValue(object sender, Int16 newValue)
        {
            ChangeValue(sender, newValue, true);
        }

        /// <summary>
        /// Acts when the working value differs, or when persisting and the persisted value differs;
        /// e.g. working 5, persisted 3, new value 5 with persistence leaves the working value
        /// alone, raises persisted to 5 and notifies.
        /// </summary>
        private void ChangeValue(object sender, Int16 newValue, bool applyToPersistedValue)
        {
            if ((InternalValue != newValue) || (applyToPersistedValue && (PersistedValue != newValue)))
            {
                InternalValue = newValue;

                if (applyToPersistedValue)
                {
                    PersistedValue = this.internalValue;
                }

                NotifyValueChanged(sender, applyToPersistedValue);
            }
        }

        /// <summary>
        /// Formats the working value, so -2 gives "fffe".
        /// </summary>
        public override string AsHexString()
        {
            return String.Format(CultureInfo.InvariantCulture, Int16AttributeConstants.StringHexadecimalFormat, InternalValue);
        }

        public override string PersistedValueAsHexString()
        {
            return String.Format(CultureInfo.InvariantCulture, Int16AttributeConstants.StringHexadecimalFormat, PersistedValue);
        }

        public override string AsString()
        {
            return InternalValue.ToString(CultureInfo.InvariantCulture);
        }

        public override string PersistedValueAsString()
        {
            return this.PersistedValue.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Two bytes in the platform's byte order, as BitConverter writes them.
        /// </summary>
        public override byte[] AsBytes()
        {
            return BitConverter.GetBytes(InternalValue);
        }

        public override byte[] PersistedValueAsBytes()
        {
            return BitConverter.GetBytes(this.PersistedValue);
        }

        /// <summary>
        /// A boxed UInt16 is reinterpreted bit for bit, so 65535 becomes -1 and 32768 becomes
        /// -32768. Other input goes through Convert.ToInt16, which throws for values outside
        /// -32768..32767 or unparsable text, and the catch turns that into false. The range is
        /// checked whenever Range is set, whether default or not.
        /// </summary>
        protected override bool From(object sender, object value)
        {
            bool retCode = true;

            try
            {
                Int16 valInt16 = (value is UInt16) ? unchecked((Int16)(UInt16)value) : Convert.ToInt16(value, CultureInfo.InvariantCulture);

                if (RangeCheckRequired && Range != null)
                {
                    retCode = Range.IsInRange(valInt16);
                }

                if (retCode)
                {
                    ChangeValue(sender, valInt16);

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
        /// Same conversion and range check as above, with the caller's persistence choice.
        /// </summary>
        protected override bool From(object sender, object value, bool applyToPersistedValue)
        {
            bool retCode = true;

            try
            {
                Int16 valInt16 = (value is UInt16) ? unchecked((Int16)(UInt16)value) : Convert.ToInt16(value, CultureInfo.InvariantCulture);

                if (RangeCheckRequired && Range != null)
                {
                    retCode = Range.IsInRange(valInt16);
                }

                if (retCode)
                {
                    ChangeValue(sender, valInt16, applyToPersistedValue);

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

        protected override bool FromString(object sender, string value, bool applyToPersistedValue)
        {
            return this.ChangeValueFromString(sender, value, applyToPersistedValue);
        }

        /// <summary>
        /// Decimal text only: hex such as "ff" or out-of-range text such as "40000" makes TryParse
        /// fail, returning false with nothing changed.
        /// </summary>
        private bool ChangeValueFromString(object sender, string value)
        {
            bool retCode = false;
            Int16 myValue;
            retCode = Int16.TryParse(value, out myValue);

            if (retCode && RangeCheckRequired && Range != null)
            {
                retCode = Range.IsInRange(myValue);
            }

           if (retCode)
            {
                ChangeValue(sender, myValue);

                retCode = true;
            }
 
            return retCode;

        }

        /// <summary>
        /// Same parsing as above, with the caller's persistence choice.
        /// </summary>
        private bool ChangeValueFromString(object sender, string value, bool applyToPersistedValue)
        {
            bool retCode = false;
            Int16 myValue;
            retCode = Int16.TryParse(value, out myValue);

            if (retCode && RangeCheckRequired && Range != null)
            {
                retCode = Range.IsInRange(myValue);
            }

           if (retCode)
            {
                ChangeValue(sender, myValue, applyToPersistedValue);

                retCode = true;
            }
 
            return retCode;

        }

        /// <summary>
        /// Convert.ToInt16 with base 16 reads up to four hex digits as two's complement, so "ffff"
        /// gives -1 and "7fff" gives 32767, matching AsHexString output; invalid digits or too many
        /// digits throw and yield false.
        /// </summary>
        protected override bool FromHexString(object sender, string value)
        {
            bool retCode = true;

            try
            {
                Int16 valInt16 = Convert.ToInt16(value, 16);

                if (RangeCheckRequired && Range != null)
                {
                    retCode = Range.IsInRange(valInt16);
                }

                if (retCode)
                {
                    ChangeValue(sender, valInt16);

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
        /// Same hex parsing as above, with the caller's persistence choice.
        /// </summary>
        protected override bool FromHexString(object sender, string value, bool applyToPersistedValue)
        {
            bool retCode = true;

            try
            {
                Int16 valInt16 = Convert.ToInt16(value, 16);

                if (RangeCheckRequired && Range != null)
                {
                    retCode = Range.IsInRange(valInt16);
                }

                if (retCode)
                {
                    ChangeValue(sender, valInt16, applyToPersistedValue);

                    retCode = true;
                }
            }
            catch
            {
                retCode = false;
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

        #region IIncrementable Implement

        public bool Increment(object sender, object step)
        {
            return AddStep(sender, step, true);
        }

        public bool Decrement(object sender, object step)
        {
            return AddStep(sender, step, false);
        }

        /// <summary>
        /// The step is converted with Convert.ToInt16, so a non-numeric or out-of-range step
        /// returns false before any change. The arithmetic runs in int before clamping: with value
        /// 32760 and step 10 the sum 32770 is capped to 32767, and -32760 minus 10 is held at
        /// -32768. The clamped value is handed to ChangeFrom, whose result is returned.
        /// </summary>
        private bool AddStep(object sender, object step, bool add)
        {
            bool retCode = true;

            Int16 int16Step = 0;
            try
            {
                int16Step = Convert.ToInt16(step);
            }
            catch (Exception)
            {
                retCode = false;
            }

            object newVal = null;

            if (retCode)
            {
                try
                {
                    if (add)
                        newVal = (Int16)Math.Min(internalValue + int16Step, Int16.MaxValue);
                    else
                        newVal = (Int16)Math.Max(internalValue - int16Step, Int16.MinValue);
                }
                catch (Exception)
                {
                    retCode = false;
                }
            }

            if (retCode)
            {
                retCode = this.ChangeFrom(sender, newVal);
            }

            return retCode;
        }
        #endregion IIncrementable Implement

        #region Members
        /// <summary>
        /// Working value changed by edits; persistedValue is the committed copy used by Modified
        /// and CancelChanges.
        /// </summary>
        private Int16 internalValue;
        private Int16 persistedValue;
        #endregion

    }
}
