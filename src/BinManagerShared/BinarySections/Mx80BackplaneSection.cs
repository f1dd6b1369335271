/*
 * Decodes the backplane block: a slot count, a logical port and a reserved byte, then a run of
 * 96-byte slot records decoded into Slots, followed by the port-mirror target and the port source.
 */
namespace BinManagerShared.BinarySections
{
    using System;
    using BinManagerShared.FieldAttributes;

    public class Mx80BackplaneSection : Mx80BinarySection
    {
        public Mx80BackplaneSection(byte[] data, ulong offset) : base(data, offset)
        {
            BinSectionName = "ST_ETHBKPL";
        }

        private UInt16 wConfiguredSlots = new UInt16();
        private Byte byBkpLogicalPort = new Byte();
        [ReservedArea]
        private Byte reserved = new Byte();
        private Byte byPortMirrorTarget = new Byte();
        private UInt16 wPortSource = new UInt16();
        [DecodeAsSubSection]
        private BinaryList<Mx80BackplaneSlotSection> Slots = new BinaryList<Mx80BackplaneSlotSection>();
        [ReservedArea]
        private Byte[] reserved2 = new Byte[13];

        /// <summary>
        /// The mirror fields sit directly after the slots, so their position depends on the count.
        /// With 2 slots the slot data covers 4-195, the mirror target is byte 196 and the port
        /// source is 197-198.
        /// </summary>
        public override void Decode(byte[] data)
        {
            base.Decode(data);
            UInt16 index = 0;
            wConfiguredSlots = BitConverter.ToUInt16(data, index);
            index += 2;
            byBkpLogicalPort = data[index++];
            // Byte 3 is the reserved byte and is skipped.
            index++;
            var slotsDatalen = wConfiguredSlots * 96;
            var slotsData = new byte[slotsDatalen];
            Array.Copy(data, index, slotsData, 0, slotsData.Length);
            ParseSlotsSections(wConfiguredSlots, slotsData);
            index += (UInt16)(wConfiguredSlots * 96);
            byPortMirrorTarget = data[index++];
            wPortSource = BitConverter.ToUInt16(data, index);


        }

        private void ParseSlotsSections(UInt16 configuredSlots, byte[] slotsData)
        {
            // Each slot is decoded in its constructor from the reused buffer, so the copy for slot
            // i+1 leaves slot i unchanged. Slots.Size is count × 96.
            var slotData = new byte[96];
            Slots.Size = (ulong)slotsData.Length;
            for (byte i = 0; i < configuredSlots; i++)
            {
                Array.Copy(slotsData, i * 96, slotData, 0, slotData.Length);
                var slot = new Mx80BackplaneSlotSection(slotData, i * 96UL);
                slot.BinSectionName = "Slot - " + i;
                Slots.Add(slot);
            }
        }
    }
}
