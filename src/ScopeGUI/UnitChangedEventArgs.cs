using System;

namespace ScopeGUI
{
    /// <summary>
    /// Unit Change event argument
    /// </summary>
    public class UnitChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UnitChangedEventArgs(string deviceName, string path, string unit)
        {
            this.DeviceName = deviceName;
            this.Path = path;
            this.Unit = unit;
        }

        /// <summary>
        /// the parameter's device
        /// </summary>
        public string DeviceName { get; private set; }

        /// <summary>
        /// the path, this uniquely identify the parameter
        /// </summary>
        public string Path { get; private set; }

        /// <summary>
        /// gives the parameter unit
        /// </summary>
        public string Unit { get; private set; }
    }
    
}
