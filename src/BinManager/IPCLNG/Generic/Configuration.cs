/*
 * Root of one configuration tree: a version number plus one field per section, from module and
 * general network settings through switching, routing, time, services, security and the scanners
 * to CIP Safety. Every field is created in its initializer, so a new Configuration is already a
 * complete tree of empty sections that can be filled in place without null checks.
 */
using BinManager.IPCLNG.NetworkBrick;
using BinManager.IPCLNG.EtherNetIPScannerBrick;
using BinManager.IPCLNG.CIPSafetyBrick;

namespace BinManager.IPCLNG.Generic
{
    public class Configuration
    {
        public double version;
        /// <summary>
        /// Module and GeneralNetwork need the qualified form because, inside this namespace, the
        /// bare names resolve to the sibling namespaces rather than to the classes.
        /// </summary>
        public Module.Module Module = new Module.Module();
        public GeneralNetwork.GeneralNetwork GeneralNetwork = new GeneralNetwork.GeneralNetwork();
        public Switch Switch = new Switch();
        public Layer2Config Layer2Config = new Layer2Config();
        public RSTP RSTP = new RSTP();
        public PRP PRP = new PRP();
        public Router Router = new Router();
        public SNTP SNTP = new SNTP();
        public PTP PTP = new PTP();
        public SMTP SMTP = new SMTP();
        public QOS QOS = new QOS();
        public SNMP SNMP = new SNMP();
        public AddressServer AddressServer = new AddressServer();
        public ServicePort ServicePort = new ServicePort();
        public GlobalData GlobalData = new GlobalData();
        public EthernetBackplane EthernetBackplane = new EthernetBackplane();
        public Security Security = new Security();
        public AccessControlList AccessControlList = new AccessControlList();
        public CommonScanner CommonScanner = new CommonScanner();
        public ModbusTCP ModbusTCP = new ModbusTCP();
        public EthernetIP EthernetIP = new EthernetIP();
        public ObjectList ObjectList = new ObjectList();
        public SysLog SysLog = new SysLog();
        public IPSec IPSec = new IPSec();
        public DNSClient DNSClient = new DNSClient();
        public FDRClient FDRClient = new FDRClient();
        public NetworkConfig NetworkConfig = new NetworkConfig();
        public ServiceConfig ServiceConfig = new ServiceConfig();
        public ModbusServer ModbusServer = new ModbusServer();
        public IPTable IPTable = new IPTable();
        public VLAN VLAN = new VLAN();
        public CIPSafety CIPSafety = new CIPSafety();
    }
}
