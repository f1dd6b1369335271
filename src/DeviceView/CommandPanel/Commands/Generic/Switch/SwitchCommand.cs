using System;
using System.Drawing;
using System.Xml;

using ArchitectureLayer.Architecture;

using Tools.Xml;

using DeviceView.CommandPanel;
using DeviceView.CommandPanel.Commands.Generic.InterfaceComponent;

namespace DeviceView.CommandPanel.Commands.Generic.Switch
{
	/// <summary>
	/// Defines a graphical switch command.
	/// </summary>
	public abstract class SwitchCommand : CommandBase
	{
		#region Constants

		const string _FunctionNameGraphicalInterface = "GraphicalInterface";
		const string _FunctionNameConfigurationXsdFilePath = "ConfigurationXsdFilePath";

		const string _ErrorMsgBadCommandGraphicalInterfaceType = "{0}-{1} : the graphical interface for this command has a bad type \"{2}\". Type \"{3}\" is expected.";
		const string _ErrorMsgNoTool = "{0}-{1} : no ICommandTool has been provided. Use \"Tool\" accessor to provide one.";

		#endregion

		#region Attributes & Constructors

		SwitchCommand.CommandModes commandMode;
		protected const bool _FirstStateActivatedDefault = false;
		protected const bool _SecondStateActivatedDefault = false;

		/// <summary>
		/// Builds a new <see cref="SwitchCommand"/> instance.
		/// </summary>
		/// <param name="commandId">The identifier associated to the command, should be unique !</param>
		/// <param name="kernel">The <see cref="IKernel"/> of the application.</param>
		protected SwitchCommand(string commandId, IKernel kernel)
			: base(commandId, kernel)
		{
			// Creates interface commands.
			firstStateCommandInterfaceComponent = new SwitchCommandStateInterfaceComponentBase(_FirstStateDataXmlNodeName, kernel);
			secondStateCommandInterfaceComponent = new SwitchCommandStateInterfaceComponentBase(_SecondStateDataXmlNodeName, kernel);

			RegisterInterfaceComponent( FirstStateCommandInterfaceComponent);
			RegisterInterfaceComponent(SecondStateCommandInterfaceComponent);

			genericDataBehaviourDataXmlReader.RootRead += new CustomNodeReader.RootReadEventHandler(ReadSwitchModeDataConfiguration);

			genericDataXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(genericDataXmlReader, _SwitchGenericDataXmlNodeName);
			genericDataBehaviourDataXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(genericDataBehaviourDataXmlReader, _SwitchBehaviourDataXmlNodeName);

			GenericDataXmlReader.RegisterChildReader(genericDataBehaviourDataXmlReaderProvider);
			CustomDataXmlReader.RegisterChildReader(genericDataXmlReaderProvider);
			CustomDataXmlReader.RegisterChildReader(FirstStateCommandInterfaceComponent.RootXmlReaderProvider);
			CustomDataXmlReader.RegisterChildReader(SecondStateCommandInterfaceComponent.RootXmlReaderProvider);

			ConfigurationRootNodeName = _RootXmlNodeName;
		}

		~SwitchCommand()
		{
			genericDataBehaviourDataXmlReader.RootRead -= new CustomNodeReader.RootReadEventHandler(ReadSwitchModeDataConfiguration);
		}

		#endregion

		#region Graphical interface access

		protected virtual ISwitchCommandGraphicalInterface GraphicalInterface
		{
			get
			{
				ISwitchCommandGraphicalInterface switchCommandGraphicalInterface = null;

				ICommandBaseGraphicalInterface commandGraphicalInterface = base.GraphicalInterface;

				// Cast GraphicalInterface to ISwitchCommandGraphicalInterface.
				if(commandGraphicalInterface != null)
					switchCommandGraphicalInterface = commandGraphicalInterface as ISwitchCommandGraphicalInterface;

				return switchCommandGraphicalInterface;
			}
		}

		#endregion

		#region Command mode

		/// <summary>
		/// Command mode.
		/// </summary>
		public CommandModes CommandMode
		{
			get
			{
				return this.commandMode;
			}
			set
			{
				this.commandMode = value;

				if(GraphicalInterface != null)
					GraphicalInterface.CommandMode = this.commandMode;
			}
		}

		#endregion

		#region Values

		protected virtual System.Collections.Generic.IDictionary<SwitchCommandGraphicalState, Image> GetStateTitlePictures()
		{
			return null;
		}

