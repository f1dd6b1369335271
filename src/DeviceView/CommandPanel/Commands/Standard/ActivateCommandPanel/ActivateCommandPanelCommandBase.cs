using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Drawing;

namespace DeviceView.CommandPanel.Commands.Standard.ActivateCommandPanel
{
    public abstract class ActivateCommandPanelCommandBase : DeviceView.CommandPanel.Commands.Generic.Switch.SwitchCommand, DeviceView.CommandPanel.Panels.Generic.IActivateCommandPanelCommand
    {
        #region Private constants

        private const string _FunctionNameConfigurationXsdFilePath = "ConfigurationXsdFilePath";
        private const string _ErrorMsgNoTool = "{0}-{1} : no ICommandTool has been provided. Use \"Tool\" accessor to provide one.";

        private const String _CommandConfigurationXsdPath = ".\\data\\Schemas\\DtmFmk\\DeviceDomain\\DeviceView\\CommandPanel\\Commands\\Standard\\ActivateCommandPanel\\ActivateCommandPanelCommandBaseConfigurationSchema.xsd";
        private const String _RootXmlNodeName = "ActivateCommandPanelCommandBaseConfiguration";

        #endregion

        #region Private variables

        // Command panel activation manager
        private DeviceView.CommandPanel.Panels.Generic.ICommandPanelActivationManager commandPanelActivationManager;

        // Internal variables
        private bool isActivating = false;
        private bool isDeactivating = false;
        private bool isUpdatingFromCommandPanel = false;
        private Object activationSender = null;

        // Disable inactive handler management
        private readonly ActivateCommandPanelToolInterface activateCommandPanelToolInterface;

        public const String _ActivateCommandPanelToolInterfaceId = "ActivateCommandPanelToolInterface";

        // State title pictures
        private readonly Dictionary<Generic.Switch.SwitchCommandGraphicalState, Image> stateTitlePictures = new Dictionary<Generic.Switch.SwitchCommandGraphicalState, Image>();

        #endregion

        #region Constructors

        protected ActivateCommandPanelCommandBase(String commandId, ArchitectureLayer.Architecture.IKernel kernel) : base(commandId, kernel)
        {
            // Set configuration Xml root node name
            ConfigurationRootNodeName = _RootXmlNodeName;

            // Create disable inactive handler management
            activateCommandPanelToolInterface = new ActivateCommandPanelToolInterface(this);

            // Set validator for the second state "EnableChanged" event
            SecondStateCommandInterfaceComponent.EnableChangedValidator = new DeviceView.CommandPanel.Commands.Generic.InterfaceComponent.CommandInterfaceComponentBase.EnableChangedValidatorHandler(EnableInactiveChangedValidatorHandler);
        } // ActivateCommandPanelCommandBase(...)

        #endregion

        #region Properties

        protected bool IsUpdatingFromCommandPanel
        {
            get
            {
                return isUpdatingFromCommandPanel;
            } // get IsUpdatingFromCommandPanel

            set
            {
                isUpdatingFromCommandPanel = value;
            } // set IsUpdatingFromCommandPanel
        } // IsUpdatingFromCommandPanel

        #endregion

        #region Protected handlers

        protected bool EnableInactiveChangedValidatorHandler(Object sender, Boolean enable)
        {
            // Initialize result
            Boolean result = true;

            // If request doesn't come from this or graphical interface
            if (sender != this && sender != GraphicalInterface)
            {
                result = activateCommandPanelToolInterface.ProcessInactiveFunctionRequestCheck(sender.GetHashCode().ToString(), enable);
            }

            return result;
        } // EnableInactiveChangedValidatorHandler(...)

        // State title pictures
        protected Dictionary<Generic.Switch.SwitchCommandGraphicalState, Image> StateTitlePictures
        {
            get
            {
                return stateTitlePictures;
            } // get StateTitlePictures
        } // StateTitlePictures

        protected virtual DeviceView.CommandPanel.Commands.Generic.Switch.SwitchCommandGraphicalState TitlePictureGraphicalStateUpdateHandler(Object sender, Generic.Switch.SwitchCommandGraphicalState state)
        {
            Boolean enabled = CommandInterfaceComponent.GetEnabled();
            if (CommandPanelActivationManager != null)
            {
                enabled = enabled && CommandPanelActivationManager.IsEnabled;
            } // if (CommandPanelActivationManager != null)

            Boolean visible = CommandInterfaceComponent.GetVisible();

            if (!enabled || !visible)
            {
                state = Generic.Switch.SwitchCommandGraphicalState.NullState;
            }
            else
            {
                state = Generic.Switch.SwitchCommandGraphicalState.Visible | Generic.Switch.SwitchCommandGraphicalState.Enabled;

                if (FirstStateIsActivated())
                {
                    state = state | Generic.Switch.SwitchCommandGraphicalState.FirstStateOn;
                } // if (FirstStateIsActivated()) 

                if (SecondStateIsActivated())
                {
                    state = state | Generic.Switch.SwitchCommandGraphicalState.SecondStateOn;
                } // if (SecondStateIsActivated()) 
            } // if (!enabled || !visible)

            // If current state is not recognized
            if (!StateTitlePictures.ContainsKey(state))
            {
                state = Generic.Switch.SwitchCommandGraphicalState.Visible | Generic.Switch.SwitchCommandGraphicalState.Enabled;
            } // if (!StateTitlePictures.ContainsKey(state))                

            return state;
        } // TitlePictureGraphicalStateUpdateHandler

