/*
 * Presenter for the Ethernet IP settings panel that answers two panel info requests and pushes one
 * of them whenever it changes. Initialize resolves the product code parameter through the linker
 * and subscribes to its value attribute. From then on the change handler resends the show/hide
 * flag to the HMI, until ReleasePresenter or UnlinkDeviceParameters detaches it. GetInfoIdValue
 * serves the same flag on request and a two-value status array for ControlAndFieldbusStatus. It
 * hands every other id to the base presenter.
 */
namespace DtmCommonPresenter.Ethernet
{
    using System;
    using System.Collections.Generic;
    using DtmCommonPresenter.Common;
    using DtmCommonShared.Common;
    using GUILibraryInterfaces;
    using KernelInterfaces.Techno;
    using ParametersManager.Architecture;
    using ParametersManager.Valorizations;
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Groups;
    using ParametersManager.Valorizations.Model;
    using ParametersManager.Valorizations.Parameters;
    using UIMessagesLibrary.UISpecificMessages;
    using ParameterControlInfo = DtmCommonShared.Common.ParameterControlInfo;

    /// <summary>
    /// This class represent the Ethernet IpSettings panel presenter. 
    /// </summary>
    public class IpSettingsPresenter : DtmCommonBusinessPresenter
    {
        #region Constants
        private const string SYSTEM_AVATAR_BRICK = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel";
        /// <summary>
        /// Full parameter path: the brick id followed by pipe-separated model, configuration and
        /// parameter segments, ending at D11.
        /// </summary>
        private const string PRODUCT_CODE_TYPE_PATH = SYSTEM_AVATAR_BRICK + "|MDL#DeviceParameters|CFG#INFORMATION|PRM#D11";
        #endregion

        #region Attributes
        /// <summary>
        /// Value attribute of the product code parameter, cached by Initialize and shared by the
        /// change handler and the flag getter. It stays null when the parameter or its attribute is
        /// not found, and then the flag is always false.
        /// </summary>
        private IAttribute productCodeTypeAttr;
        #endregion

        #region Public Methods

        /// <summary>
        /// Main Initialize
        /// </summary>
        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            // The lookup and subscription run before base.Initialize, so the attribute is cached
            // and watched even when base initialization returns false.
            IParameter productCodeTypeParameter = base.Linker.GetParameter(PRODUCT_CODE_TYPE_PATH);
            if (productCodeTypeParameter != null)
            {
                this.productCodeTypeAttr = productCodeTypeParameter.GetAttribute(AttributeIds.Att.Value);

                if (this.productCodeTypeAttr != null)
                {
                    this.productCodeTypeAttr.ValueChanged += this.ProductCodeAttribute_ValueChanged;
                }
            }

            return base.Initialize(controlsInfo);
        }

        #endregion

        #region Protected Methods

        protected override UiResponseMessage GetInfoIdValue(string infoId)
        {
            UiResponseMessage responseMessage;

            if ("ControlAndFieldbusStatus".Equals(infoId))
            {
                // Value is a two-element array: index 0 is this control interface flag and index 1
                // is the product code match. Index 1 stays false when parameters is null or the
                // key is absent.
                bool opliIsConnected = this.kernel.IsControlInterfacePlus;
                bool receivingFieldbudParamBrick = false;
                IParameter productCodeParameter;
                // This key is a literal, separate from PRODUCT_CODE_TYPE_PATH, and has an extra
                // CFG#AvatarModules level, so changing the constant does not change this lookup.
                if (this.parameters != null &&
                    this.parameters.TryGetValue(
                        "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#AvatarModules|CFG#INFORMATION|PRM#D11",
                        out productCodeParameter))
                {
                    var productCodeType =
                        productCodeParameter.GetAttribute("Value").AsString();
                    receivingFieldbudParamBrick = "TPRBCEIP".Equals(productCodeType);
                }

                responseMessage = new GetInfoRsp(this.panelId) { Value = new object[] { opliIsConnected, receivingFieldbudParamBrick } };
            }
            else if ("GET_PROFIBUS_NODE_SHOW_HIDE_FLAG".Equals(infoId))
            {
                responseMessage = new GetInfoRsp(this.panelId) { Value = this.GetProfibusNodeShowHideFlag() };
            }
            else
            {
                responseMessage = base.GetInfoIdValue(infoId);
            }

            return responseMessage;
        }

        public override bool ReleasePresenter()
        {
            if (this.productCodeTypeAttr != null)
            {
                // The handler is detached here and again in UnlinkDeviceParameters, so either
                // teardown path stops it from pushing to the HMI.
                this.productCodeTypeAttr.ValueChanged -= this.ProductCodeAttribute_ValueChanged;
            }

            return base.ReleasePresenter();
        }

        protected override void UnlinkDeviceParameters()
        {
            if (this.productCodeTypeAttr != null)
            {
                this.productCodeTypeAttr.ValueChanged -= this.ProductCodeAttribute_ValueChanged;
            }

            base.UnlinkDeviceParameters();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Handler for attribute value change event
        /// </summary>
        /// <param name="sender">Source that raised the event</param>
        /// <param name="attribute">Attribute that changed</param>
        private void ProductCodeAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            // Only the fact of a change is used: the flag is recomputed from the cached attribute,
            // not read from the argument.
            if (attribute != null)
            {
                // Send the info to hmi
                this.SendInfoToHmi("GET_PROFIBUS_NODE_SHOW_HIDE_FLAG", this.GetProfibusNodeShowHideFlag());
            }
        }

        /// <summary>
        /// Returns true if the product code type is profibus
        /// </summary>
        /// <returns>true if the product code type is profibus</returns>
        private bool GetProfibusNodeShowHideFlag()
        {
            // Exact, case-sensitive match on the attribute text; any other product code, or no
            // cached attribute, yields false.
            return this.productCodeTypeAttr != null && this.productCodeTypeAttr.AsString().Equals("TPRBCPFB");
        }

        #endregion
    }
}
