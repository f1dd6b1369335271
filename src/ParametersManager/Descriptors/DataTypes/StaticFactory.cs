/*
 * Wraps a single data-type instance whose Id becomes the factory Id. Every InstantiateDataType
 * call ignores dataTypeId and returns that same object, so a change such as SetDefaultValue is
 * seen by every holder.
 */
using ParametersManager.Descriptors;
using ParametersManager.Valorizations.Attributes.Ranges;


namespace ParametersManager.Descriptors.DataTypes
{
	internal class StaticDataTypeFactory
		: DataTypeFactory
	{
		public StaticDataTypeFactory(IDataType staticInstance)
			: base(staticInstance.Id)
		{
			typeInstance = staticInstance;
		}

		public override IDataType InstantiateDataType(string dataTypeId)
		{
			lock (this)
			{
				return typeInstance;
			}
		}

		private readonly IDataType typeInstance;
	}

}
