/*
 * Runs one AsynchronousService on its own low-priority background thread and reports its end to a
 * thread listener and a launcher. Start calls BeforeRun and creates the thread only if that
 * returns true. The thread runs Run and then Finished, unless serviceFinished shows Finished
 * already ran. Stop asks the service to stop, waits on the finished handle and aborts the thread
 * after a timeout. Pause forwards to the service under the object lock, and Continue forwards
 * without it. Stop, Pause and Continue each have a variant that runs asynchronously and sets a
 * given event when done.
 */
using System;
using System.Threading;
using System.Runtime.Remoting;
using System.Globalization;
using ArchitectureLayer.Architecture;

namespace ArchitectureLayer.Services {
    internal class AsynchronousServiceThread {
        #region Delegates
        private delegate void AsyncStopCaller(ManualResetEvent evtStopped);
        private delegate void AsyncPauseCaller(ManualResetEvent evtPaused);
        private delegate void AsyncContinueCaller(ManualResetEvent evtContinue);
        #endregion

        #region Constants

        /// <summary>
        /// Milliseconds Stop waits for the finished signal, and again for Join after aborting, so a
        /// stuck service can hold Stop for about 40 seconds.
        /// </summary>
        private const int TIMEOUT_BEFORE_CANCEL = 20000;

        #endregion

        #region Variables Members

        private readonly IAsynchronousServiceLauncher launcher;
        private readonly AsynchronousService service;
        private readonly IThreadListener threadListener;
        private Thread serviceThread;
        private readonly IKernel kernel;
        /// <summary>
        /// Set on the service thread when Run ends by any exception, and passed to OnFinished.
        /// </summary>
        private volatile bool interrupted;
        private object[] arguments;
        /// <summary>
        /// Manual-reset handle set by Finished; Stop waits on it to learn the service has ended.
        /// </summary>
        private readonly EventWaitHandle finished;

        /// <summary>
        /// Keeps Finished from running again in the finally block after the abort path or after
        /// Stop's own-thread path.
        /// </summary>
        private bool serviceFinished;
        private bool servicePaused;

        #endregion Variables Members

        #region Properties

        /// <summary>
        /// Indicate if thread is in pause mode.
        /// </summary>
        /// <value>true if paused.</value>
        public bool Paused {
            get {
                return this.servicePaused;
            }
        }

        #endregion Properties

        #region Constructors
        public AsynchronousServiceThread(IAsynchronousServiceLauncher serviceLauncher, AsynchronousService serviceToRun, IThreadListener serviceThreadListener, IKernel kernel) {
            this.launcher = serviceLauncher;
            this.service = serviceToRun;
            this.threadListener = serviceThreadListener;
            this.kernel = kernel;
            this.serviceFinished = false;
            this.finished = new EventWaitHandle(false, EventResetMode.ManualReset);
        }
        #endregion

        public string ServiceId {
            get {
                // Empty when no service was given.
                string id = string.Empty;
                if(this.service != null) {
                    id = this.service.Id;
                }
                return id;
            }
        }
        #region Private Methods

        /// <summary>
        /// Notify the owner that the thread has finished.
        /// </summary>
        /// <param name="isAbort">Abort signal.</param>
        private void Finished(bool isAbort) {
            // The handle and flag are set first, so a waiting Stop returns and the finally block
            // in StartInNewThread does not call Finished a second time.
            lock(this) {
                this.finished.Set();
                this.serviceFinished = true;
            }
            // OnFinished resets the service's events before its result reaches the launcher; the
            // thread listener is told before the launcher.
            object[] notifyArgument = this.service.OnFinished(this.interrupted, this.arguments);
            this.threadListener.NotifyAsynchronousServiceExecutionFinished(this.service.Id, this.service.Owner);
            this.launcher.NotifyAsynchronousServiceExecutionFinished(this.service.Id, this.service.Owner, notifyArgument);
        }

