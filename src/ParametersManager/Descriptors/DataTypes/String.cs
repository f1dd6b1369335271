/*
 * Registers the string data type through one StringType instance in a static field, which every
 * InstantiateDataType call returns.
 */
using ParametersManager.Descriptors;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Ranges;


namespace ParametersManager.Descriptors.DataTypes
{
	internal sealed class StringTypeFactory
		: StaticDataTypeFactory
	{
		public StringTypeFactory()
			: base(_StringType)
		{
		}

		internal static readonly StringType _StringType = new StringType();
	}

}
