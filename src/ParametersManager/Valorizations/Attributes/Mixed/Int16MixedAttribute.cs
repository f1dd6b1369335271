/*
 * Fixes the generic mixed attribute to Int16: the constructor accepts only a MixedType<Int16> and
 * hands every argument unchanged to the MixedAttribute<Int16> base.
 */
using System;
using ParametersManager.Descriptors.DataTypes.Mixed;

namespace ParametersManager.Valorizations.Attributes.Mixed
{
    /// <summary>
    /// Paramètre de type MixedType<Int16>.
    /// </summary>
    public sealed class Int16MixedAttribute : MixedAttribute<Int16>
    {
        public Int16MixedAttribute(MixedType<Int16> myDataType, string myId, bool asConstant, string myInitialValue)
            : base(myDataType, myId, asConstant, myInitialValue)
        {
        }
    }
}
