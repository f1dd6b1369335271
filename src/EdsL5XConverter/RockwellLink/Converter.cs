/*
 * Turns an EDS file into L5X documents for one implicit connection. GenerateDeviceL5xData parses
 * the file, picks the connection whose input and output assembly ids match, and runs checks that
 * append semicolon-ended messages to an error log. Only if the log stays empty are duplicate
 * member names renamed and the module, AOI and explicit-data documents built by L5xTool. Every
 * failure, a caught exception included, returns null with the reason in errorLog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using EdsL5XConverter.EdsLink;
using EdsL5XConverter.L5xLink;

namespace EdsL5XConverter.RockwellLink
{
    public class Converter
    {
        /// <summary>
        /// The three generated documents, returned together on success.
        /// </summary>
        public class L5xData
        {
            public XDocument Module;
            public XDocument Aoi;
            public XDocument ExplicitData;
        }

        public static L5xData GenerateDeviceL5xData(FileStream eds, string moduleName, string ipAddress, string implicitInputAssemId, string implicitOutputAssemId, bool endianConvert, out string errorLog)
        {
            errorLog = "";
            var errorLogBuilder = new StringBuilder();

            var edsData = new EdsData();

            try
            {
                edsData = ParsingTool.GetEdsData(eds);
                // The first connection matching both ids is used.
                var connection =
                    edsData.ImplicitData.Where(
                        conn =>
                            conn.InputFormat.Id == implicitInputAssemId &&
                            conn.OutputFormat.Id == implicitOutputAssemId).FirstOrDefault();
                if (connection == null)
                {
                    // Returns at once, since every later check reads the connection's formats.
                    errorLogBuilder.Append("Connection must not be null;");
                    errorLog = errorLogBuilder.ToString();
                    return null;
                }

                //Validate connection
                if (connection.OutputFormat.Members.Count < 1 || connection.InputFormat.Members.Count < 1)
                {
                    errorLogBuilder.Append("Connection input/output format pair must contain members;");
                }
                // Appended only when both formats hold nothing but placeholders, members that are
                // neither Parameter nor Assembly; one usable format is enough.
                if (connection.OutputFormat.Members.All(member => !ValidateMemberType(member)))
                {
                    if (connection.InputFormat.Members.All(member => !ValidateMemberType(member)))
                    {
                        errorLogBuilder.Append("Connection formats must not consist entirely of empty members;");
                    }
                }
                // Fails if any distinct data type code contains 0xC1.
                if (edsData.GetDistinctDataTypes().Any(type => type.Contains("0xC1")))
                {
                    errorLogBuilder.Append(
                        "EDS must not contain Parameters of type Boolean (0xC1). Enumerations should be used instead;");
                }
                //If the format IS an avatar
                if (connection.InputFormat.Members.Any(mem => mem is Assembly))
                {
                    if (connection.InputFormat.Members.Count() != connection.OutputFormat.Members.Count())
                    {
                        errorLogBuilder.Append("Avatars must have two Assembly objects (for input and output);");
                    }
                    // Mixed members are reported only when both formats contain a non-Assembly
                    // member.
                    if (connection.InputFormat.Members.Any(mem => !(mem is Assembly)))
                    {
                        if (connection.OutputFormat.Members.Any(mem => !(mem is Assembly)))
                            errorLogBuilder.Append("Input/Output formats must contain members of type Assembly only;");
                    }
                    // Nesting is reported only when both input and output avatar assemblies fail
                    // the check.
                    if (!ValidateAssemblyMembers(connection.InputFormat.Members.Select(mem => (Assembly)mem).ToList()))
                    {
                        if (!ValidateAssemblyMembers(connection.OutputFormat.Members.Select(mem => (Assembly)mem).ToList()))
                            errorLogBuilder.Append("Avatar Assembly objects must not contain members of type Assembly;");
                    }
                }
                else if (!ValidateAssemblyMembers(new List<Assembly> { connection.InputFormat, connection.OutputFormat }))
                {
                    errorLogBuilder.Append("Input/Output formats must not contain members of type Assembly;");
                }

                //Validate acyclic data
                if (edsData.ExplicitData.Count > 0)
                {
                    if (!ValidateAssemblyMembers(edsData.ExplicitData.Select(exp => exp.Assembly).ToList()))
                    {
                        errorLogBuilder.Append("Assembly objects containing explicit data must not contain members of type Assembly;");
                    }
                }

                // All checks have run by now, so one call reports every failed check together.
                errorLog = errorLogBuilder.ToString();
                //If errors were found during validation, return null
                if (!String.IsNullOrEmpty(errorLog))
                {
                    return null;
                }

                // Only the two connection formats are renamed; explicit data assemblies keep their
                // names.
                FixAvatarNameCollision(ref connection.InputFormat);
                FixAvatarNameCollision(ref connection.OutputFormat);
                var tool = new L5xTool(moduleName, ipAddress, connection, edsData.ExplicitData, endianConvert);
                return new L5xData
                {
                    Module = tool.CreateModuleFromEdsConnection(),
                    Aoi = tool.CreateAoiFromEdsData(),
                    ExplicitData = tool.CreateAcyclicDataL5x()
                };
            }
            catch (Exception e)
            {
                // The message follows any text already in the builder, and null is returned as for
                // a failed check.
                errorLogBuilder.Append("Exception caught when parsing EDS: " + e.Message +
                    ".. see stack trace for details.");
                errorLog = errorLogBuilder.ToString();
                return null;
            }
        }

        /// <summary>
        /// Suffixes are 1-based in member order: three Speed members become Speed1, Speed2 and
        /// Speed3, a lone Torque is unchanged. Placeholders share a null name, so two of them
        /// become 1 and 2.
        /// </summary>
        private static void FixAvatarNameCollision(ref Assembly connectionFormat)
        {
            //Members sharing the same name get a '1', '2', etc. appended, so the resulting L5X does not stomp data.
            var groupedMembers = connectionFormat.Members.GroupBy(mem => mem.Name).ToList();
            // Groups were copied into a list first, so renaming does not change the grouping being
            // walked.
            foreach (var members in groupedMembers)
            {
                if (members.Count() > 1)
                {
                    for (int i = 0; i < members.Count(); i++)
                    {
                        var newName = members.ElementAt(i).Name;
                        members.ElementAt(i).Name = newName + (i + 1);
                    }
                }

            }
        }

        /// <summary>
        /// False once any listed assembly has a nested Assembly member; parameters and placeholders
        /// pass.
        /// </summary>
        private static bool ValidateAssemblyMembers(List<Assembly> assembly)
        {
            return assembly.All(assem => assem.Members.All(mem => mem is Parameter || !(mem is Assembly)));
        }

        /// <summary>
        /// False only for placeholder members, which carry just a size and referrer.
        /// </summary>
        private static bool ValidateMemberType(AssemblyMember assemblyMember)
        {
            return assemblyMember is Parameter || assemblyMember is Assembly;
        }
    }
}
