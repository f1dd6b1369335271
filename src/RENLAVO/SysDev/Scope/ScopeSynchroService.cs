/*
 * Keeps a scope's acquisition state in step between the HMI request attributes and the synchronous
 * services of a device tree. BeforeRun builds the shared ScopeInterfaceAttributes from the board's
 * parameters manager, forces the STOPPED state, clears pending HMI requests and initialises the
 * System* and Device* services. DoOneStep then runs once per loop iteration: it polls
 * SystemGetScopeData, applies any pending state through ChangeState, and executes at most one HMI
 * request. AfterRun returns to STOPPED and ends the services. Every helper reads
 * scopeInterfaceAttrs, so BeforeRun must have succeeded before DoOneStep or AfterRun run.
 */
using System;
using System.Diagnostics;

using ArchitectureLayer;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;

using ParametersManager.Services;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Architecture;

using RENLAVO.SysDev.Architecture;

using RENLAVO.SysDev.Scope.ScopeInterface;
using RENLAVO.SysDev.Properties;

using ScopeGUI;

using ScopeGUI.Architecture.ScopeModel;
using ScopeGUI.tools;
using System.Collections;
using System.Collections.Generic;

namespace RENLAVO.SysDev.Scope
{
	[DefaultService(true)]
	public class ScopeSynchroService : AsynchronousServiceLoop
	{
		/// <summary>
		/// Identifier handed to the base loop in the constructor.
		/// </summary>
		private const string SERVICE_ID = "ScopeSynchroService";
		private IDeviceBrick systemDevice = null;
		/// <summary>
		/// Parameters manager of the board passed in BeforeRun's arguments; the scope attributes
		/// are read from it.
		/// </summary>
		private IParametersManagerPort scopePM;
		/// <summary>
		/// One-element array holding scopeInterfaceAttrs, passed unchanged to every synchronous
		/// device service call so each service sees the same scope data.
		/// </summary>
		private object[] serviceArguments;
		private ScopeInterface.ScopeInterfaceAttributes scopeInterfaceAttrs;
		/// <summary>
		/// Step counter, incremented once per DoOneStep call.
		/// </summary>
		private ulong i = 0;
		/// <summary>
		/// Started in BeforeRun and restarted at the beginning of each step, so it measures time
		/// since the current step began.
		/// </summary>
		private Stopwatch stopwatch = new Stopwatch();

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="serviceOwner">Owner of the service to construct</param>
		public ScopeSynchroService(IDeviceBrick serviceOwner)
			: base(SERVICE_ID, serviceOwner)
		{
			// Kept separately from the base class so the System* services can be called on the
			// owner and its SubDevices tree walked.
			this.systemDevice = serviceOwner;
		}
		/// <summary>
		/// Set in BeforeRun. The duration handler and AfterRun use them: the handler pushes values
		/// into the GUI's active scope, and AfterRun unsubscribes through them.
		/// </summary>
		ScopeGUI.Architecture.ScopeModel.IScopeConfiguration iScopeConfiguration = null;
		ScopeSubConfigAttributes scopeSubConfiguration = null;

		/// <summary>
		/// Call at the Beginning of the service.
		/// Can be forced to be synchronous by overriding the Runnable's property use
		/// and returning FALSE.
		/// </summary>
		/// <param name="arguments">Arguments entered</param>
		/// <returns>TRUE if forced to be executed synchronously</returns>
		public override bool BeforeRun(params object[] arguments)
		{
			// Stays false when arguments has fewer than two items or the second is not an
			// IDeviceBrick; in that case no field is initialised.
			bool ok = false;

			// start the stopwatch
			stopwatch.Start();

			// retrieve arguments
			if ((arguments != null) && (arguments.Length > 1)
			 && (arguments[1] is IDeviceBrick))
			{
				IDeviceBrick board = (IDeviceBrick)arguments[1];

				// retrieve the dedicated ParametersManager
				scopePM = board.ExtraDataParametersManager;

				// initialize the scope computed intermediate variables
				scopeInterfaceAttrs = new ScopeInterface.ScopeInterfaceAttributes(scopePM);
				// Loads the attribute values from scopePM. ChangeState, ResetHmiServices and the
				// other helpers read them, so it must come before those calls.
				scopeInterfaceAttrs.GetAttributes();
				serviceArguments = new object[] { scopeInterfaceAttrs };

				// construct and initialize specific variables for the service 
				ChangeState("STOPPED");
				// Clears any request left in the five service attributes so DoOneStep does not
				// execute a stale one on its first step.
				ResetHmiServices();
				// The method's result depends only on service initialisation; the steps after it
				// still run when this returns false.
				ok = InitScopeServices();

				// We set the device's scopeInterface attributes so that its subdevices can access its and their own scope data.
				systemDevice.ScopeInterface = scopeInterfaceAttrs;

				// Only the first ScopeGUIBrick's configuration is used for the duration link
				// below.
				IList<ScopeGUIBrick> scopeGuis = this.kernel.ElementsProvider.GetElements<ScopeGUIBrick>();

				// Patch for acquisition time setting when acquisition mode is "FAST"
				// otherwise current time will always be fixed, whatever you are setting in scope configuration.
				iScopeConfiguration = scopeGuis[0].ScopeConfiguration;
				// The selected scope name is used as the key into ScopeSubConfigDic; when no entry
				// matches, scopeSubConfiguration stays null and nothing is subscribed.
				string typeTraceAsText = scopeInterfaceAttrs.ScopeConfig.SelectedScopeAttr.AsString();
				scopeInterfaceAttrs.ScopeConfig.ScopeSubConfigDic.TryGetValue(typeTraceAsText, out scopeSubConfiguration);

				if (scopeSubConfiguration != null)
				{
					// The match is on a substring, so any selected name containing "Fast" links
					// its duration attribute to the GUI sampling duration.
					if (typeTraceAsText.Contains("Fast"))
					{
						scopeSubConfiguration.SelectedDurationAttr.ValueChanged += SelectedDurationAttr_ValueChanged;
					}
				}
			}

			// Returns the result of InitScopeServices, or false when the arguments were not
			// usable.
			return ok;
		}

