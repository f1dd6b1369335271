/*
 * Holds the style settings of one group bar node type in the grid, read once from a group bar
 * parameter and the shared table of style applications. The constructor keeps the GroupBarStyle
 * applications whose GroupBarId equals this Id, keyed by StyleElementValue, then reads the
 * optional node type, linked attribute and style element attributes. Absent attributes leave empty
 * strings or the enum default, while a bad StyleElementType makes construction throw. CompareTo
 * orders group bars by node type id without regard to case, and also accepts a plain string, so a
 * list of group bars can be searched by node type id.
 */
using System;
using System.Collections.Generic;

using GUILibraryInterfaces.DataObjects;
using GUILibraryInterfaces.DataObjects.Common;
using GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel;

using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;

namespace CommonFmkBusinessLib.ExtPSGridGrouping.Model.Style
{
    /// <summary>
    /// GroupBar 'Information' of each node in ExtendedPsGrid control.
    /// </summary>
    public sealed class GroupBarSetting : IComparable
    {
        #region Data members

        private string m_strId = string.Empty;
        private string m_strNodeTypeId = string.Empty;
        private string m_strLinkedAttributeName = string.Empty;
        private string m_strStyleElementName = string.Empty;
        private eElementType m_eStyleElementType;
        /// <summary>
        /// Maps each StyleElementValue to the style drawn for that value; created in the
        /// constructor, so it is never null afterwards.
        /// </summary>
        private Dictionary<string /*StyleElementValue*/, StyleDefinitionSetting> m_ElementValueStyleDict = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Both arguments are dereferenced without checks and must be non-null.
        /// </summary>
        public GroupBarSetting(IParameter groupBarParam, Dictionary<string, StyleApplicationSetting> styleAppSettingDict)
        {
            m_strId = groupBarParam.Id;

            m_ElementValueStyleDict = new Dictionary<string, StyleDefinitionSetting>();
            foreach (StyleApplicationSetting elementStyle in styleAppSettingDict.Values)
            {
                if (eStyleApplicationType.GroupBarStyle.Equals(elementStyle.Type)
                    && m_strId == elementStyle.GroupBarId)
                {
                    // Removing first lets a later entry with the same StyleElementValue replace an
                    // earlier one instead of Add throwing ArgumentException.
                    if (m_ElementValueStyleDict.ContainsKey(elementStyle.StyleElementValue))
                    {
                        m_ElementValueStyleDict.Remove(elementStyle.StyleElementValue);
                    }
                    m_ElementValueStyleDict.Add(elementStyle.StyleElementValue, elementStyle.Style);
                }
            }

            IExtendedAttribute attrib = null;

            attrib = groupBarParam.GetAttribute("NodeTypeId");
            if (attrib != null)
            {
                m_strNodeTypeId = attrib.AsString();
            }

            attrib = groupBarParam.GetAttribute("LinkedAttributeName");
            if (attrib != null)
            {
                m_strLinkedAttributeName = attrib.AsString();
            }

            attrib = groupBarParam.GetAttribute("StyleElementType");
            if (attrib != null)
            {
                // Throws ExtGUILibraryException when the text is not an eElementType name, which
                // aborts the constructor.
                m_eStyleElementType = ElementType.Parse(attrib);
            }

            // StyleElementName takes priority; StylePropertyName is only a fallback when
            // StyleElementName is absent.
            attrib = groupBarParam.GetAttribute("StyleElementName");
            if (attrib != null)
            {
                m_strStyleElementName = attrib.AsString();
            }
            else
            {
                attrib = groupBarParam.GetAttribute("StylePropertyName");
                if (attrib != null)
                {
                    m_strStyleElementName = attrib.AsString();
                }
            }
        }
        #endregion

        #region IComparable Members

        public int CompareTo(object obj)
        {
            int iRes = 0;
            if (obj is GroupBarSetting)
            {
                // Case-insensitive comparison with the invariant culture, so node type ids
                // "Folder" and "FOLDER" compare equal.
                iRes = String.Compare(m_strNodeTypeId, (obj as GroupBarSetting).m_strNodeTypeId, true, System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                // A string argument is compared the same way, so a node type id can be matched
                // directly against a GroupBarSetting; any other type throws
                // ExtGUILibraryException.
                if (obj.GetType() == typeof(string))
                {
                    iRes = String.Compare(m_strNodeTypeId, (string)obj, true, System.Globalization.CultureInfo.InvariantCulture);
                }
                else throw new ExtGUILibraryException("GroupBarSetting::CompateTo()", "The object type '%1' is not supported!", obj.GetType().ToString());
            }
            return iRes;
        }
        #endregion
        #region Properties

        public string Id { get { return m_strId; } }
        public string NodeTypeId { get { return m_strNodeTypeId; } }
        public string LinkedAttributeName { get { return m_strLinkedAttributeName; } }
        public string StyleElementName { get { return m_strStyleElementName; } }
        public eElementType StyleElementType { get { return m_eStyleElementType; } }
        /// <summary>
        /// Obtiene la colección de "Estilos" del nodo que se aplican a cada valor.
        /// </summary>
        public Dictionary<string /*StyleElementValue*/, StyleDefinitionSetting> ElementValueStyleDictionary { get { return m_ElementValueStyleDict; } }
        #endregion
    }
}
