using System.Collections.Generic;
using System.Threading;
using KernelInterfaces.Architecture;

namespace ArchitectureLayer.Services
{
    /// <summary>
    /// Return value of asynchronous service
    /// </summary>
    public enum ServiceResult
    {
        Rejected,
        Cancelled,
        Accepted,
        ServiceAskolline,
        RefusedByAutodetection,
        ServiceRejected = Rejected,
        ServiceAccepted = Accepted,
        DONE_LAUNCHED = Accepted,
        DONE_NOT_LAUNCHED = Rejected,
        Refused = Rejected,
        Authorized = Accepted,
    }

    public interface IServicesManager
    {
        /// <summary>
        /// Notifies an error concerning a service.
        /// </summary>
        /// <param name="errorLevel">Level of the error.</param>
        /// <param name="errorMessage">Message explaining the error.</param>
        void NotifyError(ErrorLevel errorLevel, string errorMessage);

        #region Synchronous Service functions

        /// <summary>
        /// Registers a synchronous service
        /// </summary>
        /// <param name="synchronousService">Synchronous service to register</param>
        void RegisterSynchronousService(SynchronousService synchronousService);

        /// <summary>
        /// Unregisters a previously registered synchronous service
        /// </summary>
        /// <param name="serviceId">Id of the service's interface to unregister</param>
        void UnregisterSynchronousService(string serviceId);

        /// <summary>
        /// Unregisters a previously registered synchronous service
        /// </summary>
        /// <param name="serviceId">Id of the service's interface to unregister</param>
        /// <param name="owner">Owner of the service's interface to unregister</param>
        void UnregisterSynchronousService(string serviceId, IServiceOwner owner);

        /// <summary>
        /// Indicates if a synchronous service, with a specific owner, has been registered
        /// </summary>
        /// <param name="serviceId">Id of the synchronous service to test</param>
        /// <param name="owner">Owner of the synchronous service to test</param>
        /// <returns>True if the synchronous service has been registered, else false</returns>
        bool SynchronousServiceRegistered(string serviceId, IServiceOwner owner);

        /// <summary>
        /// Indicates if a synchronous service has been registered
        /// </summary>
        /// <param name="serviceId">Id of the synchronous service to test</param>
        /// <returns>True if the synchronous service has been registered, else false</returns>
        bool SynchronousServiceRegistered(string serviceId);

        #endregion Synchronous Service functions

        #region Asynchronous Service functions

        /// <summary>
        /// Registers an asynchronous service
        /// </summary>
        /// <param name="asynchronousService">Asynchronous service to register</param>
        void RegisterAsynchronousService(AsynchronousService asynchronousService);

        /// <summary>
        /// Unregisters a previously registered asynchronous service
        /// </summary>
        /// <param name="serviceId">Id of the service's interface to unregister</param>
        void UnregisterAsynchronousService(string serviceId);

        /// <summary>
        /// Unregisters a previously registered asynchronous service
        /// </summary>
        /// <param name="serviceId">Id of the service's interface to unregister</param>
        /// <param name="owner">Owner of the service's interface to unregister</param>
        void UnregisterAsynchronousService(string serviceId, IServiceOwner owner);

        /// <summary>
        /// Indicates if an asynchronous service, with a specific owner, has been registered
        /// </summary>
        /// <param name="serviceId">Id of the asynchronous service to test</param>
        /// <param name="owner">Owner of the asynchronous service to test</param>
        /// <returns>True if the asynchronous service has been registered, else false</returns>
        bool AsynchronousServiceRegistered(string serviceId, IServiceOwner owner);

        /// <summary>
        /// Indicates if an asynchronous service has been registered
        /// </summary>
        /// <param name="serviceId">Id of the asynchronous service to test</param>
        /// <returns>True if the asynchronous service has been registered, else false</returns>
        bool AsynchronousServiceRegistered(string serviceId);

        /// <summary>
        /// Launches the execution of an asynchronous service.
        /// We must have retrieved the identifier with the security for work
        /// </summary>
        /// <param name="serviceId">Identifier of the asynchronous service to launch</param>
        /// <param name="launcher">Asynchronous service launcher</param>
        /// <param name="arguments">Execution's arguments</param>
        /// <returns>True if the asynchronous service has been launched</returns>
        bool Start(string serviceId, IAsynchronousServiceLauncher launcher, params object[] arguments);

        /// <summary>
        /// Launches the execution of an asynchronous service. Returns a ServiceResult.
        /// We must have retrieved the identifier with the security for work
        /// </summary>
        /// <param name="serviceId">Identifier of the asynchronous service to launch</param>
        /// <param name="launcher">Asynchronous service launcher</param>
        /// <param name="ServiceResult">Service Result</param>
        /// <param name="arguments">Execution's arguments</param>
        /// <returns>True if the asynchronous service has been launched</returns>
        bool Start(string serviceId, IAsynchronousServiceLauncher launcher, out ServiceResult ServiceResult, params object[] arguments);

