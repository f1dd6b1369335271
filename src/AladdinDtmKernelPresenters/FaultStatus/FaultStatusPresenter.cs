/*
 * Counts protection trips and warnings across all registered devices and keeps the HMI's Critical
 * and NonCritical totals current. Devices arrive and leave through REGISTER_CLIENT# and
 * UNREGISTER_CLIENT# properties. Each registration stores that slot's trip and warning attributes
 * under its key and subscribes to their changes. Every value change, registration, unregistration
 * or synchronization recomputes the totals by counting set bits. The presenter also reports
 * whether new firmware is available and, on request, shows a dialog with the device and new
 * package numbers; ReleasePresenter drops the subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AladdinDtmKernelPresenters.Properties;
using RENLAVO.FM;
using DtmCommonPresenter.Common;
using DtmCommonShared;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using UIMessagesLibrary.UISpecificMessages;


namespace AladdinDtmKernelPresenters.FaultStatus
{
	public class FaultStatusPresenter : DtmCommonBusinessPresenter
	{
		#region Const

		private const string _EXTRA_DATA_PARAMETERS_MANAGER_PROVIDER_PATH = "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel";
		private const string _SYNCHRONIZATION_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Synchronized|ATB#value";
		/// <summary>
		/// Trip and warning parameter paths read from each registered device's parameter manager;
		/// the DEV#Drive slot uses only TRIP2, WARNING2 and WARNING3.
		/// </summary>
		private const string PROTECTION_TRIP1 = "MDL#DeviceParameters|CFG#RegParamConfig|PRM#Parameter_452|ATB#Value";
		private const string PROTECTION_TRIP2 = "MDL#DeviceParameters|CFG#RegParamConfig|PRM#Parameter_453|ATB#Value";
		private const string PROTECTION_TRIP3 = "MDL#DeviceParameters|CFG#RegParamConfig|PRM#Parameter_3201|ATB#Value";
		private const string PROTECTION_WARNING1 = "MDL#DeviceParameters|CFG#RegParamConfig|PRM#Parameter_461|ATB#Value";
		private const string PROTECTION_WARNING2 = "MDL#DeviceParameters|CFG#RegParamConfig|PRM#Parameter_462|ATB#Value";
        private const string PROTECTION_WARNING3 = "MDL#DeviceParameters|CFG#STATUS|PRM#D702|ATB#Value";
        private const string NEW_FIRMWARE_AVAILABLE_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#NewFirmwareAvailable";
        private const string DEVICE_PACKAGENUMBER_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DevicePackageNumber";
        private const string NEW_PACKAGENUMBER_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#NewPackageNumber";
        private const string PRODUCT_VERSION_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ProductVersion";

        #endregion

        #region fields

        private IAttribute newFirmwareAvailableAttr;
        private IAttribute devicePackageNumberAttr;
        private IAttribute newPackageNumberAttr;
        private IAttribute productVersionAttr;

        #endregion

        /// <summary>
        /// Keyed by slot id; each list holds exactly the attributes subscribed for that slot, so
        /// unregistering can unsubscribe those and no others.
        /// </summary>
        private Dictionary<string, List<IAttribute>> protectionTrips = new Dictionary<string, List<IAttribute>>();
		private Dictionary<string, List<IAttribute>> protectionWarnings = new Dictionary<string, List<IAttribute>>();

		
		#region Public functions
		public override bool InitializePresenter(string id)
		{
			var result = base.InitializePresenter(id);
			// Only the firmware flag is subscribed; the package numbers and product version are
			// read when the dialog is shown.
			newFirmwareAvailableAttr = systemDevice?.ExtraDataParametersManager?.GetAttribute(NEW_FIRMWARE_AVAILABLE_ATTR_PATH);

			if(newFirmwareAvailableAttr != null)
			{
				newFirmwareAvailableAttr.ValueChanged += NewFirmwareAvailableAttr_ValueChanged;
			}
			
			devicePackageNumberAttr = systemDevice?.ExtraDataParametersManager?.GetAttribute(DEVICE_PACKAGENUMBER_ATTR_PATH);
            newPackageNumberAttr = systemDevice?.ExtraDataParametersManager?.GetAttribute(NEW_PACKAGENUMBER_ATTR_PATH);
			productVersionAttr = systemDevice?.ExtraDataParametersManager?.GetAttribute(PRODUCT_VERSION_ATTR_PATH);
			// The panel starts with the counts of the devices registered before it was loaded and the firmware check's result.
			SendInfoToHmi("Critical", GetCriticalCount());
			SendInfoToHmi("NonCritical", GetNonCriticalCount());
			// A missing firmware attribute reports false.
			SendInfoToHmi("NewFirmware", newFirmwareAvailableAttr != null && newFirmwareAvailableAttr.AsBoolean());

			return result;
		}

		public override void SetPropertyValue(string id, string propertyName, object propertyValue)
		{
			// Any exception, including one from the base call, is swallowed here, so the caller
			// never sees a failure.
			try
			{
                base.SetPropertyValue(id, propertyName, propertyValue);
				// The property name must begin with the prefix. The value array carries the slot
				// key in element 0 and the device's parameter manager port in element 2; a blank
				// key skips registration.
				if(propertyName.IndexOf("REGISTER_CLIENT#") == 0)
				{
					if(propertyValue != null && propertyValue is object[] && ((object[])propertyValue).Length > 0)
					{
						var index = ((object[])propertyValue)[0].ToString();
						if(!string.IsNullOrEmpty(index))
						{
							var objectManagerPort = ((object[])propertyValue)[2] as IParametersManagerPort;
							RegisterAttributes(index, objectManagerPort);
						}
					}
				}
				else if(propertyName.IndexOf("UNREGISTER_CLIENT#") == 0)
				{
					if(propertyValue != null && propertyValue is object[] && ((object[])propertyValue).Length > 0)
					{
						var index = ((object[])propertyValue)[0].ToString();
						UnRegisterAttributes(index);						
					}
				}
			}
			catch(Exception)
			{
			}
		}

		public override bool ReleasePresenter()
		{
			// Handlers are removed before the dictionaries are cleared, since afterwards the
			// subscribed attributes can no longer be reached.
			foreach(var protectionTrip in protectionTrips)
            {
                foreach(var child in protectionTrip.Value)
                {
                    child.ValueChanged -= OnProtectionTripAttributeValueChanged;
                }
            }
			protectionTrips.Clear();
			foreach(var protectionWarning in protectionWarnings)
            {
                foreach(var child in protectionWarning.Value)
                {
                    child.ValueChanged -= OnProtectionWarningAttributeValueChanged;
                }
            }
			protectionWarnings.Clear();

            if (newFirmwareAvailableAttr != null)
            {
                newFirmwareAvailableAttr.ValueChanged -= NewFirmwareAvailableAttr_ValueChanged;
            }
			return true;
		}
		#endregion

        #region Rtu Events Handlers

		/// <summary>
		/// Re-sends both totals from current attribute values once the base class has handled the
		/// change; the firmware flag is not re-sent.
		/// </summary>
		protected override void SynchronizedAttributeValueChanged(object sender, IAttribute attribute)
		{
			base.SynchronizedAttributeValueChanged(sender, attribute);
			SendInfoToHmi("Critical", GetCriticalCount());
			SendInfoToHmi("NonCritical", GetNonCriticalCount());
		}
		#endregion

		#region Protected functions

		/// <summary>
		/// Hmi responses
		/// </summary>
		public override UiResponseMessage PerformAction(string actionId, object arguments)
		{
			if("ShowMessage".Equals(actionId))
			{
                Resources.Culture ??= kernel.ServicesManager.GetUICulture();
                // Null package-number attributes give null arguments, which string.Format renders
                // as empty text.
                string messageInfo = string.Format(Resources.Message_New_Firmware, devicePackageNumberAttr?.AsString(), newPackageNumberAttr?.AsString());
                bool isForceFirmure = false;
                var result = DisplayMessageBox(Resources.Message_Title_NewFirmware, new List<string>
                {
                  isForceFirmure ? Resources.Message_Forece_Firmware_Update : messageInfo
                }, isForceFirmure ? MsgIco.Alert : MsgIco.Question, MsgStyle.OkCancel, MsgBt.Ok);
                // Success and Result are both true only when the user confirms with Ok.
                return new PerformActionRspExt(panelId) { Success = result == MsgBt.Ok, Result = result == MsgBt.Ok };
			}
			return base.PerformAction(actionId, arguments);
		}

		#endregion

		private void RegisterAttributes(string key, IParametersManagerPort parameterManagerPort)
		{
			try
			{
				// The key must match the SlotId of a known avatar; otherwise nothing is registered
				// and no totals are sent.
				var avatarInfo = AvatarTopology?.Avatars.FirstOrDefault(a => a.SlotId == key);
				if(!string.IsNullOrEmpty(key) && parameterManagerPort != null && avatarInfo != null)
				{
					// A repeated registration for the same key adds nothing, so handlers are never
					// attached twice for one slot.
					if(!protectionTrips.ContainsKey(key))
					{
						protectionTrips[key] = new List<IAttribute>();
						IAttribute attribute;
						// The DEV#Drive slot skips TRIP1 and TRIP3 and watches only TRIP2.
						if (!"DEV#Drive".Equals(key))
						{
							attribute = parameterManagerPort.GetElement(PROTECTION_TRIP1) as IAttribute;

							if (attribute != null)
							{
								attribute.ValueChanged += OnProtectionTripAttributeValueChanged;
								protectionTrips[key].Add(attribute);
							}
						}

						attribute = parameterManagerPort.GetElement(PROTECTION_TRIP2) as IAttribute;
						if (attribute != null)
						{
							attribute.ValueChanged += OnProtectionTripAttributeValueChanged;
							protectionTrips[key].Add(attribute);
						}
						if (!"DEV#Drive".Equals(key))
						{
							attribute = parameterManagerPort.GetElement(PROTECTION_TRIP3) as IAttribute;

							if (attribute != null)
							{
								attribute.ValueChanged += OnProtectionTripAttributeValueChanged;
								protectionTrips[key].Add(attribute);
							}
						}
					}
					if(!protectionWarnings.ContainsKey(key))
					{
						protectionWarnings[key] = new List<IAttribute>();
						IAttribute attribute;
						// The DEV#Drive slot also skips WARNING1.
						if (!"DEV#Drive".Equals(key))
						{
							attribute = parameterManagerPort.GetElement(PROTECTION_WARNING1) as IAttribute;
							if (attribute != null)
							{
								attribute.ValueChanged += OnProtectionWarningAttributeValueChanged;
								protectionWarnings[key].Add(attribute);
							}
						}
						
						attribute = parameterManagerPort.GetElement(PROTECTION_WARNING2) as IAttribute;
						if(attribute != null)
						{
							attribute.ValueChanged += OnProtectionWarningAttributeValueChanged;
							protectionWarnings[key].Add(attribute);
						}
						attribute = parameterManagerPort.GetElement(PROTECTION_WARNING3) as IAttribute;
						if(attribute != null)
						{
							attribute.ValueChanged += OnProtectionWarningAttributeValueChanged;
							protectionWarnings[key].Add(attribute);
						}
					}
					// Totals are re-sent even when the key was already registered.
					SendInfoToHmi("Critical", GetCriticalCount());
					SendInfoToHmi("NonCritical", GetNonCriticalCount());
				}
			}
			catch(Exception)
			{
			}
		}
		/// <summary>
		/// An unknown key leaves both dictionaries unchanged but still re-sends the totals.
		/// </summary>
		private void UnRegisterAttributes(string key)
		{
			try
			{
				if(protectionTrips.ContainsKey(key))
				{
					foreach(var attribute in protectionTrips[key])
					{
						attribute.ValueChanged -= OnProtectionTripAttributeValueChanged;
					}
					protectionTrips.Remove(key);
				}

				if(protectionWarnings.ContainsKey(key))
                {
                    foreach(var attribute in protectionWarnings[key])
                    {
                        attribute.ValueChanged -= OnProtectionWarningAttributeValueChanged;
                    }
                    protectionWarnings.Remove(key);
				}
				SendInfoToHmi("Critical", GetCriticalCount());
				SendInfoToHmi("NonCritical", GetNonCriticalCount());
			}
			catch(Exception)
			{
			}
		}
		private void OnProtectionTripAttributeValueChanged(object sender, IAttribute attribute)
		{
			SendInfoToHmi("Critical", GetCriticalCount());
		}
		private void OnProtectionWarningAttributeValueChanged(object sender, IAttribute attribute)
		{
			SendInfoToHmi("NonCritical", GetNonCriticalCount());
		}
		private int GetCriticalCount()
		{
			return GetCount(protectionTrips);
		}
		private int GetNonCriticalCount()
		{
			return GetCount(protectionWarnings);
		}

		/// <summary>
		/// Each set bit in every watched attribute's bytes counts as one, summed over all slots;
		/// for example bytes {0x05, 0x80} add 3. Parameter_3201 is the exception handled inside the
		/// loop. An exception stops the count and returns what was summed so far.
		/// </summary>
		private int GetCount(Dictionary<string, List<IAttribute>> listOfAttributes)
		{
			var count = 0;
			try
			{
				if(listOfAttributes != null)
				{
					foreach(var attributeList in listOfAttributes.Values)
					{
						foreach(var attribute in attributeList)
						{
							byte[] bytes = attribute.AsBytes();
							BitArray bitArray = new BitArray(bytes);
							for(int i = 0; i < bitArray.Length; i++)
							{
								// Parameter_3201 counts once when its bit 0 is cleared.
								if("Parameter_3201".Equals(attribute.Parent?.Id))
								{
									// Only i == 0 is ever examined: bytes {0x02} leave bit 0 clear
									// and add 1, bytes {0x01} add 0, and the loop stops either
									// way.
									if(bitArray[i] || (i != 0))
									{
										break;
									}
									count++;
									break;
								}
								else if(bitArray[i])
								{
									count++;
								}
							}
						}
					}
				}
			}
			catch(Exception)
			{
			}
			return count;
		}

        /// <summary>
        /// Pushes the new flag directly; the firmware dialog appears only on a ShowMessage action.
        /// </summary>
        private void NewFirmwareAvailableAttr_ValueChanged(object sender, IAttribute attribute)
        {
			SendInfoToHmi("NewFirmware", attribute.AsBoolean());
            
        }
	}
}
