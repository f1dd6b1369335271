using System;

namespace GUILibraryInterfaces.DataObjects.ExtPSTreeView
{
    /// <summary>
    /// Area Changed event arguments
    /// </summary>
    [Serializable]
    public sealed class AreaChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="area">Changed area</param>
        public AreaChangedEventArgs(NodeArea area)
        {
            Area = area;
        }

        /// <summary>
        /// Gets the changed area
        /// </summary>
        public NodeArea Area { get; private set; }                
    }
}
