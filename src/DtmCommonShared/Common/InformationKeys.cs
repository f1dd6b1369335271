namespace DtmCommonShared.Common
{
    /// <summary>
    /// Ids of the informations a panel asks its presenter.
    /// </summary>
    public static class InformationKeys
    {
        /// <summary> Information of the avatar </summary>
        public const string AVATAR_INFORMATION = "AVATAR_INFORMATION";

        /// <summary> Whether a VIM is present </summary>
        public const string VIM_PRESENCE = "VIM_PRESENCE";
    }
}
