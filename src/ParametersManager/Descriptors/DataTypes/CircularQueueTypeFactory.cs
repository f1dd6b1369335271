using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using JetBrains.Annotations;
using Tools;

using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Descriptors.DataTypes
{

    ///
    /// constants definition for Circular queue generic type (used for the debug purpose).
    ///
    public class CircularQueueTypeFactoryConstants
    {
        #region "Constants"
        ///
        /// Debug error string for unknown type (used with string.Format).
        /// 
        [NotNull]
        public const string _DebugErrorMsgUnknownType = "Unknown type ({0}) for parameters manager data type factory instanciation.";

        public const string _CircularQueueType = "CircularQueue";
        #endregion "Constants"

    }
    ///
    /// Factory to instantiate all the possible Cyclic queue type.
    ///
    public sealed class CircularQueueTypeFactory : DataTypeFactory
    {
        #region "Constants"
        #endregion "Constants"
        
        #region "Variables"
        internal static CircularQueueOfDoubleType _CircularQueueOfDoubleType     = new CircularQueueOfDoubleType();
        internal static CircularQueueOfPairDoubleType _CircularQueueOfPairDoubleType     = new CircularQueueOfPairDoubleType();
        #endregion "Variables"
        
        #region "Constructors"
        ///
        /// Default factory's constructor.
        ///
        public CircularQueueTypeFactory()
            : base(CircularQueueTypeFactoryConstants._CircularQueueType)
        {
            lock (this)
            {
            }
        }
        #endregion "Constructors"
        
        #region "Methods"
        
        /// Instantiates a CircularQueue data type according to specified data type name.
        /// 
        ///
        /// Name of the data type.
        ///
        /// Instanciated data type.
        /// 
        /// if the specified data type name is not in the list of the available CircularQueue data types ["CircularQueue<Double>", "CircularQueue<PairDouble>"].
        /// 
        public override IDataType InstantiateDataType(System.String dataTypeId)
        {
            lock (this)
            {
                switch (dataTypeId)
                {
                    case CircularQueueOfDoubleTypeConstants._CircularQueueTypeId:
                        return _CircularQueueOfDoubleType;

                    case CircularQueueOfPairDoubleTypeConstants._CircularQueueTypeId:
                        return _CircularQueueOfPairDoubleType;

                    default :
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, CircularQueueTypeFactoryConstants._DebugErrorMsgUnknownType, dataTypeId));
                }
            }
        }
        #endregion "Methods"
        
        #region "Nested Types"
        #endregion "Nested Types"
    } // CircularQueueTypeFactory
} // ParametersManager.Descriptors.DataTypes
