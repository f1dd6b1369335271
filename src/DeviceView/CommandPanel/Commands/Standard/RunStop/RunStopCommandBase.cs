/*
 * Defines a Run/Stop switch command whose first state is Run and second state is Stop. The outside
 * calls "Run" and "Stop" drive it, and the control has two picture buttons. State changes notify
 * an activate-command-panel tool looked up in Tool.CommandData. Entering Run asks that tool to
 * disable the inactive function for this command id. The Stop paths ask it to enable that function
 * again, under the conditions noted on each method. Initialize starts the command in Stop, and
 * disabling the command requests Stop first.
 */
namespace DeviceView.CommandPanel.Commands.Standard.RunStop
{
	using System;
	using System.Collections.Generic;
	using DeviceView.CommandPanel.Commands;
	using DeviceView.CommandPanel.Commands.Generic;
	using DeviceView.CommandPanel.Commands.Generic.Switch;
	using DeviceView.CommandPanel.Commands.Generic.Switch.GraphicalInterface;
	using static DeviceView.CommandPanel.Commands.Standard.ActivateCommandPanel.ActivateCommandPanelCommandBase;
	using ArchitectureLayer.Architecture;
	using ArchitectureLayer.Services;
	using DeviceView.CommandPanel.Properties;
	using Drawing = System.Drawing;

	#region RunStopCommandBase

	public class RunStopCommandBase : SwitchCommand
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

		private const string _CommandConfigurationXsdPath = @".\data\Schemas\DtmFmk\DeviceDomain\DeviceView\CommandPanel\Commands\Standard\RunStop\RunStopCommandBaseConfigurationSchema.xsd";

		#endregion

		#region Configuration file xml names

		private const string _RootXmlNodeName = "RunStopCommandBaseConfiguration";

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

		private const string _LaunchCommandRunCommand = "Run";
		private const string _LaunchCommandStopCommand = "Stop";

		#endregion

		#endregion

        /// <summary>
        /// Picture per graphical state, exposed to derived classes through StateTitlePictures.
        /// </summary>
        private readonly Dictionary<SwitchCommandGraphicalState, Drawing.Image> stateTitlePictures = new Dictionary<SwitchCommandGraphicalState, Drawing.Image>();

        #endregion

        #region Constructor

		protected RunStopCommandBase(string commandId,
		                             IKernel kernel)
			: base(commandId,
				   kernel)
		{
            // Sets the name of the root element expected in this command's configuration.
            this.ConfigurationRootNodeName = _RootXmlNodeName;
		}

		#endregion

        #region Properties

        /// <summary>
        /// Returns the base interface cast to ISwitchCommandGraphicalInterface, or null when there
        /// is none or it is of another type, so Initialize checks for null.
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

		#region Functions

		#region General

		/// <summary>
		/// Launch the command from an outside call.
		/// </summary>
		/// <param name="arguments">The argument(s) of the command.
		/// In this case, array length should be 2. Element of index 0 is the sender of the action. 
		/// Element of index 1 is a string representing the command to execute among "Run" and "Stop".</param>
		public override void LaunchCommand(params object[] arguments)
		{
			object sender = null;
			try
			{
                // An array with fewer than two elements throws IndexOutOfRangeException at these
                // index reads. A non-string command throws InvalidCastException, which is rethrown
                // unchanged.
                sender = arguments[(int)LaunchCommandArgumentIds.Sender];
			}
			catch (InvalidCastException)
			{
				throw;
			}

			string command = null;
			try
			{
                command = (string)arguments[(int)LaunchCommandArgumentIds.Command];
			}
			catch (InvalidCastException)
			{
				throw;
			}

			// The comparison ignores case. Run selects the first state and Stop the second; any
			// other word, or null, changes nothing.
			if (string.Compare(_LaunchCommandRunCommand, command, true) == 0)
			{
				this.ActivateFirstState(sender, true);
			}
			else if (string.Compare(_LaunchCommandStopCommand, command, true) == 0)
			{
				this.ActivateSecondState(sender, true);
			}
		}

		protected override ICommandBaseGraphicalInterface CreateGraphicalInterface()
		{
			return new PushButtonsSwitchCommandGraphicalInterface();
		}

