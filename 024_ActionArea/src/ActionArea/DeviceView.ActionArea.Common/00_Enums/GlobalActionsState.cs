namespace DeviceView.ActionArea.Common
{
    [System.Flags]
    public enum GlobalActionsState
    {
        None = 0,

        Enable = 1,

        Visible = 2,
    }
}
