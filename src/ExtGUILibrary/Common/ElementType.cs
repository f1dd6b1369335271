/*
 * Turns configuration data into grid-styling values. ElementType converts an attribute's string
 * into an eElementType, and StyleApplicationSetting reads one style-application parameter into
 * read-only fields. The setting's constructor does all its work in one pass: it takes the Id, maps
 * the template name to one of three application kinds, picks the element value, and resolves the
 * style from a dictionary the caller supplies. It then reads only the target attributes that
 * belong to that kind. A template name that cannot be parsed surfaces as ExtGUILibraryException,
 * while missing optional attributes leave their fields null or zero, and CompareTo orders settings
 * by Id without regard to case.
 */
using System;
using ParametersManager.Valorizations.Attributes;
using GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel;
using StyleDefinitionSetting = CommonFmkBusinessLib.ExtPSGridGrouping.Model.Style.StyleDefinitionSetting;



namespace ExtGUILibrary.Common
{
    /// <summary>
    /// Defines the element types that a tag can target in a Grid Control.
    /// </summary>
    public sealed class ElementType
    {
        #region Public Constructors

        /// <summary>
        /// Avoid instantiating this class
        /// </summary>
        private ElementType() { }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Parses the specified element as an eElementType value.
        /// </summary>
        /// <param name="element">The element to parse as an eElementType value.</param>
        /// <returns>The value of the attribute as a eElementType value type</returns>
        /// <exception cref="ExtGUILibraryException">If the attribute transmitted can't be parsed in an element type</exception>
        public static eElementType Parse(IAttribute element)
        {
            // This starting value is never returned, because the parse below either overwrites it
            // or the catch throws.
            eElementType elementType = eElementType.Property;

            try
            {
                // Enum.Parse matches the attribute text against the member names case-sensitively,
                // so 'Property' parses while 'property' fails and ends in the catch below.
                elementType = (eElementType)Enum.Parse(typeof(eElementType), element.AsString());
            }
            catch (Exception e)
            {
                // Any failure, including one raised by AsString, is rethrown as
                // ExtGUILibraryException; the %1 and %2 placeholders receive the attribute's Path
                // and the inner exception message, and the original exception object is not passed
                // along.
                throw new ExtGUILibraryException("ElementType::Parse()", "The '%1' attribute cannot be parsed! (%2)", element.Path, e.Message);
            }

            return elementType;
        }

        #endregion
    }

    #region StyleApplicationSetting

    /// <summary>
    /// Represents the Style Application Setting value, based on the Template Style Application
    /// </summary>
    public sealed class StyleApplicationSetting : IComparable
    {
        #region Nested Types

        /// <summary>
        /// Selects which target identifier the constructor reads: ColumnId, GroupBarId, or NodeId
        /// plus AreaNumber. The member names must match the parameter's TemplateId text exactly.
        /// </summary>
        public enum eStyleApplicationType { CellStyleApplication, GroupBarStyleApplication, NodeStyleApplication }

        #endregion

        #region Private Members

        /// <summary>
        /// Key used by CompareTo and exposed as Id; it starts empty and is replaced by the
        /// parameter's Id in the constructor.
        /// </summary>
        private string m_strId = string.Empty;
        private eStyleApplicationType m_eStyleApplicationType;
        /// <summary>
        /// Holds StyleElementValue if present, else StylePropertyValue, else stays null.
        /// </summary>
        private string m_strStyleElementValue;
        private StyleDefinitionSetting m_StyleDefinitionSetting;
        /// <summary>
        /// Only one of the next three identifiers is filled for a given instance, chosen by the
        /// application type; the other two stay null.
        /// </summary>
        private string m_strColumnId;
        private string m_strGroupBarId;
        private string m_strNodeId;
        /// <summary>
        /// Stays 0 unless the type is NodeStyleApplication and the AreaNumber text parses as an
        /// integer.
        /// </summary>
        private int m_iAreaNumber;

        #endregion // of Private Members

        #region Public Constructors

