using System;
using System.Collections.Generic;
using ArchitectureLayer.Architecture.Shared;
using ArchitectureLayer.Architecture.States.Transitions;

/// <summary>
///   Namespace for the states model.
/// </summary>
namespace ArchitectureLayer.Architecture.States
{
    /// <summary>
    ///  This class represents a transition binding conditions and a preceding state with a following state.
    /// </summary>
    public abstract class Transition : IActivable, IFunctionsAllower, IDisposable
    {
        #region properties

        /// <summary>
        ///  the generic state "not allowed".
        /// </summary>
        public static readonly NotAllowedTransition _NotAllowed = new NotAllowedTransition();

        /// <summary>
        /// const string _EXCEPTION_PREVIOUS_STATE_NOT_SET : "Transition (%1) 
        /// : previous state not set."
        /// </summary>
        private const string _EXCEPTION_PREVIOUS_STATE_NOT_SET = "Transition (%1) : previous state not set.";

        /// <summary>
        /// const string _EXCEPTION_NEXT_STATE_NOT_SET : "Transition (%1) : next state not set."
        /// </summary>
        private const string _EXCEPTION_NEXT_STATE_NOT_SET = "Transition (%1) : next state not set.";


        /// <summary>
        /// the unique identifier for the state.
        /// </summary>
        private readonly string id;

        /// <summary>
        /// private boolean activated.
        /// </summary>
        private bool activated;


        /// <summary>
        /// the precending state for the transition.
        /// </summary>
        private readonly State previousState;

        /// <summary>
        /// the following state for the transition.
        /// </summary>
        private readonly State nextState;

        /// <summary>
        /// the allowed functions for the transitions.
        /// </summary>
        private readonly List<Functions> allowedFunctions = new List<Functions>();

        /// <summary>
        /// Indicates if the transition is disposed.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// the conditions binded to the transition.
        /// </summary>
        protected Dictionary<Conditions, Condition> inputConditions = new Dictionary<Conditions, Condition>();

        #endregion

        #region constructors

        /// <summary>
        /// constructor for objects of class Transition.
        /// </summary>
        /// <param name="transitionId">
        /// <p>The Id of the transition that will be constructed.</p>
        /// </param>
        /// <param name="functions">
        /// <p>Functions enumeration : a table of all the functions that can be executed for the transition.</p>
        /// </param>
        /// <param name="transitionInputConditions">
        /// <p>Conditions parameters : all the conditions binded to the construction.</p>
        /// </param>
        /// <param name="transitionPreviousState">
        /// <p>The previous state of the transition.</p>
        /// </param>
        /// <param name="transitionNextState">
        /// <p>The next state of the transition.</p>
        /// </param>
        protected Transition(string transitionId, IEnumerable<Functions> functions,
                             IEnumerable<Condition> transitionInputConditions, State transitionPreviousState,
                             State transitionNextState)
        {
            this.id = transitionId;
            this.allowedFunctions.AddRange(functions);
            foreach(Condition condition in transitionInputConditions)
            {
                this.inputConditions.Add(condition.ConditionId, condition);
                condition.ValueChanged += new IValueChangedHandler(this.InputCondition_ValueChanged);
            }

            this.previousState = transitionPreviousState;
            this.previousState.ValueChanged += new IValueChangedHandler(this.PreviousState_ValueChanged);
            this.previousState.ExitingTransitions.Add(this);
            this.nextState = transitionNextState;
            this.nextState.ValueChanged += new IValueChangedHandler(this.NextState_ValueChanged);
            this.CheckIntegrity();
        }