		protected void SetPreviousStates()
		{
			previousFirstStateActivated = FirstStateIsActivated();
			previousSecondStateActivated = SecondStateIsActivated();
		}

		void RestorePreviousStates()
		{
			restoringPreviousCommandState = true;

			ActivateFirstState(this, previousFirstStateActivated);
			ActivateSecondState(this, previousSecondStateActivated);

			restoringPreviousCommandState = false;
		}

		#endregion

		#region First state

		/// <summary>
		/// The <see cref="CommandInterfaceComponentBase"/> associated with the A state.
		/// </summary>
		protected SwitchCommandStateInterfaceComponentBase FirstStateCommandInterfaceComponent
		{
			get
			{
				return this.firstStateCommandInterfaceComponent;
			}
		}

		/// <summary>
		/// <see cref="StateEventHandler"/> that handles the change of states.
		/// </summary>
		public event StateEventHandler FirstStateChanged;

		/// <summary>
		/// Activates the A state.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="activate"><see langword="true"/> to activate state control, <see langword="false"/> to desactivate.</param>
		public virtual void ActivateFirstState(object sender, bool activate)
		{
			// If not activating FirstState.
			if(!activatingFirstState)
			{
				// Gets current states.
				if(!activatingSecondState && !UseCommandRequest)
					SetPreviousStates();

				activatingFirstState = true;

				bool valueChange;
				// If FirstState value has changed.
				if((firstStateActivated != activate) && (FirstStateEnabled || (sender == this) || (sender == FirstStateCommandInterfaceComponent)))
				{
					// Accepts state change if there is no command request state or a command request is currently in progress.
					valueChange = (CommandRequestState == CommandRequestStates.NoRequest) || restoringPreviousCommandState || UseCommandRequest;

					if(valueChange)
					{
						firstStateActivated = activate;

						// If command is in on/off mode.
						if(CommandMode == CommandModes.Switch)
							ActivateSecondState(this, !activate);	// Call ActivateSecondState to ensure that Second State is updated
																	// in graphical interface and other commands same state is updated
																	// with the virtual ActivateSecondState method if any.
						else if((CommandMode == CommandModes.ThreeStates) && firstStateActivated)
							// Switch Second State desactivation.
							ActivateSecondState(this, false);

						// Call SetValue to ensure that First State command interface is updated
						// and issues ValueChanged event.
						// NOTE : test is done in the SetValue call to avoid infinite loops.
						if(sender != FirstStateCommandInterfaceComponent)
							FirstStateCommandInterfaceComponent.SetValue(this, firstStateActivated);
					}
				}
				else
					// No value change happened.
					valueChange = false;

				// Call UpdateFirstStateActivatedInterface to notify graphical interface
				// and manage SecondState.
				if((sender != GraphicalInterface) && (GraphicalInterface != null))
					UpdateFirstStateActivatedInterface(this, firstStateActivated);

				if(valueChange)
				{
					// Raise FirstStateChanged event.
					if(FirstStateChanged != null)
						FirstStateChanged(this.InternalSenderTool.GetSenderForOutside(sender), firstStateActivated);

					// Notify status changed in case of command request currently in progress.
					if((sender != this) && !restoringPreviousCommandState && UseCommandRequest)
						CommandRequestState = CommandRequestStates.WaitingForRequest;
				}

				activatingFirstState = false;
			}
		}

		/// <summary>
		/// Indicates if the first state is activated.
		/// </summary>
		/// <returns><see langword="true"/> if the first state is activated, <see langword="false"/> otherwise.</returns>
		public bool FirstStateIsActivated()
		{
			return this.firstStateActivated;
		}

		/// <summary>
		/// Update graphical interface with activation/desactivation value for state 1.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="value">The value associated with the change : <see langword="true"/> if the state is pressed, <see langword="false"/> otherwise.</param>
		protected virtual void UpdateFirstStateActivatedInterface(object sender, bool value)
		{
			// Graphical interface activation.
			if((GraphicalInterface != null) && (sender != GraphicalInterface))
				GraphicalInterface.ActivateFirstState(sender, value);
		}

		/// <summary>
		/// Update graphical interface with the label associated with state 1.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="title">The new title.</param>
		protected virtual void UpdateFirstStateLabelInterface(object sender, string title)
		{
			// Graphical interface update.
			if(FirstStateCommandInterfaceComponent.TitleInterfaceUpdateAllowed && (GraphicalInterface != null) && (sender != GraphicalInterface))
			{
				if(title == null)
					title = string.Empty;

				GraphicalInterface.FirstStateLabel = title;
			}
		}

