using System;

namespace GUILibraryInterfaces.DataObjects.FlatGridModel
{
    /// <summary>
    /// An item of the flat grid's context menu.
    /// </summary>
    [Serializable]
    public class ContextMenuItem : IMenuItem
    {
        public MenuElementType Type { get; set; }

        public string ItemText { get; set; }

        public string ItemImagePath { get; set; }
    }
}
