using System;
using System.Collections.Specialized;
using CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels;
using CommonFmkHmiLib.HierarchicalGridPanel;
using GUILibraryInterfaces.DataObjects.Common;
using GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel
{
    /// <summary>A cell element displayable in a grid.</summary>
    public class CellElement : ICellConversion
    {
        #region Fields

        private CellElementInfo cellInfo;
        private eCellStates m_state;
        private readonly GridPanelHMIPresenter gridPanelHmiPresenter = null;
        private readonly GridSettingInfo gridSettingInfo = null;

        /// <summary>Flag to check if the sorting by style is enabled or not.</summary>
        private bool m_bSortByStylePropertyValue;

        /// <summary>Internal attribute for display type column</summary>
        private eColumnDisplayType _columnDisplayType;

        /// <summary>Internal attribute for DefaultStyleType property</summary>
        private eStyleType _defaultStyleType;

        #endregion

        #region Events

        /// <summary>Raised when the state of this cell element is about to change.</summary>
        public event EventHandler<StateTransitionEventArgs> BeforeStateTransition;

        /// <summary>Raised when the state of this cell element has changed.</summary>
        public event EventHandler<StateTransitionEventArgs> AfterStateTransition;

        /// <summary>Raised when value of this cell element changed.</summary>
        public event EventHandler<CellValueChangedEventArgs> EditValueChanged;

        /// <summary>Raised when the default and range changed.</summary>
        public event EventHandler<CellValueChangedEventArgs> DefaultAndRangeValueChanged;

        /// <summary>Event that is raised when the readonly attribute is changing.</summary>
        public event EventHandler<CellValueChangedEventArgs> ReadOnlyChanged;

        #endregion

        #region Properties

        /// <summary>Returns the state of this cell element.</summary>
        public eCellStates State { get { return m_state; } }

        /// <summary>Determines whether this cell element is valid.</summary>
        public bool IsValid { get { return _isValid(m_state); } }

        /// <summary>Determines whether this cell element is read-only.</summary>
        public bool IsReadOnly { get { return _isReadOnly(m_state); } }

        /// <summary>Property for display type attribute</summary>
        public eColumnDisplayType ColumnDisplayType
        {
            get
            {
                return _columnDisplayType;
            }

            set
            {
                _columnDisplayType = value;
            }
        }

        /// <summary>Property for DefaultStyle attribute</summary>
        public eStyleType DefaultStyleType
        {
            get
            {
                return _defaultStyleType;
            }

            set
            {
                _defaultStyleType = value;
            }
        }

        /// <summary>Store the style associated to this node element.</summary>
        public StyleDefinitionSetting Style
        {
            get
            {
                StyleDefinitionSetting cellStyle = null;

                if (this.Info.StyleElementValue != null)
                {
                    if (!this.gridSettingInfo.ColumnSettingsInfo[this.cellInfo.ColumnId].ElementValueStyleDictionary.TryGetValue(this.cellInfo.StyleElementValue, out cellStyle))
                    {
                        // default style if element value is not found
                        this.gridSettingInfo.ColumnSettingsInfo[this.cellInfo.ColumnId].ElementValueStyleDictionary.TryGetValue(String.Empty, out cellStyle);
                    }
                }

                return cellStyle;
            }
            set
            {
            }
        }

        /// <summary>Property for ReadOnly status at column level.</summary>
        public bool IsColumnReadOnly
        {
            get
            {
                bool columnReadOnly = false;
                if (this.gridSettingInfo != null)
                {
                    columnReadOnly = this.gridSettingInfo.ColumnSettingsInfo[this.cellInfo.ColumnId].IsReadOnly;
                }
                return columnReadOnly;
            }
        }

        /// <summary>Determines whether this cell element is selected.</summary>
        public bool IsSelected { get { return _isSelected(m_state); } }

        /// <summary>Determines whether this cell element is edited.</summary>
        public bool IsEdited { get { return _isEdited(m_state); } }

        /// <summary>Informations about a cell element.</summary>
        public CellElementInfo Info
        {
            get { return cellInfo; }
            set
            {
                if (value != null)
                {
                    cellInfo = value;

                    if (cellInfo.DisplayedValue != null || cellInfo.EditModeValue != null)
                    {
                        m_state = eCellStates.Valid;
                    }

                    if (cellInfo.IsReadOnly)
                    {
                        m_state |= eCellStates.ReadOnly;
                    }
                }
            }
        }
        #endregion

        #region Constructors

        /// <summary>Constructor allowing to initialize the presenter and the grid settings.</summary>
        /// <param name="gridSettingInfo"></param>
        /// <param name="gridPanelHmiPresenter"></param>
        public CellElement(GridPanelHMIPresenter gridPanelHmiPresenter, GridSettingInfo gridSettingInfo)
        {
            this.gridPanelHmiPresenter = gridPanelHmiPresenter;
            this.gridSettingInfo = gridSettingInfo;
        }

        #endregion

        #region Checkers



        /// <summary>Determines the validity of a cell element state.</summary>
        /// <param name="state">A cell element state.</param>
        /// <returns><c>True</c> if <paramref name="state"/> is valid; otherwise, <c>False</c>.</returns>
        static bool _isValid(eCellStates state) { return (state & eCellStates.Valid) == eCellStates.Valid; }

        /// <summary>Determines whether a cell element state is read-only.</summary>
        /// <param name="state">A cell element state.</param>
        /// <returns><c>True</c> if <paramref name="state"/> is read-only; otherwise, <c>False</c>.</returns>
        static bool _isReadOnly(eCellStates state) { return (state & eCellStates.ReadOnly) == eCellStates.ReadOnly; }

        /// <summary>Determines whether a cell element state is selected.</summary>
        /// <param name="state">A cell element state.</param>
        /// <returns><c>True</c> if <paramref name="state"/> is selected; otherwise, <c>False</c>.</returns>
        static bool _isSelected(eCellStates state) { return (state & eCellStates.Selected) == eCellStates.Selected; }

        /// <summary>Determines whether a cell element state is edited.</summary>
        /// <param name="state">A cell element state.</param>
        /// <returns><c>True</c> if <paramref name="state"/> is edited; otherwise, <c>False</c>.</returns>
        static bool _isEdited(eCellStates state) { return (state & eCellStates.Edited) == eCellStates.Edited; }

        #endregion

        #region Specific Methods

        /// <summary>
        /// Sets the selected state of this cell element.
        /// </summary>
        /// <param name="isSelectedNew"></param>
        /// <returns></returns>
        public bool SetSelectedState(bool isSelectedNew)
        {
            bool cancel = false;

            lock (this)
            {
                if (IsSelected != isSelectedNew)
                {
                    var cellStates = m_state;
                    var newCellStates = m_state ^ eCellStates.Selected;

                    if (BeforeStateTransition != null)
                    {
                        var args = new StateTransitionEventArgs(eCellStates.Selected, _isSelected(newCellStates), cellStates, Info.RowId);
                        BeforeStateTransition(this, args);

                        cellStates = m_state;
                        newCellStates = m_state ^ eCellStates.Selected;
                        cancel = args.Cancel;
                    }

                    if (!isSelectedNew || !cancel)
                    {
                        m_state = newCellStates;
                        if (AfterStateTransition != null)
                        {
                            AfterStateTransition(this, new StateTransitionEventArgs(eCellStates.Selected, _isSelected(newCellStates), newCellStates, Info.RowId));
                        }
                    }
                }
            }

            return isSelectedNew && !cancel;
        }

        public void NotifyEditValueChanged()
        {

            if (EditValueChanged != null)
            {
                EditValueChanged(this, new CellValueChangedEventArgs(Info.RowId, Info.ColumnId, Info.EditModeValue, Info.DisplayedValue, Info.IsReadOnly));
            }
        }

        public override string ToString()
        {
            string strValue = string.Empty;
            if (this.GetCellStyleType(Info) == eStyleType.Normal)
            {
                if (this.IsEdited)
                {
                    strValue = Info.EditModeValue;
                }
                else
                {
                    strValue = Info.DisplayedValue;
                }
            }

            return strValue;
        }

        private eStyleType GetCellStyleType(CellElementInfo info)
        {
            eStyleType styleType = eStyleType.Normal;

            foreach (ColumnSettingsInfo columnsSettings in this.gridSettingInfo.ColumnSettingsInfo)
            {
                if (columnsSettings.Id == info.ColumnId)
                {
                    styleType = columnsSettings.StyleType;
                    break;
                }
            }

            return styleType;
        }

        /// <summary>
        /// Returns the range of possible values of the edition attribute.
        /// </summary>
        public StringCollection GetPossibleValuesOfEditionAttribute()
        {
            StringCollection attrPossibleValList = null;

            if (this.gridSettingInfo.ColumnSettingsInfo != null)
            {
                var columnInfo = this.gridSettingInfo.ColumnSettingsInfo[this.Info.ColumnId];

                if (columnInfo != null)
                {
                    attrPossibleValList = this.gridPanelHmiPresenter.GetPossibleValuesOfEditionAttribute(this.Info.RowId, columnInfo.EditParamAttributeName);
                }
            }

            return attrPossibleValList;
        }

        /// <summary>
        /// Gets the value of the edit-mode of the edition attribute of the cell content.
        /// </summary>
        /// <returns></returns>
        public string GetEditModeValueOfEditionAttribute()
        {
            string attrValue = null;

            if (this.gridSettingInfo.ColumnSettingsInfo != null)
            {
                var columnInfo = this.gridSettingInfo.ColumnSettingsInfo[this.Info.ColumnId];

                if (columnInfo != null)
                {
                    attrValue = this.gridPanelHmiPresenter.GetEditModeValueOfEditionAttribute(this.Info.RowId, columnInfo.EditParamAttributeName);
                }
            }

            return attrValue;
        }

        /// <summary>
        /// Gets the value of the display-mode of the edition attribute of the cell content.
        /// </summary>
        /// <returns></returns>
        public string GetDisplayModeValueOfEditionAttribute()
        {
            string attrValue = null;

            if (this.gridSettingInfo.ColumnSettingsInfo != null)
            {
                var columnInfo = this.gridSettingInfo.ColumnSettingsInfo[this.Info.ColumnId];

                if (columnInfo != null)
                {
                    attrValue = this.gridPanelHmiPresenter.GetDisplayModeValueOfEditionAttribute(this.Info.RowId, columnInfo.EditParamAttributeName);
                }
            }

            return attrValue;
        }



        /// <summary>
        /// Gets the value of the display-mode of the display attribute of the cell content.
        /// </summary>
        /// <returns></returns>
        public string GetDisplayModeValueOfDisplayAttribute()
        {
            string attrValue = null;

            if (this.gridSettingInfo.ColumnSettingsInfo != null)
            {
                var columnInfo = this.gridSettingInfo.ColumnSettingsInfo[this.Info.ColumnId];

                if (columnInfo != null)
                {
                    attrValue = this.gridPanelHmiPresenter.GetDisplayModeValueOfDisplayAttribute(this.Info.RowId, columnInfo.DisplayParamAttributeName);
                }
            }

            return attrValue;
        }

        /// <summary>
        /// Gets the incremented edit-mode value of the edition attribute of the cell content.
        /// </summary>
        public string GetEditModeIncrementedValueOfEditionAttribute(string oldValue)
        {
            string attrValue = null;

            if (this.gridSettingInfo.ColumnSettingsInfo != null)
            {
                var columnInfo = this.gridSettingInfo.ColumnSettingsInfo[this.Info.ColumnId];

                if (columnInfo != null)
                {
                    attrValue = this.gridPanelHmiPresenter.GetEditModeIncrementedValueOfEditionAttribute(this.Info.RowId, columnInfo.EditParamAttributeName, oldValue);
                }
            }

            return attrValue;
        }

        /// <summary>
        /// Gets the decremented edit-mode value of the edition attribute of the cell content.
        /// </summary>
        public string GetEditModeDecrementedValueOfEditionAttribute(string oldValue)
        {
            string attrValue = null;

            if (this.gridSettingInfo.ColumnSettingsInfo != null)
            {
                var columnInfo = this.gridSettingInfo.ColumnSettingsInfo[this.Info.ColumnId];

                if (columnInfo != null)
                {
                    attrValue = this.gridPanelHmiPresenter.GetEditModeDecrementedValueOfEditionAttribute(this.Info.RowId, columnInfo.EditParamAttributeName, oldValue);
                }
            }

            return attrValue;
        }

        /// <summary>
        /// Determines whether the edition attribute contains the specified value.
        /// </summary>
        public bool IsValueInRangeOfEditionAttribute(string value)
        {
            bool isValueInRange = false;

            if (this.gridSettingInfo.ColumnSettingsInfo != null)
            {
                var columnInfo = this.gridSettingInfo.ColumnSettingsInfo[this.Info.ColumnId];

                if (columnInfo != null)
                {
                    isValueInRange = this.gridPanelHmiPresenter.IsValueInRangeOfEditionAttribute(this.Info.RowId, columnInfo.EditParamAttributeName, value);
                }
            }

            return isValueInRange;
        }

        /// <summary>
        /// Modifies the value of the edit-mode of the attribute.
        /// </summary>
        public bool WriteEditModeValueOfEditionAttribute(string newValue)
        {
            bool blSuccess = false;

            if (this.gridSettingInfo.ColumnSettingsInfo != null)
            {
                var columnInfo = this.gridSettingInfo.ColumnSettingsInfo[this.Info.ColumnId];

                if (columnInfo != null)
                {
                    blSuccess = this.gridPanelHmiPresenter.WriteEditModeValueOfEditionAttribute(this.Info.RowId, columnInfo.EditParamAttributeName, newValue);
                }
            }

            return blSuccess;
        }

        /// <summary>
        /// Set Cancel for Edited State
        /// </summary>
        public Boolean IsCancelEditInvoked { get; set; }

        /// <summary>
        /// Sets the edited state of this cell element.
        /// </summary>
        /// <param name="editedState"></param>
        /// <returns></returns>
        internal bool SetEditedState(bool editedState)
        {
            bool cancel = false;

            if (!IsCancelEditInvoked)
            {
                lock (this)
                {
                    cancel = SetEditedStateInternal(editedState);
                }
            }
            else
            {
                cancel = SetEditedStateInternal(editedState);
            }

            return editedState && !cancel;
        }

        /// <summary>
        /// Sets the state to edited.
        /// </summary>
        /// <param name="isEditedNew">if set to <c>true</c> [is edited new].</param>
        /// <returns></returns>
        private bool SetEditedStateInternal(bool isEditedNew)
        {
            bool cancel = false;

            if (IsEdited != isEditedNew)
            {
                var cellStates = m_state; // State currently applied to this cell element  
                var newCellStates = m_state ^ eCellStates.Edited; // State that could be applied to this cell element

                if (IsReadOnly || !IsValid)
                {
                    cancel = true;
                }
                else if (BeforeStateTransition != null)
                {
                    var args = new StateTransitionEventArgs(eCellStates.Edited, _isEdited(newCellStates), cellStates, Info.RowId);
                    BeforeStateTransition(this, args);
                    cellStates = m_state;
                    newCellStates = m_state ^ eCellStates.Edited;
                    cancel = args.Cancel;
                }

                if (!isEditedNew || !cancel)
                {
                    m_state = newCellStates;

                    // If ending edit-mode, notify that Edit value has changed
                    if (!isEditedNew)
                    {
                        NotifyEditValueChanged();
                    }

                    if (AfterStateTransition != null)
                    {
                        var args = new StateTransitionEventArgs(eCellStates.Edited, _isEdited(newCellStates), newCellStates, Info.RowId);
                        AfterStateTransition(this, args);
                    }
                }
            }

            return cancel;
        }

        /// <summary>
        /// Method to update cell information
        /// </summary>
        /// <param name="cellValueArgs"></param>
        public void UpdateCellElementInfo(CellValueChangedEventArgs cellValueArgs)
        {
            this.Info.DisplayedValue = cellValueArgs.DisplayValue;
            this.Info.EditModeValue = cellValueArgs.Value;
            if (this.Info.ColumnId == "ModifiedCV")
            {
                if (this.Info.EditModeValue == "True")
                {
                    this.Info.StyleElementValue = "StyleModified";
                    this._defaultStyleType = eStyleType.Calculated;

                }
                else
                {
                    this.Info.StyleElementValue = null;
                    this._defaultStyleType = eStyleType.Normal;
                }

            }

            if (this.Info.ColumnId == "Modified")
            {
                if (this.Info.EditModeValue == "True")
                {
                    this.Info.StyleElementValue = "StyleModified1";
                    this._defaultStyleType = eStyleType.Calculated;

                }
                else
                {
                    this.Info.StyleElementValue = null;
                    this._defaultStyleType = eStyleType.Normal;
                }

            }
            NotifyEditValueChanged();
        }

        /// <summary>
        /// Update Information
        /// </summary>
        /// <param name="cellValueArgs"></param>
        public void UpdateCellElementInfoOnly(CellValueChangedEventArgs cellValueArgs)
        {
            this.Info.DisplayedValue = cellValueArgs.DisplayValue;
            this.Info.EditModeValue = cellValueArgs.Value;

            if (this.Info.ColumnId == "ModifiedCV")
            {
                if (this.Info.EditModeValue == "True")
                {
                    this.Info.StyleElementValue = "StyleModified";
                    this._defaultStyleType = eStyleType.Calculated;

                }
                else
                {
                    this.Info.StyleElementValue = null;
                    this._defaultStyleType = eStyleType.Normal;
                }

            }

            if (this.Info.ColumnId == "Modified")
            {
                if (this.Info.EditModeValue == "True")
                {
                    this.Info.StyleElementValue = "StyleModified1";
                    this._defaultStyleType = eStyleType.Calculated;

                }
                else
                {
                    this.Info.StyleElementValue = null;
                    this._defaultStyleType = eStyleType.Normal;
                }

            }
        }

        /// <summary>
        /// Update readonly cell information
        /// </summary>
        /// <param name="cellValueArgs"></param>
        public void UpdateCellReadOnlyElementInfo(CellValueChangedEventArgs cellValueArgs)
        {
            ChangeReadOnlyState(cellValueArgs.IsReadOnly);
            this.Info.IsReadOnly = cellValueArgs.IsReadOnly;
        }

        /// <summary>
        /// Update the read only state of the cell
        /// </summary>
        public void UpdateCellReadOnlyInfo(bool isReadOnly, bool allowModification)
        {
            if (allowModification)
            {
                ChangeReadOnlyState(isReadOnly);
            }
            this.Info.IsReadOnly = isReadOnly;
        }

        /// <summary>
        /// Don't show lock if allow modification is disabled
        /// </summary>
        /// <param name="allowModification"></param>
        public void UpdateCellReadOnlyElementInfo(bool allowModification)
        {
            if (!Info.IsReadOnly)
            {
                ChangeReadOnlyState(!allowModification);
            }

        }
        /// <summary>
        /// Changes the state of the read only.
        /// </summary>
        /// <param name="isReadOnlyNew">if set to <c>true</c> [is read only new].</param>
        private void ChangeReadOnlyState(bool isReadOnlyNew)
        {
            if ((isReadOnlyNew && !_isReadOnly(m_state))
                || (!isReadOnlyNew && _isReadOnly(m_state)))
            {
                var cellStates = m_state;
                var newCellStates = m_state ^ eCellStates.ReadOnly;

                if (BeforeStateTransition != null)
                {
                    var args = new StateTransitionEventArgs(eCellStates.ReadOnly, _isReadOnly(newCellStates), cellStates, string.Empty);
                    BeforeStateTransition(this, args);
                    cellStates = m_state;
                    newCellStates = m_state ^ eCellStates.ReadOnly;
                }

                m_state = newCellStates;

                if (AfterStateTransition != null)
                {
                    var args = new StateTransitionEventArgs(eCellStates.ReadOnly, _isReadOnly(newCellStates), newCellStates, string.Empty);
                    AfterStateTransition(this, args);
                }
            }
        }

        /// <summary>
        /// Notifies the cell read only changed.
        /// </summary>
        private void NotifyReadOnlyChanged()
        {
            if (ReadOnlyChanged != null)
            {
                ReadOnlyChanged(this, new CellValueChangedEventArgs(Info.RowId, Info.ColumnId, Info.EditModeValue, Info.DisplayedValue, Info.IsReadOnly));
            }
        }

        /// <summary>
        /// Method to update default and range information
        /// </summary>
        /// <param name="cellDefaultAndRangeChangedEventArgs"></param>
        public void UpdateCellDefaultAndRangeElementInfo(CellValueChangedEventArgs cellDefaultAndRangeChangedEventArgs)
        {
            this.Info.DisplayedValue = cellDefaultAndRangeChangedEventArgs.DisplayValue;
            this.Info.EditModeValue = cellDefaultAndRangeChangedEventArgs.Value;
        }
        #endregion
    }
}
