namespace RENLAVO.ProtMgr.Communication
{
    /// <summary>
    /// Manage a connection
    /// </summary>
    public class Connection
    {
        /// <summary>
        /// Number of Connection
        /// </summary>
        public int connectionNumber;
        /// <summary>
        /// Connection parameters
        /// </summary>
        public ConnectionParams connectionParams;
        /// <summary>
        /// Connection Ideentifier
        /// </summary>
        public string connectionId;

        /// <summary>
        /// Initialize a connection
        /// </summary>
        /// <param name="parameters">Connection parameters</param>
        /// <param name="connectionId">Connection identifier</param>
        public Connection(ConnectionParams parameters, string connectionId)
        {
            this.connectionParams = parameters;
            this.connectionId = connectionId;
            this.connectionNumber = 1;
        }
    }
}
