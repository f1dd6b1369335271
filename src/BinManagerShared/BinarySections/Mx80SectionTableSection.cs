/*
 * Names itself ST_STTABLE and declares a Sections array tagged DecodeAsSubSection. Decode reads no
 * bytes, and Sections is not assigned in this class.
 */
using BinManagerShared.FieldAttributes;

namespace BinManagerShared.BinarySections
{
    public class Mx80SectionTableSection : Mx80BinarySection
    {
        [DecodeAsSubSection]
        public M580BinarySectionInfo[] Sections;
        public Mx80SectionTableSection(byte[] data, ulong offset) : base(data, offset)
        {
            this.BinSectionName = "ST_STTABLE";
        }

        public override void Decode(byte[] data)
        {
        }
    }
}
