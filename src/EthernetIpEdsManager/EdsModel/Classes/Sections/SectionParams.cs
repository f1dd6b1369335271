/*
 * Parses the [Params] section body into named Parameter objects and writes them back as text.
 * Import masks ';' and '=' inside quotation marks so quoted text cannot split entries, splits
 * entries on ';' and each key from its value on '=', restores the masked characters, and hands the
 * value to Parameter for field parsing. Export writes each key, the parameter's own output and,
 * when it has enums, a matching Enum entry.
 */
using System.Text;
using System;
using System.Collections.Generic;

using EthernetIpEdsManager.EdsModel.Helpers;


namespace EthernetIpEdsManager.EdsModel.Classes.Sections
{
	public class SectionParams : Dictionary<string, Parameter>, ISection
	{

		public void ImportValues(string section)
		{
			if (section.Length > 0)
            {
                string replaceString = "_|MASK|_";
                section = Converter.ReplaceCharInsideQuotationMarks(section, ';', replaceString);
                section = section.Trim();
                string[] parameters = section.Split(new char[] { ';' });
                foreach (string part in parameters)
                {
                    string value = part;
                    value = value.Replace(replaceString, ";");    
                    // Skips empty pieces, such as the one after the final ';'.
                    if (value.Length > 0)
                    {
                        value = Converter.ReplaceCharInsideQuotationMarks(value, '=', replaceString);
                        string[] keyValue = value.Split(new char[] { '=' });
                        // Any entry without exactly one unquoted '=' aborts the whole import.
                        if (keyValue.Length == 2)
                        {
                            string key = keyValue[0].Trim();
                            string parameterValuesStr = keyValue[1].Trim();
                            parameterValuesStr = parameterValuesStr.Replace(replaceString, "=");

                            Parameter parameter = new Parameter();
                            parameter.ImportValues(parameterValuesStr);
                            // Dictionary.Add throws on a repeated key, so a duplicate parameter
                            // name also fails the import.
                            this.Add(key, parameter);
                        }
                        else
                        {
                            throw new Exception("Error - [Params] Parser error at " + value);
                        }
                    }
                }
            }    
		
		}

        public string ExportValues()
        {
            StringBuilder sb = new StringBuilder("[Params]\n");
            foreach (KeyValuePair<string, Parameter> kvp in this)
            {
                sb.Append(kvp.Key);
                sb.Append(" = \n");
                sb.Append(kvp.Value.ExportValues());
                if (kvp.Value.Enums.Count > 0)
                {
                    // Param5 gives Enum5; every "Param" occurrence in the key is removed.
                    string key = kvp.Key.Replace("Param", "");
                    sb.Append("Enum" + key); 
                    sb.Append(" = \n");
                    sb.AppendLine(kvp.Value.ExportEnums());
                }
            }
            return sb.ToString(); 
        }
	}
}
