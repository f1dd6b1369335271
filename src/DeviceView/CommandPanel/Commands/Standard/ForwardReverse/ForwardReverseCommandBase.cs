/*
 * Defines a two-state switch command in which the outside calls "Forward" and "Reverse" select its
 * first and second state. The constructor names the configuration root element, and the
 * configuration schema path is resolved through the Tool. Initialize puts the command in switch
 * mode, starts it in the first state and hands title-picture selection to
 * TitlePictureGraphicalStateUpdateHandler. That handler returns a key into the picture map that
 * GetStateTitlePictures fills, so the two must use matching keys.
 */
namespace DeviceView.CommandPanel.Commands.Standard.ForwardReverse
{
	using System;
	using System.Collections.Generic;
	using DeviceView.CommandPanel.Properties;
	using DeviceView.CommandPanel.Commands.Generic;
	using DeviceView.CommandPanel.Commands.Generic.Switch;
	using DeviceView.CommandPanel.Commands.Generic.Commutator.GraphicalInterface;
	using ArchitectureLayer.Architecture;
	using Drawing = System.Drawing;
    
	#region ForwardReverseCommandBase

	public class ForwardReverseCommandBase
		: SwitchCommand
	{
		#region Vars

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
		private const string _ErrorMsgNoTool = "{0}-{1} : no ICommandTool has been provided. Use \"Tool\" accessor to provide one.";
		private const string _ErrorMsgUnknownLaunchCommand = "{0}-{1} : unknown command parameter \"{2}\" in call to \"LaunchCommand\".";

		#endregion

		#region Command configuration file path

		private const string _CommandConfigurationXsdPath = @".\data\Schemas\DtmFmk\DeviceDomain\DeviceView\CommandPanel\Commands\Standard\ForwardReverse\ForwardReverseCommandBaseConfigurationSchema.xsd";

		#endregion

		#region Configuration file xml names

		private const string _RootXmlNodeName = "ForwardReverseCommandBaseConfiguration";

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

		private const string _LaunchCommandForwardCommand = "Forward";
		private const string _LaunchCommandReverseCommand = "Reverse";

		#endregion

		#endregion

		/// <summary>
		/// Maps each graphical state to the picture shown in the title. GetStateTitlePictures fills
		/// it, and TitlePictureGraphicalStateUpdateHandler reads it to check whether a computed
		/// state has a picture.
		/// </summary>
		private readonly Dictionary<SwitchCommandGraphicalState, Drawing.Image> stateTitlePictures = new Dictionary<SwitchCommandGraphicalState, Drawing.Image>();

        #endregion

        #region Constructor

		protected ForwardReverseCommandBase(string commandId,
		                                    IKernel kernel)
			: base(commandId,
				   kernel)
		{
			// Sets the name of the root element expected in this command's configuration.
			this.ConfigurationRootNodeName = _RootXmlNodeName;
		}

		#endregion

        #region Properties

        protected Dictionary<SwitchCommandGraphicalState, Drawing.Image> StateTitlePictures
        {
            get
            {
                return this.stateTitlePictures;
            }
        }

        /// <summary>
        /// Ignores the incoming state and recomputes it from the interface component: hidden or
        /// disabled gives NullState, otherwise Visible | Enabled. If the map has no picture for the
        /// result, Visible | Enabled is returned instead. Example: enabled but hidden gives
        /// NullState, which GetStateTitlePictures maps to the disabled light. Enabled and visible
        /// gives Visible | Enabled, which maps to the green light.
        /// </summary>
        protected virtual SwitchCommandGraphicalState TitlePictureGraphicalStateUpdateHandler(object sender, SwitchCommandGraphicalState state)
        {
            bool commandEnabled = this.CommandInterfaceComponent.GetEnabled();
            bool commandVisible = this.CommandInterfaceComponent.GetVisible();

            if (!commandEnabled || !commandVisible)
            {
                state = SwitchCommandGraphicalState.NullState;
            }
            else
            {
                if (commandEnabled)
                {
                    state = SwitchCommandGraphicalState.Visible | SwitchCommandGraphicalState.Enabled;
                }
                else
                {
                    // This is not possible. In this case, the command interface is not visible
                    // so the first estimation of the state is false.
                    state = SwitchCommandGraphicalState.Visible;
                }
            }

            if (!this.StateTitlePictures.ContainsKey(state))
            {
                state = SwitchCommandGraphicalState.Visible | SwitchCommandGraphicalState.Enabled;
            }

            return state;
        }

        /// <summary>
        /// Returns the base interface cast to ISwitchCommandGraphicalInterface. The result is null
        /// when there is no interface or it is of another type, so callers such as Initialize check
        /// for null first.
        /// </summary>
        protected virtual ISwitchCommandGraphicalInterface GraphicalInterface
        {
            get
            {
                ISwitchCommandGraphicalInterface result = null;
                ICommandBaseGraphicalInterface baseInterface = base.GraphicalInterface;
                if (baseInterface != null)
                {
                    result = baseInterface as ISwitchCommandGraphicalInterface;
                }
                return result;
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
		/// Launch the command from an outside call.
		/// </summary>
		/// <param name="arguments">The argument(s) of the command.
		/// In this case, array length should be 2. Element of index 0 is the sender of the action. 
		/// Element of index 1 is a string representing the command to execute : "Forward" or "Reverse".</param>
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

			// The comparison ignores case, so "forward" or "REVERSE" also match. Forward selects
			// the first state and Reverse the second; any other word, or null, leaves the state
			// untouched.
			if (string.Compare(_LaunchCommandForwardCommand, command, true) == 0)
			{
				this.ActivateFirstState(sender, true);
			}
			else if (string.Compare(_LaunchCommandReverseCommand, command, true) == 0)
			{
				this.ActivateSecondState(sender, true);
			}
		}

		/// <summary>
		/// Supplies a CommutatorCommandGraphicalInterface as this command's control.
		/// </summary>
		protected override ICommandBaseGraphicalInterface CreateGraphicalInterface()
		{
			return new CommutatorCommandGraphicalInterface();
		}

        public override void Initialize()
        {
            // Base initialization runs first, and the mode and starting state below are set on top
            // of it.
            base.Initialize();

            this.CommandMode = CommandModes.Switch;

			// Starts in the first (Forward) state with this command as sender. SetPreviousStates
			// is called only after this initial activation.
			this.ActivateFirstState(this, true);

			this.SetPreviousStates();
			
			if (this.GraphicalInterface != null)
            {
                // With auto-update on, the handler attached below chooses the title picture from
                // the StateTitlePictures map.
                this.GraphicalInterface.TitlePictureAutoUpdate = true;
                this.GraphicalInterface.TitlePictureVisible = true;
                this.GraphicalInterface.TitlePictureGraphicalStateUpdateHandler = this.TitlePictureGraphicalStateUpdateHandler;
            }
        }

        protected override IDictionary<SwitchCommandGraphicalState, Drawing.Image> GetStateTitlePictures()
        {
            // Adds to the map without clearing it, so a second call on the same instance throws
            // ArgumentException for the duplicate keys. Each entry is a new Bitmap built from the
            // resource image.
            this.StateTitlePictures.Add(SwitchCommandGraphicalState.NullState, new Drawing.Bitmap(Resources.DisabledLight));
            this.StateTitlePictures.Add(SwitchCommandGraphicalState.Visible | SwitchCommandGraphicalState.Enabled, new Drawing.Bitmap(Resources.GreenLight));
            this.StateTitlePictures.Add(SwitchCommandGraphicalState.Visible, new Drawing.Bitmap(Resources.OrangeLight));

            return this.StateTitlePictures;
        }

		#endregion

		#endregion
	}

	#endregion
}
