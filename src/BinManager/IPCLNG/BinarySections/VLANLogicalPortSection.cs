/*
 * Holds a default VLAN id read as a 16-bit value from bytes 0–1; Decode does not read the two
 * reserved bytes after it.
 */
using System;
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;

namespace BinManager.IPCLNG.BinarySections {
	public class VLANLogicalPortSection :Mx80BinarySection {

		public ushort wDefaultVLANId;
		[ReservedArea]
		public byte[] reserved2 = new byte[2];

		public VLANLogicalPortSection(byte[] data, ulong offset)
			: base(data, offset) {

		}

		public override void Decode(byte[] data) {
			ushort index = 0;
			this.wDefaultVLANId = BitConverter.ToUInt16(data, index);
		}
	}
}
