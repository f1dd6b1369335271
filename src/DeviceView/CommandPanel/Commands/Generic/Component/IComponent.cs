/*
 * Declares what a configurable command component must offer: an initialize and release lifecycle
 * with an Initialized flag, Enabled and Activated switches, a value read and written as object
 * with a ValueChanged event, and loading from an XmlReader. The tool it uses comes from
 * ICommandToolCustomer.
 */
using System;
using System.Xml;

namespace DeviceView.CommandPanel.Commands.Generic.Component
{
    public delegate void ComponentValueChangedDelegate(object sender, EventArgs eventArguments);

    public interface IComponent : ICommandToolCustomer
    {
        void Initialize();

        void Release();

        bool Initialized
        {
            get;
        }

        bool Enabled
        {
            get;
            set;
        }

        bool Activated
        {
            get;
            set;
        }

        object GetValueAsObject();

        bool SetValueFromObject(object sender, object newValue);

        event ComponentValueChangedDelegate ValueChanged;

        void LoadConfiguration(XmlReader configurationReader);
    }
}
