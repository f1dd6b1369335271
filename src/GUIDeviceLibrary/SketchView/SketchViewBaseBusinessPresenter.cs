/*
 * Answers get and set requests from a sketch view panel about the system device, and pushes
 * online-state changes back to the panel. TreatCurrentRequest sends GetInfoRqst to GetInfoIdValue
 * and SetInfoRqst to SetInfoIdValue, and both of those are overridable. The first read of
 * SystemDevice looks up the device and subscribes to its Synchronized attribute. ReleasePresenter
 * removes that subscription.
 */
using System;
using RENLAVO.SysDev.Architecture;
using UIMessagesLibrary.UISpecificMessages;
using GUILibraryInterfaces.UIPresenter;
using GUILibrary;
using KernelInterfaces.Techno;
using ParametersManager.Valorizations.Attributes;

namespace GUIDeviceLibrary.SketchView
{
	/// <summary>
	/// Base business presenter for sketch views, giving access to the system device and its online state.
	/// </summary>
	public class SketchViewBaseBusinessPresenter : FunctionalBusinessPresenter
	{
		/// <summary>
		/// Resolved on the first read of SystemDevice and kept for the presenter's lifetime.
		/// </summary>
		private RENLAVO.SysDev.Architecture.SystemDeviceBrick _systemDevice;
		/// <summary>
		/// Set only by the SystemDevice getter, so it stays null and no change events arrive until
		/// that property is first read.
		/// </summary>
		IAttribute isSynchroMode;

		#region BusinessPresenter implementation

		/// <summary>
		/// Appended to kernel.DomainId to form the element id of the system device.
		/// </summary>
		const string SYSTEM_DEVICE_PATH = "#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice";

		public override KernelInterfaces.Techno.UiResponseMessage TreatCurrentRequest(KernelInterfaces.Techno.UiRequestMessage request)
		{
			// Any other request type leaves this null, and null is returned.
			UiResponseMessage response = null;

			if (request is GetInfoRqst)
			{
				GetInfoRqst getInfoRqst = (GetInfoRqst)request;
				response = GetInfoIdValue(getInfoRqst.InfoId);
			}
			else if (request is SetInfoRqst)
			{
				SetInfoRqst setInfoMessage = (SetInfoRqst)request;
				response = SetInfoIdValue(setInfoMessage.InfoId, setInfoMessage.Value);
			}


			return response;
		}

		/// <inheritdoc/>
		public override bool InitializePresenter(string id)
		{
			// An empty id is rejected the same way as a null one, with ArgumentNullException.
			if (String.IsNullOrEmpty(id))
				throw new ArgumentNullException("id", "Panel Id can't be null");

			else if (this.kernel == null)
				throw new InvalidOperationException("kernel can't be null");

			this.panelId = id;

			return true;
		}


		/// <summary>
		/// Stops listening to the synchronization state.
		/// </summary>
		public override bool ReleasePresenter()
		{
			if (isSynchroMode != null)
			{
				isSynchroMode.ValueChanged -= OnSynchronizationChanged;
			}
			return true;
		}

		/// <summary>
		/// An unrecognised infoId still returns a response, but with Value and InfoId left unset.
		/// </summary>
		protected virtual UiResponseMessage GetInfoIdValue(string infoId)
		{
			GetInfoRsp response = new GetInfoRsp(panelId);
			switch (infoId)
			{
				case "IsPS3FDT":
					response.Value = SystemDevice.IsPS3FDT();
					response.InfoId = "IsPS3FDT";
					break;

				case "IsOnline":
					response.Value = SystemDevice.IsInSynchroMode;
					response.InfoId = "IsOnline";
					break;
				default:
					break;
			}
			return response;
		}

		protected virtual UiResponseMessage SetInfoIdValue(string infoId, object value)
		{
			SetInfoRsp response = new SetInfoRsp(panelId);
			switch (infoId)
			{
				case "SetPropertyValue":
					// The value must be an object[] of exactly two strings, name then value;
					// anything else leaves Success unset and changes nothing.
					object[] tuple = value as object[];
					if (tuple != null)
					{
						if ((tuple.Length == 2) && (tuple[0] is string) && (tuple[1] is string))
						{
							string attributeName = tuple[0] as string;
							string attributeValue = tuple[1] as string;
							this.SetPropertyValue(panelId, attributeName, attributeValue);
							response.Success = true;
						}
					}
					break;

				default:
					break;
			}
			return response;
		}

		#endregion
		#region Properties

		public RENLAVO.SysDev.Architecture.SystemDeviceBrick SystemDevice
		{
			get
			{
				if (this._systemDevice == null)
				{
					this._systemDevice = (RENLAVO.SysDev.Architecture.SystemDeviceBrick)
						kernel.ElementsProvider.GetElement<RENLAVO.SysDev.Architecture.DeviceBrick>(
						kernel.DomainId + SYSTEM_DEVICE_PATH);

					// The subscription is made inside the lazy lookup, so each instance subscribes
					// only once.
					isSynchroMode = _systemDevice.ExtraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Synchronized|ATB#value");

					if (isSynchroMode != null)
					{
						isSynchroMode.ValueChanged += OnSynchronizationChanged;
					}
				}
				return this._systemDevice;
			}
		}

		public bool IsOnline
		{
			get
			{
				return SystemDevice != null && SystemDevice.IsInSynchroMode;
			}
		}

		#endregion

		#region Private methods
		private void OnSynchronizationChanged(object sender, IAttribute attribute)
		{
			// Only the exact string "YES" counts as online; any other value, including a different
			// casing, sends false.
			bool isOnline = (isSynchroMode.AsString() == "YES");
			UiEventMessage[] uiEvents = new UiEventMessage[] { new EventInfo(panelId) { InfoId = "IsOnline", Value = isOnline } };
			NotifyHMIEventOccured(uiEvents);
		}
		#endregion
	}
}
