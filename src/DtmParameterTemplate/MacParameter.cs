using ArchitectureLayer.Services;
using ParametersManager.Descriptors.Parameters;
using ParametersManager.Valorizations.Parameters;
using System;
using System.Diagnostics;
using System.Linq;

namespace DtmParameterTemplate
{
	/// <summary>
	/// Type having parameter func for specific purpose regarding to
	/// parameter data model.
	/// </summary>
	public class MacParameter : CustomParameter
	{
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="parameterDescriptor">descriptor for parameter.</param>
		/// <param name="servicesManager">service manager for parameter.</param>
		public MacParameter(IParameterDescriptor parameterDescriptor, IServicesManager servicesManager)
			: base(parameterDescriptor, servicesManager)
		{
		}

		private string macAddress;

		/// <summary>
		/// Indicates that the provided Attribute Id can be set and provides a default value for this Attribute.
		/// </summary>
		/// <param name="attributeId">The id of the attribute.</param>
		/// <param name="attributeValue">The value of the Attribute.</param>
		/// <returns>True if the attribute was set.</returns>
		public override bool SetAttributeValue(string attributeId, string attributeValue)
		{
			return this.SetAttributeValue(attributeId, attributeValue, true);
		}

		/// <summary>
		/// Indicates that the provided Attribute Id can be set and provides a default value for this attribute.
		/// The flag PersistedValueChanged indicate whether the value has changed in the device and whether this
		/// change must be persisted.
		/// </summary>
		/// <param name="attributeId">The id of the attribute.</param>
		/// <param name="attributeValue">The value of the Attribute.</param>
		/// <param name="persistedValueChanged">Indicates whether the value has been updated in the device.</param>
		/// <returns>True if the attribute was set.</returns>
		public override bool SetAttributeValue(string attributeId, string attributeValue, bool persistedValueChanged)
		{
			var setAttributeValue = true;

			switch (attributeId)
			{
				case "Value":
					this.macAddress = this.ParseHexToMacAddress(attributeValue);
					base.SetAttributeValue("Value", attributeValue, persistedValueChanged);
					break;

				default:
					setAttributeValue = false;
					break;
			}

			return setAttributeValue;
		}

		/// <summary>
		/// Get attribute value.
		/// </summary>
		/// <param name="attributeId">Attribute ID.</param>
		/// <returns>Attribute value.</returns>
		public override string GetAttributeValue(string attributeId)
		{
			string retVal = null;
			switch (attributeId)
			{
				case "MacAddress":
					retVal = "";
					break;

				default:
					retVal = base.GetAttributeValue(attributeId);
					break;
			}

			return retVal;
		}

		/// <summary>
		/// Indicates whether an attribute is known by the current parameter.
		/// </summary>
		/// <param name="attributeId">A string representing the Attribute Id.</param>
		/// <returns>True if an attribute is known.</returns>
		public override bool HasAttribute(string attributeId)
		{
			var returnValue = false;

			switch (attributeId)
			{
				case "MacAddress":
					returnValue = true;
					break;
				case "Value":
					returnValue = true;
					break;
			}

			return returnValue;
		}

		/// <summary>
		/// Get MAC address.
		/// </summary>
		public string MacAddress
		{
			get
			{
				if (this.macAddress == null)
				{
					this.macAddress = this.ParseHexToMacAddress(this.GetAttributeValue("Value"));
				}

				return this.macAddress;
			}
		}

		/// <summary>
		/// Converts hex string to MAC address.
		/// Note: MAC address string will be uppercase.
		/// </summary>
		/// <param name="value">Hex string to be converted.</param>
		/// <returns>MAC address string. </returns>
		private string ParseHexToMacAddress(string value)
		{
			string ret = null;

			if (!string.IsNullOrEmpty(value))
			{
				try
				{
					Trace.WriteLine("LORVELIX::MacParameter::ParseHexToMacAddress() value=" + value);
					if (!value.Contains(@"-"))
					{
						byte[] bytes = this.StringToByteArray(value);
						if (bytes.Length == 6)
						{
						    ret = String.Format("{0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}", bytes[0], bytes[1], bytes[2], bytes[3], bytes[4], bytes[5]);
						}
					}
					else
					{
						ret = value;
					}

					Trace.WriteLine("LORVELIX::MacParameter::ParseHexToMacAddress() temp=" + ret);
				}
				catch (Exception exception)
					{
						Trace.WriteLine("LORVELIX::MacParameter::ParseHexToMacAddress() Error=" + exception.Message);
					}
			}

			return ret;
		}

		/// <summary>
		/// Convert hex string value to byte array.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <returns>Byte array representing the input value.</returns>
		private byte[] StringToByteArray(string value)
		{
			// Define a predicate for filtering
			Func<int, bool> divBy2 = x => (x % 2) == 0;

			// Define a key selector
			Func<int, byte> tKeySelector = x => Convert.ToByte(value.Substring(x, 2), 16);

			return Enumerable.Range(0, value.Length).Where(divBy2).Select(tKeySelector).ToArray();
		}
	}
}
