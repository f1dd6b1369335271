/*
 * Connects a GridPanel to the technical layers in both directions. Incoming event messages are
 * matched on the first message's HmiEvent string and passed to the grid's update methods, and then
 * the whole array goes on to the base presenter. Outgoing queries and actions are built as
 * PerformActionRqst or GetInfoRqst objects tagged with panelId and sent through SendRequestsSync,
 * and only the first response is read. The one piece of shared state is _hmiPanel, taken from the
 * container in the constructor; the event handlers and GetNodeInformation depend on it. When the
 * response array is null or empty, each query returns its default: false, an empty string, an
 * empty collection or null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using GUILibraryInterfaces.DataObjects.Common;
using GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;
using GUILibraryInterfaces.BaseClassContainer;

namespace CommonFmkHmiLib.HierarchicalGridPanel
{
    /// <summary>
    /// This class presents The Grid panel class. This is the presenter for GUI
    /// for clases deriving base HMI Panels.
    /// This can send request messages to the upper Technical Layers
    /// and receive watcher messages from them
    /// </summary>
    public class GridPanelHMIPresenter : HMIPresenter
    {
        #region PRIVATE ATTRIBUTE
        /// <summary>
        /// Grid that receives the updates dispatched from SetMessagesFromExternal;
        /// GetNodeInformation also reads its AllowModification flag. It is null when the container
        /// passed to the constructor is not a GridPanel.
        /// </summary>
        GridPanel _hmiPanel = null;
        #endregion PRIVATE ATTRIBUTE

        /// <summary>
        /// Creates a new instance of GridPanelHMIPresenter
        /// </summary>
        /// <param name="panelId">Panel Identifier</param>
        /// <param name="panelContainer">Panel Instance</param>
        public GridPanelHMIPresenter(string panelId, PanelContainer panelContainer )
            : base( panelId, panelContainer )
        {
            // The "as" cast gives null instead of throwing when the container is some other
            // PanelContainer type.
            _hmiPanel = panelContainer as GridPanel;
        }
        
        /// <summary>
        /// Completions of asynchronous requests are not acted on here; every request this class
        /// sends goes through SendRequestsSync.
        /// </summary>
        protected override void NotifyAsyncRequestFinish( UiResponseMessage[] responseMessages )            
        {
             
        }

        #region PUBLIC METHODS
        /// <summary>
        /// Process request/event messages sent from the CnM technical layers 
        /// targeted to this panel
        /// </summary>
        /// <param name="eventMessages">List of event messages</param>        
        public override void SetMessagesFromExternal( UiEventMessage[] eventMessages )
        {
            //For every messages received in the table
            if ( eventMessages != null && eventMessages.Length > 0 )
            {
                // Only element 0 is inspected and dispatched here; later messages in the array are
                // seen only by the base call at the end.
                if ( eventMessages[0] is HMIEventMessage )
                {
                    HMIEventMessage hmiEventMessage = (HMIEventMessage)eventMessages[0];

                    //Check for Change In Value for Scope Panel
                    if ( hmiEventMessage.HmiEvent == "VALUE_CHANGED" )
                    {
                        // VALUE_CHANGED: the payload must be a CellValueChangedEventArgs; a null
                        // payload or any other type is skipped without an error.
                        if ( hmiEventMessage.Value != null )
                        {
                            CellValueChangedEventArgs cellValueChangeEventArgs = hmiEventMessage.Value as CellValueChangedEventArgs;
                            if ( cellValueChangeEventArgs != null )
                            {
                                _hmiPanel.SetCellValue( cellValueChangeEventArgs );
                            }
                        }
                    }
                    else if ( hmiEventMessage.HmiEvent == "READONLY_CHANGED" )
                    {
                        if ( hmiEventMessage.Value != null )
                        {
                            CellValueChangedEventArgs cellValueChangeEventArgs = hmiEventMessage.Value as CellValueChangedEventArgs;
                            if ( cellValueChangeEventArgs != null )
                            {
                                // READONLY_CHANGED uses the same event-args type as a value
                                // change, but here it updates the cell's read-only state instead
                                // of its value.
                                _hmiPanel.SetCellReadOnlyState( cellValueChangeEventArgs );
                            }
                        }
                    }
                    else if (hmiEventMessage.HmiEvent == "SetParameterReadOnly")
                    {
                      if (hmiEventMessage.Value != null)
                      {
                        Object[] valueArray = hmiEventMessage.Value as Object[];
                        // The payload must be an array of exactly two elements, a List<string>
                        // followed by a bool. An array of any other shape or type is silently
                        // ignored.
                        if ( valueArray != null 
                          && valueArray.Length == 2 
                          && valueArray[0] is List<string>
                          && valueArray[1] is bool)
                        {
                          _hmiPanel.SetParameterReadOnly( valueArray[0] as List<string>, (bool)valueArray[1] );
                        }
                      }
                    }
                    else if ( hmiEventMessage.HmiEvent == "DISPLAYED_MIN_VALUE_CHANGED"
                           || hmiEventMessage.HmiEvent == "DISPLAYED_MAX_VALUE_CHANGED"
                           || hmiEventMessage.HmiEvent == "DISPLAYED_FACTORY_VALUE_CHANGED")
                    {
                        // The min, max and factory display events all share this branch, because
                        // each one only needs the default and range cells refreshed from the same
                        // event-args object.
                        if ( hmiEventMessage.Value != null )
                        {
                            CellValueChangedEventArgs cellValueChangeEventArgs = hmiEventMessage.Value as CellValueChangedEventArgs;
                            if ( cellValueChangeEventArgs != null )
                            {
                                _hmiPanel.SetDefaultAndRangeCells( cellValueChangeEventArgs );
                            }
                        }
                    }
                    else if ( hmiEventMessage.HmiEvent == "EDITING_MODE_CHANGED" )
                    {
                        bool isInEditingMode = false;
                        // bool.TryParse matches "true" or "false" without regard to case. Any
                        // other text, such as "1", leaves isInEditingMode false, so the grid is
                        // treated as not editable.
                        bool.TryParse( hmiEventMessage.Value.ToString(), out isInEditingMode );
                        _hmiPanel.EnableDisableGrid( isInEditingMode );
                    }
                    else if ( hmiEventMessage.HmiEvent == "OnGroupModified" )
                    {
                        if ( hmiEventMessage.Value != null
                            && hmiEventMessage.Value is object[] )
                        {
                            object[] valueArray = hmiEventMessage.Value as Object[];

                            // Element 0 holds the group layout before the change and element 1 the
                            // updated layout. Both must be concrete Dictionary instances, not just
                            // IDictionary, or the cast yields null.
                            Dictionary<NodeInfo, RowsInfo> groupNodeRowInfo = valueArray[0] as Dictionary<NodeInfo, RowsInfo>;
                            Dictionary<NodeInfo, RowsInfo> updatedGroupNodeRowInfo = valueArray[1] as Dictionary<NodeInfo, RowsInfo>;
                            if ( groupNodeRowInfo != null && updatedGroupNodeRowInfo != null )
                            {
                                _hmiPanel.Rebuild(groupNodeRowInfo, updatedGroupNodeRowInfo);
                            }
                            else
                            {
                                // Reached when either map is missing or has the wrong type; the
                                // grid is left unchanged and only a trace line is written.
                                System.Diagnostics.Trace.WriteLine("GridPanelHMiPresenter: Group Modified data is null");
                            }
                        }
                    }
                }
            }
            // The base presenter always receives the full array, including null or empty arrays
            // and messages already handled above.
            base.SetMessagesFromExternal( eventMessages );
        }

        /// <summary>
        /// Asks the technical layer to mark the given attribute of a row as edited or not. The
        /// argument order is row id, attribute name, flag. The answer is read from the Result of
        /// the first response, which is cast to PerformActionRspExt and parsed as a bool. The
        /// method returns false when no response arrives or the result text is not a boolean.
        /// </summary>
        internal bool SetEditedState( string rowId, string editParamAttributeName, bool editedState )
        {
            bool setEditedStateResult = false;
            PerformActionRqst performAction = new PerformActionRqst( panelId );
            performAction.ActionId = "SetEditedState";
            performAction.Arguments = new object[] { rowId, editParamAttributeName, editedState };
            UiRequestMessage[] request = new UiRequestMessage[] { performAction };

            UiResponseMessage[] response = SendRequestsSync( request );
            if ( response != null && response.Length > 0 )
            {
                bool.TryParse((((PerformActionRspExt)response[0]).Result).ToString(),out setEditedStateResult);
            }
            return setEditedStateResult;
        }

        /// <summary>
        /// Fetches the allowed values of an edition attribute. The empty collection is the result
        /// when no response arrives, but a Result that is not a StringCollection turns into null
        /// through the "as" cast, so callers can receive either.
        /// </summary>
        internal StringCollection GetPossibleValuesOfEditionAttribute( string attributePath,string attributeName)
        {
          StringCollection possibleValues = new StringCollection();
            PerformActionRqst performAction = new PerformActionRqst( panelId );
            performAction.ActionId = "GetPossibleValuesOfEditionAttribute";
            performAction.Arguments = new object[] { attributePath,attributeName };
            UiRequestMessage[] request = new UiRequestMessage[] { performAction };

            UiResponseMessage[] response = SendRequestsSync( request );
            if ( response != null && response.Length > 0 )
            {
              possibleValues = (((PerformActionRspExt)response[0]).Result) as StringCollection;
            }
            return possibleValues;
        }

        /// <summary>
        /// Thin wrapper: the edit-mode, display-mode and display-attribute getters differ only in
        /// the action id passed to GetAttributeValue.
        /// </summary>
        internal string GetEditModeValueOfEditionAttribute(string attributePath, string attributeName)
        {
            return GetAttributeValue(attributePath,attributeName, "GetEditModeValueOfEditionAttribute");
        }

        /// <summary>
        /// Shared request path for the string getters. It sends the path and name under the given
        /// action id and returns the first response's Result as text, or an empty string when
        /// nothing comes back.
        /// </summary>
        private string GetAttributeValue(string attributePath, string attributeName, string actionId)
        {
            string attributeValue = "";
            PerformActionRqst performAction = new PerformActionRqst(panelId);
            performAction.ActionId = actionId;
            performAction.Arguments = new object[] { attributePath, attributeName };
            UiRequestMessage[] request = new UiRequestMessage[] { performAction };

            UiResponseMessage[] response = SendRequestsSync(request);
            if (response != null && response.Length > 0)
            {
                attributeValue = (((PerformActionRspExt)response[0]).Result).ToString();
            }
            return attributeValue;
        }

        internal string GetDisplayModeValueOfEditionAttribute(string attributePath, string attributeName)
        {
            return GetAttributeValue(attributePath, attributeName, "GetDisplayModeValueOfEditionAttribute");
        }
        internal string GetDisplayModeValueOfDisplayAttribute(string attributePath, string attributeName)
        {
            return GetAttributeValue(attributePath, attributeName, "GetDisplayModeValueOfDisplayAttribute");
        }

        /// <summary>
        /// The technical layer computes the next value up from oldValue and returns it as text. An
        /// empty string means no response was received, so callers cannot tell that case apart from
        /// an empty value.
        /// </summary>
        internal string GetEditModeIncrementedValueOfEditionAttribute(string attributePath, string attributeName, string oldValue)
        {
            string setEditedStateResult = "";
            PerformActionRqst performAction = new PerformActionRqst(panelId);
            performAction.ActionId = "GetEditModeIncrementedValueOfEditionAttribute";
            performAction.Arguments = new object[] { attributePath, attributeName, oldValue };
            UiRequestMessage[] request = new UiRequestMessage[] { performAction };

            UiResponseMessage[] response = SendRequestsSync(request);
            if ( response != null && response.Length > 0 )
            {
                setEditedStateResult=(((PerformActionRspExt)response[0]).Result).ToString();
            }
            return setEditedStateResult; 
        }

        /// <summary>
        /// Mirror of the increment request: the same three arguments are sent, and only the action
        /// id asks for the next value down.
        /// </summary>
        internal string GetEditModeDecrementedValueOfEditionAttribute(string attributePath, string attributeName, string oldValue)
        {
            string setEditedStateResult = "";
            PerformActionRqst performAction = new PerformActionRqst(panelId);
            performAction.ActionId = "GetEditModeDecrementedValueOfEditionAttribute";
            performAction.Arguments = new object[] { attributePath, attributeName, oldValue };
            UiRequestMessage[] request = new UiRequestMessage[] { performAction };

            UiResponseMessage[] response = SendRequestsSync(request);
            if ( response != null && response.Length > 0 )
            {
                setEditedStateResult=(((PerformActionRspExt)response[0]).Result).ToString();
            }
            return setEditedStateResult; 
        }

        /// <summary>
        /// The range check is done by the technical layer, not locally. The method returns true
        /// only when the returned Result text parses as true, so a missing or unparsable answer
        /// counts as out of range.
        /// </summary>
        internal bool IsValueInRangeOfEditionAttribute(string attributePath, string attributeName, string value)
        {
          bool valueinrange = false;
            PerformActionRqst performAction = new PerformActionRqst( panelId );
            performAction.ActionId = "IsValueInRangeOfEditionAttribute";
            performAction.Arguments = new object[] { attributePath, attributeName, value };
            UiRequestMessage[] request = new UiRequestMessage[] { performAction };

            UiResponseMessage[] response = SendRequestsSync( request );
            if ( response != null && response.Length > 0 )
            {
              bool.TryParse((((PerformActionRspExt)response[0]).Result).ToString(),out valueinrange);
            }
            return valueinrange;
        }

        /// <summary>
        /// Writes the new value for an attribute in edit mode and reports success as a parsed
        /// boolean. It returns false when there is no response or the result text is not a boolean.
        /// </summary>
        internal bool WriteEditModeValueOfEditionAttribute( string attributePath, string attributeName, string newValue )
        {
            bool writeResult = false;
            PerformActionRqst performAction = new PerformActionRqst( panelId );
            performAction.ActionId = "WriteEditModeValueOfEditionAttribute";
            performAction.Arguments = new object[] { attributePath, attributeName, newValue };
            UiRequestMessage[] request = new UiRequestMessage[] { performAction };

            UiResponseMessage[] response = SendRequestsSync( request );
            if ( response != null && response.Length > 0 )
            {
              bool.TryParse((((PerformActionRspExt)response[0]).Result).ToString(),out writeResult);
            }
            return writeResult; 
        }

        /// <summary>
        /// Sends a GetInfoRqst carrying only the "GetGridSettings" info id. The first response is
        /// cast to GetInfoRsp, and its Value is returned only when it is a GridSettingInfo;
        /// otherwise the result is null.
        /// </summary>
        internal GridSettingInfo GetGridSettings(string deviceId)
        {
          GridSettingInfo gridSettings = null;
          GetInfoRqst getSettingsRequest = new GetInfoRqst( panelId );
          getSettingsRequest.InfoId = "GetGridSettings";

          UiResponseMessage[] response = SendRequestsSync( new UiRequestMessage[] { getSettingsRequest } );
          if ( response != null && response.Length > 0 )
          {
            gridSettings = (((GetInfoRsp)response[0]).Value) as GridSettingInfo;
          }
          return gridSettings;
        }

        /// <summary>
        /// Requests the node-to-rows map for the grid. The arguments go out in a fixed order:
        /// rebuild flag, the panel's AllowModification, then the selected data-source id. The
        /// receiver depends on that order. The method returns null when there is no response or the
        /// Value has a different type.
        /// </summary>
        internal IDictionary<NodeInfo, GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel.RowsInfo> GetNodeInformation( string deviceId, string selectedDataSourceId, bool rebuildDataSource )
        {          
          IDictionary<NodeInfo, RowsInfo> dictGridNodeInfo = null;
          GetInfoRqst getDictionaryRequest = new GetInfoRqst(panelId);
          getDictionaryRequest.InfoId = "GetNodeInfoDictionary";
          getDictionaryRequest.arguments = new object[] {rebuildDataSource,_hmiPanel.AllowModification,selectedDataSourceId} ;

          UiResponseMessage[] response = SendRequestsSync( new UiRequestMessage[] { getDictionaryRequest } );
          if ( response != null && response.Length > 0 )
          {
            dictGridNodeInfo = (((GetInfoRsp)response[0]).Value) as IDictionary<NodeInfo, RowsInfo>;
          }

          return dictGridNodeInfo;
        }

        /// <summary>
        /// Fetches the complete updated node map without arguments, then narrows it here to the
        /// selected node's entries using GetNodeInformationBySelectedNode. The filtering happens
        /// locally, not in the technical layer.
        /// </summary>
        internal IDictionary<NodeInfo, RowsInfo> GetUpdatedNodeInformation( string selectedDataSourceId )
        {
            IDictionary<NodeInfo, RowsInfo> dictGridNodeInfo = null;
            GetInfoRqst getDictionaryRequest = new GetInfoRqst(panelId);
            getDictionaryRequest.InfoId = "GetUpdatedNodeInfoDictionary";

            UiResponseMessage[] response = SendRequestsSync(new UiRequestMessage[] { getDictionaryRequest });
            if (response != null && response.Length > 0)
            {
                dictGridNodeInfo = (((GetInfoRsp)response[0]).Value) as IDictionary<NodeInfo, RowsInfo>;
            }
            dictGridNodeInfo = GetNodeInformationBySelectedNode(selectedDataSourceId, dictGridNodeInfo);
            
            return dictGridNodeInfo;
        }

        /// <summary>
        /// Get filtered dictionary based on selected node
        /// </summary>
        /// <param name="selectedDataSourceId"></param>
        /// <param name="dictGridNodeInfo"></param>
        private IDictionary<NodeInfo, RowsInfo> GetNodeInformationBySelectedNode( string selectedDataSourceId, IDictionary<NodeInfo, RowsInfo> dictGridNodeInfo )
        {
            // Builds a new dictionary and leaves the input untouched. An entry is kept when its
            // NodeId equals the selected id or its NodeParentPath contains that id, so the
            // selected node and the nodes that list it in their parent path are returned. A
            // selected id that matches nothing gives an empty map.
            Dictionary<NodeInfo, RowsInfo> nodeInfo = new Dictionary<NodeInfo, RowsInfo>();
            foreach(KeyValuePair<NodeInfo,RowsInfo> dict in dictGridNodeInfo)
            {
                if (dict.Key.NodeId == selectedDataSourceId || dict.Key.NodeParentPath.Contains(selectedDataSourceId))
                {
                    nodeInfo.Add(dict.Key, dict.Value);
                }
            }
            return nodeInfo;
        }

        /// <summary>
        /// Requests the hierarchy level list under the "GetHierarchyLevelList" info id. It returns
        /// null when there is no response or the Value is not a HierarchyLevelList.
        /// </summary>
        internal HierarchyLevelList GetHierarchyLevelList(string deviceId)
        {
          HierarchyLevelList hierarchyLevelList = null;
          GetInfoRqst getHierachyRequest = new GetInfoRqst( panelId );
          getHierachyRequest.InfoId = "GetHierarchyLevelList";

          UiResponseMessage[] response = SendRequestsSync( new UiRequestMessage[] { getHierachyRequest } );
          if ( response != null && response.Length > 0 )
          {
            hierarchyLevelList = ((GetInfoRsp)response[0]).Value as HierarchyLevelList;
          }
          return hierarchyLevelList;
        }

        /// <summary>
        /// Set the editing state of the panel
        /// </summary>
        /// <param name="editState">true if panel must be put in editing mode</param>
        /// <returns>true if setting has been done </returns>
        public Boolean SetEditingAttribute( string attributePath, Boolean editState )
        {
            // Unlike the other actions, the outcome is read from the Success flag of a plain
            // PerformActionRsp instead of the Result of PerformActionRspExt. The flag is converted
            // to text and parsed back, so true comes through as true.
            bool setResult = false;
            PerformActionRqst setValueRqst = new PerformActionRqst( panelId );
            setValueRqst.ActionId = "SetEditingAttribute";
            setValueRqst.Arguments = new object[] { attributePath, editState };
            UiRequestMessage[] request = new UiRequestMessage[] { setValueRqst };

            UiResponseMessage[] response = SendRequestsSync( request );
            if ( response != null && response.Length > 0 )
            {
              bool.TryParse((((PerformActionRsp)response[0]).Success).ToString(),out setResult);
            }
            return setResult;
        }

        /// <summary>
        /// Sets the model identifier associated to the current source
        /// </summary>
        /// <param name="pmPortId">The pmPort identifier of the current source</param>
        /// <param name="modelId">The model identifier of current source</param>
        /// <returns>The result of the operation</returns>
        public bool SetPMPortModelId( string pmPortId, string modelId )
        {            
            return true;
        }

        /// <summary>
        /// Property Value passed from GUI
        /// </summary>
        /// <param name="propertyValue"></param>
        public void SetDataSourceId( string propertyValue )
        {
        }

        /// <summary>
        /// Get the message box result for Safety parameter check
        /// </summary>
        /// <param name="attributePath">Path of the param sent for safety check</param>
        public Boolean GetSafetyMessageResult( string attributePath )
        {
           // Asks the technical layer for the user's answer to the safety check on the given
           // parameter path, using the "GetSafetyDialogRes" action. It returns true only when the
           // Result text parses as true; no response or any other text gives false.
           bool safetyMessageResult = false ;
            PerformActionRqst performAction = new PerformActionRqst(panelId);
            performAction.ActionId = "GetSafetyDialogRes";
            performAction.Arguments = new object[] { attributePath};
            UiRequestMessage[] request = new UiRequestMessage[] {performAction};

            UiResponseMessage[] response = SendRequestsSync( request );
            if ( response != null && response.Length > 0 )
            {                
                    bool.TryParse((((PerformActionRspExt)response[0]).Result).ToString(),out safetyMessageResult);
            }
            return safetyMessageResult;
        }
        #endregion PUBLIC METHODS
    }
}
