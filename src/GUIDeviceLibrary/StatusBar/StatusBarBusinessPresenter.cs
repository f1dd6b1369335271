/*
 * Feeds a device status bar from Parameters Manager attributes, and answers panel requests for its
 * contents or for the list of modified parameters. InitializePresenter runs once per release
 * cycle. It resolves the parameters manager and the dependency engine, and for each status area
 * looks up the label, colour, tooltip, icon or progress-bar attributes and subscribes to their
 * changes. It pushes every current value to the panel, then loads the status bar dependency file.
 * Each later attribute change is mapped back through statusToolsDictionary to its StatusBarInfo
 * and sent to the panel as an EventInfo. ReleasePresenter unsubscribes, clears the map and unloads
 * the dependencies so that initialization can run again.
 */
using ArchitectureLayer.Architecture;
using DependenciesEngine;

using RENLAVO.FM.Architecture;

using RENLAVO.SysDev.Architecture;



using GUILibraryInterfaces;
using GUILibraryInterfaces.DataObjects;
using GUILibraryInterfaces.UIPresenter;

using KernelInterfaces.Techno;

using ParametersManager;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

using UIMessagesLibrary.UISpecificMessages;

using ParametersManager.Services;
using GUILibraryInterfaces.DataObjects.Common;

namespace GUIDeviceLibrary.StatusBar
{
	public class StatusBarBusinessPresenter : FunctionalBusinessPresenter
	{
		#region Fields
		/// <summary>
		/// Resolved in InitializePresenter; used to load the dependency file and to unload its
		/// group on release.
		/// </summary>
		private IDependenciesEngine dependenciesEngine;
        /// <summary>
        /// Function manager
        /// </summary>
        private FunctionsManagerBrick functionManager;
		/// <summary>
		/// Absolute data path of DeviceStatusBar.GUI.DE.xml, resolved relative to the system device
		/// brick.
		/// </summary>
		private string dependenciesFilePath;
		/// <summary>
		/// Guards InitializePresenter so that repeated calls do not subscribe twice or re-add
		/// attributes to the map; ReleasePresenter resets it.
		/// </summary>
		private bool isStatusPanelInitialized;
		private IParametersManagerPort parametersManager;
		/// <summary>
		/// Maps each subscribed attribute to the area and property it drives; only attributes that
		/// the parameters manager actually returned become keys.
		/// </summary>
		private Dictionary<IAttribute, StatusBarInfo> statusToolsDictionary;

		// Parameters manager Environment/DTMStatusBar/Parameter Model
		private const string PM_ENVIRONMENT_MODEL = "Environment";
		/// <summary>
		/// These configuration and parameter segments are combined in GetAndStoreAttribute to build
		/// attribute paths.
		/// </summary>
		private const string CONFIG_DTM_STATUS_BAR = "DTMStatusBar";
		private const string PARAM_DATA_SOURCE_AREA = "DataSource_Area";
		private const string PARAM_DATA_SET_STATE_AREA = "DataSetState_Area";
		private const string PARAM_PROGRESS_ACTION_AREA = "ProgressAction_Area";
		private const string PARAM_CURRENT_OPERATION_AREA = "CurrentOperation_Area";
		private const string PARAM_DEVICE_STATUS_AREA = "DeviceStatus_Area";
		private const string PARAM_WARNING_MESSAGE_AREA = "WarningMessage_Area";
		private const string PARAM_CONNEXION_STATE_AREA = "ConnexionState_Area";
		private const string PARAM_DIRECT_MODE_AREA = "DirectMode_Area";
		private const string PARAM_INSTANCE_DATASET_STATE_AREA = "InstanceDatasetState_Area";
		private const string PARAM_COMM_IN_PROGRESS_AREA = "CommInProgress_Area";

		/// <summary>
		/// Icon-label areas read the first four of these properties, and the progress-bar area
		/// reads the five progressBar ones.
		/// </summary>
		private const string ATB_LABEL_TEXT_PROPERTY = "label.Text";
		private const string ATB_LABEL_FONT_COLOR_PROPERTY = "label.Font.Color";
		private const string ATB_ICON_PATH_PROPERTY = "icon.Path";
		private const string ATB_TOOLTIP_TEXT_PROPERTY = "tooltip.Text";
		private const string ATB_PROGRESS_BAR_MIN_PROPERTY = "progressBar.Min";
		private const string ATB_PROGRESS_BAR_MAX_PROPERTY = "progressBar.Max";
		private const string ATB_PROGRESS_BAR_VALUE_PROPERTY = "progressBar.Value";
		private const string ATB_PROGRESS_BAR_STEP_PROPERTY = "progressBar.Step";
		private const string ATB_PROGRESS_BAR_ROLLING_MODE_PROPERTY = "progressBar.UseRollingMode";

