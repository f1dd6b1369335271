namespace DeviceView.ActionArea.Common
{
    public enum GlobalActions
    {
        None = 0,

        OK = 1,

        Cancel = 2,

        Apply = 3,

        Help = 4,
    }
}
