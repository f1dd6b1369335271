using System.Collections.Generic;

using ArchitectureLayer.Architecture;

using DeviceView.CommandPanel.Panels.Generic;

using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;

namespace DeviceView.CommandPanel.Commands.Generic.InterfaceComponent
{
    /// <summary>
    /// Base of the interface components of a command: holds the kernel, the command tool and the attributes
    /// (given by their full path "ParametersManagerId/relative/path") the component follows.
    /// </summary>
    public class InterfaceComponentBase : IInterfaceComponent
    {
        public delegate void UpdatableAttributeHandler(IAttribute attribute);

        private readonly IKernel kernel;

        private ICommandTool tool;

        private readonly List<KeyValuePair<string, UpdatableAttributeHandler>> updatableAttributes = new List<KeyValuePair<string, UpdatableAttributeHandler>>();

        public InterfaceComponentBase(IKernel kernel)
        {
            this.kernel = kernel;
        }

        protected IKernel Kernel
        {
            get { return this.kernel; }
        }

        public ICommandTool Tool
        {
            get { return this.tool; }
            set { this.tool = value; }
        }

        public virtual void Initialize()
        {
        }

        public virtual void Release()
        {
            this.UnregisterUpdatableAttributes();
        }

        /// <summary>
        /// Registers an attribute full path whose attribute is handed to <paramref name="handler"/> on each update.
        /// </summary>
        protected void RegisterUpdatableAttribute(string attributeFullPath, UpdatableAttributeHandler handler)
        {
            this.updatableAttributes.Add(new KeyValuePair<string, UpdatableAttributeHandler>(attributeFullPath, handler));
        }

        /// <summary>
        /// Forgets the registered attributes and hands a null attribute to their handlers.
        /// </summary>
        protected void UnregisterUpdatableAttributes()
        {
            foreach(KeyValuePair<string, UpdatableAttributeHandler> updatableAttribute in this.updatableAttributes)
            {
                updatableAttribute.Value(null);
            }

            this.updatableAttributes.Clear();
        }

        /// <summary>
        /// Resolves each registered attribute full path in its parameters manager and hands the attribute to its handler.
        /// </summary>
        public virtual void Update()
        {
            foreach(KeyValuePair<string, UpdatableAttributeHandler> updatableAttribute in this.updatableAttributes)
            {
                updatableAttribute.Value(this.GetAttribute(updatableAttribute.Key));
            }
        }

        protected IAttribute GetAttribute(string attributeFullPath)
        {
            return ElementPath.GetAttribute(attributeFullPath, this.kernel);
        }
    }
}
