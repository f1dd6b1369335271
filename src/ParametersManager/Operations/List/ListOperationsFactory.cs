/*
 * A factory whose constructor passes one new instance of each of five list operations to the
 * inherited AddSignatures method.
 */
namespace ParametersManager.Operations.List
{
    public sealed class ListOperationsFactory : OperationFactory
    {
        public ListOperationsFactory()
        {
            // Every factory gets its own fresh operation objects, so instances are not shared
            // between factories.
            AddSignatures(new AddToListOperation());
            AddSignatures(new InsertIntoListOperation());
            AddSignatures(new ContainedIntoListOperation());
            AddSignatures(new RemoveItemFromListOperation());
            AddSignatures(new RemovePositionFromListOperation());
        }
    }
}
