using System;
using GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel
{
    /// <summary>
    /// Informations allowing to pass from a state to another at a cell.
    /// </summary>
    public class StateTransitionEventArgs : EventArgs
    {
        #region Fields

        private readonly eCellStates m_CellState;
        private readonly bool m_bStateValue;
        private readonly eCellStates m_CellCurrentState;
        private readonly string m_AttributePath;
        private bool m_bCancel;

        #endregion

        #region Constructor

        /// <summary>Constructor that allows an initialization of the transition information.</summary>
        /// <param name="cellState">Cell state to be removed or applied.</param>
        /// <param name="stateValue">Value to be setted to the cell state.</param>
        /// <param name="cellCurrentState">Current cell state.</param>
        /// <param name="attributePath">Path of the attribute.</param>
        public StateTransitionEventArgs(eCellStates cellState, bool stateValue, eCellStates cellCurrentState, string attributePath)
        {
            this.m_CellState = cellState;
            this.m_bStateValue = stateValue;
            this.m_CellCurrentState = cellCurrentState;
            this.m_AttributePath = attributePath;
        }

        #endregion

        #region Properties

        /// <summary>Gets the transition state of the cell.</summary>
        public eCellStates CellState { get { return this.m_CellState; } }

        /// <summary>Gets the value of the transition state of the cell.</summary>
        public bool StateValue { get { return this.m_bStateValue; } }

        /// <summary>Gets the current state of the cell.</summary>
        public eCellStates CellCurrentState { get { return this.m_CellCurrentState; } }

        /// <summary>Gets the attribute path.</summary>
        public string AttributePath { get { return this.m_AttributePath; } }

        /// <summary> Gets or sets a value indicating whether to cancel the transitioning from one state to another.</summary>
        public bool Cancel
        {
            get { return this.m_bCancel;}
            set { this.m_bCancel = value; }
        }

        #endregion
    }
}
