/*
 * Defines a one-shot reset command: an outside "Reset" call fires the trigger, and the command
 * runs in auto-release mode behind a push-button control. Its title picture is not auto-updated.
 * Instead, UpdateTitlePicture chooses among three lights built in the constructor, and it runs
 * again after every enabled or trigger-enabled change that the base class handles. The constructor
 * also names the configuration root element and turns off attribute update on reset in the trigger
 * interface component. The configuration schema path is resolved through the Tool.
 */
namespace DeviceView.CommandPanel.Commands.Standard.Reset
{
	using System;
	using DeviceView.CommandPanel.Commands;
	using DeviceView.CommandPanel.Commands.Generic;
	using DeviceView.CommandPanel.Commands.Generic.Trigger;
	using DeviceView.CommandPanel.Commands.Generic.Trigger.GraphicalInterface;
	using DeviceView.CommandPanel.Properties;
	using ArchitectureLayer.Architecture;
	using Drawing = System.Drawing;

	#region ResetCommandBase

	/// <summary>
    /// This type represents a command of reset action fundation.
    /// </summary>
	public class ResetCommandBase : TriggerCommand
	{
		# region Vars

        #region Constants

		#region Functions names

		private const string _FunctionNameGraphicalInterface = "GraphicalInterface";
		private const string _FunctionNameLaunchCommand = "LaunchCommand";
		private const string _FunctionNameConfigurationXsdFilePath = "ConfigurationXsdFilePath";

		#endregion

		#region Error messages and exceptions

		private const string _ErrorMsgBadCommandGraphicalInterfaceType = "{0}-{1} : the graphical interface for this command has a bad type \"{2}\". Type \"{3}\" is expected.";
		private const string _ErrorMsgBadArgumentsCountForFunction = "{0}-{1} : Bad arguments count : found {2} and should be {3}.";
		private const string _ErrorMsgCanNotConvertArgumentToType = "{0}-{1} : can not convert argument \"{2}\" to type \"{3}\".";
		private const string _ErrorMsgUnknownLaunchCommand = "{0}-{1} : unknown command parameter \"{2}\" in call to \"LaunchCommand\".";
		private const string _ErrorMsgNoTool = "{0}-{1} : no ICommandTool has been provided. Use \"Tool\" accessor to provide one.";

		#endregion

		#region Command configuration file path

		private const string _CommandConfigurationXsdPath = @".\data\Schemas\DtmFmk\DeviceDomain\DeviceView\CommandPanel\Commands\Standard\Reset\ResetCommandBaseConfigurationSchema.xsd";

		#endregion

		#region Configuration file xml names

		private const string _RootXmlNodeName = "ResetCommandBaseConfiguration";

		#endregion

		#region LaunchCommand arguments

		/// <summary>
		/// Positions inside the LaunchCommand arguments array: index 0 holds the sender and index 1
		/// holds the command word.
		/// </summary>
		public enum LaunchCommandArgumentIds
		{
			Sender = 0,
			Command
		}

		private const string _LaunchCommandResetCommand = "Reset";

		#endregion

		#endregion

		/// <summary>
		/// Light images are built once in the constructor and reused on every title-picture update,
		/// so no image is created per state change.
		/// </summary>
		private readonly Drawing.Image disabledLight;
		private readonly Drawing.Image orangeLight;
		private readonly Drawing.Image greenLight;

        #endregion

        #region Constructor

        /// <summary>
        /// Create a new instance of type ResetCommandBase.
        /// </summary>
        /// <param name="commandId">The command id.</param>
        /// <param name="kernel">The SDK kernel.</param>
		protected ResetCommandBase(string commandId,
		                           IKernel kernel)
			: base(commandId,
				   kernel)
		{
			this.ConfigurationRootNodeName = _RootXmlNodeName;

			this.TriggerCommandInterfaceComponent.UpdateAttributeOnResetAllowed = false;

			// Each light is a new Bitmap built from the resource image and owned by this instance.
			this.disabledLight = new Drawing.Bitmap(Resources.DisabledLight);
			this.orangeLight = new Drawing.Bitmap(Resources.OrangeLight);
			this.greenLight = new Drawing.Bitmap(Resources.GreenLight);
		}

		#endregion

        #region Properties

