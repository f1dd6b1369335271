/*
 * Runs delegates or ExecuteMessage functions either inline on the caller's thread or queued to the
 * thread pool, wrapping each one in a Message subtype. An asynchronous call with a callback gets a
 * CustomAsyncResult registered under a fresh GUID key in a dictionary guarded by a lock.
 * EndExecute looks that entry up, waits for its wait handle or the executor-wide stop event, reads
 * its result and removes the entry. Stop sets a flag and a manual-reset event that nothing here
 * resets, so work items that have not started yet return without running, and waiting EndExecute
 * calls are released.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using KernelInterfaces.Architecture;

namespace ArchitectureLayer.Messages
{
    public class GuiMessageExecutor : IMessageExecutor
    {
        private bool stopRequired;
        /// <summary>
        /// Being manual-reset, once Stop signals it every later wait on it returns at once, both in
        /// EndExecute and in each queued work item.
        /// </summary>
        private readonly ManualResetEvent stopRequested;
        /// <summary>
        /// Keyed by CustomAsyncResult.Id; every add and remove goes through lockerAsyncResults.
        /// </summary>
        private readonly Dictionary<string, CustomAsyncResult> asyncResults = null;
        private object lockerAsyncResults = new object();

        public GuiMessageExecutor()
        {
            stopRequested = new ManualResetEvent(false);
            asyncResults = new Dictionary<string, CustomAsyncResult>();
            stopRequired = false;
        }

        public object Execute(Delegate del, params object[] args)
        {
            Message message = new MessageDel(del, args);
            return Execute(message);
        }

        public object Execute(ExecuteMessage function, params object[] args)
        {
            Message message = new MessageFunction(function, args);
            return Execute(message);
        }

        public void ExecuteAsync(Delegate del, params object[] args)
        {
            Message message = new MessageDel(del, args);
            ExecuteAsync(message);
        }

        public IAsyncResult ExecuteAsync(Delegate del, AsyncCallback callback, object asyncState, params object[] args)
        {
            CustomAsyncResult result = GetNewAsyncResult(callback, asyncState);
            Message message = new MessageAsyncResult(del, result, args);
            ExecuteAsync(message);
            return result;
        }

        private CustomAsyncResult GetNewAsyncResult(AsyncCallback callback, object asyncState)
        {
            lock (lockerAsyncResults)
            {
                // The "D" format gives the hyphenated GUID text, so each registered result gets
                // its own key.
                string resultId = Guid.NewGuid().ToString("D");
                CustomAsyncResult result = new CustomAsyncResult(callback, asyncState, resultId);
                asyncResults.Add(resultId, result);
                return result;
            }
        }

        private void RemoveAsyncResult(string asyncResultKey)
        {
            lock (lockerAsyncResults)
            {
                asyncResults.Remove(asyncResultKey);
            }
        }


        public void CancelExecute(IAsyncResult asyncResult)
        {
            CustomAsyncResult result = (CustomAsyncResult)asyncResult;
            result.CancelExecution();
        }


        public object EndExecute(IAsyncResult asyncResult)
        {
            object result = null;
            CustomAsyncResult customAsyncResult = (CustomAsyncResult)asyncResult;
            // Resolves the caller's result to the instance registered under the same Id.
            customAsyncResult = asyncResults[customAsyncResult.Id];
            if (customAsyncResult != null)
            {
                // WaitAny returns on whichever handle is signalled first, so after Stop the result
                // is read even if the message has not finished.
                WaitHandle.WaitAny(new WaitHandle[] { asyncResult.AsyncWaitHandle, stopRequested });
                result = customAsyncResult.Result;
                RemoveAsyncResult(customAsyncResult.Id);
            }
            return result;
        }

        public void ExecuteAsync(ExecuteMessage function, params object[] args)
        {
            Message message = new MessageFunction(function, args);
            ExecuteAsync(message);
        }

        /// <summary>
        /// Runs on the caller's thread and blocks until the message returns; a null message yields
        /// null.
        /// </summary>
        private object Execute(Message message)
        {
            object result = null;
            try
            {
                if (message != null)
                {
                    message.Execute();
                    result = message.GetReturnValue();
                }
            }
            catch (ThreadAbortException e)
            {
                throw e;
            }

            return result;
        }

        private void ExecuteAsync(Message message)
        {
            MessageData messageData = new MessageData();
            messageData.CurrentMessage = message;
            messageData.FinishedEvent = null;

            // Queued items carry no ordering guarantee relative to each other.
            System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(MessageExcecutorFunc), messageData);
        }

        public void Stop()
        {
            // Locking on the event makes setting the flag and signalling the event a single step
            // for any other code that locks on it.
            lock (stopRequested)
            {
                stopRequired = true;
                stopRequested.Set();
            }
        }

        private void MessageExcecutorFunc(object messageObject)
        {
            // WaitOne(1) waits up to one millisecond; if either check is true, the message is
            // dropped unexecuted.
            if (stopRequested.WaitOne(1) || stopRequired)
            {
                return;
            }
            MessageData messageData = messageObject as MessageData;
            if (messageData != null)
            {
                if (messageData.CurrentMessage != null)
                {
                    try
                    {
                        // Any exception is caught and discarded here, so it never leaves the
                        // thread-pool callback and the caller is not told of it.
                        messageData.CurrentMessage.Execute();
                    }
                    catch (Exception)
                    {
                    }
                }

                if (messageData.FinishedEvent != null)
                {
                    messageData.FinishedEvent.Set();
                }
            }
        }
    }
}
