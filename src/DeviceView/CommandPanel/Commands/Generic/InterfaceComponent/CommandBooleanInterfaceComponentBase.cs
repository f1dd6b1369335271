/*
 * Holds a boolean command value and, when it changes, asks the kernel's services manager to run a
 * service named in the configuration. The constructor chains two XML readers under the root
 * reader, so a ServiceData node inside a BehaviourData node reaches
 * LoadBehaviourDataServiceDataConfiguration, which stores the service id. The base class calls
 * LaunchValueChangeService after each value change.
 */
using System.Xml;

using ArchitectureLayer.Architecture;

using Tools.Xml;

namespace DeviceView.CommandPanel.Commands.Generic.InterfaceComponent
{
    /// <summary>
    /// Interface component of a command holding a boolean value; its behaviour data names the service launched
    /// when the value changes.
    /// </summary>
    public class CommandBooleanInterfaceComponentBase : CommandValueInterfaceComponentBase<bool>
    {
        /// <summary>
        /// Null or empty until configured; either one stops LaunchValueChangeService from running a
        /// service.
        /// </summary>
        private string valueChangedServiceId = null;

        private readonly CustomNodeReader behaviourDataXmlReader = new CustomNodeReader(_BehaviourDataXmlNodeName);

        private readonly CustomNodeReader behaviourDataServiceDataXmlReader = new CustomNodeReader(_BehaviourDataServiceDataXmlNodeName);

        private const string _BehaviourDataXmlNodeName = "BehaviourData";

        private const string _BehaviourDataServiceDataXmlNodeName = "ServiceData";

        private const string _ValueChangedServiceIdXmlAttributeName = "valueChangedServiceId";

        public CommandBooleanInterfaceComponentBase(IKernel kernel)
            : base(kernel)
        {
            this.behaviourDataServiceDataXmlReader.RootRead += this.LoadBehaviourDataServiceDataConfiguration;

            // Nesting order matters: ServiceData is only read when it appears inside
            // BehaviourData, which in turn sits under the root node.
            this.behaviourDataXmlReader.RegisterChildReader(new CustomNodeReader.StaticReaderProviderFromName(this.behaviourDataServiceDataXmlReader, _BehaviourDataServiceDataXmlNodeName));

            this.RootXmlReader.RegisterChildReader(new CustomNodeReader.StaticReaderProviderFromName(this.behaviourDataXmlReader, _BehaviourDataXmlNodeName));
        }

        public string ValueChangedServiceId
        {
            get { return this.valueChangedServiceId; }
            set { this.valueChangedServiceId = value; }
        }

        public override bool ValuesAreEquals(bool value1, bool value2)
        {
            return value1 == value2;
        }

        public override bool ValueIsGreater(bool value1, bool value2)
        {
            // Orders false below true, so only the pair (true, false) counts as greater.
            return value1 && !value2;
        }

        public override bool ValueIsLower(bool value1, bool value2)
        {
            return !value1 && value2;
        }

        /// <summary>
        /// bool.Parse ignores case, so "True" and "false" both parse, while "1" throws
        /// FormatException.
        /// </summary>
        protected override bool ConvertValueFromString(string valueString)
        {
            return bool.Parse(valueString);
        }

        protected override void LaunchValueChangeService()
        {
            // Runs only when the component is enabled, a service id is set and a tool is attached;
            // it passes the tool's command data and the new value.
            if(this.GetEnabled() && !string.IsNullOrEmpty(this.ValueChangedServiceId) && this.Tool != null)
            {
                this.Tool.Kernel.ServicesManager.ExecuteInternalService(this.ValueChangedServiceId, this.Tool.CommandData, this.GetValue());
            }
        }

        public virtual void LoadBehaviourDataServiceDataConfiguration(XmlReader configurationReader)
        {
            string xmlAttributeValue = configurationReader[_ValueChangedServiceIdXmlAttributeName];

            // A missing attribute keeps the previous id; an empty one in effect turns the service
            // off, since LaunchValueChangeService skips empty ids.
            if(xmlAttributeValue != null)
            {
                this.ValueChangedServiceId = xmlAttributeValue;
            }
        }
    }
}
