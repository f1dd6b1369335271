#region
using System;
using ScopeGUI.Services;
#endregion

namespace ScopeGUI.Architecture
{
    /// <summary>
    /// Interface for scopeServices.
    /// </summary>
    public interface IScopeServices
    {
        /// <summary>
        /// Gets a value indicating whether we can start acquisition.
        /// </summary>
        bool StartEnable { get; }

        /// <summary>
        /// Gets a value indicating whether we can stop acquisition.
        /// </summary>
        bool StopEnable { get; }

        /// <summary>
        /// Gets a value indicating whether we can force start acquisition.
        /// </summary>
        bool ForceStartEnable { get; }

        /// <summary>
        /// Gets a value indicating whether we can force stop acquisition.
        /// </summary>
        bool ForceStopEnable { get; }

        /// <summary>
        /// Gets a value indicating whether we can apply configuration.
        /// </summary>
        bool ConfigureEnable { get; }

        /// <summary>
        /// Start acquisition.
        /// </summary>
        void StartAcquisition();

        /// <summary>
        /// Stop acquisition.
        /// </summary>
        void StopAcquisition();

        /// <summary>
        /// Configure the scope.
        /// </summary>
        void ConfigureScope();

        /// <summary>
        /// Get scope data.
        /// </summary>
        void GetScopeData();

        /// <summary>
        /// Force trigger start.
        /// </summary>
        void ForceTriggerStart();

        /// <summary>
        /// Force trigger stop.
        /// </summary>
        void ForceTriggerStop();

        /// <summary>
        /// Event to signal changes of the Start Enable state of the service in order to enable or disable the Start Button in the GUI.
        /// </summary>
        event EventHandler<ScopeStateEnableEventArgs> ScopeStartEnable;

        /// <summary>
        /// Event to signal changes of the Stop Enable state of the service in order to enable or disable the Stop Button in the GUI.
        /// </summary>
        event EventHandler<ScopeStateEnableEventArgs> ScopeStopEnable;

        /// <summary>
        /// Event to signal changes of the Config Enable state of the service in order to enable or disable the Config Button in the GUI.
        /// </summary>
        event EventHandler<ScopeStateEnableEventArgs> ScopeConfigureEnable;

        /// <summary>
        /// Event to signal changes of the Force Start Enable state of the service in order to enable or disable the Force Start Button in the GUI.
        /// </summary>
        event EventHandler<ScopeStateEnableEventArgs> ScopeForceTriggerStartEnable;

        /// <summary>
        /// Event to signal changes of the Force Stop Enable state of the service in order to enable or disable the Force Stop Button in the GUI.
        /// </summary>
        event EventHandler<ScopeStateEnableEventArgs> ScopeForceTriggerStopEnable;

        /// <summary>
        /// Event notifying GUI about tasks to be executed before scope start/forceTrigger/stop
        /// </summary>
        event EventHandler<PrepareToExecuteEventArgs> PrepareToExecute;

        /// <summary>
        /// Event notifying Scope service that it has to inform server about trace keeping decision.
        /// </summary>
        event EventHandler<ScopeStateEnableEventArgs> ProcessKeepTrace;

        /// <summary>
        /// Prepare acquisition start.
        /// </summary>
        void PrepareStartAcquisition();
    }
}
