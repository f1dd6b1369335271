using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;

using GUILibraryInterfaces.DataObjects.FlatGridModel;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;
using GUILibraryInterfaces.BaseClassContainer;

namespace CommonFmkHmiLib.FlatGridPanel
{
    /// <summary>
    /// This class presents The Grid panel class. This is the presenter for GUI
    /// for clases deriving base HMI Panels.
    /// </summary>
    public class FlatGridHmiPresenter : HMIPresenter
    {
        private FlatGridPanel _hmiPanel = null;

        /// <summary>
        /// Creates a new instance of FlatGridHmiPresenter
        /// </summary>
        /// <param name="panelId">Panel Identifier</param>
        /// <param name="panel">Panel Instance</param>
        public FlatGridHmiPresenter( string panelId, PanelContainer panel )
            : base( panelId, panel )
        {
            _hmiPanel = panel as FlatGridPanel;
        }

        protected override void NotifyAsyncRequestFinish( UiResponseMessage[] responseMessages )
        {
        }

        /// <summary>
        /// Requests the Grid Settings to be used by the flat grid
        /// </summary>
        /// <returns>The settings of the flat grid</returns>
        public virtual FlatGridSetting GetGridSettings()
        {
            FlatGridSetting flatGridSettings = new FlatGridSetting();
            UiRequestMessage[] requestMessages = new UiRequestMessage[1];

            //Compose a request message to get the grid settings
            requestMessages[0] = new GetFlatGridSettingsRequest( panelId );

            // Send the request message
            UiResponseMessage[] responseMessages = SendRequestsSync( requestMessages );
            if ( responseMessages != null && responseMessages.Length > 0 )
            {
                // Get the settings from the returned response message
                flatGridSettings = ( (GetFlatGridSettingsResponse)responseMessages[0] ).FlatGridSettings as FlatGridSetting;
            }
            return flatGridSettings;
        }

        /// <summary>
        /// Process request/event messages sent from the CnM technical layers 
        /// targeted to this panel
        /// </summary>
        /// <param name="eventMessages">List of event messages</param>        
        public override void SetMessagesFromExternal( UiEventMessage[] eventMessages )
        {
            //For every messages received in the table
            if ( eventMessages != null && eventMessages.Length > 0 )
            foreach ( UiEventMessage message in eventMessages )
            {
                HMIEventMessage eventMessage = message as HMIEventMessage;
                if ( eventMessage != null && eventMessage.HmiEvent == "ValueChange" )
                {
                    if ( eventMessage.Value != null
                        && ( eventMessage.Value as RowFilter ) != null )
                    {
                        RowFilter filterInfo = eventMessage.Value as RowFilter;
                        _hmiPanel.UpdateGridData( filterInfo );
                    }
                }
                // For the request to rebuild the grid 
                else if ( eventMessage != null && eventMessage.HmiEvent == "Reload" )
                {
                    if ( eventMessage.Value != null
                        && ( eventMessage.Value as DataTable ) != null )
                    {
                        DataTable gridData = eventMessage.Value as DataTable;
                        _hmiPanel.ReloadGridData( gridData );
                    }
                }
                else if ( eventMessage != null && eventMessage.HmiEvent == "RowAdded" )
                {
                    _hmiPanel.InvokeRowAdded( eventMessage.Value );
                }
                else if ( eventMessage != null && eventMessage.HmiEvent == "RowDeleted" )
                {
                    _hmiPanel.InvokeRowDeleted( eventMessage.Value );
                }
                else if ( eventMessage != null && eventMessage.HmiEvent == "ColumnDataChanged" )
                {
                    _hmiPanel.InvokeColumnDataChanged( eventMessage.Value );
                }
            }
            base.SetMessagesFromExternal( eventMessages );
        }
    }

    #region Custom EventArgs

    /// <summary>
    /// Custom EventArgs for passing cell selection info
    /// </summary>
    public class CellMouseDownEventArgs : RowSelectedEventArgs
    {
        /// <summary>
        /// Constructor for CellMouseDown
        /// </summary>
        /// <param name="selectionData">selected Row</param>
        /// <param name="index">selected Cell</param>
        public CellMouseDownEventArgs( DataGridViewSelectedRowCollection selectionData, int index )
            : base( selectionData )
        {
            RowIndex = index;
        }

        /// <summary>
        /// The RowIndex property. 
        /// </summary>
        public int RowIndex { get; set; }
    }

    /// <summary>
    /// Custom EventArgs for passing the selected context menu item
    /// </summary>
    public class ContextMenuItemClickedEventArgs : RowSelectedEventArgs
    {
        /// <summary>
        /// Constructor for ContextMenuItemClicked
        /// </summary>
        /// <param name="selectionData">selected Row</param>
        /// <param name="menuItem">seleced Item</param>
        public ContextMenuItemClickedEventArgs( DataGridViewSelectedRowCollection selectionData, string menuItem )
            : base( selectionData )
        {
            SelectedMenuItem = menuItem;
        }
        /// <summary>
        /// The SelectedMenuItem property
        /// </summary>
        public string SelectedMenuItem { get; set; }
    }



    /// <summary>
    /// Custom EventArgs for passing a custom value
    /// </summary>
    public class CustomDataEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor for CustomData
        /// </summary>
        /// <param name="customData">Custom Data</param>
        public CustomDataEventArgs( object customData )
        {
            CustomData = customData;
        }

        /// <summary>
        /// The CustomData property. 
        /// </summary>
        public object CustomData { get; set; }
    }
    #endregion Custom EventArgs
}
