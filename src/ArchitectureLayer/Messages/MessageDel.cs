/*
 * Message that runs any delegate through DynamicInvoke with the stored arguments, which must match
 * the delegate's parameter count and types.
 */
using System;

namespace ArchitectureLayer.Messages
{
    public class MessageDel : Message
    {
        protected readonly Delegate internalDel;

        public MessageDel(Delegate del, params object[] args)
            : base(args)
        {
            this.internalDel = del;
        }

        public override object Execute()
        {
            returnValue = internalDel.DynamicInvoke(arguments);
            // Reached only if the invocation did not throw.
            succeed = true;
            return returnValue;
        }
    }
}
