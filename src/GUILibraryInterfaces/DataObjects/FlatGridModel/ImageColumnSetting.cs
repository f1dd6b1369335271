using System;

namespace GUILibraryInterfaces.DataObjects.FlatGridModel
{
    /// <summary>
    /// A status column showing one image for a true value and another for a false one.
    /// </summary>
    [Serializable]
    public class ImageColumnSetting : ColumnSetting
    {
        public string StatusTrueImgPath { get; set; }

        public string StatusFalseImgPath { get; set; }
    }
}