        /// <summary>
        /// Launches the execution of an asynchronous service
        /// We must have retrieved the identifier with the security for work
        /// </summary>
        /// <param name="serviceId">Identifier of the asynchronous service to launch</param>
        /// <param name="owner">Owner of the asynchronous service to launch</param>
        /// <param name="launcher">Asynchronous service launcher</param>
        /// <param name="arguments">Execution's arguments</param>
        /// <returns>True if the asynchronous service has been launched</returns>
        bool Start(string serviceId, IServiceOwner owner, IAsynchronousServiceLauncher launcher, params object[] arguments);

        /// <summary>
        /// Stops an asynchronous service's execution
        /// </summary>
        /// <param name="serviceId">Identifier of the asynchronous service to be stopped</param>
        /// <returns>True if the asynchronous service has been stopped</returns>
        bool Stop(string serviceId);

        /// <summary>
        /// Stops an asynchronous service's execution
        /// </summary>
        /// <param name="serviceId">Identifier of the asynchronous service to be stopped</param>
        /// <param name="owner">Owner of the asynchronous service</param>
        /// <returns>True if the asynchronous service has been stopped</returns>
        bool Stop(string serviceId, IServiceOwner owner);

        /// <summary>
        /// Stops an asynchronous service's execution
        /// </summary>
        /// <param name="serviceId">Identifier of the asynchronous service to be stopped</param>
        /// <param name="owner">Owner of the asynchronous service</param>
        /// <param name="evtStopped">Event which will be raised when the Service has properly stopped</param>
        /// <returns>True if the asynchronous service has been stopped</returns>
        bool Stop(string serviceId, IServiceOwner owner, ManualResetEvent evtStopped);

        /// <summary>
        /// Pause all asynchronous services except for those listed in exceptions
        /// </summary>
        /// <param name="exceptions">List of the services to not pause</param>
        /// <returns>True if all services were properly paused</returns>
        bool PauseAllServices(List<string> exceptions);

        /// <summary>
        /// Continue all asynchronous services execution
        /// </summary>
        /// <returns>True if all services were properly paused</returns>
        bool ContinueAllServices();

        /// <summary>
        /// Pauses the execution of asynchronous service execution
        /// </summary>
        /// <param name="serviceId">Identifier of the service to pause</param>
        /// <returns>True if the asynchronous service execution has been paused</returns>
        bool Pause(string serviceId);

        /// <summary>
        /// Pauses the execution of asynchronous service execution
        /// </summary>
        /// <param name="serviceId">Identifier of the service to pause</param>
        /// <param name="owner">Owner of the service</param>
        /// <returns>True if the asynchronous service execution has been paused</returns>
        bool Pause(string serviceId, IServiceOwner owner);

        /// <summary>
        /// Pause the execution of an asynchronous service
        /// </summary>
        /// <param name="serviceId">Identifier of the service to be paused</param>
        /// <param name="owner">Owner of the service</param>
        /// <param name="evtPaused">Event which will be raised when the Service has properly paused</param>
        /// <returns>True if the asynchronous service has been paused</returns>
        bool Pause(string serviceId, IServiceOwner owner, ManualResetEvent evtPaused);

        /// <summary>
        /// Pause the execution of an asynchronous service
        /// </summary>
        /// <param name="serviceId">Identifier of the service to be paused</param>
        /// <param name="evtPaused">Event which will be raised when the Service has properly paused</param>
        /// <returns>True if the asynchronous service has been paused</returns>
        bool Pause(string serviceId, ManualResetEvent evtPaused);

        /// <summary>
        /// Restarts the execution of an asynchronous service
        /// </summary>
        /// <param name="serviceId">Identifier of the service to restart</param>
        /// <returns>True if the asynchronous service execution has been restarted</returns>
        bool Continue(string serviceId);

        /// <summary>
        /// Restarts the execution of an asynchronous service
        /// </summary>
        /// <param name="serviceId">Identifier of the service to restart</param>
        /// <param name="owner">Owner of the service</param>
        /// <returns>True if the asynchronous service execution has been restarted</returns>
        bool Continue(string serviceId, IServiceOwner owner);

        /// <summary>
        /// Restarts the execution of an asynchronous service
        /// </summary>
        /// <param name="serviceId">Identifier of the service to restart</param>
        /// <param name="owner">Owner of the service</param>
        /// <param name="evtContinued">Event which will be raised when the Service has properly continued</param>
        /// <returns>True if the asynchronous service has been restarted</returns>
        bool Continue(string serviceId, IServiceOwner owner, ManualResetEvent evtContinued);

        /// <summary>
        /// Restarts the execution of an asynchronous service
        /// </summary>
        /// <param name="serviceId">Identifier of the service to restart</param>
        /// <param name="evtContinued">Event which will be raised when the Service has properly continued</param>
        /// <returns>True if the asynchronous service has been restarted</returns>
        bool Continue(string serviceId, ManualResetEvent evtContinued);
		
        #endregion Asynchronous Service functions

        #region Graphical Service functions

