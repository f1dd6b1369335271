/*
 * Holds one parameter entry of the [Params] section as its 21 fields, and maps data type codes to
 * type names and sizes. Parameter.ImportValues splits the entry on commas outside quotation marks
 * and stores each field by position. ExportValues writes the fields back in the same order,
 * choosing decimal, 0x-prefixed hex or plain hex for each field. The data type helpers of
 * Parameter pass the stored type code to ParameterInfo, whose code-based lookups throw for codes
 * outside 0xC1 to 0xCB.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EthernetIpEdsManager.EdsModel.Helpers;
using System.Globalization;

namespace EthernetIpEdsManager.EdsModel.Classes
{
	/// <summary>
	/// Fields are public and are read and written directly by ImportValues and ExportValues, in the
	/// order the entry lists them.
	/// </summary>
	public class Parameter
	{
		public string Id;
		/// <summary>
		/// This is the first field of the entry; starting it at 0 lets ExportValues write it even
		/// when no entry was imported.
		/// </summary>
		public Integer zero = new Integer(0);
		public Integer linkPathSize;
		public string linkPathHexBin;
		public Integer descriptor;
		public Integer dataType;
		public Integer dataSize;
		public string name;
		public string units;
		public string help;
		public string defaultDataValueText;
		public Integer minDataValues;
		/// <summary>
		/// The maximum is the only 64-bit field and is read with StringToInteger64.
		/// </summary>
		public Integer64 maxDataValues;
		public Integer defaultDataValues;
		public Integer multScaling;
		public Integer divScaling;
		public Integer baseScaling;
		public Integer offsetScaling;
		public Integer multLinks;
		public Integer divLinks;
		public Integer baseLinks;
		public Integer offsetLinks;
		public Integer decimalPlaces;
		public bool ignoreName;
		/// <summary>
		/// Filled by EthernetIpEdsModel from the EnumN entries of [Params], not by ImportValues.
		/// </summary>
		public List<Enum> Enums = new List<Enum>();

		internal string ExportValues()
		{
			StringBuilder result = new StringBuilder();
			result.Append(Converter.IntegerToString(this.zero, 10));
			result.Append(",\n");

			// With a path, fields 2 and 3 are the decimal path size and the quoted path; without
			// one, both are written as empty fields so that later fields keep their positions.
			if (!StringExtensions.IsNullOrWhiteSpace(this.linkPathHexBin))
			{
			result.Append(Converter.IntegerToString(this.linkPathSize, 10));
			result.Append(",\n");
            result.Append("\"" + this.linkPathHexBin + "\"");
			result.Append(",\n");
			}
			else
			{
				result.Append(",");
				result.Append(",\n");
			}

			// Descriptor and data type are written as 0x-prefixed hex, the data type in upper
			// case, so a type code of 0xc7 is written 0xC7.
			result.Append("0x" + Converter.IntegerToString(this.descriptor, 16));
			result.Append(",\n");

			result.Append("0x" + Converter.IntegerToString(this.dataType, 16).ToUpper(CultureInfo.InvariantCulture));
			result.Append(",\n");

			result.Append(Converter.IntegerToString(this.dataSize, 10));
			result.Append(",\n");
			
			// Name, units and help are quoted as stored, because ImportValues removed their
			// quotation marks.
			result.Append("\"" + this.name + "\"");
			result.Append(",\n");

			result.Append("\"" + this.units + "\"");
			result.Append(",\n");

			result.Append("\"" + this.help + "\"");
			result.Append(",\n");

			// A negative minimum or maximum is written in decimal and other values as 0x-prefixed
			// hex, so -5 gives -5 and 255 gives 0x followed by its hex digits; a null value leaves
			// the field empty.
			if (this.minDataValues != null)
            {
                if (this.minDataValues.Value < 0)
                    result.Append(this.minDataValues.Value);
                else
                    result.Append("0x" + Converter.IntegerToString(this.minDataValues, 16));
            }
            result.Append(",");

			if (this.maxDataValues != null)
            {
                if (this.maxDataValues.Value < 0)
                    result.Append(this.maxDataValues.Value);
                else
                    result.Append("0x" + Converter.IntegerToString(this.maxDataValues, 16));
            }
            result.Append(",");
			
			// The default is written in hex when it is set. Without one, a parameter whose type
			// code is 0xD0 gets its text default in quotation marks, and any other leaves the
			// field empty.
			if (this.defaultDataValues != null)
            {
                result.Append("0x" + Converter.IntegerToString(this.defaultDataValues, 16));
            }
            else if (this.dataType.Value == 0xD0)
            {
                result.Append("\"" + this.defaultDataValueText + "\"");
            }
			result.Append(",\n");

			// The four scaling fields, the four link fields and the decimal places are written as
			// hex digits without a 0x prefix.
			result.Append(Converter.IntegerToString(this.multScaling, 16));
			result.Append(",");

			result.Append(Converter.IntegerToString(this.divScaling, 16));
			result.Append(",");

			result.Append(Converter.IntegerToString(this.baseScaling, 16));
			result.Append(",");

			result.Append(Converter.IntegerToString(this.offsetScaling, 16));
			result.Append(",\n");

			result.Append(Converter.IntegerToString(this.multLinks, 16));
			result.Append(",");

			result.Append(Converter.IntegerToString(this.divLinks, 16));
			result.Append(",");

			result.Append(Converter.IntegerToString(this.baseLinks, 16));
			result.Append(",");

			result.Append(Converter.IntegerToString(this.offsetLinks, 16));
			result.Append(",\n");

			result.Append(Converter.IntegerToString(this.decimalPlaces, 16));
			result.Append(";\n");

			return result.ToString();
		}

		/// <summary>
		/// Writes the enumeration values as position,"text" pairs, one per line, each ending with a
		/// comma except the last, which ends with a semicolon; an empty list gives an empty string.
		/// Two values 0 Off and 1 On give 0,"Off", then 1,"On";.
		/// </summary>
		public string ExportEnums()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < this.Enums.Count; i++)
			{
				Enum e = this.Enums[i];
                sb.Append(e.ExportValue());
				// last enum has no comma
                if (i == Enums.Count - 1)
                    sb.AppendLine(";");
                else
                    sb.AppendLine(",");
			}
			return sb.ToString();
		}

		/// <summary>
		/// Fields are read by position. Only name, units and help get their masked commas restored
		/// and their quotation marks removed; the other fields go to the converters exactly as
		/// split.
		/// </summary>
		internal void ImportValues(string value)
        {
            string replaceString = "_|A|_";
            // Masking commas inside quotation marks keeps text fields that contain commas in one
            // part.
            value = Converter.ReplaceCharInsideQuotationMarks(value, ',', replaceString);
            string[] valuePartArray = value.Split(',');
            for (int i = 0; i < valuePartArray.Length; i++)
            {
                string part = valuePartArray[i];
                switch (i + 1)
                {
                    case 1: //ParamEDS.0  = paramClassZero
                        this.zero = Converter.StringToInteger(part);
                        break;
                    case 2: //ParamEDS.1  = linkPathSize
                        this.linkPathSize = Converter.StringToInteger(part);
                        break;
                    case 3: //ParamEDS.2  = linkPath
                        // Spaces are removed from the link path, but its quotation marks are kept.
                        this.linkPathHexBin = part.Replace(" ", "");
                        break;
                    case 4: //ParamEDS.3  = descriptor
                        this.descriptor = Converter.StringToInteger(part);
                        break;
                    case 5: //ParamEDS.4  = dataType
                        this.dataType = Converter.StringToInteger(part);
                        break;
                    case 6: //ParamEDS.5  = dataSize
                        this.dataSize = Converter.StringToInteger(part);
                        break;
                    case 7: //ParamEDS.6  = name
                        part = part.Replace(replaceString, ",");
                        this.name = part.Replace("\"", "");
                        break;
                    case 8: //ParamEDS.7  = units
                        part = part.Replace(replaceString, ",");
                        this.units = part.Replace("\"", "");
                        break;
                    case 9: //ParamEDS.8  = help
                        part = part.Replace(replaceString, ",");
                        this.help = part.Replace("\"", "");
                        break;
                    case 10: //ParamEDS.9  = minDataValues
                        this.minDataValues = Converter.StringToInteger(part);
                        break;
                    case 11: //ParamEDS.10 = maxDataValues
                        this.maxDataValues = Converter.StringToInteger64(part);
                        break;
                    case 12: //ParamEDS.11 = defaultDataValues
                        this.defaultDataValues = Converter.StringToInteger(part);
                        break;
                    case 13: //ParamEDS.12 = multScaling
                        this.multScaling = Converter.StringToInteger(part);
                        break;
                    case 14: //ParamEDS.13 = divScaling
                        this.divScaling = Converter.StringToInteger(part);
                        break;
                    case 15: //ParamEDS.14 = baseScaling
                        this.baseScaling = Converter.StringToInteger(part);
                        break;
                    case 16: //ParamEDS.15 = offsetScaling
                        this.offsetScaling = Converter.StringToInteger(part);
                        break;
                    case 17: //ParamEDS.16 = multLinks
                        this.multLinks = Converter.StringToInteger(part);
                        break;
                    case 18: //ParamEDS.17 = divLinks
                        this.divLinks = Converter.StringToInteger(part);
                        break;
                    case 19: //ParamEDS.18 = baseLinks
                        this.baseLinks = Converter.StringToInteger(part);
                        break;
                    case 20: //ParamEDS.19 = offsetLinks
                        this.offsetLinks = Converter.StringToInteger(part);
                        break;
                    case 21: //ParamEDS.20 = decimalPlaces
                        this.decimalPlaces = Converter.StringToInteger(part);
                        break;
                }
            }
        }
		
		/// <summary>
		/// Returns the family name of the stored type code, such as unsigned for 0xC7.
		/// </summary>
		public string GetDataType()
		{
            return ParameterInfo.GetDataType(this.dataType.Value);
		}

        /// <summary>
        /// Returns the IEC name of the stored type code, such as UINT for 0xC7.
        /// </summary>
        public string GetIecDataType()
        {
            return ParameterInfo.GetIecDataType(this.dataType.Value);
        }
	}

    /// <summary>
    /// Static lookups between the data type codes 0xC1 to 0xCB, family names, sizes in bits and IEC
    /// names; the three code-based lookups throw NotImplementedException for any other code.
    /// </summary>
    public static class ParameterInfo
    {
        /// <summary>
        /// Groups codes by family: 0xC3 to 0xC5 are int, 0xC6 to 0xC9 are unsigned, and 0xCA and
        /// 0xCB are float. The size is lost here, so GetSize is needed to tell codes of one family
        /// apart.
        /// </summary>
        public static string GetDataType(int datatype)
        {
            string result = "";
            switch (datatype)
            {
                case 0xc1:
                    result = "binary";
                    break;
                case 0xc2:
                    result = "byte";
                    break;
                case 0xc3:
                case 0xc4:
                case 0xc5:
                    result = "int";
                    break;
                case 0xc6:
                case 0xc7:
                case 0xc8:
                case 0xc9:
                    result = "unsigned";
                    break;
                case 0xca:
                case 0xcb:
                    result = "float";
                    break;
                default:
                    throw new NotImplementedException("Unexpected datatype=" + datatype.ToString());
            }
            return result;
        }
        /// <summary>
        /// Gives the size in bits for each code, so 0xC2 and 0xC6 both give 8, and 0xC5, 0xC9 and
        /// 0xCB all give 64.
        /// </summary>
        public static int GetSize(int datatype)
        {
            int result = 0;
            switch (datatype)
            {
                case 0xc1:
                    result = 1;
                    break;
                case 0xc2:
                    result = 8;
                    break;
                case 0xc3:
                    result = 16;
                    break;
                case 0xc4:
                    result = 32;
                    break;
                case 0xc5:
                    result = 64;
                    break;
                case 0xc6:
                    result = 8;
                    break;
                case 0xc7:
                    result = 16;
                    break;
                case 0xc8:
                    result = 32;
                    break;
                case 0xc9:
                    result = 64;
                    break;
                case 0xca:
                    result = 32;
                    break;
                case 0xcb:
                    result = 64;
                    break;
                default:
                    throw new NotImplementedException("Unexpected datatype=" + datatype.ToString());
            }
            return result;
        }

        /// <summary>
        /// Covers the same code range as GetDataType but gives one IEC name per code, so sizes are
        /// kept: 0xC4 gives DINT and 0xC8 gives UDINT.
        /// </summary>
        internal static string GetIecDataType(int datatype)
        {
            string result = "";
            switch (datatype)
            {
                case 0xc1:
                    result = "BOOL";
                    break;
                case 0xc2:
                    result = "SINT";
                    break;
                case 0xc3:
                    result = "INT";
                    break;
                case 0xc4:
                    result = "DINT";
                    break;
                case 0xc5:
                    result = "LINT";
                    break;
                case 0xc6:
                    result = "USINT";
                    break;
                case 0xc7:
                    result = "UINT";
                    break;
                case 0xc8:
                    result = "UDINT";
                    break;
                case 0xc9:
                    result = "ULINT";
                    break;
                case 0xca:
                    result = "REAL";
                    break;
                case 0xcb:
                    result = "LREAL";
                    break;
                default:
                    throw new NotImplementedException("Unexpected datatype=" + datatype.ToString());
            }
            return result;
        }

        /// <summary>
        /// Reverse lookup from a family name and a size written as decimal text. The size is used
        /// only for int and unsigned, and any unmatched name or size gives undefined rather than
        /// throwing. For example, unsigned with 16 gives UINT, and int with 12 gives undefined.
        /// </summary>
        public static string GetIecDataTypeName(string typeName, string typeSize)
        {
            string result;
            switch (typeName)
            {
                case "binary":
                    result = "BOOL";
                    break;
                case "int":
                    switch (typeSize)
                    {
                        case "8":
                            result = "SINT";
                            break;
                            
                        case "16":
                            result = "INT";
                            break;
                            
                        case "32":
                            result = "DINT";
                            break;
                            
                        case "64":
                            result = "LINT";
                            break;
                        default:
                            result = "undefined";
                            break;
                            
                    }
                    break;
                case "unsigned":
                    switch (typeSize)
                    {
                        case "8":
                            result = "USINT";
                            break;
                            
                        case "16":
                            result = "UINT";
                            break;
                            
                        case "32":
                            result = "UDINT";
                            break;
                            
                        case "64":
                            result = "ULINT";
                            break;
                        default:
                            result = "undefined";
                            break;
                            
                    }
                    break;
                // float gives REAL and double gives LREAL, with no check of the size.
                case "float":
                    result = "REAL";
                    break;
                case "double":
                    result = "LREAL";
                    break;
                default:
                    result = "undefined";
                    break;
            }
            return result;            
        }
    }
}
