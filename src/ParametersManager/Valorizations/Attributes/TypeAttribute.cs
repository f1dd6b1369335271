/*
 * Holds a data type as its value: EmbeddedType is the working value, persistedEmbeddedType the
 * committed copy, and the text form is the type's Id. Strings are turned into types through the
 * DataTypeFactoriesManager of the TypeType given to the constructor. Hex strings are first decoded
 * from UTF-16 bytes into such an id. ChangeValue compares types by reference, replaces the working
 * value, optionally the committed one, and notifies.
 */
using System;
using System.Text;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.Properties;
using ParametersManager.Valorizations.Parameters;

namespace ParametersManager.Valorizations.Attributes
{
    public sealed class TypeAttribute : Attribute
    {
        #region Constructors

        public TypeAttribute(IDataType myDataType, string myId, bool asConstant, string myInitialValue)
            : base(myDataType, myId, asConstant, myInitialValue)
        {
            // The data type must be a TypeType, or the cast throws.
            typeType = (TypeType)myDataType;
        }

        #endregion //Constructors

        #region Getters-Setters

        public IDataType EmbeddedType
        {
            get
            {
                return this.embeddedType;
            }

            // Also copies the type's Id into InitialValue, which AsHexString encodes; the value
            // must not be null.
            set
            {
                this.embeddedType = value;
                this.InitialValue = this.embeddedType.Id;
            }
        }

        /// <summary>
        /// Reads and writes typeType under a lock on this instance.
        /// </summary>
        private TypeType TYpeType
        {
            get
            {
                lock (this)
                {
                    return this.typeType;
                }
            }

            set
            {
                lock (this)
                {
                    this.typeType = value;
                }
            }
        }

        #endregion //Getters-Setters

        #region Public Methods

        /// <summary>
        /// Encodes InitialValue, which follows EmbeddedType's Id, as UTF-16 little-endian bytes
        /// with two uppercase hex digits each: "A" gives "4100".
        /// </summary>
        public override string AsHexString()
        {
            byte[] bStrMsg = System.Text.Encoding.Unicode.GetBytes(this.InitialValue);
            StringBuilder sb = new StringBuilder();

            foreach (byte b in bStrMsg)
            {
                sb.Append(b.ToString("X2"));
            }

            return sb.ToString();
        }

        public override string AsString()
        {
            return EmbeddedType.Id;
        }

        public override object AsObject()
        {
            return EmbeddedType;
        }

        protected override bool From(object sender, object value)
        {
            bool retValue = false;

            if (typeof(IDataType).IsInstanceOfType(value))
            {
                this.ChangeValue(sender, (IDataType)value);
                retValue = true;
            }

            return retValue;
        }

        private void ChangeValue(object sender, IDataType newValue)
        {
            this.ChangeValue(sender, newValue, true);
        }

        private void ChangeValue(object sender, IDataType newValue, bool applyToPersistedValue)
        {
            // != on interface references compares identity, so a different instance with the same
            // Id still counts as a change.
            if (this.EmbeddedType != newValue)
            {
                this.EmbeddedType = newValue;
                if (applyToPersistedValue)
                {
                    this.persistedEmbeddedType = newValue;
                }
                this.NotifyValueChanged(sender, applyToPersistedValue);
            }
        }

        public override bool Modified
        {
            // Identity comparison as in ChangeValue, not Id comparison.
            get { return this.EmbeddedType != this.persistedEmbeddedType; }
        }

        public override bool ApplyChanges()
        {
            this.persistedEmbeddedType = this.EmbeddedType;
            return true;
        }

        /// <summary>
        /// Acts only when Modified and notifies with persistence set to true.
        /// </summary>
        public override bool CancelChanges()
        {
            if (this.Modified)
            {
                this.EmbeddedType = this.persistedEmbeddedType;
                this.NotifyValueChanged(this, true);
            }
            return true;
        }

        public override string PersistedValueAsString()
        {
            return this.persistedEmbeddedType.Id;
        }

        public override object PersistedValueAsObject()
        {
            return this.persistedEmbeddedType;
        }

        public override string PersistedValueAsHexString()
        {
            byte[] bStrMsg = System.Text.Encoding.Unicode.GetBytes(this.persistedEmbeddedType.Id);
            StringBuilder sb = new StringBuilder();

            foreach (byte b in bStrMsg)
            {
                sb.Append(b.ToString("X2"));
            }

            return sb.ToString();
        }

        protected override bool From(object sender, object value, bool applyToPersistedValue)
        {
            bool retValue = false;

            if (typeof(IDataType).IsInstanceOfType(value))
            {
                this.ChangeValue(sender, (IDataType)value, applyToPersistedValue);
                retValue = true;
            }

            return retValue;
        }

        /// <summary>
        /// Fails when no factory is registered for the text; otherwise that factory instantiates a
        /// type for the id, which replaces the current one.
        /// </summary>
        protected override bool FromString(object sender, string value, bool applyToPersistedValue)
        {
            bool retValue = this.TYpeType.DataTypeFactoriesManager.HasFactory(value);
            if (retValue)
            {
                ChangeValue(sender, TYpeType.DataTypeFactoriesManager[value].InstantiateDataType(value), applyToPersistedValue);
            }

            return retValue;
        }

        /// <summary>
        /// Each pair of hex digits becomes one byte; with odd length the last digit is ignored,
        /// since the array holds Length / 2 bytes. The bytes are read as UTF-16, so "4100" gives
        /// "A". Invalid digits throw and are reported as false.
        /// </summary>
        protected override bool FromHexString(object sender, string value, bool applyToPersistedValue)
        {
            bool boolRes;
            try
            {
                byte[] strMsg = new byte[value.Length / 2];
                for (int i = 0; i < value.Length - 1; i = i + 2)
                {
                    strMsg[i / 2] = Convert.ToByte(value.Substring(i, 2), 16);
                }

                boolRes = this.FromString(sender, System.Text.Encoding.Unicode.GetString(strMsg), applyToPersistedValue);
            }
            catch
            {
                boolRes = false;
            }

            return boolRes;
        }

        protected override bool FromString(object sender, string value)
        {
            bool retValue = false;
            retValue = this.TYpeType.DataTypeFactoriesManager.HasFactory(value);
            if (retValue)
            {
                ChangeValue(sender, TYpeType.DataTypeFactoriesManager[value].InstantiateDataType(value));
            }

            return retValue;
        }

        /// <summary>
        /// Same decoding as above, then the plain FromString, which always persists.
        /// </summary>
        protected override bool FromHexString(object sender, string value)
        {
            bool boolRes;
            try
            {
                byte[] strMsg = new byte[value.Length / 2];
                for (int i = 0; i < value.Length - 1; i = i + 2)
                {
                    strMsg[i / 2] = Convert.ToByte(value.Substring(i, 2), 16);
                }

                boolRes = this.FromString(sender, System.Text.Encoding.Unicode.GetString(strMsg));
            }
            catch
            {
                boolRes = false;
            }

            return boolRes;
        }

        #endregion //Public Methods

        #region private fields

        private TypeType typeType;
        private IDataType embeddedType;
        /// <summary>
        /// Committed type, set by ApplyChanges or a persisting change; PersistedValue readers
        /// dereference it.
        /// </summary>
        private IDataType persistedEmbeddedType;

        #endregion //private fields
    }
}
