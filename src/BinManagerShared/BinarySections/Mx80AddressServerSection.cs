/*
 * Decodes the address-server block: a control word and an entry count, then a packed run of
 * 40-byte entries. Each entry is decoded as its own section into AddressServerEntries, and the
 * list's Size records the total entry bytes.
 */
namespace BinManagerShared.BinarySections
{
    using System;
    using BinManagerShared.FieldAttributes;
    public class Mx80AddressServerSection : Mx80BinarySection
    {
        public Mx80AddressServerSection(byte[] data, ulong offset)
            : base(data, offset)
        {
        	BinSectionName = "ST_ADDRSVR";
        }

        private UInt16 wAddressServerControlWord = new UInt16();
        private UInt16 wNumberOfConfiguredEntries = new UInt16();
        [DecodeAsSubSection]
        private readonly BinaryList<Mx80AddressServerEntrySection> AddressServerEntries =
            new BinaryList<Mx80AddressServerEntrySection>();
        [ReservedArea]
        private Byte[] reserved = new Byte[16];

        /// <summary>
        /// Entries start at offset 4. With 2 configured entries, 80 bytes are copied from offsets 4
        /// through 83. The trailing 16 reserved bytes are not read.
        /// </summary>
        public override void Decode(byte[] data)
        {
            base.Decode(data);

            UInt16 index = 0;
            wAddressServerControlWord = BitConverter.ToUInt16(data, index);
            index += 2;

            wNumberOfConfiguredEntries =
                BitConverter.ToUInt16(data, index);
            index += 2;

            var AddrSvrEntriesData = new byte[wNumberOfConfiguredEntries*40]; // 40 each
            Array.Copy(data, index, AddrSvrEntriesData, 0, AddrSvrEntriesData.Length);
            ParseAddressServerEntriesSections(wNumberOfConfiguredEntries, AddrSvrEntriesData);
        }

        private void ParseAddressServerEntriesSections(UInt16 entryCount, byte[] addressServerEntriesData)
        {
            // The shared buffer is overwritten for each entry, because each entry decodes in its
            // constructor. Entry offsets count from the start of the entry run, so entry 2 sits at
            // 80.
            var entryData = new byte[40];
            AddressServerEntries.Size = (ulong)addressServerEntriesData.Length;
            for (byte i = 0; i < entryCount; i++)
            {
                Array.Copy(addressServerEntriesData, i * 40, entryData, 0, entryData.Length);

                var entry = new Mx80AddressServerEntrySection(entryData, i * 40UL);
                entry.BinSectionName = "Client-" + i;
                AddressServerEntries.Add(entry);
            }
        }

    }
}
