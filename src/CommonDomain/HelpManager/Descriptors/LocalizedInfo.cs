using System;

namespace CommonDomain.HelpManager.Descriptors
{
    /// <summary>
    /// Localised information
    /// </summary>
    public class LocalizedInfo : ILocalizedInfo
    {
        /// <summary>
        /// language Code
        /// </summary>
        private string languageCode;

        /// <summary>
        /// Display Name
        /// </summary>
        private string displayName;

        /// <summary>
        /// Mime Type
        /// </summary>
        private string mimeType;

        /// <summary>
        /// Path
        /// </summary>
        private string path;

        /// <summary>
        /// Initializes a new instance of the LocalizedInfo class.
        /// </summary>
        public LocalizedInfo()
        {
        }

        /// <summary>
        /// Gets or sets Language Code
        /// </summary>
        public string LanguageCode
        {
            get { return this.languageCode; }
            set { this.languageCode = value; }
        }

        /// <summary>
        /// Gets or sets Display Name
        /// </summary>
        public string DisplayName
        {
            get { return this.displayName; }
            set { this.displayName = value; }
        }

        /// <summary>
        /// Gets or sets Mime Type
        /// </summary>
        public string MimeType
        {
            get { return this.mimeType; }
            set { this.mimeType = value; }
        }

        /// <summary>
        /// Gets or sets Path
        /// </summary>
        public string Path
        {
            get { return this.path; }
            set { this.path = value; }
        }
    }
}
