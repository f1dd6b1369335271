using System.Collections.Generic;
using RENLAVO.SysDev.Architecture;
using DeviceView.ActionArea.Common;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Parameters;
using UIMessagesLibrary.UISpecificMessages;
using KernelInterfaces.Architecture;

namespace DeviceView.ActionArea.Business
{
    /// <summary>
    ///    This class manages the functions of the global actions of the
    /// action area component.
    /// </summary>
    public class GlobalActionsBusinessPresenter : FunctionalBusinessPresenter
    {
        /// <summary>
        /// System device of the application.
        /// </summary>
        private DeviceBrick systemDevice;

        /// <summary>
        /// The attribute which indicates whether the mode is edit or not.
        /// </summary>
        private IAttribute isEditingAttr;

        #region public methods

        /// <summary>
        /// Initialize the implemented presenter.
        /// </summary>
        /// <param name="panelId"> The panel id for which the Presenter is created.</param>
        /// <returns>The success of the method.</returns>
        public override bool InitializePresenter(string panelId)
        {
            // the success of this method.
            bool success = false;

            // assignation of the panelId
            this.panelId = panelId;

            // retrieve the systemDevice

            if (kernel != null)
            {
                string systemDeviceId = kernel.DomainId + "#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice";
                systemDevice = kernel.ElementsProvider.GetElement<DeviceBrick>(systemDeviceId);     
                
                // The subscription to the extra data parameters manager
                if (systemDevice != null && systemDevice.extraDataParametersManager != null)
                {
                    isEditingAttr = systemDevice.extraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#IsEditing");

                    if (isEditingAttr != null)
                    {
                        isEditingAttr.ValueChanged += isEditingAttr_ValueChanged;

                        success = true;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// See the specification.
        /// </summary>
        /// <param name="request">The message to treat</param>
        /// <returns>The response message</returns>
        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            UiResponseMessage response = null;

            // the type is GetInfoRequest
            if (request.GetType() == typeof(GetInfoRqst))
            {
                // treat the message to get the corresponding informations
                string infoId = ((GetInfoRqst)request).InfoId;

                response = this.GetInfoIdValue(infoId);
            }

            // the type is actionRequest
            else
            {
                PerformActionRqst actionReceived = request as PerformActionRqst;

                if (actionReceived is PerformActionRqst)
                {
                    string actionId = actionReceived.ActionId;
                    response = this.ExecuteAction(actionId, actionReceived.Arguments);
                }
            }

            return response;
        }

        #endregion

        #region private methodss

        /// <summary>
        /// Builds the response information to a get info request.
        /// </summary>
        /// <param name="infoId">The information id to treat.</param>
        /// <returns>The corresponding response informations.</returns>
        private UiResponseMessage GetInfoIdValue(string infoId)
        {
            // the response message
            GetInfoRsp infoReponse = new GetInfoRsp(this.panelId);

            switch (infoId)
            {
                case "GetInitialStateOfActions":
                    infoReponse.Value = this.GetInitialStateOfActions();
                    infoReponse.InfoId = "GetInitialStateOfActions";
                    break;
                case "GetIsPS3FDT":
                    SystemDeviceBrick systemDeviceBrick = systemDevice as SystemDeviceBrick;
                    if (systemDeviceBrick != null)
                    {
                        infoReponse.Value = systemDeviceBrick.IsPS3FDT();
                    }
                    else
                    {
                        infoReponse.Value = false;
                    }
                    break;
                default:
                    break;
            }

            return infoReponse;
        }

        /// <summary>
        /// Gets the initial states of actions.
        /// </summary>
        /// <returns> A dictionary of all the states of the global actions</returns>
        private Dictionary<GlobalActions, GlobalActionsState> GetInitialStateOfActions()
        {
            Dictionary<GlobalActions, GlobalActionsState> globalActionsInitialStates = new Dictionary<GlobalActions, GlobalActionsState>();

            if (kernel != null && systemDevice != null && systemDevice.extraDataParametersManager != null)
            {
                IAttribute isEditingAttribute = systemDevice.extraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#IsEditing");

                bool isEdting = false;

                if (isEditingAttribute != null)
                {
                    isEdting = isEditingAttribute.AsBoolean();
                }

                GlobalActionsState okActionState = GlobalActionsState.NONE;
                GlobalActionsState applyActionState = GlobalActionsState.NONE;

                if (SoMoveBlockMode)
                {
                    applyActionState = applyActionState | GlobalActionsState.ENABLED | (isEdting ? GlobalActionsState.CHECKED : GlobalActionsState.NONE);
                }
                else
                {
                    okActionState = GlobalActionsState.ENABLED;
                    applyActionState = GlobalActionsState.ENABLED | GlobalActionsState.CHECKED;
                }

                if (isEdting)
                {
                    okActionState = okActionState | GlobalActionsState.CHECKED;
                }

                globalActionsInitialStates.Add(GlobalActions.ApplyAction, okActionState);
                globalActionsInitialStates.Add(GlobalActions.OKAction, applyActionState);
                globalActionsInitialStates.Add(GlobalActions.CancelAction, (GlobalActionsState.ENABLED | GlobalActionsState.CHECKED));
            }

            return globalActionsInitialStates;
        }

         /// <summary>
        /// Performs an action with the set of arguments.
        /// </summary>
        /// <param name="actionId">The action identifier.</param>
        /// <param name="arguments">The arguments list.</param>
        /// <returns>
        ///   The response message.
        /// </returns>
        private PerformActionRspExt ExecuteAction(string actionId,object arguments)
        {
            // the response message
            PerformActionRspExt actionResponse = new PerformActionRspExt(this.panelId);

            // build the response
            actionResponse.Success = true;

            if (actionId == "ExecuteGlobalAction")
            {
                GlobalActions globalAction = (GlobalActions)arguments;

                if (globalAction == GlobalActions.OKAction)
                {
                    this.ExecuteOKAction();
                }
                else if (globalAction == GlobalActions.CancelAction)
                {
                    object[] result = this.ExecuteCancelAction();
                    if (result != null && result.Length == 2)
                    {
                        bool success = false;
                        
                        // get the reuslt of success
                        bool.TryParse(result[0].ToString(), out success);

                        if (success)
                        {
                            actionResponse.Success = true;
                        }
                        else
                        {
                            actionResponse.Success = false;
                            actionResponse.Result = result[1];

                        }
                    }
                }
                else if (globalAction == GlobalActions.ApplyAction)
                {
                    actionResponse.Success = this.ExecuteApplyAction();
                }
                else if (globalAction == GlobalActions.HelpAction)
                {
                    this.ExecuteHelpAction();
                }
            }

            return actionResponse;
        }

        /// <summary>
        /// Calls the synchronous service for the OK Action Service.
        /// </summary>
        private void ExecuteOKAction()
        {
            if (systemDevice != null && systemDevice.SynchronousServiceExists("OKActionService"))
            {
                systemDevice.ExecuteSynchronousDeviceService("OKActionService", null);
            }
        }

        /// <summary>
        /// Calls the synchronous service for the Cancel Action Service.
        /// </summary>
        private object[] ExecuteCancelAction()
        {
            object[] result = null;

            if (systemDevice != null && systemDevice.SynchronousServiceExists("CancelActionService"))
            {
                result = systemDevice.ExecuteSynchronousDeviceService("CancelActionService", null);
            }

            return result;
        }

        /// <summary>
        /// Calls the synchronous service for the Apply Action Service.
        /// </summary>
        private bool ExecuteApplyAction()
        {
            bool isSuccess = false;

            if (systemDevice != null 
                && systemDevice.SynchronousServiceExists("ApplyActionService")
                && systemDevice.InitSynchronousDeviceService("ApplyActionService", null))
            {
                object[] result = systemDevice.ExecuteSynchronousDeviceService("ApplyActionService", null);
                
                if (result != null && result.Length > 0)
                {
                    isSuccess = (bool)result[0];
                    if(isSuccess)
                    {
                        if(this.systemDevice.extraDataParametersManager != null)
                        {
                            var attrIsEditing = this.systemDevice.extraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#IsEditing");
                            if(attrIsEditing != null && attrIsEditing.AsBoolean())
                            {
                                isSuccess = attrIsEditing.ChangeFrom(this, false);
                            }
                            else
                            {
                                isSuccess = false;
                            }
                        }
                        else
                        {
                            isSuccess = false;
                        }
                    }
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Calls the synchronous service for the Help Action Service.
        /// </summary>
        private void ExecuteHelpAction()
        {
            if(systemDevice != null && systemDevice.SynchronousServiceExists("HelpActionService"))
            {
                systemDevice.ExecuteSynchronousDeviceService("HelpActionService", null);
            }
        }

        /// <summary>
        /// Called when [parameters status changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="attribute">The attribute.</param>
        private void isEditingAttr_ValueChanged(object sender, IAttribute attribute)
        {
            if(attribute != null)
            {
                // notify the view with the new state of the attribute
                var eventInfo = new EventInfo(panelId)
                {
                    InfoId = SoMoveBlockMode ? Constants.SetOkActionState : Constants.SetApplyActionState,
                    Value = attribute.AsBoolean()
                };

                this.NotifyHMIEventOccured(eventInfo);
            }
        }

        /// <summary>
        /// Called when a presenter has to be cleared.
        /// </summary>
        /// <returns>The success of the method.</returns>
        public override bool ReleasePresenter()
        {
            if (isEditingAttr != null)
            {
                isEditingAttr.ValueChanged -= isEditingAttr_ValueChanged;
                isEditingAttr = null;
            }

            systemDevice = null;

            return true;
        }

        /// <summary>
        /// Gets a value indicating whether [so move block mode].
        /// </summary>
        /// <value>
        /// <c>true</c> if [so move block mode]; otherwise, <c>false</c>.
        /// </value>
        public bool SoMoveBlockMode
        {
            get
            {
                bool isSoMoveBlockMode = false;
                if (kernel != null && systemDevice is SystemDeviceBrick)
                {
                    isSoMoveBlockMode = kernel.DtmMode == DtmMode.PARAMETERIZATION && ((SystemDeviceBrick)systemDevice).IsPS3FDT();
                }

                return isSoMoveBlockMode;
            }
        }

        #endregion
    }
}
