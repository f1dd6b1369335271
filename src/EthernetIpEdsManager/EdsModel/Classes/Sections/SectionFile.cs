/*
 * Holds the [File] section's description, creation and modification stamps, revision and home link
 * as string properties and converts them to and from section text by reflection. ImportValues
 * assigns each key = value entry to the property with that name after stripping quotes.
 * ExportValues writes every non-null property as a tab-indented line, quoting the two free-text
 * ones.
 */
using System;
using System.Text;
using System.Linq;
using System.Reflection;


namespace EthernetIpEdsManager.EdsModel.Classes.Sections
{
	public class SectionFile : ISection
	{
		public string DescText { get; set; }
		public string CreateDate { get; set; }
		public string CreateTime { get; set; }
		public string ModDate { get; set; }
		public string ModTime { get; set; }
		public string Revision { get; set; }
		public string HomeURL { get; set; }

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
                    // A value containing '=', such as a HomeURL with a query string, splits into
                    // more than two parts and throws.
                    if (keyValue.Length == 2)
                    {
                        string key = keyValue[0].Trim();
                        // DescText = "Sample" gives the key DescText and the value Sample.
                        string tmpStr = keyValue[1].Trim().Replace("\"", "");
                        PropertyInfo prop = type.GetProperty(key);
                        // Unknown keys are skipped, and names are matched case-sensitively.
                        if (prop != null)
                            prop.SetValue(this, tmpStr, null);
                    }
                    else
                    {
                        throw new Exception("Error - [File] Parser error at " + value);
                    }
                }
            }
        }
		
		public string ExportValues ()
		{
			 StringBuilder sb = new StringBuilder("[File]\n");
            PropertyInfo[] properties = this.GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                var value = properties[i].GetValue(this, null);
                // Properties never imported stay null and are left out of the output.
                if (value == null)
                    continue;
                sb.Append("\t");
                sb.Append(properties[i].Name);
                sb.Append("=");
                // Only these two are re-quoted; the others are written bare.
                if (properties[i].Name.Equals("DescText") || properties[i].Name.Equals("HomeURL"))
                {
                    sb.Append("\"");
                    sb.Append(value);
                    sb.Append("\"");
                }
                else
                    sb.Append(value);
                sb.AppendLine(";");
            }
            return sb.ToString();
		}
	}
}
