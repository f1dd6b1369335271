/*
 * Boolean OR operation: its shared static signature is built from the name OR and the boolean type
 * three times, and ComputeResult combines two boolean attributes.
 */
using ParametersManager.Descriptors;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Operations.BinaryLogic {
	internal sealed class OrOperation:BinaryLogicOperation
		{
		internal const string _OrOperationName="OR";
		internal static readonly OperationSignatureBase<OrOperation>
		s_OrOperationSignature=
			new OperationSignatureBase<OrOperation>(BooleanTypeFactory._BooleanType,_OrOperationName,
			BooleanTypeFactory._BooleanType,
			BooleanTypeFactory._BooleanType);
		public OrOperation():base(s_OrOperationSignature){}

		protected override bool ComputeResult(BooleanAttribute argument1, BooleanAttribute argument2) {
			// The || short-circuits, so argument2.AsBoolean() is not called when argument1 is
			// true; true and false give true, false and false give false.
			return argument1.AsBoolean() || argument2.AsBoolean();
			}
		}
	}
