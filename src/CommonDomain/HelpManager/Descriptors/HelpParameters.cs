using System.Collections.Generic;

namespace CommonDomain.HelpManager.Descriptors
{
    /// <summary>
    /// Holds Help parameters
    /// </summary>
    public class HelpParameters : IHelpParameters
    {
        /// <summary>
        /// Initializes a new instance of the HelpParameters class.
        /// </summary>
        public HelpParameters()
        {
            this.HelpParamterCollection = new Dictionary<string, IHelpAttributes>();
        }

        /// <summary>
        /// Gets or sets HelpParamterCollection
        /// </summary>
        public Dictionary<string, IHelpAttributes> HelpParamterCollection { get; set; }
    }
}
