using System;
using System.Drawing;
using System.Data;

namespace GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel
{
    /// <summary>
    /// Filter information
    /// </summary>
    [Serializable]
    public sealed class FilterHeaderSetting
    {
        /// <summary>
        /// Value used to display the filter header when all search is in progress
        /// </summary>
        public const string _ALL_VALUE = "<...>";

        /// <summary>
        /// The parent DataTable on which the column shows a filter
        /// </summary>
        private DataTable m_parentDataTable;

        /// <summary>
        /// active image
        /// </summary>
        private Image m_imgActive;

        /// <summary>
        /// innactive image
        /// </summary>
        private Image m_imgInactive;

        /// <summary>
        /// Constructor of the class FilterHeaderSetting
        /// </summary>
        /// <param name="imgActive">active image</param>
        /// <param name="imgInactive">inactive image</param>
        /// <param name="parentDataTable">The parent DataTable on which the column shows a filter</param>
        public FilterHeaderSetting(Image imgActive, Image imgInactive, DataTable parentDataTable)
        {
            m_imgActive = imgActive;
            m_imgInactive = imgInactive;
            m_parentDataTable = parentDataTable;
        }

        /// <summary>
        /// Gets active image property
        /// </summary>
        public Image ActiveImage
        {
            get { return m_imgActive; }
        }

        /// <summary>
        /// Gets inactive image property
        /// </summary>
        public Image InactiveImage
        {
            get { return m_imgInactive; }
        }

        /// <summary>
        /// Gets the parent DataTable on which the column shows a filter
        /// </summary>
        public DataTable ParentDataTable
        {
            get { return m_parentDataTable; }
        }
    }
}
