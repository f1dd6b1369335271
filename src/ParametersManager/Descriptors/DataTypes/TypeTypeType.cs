/*
 * Describes a data type whose values name other data types. It checks and resolves those names
 * through a DataTypeFactoriesManager, which must be assigned before CanParse or
 * InstantiateAttribute is called.
 */
using System;

using ParametersManager.Descriptors;
using ParametersManager.Valorizations.Attributes;
using Attribute = ParametersManager.Valorizations.Attributes.Attribute;


namespace ParametersManager.Descriptors.DataTypes
{
	internal sealed class TypeType
		: DataType
	{
		/// <summary>
		/// Leaves range unset, so GetRange returns null for instances built this way.
		/// </summary>
		public TypeType(string myId)
			: base(myId)
		{
		}

		public TypeType(string myId, string myDefaultValue, string myRange)
			: base(myId, myDefaultValue, myRange)
		{
			this.range = myRange;
		}

		public override string GetRange()
		{
			lock (this)
			{
				return range;
			}
		}

		public DataTypeFactoriesManager DataTypeFactoriesManager
		{
			get
			{
				lock (this)
				{
					return dataTypeFactoriesManager;
				}
			}
			set
			{
				lock (this)
				{
					dataTypeFactoriesManager = value;
				}
			}
		}

		public override Attribute InstantiateAttribute(string attributeId, bool asConstant, string initialValue)
		{
			lock (this)
			{
				TypeAttribute result = new TypeAttribute(this, attributeId, asConstant, initialValue);
				// initialValue must be the Id of a registered factory, since the indexer returns
				// null for unknown ids; the embedded type is created with
				// TypeDataTypeFactoryConstants._TypeType as its id.
				IDataType embeddedType = this.dataTypeFactoriesManager[initialValue].InstantiateDataType(TypeDataTypeFactoryConstants._TypeType);
				result.EmbeddedType = embeddedType;
				return result;
			}
		}

		public override bool CanParse(string value)
		{
			lock (this)
			{
				// Accepts any registered factory Id, for example "UInt32" once the manager's
				// Initialize has run.
				return this.dataTypeFactoriesManager.HasFactory(value);
			}
		}

		private DataTypeFactoriesManager dataTypeFactoriesManager;
		private string range;
	}

}
