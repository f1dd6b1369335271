namespace CommonDomain.HelpManager.Descriptors
{
    /// <summary>
    /// Help attributes
    /// </summary>
    public class HelpAttributes : IHelpAttributes
    {
        /// <summary>
        /// Gets or sets HelpContext
        /// </summary>
        public string HelpContext { get; set; }

        /// <summary>
        /// Gets or sets NavigationType
        /// </summary>
        public uint NavigationType { get; set; }
    }
}
