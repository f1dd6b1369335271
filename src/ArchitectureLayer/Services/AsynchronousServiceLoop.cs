/*
 * Runs subclass work repeatedly on a background loop: each pass calls DoOneStep, or on a pause
 * request signals pausedEvent and blocks on wakeupEvent, then waits waitTime milliseconds (default
 * 100) for the stop event.
 */
namespace ArchitectureLayer.Services {
    public abstract class AsynchronousServiceLoop : AsynchronousService {
        private int waitTime;
        protected abstract void DoOneStep();
        public AsynchronousServiceLoop(string serviceId, IServiceOwner serviceOwner)
            : base(serviceId, serviceOwner) {
            this.waitTime = 100;
        }
        protected sealed override void OnRun(params object[] arguments) {
            bool stopRequired = false;
            while(!stopRequired) {
                if(this.PauseRequired()) {
                    this.pausedEvent.Set();
                    this.wakeupEvent.WaitOne();
                }
                else {
                    this.DoOneStep();
                }
                // ChangeWaitTime takes this same lock, so it waits for the current pass's wait to
                // end, and the new interval applies from the next pass.
                lock(this.stopRequiredEvent) {
                    stopRequired = this.stopRequiredEvent.WaitOne(this.waitTime, false);
                }
            }
        }
        public void ChangeWaitTime(int timeBetweenSteps) {
            lock(this.stopRequiredEvent) {
                this.waitTime = timeBetweenSteps;
            }
        }
        public int WaitTime { get { return this.waitTime; } }
    }
}
