using System;
using System.Diagnostics.CodeAnalysis;
using Tools;

using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Descriptors.DataTypes
{
    ///
    /// Generic type for all kinds of lists.
    /// Notably used to type Datagrams IO attributes.
    ///
    public abstract class GenericListType : DataType
    {
        #region "Variables"
        private string range;
        #endregion "Variables"
        
        #region "Constructors"
        ///
        /// Instantiate a generic list type.
        ///
        /// Id of the type.
        ///
        protected GenericListType(System.String myId)
            : base(myId)
        { }
        
        ///
        /// Instantiate a generic list type.
        ///
        /// Id of the type.
        /// Default value of the type.
        /// Range of the type.
        ///
        protected GenericListType(System.String myId, System.String myDefaultValue, System.String myRange)
            : base(myId, myDefaultValue, myRange)
        {
            range = myRange;
        }
        #endregion "Constructors"

        #region "Methods"
        ///
        /// Get the list's specific range.
        ///
        /// list specific range.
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
                // Lists are supported by similar type and derived types.
                return (typeof(GenericListType).IsInstanceOfType(targetType));
            }
        }
        #endregion "Methods"
    } // GenericListType
} // ParametersManager.Descriptors.DataTypes
