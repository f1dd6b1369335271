using System;
using System.Threading;
using System.Globalization;
using System.Reflection;
using System.Collections.Generic;
using System.Collections.Specialized;
using CommonFmkBusinessLib.ExtPSGridGrouping.Common;
using CommonFmkBusinessLib.ExtPSGridGrouping.Model.Style;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Ranges;
using ParametersManager.Valorizations.Attributes.Enum;
using ParametersManager.Valorizations.Parameters;
using GUILibraryInterfaces.DataObjects.Common;
using GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel;
using StyleDefinitionSetting = CommonFmkBusinessLib.ExtPSGridGrouping.Model.Style.StyleDefinitionSetting;

namespace CommonFmkBusinessLib.ExtPSGridGrouping.Model
{

    public class CellElement
    {
        /// <summary>
        /// Service Id of the Parameters manager used to execute Internal Service.
        /// </summary>
        public const string PARAMETERS_MANAGER_SERVICES_ID = "ParametersManagerServices";

        private string m_rowId;
        private string m_colId;
        private IExtendedAttribute m_displayAttrib;
        private string m_displayAttribValue;
        private string m_displayWidgetId;
        private IExtendedAttribute m_editAttrib;
        private string m_editAttribValue;
        private IExtendedAttribute m_dependentAttrib;
        private string m_editWidgetId;
        private IAttribute m_readOnlyProperty;
        private IAttribute m_readOnlyAttribute;
        private IAttribute m_styleElement;
        private string m_styleElementValue;
        private Dictionary<string, StyleDefinitionSetting> m_ElementValueStyleDict;
        private IAttribute m_hideRowElement;
        private string m_hideRowElementValue = String.Empty;
        private CellDataType m_type;
        private eCellStates m_state;
        private eStyleType m_styleType;
        private eColumnDisplayType m_columnDisplayType;
        private object m_displayAttribSyncObject = new object();
        private object m_editAttribSyncObject = new object();
        private object m_styleElementSyncObject = new object();

        private ServicesManagerExecuteInternalService m_ExecuteInternalService;
        /// <summary>
        /// Delegate to get execute internal service.
        /// </summary>
        private GetServicesManagerExecuteInternalService m_GetExecuteInternalService;

        /// <summary>
        /// Lock to ensure critical section. It is not a mutex so it can be reentrant.
        /// </summary>
        private bool m_isInWriteEditModeValueOfEditionAttribute = false;

        /// <summary>
        /// Column setting.
        /// </summary>
        private ColumnSetting m_columnSetting = null;

        /// <summary>
        /// Is the column style for sorting done using the Style Element value.
        /// </summary>
        private bool m_bSortByStylePropertyValue = false;

