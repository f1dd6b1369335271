/*
 * An OperationNode evaluates its own operation over the results of its child nodes. Those children
 * can be further OperationNodes or AttributeOperation leaves, so trees of any depth work. Execute
 * recurses depth-first before applying this node's operation. GetInputAttributes walks the same
 * tree to gather the attributes the result depends on.
 */
using System.Collections.Generic;
using ParametersManager.Operations;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace DependenciesEngine.Runtime
{
    /// <summary>
    /// Same as an Operation but can contain arguments as operation nodes
    /// </summary>
    internal class OperationNode : IOperationNode
    {
        readonly private IOperation operation;
        readonly private List<IOperationNode> arguments;
        readonly private IList<IAttribute> directAttributes;

        /// <summary>
        /// Arguments are kept in the order given; that order is the order passed to the operation.
        /// </summary>
        public OperationNode(IOperation internalOperation, params IOperationNode[] operationArguments)
        {
            operation = internalOperation;
            arguments = new List<IOperationNode>();
            directAttributes = new List<IAttribute>();
            AddArguments(operationArguments);
        }

        public void AddArguments(params IOperationNode[] operationArguments)
        {
            foreach (var argument in operationArguments)
            {
                arguments.Add(argument);
            }
        }

        /// <summary>
        /// Children are evaluated left to right before this operation runs. For example, with two
        /// attribute leaves a and b, this calls operation.Execute with the array [a, b].
        /// </summary>
        public IAttribute Execute()
        {
            var transValues = new List<IAttribute>();
            foreach (var argument in arguments)
            {
                transValues.Add(argument.Execute());
            }
            return operation.Execute(transValues.ToArray());
        }


        /// <summary>
        /// The declared type comes from the operation, not from the arguments.
        /// </summary>
        public IDataType GetReturnType()
        {
            return operation.ReturnType;
        }

        /// <summary>
        /// Adds this node's direct attributes, then recurses into each argument in order, so the
        /// leaves of the whole subtree end up in one list.
        /// </summary>
        public void GetInputAttributes(List<IAttribute> inputAttributes)
        {
            inputAttributes.AddRange(directAttributes);
            foreach (var arg in arguments)
            {
                arg.GetInputAttributes(inputAttributes);
            }
        }
    }
}
