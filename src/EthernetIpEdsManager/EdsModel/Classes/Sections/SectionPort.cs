/*
 * Reads and writes the [Port] section by reflection over public fields rather than properties.
 * VendCode is the only such field, so ImportValues sets just that field from a matching key, and
 * ExportValues writes a single VendCode line.
 */
using System;
using System.Text;

namespace EthernetIpEdsManager.EdsModel.Classes.Sections
{
	public class SectionPort : ISection
	{
		public string VendCode;
		
		public void ImportValues(string section)
        {
            string[] sectionParts = section.Split(new char[] { ';' });
            Type type = this.GetType();
            for (int i = 0; i < sectionParts.Length; i++)
            {
                string value = sectionParts[i];
                if (value.Length > 0)
                {
                    string[] keyValue = value.Split(new char[] { '=' });
                    if (keyValue.Length == 2)
                    {
                        string key = keyValue[0].Trim();
                        // The value is trimmed and all double quotes removed before it is stored.
                        string tmpStr = keyValue[1].Trim().Replace("\"", "");
                        // GetField matches case-sensitively, so any key other than VendCode is
                        // ignored.
                        System.Reflection.FieldInfo field = type.GetField(key);
                        if (field != null)
                        {
                            field.SetValue(this, tmpStr);
                        }
                    }
                    else
                    {
                        throw new Exception("Error - [Port] Parser error at " + value);
                    }
                }
            }
        }
		public string ExportValues()
        {
            StringBuilder sb = new StringBuilder("[Port]\n");
            System.Reflection.FieldInfo[] fields = this.GetType().GetFields();
            for (int i = 0; i < fields.Length; i++)
            {
                sb.Append("\t");
                sb.Append(fields[i].Name);
                sb.Append("=");
                // A VendCode that was never imported is null and is written with an empty value.
                sb.Append(fields[i].GetValue(this));
                sb.AppendLine(";");
            }
            return sb.ToString();
        }
        
	}
}
