/*
 * Keeps panel data indexed two ways: a flat map from panel id to PanelData, and a map from UI
 * owner id to that owner's own id-to-PanelData map. Add, RemoveUIOwner, RemovePanelData and Clear
 * change both maps together, so a panel added through Add sits in its owner's map and in the flat
 * map at once. Lookups by panel id read the flat map and lookups by owner read the nested one.
 * Panel ids have to be unique across all owners, since the flat map rejects a repeated key.
 */
using System.Collections;
using System.Collections.Generic;

namespace GUIManager.Common
{
    public class DictionnaryPanels : IEnumerable
    {
        /// <summary>
        /// Flat index of every panel by id, across all owners; Keys, Values, the indexer and the
        /// enumerator all read this map.
        /// </summary>
        private readonly Dictionary<string, PanelData> panelsByIdsMap = new Dictionary<string, PanelData>();

        /// <summary>
        /// Owner id to that owner's panels; the inner maps hold the same PanelData objects as the
        /// flat map.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, PanelData>> panelsByIdsMapByUIOwner =
            new Dictionary<string, Dictionary<string, PanelData>>();

        #region properties
        public ICollection Keys
        {
            get { return panelsByIdsMap.Keys; }
        }
        public ICollection Values
        {
            get { return panelsByIdsMap.Values; }
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown panel id, whereas GetPanelData returns null
        /// instead.
        /// </summary>
        public object this[string key]
        {
            get { return panelsByIdsMap[key]; }
        }
        #endregion


        /// <summary>
        /// Tests UI owner ids, not panel ids, unlike Keys and the indexer.
        /// </summary>
        public bool ContainsKey(string key)
        {
            return panelsByIdsMapByUIOwner.ContainsKey(key);
        }

        /// <summary>
        /// Returns the flat map itself rather than a copy, so changes made through it do not reach
        /// the owner maps.
        /// </summary>
        public Dictionary<string, PanelData> GetPanelIdsList()
        {
            return panelsByIdsMap;
        }

        /// <summary>
        /// Registers a new owner and copies its panels into the flat map; the public Add only
        /// passes an empty map here, so the loop adds nothing on that path.
        /// </summary>
        private void Add(string uiOwner, Dictionary<string, PanelData> panelsList)
        {
            panelsByIdsMapByUIOwner.Add(uiOwner, panelsList);

            foreach (KeyValuePair<string, PanelData> kvp in panelsList)
            {
                panelsByIdsMap.Add(kvp.Key, kvp.Value);
            }
        }

        public Dictionary<string, Dictionary<string, PanelData>> GetUIOwnersList()
        {
            return panelsByIdsMapByUIOwner;
        }

        /// <summary>
        /// Example: Add("a", panel with Id "p1") creates owner "a" and puts p1 in both maps; a
        /// later Add("b", another panel with Id "p1") throws ArgumentException from Dictionary.Add.
        /// </summary>
        public void Add(string uiOwnerId, PanelData panelData)
        {
            if (!panelsByIdsMapByUIOwner.ContainsKey(uiOwnerId))
            {
                Dictionary<string, PanelData> panelList = new Dictionary<string, PanelData>();
                Add(uiOwnerId, panelList);
            }

            panelsByIdsMapByUIOwner[uiOwnerId].Add(panelData.Id, panelData);

            panelsByIdsMap.Add(panelData.Id, panelData);
        }

        public void Clear()
        {
            panelsByIdsMapByUIOwner.Clear();
            panelsByIdsMap.Clear();
        }

        /// <summary>
        /// Returns the owner's map as stored, or null for an unknown owner.
        /// </summary>
        public Dictionary<string, PanelData> GetPanelsByUIOwner(string uiOwner)
        {
            Dictionary<string, PanelData> panelList = null;

            if (panelsByIdsMapByUIOwner.ContainsKey(uiOwner))
            {
                panelList = panelsByIdsMapByUIOwner[uiOwner];
            }

            return panelList;
        }

        /// <summary>
        /// Unknown owners are ignored; each of the owner's panel ids is dropped from the flat map
        /// before the owner's map is cleared and removed.
        /// </summary>
        public void RemoveUIOwner(string uiOwner)
        {
            if (panelsByIdsMapByUIOwner.ContainsKey(uiOwner))
            {
                foreach (KeyValuePair<string, PanelData> kvp in panelsByIdsMapByUIOwner[uiOwner])
                {
                    panelsByIdsMap.Remove(kvp.Key);
                }

                panelsByIdsMapByUIOwner[uiOwner].Clear();
                panelsByIdsMapByUIOwner.Remove(uiOwner);
            }
        }

        public PanelData GetPanelData(string panelId)
        {
            PanelData panelData = null;

            if (panelsByIdsMap.ContainsKey(panelId))
            {
                panelData = panelsByIdsMap[panelId];
            }
            return panelData;
        }

        /// <summary>
        /// Returns false when the id is absent from the flat map; otherwise it is removed there and
        /// from every owner map, because the panel does not record which owner it belongs to.
        /// </summary>
        public bool RemovePanelData(string panelId)
        {
            bool ret = false;

            if (panelsByIdsMap.ContainsKey(panelId))
            {
                panelsByIdsMap.Remove(panelId);
                foreach (Dictionary<string, PanelData> panels in panelsByIdsMapByUIOwner.Values)
                {
                    panels.Remove(panelId);
                }
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Returns null if either the owner or the id under that owner is missing.
        /// </summary>
        public PanelData GetPanelData(string uiOwner, string id)
        {
            PanelData panelData = null;

            if (panelsByIdsMapByUIOwner.ContainsKey(uiOwner) && GetPanelsByUIOwner(uiOwner).ContainsKey(id))
            {
                panelData = (GetPanelsByUIOwner(uiOwner))[id];
            }

            return panelData;
        }

        #region IEnumerable Members

        /// <summary>
        /// Yields KeyValuePair&lt;string, PanelData&gt; items from the flat map, typed as object.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return panelsByIdsMap.GetEnumerator();
        }

        #endregion
    }
}
