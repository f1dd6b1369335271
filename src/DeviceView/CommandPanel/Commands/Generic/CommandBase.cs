using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using ParametersManager.Valorizations.Attributes;
using Tools.Xml;

using ArchitectureLayer.Architecture;
using DeviceView.CommandPanel.Commands.Generic.Component;
using DeviceView.CommandPanel.Commands.Generic.InterfaceComponent;
using DeviceView.CommandPanel.Panels.Generic;

namespace DeviceView.CommandPanel.Commands.Generic
{
	///
	/// <summary>
	/// Class that adapts a kernel to the application framework.
	/// </summary>
	/// 
	public abstract class CommandBase : ICommand, ICommandToolCustomer
	{
		#region Constants
		///
		/// <summary>
		/// Name of the function "LoadConfiguration".
		/// </summary>
		/// 
		private const string _FunctionNameLoadConfiguration = "LoadConfiguration";

		///
		/// <summary>
		/// Name of the function "ConfigurationXsdFilePath".
		/// </summary>
		/// 
		private const string _FunctionNameConfigurationXsdFilePath = "ConfigurationXsdFilePath";

		///
		/// <summary>
		/// Name of the function "CommandRequestStateChangedHandler".
		/// </summary>
		/// 
		private const string _FunctionNameCommandRequestStateChangedHandler = "CommandRequestStateChangedHandler";

		///
		/// <summary>
		/// Name of the parameter "configurationReader".
		/// </summary>
		/// 
		private const string _ParameterNameConfigurationReader = "configurationReader";

		///
		/// <summary>
		/// Name of the parameter "eventArguments".
		/// </summary>
		/// 
		private const string _ParameterNameEventArguments = "eventArguments";

		///
		/// <summary>
		/// Error message with a parameter that must not be null.
		/// </summary>
		/// <remarks>
		/// 0 : function name.
		/// 1 : instance name.
		/// 2 : concerned parameter.
		/// </remarks>
		/// 
		private const string _ErrorMsgParameterCanNotBeNull = "{0}-{1} : parameter \"{2}\" can not be null.";

		///
		/// <summary>
		/// Error message for an empty configuration reader.
		/// </summary>
		/// <remarks>
		/// 0 : function name.
		/// 1 : instance name.
		/// </remarks>
		/// 
		private const string _ErrorMsgNoConfigurationReader = "{0}-{1} : no configuration reader has been provided. Use \"ConfigurationXmlReader\" accessor to provide one.";

		///
		/// <summary>
		/// Error message for no ICommandTool provided.
		/// </summary>
		/// <remarks>
		/// 0 : function name.
		/// 1 : instance name.
		/// </remarks>
		/// 
		private const string _ErrorMsgNoTool = "{0}-{1} : no ICommandTool has been provided. Use \"Tool\" accessor to provide one.";

		///
		/// <summary>
		/// Error message for bad parameter type.
		/// </summary>
		/// <remarks>
		/// 0 : function name.
		/// 1 : instance name.
		/// 2 : concerned parameter.
		/// 3 : parameter type.
		/// 4 : expected type.
		/// </remarks>
		/// 
		private const string _ErrorMsgBadParamaterType = "{0}-{1} : parameter \"{2}\" has type \"{3}\", type \"{4}\" is expected.";
		#endregion

		#region Attributes
		///
		/// <summary>
		/// Indentifier
		/// </summary>
		/// 
		private readonly string id;

		///
		/// <summary>
		/// Interface component.
		/// </summary>
		/// 
		private readonly CommandInterfaceComponentBase commandInterfaceComponent;

		///
		/// <summary>
		/// Graphical interface
		/// </summary>
		/// 
		private ICommandBaseGraphicalInterface graphicalInterface;

		///
		/// <summary>
		/// "true" if the command is currently enabled, "false" else.
		/// </summary>
		/// 
		private bool enabled;

		///
		/// <summary>
		/// Command tool interface. Can not be null.
		/// </summary>
		/// 
		private ICommandTool tool;
		#endregion

		#region Component data ids
		///
		/// <summary>
		/// Identifier of the component handling the requests state.
		/// </summary>
		/// 
		private const string _CommandRequestStateComponentId = "CommandRequestStateDataComponent";

		///
		/// <summary>
		/// Value of the error request state.
		/// </summary>
		/// 
		protected const int _CommandRequestStateError = -1;

		///
		/// <summary>
		/// Value of the pending request state.
		/// </summary>
		/// 
		protected const int _CommandRequestStatePending = 1;

		///
		/// <summary>
		/// Value of the executed request state.
		/// </summary>
		/// 
		protected const int _CommandRequestStateExecuted = 2;

		///
		/// <summary>
		/// Value of the null request state.
		/// </summary>
		/// 
		protected const int _CommandRequestStateNull = 0;

		///
		/// <summary>
		/// Data component skimming the requests state.
		/// </summary>
		/// 
		private readonly IntegerDataComponentDefault commandRequestStateDataComponent;
		#endregion

		#region Attributes
		///
		/// <summary>
		/// Kernel.
		/// </summary>
		/// 
		protected IKernel kernel;

		///
		/// <summary>
		/// use Title Picture Update.
		/// </summary>
		/// 
		private bool useTitlePictureUpdate;

