/*
 * Polls a device every 1500 ms and asks the communication provider to read and update the
 * parameters for whatever diagnostic or energy view the UI state attributes select. BeforeRun
 * resolves those state attributes from the system device and builds cached lists: global avatar
 * parameters, common avatar parameters, common device parameters and the safe-stop status mapping.
 * Each DoOneStep starts parametersToUpdate again from the global list. It then adds groups chosen
 * by the active tab, sub-tab and function, and sends one combined read through the parameterless
 * RefreshParameterOfGroup. Product identification is read once per node, tracked in
 * productIdentificationReadList, which AfterRun clears so the next run reads it again.
 */
namespace AladdinProtocolServices.Diagnostics
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Diagnostics;
	using ArchitectureLayer.Services;
	using RENLAVO.SysDev.Architecture;
	using RENLAVO.ProtMgr.Architecture;
	using ParametersManager.Architecture;
	using ParametersManager.Valorizations;
	using ParametersManager.Valorizations.Configurations;
	using ParametersManager.Valorizations.Groups;
	using ParametersManager.Valorizations.Model;
	using ParametersManager.Valorizations.Parameters;
	using ParametersManager.Valorizations.Attributes;
	using AladdinSystemServices.Common;
	using DtmCommonShared;

	/// <summary>
	/// Service loop whose step interval is DO_STEP_TIME; the owner brick supplies the protocols
	/// manager and the parent device that holds the UI state attributes.
	/// </summary>
	public class DiagnosticService : AsynchronousServiceLoop
	{
		private const string ServiceId = "DiagnosticService";
		private const string EnvironmentPm = "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel";
		private const string SystemDeviceBrickPath = "#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice";
		/// <summary>
		/// Template for a parameters-manager brick path; {0} takes a slot id or node, so
		/// "DEV#Drive" gives "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel".
		/// </summary>
		private const string PARAMETER_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";
		/// <summary>
		/// Paths into the system device's extra-data parameters, read each step and compared with
		/// fixed strings such as "DiagnosticsTab" to choose which groups are read.
		/// </summary>
		private const string ActiveTabAttrPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveTab";
        private const string ActiveSubTabAttrPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveSubTab";

		private const string ActiveNodeAttrPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveNode";
		
		private const string ActiveDeviceNodeAttrPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveDeviceNode";

        private const string ActiveFunctionAttrPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveFunction";

		/// <summary>
		/// Resolved in BeforeRun and null when the system device or its manager is absent; the code
		/// treats a null attribute as having no value.
		/// </summary>
		private IAttribute activeTabAttr;
        private IAttribute activeSubTabAttr;
		private IAttribute activeNodeAttr;
		
		private IAttribute activeDeviceNodeAttr;

		private IAttribute activeFunctionAttr;
		private IAttribute fileTransferInProgressAttribute;
		private IAttribute needCollectionUpdateAttribute;
		private IAttribute dtmUiOpenAttribute;

        private const string DEVICE_PARAMETERS = "DeviceParameters";
		/// <summary>
		/// Step interval in milliseconds, passed to ChangeWaitTime in both the constructor and
		/// BeforeRun.
		/// </summary>
		private const int DO_STEP_TIME = 1500;
		private const string FILE_TRANSFER_IN_PROGRESS = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#FileTransferInProgress";
		private const string NEED_COLLECTION_UPDATE = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#NeedCollectionUpdate";

		private const string DTM_UI_OPEN = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DtmGuiVisible";

		private readonly IProtocolsManagerPort protocolsManager;
		private IDeviceBrick deviceBrick;
		private IDeviceBrick systemDevice;

		private CommunicationProvider communicationProvider;

		private AvatarTopology avatarTopology;

		/// <summary>
		/// Rebuilt from scratch on every step: the group helpers only append to it, and only the
		/// parameterless RefreshParameterOfGroup sends it to the device.
		/// </summary>
		private List<IParameter> parametersToUpdate;
		/// <summary>
		/// Cached lists built in BeforeRun and rebuilt in DoOneStep when a collection update is
		/// requested; they are not rebuilt on the other steps.
		/// </summary>
		private List<IParameter> globalAvatarParameters;
		private List<IParameter> commonAvatarParameters;
		private List<IParameter> commonDeviceParameters;
		/// <summary>
		/// Nodes whose identification has been read; DoOneStep compares its count with
		/// deviceSlotIds to decide whether to retry identification reads.
		/// </summary>
		private List<string> productIdentificationReadList;
		/// <summary>
		/// Keys "1" to "10" mapped to SAFESTOP0 parameters of the drive; assigned only when the
		/// drive brick is found.
		/// </summary>
		private Dictionary<string, IParameter> safeStatusParameterMapping;
		/// <summary>
		/// Cleared at the start of each step and filled only by the Avatar Status function; both
		/// RefreshParameterOfGroup overloads append its contents.
		/// </summary>
		private List<IParameter> safeStopGrpParameters = new List<IParameter>();

		/// <summary>
		/// Replaced as a whole by GetCommonDeviceParameters; DoOneStep walks it to retry
		/// identification reads.
		/// </summary>
		private List<string> deviceSlotIds;

		/// <summary>
		/// Maps the id in each identification pair returned by the device to a parameter id in the
		/// identification group; an id not listed here maps to an empty string, which matches no
		/// parameter.
		/// </summary>
		private Dictionary<string, string> productIdMapping = new Dictionary<string, string>() {
			{ "00", "D10" },
			{ "01", "D11" },
			{ "02", "D24" },
			{ "03", "D18" },
			{ "04", "D15" },
			{ "05", "D14" },
			{ "80", "D35" },
			{ "81", "D21" }
		};

		/// <summary>
		/// Set when building the lists in BeforeRun throws, so DoOneStep rebuilds them as long as
		/// the NeedCollectionUpdate attribute exists.
		/// </summary>
		private bool needCollectionUpdate = false;

		/// <summary>
		/// With a null owner, the brick, protocols manager and system device stay null, so every
		/// attribute lookup in BeforeRun yields null through its ?. chain.
		/// </summary>
		public DiagnosticService(IDeviceBrick serviceOwner) : base(ServiceId, serviceOwner)
		{
			if(serviceOwner != null)
			{
				this.deviceBrick = serviceOwner;
				this.protocolsManager = serviceOwner.ProtocolsManager;
				this.systemDevice = serviceOwner.ParentDevice;
			}
			ChangeWaitTime(DO_STEP_TIME);
		}

		/// <summary>
		/// Resets per-run state and builds the cached lists; returns true even when list building
		/// failed.
		/// </summary>
		public override bool BeforeRun(params object[] arguments)
		{
			// A fresh list means every run reads identification data again for every node.
			productIdentificationReadList = new List<string>();

			activeTabAttr = this.systemDevice?.ExtraDataParametersManager?.GetAttribute(ActiveTabAttrPath);
            activeSubTabAttr = this.systemDevice?.ExtraDataParametersManager?.GetAttribute(ActiveSubTabAttrPath);

			activeNodeAttr = this.systemDevice?.ExtraDataParametersManager?.GetAttribute(ActiveNodeAttrPath);

			activeDeviceNodeAttr = this.systemDevice?.ExtraDataParametersManager?.GetAttribute(ActiveDeviceNodeAttrPath);

			activeFunctionAttr = this.systemDevice?.ExtraDataParametersManager?.GetAttribute(ActiveFunctionAttrPath);
			fileTransferInProgressAttribute = this.systemDevice?.ExtraDataParametersManager?.GetAttribute(FILE_TRANSFER_IN_PROGRESS);
			needCollectionUpdateAttribute = this.systemDevice?.ExtraDataParametersManager?.GetAttribute(NEED_COLLECTION_UPDATE);
			dtmUiOpenAttribute = this.systemDevice?.ExtraDataParametersManager?.GetAttribute(DTM_UI_OPEN);

			ChangeWaitTime(DO_STEP_TIME);
			parametersToUpdate = new List<IParameter>();
			deviceSlotIds = new List<string>();

			// If one builder throws, the builders after it are not run; the flag below asks
			// DoOneStep to rebuild the three parameter lists.
			try
			{
				globalAvatarParameters = GetGlobalAvatarParameters();
				commonAvatarParameters = GetCommonAvatarParameters();
				commonDeviceParameters = GetCommonDeviceParameters();
				GetSafeGroupStatusParameters();
			}
			catch (Exception)
			{
				needCollectionUpdate = true;
			}

			return true;
		}

		/// <summary>
		/// Clears the identification tracking and returns a single true result, whether or not the
		/// run was interrupted.
		/// </summary>
		public override object[] AfterRun(Boolean interupted, params object[] arguments)
		{
			productIdentificationReadList?.Clear();
			return new object[] { true };
		}

		/// <summary>
		/// One polling step: checks the skip conditions, rebuilds the lists if asked, collects
		/// parameters for the active view, reads them in one call, then retries any missing
		/// identification reads.
		/// </summary>
		protected override void DoOneStep()
		{
			// Nothing is read while a file transfer runs or while the DTM UI attribute exists and
			// is false; a missing attribute does not block the step.
			if ((fileTransferInProgressAttribute != null && fileTransferInProgressAttribute.AsBoolean()) ||
				(dtmUiOpenAttribute != null && !dtmUiOpenAttribute.AsBoolean()))
			{
				return;
			}
			if (needCollectionUpdateAttribute != null && (needCollectionUpdateAttribute.AsBoolean() || needCollectionUpdate))
			{
				// Writes false back to the shared flag so a request triggers a single rebuild; the
				// safe-status mapping is not rebuilt here.
				needCollectionUpdateAttribute.ChangeFrom(this, false, true);
				globalAvatarParameters = GetGlobalAvatarParameters();
				commonAvatarParameters = GetCommonAvatarParameters();
				commonDeviceParameters = GetCommonDeviceParameters();
			}

			try
			{
				//retrieve all the parameters to be updated
				parametersToUpdate.Clear();
				// Safe-stop parameters are cleared each step so a Status selection from an earlier
				// step is not read after the user moves away.
				safeStopGrpParameters.Clear();
				parametersToUpdate.AddRange(globalAvatarParameters);
				// Routing: DiagnosticsTab with sub-tab Avatar or Device, or EnergyMonitoringTab,
				// adds view-specific groups; any other tab reads only the global avatar
				// parameters.
				string activeTab = this.activeTabAttr?.AsString();
				if ("DiagnosticsTab".Equals(activeTab))
				{
                    string subActiveTab = activeSubTabAttr?.AsString();
                    if ("Avatar".Equals(subActiveTab))
					{
						parametersToUpdate.AddRange(commonAvatarParameters);
						GetAvatarDiagData();
					}
					else if ("Device".Equals(subActiveTab))
					{
						parametersToUpdate.AddRange(commonDeviceParameters);
						GetDeviceDiagData();
					}
				}
				else if ("EnergyMonitoringTab".Equals(activeTab))
				{
					parametersToUpdate.AddRange(commonAvatarParameters);
					GetEnergyMonitorData();
				}
				// Sends the whole collected list as one deduplicated read, and only when the
				// provider is present and not in timeout.
				RefreshParameterOfGroup();

				// Retries while any slot lacks identification; for example, with 3 slots and 2
				// already read, all 3 are visited but the 2 recorded nodes are skipped inside the
				// call.
				if (deviceSlotIds.Count != productIdentificationReadList.Count)
				{
					foreach (string slotId in deviceSlotIds)
					{
						RefreshProductIdentificationData(slotId);
					}
				}

			} catch(Exception e) {
				// Any failure ends this step after logging; the next step starts again from
				// cleared lists.
				Trace.WriteLine("SHG::DiagnosticService::DoOneStep() ERROR=" + e.Message);
			}
		}

		/// <summary>
		/// Adds the group whose id equals the active energy function, one of four, using the model
		/// of the ActiveNode; any other function adds nothing.
		/// </summary>
		private void GetEnergyMonitorData()
		{
			string activeFunction = this.activeFunctionAttr?.AsString();
			if("EnergyMonitoring.Voltage".Equals(activeFunction))
			{
				IModel activeDeviceModel = GetActiveDeviceModel();
				if (activeDeviceModel != null)
				{
					RefreshParameterOfGroup(activeDeviceModel, "EnergyMonitoring.Voltage");
				}
			} else if ("EnergyMonitoring.Energy".Equals(activeFunction))
			{
				IModel activeDeviceModel = GetActiveDeviceModel();
				if (activeDeviceModel != null)
				{
					RefreshParameterOfGroup(activeDeviceModel, "EnergyMonitoring.Energy");
				}
			} else if ("EnergyMonitoring.Power".Equals(activeFunction))
			{
				IModel activeDeviceModel = GetActiveDeviceModel();
				if (activeDeviceModel != null)
				{
					RefreshParameterOfGroup(activeDeviceModel, "EnergyMonitoring.Power");
				}
			}
			else if ("EnergyMonitoring.Timeofuse".Equals(activeFunction))
			{
				IModel activeDeviceModel = GetActiveDeviceModel();
				if (activeDeviceModel != null)
				{
					RefreshParameterOfGroup(activeDeviceModel, "EnergyMonitoring.Timeofuse");
				}
			}
		}

		/// <summary>
		/// Adds avatar diagnostic groups for the active function; the first three functions use the
		/// ActiveNode model, while IOPortAssignment walks the avatar topology.
		/// </summary>
		private void GetAvatarDiagData()
		{
			string activeFunction = this.activeFunctionAttr?.AsString();

			IModel tripPMModel = GetActiveDeviceModel();
			if ("Diagnostics.AvatarInformation.Counters".Equals(activeFunction))
			{
				if (tripPMModel != null)
				{
					RefreshParameterOfGroup(tripPMModel, "Diagnostic.TripCounters");
					RefreshParameterOfGroup(tripPMModel, "Diagnostic.WarningCounters");
					RefreshParameterOfGroup(tripPMModel, "Diagnostic.AutoResetRetry");
                    RefreshParameterOfGroup(tripPMModel, "Diagnostic.TripRecord");
                }
			}
			else if ("Diagnostics.AvatarInformation.Status".Equals(activeFunction))
			{
				if (tripPMModel != null)
				{
					// The Value of parameter D527 picks one safe-stop status parameter by its
					// string key; for example, "3" maps to index 2 of the id list, which is D868.
					// A value with no key adds nothing.
					IAttribute simpmParamAttribute = tripPMModel.GetChild("CFG#CONFIGURATION|PRM#D527|ATB#Value") as IAttribute;
					if (simpmParamAttribute != null)
                    {
						string value = simpmParamAttribute.AsString();
						if (safeStatusParameterMapping.ContainsKey(value))
						{
							safeStopGrpParameters.Add(safeStatusParameterMapping[value]);
						}						
					}
					else
                    {
						// With no D527 attribute, no safe-stop parameter is read this step.
						safeStopGrpParameters.Clear();
                    }
					RefreshParameterOfGroup(tripPMModel, "Diagnostic.Status");
				}	
			}
			else if ("Diagnostics.AvatarInformation.PowerVoltage".Equals(activeFunction))
			{
				if (tripPMModel != null)
				{
					RefreshParameterOfGroup(tripPMModel, "Diagnostic.VoltageStatusGroup1");
					RefreshParameterOfGroup(tripPMModel, "Diagnostic.VoltageStatusGroup2");
					// These record groups are read at once through the multiple-parameter read,
					// not through parametersToUpdate.
					RefreshMultipleParametersOfGroup(tripPMModel, "Diagnostic.DipRecordRegisters");
					RefreshMultipleParametersOfGroup(tripPMModel, "Diagnostic.SwellRecordRegisters");
				}
			}
			else if ("Diagnostics.AvatarInformation.IOPortAssignment".Equals(activeFunction))
			{
				// Iteration starts at index 1, so the first entry in Avatars is never visited
				// here; null entries are skipped.
				if( AvatarTopology != null )
				{
					for( int i=1; i < AvatarTopology.Avatars.Count; i++ )
					{
						AvatarInfo ai = AvatarTopology.Avatars[i];
						if( ai == null )
							continue;

						string pmPath = String.Format(PARAMETER_BRICK_PATH, ai.SlotId);
						IModel tripModel = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(pmPath)?.GetModel("DeviceParameters");
						// For each avatar, adds MONITORING D336, AIMANAGEMENT D1062 to D1066 and
						// three RegParamConfig parameters, each only once; missing models or
						// configurations simply add nothing.
						IParameter parameter = tripModel?.GetConfiguration("MONITORING")?.GetParameter("D336");
						if (parameter != null)
						{
							if (!parametersToUpdate.Contains(parameter))
							{
								parametersToUpdate.Add(parameter);
							}						
						}

						IConfiguration aiConf = tripModel?.GetConfiguration("AIMANAGEMENT");
						List<string> aiConfParameterList = new List<string>();
						aiConfParameterList.Add("D1062");
						aiConfParameterList.Add("D1063");
						aiConfParameterList.Add("D1064");
						aiConfParameterList.Add("D1065");
						aiConfParameterList.Add("D1066");
						foreach (string aiConfParameterId in aiConfParameterList)
						{
							parameter = aiConf?.GetParameter(aiConfParameterId);
							if (parameter != null)
							{
								if (!parametersToUpdate.Contains(parameter))
								{
									parametersToUpdate.Add(parameter);
								}
							}
				}

						IConfiguration regConf = tripModel?.GetConfiguration("RegParamConfig");
						parameter = regConf?.GetParameter("Parameter_3230");
						if (parameter != null)
						{
							if (!parametersToUpdate.Contains(parameter))
							{
								parametersToUpdate.Add(parameter);
							}						
						}
						parameter = regConf?.GetParameter("Parameter_3215");
						if (parameter != null)
						{
							if (!parametersToUpdate.Contains(parameter))
							{
								parametersToUpdate.Add(parameter);
							}						
						}
						parameter = regConf?.GetParameter("Parameter_8501");
						if (parameter != null)
						{
							if (!parametersToUpdate.Contains(parameter))
							{
								parametersToUpdate.Add(parameter);
							}						
						}
					} // end-for
				}

			}
		}

		/// <summary>
		/// Uses ActiveDeviceNode rather than ActiveNode, and adds status and asset-data groups
		/// whose ids depend on whether the node is the drive.
		/// </summary>
		private void GetDeviceDiagData()
		{
			string activeNode = this.activeDeviceNodeAttr?.AsString();
			IModel activeDeviceModel = GetActiveDeviceModel(activeNode);

			if (activeDeviceModel != null)
			{
				
				// Example: for "DEV#Drive" the groups are Diagnostics.DeviceModule.Status and
				// Diagnostics.AvatarModules.DeviceModule1.AssetData; for any other node they are
				// Diagnostic.Status and Diagnostics.DeviceModule.AssetData.
				string groupId = "Diagnostics.DeviceModule.Status";
				if (!"DEV#Drive".Equals(activeNode))
				{
					groupId = "Diagnostic.Status";
				}
				RefreshParameterOfGroup(activeDeviceModel, groupId);

				groupId = "Diagnostics.AvatarModules.DeviceModule1.AssetData";
				if (!"DEV#Drive".Equals(activeNode))
				{
					groupId = "Diagnostics.DeviceModule.AssetData";
				}
				RefreshParameterOfGroup(activeDeviceModel, groupId);
				// Identification for the selected node is read right away, unless that node is
				// already recorded as read.
				RefreshProductIdentificationData(activeNode);
			}
		}
	
		/// <summary>
		/// Reads identification for a node that is not yet recorded; the node is recorded only when
		/// RefreshProductIdParameters returns true, so a failed read is tried again on a later
		/// call.
		/// </summary>
		private void RefreshProductIdentificationData(string activeNode)
		{
			IModel activeDeviceModel = GetActiveDeviceModel(activeNode);
			String identificationData = "Diagnostics.DeviceModule.Identification";
			if ("DEV#Drive".Equals(activeNode))
			{
				identificationData = "Diagnostics.AvatarModules.DeviceModule1.Identification";
			}
			// A node with no registered brick gets no model here and is never recorded, so
			// DoOneStep keeps trying it while the counts differ.
			if (activeDeviceModel != null && productIdentificationReadList != null && !productIdentificationReadList.Contains(activeNode))
			{
				try
				{
					if (RefreshProductIdParameters(activeDeviceModel, identificationData))
					{
						productIdentificationReadList.Add(activeNode);
					}
					// D22 is read directly on every attempt until the node is recorded, including
					// the attempt that records it.
					IParameter D22 = activeDeviceModel?.GetConfiguration("IDENTIFICATION").GetParameter("D22");
					if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout())
					{
						CommunicationProvider.ReadParameterAndUpdate(new List<IParameter>() { D22 });
					}
				}
				catch (Exception e)
				{
					Trace.WriteLine("SHG::DiagnosticService::GetDeviceDiagData() productIdentification - ERROR=" + e.Message);
				}
			}
		}

		/// <summary>
		/// Resolves the model from ActiveNode, the node used by the energy and avatar views.
		/// </summary>
		private IModel GetActiveDeviceModel()
		{
			string activeNode = this.activeNodeAttr?.AsString();
			return GetActiveDeviceModel(activeNode);
		}

		/// <summary>
		/// Returns null for a null or empty node, or when no brick is registered under the built
		/// path.
		/// </summary>
		private IModel GetActiveDeviceModel(string activeNode)
		{
			IModel deviceModel = null;
			if (!String.IsNullOrEmpty(activeNode))
			{
				string pmPath = String.Format(PARAMETER_BRICK_PATH, activeNode);
				if (this.kernel.ElementsProvider.ContainsElement(pmPath))
				{
					deviceModel = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(pmPath)?.GetModel("DeviceParameters");

				}
			}
			return deviceModel;
		}

		/// <summary>
		/// Only collects: appends the group's parameters and any safe-stop parameters to
		/// parametersToUpdate, then deduplicates; it sends nothing to the device.
		/// </summary>
		private void RefreshParameterOfGroup(IModel deviceModel, string groupId)
		{
			try
			{
				IList<IParameter> parameters = deviceModel?.GetGroup(groupId)?.GetParameters();
				if (parameters != null)
				{
					parametersToUpdate.AddRange(parameters);
				}
				if (safeStopGrpParameters != null && safeStopGrpParameters.Count > 0)
				{
					parametersToUpdate.AddRange(safeStopGrpParameters);
				}
				// Distinct keeps the first occurrence of each parameter in list order, so the same
				// safe-stop parameter appended by several calls is read once.
				parametersToUpdate = parametersToUpdate.Distinct().ToList();
			}
			catch (Exception e)
			{
				Trace.WriteLine("SHG::DiagnosticService::RefreshParameterOfGroup() groupId= " + groupId + " ERROR=" + e.Message);
			}				
		}

		/// <summary>
		/// Performs the step's single read; when the provider is missing or in timeout, the
		/// collected list is dropped by the clear at the start of the next step.
		/// </summary>
		private void RefreshParameterOfGroup()
		{
			try
			{
				if (parametersToUpdate != null)
				{
					if( CommunicationProvider != null && !CommunicationProvider.IsInTimeout())
					{
						if (safeStopGrpParameters != null && safeStopGrpParameters.Count > 0)
						{
							parametersToUpdate.AddRange(safeStopGrpParameters);
						}
						parametersToUpdate = parametersToUpdate.Distinct().ToList();
						CommunicationProvider.ReadParameterAndUpdate(parametersToUpdate);
					}
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine("SHG::DiagnosticService::RefreshParameterOfGroup() ERROR=" + e.Message);
			}
		}

		/// <summary>
		/// Lazy lookup: stays null, and is looked up again on each access, until the kernel
		/// registers "AvatarTopology"; after that the cached instance is kept.
		/// </summary>
		private AvatarTopology AvatarTopology
		{
			get
			{
				if (avatarTopology == null && this.kernel.ElementsProvider.ContainsElement("AvatarTopology"))
				{
					avatarTopology = this.kernel.ElementsProvider.GetElement<AvatarTopology>("AvatarTopology");
				}
				return avatarTopology;
			}
		}

		/// <summary>
		/// Same lazy pattern as AvatarTopology, for the element named "CommunicationProvider".
		/// </summary>
		private CommunicationProvider CommunicationProvider
		{
			get
			{
				if (communicationProvider == null && this.kernel.ElementsProvider.ContainsElement("CommunicationProvider"))
				{
					communicationProvider = this.kernel.ElementsProvider.GetElement<CommunicationProvider>("CommunicationProvider");
				}
				return communicationProvider;
			}
		}

		private string GetMacAddress(byte[] sourceBytes, ushort startPos, int len)
		{
			string macAddress = string.Empty;
			if (sourceBytes.Length >= startPos + len)
			{
				byte[] macAddressBytes = new byte[len];
				Array.Copy(sourceBytes, startPos, macAddressBytes, 0, len);
				macAddress = BitConverter.ToString(macAddressBytes);
			}
			return macAddress;
		}

		/// <summary>
		/// Uses the group's first parameter only to find the Modbus unit id, then writes each
		/// returned (id, value) pair into the group parameter that productIdMapping names. Returns
		/// true once the pair list is present, even if no pair matched. Example: the pair {"01",
		/// text} maps to D11 and is written with ChangeFromString.
		/// </summary>
		private bool RefreshProductIdParameters(IModel deviceModel, string dataSourceId)
		{
			bool retValue = false;
			IGroup productIDGrp = deviceModel?.GetGroup(dataSourceId);
			IList<IParameter> _productIDParameters = productIDGrp?.GetParameters();
			if( _productIDParameters != null && CommunicationProvider != null && !CommunicationProvider.IsInTimeout())
			{
				IParameter parameter = _productIDParameters.FirstOrDefault();
				if(parameter != null)
				{
					object[] productIdentificationResult = ReadProductIdentification(parameter);
					// Only a seven-element result whose last element casts to List<string[]> is
					// used; any other shape returns false.
					if (productIdentificationResult != null && productIdentificationResult.Length == 7)
					{
						// la coppia data (id parametro - valore) viene inserita in coda all array risultato
						List<string[]> priductIdData = productIdentificationResult[productIdentificationResult.Length - 1] as List<String[]>;
						if (priductIdData != null)
						{
							priductIdData.ForEach(x =>
							{
								// Pairs that do not have exactly two strings are ignored.
								if (x.Length == 2)
								{
									string idMfr = x[0];
									string data = x[1];
									string dataId = productIdMapping.ContainsKey(idMfr) ? productIdMapping[idMfr] : string.Empty;
									IParameter foundParameter = _productIDParameters.Where(j => j.Id.Equals(dataId))?.FirstOrDefault();
									IExtendedAttribute foundParamAttribute = foundParameter?.GetAttribute("Value");
									if (foundParameter != null && "D11".Equals(foundParameter.Id))
									{
										if (foundParamAttribute != null)
                                        {
											foundParamAttribute.ChangeFromString(this, data, true);
											// Leaves only this lambda call, so processing
											// continues with the next pair and D11 is not written
											// a second time.
											return;
                                        }
									}
									if (foundParamAttribute != null)
									{
										foundParamAttribute.ChangeFrom(this, data, true);
									}
								}
							});
							retValue = true;
						}
					}
				}
			}
			return retValue;
		}

		/// <summary>
		/// Gets the unit id for the parameter and requests identification with code 0x3; returns
		/// null when the provider is missing or in timeout.
		/// </summary>
		private object[] ReadProductIdentification(IParameter parameter)
		{
			object[] retValue = null;
			if( CommunicationProvider != null && !CommunicationProvider.IsInTimeout())
			{
				ushort unitId = this.CommunicationProvider.GetModbusUnitId(parameter);
				retValue = this.CommunicationProvider.GetIdentification(unitId, 0x3);
			}
			return retValue;
		}

		/// <summary>
		/// For each non-null avatar, collects RegParamConfig parameters 452, 453 and 462. Avatars
		/// whose ID is not "S001" also add 461, 3202 and 3201. Duplicates are skipped, and the list
		/// is empty when there is no topology.
		/// </summary>
		private List<IParameter> GetGlobalAvatarParameters()
		{
			List<IParameter> retVal = new List<IParameter>();

			if ( this.AvatarTopology != null )
			{
				foreach (AvatarInfo avInfo in AvatarTopology.Avatars)
				{
					if (avInfo == null)
					{
						continue;
					}
					string pmPath = String.Format(PARAMETER_BRICK_PATH, avInfo.SlotId);
					IModel tripModel = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(pmPath)?.GetModel("DeviceParameters");
					if (tripModel != null)
					{
						IConfiguration regConf = tripModel.GetConfiguration("RegParamConfig");
						IParameter parameter = regConf?.GetParameter("Parameter_452");
						if (parameter != null && !retVal.Contains(parameter))
						{
							retVal.Add(parameter);
						}
						parameter = regConf?.GetParameter("Parameter_453");
						if (parameter != null && !retVal.Contains(parameter))
						{
							retVal.Add(parameter);
						}
						if (!"S001".Equals(avInfo.ID))
						{
							parameter = regConf?.GetParameter("Parameter_461");
							if (parameter != null && !retVal.Contains(parameter))
							{
								retVal.Add(parameter);
							}                            
                            parameter = regConf?.GetParameter("Parameter_3202");
                            if (parameter != null && !retVal.Contains(parameter))
                            {
                                retVal.Add(parameter);
                            }
                            parameter = regConf?.GetParameter("Parameter_3201");
                            if (parameter != null && !retVal.Contains(parameter))
                            {
                                retVal.Add(parameter);
                            }
                        }
						parameter = regConf?.GetParameter("Parameter_462");
						if (parameter != null && !retVal.Contains(parameter))
						{
							retVal.Add(parameter);
						}
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// For each non-null avatar, collects Parameter_454, plus Parameter_3201 unless the avatar
		/// ID is "S001"; duplicates are skipped.
		/// </summary>
		private List<IParameter> GetCommonAvatarParameters()
		{
			List<IParameter> retVal = new List<IParameter>();
			if ( this.AvatarTopology != null )
			{
				foreach (AvatarInfo avInfo in AvatarTopology.Avatars)
				{
					if (avInfo == null)
					{
						continue;
					}
					string pmPath = String.Format(PARAMETER_BRICK_PATH, avInfo.SlotId);
					IModel tripModel = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(pmPath)?.GetModel("DeviceParameters");
					IConfiguration regConf = tripModel?.GetConfiguration("RegParamConfig");
					if(!"S001".Equals(avInfo.ID))
                    {
						IParameter parameter = regConf?.GetParameter("Parameter_3201");
						if (parameter != null && !retVal.Contains(parameter))
						{
							retVal.Add(parameter);
						}
					}
					IParameter devInfoParameter = regConf?.GetParameter("Parameter_454");
					if (devInfoParameter != null && !retVal.Contains(devInfoParameter))
					{
						retVal.Add(devInfoParameter);
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Also replaces deviceSlotIds as a side effect. Slots are added in this order: safe-group
		/// SimPM ids, then the drive slot when linked avatars exist, then device slots not already
		/// listed. Each slot with a registered brick then contributes four DIAGNOSTIC parameters.
		/// </summary>
		private List<IParameter> GetCommonDeviceParameters()
		{
			List<IParameter> retVal = new List<IParameter>();
			List<AvatarDevice> avDevices = new List<AvatarDevice>();
			deviceSlotIds = new List<string>();
			if( this.AvatarTopology?.Devices != null )
			{
				// Devices at topology level come first, followed by the devices of each non-null
				// avatar.
				avDevices.AddRange(this.AvatarTopology.Devices);

                foreach (AvatarInfo avInfo in AvatarTopology.Avatars)
                {
                    if (avInfo == null)
						continue;

					avDevices.AddRange(avInfo.Devices);
                }
            }
            if ( this.AvatarTopology?.SafetyTopology?.SafeGroupList != null)
            {
                foreach (SafetyGroup safeGroup in AvatarTopology.SafetyTopology.SafeGroupList)
                {
					// SimPM ids are added without a duplicate check, unlike the device slot ids
					// below.
					deviceSlotIds.Add(safeGroup.SimPMId);
                }
            }
			if (AvatarTopology != null && AvatarTopology.VimLinkedAvatars.Count > 0)
			{
				deviceSlotIds.Add("DEV#Drive$DEV#Slot0");
			}
			foreach ( AvatarDevice dev in avDevices)
            {
				if (dev != null && !deviceSlotIds.Contains(dev.SlotId))
				{
					deviceSlotIds.Add(dev.SlotId);
				}
			}

			foreach(string slotId in deviceSlotIds)
            {
				string pmPath = String.Format(PARAMETER_BRICK_PATH, slotId);
				if (this.kernel.ElementsProvider.ContainsElement(pmPath))
				{
					IModel deviceModel = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(pmPath)?.GetModel("DeviceParameters");
					if (deviceModel != null)
					{
						IConfiguration diagConf = deviceModel.GetConfiguration("DIAGNOSTIC");
						IParameter parameter = diagConf?.GetParameter("D833_D834");
						if (parameter != null && !retVal.Contains(parameter))
						{
							retVal.Add(parameter);
						}
						parameter = diagConf?.GetParameter("D833_Bytes");
						if (parameter != null && !retVal.Contains(parameter))
						{
							retVal.Add(parameter);
						}
						parameter = diagConf?.GetParameter("D833_D841");
						if (parameter != null && !retVal.Contains(parameter))
						{
							retVal.Add(parameter);
						}
						parameter = diagConf?.GetParameter("D1023_Bytes");
						if (parameter != null && !retVal.Contains(parameter))
						{
							retVal.Add(parameter);
						}
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Maps the ten SAFESTOP0 ids of the drive model to keys "1" to "10"; when the drive brick
		/// is not found, the mapping keeps its earlier value.
		/// </summary>
		private void GetSafeGroupStatusParameters()
		{
			List<string> safeStatusParameterIds = new List<string>()
			{
										"D779",
										"D867",
										"D868",
										"D869",
										"D870",
										"D871",
										"D872",
										"D873",
										"D874",
										"D875"
			};
			string pmPath = String.Format(PARAMETER_BRICK_PATH, "DEV#Drive");
			ParametersManagerBrick driveBrick = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(pmPath);
			if (driveBrick != null)
			{
				IModel driveModel = driveBrick.GetModel("DeviceParameters");
				safeStatusParameterMapping = new Dictionary<string, IParameter>();
				for (int i = 0; i <= safeStatusParameterIds.Count - 1; i++)
				{
					IParameter groupStatusParameter = driveModel?.GetConfiguration("SAFESTOP0").GetParameter(safeStatusParameterIds[i]);
					// Keys are the position plus one: i = 0 gives key "1" for D779, and i = 9
					// gives key "10" for D875.
					safeStatusParameterMapping.Add((i + 1).ToString(), groupStatusParameter);
				}
			}
		}

		/// <summary>
		/// Reads the group directly with the multiple-parameter read, skipping an empty group or an
		/// absent or timed-out provider; parametersToUpdate is not touched.
		/// </summary>
		private void RefreshMultipleParametersOfGroup(IModel deviceModel, string groupId)
		{
			try
			{
				IList<IParameter> parameters = deviceModel?.GetGroup(groupId)?.GetParameters();
				if (parameters != null && parameters.Count > 0 && CommunicationProvider != null && !CommunicationProvider.IsInTimeout())
				{
					if(CommunicationProvider.IsInTimeout())
                    {
						return;
                    }
					CommunicationProvider.ReadMultipleParametersAndUpdate(parameters.ToList<IParameter>());
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine("SHG::DiagnosticService::RefreshMultipleParametersOfGroup() groupId= " + groupId + " ERROR=" + e.Message);
			}
		}
	}
}