		/// <summary>
		/// Placeholder in an icon path that ImageFromFile replaces with the binaries folder when
		/// the file is not found as given.
		/// </summary>
		private const string ABSOLUTE_PATH_PM_TAG = "{AbsoluteRootPath}";
		#endregion

		public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
		{
			UiResponseMessage response = null;

			if (request is GetInfoRqst)
			{
				var getInfoIdMessage = request as GetInfoRqst;
				// The two checks are independent; an unmatched InfoId, or any request that is not
				// a GetInfoRqst, returns null.
				if ("GetStatusBarInfoList".Equals(getInfoIdMessage.InfoId, StringComparison.InvariantCulture))
				{
					response = GetInfoIdValue();
				}
				
				if ("GetModifiedParameters".Equals(getInfoIdMessage.InfoId, StringComparison.InvariantCulture))
				{
					response = GetListOfModifiedParameters();
				}
			}

			return response;
		}

        /// <summary>
        /// COmposes and gets list of modified parameters
        /// </summary>
        /// <returns></returns>
		private UiResponseMessage GetListOfModifiedParameters()
		{
            // create a response message object
            GetInfoRsp response = new GetInfoRsp(panelId) { InfoId = "GetModifiedParameters" };

            // get the system device object
            SystemDeviceBrick systemDevice = (SystemDeviceBrick)kernel.ElementsProvider.GetElement<DeviceBrick>(kernel.DomainId + "#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice");

            // get the function manager object
            functionManager = kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(kernel.DomainId + "#FunctionModule#FunctionModule.DD.UserFunctions");

            // check if the ParametersManager service exists on the system device
            if (systemDevice.SynchronousServiceExists("ParametersManagerServices"))
            {
                // create an object array of messages that you want to send to ParametersManager service
                object[] msgAskList = { PMServicesType.GET_MODIFIED_PARAMETERS_LIST };

                // send the message array to DD.SysDev.Architecture.SystemDeviceBrick that will redirect to ParametersManager service
                object[] getListOfModifiedParams = systemDevice.ExecuteSynchronousDeviceService("ParametersManagerServices", msgAskList);

                // The first element of the reply holds the service's answer; a null or empty reply
                // skips the dialog, and the response still reports DONE.
                if ((getListOfModifiedParams != null) && (getListOfModifiedParams.Length != 0) && (getListOfModifiedParams[0] != null))
                {
                    // access to the answer from ParametersManager Service
                    object[] answerList = getListOfModifiedParams[0] as object[];

                    // The answer is read as a success flag followed by a list of
                    // ModifiedParametersInfo, which the function manager shows in
                    // ModifiedParameterDialog.
                    if ((answerList != null) && (answerList.Length > 1) && ((bool)answerList[0]))
                    {
                        // retreive list of modified items
                        List<ModifiedParametersInfo> listOfModifiedData = answerList[1] as List<ModifiedParametersInfo>;
                        // display dialog box
                        functionManager.DisplayComplexDialogBox("ModifiedParameterDialog", new object[] { listOfModifiedData } );
                    }
                }
            }

            // set the response message value
            response.Value = "DONE";

            // return the response message
            return response;
		}

        /// <summary>
        /// Gets value of a specified Info Id
        /// </summary>
        /// <returns></returns>
		private UiResponseMessage GetInfoIdValue()
		{
			GetInfoRsp response = new GetInfoRsp(panelId) { InfoId = "GetStatusBarInfoList" };
			
			// Groups the entries by area and then by property name; for example,
			// ConnexionState_Area maps to its label.Text, label.Font.Color, tooltip.Text and
			// icon.Path entries.
			Dictionary<string, Dictionary<string, StatusBarInfo>> statusBarInfo = new Dictionary<string, Dictionary<string, StatusBarInfo>>();
			
			foreach (var currentAttributeInfo in this.statusToolsDictionary)
			{
				// Dictionary.Add throws if one area receives the same property name twice;
				// initialization adds each property only once per area.
				if (!statusBarInfo.ContainsKey(currentAttributeInfo.Value.Area))
				{
					statusBarInfo.Add(currentAttributeInfo.Value.Area, new Dictionary<string, StatusBarInfo>());
					statusBarInfo[currentAttributeInfo.Value.Area].Add(currentAttributeInfo.Value.PropertyName, currentAttributeInfo.Value);
				}
				else
				{
					statusBarInfo[currentAttributeInfo.Value.Area].Add(currentAttributeInfo.Value.PropertyName, currentAttributeInfo.Value);
				}
			}

			response.Value = statusBarInfo;

			return response;
		}


