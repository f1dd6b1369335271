/*
 * Declares how delegates are run on the executor's thread: Execute waits and returns the result,
 * while the ExecuteAsync overloads either return nothing or return an IAsyncResult that EndExecute
 * completes or CancelExecute cancels.
 */
using System;

namespace KernelInterfaces.Architecture
{
    /// <summary>
    /// Executes delegates in the thread of the executor
    /// </summary>
    public interface IMessageExecutor
    {
        object Execute(Delegate del, params object[] args);

        object Execute(ExecuteMessage function, params object[] args);

        void ExecuteAsync(Delegate del, params object[] args);

        IAsyncResult ExecuteAsync(Delegate del, AsyncCallback callback, object asyncState, params object[] args);

        void CancelExecute(IAsyncResult asyncResult);

        object EndExecute(IAsyncResult asyncResult);

        void ExecuteAsync(ExecuteMessage function, params object[] args);
    }
}
