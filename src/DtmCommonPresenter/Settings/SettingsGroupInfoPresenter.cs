/*
 * Presenter that answers the GetParameterListForGroup info request with control info for the
 * parameters of one group of the device model. The group id comes from the panel's data source id
 * property. The model is found through the parameter brick named by the client owner id. Any
 * missing piece gives a null value in the response rather than an error.
 */
using System.Collections.Generic;
using DtmCommonPresenter.Common;
using DtmCommonShared.Common;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.Settings
{
    internal class SettingsGroupInfoPresenter : DtmCommonBusinessPresenter
    {
        #region Attributes
        /// <summary>
        /// Set on each GetSubGroupParameter call, including to null when the model is not found.
        /// </summary>
        protected IModel deviceModel;
        #endregion
        
        #region Protected Methods
        protected override UiResponseMessage GetInfoIdValue(string infoId)
        {
            
            UiResponseMessage responseMessage;

            if ("GetParameterListForGroup".Equals(infoId))
            {

                responseMessage = new GetInfoRsp(this.panelId) { Value = GetSubGroupParameter() };
            }
            else
            {
                responseMessage = base.GetInfoIdValue(infoId);
            }

            return responseMessage;
            
        }
        #endregion
        
        #region Internal Methods

        /// <summary>
        /// Retrieves the device model
        /// </summary>
        protected IModel GetDeviceModel()
        {
            IModel retVal = null;
            var clientOwnerId = this.GetPropertyValue(UIPropertyTypes.CLIENT_OWNER_ID) as string;
            if (!string.IsNullOrEmpty(clientOwnerId))
            {
                // The owner id is substituted into PARAMETER_BRICK_PATH to name the brick, whose
                // DeviceParameters model is returned. The result is null if the id is empty, the
                // kernel or provider is null, or no brick is found.
                string paramBrickId = string.Format(PARAMETER_BRICK_PATH, clientOwnerId);
                ParametersManagerBrick systemAdapterBrick = this.kernel?.ElementsProvider?.GetElement<ParametersManagerBrick>(paramBrickId);
                if (systemAdapterBrick != null)
                {
                    retVal = systemAdapterBrick.GetModel(DeviceParameters);
                }
            }

            return retVal;
        }
       
        #endregion


        #region Private Methods

        private IList<ParameterControlInfo> GetSubGroupParameter()
        {
            IList<ParameterControlInfo> retVal = null;
            var gId = this.GetPropertyValue(UIPropertyTypes.DATA_SOURCE_ID) as string;
            this.deviceModel = this.GetDeviceModel();
            if (this.deviceModel != null && !string.IsNullOrEmpty(gId))
            {
                // A group id that is not in the model gives null, as does an empty data source id.
                IGroup dataGrp = this.deviceModel.GetGroup(gId);
                if(dataGrp != null)
                {
                    IList<IParameter> parameters = dataGrp.GetParameters();
                    retVal = this.GetParameterControlInfo(parameters);
                }
            }

            return retVal;
        }
        #endregion
    }
}