        /// <summary>
        /// constructor for objects of class Transition.
        /// </summary>
        /// <param name="transitionId">
        /// <p>the id of the transition that will be constructed.</p>
        /// </param>
        protected Transition(string transitionId)
        {
            this.id = transitionId;
            this.previousState = State._NotAllowed;
            this.nextState = State._NotAllowed;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Checking the integrity of the transition.
        /// </summary>
        private void CheckIntegrity()
        {
            if(this.previousState == null)
            {
                throw new Exception(_EXCEPTION_PREVIOUS_STATE_NOT_SET.Replace("%1", this.id));
            }

            if(this.nextState == null)
            {
                throw new Exception(_EXCEPTION_NEXT_STATE_NOT_SET.Replace("%1", this.id));
            }
        }

        /// <summary>
        /// event triggered to launch the activation process when the input conditions changed.
        /// </summary>
        /// <param name="source">IActivable source.</param>
        /// <param name="newValue">boolean newValue.</param>
        private void InputCondition_ValueChanged(IActivable source, bool newValue)
        {
            this.Activate();
        }

        /// <summary>
        /// event triggered to launch the activation process when the input conditions changed.
        /// </summary>
        /// <param name="source"> source of the event.</param>
        /// <param name="newValue"> newValue boolean.</param>
        private void PreviousState_ValueChanged(IActivable source, bool newValue)
        {
            this.Activate();
        }

        /// <summary>
        ///  event triggered to launch the activation process when the output state changed.
        /// </summary>
        /// <param name="source"> source of the event.</param>
        /// <param name="newValue">newValue boolean.</param>
        private void NextState_ValueChanged(IActivable source, bool newValue)
        {
            if(newValue)
            {
                this.ChangeValue(false);
            }
        }

        #endregion

        #region IActivable Members

        /// <summary>
        ///  getter javadoc.
        /// </summary>
        public bool Activated
        {
            get
            {
                return this.activated;
            }
        }


        /// <summary>
        ///  getter javadoc.
        /// </summary>
        public string Id
        {
            get
            {
                return this.id;
            }
        }

        /// <summary>
        ///  setter javadoc.
        /// </summary>
        /// <param name="newActivated"> newValue boolean.</param>
        public void ChangeValue(bool newActivated)
        {
            if(newActivated != this.activated)
            {
                this.OnActivatedChanged(newActivated);
            }
        }

        /// <summary>
        /// event triggered when condition value change.
        /// </summary>
        public event IValueChangedHandler ValueChanged;

        #endregion

        #region accessors

        /// <summary>
        ///  getter javadoc.
        /// </summary>
        public List<Functions> AllowedFunctions
        {
            get
            {
                return this.allowedFunctions;
            }

        }

        #endregion

        #region private methods

        /// <summary>
        ///  Launch the delegate event with Activated boolean value.
        /// </summary>
        /// <param name="newActivated"> newActivated</param>
        private void OnActivatedChanged(bool newActivated)
        {
            this.activated = newActivated;
            if(this.ValueChanged != null)
            {
                this.ValueChanged(this, newActivated);
            }
        }

        /// <summary>
        /// Method to call when params changed to make transition evolve.
        /// </summary>
        private void Activate()
        {
            if(this.activated)
            {
                this.ActivateNextState();

                return;
            }

            if(this.previousState.Activated)
            {
                List<Transition> exitingTransitions = this.previousState.ExitingTransitions;
                bool otherTransitionActivated = false;
                foreach(Transition transition in exitingTransitions)
                {
                    if(transition.Activated && transition != this)
                    {
                        this.ChangeValue(false);
                        otherTransitionActivated = true;
                        break;
                    }
                }

                if(!otherTransitionActivated)
                {
                    bool newActivated = this.CalculateTransitionActivation();

                    this.ChangeValue(newActivated);

                    if(this.activated)
                    {
                        this.ActivateNextState();
                        return;
                    }
                }
            }
            else
            {
                this.ChangeValue(false);
            }
        }

        /// <summary>
        /// Method to call when the transition's conditions are validated
        /// to activate the next state if no other transition emanate from the current state.
        /// </summary>
        private void ActivateNextState()
        {
            bool nextStateActivation = this.CalculateNextStateActivation();
            this.nextState.ChangeValue(nextStateActivation);
            if(nextStateActivation)
            {
                this.previousState.ChangeValue(false);
            }
        }

        /// <summary>
        /// method javadoc.
        /// </summary>
        /// <returns>boolean.</returns>
        protected virtual bool CalculateNextStateActivation()
        {
            return false;
        }

        /// <summary>
        /// method javadoc.
        /// </summary>
        /// <returns>boolean.</returns>

        protected virtual bool CalculateTransitionActivation()
        {
            return false;
        }

        #endregion

        /// <summary>
        /// Dispose method.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);

            // Prevent GC to call the finalizer twice.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if(!this.disposed)
            {
                if(disposing)
                {
                    if(this.previousState != null)
                    {
                        this.previousState.ValueChanged -= this.PreviousState_ValueChanged;
                    }

                    if(this.nextState != null)
                    {
                        this.nextState.ValueChanged -= this.NextState_ValueChanged;
                    }
                }

                this.disposed = true;
            }
        }
    }
}
