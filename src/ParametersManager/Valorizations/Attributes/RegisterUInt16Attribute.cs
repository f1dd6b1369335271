/*
 * Specializes the generic register attribute for 16-bit unsigned values by supplying its
 * conversions to and from raw bytes and bits. The protected overrides give byte forms of the
 * internal value and of a field's value, and rebuild a ushort from a bit array. AsBytes and
 * PersistedValueAsBytes return the current and persisted values as two bytes in BitConverter's
 * machine byte order.
 */
using System;
using System.Collections;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.Properties;

namespace ParametersManager.Valorizations.Attributes
{
    public sealed class RegisterUInt16Attribute : RegisterTemplateAttribute<UInt16>
    {
        #region Construction

        /// <summary>
        /// Forwards all arguments to the base unchanged, adding UInt16TypeFactory._UInt16Type as
        /// the fixed type argument.
        /// </summary>
        public RegisterUInt16Attribute(IDataType type, string myId, bool asConstant, string initialValue)
            : base(type, myId, asConstant, initialValue, UInt16TypeFactory._UInt16Type)
        {
        }

        #endregion

        #region Protected Methods

        protected override byte[] GetInternalValueInByteArray()
        {
            // InternalValue must be a UInt16Attribute; any other type makes the cast null and the
            // property access throw.
            return BitConverter.GetBytes((InternalValue as UInt16Attribute).Value);
        }

        protected override object ConvertBitArrayToBaseTypeValue(BitArray bitArray)
        {
            // Bits pack least significant first, so bits 0 and 8 set give bytes {1,1}, which is
            // 257 on a little-endian machine; a bit array longer than 16 bits makes CopyTo throw,
            // and a shorter one leaves the upper bits zero.
            byte[] b = new byte[sizeof(ushort)];
            bitArray.CopyTo(b, 0);
            return BitConverter.ToUInt16(b, 0);
        }

        protected override byte[] GetFiedlValueInByteArray(FieldAttribute field)
        {
            return BitConverter.GetBytes((field._value as UInt16Attribute).Value);
        }

        #endregion

        #region IAttribute Implement

        public override byte[] AsBytes()
        {
            // The unboxing cast needs a boxed ushort exactly; a boxed int would throw
            // InvalidCastException.
            return BitConverter.GetBytes((ushort)InternalValue.AsObject());
        }

        public override byte[] PersistedValueAsBytes()
        {
            return BitConverter.GetBytes((ushort)InternalValue.PersistedValueAsObject());
        }

        #endregion
    }
}
