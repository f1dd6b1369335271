/*
 * Completion token for an asynchronous call. The caller keeps it and either waits on
 * AsyncWaitHandle or polls IsCompleted. The executing side finishes it with SetCompleted or
 * SetCompletedException, which store the outcome, signal the handle and run the callback.
 * Cancellation only raises a flag that the executing code has to check before running. All state
 * is guarded by one lock, and the type serializes its id, result, handle and completion flag.
 */
using System;
using System.Runtime.Serialization;
using System.Threading;

namespace ArchitectureLayer.Messages
{
    [Serializable]
    public class CustomAsyncResult : IAsyncResult, ISerializable
    {
        private bool isCompleted;
        private bool isCancelled;
        /// <summary>
        /// Manual-reset, so once it is set it stays signalled and every later waiter returns at
        /// once.
        /// </summary>
        private ManualResetEvent waitHandle;
        private object result;
        private AsyncCallback asyncCallback;
        private object asyncState;
        private Exception ex;
        private string id;
        private readonly object syncObject = new object();

        public CustomAsyncResult(AsyncCallback asyncCallback, object asyncState, string identifier)
        {
            waitHandle = new ManualResetEvent(false);
            this.asyncCallback = asyncCallback;
            this.asyncState = asyncState;
            id = identifier;
        }

        /// <summary>
        /// Deserialization rebuilds only the id, result, wait handle and completion flag; the
        /// callback, state, exception and cancellation are left at their defaults, so
        /// ExceptionOccured reads false after a round trip.
        /// </summary>
        public CustomAsyncResult(SerializationInfo info, StreamingContext context)
        {
            id = (string)info.GetValue("Identifier", typeof(string));
            result = info.GetValue("Result", typeof(object));
            waitHandle = (ManualResetEvent)info.GetValue("AsyncWaitHandle", typeof(ManualResetEvent));
            isCompleted = info.GetBoolean("IsCompleted");
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Identifier", id);
            info.AddValue("Result", result);
            info.AddValue("AsyncWaitHandle", waitHandle);
            // Written to the stream, but the deserializing constructor does not read it back.
            info.AddValue("CompletedSynchronously", false);
            info.AddValue("IsCompleted", isCompleted);
        }

        public string Id
        {
            get
            {
                return id;
            }
        }

        object IAsyncResult.AsyncState
        {
            get
            {
                return asyncState;
            }
        }

        WaitHandle IAsyncResult.AsyncWaitHandle
        {
            get
            {
                return waitHandle;
            }
        }

        bool IAsyncResult.CompletedSynchronously
        {
            get
            {
                // Reported as false regardless of how completion happened.
                return false;
            }
        }

        bool IAsyncResult.IsCompleted
        {
            get
            {
                lock (syncObject)
                {
                    return isCompleted;
                }
            }
        }

        public object Result
        {
            get
            {
                lock (syncObject)
                {
                    return result;
                }
            }
        }

        public bool ExceptionOccured
        {
            get
            {
                lock (syncObject)
                {
                    return ex != null;
                }
            }
        }

        public Exception Exception
        {
            get
            {
                lock (syncObject)
                {
                    return ex;
                }
            }
        }

        /// <summary>
        /// Stores the result, then signals waiters before running the callback, all under the lock;
        /// because Monitor locks are reentrant, the callback can still read Result or Exception on
        /// this thread.
        /// </summary>
        public void SetCompleted(object result)
        {
            lock (syncObject)
            {
                this.result = result;
                isCompleted = true;
                waitHandle.Set();
                if (asyncCallback != null)
                {
                    asyncCallback(this);
                }
            }
        }

        /// <summary>
        /// Same sequence as SetCompleted but records the exception instead; Result stays null
        /// unless it was set earlier.
        /// </summary>
        public void SetCompletedException(Exception ex)
        {
            lock (syncObject)
            {
                this.ex = ex;
                isCompleted = true;
                waitHandle.Set();
                if (asyncCallback != null)
                {
                    asyncCallback(this);
                }
            }
        }

        /// <summary>
        /// Only sets the flag; work that is already running is not stopped, and the handle is not
        /// signalled.
        /// </summary>
        public void CancelExecution()
        {
            lock (syncObject)
            {
                isCancelled = true;
            }
        }

        public bool IsCancelled
        {
            get
            {
                lock (syncObject)
                {
                    return isCancelled;
                }
            }
        }
    }
}
