using System;
using System.Collections.Generic;
using System.Threading;
using ArchitectureLayer.Architecture.States;
using ArchitectureLayer.Architecture.States.Transitions;
using ArchitectureLayer.Architecture.Shared;


/// <summary>
///   Namespace for the elements of the Architecture.
/// </summary>
namespace ArchitectureLayer.Architecture
{
    /// <summary>
    ///  <p>The StatesManager class :</p>
    ///  
    ///  <p>This state machine will control all the transition of states.</p>
    /// </summary>
    internal class StatesManager : IStatesManager
    {
        #region const string

        /// <summary>
        /// <p>const string _DEBUG_CONSUMEDPORTSET : 
        /// "AK : State '%1' now active"</p>
        /// </summary>
        private const string _DEBUG_CONSUMEDPORTSET = "AK : State '%1' now active";

        /// <summary>
        /// <p>const string _DEBUG_CONSUMEDPORTRELEASED : 
        /// "AK : State '%1' now inactive"</p>
        /// </summary>
        private const string _DEBUG_CONSUMEDPORTRELEASED = "AK : State '%1' now inactive";
        #endregion

        #region events

        /// <summary>
        ///  StartingArchitecture event.
        /// </summary>
        public event IStartingHandler StartingArchitecture;


        /// <summary>
        ///  StoppingArchitecture event.
        /// </summary>
        public event IStoppingHandler StoppingArchitecture;

        #endregion

        #region properties

        private State activeState;


        private State upState;

        private State runningState;

        private State updatingState;

        private State savingState;

        private State releasingState;

        private State releasedState;


        private Transition activeTransition;


        private Dictionary<States.States, State> states = new Dictionary<States.States, State>();

        private List<State> awaitedStates = new List<State>();

        private Dictionary<string, Transition> transitions = new Dictionary<string, Transition>();

        private Dictionary<Conditions, Condition> conditions = new Dictionary<Conditions, Condition>();

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for StatesManager.
        /// </summary>
        public StatesManager()
        {
            this.BuildConditions();
            this.BuildStates();
            this.BuildTransitions();
            this.upState.ChangeValue(true);
        }

        #endregion

        #region build methods

        #region conditions

        /// <summary>
        /// Builds the conditions.
        /// </summary>
        private void BuildConditions()
        {
            this.AddCondition(Conditions.DOMAIN_ACTIONS_STILL_RUNNING);
            this.AddCondition(Conditions.INITIALIZATION_REQUESTED);
            this.AddCondition(Conditions.RELEASE_REQUESTED);
            this.AddCondition(Conditions.SAVE_REQUESTED);
            this.AddCondition(Conditions.TOPOLOGY_CHANGE_REQUESTED);

        }

        #endregion

        #region states

        /// <summary>
        /// Builds the states.
        /// </summary>
        private void BuildStates()
        {
            this.states.Add(States.States.NotAllowed, State._NotAllowed);
            this.upState = new State(States.States.UP, new Functions[] { Functions.ArchiLayer_Initialize, Functions.ArchiLayer_GetInformationProvider });
            this.AddState(States.States.UP, this.upState);
            this.runningState = new State(States.States.RUNNING,
                                          new Functions[]
                                              {
                                                  Functions.ArchiLayer_GetInformationProvider,
                                                  Functions.ArchiLayer_GetServiceProvider,
                                                  Functions.ArchiLayer_GetDataToSave,
                                                  Functions.ArchiLayer_PrepareToRelease,
                                                  Functions.ArchiLayer_UpdateDynamicModules,
                                                  Functions.IInternalServicesProvider_ExecuteInternalService,
                                                  Functions.IInternalServicesProvider_GetGraphicalServiceScreen,
                                                  Functions.IServicesManager_StartDomainAction,
                                                  Functions.ArchiLayer_SetDataToLoad
                                              });
            this.AddState(States.States.RUNNING, this.runningState);
            this.updatingState = new State(States.States.UPDATING_TOPOLOGY,
                                           new Functions[]
                                               {
                                                   Functions.ArchiLayer_GetInformationProvider,
                                                   Functions.ArchiLayer_GetServiceProvider,
                                                   Functions.ArchiLayer_GetDataToSave,
                                                   Functions.ArchiLayer_PrepareToRelease,
                                                   Functions.IServicesManager_StartDomainAction
                                               });
            this.AddState(States.States.UPDATING_TOPOLOGY, this.updatingState);
            this.savingState = new State(States.States.SAVING,
                                         new Functions[]
                                             {
                                                 Functions.ArchiLayer_GetInformationProvider,
                                                 Functions.ArchiLayer_GetServiceProvider,
                                                 Functions.ArchiLayer_PrepareToRelease,
                                                 Functions.IServicesManager_StartDomainAction,
                                                 Functions.IInternalServicesProvider_ExecuteInternalService
                                             });
            this.AddState(States.States.SAVING, this.savingState);
            this.releasingState = new State(States.States.RELEASING,
                                            new Functions[]
                                                {
                                                    Functions.ArchiLayer_GetDataToSave
                                                });
            this.AddState(States.States.RELEASING, this.releasingState);
            this.releasedState = new State(States.States.RELEASED, new Functions[0]);
            this.AddState(States.States.RELEASED, this.releasedState);
        }

