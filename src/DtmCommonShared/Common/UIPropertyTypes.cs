namespace DtmCommonShared.Common
{
    /// <summary>
    /// Names of the properties a panel hands to its presenter and its child panels.
    /// </summary>
    public static class UIPropertyTypes
    {
        /// <summary> Id of the avatar owning the panel </summary>
        public const string CLIENT_OWNER_ID = "CLIENT_OWNER_ID";

        /// <summary> Id of the data source of the panel </summary>
        public const string DATA_SOURCE_ID = "DATA_SOURCE_ID";

        /// <summary> Info naming the function made active </summary>
        public const string SetActiveFunction = "SetActiveFunction";
    }
}
