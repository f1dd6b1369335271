/*
 * Gives each global action a fixed integer code from 0 to 4, with None as zero.
 */
namespace DeviceView.ActionArea.Common
{
    public enum GlobalActions
    {
        None = 0,

        OK = 1,

        /// <summary>
        /// Aliases share OK's value, so Ok and OKAction compare equal to OK.
        /// </summary>
        Ok = OK,

        OKAction = OK,

        Cancel = 2,

        CancelAction = Cancel,

        Apply = 3,

        ApplyAction = Apply,

        Help = 4,

        HelpAction = Help,
    }
}
