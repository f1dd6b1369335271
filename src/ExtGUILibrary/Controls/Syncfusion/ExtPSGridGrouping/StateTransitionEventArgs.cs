/*
 * Carries data for a cell state event: a CellState with its StateValue, the CellCurrentState and
 * an attribute, all fixed at construction, plus a writable Cancel flag that a handler can set and
 * the raiser can read back afterwards.
 */
using System;
using ParametersManager.Valorizations.Attributes;
using CellStates = GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel.eCellStates;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping
{
    public sealed class StateTransitionEventArgs : EventArgs
    {
        private readonly CellStates m_CellState;
        private readonly bool m_bStateValue;
    	private readonly CellStates m_CellCurrentState;
        private readonly IExtendedAttribute m_Attribute;
        /// <summary>
        /// The only mutable field; it starts false because the constructor never assigns it.
        /// </summary>
        private bool m_bCancel;
        
        /// <summary>
        /// No argument is checked, so a null attribute is stored and returned unchanged.
        /// </summary>
        public StateTransitionEventArgs(CellStates cellState, bool stateValue, CellStates cellCurrentState, IExtendedAttribute attribute)
        {
            m_CellState = cellState;
            m_bStateValue = stateValue;
    		m_CellCurrentState = cellCurrentState;
            m_Attribute = attribute;
        }

        public CellStates CellState
        {
            get { return m_CellState; }
        }

        public bool StateValue
        {
            get { return m_bStateValue; }
        }

    	public CellStates CellCurrentState
        {
            get { return m_CellCurrentState; }
        }
    
        public IExtendedAttribute Attribute
    	{
            get { return m_Attribute; }
        }

        public bool Cancel
        {
            get { return m_bCancel; }
            set { m_bCancel = value; }
        }
    }
}
