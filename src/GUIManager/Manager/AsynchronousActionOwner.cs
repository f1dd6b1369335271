/*
 * Ties one action to the event that triggered it and to its two services, each parsed once from
 * the action's service ids through GUIManager.ParseActionProperty. The instance is the launcher
 * for an asynchronous service call. When that service reports completion, the stored callback
 * receives this owner together with the result array, so it can read back the action, the event
 * name and both parsed services.
 */
using System;
using ArchitectureLayer.Services;
using GUILibraryInterfaces.Common;

namespace GUIManager.Manager
{
    public class AsynchronousActionOwner : IAsynchronousServiceLauncher
    {
        private readonly NotifyAsynchronousIsFinished notifyAsynchronousEnd;
        private readonly ActionProperty action;
        private readonly ServiceInfo aSynchronous;
        private readonly ServiceInfo synchronous;
        private string eventTrigger;

        public AsynchronousActionOwner(ActionProperty actionProperty, string eventName , NotifyAsynchronousIsFinished notifyAsynchronousIsFinished)
        {
            notifyAsynchronousEnd = notifyAsynchronousIsFinished;
            action = actionProperty;
            eventTrigger = eventName;
            // Both ids are parsed here, once, so every later read of Asynchronous and Synchronous
            // returns the same ServiceInfo objects.
            aSynchronous = GUIManager.ParseActionProperty(action.AsynchronousServiceId);
            synchronous = GUIManager.ParseActionProperty(action.SynchronousServiceId);
        }

        #region IAsynchronousServiceLauncher Members

        /// <summary>
        /// The serviceId and owner arguments are not used; only the result is forwarded, and this
        /// instance tells the callback which action finished.
        /// </summary>
        public void NotifyAsynchronousServiceExecutionFinished(string serviceId, ArchitectureLayer.Services.IServiceOwner owner, object[] result)
        {
            notifyAsynchronousEnd(this, result);
        }
        #endregion

        /// <summary>
        /// Name of the event that triggered the action
        /// </summary>
        public String EventTrigger
        {
            get { return eventTrigger; }
        }

        /// <summary>
        /// Asynchronous service to call
        /// </summary>
        public ServiceInfo Asynchronous
        {
            get { return aSynchronous; }
        }

        /// <summary>
        /// Contains the serviceId to associate to the action
        /// </summary>
        public ServiceInfo Synchronous
        {
            get { return synchronous; }
        }

        /// <summary>
        /// The action that launched the service call
        /// </summary>
        public ActionProperty Action
        {
            get { return action; }
        }
    }
}
