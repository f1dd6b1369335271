/*
 * Refreshes the drive configuration held in the DTM from the connected device, driving the status
 * bar while it runs. BeforeExecute resolves status-bar and state attributes from the root device's
 * extra-data manager and creates a ContextFileHelper. DoExecute raises a file-transfer flag, runs
 * RefreshConfiguration, then always updates unit-id mapping and flags a collection update.
 * EndExecute reads the success flag left by DoExecute to decide on post-upload updates and the
 * timestamp, then resets the status bar. RefreshConfiguration either rebuilds the avatar topology
 * from an uploaded context file or downloads only setting files whose summary hashes differ.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using ArchitectureLayer.Services;
using AladdinProtocolServices.Common;
using AladdinProtocolServices.Properties;
using AladdinSystemServices.Common;
using RENLAVO.FM.Architecture;
using RENLAVO.ProtMgr.Architecture;
using RENLAVO.SysDev.Architecture;
using DtmCommonShared;
using DtmCommonShared.Common;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Services;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Model;
using AladdinDriveFunctionServices;
using ParametersManager.Valorizations.Parameters;

namespace AladdinProtocolServices.Upload
{
	class RefreshConfigurationDriveV1 : SynchronousService
	{

		/// <summary>
		/// Id handed to the base service; it differs from the class name.
		/// </summary>
		private const string serviceId = "RefreshConfigurationDevice";

		/// <summary>
		/// Formatted with a slot id such as "DEV#Drive$DEV#Slot0" to get that slot's parameter
		/// brick short name.
		/// </summary>
		private const string PARAMETER_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";
		private const string progressbarvaluePath = "MDL#Environment|CFG#DTMStatusBar|PRM#ProgressAction_Area|ATB#progressBar.Value";
		private const string progressBarRollingModeAttrPath = "MDL#Environment|CFG#DTMStatusBar|PRM#ProgressAction_Area|ATB#progressBar.UseRollingMode";
		private const string currentoperationLabel = "MDL#Environment|CFG#DTMStatusBar|PRM#CurrentOperation_Area|ATB#label.Text";
		private const string operateTimeStamp = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#OperateSettingPanelTimeStamp|ATB#value";
		private const string dtmSynchronizedPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#DtmSynchronized|ATB#value";
		private const string continueInLockmodePath = "MDL#Environment|CFG#ProtectionStates|PRM#ContinueInLockMode|ATB#value";
		/// <summary>
		/// All three {0} markers take the same index, e.g. index 3 gives
		/// ...CFG#Slot3_Temp|PRM#Slot3_Identification|ATB#Slot3_ID.
		/// </summary>
		private const string SLOT_ID_PATH = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification|ATB#Slot{0}_ID";

		private const string SLOT_TYPE_PATH = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification|ATB#Slot{0}_Type";

		private const string SLOT_PARENT_PATH = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification|ATB#Slot{0}_Parent";
		/// <summary>
		/// Chooses the refresh path in RefreshConfiguration and is set back to false after a
		/// topology rebuild.
		/// </summary>
		private const string contextFileExistsAtbPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#CONTEXT_FILE_EXISTS";
		private const string FILE_TRANSFER_IN_PROGRESS = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#FileTransferInProgress";
		private const string NEED_COLLECTION_UPDATE = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#NeedCollectionUpdate";

		private readonly ParametersManagerPort parametersManagerPort;
		private readonly IDeviceBrick deviceBrick;
		private readonly IProtocolsManagerPort protocolsManager;
		private readonly IDeviceBrick systemDeviceBrick;


		// To Refresh Progress Action Label
		private BooleanAttribute progressBarRollingModeAttr;
		/// <summary>
		/// Resolved in BeforeExecute and possibly null when a path is missing, so each use below is
		/// null-checked.
		/// </summary>
		private Int16Attribute progressBarValueAttribute;
		private StringAttribute currentOperationLabelAttribute;
		private StringAttribute operateTimeStampAttribute;
		private IAttribute dtmSynchonized;

		/// <summary>
		/// Taken from the first string argument; only "OnlineCompare" changes the progress title.
		/// </summary>
		string currentUC;
		/// <summary>
		/// Written by DoExecute and read by EndExecute, so EndExecute depends on the preceding
		/// DoExecute of the same run.
		/// </summary>
		bool refreshSuccessed;

		CommunicationProvider communicationProvider;
		ContextFileHelper contextFileHelper;

		AvatarTopology avatarTopology;
		TopologyHelper topologyHelper;

		private IAttribute fileTransferInProgressAttribute;
		private IAttribute needCollectionUpdateAttribute;
		

		public RefreshConfigurationDriveV1(IDeviceBrick serviceOwner)
					: base(serviceId, serviceOwner)
		{
			this.deviceBrick = serviceOwner;
			// The root device owns the extra-data, slot and topology parameters this service reads
			// and writes.
			this.systemDeviceBrick = serviceOwner.GetRootDevice();
			this.parametersManagerPort = deviceBrick.ParametersManager as ParametersManagerPort;
			this.protocolsManager = serviceOwner.ProtocolsManager;
			// The helper works on the root device to clear slots and fill device details during a
			// topology rebuild.
			this.topologyHelper = new TopologyHelper(systemDeviceBrick);
		}

		public override bool BeforeExecute()
		{
			// Without a root device or extra-data manager, the attribute fields are not reassigned
			// and keep their existing values.
			if (this.systemDeviceBrick != null && this.systemDeviceBrick.ExtraDataParametersManager != null)
			{
				this.progressBarValueAttribute = this.systemDeviceBrick.ExtraDataParametersManager.GetElement(progressbarvaluePath) as Int16Attribute;
				this.currentOperationLabelAttribute = this.systemDeviceBrick.ExtraDataParametersManager.GetElement(currentoperationLabel) as StringAttribute;
				this.currentOperationLabelAttribute = this.systemDeviceBrick.ExtraDataParametersManager.GetAttribute(currentoperationLabel) as StringAttribute;
				this.progressBarRollingModeAttr = this.systemDeviceBrick.ExtraDataParametersManager.GetAttribute(progressBarRollingModeAttrPath) as BooleanAttribute;
				this.operateTimeStampAttribute = this.systemDeviceBrick.ExtraDataParametersManager.GetAttribute(operateTimeStamp) as StringAttribute;
				this.dtmSynchonized = this.systemDeviceBrick.ExtraDataParametersManager.GetElement(dtmSynchronizedPath) as IAttribute;
			}

			if (currentOperationLabelAttribute != null)
			{
				currentOperationLabelAttribute.ChangeFromString(this, Resources.REFRESHING_DATA);
			}

			// Created once per instance and reused by later runs.
			if (contextFileHelper == null)
			{
				contextFileHelper = new ContextFileHelper(kernel);
			}

			// Null-conditional lookups leave these null when the root or manager is missing;
			// DoExecute uses ?. on them.
			fileTransferInProgressAttribute = systemDeviceBrick?.ExtraDataParametersManager?.GetAttribute(FILE_TRANSFER_IN_PROGRESS);
			needCollectionUpdateAttribute = systemDeviceBrick?.ExtraDataParametersManager?.GetAttribute(NEED_COLLECTION_UPDATE);
			fileTransferInProgressAttribute = systemDeviceBrick?.ExtraDataParametersManager?.GetAttribute(FILE_TRANSFER_IN_PROGRESS);
			return base.BeforeExecute();
		}

		protected override object[] DoExecute(params object[] arguments)
		{
			// Reset first so a thrown exception still reports false.
			refreshSuccessed = false;
			// A non-string or missing first argument yields an empty use case, which never matches
			// "OnlineCompare".
			if (arguments != null
					 && arguments.Length != 0
					 && arguments[0] is string)
			{
				currentUC = arguments[0] as string;
			}
			else
			{
				currentUC = string.Empty;
			}

			// Hide attribute for refreshing topology
			if (this.progressBarRollingModeAttr != null)
			{
				// Rolling mode stays on until EndExecute switches it off.
				this.progressBarRollingModeAttr.ChangeFrom(this, true);
			}

			try
			{
				// Raised before the refresh and lowered in finally, so it is cleared even when
				// RefreshConfiguration throws.
				fileTransferInProgressAttribute?.ChangeFrom(this, true, true);
				refreshSuccessed = RefreshConfiguration();
			}
			catch (Exception ex)
			{
				// The exception is only traced; the caller sees false.
				Trace.WriteLine("SHG::Referesh Configuration:Exception" + ex.Message);
			}
			finally
			{
				// The property getter lazily loads the topology, so the field is filled by the
				// time it is used on the next line.
				if (AvatarTopology != null)
				{
					avatarTopology.UpdateUnitIdMapping();
				}
				// Raised whether or not the refresh succeeded.
				needCollectionUpdateAttribute?.ChangeFrom(this, true, true);
				fileTransferInProgressAttribute?.ChangeFrom(this, false, true);
			}

			return new object[] { refreshSuccessed };
		}

		public override void EndExecute()
		{
			// Post-upload updates run only after success; the CommunicationProvider property
			// resolves the provider on first use.
			if(refreshSuccessed)
			    Common.Utils.UpdatePostUploadParamteres(kernel, CommunicationProvider);
			// Update signature when reading the data
			if (systemDeviceBrick != null && systemDeviceBrick.SynchronousServiceExists("ParametersManagerServices"))
			{
				// The signature flag is updated whether or not the refresh succeeded.
				object[] arguments = new object[] { PMServicesType.UpdateSignatureFlag, "UpdateSignatureFlag", true };
				systemDeviceBrick.ExecuteSynchronousDeviceService("ParametersManagerServices", arguments);
			}

			//Upload from context has finished, its time to update the timestamp
			if (refreshSuccessed && operateTimeStampAttribute != null)
			{
				// Uses the current culture with an unpadded day, full month name and a 12-hour
				// clock with AM/PM designator.
				operateTimeStampAttribute.ChangeFrom(this, DateTime.Now.ToString("d MMMM yyyy hh:mm:ss tt"), true);
			}

			if (currentOperationLabelAttribute != null)
			{
				// These resets undo the status-bar changes made in BeforeExecute, DoExecute and
				// NotifyProgress.
				currentOperationLabelAttribute.ChangeFromString(this, String.Empty);
			}

			if (progressBarValueAttribute != null)
			{
				progressBarValueAttribute.ChangeFromString(this, "0");
			}

			if (this.progressBarRollingModeAttr != null)
			{
				this.progressBarRollingModeAttr.ChangeFrom(this, false);
			}
			base.EndExecute();
		}
		/// <summary>
		/// Refresh Configuration using Context.xml file
		/// </summary>
		private bool RefreshConfiguration()
		{
			// Stays false unless one of the two paths sets it.
			bool status = false;
			// Set when a setting-file upload returns null, which stops further uploads.
			bool timedOut = false;
			// With total and current both 0 the bar shows 100, because current >= total in
			// NotifyProgress.
			NotifyProgress("OnlineCompare".Equals(currentUC) ? Resources.Message_Online_compare_in_progress : Resources.REFRESHING_DATA, 0, 0);
			// False means no context flag: the topology is rebuilt from the uploaded context file;
			// otherwise only changed setting files are fetched.
			if (systemDeviceBrick.ExtraDataParametersManager.GetAttribute(contextFileExistsAtbPath).AsBoolean() == false)
			{
				List<AvatarDevice> projectInfo;

				// Upload Context.xml to parse topology
				var ret = contextFileHelper.UploadAndParseTopologyFile(out projectInfo);

				// Get devices from island
				var islandInfo = contextFileHelper.GetIslandDevices();

				// The topology is rebuilt only when the device lists differ and the upload
				// succeeded; status reports the upload result either way.
				if (!CompareDevices(islandInfo, projectInfo))
				{
					if (ret)
					{
						UpdateFromDeviceWithoutContext(projectInfo);
					}
				}
				status = ret;
			}
			else
			{
				// Upload summary file from device
				byte[] islandSummary = contextFileHelper.GetSummaryFileFromDevice();
				byte[] projectSummary = null;
				Dictionary<string, SummaryFileInfo> projectInfo = null;
				// Produces the DTM-side summary bytes and a map from file name to its slot id.
				contextFileHelper.BuildSummaryFileHash(out projectSummary, out projectInfo);

				SummaryFileModel islandModel = new SummaryFileModel();
				bool ret1 = islandModel.ParseBinary(islandSummary);
				SummaryFileModel projectModel = new SummaryFileModel();
				bool ret2 = projectModel.ParseBinary(projectSummary);

				List<SummaryFileInfo> fileToDownload = new List<SummaryFileInfo>();

				// compare summary.xml files
				bool summariesComparable = ret1 && ret2 && islandModel.FileInfos.Count == projectModel.FileInfos.Count;
				if (summariesComparable)
				{
					int i;
					for (i = 0; i < islandModel.FileInfos.Count; i++)
					{
						// Context.xml is never re-downloaded; other files are fetched when their
						// hash differs at the same index.
						if (!"Context.xml".Equals(islandModel.FileInfos[i].FileName) && !string.Equals(islandModel.FileInfos[i].FileHash, projectModel.FileInfos[i].FileHash))
						{
							string fileName = islandModel.FileInfos[i].FileName;
							// The island file name is looked up in the DTM map to find which slot
							// the file belongs to.
							string slotId = projectInfo[fileName].SlotId;
							fileToDownload.Add(new SummaryFileInfo
							{
								FileName = fileName,
								SlotId = slotId
							});
						}
					}
				}

				// Files upload one at a time; the first null result stops the loop and leaves
				// later items without data.
				foreach (var item in fileToDownload)
				{
					var fileData = contextFileHelper.UploadSettingFile(item.FileName);
					if (fileData != null)
					{
						item.FileData = fileData;
					}
					else
					{
						timedOut = true;
						break;
					}
				}
				// When only the island summary fails to parse, the list is empty, so status is
				// true with nothing applied. When both parse but counts differ, this branch is
				// skipped.
				if (!timedOut && (summariesComparable || !ret1) && AvatarTopology != null)
				{
					status = true;
					foreach (var item in fileToDownload)
					{
						// Files whose slot has no avatar are dropped.
						var ata = AvatarTopology.Avatars.Find((a) => { return a.SlotId == item.SlotId; });
						if (ata != null)
						{
							string parameterBrickShortName = string.Format(PARAMETER_BRICK_PATH, ata.SlotId);
							var parameterBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parameterBrickShortName);
							IModel model = parameterBrick?.GetModel("DeviceParameters");
							// IPCL-NG.cfg goes into the INSP file at V1; every other file goes
							// into AvatarSettings at the version reported for that avatar.
							if (string.Equals(item.FileName, "IPCL-NG.cfg", StringComparison.InvariantCulture))
							{
								// Set file to INSP
								if (model != null)
								{
									model.SetFileContent("INSP", "V1", item.FileData);
								}
							}
							else
							{
								string version = contextFileHelper.GetFileVersion("AvatarSettings", ata.ID);
                                if (model != null)
                                {
                                    model.SetFileContent("AvatarSettings", version, item.FileData, "AvatarSettings");
                                }
							}
						}
					}
				}
				else if (this.protocolsManager.IsInTimeout() || timedOut)
				{
					// The dialog's chosen value is not used.
					DisplayModalDialogBox("TransferInterruptionDangerScreen", false, "UP");
				}
			}
			return status;
		}

		/// <summary>
		/// True only when both lists are non-null, equally long and have equal Reference at each
		/// index; e.g. lengths 2 and 3 give false.
		/// </summary>
		private bool CompareDevices(List<AvatarDevice> projectDevices, List<AvatarDevice> islandDevices)
		{
			bool ret = true;
			if (projectDevices != null
					 && islandDevices != null
					 && projectDevices.Count == islandDevices.Count)
			{
				for (int i = 0; i < projectDevices.Count; i++)
				{
					if (!projectDevices[i].Reference.Equals(islandDevices[i].Reference))
					{
						ret = false;
						break;
					}
				}
			}
			else
			{
				ret = false;
			}
			return ret;
		}

		private void UpdateFromDeviceWithoutContext(List<AvatarDevice> islandDevices)
		{
			if (systemDeviceBrick != null && islandDevices != null)
			{
				// Trims surplus trailing devices and resets IO, safety and VIM state before the
				// list is realigned by index.
				ClearAvatarTopology(islandDevices);

				for (int i = 0; i < islandDevices.Count; i++)
				{
					var islandDeviceInfo = islandDevices[i];
					AvatarDevice avatar = null;
					// Indexes past the current list get no existing avatar and are simply
					// appended.
					if (AvatarTopology.Devices.Count > i)
					{
						avatar = AvatarTopology.Devices[i];
					}

					if (avatar != null)
					{
						if (islandDeviceInfo.Reference.Equals(avatar.Reference))
						{
							continue;
						}
						else
						{
							// The mismatched avatar is removed and its slot cleared, so the new
							// device takes the same index and the list keeps the island order.
							AvatarTopology.Devices.RemoveAt(i);
							topologyHelper.ClearSlot(avatar.SlotId);
						}
					}
					AddNewDevice(i, islandDeviceInfo);
					// Drives also get their details written to the fixed slot-0 path.
					if (islandDeviceInfo.Type == DeviceType.DeviceType_Drive)
					{
						topologyHelper.UpdateDeviceDetails(islandDeviceInfo.Type, "DEV#Drive$DEV#Slot0", islandDeviceInfo);
					}
				}
				// Hide confirmation dialog box
				systemDeviceBrick.ExtraDataParametersManager.GetAttribute(contextFileExistsAtbPath)?.ChangeFrom(this, false, true);
				(systemDeviceBrick as SystemDeviceBrick)?.ApplyTopology(false);
			}
		}

		private void AddNewDevice(int index, AvatarDevice islandDeviceInfo)
		{
			// Only the slot number is used; it stays 0 when no free slot is found.
			GetEmptySlot(out int slotId);

			string attributeSlotIdPath;
			string attributeSlotTypePath;
			string attributeSlotParentPath;
			string slotId2;
			// A drive always uses slot 0; e.g. other devices with slots 1 and 2 taken and 3 empty
			// get "DEV#Drive$DEV#Slot3".
			if (islandDeviceInfo.Type == DeviceType.DeviceType_Drive)
			{
				attributeSlotIdPath = string.Format(SLOT_ID_PATH, 0);
				attributeSlotTypePath = string.Format(SLOT_TYPE_PATH, 0);
				attributeSlotParentPath = string.Format(SLOT_PARENT_PATH, 0);
				slotId2 = string.Format("DEV#Drive$DEV#Slot{0}", 0);
			}
			else
			{
				attributeSlotIdPath = string.Format(SLOT_ID_PATH, slotId);
				attributeSlotTypePath = string.Format(SLOT_TYPE_PATH, slotId);
				attributeSlotParentPath = string.Format(SLOT_PARENT_PATH, slotId);
				slotId2 = string.Format("DEV#Drive$DEV#Slot{0}", slotId);
			}

			IAttribute attributeSlotId = systemDeviceBrick.ParametersManager.GetElement(attributeSlotIdPath) as IAttribute;
			IAttribute attributeSlotType = systemDeviceBrick.ParametersManager.GetElement(attributeSlotTypePath) as IAttribute;
			IAttribute attributeSlotParent = systemDeviceBrick.ParametersManager.GetElement(attributeSlotParentPath) as IAttribute;

			AvatarDevice avatar = new AvatarDevice
			{
				Id = islandDeviceInfo.Id,
				Position = islandDeviceInfo.Position,
				ParentSlotId = String.Empty,
				SlotId = slotId2,
				Type = islandDeviceInfo.Type,
				Reference = islandDeviceInfo.Reference,
				Tag = islandDeviceInfo.Tag,
			};



			// Slot attributes are written only when all three exist, but the avatar is inserted
			// regardless.
			if (attributeSlotId != null && attributeSlotType != null && attributeSlotParent != null)
			{
				attributeSlotId.ChangeFrom(this, islandDeviceInfo.Id, true);
				attributeSlotType.ChangeFrom(this, "Device", true);
				attributeSlotParent.ChangeFrom(this, String.Empty, true);
			}
			AvatarTopology.Devices.Insert(index, avatar);
		}

		/// <summary>
		/// Scans slots 1 to 49, skipping 0, and returns the first whose ID attribute is empty.
		/// </summary>
		private IParameter GetEmptySlot(out int slotId)
		{
			IParameter emptyParameter = null;
			slotId = 0;
			for (int i = 1; i < 50; i++)
			{
				string attributeSlotIdPath = string.Format(SLOT_ID_PATH, i);
				IAttribute attributeSlot = systemDeviceBrick.ParametersManager.GetElement(attributeSlotIdPath) as IAttribute;
				if (attributeSlot != null && string.IsNullOrEmpty(attributeSlot.AsString()))
				{
					slotId = i;
					emptyParameter = attributeSlot.Parent as IParameter;
					break;
				}
			}
			return emptyParameter;
		}

		private void ClearAvatarTopology(List<AvatarDevice> islandDevices)
		{
			// Only trailing devices are removed, one at a time, each clearing its slot.
			while (islandDevices.Count < AvatarTopology.Devices.Count)
			{
				AvatarDevice last = AvatarTopology.Devices[AvatarTopology.Devices.Count - 1];
                AvatarTopology.Devices.RemoveAt(AvatarTopology.Devices.Count - 1);
				topologyHelper.ClearSlot(last.SlotId);
			}
			AvatarTopology.SafetyTopology.SafeGroupList.Clear();
			AvatarTopology.IoDevices.Clear();
			// Position counters restart at 1 for the devices that are added next.
			AvatarTopology.LastIODevicePostion = Convert.ToUInt16(1);
			AvatarTopology.LastPowerDevicePostion = Convert.ToUInt16(1);
			AvatarTopology.VimLinkedAvatars.Clear();
			UpdateVIM();

		}

		private void UpdateVIM()
		{
			// Sets the slot-0 drive's DevicePosition to 0 in its parameter brick.
			string shortName = string.Format(PARAMETER_BRICK_PATH, "DEV#Drive$DEV#Slot0");
			ParametersManagerBrick parameterBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(shortName);
			if (parameterBrick != null)
			{
                (parameterBrick.GetElement("MDL#DeviceParameters|CFG#DeviceModule|ATB#DevicePosition") as IAttribute)?.ChangeFrom(this, 0, true);
            }
		}

		/// <summary>
		/// Shows the panel through the first FunctionsManagerBrick and returns its first result;
		/// returns 0 when there is none.
		/// </summary>
		private int DisplayModalDialogBox(string panelId, bool showBorder, params object[] userData)
		{
			int chosenValue = 0;
			IList<FunctionsManagerBrick> fmList;
			fmList = kernel.ElementsProvider.GetElements<FunctionsManagerBrick>();
			if (fmList.Count > 0)
			{
				var fmBrick = fmList[0];
				object[] results;
				if (showBorder)
				{
					results = fmBrick.DisplayComplexDialogBox(panelId, userData);
				}
				else
				{
					results = fmBrick.DisplayComplexDialogBoxNoBorder(panelId, userData);
				}
				chosenValue = (int)results[0];
			}
			return chosenValue;
		}

		/// <summary>
		/// A null title with both counts 0 clears the bar. Otherwise, e.g. current 3 of total 4
		/// gives 300/4 = 75, and current &gt;= total, including total 0, gives 100 and avoids
		/// dividing by zero.
		/// </summary>
		protected void NotifyProgress(string title, uint total, uint current)
		{
			if ((title == null) && (total == 0 && current == 0))
			{
				if (currentOperationLabelAttribute != null)
				{
					currentOperationLabelAttribute.ChangeFromString(this, String.Empty);
				}
				if (progressBarValueAttribute != null)
				{
					progressBarValueAttribute.ChangeFromString(this, "0");
				}
			}
			else
			{
				ushort progressPercentage = 0;
				if (current >= total)
					progressPercentage = 100;
				else
					progressPercentage = (ushort)((current * 100) / total);

				if (this.progressBarValueAttribute != null)
				{
					progressBarValueAttribute.ChangeFromString(this, progressPercentage.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
				}

				if (currentOperationLabelAttribute != null)
				{
					currentOperationLabelAttribute.ChangeFromString(this, title);
				}
			}
		}

		/// <summary>
		/// Returns true only when the change is not APPLICATION_CONTEXT, the service is registered
		/// and it answers with a bool true.
		/// </summary>
		private bool ValidateModification(TypeOfDatasetChange typeOfDatasetChange)
		{
			bool isInDifferentApplicationContext = false;
			if (typeOfDatasetChange != TypeOfDatasetChange.APPLICATION_CONTEXT)
			{
				String serviceName = "ParametersManagerServices";
				if (kernel.ServicesManager.SynchronousServiceRegistered(serviceName))
				{
					Object[] argument = new Object[] { PMServicesType.ApplicationModificationMode, typeOfDatasetChange };
					Object[] rslt = kernel.ServicesManager.ExecuteInternalService(serviceName, argument);
					if (rslt != null && rslt.Length != 0 && rslt[0] is bool)
					{
						isInDifferentApplicationContext = (bool)rslt[0];
					}
				}
			}
			return isInDifferentApplicationContext;
		}

		/// <summary>
		/// Cached after the first successful lookup; while the kernel lacks the element, each
		/// access returns null and retries.
		/// </summary>
		private AvatarTopology AvatarTopology
		{
			get
			{
				if (this.avatarTopology == null
							 && kernel.ElementsProvider.ContainsElement("AvatarTopology"))
				{
					this.avatarTopology = kernel.ElementsProvider.GetElement<AvatarTopology>("AvatarTopology");
				}
				return this.avatarTopology;
			}
		}

		/// <summary>
		/// Resolved and cached the same way as AvatarTopology.
		/// </summary>
		private CommunicationProvider CommunicationProvider
		{
			get
			{
				if (this.communicationProvider == null
							 && kernel.ElementsProvider.ContainsElement("CommunicationProvider"))
				{
					this.communicationProvider = kernel.ElementsProvider.GetElement<CommunicationProvider>("CommunicationProvider");
				}
				return this.communicationProvider;
			}
		}
	}
}
