/*
 * Fixes the generic mixed attribute to Int32, so its data type must be a MixedType<Int32>; the
 * constructor forwards all four arguments to the base.
 */
using System;
using ParametersManager.Descriptors.DataTypes.Mixed;

namespace ParametersManager.Valorizations.Attributes.Mixed
{
    /// <summary>
    /// Paramètre de type MixedType<Int32>.
    /// </summary>
    public sealed class Int32MixedAttribute : MixedAttribute<Int32>
    {
        public Int32MixedAttribute(MixedType<Int32> myDataType, string myId, bool asConstant, string myInitialValue)
            : base(myDataType, myId, asConstant, myInitialValue)
        {
        }
    }
}