        #endregion

        #region Protected methods

        protected override String ConfigurationXsdFilePath
        {
            get 
            {
                // Initialize result
                String result = null;

                // If a tool has been provided
                if (Tool != null)
                {
                    result = Tool.GetFullAbsoluteDataPath(null, _CommandConfigurationXsdPath);
                } // if (Tool != null)

                return result;                
            } // get ConfigurationXsdFilePath
        } // ConfigurationXsdFilePath

        // Override interface creation so that a CommutatorCommandGraphicalInterface is created
        protected override DeviceView.CommandPanel.Commands.Generic.ICommandBaseGraphicalInterface CreateGraphicalInterface()
        {
            return (new DeviceView.CommandPanel.Commands.Generic.Commutator.GraphicalInterface.CommutatorCommandGraphicalInterface());
        } // CreateGraphicalInterface(...)

        public override void Initialize()
        {
            // Set activation manager events
            if (CommandPanelActivationManager != null)
            {
                CommandPanelActivationManager.ActivatedChanged += new DeviceView.CommandPanel.Panels.Generic.CommandPanelActivatedChangeDelegate(CommandPanelActiveStateChangedHandler);
                CommandPanelActivationManager.ActivationRequestValidator = new DeviceView.CommandPanel.Panels.Generic.ActivationRequestValidatorDelegate(ActivationValidatorHandler);
            } // if (CommandPanelActivationManager != null)

            // Register disable inactive handler management
            Tool.CommandData.Add(_ActivateCommandPanelToolInterfaceId, activateCommandPanelToolInterface);

            base.Initialize();

            CommandMode = DeviceView.CommandPanel.Commands.Generic.Switch.SwitchCommand.CommandModes.Switch;

            // By default, second state is activated
            ActivateSecondState(InternalSenderTool, true);
            SetPreviousStates();

            // If there is a graphical interface
            if (GraphicalInterface != null)
            {
                // Set title picture auto update
                GraphicalInterface.TitlePictureAutoUpdate = true;
                GraphicalInterface.TitlePictureVisible = true;
                GraphicalInterface.TitlePictureGraphicalStateUpdateHandler = new DeviceView.CommandPanel.Commands.Generic.Switch.SwitchCommandGraphicalStateUpdateHandler(TitlePictureGraphicalStateUpdateHandler);                
            } // if (GraphicalInterface != null)
        } // Initialize()

        public override void Release()
        {
            base.Release();

            // Remove events
            if (CommandPanelActivationManager != null)
            {
                CommandPanelActivationManager.ActivationRequestValidator = null;
                CommandPanelActivationManager.ActivatedChanged -= new DeviceView.CommandPanel.Panels.Generic.CommandPanelActivatedChangeDelegate(CommandPanelActiveStateChangedHandler);
            } // if (CommandPanelActivationManager != null)

            // Unregister disable inactive handler management
            Tool.CommandData.Remove(_ActivateCommandPanelToolInterfaceId);            
        } // Release()

        // Events from command panel
        public override void CommandPanelIsInitialized()
        {
            ActivateSecondState(this, true);
        } // CommandPanelIsInitialized()

        public override void CommandPanelIsGoingToBeReleased()
        {
            ActivateSecondState(this, true);
        } // CommandPanelIsGoingToBeReleased()

        public override void CommandPanelIsGoingToBeDisplayed()
        {
            ActivateSecondState(this, true);
        } // CommandPanelIsGoingToBeDisplayed()

        public override void CommandPanelIsGoingToBeHidden()
        {
            ActivateSecondState(InternalSenderTool, true);
        } // CommandPanelIsGoingToBeHidden()

