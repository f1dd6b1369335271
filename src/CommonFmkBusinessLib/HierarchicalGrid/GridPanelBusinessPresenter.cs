using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Xml;



using KernelInterfaces.Techno;

using GUILibraryInterfaces.UIPresenter;
using GUILibraryInterfaces.DataObjects;
using GUILibraryInterfaces.DataObjects.Common;
using UIMessagesLibrary.UISpecificMessages;

using GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel;


using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;


using CommonFmkBusinessLib.ExtPSGridGrouping.Model;
using CommonFmkBusinessLib.ExtPSGridGrouping.Model.Style;

using CommonFmkBusinessLib.ExtPSGridGrouping.Common;

using StyleDefinitionSetting = GUILibraryInterfaces.DataObjects.Common.StyleDefinitionSetting;
using StyleApplicationSetting = GUILibraryInterfaces.DataObjects.Common.StyleApplicationSetting;

namespace CommonFmkBusinessLib.HierarchicalGrid
{
    /// <summary>
    /// The class is not partial, so kernel, panelId and NotifyHMIEventOccured, used throughout but
    /// not declared here, come from FunctionalBusinessPresenter. Several members are virtual and
    /// empty by default (GetSafetyDialogResult aside, which answers true), leaving per-row and
    /// per-parameter behaviour to derived presenters.
    /// </summary>
    public class GridPanelBusinessPresenter : FunctionalBusinessPresenter
    {
        /// <summary>
        /// Created once and reused: UpdateGridConfigurationToModel releases it and loads the new
        /// configuration into the same object rather than replacing it. BuildDataSource and
        /// CreateRowCells read its columns, optimized root id and edition widget mapping, so a
        /// build before any configuration is loaded produces rows without cells.
        /// </summary>
        PSGridSetting gridSetting = new PSGridSetting();

        /// <summary>
        /// Model that the current grid configuration came from. UpdateGridConfigurationToModel
        /// compares against it to skip reloading the same model object, and BuildDataSource does
        /// nothing while it is null.
        /// </summary>
        IModel gridConfigPM;

        /// <summary>
        /// Parameter model whose groups and configurations become grid rows. SetGridDataSourcePM
        /// replaces it and rebuilds, and selection, optimized-root lookup and editing-attribute
        /// lookup all resolve against it.
        /// </summary>
        public IModel dataSourcePM;
        /// <summary>
        /// Last element picked by SelectDisplayedData. It is compared by reference, so picking the
        /// same group or configuration again yields no new NodeInfo.
        /// </summary>
        private IElement selectedDisplayedDataSet;

        /// <summary>
        /// Environment brick resolved by InitializeEnvironmentModel. The EditingMode and
        /// AllowModification attributes are read from it by path, and it stays null when the kernel
        /// or its DomainId is null.
        /// </summary>
        private ParametersManagerBrick extraDataParametersManagerBrick;
        /// <summary>
        /// Label attribute handed to SelectDisplayedData, overwritten on every call whether or not
        /// the selection changed.
        /// </summary>
        private IExtendedAttribute selectedDisplayedDataSetLabel;

        protected bool lastSearchSuccessfull;

        /// <summary>
        /// Recreated by each BuildDataSource from the start node. It gets one level per group or
        /// configuration path and a parameter level per row path, and is sent to the UI in the grid
        /// build and on GetHierarchyLevelList.
        /// </summary>
        HierarchyLevelList hierarchyLevelList;

        /// <summary>
        /// Maps each group or configuration node to its rows. It is null until the first build and
        /// reset to null by RemoveGroupSubscription, and GetNodeInfoDictionary treats null as the
        /// signal to build.
        /// </summary>
        IDictionary<NodeInfo, RowsInfo> nodesInformation = null;
        /// <summary>
        /// Row data indexed by parameter path. It holds the same RowInfo instances as the node
        /// lists in nodesInformation, so updating a cell's info here by row id also changes what
        /// the node lists carry. The first row registered for a path is kept.
        /// </summary>
        protected IDictionary<string, RowInfo> rowsInformation = null;

        bool IsPresenterReleased = true;

        /// <summary>
        /// Serializable copy of gridSetting that the UI receives. It is null until a configuration
        /// is loaded and is replaced as a whole by PopulateGridSettingInfo on every reload.
        /// </summary>
        GridSettingInfo gridSettingInfo;

        /// <summary>
        /// Performs the attribute reads, range checks and writes behind the PerformActionRqst
        /// cases. It is created only in InitializePresenter.
        /// </summary>
        private CellElementRequestsHandler requestsHandler;

        /// <summary>
        /// List that contains all the cell elements instances,which are used to free the event subscription
        /// before creating the new instance of those elements.
        /// </summary>
        List<CellElement> listOfCellElementsCollection = new List<CellElement>();

        /// <summary>
        /// This paramterManagerPort is initlized from the DataSourceModel.This parameterManagerPort is used in reading/writing
        /// the values from the source PM.
        /// </summary>
        private IParametersManagerPort parametersManagerPort;

        IAttribute editingModeAttr;
        IAttribute allowModificationAttribute;
        private readonly Dictionary<string, IParametersManagerPort> _dataSourcePMPorts = new Dictionary<string, IParametersManagerPort>();
        private readonly Dictionary<string, IParametersManagerPort> _configPMPorts = new Dictionary<string, IParametersManagerPort>();
        public event GridModeChangedEventHandler GridModeChanged;

        public delegate void GridModeChangedEventHandler(eGridMode oldMode, eGridMode newMode);

        public GridPanelBusinessPresenter()
        {
        }

        /// <summary>
        /// Stores the panel id used in every outgoing message, resolves the environment brick, and
        /// hooks the editing-mode attribute, which immediately sends its current value. It then
        /// creates the requests handler and always returns true.
        /// </summary>
        public override bool InitializePresenter(string panelId)
        {
            this.panelId = panelId;

            bool ret = true;
            
            InitializeEnvironmentModel();
            SubscribeToEditingModeValueChange();

            // The handler receives dataSourcePM as it is at this moment; a later
            // SetGridDataSourcePM assigns the field but does not recreate the handler.
            requestsHandler = new CellElementRequestsHandler(kernel, dataSourcePM);

            return ret;

        }

        /// <summary>
        /// Reads the AllowModification flag once into _allowModification, first resolving the
        /// environment brick if InitializePresenter could not. When the attribute is not found, the
        /// previous value stays.
        /// </summary>
        private void SetAllowModificationValue()
        {
            string allowModificationPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#AllowModification";

            if (extraDataParametersManagerBrick == null)
            {
                InitializeEnvironmentModel();
            }

            allowModificationAttribute = extraDataParametersManagerBrick.GetElement(allowModificationPath) as IAttribute;

            if (allowModificationAttribute != null)
            {
                _allowModification = allowModificationAttribute.AsBoolean();
            }


        }

        private void allowModificationAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            if (attribute != null)
            {
                _allowModification = attribute.AsBoolean();
            }
        }

        /// <summary>
        /// Subscribes to the EditingMode attribute and then calls the handler directly, so the UI
        /// learns the current state at once instead of waiting for the first change. Nothing
        /// happens when the brick or the attribute cannot be resolved.
        /// </summary>
        private void SubscribeToEditingModeValueChange()
        {
            string editingModeAttrPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#EditingMode";

            if (extraDataParametersManagerBrick != null)
            {
                editingModeAttr = extraDataParametersManagerBrick.GetElement(editingModeAttrPath) as IAttribute;
            
                if (editingModeAttr != null)
                {
                    editingModeAttr.ValueChanged += editingModeAttr_ValueChanged;

                    editingModeAttr_ValueChanged(this, editingModeAttr);
                }
            }
        }

