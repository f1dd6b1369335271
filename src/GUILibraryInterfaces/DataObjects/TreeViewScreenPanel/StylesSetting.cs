/*
 * Holds the styles of one tree view tab in two dictionaries: style definitions, and the
 * applications that place styles on columns, group bars or node areas. A StyleApplicationSetting
 * carries its StyleDefinitionSetting in its Style property.
 */
using System;
using System.Collections.Generic;
using GUILibraryInterfaces.DataObjects.Common;

namespace GUILibraryInterfaces.DataObjects.TreeViewScreenPanel
{
    /// <summary>
    /// Style definitions and style applications of a tree view tab.
    /// </summary>
    [Serializable]
    public class StylesSetting
    {
        private readonly Dictionary<string, StyleDefinitionSetting> m_styleDefinitionSettings
            = new Dictionary<string, StyleDefinitionSetting>();

        private readonly Dictionary<string, StyleApplicationSetting> m_styleApplicationSettings
            = new Dictionary<string, StyleApplicationSetting>();

        /// <summary>
        /// There is no setter and the dictionary is created with the object, so it is never null
        /// and callers fill it in place.
        /// </summary>
        public Dictionary<string, StyleDefinitionSetting> DefinitionSettings
        {
            get { return m_styleDefinitionSettings; }
        }

        public Dictionary<string, StyleApplicationSetting> ApplicationSettings
        {
            get { return m_styleApplicationSettings; }
        }
    }
}
