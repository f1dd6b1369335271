using System.Collections.Generic;
using System.Data;
using GUILibraryInterfaces.DataObjects.Common;
using GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel
{
    /// <summary>Element of a node defined in a ExtendedGridTableManager .</summary>
    internal sealed class NodeElement
    {
        private DataRow m_dataRow;
        private Dictionary<string, StyleDefinitionSetting> m_ElementValueStyleDict;

        private string m_strName = string.Empty; // Name of this node element
        private string m_strId = string.Empty;  // Element value of this node element

        /// <summary>
        /// Initialization from the datarow associated with this node element
        /// </summary>
        /// <param name="dataRow"></param>
        /// <param name="nodeId"></param>
        /// <param name="groupBarSettingDict"></param>
        public NodeElement(DataRow dataRow, string nodeId, GroupBarInfoDictionary groupBarSettingDict)
        {
            if (dataRow != null)
            {
                this.m_strId = dataRow[Constants.TableIdentifiers.ITEMID_COLUMN].ToString();
                this.m_strName = dataRow[Constants.TableIdentifiers.NAME_COLUMN].ToString();
                m_dataRow = dataRow;
            }
        }

        /// <summary>Release the current node utilized resources.</summary>
        public void Release()
        {
        }
        ~NodeElement()
        {
            Release();
        }

        #region Public Properties and Indexers

        /// <summary>Get the identifier of this node element.</summary>
        public string Id { get { return m_strId; } }

        /// <summary>Get or set the name of this node element.</summary>
        public string Name { get { return m_strName; } set { m_strName = value; } }

        /// <summary>Store the style associated to this node element.</summary>
        public StyleDefinitionSetting Style
        {
            get
            {
                return null;
            }
        }

        /// <summary>Gets if this node element is hidden.
        /// This API always returns False.
        /// </summary>
        public bool HideNodeStatus
        {
            get
            {
                return false; 
            }
        }

        /// <summary>Gets or sets if this node's style is applied.</summary>
        public bool IsStyleApplied { get; set; }

        #endregion
    }
}
