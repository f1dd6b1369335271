/*
 * Reads an EDS text file into named sections of keyed value lists, then builds EdsData from the
 * Params, Assembly and Connection Manager sections. Each usable Connection entry becomes an input
 * and an output assembly. Assemblies left over that have a path become explicit data, laid out
 * back to back in bytes. Values keep their double quotes from parsing, so names and paths are
 * unquoted when read, and any exception during the build yields two empty lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace EdsL5XConverter.EdsLink
{
    public class ParsingTool
    {
        /// <summary>
        /// Returns the implicit connections and explicit assemblies from a file.
        /// </summary>
        public static EdsData GetEdsData(FileStream file)
        {
            // Exceptions are caught and end in the empty result below. These include a connection
            // id missing from the Assembly section, a value list too short for an index, or a
            // missing Assembly section.
            try
            {
                var edsConnections = new List<Connection>();
                var edsSections = GetEdsSectionsFromFile(file);

                // Only the first section with each name is used, and an absent section gives null
                // here.
                var edsParamsSectionFields = edsSections.Where(edsProp => edsProp.Name == "Params")?.FirstOrDefault()?.Fields;
                var edsAssemblySectionFields = edsSections.Where(edsProp => edsProp.Name == "Assembly")?.FirstOrDefault()?.Fields;

                //Reads each of the Connections in the Connection Manager Section
                foreach (var connection in edsSections.Where(edsProp => edsProp.Name == "Connection Manager")?.FirstOrDefault()?.Fields ?? new Dictionary<string, List<string>>())
                {
                    // Index 4 is the output id, 3 its size, 7 the input id, 6 its size, and 12 the
                    // name. Entries lacking either id are skipped.
                    if (connection.Key.Contains("Connection") && !string.IsNullOrEmpty(connection.Value[4]) && !string.IsNullOrEmpty(connection.Value[7]))
                    {
                        //Generate an Assembly (Output) using the Output Id.
                        var outId = connection.Value[4];
                        // A missing or non-numeric size becomes 0, and an empty one is recomputed
                        // after PopulateData.
                        var outReferrerSize = int.TryParse(connection.Value[3], out var outSize) ? outSize : 0;
                        var outAssem = edsAssemblySectionFields[outId];
                        //None removes any extra "s from the eds
                        var outAssemName = outAssem[0].Replace("\"", "");
                        // Path is the unquoted second field split on whitespace.
                        var output = new Assembly()
                        {
                            Id = outId,
                            SizeFromReferrer = outReferrerSize,
                            Name = outAssemName,
                            Path = outAssem[1].Replace("\"", "").Split(),
                            EdsFieldValue = outAssem,
                            Members = new List<AssemblyMember>()
                        };
                        output.PopulateData(edsAssemblySectionFields, edsParamsSectionFields);
                        // The member sizes are summed and then divided by 8. For example, 16, 8
                        // and 4 give 28 / 8 = 3.
                        if (string.IsNullOrEmpty(connection.Value[3]))
                            output.SizeFromReferrer = output.Members.Sum(mem => mem.SizeFromReferrer) / 8;

                        //Generate an Assembly (Input) using the Input Id.
                        var inId = connection.Value[7];
                        var inReferrerSize = int.TryParse(connection.Value[6], out var inSize) ? inSize : 0;
                        var inAssem = edsAssemblySectionFields[inId];
                        //None removes any extra "s from the eds
                        var inAssemName = inAssem[0].Replace("\"", "");
                        var input = new Assembly()
                        {
                            Id = inId,
                            SizeFromReferrer = inReferrerSize,
                            Name = inAssemName,
                            Path = inAssem[1].Replace("\"", "").Split(),
                            EdsFieldValue = inAssem,
                            Members = new List<AssemblyMember>()
                        };
                        input.PopulateData(edsAssemblySectionFields, edsParamsSectionFields);
                        if (string.IsNullOrEmpty(connection.Value[6]))
                            input.SizeFromReferrer = input.Members.Sum(mem => mem.SizeFromReferrer) / 8;

                        //Generate a connection using the input and output you made
                        edsConnections.Add(new Connection()
                        {
                            Id = connection.Key,
                            Name = connection.Value[12].Replace("\"", ""),
                            InputFormat = input,
                            OutputFormat = output
                        });
                    }
                }

                //Explicit assemblies are those that have a path and are not used within any of the Implicit connections.
                var edsDataParams = edsAssemblySectionFields.Where(@field => @field.Key.Contains("Assem") && !string.IsNullOrEmpty(@field.Value[1]) && !edsConnections.Any(con => con.InputFormat.Id == @field.Key || con.OutputFormat.Id == @field.Key || con.InputFormat.Members.Any(mem => mem.Id == @field.Key) || con.OutputFormat.Members.Any(mem => mem.Id == @field.Key)))
                    .Select(@field =>
                    {
                        // Candidates are skipped if their key matches any connection's input or
                        // output id, or any member id within them. The unquoted first field is
                        // split on '_' unless it contains "CombinedSystem". For example, A_B gives
                        // avatar A and object B, and a name with no '_' is used whole for both.
                        return new ExplicitData()
                        {
                            AvatarName = @field.Value[0].Contains("CombinedSystem") ? $"{@field.Value[0].Replace("\"", "")}" : $"{@field.Value[0].Replace("\"", "").Split('_')[0]}",
                            ObjectName = @field.Value[0].Contains("CombinedSystem") ? $"{@field.Value[0].Replace("\"", "")}" : $"{@field.Value[0].Replace("\"", "").Split('_').ElementAtOrDefault(1) ?? @field.Value[0].Replace("\"", "")}",
                            Assembly = new Assembly()
                            {
                                Id = @field.Key,
                                EdsFieldValue = @field.Value,
                                Name = @field.Value[0].Replace("\"", ""),
                                Path = @field.Value[1].Replace("\"", "").Split(),
                                Members = new List<AssemblyMember>()
                            }
                        };
                    }).ToList();

                // Each ByteIndex is the running total of earlier DataBlockSize values in list
                // order. For example, sizes 4, 2 and 6 give indexes 0, 4 and 6.
                int assemblyStartByteIndex = 0;
                for (int f = 0; f < edsDataParams.Count; f++)
                {
                    var x = edsDataParams[f];
                    x.Assembly.PopulateData(edsAssemblySectionFields, edsParamsSectionFields);
                    // Here each member size is divided by 8 before summing. For example, 16 and 8
                    // give 2 + 1 = 3.
                    x.DataBlockSize = x.Assembly.Members.Sum(mem => mem.SizeFromReferrer / 8);
                    x.ByteIndex = assemblyStartByteIndex;
                    assemblyStartByteIndex += x.DataBlockSize;
                }

                return new EdsData()
                {
                    ImplicitData = edsConnections,
                    ExplicitData = edsDataParams
                };
            }
            catch (Exception)
            {
                
            }

            // Both lists are empty rather than null, so GetDistinctDataTypes can still enumerate
            // them.
            return new EdsData()
            {
                ImplicitData = new List<Connection>(),
                ExplicitData = new List<ExplicitData>()
            };
            
        }

        /// <summary>
        /// Parses text of the form [Name] then Key = value, value; with a single-pass character
        /// state machine. A '$' starts a comment that runs to the line end, and delimiters inside
        /// double quotes are treated as text.
        /// </summary>
        public static List<EdsSection> GetEdsSectionsFromFile(FileStream file)
        {
            var edsSections = new List<EdsSection>();

            // Disposing the reader also closes the caller's FileStream.
            using (TextReader reader = new StreamReader(file))
            {
                int currChar = -1;

                // Once the first '=' sets isKey, nothing clears it. From then on, commas split
                // values and spaces are kept.
                bool isComment = false;
                bool isSection = false;
                bool isKey = false;
                bool isField = false;
                bool isString = false;

                StringBuilder word = new StringBuilder();
                // fields is the list already stored under the latest key, so values added to it
                // land in that section.
                List<string> fields = new List<string>();

                while ((currChar = reader.Read()) >= 0)
                {
                    switch (currChar)
                    {
                        //Ignore comment
                        case '$' when !isComment && !isString:
                            isComment = true;
                            continue;
                        // Line breaks end a comment and are never added to a word, even inside
                        // quotes.
                        case '\n':
                        case '\r':
                            isComment = false;
                            continue;
                        case '[' when !isComment && !isString:
                            isField = false;
                            isSection = true;
                            // Repeated section names become separate entries.
                            edsSections.Add(new EdsSection());
                            continue;
                        case ']' when !isComment && !isString:
                            isSection = false;
                            isField = true;
                            // Last() throws if a ']' comes before any '['.
                            edsSections.Last().Name = word.ToString().Trim();
                            word = new StringBuilder();
                            continue;
                        case '=' when !isComment && !isString:
                            isField = false;
                            isKey = true;
                            fields = new List<string>();
                            // Dictionary.Add throws on a key repeated within one section.
                            edsSections.Last().Fields.Add(word.ToString().Trim(), fields);
                            word = new StringBuilder();
                            continue;
                        case ';' when !isComment && !isString:
                            isField = true;
                            // For example, "Name = 1,2;" stores the list 1 and 2 under Name.
                            fields.Add(word.ToString().Trim());
                            word = new StringBuilder();
                            continue;
                        case ' ' when !isSection && !isField && !isKey:
                            continue;
                        // The quote is kept in the word, which is why GetEdsData strips quotes
                        // from values.
                        case '\"':
                            isString = !isString;
                            break;
                        case ',' when !isComment && !isString && isKey:
                            fields.Add(word.ToString().Trim());
                            word = new StringBuilder();
                            continue;
                    }

                    // Characters before the first '[' are discarded, since no mode is set yet.
                    if (!isComment && (isSection || isField || isKey))
                        word.Append((char)currChar);
                }
            }

            return edsSections;
        }
    }

    /// <summary>
    /// Fields starts empty so keys can be added as soon as '=' is read.
    /// </summary>
    public class EdsSection
    {
        /// <summary>
        /// Section Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Keys of a section, with each key in the section holding its corresponding fields in a list
        /// </summary>
        public Dictionary<string, List<string>> Fields { get; set; } = new Dictionary<string, List<string>>();

        public override string ToString()
        {
            return Name;
        }
    }
}
