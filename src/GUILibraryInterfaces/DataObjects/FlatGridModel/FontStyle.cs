/*
 * Values are powers of two, so bitwise OR combines styles without overlap.
 */
using System;

namespace GUILibraryInterfaces.DataObjects.FlatGridModel
{
    [Serializable]
    public enum FontStyle
    {
        Regular = 0, Bold = 1, Italic = 2, Underline = 4, Strikeout = 8
    }
}
