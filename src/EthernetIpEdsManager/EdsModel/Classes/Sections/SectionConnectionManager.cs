/*
 * Parses and writes the [Connection Manager] section as a dictionary from entry key to Connection,
 * each built with the EthernetIpEdsModel given to the constructor. ImportValues splits the text
 * into key = value entries, skips the two fixed object fields and passes each other value to
 * Connection.ImportValues. ExportValues writes those fixed fields from a constant, followed by
 * each stored key and its Connection.ExportValues text.
 */
using System;
using System.Text;
using System.Collections.Generic;

using EthernetIpEdsManager.EdsModel.Helpers;

namespace EthernetIpEdsManager.EdsModel.Classes.Sections
{
	public class SectionConnectionManager : Dictionary<string, Connection>, ISection
	{
        /// <summary>
        /// Passed to every Connection created during import.
        /// </summary>
        private readonly EthernetIpEdsModel _edsModel;
        public SectionConnectionManager(EthernetIpEdsModel edsModel)
        { 
            _edsModel = edsModel;
        }

        public string ExportValues()
        {
            const string hardCodedValues =
                "Object_Name = \"Connection Manager Object\";\r\nObject_Class_Code = 0x06;\n";
            StringBuilder sb = new StringBuilder("[Connection Manager]\n");
            sb.Append(hardCodedValues);
            foreach (KeyValuePair<string, Connection> kvp in this)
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
                // Semicolons inside quoted text are swapped for this token before the split so a
                // quoted ';' does not end an entry, and each entry turns the token back into ';'
                // before it is parsed.
                string replaceString = "_|MASK|_";
                section = Converter.ReplaceCharInsideQuotationMarks(section, ';', replaceString);
                string[] sections = section.Split(new char[] { ';' });
                foreach (string part in sections)
                {
                    string value = part;
                    if (value.Length > 0)
                    {
                        value = value.Replace(replaceString, ";");
                        string[] keyValue = value.Split(new char[] { '=' });
                        // Any entry without exactly one '=' throws, which stops the import with
                        // earlier connections already added.
                        if (keyValue.Length == 2)
                        {
                            string key = keyValue[0].Trim();
                            string connectionValuesStr = keyValue[1].Trim();
                            // Skipped because ExportValues always writes these two itself.
                            if (key == "Object_Name" || key == "Object_Class_Code")
                            {
                                continue;
                            }

                            Connection connection = new Connection(this._edsModel);
                            connection.ImportValues(connectionValuesStr);
                            // Add throws on a key already present, so duplicate connection keys
                            // make the import fail.
                            this.Add(key, connection);
                        }
                        else
                        {
                            throw new Exception("Error - [Connection Manager] Parser error at " + value);
                        }
                    }
                }
            }
        }
	}
}
