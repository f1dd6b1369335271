/*
 * Lists automatic sizing modes for grid columns; NotSet is first, so it is the default.
 */
using System;

namespace GUILibraryInterfaces.DataObjects.FlatGridModel
{
    [Serializable]
    public enum AutoSizeMode
    {
        NotSet, None, ColumnHeader, AllCellsExceptHeader, AllCells, DisplayedCellsExceptHeader, DisplayedCells, Fill
    }
}
