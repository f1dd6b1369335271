/*
 * Binds three device parameters' "Value" attributes when the presenter initializes, then serves
 * panel requests against them. Set requests with a known info id write the incoming value into the
 * matching attribute, while INIT_DATA get requests return all three values in a fixed order.
 * GetInfoIdValue also answers an automation-environment query, which combines a kernel flag with a
 * tool name read from a separate parameter brick, and a fieldbus query. InitializePresenter must
 * run before requests arrive, or the attributes stay null and responses carry nulls. Any unknown
 * info id is passed on to the base presenter.
 */
using System;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
using UIMessagesLibrary.UIBaseMessages;
using UIMessagesLibrary.UISpecificMessages;
using DtmCommonPresenter.Common;

namespace AladdinDrivePanelPresenters
{
    public class SystemAvatarDescriptionPresenter : DtmCommonBusinessPresenter
    {
        #region Attributes

        /// <summary>
        /// Each path is resolved through Linker in InitializePresenter, and the "Value" attribute
        /// of the resolved parameter is kept.
        /// </summary>
        private const String AUTO_ENVIRONEMNT_PATH = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D528";
        private const String FIELDBUS_PATH = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D529";
        private const String REFERENCE_PATH = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#INFORMATION|PRM#D11";
        /// <summary>
        /// Stays null when its path does not resolve, so every use below checks for null first.
        /// </summary>
        private IAttribute automationEnvironmentAttr;
        private IAttribute fieldbusAttr;
        private IAttribute referenceAttr;
        /// <summary>
        /// Written only by GetInfoIdValue and kept between calls, so a later call that finds no
        /// tool-name attribute reports the previously found name, or null if none was ever found.
        /// </summary>
        private String automationEnvironment;

        #endregion Attributes


        #region Functions

        /// <summary>
        /// Each path is resolved on its own, so one missing parameter leaves only its own attribute
        /// null; base initialization runs last in every case.
        /// </summary>
        public override Boolean InitializePresenter(String id)
        {
            IParameter param = Linker.GetParameter(AUTO_ENVIRONEMNT_PATH);
            if (param != null)
            {
                automationEnvironmentAttr = param.GetAttribute("Value");
            }

            param = Linker.GetParameter(FIELDBUS_PATH);
            if (param != null)
            {
                fieldbusAttr = param.GetAttribute("Value");
            }

            param = Linker.GetParameter(REFERENCE_PATH);
            if (param != null)
            {
                referenceAttr = param.GetAttribute("Value");
            }

            return base.InitializePresenter(id);
        }

        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            if (request is SetInfoRqst)
            {
                SetInfoRqst setInfoRqst = (SetInfoRqst)request;
                switch (setInfoRqst.InfoId)
                {
                    case "AUTOMATION_ENVIRONMENT":
                        if (automationEnvironmentAttr != null)
                        {
                            // The automation environment is written in raw form with
                            // ChangeFromString, while reference and fieldbus use displayed
                            // strings; this matches INIT_DATA, which reads the first with AsString
                            // and the others with AsDisplayedValue.
                            automationEnvironmentAttr.ChangeFromString(this, setInfoRqst.Value.ToString());
                        }
                        // Success is reported even when the attribute was not bound and nothing
                        // was written.
                        return new SetInfoRsp(panelId) { Success = true };

                    case "REFERENCE":
                        if (referenceAttr != null)
                        {
                            referenceAttr.ChangeFromDisplayedString(this, setInfoRqst.Value.ToString());
                        }
                        return new SetInfoRsp(panelId) { Success = true };

                    case "FIELDBUS":
                        if (fieldbusAttr != null)
                        {
                            // A null value leaves the fieldbus attribute unchanged but still
                            // yields a success response.
                            if (setInfoRqst.Value != null)
                            {
                                fieldbusAttr.ChangeFromDisplayedString(this, setInfoRqst.Value.ToString());
                            }
                        }
                        return new SetInfoRsp(panelId) { Success = true };

                    default:
                        return base.TreatCurrentRequest(request);
                }
            }
            else if (request is GetInfoRqst)
            {
                GetInfoRqst getInfoRqst = (GetInfoRqst)request;
                switch (getInfoRqst.InfoId)
                {
                    case "INIT_DATA":
                        var response = new GetInfoRsp(panelId);
                        // The panel reads this array by position: 0 is the environment, 1 the
                        // reference and 2 the fieldbus; an unbound attribute gives a null entry.
                        response.Value = new object[]
                        {
                            automationEnvironmentAttr?.AsString(),
                            referenceAttr?.AsDisplayedValue(),
                            fieldbusAttr?.AsDisplayedValue()
                        };
                        return response;
                    default:
                        return base.TreatCurrentRequest(request);
                }
            }
            else
            {
                return base.TreatCurrentRequest(request);
            }
        }

        protected override UiResponseMessage GetInfoIdValue(String infoId)
        {
            if ("GetAutomationEnvironmentInfo".Equals(infoId))
            {
                // Sent as the first element of the response, independent of whether the tool name
                // below is found.
                Boolean result = kernel.IsControlInterfacePlus;
                ParametersManagerBrick extraDataBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel");
                if (extraDataBrick != null)
                {
                    StringAttribute applicationAttr = extraDataBrick.GetElement("MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#FdtToolIdentification|ATB#Name") as StringAttribute;
                    if (applicationAttr != null)
                    {
                        // One specific tool name is mapped to a short code, and any other name is
                        // passed through unchanged.
                        if ("SoMachine".Equals(applicationAttr.Value))
                        {
                            automationEnvironment = "SOMA";
                        }
                        else
                        {
                            automationEnvironment = applicationAttr.Value;
                        }
                    }
                }

                var message = new GetInfoRsp(panelId);
                // The array has four positions: 0 is the kernel flag, 1 the environment name, 2
                // the reference as a raw string (INIT_DATA uses its displayed value instead) and 3
                // the fieldbus displayed value.
                message.Value = new object[]
                {
                    result,
                    automationEnvironment,
                    referenceAttr?.AsString(),
                    fieldbusAttr?.AsDisplayedValue()
                };

                return message;
            }
            else if ("FIELDBUS".Equals(infoId))
            {
                // When fieldbus is unbound, the request falls through to the base handler instead
                // of answering with a null value.
                if (fieldbusAttr != null)
                {
                    return new GetInfoRsp(panelId) { Value = fieldbusAttr.AsDisplayedValue() };
                }
            }
            return base.GetInfoIdValue(infoId);
        }
        #endregion Functions
    }
}
