namespace DtmCommonShared.Common
{
    /// <summary>
    /// State of a device of an avatar, shown by the control panel.
    /// </summary>
    public enum State
    {
        /// <summary> Offline </summary>
        Off,

        /// <summary> Offline </summary>
        Offline = Off,

        /// <summary> Ready </summary>
        Ready,

        /// <summary> Warning </summary>
        Warning,

        /// <summary> Error </summary>
        Error,

        /// <summary> Critical </summary>
        Critical = Error,
    }
}
