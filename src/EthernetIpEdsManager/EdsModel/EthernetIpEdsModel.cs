/*
 * Splits the text of an EDS file into its bracketed sections and hands each known section to its
 * section object, then writes the sections back in a fixed order. ImportValues strips comments and
 * unquoted white space line by line and joins the lines of each section. It keeps only instance
 * entries for [Params], [Assembly] and [Connection Manager], and finally attaches the EnumN values
 * to the parameters already imported. Assemblies and connections receive the model itself, which
 * Connection passes on to ParamReferencedLiteral.
 */
using System.Collections.Generic;
using System.Text;
using EthernetIpEdsManager.EdsModel.Classes;
using EthernetIpEdsManager.EdsModel.Classes.Sections;
using EthernetIpEdsManager.EdsModel.Helpers;

namespace EthernetIpEdsManager.EdsModel
{
    /// <summary>
    /// In-memory model of an EtherNet/IP EDS file: its [File], [Device], [Params], [Assembly] and [Connection Manager] sections
    /// </summary>
    public class EthernetIpEdsModel
    {
        public SectionFile File { get; private set; }
        public SectionDevice Device { get; private set; }
        public SectionParams Parameters { get; private set; }
        public SectionAssembly Assemblies { get; private set; }
        public SectionConnectionManager Connections { get; private set; }

        public EthernetIpEdsModel()
        {
            this.File = new SectionFile();
            this.Device = new SectionDevice();
            this.Parameters = new SectionParams();
            this.Assemblies = new SectionAssembly(this);
            this.Connections = new SectionConnectionManager(this);
        }

        /// <summary>
        /// Pairs each section name, as it appears between brackets, with its section object; this
        /// order is both the import order and the export order.
        /// </summary>
        private IEnumerable<KeyValuePair<string, ISection>> Sections
        {
            get
            {
                yield return new KeyValuePair<string, ISection>("File", this.File);
                yield return new KeyValuePair<string, ISection>("Device", this.Device);
                yield return new KeyValuePair<string, ISection>("Params", this.Parameters);
                yield return new KeyValuePair<string, ISection>("Assembly", this.Assemblies);
                yield return new KeyValuePair<string, ISection>("Connection Manager", this.Connections);
            }
        }

        /// <summary>
        /// Reads the sections of the model from the text of an EDS file ("$" starts a comment, white space outside
        /// quotation marks is dropped; other sections are skipped)
        /// </summary>
        public void ImportValues(string eds)
        {
            Dictionary<string, StringBuilder> sectionsText = new Dictionary<string, StringBuilder>();
            StringBuilder current = null;
            // A carriage return left by splitting on line feeds is white space, so the cleaning
            // removes it and Trim removes it from a header.
            foreach (string rawLine in eds.Split('\n'))
            {
                string line = RemoveCommentAndWhiteSpace(rawLine);
                // Header detection uses the cleaned line, but the name is taken from the raw line
                // before any $ and then trimmed, so the space in Connection Manager survives
                // instead of becoming ConnectionManager.
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = new StringBuilder();
                    string header = rawLine.Split('$')[0].Trim();
                    // A repeated header starts a new buffer and replaces the earlier one.
                    sectionsText[header.Substring(1, header.Length - 2)] = current;
                }
                else if (current != null)
                {
                    // Lines before the first header are dropped, and lines are joined without
                    // separators because entries end with semicolons.
                    current.Append(line);
                }
            }
            foreach (KeyValuePair<string, ISection> section in this.Sections)
            {
                StringBuilder text;
                // Sections absent from the file are not imported, so their objects keep their
                // current state.
                if (sectionsText.TryGetValue(section.Key, out text))
                    section.Value.ImportValues(KeepEntries(section.Key, text.ToString()));
            }
            StringBuilder paramsText;
            // Enums are read after all sections so that the Param entries they refer to already
            // exist.
            if (sectionsText.TryGetValue("Params", out paramsText))
                ImportEnums(paramsText.ToString());
        }