		///
		/// <summary>
		/// Picture the command title when disabled.
		/// </summary>
		/// 
		private Image titlePictureCommandDisabled;

		///
		/// <summary>
		/// Picture the command title when enabled.
		/// </summary>
        /// 
		private Image titlePictureCommandEnabled;

		///
		/// <summary>
		/// Picture the command title when enabled and title picture unknown.
		/// </summary>
		/// 
		private Image titlePictureUnknownState;

		///
		/// <summary>
		/// Title Picture Attribute.
		/// </summary>
		/// 
		private IAttribute titlePictureAttribute;

		///
		/// <summary>
		/// Specific pictures to display, indexed with title picture attribute values.
		/// </summary>
		/// 
		private IDictionary<string, Image> titlePictures;
		#endregion

		#region Components
		///
		/// <summary>
		/// List of interface generic component list.
		/// </summary>
		/// 
		private readonly List<IInterfaceComponent> interfaceComponents = new List<IInterfaceComponent>();

		///
		/// <summary>
		/// Graphical component manager handling the extra data components.
		/// </summary>
		/// 
		private readonly ComponentManager extraDataComponentManager = new ComponentManager();

		///
		/// <summary>
		/// Graphical component manager handling the action data components.
		/// </summary>
		/// 
		private readonly ComponentManager commandDataComponentManager = new ComponentManager();
		#endregion

		#region	XML readers
		///
		/// <summary>
		/// Configuration xml reader.
		/// </summary>
		/// 
		private CustomNodeReader configurationXmlReader;

		///
		/// <summary>
		/// XML root reader provider.
		/// </summary>
		/// 
		private CustomNodeReader.StaticReaderProviderFromName rootXmlReaderProvider;

		///
		/// <summary>
		/// XML behaviour data reader provider.
		/// </summary>
		/// 
		private CustomNodeReader.StaticReaderProviderFromName behaviourDataXmlReaderProvider;

		///
		/// <summary>
		/// XML custom data reader provider.
		/// </summary>
		/// 
		private CustomNodeReader.StaticReaderProviderFromName customDataXmlReaderProvider;
		#endregion

		#region Data Components
		///
		/// <summary>
		/// "true" if the command uses the requests state, "false" else.
		/// </summary>
		/// 
		private bool useCommandRequest = true;

		///
		/// <summary>
		/// Component loader allowing to load the extra data component managed by the command component manager.
		/// </summary>
		/// 
		private readonly ComponentLoader extraDataComponentLoader;
		#endregion

		#region XML configuration file informations
		///
		/// <summary>
		/// Data representation XML configuration validation schema path.
		/// </summary>
		/// 
		private const string _CommandConfigurationXsdPath = @".\data\Schemas\DtmFmk\DeviceDomain\DeviceView\CommandPanel\Commands\Generic\CommandBaseConfigurationSchema.xsd";

		///
		/// <summary>
		/// Root XML node name in the configuration file.
		/// </summary>
		/// 
		private const string _RootXmlNodeName = "CommandConfiguration";

		///
		/// <summary>
		/// Name of the XML node containing the common data in the configuration file.
		/// </summary>
		/// 
		private const string _CommonDataXmlNodeName = "CommandCommonData";

		///
		/// <summary>
		/// Name of the XML node containing the behaviour data in the configuration file.
		/// </summary>
		/// 
		private const string _CommonDataBehaviourDataXmlNodeName = "BehaviourData";

		///
		/// <summary>
		/// Name of the behaviour data XML node containing the selected state in the configuration file.
		/// </summary>
		/// 
		private const string _CommonDataBehaviourDataRequestDataXmlNodeName = "RequestStateData";

		///
		/// <summary>
		/// Name of the XML node containing the custom data in the configuration file.
		/// </summary>
		/// 
		private const string _CustomDataXmlNodeName = "CommandCustomData";

		///
		/// <summary>
		/// Name of the common data XML node containing the extra data list.
		/// </summary>
		/// 
		private const string _CommonDataExtraDataListXmlNodeName = "ExtraDataList";

		///
		/// <summary>
		/// Name of the extra data list XML node containing the extra datas in the configuration file.
		/// </summary>
		/// 
		private const string _CommonDataExtraDataListExtraDataXmlNodeName = "ExtraData";

		///
		/// <summary>
		/// Name of the extra data XML node containing the ID in the configuration file.
		/// </summary>
		/// 
		private const string _CommonDataExtraDataListExtraDataComponentIdXmlAttributeName = "extraDataId";

		///
		/// <summary>
		/// Name of the extra data XML node containing the boolean data in the configuration file.
		/// </summary>
		/// 
		private const string _CommonDataExtraDataListExtraDataBooleanDataXmlNodeName = "BooleanData";

		///
		/// <summary>
		/// Name of the extra data XML node containing the enbum yes/no data in the configuration file.
		/// </summary>
		/// 
		private const string _CommonDataExtraDataListExtraDataEnumYesNoDataXmlNodeName = "EnumYesNoData";

		///
		/// <summary>
		/// Name of the extra data XML node containing the string data in the configuration file.
		/// </summary>
		/// 
		private const string _CommonDataExtraDataListExtraDataStringDataXmlNodeName = "StringData";

