using System;

using ParametersManager.Descriptors.DataTypes ;

namespace ParametersManager.Descriptors.DataTypes
{
    ///
    /// Generic type for all kinds of register.
    /// Notably used to type Datagrams IO attributes.
    ///
    public abstract class GenericRegisterType : DataType
    {
        #region "Fields"
        private System.String range;
        #endregion "Fields"
        
        #region "Constructors"
        ///
        /// Instantiate a generic register type.
        ///
        /// Id of the type.
        ///
        protected GenericRegisterType(System.String myId)
            : base(myId)
        { }
        
        ///
        /// Instantiate a generic register type.
        ///
        /// Id of the type.
        /// Default value of the type.
        /// Range of the type.
        ///
        protected GenericRegisterType(System.String myId, System.String myDefaultValue, System.String myRange)
            : base(myId, myDefaultValue, myRange)
        {
            range = myRange;
        }
        #endregion "Constructors"

        #region "Methods"
        ///
        /// Get the register's specific range.
        ///
        /// Register specific range.
        /// 
        public override System.String GetRange()
        {
            lock (this)
            {
                return range;
            }
        }

        ///
        /// Tests if this data type supports another specified data type.
        /// If the two types are compatible, returns true, else, returns false.
        ///
        /// Data type targeted for the test.
        ///
        /// True if the specified type is supported, else, return false.
        ///
        public override System.Boolean SupportsType(IDataType targetType)
        {
            lock (this)
            {
                // Registers are supported by similar type and derived types.
                return (typeof(GenericRegisterType).IsInstanceOfType(targetType));
            }
        }
        #endregion "Methods"
    } // GenericRegisterType
} // ParametersManager.Descriptors.DataTypes
