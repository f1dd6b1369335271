using System;

using ParametersManager.Descriptors.DataTypes ;

namespace ParametersManager.Descriptors.DataTypes
{
    ///
    /// Generic type for all kinds of CircularQueue.
    /// Notably used to type Datagrams IO attributes.
    ///
    public abstract class GenericCircularQueueType : DataType
    {
        #region "Fields"
        #endregion "Fields"
        
        #region "Constructors"
        ///
        /// Instantiate a generic CircularQueue type.
        ///
        /// Id of the type.
        ///
        protected GenericCircularQueueType(System.String myId)
            : base(myId)
        { }
        
        ///
        /// Instantiate a generic CircularQueue type.
        ///
        /// Id of the type.
        /// Default value of the type.
        /// Range of the type.
        ///
        protected GenericCircularQueueType(System.String myId, System.String myDefaultValue, System.String myRange)
            : base(myId, myDefaultValue, myRange)
        { }
        #endregion "Constructors"

        #region "Methods"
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
                // Circular queue are supported by similar type and derived types.
                return (typeof(GenericCircularQueueType).IsInstanceOfType(targetType));
            }
        }
        #endregion "Methods"
    } // GenericCircularQueueType
} // ParametersManager.Descriptors.DataTypes