		///
		/// <summary>
		/// Name of the extra data XML node containing the color string data in the configuration file.
		/// </summary>
		/// 
		private const string _CommonDataExtraDataListExtraDataColorStringDataXmlNodeName = "ColorStringData";

		///
		/// <summary>
		/// Name of the extra data XML node containing the unsigned short data in the configuration file.
		/// </summary>
		/// 
		private const string _CommonDataExtraDataListExtraDataUnsignedShortDataXmlNodeName = "UnsignedShortData";
		#endregion

		#region Dynamic requests interface
		///
		/// <summary>
		/// Class allowing to handle simultaneous dynamic requests between the command, its childrens and the tool.
		/// </summary>
		/// 
		private readonly InternalSenderTool internalSenderTool;
		#endregion

		#region Abstract methods
		///
		/// <summary>
		/// Executed when the data state gets changed.
		/// </summary>
		/// 
		/// <param name="sender">Method caller object</param>
		/// <param name="requestState">New object data state</param>
		/// 
		protected abstract void OnCommandRequestStateChanged(object sender, int requestState);

		///
		/// <summary>
		/// Launches the command.
		/// </summary>
		/// 
		/// <param name="arguments">Command arguments</param>
		/// 
		public abstract void LaunchCommand(params object[] arguments);
		#endregion

		#region Construction
		///
		/// <summary>
		/// Instantiates a new command.
		/// </summary>
		/// 
		/// <param name="commandId">Identifier</param>
		/// <param name="kernel">Framework instance</param>
		/// 
		protected CommandBase(string commandId, IKernel kernel)
		{
			// Sets the identifier and framework instance.
			this.id = commandId;
			this.kernel = kernel;

			// Only managed objects are held; they are released through Release, not by finalization.
			GC.SuppressFinalize(this);

			// Creates the interface component.
			commandInterfaceComponent = new CommandInterfaceComponentBase(kernel);

			// Creates the data component skimming the requests state.
			commandRequestStateDataComponent = new IntegerDataComponentDefault(kernel);

			// Creates the component loader.
			extraDataComponentLoader = new ComponentLoader(kernel);

			// Creates the internal sender tool.
			internalSenderTool = new InternalSenderTool(this);

			// Sets the command internal tool.
			internalSenderTool.RegisterInternalSender(internalSenderTool);

			// Update readeras.
			CustomDataXmlReader.RootRead += LoadCustomConfiguration;

			// Registers the command interface component.
			RegisterInterfaceComponent(commandInterfaceComponent);

			// Attach tool recipient to the component managers.
			RegisterCommandToolCustomer(ExtraDataComponentManager);
			RegisterCommandToolCustomer(CommandDataComponentManager);

			// Applies the configuration root node name to the common data root node in the interface component.
			commandInterfaceComponent.ConfigurationRootNodeName = _CommonDataXmlNodeName;

			// Set default command interface initial states.
			commandInterfaceComponent.SetEnabled(this, enabled);
			commandInterfaceComponent.SetVisible(this, visible);

			// Applies the configuration the request data state node name to the request data state component root provider.
			CommandRequestStateDataComponent.RootXmlReaderProvider.NodeName = _CommonDataBehaviourDataRequestDataXmlNodeName;

			// Registers the request data state component in the command data component manager.
			CommandDataComponentManager.Add(_CommandRequestStateComponentId, CommandRequestStateDataComponent);

			// Add this object as ExtraDataComponentManager holder.
			ExtraDataComponentLoader.ComponentManager = ExtraDataComponentManager;

			// Applies the configuration the extra data list node name to the component loader root provider.
			ExtraDataComponentLoader.RootXmlReaderProvider.NodeName = _CommonDataExtraDataListXmlNodeName;

			// Applies the configuration the extra data node name to the component container provider.
			ExtraDataComponentLoader.ComponentContainerXmlReaderProvider.NodeName = _CommonDataExtraDataListExtraDataXmlNodeName;

			// Applies the configuration the extra data attribute that holds the data component to load identifier.
			ExtraDataComponentLoader.ComponentIdXmlAttributeName = _CommonDataExtraDataListExtraDataComponentIdXmlAttributeName;

			// Applies the configuration the extra data boolean data node name to the corresponding provider.
			ExtraDataComponentLoader.BoolDataComponentDescriptorXmlReaderProvider.NodeName = _CommonDataExtraDataListExtraDataBooleanDataXmlNodeName;

			// Applies the configuration the extra data enslume yes/no data node name to the corresponding provider.
			ExtraDataComponentLoader.EnumYesNoDataComponentDescriptorXmlReaderProvider.NodeName = _CommonDataExtraDataListExtraDataEnumYesNoDataXmlNodeName;

			// Applies the configuration the extra data string data node name to the corresponding provider.
			ExtraDataComponentLoader.StringDataComponentDescriptorXmlReaderProvider.NodeName = _CommonDataExtraDataListExtraDataStringDataXmlNodeName;

			// Applies the configuration the extra data color string data node name to the corresponding provider.
			ExtraDataComponentLoader.ColorStringDataComponentDescriptorXmlReaderProvider.NodeName = _CommonDataExtraDataListExtraDataColorStringDataXmlNodeName;

			// Applies the configuration the extra data unsigned short data node name to the corresponding provider.
			ExtraDataComponentLoader.UnsignedShortDataComponentDescriptorXmlReaderProvider.NodeName = _CommonDataExtraDataListExtraDataUnsignedShortDataXmlNodeName;

			// Registers the data component skimming the requests state changes.
			CommandRequestStateDataComponent.ValueChanged += new ComponentValueChangedDelegate(CommandRequestStateChangedHandler);

			// Create the specific readers providers.
			rootXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(RootXmlReader, _RootXmlNodeName);
			customDataXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(CustomDataXmlReader, _CustomDataXmlNodeName);
			behaviourDataXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(BehaviourDataXmlReader, _CommonDataBehaviourDataXmlNodeName);

			// Build reader trees.
			commandInterfaceComponent.RootXmlReader.RegisterChildReader(ExtraDataComponentLoader.RootXmlReaderProvider);
			RootXmlReader.RegisterChildReader(commandInterfaceComponent.RootXmlReaderProvider);
			RootXmlReader.RegisterChildReader(customDataXmlReaderProvider);
			commandInterfaceComponent.RootXmlReader.RegisterChildReader(BehaviourDataXmlReaderProvider);
			BehaviourDataXmlReader.RegisterChildReader(CommandRequestStateDataComponent.RootXmlReaderProvider);

			// Applies the root reader as configuration reader.
			ConfigurationXmlReader = RootXmlReader;
		}
		#endregion