        public CellElement(string rowId, string colId, IParameter param, ColumnSetting colSetting, string displayWidgetId,
            string editWidgetId, GetServicesManagerExecuteInternalService getServicesManagerExecuteInternalService)
        {
            m_rowId = rowId;
            m_colId = colId;
            m_columnSetting = colSetting;
            m_columnDisplayType = colSetting.ColumnDisplayType;
            m_GetExecuteInternalService = getServicesManagerExecuteInternalService;
            IsCancelEditInvoked = false;
            m_displayAttrib = param.GetAttribute(colSetting.DisplayParamAttribName);
            m_displayWidgetId = displayWidgetId;
            m_editAttrib = param.GetAttribute(colSetting.EditParamAttribName);
            m_editWidgetId = editWidgetId;

            ICustomParameter customParameter = null;
            bool hasEditAttribute = false;
            bool hasDisplayAttribute = false;
            if ((m_displayAttrib != null) || (m_editAttrib != null))
            {
                m_state = eCellStates.eDisplayPresent;
            }
            else
            {
                customParameter = param as ICustomParameter;
                if (customParameter != null)
                {
                    hasEditAttribute = customParameter.HasAttribute(colSetting.EditParamAttribName);
                    hasDisplayAttribute = customParameter.HasAttribute(colSetting.DisplayParamAttribName);
                    if (hasEditAttribute || hasDisplayAttribute)
                    {
                        m_state = eCellStates.eDisplayPresent;
                    }
                }
            }
            if ("IM00".Equals(param.Id))
            {
                m_state |= eCellStates.eReadOnlyState;
            }

            if (param as ICustomEthernetParameter != null)
            {
                m_state |= eCellStates.eReadOnlyState;
            }

            m_dependentAttrib = param.GetAttribute(colSetting.DependentParamAttribName);
            m_ElementValueStyleDict = colSetting.ElementValueStyleDictionary;
            if (colSetting.IsReadOnly)
            {
                m_state |= eCellStates.eReadOnlyState;
            }

            m_readOnlyAttribute = param.GetAttribute(colSetting.ReadOnlyAttributeName);
            if ((m_readOnlyAttribute != null) && (!String.IsNullOrEmpty(colSetting.ReadOnlyAttributeName)))
            {
                UpdateReadOnlyState(m_readOnlyAttribute, colSetting.ReadOnlyAttributeName);
            }
            else
            {
                if (!String.IsNullOrEmpty(colSetting.ReadOnlyPropertyName))
                {
                    UpdateReadOnlyState(m_readOnlyProperty, colSetting.ReadOnlyPropertyName);
                }
            }

            if (m_editAttrib != null)
            {
                m_type = new CellDataType(m_editAttrib);
                m_readOnlyProperty = m_editAttrib.GetProperty(colSetting.ReadOnlyPropertyName);
                UpdateReadOnlyState(m_readOnlyProperty, colSetting.ReadOnlyPropertyName);
                if (colSetting.StyleElementType == eElementType.PROPERTY)
                {
                    m_styleElement = m_editAttrib.GetProperty(colSetting.StyleElementName);
                }
                else
                {
                    if (colSetting.StyleElementType == eElementType.ATTRIBUTE)
                    {
                        m_styleElement = param.GetAttribute(colSetting.StyleElementName);
                    }
                }
                if (m_styleElement != null)
                {
                    m_styleElementValue = m_styleElement.AsString();
                }

                if (colSetting.HideRowElementType == eElementType.PROPERTY)
                {
                    m_hideRowElement = m_editAttrib.GetProperty(colSetting.HideRowElementName);
                }
                else
                {
                    if (colSetting.HideRowElementType == eElementType.ATTRIBUTE)
                    {
                        m_hideRowElement = param.GetAttribute(colSetting.HideRowElementName);
                    }
                }
                m_hideRowElementValue = colSetting.HideRowElementValue;
                m_editAttribValue = GetEditModeValueOfEditionAttribute();
            }
            if (m_displayAttrib != null)
            {
                m_displayAttribValue = GetDisplayModeValueOfDisplayAttribute();
            }
            else
            {
                if (m_editAttrib != null)
                {
                    m_displayAttribValue = GetDisplayModeValueOfEditionAttribute();
                }
                else
                {
                    if (customParameter != null)
                    {
                        if (!String.IsNullOrEmpty(colSetting.DisplayParamAttribName) && hasDisplayAttribute)
                        {
                            m_displayAttribValue = GetDisplayModeValueOfDisplayAttribute(customParameter, colSetting.DisplayParamAttribName);
                            m_editAttribValue = m_displayAttribValue;
                        }
                        else
                        {
                            if (!String.IsNullOrEmpty(colSetting.EditParamAttribName) && hasEditAttribute)
                            {
                                m_displayAttribValue = GetDisplayModeValueOfDisplayAttribute(customParameter, colSetting.EditParamAttribName);
                                m_editAttribValue = m_displayAttribValue;
                            }
                        }
                    }
                }
            }

            m_styleType = colSetting.StyleType;

            // If the column is non editable (Display column) , DisplayStyleType takes precedence over the style-type attribute
            if (colSetting.ColumnDisplayType == eColumnDisplayType.Display)
            {
                StyleDefinitionSetting style = Style;
                if (style != null)
                {
                    m_styleType = style.Type;
                }
                else
                {
                    m_styleType = eStyleType.Display;
                }
            }

            if ((m_styleElement != null) && (colSetting.ColumnDisplayType == eColumnDisplayType.Edit) && (colSetting.StyleType == eStyleType.Conditional) &&
                (colSetting.StyleElementType == eElementType.PROPERTY))
            {
                m_bSortByStylePropertyValue = true;
            }
            // Add event handlers to edition attribute and read-only attribute
            AddEventHandlers();

        }

        private CellElement()
        {
        }

        /// <summary>
        /// Updates the read only state of the cell.
        /// </summary>
        /// <param name="readOnlyAttrib">Read only attribute.</param>
        /// <param name="attribName">Name parsed when the read only attribute is absent.</param>
        private void UpdateReadOnlyState(IAttribute readOnlyAttrib, string attribName)
        {
            bool ReadOnly;
            if (readOnlyAttrib != null)
            {
                if (ParseBoolFromString(readOnlyAttrib.AsString(), out ReadOnly) == true)
                {
                    if (ReadOnly == true)
                    {
                        m_state |= eCellStates.eReadOnlyState;
                    }
                }
            }
            else
            {
                if (ParseBoolFromString(attribName, out ReadOnly) == true)
                {
                    if (ReadOnly == true)
                    {
                        m_state |= eCellStates.eReadOnlyState;
                    }
                }
            }
        }
        public void Release()
        {
            RemoveEventHandlers();
        }

