/*
 * Decodes a QoS block made of one count byte followed by that many fixed 36-byte network records.
 * Decode reads the count and copies the record bytes into their own array. ParseQosNetworkSections
 * then cuts that array into Mx80QosNetworksection entries, which are kept in Networks.
 */
using System;
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;
using BinManagerShared;

namespace BinManager.IPCLNG.BinarySections {
	public class QosSection : Mx80BinarySection {
		byte byNetworkCount;
		[DecodeAsSubSection]
		BinaryList<Mx80QosNetworksection> Networks = new BinaryList<Mx80QosNetworksection>();
		[ReservedArea]
		byte[] reserved = new byte[7];

		public QosSection(byte[] data, ulong offset)
			: base(data, offset) {
			this.BinSectionName = "ST_QOS";
		}

		public override void Decode(byte[] data) {
			ushort index = 0;
			byNetworkCount = data[index++];
			// Three networks give 108 bytes. Array.Copy throws if data holds fewer than 1 + count
			// * 36 bytes.
			byte[] networkData= new byte[byNetworkCount * 36];
			Array.Copy(data, index, networkData, 0, networkData.Length);
			ParseQosNetworkSections(byNetworkCount, networkData);
		}

		private void ParseQosNetworkSections(byte networkCount, byte[] data) {
			this.Networks.Size = (ushort)(data.Length);
			byte[] temp = new byte[36];
			for (byte i = 0; i < networkCount; i++) {
				Array.Copy(data, i * 36, temp, 0, temp.Length);
				Mx80QosNetworksection QosNetworksection = new Mx80QosNetworksection(temp, (ulong)(i * 36))
				{
					BinSectionName = "Network-" + i
				};
				Networks.Add(QosNetworksection);
			}
		}
	}
}
