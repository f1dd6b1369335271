using System;

namespace GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel
{
    /// <summary>
    /// Trace messages constants
    /// </summary>
    public class Messages
    {
        /// <summary>
        /// Trace message when rebuilding the complete gridview
        /// </summary>
        public const String BuildGridView = "BuildGridView";

        /// <summary>
        /// Trace message when rebuilding the gridview concerning selected data and selected columns
        /// </summary>
        public const String BuildGridViewToShowSelectedData = "BuildGridViewToShowSelectedData";
    }
}
