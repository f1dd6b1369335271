using System;
using System.Collections.Generic;
using System.Globalization;

using ArchitectureLayer.Architecture;
using ParametersManager.Services;

using IAttribute = ParametersManager.Valorizations.Attributes.IAttribute;
using IEnumAttribute = ParametersManager.Valorizations.Attributes.Enum.IEnumerableAttribute;
using ISetRange = ParametersManager.Valorizations.Attributes.Ranges.ISetRange;
using AsbtractEnumAttribute = ParametersManager.Valorizations.Attributes.Enum.AbstractEnumAttribute;

namespace ScopeGUI.Services
{
    /// <summary>
    /// ScopeParameterManagerService class
    /// </summary>
    public partial class ScopeParameterManagerService : IDisposable
    {
        #region Fields
        /// <summary>
        /// Identifier of the parameters manager services object in the services manager
        /// </summary>
        public const string PARAMETERS_MANAGER_SERVICES_ID = "ParametersManagerServices";

        /// <summary>
        /// kernel object
        /// </summary>
        private readonly IKernel kernel;

        /// <summary>
        /// Delegate that returns the ServicesManagerExecuteInternalService at the time it is called
        /// </summary>
        private readonly GetServicesManagerExecuteInternalService m_GetExecuteInternalService;

        /// <summary>
        /// The ExecuteInternalService used by the ParameterManagerService.
        /// </summary>
        private ServicesManagerExecuteInternalService m_ExecuteInternalService;

        /// <summary>
        /// true if actually WriteEditModeValueOfEditionAttribute
        /// method is in call stack
        /// </summary>
        private bool m_isInWriteEditModeValueOfEditionAttribute;
        #endregion