		/// <summary>
		/// Mirrors a duration change into the GUI's active scope. The attribute's value is turned
		/// into text and parsed as a double, for example "2.5" gives 2.5. If the text does not
		/// parse, the sampling duration keeps its previous value.
		/// </summary>
		private void SelectedDurationAttr_ValueChanged(object sender, IAttribute attribute)
		{
			if ((iScopeConfiguration != null) && (attribute != null))
			{
				double val = 0;
				if (double.TryParse(attribute.AsObject().ToString(), out val) == true)
				{
					iScopeConfiguration.ActiveScope.Sampling.Duration = val;
				}
			}
		}

		/// <summary>
		/// Call at the End of the service
		/// </summary>
		/// <param name="interupted">Indicates whether the service has been properly run or has been stopped</param>
		/// <param name="arguments">Arguments to return to the caller</param>
		/// <returns>Arguments to return to the caller</returns>
		public override object[] AfterRun(bool interupted, params object[] arguments)
		{
			// Patch for acquisition time setting when acquisition mode is "FAST"
			if ((iScopeConfiguration != null) && (scopeSubConfiguration != null))
			{
				// Detaches the handler attached in BeforeRun so later duration changes no longer
				// reach the GUI configuration.
				scopeSubConfiguration.SelectedDurationAttr.ValueChanged -= SelectedDurationAttr_ValueChanged;
			}

			ChangeState("STOPPED");
			// Runs after ChangeState("STOPPED"), which had enabled start acquisition, so the
			// service ends with start acquisition disabled.
			scopeInterfaceAttrs.ScopeServices.SystemStartAcquisitionEnablePrt.Value = false;
			ResetHmiServices();
			EndScopeServices();

			// The result is always a single true, whether or not the run was interrupted.
			return new object[] { true };
		}
		
		/// <summary>
		/// Run the scope synchro 
		/// </summary>
		protected override void DoOneStep()
		{
			// The HMI request pass is skipped when StopRequired is true. ScopeStateLastAttr always
			// receives the state read at the start of this step, even if both updates changed the
			// current state.
			i++;


			// Reset then Start makes the stopwatch count from zero at every step.
			stopwatch.Reset();
			stopwatch.Start();

			// retrieve the current state (it will serve to decide if the informations must be updated)
			string oldState = scopeInterfaceAttrs.ScopeAcquisition.ScopeStateCurrentAttr.AsString();

			// update the states using the service result
			UpdateScopeStateFromProductData();

			// a stop is not required, we just update the infomations
			if (false == StopRequired())
			{
				// update the hmi scope states from the service request
				UpdateScopeStateFromHmi();
			}

			// then update the scope last state
			scopeInterfaceAttrs.ScopeAcquisition.ScopeStateLastAttr.ChangeFromString(this, oldState);
		}

		/// <summary>
		/// Clears all five service enable flags.
		/// </summary>
		private void DisableScopeServices()
		{
			scopeInterfaceAttrs.ScopeServices.SystemStartAcquisitionEnablePrt.Value = false;
			scopeInterfaceAttrs.ScopeServices.SystemStopAcquisitionEnablePrt.Value = false;
			scopeInterfaceAttrs.ScopeServices.SystemConfigureScopeEnablePrt.Value = false;
			scopeInterfaceAttrs.ScopeServices.SystemForceTriggerStartEnablePrt.Value = false;
			scopeInterfaceAttrs.ScopeServices.SystemForceTriggerStopEnablePrt.Value = false;
		}

		/// <summary>
		/// Same as DisableScopeServices except that configure stays enabled.
		/// </summary>
		private void DisConnectScopeServices()
		{
			scopeInterfaceAttrs.ScopeServices.SystemStartAcquisitionEnablePrt.Value = false;
			scopeInterfaceAttrs.ScopeServices.SystemStopAcquisitionEnablePrt.Value = false;
			scopeInterfaceAttrs.ScopeServices.SystemConfigureScopeEnablePrt.Value = true;
			scopeInterfaceAttrs.ScopeServices.SystemForceTriggerStartEnablePrt.Value = false;
			scopeInterfaceAttrs.ScopeServices.SystemForceTriggerStopEnablePrt.Value = false;
		}

