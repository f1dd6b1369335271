/*
 * Supplies a factory whose constructor hands one shared BooleanType to StaticDataTypeFactory, so
 * every BooleanTypeFactory created passes the very same type object.
 */
using System.Diagnostics.CodeAnalysis;
using Tools;

using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Descriptors.DataTypes
{
    ///
    /// Factory to instantiate all the possible boolean variable type.
    ///
    internal sealed class BooleanTypeFactory : StaticDataTypeFactory
    {
        #region "Constants"
        #endregion "Constants"
        
        #region "Variables"
        /// <summary>
        /// Built once when the class is initialized and never reassigned; internal, so other code
        /// in the assembly can reach this instance directly.
        /// </summary>
        internal static readonly BooleanType _BooleanType     = new BooleanType();

        #endregion "Variables"
        
        #region "Constructors"
        ///
        /// Default factory's constructor
        ///
        public BooleanTypeFactory()
            : base(_BooleanType)
        {}
        #endregion "Constructors"

    } // BooleanTypeFactory
} // ParametersManager.Descriptors.DataTypes
