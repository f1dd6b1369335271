using System;

namespace GUILibraryInterfaces.DataObjects.ExtPSTreeView
{
    /// <summary>
    /// Enum to describe the type of view of the area
    /// </summary>
    [Serializable]
    public enum AreaType
    {
        /// <summary>
        /// The type of the area will be a text only
        /// </summary>
        Text,
        /// <summary>
        /// The type of the area will be a picture only
        /// </summary>
        Bitmap,
        AreaTypeText = Text, Label = Text,
        AreaTypeBitmap = Bitmap, Image = Bitmap,
        None
    }

    /// <summary>
    /// Enum to describe the type of the zone of the <see cref="IArea"/>
    /// </summary>
    [Serializable]
    enum ZoneType
    {
        /// <summary>
        /// The type of the zone is the icon pictures
        /// </summary>
        LeftBitmap,
        /// <summary>
        /// The type of the zone is the status picture
        /// </summary>
        RightBitmap,
        /// <summary>
        /// The type of the zone is the text
        /// </summary>
        Label
   }
}