		/// <summary>
		/// Method to change the current of the scope
		/// </summary>
		/// <param name="newState">New state of the scope</param>
		/// <returns>Indicates if the state has changed</returns>
		private bool ChangeState(string newState)
		{
			// Returns true for every recognised state and false for any other name. A null
			// newState changes nothing and still returns true.
			bool ok = true;
			string oldState = scopeInterfaceAttrs.ScopeAcquisition.ScopeStateCurrentAttr.AsString();

			// Each case sets the five service enable flags plus the Run, StartEnable, StopEnable
			// and Status attributes. STOPPED enables start and configure; WAITING enables stop and
			// force-trigger start; TRIGGERING enables stop and force-trigger stop; READY and NONE
			// enable only stop.
			if (newState != null)
			{
				switch (newState)
				{
					case "STOPPED":
						scopeInterfaceAttrs.ScopeServices.SystemStartAcquisitionEnablePrt.Value = true;
						scopeInterfaceAttrs.ScopeServices.SystemConfigureScopeEnablePrt.Value = true;
						scopeInterfaceAttrs.ScopeServices.SystemStopAcquisitionEnablePrt.Value = false;
						scopeInterfaceAttrs.ScopeServices.SystemForceTriggerStartEnablePrt.Value = false;
						scopeInterfaceAttrs.ScopeServices.SystemForceTriggerStopEnablePrt.Value = false;
						// Only STOPPED, WAITING and an unknown name zero the recording times;
						// TRIGGERING, READY and NONE leave them as they are.
						scopeInterfaceAttrs.ScopeAcquisition.RemainingRecordingTimeAttr.Value = 0;
						scopeInterfaceAttrs.ScopeAcquisition.StartRecordingTimeAttr.Value = 0;
						scopeInterfaceAttrs.ScopeAcquisition.RunAttr.Value = false;
						scopeInterfaceAttrs.ScopeAcquisition.StartEnableAttr.Value = true;
						scopeInterfaceAttrs.ScopeAcquisition.StopEnableAttr.Value = false;
						scopeInterfaceAttrs.ScopeAcquisition.StatusAttr.Value = string.Format(Resources.SCOPE_STATE_STOPPED);
						break;
					case "WAITING":
						scopeInterfaceAttrs.ScopeServices.SystemStopAcquisitionEnablePrt.Value = true;
						scopeInterfaceAttrs.ScopeServices.SystemForceTriggerStartEnablePrt.Value = true;
						scopeInterfaceAttrs.ScopeServices.SystemStartAcquisitionEnablePrt.Value = false;
						scopeInterfaceAttrs.ScopeServices.SystemConfigureScopeEnablePrt.Value = false;
						scopeInterfaceAttrs.ScopeServices.SystemForceTriggerStopEnablePrt.Value = false;
						scopeInterfaceAttrs.ScopeAcquisition.RemainingRecordingTimeAttr.Value = 0;
						scopeInterfaceAttrs.ScopeAcquisition.StartRecordingTimeAttr.Value = 0;
						scopeInterfaceAttrs.ScopeAcquisition.RunAttr.Value = true;
						scopeInterfaceAttrs.ScopeAcquisition.StartEnableAttr.Value = false;
						scopeInterfaceAttrs.ScopeAcquisition.StopEnableAttr.Value = true;
						scopeInterfaceAttrs.ScopeAcquisition.StatusAttr.Value = string.Format(Resources.SCOPE_STATE_WAITING);
						break;
					case "TRIGGERING":
						scopeInterfaceAttrs.ScopeServices.SystemStopAcquisitionEnablePrt.Value = true;
						scopeInterfaceAttrs.ScopeServices.SystemForceTriggerStopEnablePrt.Value = true;
						scopeInterfaceAttrs.ScopeServices.SystemStartAcquisitionEnablePrt.Value = false;
						scopeInterfaceAttrs.ScopeServices.SystemConfigureScopeEnablePrt.Value = false;
						scopeInterfaceAttrs.ScopeServices.SystemForceTriggerStartEnablePrt.Value = false;

						// For the "Slow" scope, traces are cleared only on entering TRIGGERING
						// from another state, so repeated TRIGGERING updates keep the data already
						// drawn.
						string scopeSelected = scopeInterfaceAttrs.ScopeConfig.SelectedScopeAttr.AsString();
						// Erase traces when new trigger and SlowScope (keep them for FastScope)
						if (newState != oldState && scopeSelected == "Slow")
						{
							// The keep-trace flag is raised while the traces are cleared. It is
							// lowered again just below whenever the attribute exists, whether or
							// not a clear happened.
							if (scopeInterfaceAttrs.ScopeServices.SystemStartAcquisitionProcessKeepTracePrt != null)
							{
								scopeInterfaceAttrs.ScopeServices.SystemStartAcquisitionProcessKeepTracePrt.Value = true;
							}
							ClearTracesData();
						}
						if (scopeInterfaceAttrs.ScopeServices.SystemStartAcquisitionProcessKeepTracePrt != null)
						{
							scopeInterfaceAttrs.ScopeServices.SystemStartAcquisitionProcessKeepTracePrt.Value = false;
						}

						scopeInterfaceAttrs.ScopeAcquisition.RunAttr.Value = true;
						scopeInterfaceAttrs.ScopeAcquisition.StartEnableAttr.Value = false;
						scopeInterfaceAttrs.ScopeAcquisition.StopEnableAttr.Value = true;
						
						scopeInterfaceAttrs.ScopeAcquisition.StatusAttr.Value = string.Format(Resources.SCOPE_STATE_TRIGGERING);

						// Enf of the slow scope
						// We fetch the capture data after the acquisition : otherwise capture data would not be valid.
						if (scopeSelected == "Slow")
						{
							// Runs on every TRIGGERING update with the "Slow" scope, including
							// repeats of the same state, so the captured values are refreshed each
							// time.
							GetCaptureData();
						}

						break;
					case "READY":
						scopeInterfaceAttrs.ScopeServices.SystemStopAcquisitionEnablePrt.Value = true;
						scopeInterfaceAttrs.ScopeServices.SystemStartAcquisitionEnablePrt.Value = false;
						scopeInterfaceAttrs.ScopeServices.SystemConfigureScopeEnablePrt.Value = false;
						scopeInterfaceAttrs.ScopeServices.SystemForceTriggerStartEnablePrt.Value = false;
						scopeInterfaceAttrs.ScopeServices.SystemForceTriggerStopEnablePrt.Value = false;

						string scopeSelected2 = scopeInterfaceAttrs.ScopeConfig.SelectedScopeAttr.AsString();

						// Erase traces when new trigger and FastScope (keep them for SlowScope)
						if (newState != oldState && scopeSelected2 == "Fast")
						{
							// Same pattern as TRIGGERING, but here clearing happens for the "Fast"
							// scope when READY is first entered.
							if (scopeInterfaceAttrs.ScopeServices.SystemStartAcquisitionProcessKeepTracePrt != null)
							{
								scopeInterfaceAttrs.ScopeServices.SystemStartAcquisitionProcessKeepTracePrt.Value = true;
							}
							ClearTracesData();
						}
						if (scopeInterfaceAttrs.ScopeServices.SystemStartAcquisitionProcessKeepTracePrt != null)
						{
							scopeInterfaceAttrs.ScopeServices.SystemStartAcquisitionProcessKeepTracePrt.Value = false;
						}

						scopeInterfaceAttrs.ScopeAcquisition.RunAttr.Value = true;
						scopeInterfaceAttrs.ScopeAcquisition.StartEnableAttr.Value = false;
						scopeInterfaceAttrs.ScopeAcquisition.StopEnableAttr.Value = true;
						scopeInterfaceAttrs.ScopeAcquisition.StatusAttr.Value = string.Format(Resources.SCOPE_STATE_READY);
						break;
					// NONE disables start, stop-enable and run on the acquisition attributes while
					// keeping the stop service enabled.
					case "NONE":
						scopeInterfaceAttrs.ScopeServices.SystemStopAcquisitionEnablePrt.Value = true;
						scopeInterfaceAttrs.ScopeServices.SystemStartAcquisitionEnablePrt.Value = false;
						scopeInterfaceAttrs.ScopeServices.SystemConfigureScopeEnablePrt.Value = false;
						scopeInterfaceAttrs.ScopeServices.SystemForceTriggerStartEnablePrt.Value = false;
						scopeInterfaceAttrs.ScopeServices.SystemForceTriggerStopEnablePrt.Value = false;
						scopeInterfaceAttrs.ScopeAcquisition.RunAttr.Value = false;
						scopeInterfaceAttrs.ScopeAcquisition.StartEnableAttr.Value = false;
						scopeInterfaceAttrs.ScopeAcquisition.StopEnableAttr.Value = false;
						scopeInterfaceAttrs.ScopeAcquisition.StatusAttr.Value = string.Format(Resources.SCOPE_STATE_NONE);
						break;
					// An unknown name zeroes the recording times but leaves ScopeStateCurrentAttr
					// unchanged.
					default:
						// NEW STATE NOT RECOGNIZED
						scopeInterfaceAttrs.ScopeAcquisition.RemainingRecordingTimeAttr.Value = 0;
						scopeInterfaceAttrs.ScopeAcquisition.StartRecordingTimeAttr.Value = 0;
						// set the return value to false because we don't want to attempt to synchronize the internal values with the state
						ok = false;
						break;
				}

				// The current state is written only for a recognised name, after all of its flags
				// have been set.
				if (ok == true)
				{
					scopeInterfaceAttrs.ScopeAcquisition.ScopeStateCurrentAttr.ChangeFromString(this, newState);
				}
			}

			return ok;
		}