		/// <summary>
		/// panelId is updated on every call, but the lookups and subscriptions run only while
		/// isStatusPanelInitialized is false.
		/// </summary>
		public override bool InitializePresenter(string id)
		{
			if (string.IsNullOrEmpty(id))
			{
				throw new ArgumentNullException("id", "Panel Id can't be null");
			}
			else if (this.kernel == null)
			{
				throw new InvalidOperationException("kernel can't be null");
			}

			this.panelId = id;

			if (!isStatusPanelInitialized)
			{
				statusToolsDictionary = new Dictionary<IAttribute, StatusBarInfo>();
				SystemDeviceBrick systemDeviceBrick = (SystemDeviceBrick)kernel.ElementsProvider.GetElement<DeviceBrick>(kernel.DomainId + "#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice");
				string parametersManagerId = kernel.DomainId + "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel";
				parametersManager = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parametersManagerId).parameterManagerPort;
				string dependenciesModuleId = kernel.DomainId + "#DependencyModule#DependencyModule.CD.DependencyEngine";
				dependenciesEngine = kernel.ElementsProvider.GetElement<DependencyEngineBrick>(dependenciesModuleId).dependenciesEngine;
				dependenciesFilePath = kernel.GetFullAbsoluteDataPath(systemDeviceBrick, "DeviceStatusBar.GUI.DE.xml");
				// Attributes are subscribed before the dependency file is loaded, so any attribute
				// the load changes is already forwarded to the panel.
				InitializeStatusStrip();
				LinkStatusDataToStatusBar();
				isStatusPanelInitialized = true;
			}
			return true;
		}

		private void InitializeStatusStrip()
		{
			// Without a parameters manager no area is set up, the map stays empty and
			// GetStatusBarInfoList returns no areas.
			if (this.parametersManager != null)
			{
				InitializeIconLabelTool(PARAM_CONNEXION_STATE_AREA);
				InitializeIconLabelTool(PARAM_COMM_IN_PROGRESS_AREA);
				InitializeIconLabelTool(PARAM_DATA_SOURCE_AREA);
				InitializeIconLabelTool(PARAM_INSTANCE_DATASET_STATE_AREA);
				InitializeIconLabelTool(PARAM_DATA_SET_STATE_AREA);
				InitializeIconLabelTool(PARAM_DIRECT_MODE_AREA);
				InitializeIconLabelTool(PARAM_DEVICE_STATUS_AREA);
				InitializeIconLabelTool(PARAM_CURRENT_OPERATION_AREA);
				// Nine areas get icon-label entries; only ProgressAction_Area is set up as a
				// progress bar.
				InitializeProgressBarTool(PARAM_PROGRESS_ACTION_AREA);
				InitializeIconLabelTool(PARAM_WARNING_MESSAGE_AREA);
			}
		}

		private void InitializeIconLabelTool(string areaName)
		{
			StatusBarInfo statusInfo;
			IAttribute attribute;

			statusInfo = new StatusBarInfo(areaName, ATB_LABEL_TEXT_PROPERTY);
			attribute = this.GetAndStoreAttribute(areaName, ATB_LABEL_TEXT_PROPERTY, statusInfo);
			// Each property is registered and its current value pushed at once, so the panel
			// starts in step with the parameters. A missing attribute comes back null and is
			// neither stored nor sent.
			this.UpdateToolIconLabel(attribute, statusInfo);

			statusInfo = new StatusBarInfo(areaName, ATB_LABEL_FONT_COLOR_PROPERTY);
			attribute = this.GetAndStoreAttribute(areaName, ATB_LABEL_FONT_COLOR_PROPERTY, statusInfo);
			this.UpdateToolIconLabel(attribute, statusInfo);

			statusInfo = new StatusBarInfo(areaName, ATB_TOOLTIP_TEXT_PROPERTY);
			attribute = this.GetAndStoreAttribute(areaName, ATB_TOOLTIP_TEXT_PROPERTY, statusInfo);
			this.UpdateToolIconLabel(attribute, statusInfo);

			statusInfo = new StatusBarInfo(areaName, ATB_ICON_PATH_PROPERTY);
			attribute = this.GetAndStoreAttribute(areaName, ATB_ICON_PATH_PROPERTY, statusInfo);
			this.UpdateToolIconLabel(attribute, statusInfo);
		}

