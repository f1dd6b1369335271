/*
 * Holds one 12-byte VLAN entry: two 16-bit ids at bytes 0–3, three flag bytes at 4–6, a reserved
 * byte at 7 and a 32-bit member word at 8–11.
 */
using System;
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;

namespace BinManager.IPCLNG.BinarySections {
	public class VLANIdInfoSection : Mx80BinarySection {

		public ushort wVID;
		public ushort wFID;
		public byte byTP_ET;
		public byte byFPriQPri;
		public byte bySE;
		[ReservedArea]
		public byte reserved1;
		public uint dVLANMembers;
		
		public VLANIdInfoSection(byte[] data, ulong offset)
			: base(data, offset) {

		}

		public override void Decode(byte[] data) {
			ushort index = 0;
			this.wVID = BitConverter.ToUInt16(data, index);
			index += 2;
			this.wFID = BitConverter.ToUInt16(data, index);
			index += 2;
			this.byTP_ET = data[index++];
			this.byFPriQPri = data[index++];
			this.bySE = data[index++];
			// Skips the reserved byte so the member word is read from offset 8.
			index++;
			this.dVLANMembers = BitConverter.ToUInt32(data, index);
		}
	}
}
