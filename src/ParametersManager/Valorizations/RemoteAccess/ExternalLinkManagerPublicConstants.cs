namespace ParametersManager.Valorizations.RemoteAccess
{
    /// <summary>
    /// Exhaustive list of constants to used in the ExternalLinkManagerPublic class.
    /// </summary>
    public class ExternalLinkManagerPublicConstants
    {
        /// <summary>
        /// Message for the case "can't build new link for \"{2}\" without releasing the previous from for \"{3}\"".
        /// </summary>
        public const string _DebugErrorMsgBuildWithoutRelease = "{0}-{1} : can't build new link for \"{2}\" without releasing the previous from for \"{3}\".";

        /// <summary>
        /// Message for the case "argument must not be null".
        /// </summary>
        public const string _DebugErrorMsgNullArgumentNotAllowed = "{0}-{1} : argument \"{2}\" must not be null.";
        /// <summary>
        /// The function name : "BuildLink".
        /// </summary>
        public const string _FunctionNameBuildLink = "BuildLink";

        /// <summary>
        /// The function name : "ExternalLinkManagerPublic".
        /// </summary>
        public const string _FunctionNameExternalLinkManager = "ExternalLinkManagerPublic";

        /// <summary>
        /// The parameter name : "myLinkData".
        /// </summary>
        public const string _ParameterNameMyLinkData = "myLinkData";

        /// <summary>
        /// The parameter name : "myLinkedAttribute".
        /// </summary>
        public const string _ParameterNameMyLinkedAttribute = "myLinkedAttribute";

        /// <summary>
        /// The parameter name : "myLinkToolsProvider".
        /// </summary>
        public const string _ParameterNameMyLinkToolsProvider = "myLinkToolsProvider";
    }
}
