/*
 * Builds an operation factory that registers the signatures of one AND and one OR operation.
 */
namespace ParametersManager.Operations.BinaryLogic {
	internal class BinaryLogicOperationFactory:OperationFactory
		{
		public BinaryLogicOperationFactory() {


			#region Method bodies
			  AddSignatures(new AndOperation());
			  AddSignatures(new OrOperation());
			#endregion

			}
		}
	}
