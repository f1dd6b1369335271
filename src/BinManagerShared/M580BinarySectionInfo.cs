/*
 * Holds a section directory entry with the same field layout as BinarySectionInfo: an ID, version,
 * offset, size, flags and a 20-byte ASCII name. With no Decode override, the data constructor
 * stores only Size and Offset, and the fields are filled through the property setters.
 */
namespace BinManagerShared
{
    using BinManagerShared.Interfaces;
    using System;
    using System.Text;
    using BinManagerShared.FieldAttributes;
    using BinManagerShared.BinarySections;

    public class M580BinarySectionInfo: Mx80BinarySection
    {
        public M580BinarySectionInfo()
        {
        }

        /// <summary>
        /// The base constructor and its empty decode run first; this body then labels the section
        /// "Section".
        /// </summary>
        public M580BinarySectionInfo(byte[] data, ulong offset)
            : base(data, offset)
        {
            BinSectionName = "Section";
        }

        private byte bySectionID = new byte();
        [DecodeAsMinMaxVersion]
        private UInt16 wSectionVersion = new UInt16();
        private UInt16 wSectionOffset = new UInt16();
        private UInt16 wSectionSize = new UInt16();
        private Byte bySectionFlags = new Byte();
        [DecodeAsAsciiString]
        private Byte[] szSectionName = new Byte[20];

        /// <summary>
        /// Not part of the encoded entry; it mirrors the last value given to Name.
        /// </summary>
        [NonBinaryMember]
        private string name;
        public string Name
        {
            get
            {
                return name;
            }
            // Updates name, BinSectionName and the ASCII bytes together. An encoded name over 20
            // bytes makes CopyTo throw, and a shorter one leaves older trailing bytes in the
            // buffer.
            set
            {
                name = value;
                BinSectionName = name;
                Encoding.ASCII.GetBytes(name).CopyTo(szSectionName, 0);
            }
        }
        /// <summary>
        /// Hides the inherited string Version, so a base-class reference sees the string value
        /// instead.
        /// </summary>
        public UInt16 Version
        {
            get
            {
                return wSectionVersion;
            }
            set
            {
                wSectionVersion = value;
            }
        }
        public UInt16 SectionOffset
        {
            get
            {
                return wSectionOffset;
            }
            set
            {
                wSectionOffset = value;
            }
        }
        public UInt16 SectionSize
        {
            get
            {
                return wSectionSize;
            }
            set
            {
                wSectionSize = value;
            }
        }
        public Byte ID
        {
            get
            {
                return bySectionID;
            }
            set
            {
                bySectionID = value;
            }
        }
        /// <summary>
        /// Enabled is flag bit 0: setting ORs in 0x01 and clearing ANDs with 0xFE, leaving the
        /// other bits untouched.
        /// </summary>
        public Boolean Enabled
        {
            get
            {
                return (this.bySectionFlags & 0x01) == 0x01 ? true : false;
            }
            set
            {
                if (value)
                {
                    this.bySectionFlags |= 0x01;
                }
                else
                {
                    this.bySectionFlags &= 0xFE;
                }
            }
        }
        /// <summary>
        /// Fixed is flag bit 1. With flags 0x01, setting gives 0x03 and clearing returns 0x01.
        /// </summary>
        public Boolean Fixed
        {
            get
            {
                return (this.bySectionFlags & 0x02) == 0x02 ? true : false;
            }
            set
            {
                if (value)
                {
                    this.bySectionFlags |= 0x02;
                }
                else
                {
                    this.bySectionFlags &= 0xFD;
                }
            }
        }
    }
}
