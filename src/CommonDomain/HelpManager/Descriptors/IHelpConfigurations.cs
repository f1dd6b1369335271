using System.Collections.Generic;

namespace CommonDomain.HelpManager.Descriptors
{
    /// <summary>
    /// Interface to define the HelpConfigurations
    /// </summary>
    public interface IHelpConfigurations
    {
        /// <summary>
        /// Gets or sets HelpConfigCollection
        /// </summary>
        Dictionary<string, IHelpParameters> HelpConfigCollection { get; set; }
    }
}
