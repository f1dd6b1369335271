using System;
namespace CommonFmkBusinessLib.ExtPSGridGrouping.Model.Style
{
    /// <summary>
    /// Arguments describing the fact a readonly has changed.
    /// </summary>
    public sealed class ReadOnlyChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <c>ReadOnlyChangedEventArgs</c> class.
        /// </summary>
        /// <param name="bReadOnly">true if readonly, false otherwise.</param>
        public ReadOnlyChangedEventArgs(bool bReadOnly)
        {
            IsReadOnly = bReadOnly;
        }

        /// <summary>
        /// Get the current readonly.
        /// true - readonly.
        /// false otherwise.
        /// </summary>
        public bool IsReadOnly
        {
            get;
            private set;
        }
    }
}
