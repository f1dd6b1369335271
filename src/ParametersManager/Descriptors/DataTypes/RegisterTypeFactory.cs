/*
 * Builds register data types from a base integer type name and creates a new instance on every
 * call. The two-argument overload maps "UInt16" and "UInt32" to the matching register type and
 * throws ArgumentException for any other base. The single-argument override returns null.
 */
using System;
using System.Globalization;

using ParametersManager.Descriptors;
using ParametersManager.Valorizations.Attributes.Ranges;


namespace ParametersManager.Descriptors.DataTypes
{
	public class RegisterTypeFactoryConstants
	{
		public const string _DebugErrorMsgUnknownType = "Unknown type ({0}) for parameters manager data type factory instanciation.";
		public const string _RegisterType = "Register";
	}

	internal sealed class RegisterTypeFactory
		: DataTypeFactory
	{
		public RegisterTypeFactory()
			: base(RegisterTypeFactoryConstants._RegisterType)
		{
		}

		public IDataType InstantiateDataType(string dataTypeId, string dataTypeBase)
		{
			lock (this)
			{
				IDataType result = null;
				switch (dataTypeBase)
				{
					case UInt16TypeConstants._Name:
							result = new RegisterUInt16Type(dataTypeId);
						break;
					case UInt32TypeConstants._Name:
							result = new RegisterUInt32Type(dataTypeId);
						break;
					default:
						// For base "Int8" the message reads "Unknown type (Int8) for parameters
						// manager data type factory instanciation."
						throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, RegisterTypeFactoryConstants._DebugErrorMsgUnknownType, dataTypeBase));
				}

				return result;
			}
		}

		public override IDataType InstantiateDataType(string dataTypeId)
		{
			lock (this)
			{
				// No register type is built without a base name, so this override yields null.
				return null;
			}
		}
	}
}
