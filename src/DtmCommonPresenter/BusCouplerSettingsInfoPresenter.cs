/*
 * Works out two show/hide flags for the HMI from the value of one product code attribute, where
 * true means hidden and false means visible. Initialize looks up the attribute at a fixed
 * parameter path and subscribes to its changes. Requests for either flag are answered through
 * GetInfoIdValue, and each change of the attribute pushes both flags to the HMI again. The
 * attribute field is shared by the handler and both flag methods, and when it could not be
 * resolved both flags report hidden. ReleasePresenter and UnlinkDeviceParameters detach the
 * handler.
 */
using DtmCommonPresenter.Common;
using DtmCommonShared.Common;
using KernelInterfaces.Techno;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
using System;
using System.Collections.Generic;
using UIMessagesLibrary.UISpecificMessages;


namespace DtmCommonPresenter
{
    /// <summary>
    /// DTM Business Presenter
    /// </summary>
    public class BusCouplerSettingsInfoPresenter : DtmCommonBusinessPresenter
    {
        #region Members

        /// <summary>
        /// Path to product code type parameter
        /// </summary>
        private const string PRODUCT_CODE_TYPE_PATH = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#INFORMATION|PRM#D11";

        /// <summary>
        /// Attribute for product code type
        /// </summary>
        private IAttribute productCodeTypeAttr;

        #endregion Members

        #region Overrides of DtmCommonBusinessPresenter

        /// <inheritdoc />
        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            // The lookup may return null; then nothing is subscribed, the field stays null and
            // both flags always return true (hidden).
            IParameter productCodeTypeParam = Linker.GetParameter(PRODUCT_CODE_TYPE_PATH);
            if (productCodeTypeParam != null)
            {
                productCodeTypeAttr = productCodeTypeParam.GetAttribute("Value");
                if(productCodeTypeAttr != null)
                {
                    // This subscription is undone in both ReleasePresenter and
                    // UnlinkDeviceParameters, so the handler is removed whichever teardown path
                    // runs.
                    productCodeTypeAttr.ValueChanged += ProductCodeAttribute_ValueChanged;
                }
            }

            return base.Initialize(controlsInfo);
        }

        /// <inheritdoc />
        protected override UiResponseMessage GetInfoIdValue(string infoId)
        {
            UiResponseMessage response = null;
            // Only the two flag ids are answered here; any other id is passed on to the base
            // presenter.
            switch (infoId)
            {
                
                case "GET_FDR_SHOW_HIDE_FLAG":
                    {
                        response = new GetInfoRsp(panelId) { Value = GetFdrShowHideFlag() };
                        break;
                    }
                case "GET_ETHERNET_SHOW_HIDE_FLAG":
                    {
                        response = new GetInfoRsp(panelId) { Value = GetEthernetShowHideFlag() };
                        break;
                    }
                default:
                    {
                        response = base.GetInfoIdValue(infoId);
                        break;
                    }
            }

            return response;
        }
        #endregion
        
        #region Private methods

        /// <summary>
        /// On value changed event of product code type attribute
        /// </summary>
        /// <param name="sender">Event provider</param>
        /// <param name="attribute">Event data</param>
        private void ProductCodeAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            if(attribute != null)
            {
                // Both flags depend on the same attribute, so both are recomputed and pushed on
                // every change, even when only one of them actually flips.
                SendInfoToHmi("GET_FDR_SHOW_HIDE_FLAG", GetFdrShowHideFlag());
                SendInfoToHmi("GET_ETHERNET_SHOW_HIDE_FLAG", GetEthernetShowHideFlag());
            }
        }

        /// <summary>
        /// Returns whether fdr adaptation section should be hidden or not
        /// </summary>
        /// <returns>True=hidden/ False=visible</returns>
        private bool GetFdrShowHideFlag()
        {
            if (productCodeTypeAttr != null)
            {
                // The comparison is exact and case-sensitive, so a value with different casing or
                // extra spaces leaves the section hidden.
                if(productCodeTypeAttr.AsString().Equals("TPRBCPFN") || productCodeTypeAttr.AsString().Equals("TPRBCPFB"))
                {
                    return false;
                }
            }
            
            // Reached when the attribute is missing or holds any other code.
            return true;
        }

        /// <summary>
        /// Stricter than the FDR flag: "TPRBCPFN" makes FDR visible (false) but keeps Ethernet
        /// hidden (true); only "TPRBCPFB" makes both visible.
        /// </summary>
        private bool GetEthernetShowHideFlag()
        {
            if(productCodeTypeAttr != null && productCodeTypeAttr.AsString().Equals("TPRBCPFB"))
            {
                return false;
            }

            return true;
        }

        /// <inheritdoc />
        public override bool ReleasePresenter()
        {
            // Detaching here and in UnlinkDeviceParameters keeps later value changes from pushing
            // flags for a released panel.
            if(productCodeTypeAttr != null)
            {
                productCodeTypeAttr.ValueChanged -= ProductCodeAttribute_ValueChanged;
            }

            return base.ReleasePresenter();
        }

        /// <inheritdoc />
        protected override void UnlinkDeviceParameters()
        {
            if(productCodeTypeAttr != null)
            {
                productCodeTypeAttr.ValueChanged -= ProductCodeAttribute_ValueChanged;
            }

            base.UnlinkDeviceParameters();
        }

        #endregion
    }
}