		/// <summary>
		/// Update graphical interface with the label background color associated with state 1.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="color">The new forecolor.</param>
		protected virtual void UpdateFirstStateBackColorInterface(object sender, Color color)
		{
			// Graphical interface update.
			if(FirstStateCommandInterfaceComponent.TitleInterfaceUpdateAllowed && (!color.Equals(Color.Empty)) && (GraphicalInterface != null) && (sender != GraphicalInterface))
				GraphicalInterface.FirstStateBackColor = color;
		}

		/// <summary>
		/// Update graphical interface with the label forecolor associated with state 1.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="color">The new forecolor.</param>
		protected virtual void UpdateFirstStateForeColorInterface(object sender, Color color)
		{
			// Graphical interface update.
			if(FirstStateCommandInterfaceComponent.TitleInterfaceUpdateAllowed && (!color.Equals(Color.Empty)) && (GraphicalInterface != null) && (sender != GraphicalInterface))
				GraphicalInterface.FirstStateForeColor = color;
		}

		/// <summary>
		/// <see langword="true"/> if the first state is enabled, <see langword="false"/> otherwise.
		/// </summary>
		public bool FirstStateEnabled
		{
			get
			{
				return FirstStateCommandInterfaceComponent.GetEnabled() && FirstStateInternalEnabled;
			}
			protected set
			{
				FirstStateCommandInterfaceComponent.SetEnabled(this, value);
			}
		}

		/// <summary>
		/// Internal value indicating if the first state is enabled (in case of command request for example).
		/// </summary>
		protected bool FirstStateInternalEnabled
		{
			get
			{
				return firstStateInternalEnabled;
			}
			set
			{
				// Command has changed.
				if(FirstStateInternalEnabled != value)
				{
					firstStateInternalEnabled = value;

					// Updates interface.
					UpdateFirstStateEnabledInterface(this, FirstStateEnabled);
				}
			}
		}

		/// <summary>
		/// Updates graphical interface with first state enable.
		/// </summary>
		/// <param name="sender">Sender of the change event.</param>
		/// <param name="enabled"><see langword="true"/> if first state is enabled, <see langword="false"/> otherwise.</param>
		protected virtual void UpdateFirstStateEnabledInterface(object sender, bool enabled)
		{
			if((GraphicalInterface != null) && (sender != GraphicalInterface))
				GraphicalInterface.FirstStateEnabled = enabled;
		}

		/// <summary>
		/// <see langword="true"/> if the first state is visible, <see langword="false"/> otherwise.
		/// </summary>
		public bool FirstStateVisible
		{
			get
			{
				return FirstStateCommandInterfaceComponent.GetVisible();
			}
			protected set
			{
				FirstStateCommandInterfaceComponent.SetVisible(this, value);
			}
		}

		/// <summary>
		/// Updates graphical interface with first state visibility.
		/// </summary>
		/// <param name="sender">Sender of the change event.</param>
		/// <param name="visible"><see langword="true"/> if first state is visible, <see langword="false"/> otherwise.</param>
		protected virtual void UpdateFirstStateVisibleInterface(object sender, bool visible)
		{
			if((GraphicalInterface != null) && (sender != GraphicalInterface))
				GraphicalInterface.FirstStateVisible = visible;
		}

		#endregion

		#region B state control

		/// <summary>
		/// The <see cref="CommandInterfaceComponentBase"/> associated with the B state.
		/// </summary>
		protected SwitchCommandStateInterfaceComponentBase SecondStateCommandInterfaceComponent
		{
			get
			{
				return this.secondStateCommandInterfaceComponent;
			}
		}

		/// <summary>
		/// <see cref="StateEventHandler"/> that handles the change of states.
		/// </summary>
		public event StateEventHandler SecondStateChanged;