        // Fill the title pictures for each graphical state
        protected override IDictionary<Generic.Switch.SwitchCommandGraphicalState, Image> GetStateTitlePictures()
        {
            StateTitlePictures.Add(Generic.Switch.SwitchCommandGraphicalState.NullState, new Bitmap(Properties.Resources.DisabledLight));
            StateTitlePictures.Add(Generic.Switch.SwitchCommandGraphicalState.Visible | Generic.Switch.SwitchCommandGraphicalState.Enabled | Generic.Switch.SwitchCommandGraphicalState.FirstStateOn, new Bitmap(Properties.Resources.GreenLight));
            StateTitlePictures.Add(Generic.Switch.SwitchCommandGraphicalState.Visible | Generic.Switch.SwitchCommandGraphicalState.Enabled | Generic.Switch.SwitchCommandGraphicalState.SecondStateOn, new Bitmap(Properties.Resources.OrangeLight));
            StateTitlePictures.Add(Generic.Switch.SwitchCommandGraphicalState.Visible | Generic.Switch.SwitchCommandGraphicalState.Enabled, new Bitmap(Properties.Resources.GrayLight));

            return StateTitlePictures;
        } // GetStateTitlePictures()

        #endregion

        #region Internal classes

        private class ActivateCommandPanelToolInterface : IActivateCommandPanelToolInterface
        {
            #region Private variables

            private readonly ActivateCommandPanelCommandBase activateCommandPanelCommand = null;
            private readonly List<String> disableInactiveFunctionOwners = new List<String>();
            private readonly Object lockObject = new Object();

            #endregion

            #region Constructors

            public ActivateCommandPanelToolInterface(ActivateCommandPanelCommandBase activateCommandPanelCommand)
            {
                this.activateCommandPanelCommand = activateCommandPanelCommand;
            } // ActivateCommandPanelToolInterface(...)

            #endregion

            #region IActivateCommandPanelToolInterface Members

            public void DisableInactiveFunction(String callerId)
            {
                // Lock
                lock (lockObject)
                {
                    // Process request
                    if (ProcessInactiveFunctionRequestCheck(callerId, false))
                    {
                        UpdateInactiveFunctionState(false);
                    } // if (ProcessInactiveFunctionRequestCheck(callerId, false))
                } // lock
            } // DisableInactiveFunction(...)

            public void EnableInactiveFunction(String callerId)
            {
                // Lock
                lock (lockObject)
                {
                    // Process request
                    if (ProcessInactiveFunctionRequestCheck(callerId, true))
                    {
                        UpdateInactiveFunctionState(true);
                    } // if (ProcessInactiveFunctionRequestCheck(callerId, true))
                } // lock
            } // EnableInactiveFunction(...)

            private void AddDisableInactiveFunctionCaller(String callerId)
            {
                // If caller doesn't already exist
                if(!disableInactiveFunctionOwners.Contains(callerId))
                {
                    disableInactiveFunctionOwners.Add(callerId);
                } // if(!disableInactiveFunctionOwners.Contains(callerId))
            } // AddDisableInactiveFunctionCaller(...)

            private void RemoveDisableInactiveFunctionCaller(String callerId)
            {
                // If caller already exists
                if(disableInactiveFunctionOwners.Contains(callerId))
                {
                    disableInactiveFunctionOwners.Remove(callerId);
                } // if(disableInactiveFunctionOwners.Contains(callerId))
            } // RemoveDisableInactiveFunctionCaller(...)

            private void UpdateInactiveFunctionState(Boolean enableRequest)
            {
                // If request is enabling
                if(enableRequest)
                {
                    if((disableInactiveFunctionOwners.Count <= 0) && !activateCommandPanelCommand.SecondStateEnabled)
                    {
                        // Enable state
                        activateCommandPanelCommand.SecondStateEnabled = true;
                    } // if (disableInactiveFunctionOwners.Count <= 0) 
                } // if(enableRequest)
                else
                {
                    // If second state is enabled
                    if(activateCommandPanelCommand.SecondStateEnabled)
                    {
                        // Disable state
                        activateCommandPanelCommand.SecondStateEnabled = false;
                    } // if(activateCommandPanelCommand.SecondStateEnabled)
                } // if(enableRequest) - else
            } // UpdateInactiveFunctionState(...)

            public Boolean ProcessInactiveFunctionRequestCheck(String callerId, Boolean enableRequest)
            {
                // Initialize result
                Boolean result = true;

                // Lock
                lock (lockObject)
                {
                    // If request is a disable
                    if (!enableRequest)
                    {
                        AddDisableInactiveFunctionCaller(callerId);
                    } // if(!enableRequest)
                    else
                    {                        
                        RemoveDisableInactiveFunctionCaller(callerId);
                    } // if(!enableRequest) - else

                    // If request is enable and there are still disable requests
                    if (enableRequest && (disableInactiveFunctionOwners.Count > 0))
                    {
                        result = false;
                    } // if (enableRequest && (disableInactiveFunctionOwners.Count > 0)) 
                } // lock

                return result;
            } // ProcessInactiveFunctionRequestCheck(...)

