/*
 * Runs delegates and ExecuteMessage functions one at a time on a single dedicated thread, which
 * Start creates and which runs MainLoop until Stop. Callers enqueue Message objects into
 * pendingMessages. Synchronous Execute also registers an AutoResetEvent in messagesFinished and
 * blocks on it until the loop has run that message, then reads the message's return value.
 * MainLoop waits for the queue signal or stopRequested, runs each dequeued message, and signals
 * the waiter if there is one. On stop it calls CleanUp, which wakes every blocked caller and
 * empties the queue. The pendingMessages object is the lock that guards the queue,
 * messagesFinished and the abort handlers' reads of currentMessage.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using KernelInterfaces.Architecture;

namespace ArchitectureLayer.Messages
{
    public class MessageExecutor : IMessageExecutor
    {
        private bool started;
        private bool stopRequired;
        private readonly MessagesQueue pendingMessages;
        private readonly AutoResetEvent stopRequested;
        /// <summary>
        /// Index 0 is the queue's signal and index 1 is the stop event. Either one wakes MainLoop,
        /// which then checks stopRequired itself.
        /// </summary>
        private readonly EventWaitHandle[] events;
        /// <summary>
        /// The message MainLoop is running now, or null between messages. The abort handlers use it
        /// to tell whether a message is still in flight.
        /// </summary>
        private Message currentMessage;
        /// <summary>
        /// Only synchronous Execute adds entries here. Messages sent through ExecuteAsync have no
        /// entry, so nobody is signaled when they finish.
        /// </summary>
        private readonly Dictionary<Message, AutoResetEvent> messagesFinished;
        private readonly Dictionary<string, CustomAsyncResult> asyncResults = null;
        private object lockerAsyncResults = new object();
        
        public MessageExecutor()
        {
            stopRequested = new AutoResetEvent(false);
            pendingMessages = new MessagesQueue();
            asyncResults = new Dictionary<string, CustomAsyncResult>();
            events = new EventWaitHandle[] { pendingMessages.messageToProcess, stopRequested };
            messagesFinished = new Dictionary<Message, AutoResetEvent>();
            started = false;
            stopRequired = false;
        }

        public object Execute(System.Delegate del, params object[] args)
        {
            Message message = new MessageDel(del, args);
            return Execute(message);
        }

        public object Execute(ExecuteMessage function, params object[] args)
        {
            Message message = new MessageFunction(function, args);
            return Execute(message);
        }

        public void ExecuteAsync(System.Delegate del, params object[] args)
        {
            Message message = new MessageDel(del, args);
            ExecuteAsync(message);
        }

        public IAsyncResult ExecuteAsync(System.Delegate del, AsyncCallback callback, object asyncState, params object[] args)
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
                string resultId = System.Guid.NewGuid().ToString("D");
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
            customAsyncResult = asyncResults[customAsyncResult.Id];
            if (customAsyncResult != null)
            {
                asyncResult.AsyncWaitHandle.WaitOne();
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
        /// Blocks the caller until the executor thread has run the message. If it were called from
        /// a message already running on the executor thread, that thread would block waiting on an
        /// event only it can set.
        /// </summary>
        private object Execute(Message message)
        {
            AutoResetEvent autoSyncEvent = null;
            object result = null;

            try
            {
                autoSyncEvent = new AutoResetEvent(false);
                // Registering the event and enqueuing under one lock means the loop cannot dequeue
                // the message before its event exists. Without this, the loop would find no entry
                // and the caller would wait forever.
                lock (pendingMessages)
                {
                    messagesFinished.Add(message, autoSyncEvent);
                    pendingMessages.Enqueue(message);
                }
                // This also wakes when CleanUp sets the event on stop, in which case the message
                // may not have run.
                autoSyncEvent.WaitOne();
                autoSyncEvent.Close();
                result = message.GetReturnValue();
            }
            catch (ThreadAbortException e)
            {
                lock (pendingMessages)
                {
                    // The entry is removed only when the message is neither queued nor running.
                    // Otherwise the loop still owns the event and will Set it later.
                    if (!pendingMessages.IsInQueue(message) && (currentMessage != message))
                    {
                        messagesFinished.Remove(message);
                        if (autoSyncEvent != null)
                        {
                            autoSyncEvent.Close();
                        }
                    }
                }
                
                throw e;
            }

            return result;
        }

        /// <summary>
        /// Fire-and-forget: no event is registered, so the caller returns as soon as the message is
        /// queued.
        /// </summary>
        private void ExecuteAsync(Message message)
        {
            try
            {
                lock (pendingMessages)
                {
                    pendingMessages.Enqueue(message);
                }
            }
            catch (ThreadAbortException e)
            {
                lock (pendingMessages)
                {
                    if (!pendingMessages.IsInQueue(message) && (currentMessage != message))
                    {
                        messagesFinished.Remove(message);
                    }
                }
                throw e;
            }            
        }

        public void Start()
        {
            Start("ExecutorThread");
        }

        /// <summary>
        /// Each call starts a new thread running MainLoop. Because CleanUp resets the flags and the
        /// queue, Start can be called again after a stop.
        /// </summary>
        public void Start(string threadName)
        {
            started = true;
            stopRequired = false;
            Thread mainLoop = new System.Threading.Thread(MainLoop);
            mainLoop.Name = threadName;
            mainLoop.Start();
        }

        /// <summary>
        /// The loop finishes any message it is running before it sees the flag. Messages still
        /// queued are then discarded by CleanUp.
        /// </summary>
        public void Stop()
        {
            lock (stopRequested)
            {
                stopRequired = true;
                stopRequested.Set();
            }
        }

        /// <summary>
        /// Runs on the executor thread after the loop exits. Setting every remaining event releases
        /// callers blocked in Execute whose messages will never run.
        /// </summary>
        private void CleanUp()
        {
            foreach (KeyValuePair<Message, AutoResetEvent> keyValuePair in messagesFinished)
            {
                keyValuePair.Value.Set();
            }

            messagesFinished.Clear();
            pendingMessages.Reset();
            stopRequested.Reset();
            started = false;
            stopRequired = false;
        }

        private void MainLoop()
        {
            AutoResetEvent finishedEvent = null;
            while (true)
            {
                System.Threading.WaitHandle[] waitHandles = events;
                System.Threading.WaitHandle.WaitAny(waitHandles);
                // Checked after every wake-up, so a stop takes effect even while messages are
                // still pending.
                if (stopRequired)
                {
                    break;
                }
                lock (pendingMessages)
                {
                    currentMessage = pendingMessages.Dequeue();
                    if (messagesFinished.ContainsKey(currentMessage))
                    {
                        finishedEvent = messagesFinished[currentMessage];
                        messagesFinished.Remove(currentMessage);
                    }
                }

                try
                {
                    // Exceptions are swallowed so that one failing message does not end the loop
                    // and leave other callers blocked.
                    currentMessage.Execute();
                }
                catch (Exception)
                {
                }

                if (finishedEvent != null)
                {
                    finishedEvent.Set();
                    // finishedEvent lives outside the loop. Clearing it stops the next message,
                    // which may have no entry, from signaling this caller's event a second time.
                    finishedEvent = null;
                }
                currentMessage = null;

                // This thread.Sleep is necessary because in some applications, tray 
                // notification messages will be displayed only if we let a freshhold 
                // of time between two messages.
                // For example if we have two messages coming at the same time we don't have the same behaviour.
                // In the first pattern, if we execute
                //			xxxSender.SendMessage("Information", "The server listening mode is enabled.");
                //		    xxxSender.SendMessage("Information", "The server listening mode is disabled.");
                // the 2th message will be displayed and the first one not.
                // In the second pattern if we execute
                //			xxxSender.SendMessage("Information", "The server listening mode is enabled.");
                //			System.Threading.Thread.Sleep(1000);
                //			xxxSender.SendMessage("Information", "The server listening mode is disabled.");
                // The two messages will be displayed.
                System.Threading.Thread.Sleep(1);
            }

            CleanUp();
        }
    }
}
