/*
 * Provides an abstract Windows Forms base for command panels that host a set of registered
 * commands in a single-row table and control whether the panel is active, enabled, visible and
 * titled. Commands are registered by the subclass during Initialize, share one DefaultCommandTool,
 * and are notified at each lifecycle step (initialized, displayed, activated, deactivated, hidden,
 * released). An XML configuration is read through a tree of CustomNodeReader objects whose
 * RootRead events call the Load* methods, which bind kernel attributes found by path. Those
 * attributes and the panel's properties are kept in step both ways; a per-property "changed from
 * attribute" flag and a sender check stop a write-back loop. The host drives the panel through
 * SetPropertyValue with KERNEL, owner, CONFIGURE, INITIALIZE and RELEASE, plus BuildLayout and
 * DestroyLayout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using RENLAVO.FM.Architecture;
using KernelInterfaces.Architecture;
using DeviceView.CommandPanel.Panels;
using GUILibraryInterfaces.FunctionalPanel;
using KernelInterfaces.Techno;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using Tools.Collection;
using Tools.Xml;

namespace DeviceView.CommandPanel.Panels.Generic
{
    /// <summary>
    /// Defines a common base for command panels.
    /// </summary>
    public abstract class CommandPanelBase : FunctionalPanel, IScreenContainer, ICommandPanel,
        ICommandPanelActivationManager
    {
        #region Services names

        /// <summary>
        /// Method names stored as string constants, one for each method of the same name in this
        /// class.
        /// </summary>
        private const string _FunctionNameRegisterCommand = "RegisterCommand";
        private const string _FunctionNameVisibleAttributeValueChanged = "VisibleAttributeValueChanged";
        private const string _FunctionNameVisibleAttribute = "VisibleAttribute";
        private const string _FunctionNameLoadConfiguration = "LoadConfiguration";
        private const string _FunctionNameInitialize = "Initialize";
        private const string _FunctionNameRelease = "Release";
        private const string _FunctionNameSetPropertyValue = "SetPropertyValue";
        private const string _FunctionNameAddCommandGraphicalInterfaces = "AddCommandGraphicalInterfaces";
        private const string _FunctionNameLoadRootDataConfiguration = "LoadRootDataConfiguration";
        private const string _FunctionNameLoadCommandConfigurationData = "LoadCommandConfigurationData";
        private const string _FunctionNameLoadBehaviourDataInterfaceDataConfiguration = "LoadBehaviourDataInterfaceDataConfiguration";
        private const string _FunctionNameLoadBehaviourDataSafetyDataConfiguration = "LoadBehaviourDataSafetyDataConfiguration";
        private const string _FunctionNameActiveStateAttribute = "ActiveStateAttribute";
        private const string _FunctionNameGetActivationAllowedAttributeValue = "GetActivationAllowedAttributeValue";
        private const string _FunctionNameGetEnabledAttributeValue = "GetEnabledAttributeValue";
        private const string _FunctionNameDisplayedPanelServiceId = "DisplayedPanelServiceId";
        private const string _FunctionNameDestroyLayout = "DestroyLayout";
        private const string _FunctionNameLoadBehaviourDataServiceDataConfiguration = "LoadBehaviourDataServiceDataConfiguration";

        #endregion

        #region Parameters names

        private const string _ParameterNameCommand = "command";
        private const string _ParameterNameConfigurationReader = "configurationReader";

        #endregion

        #region Errors messages

        /// <summary>
        /// Composite format templates for String.Format; {0} and {1} open every message, and the
        /// remaining placeholders carry the offending parameter, command, attribute, type or path.
        /// </summary>
        private const string _ErrorMsgParameterCanNotBeNull = "{0}-{1} : parameter \"{2}\" can not be null.";
        private const string _ErrorMsgCommandIsAlreadyRegistered = "{0}-{1} : a command of id \"{2}\" is already registered.";
        private const string _ErrorMsgCanNotFindAttribute = "{0}-{1} : can not find the attribute \"{2}\".";
        private const string _ErrorMsgCanNotGetValueTypeFromAttribute = "{0}-{1} : can not get a \"{2}\" value type from the attribute \"{3}\".";
        private const string _ErrorMsgCommandNotRegistered = "{0}-{1} : command \"{2}\" is not registered.";
        private const string _ErrorMsgIsAlreadyInitialized = "{0}-{1} : command panel \"{2}\" is already initialized.";
        private const string _ErrorMsgIsAlreadyReleased = "{0}-{1} : command panel \"{2}\" is already released.";
        private const string _ErrorMsgPropertyHasBadType = "{0}-{1} : the given property value for \"{2}\" has the bad type \"{3}\" : type \"{4}\" is expected.";
        private const string _ErrorMsgCanNotRetrieveCommandGraphicalInterface = "{0}-{1} : can not retrieve the graphical interface for the command \"{2}\".";
        private const string _ErrorMsgNoConfigurationReader = "{0}-{1} : no configuration reader has been provided. Use \"ConfigurationXmlReader\" accessor to provide one.";
        private const string _ErrorMsgConfigurationXmlAttributeIsMissing = "{0}-{1} : configuration attribute \"{2}\" is missing.";
        private const string _ErrorMsgCanNotFindFileFullPathFromRelativePath = "{0}-{1} : can not find the full path for the file relative path \"{2}\".";
        private const string _ErrorMsgOnlyOneActivateCommandPanelCommandAllowed = "{0}-{1} : only one activate command panel command is allowed, can not use command \"{2}\".";
        private const string _ErrorMsgCanNotChangeActiveServiceWhileActive = "{0}-{1} : can not change the active service while command panel is active.";
        private const string _ErrorMsgActiveServiceShouldBeEnded = "{0}-{1} : the active service should be ended but is not.";
        private const string _ErrorMsgCanNotGetActiveServiceStepTimeFromData = "{0}-{1} : can not get the active service step time from the data \"{2}\".";
        #endregion

        #region Private attributes

        // Behaviour.
        private IAttribute activeStateAttribute = null;
        /// <summary>
        /// Set only while IsActive is being assigned from the active state attribute, so
        /// UpdateActiveStateAttribute does not write the same value back to that attribute.
        /// </summary>
        private bool activeStateChangedFromAttribute = false;
        private IAttribute activationAllowedAttribute = null;
        private IAttribute titleAttribute = null;
        /// <summary>
        /// Set while Title is assigned from the title attribute, so UpdateTitleAttribute skips the
        /// write-back.
        /// </summary>
        private bool titleChangedFromAttribute = false;
        private IAttribute enabledAllowedAttribute = null;
        private IAttribute visibleAttribute = null;
        /// <summary>
        /// Set while Visible is assigned from the visible attribute, so UpdateVisibleAttribute
        /// skips the write-back.
        /// </summary>
        private bool visibleChangedFromAttribute = false;

        private string title = string.Empty;

        /// <summary>
        /// Enabled state the caller asked for; the effective base.Enabled is this value ANDed with
        /// EnabledCommandPanelAllowed in UpdateEnabled.
        /// </summary>
        private bool enabled = true;

        /// <summary>
        /// Shared with the command tool in the constructor, so every command reaches the same
        /// dictionary through its Tool.
        /// </summary>
        private readonly Dictionary<string, object> commandData = new Dictionary<string, object>();

        /// <summary>
        /// Indicates whether the command panel has been initialized.
        /// </summary>
        private bool isInitialized = false;

        /// <summary>
        /// Indicates whether the command panel has been released.
        /// </summary>
        private bool isReleased = false;

        /// <summary>
        /// Commands keyed by Id. The command tool gets a read-only wrapper over this same
        /// dictionary, so registrations made later are visible to it too.
        /// </summary>
        private readonly Dictionary<string, ICommand> registeredCommands = new Dictionary<string, ICommand>();

        /// <summary>
        /// Commands in the order RegisterCommand accepted them; filled and cleared together with
        /// registeredCommands.
        /// </summary>
        private readonly List<ICommand> commandsOrder = new List<ICommand>();

        private readonly DefaultCommandTool commandTool = new DefaultCommandTool();

        /// <summary>
        /// The first IActivateCommandPanelCommand met during Initialize; any later one is disabled
        /// instead of taking this role.
        /// </summary>
        private IActivateCommandPanelCommand activateCommandPanelCommand = null;

        private bool activateCommandPanelAllowed = true;

        private bool enabledCommandPanelAllowed = true;

        private bool isActive = false;

        /// <summary>
        /// Becomes true once the user confirms the first-activation danger screen. No shown code
        /// resets it, so the screen appears at most once per panel instance.
        /// </summary>
        private bool activationhasBeenRequested = false;

        /// <summary>
        /// Optional external check run by ValidateActivationRequest; when null every request that
        /// reaches it is accepted.
        /// </summary>
        private ActivationRequestValidatorDelegate externalActivationRequestValidator = null;

        private string displayedPanelServiceId = null;
        /// <summary>
        /// Starts at the default of 4000 and is replaced only by a valid integer from the
        /// ServiceData configuration.
        /// </summary>
        private int activeStateServiceStepTime = _ActiveStateServiceDefaultStepTime;
        private const int _ActiveStateServiceDefaultStepTime = 4000;
        private string activeStateServiceData = null;

        /// <summary>
        /// Tracks whether the asynchronous service has reported completion: OnVisibleChanged clears
        /// IsFinished and the launcher's completion callback sets it again.
        /// </summary>
        private ActiveServiceLauncher activeServiceLauncher = new ActiveServiceLauncher();


        private const string _FirstActivationDangerScreenGuiId = "DeviceView.CommandPanel.FirstActivationDangerScreen";

        private string firstActivationDangerTextFilePath = null;
        /// <summary>
        /// Return codes of the modal dialog; only _UserChoiceOk counts as the user's consent in
        /// DisplayFirstActivationDangerScreen.
        /// </summary>
        public const int _UserChoiceOk = 1;
        public const int _UserChoiceCancel = 0;
        /// <summary>
        /// Upper-case ids that the allowed/enabled attribute readers accept in addition to "true"
        /// and "false".
        /// </summary>
        protected const string _EnumYesNoYesId = "YES";
        protected const string _EnumYesNoNoId = "NO";

        private IAttribute firstActivationDangerTextFilePathAttribute = null;

        /// <summary>
        /// Defines an instance of the command panel XML configuration.
        /// </summary>
        private CustomNodeReader configurationXmlReader = null;
        /// <summary>
        /// Defines the root XML reader provider.
        /// </summary>
        private CustomNodeReader.StaticReaderProviderFromName rootXmlReaderProvider = null;

        /// <summary>
        /// Defines an instance of the root XML configuration.
        /// </summary>
        private readonly Tools.Xml.CustomNodeReader rootXmlReader = new CustomNodeReader(_RootXmlNodeName);

        /// <summary>
        /// Providers connect each child reader to its XML node name; they are built in the
        /// constructor, and the readonly ones stay null until then.
        /// </summary>
        private readonly CustomNodeReader.StaticReaderProviderFromName behaviourDataXmlReaderProvider = null;
        /// <summary>
        /// Defines an instance of the behaviour data XML configuration.
        /// </summary>
        private readonly CustomNodeReader behaviourDataXmlReader = new CustomNodeReader(_BehaviourDataXmlNodeName);

        private readonly CustomNodeReader.StaticReaderProviderFromName behaviourDataInterfaceDataXmlReaderProvider = null;
        /// <summary>
        /// Defines an instance of the behaviour data:interface data XML configuration.
        /// </summary>
        private readonly CustomNodeReader behaviourDataInterfaceDataXmlReader = new CustomNodeReader(_BehaviourDataInterfaceDataXmlNodeName);

        private readonly CustomNodeReader.StaticReaderProviderFromName behaviourDataStateDataXmlReaderProvider = null;
        /// <summary>
        /// Defines an instance of the behaviour data:state data XML configuration.
        /// </summary>
        private readonly CustomNodeReader behaviourDataStateDataXmlReader = new CustomNodeReader(_BehaviourDataStateDataXmlNodeName);

        private readonly CustomNodeReader.StaticReaderProviderFromName behaviourDataSafetyDataXmlReaderProvider = null;
        /// <summary>
        /// Defines an instance of the behaviour data:safety data XML configuration.
        /// </summary>
        private readonly CustomNodeReader behaviourDataSafetyDataXmlReader = new CustomNodeReader(_BehaviourDataSafetyDataXmlNodeName);

        private readonly CustomNodeReader.StaticReaderProviderFromName behaviourDataServiceDataXmlReaderProvider = null;
        /// <summary>
        /// Defines an instance of the behaviour data:service data XML configuration.
        /// </summary>
        private readonly CustomNodeReader behaviourDataServiceDataXmlReader = new CustomNodeReader(_BehaviourDataServiceDataXmlNodeName);

        private CustomNodeReader.StaticReaderProviderFromName commandConfigurationsXmlReaderProvider = null;
        /// <summary>
        /// Defines an instance of the command descriptions XML configuration.
        /// </summary>
        private readonly CustomNodeReader commandDescriptionsXmlReader = new CustomNodeReader(_CommandDescriptionsXmlNodeName);

        private CustomNodeReader.StaticReaderProviderFromName commandConfigurationXmlReaderProvider = null;
        /// <summary>
        /// Defines an instance of the command description XML configuration.
        /// </summary>
        private readonly CustomNodeReader commandDescriptionXmlReader = new CustomNodeReader(_CommandDescriptionsCommandDescriptionXmlNodeName);

        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tableLayoutPanel;

        #endregion

        #region Protected constants

        /// <summary>
        /// Defines the architecture element owner gui property identifier.
        /// </summary>
        public const string _ArchitectureElementOwnerGuiPropertyId = "ARCHITECTURE_ELEMENT_OWNER";

        private const string _CommandPanelFunctionsManagerFunctionalPropertyId = "FUNCTIONS_MANAGER";
        public const string _SetKernelGuiPropertyId = "KERNEL";
        public const string _InitializeGuiPropertyId = "INITIALIZE";
        public const string _ReleaseGuiPropertyId = "RELEASE";
        public const string _ConfigureGuiPropertyId = "CONFIGURE";

        /// <summary>
        /// Relative path to the schema used to validate the configuration file;
        /// ConfigurationXsdFilePath resolves it to an absolute path.
        /// </summary>
        private const string _CommandPanelConfigurationXsdPath = @".\data\Schemas\DtmFmk\DeviceDomain\DeviceView\CommandPanel\Panels\Generic\CommandPanelBaseConfigurationSchema.xsd";
        /// <summary>
        /// Expected layout: a CommandPanelDescription root (optional titleAttributeFullPath)
        /// holding CommandDescriptions with CommandDescription(id, configurationFilePath) children,
        /// and BehaviourData with InterfaceData, StateData, SafetyData and ServiceData children.
        /// </summary>
        private const string _RootXmlNodeName = @"CommandPanelDescription";
        private const string _RootTitleXmlAttributeName = @"titleAttributeFullPath";
        private const string _BehaviourDataXmlNodeName = @"BehaviourData";
        private const string _BehaviourDataInterfaceDataXmlNodeName = @"InterfaceData";
        private const string _BehaviourDataInterfaceDataEnabledAttributeFullPathXmlAttributeName = @"enabledAttributeFullPath";
        private const string _BehaviourDataInterfaceDataVisibleAttributeFullPathXmlAttributeName = @"visibleAttributeFullPath";
        private const string _BehaviourDataStateDataXmlNodeName = @"StateData";
        private const string _BehaviourDataStateDataActiveStateAttributeFullPathXmlAttributeName = @"activeStateAttributeFullPath";
        private const string _BehaviourDataStateDataActivationAllowedAttributeFullPathXmlAttributeName = @"activationAllowedAttributeFullPath";
        private const string _BehaviourDataSafetyDataXmlNodeName = @"SafetyData";
        private const string _BehaviourDataSafetyDataFirstStateActivationDangerTextFilePathXmlAttributeName = @"firstActivationDangerTextFilePathAttributeFullPath";
        private const string _BehaviourDataServiceDataXmlNodeName = @"ServiceData";
        private const string _BehaviourDataServiceDataDisplayedPanelServiceIdXmlAttributeName = @"displayedPanelServiceId";
        private const string _BehaviourDataServiceDataDisplayedPanelServiceStepTimeXmlAttributeName = @"displayedPanelServiceStepTime";
        private const string _BehaviourDataServiceDataDisplayedPanelServiceDataXmlAttributeName = @"displayedPanelServiceData";
        private const string _CommandDescriptionsXmlNodeName = @"CommandDescriptions";
        private const string _CommandDescriptionsCommandDescriptionXmlNodeName = @"CommandDescription";
        private const string _CommandDescriptionsCommandDescriptionCommandIdXmlAttributeName = @"id";
        private const string _CommandDescriptionsCommandDescriptionCommandConfigurationFilePathXmlAttributeName = @"configurationFilePath";

        /// <summary>
        /// Function ids disabled through the functions provider while the panel is active and
        /// enabled again when it becomes inactive.
        /// </summary>
        private const string _ShowCommandPanelFunction = @"CommandPanelDisplay";
        private const string _DisconnectFunction = @"Disconnect";


        #endregion

        #region delegates

        /// <summary>
        /// Defines a delegate used to set a boolean property of the user control in a thread safe mode.
        /// </summary>
        /// <param name="value"></param>
        protected delegate void SetBoolDelegate(bool value);
        /// <summary>
        /// Defines a delegate used to run a parameterless update of the user control in a thread safe mode.
        /// </summary>
        protected delegate void SetVoidDelegate();
        #endregion

        #region Construction

        /// <summary>
        /// Create the command panel.
        /// </summary>
        protected CommandPanelBase()
        {
            // Wires the shared tool to this panel's command dictionary and data before any command
            // can be registered and handed the tool.
            CommandTool.Commands = new ReadOnlyGenericDictionary<string, ICommand>(RegisteredCommands);
            CommandTool.CommandData = commandData;
            InitializeComponent();
            // With one row and AddColumns growth, each command control added later goes into a new
            // column, so commands sit side by side.
            this.tableLayoutPanel.GrowStyle = TableLayoutPanelGrowStyle.AddColumns;

            // Root reader.
            rootXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(RootXmlReader, _RootXmlNodeName);

            // Command configurations reader.
            commandConfigurationsXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(CommandDescriptionsXmlReader, _CommandDescriptionsXmlNodeName);

            // Behaviour data reader.
            behaviourDataXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(behaviourDataXmlReader, _BehaviourDataXmlNodeName);
            // Behaviour data:state reader.
            behaviourDataStateDataXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(behaviourDataStateDataXmlReader, _BehaviourDataStateDataXmlNodeName);
            // Behaviour data:safety data.
            behaviourDataSafetyDataXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(behaviourDataSafetyDataXmlReader, _BehaviourDataSafetyDataXmlNodeName);
            // Behaviour data:service data.
            behaviourDataServiceDataXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(behaviourDataServiceDataXmlReader, _BehaviourDataServiceDataXmlNodeName);
            // Behaviour data:interface reader.
            behaviourDataInterfaceDataXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(behaviourDataInterfaceDataXmlReader, _BehaviourDataInterfaceDataXmlNodeName);

            // Command configuration reader.
            commandConfigurationXmlReaderProvider = new CustomNodeReader.StaticReaderProviderFromName(CommandDescriptionXmlReader, _CommandDescriptionsCommandDescriptionXmlNodeName);

            // Reader structure.
            RootXmlReader.RegisterChildReader(commandConfigurationsXmlReaderProvider);
            // The root reader gets two children, CommandDescriptions and BehaviourData; the four
            // behaviour sections hang under BehaviourData.
            RootXmlReader.RegisterChildReader(behaviourDataXmlReaderProvider);

            commandDescriptionsXmlReader.RegisterChildReader(commandConfigurationXmlReaderProvider);

            behaviourDataXmlReader.RegisterChildReader(behaviourDataInterfaceDataXmlReaderProvider);
            BehaviourDataXmlReader.RegisterChildReader(behaviourDataStateDataXmlReaderProvider);
            BehaviourDataXmlReader.RegisterChildReader(behaviourDataSafetyDataXmlReaderProvider);
            BehaviourDataXmlReader.RegisterChildReader(behaviourDataServiceDataXmlReaderProvider);

            // Assigned after rootXmlReaderProvider exists, because this setter retargets that
            // provider.
            ConfigurationXmlReader = rootXmlReader;

            // Each RootRead handler fires as the reader reaches its node, so loading configuration
            // becomes a series of callbacks into the Load* methods.
            rootXmlReader.RootRead += LoadRootDataConfiguration;
            commandDescriptionXmlReader.RootRead += LoadCommandConfigurationData;
            behaviourDataInterfaceDataXmlReader.RootRead += LoadBehaviourDataInterfaceDataConfiguration;
            behaviourDataStateDataXmlReader.RootRead += LoadBehaviourDataStateDataConfiguration;
            behaviourDataSafetyDataXmlReader.RootRead += LoadBehaviourDataSafetyDataConfiguration;
            behaviourDataServiceDataXmlReader.RootRead += LoadBehaviourDataServiceDataConfiguration;


            return;
        }

        ~CommandPanelBase()
        {
            // Detaches the loader handlers from the node readers when this object is finalized.
            rootXmlReader.RootRead -= LoadRootDataConfiguration;
            commandDescriptionXmlReader.RootRead -= LoadCommandConfigurationData;
            behaviourDataInterfaceDataXmlReader.RootRead -= LoadBehaviourDataInterfaceDataConfiguration;
            behaviourDataStateDataXmlReader.RootRead -= LoadBehaviourDataStateDataConfiguration;
            behaviourDataSafetyDataXmlReader.RootRead -= LoadBehaviourDataSafetyDataConfiguration;
            behaviourDataServiceDataXmlReader.RootRead -= LoadBehaviourDataServiceDataConfiguration;
        }

        #endregion

        #region ICommandPanels Titre

        /// <summary>
        /// Return and set the title of the command panel.
        /// </summary>
        public string Title
        {
            get { return title; }
            set
            {
                // The event fires only on a real change, so setting the same title again neither
                // writes the attribute nor raises TitleChanged.
                if (Title != value)
                {
                    title = value;
                    OnTitleChanged(new EventArgs());
                }
            }
        }
        /// <summary>
        /// <see cref="ICommandPanelProperties.TitleChanged"/>
        /// </summary>
        public event CommandPanelTitleChangeDelegate TitleChanged;
        /// <summary>
        /// Return the control of the command panel.
        /// </summary>
        public virtual Control CommandPanelControl
        {
            get { return this; }
        }

        #endregion

        #region Protected properties

        protected Dictionary<string, ICommand> RegisteredCommands
        {
            get { return registeredCommands; }
        }

        /// <summary>
        /// Return the command tool.
        /// </summary>
        protected DefaultCommandTool CommandTool
        {
            get { return commandTool; }
        }

        /// <summary>
        /// Return the kernel.
        /// </summary>
        protected IKernel Kernel
        {
            get { return kernel; }
            set
            {
                kernel = value;
                // Forwarded to the shared tool so commands resolve things through the same kernel
                // as the panel.
                CommandTool.Kernel = Kernel;
            }
        }
      
        /// <summary>
        /// Return the architecture element owner.
        /// </summary>
        protected IArchitectureElement ArchitectureElementOwner
        {
            // Stored only on the command tool, so the panel and its commands always agree on the
            // owner.
            get { return CommandTool.ArchitectureElementOwner; }
            set { CommandTool.ArchitectureElementOwner = value; }
        }

        /// <summary>
        /// Return as a boolean value if the command panel has been initialized or not.
        /// </summary>
        public bool IsInitialized
        {
            get { return isInitialized; }
            protected set { isInitialized = value; }
        }

        /// <summary>
        /// Return as a boolean value if the command panel has been released or not.
        /// </summary>
        public bool IsReleased
        {
            get { return isReleased; }
            protected set { isReleased = value; }
        }

        protected bool ActivationhasBeenRequested
        {
            get { return activationhasBeenRequested; }
        }

        protected IActivateCommandPanelCommand ActivateCommandPanelCommand
        {
            get { return activateCommandPanelCommand; }
        }

        /// <summary>
        /// Reads false and ignores writes when the panel has no activation command.
        /// </summary>
        protected bool ActivateCommandPanelCommandEnabled
        {
            get
            {
                bool result = false;
                if (ActivateCommandPanelCommand != null)
                {
                    result = ActivateCommandPanelCommand.Enabled;
                }
                return result;
            }
            set
            {
                if (ActivateCommandPanelCommand != null)
                {
                    ActivateCommandPanelCommand.Enabled = value;
                }
            }
        }

        protected bool ActivateCommandPanelAllowed
        {
            get { return activateCommandPanelAllowed; }
            // The change handler runs only on a real change; it may force the panel inactive and
            // recompute whether the activation command is enabled.
            private set
            {
                if (ActivateCommandPanelAllowed != value)
                {
                    activateCommandPanelAllowed = value;
                    OnActivationAllowedChanged();
                }
            }
        }

        protected bool EnabledCommandPanelAllowed
        {
            get { return enabledCommandPanelAllowed; }
            // A real change runs UpdateEnabled, which recomputes the effective Enabled state.
            private set
            {
                if (EnabledCommandPanelAllowed != value)
                {
                    enabledCommandPanelAllowed = value;
                    OnEnabledAllowedChanged();
                }
            }
        }
        
        #endregion

        #region Overridable methods

        /// <summary>
        /// Registers the commands of the command panel.
        /// </summary>
        protected abstract void RegisterCommands();

        /// <summary>
        /// Default rule: the activation command is usable exactly when activation is allowed;
        /// subclasses may add conditions.
        /// </summary>
        protected virtual bool ComputeActivateCommandPanelCommandEnabled()
        {
            return ActivateCommandPanelAllowed;
        }

        #endregion
        #region ICommandPanelActivationManager members
        /// <summary>
        /// <see cref="ICommandPanelActivationManager.RequestActivation"/>
        /// </summary>
        /// <param name="activate"><see cref="ICommandPanelActivationManager.RequestActivation"/></param>
        /// <returns><see cref="ICommandPanelActivationManager.RequestActivation"/></returns>
        public bool RequestActivation(bool activate)
        {
            // Decides whether a request is accepted; it does not change IsActive itself. It needs
            // a real change of state on an initialized, visible and enabled panel, and activation
            // must also be allowed, while deactivation skips that check.
            bool result = false;
            if ((activate != isActive) && (isInitialized) && (Visible) && (Enabled))
            {
                if (ActivateCommandPanelAllowed || (!activate))
                {
                    // Stays true for deactivation and for later activations, so only the first
                    // activation passes through the danger screen.
                    bool displayFirstActivationDangerScreen = true;
                    if (activate && !ActivationhasBeenRequested)
                    {
                        // First activation: if the user cancels, the method returns false and the
                        // flag stays clear, so the screen is shown again on the next attempt.
                        displayFirstActivationDangerScreen = DisplayFirstActivationDangerScreen();
                        if (displayFirstActivationDangerScreen)
                        {
                            activationhasBeenRequested = true;
                        }
                    }
                    // Example: on the first activation the user presses OK (1), the flag is set
                    // and the validator (or true when none) decides. A later deactivation goes
                    // straight to the validator.
                    if (displayFirstActivationDangerScreen)
                    {
                        result = ValidateActivationRequest(activate);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// <see cref="ICommandPanelActivationManager.IsEnabled"/>
        /// </summary>
        public bool IsEnabled
        {
            get { return Enabled; }
        }

        /// <summary>
        /// <see cref="ICommandPanelActivationManager.IsActive"/>
        /// </summary>
        public bool IsActive
        {
            get { return isActive; }
            protected set 
            {
                // Ignored before initialization; while hidden, only a change to false goes
                // through.
                if (isInitialized)
                {
                    if ((Visible) || (!value))
                    {
                        // Force command panel to be inactive if not allowed to be active or not allowed to be enabled.
                        if ((!ActivateCommandPanelAllowed) || (!Enabled))
                        {
                            // Example: setting true while activation is not allowed or the panel
                            // is disabled becomes false, so the panel stays or becomes inactive.
                            value = false;
                        }
                        if (value != IsActive)
                        {
                            // Commands are told before isActive changes, so they still see the old
                            // state during the notification.
                            foreach (ICommand command in RegisteredCommands.Values)
                            {
                                if (value)
                                {
                                    command.CommandPanelIsGoingToBeActivated();
                                }
                                else
                                {
                                    command.CommandPanelIsGoingToBeDeactivated();
                                }
                            }
                            isActive = value;
                            OnActivatedChanged();
                        }
                        // Runs even without a change, keeping every command except the activation
                        // command enabled exactly when the panel is active.
                        EnableCommands(IsActive, false);
                    }
                }
            }
        }

        protected virtual bool ValidateActivationRequest(bool wantedActiveState)
        {
            bool result = true;
            if (ActivationRequestValidator != null)
            {
                result = ActivationRequestValidator(wantedActiveState);
            }
            return result;
        }

        /// <summary>
        /// <see cref="CommandPanelBase.IsActive"/>
        /// </summary>
        protected virtual void OnActivatedChanged()
        {
            // Get the functions provider of the command panels from the functional properties.
            IFunctionsProvider functionsProvider;
            // The provider comes from the functional property bag; without one only the attribute
            // update and the event run.
            functionsProvider = GetPropertyValue(_CommandPanelFunctionsManagerFunctionalPropertyId) as IFunctionsProvider;
            if (functionsProvider != null)
            {
                if (IsActive)
                {
                    functionsProvider.DisableFunctions(new string[] { _ShowCommandPanelFunction, _DisconnectFunction });
                }
                else
                {
                    functionsProvider.EnableFunctions(new string[] { _ShowCommandPanelFunction, _DisconnectFunction });
                }
            }

            // Written before subscribers hear the event, so they see the attribute already up to
            // date.
            UpdateActiveStateAttribute();

            if(ActivatedChanged != null)
            {
                ActivatedChanged(IsActive);
            }
        }
        /// <summary>
        /// <see cref="ICommandPanelActivationManager.ActivatedChanged"/>
        /// </summary>
        public event CommandPanelActivatedChangeDelegate ActivatedChanged;
        public ActivationRequestValidatorDelegate ActivationRequestValidator
        {
            get { return externalActivationRequestValidator; }
            set { externalActivationRequestValidator = value; }
        }
        protected string DisplayedPanelServiceId
        {
            get { return displayedPanelServiceId; }
            // Writes are ignored while active, so configuration cannot switch the service id under
            // an active panel.
            set { if (!IsActive) displayedPanelServiceId = value; }
        }
        protected int ActiveStateServiceStepTime
        {
            get { return activeStateServiceStepTime; }
            set { activeStateServiceStepTime = value; }
        }
        protected string ActiveStateServiceData
        {
            get { return activeStateServiceData; }
            set { activeStateServiceData = value; }
        }

        #endregion


        #region Protected methods
        /// <summary>
        /// Initialize then notify, so every command is set up before any command hears that the
        /// panel is initialized; a repeat call does nothing.
        /// </summary>
        protected void LaunchInitialization()
        {
            if (!IsInitialized)
            {
                Initialize();
                // Notify the end of the initialisation.
                NotifyInitializationEnd();
            }
            return;
        }


        /// <summary>
        /// Does nothing before initialization. The activation command is left untouched unless
        /// enableActivateCommand is true, so it can stay usable while the others are off.
        /// </summary>
        protected void EnableCommands(bool enable, bool enableActivateCommand)
        {
            if (IsInitialized)
            {
                foreach (ICommand registeredCommand in RegisteredCommands.Values)
                {
                    if (registeredCommand != ActivateCommandPanelCommand || enableActivateCommand)
                    {
                        registeredCommand.Enabled = enable;
                    }
                }
            }
        }


        /// <summary>
        /// Initializes the command panel and its associated registered commands.
        /// </summary>
        public virtual void Initialize()
        {
            if (!IsInitialized)
            {
                // The subclass fills RegisteredCommands here, so commands exist only from
                // initialization onward.
                RegisterCommands();
                foreach (ICommand registeredCommand in RegisteredCommands.Values)
                {
                    // Initialize ActivateCommandPanelCommand if it has one.
                    if (registeredCommand is IActivateCommandPanelCommand)
                    {
                        if (ActivateCommandPanelCommand == null)
                        {
                            activateCommandPanelCommand = registeredCommand as IActivateCommandPanelCommand;
                            ActivateCommandPanelCommand.CommandPanelActivationManager = this;
                        }
                        else
                        {
                            // Extra activation commands are disabled, so only one can drive
                            // activation.
                            registeredCommand.Enabled = false;
                        }
                    }
                    registeredCommand.Initialize();
                }

                if (ActivateCommandPanelCommand != null)
                {
                    ActivateCommandPanelCommandEnabled = ComputeActivateCommandPanelCommandEnabled();
                }
                // Set before EnableCommands, which does nothing while IsInitialized is false.
                IsInitialized = true;
                // Panels start inactive: every command except the activation command starts
                // disabled.
                EnableCommands(false, false);
                
            }
            return;
        }
        /// <summary>
        /// Notifies the end of the command panel initialisation.
        /// </summary>
        protected void NotifyInitializationEnd()
        {
            foreach (ICommand registeredCommand in RegisteredCommands.Values)
            {
                registeredCommand.CommandPanelIsInitialized();
            }

            return;
        }

        /// <summary>
        /// Commands hear that the release is starting while they are still registered; Release then
        /// clears them.
        /// </summary>
        protected void LaunchRelease()
        {
            if (!IsReleased)
            {
                NotifyReleaseStart();
                Release();
            }
            return;
        }
        /// <summary>
        /// Releases the command panel and its associated registered commands.
        /// </summary>
        public virtual void Release()
        {
            if (!IsReleased)
            {
                // Commands are disabled before they are released and removed, and the attributes
                // are detached, so no attribute event can reach a released command.
                EnableCommands(false, false);
                foreach (ICommand registeredCommand in RegisteredCommands.Values)
                {
                    registeredCommand.Release();
                }
                RegisteredCommands.Clear();
                commandsOrder.Clear();
                DetachAttributes();
                IsReleased = true;
            }
            return;
        }

        /// <summary>
        /// Unsubscribes from the behaviour attributes.
        /// </summary>
        private void DetachAttributes()
        {
            // Each setter unsubscribes its handler when given null.
            TitleAttribute = null;
            VisibleAttribute = null;
            EnabledAllowedAttribute = null;
            ActiveStateAttribute = null;
            ActivationAllowedAttribute = null;
            FirstActivationDangerTextFilePathAttribute = null;
        }
        /// <summary>
        /// Notifies the beginning of the command panel release.
        /// </summary>
        protected void NotifyReleaseStart()
        {
            foreach (ICommand registeredCommand in RegisteredCommands.Values)
            {
                registeredCommand.CommandPanelIsGoingToBeReleased();
            }

            return;
        }


        /// <summary>
        /// Registers a command.
        /// </summary>
        /// <param name="command">Command to be registered.</param>
        /// <remarks>Does nothing if the wanted command is null or already registered.</remarks>
        protected void RegisterCommand(ICommand command)
        {
            // Duplicates are matched by Id: the first command with a given Id stays and later ones
            // are ignored without an error.
            if ((command != null) && (!RegisteredCommands.ContainsKey(command.Id)))
            {
                RegisteredCommands.Add(command.Id, command);
                commandsOrder.Add(command);
                // Every command shares the panel's tool, and with it the command dictionary, the
                // data, the kernel and the owner.
                command.Tool = CommandTool;
            }
            return;
        }




        /// <summary>
        /// Gets the attribute associated to the given attribute element path.
        /// </summary>
        /// <param name="attributeFullPath">Attribute element path.</param>
        /// <returns>Found attribute, null if none could be found.</returns>
        protected IAttribute GetAttribute(string attributeFullPath)
        {
            // Resolves the path through the kernel; callers pass the result even when null, which
            // detaches the attribute bound before.
            return ElementPath.GetAttribute(attributeFullPath, kernel);
        }


        /// <summary>
        /// Add the command graphical interfaces to the table layout panel.
        /// </summary>
        private void AddCommandGraphicalInterfaces()
        {
            // Layout is suspended so adding many controls triggers a single layout pass; commands
            // without a control are skipped.
            this.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            foreach (ICommand command in RegisteredCommands.Values)
            {
                Control commandControl;
                commandControl = command.Control;
                if (commandControl != null)
                {
                    tableLayoutPanel.Controls.Add(commandControl);
                }
            }
            tableLayoutPanel.ResumeLayout();
            this.ResumeLayout();
            return;
        }

        /// <summary>
        /// Removes the command graphical interfaces from the table layout panel.
        /// </summary>
        private void RemoveCommandGraphicalInterfaces()
        {
            // Marshals to the UI thread synchronously, so the controls are gone when the call
            // returns.
            if (this.InvokeRequired)
            {
                this.Invoke(new SetVoidDelegate(RemoveCommandGraphicalInterfaces));
            }
            else
            {
                this.SuspendLayout();
                this.tableLayoutPanel.SuspendLayout();
                tableLayoutPanel.Controls.Clear();
                tableLayoutPanel.ResumeLayout();
                this.ResumeLayout();
            }
        }

        private bool DisplayFirstActivationDangerScreen()
        {
            bool result = false;
            // Shows a modal dialog with the resolved danger text file path; any return code other
            // than _UserChoiceOk, including cancel, counts as refusal.
            int userChoice = commandTool.DisplayModalDialogBox(_FirstActivationDangerScreenGuiId, new object[] { FirstActivationDangerTextFilePath });
            if (userChoice == _UserChoiceOk)
            {
                result = true;
            }
            return result;
        }

        #endregion

        #region Protected configuration methods

        protected virtual string ConfigurationXsdFilePath
        {
            // Resolved with a null first argument, so the path is not tied to a particular owner.
            get { return CommandTool.GetFullAbsoluteDataPath(null, _CommandPanelConfigurationXsdPath); }
        }


        /// <summary>
        /// Defines the way a command panel behaviour shall be configurated.
        /// </summary>
        /// <param name="configurationFilePath">Configuration file frome which the behaviour shall be configured.</param>
        public virtual void LoadConfiguration(string configurationFilePath)
        {
            string commandPanelConfigurationXsdFilePath = ConfigurationXsdFilePath;

            // The reader validates against the panel schema and is disposed by the using block,
            // even if loading throws.
            using (XmlReader configurationFileReader = Reading.CreateXmlReaderFromFile(configurationFilePath, true, true, new string[] { commandPanelConfigurationXsdFilePath }))
            {
                LoadConfiguration(configurationFileReader);
                configurationFileReader.Close();
            }
            return;
        }

        protected virtual void LoadConfiguration(XmlReader configurationReader)
        {
            // Reading walks the reader tree, and each matching node fires its RootRead handler,
            // which calls the Load* method for that section.
            ConfigurationXmlReader.Read(configurationReader);
        }

        protected virtual void LoadRootDataConfiguration(XmlReader configurationReader)
        {
            string titleAttributeFullPath = configurationReader[_RootTitleXmlAttributeName];
            // A missing or empty attribute leaves the current binding as it is; a path that
            // resolves to nothing detaches it.
            if (!string.IsNullOrEmpty(titleAttributeFullPath))
            {
                IAttribute titleAttribute = GetAttribute(titleAttributeFullPath);
                TitleAttribute = titleAttribute;
            }
            return;
        }

        protected virtual void LoadBehaviourDataInterfaceDataConfiguration(XmlReader configurationReader)
        {
            string enabledAttributeFullPath = configurationReader[_BehaviourDataInterfaceDataEnabledAttributeFullPathXmlAttributeName];
            if (!string.IsNullOrEmpty(enabledAttributeFullPath))
            {
                IAttribute enabledAttribute = GetAttribute(enabledAttributeFullPath);
                EnabledAllowedAttribute = enabledAttribute;
            }

            string visibleAttributeFullPath = configurationReader[_BehaviourDataInterfaceDataVisibleAttributeFullPathXmlAttributeName];
            if (!string.IsNullOrEmpty(visibleAttributeFullPath))
            {
                IAttribute visibleAttribute = GetAttribute(visibleAttributeFullPath);
                VisibleAttribute = visibleAttribute;
            }

            return;
        }

        protected virtual void LoadBehaviourDataStateDataConfiguration(XmlReader configurationReader)
        {
            // Binding takes effect only if the attribute's value parses as a bool; its value then
            // sets IsActive, which is ignored before initialization.
            string activeStateAttributeFullPath = configurationReader[_BehaviourDataStateDataActiveStateAttributeFullPathXmlAttributeName];
            if (!string.IsNullOrEmpty(activeStateAttributeFullPath))
            {
                IAttribute activeStateAttribute = GetAttribute(activeStateAttributeFullPath);
                ActiveStateAttribute = activeStateAttribute;
            }

            string activationAllowedAttributeFullPath = configurationReader[_BehaviourDataStateDataActivationAllowedAttributeFullPathXmlAttributeName];
            if (!string.IsNullOrEmpty(activationAllowedAttributeFullPath))
            {
                IAttribute activationAllowedAttribute = GetAttribute(activationAllowedAttributeFullPath);
                ActivationAllowedAttribute = activationAllowedAttribute;
            }

            return;
        }

        protected virtual void LoadBehaviourDataSafetyDataConfiguration(XmlReader configurationReader)
        {
            string firstActivationDangerTextFilePathAttributeFullPath = configurationReader[_BehaviourDataSafetyDataFirstStateActivationDangerTextFilePathXmlAttributeName];
            if (!string.IsNullOrEmpty(firstActivationDangerTextFilePathAttributeFullPath))
            {
                IAttribute firstActivationDangerTextFilePathAttribute = GetAttribute(firstActivationDangerTextFilePathAttributeFullPath);
                FirstActivationDangerTextFilePathAttribute = firstActivationDangerTextFilePathAttribute;
            }

            return;
        }

        protected virtual void LoadBehaviourDataServiceDataConfiguration(XmlReader configurationReader)
        {
            // A missing or empty id keeps the current id; the id setter also ignores the write
            // while the panel is active.
            string displayedPanelServiceId = configurationReader[_BehaviourDataServiceDataDisplayedPanelServiceIdXmlAttributeName];
            if (!string.IsNullOrEmpty(displayedPanelServiceId))
            {
                DisplayedPanelServiceId = displayedPanelServiceId;
            }

            string displayedPanelServiceStepTime = configurationReader[_BehaviourDataServiceDataDisplayedPanelServiceStepTimeXmlAttributeName];
            int displayedPanelServiceStepTimeInt;
            // Parsed as an invariant-culture integer; for example "2500" becomes 2500, while "2.5"
            // or an empty value keeps the current step time (4000 by default).
            if (!string.IsNullOrEmpty(displayedPanelServiceStepTime) && int.TryParse(displayedPanelServiceStepTime, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out displayedPanelServiceStepTimeInt))
            {
                ActiveStateServiceStepTime = displayedPanelServiceStepTimeInt;
            }

            string displayedPanelServiceData = configurationReader[_BehaviourDataServiceDataDisplayedPanelServiceDataXmlAttributeName];
            // Assigned unconditionally, so a missing attribute sets the data to null.
            ActiveStateServiceData = displayedPanelServiceData;
            return;
        }

        protected virtual void LoadCommandConfigurationData(XmlReader configurationReader)
        {
            // A description counts only with both an id and a path that resolves to an absolute
            // path. Ids with no registered command at that moment are skipped silently, so
            // commands must be registered (RegisterCommands runs in Initialize) before
            // configuration reaches them.
            string commandId = configurationReader[_CommandDescriptionsCommandDescriptionCommandIdXmlAttributeName];
            if (!string.IsNullOrEmpty(commandId))
            {
                string commandConfigurationFilePath = configurationReader[_CommandDescriptionsCommandDescriptionCommandConfigurationFilePathXmlAttributeName];
                if (!string.IsNullOrEmpty(commandConfigurationFilePath))
                {
                    string absoluteFilePath = CommandTool.GetFullAbsoluteDataPathFromCommandPanelOwner(commandConfigurationFilePath);
                    if (!string.IsNullOrEmpty(absoluteFilePath))
                    {
                        if (RegisteredCommands.ContainsKey(commandId))
                        {
                            RegisteredCommands[commandId].LoadConfiguration(absoluteFilePath);
                        }
                    }
                }
            }

            return;
        }

        #endregion

        #region Protected behaviour methodes/accessors

        protected IAttribute ActiveStateAttribute
        {
            get { return activeStateAttribute; }
            set
            {
                if (activeStateAttribute != null)
                {
                    activeStateAttribute.ValueChanged -= ActiveStateAttributeValueChanged;
                }

                // Cleared before the new value is checked; an attribute whose value is not a bool
                // is neither kept nor subscribed, so the panel ends up with no active state
                // attribute.
                activeStateAttribute = null;

                bool attributeValueIsActive;
                if ((value != null) && (bool.TryParse(value.AsString(), out attributeValueIsActive)))
                {
                    activeStateAttribute = value;
                    activeStateAttribute.ValueChanged += ActiveStateAttributeValueChanged;
                    IsActive = attributeValueIsActive;
                }
            }
        }

        protected bool GetActivationAllowedAttributeValue()
        {
            // Gets a bool from the attribute text. bool.TryParse takes "true"/"false" in any case;
            // otherwise YES/NO in any case are accepted. For example "yes" gives true, "No" gives
            // false, and "1" or a missing attribute gives false.
            bool result = false;
            if (ActivationAllowedAttribute != null)
            {
                string attributeValueAsString = ActivationAllowedAttribute.AsString();
                
                bool attributeValueAsActivationAllowed;
                bool recognized = bool.TryParse(attributeValueAsString, out attributeValueAsActivationAllowed);
                if (!recognized)
                {
                    if(attributeValueAsString.ToUpper().Equals(_EnumYesNoYesId))
                    {
                        attributeValueAsActivationAllowed = true;
                        recognized = true;
                    }
                    if (!recognized && attributeValueAsString.ToUpper().Equals(_EnumYesNoNoId))
                    {
                        attributeValueAsActivationAllowed = false;
                        recognized = true;
                    }
                }

                if(recognized)
                {
                    result = attributeValueAsActivationAllowed;
                }
            }
            return result;
        }

        protected bool GetEnabledAttributeValue()
        {
            // Same parsing as GetActivationAllowedAttributeValue: true/false, then YES/NO,
            // anything else or no attribute gives false.
            bool result = false;
            if (EnabledAllowedAttribute != null)
            {
                string attributeValueAsString = EnabledAllowedAttribute.AsString();

                bool attributeValueAsEnabledAllowed;
                bool recognized = bool.TryParse(attributeValueAsString, out attributeValueAsEnabledAllowed);
                if (!recognized)
                {
                    if (attributeValueAsString.ToUpper().Equals(_EnumYesNoYesId))
                    {
                        attributeValueAsEnabledAllowed = true;
                        recognized = true;
                    }
                    if (!recognized && attributeValueAsString.ToUpper().Equals(_EnumYesNoNoId))
                    {
                        attributeValueAsEnabledAllowed = false;
                        recognized = true;
                    }
                }

                if (recognized)
                {
                    result = attributeValueAsEnabledAllowed;
                }
            }
            return result;
        }

        protected IAttribute ActivationAllowedAttribute
        {
            get { return activationAllowedAttribute; }
            set
            {
                if (activationAllowedAttribute != null)
                {
                    activationAllowedAttribute.ValueChanged -= ActivationAllowedAttributeValueChanged;
                }

                activationAllowedAttribute = null;
                // With null the handler is only detached, and ActivateCommandPanelAllowed keeps
                // its last value.
                if (value != null)
                {
                    activationAllowedAttribute = value;
                    activationAllowedAttribute.ValueChanged += ActivationAllowedAttributeValueChanged;
                    ActivateCommandPanelAllowed = GetActivationAllowedAttributeValue();
                }
            }
        }


        #region IAttribute and Title event property

        /// <summary>
        /// Writes the active state of the command panel to the active state attribute.
        /// </summary>
        protected virtual void UpdateActiveStateAttribute()
        {
            // Writes "True" or "False" with this panel as sender, so the panel's own handler
            // ignores the change; the flag also stops echoing a change that came from the
            // attribute.
            if ((ActiveStateAttribute != null) && (!activeStateChangedFromAttribute))
            {
                string attributeString = IsActive.ToString();
                ActiveStateAttribute.ChangeFromString(this, attributeString);
            }
        }

        protected virtual void OnActivationAllowedChanged()
        {
            // Forbidding activation while active forces the panel inactive before the activation
            // command is re-evaluated.
            if(!ActivateCommandPanelAllowed && IsActive)
            {
                IsActive = false;
            }

            ActivateCommandPanelCommandEnabled = ComputeActivateCommandPanelCommandEnabled();
        }

        protected virtual void OnEnabledAllowedChanged()
        {
            UpdateEnabled();
        }

        /// <summary>
        /// Return and set the title attribute of the user control.
        /// </summary>
        protected IAttribute TitleAttribute
        {
            get { return titleAttribute; }
            set
            {
                if (titleAttribute != null)
                {
                    titleAttribute.ValueChanged -= TitleAttributeValueChanged;

                }
                // Unlike the activation and active state setters, the new attribute is stored even
                // if it is null or its text is odd; its current text becomes the title at once.
                titleAttribute = value;

                if (titleAttribute != null)
                {
                    titleAttribute.ValueChanged += TitleAttributeValueChanged;
                    titleChangedFromAttribute = true;
                    Title = titleAttribute.AsString();
                    titleChangedFromAttribute = false;
                }
            }
        }

        /// <summary>
        /// see <see cref="CommandPanelBase.TitleAttribute"/>
        /// </summary>
        protected virtual void UpdateTitleAttribute()
        {
            if ((titleAttribute != null) && (!titleChangedFromAttribute))
            {
                titleAttribute.ChangeFromString(this, Title);
            }
        }

        /// <summary>
        /// see <see cref="CommandPanelBase.OnTitleChanged"/>
        /// </summary>
        protected virtual void UpdateTitleInterface()
        {
        }

        /// <summary>
        /// Raised when the text of the title has changed.
        /// </summary>
        /// <param name="eventArguments">Title has changed considered event.</param>
        protected virtual void OnTitleChanged(EventArgs eventArguments)
        {
            UpdateTitleInterface();
            UpdateTitleAttribute();
            if (TitleChanged != null)
            {
                TitleChanged(Title);
            }
        }

        /// <summary>
        /// Gets or sets the boolean value that indicates if the command panel can be used or not.
        /// </summary>
        public new bool Enabled
        {
            // Returns the effective state, so reading after setting true can still give false when
            // the enabled-allowed attribute forbids use.
            get { return base.Enabled; }
            set
            {
                enabled = value;
                UpdateEnabled();
            }
        }

        /// <summary>
        /// Return and set the enabled allowed attribute of the user control.
        /// </summary>
        protected IAttribute EnabledAllowedAttribute
        {
            get { return enabledAllowedAttribute; }
            set 
            {
                if (enabledAllowedAttribute != null)
                {
                    enabledAllowedAttribute.ValueChanged -= EnabledAllowedAttributeValueChanged;
                }
                // With null the handler is only detached, and EnabledCommandPanelAllowed keeps its
                // last value.
                enabledAllowedAttribute = value;
                if (enabledAllowedAttribute != null)
                {
                    enabledAllowedAttribute.ValueChanged += EnabledAllowedAttributeValueChanged;
                    EnabledCommandPanelAllowed = GetEnabledAttributeValue();
                }
            }
        }


        /// <summary>
        /// see <see cref="CommandPanelBase.OnEnabledChanged"/>.
        /// </summary>
        protected virtual void UpdateEnabledInterface()
        {
        }

        /// <summary>
        /// Raised when the enabled property has changed.
        /// </summary>
        /// <param name="enabled">New enabled state.</param>
        protected virtual void OnEnabledChanged(bool enabled)
        {
            UpdateEnabledInterface();
            // If using of the command panel is not allowed, force to not active if active.
            if(!EnabledCommandPanelAllowed && IsActive)
            {
                IsActive = false;
            }

            ActivateCommandPanelCommandEnabled = ComputeActivateCommandPanelCommandEnabled();
        }

        /// <summary>
        /// Returns and sets the boolean value that indicates if the command panel is visible or not.
        /// </summary>
        public new bool Visible
        {
            get { return base.Visible; }
            // Goes through SetVisible, so it can be set from any thread.
            set { SetVisible(value); }
        }

        /// <summary>
        /// Return and set the visible attribute of the user control.
        /// </summary>
        protected IAttribute VisibleAttribute
        {
            get { return visibleAttribute; }
            set
            {
                if (visibleAttribute != null)
                {
                    visibleAttribute.ValueChanged -= VisibleAttributeValueChanged;
                }
                visibleAttribute = value;
                if (visibleAttribute != null)
                {
                    visibleAttribute.ValueChanged += VisibleAttributeValueChanged;
                    bool visibleAttributeValue;
                    // If the text is not a bool the attribute stays subscribed but Visible is left
                    // unchanged.
                    if (bool.TryParse(visibleAttribute.AsString(), out visibleAttributeValue))
                    {
                        visibleChangedFromAttribute = true;
                        Visible = visibleAttributeValue;
                        visibleChangedFromAttribute = false;
                    }
                }
            }
        }


        /// <summary>
        /// see <see cref="CommandPanelBase.OnVisibleChanged"/>
        /// </summary>
        protected virtual void UpdateVisibleAttribute()
        {
            if ((visibleAttribute != null) && (!visibleChangedFromAttribute))
            {
                string attributeString = Visible.ToString();
                visibleAttribute.ChangeFromString(this, attributeString);
            }
        }

        /// <summary>
        /// see <see cref="CommandPanelBase.OnVisibleChanged"/>
        /// </summary>
        protected virtual void UpdateVisibleInterface()
        {
        }

        /// <summary>
        /// Raised when the visibility of the command panel has changed.
        /// </summary>
        /// <param name="eventArguments">Visibility state has changed considered event.</param>
        protected override void OnVisibleChanged(EventArgs eventArguments)
        {
            base.OnVisibleChanged(eventArguments);
            UpdateVisibleInterface();
            UpdateVisibleAttribute();

            // Becoming visible with a service id configured marks the active service as not
            // finished until the launcher reports completion.
            if (!string.IsNullOrEmpty(DisplayedPanelServiceId) && Visible)
            {
                activeServiceLauncher.IsFinished = false;
            }
        }


        /// <summary>
        /// Raised when the titre attribute has changed.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="attribute">Changed attribute.</param>
        private void TitleAttributeValueChanged(object sender, IAttribute attribute)
        {
            // A change written by this panel comes back with sender == this and is ignored, which
            // breaks the two-way update loop.
            if (sender != this)
            {
                titleChangedFromAttribute = true;
                Title = attribute.AsString();
                titleChangedFromAttribute = false;
            }
        }


        private void EnabledAllowedAttributeValueChanged(object sender, IAttribute attribute)
        {
            if (sender != this)
            {
                EnabledCommandPanelAllowed = GetEnabledAttributeValue();
            }
        }

        private void VisibleAttributeValueChanged(object sender, IAttribute attribute)
        {
            bool visibleAttributeBooleanValue;
            if ((sender != this) && (bool.TryParse(attribute.AsString(), out visibleAttributeBooleanValue)))
            {
                visibleChangedFromAttribute = true;
                Visible = visibleAttributeBooleanValue;
                visibleChangedFromAttribute = false;
            }
        }

        private void ActiveStateAttributeValueChanged(object sender, IAttribute attribute)
        {
            bool attributeValueIsActive;
            if ((sender != this) && (bool.TryParse(attribute.AsString(), out attributeValueIsActive)))
            {
                activeStateChangedFromAttribute = true;
                IsActive = attributeValueIsActive;
                activeStateChangedFromAttribute = false;
            }
        }

        private void ActivationAllowedAttributeValueChanged(object sender, IAttribute attribute)
        {
            // Also checks the attribute instance, so an event from a previously bound attribute is
            // ignored.
            if (sender != this && (attribute == ActivationAllowedAttribute))
            {
                ActivateCommandPanelAllowed = GetActivationAllowedAttributeValue();
            }
        }


        #endregion

        #endregion

        #region Override methods for core command panel methods

        public override void SetPropertyValue(string propertyName, object propertyValue)
        {
            // KERNEL and owner values are stored here and still forwarded to the base; INITIALIZE,
            // RELEASE and CONFIGURE are handled here only. Values of the wrong type are dropped
            // without an error.
            bool fetchOriginMethodWeight = true;

            switch (propertyName)
            {
                case _SetKernelGuiPropertyId:
                    // Validate.
                    if (propertyValue != null && propertyValue is IKernel)
                    {
                        Kernel = (IKernel)propertyValue;
                    }
                    break;
                case _ArchitectureElementOwnerGuiPropertyId:
                    // Validate.
                    if (propertyValue != null && propertyValue is IArchitectureElement)
                    {
                        ArchitectureElementOwner = (IArchitectureElement)propertyValue;
                    }
                    break;
                case _InitializeGuiPropertyId:
                    LaunchInitialization();
                    fetchOriginMethodWeight = false;
                    break;
                case _ReleaseGuiPropertyId:
                    LaunchRelease();
                    fetchOriginMethodWeight = false;
                    break;
                case _ConfigureGuiPropertyId:
                    // Validate.
                    if (propertyValue != null && propertyValue is string)
                    {
                        LoadConfiguration((string)propertyValue);
                    }
                    fetchOriginMethodWeight = false;
                    break;
            }

            if (fetchOriginMethodWeight)
            {
                base.SetPropertyValue(propertyName, propertyValue);
            }

            return;
        }

        /// <summary>
        /// Builds the graphical components.
        /// </summary>
        /// <param name="context">Framework context.</param>
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            // Controls are added before commands hear they are going to be displayed; the panel
            // then starts inactive, with only the activation command possibly enabled.
            AddCommandGraphicalInterfaces();
            foreach (ICommand command in RegisteredCommands.Values)
            {
                command.CommandPanelIsGoingToBeDisplayed();
            }

            ActivateCommandPanelCommandEnabled = ComputeActivateCommandPanelCommandEnabled();
            EnableCommands(false, false);
            IsActive = false;
        }

        public override void DestroyLayout()
        {
            // Deactivating first means commands get their deactivation notice before the hidden
            // notice and before their controls are removed.
            IsActive = false;
            EnableCommands(false, false);

            foreach (ICommand command in RegisteredCommands.Values)
            {
                command.CommandPanelIsGoingToBeHidden();
            }
            RemoveCommandGraphicalInterfaces();
            base.DestroyLayout();
        }
        public virtual void OnReadyToRelease()
        {
            // By default, do nothing.
        }
        public virtual bool RequestToReleaseScreen()
        {
            // By default, does not block command panel release.
            return true;
        }

        #endregion


        #region Private command panel attributes accessor

        protected IAttribute FirstActivationDangerTextFilePathAttribute
        {
            get { return firstActivationDangerTextFilePathAttribute; }
            set
            {
                if (firstActivationDangerTextFilePathAttribute != null)
                {
                    firstActivationDangerTextFilePathAttribute.ValueChanged -= FirstActivationDangerTextFilePathAttributeValueChanged;
                }

                // Clears the resolved path first, so a null value leaves no danger text path
                // behind.
                firstActivationDangerTextFilePathAttribute = null;
                FirstActivationDangerTextFilePath = null;

                if (value != null)
                {
                    string firstActivationDangerTextFilePathAttributeRelativePath;

                    firstActivationDangerTextFilePathAttribute = value;
                    firstActivationDangerTextFilePathAttribute.ValueChanged += FirstActivationDangerTextFilePathAttributeValueChanged;
                    firstActivationDangerTextFilePathAttributeRelativePath = firstActivationDangerTextFilePathAttribute.AsString();
                    // The attribute holds a relative path, resolved against the command panel
                    // owner; the handler below repeats this when the attribute changes.
                    FirstActivationDangerTextFilePath = commandTool.GetFullAbsoluteDataPathFromCommandPanelOwner(firstActivationDangerTextFilePathAttributeRelativePath);
                }
            }
        }

        protected string FirstActivationDangerTextFilePath
        {
            get { return firstActivationDangerTextFilePath; }
            set { firstActivationDangerTextFilePath = value; }
        }

        private void FirstActivationDangerTextFilePathAttributeValueChanged(object sender, IAttribute attribute)
        {
            if (sender != this)
            {
                string firstActivationDangerTextFilePathAttributeRelativePath;

                firstActivationDangerTextFilePathAttributeRelativePath = attribute.AsString();
                FirstActivationDangerTextFilePath = commandTool.GetFullAbsoluteDataPathFromCommandPanelOwner(firstActivationDangerTextFilePathAttributeRelativePath);
            }
        }

        #endregion


        #region Configuration XML accessors

        protected CustomNodeReader ConfigurationXmlReader
        {
            get { return configurationXmlReader; }
            set
            {
                configurationXmlReader = value;
                // Retargets the root provider, letting a subclass swap in a different root reader.
                rootXmlReaderProvider.SetReader(configurationXmlReader);
            }
        }

        protected string CommandPanelConfigurationRootNodeName
        {
            get { return rootXmlReaderProvider.NodeName; }
            // Changes the node name the root provider expects for the configuration root.
            set { rootXmlReaderProvider.NodeName = value; }
        }

        protected CustomNodeReader RootXmlReader
        {
            get { return rootXmlReader; }
        }
        protected CustomNodeReader.IReaderProvider RootXmlReaderProvider
        {
            get { return rootXmlReaderProvider; }
        }

        protected CustomNodeReader BehaviourDataXmlReader
        {
            get { return behaviourDataXmlReader; }
        }
        protected CustomNodeReader BehaviourDataInterfaceDataXmlReader
        {
            get { return behaviourDataInterfaceDataXmlReader; }
        }

        protected CustomNodeReader BehaviourDataStateDataXmlReader
        {
            get { return behaviourDataStateDataXmlReader; }
        }

        protected CustomNodeReader BehaviourDataSafetyDataXmlReader
        {
            get { return behaviourDataSafetyDataXmlReader; }
        }

        protected CustomNodeReader BehaviourDataServiceDataXmlReader
        {
            get { return behaviourDataServiceDataXmlReader; }
        }

        protected CustomNodeReader CommandDescriptionsXmlReader
        {
            get { return commandDescriptionsXmlReader; }
        }
        protected CustomNodeReader CommandDescriptionXmlReader
        {
            get { return commandDescriptionXmlReader; }
        }

        #endregion


        #region ActiveState ActiveServiceLauncher

        /// <summary>
        /// Its IsFinished starts true, OnVisibleChanged sets it false, and the asynchronous
        /// completion callback sets it back to true.
        /// </summary>
        private class ActiveServiceLauncher : IAsynchronousServiceLauncher
        {
            private bool isFinished = true;
            public bool IsFinished
            {
                get { return isFinished; }
                set { isFinished = value; }
            }
            #region IAsynchronousServiceLauncher Membres

            public void NotifyAsynchronousServiceExecutionFinished(string serviceId, IServiceOwner owner, object[] result)
            {
                isFinished = true;
            }

            #endregion
        }

        #endregion

        #region Thread safe property accessors

        protected void UpdateEnabled()
        {
            if (this.InvokeRequired)
            {
                // Queued with BeginInvoke, so a call from another thread returns before the state
                // is applied on the UI thread.
                this.BeginInvoke(new SetVoidDelegate(UpdateEnabled));
            }
            else
            {
                // Example: Enabled set true while the enabled-allowed attribute reads "NO" gives
                // false; OnEnabledChanged runs only when the effective state changes.
                bool commandPanelIsEnabled = (enabled && EnabledCommandPanelAllowed);
                if (Enabled != commandPanelIsEnabled)
                {
                    // Set Enable.
                    base.Enabled = commandPanelIsEnabled;
                    OnEnabledChanged(commandPanelIsEnabled);
                }
            }
        }

        protected void SetVisible(bool visible)
        {
            if (this.InvokeRequired)
            {
                // Unlike UpdateEnabled this marshals synchronously with Invoke, so the visibility
                // is applied when the call returns.
                this.Invoke(new SetBoolDelegate(SetVisible), visible);
            }
            else
            {
                if (Visible != visible)
                {
                    base.Visible = visible;
                }
            }
        }

        #endregion

        #region Component

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Attribute handlers are detached on disposal, so attributes stop calling into
                // this control afterwards.
                DetachAttributes();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanel = new TableLayoutPanel();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel.Dock = DockStyle.Fill;
            this.tableLayoutPanel.Location = new Point(0, 0);
            this.tableLayoutPanel.Margin = new Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 1;
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel.Size = new Size(1006, 116);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // CommandPanelBase
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.BorderStyle = BorderStyle.Fixed3D;
            this.Controls.Add(this.tableLayoutPanel);
            this.Margin = new Padding(0);
            this.Name = "CommandPanelBase";
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.Size = new Size(1006, 116);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
