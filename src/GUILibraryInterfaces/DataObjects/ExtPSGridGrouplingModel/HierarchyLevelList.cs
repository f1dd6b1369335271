using System;
using System.Collections.Generic;

namespace GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel
{
    /// <summary>
    /// Class used to determine group levels
    /// A list of booleans, where each bool indicates the nature of the corresponding level (group or parameter)
    /// </summary>
    [Serializable]
    public sealed class HierarchyLevelList : List<bool>
    {
        /// <summary>
        /// root level
        /// </summary>
        private int m_rootLevel;

        /// <summary>
        /// Initialize a new instance of the class <see cref="HierarchyLevelList"/>
        /// </summary>
        /// <param name="strRootLevelPath">the root level path</param>
        public HierarchyLevelList(string strRootLevelPath)
        {
            m_rootLevel = GetRelativeLevelFromPath(strRootLevelPath);
            this.Add(false);
        }

        /// <summary>
        /// Adds a level from its path
        /// </summary>
        /// <param name="strLevelPath">the level path</param>
        public void AddLevel(string strLevelPath)
        {
            AddLevel(strLevelPath, false);
        }

        /// <summary>
        /// Adds a level from its path
        /// </summary>
        /// <param name="strLevelPath">the level path</param>
        public void AddLevel(string strLevelPath,bool isParameter)
        {
            int nLevel = GetRelativeLevelFromPath(strLevelPath);
            if(isParameter)
            {
                nLevel--;
            }
            while(this.Count <= nLevel)
            {
                this.Add(false);
            }
            if(isParameter)
            {
                this[nLevel] = true;
            }
        }

        /// <summary>
        /// gets the absolute path of a parameter from its id and displayed parent's absolute path
        /// </summary>
        /// <param name="strParamId">the parameter identifier</param>
        /// <param name="strParentPath">the displayed parent's absolute path</param>
        /// <returns>the parameter's absolute path</returns>
        public static string _GetParameterAbsolutePath(string strParamId, string strParentPath)
        {
            return strParentPath + "|PRM#" + strParamId;
        }

        /// <summary>
        /// gets the absolute path of a configuration level from its id and displayed parent's absolute path
        /// </summary>
        /// <param name="strConfigId">the configuration identifier</param>
        /// <param name="strParentPath">the displayed parent's absolute path</param>
        /// <returns>the configuration level's absolute path</returns>
        public static string _GetConfigAbsolutePath(string strConfigId, string strParentPath)
        {
            return strParentPath + "|CFG#" + strConfigId;
        }

        /// <summary>
        /// gets the absolute path of a group level from its id and displayed parent's absolute path
        /// </summary>
        /// <param name="strGroupId">the group identifier</param>
        /// <param name="strParentPath">the displayed parent's absolute path</param>
        /// <returns>the group's absolute path</returns>
        public static string _GetGroupAbsolutePath(string strGroupId, string strParentPath)
        {
            return strParentPath + "|GRP#" + strGroupId;
        }

        public static bool _IsSubElementOf(string elementId, string parentId)
        {
            bool success = elementId.StartsWith(parentId);
            if(success && (elementId.Length > parentId.Length) && (elementId.Substring(parentId.Length, 1) != "|"))
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Checks if a level corresponding to a given path is the last lavel
        /// </summary>
        /// <param name="strLevelPath">the level path to check</param>
        /// <returns><c><value>true</value></c> if the level corresponding to the path is the last one, <c><value>false</value></c> otherwise</returns>
        public bool IsLastLevel(string strLevelPath)
        {
            bool bRes = false;
            int nLevel = GetRelativeLevelFromPath(strLevelPath);
            if (nLevel > 0 && nLevel == this.Count - 1)
            {
                bRes = true;
            }
            return bRes;
        }

        /// <summary>
        /// Checks if a level corresponding to a given path is the root level
        /// </summary>
        /// <param name="strLevelPath">the level path to check</param>
        /// <returns><c><value>true</value></c> if the level corresponding to the path is the root one, <c><value>false</value></c> otherwise</returns>
        public bool IsRootLevel(string strLevelPath)
        {
            return (GetRelativeLevelFromPath(strLevelPath) == 0);
        }

        /// <summary>
        /// Gets the relative level corresponding to a given path
        /// </summary>
        /// <param name="strLevelPath">the path of the level</param>
        /// <returns>the relative level related to the given path</returns>
        public int GetRelativeLevelFromPath(string strLevelPath)
        {
            string[] arrLevels = strLevelPath.Split(new string[]{"|"},StringSplitOptions.RemoveEmptyEntries);
            return arrLevels.Length - m_rootLevel;
        }
    }
}
