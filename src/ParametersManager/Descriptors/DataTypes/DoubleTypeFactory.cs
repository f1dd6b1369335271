/*
 * Supplies a factory whose constructor hands one shared DoubleType to StaticDataTypeFactory, so
 * every DoubleTypeFactory created passes the very same type object.
 */
using System.Diagnostics.CodeAnalysis;
using Tools;

using ParametersManager.Valorizations;
using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Descriptors.DataTypes
{
    ///
    /// Factory to instantiate all the possible double variable type.
    ///
    internal sealed class DoubleTypeFactory : StaticDataTypeFactory
    {
        #region "Constants"
        #endregion "Constants"
        
        #region "Variables"
        /// <summary>
        /// Built once when the class is initialized and never reassigned; internal, so other code
        /// in the assembly can reach this instance directly.
        /// </summary>
        internal static readonly DoubleType _DoubleType     = new DoubleType();
        #endregion "Variables"
        
        #region "Constructors"
        ///
        /// Default factory's constructor
        ///
        public DoubleTypeFactory()
            : base(_DoubleType)
        {}
        #endregion "Constructors"

    } // DoubleTypeFactory
} // ParametersManager.Descriptors.DataTypes