		#region Destruction
		///
		/// <summary>
		/// Destroys the command.
		/// </summary>
		/// 
		~CommandBase()
		{
			// Releases the graphical interface of the command.
			Release();

			// Unregistersthe command internal tool.
			this.InternalSenderTool.UnregisterInternalSender();

			// Unregisters the command tool recipients.
			UnregisterCommandToolCustomers();

			// Removes all interface components.
			interfaceComponents.Clear();

			// Update readeras.
			CommandRequestStateDataComponent.ValueChanged -= CommandRequestStateChangedHandler;
			CustomDataXmlReader.RootRead -= LoadCustomConfiguration;
		}
		#endregion

		#region Internal sender
		///
		/// <summary>
		/// Internal requests sender.
		/// </summary>
		/// 
		protected InternalSenderTool InternalSenderTool
		{
			get
			{
				return internalSenderTool;
			}
		}
		#endregion

		#region Component interface
		///
		/// <summary>
		/// Registers a new interface component.
		/// </summary>
		/// 
		/// <param name="interfaceComponent">The interface component to be registered.</param>
		/// 
		protected void RegisterInterfaceComponent(IInterfaceComponent interfaceComponent)
		{
			if (!interfaceComponents.Contains(interfaceComponent))
			{
				interfaceComponents.Add(interfaceComponent);
				RegisterCommandToolCustomer(interfaceComponent);
				this.InternalSenderTool.RegisterInternalSender(interfaceComponent);
			}
		}

		///
		/// <summary>
		/// Initializes all interface components.
		/// </summary>
		/// 
		protected void InitializeInterfaceComponents()
		{
			// Update all interface componentss.
			for (int i = 0, iLen = interfaceComponents.Count; i < iLen; i++)
				interfaceComponents[i].Initialize();
		}

		///
		/// <summary>
		/// Releases all interface components.
		/// </summary>
		/// 
		protected void ReleaseInterfaceComponents()
		{
			// Update all interface componentss.
			for (int i = 0, iLen = interfaceComponents.Count; i < iLen; i++)
				interfaceComponents[i].Release();
		}

		///
		/// <summary>
		/// Updates all interface components relative to their configuration data object.
		/// </summary>
		/// 
		protected void UpdatesInterfaceComponents()
		{
			// Update all interface componentss.
			for (int i = 0, iLen = interfaceComponents.Count; i < iLen; i++)
				interfaceComponents[i].Update();
		}

		///
		/// <summary>
		/// Accessor. Defines the device operation interface component handling the command device operation interface parameters.
		/// </summary>
		/// 
		protected virtual CommandInterfaceComponentBase CommandInterfaceComponent
		{
			get
			{
				return commandInterfaceComponent;
			}
		}

		///
		/// <summary>
		/// Accessor. Command graphical interface.
		/// </summary>
		/// 
		protected virtual ICommandBaseGraphicalInterface GraphicalInterface
		{
			get
			{
				return graphicalInterface;
			}
		}

		///
		/// <summary>
		/// Accessor. "true" if the command uses the requests state, "false" else.
		/// </summary>
		/// 
		protected bool UseCommandRequest
		{
			get
			{
				return useCommandRequest;
			}
			set
			{
				// Sets the requests state usage.
				useCommandRequest = value;
			}
		}

		///
		/// <summary>
		/// Accessor. Requests state.
		/// </summary>
		/// 
		protected int CommandRequestState
		{
			get
			{
				// Returns the requests state
				return CommandRequestStateDataComponent.GetValue();
			}
			set
			{
				// Sets the requests state.
				if (CommandRequestState != value)
				{
					// Sets the requests state.
					CommandRequestStateDataComponent.SetValue(this, value);
				}
			}
		}

