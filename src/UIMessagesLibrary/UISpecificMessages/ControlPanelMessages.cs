namespace UIMessagesLibrary.UISpecificMessages
{
    /// <summary>
    /// This class encapsulates message types used to communicate between ControlPanel and HMI
    /// </summary>
    public class ControlPanelMessages
    {
        #region Public constatns

        public const string CheckCommnadmanager = "CheckCommandManager";
        public const string LaunchMonitoringservice = "LaunchMonitoreService";
        public const string InitCommnadmanager = "InitCommandManager";
        public const string ZoneInitialise = "ZoneInitialise";
        public const string EnableControlpanel = "EnableControlPanel";
        public const string AllowModification = "AllowModification";

        #endregion
    }
}
