/*
 * Turns a loader configuration XML buffer into a DeviceStructure tree and passes it to three owner
 * services in a fixed order: compatibility check, topology set, then device configuration. One
 * XmlReader is shared. GetLoaderConfigFileVersion moves it to the SystemConfigurationFile element,
 * and ParseDeviceNode continues from there, so the two calls must run in that order on the same
 * reader. Any failing step skips the later ones, and the service returns a single boolean.
 */
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using RENLAVO.SysDev.Architecture;
using ArchitectureLayer.Architecture;

namespace RENLAVO.SysDev.System
{
  /// <summary>
  /// This class encapsulates the Import for loader data synchronous service.
  /// </summary>
  [DefaultService(true)]
  public class ImportLoaderData : SynchronousService
  {
    /// <summary>
    /// The service owner.
    /// </summary>
    private readonly SystemDeviceBrick systemDevice;

    /// <summary>
    /// Service identifier.
    /// </summary>
    public const String _ServiceId = "ImportLoaderData";

    /// <summary>
    /// The topology device address.
    /// </summary>
    private const string _TopologyModel = "MDL#Topology|CFG#Drive_Temp";


    /// <summary>
    /// The new PROJECT Loader conf file version.
    /// </summary>
    protected const string _XmlFormatVersion = "http://schemas.vendor.example/ML/configuration/1.0";
    /// <summary>
    /// The prefix value that GetLoaderConfigFileVersion returns once the SystemConfigurationFile
    /// element is found; it is then passed on to ParseDeviceNode.
    /// </summary>
    protected const string _XmlFormatVersionNamespace = "n1";


    #region Services I/O

    /// <summary>
    /// Names of the owner services called by DoExecute; each call reads only element 0 of the array
    /// it gets back.
    /// </summary>
    private const String _LoaderConfigureDevices = "LoaderConfigureDevices";
    private const String _LoaderSetTopology = "LoaderSetTopology";
    private const String _CheckCompatibilityData = "CheckCompatibilityData";

    #endregion


    #region XML Section

    private const String _SystemConfigFile = "SystemConfigurationFile";



    private const string _DeviceNode = "Device";
    private const string _DeviceNodeAttribute_DeviceID = "DeviceID";
    private const string _DeviceNodeAttribute_DeviceSlot = "DeviceSlot";

    private const string _DeviceCompatibilityData = "DeviceCompatibilityData";

    private const string _DeviceConfigurationSlot = "ConfigurationSlot";
    private const string _DeviceConfigurationSlotAttribute_SlotID = "ConfigurationSlotID";

    /// <summary>
    /// A CfgFile element holds its payload as the text of a Data child; its CfgFileID attribute,
    /// normalized by parseFileID, becomes the key.
    /// </summary>
    private const string _ConfigFile = "CfgFile";
    private const string _ConfigFileAttribute_FileID = "CfgFileID";
    private const string _ConfigFile_Data = "Data";



    #endregion
    #region ctor

    public ImportLoaderData(SystemDeviceBrick serviceOwner)
      : base(_ServiceId, serviceOwner)
    {
      systemDevice = serviceOwner;
    }

    #endregion

    protected override object[] DoExecute(params object[] arguments)
    {
      bool result = true;

      // The whole buffer is parsed from memory; arguments[0] must be a string or the cast throws
      // InvalidCastException.
      XmlReader xmlReader = XmlReader.Create(new StringReader(((string)arguments[0])));

      // This runs before parsing, so it happens even when the compatibility or topology step fails
      // later; ApplyTopology below is reached only on success.
      systemDevice.PrepareForEditTopology(true);

      String version = GetLoaderConfigFileVersion(xmlReader);

      DeviceStructure structure = GetConfigDataFromLoaderFile(xmlReader, version);
      
      // Only a Rejected result stops the import; every other CompatibilityTestResult value lets it
      // go on to the topology step.
      if (CheckCompatibilityData(structure) == CompatibilityTestResult.Rejected)
      {
          result = false;
      }

      if (result)
      {
          result = SetTopologyPM(structure);
      }

      if (result)
      {
          systemDevice.ApplyTopology(true);
          // The topology is applied before LoaderConfigureDevices runs, and the first element that
          // service returns becomes the final result.
          result = (bool)systemDevice.ExecuteSynchronousDeviceService(_LoaderConfigureDevices, structure)[0];
      }

      return new object[] { result };

    }

    /// <summary>
    /// This method normalizes a dotted fileID by reparsing each of its numeric parts.
    /// 
    /// Eg. 01.002.3 -> 1.2.3
    /// </summary>
    /// <param name="fileID"></param>
    /// <returns></returns>
    static String parseFileID(String fileID)
    {
        StringBuilder builder = new StringBuilder();
      
        String[] arrayIDS = fileID.Split(new char[] {'.'});

        for (int i = 0 ; i < arrayIDS.Length ; i ++)
        {
          // Int32.Parse drops leading zeros, so "007.10" gives "7.10"; a non-numeric or empty
          // part, as in "1..2", throws FormatException.
          builder.Append(Int32.Parse(arrayIDS[i]).ToString());
          if (i < arrayIDS.Length - 1)
          {
              builder.Append(".");
          }
        }

        return builder.ToString();
    }

