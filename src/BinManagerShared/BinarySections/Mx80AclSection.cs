/*
 * Decodes an access-control block made of a 2-byte client count followed by that many 16-byte
 * entries. Each entry is built as its own section and collected in AclEntries, whose Size is the
 * total entry byte count.
 */
namespace BinManagerShared.BinarySections
{
    using System;
    using BinManagerShared.FieldAttributes;

    public class Mx80AclSection : Mx80BinarySection
    {
        public Mx80AclSection(byte[] data, ulong offset)
            : base(data, offset)
        {
            BinSectionName = "ST_ACL";
        }

        private UInt16 wClientCount = new UInt16();
        [DecodeAsSubSection]
        private BinaryList<Mx80AclEntrySection> AclEntries = new BinaryList<Mx80AclEntrySection>();
        [ReservedArea]
        private Byte[] reserved = new Byte[14];

        /// <summary>
        /// The count sets how much is copied: 3 clients gives 3 × 16 = 48 bytes, taken from offsets
        /// 2 through 49. A count of 0 yields an empty list.
        /// </summary>
        public override void Decode(byte[] data)
        {
            UInt16 index = 0;
            wClientCount = BitConverter.ToUInt16(data, index);
            index += 2;
            var datalen = wClientCount * 16;
            var Acl_EntriesData = new byte[datalen];
            Array.Copy(data, index, Acl_EntriesData, 0, Acl_EntriesData.Length);
            ParseAclEntriesSections(wClientCount, Acl_EntriesData);
        }

        private void ParseAclEntriesSections(UInt16 clientCount, byte[] aclEntriesData)
        {
            // One buffer is refilled for every entry, and each entry decodes its fields inside its
            // constructor before the next copy. Entry offsets count from the start of the entry
            // block, not from the section.
            var entryData = new byte[16];
            AclEntries.Size = (ulong)aclEntriesData.Length;
            for (byte i = 0; i < clientCount; i++)
            {
                Array.Copy(aclEntriesData, i * 16, entryData, 0, entryData.Length);
                var entry = new Mx80AclEntrySection(entryData, i * 16UL);
                entry.BinSectionName = "ClientEntry - " + i;
                AclEntries.Add(entry);
            }
        }
    }



}
