/*
 * Wraps a group or configuration element as one grid node and keeps its DataRow and listeners in
 * step with it. The constructor reads the element's "NodeType" attribute through Type and uses it
 * to pick a GroupBarSetting. That setting supplies the label attribute, the attribute that selects
 * a style, and a map from values to styles. The label text is written into the row's
 * "ExtPSGridGrouping_Name" column and rewritten whenever the label changes. Changes to a group's
 * content and to the hide attribute are raised again as node events, and Release removes the label
 * and group subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Data;

using ExtGUILibrary.Common;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridSetting;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.Dictionaries;

using ParametersManager.Valorizations;
using ParametersManager.Valorizations.ValueChanger;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Serializer;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping
{
    /// <summary>
    /// Element for the ExtPSGridControl. This element represents a group of parameters or a configuration of a 
    /// parameters' template.
    /// </summary>
    sealed class NodeElement
    {
        #region Event
        /// <summary>
        /// The node events pass the underlying element, not this NodeElement, so subscribers
        /// receive the IGroup or IConfiguration that changed.
        /// </summary>
        public delegate void NodeCleared(IElement node);
        public delegate void NodeHideStatusChanged(IElement node, IAttribute hiddenStatus);
        public delegate void NodeParameterAdded(IElement node, IParameter parameter);
        public delegate void NodeParameterRemoved(IElement node, IParameter parameter);
        public delegate void NodeSubNodeAdded(IElement node, IElement subNode);
        public delegate void NodeSubNodeRemoved(IElement node, IElement subNode);

        /// <summary>
        /// The parameter, sub-node and cleared events fire only for group elements, because group
        /// events are subscribed only when the element is an IGroup.
        /// </summary>
        public event NodeParameterAdded OnNodeParameterAdded;
        public event NodeParameterRemoved OnNodeParameterRemoved;
        public event NodeSubNodeAdded OnNodeSubNodeAdded;
        public event NodeSubNodeRemoved OnNodeSubNodeRemoved;
        public event NodeCleared OnNodeCleared;
        public event NodeHideStatusChanged OnNodeHideStatusChanged;
        #endregion

        #region Constructor
        /// <summary>
        /// Passing a null label makes the constructor take the label from the setting's
        /// LinkedAttributeName, when a setting matches.
        /// </summary>
        public NodeElement(DataRow dataRow, IElement elemNode, string nodeId, GroupBarDictionary groupBarSettingDict)
            : this(dataRow, elemNode, nodeId, groupBarSettingDict, null) { }

        #region Private fields
        private DataRow m_dataRow;
        private IElement m_elemNode;
        /// <summary>
        /// Starts as the element's Id and is replaced by the label text whenever a label attribute
        /// is found.
        /// </summary>
        private string m_strName = string.Empty;
        /// <summary>
        /// The id supplied by the caller, kept apart from the element's own Id that ElementId
        /// returns.
        /// </summary>
        private string m_strId = string.Empty;
        private IExtendedAttribute m_nameAttribute;
        private IAttribute m_hideNodeAttribute;
        /// <summary>
        /// Filled lazily by the Type getter and reused on later reads.
        /// </summary>
        private IExtendedAttribute m_nodeTypeAttribute;
        /// <summary>
        /// Its string value is the key looked up in m_ElementValueStyleDict to choose a Style.
        /// </summary>
        private IAttribute m_styleElement;
        /// <summary>
        /// Stays null unless a GroupBarSetting matched this node's type.
        /// </summary>
        private Dictionary<string, StyleDefinitionSetting> m_ElementValueStyleDict;
        #endregion

        public NodeElement(DataRow dataRow, IElement elemNode, string nodeId, GroupBarDictionary groupBarSettingDict, IExtendedAttribute nodeLabel)
        {
            // The same attribute name is looked up on both groups and configurations to find the
            // hide flag.
            string strGrpHideStatusName = "HideGroupStatus";

            m_dataRow = dataRow;
            m_elemNode = elemNode;

            m_strId = nodeId;
            if (elemNode != null)
                m_strName = elemNode.Id;
            m_nameAttribute = nodeLabel;
            // Settings are applied only when there is an element, a settings dictionary and an
            // entry for this node's Type. Otherwise only an explicit label can still set the name
            // below.
            if (elemNode != null && null != groupBarSettingDict && groupBarSettingDict.ContainsKey(this.Type))
            {
                GroupBarSetting grpSetting = groupBarSettingDict[this.Type];
                m_ElementValueStyleDict = grpSetting.ElementValueStyleDictionary;
                if (m_elemNode is IGroup)
                {
                    IGroup grpNode = m_elemNode as IGroup;
                    // An explicit label takes precedence over the linked attribute. The cast gives
                    // null when the linked attribute is not an IExtendedAttribute, and the node
                    // then has no label.
                    if (nodeLabel == null)
                    {
                        m_nameAttribute = grpNode.GetAttribute(grpSetting.LinkedAttributeName) as IExtendedAttribute;
                    }
                    m_hideNodeAttribute = grpNode.GetAttribute(strGrpHideStatusName);
                    // These subscriptions make the group hold references to this object until
                    // Release removes them.
                    grpNode.OnGroupCleared += new GroupCleared(OnGroupCleared);
                    grpNode.OnSubGroupAdded += new SubGroupAdded(OnSubGroupAdded);
                    grpNode.OnSubGroupRemoved += new SubGroupRemoved(OnSubGroupRemoved);
                    grpNode.OnParameterAdded += new ParameterAdded(OnParameterAdded);
                    grpNode.OnParameterRemoved += new ParameterRemoved(OnParameterRemoved);
                }
                else if (m_elemNode is IConfiguration)
                {
                    IConfiguration cfgNode = m_elemNode as IConfiguration;
                    if (nodeLabel == null)
                    {
                        m_nameAttribute = cfgNode.GetAttribute(grpSetting.LinkedAttributeName) as IExtendedAttribute;
                    }
                    m_hideNodeAttribute = cfgNode.GetAttribute(strGrpHideStatusName);
                }
                // The style element is resolved only when a label exists. For Property it is read
                // from a property of the label attribute, and for Attribute it is read from the
                // element itself.
                if (m_nameAttribute != null)
                {
                    if (grpSetting.StyleElementType == eElementType.Property)
                    {
                        m_styleElement = m_nameAttribute.GetProperty(grpSetting.StyleElementName);
                    }
                    else if (grpSetting.StyleElementType == eElementType.Attribute)
                    {
                        if (m_elemNode is IGroup)
                        {
                            IGroup grpNode = m_elemNode as IGroup;
                            m_styleElement = grpNode.GetAttribute(grpSetting.StyleElementName);
                        }
                        else if (m_elemNode is IConfiguration)
                        {
                            IConfiguration cfgNode = m_elemNode as IConfiguration;
                            m_styleElement = cfgNode.GetAttribute(grpSetting.StyleElementName);
                        }
                    }
                }
                if (null != m_hideNodeAttribute)
                {
                    // Hide flag changes are raised as OnNodeHideStatusChanged together with the
                    // element.
                    m_hideNodeAttribute.ValueChanged += new IAttributeValueChangedHandler(OnHideNodeAttribute_ValueChanged);
                }
            }
            #region Node Name
            // This also runs when no setting matched, as long as an explicit label was passed, so
            // Name and the row column can come from that label alone.
            if (m_nameAttribute != null)
            {
                m_strName = m_nameAttribute.AsString();
                if (m_dataRow != null)
                {
                    m_dataRow["ExtPSGridGrouping_Name"] = m_strName;
                }
                m_nameAttribute.ValueChanged += new IAttributeValueChangedHandler(m_nameAttribute_ValueChanged);
            }
            #endregion
        }

        ///<summary>Forces to release all objects</summary>
        public void Release()
        {
            // A new delegate compares equal to the subscribed one when target and method match, so
            // -= removes the handler added in the constructor.
            if (null != m_nameAttribute)
            {
                m_nameAttribute.ValueChanged -= new IAttributeValueChangedHandler(m_nameAttribute_ValueChanged);
            }
            if (null != m_elemNode && m_elemNode is IGroup)
            {
                IGroup grpNode = m_elemNode as IGroup;
                grpNode.OnGroupCleared -= new GroupCleared(OnGroupCleared);
                grpNode.OnSubGroupAdded -= new SubGroupAdded(OnSubGroupAdded);
                grpNode.OnSubGroupRemoved -= new SubGroupRemoved(OnSubGroupRemoved);
                grpNode.OnParameterAdded -= new ParameterAdded(OnParameterAdded);
                grpNode.OnParameterRemoved -= new ParameterRemoved(OnParameterRemoved);
            }
        }

        ///<summary>Exists to releases all objets.</summary>
        ~NodeElement()
        {
            //Liberer toute les ressources utilisé par l'objet
            Release();
        }
        #endregion
        #region callbacks
        /// <summary>Value changed of the name</summary>
        /// <param name="sender">Handler caller.</param>
        /// <param name="attribute">Changed attribute.</param>
        private void m_nameAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            // The name is refreshed only when a row exists. Without a row, Name keeps the text
            // read at construction.
            if (m_dataRow != null)
            {
                m_strName = attribute.AsString();
                m_dataRow["ExtPSGridGrouping_Name"] = m_strName;
            }
        }
        /// <summary>Parameter removed into the group.</summary>
        /// <param name="group">Group element.</param>
        /// <param name="parameter">Parameter sub element.</param>
        private void OnParameterRemoved(IGroup group, IParameter parameter)
        {
            // Forwards the group's notification only when the node event has subscribers, which
            // avoids invoking a null delegate.
            if (null != OnNodeParameterRemoved)
            {
                OnNodeParameterRemoved(group, parameter);
            }
        }
        /// <summary>Parameter added into the group.</summary>
        /// <param name="group">Group element.</param>
        /// <param name="parameter">Parameter sub element.</param>
        private void OnParameterAdded(IGroup group, IParameter parameter)
        {
            if (null != OnNodeParameterAdded)
            {
                OnNodeParameterAdded(group, parameter);
            }
        }
        ///<summary>Sub group removed into the group.</summary>
        ///<param name="group">Group element.</param>
        ///<param name="subGroup">Removed sub group.</param>
        private void OnSubGroupRemoved(IGroup group, IGroup subGroup)
        {
            // The sub-group is passed through as the sub-node argument, which is an IGroup typed
            // as IElement.
            if (null != OnNodeSubNodeRemoved)
            {
                OnNodeSubNodeRemoved(group, subGroup);
            }
        }
        ///<summary>Sub group added into the group.</summary>
        ///<param name="group">Group element.</param>
        ///<param name="subGroup">Added sub group.</param>
        private void OnSubGroupAdded(IGroup group, IGroup subGroup)
        {
            if (null != OnNodeSubNodeAdded)
            {
                OnNodeSubNodeAdded(group, subGroup);
            }
        }
        ///<summary>The group has been reset</summary>
        ///<param name="group">Group element.</param>
        private void OnGroupCleared(IGroup group)
        {
            // Reports the reset of the group's content through OnNodeCleared.
            if (null != OnNodeCleared)
            {
                OnNodeCleared(group);
            }
        }
        ///<summary>The attribute linked to the 'hidden group' hasn been changed</summary>
        ///<param name="sender">Handler caller.</param>
        ///<param name="attribute">Changed attribute.</param>
        private void OnHideNodeAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            if (null != OnNodeHideStatusChanged)
            {
                // Sends m_elemNode instead of sender, so subscribers see which element's hide flag
                // changed.
                OnNodeHideStatusChanged(m_elemNode, attribute);
            }
        }
        #endregion
        #region Properties
        public string Id
        {
            get { return m_strId; }
        }
        public string Name
        {
            get { return m_strName; }
        }
        public string ElementId
        {
            get
            {
                // Requires a non-null element. Unlike Name and Type, there is no fallback here.
                return m_elemNode.Id;
            }
        }
        public string Type
        {
            get
            {
                // Gives an empty string when there is no element or it has no "NodeType"
                // attribute. While the attribute is missing, every read tries the lookup again.
                string type = string.Empty;
                if ((null == m_nodeTypeAttribute) && (null != m_elemNode))
                {
                    if (m_elemNode is IGroup)
                    {
                        // Only groups and configurations are checked. Any other element kind
                        // leaves the type empty.
                        m_nodeTypeAttribute = ((IGroup)m_elemNode).GetAttribute("NodeType");
                    }
                    else if (m_elemNode is IConfiguration)
                    {
                        m_nodeTypeAttribute = ((IConfiguration)m_elemNode).GetAttribute("NodeType");
                    }
                }
                if (null != m_nodeTypeAttribute)
                {
                    type = m_nodeTypeAttribute.AsString();
                }
                return type;
            }
        }
        public StyleDefinitionSetting Style
        {
            get
            {
                // Gives null when no style element exists or its value has no entry. For example,
                // a value "Warning" returns the setting stored under "Warning", and an unmapped
                // value returns null.
                StyleDefinitionSetting style = null;
                string elemValue = null;

                if (null != this.m_styleElement)
                {
                    elemValue = this.m_styleElement.AsString();
                }

                // When no setting matched, the dictionary is null, but m_styleElement is then null
                // as well, so elemValue stays null and the short-circuit prevents the lookup.
                if (null != elemValue && m_ElementValueStyleDict.ContainsKey(elemValue))
                {
                    style = m_ElementValueStyleDict[elemValue];
                }

                return style;
            }
        }
        public bool HideNodeStatus
        {
            get
            {
                // A node with no hide attribute is treated as visible.
                bool bHideValue = false;
                if (null != m_hideNodeAttribute)
                {
                    bHideValue = m_hideNodeAttribute.AsBoolean();
                }
                return bHideValue;
            }
        }
        /// <summary>
        /// A flag with no logic here. It is only stored for callers to set and read.
        /// </summary>
        public bool IsStyleApplied
        {
            get;
            set;
        }
        #endregion
    }
}
