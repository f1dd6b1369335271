/*
 * Answers UI info requests for a D005 avatar. For the "Parameters" info it finds the parameter
 * brick of the client owner and reads up to three parameters from its model. It then wraps their
 * control info in a GetInfoRsp for this panel. Any other info id goes to the base presenter.
 */
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using System;
using System.Collections.Generic;

namespace DtmCommonPresenter.Diagnostics
{
    /// <summary>
    /// Status supervision presenter for the D005 avatar.
    /// </summary>
    public class D005AvatarStatusPresenter : AvatarStatusPresenter
    {
        #region Overridden GetInfoIdValue implementation

        /// <summary>
        /// Gets the value of an info.
        /// </summary>
        /// <param name="infoId">Info identifier</param>
        /// <returns>A GetInfoRsp built with the parameter control infos, or the base response for other infos</returns>
        protected override UiResponseMessage GetInfoIdValue(string infoId)
        {
            UiResponseMessage response;
            // The literal is the receiver, so a null infoId does not throw here and falls to the
            // base. The match is case-sensitive.
            if ("Parameters".Equals(infoId))
            {
                // If CLIENT_OWNER_ID is missing or empty, model stays null. Every lookup below
                // then yields null and an empty list is still turned into a response.
                IModel model = null;
                var ownerId = GetPropertyValue("CLIENT_OWNER_ID") as string;
                if (!string.IsNullOrEmpty(ownerId))
                {
                    var path = string.Format(PARAMETER_BRICK_PATH, ownerId);

                    model = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(path).GetModel(DeviceParameters);
                }

                List<IParameter> parameterList = new List<IParameter>();

                // A child is added only if it exists and is an IParameter. The list keeps this
                // lookup order.
                var parameter = model?.GetChild("CFG#AOMANAGEMENT|PRM#D757") as IParameter;
                if (parameter != null)
                {
                    parameterList.Add(parameter);
                }

                parameter = model?.GetChild("CFG#AIMANAGEMENT|PRM#D755") as IParameter;
                if (parameter != null)
                {
                    parameterList.Add(parameter);
                }

                parameter = model?.GetChild("CFG#AIMANAGEMENT|PRM#D756") as IParameter;
                if (parameter != null)
                {
                    parameterList.Add(parameter);
                }

                var infos = GetParameterControlInfo(parameterList);
                response = new UIMessagesLibrary.UISpecificMessages.GetInfoRsp(panelId)
                {
                    Value = infos
                };
            }
            else
            {
                // Other info ids take the base presenter's answer unchanged.
                response = base.GetInfoIdValue(infoId);
            }

            return response;
        }
        #endregion

    }
}
