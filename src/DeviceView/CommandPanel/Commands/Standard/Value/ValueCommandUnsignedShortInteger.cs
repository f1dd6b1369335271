/*
 * Provides an unsigned 16-bit value command accepting 0 to 65535. Text from its control is checked
 * by StringValueIsValid, turned into a ushort by GetValueFromStringValue, and written back by
 * GetStringValueFromValue using the invariant culture. It owns a ushort interface component,
 * created in the constructor, which GetValueCommandInterfaceComponent hands to the generic base.
 * Initialize registers that component as an internal sender. Configuration uses the schema and
 * root element shared with the integer value command.
 */
namespace DeviceView.CommandPanel.Commands.Standard.Value
{
	using System;
	using System.Globalization;
	using DeviceView.CommandPanel.Commands;
	using DeviceView.CommandPanel.Commands.Generic.InterfaceComponent;
	using DeviceView.CommandPanel.Commands.Generic.Value;
	using DeviceView.CommandPanel.Commands.Generic.Value.GraphicalInterface;
	using DeviceView.CommandPanel.Commands.Generic;
	using ArchitectureLayer.Architecture;
	using ArchitectureLayer.Services;
    using Tools;

	#region ValueCommandUnsignedShortInteger

	/// <summary>
    /// This type represents a command used to allow sending an unsigned short integer value to a device.
    /// </summary>
    public class ValueCommandUnsignedShortInteger
		: ValueCommandBase<ushort>
	{
		#region Vars

		#region Constants

        private const string _FunctionNameGetValueFromStringValue = "GetValueFromStringValue";
        private const string _FunctionNameConfigurationXsdFilePath = "ConfigurationXsdFilePath";

		private const string _ErrorMsgCanNotGetValueFromStringValue = "{0}-{1} : can not get value of type \"{2}\" from string value \"{3}\".";
		private const string _ErrorMsgNoTool = "{0}-{1} : no ICommandTool has been provided. Use \"Tool\" accessor to provide one.";

		protected const string _ValueCommandStandardConfigurationXsdPath = @".\data\Schemas\DtmFmk\DeviceDomain\DeviceView\CommandPanel\Commands\Standard\Value\ValueCommandStandardConfigurationSchema.xsd";

		private const string _RootXmlNodeName = "ValueCommandStandardConfiguration";

		#endregion

		/// <summary>
		/// Created once in the constructor with the same kernel. The base class reaches it only
		/// through GetValueCommandInterfaceComponent.
		/// </summary>
		private CommandValueUnsignedShortIntegerInterfaceComponentDefault valueInterfaceComponent;
		
		#endregion

		#region Constructor

        /// <summary>
        /// Create a new instance of type ValueCommandUnsignedShortInteger.
        /// </summary>
        /// <param name="commandId">The command id.</param>
        /// <param name="kernel">The SDK kernel.</param>
		public ValueCommandUnsignedShortInteger(string commandId,
													IKernel kernel)
			: base(commandId,
				   kernel)
		{
			this.valueInterfaceComponent = new CommandValueUnsignedShortIntegerInterfaceComponentDefault(kernel);
			this.ConfigurationRootNodeName = _RootXmlNodeName;
			
			this.valueInterfaceComponent.UpdateValueFromNoAttributeAllowed = false;
		}

		#endregion

		#region Properties

		protected CommandValueUnsignedShortIntegerInterfaceComponentDefault ValueCommandInterfaceComponent
		{
			get
			{
				return this.valueInterfaceComponent;
			}
		}

        #endregion

		#region Functions

        protected override CommandValueInterfaceComponentBase<ushort> GetValueCommandInterfaceComponent()
        {
            return this.ValueCommandInterfaceComponent;
        }

		protected override bool StringValueIsValid(string textValue)
		{
			ushort testValue;

			// Parses with the current culture and default integer style, then discards the number;
			// only success matters. Null, empty or out-of-range text gives false.
			return ushort.TryParse(textValue, out testValue);
		}

		protected override ushort GetValueFromStringValue(string textValue)
		{
			// Starts at 0, which is also what every failure path returns when a Tool is present,
			// so 0 may mean either a parsed zero or a reported error.
			ushort result = 0;

			if (!string.IsNullOrEmpty(textValue))
			{
				try
				{
					// Uses the invariant culture and default integer style, which allow
					// surrounding white space. Example: " 65535 " yields 65535. "70000" and "-1"
					// are outside 0 to 65535 and throw OverflowException. "12a" throws
					// FormatException.
					result = ushort.Parse(textValue, CultureInfo.InvariantCulture);
				}
                catch (FormatException exc)
                {
                    // With a Tool, the error goes to the services manager and 0 is returned.
                    // Without one, the exception propagates to the caller.
                    if (this.Tool != null)
                    {
                        this.Tool.Kernel.ServicesManager.NotifyError(ErrorLevel.Error, exc.Message);
                    }
                    else
                    {
                        throw exc;
                    }
                }
                catch (OverflowException exc)
                {
                    if (this.Tool != null)
                    {
                        this.Tool.Kernel.ServicesManager.NotifyError(ErrorLevel.Error, exc.Message);
                    }
                    else
                    {
                        throw exc;
                    }
                }
			}
            else
            {
                // Null or empty input is reported with this formatted message only when a Tool
                // exists; otherwise 0 is returned with no report.
                string msg = string.Format(CultureInfo.InvariantCulture, _ErrorMsgCanNotGetValueFromStringValue, this.GetType().FullName, _FunctionNameGetValueFromStringValue, typeof(ushort).FullName, textValue);
                if (this.Tool != null)
                {
                    this.Tool.Kernel.ServicesManager.NotifyError(ErrorLevel.Error, msg);
                }
            }
			
			return result;
		}

		protected override string GetStringValueFromValue(ushort value)
		{
			// Uses the invariant culture so the text round-trips through GetValueFromStringValue;
			// for example, 500 gives "500".
			return value.ToString(CultureInfo.InvariantCulture);
		}

		protected override string ConfigurationXsdFilePath
		{
			get
			{
				string result = null;
                if (this.Tool != null)
                {
                    // Same schema file as the integer value command. Null while no Tool is set.
                    result = this.Tool.GetFullAbsoluteDataPath(null, _ValueCommandStandardConfigurationXsdPath);
                }
				return result;
			}
		}

		protected override ICommandBaseGraphicalInterface CreateGraphicalInterface()
		{
			return new ValueCommandUnsignedShortIntegerDefaultGraphicalInterface();
		}

        /// <summary>
        /// Initialize the command.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Registration happens after base initialization, with the value component itself as
            // the registered sender.
            this.InternalSenderTool.RegisterInternalSender(this.ValueCommandInterfaceComponent);

            if (this.GraphicalInterface != null)
            {
                // The title picture is shown but not auto-updated.
                this.GraphicalInterface.TitlePictureAutoUpdate = false;
                this.GraphicalInterface.TitlePictureVisible = true;
            }
        }

        #endregion
	}

	#endregion
}
