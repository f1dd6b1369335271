using System.Collections.Generic;

namespace CommonDomain.HelpManager.Descriptors
{
    /// <summary>
    /// Interface to define the Device Node
    /// </summary>
    public interface IDeviceNode
    {
        /// <summary>
        /// Gets or sets Id of the node
        /// </summary>
        string ID { get; set; }

        /// <summary>
        /// Gets or sets list sub device nodes
        /// </summary>
        Dictionary<string, IDeviceNode> SubDeviceNodeList { get; set; }

        /// <summary>
        /// Gets or sets language collection
        /// </summary>
        Dictionary<string, ILocalizedInfo> LanguageCollection { get; set; }
    }
}