		/// <summary>
		/// Activates the B state.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="activate"><see langword="true"/> to activate state control, <see langword="false"/> to desactivate.</param>
		public virtual void ActivateSecondState(object sender, bool activate)
		{
			// If not activating SecondState.
			if(!activatingSecondState)
			{
				// Gets current states.
				if(!activatingFirstState && !UseCommandRequest)
					SetPreviousStates();

				activatingSecondState = true;

				bool valueChange;

				// If SecondState value has changed.
				if((secondStateActivated != activate) && (SecondStateEnabled || (sender == this) || (sender == SecondStateCommandInterfaceComponent)))
				{
					// Accepts state change if there is no command request state or a command request is currently in progress.
					valueChange = (this.CommandRequestState == CommandRequestStates.NoRequest) || restoringPreviousCommandState || UseCommandRequest;

					if(valueChange)
					{
						secondStateActivated = activate;

						// If command is in on/off mode.
						if(CommandMode == CommandModes.Switch)
							ActivateFirstState(this, !activate);	// Call ActivateFirstState to ensure that First State is updated
																	// in graphical interface and other commands same state is updated
																	// with the virtual ActivateFirstState method if any.
						else if((CommandMode == CommandModes.ThreeStates) && secondStateActivated)
							// Switch First State desactivation.
							ActivateFirstState(this, false);
						
						// Call SetValue to ensure that Second State command interface is updated
						// and issues ValueChanged event.
						// NOTE : test is done in the SetValue call to avoid infinite loops.
						if(sender != SecondStateCommandInterfaceComponent)
							SecondStateCommandInterfaceComponent.SetValue(this, secondStateActivated);
					}
				}
				else
					// No value change happened.
					valueChange = false;

				// Call UpdateSecondStateActivatedInterface to notify graphical interface
				// and manage FirstState.
				if((sender != this.GraphicalInterface) && (this.GraphicalInterface != null))
					UpdateSecondStateActivatedInterface(this, secondStateActivated);

				if(valueChange)
				{
					// Raise SecondStateChanged event.
					if(SecondStateChanged != null)
						SecondStateChanged(this.InternalSenderTool.GetSenderForOutside(sender), secondStateActivated);

					// Notify status changed in case of command request currently in progress.
					if((sender != this) && !restoringPreviousCommandState && UseCommandRequest)
						CommandRequestState = CommandRequestStates.WaitingForRequest;
				}

				activatingSecondState = false;
			}
		}

		/// <summary>
		/// Indicates if the second state is activated.
		/// </summary>
		/// <returns><see langword="true"/> if the second state is activated, <see langword="false"/> otherwise.</returns>
		public bool SecondStateIsActivated()
		{
			return this.secondStateActivated;
		}

		/// <summary>
		/// Update graphical interface with activation/desactivation value for state 2.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="value">The value associated with the change : <see langword="true"/> if the state is pressed, <see langword="false"/> otherwise.</param>
		protected virtual void UpdateSecondStateActivatedInterface(object sender, bool value)
		{
			// Graphical interface activation.
			if((GraphicalInterface != null) && (sender != GraphicalInterface))
				GraphicalInterface.ActivateSecondState(sender, value);
		}

		/// <summary>
		/// Update graphical interface with the label associated with state 2.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="label">The new label.</param>
		protected virtual void UpdateSecondStateLabelInterface(object sender, string label)
		{
			// Graphical interface update.
			if(SecondStateCommandInterfaceComponent.TitleInterfaceUpdateAllowed && (GraphicalInterface != null) && (sender != GraphicalInterface))
			{
				if(label == null)
					label = string.Empty;

				GraphicalInterface.SecondStateLabel = label;
			}
		}

		/// <summary>
		/// Update graphical interface with the label background color associated with state 2.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="color">The new forecolor.</param>
		protected virtual void UpdateSecondStateBackColorInterface(object sender, Color color)
		{
			// Graphical interface update.
			if(SecondStateCommandInterfaceComponent.TitleInterfaceUpdateAllowed && (!color.Equals(Color.Empty)) && (GraphicalInterface != null) && (sender != GraphicalInterface))
				GraphicalInterface.SecondStateBackColor = color;
		}

		/// <summary>
		/// Update graphical interface with the label forecolor associated with state 2.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="color">The new forecolor.</param>
		protected virtual void UpdateSecondStateForeColorInterface(object sender, Color color)
		{
			// Graphical interface update.
			if(SecondStateCommandInterfaceComponent.TitleInterfaceUpdateAllowed && (!color.Equals(Color.Empty)) && (GraphicalInterface != null) && (sender != GraphicalInterface))
				GraphicalInterface.SecondStateForeColor = color;
		}

