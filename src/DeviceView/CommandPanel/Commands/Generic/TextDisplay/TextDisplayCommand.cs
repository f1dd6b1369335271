/*
 * Keeps a string value component and a text display graphical interface in step in both
 * directions. Initialize subscribes the component's value, colour, enabled and visible changes to
 * the Update...Interface methods, which push them to the interface. It also subscribes the
 * interface's TextValueChanged to a handler that writes the text back to the component, and
 * Release removes exactly these subscriptions, so the two calls go in pairs. Each update carries a
 * sender that is checked against its target, so a change that comes from the interface is not sent
 * back to it, and one made by this command is not written back to the component.
 */
using System.Drawing;

using ArchitectureLayer.Architecture;

using DeviceView.CommandPanel.Commands.Generic.InterfaceComponent;

namespace DeviceView.CommandPanel.Commands.Generic.TextDisplay
{
    /// <summary>
    /// Command displaying a text (read from its attribute); a text changed on the graphical interface is written back
    /// when the component allows it.
    /// </summary>
    public abstract class TextDisplayCommand : CommandBase
    {
        private const string _RootXmlNodeName = "TextDisplayCommandConfiguration";

        private const string _TextDataXmlNodeName = "TextData";

        private readonly CommandValueStringInterfaceComponentDefault textCommandInterfaceComponent;

        protected TextDisplayCommand(string commandId, IKernel kernel)
            : base(commandId, kernel)
        {
            // The component reads its own part of the configuration under the TextData node, and
            // its reader is registered below as a child of the command's reader, whose root node
            // is TextDisplayCommandConfiguration.
            this.textCommandInterfaceComponent = new CommandValueStringInterfaceComponentDefault(kernel);
            this.textCommandInterfaceComponent.ConfigurationRootNodeName = _TextDataXmlNodeName;

            RegisterInterfaceComponent(this.textCommandInterfaceComponent);

            CustomDataXmlReader.RegisterChildReader(this.textCommandInterfaceComponent.RootXmlReaderProvider);

            ConfigurationRootNodeName = _RootXmlNodeName;
        }

        protected CommandValueStringInterfaceComponentDefault TextCommandInterfaceComponent
        {
            get { return this.textCommandInterfaceComponent; }
        }

        /// <summary>
        /// Null when the base interface is missing or does not implement
        /// ITextDisplayCommandGraphicalInterface; every method below checks for null before using
        /// it.
        /// </summary>
        protected virtual ITextDisplayCommandGraphicalInterface GraphicalInterface
        {
            get { return base.GraphicalInterface as ITextDisplayCommandGraphicalInterface; }
        }

        protected virtual void UpdateTextValueInterface(object sender, string text)
        {
            // This is skipped when the change came from the interface, which already shows that
            // text, and a null text is shown as empty. The interface receives this command as
            // sender, so its TextValueChanged echo is ignored by TextValueChangedHandler.
            if(GraphicalInterface != null && sender != GraphicalInterface)
            {
                GraphicalInterface.SetTextValue(this, text ?? string.Empty);
            }
        }

        protected virtual void UpdateTextBackColorInterface(object sender, Color color)
        {
            // An empty colour leaves the colour the interface already has unchanged.
            if(!color.Equals(Color.Empty) && GraphicalInterface != null && sender != GraphicalInterface)
            {
                GraphicalInterface.TextBackColor = color;
            }
        }

        protected virtual void UpdateTextForeColorInterface(object sender, Color color)
        {
            if(!color.Equals(Color.Empty) && GraphicalInterface != null && sender != GraphicalInterface)
            {
                GraphicalInterface.TextForeColor = color;
            }
        }

        /// <summary>
        /// Unlike the colours, a boolean has no empty value, so the state is always applied when
        /// the sender is not the interface.
        /// </summary>
        protected virtual void UpdateTextEnabledInterface(object sender, bool enabled)
        {
            if(GraphicalInterface != null && sender != GraphicalInterface)
            {
                GraphicalInterface.TextEnabled = enabled;
            }
        }

        protected virtual void UpdateTextVisibleInterface(object sender, bool visible)
        {
            if(GraphicalInterface != null && sender != GraphicalInterface)
            {
                GraphicalInterface.TextVisible = visible;
            }
        }

        protected override void UpdateInterface()
        {
            base.UpdateInterface();

            // Every value is passed with this command as sender, so none of the sender guards
            // block it whenever an interface is present.
            UpdateTextValueInterface(this, this.textCommandInterfaceComponent.GetValue());
            UpdateTextBackColorInterface(this, this.textCommandInterfaceComponent.GetTitleBackColor());
            UpdateTextForeColorInterface(this, this.textCommandInterfaceComponent.GetTitleForeColor());
            UpdateTextEnabledInterface(this, this.textCommandInterfaceComponent.GetEnabled());
            UpdateTextVisibleInterface(this, this.textCommandInterfaceComponent.GetVisible());
        }

        private void TextValueChangedHandler(object sender, string text)
        {
            // This call's own echo, sent back from UpdateTextValueInterface, is dropped; any other
            // sender, normally the interface, is passed on to the component as the sender.
            if(sender != this)
            {
                this.textCommandInterfaceComponent.SetValue(sender, text);
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            this.textCommandInterfaceComponent.ValueChanged += UpdateTextValueInterface;
            this.textCommandInterfaceComponent.TitleBackColorChanged += UpdateTextBackColorInterface;
            this.textCommandInterfaceComponent.TitleForeColorChanged += UpdateTextForeColorInterface;
            this.textCommandInterfaceComponent.EnabledChanged += UpdateTextEnabledInterface;
            this.textCommandInterfaceComponent.VisibleChanged += UpdateTextVisibleInterface;

            // The handler is hooked only when the base interface implements the text interface,
            // and Release tests the same condition before unhooking it.
            if(GraphicalInterface != null)
            {
                GraphicalInterface.TextValueChanged += TextValueChangedHandler;
            }
        }

        public override void Release()
        {
            if(GraphicalInterface != null)
            {
                GraphicalInterface.TextValueChanged -= TextValueChangedHandler;
            }

            this.textCommandInterfaceComponent.ValueChanged -= UpdateTextValueInterface;
            this.textCommandInterfaceComponent.TitleBackColorChanged -= UpdateTextBackColorInterface;
            this.textCommandInterfaceComponent.TitleForeColorChanged -= UpdateTextForeColorInterface;
            this.textCommandInterfaceComponent.EnabledChanged -= UpdateTextEnabledInterface;
            this.textCommandInterfaceComponent.VisibleChanged -= UpdateTextVisibleInterface;

            base.Release();
        }

        public override bool Enabled
        {
            set
            {
                base.Enabled = value;

                // This passes the result of the Enabled getter rather than value, so the component
                // gets whatever the base class reports after the set.
                this.textCommandInterfaceComponent.SetEnabled(this, Enabled);
            }
        }

        public override bool Visible
        {
            set
            {
                base.Visible = value;

                // As with Enabled, the component gets the Visible getter's result after the base
                // setter has run.
                this.textCommandInterfaceComponent.SetVisible(this, Visible);
            }
        }
    }
}
