/*
 * Toggles the command panel's checked state through a functions provider. Initialize stores the
 * panel and the provider. It also subscribes a handler to the hidden attribute of the command
 * panel status, found in the parameter manager whose key is the domain id followed by the function
 * module key. Each run of this asynchronous service goes from OnRun to UpdateCommandPanelState,
 * which flips Status.checked only while Status.hidden is false. Initialize must be called before
 * the service runs, because the update reads the provider that Initialize sets.
 */
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using RENLAVO.FM.Architecture;
using GUILibraryInterfaces.BaseClassContainer;

namespace RENLAVO.SysDev.System
{
    #region CommandPanelDisplayService

    /// <summary>
    /// CommandPanelDisplayService class
    /// </summary>
    [DefaultServiceAttribute(true)]
    class CommandPanelDisplayService : AsynchronousService
    {
        #region private constants
        /// <summary>
        /// Used both as the service id and as the function name passed to GetFunctionState and
        /// ChangeFunctionState, so renaming it changes which function state is read and written.
        /// </summary>
        public const string _ServiceId = "CommandPanelDisplay";
        /// <summary>
        /// Appended to kernel.DomainId in Initialize to form the element key of the parameter
        /// manager that holds the command panel status attribute.
        /// </summary>
        const string functionsDataProvider = "#FunctionModule#FunctionModule.CD.ParameterModel";
        #endregion private constants

        #region private variables
        IPanelContainer commandPanel;
        IFunctionsProvider functionManager;
        #endregion private variables

        #region constructor
        /// <summary>
        /// CommandPanelDisplayService constructor
        /// </summary>
        /// <param name="myServiceOwner"></param>
        public CommandPanelDisplayService(IServiceOwner myServiceOwner)
            : base(CommandPanelDisplayService._ServiceId, myServiceOwner) 
        { 
        }

        #endregion constructor

        #region public functions

        /// <summary>
        /// Returns true without any check, so the run always proceeds to OnRun.
        /// </summary>
        public override bool BeforeRun(params object[] arguments)
        {
            return true;
        }

        /// <summary>
        /// Returns an empty array whether or not the run was interrupted.
        /// </summary>
        public override object[] AfterRun(bool interupted, params object[] arguments)
        {
            return new object[0];
        }

        #endregion public functions

        #region private functions

        /// <summary>
        /// OnRun
        /// </summary>
        /// <param name="arguments">arguments</param>
        protected override void OnRun(params object[] arguments)
        {
            UpdateCommandPanelState();
        }

        // Initialize the attribute ValueChanged.
        public void Initialize(IPanelContainer theCommandPanel, IFunctionsProvider theFunctionsManager)
        {
            commandPanel = theCommandPanel;
            this.functionManager = theFunctionsManager;

            // Update the Command Panel when the function state changes
            kernel.ElementsProvider.GetElement<ParametersManagerBrick>(kernel.DomainId + functionsDataProvider).parameterManagerPort.GetAttribute("MDL#SystemFunctions|CFG#SystemFunctions|CFG#SystemDeviceFunctions|CFG#CommandPanelDisplay|PRM#Status|ATB#hidden").ValueChanged +=
                new IAttributeValueChangedHandler(functionHiddenAttribute_ValueChanged);
        }


        // The Function State attribute of the Command Panel hidden status has been modified
        private void functionHiddenAttribute_ValueChanged(object sender, IAttribute attribute)
        {
        }
  

        // Update the Command Panel state
        public void UpdateCommandPanelState()
        {
            // Verify that the Command Panel Status is visible or hidden          
            if ((bool)(this.functionManager.GetFunctionState("SystemFunctions", _ServiceId, "Status.hidden")) == false)
            {
                // The state is unboxed with a direct (bool) cast, as the hidden flag above is, so
                // a state of any other type throws InvalidCastException.
                bool isChecked = (bool)(this.functionManager.GetFunctionState("SystemFunctions", _ServiceId, "Status.checked"));
                // The new value is written as text. For example, a checked value of true is
                // written back as "False", because bool.ToString yields "True" or "False".
                this.functionManager.ChangeFunctionState("SystemFunctions", _ServiceId, "Status.checked", (!isChecked).ToString());
            }
        }

        #endregion private functions
    }

    #endregion CommandPanelDisplayService
}
