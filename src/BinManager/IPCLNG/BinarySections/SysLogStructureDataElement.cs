/*
 * Decodes the first two bytes of a structured-data element: an id at offset 0 and a parameter
 * count at offset 1.
 */
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;

namespace BinManager.IPCLNG.BinarySections {
	public class SysLogStructureDataElement : Mx80BinarySection {
		private byte bysdId;
		private byte byNumberOfParams;
		
		public SysLogStructureDataElement(byte[] data, ulong offset)
			: base(data, offset) {
		}

		public override void Decode(byte[] data) {
			ushort index = 0;
			this.bysdId = data[index++];
			this.byNumberOfParams = data[index++];
		}
	}
}
