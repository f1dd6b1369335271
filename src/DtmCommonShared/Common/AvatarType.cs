namespace DtmCommonShared.Common
{
    /// <summary>
    /// Type of an avatar.
    /// </summary>
    public enum AvatarType
    {
        /// <summary> Not available </summary>
        NA,

        /// <summary> Avatar </summary>
        Avatar,

        /// <summary> SIM </summary>
        SIM,

        /// <summary> VIM </summary>
        VIM,

        /// <summary> Not available </summary>
        NONE = NA,

        /// <summary> Avatar </summary>
        DEVICE = Avatar,
    }
}