		/// <summary>
		/// Fills CaptureDataValuesAttr with the current value of each configured capture parameter.
		/// Nothing is done for the "Fast" scope, when the selected name has no sub-configuration,
		/// or when capture is disabled.
		/// </summary>
		private void GetCaptureData()
		{
			string valueAttrName = scopeInterfaceAttrs.DeviceScopeAttributeMapping.MappedDisplayedValueAttr.Value;
			ITreeElement devicePMTree = this.systemDevice.DevicePMTree;
			string typeTraceAsText = scopeInterfaceAttrs.ScopeConfig.SelectedScopeAttr.AsString();
			ScopeSubConfigAttributes subConfigAttributes = null;

			if (typeTraceAsText == "Fast")
			{
				return;
			}

			scopeInterfaceAttrs.ScopeConfig.ScopeSubConfigDic.TryGetValue(typeTraceAsText, out subConfigAttributes);
			if (subConfigAttributes != null)
			{
				if (subConfigAttributes.CaptureDataEnabledAttr.Value == false)
				{
					return;
				}

				IList<string> names = subConfigAttributes.CaptureDataDeviceNamesAttr.Value;
				IList<string> paths = subConfigAttributes.CaptureDataPathsAttr.Value;

				// Names and paths are paired by position, so lists of different length are ignored
				// entirely.
				if (names.Count == paths.Count)
				{
					// This local counter is the position shared by names, paths and
					// CaptureDataValuesAttr.
					int i = 0;
					foreach (string deviceName in names)
					{
						string paramName = paths[i];

						// Each device name is looked up under the owner's device tree; the path is
						// then looked up in that device's parameters manager, and the attribute
						// named by MappedDisplayedValueAttr is read.
						ITreeElement element = devicePMTree.GetChild(deviceName);
						if (element != null)
						{
							IParametersManagerPort dedicatedPort = (element.Element as IParametersManagerPort);
							if (dedicatedPort != null)
							{
								IParameter param = dedicatedPort.GetElement(paramName) as IParameter;
								if (param != null)
								{
									IAttribute attr = param.GetAttribute(valueAttrName);
									
									// The raw string is the fallback value. It is replaced by the
									// text-formatted value when the parameters manager service is
									// registered and returns a non-empty result.
									string value = attr.AsString();

									// Using PMB HMI
									if (this.kernel.ServicesManager.SynchronousServiceRegistered(PARAMETERS_MANAGER_SERVICES_ID))
									{
										object[] serviceCallRes = null;
										try
										{
											// A failure in the formatting service is swallowed so
											// the raw string is still stored.
											serviceCallRes = this.kernel.ServicesManager.ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID, PMServicesType.PMTypeText, attr);
										}
										catch
										{
											serviceCallRes = null;
										}
										if ((serviceCallRes != null) && (serviceCallRes.Length > 0))
										{
											value = (string)serviceCallRes[0];
										}
									}

									// Written at index i. Entries whose device, port or parameter
									// is not found leave their slot unchanged.
									subConfigAttributes.CaptureDataValuesAttr.SetItem(i, value, true);
								}
							}
						}
						// Incremented even when a lookup fails, so that, for example, with names
						// [A, B] and A missing, B's value still lands at index 1.
						i++;
					}
				}
			}
		}

