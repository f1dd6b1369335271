/*
 * Adds a string indexer to a serializable list of column settings that finds an entry by its Id.
 */
using System;
using System.Collections.Generic;

namespace GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel
{
    [Serializable]
    public class ListOfColumnSettingsInfo : List<ColumnSettingsInfo>
    {
        /// <summary>
        /// Gets the column settings by id
        /// </summary>
        public ColumnSettingsInfo this[string columnId]
        {
            get
            {
                ColumnSettingsInfo columnSettingsInfo = null;
                foreach (ColumnSettingsInfo currentInfo in this)
                {
                    if (currentInfo.Id == columnId)
                    {
                        columnSettingsInfo = currentInfo;
                        break;
                    }
                }
                // Returns null when no entry matches, including on an empty list; the break makes
                // the first match win when Ids repeat.
                return columnSettingsInfo;
            }
        }
    }
}
