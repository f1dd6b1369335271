using System;

namespace GUILibraryInterfaces.DataObjects.TreeViewScreenPanel
{
    /// <summary>
    /// Representation (a way of browsing a data source) of a tree view screen panel.
    /// </summary>
    [Serializable]
    public class RepresentationSetting
    {
        public RepresentationSetting(string reprIdentifier, string labelAttrValue, string bitmapFileNameAttrValue)
        {
            Id = reprIdentifier;
            LabelAttrValue = labelAttrValue;
            BitmapFileNameAttrValue = bitmapFileNameAttrValue;
        }

        public string Id { get; private set; }                      // identifier of this representation

        public string LabelAttrValue { get; private set; }          // label of this representation

        public string BitmapFileNameAttrValue { get; private set; } // icon file of this representation
    }
}
