/*
 * Decodes a VLAN table: a 16-bit count of configured VLANs, two reserved bytes, and then that many
 * 12-byte entries. Each entry is wrapped in a VLANIdInfoSection and added to VLAN_IDs, whose Size
 * is set to the count times 12.
 */
using System;
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;

namespace BinManager.IPCLNG.BinarySections {
	public class VLANPortSection : Mx80BinarySection {
		public ushort wConfiguredVLANs;
		[ReservedArea]
		public byte[] reserved1 = new byte[2];
		[DecodeAsSubSection]
		public BinaryList<VLANIdInfoSection> VLAN_IDs = new BinaryList<VLANIdInfoSection>();
		[DecodeAsSubSection]
		public BinaryList<VLANLogicalPortSection> VLAN_LogicalPorts = new BinaryList<VLANLogicalPortSection>();

		public VLANPortSection(byte[] data, ulong offset)
			: base(data, offset) {
				this.BinSectionName = "ST_VLAN";
		}

		public override void Decode(byte[] data) {
			ushort index = 0;
			wConfiguredVLANs = BitConverter.ToUInt16(data, index);
			// Skips the count and the two reserved bytes, so entry i starts at 4 + 12*i; for
			// example, the third entry (i = 2) starts at 28.
			index += 4;
			byte[] TempData = new byte[12];
			this.VLAN_IDs.Size = (ulong)(wConfiguredVLANs * TempData.Length);
			for (int i = 0; i < wConfiguredVLANs; i++) {
				// The same 12-byte buffer is refilled for every entry before it is passed to the
				// new section.
				Array.Copy(data, index, TempData, 0, TempData.Length);
				VLANIdInfoSection vlanIDs = new VLANIdInfoSection(TempData, (ulong)(i * TempData.Length))
				{
					BinSectionName = "VLAN-ID - " + i
				};
				index += (ushort)(TempData.Length);
				VLAN_IDs.Add(vlanIDs);
			}
		}
	}
}
