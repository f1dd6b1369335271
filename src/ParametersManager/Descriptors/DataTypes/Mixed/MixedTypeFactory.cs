namespace ParametersManager.Descriptors.DataTypes.Mixed
{
    using System;
    using System.Globalization;

    /// <summary>MixedTypeFactory constants definition.</summary>
    internal class MixedTypeFactoryConstants
    {
        #region Member Datas

        /// <summary>Debug message for unknown types.Used for as parameter for Format method.</summary>
        public const string _DebugErrorMsgUnknownType = "Unknown type ({0}) for parameters manager data type factory instanciation.";

        /// <summary>Type id "Mixed".</summary>
        public const string _MixedType = "Mixed";

        #endregion
    }

    /// <summary>MixedTypeFactory class in charge of instantiating mixed types of datas.
    /// Mixed types are enumerated and take the forme of numeric type with enum for Int16, int32
    /// with enum, uInt16 with enum and UInt32 and enum.</summary>
    internal sealed class MixedTypeFactory : DataTypeFactory
    {
        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="MixedTypeFactory"/> class.</summary>
        public MixedTypeFactory()
            : base(MixedTypeFactoryConstants._MixedType)
        {
            lock (this)
            {
            }
        }

        #endregion

        #region Methods

        #region InstanciateType

        /// <summary>Instanciates a mixed type.</summary>
        /// <param name="dataTypeId">Data type identifier.</param>
        /// <param name="dataTypeBase">Data type base.</param>
        /// <returns>Instanciated data type.</returns>
        public IDataType InstantiateDataType(string dataTypeId, string dataTypeBase)
        {
            IDataType dataType = null;

            lock (this)
            {
                #region Checks Arguments

                switch (dataTypeBase)
                {
                    case "UInt16":
                        dataType = new UInt16MixedType(dataTypeId);
                        break;
                    case "Int16":
                        dataType = new Int16MixedType(dataTypeId);
                        break;
                    case "Int32":
                        dataType = new Int32MixedType(dataTypeId);
                        break;
                    case "UInt32":
                        dataType = new UInt32MixedType(dataTypeId);
                        break;
                    default:
                        {
                            var exception = new ArgumentException(
                                string.Format(
                                    CultureInfo.InvariantCulture,
                                    MixedTypeFactoryConstants._DebugErrorMsgUnknownType,
                                    dataTypeBase));
                            throw exception;
                        }
                }

                #endregion
            }

            return dataType;
        }

        /// <summary>Instanciates a mixed type.</summary>
        /// <param name="dataTypeId">The id of the datatype to
        /// instantiate in the mixed type factory.</param>
        /// <returns>The instanciate data type.</returns>
        public override IDataType InstantiateDataType(string dataTypeId)
        {
            IDataType dataType;
            lock (this)
            {
                dataType = null;
            }

            return dataType;
        }

        #endregion

        #endregion
    }
}
