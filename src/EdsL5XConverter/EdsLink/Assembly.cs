/*
 * Builds a tree of assembly members from field lists read from EDS data. The caller sets
 * EdsFieldValue and a non-null Members list on a root Assembly, then calls PopulateData with
 * tables of assembly fields and parameter fields keyed by id. Each (size, key) pair in the fields
 * becomes a nested Assembly, a Parameter, or a bare placeholder. Nested assemblies fill themselves
 * by recursion. Each child keeps a Referrer link to its parent, which is used to reject an
 * assembly that contains itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EdsL5XConverter.EdsLink
{
    public class AssemblyMember
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public int SizeFromReferrer { get; set; } = 0; // Assigns size based on referrer sent from EDS

        /// <summary>
        /// Parent assembly that listed this member; null for the root.
        /// </summary>
        public Assembly Referrer { get; set; }

        public string[] Path { get; set; }

        /// <summary>
        /// Raw field list for this member's entry; its layout differs between assemblies and
        /// parameters.
        /// </summary>
        public List<string> EdsFieldValue { get; set; }
    
        public override string ToString()
        {
            return Id ?? "";
        }
    }

    public class Assembly : AssemblyMember
    {
        /// <summary>
        /// The assembly can hold many Assemblys or Parameters.
        /// </summary>
        public List<AssemblyMember> Members { get; set; }

        /// <summary>
        /// Reads the fields from index 6 onward as pairs of size then key. For example, fields 6
        /// and 7 being "16" and "Param3" add Param3 with size 16. A trailing unpaired field is
        /// ignored.
        /// </summary>
        public void PopulateData(Dictionary<string, List<string>> assemFields, Dictionary<string, List<string>> paramFields)
        {
            for(var i = 6; i < EdsFieldValue.Count - 1; i+=2)
            {
                var size = int.Parse(EdsFieldValue[i]);
                var key = EdsFieldValue[i + 1];
                if(assemFields.ContainsKey(key))
                {
                    // Walks up the parent chain so that a cycle such as A containing B containing
                    // A throws instead of recursing forever.
                    if(IsInReferrerChain(key))
                    {
                        throw new FormatException($"Assembly {key} references itself.");
                    }
                    var value = assemFields[key];
                    var insideAssem = new Assembly()
                    {
                        Id = key, 
                        SizeFromReferrer = size, 
                        Referrer = this, 
                        Name = value[0].Replace("\"", ""),
                        EdsFieldValue = value,
                        Members = new List<AssemblyMember>()
                    };
                    Members.Add(insideAssem);
                    // Recurses only after the child is added, so its members nest beneath it in
                    // order.
                    insideAssem.PopulateData(assemFields, paramFields);
                }
                else if(paramFields.ContainsKey(key))
                {
                    var value = paramFields[key];
                    var param = new Parameter() 
                    { 
                        Id = key,
                        SizeFromReferrer = size, 
                        Referrer = this , 
                        Name = value[6].Replace("\"", ""),
                        EdsFieldValue = value,
                        DataTypeCode = value[4],
                        MinValue = GetParameterRangeValue(value[9]),
                        MaxValue = GetParameterRangeValue(value[10])
                    };
                    // The enum table for a parameter is found by swapping "Param" for "Enum" in
                    // its key, e.g. Param3 to Enum3.
                    var enumKey = key.Replace("Param", "Enum");

                    if(paramFields.ContainsKey(enumKey))
                    {
                        var enumValue = paramFields[enumKey];
                        // Entries come as index/text pairs, so the second-to-last field holds the
                        // highest index.
                        var enumCount = int.Parse(enumValue[enumValue.Count - 2]);

                        // Example: highest index 3 and size 2 give an array of length 4, so index
                        // 3 fits; unlisted indexes stay null.
                        var enums = new string[Math.Max(param.SizeFromReferrer, enumCount + 1)];

                        for(var j = 0; j < enumValue.Count - 1; j+=2)
                        {
                            var enumIndex = int.Parse(enumValue[j]);
                            var enumEntry = enumValue[j + 1].Replace("\"", "");
                            enums[enumIndex] = enumEntry;
                        }
                        param.Enum = enums;
                    }

                    Members.Add(param);
                }
                else
                {
                    // A key found in neither table still takes up its size, but the member has no
                    // Id or Name.
                    Members.Add(new AssemblyMember() { SizeFromReferrer = size, Referrer = this });
                }
            }
        }

        private bool IsInReferrerChain(string key)
        {
            for(var assem = this; assem != null; assem = assem.Referrer)
            {
                if(assem.Id == key)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Turns an empty or missing bound into null.
        /// </summary>
        private long? GetParameterRangeValue(string value)
        {
            long? longVal = null;

            if(!string.IsNullOrEmpty(value))
            {
                if(value.StartsWith("-"))
                {
                    // Values starting with "-" are read as decimal, e.g. "-5" gives -5.
                    longVal = Convert.ToInt32(value);
                }
                else
                {
                    // Other values are read as hexadecimal, e.g. "FF" gives 255.
                    longVal = Convert.ToInt64(value, 16);                  
                }
            }

            return longVal;
        }
    }
}
