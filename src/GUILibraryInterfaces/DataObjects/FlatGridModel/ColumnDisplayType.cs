/*
 * Lists how a grid column displays its cells; the second-row names alias the first four values.
 */
using System;

namespace GUILibraryInterfaces.DataObjects.FlatGridModel
{
    [Serializable]
    public enum ColumnDisplayType
    {
        Bitmap, Text, Boolean, Command,
        StatusImage = Bitmap, TextBox = Text, CheckBox = Boolean, Button = Command
    }
}
