using System;

using RENLAVO.ProtMgr.Communication;

namespace RENLAVO.EtherNetIPProtocol
{
    /// <summary>
    /// Parameters Implementation of EthernetIP connection
    /// </summary>
    public class EIPConnectionParams : ConnectionParams
    {
        #region Constructors

        /// <summary>
        /// Constructor of the EIPConnectionParams class
        /// </summary>
        /// <param name="extendedId">The Extended ID.</param>
        public EIPConnectionParams(String extendedId)
        {
            _extendedId = extendedId;
        }

        #endregion Constructors

        #region --  Implementation  --

        #region Overrides

        /// <summary>
        /// Determines whether this instance is equal to the specified object.
        /// </summary>
        /// <param name="obj">The specified object.</param>
        /// <returns>
        /// 	<c>true</c> if is equal; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            EIPConnectionParams other = obj as EIPConnectionParams;
            return (other != null && other._extendedId == _extendedId);
        }

        /// <summary>
        /// Returns the hashcode of this instance
        /// </summary>
        /// <returns>Hashcode of this instance</returns>
        public override int GetHashCode()
        {
            return _extendedId.GetHashCode();
        }

        #endregion Overrides

        #endregion --  Implementation  --

        #region Private members

        private readonly String _extendedId;
        #endregion Private members
    }
}