		private void InitializeProgressBarTool(string areaName)
		{
			StatusBarInfo statusInfo;
			IAttribute attribute;

			statusInfo = new StatusBarInfo(areaName, ATB_PROGRESS_BAR_MAX_PROPERTY, StatusBarInfo.StatusType.ProgressBar);
			attribute = this.GetAndStoreAttribute(areaName, ATB_PROGRESS_BAR_MAX_PROPERTY, statusInfo);
			this.UpdateToolProgressBar(attribute, statusInfo);

			statusInfo = new StatusBarInfo(areaName, ATB_PROGRESS_BAR_MIN_PROPERTY, StatusBarInfo.StatusType.ProgressBar);
			attribute = this.GetAndStoreAttribute(areaName, ATB_PROGRESS_BAR_MIN_PROPERTY, statusInfo);
			this.UpdateToolProgressBar(attribute, statusInfo);

			statusInfo = new StatusBarInfo(areaName, ATB_PROGRESS_BAR_VALUE_PROPERTY, StatusBarInfo.StatusType.ProgressBar);
			attribute = this.GetAndStoreAttribute(areaName, ATB_PROGRESS_BAR_VALUE_PROPERTY, statusInfo);
			this.UpdateToolProgressBar(attribute, statusInfo);

			statusInfo = new StatusBarInfo(areaName, ATB_PROGRESS_BAR_STEP_PROPERTY, StatusBarInfo.StatusType.ProgressBar);
			attribute = this.GetAndStoreAttribute(areaName, ATB_PROGRESS_BAR_STEP_PROPERTY, statusInfo);
			this.UpdateToolProgressBar(attribute, statusInfo);

			statusInfo = new StatusBarInfo(areaName, ATB_PROGRESS_BAR_ROLLING_MODE_PROPERTY, StatusBarInfo.StatusType.ProgressBar);
			attribute = this.GetAndStoreAttribute(areaName, ATB_PROGRESS_BAR_ROLLING_MODE_PROPERTY, statusInfo);
			this.UpdateToolProgressBar(attribute, statusInfo);
		}

		private IAttribute GetAndStoreAttribute(string parameterName, string attributeName, StatusBarInfo statusBarInfo)
		{
			// For example, DataSource_Area with label.Text gives
			// "MDL#Environment|CFG#DTMStatusBar|PRM#DataSource_Area|ATB#label.Text".
			string path = string.Format(CultureInfo.InvariantCulture, "MDL#{0}|CFG#{1}|PRM#{2}|ATB#{3}", PM_ENVIRONMENT_MODEL, CONFIG_DTM_STATUS_BAR, parameterName, attributeName);
			IAttribute attribute = parametersManager.GetAttribute(path);
			if (attribute != null)
			{
				attribute.ValueChanged += OnAttributeValueChanged;
				// Dictionary.Add throws if the same attribute object is stored twice.
				this.statusToolsDictionary.Add(attribute, statusBarInfo);
			}
			return attribute;
		}

		private void OnAttributeValueChanged(object sender, IAttribute attribute)
		{
			bool changeImagePath = false;

			// An icon path that does not already start with the binaries folder is rewritten as
			// the binaries folder, a backslash and the given path; for example, images\ok.png
			// becomes the bin folder followed by \images\ok.png. The rewrite passes this presenter
			// as sender, so if it raises ValueChanged again, the sender check prevents a second
			// rewrite and that notification updates the bar. The notification that triggered the
			// rewrite is not forwarded.
			if (sender != this && attribute.Id == ATB_ICON_PATH_PROPERTY && !attribute.AsString().StartsWith(kernel.GetFullAbsoluteBinPath(".")))
			{
				attribute.ChangeFromString(this, kernel.GetFullAbsoluteBinPath(".") + "\\" + attribute.AsString());
				changeImagePath = true;
			}

			if (!changeImagePath)
				UpdateStatusBar(attribute);
		}

