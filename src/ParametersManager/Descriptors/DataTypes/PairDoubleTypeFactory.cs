/*
 * Supplies a factory whose constructor hands one shared PairDoubleType to StaticDataTypeFactory,
 * so every PairDoubleTypeFactory created passes the very same type object.
 */
using System.Diagnostics.CodeAnalysis;
using Tools;

using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Descriptors.DataTypes
{
    ///
    /// Factory to instantiate all the possible PairDouble variable type.
    ///
    internal sealed class PairDoubleTypeFactory : StaticDataTypeFactory
    {
        #region "Constants"
        #endregion "Constants"
        
        #region "Variables"
        /// <summary>
        /// Built once when the class is initialized and never reassigned; internal, so other code
        /// in the assembly can reach this instance directly.
        /// </summary>
        internal static readonly PairDoubleType _PairDoubleType     = new PairDoubleType();
        #endregion "Variables"
        
        #region "Constructors"
        ///
        /// Default factory's constructor
        ///
        public PairDoubleTypeFactory()
            : base(_PairDoubleType)
        {}
        #endregion "Constructors"

    } // PairDoubleTypeFactory
} // ParametersManager.Descriptors.DataTypes
