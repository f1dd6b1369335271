using System;
using System.Collections;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.Properties;

namespace ParametersManager.Valorizations.Attributes
{
    /// <summary>
    /// Same conversions as the 16-bit register, widened to four bytes and 32 bits for uint values,
    /// with the current and persisted values returned in BitConverter's machine byte order.
    /// </summary>
    public sealed class RegisterUInt32Attribute : RegisterTemplateAttribute<UInt32>
    {
        #region Construction

        /// <summary>
        /// Forwards all arguments to the base unchanged, adding UInt32TypeFactory._UInt32Type as
        /// the fixed type argument.
        /// </summary>
        public RegisterUInt32Attribute(IDataType type, string myId, bool asConstant, string initialValue)
            : base(type, myId, asConstant, initialValue, UInt32TypeFactory._UInt32Type)
        {
        }
        
        #endregion

        #region Protected Methods


        protected override byte[] GetInternalValueInByteArray()
        {
            // InternalValue must be a UInt32Attribute, or the cast yields null and reading Value
            // throws.
            return BitConverter.GetBytes((InternalValue as UInt32Attribute).Value);
        }

        protected override object ConvertBitArrayToBaseTypeValue(BitArray bitArray)
        {
            // Bits 0 and 8 set give bytes {1,1,0,0}, read as 257 on a little-endian machine; more
            // than 32 bits makes CopyTo throw, and missing upper bits stay zero.
            byte[] b = new byte[sizeof(uint)];
            bitArray.CopyTo(b, 0);
            return BitConverter.ToUInt32(b, 0);
        }

        protected override byte[] GetFiedlValueInByteArray(FieldAttribute field)
        {
            // The field's _value must hold a UInt32Attribute for the same reason.
            return BitConverter.GetBytes((field._value as UInt32Attribute).Value);
        }

        #endregion

        #region IAttribute Implement

        public override byte[] AsBytes()
        {
            // The object must be a boxed uint exactly; a boxed int or ushort would fail to unbox.
            return BitConverter.GetBytes((uint)InternalValue.AsObject());
        }

        public override byte[] PersistedValueAsBytes()
        {
            return BitConverter.GetBytes((uint)InternalValue.PersistedValueAsObject());
        }

        #endregion
    }
}