		private void UpdateStatusBar(IAttribute attribute)
		{
			// Attributes that are not in the map are ignored.
			if (this.statusToolsDictionary.ContainsKey(attribute))
			{
				if (this.statusToolsDictionary[attribute].Type == StatusBarInfo.StatusType.IconLabel)
				{
					this.UpdateToolIconLabel(attribute, this.statusToolsDictionary[attribute]);
				}
				else if (this.statusToolsDictionary[attribute].Type == StatusBarInfo.StatusType.ProgressBar) 
				{
					this.UpdateToolProgressBar(attribute, this.statusToolsDictionary[attribute]);
				}
			}
		}

		private void UpdateToolIconLabel(IAttribute attribute, StatusBarInfo toolStripLabel)
		{
			if (attribute != null)
			{
				// Each property is converted in its own way; a property name not listed here
				// leaves Value as it was, but the event is still sent.
				switch (toolStripLabel.PropertyName)
				{
					case ATB_LABEL_TEXT_PROPERTY :
						// Label text uses the attribute's displayed form, while the colour and the
						// tooltip use its raw string.
						toolStripLabel.Value = attribute.AsDisplayedValue();
						break;

					case ATB_LABEL_FONT_COLOR_PROPERTY :
						toolStripLabel.Value = attribute.AsString();
						break;

					case ATB_ICON_PATH_PROPERTY :
						string fileName = attribute.AsString();
						toolStripLabel.Value = ImageFromFile(fileName);
						break;

					case ATB_TOOLTIP_TEXT_PROPERTY :
						string text = attribute.AsString();
						// A tooltip made only of whitespace is sent as an empty string.
						if (text.Trim().Length == 0)
						{
							text = string.Empty;
						}
						toolStripLabel.Value = text;
						break;

					default :
						break;
				}

				// The whole StatusBarInfo, carrying the area, the property and the new value, is
				// sent as the event value.
				UiEventMessage eventInfo = new EventInfo(panelId) { Value = toolStripLabel };
				NotifyHMIEventOccured(new UiEventMessage[] { eventInfo }, true);
			}
		}

		private void UpdateToolProgressBar(IAttribute attribute, StatusBarInfo toolStripProgressBar)
		{
			if (attribute != null)
			{
				// Progress-bar properties pass the attribute's object value through without
				// conversion.
				toolStripProgressBar.Value = attribute.AsObject();
				UiEventMessage eventInfo = new EventInfo(panelId) { Value = toolStripProgressBar };
				NotifyHMIEventOccured(new UiEventMessage[] { eventInfo }, true);
			}
		}

		private string ImageFromFile(string filename)
		{
			// The {AbsoluteRootPath} tag is replaced only when the path does not exist as given;
			// the result is returned whether or not that file exists.
			if (!File.Exists(filename))
				filename = filename.Replace(ABSOLUTE_PATH_PM_TAG, kernel.GetFullAbsoluteBinPath("."));
			return filename;
		}

		protected virtual void LinkStatusDataToStatusBar()
		{
			bool isDependenciesFileExist;

			// When the data folder is zipped, the file is checked through the files manager rather
			// than with File.Exists on the file system.
			if (kernel.FilesManager.DataFolderZipped)
			{
				isDependenciesFileExist = kernel.FilesManager.IsFileExist(this.dependenciesFilePath);
			}
			else
			{
				isDependenciesFileExist = File.Exists(this.dependenciesFilePath);
			}

			if (!isDependenciesFileExist)
			{
				// A missing dependency file is skipped silently, and nothing is loaded.
				return;
			}
			// The file's content is read as a string and handed to the dependency engine.
			string dependenciesStream = kernel.FilesManager.BuildStringReader(this.dependenciesFilePath);
			dependenciesEngine.LoadDependencies(dependenciesStream, true);
		}

		protected virtual void UnLinkStatusDataToStatusBar()
		{
			// Unloads the DeviceStatusBar group whether or not the file was loaded.
			dependenciesEngine.UnloadDependenciesFromGroup("DeviceStatusBar");
		}

		public override bool ReleasePresenter()
		{
			foreach (KeyValuePair<IAttribute, StatusBarInfo> keyValue in this.statusToolsDictionary)
			{
				keyValue.Key.ValueChanged -= OnAttributeValueChanged;
			}
			// Clearing the map and resetting the flag lets a later InitializePresenter call
			// rebuild everything from scratch.
			this.statusToolsDictionary.Clear();
			this.UnLinkStatusDataToStatusBar();
			this.isStatusPanelInitialized = false;
			return true;
		}
	}
}
