/*
 * Image layout choices; NotSet, being zero, is the default of any field.
 */
using System;

namespace GUILibraryInterfaces.DataObjects.FlatGridModel
{
    [Serializable]
    public enum ImageLayout
    {
        NotSet, Normal, Stretch, Zoom
    }
}
