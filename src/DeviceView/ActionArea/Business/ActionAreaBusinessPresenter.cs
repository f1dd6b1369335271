using System;
using System.Collections.Generic;
using KernelInterfaces.Techno;
using GUILibraryInterfaces.UIPresenter;
using UIMessagesLibrary.UISpecificMessages;
using RENLAVO.SysDev.Architecture;
using DeviceView.ActionArea.Common;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ArchitectureLayer.Services;

namespace DeviceView.ActionArea.Business
{
    /// <summary>
    /// This is the business of the action area device view component. It handles the
    /// responses to the requests of the view part via get property and perfom action method.
    /// </summary>
    public class ActionAreaBusinessPresenter : FunctionalBusinessPresenter
    {
        #region attributes

        /// <summary>
        /// The system device of the application.
        /// It is useful in order to take the supported actions configuration files.
        /// </summary>
        private DeviceBrick systemDevice;

        #endregion

        #region public methods

        /// <summary>
        /// Initialize the implemented presenter.
        /// </summary>
        /// <param name="panelId">The panel id for which the Presenter is created.</param>
        /// <returns>The success of the method.</returns>
        public override bool InitializePresenter(string panelId)
        {
            // the success of this method.
            bool success = true;

            // assignation of the panelId
            this.panelId = panelId;

            // retrieve the systemDevice
            if (kernel != null)
            {
                string systemDeviceId = kernel.DomainId + "#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice";
                systemDevice = kernel.ElementsProvider.GetElement<DeviceBrick>(systemDeviceId);
            }

            if (systemDevice == null)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// See the specification.
        /// </summary>
        /// <param name="request">The message to treat.</param>
        /// <returns>The response message.</returns>
        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            // the response message
            GetInfoRsp infoReponse = new GetInfoRsp(this.panelId);

            // the type is GetInfoRequest
            if (request.GetType() == typeof(GetInfoRqst))
            {
                // treat the message to get the corresponding informations
                string infoId = ((GetInfoRqst)request).InfoId;

                switch (infoId)
                {
                    case "GetSupportedActions":

                        List<ActionInfo> listOfSupportedActions = new List<ActionInfo>();

                        infoReponse.InfoId = "GetSupportedActions";
                        infoReponse.Value = GetSupportedActions(this.systemDevice, listOfSupportedActions);
                        break;
                }
            }

            // the type is actionRequest
            else
            {
                PerformActionRqst actionReceived = request as PerformActionRqst;

                if (actionReceived is PerformActionRqst)
                {
                    switch (actionReceived.ActionId)
                    {
                        case "GetSupportedActions":
                            if (actionReceived.Arguments is string)
                            {
                                string deviceId = actionReceived.Arguments as string;

                                if (!string.IsNullOrEmpty(deviceId))
                                {
                                    IDeviceBrick mappedDeviceBrick = null;
                                    this.GetTheMappingDeviceBrick(systemDevice, deviceId, ref mappedDeviceBrick);

                                    if (mappedDeviceBrick != null)
                                    {
                                        IParametersManagerPort extraDataParametersManager = mappedDeviceBrick.ExtraDataParametersManager;
                                        if (extraDataParametersManager != null)
                                        {
                                            infoReponse.InfoId = "GetSupportedActions";
                                            infoReponse.Value = GetSupportedActions(deviceId, extraDataParametersManager);
                                        }
                                    }
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            return infoReponse;
        }

        #endregion

        #region private methodss

        /// <summary>
        /// Recursively reaching all the sub devices with the same device id as the one attached to action area component
        /// </summary>
        /// <param name="deviceBrick">The device brick on which we seach the device Id</param>
        /// <param name="deviceId">The concerned Device Id</param>
        /// <param name="mappedDeviceBrick">The mapping device brick</param>
        private void GetTheMappingDeviceBrick(IDeviceBrick deviceBrick, string deviceId, ref IDeviceBrick mappedDeviceBrick)
        {
            // check whether the current device brick has a subdevice with the same device id as ActionArea
            if (deviceBrick != null && deviceBrick.DeviceId != deviceId && deviceBrick.SubDevices != null)
            {
                // parse all the sub-devices
                foreach (KeyValuePair<string, IDeviceBrick> subDevice in deviceBrick.SubDevices)
                {
                    // check whether the mapping subDevice is found 
                    if (mappedDeviceBrick != null)
                    {
                        break;
                    }

                    this.GetTheMappingDeviceBrick(subDevice.Value, deviceId, ref mappedDeviceBrick);
                }
            }
            else if (deviceBrick != null && deviceBrick.DeviceId == deviceId)
            {
                mappedDeviceBrick = deviceBrick;
            }
        }

        /// <summary>
        /// Builds the response information to a get info request.
        /// </summary>
        /// <param name="infoId">The information id to treat.</param>
        /// <returns>The corresponding response informations.</returns>
        protected virtual UiResponseMessage GetInfoIdValue(string infoId)
        {
            // the response message
            GetInfoRsp infoReponse = new GetInfoRsp(this.panelId);

            switch (infoId)
            {
                case "GetSupportedActions":

                    List<ActionInfo> listOfSupportedActions = new List<ActionInfo>();

                    infoReponse.Value = GetSupportedActions(this.systemDevice, listOfSupportedActions);
                    infoReponse.InfoId = "GetSupportedActions";
                    break;

                default:
                    break;
            }

            return infoReponse;
        }

        /// <summary>
        /// Gets the supported actions list from the sub extra data pm related.
        /// </summary>
        /// <param name="deviceId">The concerned Device Id</param>
        /// <param name="extraDataParametersManagerPort">The parameters manager port of the device which contains the actions informations.</param>
        /// <returns>The list of all the supported actions ex: OK, Apply, Cancel,...</returns>
        private ActionInfo GetSupportedActions(string deviceId, IParametersManagerPort extraDataParametersManagerPort)
        {
            // The list of supported actions
            ActionInfo actionInformations = new ActionInfo(deviceId);

            if (extraDataParametersManagerPort != null)
            {
                // retrieve the parameters manager to get the informations
                ParametersManager.Valorizations.Model.IModel extraDataParametersManager
                    = extraDataParametersManagerPort.GetModel("ExtraDataPM");

                if (extraDataParametersManager != null)
                {  
                    // getting the configuration from the PM
                    IConfiguration configuration = extraDataParametersManager.GetConfiguration("ActionArea");

                    if (configuration != null)
                    {
                        // parsing all the parameters (each parameter represents a SupportedAction)
                        foreach (IParameter action in configuration.GetParameters())
                        {
                            // getting the id of the element as an action id
                            string actionId = action.Id;

                            // getting the panelId attribute
                            IExtendedAttribute panelIdAttribute = action.GetAttribute("panelId");
                            if (panelIdAttribute != null)
                            {
                                string panelId = panelIdAttribute.AsString();

                                // check if the action id is already used
                                if (!actionInformations.SupportedActions.ContainsKey(actionId))
                                {
                                    // adding the action to the list
                                    actionInformations.SupportedActions.Add(actionId, panelId);
                                }
                                else
                                {
                                    string errorMessage = string.Format(
                                                     "{0} action id can not be used for more than one actions"
                                                     , actionId);
                                    kernel.ServicesManager.NotifyError(ErrorLevel.Blocking, errorMessage);
                                }
                            }
                        }
                    }
                }
            }

            return actionInformations;
        }

        /// <summary>
        /// Gets the supported actions.
        /// </summary>
        /// <param name="deviceBrick">The device brick.</param>
        /// <param name="listOfSupportedActions">The list of supported actions.</param>
        /// <returns>list of all the supported actions</returns>
        private List<ActionInfo> GetSupportedActions(IDeviceBrick deviceBrick, List<ActionInfo> listOfSupportedActions)
        {
            if (deviceBrick != null  && listOfSupportedActions != null)
            {
                // retrieve the parameters manager to get the informations
                ParametersManager.Valorizations.Model.IModel extraDataParametersManager = deviceBrick.ExtraDataParametersManager != null ? deviceBrick.ExtraDataParametersManager.GetModel("ExtraDataPM") : null;

                if (extraDataParametersManager != null)
                {
                    // get the Action Area configuration

                    IConfiguration actionAreaConf = extraDataParametersManager.GetConfiguration("ActionArea");

                    if (actionAreaConf !=null)
                    {
                        string deviceId = deviceBrick.DeviceId;
                        this.GetActionsSupprtedFromDevice(listOfSupportedActions, actionAreaConf, deviceId);
                    }
                }

                // loop for the sub device 
                if (deviceBrick.SubDevices != null && deviceBrick.SubDevices.Count > 0)
                {
                    foreach (KeyValuePair<string, IDeviceBrick> subDevice in deviceBrick.SubDevices)
                    {
                        this.GetSupportedActions(subDevice.Value, listOfSupportedActions);
                        deviceBrick = subDevice.Value;
                    }
                }
            }

            return listOfSupportedActions;
        }

        /// <summary>
        /// Gets the actions supprted from devices.
        /// </summary> 
        /// <param name="listOfSupportedActions">The list of supported actions.</param>
        /// <param name="actionAreaConf">The action area conf.</param>
        /// <param name="deviceId">The device id.</param>
        private void GetActionsSupprtedFromDevice(List<ActionInfo> listOfSupportedActions, IConfiguration actionAreaConf, string deviceId)
        {
            if (actionAreaConf != null)
            {
                // The list of supported actions
                ActionInfo actionInfo = new ActionInfo(deviceId);

                // parsing all the parameters (each parameter represents a SupportedAction)
                foreach (var action in actionAreaConf.GetParameters())
                {
                    // getting the id of the element as an action id
                    string actionId = action.Id;

                    // getting the panelId attribute
                    IExtendedAttribute panelIdAttribute = action.GetAttribute("panelId");
                    if (panelIdAttribute != null)
                    {
                        string panelId = panelIdAttribute.AsString();

                        // check if the action id is already used
                        if (!actionInfo.SupportedActions.ContainsKey(actionId))
                        {
                            // adding the action to the list
                            actionInfo.SupportedActions.Add(actionId, panelId);
                        }
                        else
                        {
                            string errorMessage = string.Format(
                                             "{0} action id can not be used for more than one actions"
                                             , actionId);
                            kernel.ServicesManager.NotifyError(ErrorLevel.Blocking, errorMessage);
                        }
                    }
                }

                if (listOfSupportedActions != null)
                {
                    listOfSupportedActions.Add(actionInfo);
                }
            }
        }

        /// <summary>
        /// Called when a presenter has to be cleared.
        /// </summary>
        /// <returns>The success of the method.</returns>
        public override bool ReleasePresenter()
        {
            systemDevice = null;

            return true;
        }

        #endregion
    }
}
