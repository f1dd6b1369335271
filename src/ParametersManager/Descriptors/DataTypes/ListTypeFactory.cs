namespace ParametersManager.Descriptors.DataTypes
{
    using System;
    using System.Globalization;

    /// <summary>List Type Factory.</summary>
    public sealed class ListTypeFactory : DataTypeFactory
    {
        /// <summary>Initializes a new instance of the <see
        /// cref="ListTypeFactory"/> class.</summary>
        public ListTypeFactory() : base("List")
        {
            lock (this)
            {
            }
        }

        /// <summary>Instanciate a list type.</summary>
        /// <param name="dataTypeId">The id of the datatype to
        /// instantiate in the list type factory.</param>
        /// <returns>The instanciate data type.</returns>
        public override IDataType InstantiateDataType(string dataTypeId)
        {
            IDataType dataType;

            lock (this)
            {
                #region Checks Arguments

                switch (dataTypeId)
                {
                    case "List<String>":
                        dataType = _ListOfStringsType;
                        break;
                    case "List<Int16>":
                        dataType = _ListOfInt16Type;
                        break;
                    case "List<Int32>":
                        dataType = _ListOfInt32Type;
                        break;
                    case "List<UInt32>":
                        dataType = _ListOfUInt32Type;
                        break;
                    case "List<UInt16>":
                        dataType = _ListOfUInt16Type;
                        break;
                    default:
                        {
                            var exception = new ArgumentException(
                                string.Format(CultureInfo.InvariantCulture,
                                "Unknown type ({0}) for parameters manager data type factory instanciation.",
                                dataTypeId));
                            throw exception;
                        }
                }

                #endregion
            }

            return dataType;
        }

        #region Member Datas

        /// <summary>List of Int16 type.</summary>
        internal static ListOfInt16Type _ListOfInt16Type = new ListOfInt16Type();

        /// <summary>List of Int32 type.</summary>
        internal static ListOfInt32Type _ListOfInt32Type = new ListOfInt32Type();

        /// <summary>List of Strings type.</summary>
        internal static ListOfStringsType _ListOfStringsType = new ListOfStringsType();

        /// <summary>List of UInt16 type.</summary>
        internal static ListOfUInt16Type _ListOfUInt16Type = new ListOfUInt16Type();

        /// <summary>List of UInt32 type.</summary>
        internal static ListOfUInt32Type _ListOfUInt32Type = new ListOfUInt32Type();

        #endregion
    }
}