        /// <summary>
        /// Object destructor.
        /// </summary>
        ~CellElement()
        {
            // Call the release method
            Release();
        }

        /// <summary>
        /// Display attribute ValueChanged event handler
        /// </summary>
        /// <param name="sender">Event sender object.</param>
        /// <param name="attribute">Attribute whose value is changed.</param>
        private void m_displayAttrib_ValueChanged(object sender, IAttribute attribute)
        {
            // Re-evaluate display value 
            string newValOfDisplayAttrib = null;

            lock (m_displayAttribSyncObject)
            {
                newValOfDisplayAttrib = GetDisplayModeValueOfDisplayAttribute();
            }

            if (m_displayAttribValue != newValOfDisplayAttrib)
            {
                m_displayAttribValue = newValOfDisplayAttrib;
                NotifyEditValueChanged();
            }
        }

        /// <summary>
        /// Edit attribute ValueChanged event handler.
        /// </summary>
        /// <param name="sender">Event sender object.</param>
        /// <param name="attribute">Attribute whose value is changed.</param>
        private void m_editAttrib_ValueChanged(object sender, IAttribute attribute)
        {
            // Re-evaluate edit and display values
            string newValOfEditAttrib = string.Empty;
            bool stateChanged = false;
            lock (m_editAttribSyncObject)
            {
                newValOfEditAttrib = GetEditModeValueOfEditionAttribute();
            }

            if (m_editAttribValue != newValOfEditAttrib)
            {
                m_editAttribValue = newValOfEditAttrib;
                stateChanged = true;
            }

            if (m_displayAttrib == null)
            {
                string newValOfDisplayAttrib = string.Empty;
                lock (m_displayAttribSyncObject)
                {
                    newValOfDisplayAttrib = GetDisplayModeValueOfEditionAttribute();
                }

                if (m_displayAttribValue != newValOfDisplayAttrib)
                {
                    m_displayAttribValue = newValOfDisplayAttrib;
                    stateChanged = true;
                }
            }

            if (stateChanged)
            {
                NotifyEditValueChanged();
            }
        }

        /// <summary>
        /// Notifies the edit value changed.
        /// </summary>
        private void NotifyEditValueChanged()
        {
            //Notify the listener of the cell value changed event.
            if (EditValueChanged != null)
            {
                string editAttribValue;
                if (m_bSortByStylePropertyValue && m_columnSetting.AllowSort && IsReadOnly && m_styleElement != null)
                {
                    lock (m_styleElementSyncObject)
                    {
                        editAttribValue = m_styleElementValue;
                    }
                }
                else
                {
                    lock (m_editAttribSyncObject)
                    {
                        editAttribValue = m_editAttribValue;
                    }
                }
                EditValueChanged(this, new CellValueChangedEventArgs(m_rowId, m_colId, editAttribValue, 
                    m_displayAttribValue, IsReadOnly));
            }
        }

        /// <summary>
        /// Notifies the read only state changed.
        /// </summary>
        private void NotifyReadOnlyChanged()
        {
            //Notify the listener of the read only changed event.
            if (ReadOnlyChanged != null)
            {
                ReadOnlyChanged(this, new CellValueChangedEventArgs(m_rowId, m_colId, m_editAttribValue, 
                    m_displayAttribValue, IsReadOnly));
            }
        }
        /// <summary>
        /// Dependent attribute ValueChanged event handler
        /// </summary>
        /// <param name="sender">Event sender object.</param>
        /// <param name="attribute">Attribute whose value is changed.</param>
        private void m_dependentAttrib_ValueChanged(object sender, IAttribute attribute)
        {
            if (m_editAttrib != null)
            {
                m_editAttrib_ValueChanged(sender, m_editAttrib);
            }

            if (m_displayAttrib != null)
            {
                m_displayAttrib_ValueChanged(sender, m_displayAttrib);
            }
        }

        /// <summary>
        /// Read only attribute ValueChanged event handler
        /// </summary>
        /// <param name="sender">Event sender object.</param>
        /// <param name="attribute">Attribute whose value is changed.</param>
        private void m_readOnlyAttrib_ValueChanged(object sender, IAttribute attribute)
        {
            lock (this)
            {
                ParseAndChangeReadOnlyState(IsReadOnly, IsColumnReadOnly);
            }
        }


        /// <summary>
        /// Column definition read only value changed event
        /// </summary>
        /// <param name="sender">Event sender object.</param>
        /// <param name="e">Event arguments</param>
        private void m_colSetting_ReadOnlyChanged(object sender, ReadOnlyChangedEventArgs e)
        {
            lock (this)
            {
                ParseAndChangeReadOnlyState(IsReadOnly, e.IsReadOnly);
            }
        }

