/*
 * Parses a configuration binary image. Load checks the four-byte ASCII identifier and the device
 * byte, then reads header fields. It then builds a name-keyed map of sections from the table of
 * 28-byte operational header records. GetDecodedSection copies a mapped section's bytes out of the
 * stored image and passes them, with their absolute offset, to a decoder chosen by section name.
 * Load must run first, because every other method reads the stored array and the map.
 */
using BinManager.Helpers;
using BinManager.IPCLNG.BinarySections;
using BinManagerShared;
using BinManagerShared.BinarySections;
using BinManagerShared.Interfaces;
using BinManagerShared.Services;
using System;
using System.Collections.Generic;
using System.Text;

namespace BinManager.IPCLNG
{
    public class IPCLNGBinaryParser : IBinaryParser
    {
        /// <summary>
        /// Holds the exact array passed to Load; all later lookups index into it directly.
        /// </summary>
        byte[] binaryModel;
        DeviceTypes deviceType;
        CPUSubTypes deviceSubType;

        const string M580_FILE_IDENTIFIER = "BFPX";
        const string IPCLNG_FILE_IDENTIFIER = "BFIX";

        /// <summary>
        /// Keys are section names, so a repeated name in the record table makes Dictionary.Add
        /// throw during map building.
        /// </summary>
        Dictionary<string, Mx80BinarySection> sectionMap = new Dictionary<string, Mx80BinarySection>();

        public int SectionCount
        {
            get { return sectionMap.Count; }
        }

        public DeviceTypes DeviceType
        {
            get { return deviceType; }
        }

        public CPUSubTypes DeviceSubType
        {
            get { return deviceSubType; }
        }

        public IPCLNGBinaryParser()
        {
        }

        /// <summary>
        /// Returns false for an unaccepted identifier or device type, or for a header length that
        /// is too short. Map building never returns null, so a truncated array fails with an
        /// exception rather than false.
        /// </summary>
        public bool Load(byte[] data)
        {
            binaryModel = data;

            deviceType = GetDeviceType(binaryModel);
            if (!FileHelper.IsM580Module(deviceType) && deviceType != DeviceTypes.IPCLNG_FIRMWARE)
                return false;

            // Bytes 4–5 are read in the platform's byte order; IPCLNG firmware ignores this value
            // entirely.
            UInt16 opheaderLength = BitConverter.ToUInt16(data, 4);
            if (deviceType != DeviceTypes.IPCLNG_FIRMWARE)
            {
                // M580 firmware and the BMENOP0300 key file are exempt from the 287 minimum; other
                // M580 module types with a shorter length are rejected.
                if ((opheaderLength < 287) && (deviceType != DeviceTypes.M580_FIRMWARE) && (deviceType != DeviceTypes.BMENOP0300_KEYFILE))
                    return false;

                // Reset so the two exempt types report subtype 0 instead of byte 15. IPCLNG
                // firmware skips this block and keeps whatever subtype the instance already held.
                deviceSubType = 0;
                if (deviceType != DeviceTypes.M580_FIRMWARE && deviceType != DeviceTypes.BMENOP0300_KEYFILE)
                    deviceSubType = GetDeviceSubType(binaryModel);
            }

            sectionMap = GenerateSectionMap();
            if (sectionMap == null)
                return false;

            return true;
        }
        
        DeviceTypes GetDeviceType(byte[] binData)
        {
            // Either identifier is accepted. Byte 14 is then cast to the enum without checking
            // that it names a defined member.
            string fileIdentifier = Encoding.ASCII.GetString(binData, 0, 4);
            if ((fileIdentifier != M580_FILE_IDENTIFIER) && (fileIdentifier != IPCLNG_FILE_IDENTIFIER))
                return DeviceTypes.UNKNOWN;

            return (DeviceTypes)binData[14];
        }

        public CPUSubTypes GetDeviceSubType(byte[] binData)
        {
            // Byte 15 is cast unchecked; there is no bounds check on the array.
            return (CPUSubTypes)binData[15];
        }