		///
		/// <summary>
		/// Called when the request data state of the command is changed.
		/// </summary>
		/// 
		/// <param name="sender">Sender method object.</param>
		/// <param name="eventArguments">Event arguments</param>
		/// 
		private void CommandRequestStateChangedHandler(object sender, EventArgs eventArguments)
		{
			// Treat the argument as a ValueChangedEventArguments with cast.
			DataComponentBase<int>.ValueChangedEventArguments valueChangedEventArguments = eventArguments as DataComponentBase<int>.ValueChangedEventArguments;

			if (valueChangedEventArguments != null)
			{
				// Launch the callback for requests adaptation.
				OnCommandRequestStateChanged(sender, valueChangedEventArguments.DataValue);
			}
		}

		///
		/// <summary>
		/// Accessor. Extra data component manager.
		/// </summary>
		/// 
		protected ComponentManager ExtraDataComponentManager
		{
			get
			{
				return extraDataComponentManager;
			}
		}

		///
		/// <summary>
		/// Accessor. Action data component manager.
		/// </summary>
		/// 
		protected ComponentManager CommandDataComponentManager
		{
			get
			{
				return commandDataComponentManager;
			}
		}

		///
		/// <summary>
		/// Accessor. Data component skimming the data state.
		/// </summary>
		/// 
		protected IntegerDataComponentDefault CommandRequestStateDataComponent
		{
			get
			{
				return commandRequestStateDataComponent;
			}
		}

		///
		/// <summary>
		/// Accessor. Component state loader.
		/// </summary>
		/// 
		protected ComponentLoader ExtraDataComponentLoader
		{
			get
			{
				return extraDataComponentLoader;
			}
		}
		#endregion

		#region Command settings
		public ICommandTool Tool
		{
			get
			{
				return tool;
			}
			set
			{
				tool = value;

				// For all registered tool customers, assign the tool.
				for (int i = 0, iLen = commandToolCustomers.Count; i < iLen; i++)
					commandToolCustomers[i].Tool = Tool;
			}
		}

		public virtual Control Control
		{
			get
			{
				// Prepare nedded objets.
				Control control = null;

				if (GraphicalInterface != null)
				{
					// Get the control.
					control = GraphicalInterface.Control;
				}

				// Return needed objets.
				return control;
			}
		}

		public string Id
		{
			get
			{
				return id;
			}
		}

		public virtual string Title
		{
			get
			{
				// Gets the command title from the interface component.
				return CommandInterfaceComponent.GetTitleValue();
			}
			protected set
			{
				// Sets the command title.
				CommandInterfaceComponent.SetTitleValue(this, value);
			}
		}

		public virtual bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;

				// Enable available action valorizations components.
				CommandDataComponentManager.EnabledComponents(value);

				// Activate available action valorizations components.
				CommandDataComponentManager.ActivateComponents(value);

				// Sets the device operation interface enabled state.
				CommandInterfaceComponent.SetEnabled(this, enabled);

