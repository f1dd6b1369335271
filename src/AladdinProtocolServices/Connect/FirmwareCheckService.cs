using ArchitectureLayer.Services;
using DD = RENLAVO;
using ParametersManager.Valorizations.Attributes;
using ArchitectureLayer.Architecture.ElementsProvider;
using System;
using System.Collections.Generic;
using AladdinSystemServices.Common;
using DtmCommonShared.Model;
using AladdinProtocolServices.Properties;
using Newtonsoft.Json;
using System.IO;
using DtmCommonShared;
using DtmCommonShared.Common;

namespace AladdinProtocolServices.Connect
{
	/// <summary>
	/// FirmwareCheckService.
	/// </summary>
	internal class FirmwareCheckService : AsynchronousService
	{
		#region Constants

		/// <summary>
		/// Service identifier.
		/// </summary>
		private const string SERVICE_ID = "FirmwareCheckService";

		/// <summary>
		/// NewFirmware available attribute path.
		/// </summary>
		private const string NEW_FIRMWARE_AVAILABLE_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#NewFirmwareAvailable";
		private const string DEVICE_PACKAGENUMBER_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DevicePackageNumber";
		/// <summary>
		/// New package number attribute path.
		/// </summary>
		private const string NEW_PACKAGENUMBER_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#NewPackageNumber";

        // status bar 
        private const string CurrentoperationLabel = "MDL#Environment|CFG#DTMStatusBar|PRM#WarningMessage_Area|ATB#label.Text";

      

		/// <summary>
		/// ProductVersion
		/// </summary>
		private const string PRODUCT_VERSION_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ProductVersion";

		#endregion

		#region Attributes

		/// <summary>
		/// Our device brick.
		/// </summary>
		protected DD.SysDev.Architecture.IDeviceBrick deviceBrick;

		/// <summary>
		/// SystemDevice item.
		/// </summary>
		protected DD.SysDev.Architecture.IDeviceBrick systemDeviceBrick;
		
		/// <summary>
		/// Catalog synchronization with the server finished
		/// </summary>
		private bool syncCatalogServer = false;

		/// <summary>
		/// Firmware available attribute.
		/// </summary>
		private IAttribute newFirmwareAvailableAttr;
		private IAttribute devicePackageNumberAttr;
		private IAttribute newPackageNumberAttr;
        // Current operation label
        private StringAttribute currentOperationLabelAttribute;

		private IAttribute productVersionAttr;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="FirmwareCheckService"/> class.
        /// </summary>
        /// <param name="serviceOwner">Owner object.</param>
        public FirmwareCheckService(DD.SysDev.Architecture.IDeviceBrick serviceOwner) : base(SERVICE_ID, serviceOwner)
		{
			//our device brick
			deviceBrick = serviceOwner;
			// Direct child of the system device -> it also can be the system device
			systemDeviceBrick = (serviceOwner as DD.SysDev.Architecture.DeviceBrick)?.GetRootDevice();
		}

		/// <summary>
		/// BeforeRun
		/// </summary>
		/// <param name="arguments"></param>
		/// <returns></returns>
		public override bool BeforeRun(params object[] arguments)
		{
            // Set the current operation label
            if (systemDeviceBrick != null && systemDeviceBrick.ExtraDataParametersManager != null)
            {
                currentOperationLabelAttribute = systemDeviceBrick.ExtraDataParametersManager.GetAttribute(CurrentoperationLabel) as StringAttribute;
            
                if (currentOperationLabelAttribute != null)
                {
                  currentOperationLabelAttribute.ChangeFromString(this, Resources.Message_Check_Firmware_Update);
                }
            }
            return true;
		}

		/// <summary>
		/// OnRun
		/// </summary>
		/// <param name="arguments"></param>
		protected override void OnRun(params object[] arguments)
		{
			try { 
			// Reset the catalog synchronization flag
			syncCatalogServer = false;
				CheckLatestFirmware();
			}catch(Exception) { }
		}

		/// <summary>
		/// AfterRun
		/// </summary>
		/// <param name="interupted"></param>
		/// <param name="arguments"></param>
		/// <returns></returns>
		public override object[] AfterRun(bool interupted, params object[] arguments)
		{
            // Set the current operation label
            if (systemDeviceBrick != null && systemDeviceBrick.ExtraDataParametersManager != null)
            {
                currentOperationLabelAttribute = systemDeviceBrick.ExtraDataParametersManager.GetAttribute(CurrentoperationLabel) as StringAttribute;
            
                if (currentOperationLabelAttribute != null)
                {
                  currentOperationLabelAttribute.ChangeFromString(this, string.Empty);
                }
            }

			return new object[] { true };
		}

