using ArchitectureLayer.Services;
using ParametersManager.Descriptors.Parameters;
using ParametersManager.Valorizations.Parameters;
using System;
using System.Linq;

namespace DtmParameterTemplate
{
	/// <summary>
	/// Type having parameter func for specific purpose regarding to
	/// parameter data model.
	/// </summary>
	public class DateTimeParameter : CustomParameter
	{
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="parameterDescriptor">descriptor for parameter.</param>
		/// <param name="servicesManager">service manager for parameter.</param>
		public DateTimeParameter(IParameterDescriptor parameterDescriptor, IServicesManager servicesManager)
			: base(parameterDescriptor, servicesManager)
		{
		}

		private DateTime? dateTime;

		/// <summary>
		/// Indicates that the provided Attribute Id can be set and provides a default value for this Attribute.
		/// </summary>
		/// <param name="attributeId">The id of the attribute.</param>
		/// <param name="attributeValue">The value of the Attribute.</param>
		/// <returns>True if the attribute was set.</returns>
		public override bool SetAttributeValue(string attributeId, string attributeValue)
		{
			return SetAttributeValue(attributeId, attributeValue, true);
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
				case "DateTime":
					break;

				case "Value":
					this.dateTime = ParseHexToDateTime(attributeValue);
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
				case "DateTime":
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
				case "DateTime":
					returnValue = true;
					break;
				case "Value":
					returnValue = true;
					break;
			}

			return returnValue;
		}

		/// <summary>
		/// Get date/time.
		/// </summary>
		public DateTime? DateTime
		{
			get
			{
				if (!dateTime.HasValue)
				{
					dateTime = this.ParseHexToDateTime(this.GetAttributeValue("Value"));
				}

				return this.dateTime;
			}
		}

		//<summary>
		//Converts hex string to date/time value.
		//</summary>
		//<param name="value">Hex string to be converted.</param>
		//<returns>Date/time value.</returns>
		private DateTime? ParseHexToDateTime(string value)
		{
			DateTime? ret = null;

			if (!string.IsNullOrEmpty(value))
			{
				byte[] bytes = this.StringToByteArray(value);
				if (bytes.Length == 8)
				{
					ushort year = (ushort)(bytes[1] + (bytes[0] << 8));
					var month = bytes[2];
					var day = bytes[3];
					var hour = bytes[4];
					var minute = bytes[5];
					var second = bytes[6];
					var hundredths = bytes[7];

					try
					{
						if ((year != 1970) && (year > 0) && (month > 0) && (month <= 12) && (day > 0)) // Invalid dates have year equal to 1970.
						{
							ret = new DateTime(year, month, day, hour, minute, second, hundredths * 10);
						}
					}
					catch (Exception)
					{
					}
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
