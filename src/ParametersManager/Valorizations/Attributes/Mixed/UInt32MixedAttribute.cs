/*
 * Fixes the generic mixed attribute to UInt32, requiring a MixedType<UInt32>; the constructor adds
 * nothing and forwards every argument to the generic base.
 */
using System;
using ParametersManager.Descriptors.DataTypes.Mixed;

namespace ParametersManager.Valorizations.Attributes.Mixed
{
    /// <summary>
    /// Paramètre de type MixedType<UInt32>.
    /// </summary>
    public sealed class UInt32MixedAttribute : MixedAttribute<UInt32>
    {
        public UInt32MixedAttribute(MixedType<UInt32> myDataType, string myId, bool asConstant, string myInitialValue)
            : base(myDataType, myId, asConstant, myInitialValue)
        {
        }
    }
}
