/*
 * Decodes one service record: an 8-byte header holding a service id, an any-IP flag and an address
 * count, then that many 16-byte address entries. Each entry is copied out, wrapped in a
 * ServiceIPAddressInfoSection and added to IPAddresses.
 */
using System;
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;
using BinManagerShared;

namespace BinManager.IPCLNG.BinarySections {
	public class ServiceSection: Mx80BinarySection {

		public byte byServiceID;
		public byte byUseAnyIP;
		public byte byNumberofIP;
		[DecodeAsSubSection]
		private BinaryList<ServiceIPAddressInfoSection> IPAddresses = new BinaryList<ServiceIPAddressInfoSection>();
		[ReservedArea]
		public byte[] reserved1 = new byte[5];

		public ServiceSection(byte[] data, ulong offset)
			: base(data, offset) {

		}

		public override void Decode(byte[] data) {
			ushort index = 0;
			byServiceID = data[index++];
			byUseAnyIP = data[index++];
			byNumberofIP = data[index++];
			// Skips the five reserved header bytes so addresses start at offset 8, which matches
			// the 8-byte base in ServiceConfigSection's size formula.
			index +=5;
			// For example, 2 addresses set Size to 32 and are read from offsets 8 and 24.
			IPAddresses.Size = (ushort)(byNumberofIP * 16);
			for (int i = 0; i < byNumberofIP; i++) {
				byte[] TempData = new byte[16];
				Array.Copy(data, index, TempData, 0, 16);
				ServiceIPAddressInfoSection ipAddressInfo = new ServiceIPAddressInfoSection(TempData, (ulong)(i * 16))
				{
					BinSectionName = "IPAddressInfo - " + i
				};
				this.IPAddresses.Add(ipAddressInfo);
				index+=16;
			}
		}
	}
}
