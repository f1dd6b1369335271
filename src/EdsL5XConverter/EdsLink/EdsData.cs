/*
 * Holds the implicit connections and explicit assemblies read from an EDS file, and lists the
 * distinct data type labels their parameters use.
 */
using System.Collections.Generic;
using System.Linq;

namespace EdsL5XConverter.EdsLink
{
    public class EdsData
    {
        public List<Connection> ImplicitData { get; set; }

        public List<ExplicitData> ExplicitData { get; set; }

        public List<string> GetDistinctDataTypes()
        {
            // A member that is itself an Assembly contributes its own members instead, one level
            // deep. Members with a null Id are dropped, and each remaining one is cast to
            // Parameter, which throws if it is another kind.
            var explicitFormats = ExplicitData.SelectMany(ex => ex.Assembly.Members.SelectMany(am => (am is Assembly ? ((Assembly)am).Members : new List<AssemblyMember> { am })).Where(mem => mem.Id != null).Select(mem => $"{((Parameter)mem).DataTypeCode} - {((Parameter)mem).GetDataTypeCodeDefinition()}"));
            
            var inFormats = ImplicitData.SelectMany(imp => imp.InputFormat.Members.SelectMany(ex => (ex is Assembly ? ((Assembly)ex).Members : new List<AssemblyMember> { ex }).Where(mem => mem.Id != null).Select(mem => $"{((Parameter)mem).DataTypeCode} - {((Parameter)mem).GetDataTypeCodeDefinition()}")));
            
            var outFormats = ImplicitData.SelectMany(imp => imp.OutputFormat.Members.SelectMany(ex => (ex is Assembly ? ((Assembly)ex).Members : new List<AssemblyMember> { ex }).Where(mem => mem.Id != null).Select(mem => $"{((Parameter)mem).DataTypeCode} - {((Parameter)mem).GetDataTypeCodeDefinition()}")));
            
            // Distinct keeps first-seen order: explicit labels, then input, then output.
            return explicitFormats.Concat(inFormats).Concat(outFormats).Distinct().ToArray().ToList();
        }
    }
}
