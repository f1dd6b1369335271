namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel
{
    /// <summary>Search characteristics that are remembered from one search to another.</summary>
    internal sealed class SearchParameters
    {
        private string m_dataValue; // value the user is looking for
        private string m_columnName; // name of the columns where the search is performed

        #region Constructor

        /// <summary>Constructor that allows an initialization of the search parameters.</summary>
        /// <param name="dataValue">The value for which the user is looking for .</param>
        /// <param name="columnName">The name of the column on which the search will be performed.</param>
        public SearchParameters(string dataValue, string columnName)
        {
            m_dataValue = dataValue;
            m_columnName = columnName;
        }

        /// <summary>Needed for xml deserialization.</summary>
        public SearchParameters() { }

        #endregion

        /// <summary>Determines whether the search parameters equal the passed ones.</summary>
        /// <param name="dataValue">The value for which the user is looking for .</param>
        /// <param name="columnName">The name of the column on which the search will be performed.</param>
        /// <returns><c>True</c> if the search parameters are equal to <paramref name="dataValue"/> and <paramref name="columnName"/>; <c>False</c> otherwise.</returns>
        public bool SameParameters(string dataValue, string columnName) { return m_dataValue == dataValue && m_columnName == columnName; }
    }
}
