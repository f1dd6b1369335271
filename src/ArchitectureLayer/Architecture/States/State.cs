using System;
using System.Collections.Generic;
using ArchitectureLayer.Architecture.Shared;

/// <summary>
///   Namespace for the elements of the Avionics architecture.
/// </summary>
namespace ArchitectureLayer.Architecture.States
{

    /// <summary>
    ///  This class represents a state binding processes with a boolean value.
    /// </summary>
    public class State : IActivable, IFunctionsAllower, IDisposable
    {
        #region properties

        /// <summary>
        ///  the generic state "not allowed".
        /// </summary>
        public static readonly State _NotAllowed = new State(States.NotAllowed);

        /// <summary>
        ///  the unique identifier for the state.
        /// </summary>
        private string id;

        /// <summary>
        ///  the allowed functions for each state.
        /// </summary>
        private List<Functions> allowedFunctions = new List<Functions>();

        /// <summary>
        ///  the identifiers of the all the outgoing transitions for each state.
        /// </summary>
        private List<Transition> exitingTransitions = new List<Transition>();

        /// <summary>
        /// Indicates if the state is activated.
        /// </summary>
        private bool activated;

        /// <summary>
        /// Indicates if the state is disposed.
        /// </summary>
        private bool disposed = false;

        #endregion

        #region constructors

        /// <summary>
        ///  Constructor _for objects of class State.
        /// </summary>
        /// <param name="stateId">States enumeration : state to define.</param>
        /// <param name="functions">States enumeration's values representing the allowed functions.</param>
        public State(States stateId, Functions[] functions)
        {
            this.id = System.Enum.GetName(typeof(States), stateId);
            this.allowedFunctions.AddRange(functions);
        }

        /// <summary>
        ///  Constructor _for objects of class State.
        /// </summary>
        /// <param name="stateId">States enumeration : state to define.</param>
        protected State(States stateId)
        {
            this.id = System.Enum.GetName(typeof(States), stateId);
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
        ///  Get method for the state's unique identifier.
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
        ///  event triggered when condition value change.
        /// </summary>
        public event IValueChangedHandler ValueChanged;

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

        /// <summary>
        ///  getter javadoc.
        /// </summary>
        public List<Transition> ExitingTransitions
        {
            get
            {
                return this.exitingTransitions;
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Implement IDisposable.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);

            // Prevent GC to call the finalizer twice.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose method.
        /// </summary>
        /// <param name="disposing">Indicates if the object is disposen.</param>
        protected virtual void Dispose(bool disposing)
        {
            if(!this.disposed)
            {
                if(disposing)
                {
                    if(this.allowedFunctions != null)
                    {
                        this.allowedFunctions.Clear();
                    }
                }


                this.disposed = true;
            }
        }
        #endregion
    }
}
