using System;
using System.Collections.Generic;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping
{
	/// <summary>
	/// Used to record the level list of a multinode element.
	/// The visual level is flat from the root level.
	///        root \ n1 \ n2 \ n3 
	///     This represents a flat level from n1 to n3
	///     (-----level 1--------
	/// </summary>
	sealed class HierarchyLevelList : List<bool>
	{
		/// <summary>the root level relative to the absolute full level path.</summary>
		int m_rootLevel;

		///<summary>A class enabling to store and manage the levels of node element.</summary>
		///<param name="strRootLevelPath">Absolute root level path.</param>
		public HierarchyLevelList(string strRootLevelPath)
		{
			m_rootLevel = GetRelativeLevelFromPath(strRootLevelPath);
			Add(false);
		}

		///<summary>Add a new level</summary>
		///<param name="strLevelPath">The Absolute path of the new level to add.</param>
		///<remarks>Obtain with NodeElementCollection.SelectedElementPath</remarks>
		public void AddLevel(string strLevelPath)
		{
			AddLevel(strLevelPath, false);
		}

		///<summary>Add a new level</summary>
		///<param name="strLevelPath">The Absolute path of the new level to add.</param>
		///<param name="isParameter">If the added level is a parameter, it will have a lower level than a group</param>
		///<remarks>Obtain with NodeElementCollection.SelectedElementPath</remarks>
		public void AddLevel(string strLevelPath, bool isParameter)
		{
			int iLevel = GetRelativeLevelFromPath(strLevelPath);
			if (isParameter)
			{
				iLevel--;
			}
			while (Count <= iLevel)
			{
				this.Add(false);
			}
			if (isParameter)
			{
				this[iLevel] = true;
			}
		}

		///<summary>Node id to absolute path.</summary>
		///<param name="strParamId">The relative parameter id.</param>
		///<param name="strParentPath">The absolute path of the parent where to add this id.</param>
		public static string _GetParameterAbsolutePath(string strParamId, string strParentPath)
		{
			return strParentPath + "|PRM#" + strParamId;
		}
		///<summary>Node id to absolute path.</summary>
		///<param name="strConfigId">The relative configuration id.</param>
		///<param name="strParentPath">The absolute path of the parent where to add this id.</param>
		public static string _GetConfigAbsolutePath(string strConfigId, string strParentPath)
		{
			return strParentPath + "|CFG#" + strConfigId;
		}
		///<summary>Node id to absolute path.</summary>
		///<param name="strGroupId">The relative group id.</param>
		///<param name="strParentPath">The absolute path of the parent where to add this id.</param>
		public static string _GetGroupAbsolutePath(string strGroupId, string strParentPath)
		{
			return strParentPath + "|GRP#" + strGroupId;
		}
		///<summary>Test if the given 'elementId' is under the control of 'parentId'</summary>
		///<param name="elementId">The absolute path of a node, might be the path of any parameter, group or configuration</param>
		///<param name="parentId">The absolute path of a element, might be the path of a parameter or group</param>
		public static bool _IsSubElementOf(string elementId, string parentId)
		{
			bool bIsSubElement = elementId.StartsWith(parentId);
			if (bIsSubElement && elementId.Length > parentId.Length
				&& elementId.Substring(parentId.Length, 1) != "|")
				bIsSubElement = false;
			return bIsSubElement;
		}

		///<summary>Test if the given absolute level path is the last one of the list</summary>
		///<returns>True if the last level, false in other cases.</returns>
		public bool IsLastLevel(string strLevelPath)
		{
			bool bIsLast = false;
			int iRelativeLevel = GetRelativeLevelFromPath(strLevelPath);

			if (iRelativeLevel > 0 && iRelativeLevel == this.Count - 1)
			{
				bIsLast = true;
			}
			return bIsLast;
		}

		///<summary>Test if the given absolute level path is the root level</summary>
		///<returns>True if the root level, false in other cases.</returns>
		public bool IsRootLevel(string strLevelPath)
		{
			return (GetRelativeLevelFromPath(strLevelPath) == 0);
		}

		///<summary>
		///Return the level of the given absolute path relative to the root level.
		///</summary>
		///<param name="strLevelPath">The absolute path of a group or parameter.</param>
		public int GetRelativeLevelFromPath(string strLevelPath)
		{
			string[] tabIds = strLevelPath.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
			return tabIds.Length - m_rootLevel;
		}
	}
}