		/// <summary>
		/// <see langword="true"/> if the Second state is enabled, <see langword="false"/> otherwise.
		/// </summary>
		public bool SecondStateEnabled
		{
			get
			{
				return this.SecondStateCommandInterfaceComponent.GetEnabled() && SecondStateInternalEnabled;
			}
			protected set
			{
				this.SecondStateCommandInterfaceComponent.SetEnabled(this, value);
			}
		}

		/// <summary>
		/// Internal value indicating if the Second state is enabled (in case of command request for example).
		/// </summary>
		protected bool SecondStateInternalEnabled
		{
			get
			{
				return secondStateInternalEnabled;
			}
			set
			{
				// Command has changed.
				if(SecondStateInternalEnabled != value)			
				{
					secondStateInternalEnabled = value;

					// Updates interface.
					UpdateSecondStateEnabledInterface(this, SecondStateEnabled);
				}
			}
		}

		/// <summary>
		/// Updates graphical interface with second state enable.
		/// </summary>
		/// <param name="sender">Sender of the change event.</param>
		/// <param name="enabled"><see langword="true"/> if second state is enabled, <see langword="false"/> otherwise.</param>
		protected virtual void UpdateSecondStateEnabledInterface(object sender, bool enabled)
		{
			if((GraphicalInterface != null) && (sender != GraphicalInterface))
				GraphicalInterface.SecondStateEnabled = enabled;
		}

		/// <summary>
		/// <see langword="true"/> if the Second state is visible, <see langword="false"/> otherwise.
		/// </summary>
		public bool SecondStateVisible
		{
			get
			{
				return SecondStateCommandInterfaceComponent.GetVisible();
			}
			protected set
			{
				SecondStateCommandInterfaceComponent.SetVisible(this, value);
			}
		}

		/// <summary>
		/// Updates graphical interface with Second state visibility.
		/// </summary>
		/// <param name="sender">Sender of the change event.</param>
		/// <param name="visible"><see langword="true"/> if Second state is visible, <see langword="false"/> otherwise.</param>
		protected virtual void UpdateSecondStateVisibleInterface(object sender, bool visible)
		{
			if((GraphicalInterface != null) && (sender != GraphicalInterface))
				GraphicalInterface.SecondStateVisible = visible;
		}

		#endregion

		#region Global update

		protected override void UpdateInterface()
		{
			// Calls base method.
			base.UpdateInterface();

			// Update first state interface from component new values.

			// Title value.
			UpdateFirstStateLabelInterface(this, FirstStateCommandInterfaceComponent.GetTitleValue());

			// Back color.
			UpdateFirstStateBackColorInterface(this, FirstStateCommandInterfaceComponent.GetTitleBackColor());

			// Fore color.
			UpdateFirstStateForeColorInterface(this, FirstStateCommandInterfaceComponent.GetTitleForeColor());

			// Is activated.
			UpdateFirstStateActivatedInterface(this, FirstStateIsActivated());

			// Enabled.
			UpdateFirstStateEnabledInterface(this, FirstStateEnabled);

			// Visible.
			UpdateFirstStateVisibleInterface(this, FirstStateCommandInterfaceComponent.GetVisible());

			// Update second state interface from component new values.

			// Title value.
			UpdateSecondStateLabelInterface(this, SecondStateCommandInterfaceComponent.GetTitleValue());

			// Back color.
			UpdateSecondStateBackColorInterface(this, SecondStateCommandInterfaceComponent.GetTitleBackColor());

			// Fore color.
			UpdateSecondStateForeColorInterface(this, SecondStateCommandInterfaceComponent.GetTitleForeColor());

			// Is activated.
			UpdateSecondStateActivatedInterface(this, SecondStateIsActivated());

			// Enabled.
			UpdateSecondStateEnabledInterface(this, SecondStateEnabled);

			// Visible.
			UpdateSecondStateVisibleInterface(this, SecondStateCommandInterfaceComponent.GetVisible());
		}

		#endregion

		#region Communication with GUI

		void FirstStateChangedHandler(object sender, bool state)
		{
			if(sender != this)
				ActivateFirstState(sender, state);
		}

		void SecondStateChangedHandler(object sender, bool state)
		{
			if(sender != this)
				ActivateSecondState(sender, state);
		}

		#endregion

		#region CommandBase members over-ride

