/*
 * Holds one double in two copies: a working value and a persisted value. Edits go through
 * ChangeValue, which by default writes both copies and notifies listeners. The three-argument form
 * can update only the working copy, and Modified then stays true until ApplyChanges copies that
 * value across or CancelChanges restores it. Every write to the persisted copy climbs the Parent
 * chain to the nearest IParameter and sets its IsModifiedFromDefault flag. Text conversions use
 * the invariant culture, and Increment and Decrement compute a new value and pass it through
 * ChangeFrom.
 */
using System;
using System.Globalization;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Parameters;


namespace ParametersManager.Valorizations.Attributes
{
    #region DoubleAttribute-Constant Definitions

    public class DoubleAttributeConstants
    {
        #region VARIABLES

        #region DoubleAttribute-Specific Variables

        public const string StringHexadecimalFormat = "{0:x}";

        #endregion

        #endregion
    }

    #endregion

    #region DoubleAttribute

    public sealed class DoubleAttribute : Attribute, IIncrementable
    {
        #region VARIABLES

        #region Local Storage

        /// <summary>
        /// Working value, changed by edits and compared with persistedValue to report Modified.
        /// </summary>
        private double internalValue;
        /// <summary>
        /// Last applied value; CancelChanges restores the working value from it.
        /// </summary>
        private double persistedValue;

        #endregion

        #endregion

        #region Constructors

        public DoubleAttribute(IDataType type, string myId, bool asConstant, string initialValue) :
            base(type, myId, asConstant, initialValue)
        {
            // A parsed initial value that differs from 0 is written to both copies through
            // ChangeValue with persistence on.
            ChangeValueFromString(null, initialValue);

            // Writes the field directly rather than through the PersistedValue setter, so this
            // line flags no parent. If the initial text failed to parse, both copies keep 0 and
            // Modified starts false.
            this.persistedValue = this.internalValue;
        }

        #endregion

        #region PROPERTIES

        #region Access

        public double Value
        {
            get
            {
                return InternalValue;
            }
            set
            {
                // Setting Value persists the value as well as updating the working copy, and
                // passes a null sender.
                ChangeValue(null, value);
            }
        }

        private double InternalValue
        {
            get
            {
                return (internalValue);
            }
            set
            {
                internalValue = value;
            }
        }

        private double PersistedValue
        {
            get
            {
                return (persistedValue);
            }
            set
            {
                persistedValue = value;

                IParameter parent = this.Parent as IParameter;


                // If the direct parent is already an IParameter, the loop body never runs.
                // Otherwise it climbs Parent links until it finds one or reaches null. For
                // example, attribute → container → parameter flags that parameter; with no
                // parameter ancestor nothing is flagged.
                for (IElement e = this.Parent; (parent == null) && (e != null); )
                {
                    parent = e as IParameter;
                    if (parent == null)
                    {
                        e = e.Parent;
                    }
                }

                if (parent != null)
                {
                    // Only ever set to true here, on every write to the persisted value, even when
                    // the new value equals the old one.
                    parent.IsModifiedFromDefault = true;
                }
            }
        }

        #endregion

        #endregion

        #region AttributeElement

        public override bool Modified
        {
            get
            {
                // Uses exact comparison. Because NaN never equals itself, a NaN value reports
                // Modified as true.
                return (!(InternalValue == PersistedValue));
            }
        }

        public override bool ApplyChanges()
        {
            // Goes through the property setter, so the owning parameter is flagged even when
            // nothing changed.
            PersistedValue = InternalValue;

            return (true);
        }

        public override bool CancelChanges()
        {
            // Restores only the working copy, so no parent is flagged. Listeners are notified with
            // this attribute as sender and false for persistence.
            InternalValue = PersistedValue;

            NotifyValueChanged(this, false);

            return (true);
        }

        #endregion

        #region Access Methods

        private void ChangeValue(object sender, double newValue)
        {
            ChangeValue(sender, newValue, true);
        }

        private void ChangeValue(object sender, double newValue, bool applyToPersistedValue)
        {
            // Acts if the working value differs, or if persisting and the persisted copy differs.
            // For example, with working 5 and persisted 3, ChangeValue(s, 5, true) sets persisted
            // to 5 and notifies; with false, nothing happens.
            if ((InternalValue != newValue) || (applyToPersistedValue && (PersistedValue != newValue)))
            {
                InternalValue = newValue;

                if (applyToPersistedValue == true)
                {
                    // Copies the working value just set, so both copies end up equal.
                    PersistedValue = internalValue;
                }

                NotifyValueChanged(sender, applyToPersistedValue);
            }
        }

