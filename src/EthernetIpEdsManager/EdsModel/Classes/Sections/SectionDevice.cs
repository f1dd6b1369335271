/*
 * Holds the [Device] section's identity values as string properties and converts them to and from
 * section text by reflection. ImportValues splits on ';' and '=', strips quotes and assigns each
 * value to the property named by its key. ExportValues writes every non-null property back,
 * wrapping the three free-text ones in quotes. A property that was never imported stays null and
 * is left out of the output.
 */
using System;
using System.Reflection;
using System.Text;

namespace EthernetIpEdsManager.EdsModel.Classes.Sections
{
	public class SectionDevice : ISection
	{
		/// <summary>
		/// Backing fields for the properties below; ImportValues and ExportValues reach them only
		/// through the public properties.
		/// </summary>
		private string vendCode;
		private string vendName;
		private string prodType;
		private string prodTypeStr;
		private string prodCode;
		private string majRev;
		private string minRev;
		private string prodName;
		private string catalog;
		private string icon;
		public string VendCode
        {
            get { return this.vendCode; }
            set { this.vendCode = value; }
        }
        public string VendName
        {
            get { return this.vendName; }
            set { this.vendName = value; }
        }
        public string ProdType
        {
            get { return this.prodType; }
            set { this.prodType = value; }
        }
        public string ProdTypeStr
        {
            get { return this.prodTypeStr; }
            set { this.prodTypeStr = value; }
        }
        public string ProdCode
        {
            get { return this.prodCode; }
            set { this.prodCode = value; }
        }
        public string MajRev
        {
            get { return this.majRev; }
            set { this.majRev = value; }
        }
        public string MinRev
        {
            get { return this.minRev; }
            set { this.minRev = value; }
        }
        public string ProdName
        {
            get { return this.prodName; }
            set { this.prodName = value; }
        }
        public string Catalog
        {
            get { return this.catalog; }
            set { this.catalog = value; }
        }
        public string Icon
        {
            get { return this.icon; }
            set { this.icon = value; }
        }
		public void ImportValues(string section)
        {
            // Every ';' ends an entry, including one inside quotes, since no masking is applied
            // before this split.
            string[] sectionParts = section.Split(new char[] { ';' });
            Type type = this.GetType();
            for (int i = 0; i < sectionParts.Length; i++)
            {
                string value = sectionParts[i];
                if (value.Length > 0)
                {
                    string[] keyValue = value.Split(new char[] { '=' });
                    // Anything other than exactly one '=' throws and stops the import, leaving
                    // properties set by earlier entries in place.
                    if (keyValue.Length == 2)
                    {
                        string key = keyValue[0].Trim();
                        // For the entry VendName = "ABC" this gives the key VendName and the value
                        // ABC, trimmed and with its quotes removed.
                        string tmpStr = keyValue[1].Trim().Replace("\"", "");
                        PropertyInfo prop = type.GetProperty(key);
                        // Keys must match a property name exactly, including case; unknown keys
                        // are skipped without error.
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
            StringBuilder sb = new StringBuilder("[Device]\n");
            System.Reflection.PropertyInfo[] properties = this.GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                var value = properties[i].GetValue(this, null);
                // Null properties are omitted, while an empty string is still written as an empty
                // value.
                if (value == null)
                    continue;
                sb.Append("\t");
                sb.Append(properties[i].Name);
                sb.Append("=");
                // Only these three are quoted again, because import removed their quotes; ProdName
                // ABC is written as a tab, ProdName="ABC"; and a line break.
                if (properties[i].Name.Equals("VendName") || 
                    properties[i].Name.Equals("ProdTypeStr") ||
                    properties[i].Name.Equals("ProdName"))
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