        #region Constructor
        /// <summary>
        /// ScopeParameterManagerService constructor
        /// </summary>
        /// <param name="kernel">kernel instance</param>
        public ScopeParameterManagerService(IKernel kernel)
        {
            this.kernel = kernel;
            m_GetExecuteInternalService = GetServicesManagerExecuteInternalService;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the ExecuteInternalService used by the ParameterManagerService.
        /// </summary>
        private ServicesManagerExecuteInternalService ExecuteInternalService
        {
            get
            {
                if ((m_ExecuteInternalService == null) && (m_GetExecuteInternalService != null))
                {
                    m_ExecuteInternalService = m_GetExecuteInternalService();
                }
                return m_ExecuteInternalService;
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Returns the kernel services manager's ExecuteInternalService (called when the service is first needed).
        /// </summary>
        private ServicesManagerExecuteInternalService GetServicesManagerExecuteInternalService()
        {
            return this.kernel.ServicesManager.ExecuteInternalService;
        }

        /// <summary>
        /// returns the display value of an attributeinside a given list either from the display value or from the raw value
        /// </summary>
        /// <param name="editAttrib">Attribute which can be read</param>
        /// <param name="displayValue">FIRST CHOICE string in Display Value corresponding to a valuation</param>
        /// <param name="rawValue">SECOND CHOICE string in Raw Mode value</param>
        /// <returns>string which corresponds the display value in list if exist otherwise display value</returns>
        public string GetDisplayModeValueFromRawValue(IAttribute editAttrib, string displayValue, string rawValue)
        {
            string result = displayValue;
            if (ExecuteInternalService != null)
            {
                object[] resultObj;
                try
                {
                    resultObj = ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID,
                                                    new object[] { PMServicesType.GET_STATIC_DISPLAYED_VALUE_FROM_RAW_VALUE, editAttrib, rawValue });
                }
                catch
                {
                    resultObj = null;
                }
                if ((resultObj != null) && (resultObj.Length > 0))
                {
                    result = (string)resultObj[0];
                }
            }
            return result;
        }

        /// <summary>
        /// gets the display mode value corresponding to an IAttribute in DisplayAttibute
        /// </summary>
        /// <param name="displayAttribute">the Display IAttribute</param>
        /// <returns>the display mode string of the value corresponding to the IAttribute</returns>
        public string GetDisplayModeValueOfDisplayAttribute(IAttribute displayAttribute)
        {
            string result = displayAttribute.AsDisplayedValue();
            if (ExecuteInternalService != null)
            {
                object[] resultObj;
                try
                {
                    resultObj = ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID,
                                                    new object[] { PMServicesType.GET_STATIC_DISPLAYED_VALUE, displayAttribute });
                }
                catch
                {
                    resultObj = null;
                }
                if ((resultObj != null) && (resultObj.Length > 0))
                {
                    result = (string)resultObj[0];
                }
            }
            return result;
        }

        /// <summary>
        /// gets the display mode value corresponding to an IAttribute
        /// </summary>
        /// <param name="attribute">the Display IAttribute</param>
        /// <returns>the display mode string of the value corresponding to the IAttribute</returns>
        public string GetDisplayModeValue(IAttribute attribute)
        {
            if (attribute != null)
            {
                object[] resultObj = ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID,
                                                            new object[] { PMServicesType.GET_STATIC_DISPLAYED_VALUE, attribute });

                if ((resultObj != null) && (resultObj.Length > 0) && (resultObj[0] != null))
                {
                    return resultObj[0].ToString();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the Edit mode value after increment or decrement
        /// </summary>
        /// <param name="editAttrib">IAttribute to be read Or write</param>
        /// <param name="oldEditModeValue">Current Edit mode value</param>
        /// <param name="increment">if true IAttribute value incremented or decremented by 1</param>
        /// <returns>Edit mode Value after increment or decrement</returns>
        /// <remarks>if Increment is true then incremented else decremented</remarks>
        public string GetEditModeIncDecrementedValue(IAttribute editAttrib, string oldEditModeValue, bool increment)
        {
            string result = string.Empty;
            if (ExecuteInternalService != null)
            {
                object[] resultObj;
                try
                {
                    if (increment)
                    {
                        resultObj = ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID,
                                                        new object[] { PMServicesType.GET_INCREMENTED_VALUE, editAttrib, oldEditModeValue });
                    }
                    else
                    {
                       resultObj = ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID,
                                                        new object[] { PMServicesType.GET_DECREMENTED_VALUE, editAttrib, oldEditModeValue });
                    }
                }
                catch
                {
                    resultObj = null;
                }
                if ((resultObj != null) && (resultObj.Length > 0))
                {
                    result = (string)resultObj[0];
                }
            }
            return result;
        }

        /// <summary>
        /// returns the edit mode value of an attribute inside a given list either from the editModeValue or from the raw value.
        /// </summary>
        /// <param name="editAttrib">Attribute which can be read</param>
        /// <param name="editValue">FIRST CHOICE string in edit Mode value corresponding to a valuation</param>
        /// <param name="rawValue">SECOND CHOICE string in Raw Mode value</param>
        /// <returns>string which corresponds to the edit mode value in list if exist otherwise edit mode
        /// </returns>
        public string GetEditModeValueFromRawValue(IAttribute editAttrib,
                                                    string editValue, string rawValue)
        {
            string result = editValue;
            if (ExecuteInternalService != null)
            {
                object[] resultObj;
                try
                {
                    resultObj = ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID,
                                                    new object[] { PMServicesType.GET_STATIC_EDITED_VALUE_FROM_RAW_VALUE, editAttrib, rawValue });
                }
                catch
                {
                    resultObj = null;
                }
                if ((resultObj != null) && (resultObj.Length > 0))
                {
                    result = (string)resultObj[0];
                }
            }
            return result;
        }