		/// <summary>
		/// check latest firmware on server
		/// only one time per day
		/// </summary>
		private void CheckLatestFirmware()
		{
			bool checkLatestFirmware = true;
			DtmCommonShared.CheckFirmware checkFirmware = null;

			// file path to checkFirmware.json
			var fileCheckFirmwarePath = GetFilePath();
			if (File.Exists(fileCheckFirmwarePath))
			{
				// read json file into checkFirmware property
				try
				{
					checkFirmware = JsonConvert.DeserializeObject<DtmCommonShared.CheckFirmware>(File.ReadAllText(fileCheckFirmwarePath));
				}
				catch (Exception)
				{
					// do nothing if can't parse 
				}
				// if file is created from legacy version
				if (checkFirmware == null)
				{
					checkFirmware = new CheckFirmware { CheckLatestFirmware = true };
				}

				checkLatestFirmware = checkFirmware.CheckLatestFirmware;

				// 24 hours = 1 day
				int hours = 24;
				// check last check date, if 24h passed, then do a check
				if (checkLatestFirmware)
				{
					checkLatestFirmware = (DateTime.UtcNow - checkFirmware.LastChecked).TotalHours > hours;
				}
			}
			else
			{
				checkFirmware = new DtmCommonShared.CheckFirmware { CheckLatestFirmware = true };
			}

            ContextFileHelper contextFileHelper = new ContextFileHelper(kernel);
            string softwarePacakgeVersion = contextFileHelper.GetDeliveryPackageNumberFromDevice();
            string productVersion = contextFileHelper.GetBCSoftwareVersion();

            // DevicePackageNumber displays the software package number read from the device,
            // ProductVersion displays the product version
            bool firmwareUploaded = false;  // indicates if there customer firmware upload was executed once
            bool packageFoundToUpgrade = false;  // indicates if there is a newer package which should be updated in the device
          
            if (!string.IsNullOrEmpty(softwarePacakgeVersion))
            {
                DevicePackageNumberAttr?.ChangeFrom(this, softwarePacakgeVersion, true);
            }
            if (!string.IsNullOrEmpty(productVersion))
            {
                ProductVersionAttr?.ChangeFrom(this, productVersion, true);
            }
            if (checkLatestFirmware)
			{

				//populate catalog
				using (FirmwareUpdateHelper firmwareUpdateHelper = new FirmwareUpdateHelper(kernel))
				{
					// Create catalog
					if (firmwareUpdateHelper != null)
					{
                        firmwareUpdateHelper.SyncCatalogWithServerFinished += FirmwareUpdateHelper_SyncCatalogWithServerFinished;

                        firmwareUpdateHelper.SyncWithServer();
                        do
						{
							System.Threading.Thread.Sleep(100);
						} while (!syncCatalogServer);

                        firmwareUpdateHelper.SyncCatalogWithServerFinished -= FirmwareUpdateHelper_SyncCatalogWithServerFinished;
                        // Get all firmware available
                        List<FirmwarePackage> itemsRead = firmwareUpdateHelper.GetAvailablePackagesFromServer();
                        int i = 0;
						foreach (FirmwarePackage package in itemsRead)
						{
                            var packageVersion = string.IsNullOrEmpty(softwarePacakgeVersion) ? package.ProductVersion : new Version(package.PackageVersion);
                            var currentVersion = string.IsNullOrEmpty(softwarePacakgeVersion) ? new Version(productVersion) : new Version(softwarePacakgeVersion);

                            if(i == 0 &&  string.IsNullOrEmpty(softwarePacakgeVersion))
                            {
                                NewPackageNumberAttr?.ChangeFrom(this, package.ProductVersion.ToString(), true);
                                checkFirmware.LatestAvailableProductVersion = package.ProductVersion.ToString();
                            }                            
                            // check if the available package version is higher than the current one
                            if (packageVersion > currentVersion)
							{
                                packageFoundToUpgrade = true;
								NewPackageNumberAttr?.ChangeFrom(this, package.PackageVersion, true);
                                checkFirmware.LatestAvailablePackageVersion = package.PackageVersion;
                            }
                            i++;
                        }
                        SaveFile(checkFirmware);
					}
				}
			}
			else
			{
                // Reading in device is not available
                if (string.IsNullOrEmpty(softwarePacakgeVersion) && !string.IsNullOrEmpty(checkFirmware.LatestAvailableProductVersion))
                {
                    Version packageVersion = new Version(checkFirmware.LatestAvailableProductVersion);
                    Version currentVersion = new Version(string.IsNullOrEmpty(softwarePacakgeVersion)? productVersion: softwarePacakgeVersion);

                    if (packageVersion > currentVersion)
                    {
                        packageFoundToUpgrade = true;
                        NewPackageNumberAttr?.ChangeFrom(this, checkFirmware.LatestAvailablePackageVersion, true);
                    }
                }
                // Reading in device from File
                else if (!string.IsNullOrEmpty(softwarePacakgeVersion) && !string.IsNullOrEmpty(checkFirmware.LatestAvailablePackageVersion))
                {
                    Version packageVersion = new Version(checkFirmware.LatestAvailablePackageVersion);
                    Version currentVersion = new Version(string.IsNullOrEmpty(softwarePacakgeVersion) ? productVersion : softwarePacakgeVersion);

                    if (packageVersion > currentVersion)
                    {
                        packageFoundToUpgrade = true;
                        NewPackageNumberAttr?.ChangeFrom(this, checkFirmware.LatestAvailablePackageVersion, true);
                    }
                }


            }

            if (firmwareUploaded || packageFoundToUpgrade)
			{
				NewFirmwareAvailableAttr?.ChangeFrom(this, true, true);
			}
			else
			{
				NewFirmwareAvailableAttr?.ChangeFrom(this, false, true);
			}
		}