        /// <summary>
        /// Start the service in a new thread.
        /// </summary>
        private void StartInNewThread() {
            try {
                this.service.Run(this.arguments);
            } catch(ThreadInterruptedException) {
                this.interrupted = true;
            } catch(ThreadAbortException) {
                this.interrupted = true;
                // Finished runs here because the abort would otherwise skip it; ResetAbort then
                // cancels the abort so the thread can leave normally after the finally block.
                this.Finished(true);
                Thread.ResetAbort();
            } catch(Exception e) {
                this.interrupted = true;
                this.GetExceptionMessage(e);
            } finally {
                // A service ended by an exception has finished too: its launcher and Stop() wait for it.
                if(!this.serviceFinished) {
                    try {
                        this.Finished(this.interrupted);
                    } catch(Exception e) {
                        // Its launcher's end (which may come once the DTM is released) ends this thread, reported as the kernel
                        // reports an unhandled exception: a thread ended by one crashes Mono on ARM64.
                        try {
                            this.kernel.ServicesManager.NotifyError(ErrorLevel.FatalError, this.GetExceptionMessage(e));
                        } catch(Exception) {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the text innermost first: an exception with one inner exception gives a newline,
        /// the inner message, a newline and the inner stack, then the same three parts for the
        /// outer one.
        /// </summary>
        private string GetExceptionMessage(Exception exception) {
            string message = string.Empty;
            if(exception != null) {
                if(exception.InnerException != null) {
                    message += this.GetExceptionMessage(exception.InnerException);
                }
                message += Environment.NewLine + exception.Message + Environment.NewLine + exception.StackTrace;
            }
            return message;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Start the service;
        /// </summary>
        public bool Start(CultureInfo cultureInfo, params object[] serviceArguments) {
            this.arguments = serviceArguments;
            // When BeforeRun returns false no thread is created, but the arguments stay stored.
            bool isStartable = this.service.BeforeRun(this.arguments);
            if(isStartable) {
                this.serviceThread = new Thread(new ThreadStart(this.StartInNewThread));
                this.serviceThread.Name = this.service.Id;
                this.serviceThread.Priority = ThreadPriority.Lowest;
                // Background, so this thread does not keep the process alive.
                this.serviceThread.IsBackground = true;
                // Called after serviceThread is assigned, since ChangeUICulture does nothing while
                // it is null.
                this.ChangeUICulture(cultureInfo);
                this.serviceThread.Start();
            }
            return isStartable;
        }

        /// <summary>
        /// Stop the service.
        /// </summary>
        public void Stop() {
            bool threadJoined = false;
            lock(this) {
                if(this.serviceThread == null) {
                    return;
                }
                // Stop called on the service thread itself would wait for its own end; it runs
                // Finished directly instead and returns.
                if(this.serviceThread.ManagedThreadId == Thread.CurrentThread.ManagedThreadId) {
                    this.Finished(false);
                    return;
                }
                // A finished service is not asked to stop; the wait below then returns at once
                // because the handle is already set.
                if(!this.serviceFinished) {
                    this.service.Stop();
                }
            }
            // On timeout the thread is aborted and joined; ThreadStateException means it had
            // already ended, while any other failure leaves threadJoined false and the finally
            // block throws.
            if(!this.finished.WaitOne(AsynchronousServiceThread.TIMEOUT_BEFORE_CANCEL)) {
                try {
                    this.serviceThread.Abort();
                    this.serviceThread.Abort(); // abort sometime doesn't work
                    threadJoined = this.serviceThread.Join(AsynchronousServiceThread.TIMEOUT_BEFORE_CANCEL);
                } catch(System.Threading.ThreadStateException) {
                    // Thread has already finished.
                    threadJoined = true;
                } catch(Exception) {// ignore all other exception thrown since the thread has finished.
                } finally { // throw eception if thread not joined.
                    if(!threadJoined) {
                        throw new Exception("The service from thread : '" + this.serviceThread.Name + "' did not finished.");
                    }
                }
            }
            // Reached only when the service has ended, so the stored arguments are released.
            this.arguments = null;
        }

        public void Stop(ManualResetEvent evtStopped) {
            // BeginInvoke runs AsyncStop on a thread-pool thread so the caller does not block for
            // up to the timeout; evtStopped tells it when Stop is done.
            new AsyncStopCaller(this.AsyncStop).BeginInvoke(evtStopped, null, null);
        }

        /// <summary>
        /// Pause service.
        /// </summary>
        public void Pause() {
            lock(this) {
                if(this.serviceThread == null) {
                    return;
                }
                // Only a running service that is not yet paused is paused; service.Pause blocks
                // under this lock until pausedEvent is set.
                if(!this.servicePaused && this.service.IsRunning) {
                    this.service.Pause();
                    this.servicePaused = true;
                }
            }
        }

        /// <summary>
        /// Continue service,
        /// </summary>
        public void Continue() {
            // Unlike Pause, this takes no lock and does not check for a thread, so it also runs
            // before Start.
            this.service.Continue();
            this.servicePaused = false;
        }

        /// <summary>
        /// Continue service async.
        /// </summary>
        /// <param name="evtContinue">Signal raised when thread is continued.</param>
        public void Continue(ManualResetEvent evtContinue) {
            new AsyncContinueCaller(this.AsyncContinue).BeginInvoke(evtContinue, null, null);
        }

        /// <summary>
        /// Pause service async.
        /// </summary>
        /// <param name="evtPaused">Signal raised when thread is paused.</param>
        public void Pause(ManualResetEvent evtPaused) {
            new AsyncPauseCaller(this.AsyncPause).BeginInvoke(evtPaused, null, null);
        }

        /// <summary>
        /// Change the UI culture of the current thread.
        /// </summary>
        /// <param name="newCulture">New culture info;</param>
        public void ChangeUICulture(CultureInfo newCulture) {
            // Before Start has created the thread, this call has no effect.
            if(this.serviceThread != null) {
                this.serviceThread.CurrentUICulture = newCulture;
            }
        }

        /// <summary>
        /// Exceptions from Stop, including its timeout exception, are swallowed; evtStopped is set
        /// in every case so a waiter is always released.
        /// </summary>
        private void AsyncStop(ManualResetEvent evtStopped) {
            try {
                this.Stop();
            } catch(Exception) {
            } finally {
                evtStopped.Set();
            }
        }
        /// <summary>
        /// Same pattern as AsyncStop: failures are swallowed and evtPaused is always set.
        /// </summary>
        private void AsyncPause(ManualResetEvent evtPaused) {
            try {
                this.Pause();
            } catch(Exception) {
            } finally {
                evtPaused.Set();
            }
        }
        /// <summary>
        /// Same pattern as AsyncStop: failures are swallowed and evtContinue is always set.
        /// </summary>
        private void AsyncContinue(ManualResetEvent evtContinue) {
            try {
                this.Continue();
            } catch(Exception) {
            } finally {
                evtContinue.Set();
            }
        }

        #endregion
    }
}