        /// <summary>
        /// Attribute value changed event
        /// </summary>
        /// <param name="sender">Event sender object.</param>
        /// <param name="attribute">Event arguments</param>
        private void m_styleElement_ValueChanged(object sender, IAttribute attribute)
        {
            lock (m_styleElementSyncObject)
            {
                m_styleElementValue = attribute.AsString();
                if (m_columnDisplayType == eColumnDisplayType.Display)
                {
                    StyleDefinitionSetting style = Style;
                    if (style != null)
                    {
                        m_styleType = style.Type;
                    }
                    else
                    {
                        m_styleType = eStyleType.Display;
                    }
                }
            }
            
            //Notify Display value changed if attribue value changed and Cell is not in edited state
            if (!IsEdited)
            {
                NotifyEditValueChanged();
            }
        }

        /// <summary>
        /// Attribute value changed event
        /// </summary>
        /// <param name="sender">Event sender object.</param>
        /// <param name="attribute">Event arguments</param>
        private void m_hideRowElement_ValueChanged(object sender, IAttribute attribute)
        {
            if (HideRowChanged != null)
            {
                HideRowChanged(this, new HideRowChangedEventArgs(m_rowId, HideRow));
            }
        }

        /// <summary>
        /// Display value of the cell. If the display attribute is absent then return the edit attribute value.
        /// </summary>
        public string DisplayValue
        {
            get
            {
                string displayValue = null;
                if (m_displayAttrib != null || m_editAttrib != null)
                {
                    lock (m_displayAttribSyncObject)
                    {
                        displayValue = m_displayAttribValue;
                    }
                }
                else
                {
                    displayValue = m_displayAttribValue;
                }

                return displayValue;
            }
        }

        /// <summary>
        /// Edit value of the cell.
        /// </summary>
        public string EditValue
        {
            get
            {
                string editValue = null;
                if (m_bSortByStylePropertyValue && m_columnSetting.AllowSort && IsReadOnly && m_styleElement != null)
                {
                    lock (m_styleElementSyncObject)
                    {
                        editValue = m_styleElementValue;
                    }
                }
                else
                {
                    if (m_editAttrib != null)
                    {
                        lock (m_editAttribSyncObject)
                        {
                            editValue = m_editAttribValue;
                        }
                    }
                    else
                    {
                        editValue = m_editAttribValue;
                    }
                }
                return editValue;
            }

            set
            {
                string oldValue;
                lock (m_editAttribSyncObject)
                {
                    oldValue = m_editAttribValue;
                    m_editAttribValue = value;
                }

                if (!WriteEditModeValueOfEditionAttribute(value))
                {
                    lock (m_editAttribSyncObject)
                    {
                        m_editAttribValue = oldValue;
                    }
                }
            }
        }

        /// <summary>
        /// Whether the column in which the cell falls is ReadOnly. If yes, the cell can never become
        /// editable. i.e. cell level ReadOnly can be true at max as states below
        /// |-----------------|---------------------|
        /// | Column ReadOnly |   Cell read only    |
        /// |-----------------|---------------------|
        /// | true            |   true              |
        /// |-----------------|---------------------| 
        /// | false           |   true              |
        /// |-----------------|---------------------| 
        /// | false           |   false             |
        /// |------------------------------------- |
        /// </summary>
        public bool IsColumnReadOnly
        {
            get
            {
                bool isColumnReadOnly = false;
                if (m_columnSetting != null)
                {
                    isColumnReadOnly = m_columnSetting.IsReadOnly;
                }
                return isColumnReadOnly;
            }
        }

        /// <summary>
        /// Whether the edit value of the cell is read only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return _isReadOnly(m_state); }
        }

        /// <summary>
        /// Whether the cell is edited.
        /// </summary>
        public bool IsEdited
        {
            get { return _isEdited(m_state); }
        }

        /// <summary>
        /// Display widget identifier.
        /// </summary>
        public string DisplayWidgetId
        {
            get { return m_displayWidgetId; }
        }

        /// <summary>
        /// Edit widget identifier.
        /// </summary>
        public string EditWidgetId
        {
            get { return m_editWidgetId; }
        }

        /// <summary>
        /// Edit value data-type.
        /// </summary>
        public CellDataType Type
        {
            get { return m_type; }
        }

        /// <summary>
        /// Style of the cell.
        /// </summary>
        public StyleDefinitionSetting Style
        {
            get
            {
                StyleDefinitionSetting style = null;
                string styleElementValue = null;
                if (m_styleElement != null)
                {
                    lock (m_styleElementSyncObject)
                    {
                        styleElementValue = m_styleElementValue;
                    }
                }
                if (styleElementValue != null)
                {
                    if (m_ElementValueStyleDict.ContainsKey(styleElementValue))
                    {
                        style = m_ElementValueStyleDict[styleElementValue];
                    }
                    else if (m_ElementValueStyleDict.ContainsKey(String.Empty))
                    {
                        style = m_ElementValueStyleDict[String.Empty];
                    }
                }

                return style;
            }
        }

