using ArchitectureLayer.Architecture;

using DeviceView.CommandPanel.Commands.Generic.InterfaceComponent;

namespace DeviceView.CommandPanel.Commands.Generic.Trigger
{
    /// <summary>
    /// Interface component of the trigger of a trigger command: its boolean state, written to its attribute when the
    /// trigger is launched and, when allowed, when it is reset.
    /// </summary>
    public class TriggerCommandStateInterfaceComponentBase : CommandBooleanStateInterfaceComponentBase
    {
        private bool updateAttributeOnResetAllowed = true;

        public TriggerCommandStateInterfaceComponentBase(string rootXmlNodeName, IKernel kernel)
            : base(kernel)
        {
            ConfigurationRootNodeName = rootXmlNodeName;
        }

        /// <summary>
        /// Whether the release of the trigger (value back to false) is written to the attribute.
        /// </summary>
        public bool UpdateAttributeOnResetAllowed
        {
            get { return this.updateAttributeOnResetAllowed; }
            set { this.updateAttributeOnResetAllowed = value; }
        }

        protected override void UpdateValueAttribute(object sender, bool newValue)
        {
            if(newValue || this.updateAttributeOnResetAllowed)
            {
                base.UpdateValueAttribute(sender, newValue);
            }
        }
    }
}
