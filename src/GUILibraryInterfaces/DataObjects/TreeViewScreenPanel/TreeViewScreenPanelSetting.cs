/*
 * Bundles the dictionaries that describe a tree view screen panel: tabs, filters, links, styles,
 * structure nodes, which representations each entry allows, and the representations themselves.
 * FunctionalPropertyData holds one of these for a device or device module.
 */
using System;
using System.Collections.Generic;
using GUILibraryInterfaces.DataObjects.ExtPSTreeView;
using FilterSetting = ExtGUILibrary.Panels.TreeViewScreenPanelSettings.FilterSetting;

namespace GUILibraryInterfaces.DataObjects.TreeViewScreenPanel
{
    /// <summary>
    /// Configuration of a tree view screen panel, as the business side sends it to the HMI side.
    /// </summary>
    [Serializable]
    public class TreeViewScreenPanelSetting
    {
        /// <summary>
        /// Each dictionary here is a settable property with no initial value, so it stays null
        /// until assigned.
        /// </summary>
        public IDictionary<string, TabSetting> TabSettings { get; set; }

        public IDictionary<string, IList<FilterSetting>> FilterSettings { get; set; }

        public IDictionary<string, LinkSetting> LinksSettings { get; set; }

        public IDictionary<string, StylesSetting> TreeViewStylesSettings { get; set; }

        public IDictionary<string, IList<TreeViewStructureNode>> TreeViewStructureTabLinks { get; set; }

        public IDictionary<string, IList<string>> NodesRepresentationAvailabilities { get; set; }

        public IDictionary<string, RepresentationSetting> RepresentationsSettings { get; set; }
    }
}
