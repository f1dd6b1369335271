/*
 * Mirrors one environment attribute that holds the latest action-area message to the HMI under the
 * "UPDATE_WARNING" info id. InitializePresenter finds the system device brick through the kernel's
 * element provider, reads the attribute from its extra-data parameters manager, subscribes to it
 * and pushes the current text. When any lookup fails, it pushes an empty string instead. Later
 * changes are forwarded by the handler, and direct GetInfoRqst requests for the same id are
 * answered from the attribute. Release and unlink both detach the handler.
 */
using RENLAVO.SysDev.Architecture;
using DtmCommonPresenter.Common;
using DtmCommonShared.Common;
using KernelInterfaces.Techno;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter
{
	/// <summary>
	/// Presenter handling DTM Action Area message section.
	/// </summary>
	public class DtmActionAreaMessageBusinessPresenter : DtmCommonBusinessPresenter
	{
		/// <summary>
		/// Displays the latest message published on the action area of DTM.
		/// </summary>
		private const string DTM_ACTION_AREA_MESSAGE_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DtmActionAreaMessage";

		/// <summary>
		/// Attribute that has the value of the latest message published on the action area of DTM.
		/// </summary>
		private IAttribute dtmActionAreaMessageAttr;

		#region Overrides of DtmCommonBusinessPresenter

		/// <inheritdoc />
		public override bool InitializePresenter(string id)
		{
			// An empty id, a missing element provider or a missing system device element all skip
			// straight to the empty-warning fallback below.
			if (!string.IsNullOrEmpty(id) && kernel.ElementsProvider != null && kernel.ElementsProvider.ContainsElement($"{kernel.DomainId}#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice"))
			{
				// The "as" cast gives null when the element is not a SystemDeviceBrick, and the
				// null-conditional chain then leaves the attribute null.
				SystemDeviceBrick systemDeviceBrick = kernel.ElementsProvider?.GetElement<RENLAVO.SysDev.Architecture.DeviceBrick>($"{kernel.DomainId}#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice") as SystemDeviceBrick;
				dtmActionAreaMessageAttr = systemDeviceBrick?.extraDataParametersManager?.GetAttribute(DTM_ACTION_AREA_MESSAGE_PATH);
				if (dtmActionAreaMessageAttr != null)
				{
					dtmActionAreaMessageAttr.ValueChanged += OnDtmActionAreaValueChanged;
					// Pushes the current text at once, so the HMI does not wait for the first
					// change.
					SendInfoToHmi("UPDATE_WARNING", dtmActionAreaMessageAttr.AsString());
					return base.InitializePresenter(id);
				}
			}
			// Clears the warning shown on the HMI when the attribute could not be resolved.
			SendInfoToHmi("UPDATE_WARNING", string.Empty);
			return base.InitializePresenter(id);
		}

		private void OnDtmActionAreaValueChanged(object sender, IAttribute attribute)
		{
			if (attribute != null)
			{
				// The text is forwarded unchanged; a null attribute sends nothing.
				SendInfoToHmi("UPDATE_WARNING", attribute.AsString());
			}
		}

		/// <inheritdoc />
		public override bool ReleasePresenter()
		{
			if (dtmActionAreaMessageAttr != null)
			{
				dtmActionAreaMessageAttr.ValueChanged -= OnDtmActionAreaValueChanged;
			}
			return base.ReleasePresenter();
		}

		/// <inheritdoc />
		protected override void UnlinkDeviceParameters()
		{
			if (dtmActionAreaMessageAttr != null)
			{
				dtmActionAreaMessageAttr.ValueChanged -= OnDtmActionAreaValueChanged;
			}
			base.UnlinkDeviceParameters();
		}


		/// <inheritdoc />
		public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
		{
			// Any other request type or info id goes to the base presenter, and so does
			// "UPDATE_WARNING" when the attribute was never resolved.
			if (request is GetInfoRqst actionAreaMessageRequest)
			{
				switch (actionAreaMessageRequest.InfoId)
				{
					case "UPDATE_WARNING":
						{
							if (dtmActionAreaMessageAttr != null)
							{
								return new GetInfoRsp(panelId) { Value = dtmActionAreaMessageAttr.AsString() };
							}
							return base.TreatCurrentRequest(request);
						}
					default:
						{
							return base.TreatCurrentRequest(request);
						}
				}

			}
			return base.TreatCurrentRequest(request);
		}
		#endregion
	}
}