        /// <summary>
        /// Returns the base interface cast to ITriggerCommandGraphicalInterface, or null when there
        /// is none or it is of another type. UpdateTitlePicture and Initialize both check for null
        /// before using it.
        /// </summary>
        protected virtual ITriggerCommandGraphicalInterface GraphicalInterface
        {
            get
            {
                ITriggerCommandGraphicalInterface result = null;
                ICommandBaseGraphicalInterface baseInterface = base.GraphicalInterface;
                if (baseInterface != null)
                {
                    result = baseInterface as ITriggerCommandGraphicalInterface;
                }
                return result;
            }
        }

		protected Drawing.Image DisabledLight
		{
			get
			{
				return this.disabledLight;
			}
		}

		protected Drawing.Image OrangeLight
		{
			get
			{
				return this.orangeLight;
			}
		}

		protected Drawing.Image GreenLight
		{
			get
			{
				return this.greenLight;
			}
		}

		#region Configuration

		/// <summary>
		/// Null while no Tool is set; otherwise the Tool turns the relative schema path into an
		/// absolute data path.
		/// </summary>
		protected override string ConfigurationXsdFilePath
		{
			get
			{
				string result = null;
                if (this.Tool != null)
                {
                    result = this.Tool.GetFullAbsoluteDataPath(null, _CommandConfigurationXsdPath);
                }
				return result;
			}
		}

		#endregion

        #endregion

        #region Functions

        #region General

        /// <summary>
        /// Picks the light from two flags. A disabled command shows the disabled light whatever the
        /// trigger state. An enabled command shows orange when the trigger is enabled and green
        /// when it is not. Nothing happens when there is no trigger graphical interface.
        /// </summary>
        protected virtual void UpdateTitlePicture()
        {
            if (this.GraphicalInterface != null)
            {
                if (this.Enabled)
                {
                    if (this.GraphicalInterface.TriggerEnabled)
                    {
                        this.GraphicalInterface.TitlePicture = this.OrangeLight;
                    }
                    else
                    {
                        this.GraphicalInterface.TitlePicture = this.GreenLight;
                    }
                }
                else
                {
                    this.GraphicalInterface.TitlePicture = this.DisabledLight;
                }
            }
        }
        
		/// <summary>
        /// Launch the command from an outside call.
        /// </summary>
        /// <param name="arguments">The argument(s) of the command.
        /// In this case, array length should be 2. Element of index 0 is the sender of the action. 
        /// Element of index 1 is a string representing the command to execute : "Reset".</param>
        public override void LaunchCommand(params object[] arguments)
        {
            object sender = null;
            try
            {
                // An array with fewer than two elements throws IndexOutOfRangeException at these
                // index reads.
                sender = arguments[(int)LaunchCommandArgumentIds.Sender];
            }
            catch (InvalidCastException)
            {
                throw;
            }

            string command = null;
            try
            {
                // A non-string at index 1 throws InvalidCastException, which the catch passes on
                // unchanged. A null entry is accepted and matches no command word.
                command = (string)arguments[(int)LaunchCommandArgumentIds.Command];
            }
            catch (InvalidCastException)
            {
                throw;
            }

            // The comparison ignores case, so "reset" or "RESET" also match. Any other word, or
            // null, does nothing.
            if (string.Compare(_LaunchCommandResetCommand, command, true) == 0)
            {
                // Fires the trigger, passing the caller's sender through unchanged.
                this.ActivateTrigger(sender, true);
            }
        }

		protected override ICommandBaseGraphicalInterface CreateGraphicalInterface()
		{
			return new PushButtonTriggerCommandGraphicalInterface();
		}

        /// <summary>
        /// Initialize the command.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Auto-release mode is set after base initialization, overriding whatever mode the
            // base left.
            this.CommandMode = CommandModes.AutoRelease;

			if (this.GraphicalInterface != null)
			{
				// Auto-update stays off because UpdateTitlePicture sets the picture directly
				// whenever the enabled or trigger-enabled state changes.
				this.GraphicalInterface.TitlePictureAutoUpdate = false;
				this.GraphicalInterface.TitlePictureVisible = true;
			}
        }

        #endregion

		#region First/Second State

		protected override void UpdateEnabledInterface(object sender, bool enabled)
		{
			// The picture is recomputed after the base update, from the current Enabled and
			// TriggerEnabled values.
			base.UpdateEnabledInterface(sender, enabled);

			this.UpdateTitlePicture();
		}

		protected override void UpdateTriggerEnabledInterface(object sender, bool enabled)
		{
			// Same ordering as UpdateEnabledInterface: the base update runs first, then the light
			// is chosen again.
			base.UpdateTriggerEnabledInterface(sender, enabled);

			this.UpdateTitlePicture();
		}

		#endregion

        #endregion
	}

	#endregion
}