        Dictionary<string, Mx80BinarySection> GenerateSectionMap()
        {
            var scriptSectionMap = new Dictionary<string, Mx80BinarySection>();

            // Bytes 20–21 are read as a signed value and reinterpreted as unsigned; on a
            // little-endian machine, 0x03 0x00 gives 3 records.
            ushort opHeadersCount = (ushort)BitConverter.ToInt16(new byte[] { binaryModel[20], binaryModel[21] }, 0);

            // Cursor into the record table, which starts right after the fixed header. Each record
            // consumes 1+20+2+2+2+1 = 28 bytes.
            int offset = Constants.HEADER_SIZE;
            var headerSection = new M580BinarySectionInfo()
            {
                ID = 0,
                Name = "ST_HEADER",
                SectionOffset = 0,
                SectionSize = Constants.HEADER_SIZE,
                Size = Constants.HEADER_SIZE,
                Offset = 0
            };
            scriptSectionMap.Add(headerSection.Name, headerSection);

            // Zero-size entry that points at the same start as the record table.
            var opheaders = new M580BinarySectionInfo()
            {
                ID = 0,
                Name = "ST_OPHEADER",
                SectionOffset = (UInt16)offset,
                SectionSize = 0,
                Size = 0,
                Offset = (ulong)offset
            };
            scriptSectionMap.Add(opheaders.Name, opheaders);

            // 28 bytes per record, so 5 records give 140. Products above 65535 wrap in the UInt16
            // cast.
            var stTable = new M580BinarySectionInfo()
            {
                ID = 0,
                Name = "ST_STTABLE",
                SectionOffset = (UInt16)offset,
                SectionSize = (UInt16)(28 * opHeadersCount),
                Size = (UInt16)(28 * opHeadersCount),
                Offset = (ulong)offset
            };
            scriptSectionMap.Add(stTable.Name, stTable);

            for (int i = 0; i < opHeadersCount; i++)
            {
                #region Parse Operational Headers

                M580BinarySectionInfo section = new M580BinarySectionInfo();
                section.ID = binaryModel[offset++];
                section.Name = Encoding.ASCII.GetString(binaryModel, offset, 20).TrimEnd('\0');
                offset += 20;
                section.Version = BitConverter.ToUInt16(binaryModel, offset);
                offset += 2;
                // The stored offset is relative to the end of the record table. For example, with
                // 5 records and a stored value of 16, the absolute offset is 16 + HEADER_SIZE +
                // 140.
                section.SectionOffset = (UInt16)(BitConverter.ToUInt16(binaryModel, offset) + headerSection.SectionSize + stTable.SectionSize);
                // Holds the record's position within the table, not within the image.
                section.Offset = (ulong)(i * 28);
                offset += 2;
                section.SectionSize = BitConverter.ToUInt16(binaryModel, offset);
                offset += 2;
                section.Size = 28;
                // Flags byte: bit 0 means enabled and bit 1 means fixed.
                section.Enabled = ((binaryModel[offset] & 0x01) == 0x01);
                section.Fixed = ((binaryModel[offset] & 0x02) == 0x02);
                offset++;
                // Names shorter than 4 characters or lacking the "ST_" prefix are logged and left
                // out of the map. The cursor has already advanced, so the next record is still
                // read from its correct position.
                if (section.Name == string.Empty || (section.Name.Length < 4) || (section.Name.Substring(0, 3) != "ST_"))
                {
                    LoggerService.WriteError("Invalid Section Name - \"" + section.Name + "\"");
                    LoggerService.WriteError("The Visualization will continue but may not be correct!");
                }
                else
                    scriptSectionMap.Add(section.Name, section);

                #endregion
            }

            return scriptSectionMap;
        }

        /// <summary>
        /// Unknown names yield null. For ST_OPHEADER the result is an empty array, and Array.Copy
        /// throws if a section runs past the end of the image.
        /// </summary>
        byte[] GetSectionBytes(string sectionName)
        {
            if (!sectionMap.ContainsKey(sectionName))
                return null;

            M580BinarySectionInfo section = sectionMap[sectionName] as M580BinarySectionInfo;

            byte[] sectionBytes = new byte[section.SectionSize];
            Array.Copy(binaryModel, section.SectionOffset, sectionBytes, 0, section.SectionSize);

            return sectionBytes;
        }

        /// <summary>
        /// A name that is in the map but has no decoder, such as any of the three synthetic
        /// entries, also returns null.
        /// </summary>
        public Mx80BinarySection GetDecodedSection(string sectionId)
        {
            byte[] sectionBytes = GetSectionBytes(sectionId);
            if (sectionBytes == null)
                return null;

            ulong offset = (sectionMap[sectionId] as M580BinarySectionInfo).SectionOffset;
            switch (sectionId)
            {
                case Constants.SectionName.ST_MBSERVER: return new ModbusServerSection(sectionBytes, offset);
                case Constants.SectionName.ST_NETCFG: return new NetworkConfigSection(sectionBytes, offset);
                case Constants.SectionName.ST_SERCONFIG: return new ServiceConfigSection(sectionBytes, offset);
                case Constants.SectionName.ST_VLAN: return new VLANPortSection(sectionBytes, offset);
                case Constants.SectionName.ST_QOS: return new QosSection(sectionBytes, offset);
                case Constants.SectionName.ST_SYSLOG: return new SysLogSection(sectionBytes, offset);
                case Constants.SectionName.ST_IPSEC: return new IPSecSection(sectionBytes, offset);
                case Constants.SectionName.ST_EIPDEVICES: return new EthernetIpSection(sectionBytes, offset);
                case Constants.SectionName.ST_FDRCLIENT: return new FDRClientSection(sectionBytes, offset);
                case Constants.SectionName.ST_IPTABLE: return new IPTableSection(sectionBytes, offset);
                case Constants.SectionName.ST_DNSCLIENT: return new DNSClientSection(sectionBytes, offset);
                case Constants.SectionName.ST_COMM_SCANNER: return new CommonScannerSection(sectionBytes, offset);
                case Constants.SectionName.ST_CIPSAFETY: return new CIPSafetySection(sectionBytes, offset);
                default: return null;
            }
        }

        /// <summary>
        /// Returns a fresh, empty info object that is unrelated to the loaded image.
        /// </summary>
        public M580BinarySectionInfo GetSectionInfo()
        {
            return new M580BinarySectionInfo();
        }

        /// <summary>
        /// Returns the live dictionary, so changes made by a caller affect this parser's lookups.
        /// </summary>
        public Dictionary<string, Mx80BinarySection> GetSections()
        {
            return sectionMap;
        }
    }
}