				UpdateTitlePicture();
			}
		}
		#endregion

		#region Visibility
		///
		/// <summary>
		/// "true" if the command is currently visible, "false" else.
		/// </summary>
		/// 
		private bool visible = true;

		public virtual bool Visible
		{
			get
			{
				return visible;
			}
			set
			{
				visible = value;

				// Sets the device operation interface visible state.
				CommandInterfaceComponent.SetVisible(this, visible);

				UpdateTitlePicture();
			}
		}
		#endregion

		#region Configuration file loading
		///
		/// <summary>
		/// Accessor. Returns the path to the data representation XSD file path, "null" if not available.
		/// </summary>
		/// 
		protected virtual string ConfigurationXsdFilePath
		{
			get
			{
				// Get the XSD file path.
				string xsdFilePath = null;

				if (Tool != null)
				{
					xsdFilePath = Tool.GetFullAbsoluteDataPath(null, _CommandConfigurationXsdPath);
				}

				// Definitive file path.
				return xsdFilePath;
			}
		}

		public virtual void LoadConfiguration(string configurationFilePath)
		{
			// Prepare needed objects.
			string xsdFilePath = ConfigurationXsdFilePath;

			// Opens a new xml reader with the configuration file.
			using (XmlReader configurationReader = Tools.Xml.Reading.CreateXmlReaderFromFile(kernel.FilesManager, configurationFilePath, true, true, new string[] { xsdFilePath }))
			{
				// Loads the specific configuration.
				LoadConfiguration(configurationReader);

				// Closes the reader.
				configurationReader.Close();
			}
		}
		#endregion

		#region Initialization and release
		public virtual void Initialize()
		{
			InitializeInterfaceComponents();

			// Initializes the extra and action data component managers.
			ExtraDataComponentManager.InitializeComponents();
			CommandDataComponentManager.InitializeComponents();

			// Creates the graphical interface.
			graphicalInterface = CreateGraphicalInterface();

			// Registers to the command interface component.
			CommandInterfaceComponent.TitleValueChanged += UpdateTitleValueInterface;
			commandInterfaceComponent.TitleBackColorChanged += UpdateTitleBackColorInterface;
			commandInterfaceComponent.TitleForeColorChanged += UpdateTitleForeColorInterface;
			CommandInterfaceComponent.EnabledChanged += UpdateEnabledInterface;
			CommandInterfaceComponent.VisibleChanged += UpdateVisibleInterface;

			if (GraphicalInterface != null)
			{
				// Registers the graphical interface.
				this.InternalSenderTool.RegisterInternalSender(this.GraphicalInterface);

				// Initializes the graphical interface.
				GraphicalInterface.Initialize();
			}

			// Updates the command interface from the associated configuration objects.
			UpdateInterface();
		}

		public virtual void Release()
		{
			// Unregisters from the command interface component.
			CommandInterfaceComponent.TitleValueChanged -= UpdateTitleValueInterface;
			commandInterfaceComponent.TitleBackColorChanged -= UpdateTitleBackColorInterface;
			commandInterfaceComponent.TitleForeColorChanged -= UpdateTitleForeColorInterface;
			CommandInterfaceComponent.EnabledChanged -= UpdateEnabledInterface;
			CommandInterfaceComponent.VisibleChanged -= UpdateVisibleInterface;

			if (GraphicalInterface != null)
			{
				// Releases the graphical interface.
				GraphicalInterface.Release();
				graphicalInterface = null;
			}

			// Releases the extra and action data component managers.
			CommandDataComponentManager.ReleaseComponents();
			ExtraDataComponentManager.ReleaseComponents();

			// Release all interface components.
			ReleaseInterfaceComponents();
		}
		#endregion

		#region System requests
		public virtual void CommandPanelIsInitialized()
		{
		}

		public virtual void CommandPanelIsGoingToBeReleased()
		{
		}

		public virtual void CommandPanelIsGoingToBeDisplayed()
		{
			UpdatesInterfaceComponents();
			UpdateTitlePicture();
		}

		public virtual void CommandPanelIsGoingToBeHidden()
		{
		}

		public virtual void CommandPanelIsGoingToBeActivated()
		{
			UpdateTitlePicture();
		}

		public virtual void CommandPanelIsGoingToBeDeactivated()
		{
		}
		#endregion

		#region Interface update callback methods
		///
		/// <summary>
		/// Creates the graphical interface.
		/// </summary>
		/// 
		/// <returns>The new interface.</returns>
		/// 
		protected abstract ICommandBaseGraphicalInterface CreateGraphicalInterface();

		///
		/// <summary>
		/// Loads the specific command configuration from the suppltied reader.
		/// </summary>
		/// 
		/// <param name="configurationReader">Reader opened on the configuration file.</param>
		/// 
		public virtual void LoadConfiguration(XmlReader configurationReader)
		{
			// Loads the general configuration.
			ConfigurationXmlReader.Read(configurationReader);

			// Update interface components.
			UpdatesInterfaceComponents();
		}

		public virtual void LoadCustomConfiguration(XmlReader configurationReader)
		{
		}

		///
		/// <summary>
		/// Updates the command interface relative to its
		/// configuration objects.
		/// </summary>
		/// 
		protected virtual void UpdateInterface()
		{
			// Updates the device operation interface title.
			UpdateTitleValueInterface(this, CommandInterfaceComponent.GetTitleValue());

			// Updates the device operation interface title back color.
			UpdateTitleBackColorInterface(this, CommandInterfaceComponent.GetTitleBackColor());

			// Updates the device operation interface title fore color.
			UpdateTitleForeColorInterface(this, commandInterfaceComponent.GetTitleForeColor());

			// Updates the device operation interface enabled state.
			UpdateEnabledInterface(this, CommandInterfaceComponent.GetEnabled());

			// Updates the device operation interface visible state.
			UpdateVisibleInterface(this, CommandInterfaceComponent.GetVisible());
		}

		///
		/// <summary>
		/// Updates the command title interface to display it.
		/// </summary>
		/// 
		/// <param name="sender">Method caller object</param>
		/// <param name="title">Device command item title</param>
		/// 
		protected virtual void UpdateTitleValueInterface(object sender, string title)
		{
			// Updates the device operation interface title if allowed.
			if (CommandInterfaceComponent.TitleInterfaceUpdateAllowed && GraphicalInterface != null && sender != this.GraphicalInterface)
			{
				if (title == null)
					title = string.Empty;

				this.GraphicalInterface.Title = title;
			}
		}

		///
		/// <summary>
		/// Updates the command title back color interface to display it.
		/// </summary>
		/// 
		/// <param name="sender">Method caller object</param>
		/// <param name="color">Device command item title back color</param>
		/// 
		protected virtual void UpdateTitleBackColorInterface(object sender, Color color)
		{
			// Updates the device operation interface enabled title back color state if allowed.
			if (CommandInterfaceComponent.TitleInterfaceUpdateAllowed && !color.Equals(Color.Empty) && GraphicalInterface != null && sender != this.GraphicalInterface)
			{
				this.GraphicalInterface.TitleBackColor = color;
			}
		}

		///
		/// <summary>
		/// Updates the command title fore color interface to display it.
		/// </summary>
		/// 
		/// <param name="sender">Method caller object</param>
		/// <param name="color">Device command item title fore color</param>
		/// 
		protected virtual void UpdateTitleForeColorInterface(object sender, Color color)
		{
			// Updates the device operation interface enabled title fore color state if allowed.
			if (CommandInterfaceComponent.TitleInterfaceUpdateAllowed && !color.Equals(Color.Empty) && GraphicalInterface != null && sender != this.GraphicalInterface)
			{
				this.GraphicalInterface.TitleForeColor = color;
			}
		}

		///
		/// <summary>
		/// Updates the command enabled  to display it.
		/// </summary>
		/// 
		/// <param name="sender">Method caller object</param>
		/// <param name="enabled">Command "enable" acceptance state</param>
		/// 
		protected virtual void UpdateEnabledInterface(object sender, bool enabled)
		{
			// Updates the command enabled state if allowed.
			if ( commandInterfaceComponent.EnabledInterfaceUpdateAllowed && GraphicalInterface != null && sender != this.GraphicalInterface)
			{
				// Updates the graphical interface.
				this.GraphicalInterface.Enabled = enabled;
			}
		}

		///
		/// <summary>
		/// Updates the command interface the graphical
		/// representation of its "visible" state.
		/// </summary>
		/// 
		/// <param name="sender">Method caller object</param>
		/// <param name="visible">Data "visible" acceptance state</param>
		/// 
		protected virtual void UpdateVisibleInterface(object sender, bool visible)
		{
			// Updates the command visible state if allowed.
			if ( commandInterfaceComponent.VisibleInterfaceUpdateAllowed && GraphicalInterface != null && sender != this.GraphicalInterface)
			{
				// Updates the graphical interface.
				this.GraphicalInterface.Visible = visible;
			}
		}

		protected bool UseTitlePictureUpdate
		{
			get
			{
				return useTitlePictureUpdate;
			}
			set
			{
				useTitlePictureUpdate = value;
			}
		}

        protected Image TitlePicture
        {
			get
            {
                Image titlePicture = null;

				if (GraphicalInterface != null)
                {
					titlePicture = GraphicalInterface.TitlePicture;
				}

				return titlePicture;
            }
            set
            {
                if (GraphicalInterface != null)
                {
                    GraphicalInterface.TitlePicture = value;
                }
            }
        }

        protected bool TitlePictureVisible
        {
            get
            {
                bool titlePictureVisible = false;

				if (GraphicalInterface != null)
                {
                    titlePictureVisible = GraphicalInterface.TitlePictureVisible;
                }

                return titlePictureVisible;
            }
            set
            {
                if (GraphicalInterface != null)
                {
                    GraphicalInterface.TitlePictureVisible = value;
                }
            }
        }
        
        protected Image TitlePictureCommandDisabled
		{
			get
			{
				return titlePictureCommandDisabled;
			}
			set
			{
				titlePictureCommandDisabled = value;

				UpdateTitlePicture();
			}
		}

		protected Image TitlePictureCommandEnabled
		{
			get
			{
				return titlePictureCommandEnabled;
			}
			set
			{
				titlePictureCommandEnabled = value;

				UpdateTitlePicture();
			}
		}

		protected Image TitlePictureUnknownState
		{
			get
			{
				return titlePictureUnknownState;
			}
			set
			{
				titlePictureUnknownState = value;

				UpdateTitlePicture();
			}
		}

		protected IAttribute TitlePictureAttribute
		{
			get
			{
				return titlePictureAttribute;
			}
			set
			{
				// Unregister from the previous attribute if exists.
				if (titlePictureAttribute != null)
				{
					titlePictureAttribute.ValueChanged -= new IAttributeValueChangedHandler(TitlePictureAttributeHandler);
				}

				// Sets the attribute.
				titlePictureAttribute = value;

				// Register to the new attribute.
				if (titlePictureAttribute != null)
				{
					titlePictureAttribute.ValueChanged += new IAttributeValueChangedHandler(TitlePictureAttributeHandler);
				}
			}
		}

		private void TitlePictureAttributeHandler(object sender, IAttribute attribute)
		{
			// Update title picture.
			UpdateTitlePicture();
		}

		protected virtual string GetTitlePictureAttributeValue(IAttribute attribute)
		{
			string attributeValue = null;

			if (attribute != null)
			{
				attributeValue = attribute.AsObject().ToString();
			}

			return attributeValue;
		}

		///
		/// <summary>
		/// Changes the title picture according to state.
		/// </summary>
		/// 
		protected virtual void UpdateTitlePicture()
		{
			// Update title picture if allowed.
			if (UseTitlePictureUpdate)
			{
				// Current title picture.
				Image titlePictureImage = null;

				if (!Enabled)
				{
					// Command is disabled.
					titlePictureImage = TitlePictureCommandDisabled;
				}
				else
				{
					// Command is enabled.
					titlePictureImage = TitlePictureCommandEnabled;
					if (TitlePictureAttribute != null)
					{
						// Default image if attribute does not define a valid one.
						titlePictureImage = TitlePictureUnknownState;

						// Attribute image.
						string attributeValue = GetTitlePictureAttributeValue(TitlePictureAttribute);
						if (attributeValue != null)
						{
							// Try to find image.
							if (TitlePictures != null && TitlePictures.ContainsKey(attributeValue))
							{
								// Attribute value is known.
								titlePictureImage = TitlePictures[attributeValue];
							}
						}
					}
				}

				// Update.
				TitlePicture = titlePictureImage;
			}
		}

		public IDictionary<string, Image> TitlePictures
		{
			get
			{
				return titlePictures;
			}
			set
			{
				titlePictures = value;
			}
		}
		#endregion

		#region Tool recipients
		///
		/// <summary>
		/// List of tool recipients (tool customers).
		/// </summary>
		/// 
		private readonly IList<ICommandToolCustomer> commandToolCustomers = new List<ICommandToolCustomer>();

		///
		/// <summary>
		/// Registers a new command tool customer.
		/// </summary>
		/// 
		/// <param name="commandToolCustomer">The new command tool customer.</param>
		/// 
		protected void RegisterCommandToolCustomer(ICommandToolCustomer commandToolCustomer)
		{
			// If the recipient is not yet registered, assign the tool.
			if (!commandToolCustomers.Contains(commandToolCustomer))
			{
				// Assigns the tool interface.
				commandToolCustomer.Tool = Tool;

				// Registers the recipient.
				commandToolCustomers.Add(commandToolCustomer);
			}
		}

		///
		/// <summary>
		/// Unregisters a command tool customer.
		/// </summary>
		/// 
		/// <param name="commandToolCustomer">The command tool customer to unregister.</param>
		/// 
		protected void UnregisterCommandToolCustomer(ICommandToolCustomer commandToolCustomer)
		{
			// If the recipient is registered, remove it.
			if (commandToolCustomers.Contains(commandToolCustomer))
			{
				// Unregisters the recipient.
				commandToolCustomers.Remove(commandToolCustomer);
			}
		}

		///
		/// <summary>
		/// Unregisters all command tool customers.
		/// </summary>
		/// 
		protected void UnregisterCommandToolCustomers()
		{
			// Unregisters the recipients.
			commandToolCustomers.Clear();
		}
		#endregion

		#region Xml reader access
		///
		/// <summary>
		/// Accessor. Configuration xml file reader.
		/// </summary>
		/// 
		protected CustomNodeReader ConfigurationXmlReader
		{
			get
			{
				return configurationXmlReader;
			}
			set
			{
				configurationXmlReader = value;

				rootXmlReaderProvider.SetReader(configurationXmlReader);
			}
		}

		///
		/// <summary>
		/// Accessor. Name of the root xml node the data in the configuration file.
		/// </summary>
		/// 
		protected string ConfigurationRootNodeName
		{
			get
			{
				return rootXmlReaderProvider.NodeName;
			}
			set
			{
				rootXmlReaderProvider.NodeName = value;
			}
		}


		///
		/// <summary>
		/// Accessor. XML root reader (wrapping CustomNodeReader).
		/// </summary>
		/// 
		protected CustomNodeReader RootXmlReader
		{
			get
			{
				return rootXmlReader;
			}
		}

		///
		/// <summary>
		/// Accessor. XML root reader provider.
		/// </summary>
		/// 
		protected CustomNodeReader.IReaderProvider RootXmlReaderProvider
		{
			get
			{
				return rootXmlReaderProvider;
			}
		}

		///
		/// <summary>
		/// Accessor. XML behaviour data reader (wrapping CustomNodeReader).
		/// </summary>
		/// 
		protected CustomNodeReader BehaviourDataXmlReader
		{
			get
			{
				return behaviourDataXmlReader;
			}
		}

		///
		/// <summary>
		/// Accessor. XML behaviour data reader provider.
		/// </summary>
		/// 
		protected CustomNodeReader.IReaderProvider BehaviourDataXmlReaderProvider
		{
			get
			{
				return behaviourDataXmlReaderProvider;
			}
		}



		///
		/// <summary>
		/// Accessor. XML custom data reader (wrapping CustomNodeReader).
		/// </summary>
		/// 
		protected CustomNodeReader CustomDataXmlReader
		{
			get
			{
				return customDataXmlReader;
			}
		}

		///
		/// <summary>
		/// Accessor. XML custom data reader provider.
		/// </summary>
		/// 
		protected CustomNodeReader.StaticReaderProviderFromName CustomDataXmlReaderProvider
		{
			get
			{
				return customDataXmlReaderProvider;
			}
		}
		#endregion

		#region Xml readers of components monitored by the XmlReadingDataComponent interface component
		///
		/// <summary>
		/// XML root reader (wrapping CustomNodeReader).
		/// </summary>
		/// 
		private readonly CustomNodeReader rootXmlReader = new CustomNodeReader(_RootXmlNodeName);

		///
		/// <summary>
		/// XML behaviour data reader (wrapping CustomNodeReader).
		/// </summary>
		/// 
		private readonly CustomNodeReader behaviourDataXmlReader = new CustomNodeReader(_CommonDataBehaviourDataXmlNodeName);

		///
		/// <summary>
		/// XML custom data reader (wrapping CustomNodeReader).
		/// </summary>
		/// 
		private readonly CustomNodeReader customDataXmlReader = new CustomNodeReader(_CustomDataXmlNodeName);
		#endregion
	}
}
