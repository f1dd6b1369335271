using System;
using System.Globalization;
using Tools;

using ParametersManager.Valorizations;

using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.DataTypes.Enums;

namespace ParametersManager.Descriptors.DataTypes
{
    ///
    /// constants for class EnumTypeFactory
    ///
    public class EnumTypeFactoryConstants
    {
        #region "Constants"
        /// Debug error string for unknown type (used with string.Format).
        /// 
        public static readonly string   _DebugErrorMsgUnknownType       = "Unknown type ({0}) for parameters manager data type factory instanciation.";

        ///
        /// Name of the General enum type.
        ///
        public const string     _EnumType                       = "Enum";
        #endregion "Constants"
    }

    ///
    /// Factory to instantiate all the possible Enum variable type.
    ///
    internal sealed class EnumTypeFactory : DataTypeFactory
    {
        #region "Variables"

        #endregion "Variables"
        
        #region "Constructors"
        ///
        /// Default factory's constructor
        ///
        public EnumTypeFactory()
            : base(EnumTypeFactoryConstants._EnumType)
        {
            lock (this)
            {
            }
        }
        #endregion "Constructors"

        #region "Methods"
        /// Instantiates a Enum data type according to specified data type base name.
        /// 
        ///
        /// Id of the data type.
        ///
        /// Base of the enum instance.
        ///
        /// Instantiated data type.
        /// 
        /// if the specified enum base name is not in the list of the available configured enum types.
        /// 
        public IDataType InstantiateDataType(System.String dataTypeId, System.String dataTypeBase)
        {
            IDataType returnedType = null;

            lock (this)
            {
                switch (dataTypeBase)
                {
                    case "UInt16" :
                        returnedType = new UInt16EnumType(dataTypeId);
                        break;

                    case "Int16" :
                        returnedType = new Int16EnumType(dataTypeId);
                        break;

                    case "Int32" :
                        returnedType = new Int32EnumType(dataTypeId);
                        break;

                    case "UInt32" :
                        returnedType = new UInt32EnumType(dataTypeId);
                        break;

                    default:
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, EnumTypeFactoryConstants._DebugErrorMsgUnknownType, dataTypeBase));
                }
            }

            return returnedType;
        }

        ///
        /// instantiate an enum type without base type. Not allowed, returns null.
        ///
        /// the data type id
        /// null
        /// 
        public override IDataType InstantiateDataType(System.String dataTypeId)
        {
            lock (this)
            {
                return null;
            }
        }
        #endregion "Methods"

    } // EnumTypeFactory
} // ParametersManager.Descriptors.DataTypes
