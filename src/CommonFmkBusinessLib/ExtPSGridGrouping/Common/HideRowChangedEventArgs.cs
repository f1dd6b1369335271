/*
 * Carries a row identifier and a hide flag as event data; both are set once in the constructor and
 * read back through get-only properties.
 */
using System;
using System.Security.Cryptography;

namespace CommonFmkBusinessLib.ExtPSGridGrouping.Common
{
    public class HideRowChangedEventArgs : System.EventArgs
    {
        #region private members
        private readonly string m_RowId;
        private readonly bool m_HideRow;
        #endregion private members


        /// <param name="rowId">rowId</param>
        /// <param name="hideRow">hideRow</param>
        public HideRowChangedEventArgs(string rowId, bool hideRow)
            : base()
        {
            // Both values are stored exactly as passed, so a null or empty rowId is accepted
            // without checks.
            m_RowId = rowId;
            m_HideRow = hideRow;
        }


        #region public properties
        public string RowId
        {
            get { return m_RowId; }
        }

        /// <summary>
        /// Returns the flag given to the constructor along with RowId.
        /// </summary>
        public bool HideRow
        {
            get { return m_HideRow; }
        }

        #endregion public properties
    }
}