    /// <summary>
    /// Retrieves loader config file version
    /// </summary>
    /// <param name="reader"></param>
    /// <returns></returns>
    public String GetLoaderConfigFileVersion(XmlReader reader)
    {
        String returnvalue = "";

        // Scans forward node by node and stops on the first SystemConfigurationFile start element,
        // leaving the reader there for ParseDeviceNode; if there is none, the reader is exhausted
        // and an empty string is returned.
        while (reader.Read())
        {

            if ((reader.IsStartElement()) &&
                (reader.LocalName == _SystemConfigFile))
            {
                returnvalue = _XmlFormatVersionNamespace;
                if (String.IsNullOrEmpty(reader.GetAttribute("n1:xmlns")) )
                {
                    break;
                }
                else
                {
                    returnvalue = _XmlFormatVersionNamespace;
                    break;
                }
                
            }
        }

        return returnvalue;
    }


    #region Retrieving data from Loader Configuration file

    /// <summary>
    /// Parses the Configuration file and retrieves ALL the configuration data
    /// </summary>
    /// <param name="reader"></param>
    /// <returns></returns>
    public DeviceStructure GetConfigDataFromLoaderFile(XmlReader reader, String version)
    {
        DeviceStructure result = ParseDeviceNode(reader, version);

        return result;
    }


    /// <summary>
    /// Actually recursive method used to parse a Device node.
    /// </summary>
    /// <param name="reader"></param>
    /// <returns></returns>
    public DeviceStructure ParseDeviceNode(XmlReader reader, String version)
    {
        // The first Device element this reader yields names this structure. Every later Device
        // element it reaches, nested or sibling, is parsed recursively through ReadSubtree into
        // SubDevices. Example: a root Device A containing Devices B and C gives A with two
        // SubDevices, B and C, each filled from its own subtree.
        DeviceStructure currentStructure = new DeviceStructure();
        // The latest ConfigurationSlot seen; CfgFile elements attach to it until another slot
        // starts.
        LoaderConfigWrapper currentWrapper = null;
        Boolean firstDevice;

        firstDevice = false;

        while (reader.Read())
        {
            if (reader.IsStartElement())
            {
                String localName = reader.LocalName;
                switch (localName)
                {
                    case _DeviceNode:
                        if (firstDevice)
                        {
                            // The recursive call consumes this element's whole subtree through the
                            // shared reader, so this loop does not revisit its content.
                            currentStructure.SubDevices.Add(ParseDeviceNode(reader.ReadSubtree(), version));
                            continue;
                        }
                        else
                        {
                            firstDevice = true;
                            currentStructure.Slot = reader.GetAttribute(_DeviceNodeAttribute_DeviceSlot); ;
                            currentStructure.DeviceID = reader.GetAttribute(_DeviceNodeAttribute_DeviceID); ;
                            continue;
                        }
                        

                    case _DeviceCompatibilityData:
                        // Steps onto the text child and stores it trimmed, which assumes the
                        // element directly contains text.
                        reader.Read();
                        currentStructure.CompatibilityData = reader.Value.Trim();
                        continue;

                    case _DeviceConfigurationSlot:
                        // Each ConfigurationSlot appends a new wrapper at the end of
                        // Configuration, so Last() is the one just added.
                        currentStructure.Configuration.Add(new LoaderConfigWrapper());
                        currentWrapper = currentStructure.Configuration.Last();
                        currentWrapper.ConfigName = reader.GetAttribute(_DeviceConfigurationSlotAttribute_SlotID);
                        continue;


                    case _ConfigFile:

                        String id = parseFileID(reader.GetAttribute(_ConfigFileAttribute_FileID));
                        String data = "";

                        // Keeps the text of the last Data element in the subtree; without one,
                        // data stays empty.
                        XmlReader subTreeReader = reader.ReadSubtree();
                        while (subTreeReader.Read())
                        {

                            if ((subTreeReader.IsStartElement()) &&
                                (subTreeReader.LocalName == _ConfigFile_Data))
                            {
                                subTreeReader.Read();
                                data = subTreeReader.Value.Trim();                                
                            }

                        }


                        // A CfgFile met before any ConfigurationSlot is parsed but discarded.
                        if (currentWrapper != null)
                        {
                            currentWrapper.ConfigFiles.Add(id, data);
                        }

                        continue;



                        
                }

               

            }
            
        }

        return currentStructure;

    }

    /// <summary>
    /// Checks the compatibility data through the device service.
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public CompatibilityTestResult CheckCompatibilityData(DeviceStructure data)
    {
        // The compatibility string is wrapped in its own object array, and the first result
        // element is cast to CompatibilityTestResult.
        return (CompatibilityTestResult)systemDevice.ExecuteSynchronousDeviceService(_CheckCompatibilityData, 
            new object[] { data.CompatibilityData })[0];
    }

    public bool SetTopologyPM(DeviceStructure data)
    {
        // Passes the whole DeviceStructure to the topology service and returns its first result
        // element as a bool.
        return (bool)systemDevice.ExecuteSynchronousDeviceService(_LoaderSetTopology,
            data)[0];
    }

    #endregion
  }
}