        public override string AsHexString()
        {
            // Returns the same invariant-culture decimal text as AsString; for example, 2.5 gives
            // "2.5".
            return (InternalValue.ToString(CultureInfo.InvariantCulture));
        }

        public override string PersistedValueAsHexString()
        {
            return (PersistedValue.ToString(CultureInfo.InvariantCulture));
        }

        public override string AsString()
        {
            return (InternalValue.ToString(CultureInfo.InvariantCulture));
        }

        public override string PersistedValueAsString()
        {
            return (PersistedValue.ToString(CultureInfo.InvariantCulture));
        }

        #endregion

        #region Internal-Use Methods

        protected override bool From(object sender, object value)
        {
            try
            {
                ChangeValue(sender, Convert.ToDouble(value, CultureInfo.InvariantCulture));
                return (true);
            }
            catch
            {
                return (false);
            }
        }

        protected override bool From(object sender, object value, bool applyToPersistedValue)
        {
            try
            {
                ChangeValue(sender, Convert.ToDouble(value, CultureInfo.InvariantCulture), applyToPersistedValue);
                return (true);
            }
            catch
            {
                return (false);
            }
        }

        protected override bool FromString(object sender, string value)
        {
            return (ChangeValueFromString(sender, value));
        }

        protected override bool FromString(object sender, string value, bool applyToPersistedValue)
        {
            return (ChangeValueFromString(sender, value, applyToPersistedValue));
        }

        private bool ChangeValueFromString(object sender, string value)
        {
            bool changed = false;

            double val;

            // NumberStyles.Any with the invariant culture accepts surrounding spaces, signs,
            // exponents and ',' thousands separators, so "1,234.5e1" gives 12345. A successful
            // parse returns true even if the value was already equal.
            if (double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out val) == true)
            {
                ChangeValue(sender, val);

                changed = true;
            }

            return (changed);
        }

        private bool ChangeValueFromString(object sender, string value, bool applyToPersistedValue)
        {
            bool changed = false;

            double val;

            if (double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out val) == true)
            {
                ChangeValue(sender, val, applyToPersistedValue);

                changed = true;
            }

            return (changed);
        }

        protected override bool FromHexString(object sender, string value)
        {
            try
            {
                double doubleValue = Convert.ToDouble(value);
                ChangeValue(sender, doubleValue);
                return (true);
            }
            catch
            {
                return (false);
            }
        }

        protected override bool FromHexString(object sender, string value, bool applyToPersistedValue)
        {
            try
            {
                double doubleValue = Convert.ToDouble(value);
                ChangeValue(sender, doubleValue, applyToPersistedValue);
                return (true);
            }
            catch
            {
                return (false);
            }
        }

        #endregion

        #region Access Methods

        public override object AsObject()
        {
            return (InternalValue);
        }

        public override object PersistedValueAsObject()
        {
            return (PersistedValue);
        }

        public bool Increment(object sender, object step)
        {
            return (AddStep(sender, step, true));
        }

        public bool Decrement(object sender, object step)
        {
            return (AddStep(sender, step, false));
        }

        /// <summary>
        /// Shared by Increment and Decrement. It converts the step, computes the new value, then
        /// hands it to ChangeFrom; a failure at any stage returns false.
        /// </summary>
        private bool AddStep(object sender, object step, bool add)
        {
            bool result = true;

            double doubleStep = 0;


            try
            {
                // No culture argument is given, so a string step is read with the current culture.
                // A non-numeric step makes the result false and leaves the value unchanged.
                doubleStep = Convert.ToDouble(step);
            }
            catch (Exception)
            {
                result = false;
            }

            object valueAfterIncrement = null;

            if (result == true)
            {
                try
                {
                    if (add == true)
                    {
                        // For example, a value of 2.5 with step 1 gives 3.5 here, or 1.5 on the
                        // subtract branch. Overflow in double arithmetic yields infinity rather
                        // than an exception.
                        valueAfterIncrement = internalValue + doubleStep;
                    }
                    else
                    {
                        valueAfterIncrement = internalValue - doubleStep;
                    }
                }
                catch (Exception)
                {
                    result = false;
                }
            }

            if (result == true)
            {
                // The boxed result goes through the base class's ChangeFrom, and that call's
                // return value becomes the result.
                result = this.ChangeFrom(sender, valueAfterIncrement);
            }

            return (result);
        }

        #endregion
    }

    #endregion
}
