/*
 * Writes one device's loader data as XML through a caller-supplied XmlWriter. The output is a
 * Device element with ID and slot attributes, a compatibility element holding the technological
 * load set, and one ConfigurationSlot element per configuration with a CfgFile child per file. The
 * same service is then run on each sub-device so their Device elements nest inside before this one
 * is closed. Configurations and identification come from two other services executed synchronously
 * on the owning device. Every helper switches on a format version, but any version, known or not,
 * takes the same branch.
 */
using System;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.System;


namespace RENLAVO.SysDev.Device
{
	[DefaultService(true)]
	public class ExportDeviceLoaderData : SynchronousService
	{
		/// <summary>
		/// Also used to run this same service on each sub-device, which makes the export recurse
		/// through the whole device tree.
		/// </summary>
		private const string _ServiceId = "ExportDeviceLoaderData";
        /// <summary>
        /// Queried on the owning device; element 0 of its result is taken as the list of
        /// configurations, each with a name and a file-id-to-data dictionary.
        /// </summary>
        private const string _ServiceId_GetDeviceConfiguration = "LoaderGetDeviceConfiguration";
        /// <summary>
        /// Queried on the owning device; element 0 of its result is used as the device ID and
        /// element 1 as the slot, both as strings.
        /// </summary>
        private const string _ServiceId_GetDeviceIdentification = "LoaderGetDeviceIdentification";

		#region configuration file literal
		#region common literal

		/// <summary>
		/// Only compared in the version switches below; it is never written to the output as an XML
		/// namespace.
		/// </summary>
		protected const string _XmlFormatVersion = "http://schemas.vendor.example/ML/configuration/1.0";
		protected const string _XmlFormatVersionNamespace = "V1";
		private const string _DeviceNode = "Device";
		private const string _DeviceNodeAttribute_DeviceSlot = "DeviceSlot";
        private const string _DeviceNodeAttribute_DeviceID = "DeviceID";

		private const string _DeviceCompatibilityData = "DeviceCompatibilityData";

		private const string _DeviceConfigurationSlot = "ConfigurationSlot";
		private const string _DeviceConfigurationSlotAttribute_SlotID = "ConfigurationSlotID";

		private const string _ConfigFile = "CfgFile";
		private const string _ConfigFileAttribute_DataSize = "DataSize";
		private const string _ConfigFileAttribute_FileID = "CfgFileID";
		private const string _ConfigFile_Data = "Data";
		#endregion
		#endregion

		/// <summary>
		/// Set once from the owner, so the owner must implement IDeviceBrick or the constructor's
		/// cast throws InvalidCastException.
		/// </summary>
		private IDeviceBrick deviceBrick;
		public ExportDeviceLoaderData(IArchitectureElement serviceOwner)
			: base(_ServiceId, serviceOwner)
		{
			deviceBrick = (IDeviceBrick)serviceOwner;
		}

		/// <summary>
		/// Expects arguments[0] to be an XmlWriter positioned where an element may start and
		/// arguments[1] to be the load set string. It returns a one-element array whose boolean is
		/// false only when a sub-device reported false.
		/// </summary>
		protected override object[] DoExecute(params object[] arguments)
		{
			#region arguments retrieving

            // The same two arguments, in the same order, are passed on to each sub-device.
            XmlWriter writer = (XmlWriter)arguments[0];
            string technologicalLoadSet = (string)arguments[1];

			#endregion

			#region service implementation

			//Default the return value
			bool success = true;
            //get the name of the file
            List<LoaderConfigWrapper> files = (List<LoaderConfigWrapper>)deviceBrick.ExecuteSynchronousDeviceService(_ServiceId_GetDeviceConfiguration)[0];

			//write the device reference
			StartWritingDeviceNode(writer, _XmlFormatVersion);

            //and the technological load set
            WriteCompatibilityData(writer, _XmlFormatVersion, technologicalLoadSet);

			//loop on the files
            List<LoaderConfigWrapper>.Enumerator configEnumerator = files.GetEnumerator();

            // Each configuration opens its ConfigurationSlot, writes its files and closes it, so
            // elements stay balanced for the next configuration.
            while(configEnumerator.MoveNext())
			{
				//write the file reference
                StartWritingConfigNode(writer, _XmlFormatVersion, configEnumerator.Current.ConfigName);

                //loop on all files
                Dictionary<string, string>.Enumerator enumerator = configEnumerator.Current.ConfigFiles.GetEnumerator();
                // Each key is a dotted numeric file id and each value the file data; files are
                // written in the dictionary's enumeration order.
                KeyValuePair<string, string> pair;
                while (enumerator.MoveNext())
                {
                    pair = enumerator.Current;
                    WriteFileNode(writer, _XmlFormatVersion, pair.Key, pair.Value);
                }


                //close configuration
                writer.WriteEndElement();
                
			}
			//loop on the children
			foreach (IDeviceBrick subDevice in deviceBrick.SubDevices.Values)
			{
				//Call recursive all the children
				object[] results = subDevice.ExecuteSynchronousDeviceService(_ServiceId, new object[] { writer, technologicalLoadSet });

				// The sub-device's service has already run when this line is reached, so later
				// sub-devices are still written after an earlier one fails.
				success = success && (bool)results[0];
			}

			//close device
			writer.WriteEndElement();
			// The Device element opened by StartWritingDeviceNode is closed just above, after all
			// children, so each sub-device's element sits inside its parent's.
			return new object[] { success };

			#endregion
		}

