/*
 * Message that calls an ExecuteMessage delegate, passing it the stored argument array and keeping
 * what it returns.
 */
using KernelInterfaces.Architecture;

namespace ArchitectureLayer.Messages
{
    internal class MessageFunction : Message
    {
        private readonly ExecuteMessage internalFunction;

        public MessageFunction(ExecuteMessage function, params object[] functionArguments)
            : base(functionArguments)
        {
            this.internalFunction = function;
        }

        public override object Execute()
        {
            returnValue = internalFunction.Invoke(arguments);
            // Set only after the call returns without throwing.
            succeed = true;
            return returnValue;
        }
    }
}
