namespace DtmCommonShared.Common
{
    /// <summary>
    /// Ids of the informations of a diagnostic group.
    /// </summary>
    public static class DiagGroupInformation
    {
        /// <summary> Name of the avatar </summary>
        public const string AVATAR_NAME = "AVATAR_NAME";

        /// <summary> Whether the VIM is enabled </summary>
        public const string VIM_ENABLED = "VIM_ENABLED";
    }
}
