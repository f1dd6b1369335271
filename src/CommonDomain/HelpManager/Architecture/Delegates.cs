namespace CommonDomain.HelpManager.Architecture
{
    /// <summary>
    /// Delegates class
    /// </summary>
    public class Delegates
    {
        #region Delegates
        /// <summary>
        /// Display help event
        /// </summary>
        /// <param name="DeviceID">Device ID</param>
        public delegate void DisplayHelpHandler(string DeviceID);

        /// <summary>
        /// Manual help event
        /// </summary>
        /// <param name="TopicId">Topic id</param>
        public delegate void HelpManualActionHandler(string TopicId);
        #endregion
    }
}
