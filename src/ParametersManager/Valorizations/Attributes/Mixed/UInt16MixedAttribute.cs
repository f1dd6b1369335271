/*
 * Fixes the generic mixed attribute to UInt16; the constructor requires a MixedType<UInt16> and
 * passes it with the id, constant flag and initial value straight to the base.
 */
using System;
using ParametersManager.Descriptors.DataTypes.Mixed;
using ParametersManager.Valorizations.Attributes.Enum;

namespace ParametersManager.Valorizations.Attributes.Mixed
{
    /// <summary>
    /// Paramètre de type MixedType<UInt16>.
    /// </summary>
    public sealed class UInt16MixedAttribute : MixedAttribute<UInt16>
    {
        public UInt16MixedAttribute(MixedType<UInt16> myDataType, string myId, bool asConstant, string myInitialValue)
            : base(myDataType, myId, asConstant, myInitialValue)
        {
        }
    }
}
