/*
 * Supplies a factory whose constructor hands one shared Int32Type to StaticDataTypeFactory, so
 * every Int32TypeFactory created passes the very same type object.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Tools;

using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Descriptors.DataTypes
{
    ///
    /// Factory to instantiate all the possible Int32 variable type.
    ///
    internal sealed class Int32TypeFactory : StaticDataTypeFactory
    {
        #region "Constants"
        #endregion "Constants"
        
        #region "Variables"
        /// <summary>
        /// Built once when the class is initialized and never reassigned; internal, so other code
        /// in the assembly can reach this instance directly.
        /// </summary>
        internal static readonly Int32Type _Int32Type     = new Int32Type();
        #endregion "Variables"
        
        #region "Constructors"
        ///
        /// Default factory's constructor
        ///
        public Int32TypeFactory()
            : base(_Int32Type)
        {}
        #endregion "Constructors"

    } // Int32TypeFactory
} // ParametersManager.Descriptors.DataTypes
