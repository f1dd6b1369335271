namespace HMIManager.HelpManager
{
    /// <summary>
    /// Handler of a help request for the control of a device (raised on F1)
    /// </summary>
    /// <param name="deviceId">CWI device ID</param>
    public delegate void ActionEventHandler(string deviceId);
}
