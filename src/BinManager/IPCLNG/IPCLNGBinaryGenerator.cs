/*
 * Turns a Configuration object model into one flat byte image for an IPCL_NG device. The image has
 * three parts: a fixed 56-byte header, then one 28-byte section-table entry per emitted section,
 * then the section bodies joined end to end. GenerateBinaryFromObjectModel calls a fixed sequence
 * of per-section generators. All of them except the module generator return early when their
 * section is disabled. Each generator that proceeds builds its body in a local list, registers it
 * through UpdateSectionTable, then appends it to the shared body list. UpdateSectionTable bumps
 * the section counter inside the header and appends the table entry to fixedData, so the header
 * must already be there before any generator runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;

using BinManager.IPCLNG.EtherNetIPScannerBrick;
using BinManager.IPCLNG.Generic;
using BinManager.IPCLNG.Module;
using BinManager.Helpers;
using BinManager.IPCLNG.EthernetIPModels;
using BinManager.IPCLNG.NetworkBrick;
using System.Runtime.InteropServices;
using BinManager.IPCLNG.CIPSafetyBrick;



namespace BinManager.IPCLNG
{
    /// <summary>
    /// The only state kept between method calls is fixedData, which each call to
    /// GenerateBinaryFromObjectModel replaces. While one image is being built, the generators pass
    /// the body list around and UpdateSectionTable writes the header and table through the field.
    /// Values written with BitConverter follow the host's byte order, and fixed-width text fields
    /// are ASCII padded with zero bytes.
    /// </summary>
    public class IPCLNGBinaryGenerator
    {

        /// <summary>
        /// Holds the header followed by the section table as it grows. UpdateSectionTable patches
        /// the section count at byte offsets 20-21 and appends one 28-byte entry per section, so
        /// this list must already contain the 56-byte header when the first section is generated.
        /// </summary>
        private List<byte> fixedData = new List<byte>();


        /// <summary>
        /// This method will generate IPCLNG binary from object model retrived from XML
        /// </summary>
        /// <returns>IPCLNG configuraton</returns>
        public byte[] GenerateBinaryFromObjectModel(Configuration configurationModel)
        {

            // Section bodies are collected apart from the header and table. This lets each table
            // entry record its body's offset as the current length of this list. That offset is
            // therefore relative to the start of the body area, not to the start of the returned
            // array.
            List<byte> dynamicdata = new List<byte>();

            // Replaced on every call so that a second call on the same instance starts from an
            // empty image. Without this, a second header and another set of table entries would be
            // appended after the first, and the section count would be read from the old header.
            fixedData = new List<byte>();

            //Add Header Data
            fixedData.AddRange(this.GenerateHeader(configurationModel));

            //Add Optional Header data
            fixedData.AddRange(this.GenerateOptionalHeader());

            //Add Module Data
            this.GenerateModuleData(configurationModel.Module, dynamicdata);

            //Add Ethernet Port Configuration Data
            this.GenerateGeneralNetworkData(configurationModel.GeneralNetwork, dynamicdata);

            //Add Switch Data
            this.GenerateSwitchData(configurationModel.Switch, dynamicdata);

            //Add Layer 2 High Availabilitiy Data
            this.GenerateL2HighAvailablityData(configurationModel.Layer2Config, dynamicdata);

            //Add RSTP Data
            this.GenerateRSTPConfigData(configurationModel.RSTP, dynamicdata);

            //Add PRP Data
            this.GeneratePRPConfigData(configurationModel.PRP, dynamicdata);

            //Add Router Data
            this.GenerateRouterData(configurationModel, dynamicdata);

            //Add SNTP Data
            this.GenerateSNTPData(configurationModel.SNTP, dynamicdata);

            //Add PTP Data
            this.GeneratePTPData(configurationModel.PTP, dynamicdata);

            //Add SMTP Data
            this.GenerateSmtpData(configurationModel.SMTP, dynamicdata);

            //Add QOS Data
            this.GenerateQOSData(configurationModel.QOS, dynamicdata);

            //Add SNMP Data
            this.GenerateSNMPData(configurationModel.SNMP, dynamicdata);

            //Add Address Server Data
            this.GenerateAddressServerData(configurationModel.AddressServer, dynamicdata);

            //Add Service Port Configuration Data
            this.GenerateServicePortData(configurationModel.ServicePort, dynamicdata);

            //Add Global Data
            this.GenerateGlobalData(configurationModel.GlobalData, dynamicdata);

            //Add Ethernet Backplane Data
            this.GenerateEthBackplaneData(configurationModel.EthernetBackplane, dynamicdata);

            //Add Security Level Data
            this.GenerateSecurityData(configurationModel.Security, dynamicdata);

            //Add Access Control List Data
            this.GenerateAccessControlData(configurationModel.AccessControlList, dynamicdata);

            //Add Ethernet Common Scanner Data
            this.GenerateEthCommonScannerData(configurationModel, dynamicdata);

            //Add Modubus TCP Data
            this.GenerateModbusScannerData(configurationModel, dynamicdata);

            //Add Ethernet IP Scanner Data
            this.GenerateEIPScannerData(configurationModel.EthernetIP, dynamicdata);

            //Add Object List Data
            this.GenerateObjectListData(configurationModel.ObjectList, dynamicdata);

            //Add SysLog Data
            this.GenerateSysLogData(configurationModel.SysLog, dynamicdata);

            //Add IpSec Data
            this.GenerateIPSecData(configurationModel.IPSec, dynamicdata);

            //Add DNS Client Data
            this.GenerateDNSClientData(configurationModel.DNSClient, dynamicdata);

            //Add FDR Client Data
            this.GenerateFDRClientData(configurationModel.FDRClient, dynamicdata);

            //Add Network Configuration Data
            this.GenerateNetworkConfigData(configurationModel.NetworkConfig, dynamicdata);

            //Add Service Configuration Data
            this.GenerateServiceConfigData(configurationModel.ServiceConfig, dynamicdata);

            //Add Modbus Server Data
            this.GenerateModbusServerData(configurationModel.ModbusServer, dynamicdata);

            //Add IP Table Data
            this.GenerateIPTableData(configurationModel.IPTable, dynamicdata);

            //Add VLAN Table Data
            this.GenerateVLANData(configurationModel.VLAN, dynamicdata);

            //Add CIP Safety Data
            this.GenerateCIPSafetyData(configurationModel.CIPSafety, dynamicdata);

            // Bodies are placed after the whole table. The final layout is the 56-byte header, N
            // entries of 28 bytes in generation order, then the bodies in that same order.
            // Example: three emitted sections of 20, 30 and 40 bytes get offsets 0, 20 and 50, and
            // the result is 56 + 84 + 90 = 230 bytes.
            fixedData.AddRange(dynamicdata);

            // ToArray copies the list, so the returned array is unaffected when the next call
            // resets fixedData.
            return fixedData.ToArray();
        }

        /// <summary>
        /// Builds the 56-byte file header. Byte offsets: 0-3 signature, 4 major version, 5 minor
        /// version, 6-13 a reserved word and its complement, 14 device type, 15 reserved, 16-19
        /// size, 20-21 section count, 22-23 table size, 24-27 CRC, 28-55 related versions. Of these
        /// fields, this class later changes only the section count, through UpdateSectionTable.
        /// </summary>
        private IEnumerable<byte> GenerateHeader(Configuration configuration)
        {
            List<byte> headerdata = new List<byte>();

            //Signature
            headerdata.AddRange(System.Text.Encoding.ASCII.GetBytes("BFIX"));

            //Configuration Version number - Major
            headerdata.Add(BinaryHelper.GetIntergerPart(configuration.version));

            //Configuration Version number - Minor
            headerdata.Add(BinaryHelper.GetFractionPart(configuration.version));

            //Reserved
            headerdata.AddRange(BitConverter.GetBytes((UInt32)0));

            //Complement of Reserved
            headerdata.AddRange(BitConverter.GetBytes((UInt32)0));

            //Required Private FTP ID
            headerdata.Add((byte)DeviceTypes.IPCL_NG);

            //Reserved
            headerdata.Add(0);

            //Size of this section
            headerdata.AddRange(System.BitConverter.GetBytes((UInt32)0));

            //Number of sections in section table
            headerdata.AddRange(BitConverter.GetBytes((UInt16)0));

            //Size of the section table
            headerdata.AddRange(BitConverter.GetBytes((UInt16)0));

            //CRC of 'CH'
            headerdata.AddRange(BitConverter.GetBytes((UInt32)0));

            //Related Config Versions
            headerdata.AddRange(new Byte[28]);


            return headerdata;
        }

        /// <summary>
        /// Returns an empty sequence, so the optional header adds no bytes and the section table
        /// starts directly at offset 56.
        /// </summary>
        private IEnumerable<byte> GenerateOptionalHeader()
        {
            List<byte> optionalheader = new List<byte>();

            return optionalheader;
        }

        /// <summary>
        /// Unlike every other generator, this one has no enabled check. The module section is
        /// always emitted and always gets a table entry, and that entry's enabled bit reflects
        /// module.enabled, so it can be 0. The body is a map-count byte, a settings word, a pad
        /// byte, one record per memory map, and 8 trailing zero bytes.
        /// </summary>
        private void GenerateModuleData(Module.Module module, List<byte> binData)
        {
            List<byte> moduleData = new List<byte>();

            // The count is cast to a byte, so values above 255 wrap. The loop below still writes
            // every map regardless.
            moduleData.Add((byte)module.MemorySettings.MemoryMap.Count);

            // cpuStopMode supplies the base value and bit 1 is ORed with the explicit-reset flag.
            // Example: cpuStopMode 1 with explicit reset allowed gives 0x0003, written as 03 00 on
            // a little-endian host. A cpuStopMode that already has bit 1 set keeps it set even
            // when reset is not allowed.
            UInt16 wSettings = module.ModuleSettings.cpuStopMode;

            UInt16 wTemp = 0;
            wTemp = (UInt16) (module.ModuleSettings.allowExplicitReset ? 1 : 0);  //1 - Explicit Reset allowed
            wSettings |= (UInt16) (wTemp << 1);

            moduleData.AddRange(BitConverter.GetBytes(wSettings));
            // The pad byte brings the prefix to 4 bytes (1 count + 2 settings + 1 pad) before the
            // map records begin.
            moduleData.Add((byte)0); // padding

            // Each record holds six fields in this order: status, control, in, out, reserved in,
            // reserved out. Four zero bytes follow. Field widths follow the model property types,
            // because BitConverter picks its overload from them.
            foreach (MemoryMap memorymap in module.MemorySettings.MemoryMap)
            {
                moduleData.AddRange(BitConverter.GetBytes(memorymap.addressStatus));
                moduleData.AddRange(BitConverter.GetBytes(memorymap.addressControl));
                moduleData.AddRange(BitConverter.GetBytes(memorymap.addressIn));
                moduleData.AddRange(BitConverter.GetBytes(memorymap.addressOut));
                moduleData.AddRange(BitConverter.GetBytes(memorymap.reservedIn));
                moduleData.AddRange(BitConverter.GetBytes(memorymap.reservedOut));
                moduleData.AddRange(new byte[4]);
            }

            // These eight trailing zero bytes are part of the body and are counted in the size
            // recorded in the table.
            moduleData.AddRange(new byte[8]);

            //Update Section table
            this.UpdateSectionTable(module.id, module.name, module.version, module.enabled, (UInt16)moduleData.Count, true, binData);

            // The table entry is written before the body is appended. That way binData.Count, read
            // inside UpdateSectionTable, equals this body's starting offset. Swapping these two
            // steps would make each entry point just past its own body. Every generator below
            // follows the same order.
            binData.AddRange(moduleData);
        }


        /// <summary>
        /// When enabled, writes frame type, configuration type and a 20-byte device name. Then come
        /// seven addresses in this order: IP A, IP B, mask A/B, gateway, IP C, IP D, mask C/D. The
        /// body ends with 14 padding bytes.
        /// </summary>
        private void GenerateGeneralNetworkData(GeneralNetwork.GeneralNetwork generalNetwork, List<byte> binData)
        {
            if (!generalNetwork.enabled)
                return;

            List<byte> generalNetworkData = new List<byte>();

            generalNetworkData.Add(generalNetwork.GeneralNetworkSettings.ethernetFrameType);
            generalNetworkData.Add(generalNetwork.GeneralNetworkSettings.configurationType);

            byte[] devicename = new byte[20];
            // A null device name is replaced by an empty string on the model object itself, so the
            // caller's configuration is changed as a side effect. The field then becomes 20 zero
            // bytes.
            if (generalNetwork.GeneralNetworkSettings.deviceName == null)
                generalNetwork.GeneralNetworkSettings.deviceName = string.Empty;
            // ASCII encoding turns any non-ASCII character into '?'. A name longer than 20
            // characters makes the copy throw ArgumentException, because the destination is fixed
            // at 20 bytes. Shorter names are padded with zeros.
            Encoding.ASCII.GetBytes(generalNetwork.GeneralNetworkSettings.deviceName).CopyTo(devicename);
            generalNetworkData.AddRange(devicename);

            generalNetworkData.AddRange(BinaryHelper.GetBytesFromIPAddress(generalNetwork.GeneralNetworkSettings.ipAddressA));
            generalNetworkData.AddRange(BinaryHelper.GetBytesFromIPAddress(generalNetwork.GeneralNetworkSettings.ipAddressB));
            generalNetworkData.AddRange(BinaryHelper.GetBytesFromIPAddress(generalNetwork.GeneralNetworkSettings.subnetMaskAB));
            generalNetworkData.AddRange(BinaryHelper.GetBytesFromIPAddress(generalNetwork.GeneralNetworkSettings.gatewayAddress));
            generalNetworkData.AddRange(BinaryHelper.GetBytesFromIPAddress(generalNetwork.GeneralNetworkSettings.ipAddressC));
            generalNetworkData.AddRange(BinaryHelper.GetBytesFromIPAddress(generalNetwork.GeneralNetworkSettings.ipAddressD));
            generalNetworkData.AddRange(BinaryHelper.GetBytesFromIPAddress(generalNetwork.GeneralNetworkSettings.subnetMaskCD));
            
            //Padding bytes
            generalNetworkData.AddRange(new byte[14]);
            
            //Update Section table
            this.UpdateSectionTable(generalNetwork.id, generalNetwork.name, generalNetwork.version, generalNetwork.enabled, (UInt16)generalNetworkData.Count, false, binData);

            binData.AddRange(generalNetworkData);
        }

        /// <summary>
        /// Switch body: a version byte, 3 reserved bytes, a port-count byte, a 4-byte record per
        /// port, and 15 trailing zero bytes. Example: two ports give 1 + 3 + 1 + 8 + 15 = 28 bytes.
        /// </summary>
        private void GenerateSwitchData(Switch switchData, List<byte> binData)
        {
            if (!switchData.enabled)
                return;

            List<byte> switchSettings = new List<byte>();

            UInt16 SwitchTableVer = 1;
            // Only index 0 of the host-order bytes is kept, so the version field is one byte wide.
            // On a little-endian host that byte is 1.
            switchSettings.Add(BitConverter.GetBytes(SwitchTableVer)[0]);

            switchSettings.AddRange(new byte[3]);

            // The count is narrowed to Int16 and then only index 0 is kept. On a little-endian
            // host the field holds the port count modulo 256.
            switchSettings.Add(BitConverter.GetBytes((Int16)switchData.Ports.Count)[0]);           

            foreach (Port sw in switchData.Ports)
            {
                byte enable = sw.enable ? (byte)1 : (byte)0;
                switchSettings.Add(enable);

                // The eight capability flags occupy bits 0-7, so writing only the low byte of the
                // 32-bit mask loses nothing. Example: 100 Mbit/s plus full duplex sets bits 1 and
                // 4, giving 0x12. Auto speed/duplex plus auto MDIX gives 0x88.
                UInt32 dwStatusMask = 0;

                dwStatusMask |= sw.speed10mbps ? (UInt32)1 : 0;
                dwStatusMask |= sw.speed100mbps ? (UInt32)1 << 1 : 0;
                dwStatusMask |= sw.speed1gbps ? (UInt32)1 << 2 : 0;
                dwStatusMask |= sw.autoSpeedDuplex ? (UInt32)1 << 3 : 0;
                dwStatusMask |= sw.fullDuplex ? (UInt32)1 << 4 : 0;
                dwStatusMask |= sw.autoDuplex ? (UInt32)1 << 5 : 0; 
                dwStatusMask |= sw.mdix ? (UInt32)1 << 6 : 0;
                dwStatusMask |= sw.autoMDIX ? (UInt32)1 << 7 : 0;
                
                switchSettings.Add(BitConverter.GetBytes(dwStatusMask)[0]);
                // Physical then logical port number, one byte each, complete the 4-byte port
                // record started by the enable byte and the mask byte.
                switchSettings.Add(sw.physicalPortNumber);
                switchSettings.Add(sw.logicalPortNumber);
            }

            // Fifteen trailing zero bytes end the switch body and are included in its recorded
            // size.
            switchSettings.AddRange(new byte[15]);

            //Update Section table
            this.UpdateSectionTable(switchData.id, switchData.name, switchData.version, switchData.enabled, (UInt16)(switchSettings.Count), true, binData);

            binData.AddRange(switchSettings);

        }

        /// <summary>
        /// The Layer 2 body is a 4-byte flag word followed by 16 zero bytes, 20 bytes in total. Bit
        /// 0 is RSTP, bit 1 is PRP and bit 2 is HSR. Example: RSTP and HSR enabled gives
        /// 0x00000005, written as 05 00 00 00 on a little-endian host.
        /// </summary>
        private void GenerateL2HighAvailablityData(Layer2Config layer2Config, List<byte> binData)
        {
            if (!layer2Config.enabled)
                return;

            List<byte> l2HaSettings = new List<byte>();
            UInt32 dwSettings = 0;

            dwSettings |= layer2Config.Layer2Settings.rstpEnabled ? (UInt32)1 : 0;
            dwSettings |= layer2Config.Layer2Settings.prpEnabled ? (UInt32)1 << 1 : 0;
            dwSettings |= layer2Config.Layer2Settings.hsrNetworkEnabled ? (UInt32)1 << 2 : 0;

            l2HaSettings.AddRange(BitConverter.GetBytes(dwSettings));

            l2HaSettings.AddRange(new byte[16]);

            //Update Section table
            this.UpdateSectionTable(layer2Config.id, layer2Config.name, layer2Config.version, layer2Config.enabled, (UInt16)l2HaSettings.Count, false, binData);

            binData.AddRange(l2HaSettings);
        }

        /// <summary>
        /// RSTP body: an instance count, then for each instance its ID, an enable word, six bridge
        /// parameters, a port count with 4 reserved bytes and one record per port. It ends with 16
        /// trailing zero bytes.
        /// </summary>
        private void GenerateRSTPConfigData(RSTP rstp, List<byte> binData)
        {
            if (!rstp.enabled)
                return;

            List<byte> RSTPConfigData = new List<byte>();

            // Count is an int, so this field is 4 bytes wide. Most other sections use 1- or 2-byte
            // counts.
            RSTPConfigData.AddRange(BitConverter.GetBytes(rstp.RSTPInstances.Count));
            
            foreach (var instance in rstp.RSTPInstances)
            { 
                RSTPConfigData.AddRange(BitConverter.GetBytes(instance.id));   //RSTP instance ID, 0 - Common RSTP instance ID, 1 - Inner RSTP Instance ID
                // Disabled instances are still written in full. Only this 16-bit word differs: 127
                // for enabled and 126 for disabled.
                UInt16 RSTPEnableStatus = instance.enabled ? (UInt16)127 : (UInt16)126;
                RSTPConfigData.AddRange(BitConverter.GetBytes(RSTPEnableStatus));
                // The six bridge parameters are written in the order force version, forward delay,
                // max age, transmit hold count, priority and hello time. Each uses the width of
                // its model value type.
                RSTPConfigData.AddRange(BitConverter.GetBytes(instance.RSTPSettings.BridgeForceVersion.value));
                RSTPConfigData.AddRange(BitConverter.GetBytes(instance.RSTPSettings.BridgeForwardDelay.value));
                RSTPConfigData.AddRange(BitConverter.GetBytes(instance.RSTPSettings.BridgeMaxAge.value));
                RSTPConfigData.AddRange(BitConverter.GetBytes(instance.RSTPSettings.BridgeTransmitHoldCount.value));
                RSTPConfigData.AddRange(BitConverter.GetBytes(instance.RSTPSettings.BridgeIdentifierPriority.value));
                RSTPConfigData.AddRange(BitConverter.GetBytes(instance.RSTPSettings.BridgeHelloTime.value));

                // The per-instance port count comes from RSTPPorts.Count, while the loop writes
                // the entries of RSTPPorts.RSTPPort. The width of the count follows the Count
                // property's type.
                RSTPConfigData.AddRange(BitConverter.GetBytes(instance.RSTPPorts.Count));
                RSTPConfigData.AddRange(new byte[4]);

                foreach (var port in instance.RSTPPorts.RSTPPort)
                {
                    // Each port record is index, logical port number, path cost and priority,
                    // followed by 4 zero bytes.
                    RSTPConfigData.AddRange(BitConverter.GetBytes(port.index));
                    RSTPConfigData.AddRange(BitConverter.GetBytes(port.logicalPortNumber));
                    RSTPConfigData.AddRange(BitConverter.GetBytes(port.pathCost));
                    RSTPConfigData.AddRange(BitConverter.GetBytes(port.identifierPriority));

                    RSTPConfigData.AddRange(new byte[4]);
                }
            }

            RSTPConfigData.AddRange(new byte[16]);

            //Update Section table
            this.UpdateSectionTable(rstp.id, rstp.name, rstp.version, rstp.enabled, (UInt16)RSTPConfigData.Count, true, binData);

            binData.AddRange(RSTPConfigData);
        }
        
        /// <summary>
        /// The PRP body is 64 zero bytes. Only the model's enabled flag, id, name and version are
        /// used, and those only for the table entry.
        /// </summary>
        private void GeneratePRPConfigData(PRP prp, List<byte> binData)
        {
            if (!prp.enabled)
                return;

            List<byte> PRPConfigData = new List<byte>();

            PRPConfigData.AddRange(new byte[64]);

            //Update Section table
            this.UpdateSectionTable(prp.id, prp.name, prp.version, prp.enabled, (UInt16)PRPConfigData.Count, true, binData);

            binData.AddRange(PRPConfigData);
        }

        /// <summary>
        /// Receives the whole Configuration but reads only Router. It writes the control network's
        /// gateway, then six addresses each for the control, device and extended networks in the
        /// order IP A, IP B, mask A/B, IP C, IP D, mask C/D. Twelve zero bytes follow.
        /// </summary>
        private void GenerateRouterData(Configuration configuration, List<byte> binData)
        {
            if (!configuration.Router.enabled)
                return;

            List<byte> routerData = new List<byte>();

            Router router = configuration.Router;

            routerData.AddRange(BinaryHelper.GetBytesFromIPAddress(router.ControlNetwork.gateway));

            routerData.AddRange(BinaryHelper.GetBytesFromIPAddress(router.ControlNetwork.ipAddressA));
            routerData.AddRange(BinaryHelper.GetBytesFromIPAddress(router.ControlNetwork.ipAddressB));
            routerData.AddRange(BinaryHelper.GetBytesFromIPAddress(router.ControlNetwork.subnetMaskAB));
            routerData.AddRange(BinaryHelper.GetBytesFromIPAddress(router.ControlNetwork.ipAddressC));
            routerData.AddRange(BinaryHelper.GetBytesFromIPAddress(router.ControlNetwork.ipAddressD));
            routerData.AddRange(BinaryHelper.GetBytesFromIPAddress(router.ControlNetwork.subnetMaskCD));

            // The device and extended networks have no gateway entry. Their six-address blocks
            // follow the control block directly.
            routerData.AddRange(BinaryHelper.GetBytesFromIPAddress(router.DeviceNetwork.ipAddressA));
            routerData.AddRange(BinaryHelper.GetBytesFromIPAddress(router.DeviceNetwork.ipAddressB));
            routerData.AddRange(BinaryHelper.GetBytesFromIPAddress(router.DeviceNetwork.subnetMaskAB));
            routerData.AddRange(BinaryHelper.GetBytesFromIPAddress(router.DeviceNetwork.ipAddressC));
            routerData.AddRange(BinaryHelper.GetBytesFromIPAddress(router.DeviceNetwork.ipAddressD));
            routerData.AddRange(BinaryHelper.GetBytesFromIPAddress(router.DeviceNetwork.subnetMaskCD));

            routerData.AddRange(BinaryHelper.GetBytesFromIPAddress(router.ExtendedNetwork.ipAddressA));
            routerData.AddRange(BinaryHelper.GetBytesFromIPAddress(router.ExtendedNetwork.ipAddressB));
            routerData.AddRange(BinaryHelper.GetBytesFromIPAddress(router.ExtendedNetwork.subnetMaskAB));
            routerData.AddRange(BinaryHelper.GetBytesFromIPAddress(router.ExtendedNetwork.ipAddressC));
            routerData.AddRange(BinaryHelper.GetBytesFromIPAddress(router.ExtendedNetwork.ipAddressD));
            routerData.AddRange(BinaryHelper.GetBytesFromIPAddress(router.ExtendedNetwork.subnetMaskCD));

            routerData.AddRange(new byte[12]);

            //Update Section table
            this.UpdateSectionTable(router.id, router.name, router.version, router.enabled, (UInt16)routerData.Count, false, binData);

            binData.AddRange(routerData);
        }

        /// <summary>
        /// SNTP body: two server addresses, a polling-period byte, a CPU-time flag byte, time-zone
        /// index and offset, daylight-saving start and end blocks, and 15 trailing zero bytes.
        /// </summary>
        private void GenerateSNTPData(SNTP sntp, List<byte> binData)
        {
            if (!sntp.enabled)
                return;

            List<byte> sntpdata = new List<byte>();

            sntpdata.AddRange(BinaryHelper.GetBytesFromIPAddress(sntp.SNTPSettings.primaryServer));
            sntpdata.AddRange(BinaryHelper.GetBytesFromIPAddress(sntp.SNTPSettings.secondaryServer));
            sntpdata.Add(sntp.SNTPSettings.pollingPeriod);
            // updateCPUTime becomes 1 when set and 0 otherwise.
            sntpdata.Add(sntp.SNTPSettings.updateCPUTime ? (byte)1 : (byte)0);

            sntpdata.AddRange(BitConverter.GetBytes(sntp.TimeZone.index));
            sntpdata.AddRange(BitConverter.GetBytes(sntp.TimeZone.offset));

            sntpdata.Add(sntp.DayLightSaving.bias);
            sntpdata.Add(sntp.DayLightSaving.startMonth);
            // The start date packs the occurrence into the high nibble and the week number into
            // the low nibble. Example: occurrence 2 with week number 3 gives 0x23. Both values
            // must fit in 4 bits, because the shifted value is narrowed to a byte and the week
            // number is ORed in without a mask.
            byte dststartdate = (byte)(sntp.DayLightSaving.startDateOccurrence << 4);
            dststartdate |= sntp.DayLightSaving.startDateWeekNo;
            sntpdata.Add(dststartdate);
            // Start time is written in the width of its model type, right after the packed date
            // byte.
            sntpdata.AddRange(BitConverter.GetBytes(sntp.DayLightSaving.startTime));

            sntpdata.Add(sntp.DayLightSaving.endMonth);
            // The end date uses the same nibble packing. Occurrence 1 with week number 0 gives
            // 0x10.
            byte dstenddate = (byte)(sntp.DayLightSaving.endDateOccurrence << 4);
            dstenddate |= sntp.DayLightSaving.endDateWeekNo;
            sntpdata.Add(dstenddate);
            sntpdata.AddRange(BitConverter.GetBytes(sntp.DayLightSaving.endTime));

            sntpdata.AddRange(new byte[15]);

            //Update Section table
            this.UpdateSectionTable(sntp.id, sntp.name, sntp.version, sntp.enabled, (UInt16)sntpdata.Count, false, binData);

            binData.AddRange(sntpdata);
        }

        /// <summary>
        /// The PTP body is 15 zero bytes. The PTP model contributes only its table-entry fields.
        /// </summary>
        private void GeneratePTPData(PTP ptp, List<byte> binData)
        {
            if (!ptp.enabled)
                return;

            List<byte> ptpdata = new List<byte>();

            ptpdata.AddRange(new byte[15]);

            //Update Section table
            this.UpdateSectionTable(ptp.id, ptp.name, ptp.version, ptp.enabled, (UInt16)ptpdata.Count, false, binData);

            binData.AddRange(ptpdata);
        }

        /// <summary>
        /// SMTP body: relay address, port, a 16-bit authentication word, 68-byte user and password
        /// fields, and a header-count byte. Next is one 232-byte record per mail header (64 sender
        /// + 128 receivers + 32 subject + 8 reserved). It ends with 15 zero bytes.
        /// </summary>
        private void GenerateSmtpData(SMTP smtp, List<byte> binData)
        {
            if (!smtp.enabled)
                return;

            List<byte> smtpdata = new List<byte>();

            // Relay Mail IP address
            smtpdata.AddRange(BinaryHelper.GetBytesFromIPAddress(smtp.SMTPSettings.ipAddress));

            // Port Number
            smtpdata.AddRange(BitConverter.GetBytes(smtp.SMTPSettings.portNumber));

            // Authentication Login Required
            UInt16 wTemp = (UInt16)(smtp.SMTPSettings.authenticationRequired ? 1 : 0);
            // The flag is widened to a 16-bit word holding 1 when login is required and 0
            // otherwise.
            smtpdata.AddRange(BitConverter.GetBytes(wTemp));

            //User ID
            byte[] userID = new byte[68];
            // User name and password get no null substitution here, unlike the general network
            // device name, so a null value throws inside GetBytes. Values longer than 68 ASCII
            // bytes throw on the copy.
            Encoding.ASCII.GetBytes(smtp.SMTPSettings.userName).CopyTo(userID);
            smtpdata.AddRange(userID);

            //password
            byte[] password = new byte[68];
            Encoding.ASCII.GetBytes(smtp.SMTPSettings.password).CopyTo(password);
            smtpdata.AddRange(password);

            // The count is read from MailHeaders.Count and narrowed to a byte. The loop writes
            // every entry of MailHeaders.Header.
            smtpdata.Add((byte)smtp.SMTPSettings.MailHeaders.Count);

            foreach (var header in smtp.SMTPSettings.MailHeaders.Header)
            {
                // Sender, receiver list and subject are cut to no length. A value over 64, 128 or
                // 32 bytes respectively makes the copy throw. Shorter values are zero padded.
                byte[] senderaddress = new byte[64];
                Encoding.ASCII.GetBytes(header.senderMailAddress).CopyTo(senderaddress);
                smtpdata.AddRange(senderaddress);

                byte[] receiveraddress = new byte[128];
                Encoding.ASCII.GetBytes(header.receiversMailAddress).CopyTo(receiveraddress);
                smtpdata.AddRange(receiveraddress);

                byte[] subject = new byte[32];
                Encoding.ASCII.GetBytes(header.subject).CopyTo(subject);
                smtpdata.AddRange(subject);

                smtpdata.AddRange(new byte[8]);
            }

            //Reserved
            smtpdata.AddRange(new byte[15]);

            //Update Section table
            this.UpdateSectionTable(smtp.id, smtp.name, smtp.version, smtp.enabled, (UInt16)smtpdata.Count, true, binData);

            binData.AddRange(smtpdata);
        }

        /// <summary>
        /// QOS body: a setting-count byte, then one record per setting, then 7 trailing zero bytes.
        /// Each record holds enabled and network-ID bytes, a 32-bit validity mask, a DSCP control
        /// byte, a tag flag, the VLAN type, 20 value bytes and 6 reserved bytes.
        /// </summary>
        private void GenerateQOSData(QOS qos, List<byte> binData)
        {
            if (!qos.enabled)
                return;

            List<byte> qosdata = new List<byte>();

            // The count is narrowed to a byte, so more than 255 settings wrap the count while
            // every record is still written.
            qosdata.Add((byte)qos.QOSSettings.Count);

            foreach (var qossetting in qos.QOSSettings)
            {
                UInt32 qosettingcontainer = 0;
                UInt32 qosettingtype = 0;

                qosdata.Add(qossetting.enabled ? (byte)1 : (byte)0);
                qosdata.Add(qossetting.networkId);

                // Bit 0 comes from the section-level qos.enabled, not from the individual setting.
                // The method has already returned when that flag is false, so bit 0 is set in
                // every record written.
                qosettingtype = qos.enabled ? (UInt32)1 : 0 ; //bit0 - QOSENABLED
                qosettingcontainer |= qosettingtype; 
                
                // Bits 1 to 22 copy the valid flag of each item whose value is written later in
                // the record. Example: only DSCP control and PTP event priority valid, plus the
                // always-set bit 0, gives bits 0, 1 and 3, that is 0x0000000B.
                qosettingtype = qossetting.DSCPQOSControl.valid ? (UInt32)1 << 1 : 0 ; //bit1 - DSCPQOSCONTROLVALID
                qosettingcontainer |= qosettingtype; 
                
                qosettingtype = qossetting.Tag8021Q.valid ? (UInt32)1 << 2 : 0; //bit2 - VLANTAGVALID
                qosettingcontainer |= qosettingtype;
                
                qosettingtype = qossetting.PTPEvent.Priority.valid ? (UInt32)1 << 3 : 0; //bit3 - PTPEVENT
                qosettingcontainer |= qosettingtype;

                qosettingtype = qossetting.PTPGeneral.Priority.valid ? (UInt32)1 << 4 : 0; //bit4 - PTPGENERAL
                qosettingcontainer |= qosettingtype;

                qosettingtype = qossetting.CIPUrgent.DSCPPriority.valid ? (UInt32)1 << 5 : 0; //bit5 - ASYNCTYPE
                qosettingcontainer |= qosettingtype;

                qosettingtype = qossetting.CIPScheduled.DSCPPriority.valid ? (UInt32)1 << 6 : 0; //bit6 - SYNCTYPE
                qosettingcontainer |= qosettingtype;

                qosettingtype = qossetting.CIPHigh.DSCPPriority.valid ? (UInt32)1 << 7 : 0; //bit7 - BACKGROUNDASYNC
                qosettingcontainer |= qosettingtype;

                qosettingtype = qossetting.CIPLow.DSCPPriority.valid ? (UInt32)1 << 8 : 0; //bit8 - FRAGMENTATION
                qosettingcontainer |= qosettingtype;

                qosettingtype = qossetting.CIPExplicit.DSCPPriority.valid ? (UInt32)1 << 9 : 0; //bit9 - APPSIDECONN
                qosettingcontainer |= qosettingtype;

                qosettingtype = qossetting.PTPEvent.Queue.valid ? (UInt32)1 << 10 : 0; //bit10 - PTPEVENTQUEUEVALID
                qosettingcontainer |= qosettingtype;

                qosettingtype = qossetting.PTPGeneral.Queue.valid ? (UInt32)1 << 11 : 0; //bit11 -  PTPGENERALQUEUEVALID
                qosettingcontainer |= qosettingtype;

                qosettingtype = qossetting.CIPUrgent.Queue.valid ? (UInt32)1 << 12 : 0; //bit12 - ASYNCQUEUEVALID
                qosettingcontainer |= qosettingtype;

                qosettingtype = qossetting.CIPScheduled.Queue.valid ? (UInt32)1 << 13 : 0; //bit13 - SYNCQUEUEVALID
                qosettingcontainer |= qosettingtype;

                qosettingtype = qossetting.CIPHigh.Queue.valid ? (UInt32)1 << 14 : 0;  //bit14 - BGQUEUEVALID
                qosettingcontainer |= qosettingtype;

                qosettingtype = qossetting.CIPLow.Queue.valid ? (UInt32)1 << 15 : 0;  //bit15 - FRAGQUEUEVALID
                qosettingcontainer |= qosettingtype;

                qosettingtype = qossetting.CIPExplicit.Queue.valid ? (UInt32)1 << 16 : 0; //bit16 - ACQUEUEVALID
                qosettingcontainer |= qosettingtype;

                qosettingtype = qossetting.ModbusIO.DSCPPriority.valid ? (UInt32)1 << 17 : 0; //bit17 - IOMODBUSPRNVALID
                qosettingcontainer |= qosettingtype;

                qosettingtype = qossetting.ModbusExplicit.DSCPPriority.valid ? (UInt32)1 << 18 : 0; //bit18 - EXPMODBUSPRNVALID
                qosettingcontainer |= qosettingtype;

                qosettingtype = qossetting.NTP.DSCPPriority.valid ? (UInt32)1 << 19 : 0; //bit19 - NTPPRNVALID
                qosettingcontainer |= qosettingtype;

                qosettingtype = qossetting.ModbusIO.Queue.valid ? (UInt32)1 << 20 : 0; //bit20 - IOMODBUSQUEUEVALID
                qosettingcontainer |= qosettingtype;

                qosettingtype = qossetting.ModbusExplicit.Queue.valid ? (UInt32)1 << 21 : 0; //bit21 - EXPMODBUSQUEUEVALID
                qosettingcontainer |= qosettingtype;

                qosettingtype = qossetting.NTP.Queue.valid ? (UInt32)1 << 22 : 0; //bit22 - NTPQUEUEVALID
                qosettingcontainer |= qosettingtype;


                // The mask is written as a full 4-byte word, since bits above 7 are used.
                qosdata.AddRange(BitConverter.GetBytes(qosettingcontainer));

                // The control byte has bit 0 set when DSCP control is enabled, with the source
                // shifted into bit 1 and above. Example: enabled with source 2 gives 0x05. A
                // source needing more than 7 bits would lose its top bits in the byte cast.
                byte qosconsetting = 0;
                byte settingsval = qossetting.DSCPQOSControl.enabled ? (byte)1 : (byte)0;
                qosconsetting |= settingsval;
                settingsval = (byte)(qossetting.DSCPQOSControl.source << 1);
                qosconsetting |= settingsval;
                qosdata.Add(qosconsetting);

                settingsval = qossetting.Tag8021Q.enabled ? (byte)1 : (byte)0;
                qosdata.Add(settingsval);

                // The VLAN type is written in its model width, between the tag flag and the value
                // bytes.
                qosdata.AddRange(BitConverter.GetBytes(qossetting.Vlan.type));
                // The 20 value bytes follow the same item order as mask bits 3 to 22. Mask bit n
                // (n from 3) therefore pairs with value byte n − 2 counted from 1. Example: bit
                // 10, PTP event queue, pairs with the 8th value byte.
                qosdata.Add(qossetting.PTPEvent.Priority.value);
                qosdata.Add(qossetting.PTPGeneral.Priority.value);  
                qosdata.Add(qossetting.CIPUrgent.DSCPPriority.value);
                qosdata.Add(qossetting.CIPScheduled.DSCPPriority.value);
                qosdata.Add(qossetting.CIPHigh.DSCPPriority.value);
                qosdata.Add(qossetting.CIPLow.DSCPPriority.value);
                qosdata.Add(qossetting.CIPExplicit.DSCPPriority.value);
                qosdata.Add(qossetting.PTPEvent.Queue.value);  
                qosdata.Add(qossetting.PTPGeneral.Queue.value);
                qosdata.Add(qossetting.CIPUrgent.Queue.value);
                qosdata.Add(qossetting.CIPScheduled.Queue.value);
                qosdata.Add(qossetting.CIPHigh.Queue.value);
                qosdata.Add(qossetting.CIPLow.Queue.value);
                qosdata.Add(qossetting.CIPExplicit.Queue.value);
                qosdata.Add(qossetting.ModbusIO.DSCPPriority.value);
                qosdata.Add(qossetting.ModbusExplicit.DSCPPriority.value);
                qosdata.Add(qossetting.NTP.DSCPPriority.value);
                qosdata.Add(qossetting.ModbusIO.Queue.value);
                qosdata.Add(qossetting.ModbusExplicit.Queue.value);
                qosdata.Add(qossetting.NTP.Queue.value);
                qosdata.AddRange(new byte[6]);
            }

            // Seven trailing zero bytes end the QOS body.
            qosdata.AddRange(new byte[7]);

            //Update Section table
            this.UpdateSectionTable(qos.id, qos.name, qos.version, qos.enabled, (UInt16)qosdata.Count, true, binData);

            binData.AddRange(qosdata);
        }

        /// <summary>
        /// SNMP body: two manager addresses, three 16-byte community names (set, get, trap),
        /// 32-byte location and contact fields, a 4-byte flag word and 16 zero bytes. Names longer
        /// than their field make the copy throw.
        /// </summary>
        private void GenerateSNMPData(SNMP snmp, List<byte> binData)
        {
            if (!snmp.enabled)
                return;

            List<byte> snmpdata = new List<byte>();

            snmpdata.AddRange(BinaryHelper.GetBytesFromIPAddress(snmp.SNMPSettings.ipAddressManager1));
            snmpdata.AddRange(BinaryHelper.GetBytesFromIPAddress(snmp.SNMPSettings.ipAddressManager2));

            byte[] setcommunityname = new byte[16];
            Encoding.ASCII.GetBytes(snmp.SNMPSettings.CommunityNames.setCommunityName).CopyTo(setcommunityname);
            snmpdata.AddRange(setcommunityname);

            byte[] getcommunityname = new byte[16];
            Encoding.ASCII.GetBytes(snmp.SNMPSettings.CommunityNames.getCommunityName).CopyTo(getcommunityname);
            snmpdata.AddRange(getcommunityname);

            byte[] trapcommunityname = new byte[16];
            Encoding.ASCII.GetBytes(snmp.SNMPSettings.CommunityNames.trapCommunityName).CopyTo(trapcommunityname);
            snmpdata.AddRange(trapcommunityname);

            byte[] syslocation = new byte[32];
            Encoding.ASCII.GetBytes(snmp.SNMPSettings.AgentSettings.sysLocation).CopyTo(syslocation);
            snmpdata.AddRange(syslocation);

            byte[] syscontact = new byte[32];
            Encoding.ASCII.GetBytes(snmp.SNMPSettings.AgentSettings.sysContact).CopyTo(syscontact);
            snmpdata.AddRange(syscontact);

            // Bit 0 is the authentication-failure trap and bit 1 is OID modification. With both
            // set the word is 0x00000003.
            UInt32 snmpsetting = 0;
            UInt32 snmpsettingbit = snmp.SNMPSettings.authenticationFailureTrap ? (UInt32)1 : 0;
            snmpsetting |= snmpsettingbit; 

            snmpsettingbit = snmp.SNMPSettings.AgentSettings.allowOIDModification ? (UInt32)1 << 1 : 0; 
            snmpsetting |= snmpsettingbit;

            snmpdata.AddRange((BitConverter.GetBytes(snmpsetting)));

            snmpdata.AddRange(new byte[16]);

            //Update Section table
            this.UpdateSectionTable(snmp.id, snmp.name, snmp.version, snmp.enabled, (UInt16)snmpdata.Count, false, binData);

            binData.AddRange(snmpdata);
        }

        /// <summary>
        /// Address-server body: a 16-bit flag word and a 16-bit client count, then one record per
        /// client. Each record is a 16-byte identifier, three addresses, a 4-byte flag word and 8
        /// reserved bytes. The body ends with 16 zero bytes.
        /// </summary>
        private void GenerateAddressServerData(AddressServer addressServer, List<byte> binData)
        {
            if (!addressServer.enabled)
                return;

            List<byte> addressserverdata = new List<byte>();

            UInt16 addresssetting = 0;
            UInt16 addresssettingbit = addressServer.AddressServerSettings.enableFDR ? (UInt16)1 : (UInt16)0;
            addresssetting |= addresssettingbit;

            // Bit 1 repeats the section's enabled flag. That flag is always true here, because a
            // disabled section has already returned, so bit 1 is always set. Example: FDR enabled
            // gives 0x0003 and FDR off gives 0x0002.
            addresssettingbit = (UInt16)((addressServer.enabled ? 1 : 0) << 1);
            addresssetting |= addresssettingbit;

            addressserverdata.AddRange(BitConverter.GetBytes(addresssetting));

            // The client count is narrowed to 16 bits. It is taken from the same Client list that
            // the loop walks, so it matches the records written.
            addressserverdata.AddRange(BitConverter.GetBytes((UInt16)addressServer.AddressServerClients.Client.Count));

            foreach (var client in addressServer.AddressServerClients.Client)
            {
                byte[] tempgeneraldata = new byte[16];
                // Identifier type 0 is written as a 6-byte MAC address. Any other type is written
                // as host-name text. Both fill the same 16-byte slot, and unused bytes stay zero.
                if (client.clientIdentifierType == 0)
                {
                    //MAC ID format
                    string[] macaddress = client.clientIdentifier.Split(':');
                    if (macaddress.Length == 1)
                        macaddress = client.clientIdentifier.Split('-');

                    byte[] macBytes = new byte[6];
                    // Each part is parsed as hex into the next of six bytes. Any failure discards
                    // the whole address and leaves six zero bytes. That includes a bad hex digit,
                    // an empty identifier, or more than six parts overflowing the array. Fewer
                    // than six parts leave the remaining bytes zero. Example: "00-1A-2B-3C-4D-5E"
                    // yields 00 1A 2B 3C 4D 5E.
                    try
                    {
                        int temp = 0;
                        foreach (var macAddressPart in macaddress)
                        {
                            macBytes[temp] = byte.Parse(macaddress[temp], System.Globalization.NumberStyles.HexNumber);
                            temp++;
                        }
                    }
                    catch (Exception)
                    {
                        macBytes = new byte[6];
                    }
                    
                    macBytes.CopyTo(tempgeneraldata, 0);
                }
                else
                {
                    //Host name format
                    string hostname = client.clientIdentifier;
                    // ASCII writes one byte per character. Cutting to 15 characters therefore
                    // always leaves the 16th byte of the slot zero. Example: a 20-character name
                    // stores its first 15 characters followed by a zero byte.
                    if(hostname.Length>15) //1 byte is reserved for null character
                        hostname = hostname.Substring(0,15);

                    Encoding.ASCII.GetBytes(hostname).CopyTo(tempgeneraldata, 0);
                }
                addressserverdata.AddRange(tempgeneraldata);

                // The client's address, mask and gateway follow the identifier slot in that order.
                addressserverdata.AddRange(BinaryHelper.GetBytesFromIPAddress(client.ipAddress));
                addressserverdata.AddRange(BinaryHelper.GetBytesFromIPAddress(client.subnetMask));
                addressserverdata.AddRange(BinaryHelper.GetBytesFromIPAddress(client.gatewayAddress));

                UInt32 temp1 = 0;
                // Bit 0 is set when the client is disabled, the inverse of the enabled flag. Bit 1
                // and above carry the identifier type. Example: an enabled host-name client of
                // type 1 gives 0x00000002, and a disabled MAC client gives 0x00000001.
                UInt32 clientsetting = (UInt16)(client.enabled ? 0 : 1);
                temp1 |= clientsetting;
                clientsetting = (UInt16)(client.clientIdentifierType << 1);
                temp1 |= clientsetting;
                addressserverdata.AddRange(BitConverter.GetBytes(temp1));

                addressserverdata.AddRange(new byte[8]);
            }
            // Sixteen zero bytes follow the last client record, and also appear when there are no
            // clients.
            addressserverdata.AddRange(new byte[16]);

            //Update Section table
            this.UpdateSectionTable(addressServer.id, addressServer.name, addressServer.version,addressServer.enabled, (UInt16)addressserverdata.Count, true, binData);

            binData.AddRange(addressserverdata);
        }

        /// <summary>
        /// Service-port body: one configuration byte, one mirror byte and 14 zero bytes, 16 bytes
        /// in total.
        /// </summary>
        private void GenerateServicePortData(ServicePort servicePort, List<byte> binData)
        {
            if (!servicePort.enabled)
                return;

            List<byte> servicedata = new List<byte>();

            byte serviceconfig = 0;
            byte temp = 0;
            // Port mode goes in the high nibble and the service port number in the low nibble,
            // ORed without masks, so each must fit in 4 bits. Example: mode 1 with port 2 gives
            // 0x12.
            temp = servicePort.ServicePortSettings.portMode;
            serviceconfig |= (byte)(temp << 4);
            temp = servicePort.ServicePortSettings.servicePortNumber;
            serviceconfig |= temp;
            servicedata.Add(serviceconfig);

            serviceconfig = 0;
            // Mirror byte bits: 0 is the internal port, 1 to 3 are eth1 to eth3, 4 is the
            // backplane port. Example: mirroring eth1 and the backplane port gives 0x12.
            temp = servicePort.ServicePortSettings.Mirror.internalPort ? (byte)1 : (byte)0;
            serviceconfig |= temp;
            temp = servicePort.ServicePortSettings.Mirror.eth1 ? (byte)1 : (byte)0;
            serviceconfig |= (byte)(temp << 1);
            temp = servicePort.ServicePortSettings.Mirror.eth2 ? (byte)1 : (byte)0;
            serviceconfig |= (byte)(temp << 2);
            temp = servicePort.ServicePortSettings.Mirror.eth3 ? (byte)1 : (byte)0;
            serviceconfig |= (byte)(temp << 3);

            temp = servicePort.ServicePortSettings.Mirror.backplanePort ? (byte)1 : (byte)0;
            serviceconfig |= (byte)(temp << 4);

            servicedata.Add(serviceconfig);

            servicedata.AddRange(new byte[14]);

            //Update Section table
            this.UpdateSectionTable(servicePort.id, servicePort.name, servicePort.version, servicePort.enabled, (UInt16)servicedata.Count, false, binData);

            binData.AddRange(servicedata);
        }
        
        /// <summary>
        /// The global-data body is a single 4-byte value and has no reserved padding.
        /// </summary>
        private void GenerateGlobalData(GlobalData globalData, List<byte> binData)
        {
            if (!globalData.enabled)
                return;

            List<byte> globadataa = new List<byte>();

            UInt32 data = 0;

            // Location is parsed as base-16 text, and Convert accepts an optional 0x prefix in
            // that base. An empty or null location gives 0. Example: "1F" becomes 31, written as
            // 1F 00 00 00 on a little-endian host. Text that is not valid hex makes Convert throw
            // FormatException, and values above 32 bits throw OverflowException.
            if(!string.IsNullOrEmpty(globalData.GlobalDataSettings.location))
                data = System.Convert.ToUInt32(globalData.GlobalDataSettings.location, 16);

            globadataa.AddRange(BitConverter.GetBytes(data));

            //Update Section table
            this.UpdateSectionTable(globalData.id, globalData.name, globalData.version, globalData.enabled, (UInt16)globadataa.Count, true, binData);

            binData.AddRange(globadataa);
        }

        /// <summary>
        /// Backplane body: the configured slot count, 2 reserved bytes, and a 96-byte record per
        /// slot (16-byte chassis ID, 64-byte description, 16 reserved). It ends with 16 zero bytes.
        /// </summary>
        private void GenerateEthBackplaneData(EthernetBackplane ethernetBackplane, List<byte> binData)
        {
            if (!ethernetBackplane.enabled)
                return;
            
            List<byte> ethBackplaneData = new List<byte>();

            // The count field is configuredSlots, not the number of Slot entries written below.
            // The code does not tie the two together, and the count's width follows
            // configuredSlots' type.
            ethBackplaneData.AddRange(BitConverter.GetBytes(ethernetBackplane.BackplaneSettings.configuredSlots));
            ethBackplaneData.AddRange(new byte[2]);

            foreach (var slot in ethernetBackplane.BackplaneSettings.Slot)
            {
                byte[] chassisidTL = new byte[16];
                Encoding.ASCII.GetBytes(slot.chassisIDTLV).CopyTo(chassisidTL, 0);
                ethBackplaneData.AddRange(chassisidTL);

                byte[] systemdescription = new byte[64];
                Encoding.ASCII.GetBytes(slot.systemDescriptionTLV).CopyTo(systemdescription, 0);
                ethBackplaneData.AddRange(systemdescription);

                ethBackplaneData.AddRange(new byte[16]);
            }

            ethBackplaneData.AddRange(new byte[16]);

            //Update Section table
            this.UpdateSectionTable(ethernetBackplane.id, ethernetBackplane.name, ethernetBackplane.version, ethernetBackplane.enabled, (UInt16)ethBackplaneData.Count, true, binData);

            binData.AddRange(ethBackplaneData);
        }
        
        /// <summary>
        /// The security body is a 4-byte service-enable mask followed by 16 zero bytes, 20 bytes in
        /// total. Bits 0 to 10, 12 and 13 come from the settings. Bit 11 is set unconditionally.
        /// </summary>
        private void GenerateSecurityData(Security security, List<byte> binData)
        {
            if (!security.enabled)
                return;

            List<byte> securityconfigData = new List<byte>();

            // Example: with only FTP (bit 2) and the web server (bit 10) enabled, the forced bit
            // 11 is added and the word is 0x00000C04.
            UInt32 securityconfigsetting = 0;
            UInt32 securityconfigsettingbit = 0;
            
            securityconfigsettingbit = security.SecuritySettings.achillessLevel2 ? (UInt32)1 : 0; //bit0 - CONSOLEENABLE - AKA Achiles Mode
            securityconfigsetting |= securityconfigsettingbit;

            securityconfigsettingbit = security.SecuritySettings.firmwareUpgrade ? (UInt32)1 << 1 : 0; //bit1 - FWUPGRADEENABLE
            securityconfigsetting |= securityconfigsettingbit;
            
            securityconfigsettingbit = security.SecuritySettings.ftp ? (UInt32)1 << 2 : 0; //bit2 - FTPENABLE
            securityconfigsetting |= securityconfigsettingbit;
            
            securityconfigsettingbit = security.SecuritySettings.port502Server ? (UInt32)1 << 3 : 0; //bit3 - MBPORT502ENABLE
            securityconfigsetting |= securityconfigsettingbit;
            
            securityconfigsettingbit = security.SecuritySettings.accessToCPUVia502 ? (UInt32)1 << 4 : 0; //bit4 - MBREMACCESSENABLE
            securityconfigsetting |= securityconfigsettingbit;
            
            securityconfigsettingbit = security.SecuritySettings.eipServer ? (UInt32)1 << 5 : 0; //bit5 - ENIPENABLE
            securityconfigsetting |= securityconfigsettingbit;
            
            securityconfigsettingbit = security.SecuritySettings.tftp ? (UInt32)1 << 6 : 0; //bit6 - TFTPENABLE
            securityconfigsetting |= securityconfigsettingbit;
            
            securityconfigsettingbit = security.SecuritySettings.accessControlList ? (UInt32)1 << 7 : 0; //bit7 - ACCESSCNTRLENABLE
            securityconfigsetting |= securityconfigsettingbit;
            
            securityconfigsettingbit = security.SecuritySettings.snmp ? (UInt32)1 << 8 : 0; //bit8 - SNMPENABLE
            securityconfigsetting |= securityconfigsettingbit;
            
            securityconfigsettingbit = security.SecuritySettings.ntpServer ? (UInt32)1 << 9 : 0; //bit9 - NTPENABLE
            securityconfigsetting |= securityconfigsettingbit;
            
            securityconfigsettingbit = security.SecuritySettings.webServer ? (UInt32)1 << 10 : 0; //bit10 - HTTPENABLE
            securityconfigsetting |= securityconfigsettingbit;
            
            // Bit 11 (0x0800) is ORed in every time, whatever the settings say.
            securityconfigsettingbit = (UInt16)1 << 11; //bit11 - ADPTIVEFWENABLED
            securityconfigsetting |= securityconfigsettingbit;

            securityconfigsettingbit = security.SecuritySettings.ipsec ? (UInt32)1 << 12 : 0; //bit12 - IPSECENABLE
            securityconfigsetting |= securityconfigsettingbit;

            securityconfigsettingbit = security.SecuritySettings.dhcp_bootp ? (UInt32)1 << 13 : 0; //bit13 - BOOTPDHCPENABLE
            securityconfigsetting |= securityconfigsettingbit;

            securityconfigData.AddRange((BitConverter.GetBytes(securityconfigsetting)));

            securityconfigData.AddRange(new byte[16]);

            //Update Section table
            this.UpdateSectionTable(security.id, security.name, security.version, security.enabled, (UInt16)securityconfigData.Count, true, binData);

            binData.AddRange(securityconfigData);
        }

        /// <summary>
        /// ACL body: a 16-bit entry count, one record per entry, and 14 trailing zero bytes. Each
        /// record is address, mask, a 2-byte flag word, 2 reserved bytes and a 4-byte service mask.
        /// </summary>
        private void GenerateAccessControlData(AccessControlList accessControlList, List<byte> binData)
        {
            if (!accessControlList.enabled)
                return;

            List<byte> acldata = new List<byte>();

            acldata.AddRange(BitConverter.GetBytes((UInt16)accessControlList.ACLEntries.AclEntry.Count));

            foreach (var acl in accessControlList.ACLEntries.AclEntry)
            {
                acldata.AddRange(BinaryHelper.GetBytesFromIPAddress(acl.AclEntrySettings.ipAddress));
                acldata.AddRange(BinaryHelper.GetBytesFromIPAddress(acl.AclEntrySettings.subnetMask));

                // Bit 0 marks the address as a subnet and bit 1 enables the entry. An enabled
                // subnet entry gives 0x0003.
                UInt16 aclsetting = 0;
                aclsetting |= (UInt16)(acl.AclEntrySettings.addressIsSubnet ? 1 : 0);
                aclsetting |= (UInt16)((acl.AclEntrySettings.entryEnabled ? 1 : 0) << 1);
                acldata.AddRange(BitConverter.GetBytes(aclsetting));

                acldata.AddRange(new byte[2]);

                // Service bits use the same positions as the security mask: 1-6, 8, 9, 10 and 13.
                // Bits 0, 7, 11 and 12 are never set here. Example: allowing FTP and the web
                // server gives 0x00000404.
                UInt32 aclsettingsbit = 0;
                UInt32 aclsettingstype = 0; 

                aclsettingstype = (UInt16)((acl.AclServices.firmwareUpgrade ? 1 : 0) << 1);  //bit1- FWUPGRADE
                aclsettingsbit |= aclsettingstype;

                aclsettingstype = (UInt16)((acl.AclServices.ftp ? 1 : 0) << 2); //bit2 - FTPE
                aclsettingsbit |= aclsettingstype;

                aclsettingstype = (UInt16)((acl.AclServices.port502Server ? 1 : 0) << 3); //bit3 - MODBUSCONNMGR 
                aclsettingsbit |= aclsettingstype;
                
                aclsettingstype = (UInt16)((acl.AclServices.accessToCPUVia502 ? 1 : 0) << 4); //bit4 - MODBUSREMCNTRL
                aclsettingsbit |= aclsettingstype;
                
                aclsettingstype = (UInt16)((acl.AclServices.eipServer ? 1 : 0) << 5); //bit5 - ETHERNETIPE 
                aclsettingsbit |= aclsettingstype;
                
                aclsettingstype = (UInt16)((acl.AclServices.tftp ? 1 : 0) << 6); //bit6 - TFTPE
                aclsettingsbit |= aclsettingstype;
                
                aclsettingstype = (UInt16)((acl.AclServices.snmpServer ? 1 : 0) << 8); //bit8 - SMTPE
                aclsettingsbit |= aclsettingstype;
                
                aclsettingstype = (UInt16)((acl.AclServices.ntpServer ? 1 : 0) << 9); //bit9 - NTPE
                aclsettingsbit |= aclsettingstype;
                
                aclsettingstype = (UInt16)((acl.AclServices.webServer ? 1 : 0) << 10); //bit10 - HTTPE
                aclsettingsbit |= aclsettingstype;
                
                aclsettingstype = (UInt16)((acl.AclServices.dhcp_bootp ? 1 : 0) << 13); //bit13 - BOOTPCLIENT
                aclsettingsbit |= aclsettingstype;

                acldata.AddRange(BitConverter.GetBytes(aclsettingsbit));
            }

            // Fourteen zero bytes end the ACL body after the last entry.
            acldata.AddRange(new byte[14]);

            //Update Section table
            this.UpdateSectionTable(accessControlList.id, accessControlList.name, accessControlList.version, accessControlList.enabled, (UInt16)acldata.Count, true, binData);

            binData.AddRange(acldata);
        }

        /// <summary>
        /// Common-scanner body: I/O enable flags, 2 reserved bytes, Modbus and EtherNet/IP
        /// connection counts, input and output object IDs, and 12 zero bytes. The section is
        /// registered as not dynamic.
        /// </summary>
        private void GenerateEthCommonScannerData(Configuration configuration, List<byte> binData)
        {
            if (!configuration.CommonScanner.enabled)
                return;

            List<byte> commonscannerdata = new List<byte>();

            commonscannerdata.AddRange(System.BitConverter.GetBytes(configuration.CommonScanner.ScannerSettings.ioEnableDisableFlags));
            commonscannerdata.AddRange(new byte[2]);
            commonscannerdata.AddRange(BitConverter.GetBytes(configuration.CommonScanner.ScannerSettings.modbusConnectionCount));
            commonscannerdata.AddRange(BitConverter.GetBytes(configuration.CommonScanner.ScannerSettings.eipConnectionCount));
            commonscannerdata.AddRange(BitConverter.GetBytes(configuration.CommonScanner.ScannerSettings.inputObjectID));
            commonscannerdata.AddRange(BitConverter.GetBytes(configuration.CommonScanner.ScannerSettings.outputObjectID));

            commonscannerdata.AddRange(new byte[12]);

            //Update Section table
            this.UpdateSectionTable(configuration.CommonScanner.id, configuration.CommonScanner.name, configuration.CommonScanner.version, configuration.CommonScanner.enabled, (UInt16)commonscannerdata.Count, false, binData);

            binData.AddRange(commonscannerdata);

        }

        /// <summary>
        /// Modbus scanner body: two constant 16-bit words of 2, input and output offsets, the total
        /// scan-line count and a constant 2 labelled as scan-line size. Next is one record per scan
        /// line across all devices. The body ends with 16 zero bytes.
        /// </summary>
        private void GenerateModbusScannerData(Configuration configData, List<byte> binData)
        {
            if (!configData.ModbusTCP.enabled)
                return;

            List<byte> modbusScannerData = new List<byte>();

            ModbusTCP modbusTCP = configData.ModbusTCP;

            modbusScannerData.AddRange(BitConverter.GetBytes((UInt16)2));
            modbusScannerData.AddRange(BitConverter.GetBytes((UInt16)2));
            modbusScannerData.AddRange(BitConverter.GetBytes(modbusTCP.ModbusTCPSettings.inputOffset));
            modbusScannerData.AddRange(BitConverter.GetBytes(modbusTCP.ModbusTCPSettings.outputOffset));

            // The devices are walked twice because the total count must come before the records.
            // The counter is 16 bits, so more than 65535 lines would wrap it.
            UInt16 totalScanlines = 0;
            foreach (var device in modbusTCP.ModbusDevices.ModbusDevice)
            {
                foreach (var scanline in device.ModbusScanLine)
                {
                    totalScanlines++;
                }
            }
            modbusScannerData.AddRange(BitConverter.GetBytes(totalScanlines));
            modbusScannerData.AddRange(BitConverter.GetBytes((UInt16)2)); // ModbusScanLine size 

            // Records are flattened. Each scan line carries its own copy of the owning device's
            // number and address, in device order and then line order.
            foreach (var device in modbusTCP.ModbusDevices.ModbusDevice)
            {
                foreach (ModbusScanLine scanline in device.ModbusScanLine)
                {
                    modbusScannerData.AddRange(BitConverter.GetBytes(scanline.connectionID));
                    modbusScannerData.AddRange(BitConverter.GetBytes(scanline.inputObjectID));
                    modbusScannerData.AddRange(BitConverter.GetBytes(scanline.outputObjectID));
                    // Every scan line takes its DSCP byte from QOSSettings[0].ModbusIO, even when
                    // the QOS section is disabled. The QOS model must therefore contain at least
                    // one setting, or this indexer throws.
                    modbusScannerData.Add(configData.QOS.QOSSettings[0].ModbusIO.DSCPPriority.value);
                    modbusScannerData.AddRange(BitConverter.GetBytes(device.deviceNumber));
                    modbusScannerData.Add(0);  //Server index; 
                    modbusScannerData.AddRange(BinaryHelper.GetBytesFromIPAddress(device.ipAddress));
                    modbusScannerData.Add(scanline.unitID);
                    modbusScannerData.Add(scanline.inputFallbackMode);
                    modbusScannerData.AddRange(BitConverter.GetBytes(scanline.functionCode));
                    modbusScannerData.AddRange(BitConverter.GetBytes(scanline.connectionRetries));
                    modbusScannerData.AddRange((BitConverter.GetBytes((UInt16)(0)))); // Tcp Port = 0 -> Standard port: 502

                    // Addresses are stored in Zero-Based format during IPCPro export
                    modbusScannerData.AddRange(BitConverter.GetBytes(scanline.readAddress));
                    modbusScannerData.AddRange((BitConverter.GetBytes((UInt16)(0))));    // each 0
                    modbusScannerData.AddRange(BitConverter.GetBytes(scanline.writeAddress));
                    modbusScannerData.Add(scanline.readLength);
                    modbusScannerData.Add(scanline.writeLength);
                    modbusScannerData.AddRange(BitConverter.GetBytes(scanline.healthTimeOut));
                    modbusScannerData.AddRange(BitConverter.GetBytes(scanline.repetitiveRate));
                    modbusScannerData.AddRange(new byte[4]);
                }
            }
            // Sixteen zero bytes end the Modbus body.
            modbusScannerData.AddRange(new byte[16]);

            //Update Section table
            this.UpdateSectionTable(modbusTCP.id, modbusTCP.name, modbusTCP.version, modbusTCP.enabled, (UInt16)modbusScannerData.Count, true, binData);

            binData.AddRange(modbusScannerData);
        }

        /// <summary>
        /// EtherNet/IP body, in order: a header of counts and timing values, all device records,
        /// all connection records, local assembly records, and dynamic CIP object records.
        /// Connection records are gathered in a separate list while devices are written, which
        /// places them after the device block instead of interleaving them.
        /// </summary>
        private void GenerateEIPScannerData(EthernetIP ethernetIP, List<byte> binData)
        {
            if (!ethernetIP.enabled)
                return;

            List<byte> ethernetIPScannerData = new List<byte>();

            // Total connections across all devices, written as a 16-bit count. It sums
            // ConnectionList.Count, while the records come from ConnectionList.Connection.
            int dynamicConnectionCount = 0;
            
            foreach(var device in ethernetIP.EthernetIPDevices.EIPDevice)
            {
                dynamicConnectionCount += device.ConnectionList.Count;
            }

            // Device, connection, assembly and CIP object counts are each narrowed to 16 bits. Six
            // reserved bytes follow them.
            ethernetIPScannerData.AddRange(BitConverter.GetBytes((UInt16) ethernetIP.EthernetIPDevices.Count));
            ethernetIPScannerData.AddRange(BitConverter.GetBytes((UInt16) dynamicConnectionCount));
            ethernetIPScannerData.AddRange(BitConverter.GetBytes((UInt16) ethernetIP.LocalSlaveList.Assembly.Count));
            ethernetIPScannerData.AddRange(BitConverter.GetBytes(ethernetIP.EthernetIPSettings.eipCTBuild));
            ethernetIPScannerData.AddRange(BitConverter.GetBytes((UInt16) ethernetIP.DynamicCIPObjects.CIPObject.Count));
            ethernetIPScannerData.AddRange(new byte[6]);

            // GetTicks returns the smallest t for which i < 127.5 × 2^t. The loop tests 2^j × 255
            // ≤ i using j before its increment, and j is incremented once more on the failing
            // test. Trace for i = 1000: j = −1 gives 127.5 (pass), 0 gives 255 (pass), 1 gives 510
            // (pass), 2 gives 1020 (fail), so it returns 3. Any i below 127.5, including 0,
            // returns 0.
            Func<UInt32, byte> GetTicks=(i) => {
                short j = -1;
                while (Math.Pow(2, j++) * 255 <= i)
                {
                }
                return (byte)j;
            };
            // GetTimePeriods divides i by 2^ticks and truncates. The result is therefore below
            // 127.5 and fits a byte, and 2^ticks × periods approximates i from below. Examples:
            // 1000 gives 1000 / 8 = 125; 300 gives ticks 2 and 75; 1001 also gives 125, losing 1.
            Func<UInt32, byte> GetTimePeriods=(i) => {
                return (byte)(i / Math.Round(Math.Pow(2, GetTicks(i))));
            };

            // Each open timeout is stored as a tick-exponent byte followed by a count byte, both
            // derived from the same input value.
            ethernetIPScannerData.Add(GetTicks(ethernetIP.EthernetIPSettings.fwIOOpenTimeout));
            ethernetIPScannerData.Add(GetTimePeriods(ethernetIP.EthernetIPSettings.fwIOOpenTimeout));

            ethernetIPScannerData.AddRange(BitConverter.GetBytes(ethernetIP.EthernetIPSettings.emReqTimeout));
            ethernetIPScannerData.Add(GetTicks(ethernetIP.EthernetIPSettings.fwEMOpenTimeout));
            ethernetIPScannerData.Add(GetTimePeriods(ethernetIP.EthernetIPSettings.fwEMOpenTimeout));

            // The input ID comes from the first local assembly, and the output ID from the first
            // connection of the first device. Each stays 0 when the list it would read is empty,
            // and the guards check that before indexing.
            UInt16 inputAssmConnID = 0;
            UInt16 outputAssmConnID = 0;
            if (ethernetIP.LocalSlaveList.Assembly.Count != 0)
                inputAssmConnID = ethernetIP.LocalSlaveList.Assembly[0].connectionID;
            if ((ethernetIP.EthernetIPDevices.EIPDevice.Count != 0) && (ethernetIP.EthernetIPDevices.EIPDevice[0].ConnectionList.Connection.Count != 0))
                outputAssmConnID = ethernetIP.EthernetIPDevices.EIPDevice[0].ConnectionList.Connection[0].connectionID;
            ethernetIPScannerData.AddRange(BitConverter.GetBytes(inputAssmConnID));
            ethernetIPScannerData.AddRange(BitConverter.GetBytes(outputAssmConnID));
            ethernetIPScannerData.AddRange(BitConverter.GetBytes((UInt32)0));

            // After the zero 32-bit word come the connected RPI and 6 reserved bytes, which end
            // the fixed part of the header.
            ethernetIPScannerData.AddRange(BitConverter.GetBytes(ethernetIP.EthernetIPSettings.emConnectedRPI));
            ethernetIPScannerData.AddRange(new byte[6]);

            // 80 is only an initial capacity. The list grows to hold every connection record.
            List<byte> connectionTable = new List<byte>(80);

            foreach (var device in ethernetIP.EthernetIPDevices.EIPDevice)
            {
                ethernetIPScannerData.AddRange(BitConverter.GetBytes(device.deviceNumber));
                ethernetIPScannerData.AddRange(BinaryHelper.GetBytesFromIPAddress(device.ipAddress));
                // Signature, CCOTF counter and originator serial number accept decimal or
                // hexadecimal text. A "0x" or "0X" prefix selects base 16, and Convert accepts
                // that prefix in base 16; anything else is parsed as base 10. Example: "0x10" and
                // "16" both give 16. Text valid in neither form, or too large for the field,
                // throws.
                int hexoroctcheck = device.signature.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? 16 : 10;
                ethernetIPScannerData.AddRange(BitConverter.GetBytes( Convert.ToUInt32(device.signature,hexoroctcheck)));
                hexoroctcheck = device.ccotfCounter.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? 16 : 10;
                ethernetIPScannerData.AddRange(BitConverter.GetBytes(Convert.ToUInt16(device.ccotfCounter, hexoroctcheck)));
                ethernetIPScannerData.AddRange(BitConverter.GetBytes(device.hsbyState));
                ethernetIPScannerData.Add(0x04);
                ethernetIPScannerData.Add(0xBB);
                ethernetIPScannerData.AddRange(BitConverter.GetBytes(device.vendorId));
                hexoroctcheck = device.originatorSerialNum.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? 16 : 10;
                ethernetIPScannerData.AddRange(BitConverter.GetBytes(Convert.ToUInt32(device.originatorSerialNum,hexoroctcheck)));
                ethernetIPScannerData.AddRange(BitConverter.GetBytes(device.rpiOT));
                ethernetIPScannerData.AddRange(BitConverter.GetBytes(device.netOTConnId));
                ethernetIPScannerData.AddRange(BitConverter.GetBytes(device.netOTConnParam));
                ethernetIPScannerData.AddRange(BitConverter.GetBytes(device.rpiTO));
                ethernetIPScannerData.AddRange(BitConverter.GetBytes(device.netTOConnId));
                ethernetIPScannerData.AddRange(BitConverter.GetBytes(device.netTOConnParam));
                ethernetIPScannerData.Add(device.connTimeOutX);
                ethernetIPScannerData.Add(device.transClassTrigger);
                // The device path is a hex string. Any result that is not exactly 4 bytes is
                // replaced by the fixed 4-byte default, so the length word that follows always
                // reads 4.
                byte[] devicePathBytes = BinaryHelper.HexStringToByteArray(device.path);
                if (devicePathBytes.Length != 4)
                    devicePathBytes = new byte[] {20, 2, 24, 1}; // Data for slave 1 class 2
                ethernetIPScannerData.AddRange(BitConverter.GetBytes((UInt16)(devicePathBytes.Length)));
                ethernetIPScannerData.AddRange(devicePathBytes);
                // Four zero bytes end each device record. Its connections are written into the
                // separate connection table instead.
                ethernetIPScannerData.AddRange(new byte[4]);

                foreach (var connection in device.ConnectionList.Connection)
                {
                      // Both directions' transfer-format codes are remapped through
                      // ChangeRealTimeFormat and packed into one word: O→T from bit 1 and T→O from
                      // bit 4. Example: O→T code 4 maps to 0 and T→O code 0 maps to 2, giving (0
                      // << 1) | (2 << 4) = 0x0020.
                      UInt16 wRTFormat = ChangeRealTimeFormat(connection.Target2OriginatorParameters.ConnectionParameters.realTimeTransferFormat);
                      UInt16 wONRtFormat = ChangeRealTimeFormat(connection.Originator2TargetParameters.ConnectionParameters.realTimeTransferFormat);
                      connectionTable.AddRange(BitConverter.GetBytes((UInt16)((wONRtFormat << 1) | (wRTFormat << 4))));
                      connectionTable.Add(connection.dscpValue);
                      connectionTable.Add(connection.attachedTask);
                      connectionTable.Add(connection.cipPriority);
                      connectionTable.Add(connection.redundantAdapStatus);
                      connectionTable.Add(connection.cpuStateBehavior);
                      connectionTable.Add(connection.inputFallbackMode);
                      connectionTable.Add(connection.scannerIPAddress);
                      connectionTable.AddRange(BitConverter.GetBytes(connection.inputObjectID));
                      connectionTable.AddRange(BitConverter.GetBytes(connection.outputObjectID));
                      // Eleven reserved zero bytes separate the object IDs from the identity block
                      // of vendor, product type, product code and revisions.
                      connectionTable.AddRange(new byte[11]);
                      connectionTable.AddRange(BitConverter.GetBytes(connection.vendorId));
                      connectionTable.AddRange(BitConverter.GetBytes(connection.productType));
                      connectionTable.AddRange(BitConverter.GetBytes(connection.productCode));
                      connectionTable.Add(connection.majorRevision);
                      connectionTable.Add(connection.minorRevision);
                      connectionTable.AddRange(BitConverter.GetBytes((UInt32)0xFFFFFFFF));  // BroadCastSerialNumber
                      connectionTable.Add(connection.timeOutMultiplier);

                      
                      // Transport byte layout: class in the low bits, trigger in bits 4-5, server
                      // flag in bit 7. The trigger takes the first flag equal to 1, checked in the
                      // order cyclic, change of state, application. It falls back to 0, the same
                      // as cyclic, when none is set. Example: class 1, change of state and server
                      // 0 give 0x11.
                      byte TransportType = connection.TriggerAndTransport.@class;
                      byte TriggerBits;
                      if (connection.TriggerAndTransport.triggerCyclic == 1)
                      {
                          TriggerBits = 0;
                      }
                      else if (connection.TriggerAndTransport.triggerChangeOfState == 1)
                      {
                          TriggerBits = 1;
                      }
                      else
                          if(connection.TriggerAndTransport.triggerApplication==1)
                            {
                          TriggerBits = 2;
                            }
                          else
                          {
                              TriggerBits = 0;
                          }

                    TransportType|=(byte)(connection.TriggerAndTransport.server << 7);
                    TransportType |= (byte)(TriggerBits << 4);
    
                    connectionTable.Add(TransportType);
  
                      // The O→T RPI is followed by its parameter word, then the T→O RPI and its
                      // parameter word.
                      connectionTable.AddRange(BitConverter.GetBytes(connection.Originator2TargetParameters.rpi));
  
                    // Each direction's parameter word holds the connection size in bits 0-8 and
                    // the network bits from GetNetParameter above them. Before masking, the size
                    // gains 2 bytes for class 1 and 4 when the raw format code is 4. Example: size
                    // 32, class 1, format 4 gives 38 (0x26). With high priority, connection type 2
                    // and fixed size, the word becomes 0x4426.
                    UInt16 wONParaMask = connection.Originator2TargetParameters.Size.constant;
                    if(connection.TriggerAndTransport.@class == 1) wONParaMask +=2;  // Header
                    if(connection.Originator2TargetParameters.ConnectionParameters.realTimeTransferFormat == 4) 
                         wONParaMask += 4;

                    // Masking with 0x1FF keeps sizes up to 511. A larger adjusted size loses its
                    // upper bits here instead of running into the network-parameter bits.
                    wONParaMask &=0x1FF;
                    wONParaMask |= GetNetParameter(connection.Originator2TargetParameters.ConnectionParameters);
                    connectionTable.AddRange(BitConverter.GetBytes(wONParaMask));  //ON Params
                    connectionTable.AddRange(BitConverter.GetBytes(connection.Target2OriginatorParameters.rpi));

                    // The same size adjustment and packing are applied for T→O, using that
                    // direction's size, format code and parameters.
                    UInt16 wTOParaMask = connection.Target2OriginatorParameters.Size.constant;
                    if (connection.TriggerAndTransport.@class == 1) wTOParaMask +=2;    // Header
                    if (connection.Target2OriginatorParameters.ConnectionParameters.realTimeTransferFormat == 4)   // 32-bit header
                        wTOParaMask += 4;	//	4 byte 32-bit sequence number

                    wTOParaMask &= 0x1FF;
                    wTOParaMask |= GetNetParameter(connection.Target2OriginatorParameters.ConnectionParameters);
                    connectionTable.AddRange(BitConverter.GetBytes(wTOParaMask));  //TO Params

                      // The path-length byte counts 16-bit words, that is bytes / 2, and a zero
                      // byte follows it. An 8-byte path gives 4. An odd byte count is rounded down
                      // in the length, but all the bytes are still written.
                      byte[] connectionPathBytes = BinaryHelper.HexStringToByteArray(connection.ePath);
                      connectionTable.Add((byte)(connectionPathBytes.Length / 2));
                      connectionTable.Add(0);
                      connectionTable.AddRange(connectionPathBytes);

                      // Config1 and Config2 are hex strings. Each is stored as a 16-bit byte
                      // length followed by the bytes, so an empty block takes just the two length
                      // bytes.
                      byte[] config1 = BinaryHelper.HexStringToByteArray(connection.Config1.value);

                      connectionTable.AddRange(BitConverter.GetBytes((UInt16)config1.Length));
                      connectionTable.AddRange(config1);
                      // The length byte is the number of UTF-16 characters, while the name is
                      // written as little-endian UTF-16 bytes (Encoding.Unicode), two per
                      // character. Example: "Conn1" gives length 5 followed by 10 bytes. The
                      // character count is narrowed to a byte.
                      connectionTable.Add((byte)connection.connectionNameString.Length);
                      connectionTable.Add(0);
                      connectionTable.AddRange(Encoding.Unicode.GetBytes(connection.connectionNameString));
                      connectionTable.AddRange(BitConverter.GetBytes((UInt16)102));
                      connectionTable.AddRange(BitConverter.GetBytes((UInt16)18));
                      // The connection ID and the owning device's number link this connection
                      // record back to its device record.
                      connectionTable.AddRange(BitConverter.GetBytes(connection.connectionID));
                      connectionTable.AddRange(BitConverter.GetBytes(device.deviceNumber));
                      // These sizes are the raw model constants, without the header bytes that
                      // were added into the parameter words.
                      connectionTable.AddRange(BitConverter.GetBytes(connection.Originator2TargetParameters.Size.constant));
                      connectionTable.AddRange(BitConverter.GetBytes((UInt16)0));
                      connectionTable.AddRange(BitConverter.GetBytes(connection.Target2OriginatorParameters.Size.constant));
                      connectionTable.AddRange(BitConverter.GetBytes((UInt16)0));
                      connectionTable.AddRange(BitConverter.GetBytes((UInt16)0));
                      connectionTable.AddRange(BitConverter.GetBytes((UInt16)0xFFFF));
                      connectionTable.AddRange(BitConverter.GetBytes((UInt16)0));
                      byte[] config2 = BinaryHelper.HexStringToByteArray(connection.Config2.value);

                      connectionTable.AddRange(BitConverter.GetBytes((UInt16)config2.Length));
                      connectionTable.AddRange(config2);
                      connectionTable.AddRange(BitConverter.GetBytes((UInt16)0));
                      connectionTable.AddRange(BitConverter.GetBytes((UInt16)0));
                      connectionTable.AddRange(BitConverter.GetBytes((UInt16)0));
                      connectionTable.Add((byte)0);
                      connectionTable.Add((byte)0);
                }
            }
            // All connection records are appended together here, after the last device record, in
            // device order and then connection order.
            ethernetIPScannerData.AddRange(connectionTable);

            // One assembly record per local slave assembly, in LocalSlaveList order, after the
            // whole connection table.
            foreach (var assembly in ethernetIP.LocalSlaveList.Assembly)
            {
                ethernetIPScannerData.AddRange(BitConverter.GetBytes(assembly.inputObjectID));
                ethernetIPScannerData.AddRange(BitConverter.GetBytes(assembly.outputObjectID));
                ethernetIPScannerData.AddRange(BitConverter.GetBytes(assembly.instance));
                ethernetIPScannerData.Add(assembly.assemblyType);
                ethernetIPScannerData.Add(assembly.eventOnUpdate);
                ethernetIPScannerData.AddRange(BitConverter.GetBytes(assembly.realTimeFormat));
                ethernetIPScannerData.AddRange(BitConverter.GetBytes(assembly.dataSize));
                ethernetIPScannerData.AddRange(BitConverter.GetBytes(assembly.localSlaveID));
                ethernetIPScannerData.AddRange(BitConverter.GetBytes(assembly.connectionID));
                ethernetIPScannerData.AddRange(BitConverter.GetBytes((UInt16)0));  //Original Configuration Id
            }

            // Each dynamic CIP object contributes its ID followed by 4 zero bytes. The count of
            // these records was written in the header.
            foreach (var id in ethernetIP.DynamicCIPObjects.CIPObject)
            {
                ethernetIPScannerData.AddRange(BitConverter.GetBytes(id.objectID));
                ethernetIPScannerData.AddRange(BitConverter.GetBytes((UInt32)0));
            }

            //Update Section table
            this.UpdateSectionTable(ethernetIP.id, ethernetIP.name, ethernetIP.version, ethernetIP.enabled, (UInt16)ethernetIPScannerData.Count, true, binData);

            binData.AddRange(ethernetIPScannerData);
        }

        /// <summary>
        /// Object-list body: a 2-byte grand total, then for each group a header (type byte, 16-bit
        /// object count, maximum, 2 reserved) followed by one record per object (ID, assembly size,
        /// 4 reserved). There is no trailing padding.
        /// </summary>
        private void GenerateObjectListData(ObjectList objectList, List<byte> binData)
        {
            if (!objectList.enabled)
                return;

            List<byte> objectListData = new List<byte>();

            // Placeholder for the grand total. It is patched after the loop, because the total is
            // known only once every group has been visited.
            objectListData.AddRange(new byte[2]);
            int totalObjects = 0;
            foreach (var obj in objectList.Objects)
            {
                totalObjects += obj.Object.Count;

                objectListData.Add(obj.type);
                // The per-group count is narrowed to 16 bits and matches the records written for
                // that group.
                objectListData.AddRange(BitConverter.GetBytes((UInt16)obj.Object.Count));
                objectListData.AddRange(BitConverter.GetBytes(obj.maxObjects));
                objectListData.AddRange(new byte[2]);

                foreach (var objectID in obj.Object)
                {
                    objectListData.AddRange(BitConverter.GetBytes(objectID.id));
                    objectListData.AddRange(BitConverter.GetBytes(objectID.assemblySize));
                    objectListData.AddRange(new byte[4]);
                }
            }

            // The total across all groups overwrites the two placeholder bytes in host order.
            // Example: groups with 3 and 2 objects give 5, stored as 05 00 on a little-endian
            // host. The total is narrowed to 16 bits first.
            objectListData[0] = BitConverter.GetBytes((UInt16)totalObjects)[0];
            objectListData[1] = BitConverter.GetBytes((UInt16)totalObjects)[1];

            //Update Section table
            this.UpdateSectionTable(objectList.id, objectList.name, objectList.version, objectList.enabled, (UInt16)objectListData.Count, true, binData);

            binData.AddRange(objectListData);
        }

        /// <summary>
        /// SysLog body: server settings, a 32-bit event count with variable-length event records,
        /// then a byte count of structured-data elements, each with its own parameter list. It has
        /// no trailing reserved bytes. Records vary in size, so their positions follow only from
        /// walking them in order.
        /// </summary>
        private void GenerateSysLogData(SysLog sysLog, List<byte> binData)
        {
            if (!sysLog.enabled)
                return;

            List<byte> syslogdata = new List<byte>();

            syslogdata.AddRange(BinaryHelper.GetBytesFromIPAddress(sysLog.ConfigurationSettings.iPAddressOfSysLogServer));
            syslogdata.Add(sysLog.ConfigurationSettings.versionNumber);
            syslogdata.Add(sysLog.ConfigurationSettings.sysLogTransport);
            syslogdata.AddRange(BitConverter.GetBytes(sysLog.ConfigurationSettings.portNumber));
            syslogdata.Add(sysLog.ConfigurationSettings.swTimeStampConfig);
            syslogdata.AddRange(BitConverter.GetBytes(sysLog.ConfigurationSettings.logStorageSize));
            syslogdata.AddRange(BitConverter.GetBytes(sysLog.ConfigurationSettings.eventLogStoragePolicy));
            syslogdata.Add(sysLog.ConfigurationSettings.swSecuritySetting);
            syslogdata.Add(sysLog.ConfigurationSettings.hostNameConf);
            syslogdata.Add(sysLog.ConfigurationSettings.eventTypeOrigin);
            // cataloguePath is encoded through the same address helper as the server address.
            syslogdata.AddRange(BinaryHelper.GetBytesFromIPAddress(sysLog.ConfigurationSettings.cataloguePath));
            syslogdata.Add(sysLog.ConfigurationSettings.squelchLevel);

            // The event count is 32 bits wide, unlike the byte counts used for SD mappings and
            // structured-data elements.
            syslogdata.AddRange(BitConverter.GetBytes((UInt32)sysLog.EventList.Event.Count));
            foreach (Event evnt in sysLog.EventList.Event)
            { 
                byte[] eventtype = new byte[32];
                Encoding.ASCII.GetBytes(evnt.eventType).CopyTo(eventtype, 0);
                syslogdata.AddRange(eventtype);

                byte[] sysLogServices = new byte[256];
                // Services are given as a hex string and copied into a 256-byte field. More than
                // 256 converted bytes make the copy throw, and fewer are zero padded.
                BinaryHelper.HexStringToByteArray(evnt.sysLogServices).CopyTo(sysLogServices, 0);
                syslogdata.AddRange(sysLogServices);
                
                syslogdata.Add(evnt.eventSeverity);
                syslogdata.Add(evnt.eventFacility);
                byte[] messagecontent = new byte[128];
                Encoding.ASCII.GetBytes(evnt.szMessageContent).CopyTo(messagecontent, 0);
                syslogdata.AddRange(messagecontent);
                
                // Each event ends with a byte count of its SD element mappings and one byte per
                // mapping. This is what makes event records variable in length.
                syslogdata.Add((byte)evnt.SdElementList.SdElement.Count);
                foreach(SdElement sdele in evnt.SdElementList.SdElement)
                {
                    syslogdata.Add(sdele.mapToSdDataElement);
                }
            }

            // Structured-data elements: a count byte, then per element a 32-byte ID, a
            // parameter-count byte and 64 bytes per name/value pair (32 each).
            syslogdata.Add((byte)sysLog.EventList.StructureDataElementList.StructureDataElement.Count);
            foreach (StructureDataElement ssde in sysLog.EventList.StructureDataElementList.StructureDataElement)
            { 
                byte[] sdid = new byte[32];
                Encoding.ASCII.GetBytes(ssde.sdId).CopyTo(sdid, 0);
                syslogdata.AddRange(sdid);

                
                syslogdata.Add((byte)ssde.ParamValueList.ParamValue.Count);
                foreach (ParamValue pv in ssde.ParamValueList.ParamValue)
                {
                    byte[] paramname = new byte[32];
                    Encoding.ASCII.GetBytes(pv.paramName).CopyTo(paramname, 0);
                    syslogdata.AddRange(paramname);

                    byte[] paramvalue = new byte[32];
                    Encoding.ASCII.GetBytes(pv.paramValue).CopyTo(paramvalue, 0);
                    syslogdata.AddRange(paramvalue);
                }
            }
            
            //Update Section table
            this.UpdateSectionTable(sysLog.id, sysLog.name, sysLog.version, sysLog.enabled, (UInt16)syslogdata.Count, true, binData);

            binData.AddRange(syslogdata);
        }

        /// <summary>
        /// IPSec body: a 32-byte pre-shared key and a 28-byte initialisation vector, both ASCII and
        /// zero padded, then the iteration number, a key-flag byte and 16 zero bytes. That is 78
        /// bytes in total, registered as not dynamic.
        /// </summary>
        private void GenerateIPSecData(IPSec ipSec, List<byte> binData)
        {
            if (!ipSec.enabled)
                return;

            List<byte> ipSecData = new List<byte>();

            byte[] preSharedKey = new byte[32];
            Encoding.ASCII.GetBytes(ipSec.IPSecSettings.preSharedKey).CopyTo(preSharedKey, 0);
            ipSecData.AddRange(preSharedKey);

            byte[] initVector = new byte[28];
            Encoding.ASCII.GetBytes(ipSec.IPSecSettings.initVector).CopyTo(initVector, 0);
            ipSecData.AddRange(initVector);
            
            ipSecData.Add(ipSec.IPSecSettings.iterationNumber);

            // Bit 0 is set for dh2048 and bit 1 for confidentiality. Both set gives 0x03.
            byte keyValidFlag = 0;
            if (ipSec.IPSecSettings.dh2048)
                keyValidFlag |= 0x01;
            if (ipSec.IPSecSettings.confidentiality)
                keyValidFlag |= 0x02;

            ipSecData.Add(keyValidFlag);

            ipSecData.AddRange(new byte[16]);

            //Update Section table
            this.UpdateSectionTable(ipSec.id, ipSec.name, ipSec.version, ipSec.enabled,(UInt16) ipSecData.Count, false, binData);
            
            binData.AddRange(ipSecData);

        }

        /// <summary>
        /// DNS-client body: a count byte, 3 reserved bytes, and 132 bytes per service (ID, enable
        /// byte, 2 reserved, two 64-byte domain names). No trailing reserved bytes follow.
        /// </summary>
        private void GenerateDNSClientData(DNSClient dnsClient, List<byte> binData)
        {
            if (!dnsClient.enabled)
                return;

            List<byte> dnsClientData = new List<byte>();

            // The count comes from Services.Count and is narrowed to a byte. The records come from
            // Services.Service.
            dnsClientData.Add((byte)dnsClient.Services.Count);
            dnsClientData.AddRange(new byte[3]);

            foreach (Service service in dnsClient.Services.Service)
            { 
                dnsClientData.Add(service.id);
                dnsClientData.Add((byte)(service.enableDNS ? 1 : 0));
                dnsClientData.AddRange(new byte[2]);

                byte[] primaryDomainName = new byte[64];
                Encoding.ASCII.GetBytes(service.primaryDomainName).CopyTo(primaryDomainName);
                dnsClientData.AddRange(primaryDomainName);

                byte[] secondaryDomainName = new byte[64];
                Encoding.ASCII.GetBytes(service.secDomainName).CopyTo(secondaryDomainName);
                dnsClientData.AddRange(secondaryDomainName);
            }

            //Update Section table
            this.UpdateSectionTable(dnsClient.id, dnsClient.name, dnsClient.version, dnsClient.enabled, (UInt16)dnsClientData.Count, true, binData);

            binData.AddRange(dnsClientData);


        }

        /// <summary>
        /// FDR-client body: a 20-byte device name, an interface count with 3 reserved bytes, and
        /// per-interface records (32-byte name, six setting bytes, sync interval, 4 reserved). It
        /// ends with 4 trailing zero bytes.
        /// </summary>
        private void GenerateFDRClientData(FDRClient fdrClient, List<byte> binData)
        {
            if (!fdrClient.enabled)
                return;

            List<byte> fdrClientData = new List<byte>();

            byte[] deviceName = new byte[20];
            // There is no null check here, unlike the general-network device name. A null name
            // throws, and a name over 20 ASCII bytes throws on the copy.
            Encoding.ASCII.GetBytes(fdrClient.FDRClientSettings.deviceName).CopyTo(deviceName);
            fdrClientData.AddRange(deviceName);

            fdrClientData.Add((byte)fdrClient.Interfaces.Interface.Count);
            fdrClientData.AddRange(new byte[3]);

            foreach (Interface _interface in fdrClient.Interfaces.Interface)
            {
                byte[] interfaceName = new byte[32];
                Encoding.ASCII.GetBytes(_interface.interfaceName).CopyTo(interfaceName, 0);
                fdrClientData.AddRange(interfaceName);

                fdrClientData.Add(_interface.netID);
                fdrClientData.Add(_interface.fdrLevel);
                fdrClientData.Add(_interface.fdrMode);
                fdrClientData.Add(_interface.fdrSyncMode);
                fdrClientData.Add(_interface.fdrSyncDirection);
                fdrClientData.Add(_interface.fdrPrmFileSource);
                // The sync interval uses the width of its model type. Four reserved bytes then
                // close the interface record.
                fdrClientData.AddRange(BitConverter.GetBytes(_interface.fdrSyncInterval));

                fdrClientData.AddRange(new byte[4]);
            }

            fdrClientData.AddRange(new byte[4]);

            //Update Section table
            this.UpdateSectionTable(fdrClient.id, fdrClient.name, fdrClient.version, fdrClient.enabled, (UInt16)fdrClientData.Count, true, binData);

            binData.AddRange(fdrClientData);
        }

        /// <summary>
        /// Network-config body: the gateway, an interface count with 3 reserved bytes, then per
        /// interface a 32-byte name and a network count with 3 reserved bytes. Each network record
        /// is routable flag, reserved byte, VLAN ID, network ID and 3 reserved bytes. Both counts
        /// are bytes.
        /// </summary>
        private void GenerateNetworkConfigData(NetworkConfig networkConfig, List<byte> binData)
        {
            if (!networkConfig.enabled)
                return;

            List<byte> networkConfigData = new List<byte>();

            networkConfigData.AddRange(BinaryHelper.GetBytesFromIPAddress(networkConfig.Interfaces.gatewayIP));

            networkConfigData.Add((byte)networkConfig.Interfaces.Interface.Count);
            networkConfigData.AddRange(new byte[3]);

            foreach (NetworkConfigInterfacesInterface _interface in networkConfig.Interfaces.Interface)
            {
                byte[] interfaceName = new byte[32];
                Encoding.ASCII.GetBytes(_interface.interfaceName).CopyTo(interfaceName, 0);
                networkConfigData.AddRange(interfaceName);

                networkConfigData.Add((byte)_interface.Network.Count);
                networkConfigData.AddRange(new byte[3]);

                foreach (Network network in _interface.Network)
                {
                    byte NetworkisRoutable = (byte)((network.isRoutable == true) ? 1 : 0);

                    networkConfigData.Add(NetworkisRoutable);

                    networkConfigData.Add(0); // reserved

                    // The VLAN ID uses its model width, sitting between the reserved byte and the
                    // network ID.
                    networkConfigData.AddRange(BitConverter.GetBytes(network.vlanID));


                    networkConfigData.Add(network.networkID);

                    networkConfigData.AddRange(new byte[3]);
                }
            }

            //Update Section table
            this.UpdateSectionTable(networkConfig.id, networkConfig.name, networkConfig.version, networkConfig.enabled, (UInt16)networkConfigData.Count, true, binData);

            binData.AddRange(networkConfigData);
        }

        /// <summary>
        /// Service-config body: a count byte with 3 reserved bytes. Per service it writes ID,
        /// any-IP byte, address count and 5 reserved bytes, then per address the address plus 12
        /// reserved bytes.
        /// </summary>
        private void GenerateServiceConfigData(ServiceConfig serviceConfig, List<byte> binData)
        {
            if (!serviceConfig.enabled)
                return;

            List<byte> serviceConfigData = new List<byte>();

            serviceConfigData.Add((byte)serviceConfig.Services.Service.Count);
            serviceConfigData.AddRange(new byte[3]);

            foreach (ServiceConfigServicesService service in serviceConfig.Services.Service)
            {
                serviceConfigData.Add(service.id);
                serviceConfigData.Add(service.useAnyIP);
                // The address count is narrowed to a byte. The loop below writes every entry of
                // IPAddressInfo.
                serviceConfigData.Add((byte)service.IPAddressList.IPAddressInfo.Count);
                serviceConfigData.AddRange(new byte[5]);

                foreach (IPAddressInfo ipAddressInfo in service.IPAddressList.IPAddressInfo)
                {
                    serviceConfigData.AddRange(BinaryHelper.GetBytesFromIPAddress(ipAddressInfo.ipAddress));
                    serviceConfigData.AddRange(new byte[12]);
                }

            }

            //Update Section table
            this.UpdateSectionTable(serviceConfig.id, serviceConfig.name, serviceConfig.version, serviceConfig.enabled, (UInt16)serviceConfigData.Count, true, binData);

            binData.AddRange(serviceConfigData);
        }

        /// <summary>
        /// Modbus-server body: max-connections and max-transactions bytes plus 18 zero bytes, 20 in
        /// total, registered as not dynamic.
        /// </summary>
        private void GenerateModbusServerData(ModbusServer modbusServer, List<byte> binData)
        {
            if (!modbusServer.enabled)
                return;

            List<byte> modbusServerData = new List<byte>();

            modbusServerData.Add(modbusServer.ModbusServerSettings.maxConnections);
            modbusServerData.Add(modbusServer.ModbusServerSettings.maxTransactions);
            modbusServerData.AddRange(new byte[18]);

            //Update Section table
            this.UpdateSectionTable(modbusServer.id, modbusServer.name, modbusServer.version, modbusServer.enabled, (UInt16)modbusServerData.Count, false, binData);

            binData.AddRange(modbusServerData);
        }

        /// <summary>
        /// IP-table body: a count byte, 3 reserved bytes, and per setting four addresses (IP, mask,
        /// fallback, fallback mask), the net ID and 3 reserved bytes.
        /// </summary>
        private void GenerateIPTableData(IPTable ipTable, List<byte> binData)
        {
            if (!ipTable.enabled)
                return;

            List<byte> ipTableData = new List<byte>();

            ipTableData.Add((byte)ipTable.IPSettings.IPSetting.Count);
            ipTableData.AddRange(new byte[3]);

            foreach (IPSetting ipSetting in ipTable.IPSettings.IPSetting)
            {
                ipTableData.AddRange(BinaryHelper.GetBytesFromIPAddress(ipSetting.ipAddress));
                ipTableData.AddRange(BinaryHelper.GetBytesFromIPAddress(ipSetting.subnetMask));
                ipTableData.AddRange(BinaryHelper.GetBytesFromIPAddress(ipSetting.fallbackAddress));
                ipTableData.AddRange(BinaryHelper.GetBytesFromIPAddress(ipSetting.fallbackAddressMask));
                ipTableData.Add(ipSetting.netID);
                ipTableData.AddRange(new byte[3]);
            }

            //Update Section table
            this.UpdateSectionTable(ipTable.id, ipTable.name, ipTable.version, ipTable.enabled, (UInt16)ipTableData.Count, true, binData);

            binData.AddRange(ipTableData);
        }

        /// <summary>
        /// VLAN body: a 16-bit count, 2 reserved bytes, and per network the VLAN ID and fwTableId.
        /// These are followed by an override byte, a QoS override byte, a secure-egress byte, a
        /// reserved byte and a 32-bit logical-port mask.
        /// </summary>
        private void GenerateVLANData(VLAN vlan, List<byte> binData)
        {
            if (!vlan.enabled)
                return;

            List<byte> vlanData = new List<byte>();

            vlanData.AddRange(BitConverter.GetBytes((UInt16)vlan.Networks.Network.Count));
            vlanData.AddRange(new byte[2]);

            foreach (NetworksNetwork network in vlan.Networks.Network)
            {
                vlanData.AddRange(BitConverter.GetBytes(network.vlanID));
                vlanData.AddRange(BitConverter.GetBytes(network.fwTableId));
                byte OverideBits=0;
                // Bit 0 is set only when portBehavior equals 1, and egressBehavior is shifted into
                // the high nibble. Example: portBehavior 1 with egressBehavior 2 gives 0x21.
                OverideBits = (byte)((network.portBehavior == 1) ? 1 : 0);

                OverideBits |= (byte)(network.egressBehavior<<4);
                vlanData.Add(OverideBits);

                byte QOSOverrides = 0;
                // Priority override goes in the low nibble and queue override in the high nibble,
                // ORed without masks. Priority 3 with queue 1 gives 0x13.
                QOSOverrides = network.qosPriorityOverride;
                QOSOverrides |= (byte)(network.qosQueueOverride << 4);
                vlanData.Add(QOSOverrides);

                byte secureegress = 0;
                // The byte is 1 only when secureEgress is exactly 1. Any other value, including
                // other nonzero values, gives 0.
                secureegress = (byte)(network.secureEgress == 1 ? 1 : 0);

                vlanData.Add(secureegress);
                vlanData.Add(0);  //reserved
                // Logical port numbers are packed as 4-bit slots in list order, with the first
                // port in bits 0-3. Example: ports 1 and 3 give 0x00000031. Eight slots fill the
                // 32 bits, and each port number must be below 16 to stay within its slot.
                UInt32 lPortNumberMask=0;
                int count = 0;
                foreach (LogicalPort lPort in network.LogicalPorts.LogicalPort)
                {
                    lPortNumberMask |= ((UInt32)(lPort.portNumber ) << count);
                    count += 4;

                }
                vlanData.AddRange(BitConverter.GetBytes(lPortNumberMask));
            }

            //Update Section table
            this.UpdateSectionTable(vlan.id, vlan.name, vlan.version, vlan.enabled, (UInt16)vlanData.Count, true, binData);

            binData.AddRange(vlanData);
        }
        
        /// <summary>
        /// CIP-safety body: a 16-bit count and 2 reserved bytes, then per connection its ID, 2
        /// reserved bytes, configuration CRC, time and TUNID fields, multipliers, byte-sized
        /// settings, fault number, type byte, a reserved byte, the connection CRC and 16 reserved
        /// bytes.
        /// </summary>
        private void GenerateCIPSafetyData(CIPSafety cipSafety, List<byte> binData)
        {
            if (!cipSafety.enabled)
                return;

            List<byte> cipSafetyData = new List<byte>();

            cipSafetyData.AddRange(BitConverter.GetBytes((UInt16)cipSafety.Connections.Connection.Count));
            cipSafetyData.AddRange(new byte[2]);
            foreach (ConnectionsConnection connection in cipSafety.Connections.Connection)
            { 
                cipSafetyData.AddRange(BitConverter.GetBytes(connection.id));
                cipSafetyData.AddRange(new byte[2]);
                cipSafetyData.AddRange(BitConverter.GetBytes(connection.configCRC));
                cipSafetyData.AddRange(BitConverter.GetBytes(connection.softTime));
                cipSafetyData.AddRange(BitConverter.GetBytes(connection.softDate));
                cipSafetyData.AddRange(BitConverter.GetBytes(connection.timeCorrectionParams));
                cipSafetyData.AddRange(BitConverter.GetBytes(connection.timeCorrectionEPI));
                cipSafetyData.AddRange(BitConverter.GetBytes(connection.tunidNodeId));
                cipSafetyData.AddRange(BitConverter.GetBytes(connection.tunidTime));
                cipSafetyData.AddRange(BitConverter.GetBytes(connection.tunidDate));
                cipSafetyData.AddRange(BitConverter.GetBytes(connection.pingIntEPIMUltiplier));
                cipSafetyData.AddRange(BitConverter.GetBytes(connection.timeCoordMsgMinMultiplier));
                cipSafetyData.AddRange(BitConverter.GetBytes(connection.netTimeExpMultiplier));
                cipSafetyData.Add(connection.timeOutMultiplier);
                cipSafetyData.Add(connection.maxConsumerNo);
                cipSafetyData.Add(connection.idAllocation);
                cipSafetyData.Add(connection.formatType);
                cipSafetyData.AddRange(BitConverter.GetBytes(connection.maxFaultNumber));
                cipSafetyData.Add(connection.supportType1);
                cipSafetyData.Add(0);    // Resevred
                cipSafetyData.AddRange(BitConverter.GetBytes(connection.connectionCRC));
                cipSafetyData.AddRange(new byte[16]);
            }

            //Update Section table
            this.UpdateSectionTable(cipSafety.id, cipSafety.name, cipSafety.version, cipSafety.enabled, (UInt16)cipSafetyData.Count, true, binData);

            binData.AddRange(cipSafetyData);
        }
        /// <summary>
        /// Builds the network-parameter bits of a connection parameter word: bit 9 for variable
        /// size, bits 10-11 for priority, bits 13-14 for connection type. Bits 0-8 and bit 12 are
        /// left 0, so the caller's 9-bit size can be ORed in. Each choice takes the first flag
        /// equal to 1.
        /// </summary>
        private UInt16 GetNetParameter(ConnectionParameters connectionParam)
        {
            UInt16 wParam = 0;
            if (connectionParam.variableSizeSupported == 1)
                wParam |= (1 << 9);

            UInt16 wPriorityMask = 0;
            // Priority values: low is 0, high is 1, scheduled is 2, and 3 when none of the three
            // flags is 1. Example: priorityHigh alone gives 1 << 10 = 0x0400.
            if (connectionParam.priorityLow == 1)
                wPriorityMask = 0;
            else if (connectionParam.priorityHigh == 1)
                wPriorityMask = 1;
            else if (connectionParam.priorityScheduled == 1)
                wPriorityMask = 2;
            else wPriorityMask = 3;
            wParam |= (UInt16)(wPriorityMask << 10);

            UInt16 wConnectionType = 0;
            // Connection type values: null is 0, multicast is 1, anything else is 2. A connection
            // with neither flag set is encoded as type 2, which is 0x4000 after the shift.
            if (connectionParam.connectionTypeNULL == 1)
                wConnectionType = 0;
            else if (connectionParam.connectionTypeMulticast == 1)
                wConnectionType = 1;
            else wConnectionType = 2;
            wParam |= (UInt16)(wConnectionType << 13);

            return wParam;
        }
        /// <summary>
        /// Maps a model transfer-format code to the stored code: 0→2, 1→1, 3→3, 4→0, 5→5. Code 2
        /// and any unlisted value fall to the default of 2.
        /// </summary>
        private UInt16 ChangeRealTimeFormat(UInt16 wConnectionFlag)
        {
            UInt16 Format;
            switch (wConnectionFlag)
            {
                case 0:
                    Format = 2;
                    break;
                case 1:
                    Format = 1;
                    break;

                case 3:
                    Format = 3;
                    break;
                case 4:
                    Format = 0;
                    break;
                case 5:
                    Format = 5;
                    break;
                default:
                    Format = 2;       // Modeless
                    break;
            }
            return Format;
        }




        /// <summary>
        /// This private method increments the section count in the header and appends a section table entry.
        /// </summary>
        private void UpdateSectionTable(byte id, string sectionname, double version, bool enabled, UInt16 size, bool isDynamic, List<byte> binData)
        {
            // Reads the section count from header bytes 20-21 of fixedData, increments it and
            // writes it back. The header must already be in fixedData, or the indexer throws when
            // fewer than 22 bytes exist. Example: after two sections the count reads 2.
            byte[] temp = new byte[2];
            temp[0] = this.fixedData[20];
            temp[1] = this.fixedData[21];
            UInt16 numberofsections = BitConverter.ToUInt16(temp, 0);
            numberofsections++;
            temp = BitConverter.GetBytes(numberofsections);
            this.fixedData[20] = temp[0];
            this.fixedData[21] = temp[1];

            // Entry layout, 28 bytes: 0 ID, 1-20 zero-padded ASCII name, 21 minor version, 22
            // major version, 23-24 body offset, 25-26 body size, 27 flags. The minor byte comes
            // before the major byte here, the reverse of the file header.
            List<byte> sectiondata = new List<byte>(28);
            int index = 0;
            byte[] sectionheader = new byte[28];

            sectiondata.AddRange(sectionheader);
            sectiondata[index++] = id;
            byte[] fullname = System.Text.Encoding.ASCII.GetBytes(sectionname);
            foreach (byte nameByte in fullname)
            {
                sectiondata[index] = nameByte;
                index++;
            }
            // Skipping the rest of the 20-byte name field puts the version at offset 21 for names
            // up to 20 bytes. Example: a 5-character name leaves index at 6, and adding 15 moves
            // it to 21.
            index += 20 - fullname.Length;
            sectiondata[index++] = BinaryHelper.GetFractionPart(version); //Minor Version. store 2 digit after decimal point
            sectiondata[index++] = BinaryHelper.GetIntergerPart(version); ;
            // The offset is binData.Count at call time. This is where the body will start, because
            // every generator calls this method before appending its body. Offset and size are
            // both narrowed to 16 bits, so bodies beyond 65535 bytes would record wrapped values.
            byte[] contentoffset = BitConverter.GetBytes((UInt16)binData.Count);
            sectiondata[index++] = contentoffset[0];
            sectiondata[index++] = contentoffset[1];
            byte[] contentsize = BitConverter.GetBytes(size);
            sectiondata[index++] = contentsize[0];
            sectiondata[index++] = contentsize[1];
            // Bit 0 is the enabled flag and bit 1 marks dynamic sections. Only the module section
            // can reach here while disabled, so bit 0 is 1 in every other entry. Example: an
            // enabled dynamic section gives 0x03, and an enabled non-dynamic section gives 0x01.
            byte section_settings = (byte)(enabled ? 1 : 0);
            if (isDynamic)
                section_settings |= (1 << 1); //preserve this bit
            sectiondata[index] = section_settings;

            // Entries are appended after earlier ones, so table order equals generation order and
            // matches the order of the bodies in the body area.
            fixedData.AddRange(sectiondata);
        }


    }

}