        /// <summary>
        /// Registers a graphical service
        /// </summary>
        /// <param name="graphicalService">Graphical service to be registered</param>
        void RegisterGraphicalService(GraphicalService graphicalService);

        /// <summary>
        /// Unregisters a previously registered graphical service
        /// </summary>
        /// <param name="serviceId">Identifier of the graphical service to be unregistered</param>
        void UnregisterGraphicalService(string serviceId);

        /// <summary>
        /// Gets the registered graphical service
        /// </summary>
        /// <param name="serviceId">Identifier of the graphical service</param>
        /// <returns>Instance of the graphical service</returns>
        GraphicalService GetRegisterGraphicalService(string serviceId);

        /// <summary>
        /// Determines whether the specified graphical service's id is registered
        /// </summary>
        /// <param name="serviceId">Identifier of the graphical service</param>
        /// <returns>True if the specified graphical service's id is registered, false otherwise</returns>
        bool GraphicalServiceRegistered(string serviceId);

        #endregion Graphical Service functions

        #region Generic Service functions

        /// <summary>
        /// Unregisters services which have been registered for a specific owner
        /// </summary>
        /// <param name="owner">Owner of the services to be unregistered</param>
        void UnregisterServices(IServiceOwner owner);

        /// <summary>
        /// Initiates a service specified by identifier
        /// </summary>
        /// <param name="serviceId">Identifier of the service</param>
        /// <param name="arguments">Arguments to pass to the service</param>
        /// <returns>True if the execution is properly done, else false</returns>
        bool InitInternalService(string serviceId, params object[] arguments);

        /// <summary>
        /// Initiates a service specified by identifier
        /// </summary>
        /// <param name="serviceId">Identifier of the service</param>
        /// <param name="owner">Owner of the service to be called</param>
        /// <param name="arguments">Arguments to pass to the service</param>
        /// <returns>True if the execution is properly done, else false</returns>
        bool InitInternalService(string serviceId, IServiceOwner owner, params object[] arguments);

        /// <summary>
        /// Executes a service specified by identifier
        /// </summary>
        /// <param name="serviceId">Identifier of the service</param>
        /// <param name="arguments">Arguments to pass to the service</param>
        /// <returns>Results of the service execution</returns>
        object[] ExecuteInternalService(string serviceId, params object[] arguments);

        /// <summary>
        /// Executes a service specified by identifier
        /// </summary>
        /// <param name="serviceId">Identifier of the service</param>
        /// <param name="owner">Owner of the service to be called</param>
        /// <param name="arguments">Arguments to pass to the service</param>
        /// <returns>Results of the service execution</returns>
        object[] ExecuteInternalService(string serviceId, IServiceOwner owner, params object[] arguments);

        /// <summary>
        /// Ends a service execution
        /// </summary>
        /// <param name="serviceId">Identifier of the service</param>
        /// <param name="arguments">Arguments to pass to the service</param>
        void EndInternalService(string serviceId, params object[] arguments);

        /// <summary>
        /// Ends a service execution
        /// </summary>
        /// <param name="serviceId">Identifier of the service</param>
        /// <param name="owner">Owner of the service to be called</param>
        /// <param name="arguments">Arguments to pass to the service</param>
        void EndInternalService(string serviceId, IServiceOwner owner, params object[] arguments);

        /// <summary>
        /// Executes an external service
        /// </summary>
        /// <param name="serviceId">Identifier of the service</param>
        /// <param name="serviceArguments">Arguments to send to the external service</param>
        /// <returns>External service result serialized a string</returns>
        string ExecuteExternalService(string serviceId, string serviceArguments);

        /// <summary>
        /// Executes an external service
        /// </summary>
        /// <param name="serviceId">Identifier of the service</param>
        /// <param name="arguments">Arguments to pass to the service</param>
        /// <returns>Results of the service execution</returns>
        object[] ExecuteExternalService(string serviceId, object[] arguments);

        /// <summary>
        /// Transmits a specific event to all services which registered it
        /// </summary>
        /// <param name="eventId">Identifier of the event</param>
        /// <param name="eventArguments">Arguments of the event, if any</param>
        void NotifyEvent(string eventId, string eventArguments);

        /// <summary>
        /// Start the execution of an domain action.
        /// This method can only be called when session 'affectation' is ongoing.
        /// When called, the method returns a transaction id, immediatly.
        /// </summary>
        /// <returns>A unique identifier for current transaction</returns>
        System.Guid StartDomainAction();

        /// <summary>
        /// Notify that the action ended
        /// </summary>
        /// <param name="startedActionId">Identifier of action returned when StartDomainAction was called</param>
        void StopDomainAction(System.Guid startedActionId);

        #endregion Generic Service functions

        System.Globalization.CultureInfo GetUICulture();

        void ChangeUICulture(System.Globalization.CultureInfo newCulture);

        void ChangeWaitTimeFromAsynchronousServiceLoop(string serviceId, int timeBetweenSteps);

        bool IsRunning(string serviceId);

        DtmMode GetDtmMode();
    }
}
