/*
 * Parses and writes the [Assembly] section as a dictionary from entry key to Assembly, each built
 * with the EthernetIpEdsModel given to the constructor. ImportValues splits the text into key =
 * value entries, skips the two fixed object fields and hands each other value to
 * Assembly.ImportValues. ExportValues writes those fixed fields from a constant, then every stored
 * entry through Assembly.ExportValues.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using EthernetIpEdsManager.EdsModel.Helpers;

namespace EthernetIpEdsManager.EdsModel.Classes.Sections
{
	public class SectionAssembly : Dictionary<string, Assembly>, ISection
	{
        /// <summary>
        /// Passed to every Assembly created during import.
        /// </summary>
        private readonly EthernetIpEdsModel _edsModel;
        public SectionAssembly(EthernetIpEdsModel edsModel)
        {
            _edsModel = edsModel;
        }

        public string ExportValues()
        {
            const string hardCodedValues =
                "Object_Name = \"Assembly Object\";\r\nObject_Class_Code = 0x04;\n";
            StringBuilder sb = new StringBuilder("[Assembly]\n");
            sb.Append(hardCodedValues);
            foreach (KeyValuePair<string, Assembly> kvp in this)
            {
                sb.Append(kvp.Key);
                sb.Append(" = \n");
                sb.Append(kvp.Value.ExportValues());
            }
            return sb.ToString();
        }
		public void ImportValues(string section)
		{
            if (section.Length > 0)
            {
                // Semicolons inside quoted text are swapped for this token before the split so
                // they do not end an entry, and each entry turns the token back into ';' before it
                // is parsed.
                string replaceString = "_|MASK|_";
                section = Converter.ReplaceCharInsideQuotationMarks(section, ';', replaceString);
                string[] sectionParts = section.Split(new char[] { ';' });
                foreach (string part in sectionParts)
                {
                    string value = part;
                    if (value.Length > 0)
                    {
                        value = value.Replace(replaceString, ";");
                        string[] keyValue = value.Split(new char[] { '=' });
                        // An entry with no '=' or with more than one, such as a quoted name
                        // holding '=', does not give two parts and aborts the rest of the import.
                        if (keyValue.Length == 2)
                        {
                            string key = keyValue[0].Trim();
                            string assemblyValuesStr = keyValue[1].Trim();
                            // Skipped because ExportValues always writes these two itself.
                            if (key == "Object_Name" || key == "Object_Class_Code")
                            {
                                continue;
                            }

                            Assembly assembly = new Assembly(this._edsModel);
                            assembly.ImportValues(assemblyValuesStr);
                            // Add throws on a key already present, so a repeated entry, or
                            // importing into an instance that already holds that key, fails.
                            this.Add(key, assembly);
                        }
                        else
                        {
                            throw new Exception("Error - [Assembly] Parser error at " + value);
                        }
                    }
                }
            }
		}
	}
}
