using System;
using System.Security.Permissions;
using System.Windows.Forms;
using CommonDomain.HelpManager.Common;
using GUILibraryInterfaces.Architecture;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.DialogBox;
using GUILibraryInterfaces.FunctionalPanel;
using Syncfusion.Windows.Forms.Grid.Grouping;


namespace HMIManager.HelpManager
{
    /// <summary>
    /// This class handles F1 key press (custom control)
    /// </summary>
    public class HelpFilter : IMessageFilter
    {
        /// <summary>
        /// This event is raised every time the F1 key is presses.
        /// Help Manager subscribes to this event
        /// </summary>
        public event ActionEventHandler DisplayHelpEvents;

        // key F1 is 112
        readonly IntPtr _F1_KEY = new IntPtr(112);

        /// <summary>
        /// Constructor for HelpFilter class
        /// </summary>
        /// <param name="displayHandler">Event handler for DisplayHelp</param>
        public HelpFilter(ActionEventHandler displayHandler)
        {
            DisplayHelpEvents = displayHandler;
        }

        /// <summary>
        /// This function gets all the key press events and finds the ctrl to be displayed in the help.
        /// </summary>
        /// <param name="m">Message</param>
        /// <returns>true or false</returns>
        [EnvironmentPermission(SecurityAction.LinkDemand, Unrestricted = true)]
        public bool PreFilterMessage(ref Message m)
        {
            //WM_KEYDOWN is 256
            if (m.Msg == (int)Constants.WindowsMessages.WM_KEYDOWN)
            {
                if (m.WParam == _F1_KEY)
                {
                    // get the handle
                    IntPtr hwnd = m.HWnd;

                    // get the control under the mouse pointer which is F1 pressed
                    Control ctrl = Control.FromHandle(hwnd);

                    if (ctrl == null)
                    {
                        ctrl = Control.FromChildHandle(hwnd);
                        if(ctrl == null)
                        return false;
                    }
                    
                    string tagValue = string.Empty;
                    if (ctrl is GridTableControl)
                    {
                        tagValue = GetDeviceIDFromGridCtrl(ctrl);
                    }
                    else if (ctrl is TabControl)
                    {
                        tagValue = GetDeviceIDFromTabCtrl(ctrl);
                    }
                    else if (ctrl.Parent is CommandBar)
                    {
                        tagValue = GetDeviceIDFromPanel(ctrl.Parent);
                    }
                    else if (ctrl is ReferencedPanelContainer)
                    {
                        if (ctrl.Controls.Count > 0 && ctrl.Controls[0] is PanelContainer)
                        {
                            object panelTag = ((PanelContainer)(ctrl.Controls[0])).Tag;
                            tagValue = panelTag != null ? panelTag.ToString() : string.Empty;
                        }
                    }
                    else
                    {
                        if (ctrl.Parent != null && ctrl.Parent is GridTableControl)
                        {
                            tagValue = GetDeviceIDFromGridCtrl(ctrl);
                        }
                        else
                        {
                            // mouse pointer is over Framework ctrl
                            if (string.IsNullOrEmpty(ctrl.Name))
                            {
                                ctrl = ctrl.Parent;
                            }

                            ctrl = GetParent(ctrl);

                            if (ctrl == null || ctrl.Tag == null || string.IsNullOrEmpty(ctrl.Tag.ToString()))
                                return false;

                            tagValue = (ctrl.Tag).ToString();
                        }
                    }

                    if (!String.IsNullOrEmpty(tagValue))
                    {
                        OnDisplayHelpRequest(tagValue);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Get Parent with a TAG value.
        /// </summary>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        private Control GetParent(Control ctrl)
        {
            if (ctrl == null)
            {
                return ctrl;
            }
            if (ctrl.Tag != null && !string.IsNullOrEmpty(ctrl.Tag.ToString()))
            {
                return ctrl;
            }

            return GetParent(ctrl.Parent);
            
        }

        /// <summary>
        /// Use to retrieves the DeviceID from tag property based on the Control command bar.
        /// </summary>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        private string GetDeviceIDFromPanel(Control ctrl)
        {
            string tagValue;
            if (ctrl == null)
            {
                tagValue = string.Empty;
            }
            else if (ctrl is FunctionalPanel || ctrl is PanelContainer)
            {
                tagValue = ctrl.Tag != null ? ctrl.Tag.ToString() : "";                
            }
            else
            {
                tagValue = GetDeviceIDFromPanel(ctrl.Parent);
            }

            return tagValue;
        }

        /// <summary>
        /// Get Device ID from Tab Ctr
        /// </summary>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        private string GetDeviceIDFromTabCtrl(Control ctrl)
        {
            if (((TabControl)ctrl).SelectedTab.Tag == null)
            {
                return string.Empty;
            }

            return (((TabControl)ctrl).SelectedTab.Tag).ToString();
        }

        /// <summary>
        /// Get Device ID from Grid Ctr
        /// </summary>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        private string GetDeviceIDFromGridCtrl(Control ctrl)
        {
            return GetDeviceIDFromPanel(ctrl);
        }

        /// <summary>
        /// This function retrieves the "tag" field and separates the value after it seeing "HHID" pattern.
        /// </summary>
        /// <param name="TagValue">"tag" field</param>
        /// <returns>HHID; empty if nothing found</returns>
        private string SetDisplayHelpParams(string TagValue)
        {
            string[] splitValues = TagValue.Split(';');
            foreach (string onePair in splitValues)
            {
                if (onePair.Contains(Constants._HHID) &&
                    onePair.StartsWith(Constants._HHID, StringComparison.Ordinal))
                {
                    return onePair.Remove(0, 5);
                }
            }

            return null;
        }

        /// <summary>
        /// This function creates an event
        /// </summary>
        /// <param name="DeviceID">CWI device ID</param>
        public void OnDisplayHelpRequest(string DeviceID)
        {
            if (DisplayHelpEvents != null)
            {
                DisplayHelpEvents(DeviceID);
            }
        }
    }
}