        /// <summary>
        /// Forwards the attribute's boolean value to the UI as an EDITING_MODE_CHANGED event; a
        /// null attribute sends nothing.
        /// </summary>
        void editingModeAttr_ValueChanged(object sender, IAttribute editingModeAttr)
        {
            bool val = false;

            if (editingModeAttr != null)
            {
                val = editingModeAttr.AsBoolean();
                NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage(panelId, "EDITING_MODE_CHANGED", val) }, false);
            }
        }

        /// <summary>
        /// The brick's element id is the kernel's domain id followed by a fixed suffix. The as cast
        /// leaves the field null when the element is missing or of another type.
        /// </summary>
        private void InitializeEnvironmentModel()
        {
            if (kernel != null && kernel.DomainId != null)
            {
                extraDataParametersManagerBrick = kernel.ElementsProvider.GetElement(kernel.DomainId + "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel") as ParametersManagerBrick;
            }
        }

        /// <summary>
        /// Answers GetInfoRqst by InfoId and hands PerformActionRqst to HandlerequestsFromUI. Both
        /// checks use exact GetType equality, so a subclass of either request type falls through
        /// and yields null, as does any unknown InfoId.
        /// </summary>
        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            UiResponseMessage response = null;

            if (request.GetType() == typeof(GetInfoRqst))
            {
                string infoId = ((GetInfoRqst)request).InfoId;
                object[] arguments = ((GetInfoRqst)request).arguments;

                switch (infoId)
                {
                    case "SetGridConfiguration":
                        SetGridConfiguration("");

                        break;

                    case "GetGridSettings":
                        // gridSettingInfo stays null until a configuration has been loaded, so the
                        // UI can receive a null Value here.
                        response = new GetInfoRsp(panelId) { InfoId = "GetGridSettings", Value = gridSettingInfo};

                        break;

                    case "FooterPanelId":
                        if (gridSetting != null)
                        {
                            // Unlike the other cases, this response leaves InfoId unset.
                            response = new GetInfoRsp(panelId) { Value = gridSetting.FooterPanelId };
                        }
                        break;

                                            
                    case "GetNodeInfoDictionary":

                        // Optional arguments are [rebuild flag, allow-modification flag, sort],
                        // and all three must be present for any of them to be read. bool.TryParse
                        // sets its out value to false when parsing fails, so an unparseable flag
                        // clears the field; for example "yes" gives false, while "True" gives
                        // true.
                        if (arguments != null && arguments.Length > 2)
                        {
                            bool.TryParse(arguments[0].ToString(), out _rebuildDataSource);
                            bool.TryParse(arguments[1].ToString(), out _allowModification);
                            string sortToApply = arguments[2].ToString();
                        }

                        var getNodeInfo = new GetInfoRsp(panelId) { InfoId = "GetNodeInfoDictionary"};

                        // _rebuildDataSource is a field, so a true value persists: later
                        // GetNodeInfoDictionary requests without arguments keep rebuilding until
                        // one passes false. Subscriptions are removed first, so the old cells and
                        // groups stop raising handlers on this presenter before new ones are
                        // created.
                        if (_rebuildDataSource)
                        {
                            RemoveGroupSubscription();
                            BuildDataSource();
                        }

                        // Covers the first request, and the case where the rebuild above could not
                        // run. BuildDataSource leaves nodesInformation null while either model is
                        // missing, so the response Value can still be null.
                        if (nodesInformation == null)
                        {
                            BuildDataSource();
                        }

                        getNodeInfo.Value = nodesInformation;
                        response = getNodeInfo;
                        break;

                    case "GetUpdatedNodeInfoDictionary":

                        // Always tears down and rebuilds, regardless of _rebuildDataSource; this
                        // response carries no InfoId.
                        var updatedNodeInfo = new GetInfoRsp(panelId);
                        RemoveGroupSubscription();
                        BuildDataSource();
                        updatedNodeInfo.Value = nodesInformation;

                        response = updatedNodeInfo;

                        break;

                    case "GetHierarchyLevelList":

                        // hierarchyLevelList is null until the first BuildDataSource has run.
                        response = new GetInfoRsp(panelId) { InfoId = "GetHierarchyLevelList", Value = hierarchyLevelList };

                        break;

                    default:
                        break;
                }
            }

            else if (request.GetType() == typeof(PerformActionRqst))
            {
                // Action requests return directly with a response that is never null, unlike the
                // GetInfoRqst branch.
                return HandlerequestsFromUI(request as PerformActionRqst);   
            }

            return response;
        }


        /// <summary>
        /// Set from the first argument of GetNodeInfoDictionary and kept between requests.
        /// </summary>
        bool _rebuildDataSource = false;

        /// <summary>
        /// Filled from the AllowModification environment attribute and overwritten by the second
        /// argument of GetNodeInfoDictionary.
        /// </summary>
        bool _allowModification;

        /// <summary>
        /// Gets the node info selected data source.
        /// </summary>
        /// <returns></returns>
        private Dictionary<NodeInfo, RowsInfo> GetNodeInfoSelectedDataSrc(string selectedDataSourceId)
        {
            var dataSrcNodeInfo  = new Dictionary<NodeInfo, RowsInfo>();
            
            if (selectedDataSourceId == null)
            {
                System.Diagnostics.Trace.WriteLine("DEV: selecteddatasource is null");
                return dataSrcNodeInfo;
            }

            foreach (KeyValuePair<NodeInfo, RowsInfo> kvp in nodesInformation)
            {
                if (kvp.Key.NodeId == selectedDataSourceId || kvp.Key.NodeParentPath.Contains(selectedDataSourceId))
                {
                    dataSrcNodeInfo.Add(kvp.Key, kvp.Value);
                }
            }

            return dataSrcNodeInfo;
        }


        /// <summary>
        /// Handlerequestses the UI.
        /// </summary>
        /// <param name="performActionRqst">The perform action RQST.</param>
        /// <returns></returns>
        private PerformActionRspExt HandlerequestsFromUI(PerformActionRqst performActionRqst)
        {
           // Every action gets a non-null response. Result is set only when the ActionId is
           // recognised and Arguments is an object[] of exactly the expected length; otherwise it
           // keeps its default. The attribute actions share one pattern: resolve the parameter
           // through GetParameter, call the matching requestsHandler method only if the parameter
           // was found, and otherwise answer an empty string or false.
           var response = new PerformActionRspExt(panelId);

            if (performActionRqst != null)
            {
                switch (performActionRqst.ActionId)
                {

                    case "GetGridSettings":
                    case "GetGroupBarInformation":
                        if (performActionRqst.Arguments != null)
                        {
                            object[] paramPathArr = performActionRqst.Arguments as object[];

                            if (paramPathArr != null && paramPathArr.Length == 1)
                            {
                                string parameterPath = paramPathArr[0].ToString();
                                
                                HasGroupBar(parameterPath);
                            }
                        }

                        break;
                    // Request to get possible values of edition attribute
                    case "GetPossibleValuesOfEditionAttribute":
                        // Arguments are [parameter path, edition attribute name]. An unknown
                        // parameter yields an empty StringCollection rather than null.
                        if (performActionRqst.Arguments != null)
                        {
                            object[] paramPathAttNameArr = performActionRqst.Arguments as object[];

                            if (paramPathAttNameArr != null && paramPathAttNameArr.Length == 2)
                            {
                                string parameterPath = paramPathAttNameArr[0].ToString();
                                string attributeName = paramPathAttNameArr[1].ToString();

                                IParameter parameter = GetParameter(parameterPath);

                                StringCollection attrValues = new StringCollection();

                                if (parameter != null)
                                {
                                    attrValues = requestsHandler.GetPossibleValuesOfEditionAttribute(parameter, attributeName);
                                }
                                                          
                                response.Result = attrValues;
                                
                            }
                        }

                        break;

                    // Arguments are [element id of a ParametersManagerBrick, model id]. The
                    // brick's port is stored in parametersManagerPort before the data source is
                    // switched, so later GetParameter lookups go through this port even when the
                    // model is not found. Result is true only when the model exists and differs
                    // from the current dataSourcePM, in which case the grid data is rebuilt. An
                    // unknown brick leaves Result unset.
                    case "DATA_SOURCE_PMPORT_MODELID":
                        if (performActionRqst.Arguments != null)
                        {
                            object[] pmPortModelIdArr = performActionRqst.Arguments as object[];

                            if (pmPortModelIdArr != null && pmPortModelIdArr.Length == 2)
                            {
                                string domainId = pmPortModelIdArr[0].ToString();

                                ParametersManagerBrick parameterManagerBrick = kernel.ElementsProvider.GetElement(domainId) as ParametersManagerBrick;

                                if (parameterManagerBrick == null)
                                {
                                    break;
                                }

                                parametersManagerPort = parameterManagerBrick.parameterManagerPort;

                                string modelId = pmPortModelIdArr[1].ToString();

                                bool isDataSourceChanged = SetGridDataSourcePM(parametersManagerPort, modelId);

                                response.Result = isDataSourceChanged;
                            }
                        }

                        break;

                    // The single argument is a group or configuration id. On the first call
                    // SelectDisplayedData also sends the full grid build before the selection.
                    case "DATA_SOURCE_DATASET":
                        if (performActionRqst.Arguments != null)
                        {
                            object[] dataSetIdArr = performActionRqst.Arguments as object[];

                            if (dataSetIdArr != null && dataSetIdArr.Length == 1)
                            {
                                string dataSetId = dataSetIdArr[0].ToString();

                                SelectDisplayedData(dataSetId);
                            }
                        }
                        
                        break;

                    // Request to get the edit mode value of a parameter's edition attribute , passes parameter path
                    //and edition attribute name as arguments 
                    case "GetEditModeValueOfEditionAttribute":
                        if (performActionRqst.Arguments != null)
                        {
                            object[] paramPathAttNameArr = performActionRqst.Arguments as object[];

                            if (paramPathAttNameArr != null && paramPathAttNameArr.Length == 2)
                            {
                                string parameterPath = paramPathAttNameArr[0].ToString();
                                string attributeName = paramPathAttNameArr[1].ToString();

                                IParameter parameter = GetParameter(parameterPath);

                                string editModeValue = string.Empty;

                                // An unknown parameter answers an empty string, the same value the
                                // caller gets when the argument array has the wrong length, apart
                                // from Result being unset then.
                                if (parameter != null)
                                {
                                    editModeValue = requestsHandler.GetEditModeValueOfEditionAttribute(parameter, attributeName);
                                }
                                                          
                                response.Result = editModeValue;
                                
                            }
                        }

                        break;

                    // Request to get the display mode value of a parameter's edition attribute , passes parameter path
                    //and edition attribute name as arguments 
                    case "GetDisplayModeValueOfEditionAttribute":
                        if (performActionRqst.Arguments != null)
                        {
                            object[] paramPathAttNameArr = performActionRqst.Arguments as object[];

                            if (paramPathAttNameArr != null && paramPathAttNameArr.Length == 2)
                            {
                                string parameterPath = paramPathAttNameArr[0].ToString();
                                string attributeName = paramPathAttNameArr[1].ToString();

                                IParameter parameter = GetParameter(parameterPath);

                                string displayModeValue = "";
                                
                                if (parameter != null)
                                {
                                    displayModeValue = requestsHandler.GetDisplayModeValueOfEditionAttribute(parameter, attributeName);
                                }
                                                          
                                response.Result = displayModeValue;
                                
                            }
                        }

                        break;

                    // Request to get the display mode value of a parameter's display attribute , passes parameter path
                    //and display attribute name as arguments 
                    case "GetDisplayModeValueOfDisplayAttribute":
                        if (performActionRqst.Arguments != null)
                        {
                            object[] paramPathAttNameArr = performActionRqst.Arguments as object[];

                            if (paramPathAttNameArr != null && paramPathAttNameArr.Length == 2)
                            {
                                string parameterPath = paramPathAttNameArr[0].ToString();
                                string attributeName = paramPathAttNameArr[1].ToString();

                                IParameter parameter = GetParameter(parameterPath);

                                string displayModeValue = "";

                                if (parameter != null)
                                {
                                    displayModeValue = requestsHandler.GetDisplayModeValueOfDisplayAttribute(parameter, attributeName);
                                }
                                                          
                                response.Result = displayModeValue;
                                
                            }
                        }

                        break;

                    // Request to get the edit mode incremented value of a parameter's edition attribute , passes parameter path
                    //and edition attribute name and value as arguments 
                    case "GetEditModeIncrementedValueOfEditionAttribute":
                        if (performActionRqst.Arguments != null)
                        {
                            object[] paramPathAttNameValArr = performActionRqst.Arguments as object[];

                            if (paramPathAttNameValArr != null && paramPathAttNameValArr.Length == 3)
                            {
                                string parameterPath = paramPathAttNameValArr[0].ToString();
                                string attributeName = paramPathAttNameValArr[1].ToString();
                                // Each argument is passed on as its ToString() text, so a numeric
                                // value reaches the handler formatted in the current culture, for
                                // example 1.5 as "1,5" under a culture with a comma decimal
                                // separator.
                                string attributeValue = paramPathAttNameValArr[2].ToString();

                                IParameter parameter = GetParameter(parameterPath);

                                string editModeValue = "";

                                if (parameter != null)
                                {
                                    editModeValue = requestsHandler.GetEditModeIncrementedValueOfEditionAttribute(parameter, attributeName, attributeValue);
                                }

                                response.Result = editModeValue;
                                
                            }
                        }

                        break;

                    // Request to get the edit mode decremented value of a parameter's edition attribute , passes parameter path
                    //and edition attribute name and value as arguments 
                    case "GetEditModeDecrementedValueOfEditionAttribute":
                        if (performActionRqst.Arguments != null)
                        {
                            object[] paramPathAttNameValArr = performActionRqst.Arguments as object[];

                            if (paramPathAttNameValArr != null && paramPathAttNameValArr.Length == 3)
                            {
                                string parameterPath = paramPathAttNameValArr[0].ToString();
                                string attributeName = paramPathAttNameValArr[1].ToString();
                                string attributeValue = paramPathAttNameValArr[2].ToString();

                                IParameter parameter = GetParameter(parameterPath);

                                string editModeValue = "";

                                if (parameter != null)
                                {
                                    editModeValue = requestsHandler.GetEditModeDecrementedValueOfEditionAttribute(parameter, attributeName, attributeValue);
                                }

                                response.Result = editModeValue;
                                
                            }
                        }

                        break;

                    // Request to get IsValueInRange of a parameter's edition attribute , passes parameter path
                    //and edition attribute name and value as arguments 
                    case "IsValueInRangeOfEditionAttribute":
                        if (performActionRqst.Arguments != null)
                        {
                            object[] paramPathAttNameValArr = performActionRqst.Arguments as object[];

                            if (paramPathAttNameValArr != null && paramPathAttNameValArr.Length == 3)
                            {
                                string parameterPath = paramPathAttNameValArr[0].ToString();
                                string attributeName = paramPathAttNameValArr[1].ToString();
                                string attributeValue = paramPathAttNameValArr[2].ToString();

                                IParameter parameter = GetParameter(parameterPath);

                                // false is also the answer for an unknown parameter, so the caller
                                // cannot tell a missing parameter from an out-of-range value.
                                bool isSuccess = false;

                                if (parameter != null)
                                {
                                    isSuccess = requestsHandler.IsValueInRangeOfEditionAttribute(parameter, attributeName, attributeValue);
                                }

                                response.Result = isSuccess;
                                
                            }
                        }

                        break;

                    // Request to write the Edition Mode value of a parameter's edition attribute , passes parameter path
                    //and edition attribute name as arguments to write
                    case "WriteEditModeValueOfEditionAttribute":
                        if (performActionRqst.Arguments != null)
                        {
                            object[] paramPathAttNameValArr = performActionRqst.Arguments as object[];

                            if (paramPathAttNameValArr != null && paramPathAttNameValArr.Length == 3)
                            {
                                string parameterPath = paramPathAttNameValArr[0].ToString();
                                string attributeName = paramPathAttNameValArr[1].ToString();
                                string attributeValue = paramPathAttNameValArr[2].ToString();

                                IParameter parameter = GetParameter(parameterPath);

                                // false when the parameter cannot be resolved; no write is
                                // attempted then.
                                bool writeStatus = false;

                                if (parameter != null)
                                {
                                    writeStatus = requestsHandler.WriteEditModeValueOfEditionAttribute(parameter, attributeName, attributeValue);
                                }

                                response.Result = writeStatus;
                                
                            }
                        }

                        break;

                    
                    // The single argument is a parameter path. Only the parameter's Id reaches
                    // GetSafetyDialogResult, which answers true unless a derived presenter
                    // overrides it; an unknown parameter gives false.
                    case "GetSafetyDialogRes":

                        if (performActionRqst.Arguments != null)
                        {
                            object[] paramPathAttNameValArr = performActionRqst.Arguments as object[];

                            if (paramPathAttNameValArr != null && paramPathAttNameValArr.Length == 1)
                            {
                                string parameterPath = paramPathAttNameValArr[0].ToString();

                                IParameter parameter = GetParameter(parameterPath);

                                bool safetyDialogResult = false;

                                if (parameter != null)
                                {
                                    safetyDialogResult = GetSafetyDialogResult(parameter.Id);
                                }

                                response.Result = safetyDialogResult;

                            }
                        }
                        break;

                    // Arguments are [parameter path, property name, flag]. The flag is unboxed
                    // with a direct cast, so it must be a boxed bool; any other type throws
                    // InvalidCastException.
                    case "SetEditedState":
                        if (performActionRqst.Arguments != null)
                        {
                            object[] paramPathPropAndStatus = performActionRqst.Arguments as object[];

                            if (paramPathPropAndStatus != null && paramPathPropAndStatus.Length == 3)
                            {
                                string parameterPath = paramPathPropAndStatus[0].ToString();
                                string propName = paramPathPropAndStatus[1].ToString();
                                bool status = (bool)paramPathPropAndStatus[2];

                                IParameter parameter = GetParameter(parameterPath);
                                bool setStatus = false;

                                if (parameter != null)
                                {
                                    setStatus = requestsHandler.SetEditedState(parameter, propName, status);
                                }
                                
                                response.Result = setStatus;
                            }
                        }

                        break; 
                
                    // Arguments are [parameter path, bool]. The fixed ATB#editing suffix is
                    // appended, and the path is then cut back to start at its last GRP# segment
                    // and resolved as a child of dataSourcePM. For example, "X|GRP#A|GRP#B|Speed"
                    // becomes "GRP#B|Speed|ATB#editing". A path without GRP#, or an attribute not
                    // found there, changes nothing, and a non-bool second element throws on the
                    // cast.
                    case "SetEditingAttribute":

                        if (performActionRqst.Arguments != null)
                        {
                            object[] pathAndStateArr = performActionRqst.Arguments as object[];

                            if (pathAndStateArr != null && pathAndStateArr.Length == 2)
                            {
                                string paramPath = pathAndStateArr[0] as string;
                                paramPath += "|ATB#editing";
                                bool state = (bool)pathAndStateArr[1];

                                // check whether full path of 'parameter' is passed
                                if (paramPath != null)
                                {
                                    // check whether the 'parameter' path contains the string "GRP#"
                                    int idx = paramPath.LastIndexOf("GRP#", StringComparison.Ordinal);

                                    if (idx != -1)
                                    {
                                        // parameterAbsolutePath contains "GRP#..."
                                        string parameterAbsolutePath = paramPath.Substring(idx, paramPath.Length - idx);

                                        IAttribute parameterEditingAttribute = dataSourcePM.GetChild(parameterAbsolutePath) as IAttribute;

                                        if (parameterEditingAttribute != null)
                                        {
                                            requestsHandler.SetEditingAttribute(parameterEditingAttribute, state);
                                        }

                                    }
                                }
                            }
                        }
                        break;

                }

            } 

            return response;
        }

        /// <summary>
        /// Gets the display mode value of edition attribute.
        /// </summary>
        /// <param name="parameetrPath">The parameetr path.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns></returns>
        public string GetDisplayModeValueOfEditionAttribute(string parameetrPath, string attributeName)
        {
            // Unlike the action of the same name, this resolves the attribute itself and passes it
            // to the handler's single-argument overload. An unknown parameter or attribute gives
            // an empty string.
            IParameter parameter = GetParameter(parameetrPath);

            string value = string.Empty;

            if (parameter != null)
            {
                IExtendedAttribute attribute = parameter.GetAttribute(attributeName);

                if (attribute != null)
                {
                    value = requestsHandler.GetDisplayModeValueOfEditionAttribute(attribute);
                }
            }

            return value;

        }

        /// <summary>
        /// Default answer behind the GetSafetyDialogRes action; a derived presenter can override it
        /// to decide per parameter id.
        /// </summary>
        public virtual bool GetSafetyDialogResult(string paramName)
        {
            return true;
        }

        /// <summary>
        /// Gets the parameter from IParameterManagerPort.
        /// </summary>
        /// <param name="parameterPath">The parameter path.</param>
        /// <returns></returns>
        private IParameter GetParameter(string parameterPath)
        {

            // Resolves the port lazily. When neither SetPropertyValue nor
            // DATA_SOURCE_PMPORT_MODELID has set one, it looks up a fixed device parameter model
            // brick and caches its port, so this fallback runs only while parametersManagerPort is
            // null. It returns null when the brick or port is missing, or when the element at the
            // path is not an IParameter.
            IParameter parameter = null;

            if (parametersManagerPort == null)
            {
                // Get the port ID, port ID is used to get PM port
                ParametersManagerBrick parameterManagerBrick = kernel.ElementsProvider.GetElement(kernel.DomainId + "#DEV#Drive#DeviceModule.CD.ParameterModel") as ParametersManagerBrick;

                if (parameterManagerBrick != null)
                {
                    parametersManagerPort = parameterManagerBrick.parameterManagerPort;

                    if (parametersManagerPort != null)
                    {
                        parameter = parametersManagerPort.GetElement(parameterPath) as IParameter;

                    }
                }
            }
            else
            {
                parameter = parametersManagerPort.GetElement(parameterPath) as IParameter;
            }

            return parameter;
        }

        private bool HasGroupBar(string parameterPath)
        {
            return false;

        }

        /// <summary>
        /// Notify UI to update the info.
        /// And data is sent in EventInfo object.
        /// </summary>
        private void SendInfoToHMI(string infoId, object newValue)
        {


            // Wraps the value in an EventInfo tagged with this panel and the given id, and uses
            // the single-argument NotifyHMIEventOccured overload; the grid build messages from
            // SelectDisplayedData go out this way.
            var eventInfo = new EventInfo(panelId) { InfoId = infoId, Value = newValue };

            NotifyHMIEventOccured(new UiEventMessage[] { eventInfo });
        }

        /// <summary>
        /// Reads two things from the XML buffer. The value attribute of the first
        /// ParameterManagerPortId element names the port, and the first Model element supplies both
        /// the model id (its id attribute) and the configuration text (its whole OuterXml). For
        /// example, &lt;Cfg&gt;&lt;ParameterManagerPortId value="PM1"/&gt;&lt;Model
        /// id="Grid"&gt;…&lt;/Model&gt;&lt;/Cfg&gt; gives port "PM1" and model "Grid". An empty
        /// buffer, a missing piece, or no brick whose port has that PMId loads nothing.
        /// </summary>
        private void SetGridConfiguration(string buffer)
        {
            string dataSrc = null;
            string modelId = null;
            string conigurationData = null;

            if (!string.IsNullOrEmpty(buffer))
            {
                var doc = new XmlDocument();
                // With a null XmlResolver, the document does not fetch external resources that the
                // buffer refers to while it is parsed.
                doc.XmlResolver = null;

                if (!doc.Equals(string.Empty))
                {
                    // Load the xml string to XmlDocument  node
                    doc.InnerXml = buffer;

                    // The InnerXml assignment above parses the buffer and throws XmlException if
                    // it is not well-formed; the exception reaches the caller. Only the first
                    // element of each tag name is used.
                    XmlNodeList pmPortNodeList = doc.GetElementsByTagName("ParameterManagerPortId");

                    if (pmPortNodeList.Count > 0)
                    {
                        // Get attributes of first ParameterManagerPortId
                        XmlAttributeCollection pmIdAttributes = pmPortNodeList[0].Attributes;

                        if (pmIdAttributes != null)
                        {
                            XmlAttribute pmId = pmIdAttributes["value"];

                            if (pmId != null)
                            {
                                dataSrc = pmId.Value;
                            }
                        }
                    }

                    XmlNodeList modelNodeList = doc.GetElementsByTagName("Model");

                    if (modelNodeList.Count > 0)
                    {
                        // Get attributes of first Model
                        XmlAttributeCollection modelIdAttributes = modelNodeList[0].Attributes;

                        if (modelIdAttributes != null)
                        {
                            XmlAttribute modelIdAtt = modelIdAttributes["id"];

                            if (modelIdAtt != null)
                            {
                                modelId = modelIdAtt.Value;
                            }
                        }

                        // The whole Model element, tags included, is the text that
                        // LoadModelFromResource receives below.
                        conigurationData = modelNodeList[0].OuterXml;
                    }

                }
            }
            if (dataSrc != null && modelId != null)
            {
                IParametersManagerPort parameterManagerPort = null;

                // Takes the first brick whose port reports the wanted PMId; the loop stops there,
                // so a later brick with the same id is never used.
                foreach (ParametersManagerBrick pmBrick in kernel.ElementsProvider.GetElements<ParametersManagerBrick>())
                {
                    if (pmBrick.parameterManagerPort.PMId == dataSrc)
                    {
                        parameterManagerPort = pmBrick.parameterManagerPort;
                        break;
                    }
                }

                if (parameterManagerPort != null)
                {
                    // The model is loaded into the port before being fetched by id, so
                    // UpdateGridConfigurationToModel can find the model just read.
                    parameterManagerPort.LoadModelFromResource(conigurationData, null);

                    UpdateGridConfigurationToModel(parameterManagerPort, modelId);
                }
            }
        }

        /// <summary>
        /// Reloads gridSetting only when the port returns a model object different from
        /// gridConfigPM. Getting the same instance back is a no-op, so gridSettingInfo is not
        /// refreshed then. A null port or an unknown model id also leaves everything unchanged.
        /// </summary>
        private void UpdateGridConfigurationToModel(IParametersManagerPort paramManagerPort, string modelId)
        {
            if (paramManagerPort != null)
            {
                IModel model = paramManagerPort.GetModel(modelId);

                if (model != null)
                {
                    if (gridConfigPM != model)
                    {
                        gridConfigPM = model;

                        // New configuration should be set.
                        // So release the gridSetting and set the new configuration
                        gridSetting.Release();

                        gridSetting.LoadConfiguration(gridConfigPM);

                        // Populate the data type & edition widget mapping to be sent to the UI
                        PopulateGridSettingInfo();
                        // PopulateGridSettingInfo above has created the new gridSettingInfo that
                        // this call and the next two fill in. Style definitions must be populated
                        // before style applications, which fetch their definitions from
                        // StyleDefinitionSettingDict by id.
                        PopulateEditionWidgetSettings();
                        
                        PopulateStyleDefinationSettingInfo();
                        PopulateStyleApplicationSettingInfo();
                    }
                }
            }

        }

        /// <summary>
        /// Replaces gridSettingInfo with a fresh object copied from gridSetting, so edition widget
        /// and style entries from the previous configuration are not carried over; the calls that
        /// follow in UpdateGridConfigurationToModel repopulate them. Columns and group bars are
        /// converted by the helper methods.
        /// </summary>
        private void PopulateGridSettingInfo()
        {
            gridSettingInfo = new GridSettingInfo();

            gridSettingInfo.ColumnSettingsInfo = PopulateColumnSettingInfo();
            gridSettingInfo.DefaultFont = gridSetting.DefaultFont;
            gridSettingInfo.DisplayColumnHeader = gridSetting.DisplayColumnHeader;
            gridSettingInfo.ColumnHeaderHeight = gridSetting.ColumnHeaderHeight;
            gridSettingInfo.DisplayRowHeader = gridSetting.DisplayRowHeader;
            gridSettingInfo.GridMode = gridSetting.GridMode;
            gridSettingInfo.GroupBarSettings = PopulateGroupBarSettings();
            gridSettingInfo.HideNodeWithNoChild = gridSetting.HideNodeWithNoChild;
            gridSettingInfo.AllowDuplicateParameter = gridSetting.AllowDuplicateParameter;
            gridSettingInfo.MultiSelection = gridSetting.MultiSelection;
            gridSettingInfo.OptimizedRootDataSourceId = gridSetting.OptimizedRootDataSourceId;
            gridSettingInfo.ShowParameterTableBorders = gridSetting.ShowParameterTableBorders;


            gridSettingInfo.DefaultReadonlyBackColor = gridSetting.DefaultReadonlyBackColor;
            gridSettingInfo.DefaultFont = gridSetting.DefaultFont;
            gridSettingInfo.DefaultTextColor = gridSetting.DefaultTextColor;
            gridSettingInfo.GridBackColor = gridSetting.GridBackColor;
            gridSettingInfo.GridLineColor = gridSetting.GridLineColor;
            gridSettingInfo.GroupBarDarkColor = gridSetting.GroupBarDarkColor;
            gridSettingInfo.GroupBarMainColor = gridSetting.GroupBarMainColor;

            gridSettingInfo.ReadOnlyCellBackColor = gridSetting.ReadOnlyCellBackColor;
            gridSettingInfo.ReadOnlyColumnBackColor = gridSetting.ReadOnlyColumnBackColor;

        }

        /// <summary>
        /// Converts each data-type-to-widget mapping into an info entry keyed by data type name.
        /// The dictionary is created on the first entry, so it stays null when the configuration
        /// has no mappings.
        /// </summary>
        private void PopulateEditionWidgetSettings()
        {
            if (gridSetting != null)
            {
                foreach (EditionWidgetSetting curDataTypeWidgetMapping in gridSetting.EditionWidgetSettings.Values)
                {
                    var curDataTypeMapInfo = new EditionWidgetSettingInfo(curDataTypeWidgetMapping.Id, curDataTypeWidgetMapping.DataTypeName, curDataTypeWidgetMapping.WidgetCtrlId);

                     if (gridSettingInfo.EditionWidgetSettings == null)
                        {
                            gridSettingInfo.EditionWidgetSettings = new EditionWidgetInfoDictionary();
                        }

                    gridSettingInfo.EditionWidgetSettings.Add(curDataTypeMapInfo.DataTypeName, curDataTypeMapInfo);
                }
            }

        }

        /// <summary>
        /// Gives the cells the kernel's service executor, to reach the parameters manager services.
        /// </summary>
        private CommonFmkBusinessLib.ExtPSGridGrouping.Model.ServicesManagerExecuteInternalService GetServicesManagerExecuteInternalService()
        {
            return kernel.ServicesManager.ExecuteInternalService;
        }

        /// <summary>
        /// Copies each style definition into the UI type and makes its bitmap path absolute through
        /// the kernel. Bitmap display mode and style type are mapped value by value, and a value
        /// outside the three handled keeps the new object's default. When two definitions share an
        /// id, the first one met is kept.
        /// </summary>
        private void PopulateStyleDefinationSettingInfo()
        {

            gridSettingInfo.StyleDefinitionSettingDict = new SerializableDictionary<string, StyleDefinitionSetting>();

            foreach (var kvp in gridSetting.styleDefSettingDict)
            {
                var setting = kvp.Value;

                var curStyleDefSetting = new StyleDefinitionSetting();

                curStyleDefSetting.BackColor = setting.BackColor;
                curStyleDefSetting.BitMapImage = setting.BitMapImage;

                if(setting.BitmapDisplayMode == eBitmapDisplayMode.BitmapAlone)
                    curStyleDefSetting.BitmapDisplayMode = eBitmapDisplayMode.BitmapAlone;
                if (setting.BitmapDisplayMode == eBitmapDisplayMode.None)
                    curStyleDefSetting.BitmapDisplayMode = eBitmapDisplayMode.None;
                if (setting.BitmapDisplayMode == eBitmapDisplayMode.BitmapText)
                    curStyleDefSetting.BitmapDisplayMode = eBitmapDisplayMode.BitmapText;

                curStyleDefSetting.BitmapDisplayWidth = setting.BitmapDisplayWidth;
                curStyleDefSetting.BitmapPath = kernel.GetFullAbsoluteBitmapsPath(setting.BitmapPath);
                curStyleDefSetting.Bold = setting.Bold;
                curStyleDefSetting.FontColor = setting.FontColor;
                curStyleDefSetting.FontName = setting.FontName;
                curStyleDefSetting.FontSize = setting.FontSize;
                curStyleDefSetting.Italic = setting.Italic;
                curStyleDefSetting.StyleDefinationId = setting.Id;

                if (setting.Type == eStyleType.bitmap)
                    curStyleDefSetting.StyleType = eStyleType.bitmap;
                if (setting.Type == eStyleType.color)
                    curStyleDefSetting.StyleType = eStyleType.color;
                if (setting.Type == eStyleType.font)
                    curStyleDefSetting.StyleType = eStyleType.font;

                if (!gridSettingInfo.StyleDefinitionSettingDict.ContainsKey(curStyleDefSetting.StyleDefinationId))
                {
                    gridSettingInfo.StyleDefinitionSettingDict.Add(curStyleDefSetting.StyleDefinationId, curStyleDefSetting);
                }

            }
        }

        /// <summary>
        /// Builds the style applications, each pointing at the StyleDefinitionSetting instance
        /// already stored for its style id. Definitions and applications therefore share objects in
        /// what the UI receives. Duplicate application ids keep the first, and application types
        /// other than the three handled keep the default.
        /// </summary>
        private void PopulateStyleApplicationSettingInfo()
        {

            gridSettingInfo.StyleApplicationSettingDict = new SerializableDictionary<string, StyleApplicationSetting>();

            foreach (var kvp in gridSetting.styleAppSettingDict)
            {
                var setting = kvp.Value;

                var curStyleAppSetting = new StyleApplicationSetting();

                curStyleAppSetting.AreaNumber = setting.AreaNumber;
                curStyleAppSetting.ColumnId = setting.ColumnId;
                curStyleAppSetting.GroupBarId = setting.GroupBarId;
                curStyleAppSetting.ID = setting.Id;
                curStyleAppSetting.NodeId = setting.NodeId;
                if (gridSettingInfo.StyleDefinitionSettingDict[setting.Style.Id] != null)
                {
                     curStyleAppSetting.Style = gridSettingInfo.StyleDefinitionSettingDict[setting.Style.Id];
                }
                curStyleAppSetting.StyleElementValue = setting.StyleElementValue;

                if (setting.Type == eStyleApplicationType.cell)
                    curStyleAppSetting.Type = eStyleApplicationType.cell;
                if (setting.Type == eStyleApplicationType.StyleActivatedColumn)
                    curStyleAppSetting.Type = eStyleApplicationType.StyleActivatedColumn;
                if (setting.Type == eStyleApplicationType.StyleActivatedRow)
                    curStyleAppSetting.Type = eStyleApplicationType.StyleActivatedRow;

                if (!gridSettingInfo.StyleApplicationSettingDict.ContainsKey(curStyleAppSetting.ID))
                {
                    gridSettingInfo.StyleApplicationSettingDict.Add(curStyleAppSetting.ID, curStyleAppSetting);
                }

            }
        }


        /// <summary>
        /// Converts the non-null group bar settings into info entries keyed by group bar id.
        /// Element types other than BitMap and Text keep the default.
        /// </summary>
        private GroupBarInfoDictionary PopulateGroupBarSettings()
        {
            GroupBarInfoDictionary groupBarSettings = new GroupBarInfoDictionary();

            foreach (GroupBarSetting groupBar in gridSetting.GroupBarSettings.Values)
            {
                if (groupBar != null)
                {
                    GroupBarSettingInfo groupBarSetting = new GroupBarSettingInfo();

                    if (groupBar.StyleElementType == eElementType.BitMap)
                        groupBarSetting.EElementType = eElementType.BitMap;
                    else if (groupBar.StyleElementType == eElementType.Text)
                        groupBarSetting.EElementType = eElementType.Text;
                    groupBarSetting.GroupBarId = groupBar.Id;
                    groupBarSetting.LinkAttributeName = groupBar.LinkedAttributeName;
                    groupBarSetting.NodeTypeId = groupBar.NodeTypeId;
                    groupBarSetting.StyleElementName = groupBar.StyleElementName;

                    groupBarSettings.Add(groupBarSetting.GroupBarId, groupBarSetting);
                }
            }

            return groupBarSettings;
        }

        /// <summary>
        /// Produces one info entry per configured column, in gridSetting.ColumnSettings order.
        /// Enums are mapped value by value, and ListSortDirection is mapped to the UI's
        /// SortDirection; values outside those handled keep the defaults. Per-value styles come
        /// from PopulateElementeValueStyleDictionary.
        /// </summary>
        private ListOfColumnSettingsInfo PopulateColumnSettingInfo()
        {
            ListOfColumnSettingsInfo listOfColumnSettings = new ListOfColumnSettingsInfo();

            foreach (ColumnSetting column in gridSetting.ColumnSettings)
            {
                ColumnSettingsInfo colSettingsInfo = new ColumnSettingsInfo();

                colSettingsInfo.AllowFilter = column.AllowFilter;
                colSettingsInfo.AllowSort = column.AllowSort;
                colSettingsInfo.AlwaysVisible = column.AlwaysVisible;
                colSettingsInfo.AutoHideOrder = column.AutoHideOrder;

                if (column.ColumnDisplayType == eColumnDisplayType.Bit)
                    colSettingsInfo.ColumnDisplayType = eColumnDisplayType.Bit;
                else if (column.ColumnDisplayType == eColumnDisplayType.String)
                    colSettingsInfo.ColumnDisplayType = eColumnDisplayType.String;
                else if (column.ColumnDisplayType == eColumnDisplayType.Numeric)
                    colSettingsInfo.ColumnDisplayType = eColumnDisplayType.Numeric;

                colSettingsInfo.DefaultColWidth = column.DefaultWidth;
                colSettingsInfo.DependentParamAttributeName = column.DependentParamAttribName;
                colSettingsInfo.DisplayParamAttributeName = column.DisplayParamAttribName;
                colSettingsInfo.EditParamAttributeName = column.EditParamAttribName;
                colSettingsInfo.FilterValue = column.FilterValue;
                colSettingsInfo.ElementValueStyleDictionary = PopulateElementeValueStyleDictionary(column);
                colSettingsInfo.Hidden = column.Hidden;
                colSettingsInfo.HideRowElementName = column.HideRowElementName;

                if (column.HideRowElementType == eElementType.BitMap)
                    colSettingsInfo.HideRowElementType = eElementType.BitMap;
                else if (column.HideRowElementType == eElementType.Text)
                    colSettingsInfo.HideRowElementType = eElementType.Text;

                colSettingsInfo.HideRowElementValue = column.HideRowElementValue;
                colSettingsInfo.Id = column.Id;
                colSettingsInfo.IsFixedSize = column.IsFixedSize;
                colSettingsInfo.IsMoveable = column.IsMoveable;
                colSettingsInfo.IsReadOnly = column.IsReadOnly;
                colSettingsInfo.IsResizeable = column.IsResizeable;
                colSettingsInfo.Label = column.Label;
                colSettingsInfo.Number = column.ColumnNumber;
                colSettingsInfo.ReadOnlyAttributeName = column.ReadOnlyAttributeName;
                colSettingsInfo.ReadOnlyPropName = column.ReadOnlyPropertyName;
                colSettingsInfo.Searchable = column.Searchable;

                if (column.SortDirection == ListSortDirection.Ascending)
                    colSettingsInfo.SortDirection = SortDirection.Ascending;
                else if (column.SortDirection == ListSortDirection.Descending)
                    colSettingsInfo.SortDirection = SortDirection.Descending;

                colSettingsInfo.SortOrder = column.SortOrder;
                colSettingsInfo.StyleElementName = column.StyleElementName;

                if (column.StyleElementType == eElementType.BitMap)
                    colSettingsInfo.StyleElementType = eElementType.BitMap;
                if (column.StyleElementType == eElementType.Text)
                    colSettingsInfo.StyleElementType = eElementType.Text;

                if (column.StyleType == eStyleType.bitmap)
                    colSettingsInfo.StyleType = eStyleType.bitmap;
                else if (column.StyleType == eStyleType.font)
                    colSettingsInfo.StyleType = eStyleType.font;
                else if (column.StyleType == eStyleType.color)
                    colSettingsInfo.StyleType = eStyleType.color;

                listOfColumnSettings.Add(colSettingsInfo);
            }

            return listOfColumnSettings;
        }

        /// <summary>
        /// Builds a column's per-value style map keyed by style id, skipping null entries. Bitmap
        /// paths are made absolute through the kernel when there is one and passed through
        /// unchanged otherwise.
        /// </summary>
        private SerializableDictionary<string, StyleDefinitionSetting> PopulateElementeValueStyleDictionary(ColumnSetting columnSetting)
        {
            var resultantDictionary = new SerializableDictionary<string, StyleDefinitionSetting>();

            foreach (var styleSetting in columnSetting.ElementValueStyleDictionary.Values)
            {
                if (styleSetting != null)
                {
                    var curStyleDefSetting = new StyleDefinitionSetting();
                    curStyleDefSetting.BackColor = styleSetting.BackColor;

                    curStyleDefSetting.BitMapImage = styleSetting.BitMapImage;

                    if (styleSetting.BitmapDisplayMode == eBitmapDisplayMode.None)
                        curStyleDefSetting.BitmapDisplayMode = eBitmapDisplayMode.None;
                    else if (styleSetting.BitmapDisplayMode == eBitmapDisplayMode.BitmapAlone)
                        curStyleDefSetting.BitmapDisplayMode = eBitmapDisplayMode.BitmapAlone;
                    else if (styleSetting.BitmapDisplayMode == eBitmapDisplayMode.BitmapText)
                        curStyleDefSetting.BitmapDisplayMode = eBitmapDisplayMode.BitmapText;

                    curStyleDefSetting.BitmapDisplayWidth = styleSetting.BitmapDisplayWidth;
                    curStyleDefSetting.BitmapPath = kernel != null ? kernel.GetFullAbsoluteBitmapsPath(styleSetting.BitmapPath) : styleSetting.BitmapPath;
                    curStyleDefSetting.Bold = styleSetting.Bold;
                    curStyleDefSetting.FontColor = styleSetting.FontColor;
                    curStyleDefSetting.FontName = styleSetting.FontName;
                    curStyleDefSetting.FontSize = styleSetting.FontSize;
                    curStyleDefSetting.StyleDefinationId = styleSetting.Id;
                    curStyleDefSetting.Italic = styleSetting.Italic;

                    if (styleSetting.Type == eStyleType.bitmap)
                        curStyleDefSetting.StyleType = eStyleType.bitmap;
                    else if (styleSetting.Type == eStyleType.color)
                        curStyleDefSetting.StyleType = eStyleType.color;
                    else if (styleSetting.Type == eStyleType.font)
                        curStyleDefSetting.StyleType = eStyleType.font;

                    resultantDictionary.Add(curStyleDefSetting.StyleDefinationId, curStyleDefSetting);
                }
            }

            return resultantDictionary;
        }

        #region Functional Presenter

        /// <summary>
        /// Two properties drive setup and must arrive in this order: UI_OWNER_ID_NAME_PROPERTY
        /// stores the owner id, then REGISTER_CLIENT# carries [owner id, extra data port, data
        /// source port]. Both names are matched as prefixes. Registration goes on only when the
        /// owner id equals the stored one and both ports are present.
        /// </summary>
        public override void SetPropertyValue(string panelId, string propertyName, object propertyValue)
        {
            if (propertyName.StartsWith("REGISTER_CLIENT#"))
            {
                object[] arrClient = propertyValue as object[];
                if (arrClient != null)
                {
                    string uiOwnerId = arrClient[0] as string;
                    if (!string.IsNullOrEmpty(uiOwnerId))
                    {
                        if (!string.IsNullOrEmpty(uiOwner) && uiOwner.Equals(uiOwnerId))
                        {
                            IParametersManagerPort pmPortPMForExtraData = arrClient[1] as IParametersManagerPort;
                            // parametersManagerPort is overwritten before the null check, so a
                            // registration missing the extra data port still changes the port that
                            // GetParameter uses.
                            parametersManagerPort = arrClient[2] as IParametersManagerPort;

                            if (pmPortPMForExtraData != null && parametersManagerPort != null)
                            {
                                // Loads the panel's stored XML configuration into gridSetting and
                                // gridSettingInfo before the data source is set, because building
                                // rows needs the columns.
                                UpdateGridConfiguration(panelId);

                                // This replaces the model that UpdateGridConfiguration may just
                                // have stored in gridConfigPM. gridSetting keeps the configuration
                                // already loaded, BuildDataSource only needs gridConfigPM to be
                                // non-null, and a later configuration load compares against this
                                // model.
                                gridConfigPM = pmPortPMForExtraData.GetModel("ExtraDataPM");

                                SetAllowModificationValue();

                                // Must come last: SetGridDataSourcePM builds at once when the
                                // model changes, and the build does nothing while gridConfigPM is
                                // null.
                                SetGridDataSourcePM(parametersManagerPort, "DeviceParameters");
                            }
                        }
                    }
                }
            }
            else if (propertyName.StartsWith("UI_OWNER_ID_NAME_PROPERTY"))
            {
                uiOwner = propertyValue as string;
            }
        }

        /// <summary>
        /// Owner id set by UI_OWNER_ID_NAME_PROPERTY; REGISTER_CLIENT# is ignored while it is null
        /// or empty.
        /// </summary>
        string uiOwner = null;

        /// <summary>
        /// Fetches the panel's stored configuration XML from the GUI manager brick and hands it to
        /// SetGridConfiguration. A missing brick or panel leaves the configuration unchanged.
        /// </summary>
        private void UpdateGridConfiguration(string panel_Id)
        {
            GUIManager.Architecture.GUIManagerBrick guiManagerBrick = kernel.ElementsProvider.GetElement<GUIManager.Architecture.GUIManagerBrick>(kernel.DomainId + "#GUIModule#GUIModule.CD.GUIManager");
            if (guiManagerBrick != null)
            {
                GUIManager.Common.PanelData panelData = guiManagerBrick.GetPanelData(panel_Id);
                if (panelData != null)
                {
                    SetGridConfiguration(panelData.Configuration);
                }
            }
        }

        /// <summary>
        /// Switches to the port's model with the given id and rebuilds the grid data. It returns
        /// true only when the model exists and is a different object from the current dataSourcePM.
        /// For example, two calls with the same port and id rebuild once and return true, then
        /// false.
        /// </summary>
        private bool SetGridDataSourcePM(IParametersManagerPort paramManagerPort, string modelId)
        {
            bool isDataSourceChanged = false;

            if (paramManagerPort != null)
            {
                IModel model = paramManagerPort.GetModel(modelId);

                if (model != null)
                {
                    if (dataSourcePM != model)
                    {
                        dataSourcePM = model;

                        BuildDataSource();

                        isDataSourceChanged = true;


                    }
                }
            }

            return isDataSourceChanged;
        }

        #endregion

        #region Grid Data Source 
        /// <summary>
        /// While true, Cell_ReadOnlyChanged ignores read-only changes entirely: rowsInformation is
        /// not updated and no READONLY_CHANGED message is sent. Edit value changes are not
        /// affected.
        /// </summary>
        public bool IsBulkUpdate
        {
            get
            {
                return bulkUpdatedInProgress;
            }
            set
            {
                bulkUpdatedInProgress = value;
            }
        }

        bool bulkUpdatedInProgress = false;

        /// <summary>
        /// Set by the first SelectDisplayedData(string) call after it has sent the full build to
        /// the UI; later calls send only the selection.
        /// </summary>
        public bool IsGridBuit { get; set; }

        public void RequestToBuildGridView()
        {
        }


        /// <summary>
        /// Builds the data source.
        /// </summary>
        private void BuildDataSource()
        {
            // Requires both models; otherwise the previous nodesInformation, rowsInformation and
            // hierarchyLevelList stay as they are. With an optimized root id, the matching group
            // (checked first), or else the matching configuration, becomes the only root, and its
            // parent's path becomes the start node. For example, an id naming group G1 inside root
            // group R starts at R's path with only G1 beneath it.
            if(dataSourcePM != null && gridConfigPM != null)
            {
                // If optimized datasource, get the optimized data source root element
                string startNodeInHierarchy = null;


                IList<IGroup> rootGroups = null;
                IList<IConfiguration> rootConfigurations = null;

                // Optimized Datasource, get the optimized data source root element 
                if (!string.IsNullOrEmpty(gridSetting.OptimizedRootDataSourceId))
                {
                    // Try to find if the optimized DS is the root element for a group list
                    IGroup optimizedRootDSGroup = dataSourcePM.GetGroup(gridSetting.OptimizedRootDataSourceId);

                    if (optimizedRootDSGroup != null)
                    {
                        startNodeInHierarchy = optimizedRootDSGroup.Parent.Path;

                        rootGroups = new List<IGroup>();
                        rootGroups.Add(optimizedRootDSGroup);
                    }

                    else
                    {
                        // Try to find if the optimized DS is the root element for a configuration list
                        IConfiguration optimizedRootDSconfiguration = dataSourcePM.GetConfiguration(gridSetting.OptimizedRootDataSourceId);

                        if (optimizedRootDSconfiguration != null)
                        {
                            startNodeInHierarchy = optimizedRootDSconfiguration.Parent.Path;

                            rootConfigurations = new List<IConfiguration>();
                            rootConfigurations.Add(optimizedRootDSconfiguration);
                        }
                    }
                }

                // No optimisation , simple dataSource of a group list of a configuration list
                if (string.IsNullOrEmpty(startNodeInHierarchy))
                {
                    startNodeInHierarchy = dataSourcePM.Path;

                    // Get the root groups
                    rootGroups = dataSourcePM.GetRootGroups();

                    // Get the root configurations
                    rootConfigurations = dataSourcePM.GetRootConfigurations();
                }

                // Add subgroup levels into the hierarchy level list

                hierarchyLevelList = new HierarchyLevelList(startNodeInHierarchy);

                // Fresh dictionaries on every build: anything still holding the previous
                // instances, such as a response already sent, keeps the old data.
                nodesInformation = new Dictionary<NodeInfo, RowsInfo>();
                rowsInformation = new Dictionary<string, RowInfo>();

                // Groups are added before configurations, so all group nodes and levels are
                // registered before any configuration ones.
                if (rootGroups != null)
                {
                    AddGroups(rootGroups, startNodeInHierarchy);
                }

                // Add subConfigurations
                if (rootConfigurations != null)
                {
                    AddConfigurations(rootConfigurations, startNodeInHierarchy);
                }
                
            }
        }

        



        /// <summary>
        /// Recursive function to add subgroups into datasource.
        /// </summary>
        /// <param name="list">List of SubGrous</param>
        /// <param name="parentPath">Parent path to which this SubGroup list is to be added.</param>
        private void AddGroups(IList<IGroup> list, string parentPath)
        {
            // Adds each group under the same parent path in list order. AddGroup calls back here
            // for subgroups, so the tree is walked depth first.
            foreach (IGroup subGroup in list)
            {
                AddGroup(subGroup, parentPath);
            }
        }


        /// <summary>
        /// Adds Group into datasource.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="parentPath">Parent path of the group to be added.</param>
        /// <returns>Absolute path of the group added.</returns>

        private string AddGroup(IGroup group, string parentPath)
        {
            // Registers the group as a node before descending, so ConstructRowAndCells finds its
            // key when the group's parameters are added. Subgroups are added before the group's
            // own parameters. Parameters are taken by local id, and the local id rather than the
            // parameter's Id becomes the last segment of each row path. The node name is the
            // GroupName attribute, with the id as fallback.
            string paramPath = HierarchyLevelList._GetGroupAbsolutePath(group.Id, parentPath);

            // Populate NodeInfo and Store it in nodesInforamtion Dictionary
            NodeInfo nodeInfo = new NodeInfo();

            IExtendedAttribute nameAttribute = group.GetAttribute("GroupName");
            if (nameAttribute != null)
            {
                nodeInfo.NodeName = nameAttribute.AsString();
            }
            else
            {
                nodeInfo.NodeName = group.Id;
            }

            nodeInfo.NodeId = group.Id;
            nodeInfo.NodePath = paramPath;
            nodeInfo.NodeParentPath = parentPath;

            // Rows are added below, once the parameters of this group are read
            nodesInformation.Add(nodeInfo, new RowsInfo());

            // Each build subscribes again, so these must be removed before a rebuild, as the
            // request-driven rebuilds do through RemoveGroupSubscription; otherwise a handler runs
            // once per subscription for the same event.
            group.OnGroupCleared += group_OnGroupCleared;
            group.OnSubGroupAdded += group_OnSubGroupAdded;
            group.OnSubGroupRemoved += group_OnSubGroupRemoved;
            group.OnGroupModified += group_OnGroupModified;

            // Add Group To HierarchyList structure
            hierarchyLevelList.AddLevel(paramPath);

            // Get Subgroups of this group..Recursively add them
            IList<IGroup> listOfSubGroups = group.GetSubgroups();
            if (listOfSubGroups != null)
            {
                AddGroups(listOfSubGroups, paramPath);
            }

            // Get Parameters of this group..Recursively add them
            IDictionary<string, IParameter> dictParamsWithLocalId = group.GetParametersByLocalId();
            if (dictParamsWithLocalId != null)
            {
                AddParameters(dictParamsWithLocalId, paramPath, nodeInfo);
            }

            return paramPath;
        }

        /// <summary>
        /// Rebuilds the rows of a group whose content changed and tells the UI. The node is matched
        /// by NodeId alone, taking the first match. Its old rows are deep-copied, passed one by one
        /// to RemoveExtendedCellSettingsForTheRow, and cleared in place, so the same RowsInfo
        /// object held in nodesInformation then receives the new rows. The message carries [rows
        /// after the change, snapshot of the rows before].
        /// </summary>
        void group_OnGroupModified(IGroup group, bool modified)
        {
            if(group != null)
            {
                Dictionary<NodeInfo, RowsInfo> modifiedNodesInformation = new Dictionary<NodeInfo, RowsInfo>();

                NodeInfo groupNodeInfo = new NodeInfo();

                IExtendedAttribute attribute = group.GetAttribute("GroupName");

                if (attribute != null)
                {
                    groupNodeInfo.NodeName = attribute.AsString();
                }
                else
                {
                    groupNodeInfo.NodeName = @group.Id;
                }

                groupNodeInfo.NodeId = @group.Id;
                groupNodeInfo.NodePath = @group.Path;
                groupNodeInfo.NodeParentPath = @group.Parent.Path;
                
                IList<IParameter> listOfParameters = group.GetParameters();

                Dictionary<NodeInfo, RowsInfo> curNodesInformation = new Dictionary<NodeInfo, RowsInfo>();

                if(listOfParameters != null)
                {
                    foreach(KeyValuePair<NodeInfo, RowsInfo> curNodeInfo in nodesInformation)
                    {
                        if(curNodeInfo.Key.NodeId.Equals(groupNodeInfo.NodeId))
                        {
                            // The copy must be taken before Clear below empties the shared list,
                            // so the UI still gets the old cell values.
                            curNodesInformation = new Dictionary<NodeInfo, RowsInfo>{{curNodeInfo.Key, GetRowsInfoObject(curNodeInfo.Value)}};

                            RowsInfo listOfRowInfo = curNodeInfo.Value;

                            if (listOfRowInfo == null)
                                break;

                            foreach(RowInfo row in listOfRowInfo)
                            {
                                RemoveExtendedCellSettingsForTheRow(row);
                            }
                            listOfRowInfo.Clear();
                            break;
                        }
                    }
                }

                foreach(IParameter parameter in listOfParameters)
                {
                    RowInfo rowInfo = new RowInfo();

                    rowInfo.ParameterId = parameter.Id;
                    rowInfo.ParentPath = parameter.PMId;
                    rowInfo.ParameterPath = parameter.PMId + parameter.Path;

                    // Each parameter's row is appended to the cleared list by
                    // ConstructRowAndCells, which also creates and subscribes new cells and adds
                    // the path to hierarchyLevelList.
                    AddParameter(parameter, @group.Path, rowInfo, groupNodeInfo, modifiedNodesInformation);
                }

                // add rowsInformation only for the particular group which has raised the event
                if(nodesInformation.ContainsKey(groupNodeInfo))
                {
                    // groupNodeInfo is a new object, so this lookup relies on NodeInfo comparing
                    // equal to the key stored at build time; when it does not, no message is sent.
                    modifiedNodesInformation.Add(groupNodeInfo, nodesInformation[groupNodeInfo]);

                    var groupModifiedMsg = new HMIEventMessage(panelId, "OnGroupModified", new object[]{modifiedNodesInformation, curNodesInformation});

                    NotifyHMIEventOccured(new UiEventMessage[] { groupModifiedMsg }, true);
                }
            }
        }

        /// <summary>
        /// Empty by default; group_OnGroupModified calls it once for each old row of the modified
        /// group, before those rows are cleared.
        /// </summary>
        public virtual void RemoveExtendedCellSettingsForTheRow(RowInfo info)
        {
        }

        /// <summary>
        /// Deep copy: new RowInfo and CellElementInfo objects with the same field values, so
        /// clearing or updating the originals afterwards leaves the copy untouched. The field
        /// values themselves are assigned, not cloned.
        /// </summary>
        private RowsInfo GetRowsInfoObject(RowsInfo rowsInfo)
        {
            RowsInfo newRowsInfo = new RowsInfo();

            foreach(RowInfo row in rowsInfo)
            {
                List<CellElementInfo> newCellElementsInfo = new List<CellElementInfo>();

                foreach(CellElementInfo cellElement in row.CellElements)
                {
                    var newCell = new CellElementInfo
                        {
                            ParamId = cellElement.ParamId,
                            ColumnId = cellElement.ColumnId,
                            RowId = cellElement.RowId,
                            HideRow = cellElement.HideRow,
                            IsReadOnly = cellElement.IsReadOnly,
                            DisplayedValue = cellElement.DisplayedValue,
                            EditModeValue = cellElement.EditModeValue,
                            StyleElementValue = cellElement.StyleElementValue,
                            CellType = cellElement.CellType

                        };

                    newCellElementsInfo.Add(newCell);
                }
                var newRow = new RowInfo
                    {
                        ParameterPath = row.ParameterPath,
                        ParentPath = row.ParentPath,
                        ParameterId = row.ParameterId,
                        CellElements = newCellElementsInfo
                    };

                newRowsInfo.Add(newRow);
            }


            return newRowsInfo;
        }

        void group_OnSubGroupRemoved(IGroup group, IGroup subGroup)
        {
            if(subGroup != null)
            {
                NodeInfo nodeInfo = new NodeInfo();

                nodeInfo.NodeId = subGroup.Id;
                nodeInfo.NodePath = subGroup.PMId + subGroup.Path;
                nodeInfo.NodeParentPath = subGroup.PMId;
            }
        }

        void group_OnParameterRemoved(IGroup group, IParameter parameter)
        {
            if(group != null)
            {
                NodeInfo nodeInfo = new NodeInfo();

                nodeInfo.NodeId = @group.Id;
                nodeInfo.NodePath = @group.PMId + @group.Path;
                nodeInfo.NodeParentPath = @group.PMId;

                RowInfo rowInfo = new RowInfo();

                rowInfo.ParameterId = parameter.Id;
                rowInfo.ParentPath = parameter.PMId;
                rowInfo.ParameterPath = parameter.PMId + parameter.Path;
            }
        }

        /// <summary>
        /// Adds a new subgroup and its whole subtree only once a build has created
        /// nodesInformation; before that, the next build reads the subgroup from the model anyway.
        /// The parent path is the group's PMId followed by its Path. No UI message is sent from
        /// here.
        /// </summary>
        void group_OnSubGroupAdded(IGroup group, IGroup subGroup)
        {
            if (subGroup != null && group != null)
            {
                string parentPath = group.PMId + group.Path;
                
                // DataStructs Are build
                if (nodesInformation != null)
                {
                    AddGroup(subGroup, parentPath);
                }
            }
        }

        void group_OnGroupCleared(IGroup group)
        {
            if (group != null)
            {
                NodeInfo nodeInfo = new NodeInfo();

                nodeInfo.NodeId = group.Id;
                nodeInfo.NodePath = group.PMId + group.Path;
                nodeInfo.NodeParentPath = group.PMId;
            }
        }

        void group_OnParameterAdded(IGroup group, IParameter parameter)
        {
            if (group != null)
            {
                NodeInfo nodeInfo = new NodeInfo();

                IExtendedAttribute nameAttribute = group.GetAttribute("GroupName");
                if (nameAttribute != null)
                {
                    nodeInfo.NodeName = nameAttribute.AsString();
                }
                else
                {
                    nodeInfo.NodeName = group.Id;
                }

                nodeInfo.NodeId = group.Id;
                nodeInfo.NodePath = group.PMId + group.Path;
                nodeInfo.NodeParentPath = group.PMId;

                RowInfo rowInfo = new RowInfo();

                rowInfo.ParameterId = parameter.Id;
                rowInfo.ParentPath = parameter.PMId;
                rowInfo.ParameterPath = parameter.PMId + parameter.Path;

                AddParameter(parameter, rowInfo.ParentPath, rowInfo);
            }
        }

        private void AddParameter(IParameter param, string parentPath, RowInfo rowInfo)
        {
            string paramPath = HierarchyLevelList._GetParameterAbsolutePath(param.Id, parentPath);
            CreateRowCells(param, paramPath, rowInfo);
        }

        /// <summary>
        /// Adds configurations into datasource.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="parentPath"></param>

        private void AddConfigurations(IList<IConfiguration> list, string parentPath)
        {
 	        // Configuration counterpart of AddGroups, walking subconfigurations depth first under
 	        // the same parent path.
 	        foreach(var config in list)
            {
                AddConfiguration(config, parentPath);
            }
        }

        /// <summary>
        /// Adds SubConfiguration into datasource.
        /// </summary>
        /// <param name="config"></param>
        /// <param name="parentPath"></param>
        /// <returns></returns>
        private string AddConfiguration(IConfiguration config,string parentPath)
        {
            // Works like AddGroup, but the node is registered with a null row list, which
            // ConstructRowAndCells replaces on the first parameter, so a configuration without
            // parameters keeps null. No change events are subscribed, so edits to configurations
            // appear only after a rebuild. Parameters come as a plain list, and their Id forms the
            // row path.
            string paramPath = HierarchyLevelList._GetConfigAbsolutePath(config.Id, parentPath);

            NodeInfo nodeInfo = new NodeInfo();

            IExtendedAttribute nameAttribute = config.GetAttribute("GroupName");
            if (nameAttribute != null)
            {
                nodeInfo.NodeName = nameAttribute.AsString();
            }
            else
            {
                nodeInfo.NodeName = config.Id;
            }
            
            nodeInfo.NodeId = config.Id;
            nodeInfo.NodePath = paramPath;
            nodeInfo.NodeParentPath = parentPath;

            nodesInformation.Add(nodeInfo, null);

            // Add Group To HierarchyList structure
            hierarchyLevelList.AddLevel(paramPath);

            // Get Subgroups of this group..Recursively add them
            var listOfSubConfigs = config.GetSubConfigurations();
            if (listOfSubConfigs != null)
            {
                AddConfigurations(listOfSubConfigs, paramPath);
            }
            
            // Get Parameters of this group..Recursively add them
            IList<IParameter> dictParamsWithLocalId = config.GetParameters();
            if (dictParamsWithLocalId != null)
            {
                AddParameters(dictParamsWithLocalId, paramPath, nodeInfo);
            }

            

            return paramPath;
        }

        /// <summary>
        /// Add Parameters of the group into datasource
        /// </summary>
        /// <param name="parameters">List of Parameters.</param>
        /// <param name="parentPath">Parent path of the Group to which thse params are to be added.</param>
        private void AddParameters(IEnumerable<KeyValuePair<string, IParameter>> parameters, string parentPath, NodeInfo nodeInfo)
        {
            // Used for groups: each dictionary key is the parameter's local id and becomes the
            // last segment of its row path.
            foreach (var parameter in parameters)
            {
                AddParameter(parameter.Key, parameter.Value, parentPath, nodeInfo);
            }
        }

        /// <summary>
        /// Add Parameters of the group into datasource
        /// </summary>
        /// <param name="parameters">List of Parameters.</param>
        /// <param name="parentPath">Parent path of the Group to which thse params are to be added.</param>
        private void AddParameters(IEnumerable<IParameter> parameters, string parentPath, NodeInfo nodeInfo)
        {
            // Used for configurations, whose parameters come without a local id key.
            foreach(IParameter param in parameters)
            {
                AddParameter(param, parentPath, nodeInfo);
            }
        }

        /// <summary>
        /// Adds parameters into datasource.
        /// </summary>
        /// <param name="param">The parameter that has to be added.</param>
        /// <param name="parentPath">Parent Path of group to which this parameter is to be added.</param>
        /// <returns>Absolute path of the parameter added.</returns>
        private string AddParameter(IParameter param, string parentPath, NodeInfo nodeInfo)
        {
            // Builds the row path from the parameter's Id under the parent path, then creates the
            // row.
            string paramPath = HierarchyLevelList._GetParameterAbsolutePath(param.Id, parentPath);
            ConstructRowAndCells(param, paramPath, parentPath, nodeInfo);

            return paramPath;
        }

        /// <summary>
        /// Creates the row and its cells, attaches the row to the node's list, and records the path
        /// as a parameter level in hierarchyLevelList. The list is created here when the node was
        /// registered with null, as configurations are. If the node is not a key, the row still
        /// enters rowsInformation through CreateRowCells but belongs to no node.
        /// </summary>
        private void ConstructRowAndCells(IParameter param, string paramPath, string parentPath, NodeInfo nodeInfo)
        {
            RowInfo rowInfo = new RowInfo();
            rowInfo.ParameterPath = paramPath;
            rowInfo.ParentPath = parentPath;

            rowInfo.ParameterId = param.Id;

            CreateRowCells(param, paramPath, rowInfo);

            // Update the dictionary
            if (nodesInformation.ContainsKey(nodeInfo))
            {
                RowsInfo rowsinfo = nodesInformation[nodeInfo];
                if (rowsinfo == null)
                {
                    rowsinfo = new RowsInfo();
                    nodesInformation[nodeInfo] = rowsinfo;
                    rowsinfo.Add(rowInfo);
                }

                else
                {
                    rowsinfo.Add(rowInfo);
                }
            }

            hierarchyLevelList.AddLevel(paramPath, true);
        }

        private void ConstructRowAndCells(IParameter param, string paramPath, string parentPath, NodeInfo nodeInfo, Dictionary<NodeInfo, RowsInfo> myNodeInformation)
        {
            RowInfo rowInfo = new RowInfo();
            rowInfo.ParameterPath = paramPath;
            rowInfo.ParentPath = parentPath;

            rowInfo.ParameterId = param.Id;

            CreateRowCells(param, paramPath, rowInfo);

            // Update the dictionary
            foreach (KeyValuePair<NodeInfo, RowsInfo> curNodeInfo in nodesInformation)
            {
                if (!curNodeInfo.Key.NodeId.Equals(nodeInfo.NodeId))
                    break;

                RowsInfo rowsinfo = curNodeInfo.Value;
                if (rowsinfo == null)
                {
                    rowsinfo = new RowsInfo();
                    rowsinfo.Add(rowInfo);

                    nodesInformation[nodeInfo] = rowsinfo;
                }

                else
                {
                    rowsinfo.Add(rowInfo);
                }

                RowsInfo curRowsInfo = myNodeInformation[nodeInfo];
                if (curRowsInfo == null)
                {
                    curRowsInfo = new RowsInfo();
                    curRowsInfo.Add(rowInfo);
                    myNodeInformation[nodeInfo] = curRowsInfo;
                    break;
                }
                else
                {
                    curRowsInfo.Add(rowInfo);
                }

                break;
            }

            hierarchyLevelList.AddLevel(paramPath, true);
        }

        /// <summary>
        /// Same as the Id-based overload, except that the last segment of the path is the local id.
        /// </summary>
        private string AddParameter(string localId, IParameter param, string parentPath, NodeInfo nodeInfo)
        {
            string paramPath = HierarchyLevelList._GetParameterAbsolutePath(localId, parentPath);
             ConstructRowAndCells(param, paramPath, parentPath, nodeInfo);

            return paramPath;
        }

        /// <summary>
        /// Used by group_OnGroupModified: builds the path from the parameter's Id and appends the
        /// row to the node held in nodesInformation.
        /// </summary>
        private string AddParameter(IParameter param, string parentPath, RowInfo rowInfo, NodeInfo nodeInfo, Dictionary<NodeInfo, RowsInfo> myNodeInformation)
        {
            string paramPath = HierarchyLevelList._GetParameterAbsolutePath(param.Id, parentPath);
            ConstructRowAndCells(param, paramPath, parentPath, nodeInfo);

            return paramPath;
        }

        #region Searching Methods

        private bool Search(string dataValue, string columnName, string strWay)
        {
            return false;
        }

        #endregion

        
        /// <summary>
        /// The first call sends BuildGridView with [gridSettingInfo, nodesInformation,
        /// hierarchyLevelList] and marks the grid built, even if those are still null. A non-empty
        /// id then sends BuildGridViewToShowSelectedData with the NodeInfo from the two-argument
        /// overload, which is null when the selection did not change. For example, selecting G1
        /// twice sends the full build and G1's node, then only a null node.
        /// </summary>
        public void SelectDisplayedData(string dataSetId)
        {
            if (!IsGridBuit)
            {
                object[] nodeInfo = new object[] { gridSettingInfo, nodesInformation, hierarchyLevelList };

                SendInfoToHMI("BuildGridView", nodeInfo);

                IsGridBuit = true;
            }

            if (!string.IsNullOrEmpty(dataSetId) && IsGridBuit)
            {
                NodeInfo selectedData = SelectDisplayedData(dataSetId, null);

                object[] nodeInfo = new object[] { selectedData };

                SendInfoToHMI("BuildGridViewToShowSelectedData", nodeInfo);

            }

        }

        #endregion

        #region Grid Data Configuration Model


        /// <summary>
        /// Releases the presenter.
        /// </summary>
        public override bool ReleasePresenter()
        {
            // Always reports success; subscriptions are removed only when a data source model
            // exists.
            IsPresenterReleased = true;


            if (gridSetting != null && dataSourcePM != null)
            {
            {
                RemoveGroupSubscription();
            }
            }

            return IsPresenterReleased;
        }

        /// <summary>
        /// Releases the cell elements and unsubscribes from the groups of the optimized data source.
        /// </summary>
        private void RemoveGroupSubscription()
        {
            // Nulls nodesInformation first, so the next GetNodeInfoDictionary rebuilds. Cells are
            // walked from the end: their read-only, hide-row and, for the three Modified columns,
            // edit-value handlers are removed, each is released, and the list is then emptied.
            // Group unsubscription starts at the optimized root group when one is configured and
            // found, and otherwise at every root group. rowsInformation and hierarchyLevelList are
            // left for the next build to replace.
            nodesInformation = null;

            {
                IGroup optimizedRootDSGroup = (gridSetting != null && dataSourcePM != null && gridSetting.OptimizedRootDataSourceId != null) ? dataSourcePM.GetGroup(gridSetting.OptimizedRootDataSourceId) : null;

                for (int index = listOfCellElementsCollection.Count - 1; index >= 0; index--)
                {
                    CellElement cellElement = listOfCellElementsCollection[index];

                    cellElement.ReadOnlyChanged -= Cell_ReadOnlyChanged;
                    cellElement.HideRowChanged -= Cell_HideRowChanged;

                    if (cellElement.ColId == "ModifiedCV")
                        cellElement.EditValueChanged -= Cell_EditValueChanged;

                    if (cellElement.ColId == "Modified")
                        cellElement.EditValueChanged -= Cell_EditValueChanged;

                    if (cellElement.ColId == "ModifiedEx")
                        cellElement.EditValueChanged -= Cell_EditValueChanged;

                    cellElement.Release();
                }

                listOfCellElementsCollection.Clear();

                if (optimizedRootDSGroup != null)
                {
                    RemoveSubScription(optimizedRootDSGroup);
                }
                else if (dataSourcePM != null && dataSourcePM.GetRootGroups() != null)
                {
                    foreach (IGroup rootGroup in dataSourcePM.GetRootGroups())
                    {
                        RemoveSubScription(rootGroup);
                    }
                }
            }
        }

        /// <summary>
        /// Recursively unsubscribes from the events of the group and its subgroups.
        /// </summary>
        private void RemoveSubScription(IGroup group)
        {
            // Subgroups are unsubscribed before the group itself, reaching every level below the
            // given group.
            if (group != null)
            {
                foreach (IGroup subGroup in group.GetSubgroups())
                {
                    RemoveSubScription(subGroup);
                }

                group.OnGroupCleared -= group_OnGroupCleared;
                group.OnSubGroupAdded -= group_OnSubGroupAdded;
                group.OnSubGroupRemoved -= group_OnSubGroupRemoved;
                group.OnGroupModified -= group_OnGroupModified;
                group.OnParameterRemoved -= group_OnParameterRemoved;
            }
        }





        /// <summary>
        /// Selects the data set to be displayed.
        /// </summary>
        /// <param name="dataSetId">The group or configuration id.</param>
        /// <param name="attribLabel">The label attribute of the selected data set.</param>
        /// <returns></returns>
        public NodeInfo SelectDisplayedData(string dataSetId, IExtendedAttribute attribLabel)
        {
           // Looks the id up as a group first and then as a configuration; an empty or unknown id
           // selects the data source model itself. A NodeInfo is returned only when the selection
           // changes by reference, and null otherwise. It always has a null NodeParentPath, so the
           // UI treats it as a root, and the model-root node gets no NodeName. Without a data
           // source model nothing is selected and null is returned.
           NodeInfo nodeInfo = null;
            
            // Data source has to be created first
            if (dataSourcePM != null)
            {

                IElement groupOrConfig = null;

                if (!string.IsNullOrEmpty(dataSetId))
                {
                    groupOrConfig = dataSourcePM.GetGroup(dataSetId);

                    // Not a group : may be a configuration
                    if (groupOrConfig == null)
                    {
                        groupOrConfig = dataSourcePM.GetConfiguration(dataSetId);
                    }
                }

                // Root node
                if (groupOrConfig == null)
                {
                    if (selectedDisplayedDataSet != dataSourcePM)
                    {
                        selectedDisplayedDataSet = dataSourcePM;
                        selectedDisplayedDataSetLabel = attribLabel;

                        nodeInfo = new NodeInfo();
                        nodeInfo.NodeId = dataSourcePM.Id;
                        nodeInfo.NodePath = dataSourcePM.Path;
                        nodeInfo.NodeParentPath = null;
                    }
                }
                else
                {
                    if (selectedDisplayedDataSet != groupOrConfig)
                    {
                        selectedDisplayedDataSet = groupOrConfig;
                        selectedDisplayedDataSetLabel = attribLabel;

                        nodeInfo = new NodeInfo();

                        IExtendedAttribute nameAttribute = null;

                        if (groupOrConfig is IGroup)
                        {
                            nameAttribute = (groupOrConfig as IGroup).GetAttribute("GroupName");
                        }
                        else if (groupOrConfig is IConfiguration)
                        {
                            nameAttribute = (groupOrConfig as IConfiguration).GetAttribute("GroupName");
                        }


                        if (nameAttribute != null)
                        {
                            nodeInfo.NodeName = nameAttribute.AsString();
                        }
                        else
                        {
                            nodeInfo.NodeName = groupOrConfig.Id;
                        }

                        nodeInfo.NodeId = groupOrConfig.Id;
                        nodeInfo.NodePath = groupOrConfig.Path;

                        // Treated as from the root node
                        nodeInfo.NodeParentPath = null;
                    }
                }

                // Update the selected label, since its always possible
                selectedDisplayedDataSetLabel = attribLabel;

            }


            return nodeInfo;
        }

        private void RequestToDisplaySelectedData(NodeInfo nodeInfo)
        {
        }

        #endregion


        public virtual void ApplyExtededCellSettings(CellElement cellElement, IParameter parameter, string displayedAttributeName)
        {
        }

        /// <summary>
        /// Called by CreateRowCells once a row's cells exist, with the live CellElement objects
        /// rather than their info copies and the row's parameter path as rowId; empty by default.
        /// </summary>
        public virtual void ApplyExtededCellSettingsForTheRow(List<CellElement> cellElements, IParameter parameter, string rowId)
        {
        }

        /// <summary>
        /// Builds one CellElement per configured column, in column order, and records a
        /// CellElementInfo snapshot of each in the RowInfo that the UI receives. The row is indexed
        /// in rowsInformation by path, with the first registration kept. Every cell is also kept in
        /// listOfCellElementsCollection so that RemoveGroupSubscription can detach and release it.
        /// </summary>
        private void CreateRowCells(IParameter param, string paramPath, RowInfo rowInfo)
        {
            if (!rowsInformation.ContainsKey(paramPath))
            {
                rowsInformation.Add(paramPath, rowInfo);
            }
            List<CellElement> curCellElements = new List<CellElement>();

            foreach (ColumnSetting curColumnSetting in gridSetting.ColumnSettings)
            {
                // Both default to TextBox for the live cell; the info's CellType is set separately
                // from the edition widget mapping below.
                string cellType = "TextBox";

                string editMode = "TextBox";

                // create a cell
                CellElement cell = new CellElement(paramPath, // Row ID
                    curColumnSetting.Id, // Column ID 
                    param, // IParameter
                    curColumnSetting,
                    cellType,
                    editMode,
                    this.GetServicesManagerExecuteInternalService);

                // Edit value changes are watched only on the three Modified columns and, for
                // ICustomEthernetParameter parameters, on CurrentValue; Cell_EditValueChanged
                // updates stored info only for the Modified ones.
                if (curColumnSetting.Id.Equals("ModifiedCV"))
                    cell.EditValueChanged += this.Cell_EditValueChanged;

                if (curColumnSetting.Id.Equals("Modified"))
                    cell.EditValueChanged += this.Cell_EditValueChanged;

                if (curColumnSetting.Id.Equals("ModifiedEx"))
                    cell.EditValueChanged += this.Cell_EditValueChanged;

                if (curColumnSetting.Id.Equals("CurrentValue") && param is ICustomEthernetParameter)
                    cell.EditValueChanged += this.Cell_EditValueChanged;

                cell.HideRowChanged += this.Cell_HideRowChanged;
                cell.ReadOnlyChanged += this.Cell_ReadOnlyChanged;

                var cellElementInfo = new CellElementInfo();

                cellElementInfo.ParamId = param.Id;
                cellElementInfo.ColumnId = cell.ColId;
                cellElementInfo.RowId = cell.RowId;
                cellElementInfo.IsReadOnly = cell.IsReadOnly;
                cellElementInfo.HideRow = cell.HideRow;

                // A cell without a style leaves StyleElementValue at its default.
                if (cell.Style != null)
                {
                    cellElementInfo.StyleElementValue = cell.Style.Id;
                }

                cellElementInfo.DisplayedValue = cell.DisplayValue;
                cellElementInfo.EditModeValue = cell.EditValue;

                // The widget is looked up in gridSetting's mapping by the cell type's data type
                // Id, not in the name-keyed info dictionary; an unmapped data type leaves CellType
                // unset.
                if (cell.Type != null && gridSetting.EditionWidgetSettings.ContainsKey(cell.Type.DataType.Id))
                {
                    cellElementInfo.CellType = gridSetting.EditionWidgetSettings[cell.Type.DataType.Id].WidgetCtrlId;
                }

                


                curCellElements.Add(cell);
                listOfCellElementsCollection.Add(cell);

                rowInfo.CellElements.Add(cellElementInfo);
               
            }

            ApplyExtededCellSettingsForTheRow(curCellElements, param, paramPath);
        }

        /// <summary>
        /// Copies the new read-only flag into the stored info of the first cell in the row with the
        /// matching column, then sends READONLY_CHANGED with the event args. The message goes out
        /// even when the row is not in rowsInformation, and nothing at all happens during a bulk
        /// update.
        /// </summary>
        void Cell_ReadOnlyChanged(object sender, CellValueChangedEventArgs e)
        {
            if(!IsBulkUpdate)
            {
                if (!string.IsNullOrEmpty(e.RowId) && rowsInformation.ContainsKey(e.RowId))
                {
                    foreach (CellElementInfo curCellElement in rowsInformation[e.RowId].CellElements)
                    {
                        if (curCellElement.ColumnId.Equals(e.ColId))
                        {
                            curCellElement.IsReadOnly = e.IsReadOnly;
                            break;
                        }
                    }
                }

                var toggleReadOnlyMode = new HMIEventMessage(panelId, "READONLY_CHANGED", e);
                NotifyHMIEventOccured(new UiEventMessage[] { toggleReadOnlyMode }, false);
            }
        }

        /// <summary>
        /// For derived presenters: sends one SetParameterReadOnly message carrying the id list and
        /// the flag as a two-element array. Nothing is stored locally, so rowsInformation keeps its
        /// old read-only values.
        /// </summary>
        protected void SetParameterReadOnly(List<string> parameterIdList, bool readOnly)
        {
            var setReadOnlyMode = new HMIEventMessage(panelId, "SetParameterReadOnly", new object[] { parameterIdList, readOnly });
            NotifyHMIEventOccured(new UiEventMessage[] { setReadOnlyMode }, false);
        }

        void Cell_EditValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Update cells that have changed..Needed for Copy Part to be able to say if the Parameter is
            // modified and if ot should be copied

            if(rowsInformation.ContainsKey(e.RowId))
            {
                if (e.ColId == "ModifiedCV" || e.ColId == "Modified" || e.ColId == "ModifiedEx")
                {
                CellElementInfo cellElementInfo = rowsInformation[e.RowId][e.ColId];

                cellElementInfo.DisplayedValue = e.DisplayValue;
                cellElementInfo.EditModeValue = e.Value;
                }

                var valueChanged = new HMIEventMessage(panelId, "VALUE_CHANGED", e);
                NotifyHMIEventOccured(new UiEventMessage[] { valueChanged }, true);
            }
        }

        void Cell_HideRowChanged(object sender, HideRowChangedEventArgs e)
        {
        }

    }
}
