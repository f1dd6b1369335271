/*
 * Connects a dialog to five unit-customization values of the drive parameter model, exchanged with
 * the panel as a list of five UInt16 in a fixed order: unit, weight, the D415 value, date format
 * and temperature. InitializePresenter resolves the attributes from the device brick.
 * TreatCurrentExternalRequest reads them for INIT_DATA and writes them for "Unit" set requests.
 * Both directions act only when all five attributes are bound; otherwise INIT_DATA returns an
 * empty list and a set returns a null response.
 */
using System;
using System.Collections.Generic;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using UIMessagesLibrary.UISpecificMessages;
using UIMessagesLibrary.UIBaseMessages;
using KernelInterfaces.Techno;
using GUILibraryInterfaces.UIPresenter;

namespace AladdinDrivePanelPresenters
{
	internal class UnitCustomizationPresenter : PSDialogBoxGenericPresenter
	{
		private IAttribute unitAttribute;
		private IAttribute weightAttribute;
		private IAttribute motorRatingAttribute;
		private IAttribute dateFormatAttribute;
        /// <summary>
        /// Temperature attribute
        /// </summary>
        private IAttribute temperatureAttribute;

		/// <summary>
		/// Initializes <see cref=" UnitCustomizationPresenter "/>.
		/// </summary>
		/// <param name="id">Id of the panel controlled by the <see cref="UnitCustomizationPresenter "/>.</param>
		/// <returns>False when no kernel is available; otherwise the result of the base initialization</returns>
		public override bool InitializePresenter(String id)
		{
			// Without a kernel, base initialization is skipped entirely and all attributes stay
			// null.
			if (kernel == null)
			{
				return false;
			}

			// If this brick is missing, all five fields stay null, so INIT_DATA yields an empty
			// list and "Unit" writes are ignored.
			ParametersManagerBrick deviceDataBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel");

			if (deviceDataBrick != null)
			{
				// The "as" cast leaves a field null, rather than throwing, when the element is not
				// an IAttribute.
				unitAttribute = deviceDataBrick.GetElement("MDL#DeviceParameters|CFG#UnitCustomization|PRM#UnitLength|ATB#Value") as IAttribute;
				weightAttribute = deviceDataBrick.GetElement("MDL#DeviceParameters|CFG#UnitCustomization|PRM#UnitWeight|ATB#Value") as IAttribute;
				motorRatingAttribute = deviceDataBrick.GetElement("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D415|ATB#Value") as IAttribute;
				dateFormatAttribute = deviceDataBrick.GetElement("MDL#DeviceParameters|CFG#UnitCustomization|PRM#UnitDateFormat|ATB#Value") as IAttribute;
				temperatureAttribute = deviceDataBrick.GetElement("MDL#DeviceParameters|CFG#UnitCustomization|PRM#UnitTemperature|ATB#Value") as IAttribute;
			}

			return base.InitializePresenter(id);
		}

        public override UiResponseMessage TreatCurrentExternalRequest(UiRequestMessage request)
		{
			SetInfoRqst setInfoRequest = request as SetInfoRqst;
			GetInfoRqst getInfoRequest = request as GetInfoRqst;
			// Stays null for any request outside the two handled cases; there is no base fallback,
			// so the caller receives null.
			UIDtmResponseMessage response = null;

			if (getInfoRequest != null)
			{
				if ("INIT_DATA".Equals(getInfoRequest.InfoId))
				{
					List<UInt16> data = new List<UInt16>();

                    // The list is all or nothing: if any attribute is missing it is sent empty
                    // rather than partly filled, so positions never shift.
                    if (unitAttribute != null && weightAttribute != null && motorRatingAttribute != null
                        && dateFormatAttribute != null && temperatureAttribute != null)
                    {
                        // Unboxing casts require each AsObject result to be a boxed UInt16
                        // exactly; any other boxed numeric type throws InvalidCastException.
                        data.Add((UInt16)unitAttribute.AsObject());
                        data.Add((UInt16)weightAttribute.AsObject());
                        data.Add((UInt16)motorRatingAttribute.AsObject());
                        data.Add((UInt16)dateFormatAttribute.AsObject());
                        data.Add((UInt16)temperatureAttribute.AsObject());
                    }

					// Sent even when empty, so a count of 0 means the attributes are unbound and a
					// count of 5 means full data.
					response = new GetInfoRsp(getInfoRequest.PanelId)
					{
						Value = data
					};
				}
			}
			else if (setInfoRequest != null)
			{
				if ("Unit".Equals(setInfoRequest.InfoId))
				{
					// Any value that is not a List<UInt16> is ignored and leaves the response
					// null.
					if (setInfoRequest.Value is List<UInt16>)
					{
						List<UInt16> data = setInfoRequest.Value as List<UInt16>;

                        // Exactly five entries are required; for example, a list of four changes
                        // no attribute and returns null.
                        if (data != null 
                            && data.Count == 5 
                            && unitAttribute != null && weightAttribute != null 
                            && motorRatingAttribute != null && dateFormatAttribute != null
                            && temperatureAttribute != null)
                        {
                            // The write order mirrors the INIT_DATA read order, so a list that was
                            // read can be sent back unchanged.
                            unitAttribute.ChangeFrom(this, data[0], true);
                            weightAttribute.ChangeFrom(this, data[1], true);
                            motorRatingAttribute.ChangeFrom(this, data[2], true);
                            dateFormatAttribute.ChangeFrom(this, data[3], true);
                            temperatureAttribute.ChangeFrom(this, data[4], true);

                            response = new SetInfoRsp(setInfoRequest.PanelId)
                            {
                                Success = true
                            };
                        }
                    }
				}
			}

			// Null unless the request was INIT_DATA, or a valid "Unit" set with all attributes
			// bound.
			return response;
		}
	}

}