		/// <summary>
		/// Gets the <see cref="SwitchCommand"/> configuration XSD schema file path information.
		/// </summary>
		protected override string ConfigurationXsdFilePath
		{
			get
			{
				string configurationXsdFilePath = null;

				if(Tool != null)
				{
					// Gets full file path.
					configurationXsdFilePath = Tool.GetFullAbsoluteDataPath(null, _SwitchCommandConfigurationXsdPath);
				}

				return configurationXsdFilePath;
			}
		}

		public override void Initialize()
		{
			base.Initialize ();

			// Interface components.
			FirstStateCommandInterfaceComponent.ValueChanged += new CommandValueInterfaceComponentBase<bool>.ValueEventHandler(FirstStateChangedHandler);
			FirstStateCommandInterfaceComponent.TitleValueChanged += new CommandInterfaceComponentBase.TitleValueEventHandler(UpdateFirstStateLabelInterface);
			FirstStateCommandInterfaceComponent.TitleForeColorChanged += new CommandInterfaceComponentBase.ColorEventHandler(UpdateFirstStateForeColorInterface);
			FirstStateCommandInterfaceComponent.TitleBackColorChanged += new CommandInterfaceComponentBase.ColorEventHandler(UpdateFirstStateBackColorInterface);
			FirstStateCommandInterfaceComponent.EnabledChanged += new CommandInterfaceComponentBase.EnabledEventHandler(UpdateFirstStateEnabledInterface);
			FirstStateCommandInterfaceComponent.VisibleChanged += new CommandInterfaceComponentBase.VisibleEventHandler(UpdateFirstStateVisibleInterface);

			SecondStateCommandInterfaceComponent.ValueChanged += new CommandValueInterfaceComponentBase<bool>.ValueEventHandler(SecondStateChangedHandler);
			SecondStateCommandInterfaceComponent.TitleValueChanged += new CommandInterfaceComponentBase.TitleValueEventHandler(UpdateSecondStateLabelInterface);
			SecondStateCommandInterfaceComponent.TitleForeColorChanged += new CommandInterfaceComponentBase.ColorEventHandler(UpdateSecondStateForeColorInterface);
			SecondStateCommandInterfaceComponent.TitleBackColorChanged += new CommandInterfaceComponentBase.ColorEventHandler(UpdateSecondStateBackColorInterface);
			SecondStateCommandInterfaceComponent.EnabledChanged += new CommandInterfaceComponentBase.EnabledEventHandler(UpdateSecondStateEnabledInterface);
			SecondStateCommandInterfaceComponent.VisibleChanged += new CommandInterfaceComponentBase.VisibleEventHandler(UpdateSecondStateVisibleInterface);

			// Graphical interface.
			if(GraphicalInterface != null)
			{
				GraphicalInterface.CommandMode = this.CommandMode;
				GraphicalInterface.FirstStateEntered += new SwitchCommandStateEventHandler(FirstStateChangedHandler);
				GraphicalInterface.FirstStateLeft += new SwitchCommandStateEventHandler(FirstStateChangedHandler);
				GraphicalInterface.SecondStateEntered += new SwitchCommandStateEventHandler(SecondStateChangedHandler);
				GraphicalInterface.SecondStateLeft += new SwitchCommandStateEventHandler(SecondStateChangedHandler);

				GraphicalInterface.StateTitlePictures = GetStateTitlePictures();
			}

			SetPreviousStates();
		}

