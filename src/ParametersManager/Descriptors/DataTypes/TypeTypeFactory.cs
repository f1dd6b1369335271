/*
 * Registers a data type factory under the "Type" id that builds TypeType instances, each given the
 * factories manager supplied to its constructor.
 */
using System;

using ParametersManager.Descriptors;


namespace ParametersManager.Descriptors.DataTypes
{
	public class TypeDataTypeFactoryConstants
	{
		public const string _TypeType = "Type";
	}

	internal sealed class TypeDataTypeFactory
		: DataTypeFactory
	{
		public TypeDataTypeFactory(DataTypeFactoriesManager dataTypeFactoriesManager)
			: base(TypeDataTypeFactoryConstants._TypeType)
		{
			this.dataTypeFactoriesManager = dataTypeFactoriesManager;
		}

		/// <summary>
		/// Ignores dataTypeId and returns a new TypeType on every call, named with the shared
		/// "Type" constant.
		/// </summary>
		public override IDataType InstantiateDataType(string dataTypeId)
		{
			lock (this)
			{
				return new TypeType(TypeDataTypeFactoryConstants._TypeType)
				{
					DataTypeFactoriesManager = dataTypeFactoriesManager
				};
			}
		}

		private readonly DataTypeFactoriesManager dataTypeFactoriesManager;
		/// <summary>
		/// A shared TypeType with no factories manager set, unlike those InstantiateDataType
		/// returns.
		/// </summary>
		internal static TypeType _TypeDataType = new TypeType(TypeDataTypeFactoryConstants._TypeType);
	}

}
