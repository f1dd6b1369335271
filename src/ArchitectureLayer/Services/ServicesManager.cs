/*
 * Keeps the services of the domain and runs them: synchronous and asynchronous services sit in
 * lists per id with one entry per owner, graphical services one per id, and Find picks which
 * registered service answers a call. Each started asynchronous service gets an
 * AsynchronousServiceThread, recorded in runningThreads and threadServices until it is stopped,
 * fails to start or reports its end through IThreadListener. Registries and threads are guarded by
 * lock(this), domain action ids by their own lock. Initialize takes the UI culture and forbids
 * techno layer exchanges until AllowTKExchanges(true); Release stops every thread and empties all
 * registries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Threading;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Architecture.ElementsProvider;
using ArchitectureLayer.Architecture.States;
using KernelInterfaces.Architecture;

namespace ArchitectureLayer.Services
{
    /// <summary>
    /// Registry of the services of the domain: runs the internal services by id (and owner),
    /// the asynchronous services in their own threads, creates the screens of the graphical services,
    /// and hands errors, events and external services to the techno layer.
    /// </summary>
    internal class ServicesManager : IServicesManager, IInternalServicesProvider, IThreadListener, IAccessible
    {
        private readonly IKernel kernel;
        /// <summary>
        /// May be null; every use in this class checks it first.
        /// </summary>
        private readonly ITechnoLayer technoLayer;

        /// <summary>
        /// One list per id; Register keeps at most one service per owner in it, so services of
        /// different owners can share an id.
        /// </summary>
        private readonly Dictionary<string, List<SynchronousService>> synchronousServices = new Dictionary<string, List<SynchronousService>>();
        private readonly Dictionary<string, List<AsynchronousService>> asynchronousServices = new Dictionary<string, List<AsynchronousService>>();
        /// <summary>
        /// One graphical service per id: a new registration replaces the previous one whatever its
        /// owner.
        /// </summary>
        private readonly Dictionary<string, GraphicalService> graphicalServices = new Dictionary<string, GraphicalService>();
        /// <summary>
        /// Kept in step with threadServices: Start adds a thread to both and RemoveThread removes
        /// it from both, and GetRunningThreads indexes threadServices by each listed thread, so a
        /// thread in one but not the other would throw KeyNotFoundException.
        /// </summary>
        private readonly List<AsynchronousServiceThread> runningThreads = new List<AsynchronousServiceThread>();
        private readonly Dictionary<AsynchronousServiceThread, AsynchronousService> threadServices = new Dictionary<AsynchronousServiceThread, AsynchronousService>();
        /// <summary>
        /// Ids handed out by StartDomainAction; guarded by locking the list itself rather than
        /// this.
        /// </summary>
        private readonly List<Guid> domainActions = new List<Guid>();

        /// <summary>
        /// Null until Initialize; given to each thread when it starts and pushed to running threads
        /// by ChangeUICulture.
        /// </summary>
        private CultureInfo uiCulture;
        /// <summary>
        /// Volatile so a change made by AllowTKExchanges or Release is seen by calls on other
        /// threads without taking the lock.
        /// </summary>
        private volatile bool tkExchangesAllowed;

        public ServicesManager(IKernel kernel, ITechnoLayer technoLayer)
        {
            this.kernel = kernel;
            this.technoLayer = technoLayer;
        }

        #region Life cycle

        public void Initialize()
        {
            // The culture of the thread calling Initialize becomes the culture of every service
            // thread started later.
            uiCulture = Thread.CurrentThread.CurrentUICulture;
            tkExchangesAllowed = false;
        }

        public void Release()
        {
            // Forbidden first, so events and external service calls made while the threads stop
            // are dropped instead of reaching the techno layer.
            tkExchangesAllowed = false;
            // GetRunningThreads returns a copy, so a thread that removes itself while stopping
            // does not change the list iterated here.
            foreach (AsynchronousServiceThread thread in GetRunningThreads(null, null))
            {
                try
                {
                    thread.Stop();
                }
                catch (Exception e)
                {
                    // A thread failing to stop is reported as a warning and the remaining threads
                    // are still stopped.
                    NotifyError(ErrorLevel.Warning, e.Message);
                }
            }
            lock (this)
            {
                // Cleared only after the stops; after Release every service must be registered
                // again before it can be found.
                runningThreads.Clear();
                threadServices.Clear();
                synchronousServices.Clear();
                asynchronousServices.Clear();
                graphicalServices.Clear();
            }
        }

        /// <summary>
        /// Allows or forbids the exchanges (events, external services) with the techno layer
        /// </summary>
        public void AllowTKExchanges(bool allowed)
        {
            tkExchangesAllowed = allowed;
        }

        #endregion

        #region Errors and events

        public void NotifyError(ErrorLevel errorLevel, string errorMessage)
        {
            // Traced even without a techno layer; unlike events, errors are not held back by
            // tkExchangesAllowed.
            System.Diagnostics.Trace.WriteLine("AK " + errorLevel + " : " + errorMessage);
            if (technoLayer != null)
            {
                technoLayer.NotifyError(errorLevel, errorMessage);
            }
        }

        public void NotifyEvent(string eventId, string eventArguments)
        {
            // When exchanges are not allowed the event is dropped without any error.
            if (tkExchangesAllowed && technoLayer != null)
            {
                try
                {
                    technoLayer.OnEvent(eventId, eventArguments);
                }
                catch (Exception e)
                {
                    // An event the techno layer refuses in its state (OnTopologyChanged before a communication is set) is
                    // reported to it, and the brick notifying it goes on.
                    technoLayer.NotifyError(ErrorLevel.Warning, e.Message);
                }
            }
        }

        public string ExecuteExternalService(string serviceId, string serviceArguments)
        {
            // Null both when exchanges are forbidden and when the techno layer returns null, so a
            // caller cannot tell the two apart.
            string result = null;
            if (tkExchangesAllowed && technoLayer != null)
            {
                result = technoLayer.ExecuteExternalService(serviceId, serviceArguments);
            }
            return result;
        }

        public object[] ExecuteExternalService(string serviceId, object[] arguments)
        {
            object[] result = null;
            if (tkExchangesAllowed && technoLayer != null)
            {
                result = technoLayer.ExecuteExternalService(serviceId, arguments);
            }
            return result;
        }

        #endregion

        #region Synchronous services

        public void RegisterSynchronousService(SynchronousService synchronousService)
        {
            Register(synchronousServices, synchronousService);
        }

        public void UnregisterSynchronousService(string serviceId)
        {
            // A null owner removes the registrations of every owner under this id.
            Unregister(synchronousServices, serviceId, null);
        }

        public void UnregisterSynchronousService(string serviceId, IServiceOwner owner)
        {
            Unregister(synchronousServices, serviceId, owner);
        }

        public bool SynchronousServiceRegistered(string serviceId, IServiceOwner owner)
        {
            return Find(synchronousServices, serviceId, owner) != null;
        }

        public bool SynchronousServiceRegistered(string serviceId)
        {
            // Registered here means Find returns a service for the id, whatever its owner.
            return Find(synchronousServices, serviceId, null) != null;
        }

        #endregion

        #region Asynchronous services

        public void RegisterAsynchronousService(AsynchronousService asynchronousService)
        {
            // The service gets the kernel's message executor before it is stored, so it has one
            // whenever it is found and started.
            asynchronousService.MessageExecutor = kernel.MessageExecutor;
            Register(asynchronousServices, asynchronousService);
        }

        public void UnregisterAsynchronousService(string serviceId)
        {
            Unregister(asynchronousServices, serviceId, null);
        }

        public void UnregisterAsynchronousService(string serviceId, IServiceOwner owner)
        {
            Unregister(asynchronousServices, serviceId, owner);
        }

        public bool AsynchronousServiceRegistered(string serviceId, IServiceOwner owner)
        {
            return Find(asynchronousServices, serviceId, owner) != null;
        }

        public bool AsynchronousServiceRegistered(string serviceId)
        {
            return Find(asynchronousServices, serviceId, null) != null;
        }

        public bool Start(string serviceId, IAsynchronousServiceLauncher launcher, params object[] arguments)
        {
            ServiceResult serviceResult;
            return Start(serviceId, null, launcher, out serviceResult, arguments);
        }

        public bool Start(string serviceId, IAsynchronousServiceLauncher launcher, out ServiceResult serviceResult, params object[] arguments)
        {
            return Start(serviceId, null, launcher, out serviceResult, arguments);
        }

        public bool Start(string serviceId, IServiceOwner owner, IAsynchronousServiceLauncher launcher, params object[] arguments)
        {
            ServiceResult serviceResult;
            return Start(serviceId, owner, launcher, out serviceResult, arguments);
        }

        /// <summary>
        /// All public Start overloads end here; a null owner lets Find choose among the services of
        /// every owner.
        /// </summary>
        private bool Start(string serviceId, IServiceOwner owner, IAsynchronousServiceLauncher launcher, out ServiceResult serviceResult, object[] arguments)
        {
            // Stays Rejected in every case except a thread that starts.
            serviceResult = ServiceResult.Rejected;
            AsynchronousService service = Find(asynchronousServices, serviceId, owner);
            if (service == null)
            {
                // An unknown id is reported as a warning and nothing is started.
                NotifyError(ErrorLevel.Warning, "Asynchronous service '" + serviceId + "' is not registered");
                return false;
            }

            AsynchronousServiceThread thread;
            lock (this)
            {
                // One thread per service object: starting a service whose thread is still listed
                // returns false without any warning.
                if (threadServices.ContainsValue(service))
                {
                    return false;
                }
                // The thread is listed before it starts, so its end notification, which looks
                // threads up by service id and owner, finds and removes it.
                thread = new AsynchronousServiceThread(launcher, service, this, kernel);
                runningThreads.Add(thread);
                threadServices.Add(thread, service);
            }

            // Started outside the lock, so the starting thread does not hold the registries while
            // the service begins.
            bool started = thread.Start(uiCulture, arguments);
            if (started)
            {
                serviceResult = ServiceResult.Accepted;
            }
            else
            {
                // A failed start is unlisted, so the same service can be started again later.
                RemoveThread(thread);
            }
            return started;
        }

        public bool Stop(string serviceId)
        {
            return Stop(serviceId, null);
        }

        public bool Stop(string serviceId, IServiceOwner owner)
        {
            // A null owner matches the threads of every owner; the result is true when at least
            // one thread matched.
            List<AsynchronousServiceThread> threads = GetRunningThreads(serviceId, owner);
            foreach (AsynchronousServiceThread thread in threads)
            {
                thread.Stop();
                RemoveThread(thread);
            }
            return threads.Count > 0;
        }

        public bool Stop(string serviceId, IServiceOwner owner, ManualResetEvent evtStopped)
        {
            List<AsynchronousServiceThread> threads = GetRunningThreads(serviceId, owner);
            foreach (AsynchronousServiceThread thread in threads)
            {
                // Unlike the overload above, the threads stay listed here until a finish
                // notification, Release or UnregisterServices removes them.
                thread.Stop(evtStopped);
            }
            return threads.Count > 0;
        }

        public bool PauseAllServices(List<string> exceptions)
        {
            foreach (AsynchronousServiceThread thread in GetRunningThreads(null, null))
            {
                // Exceptions are matched by service id; a null list pauses every thread.
                if (exceptions == null || !exceptions.Contains(thread.ServiceId))
                {
                    thread.Pause();
                }
            }
            return true;
        }

        public bool ContinueAllServices()
        {
            foreach (AsynchronousServiceThread thread in GetRunningThreads(null, null))
            {
                // Only paused threads are continued; the method returns true even when none was.
                if (thread.Paused)
                {
                    thread.Continue();
                }
            }
            return true;
        }

        public bool Pause(string serviceId)
        {
            // The cast picks the owner overload, since a bare null would also fit the
            // ManualResetEvent overload.
            return Pause(serviceId, (IServiceOwner)null);
        }

        public bool Pause(string serviceId, IServiceOwner owner)
        {
            List<AsynchronousServiceThread> threads = GetRunningThreads(serviceId, owner);
            foreach (AsynchronousServiceThread thread in threads)
            {
                thread.Pause();
            }
            return threads.Count > 0;
        }

        public bool Pause(string serviceId, IServiceOwner owner, ManualResetEvent evtPaused)
        {
            List<AsynchronousServiceThread> threads = GetRunningThreads(serviceId, owner);
            foreach (AsynchronousServiceThread thread in threads)
            {
                thread.Pause(evtPaused);
            }
            return threads.Count > 0;
        }

        public bool Pause(string serviceId, ManualResetEvent evtPaused)
        {
            return Pause(serviceId, null, evtPaused);
        }

        public bool Continue(string serviceId)
        {
            // The cast picks the owner overload for the same reason as in Pause.
            return Continue(serviceId, (IServiceOwner)null);
        }

        public bool Continue(string serviceId, IServiceOwner owner)
        {
            List<AsynchronousServiceThread> threads = GetRunningThreads(serviceId, owner);
            foreach (AsynchronousServiceThread thread in threads)
            {
                thread.Continue();
            }
            return threads.Count > 0;
        }

        public bool Continue(string serviceId, IServiceOwner owner, ManualResetEvent evtContinued)
        {
            List<AsynchronousServiceThread> threads = GetRunningThreads(serviceId, owner);
            foreach (AsynchronousServiceThread thread in threads)
            {
                thread.Continue(evtContinued);
            }
            return threads.Count > 0;
        }

        public bool Continue(string serviceId, ManualResetEvent evtContinued)
        {
            return Continue(serviceId, null, evtContinued);
        }

        public void ChangeWaitTimeFromAsynchronousServiceLoop(string serviceId, int timeBetweenSteps)
        {
            // Looked up without an owner filter; a service that is missing or not an
            // AsynchronousServiceLoop is ignored without error.
            AsynchronousServiceLoop service = Find(asynchronousServices, serviceId, null) as AsynchronousServiceLoop;
            if (service != null)
            {
                service.ChangeWaitTime(timeBetweenSteps);
            }
        }

        public bool IsRunning(string serviceId)
        {
            // The asynchronous registry is searched first, so when both registries hold the id the
            // synchronous service is not looked at.
            Service service = Find(asynchronousServices, serviceId, null);
            if (service == null)
            {
                service = Find(synchronousServices, serviceId, null);
            }
            return service != null && service.IsRunning;
        }

        void IThreadListener.NotifyAsynchronousServiceExecutionFinished(string serviceId, IServiceOwner serviceOwner)
        {
            // With a null owner the threads of every owner under this id are removed.
            foreach (AsynchronousServiceThread thread in GetRunningThreads(serviceId, serviceOwner))
            {
                RemoveThread(thread);
            }
        }

        #endregion

        #region Graphical services

        public void RegisterGraphicalService(GraphicalService graphicalService)
        {
            graphicalService.Kernel = kernel;
            lock (this)
            {
                // The indexer replaces any service already registered under the id instead of
                // throwing.
                graphicalServices[graphicalService.Id] = graphicalService;
            }
        }

        public void UnregisterGraphicalService(string serviceId)
        {
            lock (this)
            {
                graphicalServices.Remove(serviceId);
            }
        }

        public GraphicalService GetRegisterGraphicalService(string serviceId)
        {
            GraphicalService service;
            lock (this)
            {
                // Service stays null when the id is not registered.
                graphicalServices.TryGetValue(serviceId, out service);
            }
            return service;
        }

        public bool GraphicalServiceRegistered(string serviceId)
        {
            return GetRegisterGraphicalService(serviceId) != null;
        }

        public bool GetGraphicalServiceScreen(string serviceId)
        {
            bool result = false;
            GraphicalService service = GetRegisterGraphicalService(serviceId);
            // The screen is created only when the state manager allows this function; otherwise
            // false is returned and no screen is made.
            if (service != null && kernel.StatesManager.FunctionCanBeLaunched(Functions.IInternalServicesProvider_GetGraphicalServiceScreen))
            {
                result = service.CreateScreen();
            }
            return result;
        }

        public bool GetGraphicalServiceScreen(string serviceId, out Size controlSize)
        {
            bool result = false;
            // Stays empty when the service is missing or the state manager refuses.
            controlSize = Size.Empty;
            GraphicalService service = GetRegisterGraphicalService(serviceId);
            if (service != null && kernel.StatesManager.FunctionCanBeLaunched(Functions.IInternalServicesProvider_GetGraphicalServiceScreen))
            {
                result = service.CreateScreen(out controlSize);
            }
            return result;
        }

        #endregion

        #region Generic services

        public void UnregisterServices(IServiceOwner owner)
        {
            // With a null owner every running thread is stopped, but only services registered with
            // a null owner are removed below.
            foreach (AsynchronousServiceThread thread in GetRunningThreads(null, owner))
            {
                thread.Stop();
                RemoveThread(thread);
            }
            lock (this)
            {
                RemoveOwned(synchronousServices, owner);
                RemoveOwned(asynchronousServices, owner);
                // Ids are collected first because a Dictionary cannot be changed while it is
                // enumerated.
                List<string> graphicalIds = new List<string>();
                foreach (KeyValuePair<string, GraphicalService> pair in graphicalServices)
                {
                    if (pair.Value.Owner == owner)
                    {
                        graphicalIds.Add(pair.Key);
                    }
                }
                foreach (string id in graphicalIds)
                {
                    graphicalServices.Remove(id);
                }
            }
        }

        public bool InitInternalService(string serviceId, params object[] arguments)
        {
            return InitInternalService(serviceId, null, arguments);
        }

        public bool InitInternalService(string serviceId, IServiceOwner owner, params object[] arguments)
        {
            SynchronousService service = Find(synchronousServices, serviceId, owner);
            // False when the id is not registered or BeforeExecute refuses; the service is not
            // executed here.
            return service != null && service.BeforeExecute();
        }

        public object[] ExecuteInternalService(string serviceId, params object[] arguments)
        {
            return ExecuteInternalService(serviceId, null, arguments);
        }

        public object[] ExecuteInternalService(string serviceId, IServiceOwner owner, params object[] arguments)
        {
            object[] result = null;
            SynchronousService service = Find(synchronousServices, serviceId, owner);
            if (service != null)
            {
                // A service executed is first initialized (its BeforeExecute), and executed if it can be.
                if (service.BeforeExecute())
                {
                    // EndExecute is not called here; EndInternalService does that as a separate
                    // call.
                    result = service.Execute(arguments);
                }
            }
            else
            {
                // A missing service is only traced, not reported to the techno layer, and the
                // result stays null.
                System.Diagnostics.Trace.WriteLine("AK : internal service '" + serviceId + "' is not registered");
            }
            return result;
        }

        public void EndInternalService(string serviceId, params object[] arguments)
        {
            EndInternalService(serviceId, null, arguments);
        }

        public void EndInternalService(string serviceId, IServiceOwner owner, params object[] arguments)
        {
            SynchronousService service = Find(synchronousServices, serviceId, owner);
            if (service != null)
            {
                service.EndExecute();
            }
        }

        /// <summary>
        /// Internal service run by the techno layer, string in and string out
        /// </summary>
        public string ExecuteInternalService(string serviceId, string serviceArguments)
        {
            string result = null;
            // Goes through the interface implementation so the state manager check applies; the
            // string is passed as the only argument.
            object[] serviceResult = ((IInternalServicesProvider)this).ExecuteInternalService(serviceId, new object[] { serviceArguments });
            if (serviceResult != null && serviceResult.Length > 0 && serviceResult[0] != null)
            {
                // Only the first result element is returned, through ToString: a result of { 42,
                // "x" } gives "42".
                result = serviceResult[0].ToString();
            }
            return result;
        }

        object[] IInternalServicesProvider.ExecuteInternalService(string serviceId, params object[] arguments)
        {
            object[] result = null;
            // Only calls through IInternalServicesProvider pass this state check; the public
            // overloads of the class run the service without it.
            if (kernel.StatesManager.FunctionCanBeLaunched(Functions.IInternalServicesProvider_ExecuteInternalService))
            {
                result = ExecuteInternalService(serviceId, null, arguments);
            }
            return result;
        }

        public Guid StartDomainAction()
        {
            // Guid.Empty is returned when the state manager refuses; it is never added to the
            // list, so stopping it does nothing.
            Guid actionId = Guid.Empty;
            if (kernel.StatesManager.FunctionCanBeLaunched(Functions.IServicesManager_StartDomainAction))
            {
                actionId = Guid.NewGuid();
                lock (domainActions)
                {
                    domainActions.Add(actionId);
                }
                // The condition is set on each start, even when earlier actions already set it.
                kernel.StatesManager.ChangeCondition(Conditions.DOMAIN_ACTIONS_STILL_RUNNING, true);
            }
            return actionId;
        }

        public void StopDomainAction(Guid startedActionId)
        {
            bool noMoreActions;
            lock (domainActions)
            {
                // An unknown or already stopped id returns at once, so stopping an action twice
                // cannot clear the condition while others still run.
                if (!domainActions.Remove(startedActionId))
                {
                    return;
                }
                // With two actions started, stopping the first leaves a count of 1 and the
                // condition stays set; stopping the second gives 0 and clears it.
                noMoreActions = domainActions.Count == 0;
            }
            if (noMoreActions)
            {
                kernel.StatesManager.ChangeCondition(Conditions.DOMAIN_ACTIONS_STILL_RUNNING, false);
            }
        }

        #endregion

        #region Culture and mode

        public CultureInfo GetUICulture()
        {
            return uiCulture;
        }

        public void ChangeUICulture(CultureInfo newCulture)
        {
            // Threads started later take the new culture, and the threads already running are
            // changed below.
            uiCulture = newCulture;
            foreach (AsynchronousServiceThread thread in GetRunningThreads(null, null))
            {
                thread.ChangeUICulture(newCulture);
            }
        }

        public DtmMode GetDtmMode()
        {
            return kernel.DtmMode;
        }

        #endregion

        #region Registry helpers

        private void Register<T>(Dictionary<string, List<T>> services, T service) where T : Service
        {
            // The kernel is set before the service is stored, so every registered service has one.
            service.Kernel = kernel;
            lock (this)
            {
                List<T> list;
                if (!services.TryGetValue(service.Id, out list))
                {
                    list = new List<T>();
                    services.Add(service.Id, list);
                }
                // A registration from the same owner replaces the old one: owners A and B register
                // "x", then A again, and the list holds B followed by A's new service.
                list.RemoveAll(s => s.Owner == service.Owner);
                list.Add(service);
            }
        }

        private void Unregister<T>(Dictionary<string, List<T>> services, string serviceId, IServiceOwner owner) where T : Service
        {
            lock (this)
            {
                List<T> list;
                if (services.TryGetValue(serviceId, out list))
                {
                    if (owner == null)
                    {
                        // A null owner clears the registrations of every owner.
                        list.Clear();
                    }
                    else
                    {
                        list.RemoveAll(s => s.Owner == owner);
                    }
                    if (list.Count == 0)
                    {
                        // Empty lists are removed, so every id left in the dictionary still has at
                        // least one service.
                        services.Remove(serviceId);
                    }
                }
            }
        }

        private void RemoveOwned<T>(Dictionary<string, List<T>> services, IServiceOwner owner) where T : Service
        {
            // Emptied ids are collected and removed after the loop, because a Dictionary cannot be
            // changed while it is enumerated.
            List<string> emptied = new List<string>();
            foreach (KeyValuePair<string, List<T>> pair in services)
            {
                pair.Value.RemoveAll(s => s.Owner == owner);
                if (pair.Value.Count == 0)
                {
                    emptied.Add(pair.Key);
                }
            }
            foreach (string id in emptied)
            {
                services.Remove(id);
            }
        }

        /// <summary>
        /// Service registered under the id (among the owner's services when an owner is given): a default
        /// service that cannot be overriden, else the last service registered that is not a default one, else the default one.
        /// </summary>
        private T Find<T>(Dictionary<string, List<T>> services, string serviceId, IServiceOwner owner) where T : Service
        {
            lock (this)
            {
                List<T> list;
                // A null id is checked first because a Dictionary throws on a null key.
                if (serviceId == null || !services.TryGetValue(serviceId, out list) || list.Count == 0)
                {
                    return null;
                }
                T overridable = null;
                T found = null;
                foreach (T service in list)
                {
                    if (owner != null && service.Owner != owner)
                    {
                        continue;
                    }
                    // Attributes inherited from base classes count too; when there are several,
                    // only the first is read.
                    object[] defaults = service.GetType().GetCustomAttributes(typeof(DefaultServiceAttribute), true);
                    if (defaults.Length == 0)
                    {
                        // A later non-default service overwrites an earlier one, so the last one
                        // registered wins.
                        found = service;
                    }
                    else if (!((DefaultServiceAttribute)defaults[0]).CanBeOverriden())
                    {
                        // The first default service that cannot be overridden is returned at once:
                        // for [D not overridable, S1] the result is D.
                        return service;
                    }
                    else
                    {
                        overridable = service;
                    }
                }
                // For [D overridable, S1, S2] the result is S2; for [D overridable] alone it is D.
                return found ?? overridable;
            }
        }

        private List<AsynchronousServiceThread> GetRunningThreads(string serviceId, IServiceOwner owner)
        {
            // A copy is returned, so callers can stop threads and call RemoveThread while
            // iterating it.
            List<AsynchronousServiceThread> threads = new List<AsynchronousServiceThread>();
            lock (this)
            {
                foreach (AsynchronousServiceThread thread in runningThreads)
                {
                    AsynchronousService service = threadServices[thread];
                    // A null id or a null owner matches every thread.
                    if ((serviceId == null || service.Id == serviceId) && (owner == null || service.Owner == owner))
                    {
                        threads.Add(thread);
                    }
                }
            }
            return threads;
        }

        private void RemoveThread(AsynchronousServiceThread thread)
        {
            lock (this)
            {
                // Removed from both collections together to keep them in step; a thread already
                // removed is ignored by both calls.
                runningThreads.Remove(thread);
                threadServices.Remove(thread);
            }
        }

        #endregion
    }
}
