/*
 * Holds one connection entry and converts it to and from its fifteen comma-separated fields.
 * ExportValues writes the two hex words, the O->T and T->O triples, four empty fields, then the
 * quoted name, help and path. ImportValues reads fields by position, so positions 12 to 14 must
 * stay in step with the empty fields that ExportValues writes. The RPI and size values are kept as
 * ParamReferencedLiteral objects built with the owning model.
 */
using System.Text;
using EthernetIpEdsManager.EdsModel.Helpers;

namespace EthernetIpEdsManager.EdsModel.Classes
{
    /// <summary>
    /// A ConnectionN entry of the [Connection Manager] section: trigger and transport, connection parameters,
    /// O->T then T->O (RPI, size, format), two configuration parts, name, help string and path
    /// </summary>
    public class Connection
    {
        private readonly EthernetIpEdsModel _edsModel;

        public string Name { get; set; }
        public string Help { get; set; }
        public TriggerAndTransport TriggerAndTransport { get; set; }
        public ConnectionType ConnectionType { get; set; }
        public ParamReferencedLiteral O2TRPI { get; set; }
        public ParamReferencedLiteral O2TSize { get; set; }
        public string O2TFormat { get; set; }
        public ParamReferencedLiteral T2ORPI { get; set; }
        public ParamReferencedLiteral T2OSize { get; set; }
        public string T2OFormat { get; set; }
        public string Path { get; set; }

        public Connection(EthernetIpEdsModel edsModel)
        {
            _edsModel = edsModel;
        }

        internal string ExportValues()
        {
            StringBuilder result = new StringBuilder();
            // X8 writes eight upper-case hex digits of the int, and a negative value as its two's
            // complement, so a raw value of -2130706432 comes out as 0x81000000.
            result.Append("0x" + this.TriggerAndTransport.RawValue.ToString("X8") + ",\n");
            result.Append("0x" + this.ConnectionType.RawValue.ToString("X8") + ",\n");
            result.Append(this.O2TRPI.RawValue + "," + this.O2TSize.RawValue + "," + this.O2TFormat + ",\n");
            result.Append(this.T2ORPI.RawValue + "," + this.T2OSize.RawValue + "," + this.T2OFormat + ",\n");
            // These two lines add the four empty fields at positions 8 to 11, which ImportValues
            // skips; dropping one would shift name, help and path to the wrong positions.
            result.Append(",,\n");
            result.Append(",,\n");
            result.Append("\"" + this.Name + "\",\n");
            result.Append("\"" + this.Help + "\",\n");
            result.Append("\"" + this.Path + "\";\n");
            return result.ToString();
        }

        internal void ImportValues(string value)
        {
            string replaceString = "_|A|_";
            // Masking commas inside quotation marks keeps a quoted name, help or path that
            // contains commas in one field.
            value = Converter.ReplaceCharInsideQuotationMarks(value, ',', replaceString);
            string[] valuePartArray = value.Split(',');
            for (int i = 0; i < valuePartArray.Length; i++)
            {
                string part = valuePartArray[i].Replace(replaceString, ",").Trim();
                switch (i)
                {
                    case 0:
                        this.TriggerAndTransport = new TriggerAndTransport(Converter.StringToInt(part));
                        break;
                    case 1:
                        this.ConnectionType = new ConnectionType(Converter.StringToInt(part));
                        break;
                    case 2:
                        this.O2TRPI = new ParamReferencedLiteral(part, _edsModel);
                        break;
                    case 3:
                        this.O2TSize = new ParamReferencedLiteral(part, _edsModel);
                        break;
                    case 4:
                        this.O2TFormat = part;
                        break;
                    case 5:
                        this.T2ORPI = new ParamReferencedLiteral(part, _edsModel);
                        break;
                    case 6:
                        this.T2OSize = new ParamReferencedLiteral(part, _edsModel);
                        break;
                    case 7:
                        this.T2OFormat = part;
                        break;
                    // Fields 8 to 11 have no case and are left unread; name, help and path have
                    // their quotation marks removed.
                    case 12:
                        this.Name = part.Replace("\"", "");
                        break;
                    case 13:
                        this.Help = part.Replace("\"", "");
                        break;
                    case 14:
                        this.Path = part.Replace("\"", "");
                        break;
                }
            }
        }
    }
}
