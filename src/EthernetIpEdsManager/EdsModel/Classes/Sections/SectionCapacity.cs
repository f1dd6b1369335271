/*
 * Reads and writes the [Capacity] section by reflection over the class's own public properties.
 * ImportValues assigns each key = value entry to the property of the same name, and ExportValues
 * writes every property back as a tab-indented line.
 */
using System;
using System.Text;

namespace EthernetIpEdsManager.EdsModel.Classes.Sections
{
	public class SectionCapacity : ISection
	{
		public void ImportValues(string section)
        {
            string[] sectionParts = section.Split(new char[] { ';' });
            // Keys must match property names exactly, including case, and entries with no matching
            // property are dropped without error.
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
                        // The value is trimmed and every double quote removed, so a quoted "10" is
                        // stored as 10.
                        string tmpStr = keyValue[1].Trim().Replace("\"", "");
                        System.Reflection.PropertyInfo prop = type.GetProperty(key);
                        if (prop != null)
                            prop.SetValue(this, tmpStr, null);
                    }
                    else
                    {
                        throw new Exception("Error - [Device] Parser error at " + value);
                    }
                }
            }
        }
		public string ExportValues()
        {
            StringBuilder sb = new StringBuilder("[Capacity]\n");
            System.Reflection.PropertyInfo[] properties = this.GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                sb.Append("\t");
                sb.Append(properties[i].Name);
                sb.Append("=");
                // A null property appends nothing, so it is written with an empty value rather
                // than skipped.
                sb.Append(properties[i].GetValue(this, null));
                sb.AppendLine(";");
            }
            return sb.ToString();
        }
	}
}
