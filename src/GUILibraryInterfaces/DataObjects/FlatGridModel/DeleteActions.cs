/*
 * Two choices for a delete operation; Delete is zero and so the default.
 */
using System;

namespace GUILibraryInterfaces.DataObjects.FlatGridModel
{
    [Serializable]
    public enum DeleteActions
    {
        Delete, Clear
    }
}