        /// <summary>
        /// Row identifier.
        /// </summary>
        public string RowId
        {
            get { return m_rowId; }
        }

        /// <summary>
        /// Column identifier.
        /// </summary>
        public string ColId
        {
            get { return m_colId; }
        }

        /// <summary>
        /// Default style type of the cell
        /// </summary>
        public eStyleType DefaultStyleType
        {
            get { return m_styleType; }
        }

        /// <summary>
        /// Column Display type.
        /// </summary>
        public eColumnDisplayType ColumnDisplayType
        {
            get { return this.m_columnDisplayType; }
        }

        /// <summary>
        /// Property to check whether the specific row in which this cell belongs to will be hidden or not.
        /// </summary>
        public bool HideRow
        {
            get
            {
                bool hideRow = false;

                if (m_hideRowElement != null)
                {
                    if (m_hideRowElement is BooleanAttribute)
                    {
                        bool boolHideRowElementValue = false;
                        if (Boolean.TryParse(m_hideRowElementValue, out boolHideRowElementValue))
                        {
                            hideRow = ((BooleanAttribute)m_hideRowElement).Value.Equals(boolHideRowElementValue);
                        }
                    }
                    else
                    {
                        hideRow = m_hideRowElement.AsString() == m_hideRowElementValue;
                    }
                }

                return hideRow;
            }
        }

        /// <summary>
        /// Event fires when the value of the cell has changed.
        /// </summary>
        public event EventHandler<CellValueChangedEventArgs> EditValueChanged;


        /// <summary>
        /// Event fires when the read only state of the attribute has changed.
        /// </summary>
        public event EventHandler<CellValueChangedEventArgs> ReadOnlyChanged;

        /// <summary>
        /// Event for hide Row element changed.
        /// </summary>
        public event EventHandler<HideRowChangedEventArgs> HideRowChanged;

        /// <summary>
        /// Property to indicate if Cancel Edit is invoked on this Cell.
        /// </summary>
        public bool IsCancelEditInvoked { set; get; }

        /// <summary>
        /// Returns the column setting.
        /// </summary>
        public ColumnSetting ColumnSettings
        {
            get
            {
                return m_columnSetting;
            }
        }

        /// <summary>
        /// Updates the data type.
        /// </summary>
        public void UpdateDataType()
        {
            m_type = new CellDataType(m_editAttrib);
        }

        public void UpdateAttributes()
        {
            if (m_editAttrib != null)
            {
                m_editAttrib_ValueChanged(this, m_editAttrib);
            }
            if (m_displayAttrib != null)
            {
                m_displayAttrib_ValueChanged(this, m_displayAttrib);
            }
        }

        public void RemoveEditAttributeValueChnageSubscription()
        { 
            if(m_editAttrib != null)
            {
                m_editAttrib.ValueChanged -= m_editAttrib_ValueChanged;
            }
        }


        /// <summary>
        /// Gets the List of display values of the sets of allowed values.
        /// </summary>
        /// <returns>List of display values of the Set of the allowed values.</returns> 
        public StringCollection GetPossibleValuesOfEditionAttribute()
        {
            StringCollection options = new StringCollection();
            if (m_editAttrib != null && m_editAttrib.Range != null)
            {
                foreach (IValueRange valueRange in m_editAttrib.Range.AllowedValues)
                {
                    ISetRange setRange = valueRange as ISetRange;
                    if (setRange != null)
                    {
                        foreach (Object value in setRange.Values)
                        {
                            options.Add(Convert.ToString(value, CultureInfo.InvariantCulture));
                        }
                    }
                }

                foreach (IValueRange valueRange in m_editAttrib.Range.ForbiddenValues)
                {
                    ISetRange setRange = valueRange as ISetRange;
                    if (setRange != null)
                    {
                        foreach (Object value in setRange.Values)
                        {
                            options.Remove(Convert.ToString(value, CultureInfo.InvariantCulture));
                        }
                    }
                }

                // If edit attribute is an enumerated attribute,
                // edition mode value contains codes instead of the
                // displayed values. To get displayed values, convert
                // them using edit attribute.
                if (m_editAttrib is IEnumerableAttribute)
                {
                    IEnumerableAttribute editEnumAttrib = m_editAttrib as IEnumerableAttribute;
                    StringCollection codes = options;
                    options = new StringCollection();
                    foreach (String code in codes)
                    {
                        options.Add(editEnumAttrib.GetDisplayedValueFromCode(code));
                    }
                }
            }

            return options;
        }

