/*
 * Keeps every ScreenData in two indexes at once: a flat map from screen id to ScreenData, and a
 * map from UI owner id to that owner's own id-to-ScreenData map. Add, Remove and the owner-wide
 * removals update both indexes together, so a screen found under an owner is also found by id
 * alone. The removal methods that take panels down also release each screen and destroy and
 * dispose its panel before dropping the entries. Enumeration, Keys, Values and the indexer read
 * only the flat map.
 */
using System.Collections.Generic;
using System.Collections;
using HMIManager;

namespace HMIManager
{
	public class DictionnaryScreens : IEnumerable
	{
		// Key=Id & Value=ScreenData
		private Dictionary<string, ScreenData> screensByIdsMap = new Dictionary<string, ScreenData>();

		// Key=OwnerId & Value=ScreenData[]
		private readonly Dictionary<string, Dictionary<string, ScreenData >> screensByIdsMapByUIOwner = new Dictionary<string, Dictionary<string, ScreenData >>();

		public ICollection Keys
		{
			get
			{
				return screensByIdsMap.Keys;
			}
		}

		public ICollection Values
		{
			get
			{
				return screensByIdsMap.Values;
			}
		}

		public object this[string key]
		{
			get
			{
				return screensByIdsMap[key];
			}
		}

		/// <summary>
		/// Tests owner ids, not screen ids, unlike the indexer and GetScreenData(string).
		/// </summary>
		public bool ContainsKey(string key)
		{
			return screensByIdsMapByUIOwner.ContainsKey(key);
		}

		public Dictionary<string, ScreenData> GetScreenIdsList()
		{
			return screensByIdsMap;
		}

		/// <summary>
		/// Registers an owner with its screens: Add throws if the owner id is already present. The
		/// flat map is then rebuilt as a new dictionary and the given screens are appended, so a
		/// map returned earlier by GetScreenIdsList is no longer the one being updated. Its only
		/// caller passes an empty list.
		/// </summary>
		private void Add(string uiOwner, Dictionary<string, ScreenData> screensList)
		{
			screensByIdsMapByUIOwner.Add(uiOwner, screensList);
			Dictionary<string, ScreenData > copiedScreenList = new Dictionary<string, ScreenData >(screensByIdsMap);

			screensByIdsMap.Clear();
			screensByIdsMap = new Dictionary<string, ScreenData>(copiedScreenList);
			foreach (KeyValuePair < string, ScreenData> keyValuePair in screensList)
			{
				screensByIdsMap.Add(keyValuePair.Key, keyValuePair.Value);
			}
		}

		public Dictionary <string, Dictionary<string, ScreenData >> GetUIOwnersList()
		{
			return screensByIdsMapByUIOwner;
		}

		public void Add(string uiOwnerId, ScreenData screenData)
		{
			if (!screensByIdsMapByUIOwner.ContainsKey(uiOwnerId))
			{
				Dictionary<string, ScreenData > screensList = new Dictionary<string, ScreenData >();

				Add(uiOwnerId, screensList);
			}

			// Screen ids must be unique across all owners, because the flat map throws
			// ArgumentException on an id already added under any owner.
			screensByIdsMapByUIOwner[uiOwnerId].Add(screenData.Id, screenData);
			screensByIdsMap.Add(screenData.Id, screenData);
		}

		public void Remove(string uiOwnerId, string panelId)
		{
			if(screensByIdsMapByUIOwner.ContainsKey(uiOwnerId))
			{
				if (screensByIdsMapByUIOwner[uiOwnerId].ContainsKey(panelId))
				{
					screensByIdsMapByUIOwner[uiOwnerId].Remove(panelId);
				}
				// The flat entry is dropped even when the id was not listed under this owner, as
				// long as the owner exists.
				if(screensByIdsMap.ContainsKey(panelId))
				{
					screensByIdsMap.Remove(panelId);
				}
			}
		}

		public void Clear()
		{
			screensByIdsMapByUIOwner.Clear();
			screensByIdsMap.Clear();
		}

		/// <summary>
		/// Returns the live inner map, so edits made through it do not reach the flat index;
		/// returns null for an unknown owner.
		/// </summary>
		public Dictionary<string, ScreenData> GetScreensByUIOwner(string uiOwner)
		{
			Dictionary<string, ScreenData > screensList = null;

			if (screensByIdsMapByUIOwner.ContainsKey(uiOwner))
			{
				screensList = screensByIdsMapByUIOwner[uiOwner];
			}

			return screensList;
		}

		public void RemoveUIOwner(string uiOwner)
		{
			if (screensByIdsMapByUIOwner.ContainsKey(uiOwner))
			{
				// Each screen is released and its panel destroyed, disposed and unset. Only the
				// flat map is edited inside the loop, since the owner's map is being enumerated.
				foreach(KeyValuePair < string, ScreenData > screenParameter in screensByIdsMapByUIOwner[uiOwner])
				{
					if (screenParameter.Value != null)
					{
						screenParameter.Value.Release();
						
						if (screenParameter.Value.Panel != null)
						{
							screenParameter.Value.Panel.DestroyLayout();
							screenParameter.Value.Panel.Dispose();
							screenParameter.Value.Panel = null;
						}
					}

					if (screensByIdsMap.ContainsKey(screenParameter.Key))
					{
						screensByIdsMap.Remove(screenParameter.Key);
					}
				}
			}

			if(screensByIdsMapByUIOwner.ContainsKey(uiOwner))
			{
				screensByIdsMapByUIOwner[uiOwner].Clear();
				screensByIdsMapByUIOwner.Remove(uiOwner);
			}
		}

		public void RemoveScreenDataPanel(string uiOwnerId, string panelId)
		{
			if(screensByIdsMapByUIOwner.ContainsKey(uiOwnerId))
			{
				Dictionary<string, ScreenData > screensList = screensByIdsMapByUIOwner[uiOwnerId];
				bool	found = false;

				foreach(KeyValuePair < string, ScreenData > screenParameter in screensList)
				{
					if (screenParameter.Key == panelId)
					{
						if (screenParameter.Value != null)
						{
							screenParameter.Value.Release();

							if (screenParameter.Value.Panel != null)
							{
								screenParameter.Value.Panel.DestroyLayout();
								screenParameter.Value.Panel.Dispose();
								screenParameter.Value.Panel = null;
							}
						}
						found = true;
						// Leaving the loop before calling Remove matters, because removing from
						// screensList while enumerating it would invalidate the enumerator.
						break;
					}
				}

				if (found == true)
				{
					Remove(uiOwnerId, panelId);
				}
			}
		}

		public ScreenData GetScreenData(string screenId)
		{
			ScreenData screenData = null;

			if (screensByIdsMap.ContainsKey(screenId))
			{
				screenData = screensByIdsMap[screenId];
			}

			return screenData;
		}

		public ScreenData GetScreenData(string uiOwner, string id)
		{
			ScreenData screenData = null;

			if(screensByIdsMapByUIOwner.ContainsKey(uiOwner))
			{
				if (GetScreensByUIOwner(uiOwner).ContainsKey(id))
				{
					screenData = GetScreensByUIOwner(uiOwner)[id];
				}
			}

			return screenData;
		}

		#region IEnumerable Members

		/// <summary>
		/// Each item is a boxed KeyValuePair&lt;string, ScreenData&gt; from the flat map.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return screensByIdsMap.GetEnumerator();
		}

		#endregion
	}
}