		/// <summary>
		/// Leaves the Device element open; the caller must write its content and then call
		/// WriteEndElement.
		/// </summary>
		protected void StartWritingDeviceNode(XmlWriter writer, string version)
		{
			switch (version)
			{
				default:
				case _XmlFormatVersion:
					writer.WriteStartElement(_DeviceNode);
					// Identification is fetched on every call, so it reflects the device's current
					// state rather than a cached value.
					object[] deviceIden = deviceBrick.ExecuteSynchronousDeviceService(_ServiceId_GetDeviceIdentification);
					writer.WriteAttributeString(_DeviceNodeAttribute_DeviceID, (string)deviceIden[0]);
					writer.WriteAttributeString(_DeviceNodeAttribute_DeviceSlot, (string)deviceIden[1]);
					break;
			}
		}

		

		/// <summary>
		/// Writes the load set as the escaped text of a single element; a null value writes an
		/// empty element.
		/// </summary>
		protected void WriteCompatibilityData(XmlWriter writer, string version, string compatData)
		{
			switch (version)
			{
				default:
				case _XmlFormatVersion:
					//Write TLS as data of a specific node
					writer.WriteElementString(_DeviceCompatibilityData, compatData);
					break;
			}
		}

		/// <summary>
		/// Leaves ConfigurationSlot open so CfgFile elements can be added; DoExecute closes it.
		/// </summary>
		protected void StartWritingConfigNode(XmlWriter writer, string version, string confId)
		{
			switch (version)
			{
				default:
				case _XmlFormatVersion:
					writer.WriteStartElement(_DeviceConfigurationSlot);
					writer.WriteAttributeString(_DeviceConfigurationSlotAttribute_SlotID, confId);
					break;
			}
		}

		/// <summary>
		/// Pads each dot-separated part of the file id to three digits, e.g. "1.2.30" becomes
		/// "001.002.030", while "1234" keeps its four digits. A non-numeric or empty part makes
		/// int.Parse throw, which aborts the export.
		/// </summary>
		protected void WriteFileNode(XmlWriter writer, string version, string fileId, string fileData)
		{
			//File Id is NN.XX.YYY format needs to be translatebefore persisting
			string [] fileIdArray = fileId.Split('.');
			StringBuilder fileIdTranslated = new StringBuilder();
			for(int i=0 ; i<fileIdArray.Length ; i++)
			{
				fileIdTranslated.Append(int.Parse(fileIdArray[i]).ToString("000"));
				if(i<fileIdArray.Length - 1)
				{
					fileIdTranslated.Append(".");
				}
			}
			
			switch (version)
			{
				default:
				case _XmlFormatVersion:
					writer.WriteStartElement(_ConfigFile);
					writer.WriteAttributeString(_ConfigFileAttribute_FileID, fileIdTranslated.ToString());
					// DataSize is the character count of the data string, not a byte count.
					writer.WriteAttributeString(_ConfigFileAttribute_DataSize, fileData.Length.ToString());
					writer.WriteElementString(_ConfigFile_Data, fileData);
					writer.WriteEndElement();
					break;
			}
		}
	}
}