        /// <summary>
        /// Gets the displayed value of the edition mode value of the edition attribute.
        /// </summary>
        /// <returns>displayed value from the edition mode value of the edition attribute.</returns> 
        public string GetEditModeValueOfEditionAttribute()
        {
            string editModeValueOfEditionAttribute = m_editAttrib.AsDisplayedValue();
            
            if (ExecuteInternalService != null)
            {
                object[] result = null;
                try
                {
                    result = (object[])ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID, new object[] {ParametersManager.Services.PMServicesType.EDIT_MODE_VALUE_OF_EDITION_ATTRIBUTE, m_editAttrib});
                }
                catch
                {
                    result = null;
                }

                if (result != null && result.Length > 0)
                {
                    editModeValueOfEditionAttribute = (String)result[0];
                }
            }

            return editModeValueOfEditionAttribute;
        }

        /// <summary>
        /// Gets the displayed value of the display mode value of the edition attribute.
        /// </summary>
        /// <returns>displayed value from the display mode value of the edition attribute.</returns> 
        public string GetDisplayModeValueOfEditionAttribute()
        {
            string displayModeValueOfEditionAttribute = m_editAttrib.AsDisplayedValue();

            if (ExecuteInternalService != null)
            {
                object[] result = null;
                try
                {
                    result = (object[])ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID, new object[] { ParametersManager.Services.PMServicesType.DISPLAY_MODE_VALUE_OF_EDITION_ATTRIBUTE, m_editAttrib });
                }
                catch
                {
                    result = null;
                }

                if (result != null && result.Length > 0)
                {
                    displayModeValueOfEditionAttribute = (String)result[0];
                }
            }

            return displayModeValueOfEditionAttribute;
        }

        /// <summary>
        /// Gets the displayed value of the display mode value of the display attribute.
        /// </summary>
        /// <returns>displayed value from the display mode value of the display attribute.</returns> 
        public string GetDisplayModeValueOfDisplayAttribute()
        {
            string displayModeValueOfEditionAttribute = m_displayAttrib.AsDisplayedValue();

            if (ExecuteInternalService != null)
            {
                object[] result = null;
                try
                {
                    result = (object[])ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID, new object[] { ParametersManager.Services.PMServicesType.DISPLAY_MODE_VALUE_OF_EDITION_ATTRIBUTE, m_displayAttrib });
                }
                catch
                {
                    result = null;
                }

                if (result != null && result.Length > 0)
                {
                    displayModeValueOfEditionAttribute = (String)result[0];
                }
            }

            return displayModeValueOfEditionAttribute;
        }

        /// <summary>
        /// Gets the displayed value of the display mode value of the display attribute.
        /// </summary>
        /// <returns>displayed value from the display mode value of the display attribute.</returns> 
        public string GetDisplayModeValueOfDisplayAttribute(ICustomParameter parameter, String attributeId)
        {
            string displayModeValueOfEditionAttribute=null;

            if (ExecuteInternalService != null)
            {
                object[] result = null;
                try
                {
                    result = (object[])ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID, new object[] { ParametersManager.Services.PMServicesType.DISPLAY_MODE_VALUE_OF_EDITION_ATTRIBUTE, parameter, attributeId });
                }
                catch
                {
                    result = null;
                }

                if (result != null && result.Length > 0)
                {
                    displayModeValueOfEditionAttribute = (String)result[0];
                }
            }

            return displayModeValueOfEditionAttribute;
        }

        /// <summary>
        /// Gets the edit mode incremented value of the edition attribute.
        /// </summary>
        /// <param name="oldValue">Old value of the attribute.</param>
        /// <returns>Displayed value from the edit mode incremented value of the edition attribute.</returns> 
        public string GetEditModeIncrementedValueOfEditionAttribute(string oldValue)
        {
            string editModeValueOfEditionAttribute = m_editAttrib.AsDisplayedValue();

            if (ExecuteInternalService != null)
            {
                object[] result = null;
                try
                {
                    result = (object[])ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID, new object[] { ParametersManager.Services.PMServicesType.EDIT_MODE_INCREMENTED_VALUE_OF_EDITION_ATTRIBUTE, m_editAttrib, oldValue });
                }
                catch
                {
                    result = null;
                }

                if (result != null && result.Length > 0)
                {
                    editModeValueOfEditionAttribute = (String)result[0];
                }
            }
            else
            {
                double value = 0;
                if (Double.TryParse(oldValue,out value))
                {
                    editModeValueOfEditionAttribute = (value + 1).ToString(CultureInfo.InvariantCulture);
                }
            }
            return editModeValueOfEditionAttribute;
        }

        /// <summary>
        /// Gets the edit mode decremented value of the edition attribute.
        /// </summary>
        /// <param name="oldValue">Old value of the attribute.</param>
        /// <returns>Displayed value from the edit mode decremented value of the edition attribute.</returns> 
        public string GetEditModeDecrementedValueOfEditionAttribute(string oldValue)
        {
            string editModeValueOfEditionAttribute = m_editAttrib.AsDisplayedValue();

            if (ExecuteInternalService != null)
            {
                object[] result = null;
                try
                {
                    result = (object[])ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID, new object[] { ParametersManager.Services.PMServicesType.EDIT_MODE_DECREMENTED_VALUE_OF_EDITION_ATTRIBUTE, m_editAttrib, oldValue });
                }
                catch
                {
                    result = null;
                }

                if (result != null && result.Length > 0)
                {
                    editModeValueOfEditionAttribute = (String)result[0];
                }
            }
            else
            {
                double value = 0;
                if (Double.TryParse(oldValue, out value))
                {
                    editModeValueOfEditionAttribute = (value - 1).ToString(CultureInfo.InvariantCulture);
                }
            }
            return editModeValueOfEditionAttribute;
        }

        /// <summary>
        /// Checks if edit value entered by user is in the edit attribute's range
        /// </summary>
        /// <returns>True if value is in the attribute range else false.</returns>
        public bool IsValueInRangeOfEditionAttribute(string value)
        {
            bool isValueInRange = false;

            if (ExecuteInternalService != null)
            {
                object[] result = null;
                try
                {
                    result = (object[])ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID, new object[] { ParametersManager.Services.PMServicesType.CHECK_EDIT_MODE_VALUE_IN_RANGE, m_editAttrib, value });
                }
                catch
                {
                    result = null;
                }

                if (result != null && result.Length > 0)
                {
                    isValueInRange = (bool)result[0];
                }
            }

            return isValueInRange;
        }

        /// <summary>
        /// Writes edit mode value to edition attribute.
        /// </summary>
        /// <param name="newValue">New value of the attribute.</param>
        /// <returns>True if value is successfully written to the attribute else false.</returns>
        public bool WriteEditModeValueOfEditionAttribute(string newValue)
        {
            bool ret = false;

            if (!m_isInWriteEditModeValueOfEditionAttribute)
            {
                m_isInWriteEditModeValueOfEditionAttribute = true;
                if (ExecuteInternalService != null)
                {
                    object[] result = null;
                    try
                    {
                        result = (object[])ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID, new object[] { ParametersManager.Services.PMServicesType.WRITE_EDIT_MODE_VALUE_OF_EDITION_ATTRIBUTE, m_editAttrib, newValue ,this });
                    }
                    catch
                    {
                        result = null;
                    }

                    if (result != null && result.Length > 0)
                    {
                        ret = (bool)result[0];
                    }
                }
                else
                {
                    ret = m_editAttrib.ChangeFromDisplayedString(this, newValue);
                }

                m_isInWriteEditModeValueOfEditionAttribute = false;
            }

            return ret;
        }

        /// <summary>
        /// Adds the event handlers.
        /// </summary>
        private void AddEventHandlers()
        {
            if (m_editAttrib != null)
            {
                m_editAttrib.ValueChanged += m_editAttrib_ValueChanged;

                if (m_readOnlyAttribute != null)
                {
                    m_readOnlyAttribute.ValueChanged += m_readOnlyAttrib_ValueChanged;
                }
                if (m_readOnlyProperty != null)
                {
                    m_readOnlyProperty.ValueChanged += m_readOnlyAttrib_ValueChanged;
                }
                if (m_styleElement != null)
                {
                    m_styleElement.ValueChanged += m_styleElement_ValueChanged;
                }

                if (m_hideRowElement != null)
                {
                    m_hideRowElement.ValueChanged += m_hideRowElement_ValueChanged;
                }

            }

            if (m_displayAttrib != null)
            {
                m_displayAttrib.ValueChanged += m_displayAttrib_ValueChanged;
            }

            if (m_dependentAttrib != null)
            {
                m_dependentAttrib.ValueChanged += m_dependentAttrib_ValueChanged;
            }

            if (m_columnSetting != null)
            {
                m_columnSetting.ReadOnlyChanged += m_colSetting_ReadOnlyChanged;
            }
        }

        /// <summary>
        /// Removes the event handlers.
        /// </summary>
        private void RemoveEventHandlers()
        {
            if (m_editAttrib != null)
            {
                m_editAttrib.ValueChanged -= m_editAttrib_ValueChanged;

                if (m_readOnlyAttribute != null)
                {
                    m_readOnlyAttribute.ValueChanged -= m_readOnlyAttrib_ValueChanged;
                }
                if (m_readOnlyProperty != null)
                {
                    m_readOnlyProperty.ValueChanged -= m_readOnlyAttrib_ValueChanged;
                }
                if (m_styleElement != null)
                {
                    m_styleElement.ValueChanged -= m_styleElement_ValueChanged;
                }
                if (m_hideRowElement != null)
                {
                    m_hideRowElement.ValueChanged -= m_hideRowElement_ValueChanged;
                }

            }

            if (m_displayAttrib != null)
            {
                m_displayAttrib.ValueChanged -= m_displayAttrib_ValueChanged;
            }

            if (m_dependentAttrib != null)
            {
                m_dependentAttrib.ValueChanged -= m_dependentAttrib_ValueChanged;
            }

            if (m_columnSetting != null)
            {
                m_columnSetting.ReadOnlyChanged -= m_colSetting_ReadOnlyChanged;
            }
        }

        /// <summary>
        /// Parses and changes read only state of the attributes.
        /// </summary>
        /// <param name="isReadOnlyOld">Old read only state of the cell</param>
        /// <param name="isReadOnlyNew">New read only state of the cell</param>
        private void ParseAndChangeReadOnlyState(bool isReadOnlyOld, bool isReadOnlyNew)
        {
            bool parseSuccess = false;
            if (m_readOnlyAttribute != null)
            {
                bool isReadOnlyVar;
                if (ParseBoolFromString(m_readOnlyAttribute.AsString(), out isReadOnlyVar) == true)
                {
                    isReadOnlyNew |= isReadOnlyVar;
                    parseSuccess = true;
                }
            }
            if (m_readOnlyProperty != null)
            {
                bool isReadOnlyVar;
                if (ParseBoolFromString(m_readOnlyProperty.AsString(), out isReadOnlyVar) == true)
                {
                    isReadOnlyNew |= isReadOnlyVar;
                    parseSuccess = true;
                }
            }

            if (parseSuccess == true || (m_readOnlyAttribute == null && m_readOnlyProperty == null))
            {
                ChangeReadOnlyState(isReadOnlyOld, isReadOnlyNew);
            }
        }

        /// <summary>
        /// Changes the read only state of the cell.
        /// </summary>
        /// <param name="isReadOnlyOld">Old read only state of the cell</param>
        /// <param name="isReadOnlyNew">New read only state of the cell</param>
        private void ChangeReadOnlyState(bool isReadOnlyOld, bool isReadOnlyNew)
        {
            if (isReadOnlyOld != isReadOnlyNew)
            {
                eCellStates readOnlyMask = eCellStates.eReadOnlyState;
                eCellStates oldState = m_state;
                eCellStates newState = oldState ^ readOnlyMask;
                m_state = newState;
                NotifyReadOnlyChanged();
            }
        }

        /// <summary>
        /// Parses the boolean from string.
        /// </summary>
        /// <param name="strBoolean">The string</param>
        /// <param name="bBoolean">The boolean output from string</param>
        /// <returns>True if parsing is success false otherwise.</returns>
        private bool ParseBoolFromString(string strBoolean, out bool bBoolean)
        {
            bool bToBoolean = false;
            bBoolean = false;
            if (!String.IsNullOrEmpty(strBoolean))
            {
                try
                {
                    // True-false value is parsed.
                    bToBoolean = Boolean.TryParse(strBoolean, out bBoolean);
                }
                catch (System.FormatException)
                {
                    bToBoolean = false;
                }

                // This additional to ensure 0 and 1 value are also parsed properly after conversion to 
                // false and true respectively
                int iCodedValue = 0;
                if (!bToBoolean)
                {
                    try
                    {
                        bToBoolean = Int32.TryParse(strBoolean, NumberStyles.Any, CultureInfo.InvariantCulture, out iCodedValue);

                        if (bToBoolean == true)
                        {
                            if (iCodedValue != 0)
                            {
                                bBoolean = true;
                            }
                            else
                            {
                                bBoolean = false;
                            }
                        }
                        else
                        {
                            bBoolean = false;
                        }
                    }
                    catch (System.FormatException)
                    {
                        bToBoolean = false;
                        bBoolean = false;
                    }
                    catch (System.OverflowException)
                    {
                        bToBoolean = false;
                        bBoolean = false;
                    }
                }
            }

            return bToBoolean;
        }

        private static bool _isReadOnly(eCellStates state)
        {
            return (state & eCellStates.eReadOnlyState) == eCellStates.eReadOnlyState;
        }

        private static bool _isEdited(eCellStates state)
        {
            return (state & eCellStates.eEdited) == eCellStates.eEdited;
        }

        /// <summary>
        /// Gets the delegate of method to execute internal service.
        /// </summary>
        private ServicesManagerExecuteInternalService ExecuteInternalService
        {
            get
            {
                if (m_ExecuteInternalService == null && m_GetExecuteInternalService != null)
                {
                    m_ExecuteInternalService = m_GetExecuteInternalService();
                }
                return m_ExecuteInternalService;
            }
        }
    }
}
