/*
 * Grid selection modes; CellSelect is zero and therefore the default value.
 */
using System;

namespace GUILibraryInterfaces.DataObjects.FlatGridModel
{
    [Serializable]
    public enum SelectionMode
    {
        CellSelect, FullRowSelect
    }
}
