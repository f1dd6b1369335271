/*
 * Decodes a service-configuration block: a service count byte, three skipped bytes, then that many
 * variable-length service records. Each record is copied into its own array and wrapped in a
 * ServiceSection, which is added to Services. Each record's length is computed from its own third
 * byte before the record is copied, so the records must be packed back to back.
 */
using System;
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;
using BinManagerShared;

namespace BinManager.IPCLNG.BinarySections {
	public class ServiceConfigSection : Mx80BinarySection {

		byte byNumberOfServices;
		[ReservedArea]
		byte[] Reserved = new byte[3];
		[DecodeAsSubSection]
		BinaryList<ServiceSection> Services = new BinaryList<ServiceSection>();


		public ServiceConfigSection(byte[] data, ulong offset)
			: base(data, offset) {
			this.BinSectionName = "ST_SERCONFIG";
		}

		public override void Decode(byte[] data) {
			ushort index = 0;
			
			byNumberOfServices = data[index++];
			index+=3;
			// Everything after the 4-byte header is service data; Services.Size is set to that
			// whole length, not to the sum of the record sizes.
			byte[] servicesData=new byte[data.Length-4];
            Array.Copy(data, index, servicesData, 0, servicesData.Length);
            this.Services.Size = (ushort)servicesData.Length;
			// From here index walks servicesData, not data.
			index = 0;
			for (byte i = 0; i < byNumberOfServices; i++)  {
				ushort serviceSectionLength = GetNextServiceSectionSize(servicesData, index);
				byte[] singleService = new byte[serviceSectionLength];
                Array.Copy(servicesData, index, singleService, 0, singleService.Length);
               
                ServiceSection serviceSection = new ServiceSection(singleService, (ulong)(i * singleService.Length)) {  
						BinSectionName = "Service - " + i};

                index += serviceSectionLength;
                Services.Add(serviceSection);
			}
		}

        private ushort GetNextServiceSectionSize(byte[] serviceData, int offset)
        {
            
                // Size is an 8-byte header plus 16 bytes per address, with the address count at
                // byte 2; for example, 3 addresses give 3*16+8 = 56.
                return (ushort)((serviceData[offset+2] * ((16))+8));
           

        }
	}
}