        /// <summary>
        /// Get the filepath
        /// If not available -> create one
        /// </summary>
        /// <returns>File pathname</returns>
        private string GetFilePath()
		{
			string fileCheckFirmwarePath = Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Zallanex Electric"), "TeSys_island"), "CheckFirmware");
            FileInfo info = new FileInfo(fileCheckFirmwarePath);            
            if (!info.Exists && info.Directory != null)
			{
				info.Directory.Create();
			}
			return fileCheckFirmwarePath;
			
		}

		/// <summary>
		/// Save checkFirmware to file
		/// </summary>
		/// <param name="checkFirmware">checkFirmware object from the file or from file</param>
		private void SaveFile(DtmCommonShared.CheckFirmware checkFirmware)
		{
			try
			{

				if (checkFirmware == null)
				{
					checkFirmware = new CheckFirmware { CheckLatestFirmware = true };
				}
				if (checkFirmware != null)
				{
					var fileCheckFirmwarePath = GetFilePath();
					checkFirmware.LastChecked = DateTime.UtcNow;
					// serialize JSON directly to a file
					string serializedObject = JsonConvert.SerializeObject(checkFirmware);
					File.WriteAllText(fileCheckFirmwarePath, serializedObject);
				}
			}
			catch (Exception)
			{
				// if file cannot be saved, then don't continue saving
			}
		}

		/// <summary>
		/// Firmware UpdateHelper_SyncCatalogWithServer
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">firmwareSyncEventArgs</param>
		private void FirmwareUpdateHelper_SyncCatalogWithServerFinished(object sender, FirmwareSyncEventArgs e)
		{
			syncCatalogServer = true;
		}

		/// <summary>
		/// NewFirmwareAvailableAttr
		/// </summary>
		private IAttribute NewFirmwareAvailableAttr
		{
			get
			{
				if (newFirmwareAvailableAttr == null)
				{
					newFirmwareAvailableAttr = systemDeviceBrick?.ExtraDataParametersManager?.GetAttribute(NEW_FIRMWARE_AVAILABLE_ATTR_PATH);
				}
				return newFirmwareAvailableAttr;
			}
		}

		private IAttribute DevicePackageNumberAttr
		{
			get
			{
				if (devicePackageNumberAttr == null)
				{
					devicePackageNumberAttr = systemDeviceBrick?.ExtraDataParametersManager?.GetAttribute(DEVICE_PACKAGENUMBER_ATTR_PATH);
				}
				return devicePackageNumberAttr;
			}
		}
		private IAttribute NewPackageNumberAttr
		{
			get
			{
				if (newPackageNumberAttr == null)
				{
					newPackageNumberAttr = systemDeviceBrick?.ExtraDataParametersManager?.GetAttribute(NEW_PACKAGENUMBER_ATTR_PATH);
				}
				return newPackageNumberAttr;
			}
		}

		/// <summary>
		/// ProductVersionAttr
		/// </summary>
		private IAttribute ProductVersionAttr
		{
			get
			{
				if (productVersionAttr == null)
				{
					productVersionAttr = systemDeviceBrick?.ExtraDataParametersManager?.GetAttribute(PRODUCT_VERSION_ATTR_PATH);
				}
				return productVersionAttr;
			}
		}
	}
}