        /// <summary>
        /// The dictionary maps style ids to definitions the caller has already built; this
        /// constructor only looks entries up and never adds to it.
        /// </summary>
        public StyleApplicationSetting(ParametersManager.Valorizations.Parameters.IParameter styleApplicationParam, System.Collections.Generic.Dictionary<string, StyleDefinitionSetting> styleDefSettingDict)
        {
            this.m_strId = styleApplicationParam.Id;

            try
            {
                // The template id is the type selector: a parameter based on the
                // 'NodeStyleApplication' template yields NodeStyleApplication, while any name
                // outside the three members throws.
                this.m_eStyleApplicationType = (eStyleApplicationType)Enum.Parse(typeof(eStyleApplicationType), styleApplicationParam.TemplateId);
            }
            catch (Exception e)
            {
                throw new ExtGUILibraryException("StyleApplicationSetting::StyleApplicationSetting()", "The '%1' template cannot be parsed! (%2)", styleApplicationParam.TemplateId, e.Message);
            }

            ParametersManager.Valorizations.Attributes.IExtendedAttribute elementValueAttribute = styleApplicationParam.GetAttribute("StyleElementValue");

            if (elementValueAttribute != null) // In case of StyleElementValue
            {
                this.m_strStyleElementValue = elementValueAttribute.AsString();
            }
            else
            {
                // StylePropertyValue is consulted only when StyleElementValue is absent, so a
                // parameter carrying both keeps StyleElementValue.
                elementValueAttribute = styleApplicationParam.GetAttribute("StylePropertyValue");
                if (elementValueAttribute != null)
                {
                    this.m_strStyleElementValue = elementValueAttribute.AsString();
                }
            }

            ParametersManager.Valorizations.Attributes.IExtendedAttribute styleIdAttribute = styleApplicationParam.GetAttribute("StyleId");
            // ContainsKey guards the indexer, which would otherwise throw KeyNotFoundException; an
            // unknown StyleId leaves Style null instead of failing.
            if (styleIdAttribute != null && styleDefSettingDict.ContainsKey(styleIdAttribute.AsString()))
            {
                this.m_StyleDefinitionSetting = styleDefSettingDict[styleIdAttribute.AsString()];
            }

            // In case of CellStyleApplication
            if (this.m_eStyleApplicationType == eStyleApplicationType.CellStyleApplication)
            {
                ParametersManager.Valorizations.Attributes.IExtendedAttribute columnIdAttribute = styleApplicationParam.GetAttribute("ColumnId");
                if (columnIdAttribute != null)
                {
                    this.m_strColumnId = columnIdAttribute.AsString();
                }
            }
            else if (this.m_eStyleApplicationType == eStyleApplicationType.GroupBarStyleApplication)
            {
                ParametersManager.Valorizations.Attributes.IExtendedAttribute groupbarIdAttribute = styleApplicationParam.GetAttribute("GroupBarId");
                if (groupbarIdAttribute != null)
                {
                    this.m_strGroupBarId = groupbarIdAttribute.AsString();
                }
            }
            else if (this.m_eStyleApplicationType == eStyleApplicationType.NodeStyleApplication)
            {
                ParametersManager.Valorizations.Attributes.IExtendedAttribute nodeIdAttribute = styleApplicationParam.GetAttribute("NodeId");
                if (nodeIdAttribute != null)
                {
                    this.m_strNodeId = nodeIdAttribute.AsString();
                }

                ParametersManager.Valorizations.Attributes.IExtendedAttribute areaNumberAttribute = styleApplicationParam.GetAttribute("AreaNumber");
                if (areaNumberAttribute != null)
                {
                    try
                    {
                        // Parsed with the invariant culture, so '12' gives 12; text such as 'x' or
                        // '99999999999' raises an exception that is swallowed below, leaving
                        // AreaNumber at 0.
                        this.m_iAreaNumber = int.Parse(areaNumberAttribute.AsString(), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch (System.FormatException)
                    {
                    }
                    catch (System.OverflowException)
                    {
                    }
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Accepts either another setting or a bare string id, so a collection can be sorted and
        /// searched by id alone. Both branches ignore case, so 'Cell1' and 'CELL1' compare as equal
        /// (0).
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is StyleApplicationSetting)
            {
                return string.Compare(this.m_strId, (obj as StyleApplicationSetting).m_strId, true, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (obj.GetType() == typeof(System.String))
            {
                return string.Compare(this.m_strId, (System.String)obj, true, System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                // Any other argument type is rejected rather than ordered.
                throw new ExtGUILibraryException("StyleApplicationSetting::CompateTo()", "The object type '%1' is not supported!", obj.GetType().ToString());
            }
        }

        #endregion // of Public Methods

        #region Public Properties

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

        #endregion // of Public Properties
    }

    #endregion // of StyleApplicationSetting
}
