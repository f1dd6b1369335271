namespace CommonDomain.HelpManager.Descriptors
{
    /// <summary>
    /// Interface to define the LocalizedInformation
    /// </summary>
    public interface ILocalizedInfo
    {
        /// <summary>
        /// Gets or sets Language Code
        /// </summary>
        string LanguageCode { get; set; }

        /// <summary>
        /// Gets or sets Display Name
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets MimeType
        /// </summary>
        string MimeType { get; set; }

        /// <summary>
        /// Gets or sets Path
        /// </summary>
        string Path { get; set; }
    }
}
