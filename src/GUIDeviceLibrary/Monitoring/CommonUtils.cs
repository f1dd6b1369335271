/*
 * Builds a monitoring label as the parameter id plus its long label, falling back to the short
 * label when the long one displays empty.
 */
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;

namespace GUIDeviceLibrary.Monitoring
{
	internal class CommonUtils
	{
		#region Common helper

		/// <summary>
		/// Build the parameter label
		/// </summary>
		internal static string BuildParameterLabel(IParameter parameter)
		{
			string label;
			IExtendedAttribute attribute = parameter.GetAttribute("LongLabel");
			// A null or empty long label triggers the fallback; the short label is then used even
			// if empty.
			if (string.IsNullOrEmpty(attribute.AsDisplayedValue()))
			{
				attribute = parameter.GetAttribute("ShortLabel");
				label = attribute.AsDisplayedValue();
			}
			else
			{
				label = attribute.AsDisplayedValue();
			}
			// Id P1 with long label Speed yields "P1 > Speed".
			return parameter.Id + " > " + label;
		}

		#endregion
	}
}
