/*
 * Turns one style application parameter into a read-only record that ties a style definition to a
 * target. The parameter's template id selects the kind of target, and only the attributes for that
 * kind are read. The style is looked up by StyleId in a dictionary of definitions built
 * beforehand, so definitions must exist before applications are created. CompareTo orders
 * instances by id, ignoring case, against another instance or a plain string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ParametersManager.Valorizations.Parameters;
using GUILibraryInterfaces.DataObjects.Common;
using ParametersManager.Valorizations.Attributes;


namespace CommonFmkBusinessLib.ExtPSGridGrouping.Model.Style
{
    /// <summary>
    /// Setting of a cell presentation.
    /// </summary>
    public sealed class StyleApplicationSetting : IComparable
    {
        #region Private members

        /// <summary>
        /// Taken from the parameter's id; CompareTo uses it, and PSGridSetting uses it as the
        /// dictionary key.
        /// </summary>
        private string m_strId = string.Empty;
        private eStyleApplicationType m_eStyleApplicationType;
        private string m_strStyleElementValue;
        /// <summary>
        /// Stays null when StyleId is missing or names no known definition.
        /// </summary>
        private StyleDefinitionSetting m_StyleDefinitionSetting;
        private string m_strColumnId;
        private string m_strGroupBarId;
        private string m_strNodeId;
        /// <summary>
        /// Zero unless a CellInNode parameter carries an AreaNumber that parses as an integer.
        /// </summary>
        private int m_iAreaNumber;

        #endregion

        #region Contructors and Destructors

        /// <summary>
        /// Throws ExtGUILibraryException when TemplateId is not an eStyleApplicationType name; the
        /// name match is case-sensitive.
        /// </summary>
        public StyleApplicationSetting(IParameter styleApplicationParam
            , Dictionary<string, StyleDefinitionSetting> styleDefSettingDict)
        {
            m_strId = styleApplicationParam.Id;

            try
            {
                m_eStyleApplicationType = (eStyleApplicationType)Enum.Parse(typeof(eStyleApplicationType), styleApplicationParam.TemplateId);
            }
            catch (Exception ex)
            {
                throw new ExtGUILibraryException("StyleApplicationSetting::StyleApplicationSetting()"
                    , "The '%1' template cannot be parsed! (%2)"
                    , styleApplicationParam.TemplateId
                    , ex.Message);
            }

            IExtendedAttribute attribute;

            // StyleElementValue takes priority, and StylePropertyValue is read only when it is
            // absent; with neither attribute the value stays null.
            attribute = styleApplicationParam.GetAttribute("StyleElementValue");
            if (attribute != null)
            {
                m_strStyleElementValue = attribute.AsString();
            }
            else
            {
                attribute = styleApplicationParam.GetAttribute("StylePropertyValue");
                if (attribute != null)
                {
                    m_strStyleElementValue = attribute.AsString();
                }
            }

            attribute = styleApplicationParam.GetAttribute("StyleId");
            // An id with no entry in the dictionary leaves Style null instead of failing
            // construction.
            if (attribute != null && styleDefSettingDict.ContainsKey(attribute.AsString()))
            {
                m_StyleDefinitionSetting = styleDefSettingDict[attribute.AsString()];
            }

            // Exactly one target is read, chosen by type: ColumnId, GroupBarId, or NodeId with
            // AreaNumber. The fields of the other targets stay null or zero, and any other type
            // reads none of them.
            if (m_eStyleApplicationType == eStyleApplicationType.CellInColumn)
            {
                attribute = styleApplicationParam.GetAttribute("ColumnId");
                if (attribute != null)
                {
                    m_strColumnId = attribute.AsString();
                }
            }
            else if (m_eStyleApplicationType == eStyleApplicationType.CellInGroupBarArea)
            {
                attribute = styleApplicationParam.GetAttribute("GroupBarId");
                if (attribute != null)
                {
                    m_strGroupBarId = attribute.AsString();
                }
            }
            else if (m_eStyleApplicationType == eStyleApplicationType.CellInNode)
            {
                attribute = styleApplicationParam.GetAttribute("NodeId");
                if (attribute != null)
                {
                    m_strNodeId = attribute.AsString();
                }

                attribute = styleApplicationParam.GetAttribute("AreaNumber");
                if (attribute != null)
                {
                    try
                    {
                        // Parsed with the invariant culture, so "2" gives 2 whatever the current
                        // culture; bad or out-of-range text leaves 0.
                        m_iAreaNumber = int.Parse(attribute.AsString(), CultureInfo.InvariantCulture);
                    }
                    catch (FormatException) { }
                    catch (OverflowException) { }
                }
            }
         }

        #endregion

        #region IComparable 成员

        /// <summary>
        /// Compares Id ignoring case under invariant culture rules, so "cellA" and "CELLA" compare
        /// equal. A string argument is compared with Id directly, and any other type throws
        /// ExtGUILibraryException.
        /// </summary>
        public int CompareTo(object obj)
        {
            int result;
            //Compare to StyleApplicationSetting
            if (obj is StyleApplicationSetting)
            {
                result = string.Compare(this.m_strId, (obj as StyleApplicationSetting).m_strId, true, CultureInfo.InvariantCulture);
            }
            //Compare to String
            else if (obj.GetType() == typeof(String))
            {
                result = string.Compare(this.m_strId, (String)obj, true, CultureInfo.InvariantCulture);
            }
            else
            {
                throw new ExtGUILibraryException("StyleApplicationSetting::CompateTo()", "The object type '%1' is not supported!", obj.GetType().ToString());
            }
            return result;
        }

        #endregion

        #region Public properties

        public string Id
        {
            get
            {
                return this.m_strId;
            }
        }

        public eStyleApplicationType Type
        {
            get
            {
                return this.m_eStyleApplicationType;
            }
        }

        public string StyleElementValue
        {
            get
            {
                return this.m_strStyleElementValue;
            }
        }

        public StyleDefinitionSetting Style
        {
            get
            {
                return this.m_StyleDefinitionSetting;
            }
        }

        public string ColumnId
        {
            get
            {
                return this.m_strColumnId;
            }
        }

        public string GroupBarId
        {
            get
            {
                return this.m_strGroupBarId;
            }
        }

        public string NodeId
        {
            get
            {
                return this.m_strNodeId;
            }
        }

        public int AreaNumber
        {
            get
            {
                return this.m_iAreaNumber;
            }
        }

        #endregion
    }
}