        /// <summary>
        /// Prefix of the instance entries of the sections holding instances: the other entries of these sections
        /// (Object_Name, Object_Class_Code, ... and the EnumN entries of [Params]) are no instances
        /// </summary>
        private static readonly Dictionary<string, string> instancePrefixes = new Dictionary<string, string>
        {
            { "Params", "Param" }, { "Assembly", "Assem" }, { "Connection Manager", "Connection" }
        };

        /// <summary>
        /// Splits section text on semicolons outside quotation marks and drops empty pieces, such
        /// as the one after the final semicolon.
        /// </summary>
        private static List<string> Entries(string sectionText)
        {
            string replaceString = "_|MASK|_";
            List<string> entries = new List<string>();
            foreach (string entry in Converter.ReplaceCharInsideQuotationMarks(sectionText, ';', replaceString).Split(';'))
            {
                if (entry.Length > 0)
                    entries.Add(entry.Replace(replaceString, ";"));
            }
            return entries;
        }

        /// <summary>
        /// Sections without an instance prefix pass through unchanged. For the others, entries not
        /// starting with the prefix are dropped and the kept ones get their semicolon back, so
        /// Object_Name=...;Param1=...;Enum1=...; becomes Param1=...;.
        /// </summary>
        private static string KeepEntries(string sectionName, string sectionText)
        {
            string prefix;
            if (!instancePrefixes.TryGetValue(sectionName, out prefix))
                return sectionText;
            StringBuilder result = new StringBuilder();
            foreach (string entry in Entries(sectionText))
            {
                if (entry.StartsWith(prefix))
                    result.Append(entry).Append(';');
            }
            return result.ToString();
        }

        /// <summary>
        /// Reads the EnumN entries of [Params] ("position,\"text\",...") into the enumerations of parameters ParamN
        /// </summary>
        private void ImportEnums(string paramsText)
        {
            string replaceString = "_|A|_";
            foreach (string entry in Entries(paramsText))
            {
                // In an entry Enum3=0,"Off",1,"On" the = is at index 5, so the number 3 is cut
                // from index 4 and looked up as Param3; enums with no such parameter are skipped.
                int equal = entry.IndexOf('=');
                if (!entry.StartsWith("Enum") || equal < 0)
                    continue;
                Parameter parameter;
                if (!this.Parameters.TryGetValue("Param" + entry.Substring(4, equal - 4), out parameter))
                    continue;
                string[] parts = Converter.ReplaceCharInsideQuotationMarks(entry.Substring(equal + 1), ',', replaceString).Split(',');
                // Parts are taken in pairs of position and text, giving 0 Off and 1 On here; an
                // odd last part is ignored.
                for (int i = 0; i + 1 < parts.Length; i += 2)
                {
                    parameter.Enums.Add(new Enum
                    {
                        Position = Converter.StringToInt(parts[i]),
                        Description = parts[i + 1].Replace(replaceString, ",").Replace("\"", "")
                    });
                }
            }
        }

        /// <summary>
        /// Quotation marks toggle the quoted state and are themselves kept. A $ outside quotation
        /// marks ends the line, and white space is kept only inside quotation marks, so Name = "A
        /// b" $ note becomes Name="A b".
        /// </summary>
        private static string RemoveCommentAndWhiteSpace(string line)
        {
            StringBuilder result = new StringBuilder();
            bool insideQuotationMarks = false;
            foreach (char c in line)
            {
                if (c == '"')
                    insideQuotationMarks = !insideQuotationMarks;
                else if (c == '$' && !insideQuotationMarks)
                    break;
                if (insideQuotationMarks || !char.IsWhiteSpace(c))
                    result.Append(c);
            }
            return result.ToString();
        }

        /// <summary>
        /// Text of the EDS file of the model
        /// </summary>
        public string ExportValues()
        {
            StringBuilder result = new StringBuilder();
            foreach (KeyValuePair<string, ISection> section in this.Sections)
            {
                result.Append(section.Value.ExportValues());
                result.Append("\n");
            }
            return result.ToString();
        }
    }
}
