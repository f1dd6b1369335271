using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes.Ranges;
using ParametersManager.Valorizations.Parameters;
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace ParametersManager.Valorizations.Attributes
{
    public class StringAttributeConstants
    {
        public const string StringHexadecimalFormat = "X2";
        public const string completeRangeRegExpString = ".*";
    }

    /// <summary>
    /// Implements a string attribute
    /// </summary>
    public sealed class StringAttribute : Attribute
    {
        #region Public methods
        public StringAttribute(IDataType type, string myId, bool asConstant,
                                        string initialValue) :
            base(type, myId, asConstant, initialValue)
        {
            internalValue = (string) type.ParseStringValue(initialValue);

            persistedValue = internalValue;
        }

        /// <summary>
        /// Property holds the Attribute value.
        /// </summary>
        /// <remarks>
        /// Invalid values will not be accepted (no exception is thrown).
        /// </remarks>
        public string Value
        {
            get => InternalValue;
            set => ChangeValueFromString(null, value);
        }

        #region Public methods to support Attribute abstract class
        /// <summary>
        /// Gets a string describing the current internal value of the Attribute
        /// </summary>
        /// <returns>Always returns StringHexadecimalFormat format</returns>
        public override string AsHexString()
        {
            string val;
            byte[] data;
            StringBuilder sb;

            data = Encoding.Unicode.GetBytes(InternalValue);
            sb = new StringBuilder();
            foreach (byte b in data)
                sb.Append(b.ToString(StringAttributeConstants.StringHexadecimalFormat));
            val = sb.ToString();

            return val;
        }

        /// <summary>
        /// Gets a string describing the current engineering value of the Attribute
        /// </summary>
        /// <returns>Always returns StringHexadecimalFormat format</returns>
        public override string PersistedValueAsHexString()
        {
            string val;
            byte[] data;
            StringBuilder sb;

            data = Encoding.Unicode.GetBytes(PersistedValue);
            sb = new StringBuilder();
            foreach (byte b in data)
                sb.Append(b.ToString(StringAttributeConstants.StringHexadecimalFormat));
            val = sb.ToString();

            return val;
        }

        /// <summary>
        /// Gets the string containing the internal value
        /// </summary>
        /// <returns></returns>
        public override string AsString()
        {
            return InternalValue;
        }

        /// <summary>
        /// Gets the string containing the engineering value
        /// </summary>
        /// <returns></returns>
        public override string PersistedValueAsString()
        {
            return PersistedValue;
        }

        public override byte[] PersistedValueAsBytes()
        {
            return Encoding.UTF8.GetBytes(PersistedValue);
        }

        public override byte[] AsBytes()
        {
            return Encoding.UTF8.GetBytes(InternalValue);
        }

        /// <summary>
        /// Implements Attribute.Modified property
        /// </summary>
        /// <returns>Returns true if internal value differs from engineering value</returns>
        public override bool Modified
        {
            get => InternalValue != PersistedValue;
        }

        /// <summary>
        /// Implements Attribute.ApplyChanges method
        /// </summary>
        /// <returns>Returns true if the method succeeds in setting engineering value of this intance
        /// of attribute with internal value of this instance of attribute, false otherwise</returns>
        public override bool ApplyChanges()
        {
            PersistedValue = InternalValue;
            return true;
        }

        /// <summary>
        /// Implements Attribute.CancelChanges method
        /// </summary>
        /// <returns>Returns true if the method succeeds in setting internal value with engineering
        /// value of this intance of attribute, false otherwise</returns>
        public override bool CancelChanges()
        {
            InternalValue = PersistedValue;
            NotifyValueChanged(this, false);
            return true;
        }
        #endregion
        #endregion

        #region Internal methods
        /// <summary>
        /// Changes internal value (with the engineering value set to the new value).
        /// </summary>
        /// <param name="sender">Object which called this method</param>
        /// <param name="newValue">new value</param>
        /// <exception cref="Exception">If the change is not possible</exception>
        private void ChangeValue(object sender, string newValue)
        {
            ChangeValue(sender, newValue, true);
        }

        /// <summary>
        /// Changes internal value.
        /// </summary>
        /// <param name="sender">Object which called this method</param>
        /// <param name="newValue">new value</param>
        /// <param name="applyToPersistedValue">Indicates if the engineering value must be modified too (direct
        /// modification).</param>
        /// <exception cref="Exception">If the change is not possible</exception>
        private void ChangeValue(object sender, string newValue, bool applyToPersistedValue)
        {
            bool change = false;
            lock (this)
            {
                if (internalValue != newValue)
                {
                    internalValue = newValue;
                    if (applyToPersistedValue)
                    {
                        PersistedValue = internalValue;
                    }
                    change = true;
                }
            }
            if (change)
                NotifyValueChanged(sender, applyToPersistedValue);
        }
        #endregion

        /// <summary>
        /// Implements Attribute.AsObject method
        /// </summary>
        /// <returns>Returns the internal value as an object</returns>
        public override object AsObject()
        {
            return this.InternalValue;
        }

        /// <summary>
        /// Implements Attribute.PersistedValueAsObject method
        /// </summary>
        /// <returns>Returns the engineering value as an object</returns>
        public override object PersistedValueAsObject()
        {
            return this.PersistedValue;
        }

        #region Protected methods to support Attribute abstract class
        protected override bool From(object sender, object value)
        {
            bool success;
            try
            {
                string s = Convert.ToString(value, CultureInfo.InvariantCulture);

                success = IsInRange(s);
                if (success)
                {
                    ChangeValue(sender, s);
                    success = true;
                }
            }
            catch
            {
                success = false;
            }
            return success;
        }

        protected override bool From(object sender, object value, bool applyToPersistedValue)
        {
            bool success;
            try
            {
                string s = Convert.ToString(value, CultureInfo.InvariantCulture);

                success = IsInRange(s);
                if (success)
                {
                    ChangeValue(sender, s, applyToPersistedValue);
                    success = true;
                }
            }
            catch
            {
                success = false;
            }
            return success;
        }

        protected override bool FromString(object sender, string value)
        {
            return this.ChangeValueFromString(sender, value);
        }

        protected override bool FromString(
            object sender,
            string value,
            bool applyToPersistedValue
            )
        {
            return ChangeValueFromString(sender, value, applyToPersistedValue);
        }

        /// <summary>
        /// Changes internal value (with the engineering value set to the new value).
        /// </summary>
        /// <param name="sender">Object which called this method</param>
        /// <param name="value">new string value</param>
        /// <exception cref="Exception">If the change is not possible</exception>
        private bool ChangeValueFromString(object sender, string value)
        {
            bool success;
            success = IsInRange(value);
            if (success)
            {
                ChangeValue(sender, value);
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Changes internal value.
        /// </summary>
        /// <param name="sender">Object which called this method</param>
        /// <param name="value">new string value</param>
        /// <param name="applyToPersistedValue">Indicates if the engineering value must be modified too (direct
        /// modification).</param>
        /// <exception cref="Exception">If the change is not possible</exception>
        private bool ChangeValueFromString(
            object sender,
            string value,
            bool applyToPersistedValue
            )
        {
            bool success;
            success = IsInRange(value);
            if (success)
            {
                ChangeValue(sender, value, applyToPersistedValue);
                success = true;
            }
            return success;
        }

        protected override bool FromHexString(object sender, string value)
        {
            bool success;
            try
            {
                string s;
                byte[] data = new byte[value.Length / 2];
                for (int i = 0; i < value.Length - 1; i += 2)
                    data[i / 2] = Convert.ToByte(value.Substring(i, 2), 16);

                s = Encoding.Unicode.GetString(data);

                success = IsInRange(s);
                if (success)
                {
                    ChangeValue(sender, s);
                    success = true;
                }
            }
            catch
            {
                success = false;
            }
            return success;
        }


        protected override bool FromHexString(object sender, string value, bool applyToPersistedValue)
        {
            bool success;
            try
            {
                string s;
                byte[] data = new byte[value.Length / 2];
                for (int i = 0; i < value.Length - 1; i += 2)
                    data[i / 2] = Convert.ToByte(value.Substring(i, 2), 16);

                s = Encoding.Unicode.GetString(data);

                success = IsInRange(s);
                if (success)
                {
                    ChangeValue(sender, s, applyToPersistedValue);
                    success = true;
                }
            }
            catch
            {
                success = false;
            }
            return success;
        }
        #endregion

        private bool IsInRange(string newValue)
        {
            bool valid = true;

            // Is the range defined ?
            if (RangeCheckRequired && (Range != null) && !Range.IsDefaultRange)
            {
                // Perform first a forbidden values check
                foreach (IValueRange valueRange in Range.ForbiddenValues)
                {
                    foreach (string sRegExp in ((SetRange)valueRange).Values)
                    {
                        Regex regexp = new Regex(sRegExp);
                        if (regexp.Match(newValue).Success)
                        {
                            valid = false;
                            break;
                        }
                    }
                    if (!valid)
                        break;
                }

                // Perform then an allowed values check
                if (valid)
                {
                    valid = false;
                    foreach (IValueRange valueRange in Range.AllowedValues)
                    {
                        foreach (string sRegExp in ((SetRange)valueRange).Values)
                        {
                            if (sRegExp == StringAttributeConstants.completeRangeRegExpString)
                            {
                                valid = true;
                                break;
                            }
                            Regex regexp = new Regex(sRegExp);
                            if (regexp.Match(newValue).Success)
                            {
                                valid = true;
                                break;
                            }
                        }
                        if (valid)
                            break;
                    }
                }
            }
            return valid;
        }

        #region Private fields and structures
        /// <summary>
        /// Current value
        /// </summary>
        /// <remarks>
        /// This is the content of Attribute internal value
        /// </remarks>
        private string internalValue;

        /// <summary>
        /// Engineering value of this parameter
        /// </summary>
        /// <remarks>
        /// This is the content of Attribute engineering value
        /// </remarks>
        private string persistedValue;
        #endregion

        #region Private accessors
        private string InternalValue
        {
            get => internalValue;
            set => internalValue = value;
        }

        private string PersistedValue
        {
            get => persistedValue;
            set
            {
                persistedValue = value;

                // Détermination du parent de type IParameter (autorisé si ce parent est un attribut simple)
                // Informer ce paramètre que la valeur par défaut a été modifiée.
                IParameter parameter = Parent as IParameter;
                IElement parent = Parent;
                while (parameter == null && parent != null)
                {
                    parameter = parent as IParameter;
                    if (parameter != null)
                        break;
                    parent = parent.Parent;
                }

                if (parameter != null)
                    parameter.IsModifiedFromDefault = true;
            }
        }

        #endregion
    }
}
