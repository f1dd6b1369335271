/*
 * Three-state setting rather than bool, so NotSet exists and is the default.
 */
using System;

namespace GUILibraryInterfaces.DataObjects.FlatGridModel
{
    [Serializable]
    public enum Resizable
    {
        NotSet, True, False
    }
}
