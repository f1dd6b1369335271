namespace DtmCommonShared.Diagnostics
{
    /// <summary>
    /// State of a force-command toggle button. The files name the same state in several ways: the aliases share the value.
    /// </summary>
    public enum ToggleState
    {
        /// <summary> Forced off </summary>
        OFF,
        Off = OFF,
        Toggle_OFF = OFF,
        Deactivate = OFF,
        Deactivated = OFF,
        Disable = OFF,
        INACTIVE = OFF,
        Stop = OFF,
        RESET = OFF,
        OpenState = OFF,

        /// <summary> Forced on </summary>
        ON,
        On = ON,
        Toggle_ON = ON,
        Activate = ON,
        Activated = ON,
        ACTIVE = ON,
        Active = ON,
        Enable = ON,
        Start = ON,
        SET = ON,
        ClosedState = ON,
        High = ON,
        ForceOn = ON,

        /// <summary> Not forced: the device runs on its own </summary>
        AUTO,
        Auto = AUTO,
        Automatic = AUTO,

        /// <summary> Forced on through the second bit </summary>
        FORCED_ON,

        /// <summary> No state </summary>
        None,
        NOT_SET = None,
        Unknown = None,
        BlankState = None,

        /// <summary> Not available </summary>
        NA,

        /// <summary> Normal </summary>
        Normal,

        /// <summary> Neutral </summary>
        Neutral,

        /// <summary> Free </summary>
        FREE,

        /// <summary> Control </summary>
        Control,

        /// <summary> Forced </summary>
        Forced,

        /// <summary> Forward </summary>
        Forward,

        /// <summary> Selected </summary>
        SELECTED,

        /// <summary> Not selected </summary>
        UNSELECTED,
    }
}
