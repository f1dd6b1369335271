using System;

namespace GUILibraryInterfaces.DataObjects.TreeViewScreenPanel
{
    /// <summary>
    /// Tab of a tree view screen panel, as the business side sends it to the HMI side.
    /// </summary>
    [Serializable]
    public class TabSetting
    {
        public string Id { get; set; }                      // identifier of this tab

        public string LabelAttrValue { get; set; }          // label of this tab

        public string TooltipAttrValue { get; set; }        // tooltip of this tab

        public ushort Order { get; set; }                   // the order of this tab

        public string TreeViewBackgroundImage { get; set; } // background image of the tree view

        public bool DefaultSelected { get; set; }           // is it selected by default
    }
}