        /// <summary>
        /// gets the edit mode value corresponding to the IAttribute
        /// </summary>
        /// <param name="editAttrib">the Edit IAttribute</param>
        /// <returns>the edit mode string of the value corresponding to the IAttribute</returns>
        public string GetEditModeValueOfEditionAttribute(IAttribute editAttrib)
        {
            string result = editAttrib.AsDisplayedValue();
            if (ExecuteInternalService != null)
            {
                object[] resultObj;
                try
                {
                    resultObj = ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID,
                                                    new object[] { PMServicesType.GET_STATIC_EDITED_VALUE, editAttrib });
                }
                catch
                {
                    resultObj = null;
                }
                if ((resultObj != null) && (resultObj.Length > 0))
                {
                    result = (string)resultObj[0];
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the possible values of the specified attribute.
        /// </summary>
        /// <param name="editAttrib" >valueAttribute whose possible values are required
        /// should be of type EnumerateAttribute</param>
        /// <returns>An Array of possible values</returns>
        public object[] GetPossibleValuesOfEditionAttribute(IAttribute editAttrib)
        {
            var values = new System.Collections.Specialized.StringCollection();
            if (editAttrib != null)
            {
                foreach (var valueRange in editAttrib.Range.AllowedValues)
                {
                    ISetRange setRange = valueRange as ISetRange;
                    if (setRange != null)
                    {
                        foreach (object variable in setRange.Values)
                        {
                            values.Add(Convert.ToString(variable, CultureInfo.InvariantCulture));
                        }
                    }
                }
                foreach (var valueRange in editAttrib.Range.ForbiddenValues)
                {
                    ISetRange setRange = valueRange as ISetRange;
                    if (setRange != null)
                    {
                        foreach (object variable in setRange.Values)
                        {
                            values.Remove(Convert.ToString(variable, CultureInfo.InvariantCulture));
                        }
                    }
                }
                if (editAttrib is IEnumAttribute)
                {
                    var enumAttribute = editAttrib as IEnumAttribute;
                    var rawValues = values;
                    values = new System.Collections.Specialized.StringCollection();
                    foreach (string rawValue in rawValues)
                    {
                        values.Add(enumAttribute.GetDisplayedValueFromCode(rawValue));
                    }
                }

            }

            var result = new object[values.Count];
            var i = 0;
            foreach (string value in values)
            {
                result[i++] = value;
            }

            return result;
        }

        /// <summary>
        /// Gets the possible values of the specified variation attribute.
        /// </summary>
        /// <param name="valueAttribute">valueAttribute whose possible values are required
        /// should be of type EnumerateAttribute</param>
        /// <returns>An Array of possible values</returns>
        public IList<string> GetPossibleValues(IAttribute valueAttribute)
        {
            var values = new List<string>();

            if ((valueAttribute != null) && (valueAttribute.Range != null))
            {
                foreach (var valueRange in valueAttribute.Range.AllowedValues)
                {
                    ISetRange setRange = valueRange as ISetRange;
                    if (setRange != null)
                    {
                        foreach (object variable in setRange.Values)
                        {
                            values.Add(Convert.ToString(variable, CultureInfo.InvariantCulture));
                        }
                    }
                }
                foreach (var valueRange in valueAttribute.Range.ForbiddenValues)
                {
                    ISetRange setRange = valueRange as ISetRange;
                    if (setRange != null)
                    {
                        foreach (object variable in setRange.Values)
                        {
                            values.Remove(Convert.ToString(variable, CultureInfo.InvariantCulture));
                        }
                    }
                }
                IEnumAttribute mustBeRawValues;
                if ((mustBeRawValues = valueAttribute as IEnumAttribute) != null)
                {
                    var rawValues = values;
                    values = new List<string>(rawValues.Count);
                    foreach (string value in rawValues)
                    {
                        values.Add(mustBeRawValues.GetDisplayedValueFromCode(value));
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// returns the raw value of an attribute inside a given list either from the display value or from the edit mode value
        /// Exactly one of the two values must be different from raw value
        /// </summary>
        /// <param name="displayAttrib">Attribute which can be read</param>
        /// <param name="displayValue">STRING in Display Mode value corresponding to a valuation</param>
        /// <returns>string which corresponds to the raw value in list
        /// </returns>
        public string GetRawValueFromDisplayModeValue(IAttribute displayAttrib, string displayValue)
        {
            string result = displayValue;
            if (ExecuteInternalService != null)
            {
                object[] resultObj;
                try
                {
                    resultObj = ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID,
                                                    new object[] { PMServicesType.GET_RAW_VALUE_FROM_STATIC_DISPLAYED_VALUE, displayAttrib, displayValue });
                }
                catch
                {
                    resultObj = null;
                }
                if ((resultObj != null) && (resultObj.Length > 0))
                {
                    result = (string)resultObj[0];
                }
            }
            return result;
        }

        /// <summary>
        /// returns the raw value of an attribute inside a given list either from the display value or from the edit mode value
        /// Exactly one of the two values must be different from raw value
        /// </summary>
        /// <param name="editAttrib">Attribute which can be read</param>
        /// <param name="editValue">STRING in Edit Mode value corresponding to a valuation</param>
        /// <returns>string which corresponds to the raw value in list
        /// </returns>
        public string GetRawValueFromEditModeValue(IAttribute editAttrib, string editValue)
        {
            string result = editValue;
            if (ExecuteInternalService != null)
            {
                object[] resultObj;
                try
                {

                    resultObj = ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID,
                                                    new object[] { PMServicesType.GET_RAW_VALUE_FROM_STATIC_EDITED_VALUE, editAttrib, editValue });
                }
                catch
                {
                    resultObj = null;
                }
                if ((resultObj != null) && (resultObj.Length > 0))
                {
                    result = (string)resultObj[0];
                }
            }
            return result;
        }

        /// <summary>
        /// To check whether given value lies in range of provided valueAttribute
        /// </summary>
        /// <param name="editAttrib">valueAttribute._range should be of type FiniteList</param>
        /// <param name="value">value to be checked for</param>
        /// <returns>true if the value is in range of the attribute</returns>
        public bool IsValueInRangeOfEditionAttribute(IAttribute editAttrib, string value)
        {
            bool result = false;
            if (ExecuteInternalService != null)
            {
                object[] resultObj;
                try
                {
                    resultObj = ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID,
                                                    new object[] { PMServicesType.IS_VALUE_IN_RANGE_OF_EDITED_VALUE, editAttrib, value });
                }
                catch
                {
                    resultObj = null;
                }
                if ((resultObj != null) && (resultObj.Length > 0) && (resultObj[0] is bool))
                {
                    result = (bool)resultObj[0];
                }
            }
            return result;
        }

        /// <summary>
        /// writes the edit mode value for an attribute. The IAttribute must be of type EditionAttribute
        /// This method will parse the edit mode value to the corresponding IAttribute 
        /// </summary>
        /// <param name="editAttrib">the IAttribute to be written</param>
        /// <param name="newValue">new edit mode value</param>
        /// <returns>true if the edit mode value was correctly set</returns>
        public bool WriteEditModeValueOfEditionAttribute(IAttribute editAttrib, string newValue)
        {
            bool result = false;
            if (!m_isInWriteEditModeValueOfEditionAttribute)
            {
                m_isInWriteEditModeValueOfEditionAttribute = true;
                try
                {
                    if (ExecuteInternalService != null)
                    {
                        object[] resultObj;
                        try
                        {
                            resultObj = ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID,
                                                            new object[] { PMServicesType.SET_STATIC_EDITED_VALUE, editAttrib, newValue, this });
                        }
                        catch
                        {
                            resultObj = null;
                        }
                        if ((resultObj != null) && (resultObj.Length > 0))
                        {
                            result = (bool)resultObj[0];
                        }
                    }
                    else
                    {
                        result = editAttrib.ChangeFromDisplayedString(this, newValue);
                    }
                }
                finally
                {
                    m_isInWriteEditModeValueOfEditionAttribute = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Dispose the object.
        /// </summary>
        public void Dispose()
        {
            m_ExecuteInternalService = null;
        }
        #endregion
    }
}