		public override void Release()
		{
			// Graphical interface.
			if(GraphicalInterface != null)
			{
				GraphicalInterface.FirstStateEntered -= new SwitchCommandStateEventHandler(FirstStateChangedHandler);
				GraphicalInterface.FirstStateLeft -= new SwitchCommandStateEventHandler(FirstStateChangedHandler);
				GraphicalInterface.SecondStateEntered -= new SwitchCommandStateEventHandler(SecondStateChangedHandler);
				GraphicalInterface.SecondStateLeft -= new SwitchCommandStateEventHandler(SecondStateChangedHandler);
			}

			// Interface components.
			FirstStateCommandInterfaceComponent.ValueChanged -= new CommandValueInterfaceComponentBase<bool>.ValueEventHandler(FirstStateChangedHandler);
			FirstStateCommandInterfaceComponent.TitleValueChanged -= new CommandInterfaceComponentBase.TitleValueEventHandler(UpdateFirstStateLabelInterface);
			FirstStateCommandInterfaceComponent.TitleForeColorChanged -= new CommandInterfaceComponentBase.ColorEventHandler(UpdateFirstStateForeColorInterface);
			FirstStateCommandInterfaceComponent.TitleBackColorChanged -= new CommandInterfaceComponentBase.ColorEventHandler(UpdateFirstStateBackColorInterface);
			FirstStateCommandInterfaceComponent.EnabledChanged -= new CommandInterfaceComponentBase.EnabledEventHandler(UpdateFirstStateEnabledInterface);
			FirstStateCommandInterfaceComponent.VisibleChanged -= new CommandInterfaceComponentBase.VisibleEventHandler(UpdateFirstStateVisibleInterface);

			SecondStateCommandInterfaceComponent.ValueChanged -= new CommandValueInterfaceComponentBase<bool>.ValueEventHandler(SecondStateChangedHandler);
			SecondStateCommandInterfaceComponent.TitleValueChanged -= new CommandInterfaceComponentBase.TitleValueEventHandler(UpdateSecondStateLabelInterface);
			SecondStateCommandInterfaceComponent.TitleForeColorChanged -= new CommandInterfaceComponentBase.ColorEventHandler(UpdateSecondStateForeColorInterface);
			SecondStateCommandInterfaceComponent.TitleBackColorChanged -= new CommandInterfaceComponentBase.ColorEventHandler(UpdateSecondStateBackColorInterface);
			SecondStateCommandInterfaceComponent.EnabledChanged -= new CommandInterfaceComponentBase.EnabledEventHandler(UpdateSecondStateEnabledInterface);
			SecondStateCommandInterfaceComponent.VisibleChanged -= new CommandInterfaceComponentBase.VisibleEventHandler(UpdateSecondStateVisibleInterface);

			base.Release ();
		}

		/// <summary>
		/// Notifies the <see cref="SwitchCommand"/> that the associated panel is going to be activated.
		/// </summary>
		public override void CommandPanelIsGoingToBeActivated()
		{
			base.CommandPanelIsGoingToBeActivated();

			SetPreviousStates();
		}

		#endregion

		#region Inherited from CommandBase

		public override bool Enabled
		{
			set
			{
				base.Enabled = value;

				FirstStateCommandInterfaceComponent.SetEnabled(this, Enabled);
				SecondStateCommandInterfaceComponent.SetEnabled(this, Enabled);
			}
		}

		public override bool Visible
		{
			set
			{
				// Call base method.
				base.Visible = value;

				FirstStateCommandInterfaceComponent.SetVisible(this, Visible);
				SecondStateCommandInterfaceComponent.SetVisible(this, Visible);
			}
		}

		#endregion


		protected override void OnCommandRequestStateChanged(object sender, int requestState)
		{
			// Request states state machine.
			if(UseCommandRequest)
			{
				switch(requestState)
				{
						// WaitingForRequest.
					case CommandRequestStates.WaitingForRequest :
						FirstStateInternalEnabled = false;
						SecondStateInternalEnabled = false;
						break;

						// NewRequest.
					case CommandRequestStates.NewRequest :
						SetPreviousStates();
						CommandRequestState = CommandRequestStates.NoRequest;
						break;

						// NoRequest.
					case CommandRequestStates.NoRequest :
						FirstStateInternalEnabled = true;
						SecondStateInternalEnabled = true;
						break;

						// NewCancelRequest.
					case CommandRequestStates.NewCancelRequest :
						RestorePreviousStates();
						CommandRequestState = CommandRequestStates.NoRequest;
						break;
				}

				// Updates interface.
				UpdateFirstStateEnabledInterface(this, FirstStateEnabled);
				UpdateSecondStateEnabledInterface(this, SecondStateEnabled);
			}
		}

		#region XML configuration data management

		protected CustomNodeReader GenericDataXmlReader
		{
			get
			{
				return genericDataXmlReader;
			}
		}

		protected CustomNodeReader.StaticReaderProviderFromName GenericDataXmlReaderProvider
		{
			get
			{
				return genericDataXmlReaderProvider;
			}
		}

		protected CustomNodeReader GenericDataBehaviourDataXmlReader
		{
			get
			{
				return genericDataBehaviourDataXmlReader;
			}
		}

		protected CustomNodeReader.StaticReaderProviderFromName GenericDataBehaviourDataXmlReaderProvider
		{
			get
			{
				return genericDataBehaviourDataXmlReaderProvider;
			}
		}
		
