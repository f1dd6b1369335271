using System.Collections.Generic;

namespace CommonDomain.HelpManager.Descriptors
{
    /// <summary>
    /// Device node
    /// </summary>
    public class DeviceNode : IDeviceNode
    {
        /// <summary>
        /// Unique identification of the parameter
        /// </summary>
        private string id;

        /// <summary>
        /// Language collection
        /// </summary>
        private Dictionary<string, ILocalizedInfo> langCollection;

        /// <summary>
        /// list of Sub device node
        /// </summary>
        private Dictionary<string, IDeviceNode> subDeviceNodeList;

        /// <summary>
        /// Initializes a new instance of the DeviceNode class.
        /// </summary>
        public DeviceNode()
        {
            this.LanguageCollection = new Dictionary<string, ILocalizedInfo>();
            this.SubDeviceNodeList = new Dictionary<string, IDeviceNode>();
        }

        /// <summary>
        /// Unique identification of the parameter
        /// </summary>
        public string ID
        {
            get { return id; }
            set { this.id = value; }
        }

        /// <summary>
        /// Gets or sets list sub device nodes
        /// </summary>
        public Dictionary<string, IDeviceNode> SubDeviceNodeList
        {
            get { return this.subDeviceNodeList; }
            set { this.subDeviceNodeList = value; }
        }

        /// <summary>
        /// Gets or sets Language collection
        /// </summary>
        public Dictionary<string, ILocalizedInfo> LanguageCollection
        {
            get { return this.langCollection; }
            set { this.langCollection = value; }
        }
    }
}
