/*
 * Supplies a factory whose constructor hands one shared Int16Type to StaticDataTypeFactory, so
 * every Int16TypeFactory created passes the very same type object.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Tools;

using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Descriptors.DataTypes
{
    ///
    /// Factory to instantiate all the possible Int16 variable type.
    ///
    internal sealed class Int16TypeFactory : StaticDataTypeFactory
    {
        #region "Constants"
        #endregion "Constants"
        
        #region "Variables"
        /// <summary>
        /// Built once when the class is initialized and never reassigned; internal, so other code
        /// in the assembly can reach this instance directly.
        /// </summary>
        internal static readonly Int16Type _Int16Type     = new Int16Type();
        #endregion "Variables"
        
        #region "Constructors"
        ///
        /// Default factory's constructor
        ///
        public Int16TypeFactory()
            : base(_Int16Type)
        {}
        #endregion "Constructors"

    } // Int16TypeFactory
} // ParametersManager.Descriptors.DataTypes