        #endregion

        #region transitions

        /// <summary>
        /// Builds the transitions.
        /// </summary>
        private void BuildTransitions()
        {
            this.AddTransition(Transition._NotAllowed);
            UpToRunningTransition upToRunningTransition = new UpToRunningTransition(
                                    new Functions[] { Functions.ArchiLayer_UpdateDynamicModules }, 
                                    new Condition[]
                                        {
                                            this.conditions[Conditions.INITIALIZATION_REQUESTED]
                                        }, 
                                    this.upState, 
                                    this.runningState);
            this.AddTransition(upToRunningTransition);
            RunningToSavingTransition runningToSavingTransition = new RunningToSavingTransition(
                                    new Functions[]
                                        {
                                            Functions.ArchiLayer_PrepareToRelease, 
                                            Functions.IInternalServicesProvider_ExecuteInternalService
                                        }, 
                                    new Condition[]
                                        {
                                            this.conditions[Conditions.SAVE_REQUESTED], 
                                            this.conditions[Conditions.DOMAIN_ACTIONS_STILL_RUNNING]
                                        }, 
                                    this.runningState, 
                                    this.savingState);
            this.AddTransition(runningToSavingTransition);
            RunningToReleasingTransition runningToReleasingTransition = new RunningToReleasingTransition(
                                    new Functions[] { }, 
                                    new Condition[]
                                        {
                                            this.conditions[Conditions.RELEASE_REQUESTED], 
                                            this.conditions[Conditions.DOMAIN_ACTIONS_STILL_RUNNING]
                                        }, 
                                    this.runningState, 
                                    this.releasingState);
            this.AddTransition(runningToReleasingTransition);
            RunningToUpdatingTransition runningToUpdatingTransition = new RunningToUpdatingTransition(
                                    new Functions[]
                                        {
                                            Functions.ArchiLayer_GetDataToSave, 
                                            Functions.ArchiLayer_PrepareToRelease, 
                                            Functions.ArchiLayer_SetDataToLoad
                                        }, 
                                    new Condition[] { this.conditions[Conditions.TOPOLOGY_CHANGE_REQUESTED] }, 
                                    this.runningState, 
                                    this.updatingState);
            this.AddTransition(runningToUpdatingTransition);
            SavingToRunningTransition savingToRunningTransition = new SavingToRunningTransition(
                                    new Functions[]
                                        {
                                            Functions.ArchiLayer_PrepareToRelease, 
                                            Functions.IInternalServicesProvider_ExecuteInternalService
                                        }, 
                                    new Condition[]
                                        {
                                            this.conditions[Conditions.SAVE_REQUESTED], 
                                            this.conditions[Conditions.RELEASE_REQUESTED]
                                        }, 
                                    this.savingState, 
                                    this.runningState);
            this.AddTransition(savingToRunningTransition);
            SavingToReleasingTransition savingToReleasingTransition = new SavingToReleasingTransition(
                                    new Functions[] { }, 
                                    new Condition[]
                                        {
                                            this.conditions[Conditions.SAVE_REQUESTED], 
                                            this.conditions[Conditions.RELEASE_REQUESTED]
                                        }, 
                                    this.savingState, 
                                    this.releasingState);
            this.AddTransition(savingToReleasingTransition);
            ReleasingToReleasedTransition releasingToReleasedTransition = new ReleasingToReleasedTransition(
                                    new Functions[] { }, 
                                    new Condition[] { this.conditions[Conditions.RELEASE_REQUESTED] }, 
                                    this.releasingState, 
                                    this.releasedState);
            this.AddTransition(releasingToReleasedTransition);
            ReleasingToSavingTransition releasingToSavingTransition = new ReleasingToSavingTransition(
                                    new Functions[] { }, 
                                    new Condition[] { this.conditions[Conditions.SAVE_REQUESTED] }, 
                                    this.releasingState, 
                                    this.savingState);
            this.AddTransition(releasingToSavingTransition);
            UpdatingToRunningTransition updatingToRunningTransition = new UpdatingToRunningTransition(
                                    new Functions[]
                                        {
                                            Functions.ArchiLayer_GetDataToSave, 
                                            Functions.ArchiLayer_PrepareToRelease
                                        }, 
                                    new Condition[] { this.conditions[Conditions.TOPOLOGY_CHANGE_REQUESTED] }, 
                                    this.updatingState, 
                                    this.runningState);
            this.AddTransition(updatingToRunningTransition);
        }

