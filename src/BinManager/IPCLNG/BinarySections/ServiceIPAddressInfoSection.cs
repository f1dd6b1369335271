/*
 * Holds one 16-byte address entry; Decode reads only the first four bytes as the address, in
 * BitConverter's host byte order, and leaves the twelve reserved bytes unread.
 */
using System;
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;

namespace BinManager.IPCLNG.BinarySections {
	public class ServiceIPAddressInfoSection : Mx80BinarySection {

		[DecodeAsIPAddress]
		public uint byIPAddress;
		[ReservedArea]
		public byte[] reserved1 = new byte[12];

		public ServiceIPAddressInfoSection(byte[] data, ulong offset)
			: base(data, offset) {

		}

		public override void Decode(byte[] data) {
			ushort index = 0;
			byIPAddress = BitConverter.ToUInt32(data, index);
		}
	}
}