		/// <summary>
		/// Id under which the formatting service is looked up in GetCaptureData.
		/// </summary>
		private const string PARAMETERS_MANAGER_SERVICES_ID = "ParametersManagerServices";

		/// <summary>
		/// Clears the active trace of each of ten channel links for the selected scope. Nothing
		/// happens when the selected name has no sub-configuration. A channel is skipped when its
		/// active trace index or the trace name is not in the dictionaries.
		/// </summary>
		private void ClearTracesData()
		{
			string typeTraceAsText = scopeInterfaceAttrs.ScopeConfig.SelectedScopeAttr.AsString();
			ScopeSubConfigAttributes subConfigAttributes;

			if (scopeInterfaceAttrs.ScopeConfig.ScopeSubConfigDic.TryGetValue(typeTraceAsText, out subConfigAttributes) == true)
			{
				// The bound is fixed at ten, so both channel arrays must hold at least ten
				// entries.
				for (int i = 0; i < 10; i++)
				{
					ScopeChannelAttributes channelAttrs = subConfigAttributes.ChannelsConfig.ChannelsArray[i];
					ScopeTraceChannelLinkAttributes channelLinkAttrs = scopeInterfaceAttrs.ScopeTraceChannelLinks.ChannelsLinksArray[i];

					// ActiveTraceAttr chooses which entry of the link's TracesAttrsDic names the
					// trace or function to clear.
					int currentTraceIndex = channelLinkAttrs.ActiveTraceAttr.Value;
					if (channelLinkAttrs.TracesAttrsDic.ContainsKey(currentTraceIndex))
					{
						string traceOrFunctionName = channelLinkAttrs.TracesAttrsDic[currentTraceIndex].AsString();
						if (this.scopeInterfaceAttrs.ScopeTraces.TracesDic.ContainsKey(traceOrFunctionName))
						{
							ScopeTraceAttributes trace = this.scopeInterfaceAttrs.ScopeTraces.TracesDic[traceOrFunctionName];
							if (trace != null)
							{
								trace.TraceAttr.Clear(this);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Initialises services depth-first over the owner's sub-devices, stopping at the first
		/// failure, and then the System* services. It returns false if the owner or its SubDevices
		/// is null.
		/// </summary>
		private bool InitScopeServices()
		{
			bool retOk = false;

			if ((systemDevice != null) && (systemDevice.SubDevices != null))
			{
				retOk = true;
				foreach (IDeviceBrick subDevice in systemDevice.SubDevices.Values)
				{
					// Each result overwrites retOk, and the loop breaks on the first false, so
					// later sub-devices are not initialised.
					retOk = InitSubDeviceScopeServices(subDevice);

					if (!retOk)
					{
						break;
					}
				}

				if (retOk)
				{
					// With no sub-devices at all, retOk is still true here and the system services
					// are initialised.
					retOk = InitSystemScopeServices();
				}
			}
			return retOk;
		}

		/// <summary>
		/// Checks and initialises six System* services on the owner in a fixed order. Because each
		/// check is combined into retOk, the first missing service also stops initialisation of
		/// every later one; for example, if SystemConfigureScope is missing, only
		/// SystemGetScopeData is initialised. The results of the init calls are not folded into
		/// retOk.
		/// </summary>
		private bool InitSystemScopeServices()
		{
			bool retOk = true;

			// All devices should be able to send their data
			retOk &= systemDevice.SynchronousServiceExists("SystemGetScopeData");
			if (retOk)
			{
				systemDevice.InitSynchronousDeviceService("SystemGetScopeData");
			}

			// All devices should be able to send their data
			retOk &= systemDevice.SynchronousServiceExists("SystemConfigureScope");
			if (retOk)
			{
				systemDevice.InitSynchronousDeviceService("SystemConfigureScope");
			}
			
			// All devices should be able to start acquisition
			retOk &= systemDevice.SynchronousServiceExists("SystemStartAcquisition");
			if (retOk)
			{
				systemDevice.InitSynchronousDeviceService("SystemStartAcquisition");
			}

			// All devices should be able to stop acquisition
			retOk &= systemDevice.SynchronousServiceExists("SystemStopAcquisition");
			if (retOk)
			{
				systemDevice.InitSynchronousDeviceService("SystemStopAcquisition");
			}

			// All devices should be able to force trigger start
			retOk &= systemDevice.SynchronousServiceExists("SystemForceTriggerStart");
			if (retOk)
			{
				systemDevice.InitSynchronousDeviceService("SystemForceTriggerStart");
			}

			// All devices should be able to force trigger stop
			retOk &= systemDevice.SynchronousServiceExists("SystemForceTriggerStop");
			if (retOk)
			{
				systemDevice.InitSynchronousDeviceService("SystemForceTriggerStop");
			}

			return retOk;
		}

		/// <summary>
		/// Recursive step: children are initialised before their parent, and a null device yields
		/// false. Devices without scope support succeed as soon as their children do.
		/// </summary>
		private bool InitSubDeviceScopeServices(IDeviceBrick deviceBrick)
		{
			bool retOk = false;

			if (deviceBrick != null)
			{
				retOk = true;
				// SubDevices is enumerated without a null check, so every device reached here
				// needs a non-null collection.
				foreach (IDeviceBrick subDevice in deviceBrick.SubDevices.Values)
				{
					retOk = InitSubDeviceScopeServices(subDevice);

					if (!retOk)
					{
						break;
					}
				}

				if (retOk && deviceBrick.ScopeSupported)
				{
					// All six Device* services must exist before any of them is initialised.
					retOk &= deviceBrick.SynchronousServiceExists("DeviceStartAcquisition");
					retOk &= deviceBrick.SynchronousServiceExists("DeviceStopAcquisition");
					retOk &= deviceBrick.SynchronousServiceExists("DeviceGetScopeData");
					retOk &= deviceBrick.SynchronousServiceExists("DeviceConfigureScope");
					retOk &= deviceBrick.SynchronousServiceExists("DeviceForceTriggerStart");
					retOk &= deviceBrick.SynchronousServiceExists("DeviceForceTriggerStop");

					if (retOk)
					{
						// The init results are combined with &=, which does not short-circuit, so
						// all six inits are attempted even after one fails.
						retOk &= deviceBrick.InitSynchronousDeviceService("DeviceStartAcquisition");
						retOk &= deviceBrick.InitSynchronousDeviceService("DeviceStopAcquisition");
						retOk &= deviceBrick.InitSynchronousDeviceService("DeviceGetScopeData");
						retOk &= deviceBrick.InitSynchronousDeviceService("DeviceConfigureScope");
						retOk &= deviceBrick.InitSynchronousDeviceService("DeviceForceTriggerStart");
						retOk &= deviceBrick.InitSynchronousDeviceService("DeviceForceTriggerStop");
					}
				}
			}
			return retOk;
		}

		/// <summary>
		/// Reverse of InitScopeServices over the same tree. Each service is ended only if it
		/// exists, and there is no early stop or result.
		/// </summary>
		private void EndScopeServices()
		{
			if ((systemDevice != null) && (systemDevice.SubDevices != null))
			{
				foreach (IDeviceBrick subDevice in systemDevice.SubDevices.Values)
				{
					EndSubDeviceScopeServices(subDevice);
				}

				// As with initialisation, sub-devices are handled before the system services.
				EndSystemScopeServices();
			}
		}

		/// <summary>
		/// Ends each System* service that exists, independently of the others.
		/// </summary>
		private void EndSystemScopeServices()
		{
			if (systemDevice.SynchronousServiceExists("SystemGetScopeData"))
			{
				systemDevice.EndSynchronousDeviceService("SystemGetScopeData");
			}

			if (systemDevice.SynchronousServiceExists("SystemConfigureScope"))
			{
				systemDevice.EndSynchronousDeviceService("SystemConfigureScope");
			}

			if (systemDevice.SynchronousServiceExists("SystemStartAcquisition"))
			{
				systemDevice.EndSynchronousDeviceService("SystemStartAcquisition");
			}

			if (systemDevice.SynchronousServiceExists("SystemStopAcquisition"))
			{
				systemDevice.EndSynchronousDeviceService("SystemStopAcquisition");
			}

			if (systemDevice.SynchronousServiceExists("SystemForceTriggerStart"))
			{
				systemDevice.EndSynchronousDeviceService("SystemForceTriggerStart");
			}

			if (systemDevice.SynchronousServiceExists("SystemForceTriggerStop"))
			{
				systemDevice.EndSynchronousDeviceService("SystemForceTriggerStop");
			}
		}

		/// <summary>
		/// Ends children before their parent, then ends each Device* service that exists when the
		/// device supports the scope.
		/// </summary>
		private void EndSubDeviceScopeServices(IDeviceBrick deviceBrick)
		{
			if (deviceBrick != null)
			{
				foreach (IDeviceBrick subDevice in deviceBrick.SubDevices.Values)
				{
					EndSubDeviceScopeServices(subDevice);
				}

				if (deviceBrick.ScopeSupported)
				{
					if (deviceBrick.SynchronousServiceExists("DeviceStartAcquisition"))
					{
						deviceBrick.EndSynchronousDeviceService("DeviceStartAcquisition");
					}

					if (deviceBrick.SynchronousServiceExists("DeviceStopAcquisition"))
					{
						deviceBrick.EndSynchronousDeviceService("DeviceStopAcquisition");
					}

					if (deviceBrick.SynchronousServiceExists("DeviceGetScopeData"))
					{
						deviceBrick.EndSynchronousDeviceService("DeviceGetScopeData");
					}

					if (deviceBrick.SynchronousServiceExists("DeviceConfigureScope"))
					{
						deviceBrick.EndSynchronousDeviceService("DeviceConfigureScope");
					}

					if (deviceBrick.SynchronousServiceExists("DeviceForceTriggerStart"))
					{
						deviceBrick.EndSynchronousDeviceService("DeviceForceTriggerStart");
					}

					if (deviceBrick.SynchronousServiceExists("DeviceForceTriggerStop"))
					{
						deviceBrick.EndSynchronousDeviceService("DeviceForceTriggerStop");
					}
				}
			}
		}

		/// <summary>
		/// Method to update the Hmi Services
		/// </summary>
		private void UpdateScopeStateFromHmi()
		{
			// first we must reset the valueChanged attributes
			if (scopeInterfaceAttrs.ScopeAcquisition.ScopeConfigChangedAttr.Value == true)
			{
				// ScopeConfigChangedAttr therefore stays true for exactly one step after a
				// configure request is handled.
				scopeInterfaceAttrs.ScopeAcquisition.ScopeConfigChangedAttr.Value = false;
			}

			// all the following services are single-execution, so we must set them to none to acknowledge the execution
			if (scopeInterfaceAttrs.ScopeServices.SystemStopAcquisitionAttr.AsString().Equals("ExecuteServiceAsked"))
			{
				// Only one request is handled per step, in the priority order stop, configure,
				// start, force-trigger start, force-trigger stop. Lower-priority requests stay
				// pending for later steps.
				ProcessHmiScopeService(scopeInterfaceAttrs.ScopeServices.SystemStopAcquisitionAttr);
			}
			else
			{
				if (scopeInterfaceAttrs.ScopeServices.SystemConfigureScopeAttr.AsString().Equals("ExecuteServiceAsked"))
				{
					ProcessHmiScopeService(scopeInterfaceAttrs.ScopeServices.SystemConfigureScopeAttr);
					// Set after the service call, whether it succeeded or failed.
					scopeInterfaceAttrs.ScopeAcquisition.ScopeConfigChangedAttr.Value = true;
				}
				else
				{
					if (scopeInterfaceAttrs.ScopeServices.SystemStartAcquisitionAttr.AsString().Equals("ExecuteServiceAsked"))
					{
						ProcessHmiScopeService(scopeInterfaceAttrs.ScopeServices.SystemStartAcquisitionAttr);
					}
					else
					{
						if (scopeInterfaceAttrs.ScopeServices.SystemForceTriggerStartAttr.AsString().Equals("ExecuteServiceAsked"))
						{
							ProcessHmiScopeService(scopeInterfaceAttrs.ScopeServices.SystemForceTriggerStartAttr);
						}
						else
						{
							if (scopeInterfaceAttrs.ScopeServices.SystemForceTriggerStopAttr.AsString().Equals("ExecuteServiceAsked"))
							{
								ProcessHmiScopeService(scopeInterfaceAttrs.ScopeServices.SystemForceTriggerStopAttr);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Method to process the Hmi Service
		/// </summary>
		/// <param name="serviceAttr">Attributes corresponding to the services exposed by the board</param>
		private void ProcessHmiScopeService(IExtendedAttribute serviceAttr)
		{
			// Runs the device service whose id is the attribute's Id and moves that attribute out
			// of "ExecuteServiceAsked", so the request is not executed again on the next step.
			object[] serviceResult = null;
			try
			{
				serviceResult = systemDevice.ExecuteSynchronousDeviceService(serviceAttr.Id, serviceArguments);
				// A null or empty result, or a first element that is not a bool, throws and is
				// handled by the catch below.
				if ((bool)serviceResult[0] == true)
				{
					// A pending state in ScopeStateNewAttr is applied and then reset to "NONE", so
					// it is applied only once.
					string futureState = scopeInterfaceAttrs.ScopeAcquisition.ScopeStateNewAttr.AsString();
					if (!futureState.Equals("NONE"))
					{
						ChangeState(futureState);
						scopeInterfaceAttrs.ScopeAcquisition.ScopeStateNewAttr.ChangeFromString(this, "NONE");
					}
					serviceAttr.ChangeFromString(this, "ExecutionSucceeded");
				}
				else
				{
					// On failure the second element is read as the error message, and the service
					// id and message are stored for the HMI.
					string resultString = (string)serviceResult[1];
					scopeInterfaceAttrs.ScopeAcquisition.LastErrorServiceAttr.ChangeFromString(this, serviceAttr.Id);
					scopeInterfaceAttrs.ScopeAcquisition.LastErrorMessageAttr.ChangeFromString(this, resultString);
					serviceAttr.ChangeFromString(this, "ExecutionFailed");

				}
			}
			catch (Exception e)
			{
				// Any exception is reported as a major error and the request is cleared to "None"
				// instead of being marked failed.
				kernel.ServicesManager.NotifyError(ErrorLevel.ErrorLevelMajor, "Hmi Scope Service Call error:" + e.Message);
				serviceAttr.ChangeFromString(this, "None");
			}
		}

		/// <summary>
		/// Method to reset hmi services
		/// </summary>
		private void ResetHmiServices()
		{
			// Puts all five requests in the idle "None" value; only "ExecuteServiceAsked" triggers
			// execution.
			scopeInterfaceAttrs.ScopeServices.SystemStopAcquisitionAttr.ChangeFromString(this, "None");
			scopeInterfaceAttrs.ScopeServices.SystemConfigureScopeAttr.ChangeFromString(this, "None");
			scopeInterfaceAttrs.ScopeServices.SystemStartAcquisitionAttr.ChangeFromString(this, "None");
			scopeInterfaceAttrs.ScopeServices.SystemForceTriggerStartAttr.ChangeFromString(this, "None");
			scopeInterfaceAttrs.ScopeServices.SystemForceTriggerStopAttr.ChangeFromString(this, "None");
		}

		/// <summary>
		/// Method to update the scope state with the only explicit scope state
		/// </summary>
		private void UpdateScopeStateFromProductData()
		{
			// Polls SystemGetScopeData on every step. A true first element applies any pending
			// state; otherwise the error service and message attributes are set.
			try
			{
				object[] serviceResult = systemDevice.ExecuteSynchronousDeviceService("SystemGetScopeData", serviceArguments);

				// first argument is true if no error
				bool deviceAnswerOk = false;
				// second argument is a curve made by double, for simplicity it is a string
                // for modules to send an error, with the first argument false
				// and the error is now send directly through the error management
				string deviceAnswer = "";
				
				// Starting checking the answer
				if (serviceResult != null && serviceResult.Length > 1 && serviceResult[0] is bool)
				{
					// A null result, fewer than two elements or a non-bool first element leave
					// deviceAnswerOk false, which is treated as an error.
					deviceAnswerOk = (bool)serviceResult[0];
					deviceAnswer = serviceResult[1] as string;
				}
				// If there was no error
				if (deviceAnswerOk == true)
				{
					string futureState = scopeInterfaceAttrs.ScopeAcquisition.ScopeStateNewAttr.AsString();
					if (!futureState.Equals("NONE"))
					{
						ChangeState(futureState);
						scopeInterfaceAttrs.ScopeAcquisition.ScopeStateNewAttr.ChangeFromString(this, "NONE");
					}
				}
				else
				{
					// Default message, replaced only when the result has exactly two elements and
					// the second is a string.
					string errorMessage = "Error occured";
					// in case there is a well defined error
					if (serviceResult != null && serviceResult.Length == 2 && serviceResult[1] is string)
                    {
						errorMessage = serviceResult[1] as string;
                    }
					scopeInterfaceAttrs.ScopeAcquisition.LastErrorServiceAttr.ChangeFromString(this, "SystemGetScopeData");
					scopeInterfaceAttrs.ScopeAcquisition.LastErrorMessageAttr.ChangeFromString(this, errorMessage);
				}
			}
			catch (Exception)
			{
				// at the first error simply stop the synchro thread
				Stop();
			}
		}
	}
}
