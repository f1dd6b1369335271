/*
 * Builds the settings of one group bar from a parameter and the shared table of style
 * applications, then exposes them read-only. The constructor takes the parameter's id, keeps only
 * the group-bar style applications that carry that id, and keys their styles by element value. It
 * then reads optional attributes, leaving an empty string or the enum default wherever one is
 * absent. Instances sort by node type id, compared case-insensitively, and can also be compared
 * directly with a plain string.
 */
using System;
using System.Collections.Generic;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Attributes;
using ExtGUILibrary.Common;
using GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel;
using StyleDefinitionSetting = CommonFmkBusinessLib.ExtPSGridGrouping.Model.Style.StyleDefinitionSetting;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridSetting
{
    public sealed class GroupBarSetting
        : IComparable
    {
        private string m_strId = String.Empty;
        private string m_strNodeTypeId = String.Empty;
        private string m_strLinkedAttributeName = String.Empty;
        private string m_strStyleElementName = String.Empty;
        private eElementType m_eStyleElementType;
        /// <summary>
        /// Maps a style element value to the style applied to it; it is filled only in the
        /// constructor.
        /// </summary>
        private Dictionary<string, StyleDefinitionSetting> m_ElementValueStyleDict;

        public GroupBarSetting(
            IParameter groupBarParam,
            Dictionary<string, StyleApplicationSetting> styleAppSettingDict)
        {
            //
            // Retrieves the identifier.
            //
            m_strId = groupBarParam.Id;
            //
            // Loads all element values AND corresponding style
            //
            m_ElementValueStyleDict = new Dictionary<string, StyleDefinitionSetting>();
            foreach (StyleApplicationSetting styleAppSetting in styleAppSettingDict.Values)
            {
                // Skips applications of any other type, and group-bar applications that belong to
                // a different group bar id.
                if (styleAppSetting.Type == StyleApplicationSetting.eStyleApplicationType.GroupBarStyleApplication &&
                    styleAppSetting.GroupBarId == m_strId)
                {
                    //
                    // Tries to remove the key before re-adding it.
                    //
                    if (m_ElementValueStyleDict.ContainsKey(styleAppSetting.StyleElementValue))
                    {
                        // When two applications share an element value, the one enumerated last
                        // wins; without this removal, Add would throw ArgumentException on the
                        // duplicate key.
                        m_ElementValueStyleDict.Remove(styleAppSetting.StyleElementValue);
                    }

                    m_ElementValueStyleDict.Add(styleAppSetting.StyleElementValue, styleAppSetting.Style);
                }
            }
            //
            // Retrieves the node type identifier.
            //
            IExtendedAttribute nodeTypeIdAttrib = groupBarParam.GetAttribute("NodeTypeId");
            // A missing NodeTypeId leaves the empty string, which then sorts before any non-empty
            // node type id in CompareTo.
            if (nodeTypeIdAttrib != null) { m_strNodeTypeId = nodeTypeIdAttrib.AsString(); }
            //
            // Retrieves the linked attribute name.
            //
            IExtendedAttribute linkedAttribNameAttrib = groupBarParam.GetAttribute("LinkedAttributeName");
            if (linkedAttribNameAttrib != null) { m_strLinkedAttributeName = linkedAttribNameAttrib.AsString(); }
            //
            // Retrieves the style element type.
            //
            IExtendedAttribute styleElementTypeAttrib = groupBarParam.GetAttribute("StyleElementType");
            if (styleElementTypeAttrib != null)
            {
                // When the attribute is absent, the field keeps the default value of eElementType.
                m_eStyleElementType = ElementType.Parse(styleElementTypeAttrib);
            }
            //
            // Retrieves the style element name (when this attribute is not present, we take into account the obsolete style property name).
            //
            IExtendedAttribute styleElementNameAttrib = groupBarParam.GetAttribute("StyleElementName");
            if (styleElementNameAttrib != null)
            {
                m_strStyleElementName = styleElementNameAttrib.AsString();
            }
            else
            {
                // Read only when StyleElementName is missing; if neither attribute exists, the
                // name stays empty.
                styleElementNameAttrib = groupBarParam.GetAttribute("StylePropertyName");
                if (styleElementNameAttrib != null) { m_strStyleElementName = styleElementNameAttrib.AsString(); }
            }
        }

        /// <summary>
        /// Orders by NodeTypeId using a case-insensitive, invariant-culture comparison, so "Node"
        /// and "NODE" compare as equal (0). A string argument is compared with the node type id
        /// directly. Any other argument type raises ExtGUILibraryException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is GroupBarSetting)
            {
                return String.Compare(m_strNodeTypeId, (obj as GroupBarSetting).m_strNodeTypeId, true, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (obj.GetType() == typeof(string))
            {
                return String.Compare(m_strNodeTypeId, (string)obj, true, System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                throw new ExtGUILibraryException(
                    "GroupBarSetting::CompateTo()",
                    "The object type '%1' is not supported!",
                    obj.GetType().ToString());
            }
        }

        #region ============ Properties ============

        public string Id
        {
            get { return m_strId; }
        }

        public string NodeTypeId
        {
            get { return m_strNodeTypeId; }
        }

        public string LinkedAttributeName
        {
            get { return m_strLinkedAttributeName; }
        }

        public string StyleElementName
        {
            get { return m_strStyleElementName; }
        }

        public eElementType StyleElementType
        {
            get { return m_eStyleElementType; }
        }

        /// <summary>
        /// Returns the internal dictionary itself rather than a copy, so changes made by a caller
        /// also change this setting.
        /// </summary>
        public Dictionary<string, StyleDefinitionSetting> ElementValueStyleDictionary
        {
            get { return m_ElementValueStyleDict; }
        }
        #endregion
    }
}
