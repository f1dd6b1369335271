namespace CommonDomain.HelpManager.Descriptors
{
    /// <summary>
    /// Interface to define Help attributes
    /// </summary>
    public interface IHelpAttributes
    {
        /// <summary>
        /// Gets or sets HelpContext
        /// </summary>
        string HelpContext { get; set; }

        /// <summary>
        /// Gets or sets NavigationType
        /// </summary>
        uint NavigationType { get; set; }
    }
}
