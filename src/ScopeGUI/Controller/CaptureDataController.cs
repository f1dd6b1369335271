/*
 * Builds a tree of capturable parameters from the device model hierarchy and edits the capture
 * parameter list of the active scope. GetParameterList walks the root device model recursively and
 * groups each capture parameter under a module node and a config node, both read from its
 * '|'-separated path. The public AddParameter and ModifyParameter overloads show the
 * SelectParameter dialog with that tree and the current selection, then apply the choice to the
 * active scope's Capture. Every add, remove or modify is followed by ConfigureScopeService.
 */
using ScopeCommon;
using ScopeGUI.Architecture;
using ScopeGUI.Architecture.ScopeModel;
using ScopeGUI.IView;
using ScopeGUI.ScopeData;
using CaptureData = ScopeGUI.ScopeData.CaptureData;
using ScopeGUI.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ScopeGUI.Controller
{
    public class CaptureDataController : Controller<ICaptureView>
    {
        #region DataMembers
        private readonly CaptureData captureData;
        private readonly IDeviceParameterService iDeviceParameterService;
        private readonly IScopeConfiguration iScopeConfiguration;
        /// <summary>
        /// Tokens searched for inside each path segment with Contains, so a token may match
        /// anywhere in the segment, not only at its start.
        /// </summary>
        private const string CFG = "CFG";
        private const string CFGMAIN = "CFG#Main";
        private const string MDL = "MDL";
        private const string PRM = "PRM";
        /// <summary>
        /// Separates the segments of a capture parameter's Path.
        /// </summary>
        private const char SPLITTER = '|';
        #endregion DataMembers

        #region Constructor
        public CaptureDataController(CaptureData captureData, ServiceManager servicesManager)
            : base(servicesManager)
        {
            this.captureData = captureData;
            // Both services are resolved once here and read by all later calls.
            iDeviceParameterService = servicesManager.GetService<IDeviceParameterService>();
            iScopeConfiguration = servicesManager.GetService<IScopeConfiguration>();
        }
        #endregion Constructor

        #region Public
        public ParameterTreeInfo GetParameterList()
        {
            return GetParameterListFromDevice();
        }
        #endregion Public

        #region PrivateMethods
        /// <summary>
        /// Builds a new tree on every call, so it reflects the device models as they are at that
        /// moment.
        /// </summary>
        private ParameterTreeInfo GetParameterListFromDevice()
        {
            ParameterTreeInfo parameterTreeInfo = new ParameterTreeInfo();
            LoadSupportedParameters(iDeviceParameterService.RootDeviceModel, parameterTreeInfo);
            return parameterTreeInfo;
        }

        /// <summary>
        /// Labels parent with this device and collects this device's parameters under one main
        /// node, then recurses into each child device model. All parameters of the device share
        /// that main node, so its label comes from the last MDL segment seen.
        /// </summary>
        private void LoadSupportedParameters(IDeviceModel iDeviceModel, ParameterTreeInfo parent)
        {
            parent.Label = iDeviceModel.DeviceLabel;
            ParameterTreeInfo mainParameterTreeInfo = new ParameterTreeInfo();
            foreach (CaptureDataParameterInfo dataParameterInfo in iDeviceModel.ActiveScopeSettings.DataCapture.CaptureDataParameters)
            {
                ParameterTreeInfo configParameterTreeInfo = new ParameterTreeInfo();
                // A parameter reaches the tree only if a CFG segment comes before its PRM segment
                // in the path; otherwise it is added to the fresh, unattached node made above.
                foreach (string nodeDetail in dataParameterInfo.Path.Split(SPLITTER))
                {
                    if (nodeDetail.Contains(MDL))
                    {
                        // Drops the first four characters, the three-letter token and the
                        // separator after it, as in the "CFG#Main" pattern.
                        mainParameterTreeInfo.Label = nodeDetail.Substring(4, nodeDetail.Length - 4);
                    }
                    else if (nodeDetail.Contains(CFGMAIN))
                    {
                        // Must be tested before the plain CFG branch, because "CFG#Main" also
                        // contains "CFG" and would otherwise create a config node.
                        continue;
                    }
                    else if (nodeDetail.Contains(CFG))
                    {
                        // Reuses an existing config node of the same name, so parameters from
                        // different paths that share a config name are merged under one node.
                        configParameterTreeInfo = AddConfig(mainParameterTreeInfo, nodeDetail.Substring(4, nodeDetail.Length - 4));
                    }
                    else if (nodeDetail.Contains(PRM))
                    {
                        string parameterLabel = dataParameterInfo.ParameterCaption(0);
                        // Captions "A" and "B" give "A : B"; if the second caption is empty the
                        // label stays "A". When both are empty the parameter is skipped below.
                        parameterLabel += string.IsNullOrEmpty(dataParameterInfo.ParameterCaption(1)) ? "" : " : " + dataParameterInfo.ParameterCaption(1);
                        if (!string.IsNullOrEmpty(parameterLabel))
                        {
                            ParameterTreeInfo parameterTreeInfo = new ParameterTreeInfo(dataParameterInfo.Id, parameterLabel);
                            // The Tag carries the code, label, device, path and tooltip of the
                            // parameter for use once the node is chosen.
                            parameterTreeInfo.Tag = new ParamControlInfo() { Code = dataParameterInfo.Id, LongLabel = parameterLabel, DeviceName = dataParameterInfo.DeviceName, Path = dataParameterInfo.Path, Tooltip = Utility.GetToolTip(dataParameterInfo) };
                            configParameterTreeInfo.AddChild(parameterTreeInfo);
                        }
                    }
                }
            }
            // A main node with no config children is left out of the tree.
            if (mainParameterTreeInfo.ChildParameters != null && mainParameterTreeInfo.ChildParameters.Count > 0)
            {
                parent.AddChild(mainParameterTreeInfo);
            }
            foreach (IDeviceModel model in iDeviceModel.DeviceModels)
            {
                // Each child device gets its own node whether or not it ends up holding any
                // parameters.
                ParameterTreeInfo currentDeviceParameterInfo = new ParameterTreeInfo(model.Id, model.DeviceLabel);
                parent.AddChild(currentDeviceParameterInfo);
                LoadSupportedParameters(model, currentDeviceParameterInfo);
            }
        }

        /// <summary>
        /// Returns the first child whose label equals nodeName by case-sensitive comparison, or
        /// appends and returns a new child. A null child list counts as empty.
        /// </summary>
        private ParameterTreeInfo AddConfig(ParameterTreeInfo deviceParameterNode, string nodeName)
        {
            ParameterTreeInfo configParameter;
            if (deviceParameterNode.ChildParameters != null)
            {
                foreach (ParameterTreeInfo parameter in deviceParameterNode.ChildParameters)
                {
                    if (parameter.Label.Equals(nodeName))
                    {
                        return parameter;
                    }
                }
            }
            configParameter = new ParameterTreeInfo() { Label = nodeName };
            deviceParameterNode.AddChild(configParameter);
            return configParameter;
        }

        public List<ParameterInfo> GetSelectedParameters()
        {
            return iScopeConfiguration.ActiveScope.Capture.ParametersList;
        }

        /// <summary>
        /// Adding to an empty list turns capture on first. The scope service is reconfigured after
        /// every single add.
        /// </summary>
        private bool AddParameter(ParamControlInfo parameterInfo)
        {
            if (parameterInfo == null)
            {
                throw new ArgumentNullException("parameterInfo");
            }

            if (iScopeConfiguration.ActiveScope.Capture.ParametersList.Count == 0)
            {
                iScopeConfiguration.ActiveScope.Capture.CaptureEnable = true;
            }

            bool isSaved = iScopeConfiguration.ActiveScope.Capture.AddParameter(parameterInfo);
            ConfigureScopeService();
            return isSaved;
        }

        /// <summary>
        /// Shows the selection dialog limited to maxParamToAdd entries. It returns null when the
        /// dialog is not confirmed, and otherwise returns the selected entries. The success flag of
        /// each individual add is not collected.
        /// </summary>
        public List<ParamControlInfo> AddParameter(int maxParamToAdd)
        {
            ParameterTreeInfo supportedParameters = GetParameterList();
            List<ParamControlInfo> currentDisplayedParams = GetCurrentParameters();
            List<ParamControlInfo> selectedNode = null;
            using (ScopeGUI.SelectParameter selectParameterForm = new ScopeGUI.SelectParameter(supportedParameters, currentDisplayedParams, WidgetType.TextBox, this.kernel))
            {
                selectParameterForm.MaxParameterAllowed = maxParamToAdd;
                if (selectParameterForm.ShowDialog() == DialogResult.OK)
                {
                    selectedNode = selectParameterForm.SelectedNodes;
                    foreach (ParamControlInfo parameterInfo in selectedNode)
                    {
                        AddParameter(parameterInfo);
                    }
                }
            }
            return selectedNode;
        }

        /// <summary>
        /// Converts the active capture list into minimal entries (code, path, device name) so the
        /// dialog can show what is already selected. Null entries are skipped.
        /// </summary>
        private List<ParamControlInfo> GetCurrentParameters()
        {
            List<ParamControlInfo> currentDisplayedParams = new List<ParamControlInfo>();
            foreach (ParameterInfo info in this.iScopeConfiguration.ActiveScope.Capture.ParametersList)
            {
                if (info != null)
                {
                    ParamControlInfo result = new ParamControlInfo() { Code = info.Id, Path = info.Path, DeviceName = info.DeviceName };
                    currentDisplayedParams.Add(result);
                }
            }
            return currentDisplayedParams;
        }

        /// <summary>
        /// Throws on null input; otherwise removes the entry and reconfigures the scope service
        /// whatever the result.
        /// </summary>
        public bool RemoveParameter(ParamControlInfo parameterInfo)
        {
            if (parameterInfo == null)
            {
                throw new ArgumentNullException("parameterInfo");
            }
            
            bool isSaved = iScopeConfiguration.ActiveScope.Capture.RemoveParameter(parameterInfo);
            ConfigureScopeService();
            return isSaved;
        }

        public ParamControlInfo GetParameter(string path, string deviceName)
        {
            // An empty or null value in either argument throws, and the exception names "path" in
            // both cases.
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(deviceName))
            {
                throw new ArgumentNullException("path");
            }
            return iScopeConfiguration.ActiveScope.Capture.GetParameter(path, deviceName);
        }

        /// <summary>
        /// Both arguments must be non-null. The exception names oldParameterInfo even when only the
        /// new one is null.
        /// </summary>
        public bool ModifyParameter(ParamControlInfo oldParameterInfo, ParamControlInfo newParameterInfo)
        {
            if (oldParameterInfo == null || newParameterInfo == null)
            {
                throw new ArgumentNullException("oldParameterInfo");
            }
            bool isSaved = iScopeConfiguration.ActiveScope.Capture.ModifyParameter(oldParameterInfo, newParameterInfo);
            ConfigureScopeService();
            return isSaved;
        }

        /// <summary>
        /// Lets the user pick one replacement through the dialog capped at one entry. The change is
        /// applied only when exactly one node is selected. It returns null when the dialog is
        /// cancelled or the count differs, and the success flag of the modify call is not returned.
        /// </summary>
        public ParamControlInfo ModifyParameter(ParamControlInfo oldParameterInfo)
        {
            if (oldParameterInfo == null)
            {
                throw new ArgumentNullException("oldParameterInfo");
            }

            ParameterTreeInfo supportedParameters = GetParameterList();
            List<ParamControlInfo> currentDisplayedParams = GetCurrentParameters();

            ParamControlInfo selectedNode = null;

            using (ScopeGUI.SelectParameter selectParameterForm = new ScopeGUI.SelectParameter(supportedParameters, currentDisplayedParams, WidgetType.TextBox, this.kernel))
            {
                selectParameterForm.MaxParameterAllowed = 1;
                if (selectParameterForm.ShowDialog() == DialogResult.OK)
                {
                    if (selectParameterForm.SelectedNodes != null && selectParameterForm.SelectedNodes.Count == 1)
                    {
                        selectedNode = selectParameterForm.SelectedNodes[0];
                        ModifyParameter(oldParameterInfo, selectedNode);
                    }
                }
            }
            return selectedNode;
        }
        #endregion PrivateMethods
    }
}
