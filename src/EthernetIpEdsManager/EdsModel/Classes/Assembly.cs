/*
 * Holds one assembly entry and converts it to and from the comma-separated field list of its
 * entry. ExportValues writes name, path, decimal size and hex descriptor, then two empty fields,
 * then a bit size and reference pair for each member. ImportValues reads the same positions back,
 * so both methods must keep the same field order.
 */
using System.Collections.Generic;
using System.Text;
using EthernetIpEdsManager.EdsModel.Helpers;

namespace EthernetIpEdsManager.EdsModel.Classes
{
    /// <summary>
    /// An AssemN entry of the [Assembly] section: name, path, size, descriptor, two reserved fields, then its members
    /// </summary>
    public class Assembly
    {
        private readonly EthernetIpEdsModel _edsModel;

        public string Id { get; set; }
        public string Name { get; set; }
        public string LinkPathHexBin { get; set; }
        public Integer DataSize { get; set; }
        public Integer Descriptor { get; set; }
        public List<BitSizeLink> BitSizeLinks = new List<BitSizeLink>();

        public Assembly(EthernetIpEdsModel edsModel)
        {
            _edsModel = edsModel;
        }

        internal string ExportValues()
        {
            StringBuilder result = new StringBuilder();
            result.Append("\"" + this.Name + "\",\n");
            // A blank path is written as an empty field, so the comma that follows still keeps the
            // size at the third position.
            result.Append(StringExtensions.IsNullOrWhiteSpace(this.LinkPathHexBin) ? "" : "\"" + this.LinkPathHexBin + "\"");
            result.Append(",\n");
            result.Append(Converter.IntegerToString(this.DataSize, 10));
            result.Append(",\n");
            // A missing descriptor is written as 0, and the hex digits are padded with zeros to
            // four, so a descriptor of 1 gives 0x0001.
            result.Append("0x" + Converter.IntegerToString(this.Descriptor ?? new Integer(0), 16).PadLeft(4, '0'));
            result.Append(",,");
            foreach (BitSizeLink link in this.BitSizeLinks)
            {
                result.Append(",\n");
                // Each member adds two fields, so the first member lands at positions 6 and 7 and
                // the next at 8 and 9, matching the default case of ImportValues.
                result.Append(link.BitSize + "," + link.Id);
            }
            result.Append(";\n");
            return result.ToString();
        }

        internal void ImportValues(string value)
        {
            string replaceString = "_|A|_";
            // Commas inside quoted text are masked before the split and restored in each field, so
            // a name such as "a,b" stays one field.
            value = Converter.ReplaceCharInsideQuotationMarks(value, ',', replaceString);
            string[] valuePartArray = value.Split(',');
            for (int i = 0; i < valuePartArray.Length; i++)
            {
                string part = valuePartArray[i].Replace(replaceString, ",").Trim();
                switch (i)
                {
                    case 0:
                        this.Name = part.Replace("\"", "");
                        break;
                    case 1:
                        this.LinkPathHexBin = part.Replace("\"", "");
                        break;
                    case 2:
                        this.DataSize = Converter.StringToInteger(part);
                        break;
                    case 3:
                        this.Descriptor = Converter.StringToInteger(part);
                        break;
                    case 4:
                    case 5:
                        break;
                    default:
                        // From position 6 on, even positions hold a bit size and the next position
                        // holds its reference; a trailing bit size with no reference after it is
                        // dropped.
                        if (i % 2 == 0 && i + 1 < valuePartArray.Length)
                            this.BitSizeLinks.Add(new BitSizeLink(Converter.StringToInt(part), valuePartArray[i + 1].Trim()));
                        break;
                }
            }
        }
    }
}
