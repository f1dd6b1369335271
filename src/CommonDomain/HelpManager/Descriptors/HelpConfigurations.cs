using System.Collections.Generic;

namespace CommonDomain.HelpManager.Descriptors
{
    /// <summary>
    /// Holds HelpConfigurations
    /// </summary>
    public class HelpConfigurations : IHelpConfigurations
    {
        /// <summary>
        /// Initializes a new instance of the HelpConfigurations class.
        /// </summary>
        public HelpConfigurations()
        {
            this.HelpConfigCollection = new Dictionary<string, IHelpParameters>();
        }

        /// <summary>
        /// Gets or sets HelpConfigCollection
        /// </summary>
        public Dictionary<string, IHelpParameters> HelpConfigCollection { get; set; }
    }
}