        public override void Initialize()
        {
            base.Initialize();

            this.CommandMode = CommandModes.Switch;

			// Starts in Stop with InternalSenderTool as sender. Whether the panel tool is notified
			// then depends on the sender check in ActivateSecondState.
			this.ActivateSecondState(this.InternalSenderTool, true);
			
			this.SetPreviousStates();
			
            if (this.GraphicalInterface != null)
            {
                // The title picture stays static. The two state buttons get the Start and Stop
                // images, each a new Bitmap.
                this.GraphicalInterface.TitlePictureAutoUpdate = false;
                this.GraphicalInterface.TitlePictureVisible = true;
                this.GraphicalInterface.FirstStatePicture = new Drawing.Bitmap(Resources.Start);
                this.GraphicalInterface.FirstStatePictureVisible = true;
                this.GraphicalInterface.SecondStatePicture = new Drawing.Bitmap(Resources.Stop);
                this.GraphicalInterface.SecondStatePictureVisible = true;
            }
        }

        /// <summary>
        /// Only the setter is overridden. Turning the command off requests Stop before the base
        /// setter stores the flag. Turning it on changes no state.
        /// </summary>
        public override bool Enabled
        {
            set
            {
                if (!value)
                {
                    this.ActivateSecondState(this.InternalSenderTool, true);
                }

                base.Enabled = value;
            }
        }

        public override void CommandPanelIsGoingToBeDeactivated()
        {
            // Forces Stop before the panel goes away. It then asks the panel tool to enable the
            // inactive function for this id, whether or not the stop changed anything. Tool must
            // be set, because it is read without a null check. A missing or differently typed
            // CommandData entry skips the call.
            this.ActivateSecondState(this.InternalSenderTool, true);

            IActivateCommandPanelToolInterface activateCommandPanelTool = this.Tool.CommandData["ActivateCommandPanelToolInterface"] as IActivateCommandPanelToolInterface;
            if (activateCommandPanelTool != null)
            {
                activateCommandPanelTool.EnableInactiveFunction(this.Id);
            }
        }

		#region Request

		protected override void OnCommandRequestStateChanged(object sender, int requestState)
		{
			base.OnCommandRequestStateChanged(sender, requestState);

            // Only request state 2 is acted on, and only while command requests are in use and the
            // command already sits in Stop. This covers Stop transitions whose notification
            // ActivateSecondState skipped because the sender was not this instance.
            if (requestState == 2)
			{
				if (this.UseCommandRequest && this.SecondStateIsActivated())
				{
					IActivateCommandPanelToolInterface activateCommandPanelTool = this.Tool.CommandData["ActivateCommandPanelToolInterface"] as IActivateCommandPanelToolInterface;
					if (activateCommandPanelTool != null)
					{
						activateCommandPanelTool.EnableInactiveFunction(this.Id);
					}
				}
			}
		}

		#endregion

        #endregion

		#region First/Second State

        protected Dictionary<SwitchCommandGraphicalState, Drawing.Image> StateTitlePictures
        {
            get
            {
                return this.stateTitlePictures;
            }
        }

        /// <summary>
        /// Reads the state before and after the base call, so the panel tool is told to disable the
        /// inactive function only on a real off-to-on change into Run. Example: the command is
        /// stopped and ActivateFirstState(x, true) is called. Previous is false and current is
        /// true, so DisableInactiveFunction(Id) runs. A repeated Run call finds previous true and
        /// does nothing extra.
        /// </summary>
        public override void ActivateFirstState(object sender, bool activate)
        {
            bool previousValue = this.FirstStateIsActivated();

            base.ActivateFirstState(sender, activate);

            bool currentValue = this.FirstStateIsActivated();

            if (currentValue && !previousValue)
            {
                IActivateCommandPanelToolInterface activateCommandPanelTool = this.Tool.CommandData["ActivateCommandPanelToolInterface"] as IActivateCommandPanelToolInterface;
                if (activateCommandPanelTool != null)
                {
                    activateCommandPanelTool.DisableInactiveFunction(this.Id);
                }
            }
        }

        public override void ActivateSecondState(object sender, bool activate)
        {
            bool previousValue = this.SecondStateIsActivated();

            base.ActivateSecondState(sender, activate);

            bool currentValue = this.SecondStateIsActivated();

            // Acts only on an off-to-on change into Stop. Without command requests any sender
            // triggers the notification. With them, only a call whose sender is this very instance
            // does, by reference comparison.
            if (currentValue && !previousValue)
            {
                if (!this.UseCommandRequest || sender == this)
                {
                    IActivateCommandPanelToolInterface activateCommandPanelTool = this.Tool.CommandData["ActivateCommandPanelToolInterface"] as IActivateCommandPanelToolInterface;
                    if (activateCommandPanelTool != null)
                    {
                        activateCommandPanelTool.EnableInactiveFunction(this.Id);
                    }
                }
            }
        }

        #endregion

        #endregion
	}

	#endregion
}