		/// <summary>
		/// Handler to read the switch mode Configuration.
		/// </summary>
		/// <param name="switchDataReader">The <see cref="XmlReader"/> instance used to read data in XML configuration file.</param>
		protected virtual void ReadSwitchModeDataConfiguration(XmlReader switchDataReader)
		{
			string switchMode = switchDataReader[_SwitchBehaviourSwitchModeXmlAttributeName];

			if(!string.IsNullOrEmpty(switchMode))
			{
				// Switches on supported mode string.
				switch(switchMode)
				{
						// Switch mode.
					case _SwitchCommandModeXmlValueName :
						CommandMode = SwitchCommand.CommandModes.Switch;
						break;

						// Three states mode.
					case _3StatesCommandModeXmlValueName :
						commandMode = SwitchCommand.CommandModes.ThreeStates;
						break;

						// Four states mode.
					case _4StatesCommandModeXmlValueName :
						CommandMode = SwitchCommand.CommandModes.FourStates;
						break;
				}
			}
		}

		#endregion

		#region XML configuration data attributes constant values

		#region Switch command configuration

		/// <summary>
		/// The XSD XML configuration file path.
		/// </summary>
		protected const string _SwitchCommandConfigurationXsdPath = ".\\data\\Schemas\\DtmFmk\\DeviceDomain\\DeviceView\\CommandPanel\\Commands\\Generic\\Switch\\SwitchCommandConfigurationSchema.xsd";

		#endregion

		#endregion

		#region SwitchCommands mode configurations

		const string _RootXmlNodeName = "SwitchCommandConfiguration";

		const string _SwitchGenericDataXmlNodeName = "GenericData";
		readonly CustomNodeReader genericDataXmlReader = new CustomNodeReader(_SwitchGenericDataXmlNodeName);
		readonly CustomNodeReader.StaticReaderProviderFromName genericDataXmlReaderProvider;

		const string _SwitchBehaviourDataXmlNodeName = "BehaviourData";
		readonly CustomNodeReader genericDataBehaviourDataXmlReader = new CustomNodeReader(_SwitchBehaviourDataXmlNodeName);
		readonly CustomNodeReader.StaticReaderProviderFromName genericDataBehaviourDataXmlReaderProvider;

		#region Behaviour attribute enum parsing

		const string _SwitchBehaviourSwitchModeXmlAttributeName = "mode";

		const string _FirstStateDataXmlNodeName = "FirstStateData";
		const string _SecondStateDataXmlNodeName = "SecondStateData";

		#region XMl file modes

		const string _SwitchCommandModeXmlValueName = "Switch";
		const string _3StatesCommandModeXmlValueName = "3 states";
		const string _4StatesCommandModeXmlValueName = "4 states";

		#endregion

		#endregion

		#endregion

		#region Command states management

		#region First state commands.

		bool firstStateInternalEnabled = true;

		#endregion

		#region Second state commands.

		bool secondStateInternalEnabled = true;

		#endregion

		#endregion

		#region Command modes management

		public enum CommandModes
		{
			/// <summary>
			/// Switch mode.
			/// </summary>
			Switch = 0,

			/// <summary>
			/// 3 states mode.
			/// </summary>
			ThreeStates,

			/// <summary>
			/// 4 states mode.
			/// </summary>
			FourStates
		}

		#endregion

		#region StateControlHandler delegate.

		public delegate void StateEventHandler(object sender, bool state);

		#endregion

		#region First state commands.

		bool restoringPreviousCommandState;
		bool previousFirstStateActivated;
		bool previousSecondStateActivated;

		/// <summary>
		/// Stores the <see cref="CommandInterfaceComponentBase"/> for the A state.
		/// </summary>
		readonly SwitchCommandStateInterfaceComponentBase firstStateCommandInterfaceComponent;

		/// <summary>
		/// Indicates is the first state is activated.
		/// </summary>
		bool firstStateActivated;

		/// <summary>
		/// Boolean indicating if A state is currently activated programmed activation).
		/// </summary>
		bool activatingFirstState;

		#endregion

		#region Second state control

		/// <summary>
		/// Stores the <see cref="CommandInterfaceComponentBase"/> for the B state.
		/// </summary>
		readonly SwitchCommandStateInterfaceComponentBase secondStateCommandInterfaceComponent;

		/// <summary>
		/// Indicates is the Second state is activated.
		/// </summary>
		bool secondStateActivated;

		/// <summary>
		/// Boolean indicating if B state is currently activated programmed activation).
		/// </summary>
		bool activatingSecondState;

		#endregion
	}
}