            #endregion
        } // ActivateCommandPanelToolInterface

        public interface IActivateCommandPanelToolInterface
        {
            void DisableInactiveFunction(String callerId);
            void EnableInactiveFunction(String callerId);
        } // IActivateCommandPanelToolInterface        

        #endregion

        #region IActivateCommandPanelCommand members

        public override void ActivateFirstState(Object sender, Boolean activate)
        {
            if (!isActivating)
            {
                isActivating = true;

                if (!isDeactivating)
                {
                    // If there is no more activation allowed, set flag so that the command panel update is not done (coming from the command panel itself)
                    if (activate && !isUpdatingFromCommandPanel && CommandPanelActivationManager != null && CommandPanelActivationManager.IsActive != activate)
                    {
                        activationSender = sender;

                        // If there is an activation management with request process
                        if (CommandPanelActivationManager != null)
                        {
                            // Disable interface
                            if (GraphicalInterface != null)
                            {
                                GraphicalInterface.ActivateSecondState(this, false);
                            } // if (GraphicalInterface != null)

                            if (!CommandPanelActivationManager.RequestActivation(true))
                            {
                                // Set activation to false and sender to this (in order to avoid the base to process futher)
                                activate = false;
                                sender = this;

                                // Notify interface of the modification
                                UpdateInterface();
                            } // if (!CommandPanelActivationManager.RequestActivation(true))
                        } // if (CommandPanelActivationManager != null)
                        activationSender = null;
                    } // if (activate && !isUpdatingFromCommandPanel && CommandPanelActivationManager.IsActive != activate)
                } // if (!isDeactivating)

                // Normal mechanism
                base.ActivateFirstState(sender, activate);

                isActivating = false;
            } // if (!isActivating)
        } // ActivateFirstState(...)

        public override void ActivateSecondState(Object sender, Boolean activate)
        {
            if (!isDeactivating)
            {
                isDeactivating = true;

                if (!isActivating)
                {
                    // If there is no more activation allowed, set flag so that the command panel update is not done (coming from the command panel itself)
                    if (activate && !isUpdatingFromCommandPanel && CommandPanelActivationManager != null && CommandPanelActivationManager.IsActive == activate)
                    {
                        activationSender = sender;

                        // If there is an activation management with request process
                        if (CommandPanelActivationManager != null)
                        {
                            // Disable interface
                            if (GraphicalInterface != null)
                            {
                                GraphicalInterface.ActivateFirstState(this, false);
                            } // if (GraphicalInterface != null)

                            if (!CommandPanelActivationManager.RequestActivation(!activate))
                            {
                                // Set activation to false and sender to this (in order to avoid the base to process futher)
                                activate = false;
                                sender = this;

                                // Notify interface of the modification
                                UpdateInterface();
                            } // if (!CommandPanelActivationManager.RequestActivation(!activate))
                        } // if (CommandPanelActivationManager != null)
                        activationSender = null;
                    } // if (activate && !isUpdatingFromCommandPanel && CommandPanelActivationManager.IsActive == activate)
                } // if (!isActivating)

                // Normal mechanism
                base.ActivateSecondState(sender, activate);

                isDeactivating = false;
            } // if (!isDeactivating)
        } // ActivateSecondState(...)

        public DeviceView.CommandPanel.Panels.Generic.ICommandPanelActivationManager CommandPanelActivationManager
        {
            get
            {
                return commandPanelActivationManager;
            } // get CommandPanelActivationManager

            set
            {
                commandPanelActivationManager = value;
            } // set CommandPanelActivationManager
        } // CommandPanelActivationManager

        protected virtual Boolean ActivationValidatorHandler(Boolean activate)
        {
            return true;
        } // ActivationValidatorHandler(...)

        private void CommandPanelActiveStateChangedHandler(Boolean activated)
        {
            // If change is not locally initiated
            if (!isActivating && !isDeactivating)
            {
                isUpdatingFromCommandPanel = true;
                if (CommandPanelActivationManager != null) // <- Security, avoid exceptions
                {
                    // Update my state
                    if (CommandPanelActivationManager.IsActive)
                    {
                        ActivateFirstState(InternalSenderTool, true);
                    } // if (CommandPanelActivationManager.IsActive)
                    else
                    {
                        ActivateSecondState(InternalSenderTool, true);
                    } // if (CommandPanelActivationManager.IsActive) - else
                } // if (CommandPanelActivationManager != null)
                isUpdatingFromCommandPanel = false;
            } // if (!isActivating && !isDeactivating)
        } // CommandPanelActiveStateChangedHandler(...)

        #endregion
    } // ActivateCommandPanelCommandBase
} // DeviceView.CommandPanel.Commands.Standard.ActivateCommandPanel