        #endregion

        #endregion

        #region properties (accessor methods)

        /// <summary>
        /// Getter for the active transition.
        /// </summary>
        public Transition ActiveTransition
        {
            get
            {
                return this.activeTransition;
            }
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Adds a condition to the states manager.
        /// </summary>
        /// <param name="conditionId">Condition's id to add.</param>
        private void AddCondition(Conditions conditionId)
        {
            this.conditions.Add(conditionId, new Condition(conditionId));
        }

        /// <summary>
        /// Adds a state to the states manager.
        /// </summary>
        /// <param name="stateId">States enumeration : state to add.
        /// </param>
        /// <param name="state">State class instance : state to add.</param>
        private void AddState(States.States stateId, State state)
        {
            this.states.Add(stateId, state);
            state.ValueChanged += new IValueChangedHandler(this.State_ValueChanged);

        }

        /// <summary>
        /// Adds a transition to the states manager.
        /// </summary>
        /// <param name="transition">Transition that must be added.</param>
        private void AddTransition(Transition transition)
        {
            this.transitions.Add(transition.Id, transition);
            transition.ValueChanged += new IValueChangedHandler(this.Transition_ValueChanged);
        }

        /// <summary>
        /// Method updating the active state when the activation state of a state changed.
        /// Updating the list of awaited states.
        /// </summary>
        /// <param name="source">IActivable : the acvtivable linked to the event.</param>
        /// <param name="newValue">bool : the new value of the activable.</param>
        private void State_ValueChanged(IActivable source, bool newValue)
        {
            /// Updates the active state if the source is becoming activated
            State previousState = this.activeState;
            State stateToChange = source as State;
            if(newValue && this.activeState != stateToChange)
            {
                this.activeState = stateToChange;
            }

            /// Updates the active state if the source is becoming inactive and was the active state
            if(!newValue && this.activeState == stateToChange)
            {
                this.activeState = null;
            }

            if(this.activeState != previousState)
            {
                ///  If the new state is "RUNNING" and the previous one wasn't "SAVING", the architecture must be re-initializing
                if(this.activeState == this.runningState && previousState != this.savingState)
                {
                    this.OnStartArchitecture();
                }

                /// If the previous state was "RUNNING" (which implies the states changed), the architecture needs to stop
                if(previousState == this.runningState && this.activeState != this.savingState)
                {
                    this.OnStopArchitecture();
                }
            }

            // Pulsing the source if it is awaited
            if(this.awaitedStates.Contains(stateToChange))
            {
                lock(stateToChange)
                {
                    Monitor.Pulse(stateToChange);
                }
            }
        }

        private void OnStopArchitecture()
        {
            if(StoppingArchitecture != null)
            {
                StoppingArchitecture();
            }
        }

        private void OnStartArchitecture()
        {
            if(StartingArchitecture != null)
            {
                StartingArchitecture();
            }
        }

        /// <summary>
        /// Method updating the active transition when the activation state of a transition changed.
        /// </summary>
        /// <param name="source">IActivable : the acvtivable linked to the event.</param>
        /// <param name="newValue">bool : the new value of the activable.</param>
        private void Transition_ValueChanged(IActivable source, bool newValue)
        {
            // Updates the active transition if the source is becoming activated
            if(newValue && this.activeTransition != source)
            {
                this.activeTransition = source as Transition;
            }

            // Updates the active transition if the source is becoming inactive and was the action transition
            if(!newValue && this.activeTransition == source)
            {
                this.activeTransition = null;
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Verifying if the function call can be allowed given the current architecture's state.
        /// </summary>
        /// <param name="functionToLaunch">string : the function caller name.</param>
        /// <returns>boolean : true if call authorized - false otherwise.</returns>
        public bool FunctionCanBeLaunched(Functions functionToLaunch)
        {
            bool can = true;

            if(this.activeTransition != null)
            {
                can = this.activeTransition.AllowedFunctions.Contains(functionToLaunch);
            }

            can = can && this.activeState.AllowedFunctions.Contains(functionToLaunch);

            return can;
        }

        /// <summary>
        /// Change finite-state machine's condition values.
        /// </summary>
        /// <param name="conditionToChange">
        /// Condition to change the value in the states manager.
        /// </param>
        /// <param name="newConditionValue">
        ///  New condition's value.
        /// </param>
        public void ChangeCondition(Conditions conditionToChange, bool newConditionValue)
        {
            this.conditions[conditionToChange].ChangeValue(newConditionValue);
        }

        /// <summary>
        /// <p>Method WaitForState :</p>
        /// 
        /// <p>This method will wait until the true value of an awaited state
        /// or until a predefined period of time is elapsed.</p>
        ///    
        /// <p>The input parameter that must be providec is :</p>
        /// 
        /// <p>1. awaitedState : the state that will be awaited if its value
        /// is not true</p>
        /// 
        /// <p>The output parameter that will be returned by the method is :</p>
        /// 
        /// <p>1. true if the state is true or becomes true given the
        /// waiting time is elapsed or not</p>
        /// </summary>
        /// <param name="awaitedState">State : the state that will be awaited if its value
        ///    is not true.</param>
        /// <returns>True if the state is true.</returns>
        public bool WaitForState(States.States awaitedState)
        {
            State state = this.states[awaitedState];
            if(state.Activated)
            {
                return true;
            }

            bool waitResult;
            lock(state)
            {
                lock(this.awaitedStates)
                {
                    this.awaitedStates.Add(state);
                }

                waitResult = state.Activated || Monitor.Wait(state, 30000);

            }

            lock(this.awaitedStates)
            {
                this.awaitedStates.RemoveAll(delegate(State foundState) { return state == foundState; });
            }

            return waitResult;
        }

        /// <summary>
        /// <p>method javadoc</p>.
        /// </summary>
        public void Release()
        {
            foreach(KeyValuePair<string, Transition> keyValue in this.transitions)
            {
                keyValue.Value.ValueChanged -= new IValueChangedHandler(this.Transition_ValueChanged);
            }

            this.transitions.Clear();
            this.transitions = null;
            this.activeTransition = null;

            this.conditions.Clear();
            this.conditions = null;

            foreach(KeyValuePair<States.States, State> keyValue in this.states)
            {
                keyValue.Value.ValueChanged -= new IValueChangedHandler(this.State_ValueChanged);
            }

            this.states.Clear();
            this.states = null;
            this.awaitedStates.Clear();
            this.awaitedStates = null;

            this.activeState = null;
            this.upState = null;
            this.runningState = null;
            this.updatingState = null;
            this.savingState = null;
            this.releasingState = null;
            this.releasedState = null;
        }


        #endregion
    }
}
