/*
 * Internal list of data-type descriptors whose behaviour comes entirely from
 * DescriptorsList<IDataType>.
 */
using ParametersManager.Descriptors;


namespace ParametersManager.Descriptors.DataTypes
{
	internal class DataTypes
		: DescriptorsList<IDataType>
	{
	}
}
