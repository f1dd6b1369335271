/*
 * Base for services whose work runs in OnRun and is steered through four manual-reset events.
 * Stop, Pause and Continue set or reset those events from outside, and the running code polls them
 * through StopRequired and PauseRequired. BeforeRun comes before Run and OnFinished after it.
 * OnFinished clears every event and returns what AfterRun gives.
 */
using System.Threading;
using KernelInterfaces.Architecture;
namespace ArchitectureLayer.Services {
    public abstract class AsynchronousService : Service {
        protected ManualResetEvent stopRequiredEvent;
        protected ManualResetEvent pauseRequiredEvent;
        protected ManualResetEvent pausedEvent;
        protected ManualResetEvent wakeupEvent;
        protected IMessageExecutor ownerMessageExecutor;
        public abstract bool BeforeRun(params object[] arguments);
        public abstract object[] AfterRun(bool interupted, params object[] arguments);
        protected abstract void OnRun(params object[] arguments);
        protected AsynchronousService(string serviceId, IServiceOwner serviceOwner)
            : base(serviceId, serviceOwner) {
            this.stopRequiredEvent = new ManualResetEvent(false);
            this.pauseRequiredEvent = new ManualResetEvent(false);
            this.pausedEvent = new ManualResetEvent(false);
            this.wakeupEvent = new ManualResetEvent(false);
        }
        protected bool StopRequired() {
            bool isSet;
            lock(this) {
                // Polls with a one millisecond timeout, so the answer is whether the event is set
                // now, without blocking.
                isSet = this.stopRequiredEvent.WaitOne(1, false);
            }
            return isSet;
        }
        protected bool PauseRequired() {
            return this.pauseRequiredEvent.WaitOne(1, false);
        }
        public IMessageExecutor MessageExecutor { set { this.ownerMessageExecutor = value; } }
        public void Run(params object[] arguments) {
            // OnRun is skipped only when both the stop and pause events are already set.
            if((!StopRequired() || !PauseRequired())) {
                this.isRunning = true;
                this.OnRun(arguments);
            }
        }
        public object[] OnFinished(bool interupted, params object[] arguments) {
            // Clearing all four events lets the same instance be run again from a clean state.
            this.stopRequiredEvent.Reset();
            this.pauseRequiredEvent.Reset();
            this.pausedEvent.Reset();
            this.wakeupEvent.Reset();
            this.isRunning = false;
            return this.AfterRun(interupted, arguments);
        }
        public void Stop() {
            lock(this.pauseRequiredEvent) {
                this.stopRequiredEvent.Set();
                // Setting wakeupEvent too releases anything waiting on it, so that code can see
                // the stop request.
                this.wakeupEvent.Set();
                this.isRunning = false;
            }
            Thread.Sleep(1);
        }
        public void Pause() {
            lock(this.pauseRequiredEvent) {
                this.wakeupEvent.Reset();
                this.pauseRequiredEvent.Set();
                // Blocks the caller, still holding the lock, until pausedEvent is set, which no
                // method here does; Stop and Continue wait on that lock meanwhile.
                this.pausedEvent.WaitOne();
                this.isRunning = false;
            }
            Thread.Sleep(1);
        }
        public void Continue() {
            lock(this.pauseRequiredEvent) {
                this.isRunning = true;
                this.pauseRequiredEvent.Reset();
                this.pausedEvent.Reset();
                this.wakeupEvent.Set();
            }
        }
    }
}
