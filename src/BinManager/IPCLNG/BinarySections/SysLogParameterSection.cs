/*
 * Holds one syslog parameter as two 32-bit words, a name at bytes 0–3 and a value at bytes 4–7,
 * read in BitConverter's host byte order; input shorter than 8 bytes throws.
 */
using System;
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;

namespace BinManager.IPCLNG.BinarySections {
	public class SysLogParameterSection : Mx80BinarySection {
		private uint dwparamName;
		private uint dwparamValue;

		public SysLogParameterSection(byte[] data, ulong offset)
			: base(data, offset) {

		}

		public override void Decode(byte[] data) {
			ushort index = 0;
			this.dwparamName = BitConverter.ToUInt32(data, index);
			index +=4;
			this.dwparamValue = BitConverter.ToUInt32(data, index);
			index += 4; 
		}
	}
}
