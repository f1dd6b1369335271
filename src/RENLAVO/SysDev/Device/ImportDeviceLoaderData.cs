/*
 * Reads a loader configuration from an XmlReader and routes it down the device tree. Each
 * non-empty Device element is matched to a direct sub-device by its id and slot attributes, and
 * the element's subtree is handed to the same service on that sub-device. Each non-empty
 * ConfigurationSlot element goes to an overridable hook, which by default reports true. Results
 * are combined so that one failure makes the result false without stopping the walk.
 */
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.Device
{
	[DefaultService(true)]
	public class ImportDeviceLoaderData : SynchronousService
	{
		#region service Id

		/// <summary>
		/// Public and reused when calling this service on a sub-device, which makes the import
		/// recursive.
		/// </summary>
		public const string _ServiceId = "ImportDeviceLoaderData";

		#endregion

		#region configuration file literal

		private const string _SystemConfigFile = "SystemConfigurationFile";

		private const string _SystemConfigFileAttribute_TransferMode = "SystemCfgTransferMode";

		private const string _SystemConfigFileAttribute_ProductFamilly = "SystemCfgProductID";

		private const string _SystemConfigFileComment = "SystemConfigurationFilecomment";

		private const string _DeviceNode = "Device";

		private const string _DeviceNodeAttribute_DeviceSlot = "DeviceSlot";
        private const string _DeviceNodeAttribute_DeviceID = "DeviceId";

		private const string _DeviceCompatibilityData = "DeviceCompatibilityData";

		private const string _DeviceConfigurationSlot = "ConfigurationSlot";
		private const string _DeviceConfigurationSlotAttribute_SlotID = "ConfigurationSlotID";

		private const string _ConfigFile = "CfgFile";
		private const string _ConfigFileAttribute_DataSize = "DataSize";
		private const string _ConfigFileAttribute_FileID = "CfgFileID";
		private const string _ConfigFile_Data = "Data";
		#endregion

		private IDeviceBrick deviceBrick;

		public ImportDeviceLoaderData(IArchitectureElement serviceOwner) : base(_ServiceId, serviceOwner)
		{
			deviceBrick = (IDeviceBrick)serviceOwner;
		}

		protected override object[] DoExecute(params object[] arguments)
		{
			#region arguments retrieving

            // arguments[0] must be an XmlReader; the loop below reads it forward to its end.
            global::System.Xml.XmlReader reader = (global::System.Xml.XmlReader)arguments[0];

			#endregion

			#region service implementation

			//Default the return value
			bool success=true;

			//browse all node of the configuration file
			while (reader.Read())
			{
				//find a node 
				if (reader.IsStartElement())
				{
					//device node to manage the configuration of subDevice
					if (reader.Name == _DeviceNode && !reader.IsEmptyElement)
					{
						//find device to configure
						IDeviceBrick subDed = findDeviceToConfigure(reader);
						
						// A Device element with no matching sub-device is passed over. Calling
						// first and combining with success after means a sub-device is still
						// configured when an earlier step already failed.
						if(subDed != null)
						{
							//call the device load
							success = CallImportDeviceLoaderDataOnSubDevice(subDed, new object[]{reader.ReadSubtree()}) && success;
						}
					}
					//configuration slot node to get the configuration data
					else if (reader.Name == _DeviceConfigurationSlot && !reader.IsEmptyElement)
					{
						//manage configuration data
						success = GetDataAndConfigureDevice(reader) && success;
					}
				}
			}

			return new object[] { success };

			#endregion
		}


		/// <summary>
		/// Runs the import service on the given device and returns element 0 of its result as a
		/// bool.
		/// </summary>
		private bool CallImportDeviceLoaderDataOnSubDevice(IDeviceBrick deviceBrick, params object[] arguments)
		{
			return (bool)deviceBrick.ExecuteSynchronousDeviceService(_ServiceId, arguments)[0];
		}

		

		/// <summary>
		/// Returns the first direct sub-device whose DeviceId and SlotId both equal the element's
		/// attributes, or null. Deeper descendants are reached only through the recursion, and a
		/// missing attribute compares as null.
		/// </summary>
		private IDeviceBrick findDeviceToConfigure(global::System.Xml.XmlReader reader)
		{
			//Default return value
			IDeviceBrick idDevice = null;

			//get the id from the configuration file
			string id = reader.GetAttribute(_DeviceNodeAttribute_DeviceID);
			string slot = reader.GetAttribute(_DeviceNodeAttribute_DeviceSlot);
			//loop on the device children
			foreach (IDeviceBrick subDevice in deviceBrick.SubDevices.Values)
			{
				if( (subDevice.DeviceId == id) && (subDevice.SlotId == slot))
				{
                    idDevice = subDevice;
					break;
				}
			}

			return idDevice;
		}

		
		/// <summary>
		/// Called with the reader on a ConfigurationSlot start element. The base version reads
		/// nothing and reports success; derived classes supply the per-protocol parsing.
		/// </summary>
		protected virtual bool GetDataAndConfigureDevice(global::System.Xml.XmlReader reader)
		{
			bool success = true;
			//to be overridden by specific protocol
			return success;
		}
	}
}
