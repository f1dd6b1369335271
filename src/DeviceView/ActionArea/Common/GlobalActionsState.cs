/*
 * Bit flags for action state that combine with OR, so Enable | Visible gives 3.
 */
namespace DeviceView.ActionArea.Common
{
    [System.Flags]
    public enum GlobalActionsState
    {
        None = 0,

        NONE = None,

        Enable = 1,

        Value = Enable,

        CHECKED = Enable,

        Visible = 2,

        Visibility = Visible,

        ENABLED = Visible,
    }
}
