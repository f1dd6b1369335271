/*
 * Message is the base for units of work with stored arguments, and its Execute override fills the
 * return value and the success flag. MessageAsyncResult runs a delegate and reports the outcome
 * through a CustomAsyncResult, and MessageData pairs a message with an event.
 */
using System;
using KernelInterfaces.Architecture;

namespace ArchitectureLayer.Messages
{
    internal class MessageData
    {
        public Message CurrentMessage { get; set; }
        public System.Threading.AutoResetEvent FinishedEvent { get; set; }
    }

    public abstract class Message
    {
        public abstract object Execute();

        /// <summary>
        /// Stays false until an Execute override returns normally.
        /// </summary>
        protected bool succeed;
        protected object returnValue;
        protected readonly object[] arguments;

        public object GetReturnValue()
        {
            return returnValue;
        }

        public bool ExecutionSucceedded()
        {
            return succeed;
        }

        public Message(params object[] functionArguments)
        {
            this.arguments = functionArguments;
            succeed = false;
        }
    }

    public class MessageAsyncResult : MessageDel
    {
        private CustomAsyncResult asyncResult;

        public MessageAsyncResult(Delegate del, CustomAsyncResult asyncResult, params object[] args)
            : base(del, args)
        {
            this.asyncResult = asyncResult;
        }

        public override object Execute()
        {
            try
            {
                // A cancelled call skips the delegate but still completes the async result, with
                // the string "Cancelled" as its result.
                if (!asyncResult.IsCancelled)
                {
                    returnValue = internalDel.DynamicInvoke(arguments);
                }
                else
                {
                    returnValue = "Cancelled";
                }
                asyncResult.SetCompleted(returnValue);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("MessageAsyncResult.Execute Exception=" + e.Message);
                // DynamicInvoke wraps delegate exceptions in TargetInvocationException, so that
                // wrapper is what waiters see; succeed remains false.
                asyncResult.SetCompletedException(e);
                throw;
            }
            finally
            {
                // Drops the reference on every path, whether the call succeeded or failed.
                asyncResult = null;
            }
            succeed = true;
            return returnValue;
        }
    }
}
