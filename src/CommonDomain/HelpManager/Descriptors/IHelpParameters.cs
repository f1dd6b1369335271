using System.Collections.Generic;

namespace CommonDomain.HelpManager.Descriptors
{
    /// <summary>
    /// Interface to define the HelpParameters
    /// </summary>
    public interface IHelpParameters
    {
        /// <summary>
        /// Gets or sets HelpParamterCollection
        /// </summary>
        Dictionary<string, IHelpAttributes> HelpParamterCollection { get; set; }
    }
}
