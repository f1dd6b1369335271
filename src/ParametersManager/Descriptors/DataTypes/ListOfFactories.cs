/*
 * Holds the Id of the list type factory and a message format for an unknown type name, with the
 * name substituted for {0}.
 */
using System.Collections.Generic;
using ParametersManager.Descriptors.DataTypes.Mixed;

using ParametersManager.Descriptors;


namespace ParametersManager.Descriptors.DataTypes
{
	public class ListTypeFactoryConstants
	{
		public const string _DebugErrorMsgUnknownType = "Unknown type ({0}) for parameters manager data type factory instanciation.";
		public const string _ListType = "List";
	}
}
