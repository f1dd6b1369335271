/*
 * Hosts monitoring children, each showing one parameter through a choice of widgets, and drives
 * them through a presenter created on first use. A show flag passed to SetPropertyValue makes the
 * presenter fill its widget list and pick the next parameter. That parameter becomes a cached
 * child, is stored in currentWidgets by parameter id and is announced with a tooltip; a click then
 * asks the presenter to activate it. Value updates arrive through UpdateChildControl and go to
 * every child of that parameter. Unregistering a client and Clear All remove children and tell the
 * presenter to stop monitoring them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GUILibrary.Panels;
using HMIDeviceLibrary.Properties;

namespace HMIDeviceLibrary.Monitoring
{
    /// <summary>
    /// Represents a MonitoringDynamicPanel control.
    /// </summary>
    public class MonitoringDynamicPanel : DynamicPanel
    {
        #region Member Variables

        private const string DATA_SOURCE_DATASET = "DATA_SOURCE_DATASET";
        private const string SHOW_DYNAMIC_PANEL = "SHOW_DYNAMIC_PANEL";
        private const string UNREGISTER_CLIENT = "UNREGISTER_CLIENT";
        /// <summary>
        /// Maps a parameter id to every child created for it; one parameter can have several
        /// children, and all of them receive its value updates.
        /// </summary>
        private Dictionary<string, List<MonitoringDynamicPanelChild>> currentWidgets;
        /// <summary>
        /// Created on the first CreateHMIPresenter call; nearly every method here sends requests
        /// through it, so that call must come first.
        /// </summary>
        private MonitoringDynamicPanelHMIPresenter _monitoringDynamicPanelHmi;

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="MonitoringDynamicPanel"/> class.
        /// </summary>
        public MonitoringDynamicPanel()
        {
            InitializeComponent();
            currentWidgets = new Dictionary<string, List<MonitoringDynamicPanelChild>>();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Creates the HMI presenter.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public override GUILibraryInterfaces.UIPresenter.HMIPresenter CreateHMIPresenter(string id)
        {
            // After the first call the cached presenter is returned, so a later id is ignored and
            // every caller shares one instance.
            return _monitoringDynamicPanelHmi ?? (_monitoringDynamicPanelHmi = new MonitoringDynamicPanelHMIPresenter(id, this));
        }

        /// <summary>
        /// Sets a property value.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyValue">The property value.</param>
        public override void SetPropertyValue(string propertyName, object propertyValue)
        {
            // The data source value is sent to the presenter as text. This check stands apart from
            // the chain below, so the same value also falls into the final else and reaches the
            // base class.
            if (propertyName == DATA_SOURCE_DATASET)
            {
                String calLibFileName = propertyValue.ToString();
                _monitoringDynamicPanelHmi.SendSetInfoRequest(DATA_SOURCE_DATASET, calLibFileName);
            }

            if (propertyName == SHOW_DYNAMIC_PANEL)
            {
                // The value must be a boxed bool; true runs the fill-and-select sequence in
                // ShowPanel, and false only hides the tooltip.
                bool visible = (bool)propertyValue;

                if (visible)
                {
                    ShowPanel();
                }
                else
                {
                    HidePanel();
                }
            }
            else if (propertyName == UNREGISTER_CLIENT)
            {
                // Expects an object array whose first element is a string. For domain id D1 and
                // element X the owner becomes "D1#X#DeviceModule.CD.ParameterModel", which
                // UpdateWidgetsList compares with the id the presenter returns for each child.
                string uiOwner = this.kernel.DomainId + "#" + (string) ((object[]) propertyValue)[0] + "#DeviceModule.CD.ParameterModel";

                UpdateWidgetsList(propertyName, uiOwner);
            }
            else
            {
                base.SetPropertyValue(propertyName, propertyValue);
            }
        }

        /// <summary>
        /// Sets next child to display.
        /// </summary>
        /// <param name="context">The context.</param>
        public override void SetNextChildToDisplay(object context)
        {
            // A result that is not an object array means there is nothing to display, which the
            // else branch handles. Otherwise element 0 is the parameter id and element 1 its
            // allowed widget descriptions.
            object objResult = _monitoringDynamicPanelHmi.SendPerformActionRequest("SetupNextChildToDisplay", null);
            if (objResult is object[])
            {
                object[] result = objResult as object[];
                String selectedParameterToMonitor = result[0] as String;
                IList<UIMessagesLibrary.UISpecificMessages.WidgetDescription> allowedWidgets = result[1] as IList<UIMessagesLibrary.UISpecificMessages.WidgetDescription>;

                string captionTitle = _monitoringDynamicPanelHmi.SendPerformActionRequest("GetCaptionTitle", selectedParameterToMonitor) as String;

                // The new child is only cached here; OnMouseClick later asks the presenter to
                // activate its parameter.
                CurrentCachedChild = new MonitoringDynamicPanelChild(selectedParameterToMonitor, allowedWidgets, captionTitle);

                List<MonitoringDynamicPanelChild> daughters;
                // A further child for a known parameter joins the existing list. A null parameter
                // id gets a list that is never stored, so that child receives no updates through
                // UpdateChildControl.
                if (selectedParameterToMonitor != null && currentWidgets.ContainsKey(selectedParameterToMonitor))
                {
                    daughters = currentWidgets[selectedParameterToMonitor];
                    daughters.Add(CurrentCachedChild as MonitoringDynamicPanelChild);
                }
                else
                {
                    daughters = new List<MonitoringDynamicPanelChild> { CurrentCachedChild as MonitoringDynamicPanelChild };
                    if (selectedParameterToMonitor != null)
                    {
                        currentWidgets.Add(selectedParameterToMonitor, daughters);
                    }
                }

                object[] registerParams = { selectedParameterToMonitor, allowedWidgets };
                // Registration carries the same parameter id and widget list that the child was
                // built from.
                _monitoringDynamicPanelHmi.SendPerformActionRequest("RegisterLinker", registerParams);

                ShowNotificationControl(selectedParameterToMonitor);
            }
            else
            {
                CurrentCachedChild = null;
                HideNotificationControl();
            }
        }

        /// <summary>
        /// Raises the <see cref="E:MouseClick"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            // A click acts only when a child is cached: the tooltip is dismissed and the presenter
            // is asked to add that parameter to active monitoring before base handling runs.
            if (CurrentCachedChild != null)
            {
                notificationTooltip.Hide(this);
                AddActiveMonitoringParameter(((MonitoringDynamicPanelChild)CurrentCachedChild).CurrentParameterId);
            }

            base.OnMouseClick(e);
        }

        #endregion

        /// <summary>
        /// Expects exactly two elements: the monitoring item and the new value, which is converted
        /// to text. Any other shape, or a first element of another type, is ignored. The item's
        /// ParamId must already be a key in currentWidgets, set up by SetNextChildToDisplay, or the
        /// lookup throws.
        /// </summary>
        public void UpdateChildControl(object[] updateChildCtl)
        {
            if (updateChildCtl != null && updateChildCtl.Length == 2)
            {
                var registerdMonitoringItem = updateChildCtl[0] as UIMessagesLibrary.UISpecificMessages.RegisterdMonitoringItem;
                String strNewValue = updateChildCtl[1].ToString();

                if (registerdMonitoringItem != null)
                {
                    foreach (var item in currentWidgets[registerdMonitoringItem.ParamId])
                    {
                        item.UpdateWidgetConrol(registerdMonitoringItem, strNewValue);
                    }
                }
            }
        }

        private void ShowPanel()
        {
            // The widget list is filled first so that the selection request that follows has
            // candidates to pick from.
            _monitoringDynamicPanelHmi.SendPerformActionRequest("FillAvailableWidgetsList", null);
            SetNextChildToDisplay(null);
        }


        private void HidePanel()
        {
            HideNotificationControl();
        }

        private void HideNotificationControl()
        {
            if (notificationTooltip != null)
            {
                notificationTooltip.Hide(this);
            }
        }

        private void ShowNotificationControl(String selectedParameterToMonitor)
        {
            if (notificationTooltip != null)
            {
                // The title is fetched again from the presenter; a null or empty title leaves the
                // tooltip's previous title in place.
                String captionTitle = _monitoringDynamicPanelHmi.SendPerformActionRequest("GetCaptionTitle", selectedParameterToMonitor) as String;

                if (!String.IsNullOrEmpty(captionTitle))
                {
                    notificationTooltip.ToolTipTitle = captionTitle;
                }

                // Shows the resource text at client point (5,5) for 5000 ms.
                notificationTooltip.Show(Resources.TOOLTIP_TEXT, this, new Point(5, 5), 5000);
            }
        }

        private void AddActiveMonitoringParameter(string parameterId)
        {
            AddOrRemoveActiveMonitoringParameter("ADD", parameterId);
        }

        private void RemoveActiveMonitoringParameter(string parameterId)
        {
            AddOrRemoveActiveMonitoringParameter("REMOVE", parameterId);
        }

        /// <summary>
        /// Both wrappers feed one presenter action, and its first argument, "ADD" or "REMOVE",
        /// selects the operation.
        /// </summary>
        private void AddOrRemoveActiveMonitoringParameter(String operation, string parameterId)
        {
            object[] addOrRemoveParams = { operation, parameterId };
            _monitoringDynamicPanelHmi.SendPerformActionRequest("AddOrRemoveActiveMonitoringParameter", addOrRemoveParams);
        }

        private void UpdateWidgetsList(string operation, string uiOwner)
        {
            if (operation == UNREGISTER_CLIENT)
            {
                // Matching children are gathered first and removed in a second loop, because
                // removing from Controls while enumerating it invalidates the enumeration.
                var childs = new List<MonitoringDynamicPanelChild>();
                foreach (var child in Controls)
                {
                    if (child is MonitoringDynamicPanelChild)
                    {
                        var monitoringChild = (MonitoringDynamicPanelChild)child;
                        // The presenter maps each child's parameter to an owner id; only children
                        // whose owner matches are deactivated and removed, and controls of other
                        // types are skipped.
                        var childParameterID = _monitoringDynamicPanelHmi.SendPerformActionRequest("GetPMId", monitoringChild.CurrentParameterId) as string;
                        if (childParameterID == uiOwner)
                        {
                            childs.Add(monitoringChild);
                            AddOrRemoveActiveMonitoringParameter("REMOVE", monitoringChild.CurrentParameterId);
                        }
                    }
                }

                foreach (var child in childs)
                {
                    Controls.Remove(child);
                }

                childs.Clear();
            }
        }

        private void arrangeAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Lays children out left to right in rows with 5-pixel gaps; AutoScroll stays off
            // while locations are assigned and is turned back on at the end.
            AutoScroll = false;
            int maxHeight = 0;
            int xOffset = 5;
            int yOffset = 5;

            Control[] controls = new Control[Controls.Count];
            Controls.CopyTo(controls, 0);
            // Children are placed in the reverse of their order in the Controls collection.
            Array.Reverse(controls);

            foreach (Control control in controls)
            {
                int w = control.Width + 5;
                int h = control.Height + 5;

                if (h > maxHeight)
                {
                    maxHeight = h;
                }

                control.Location = new Point(xOffset, yOffset);

                xOffset += w;

                // Wraps when a next child of the same width would not fit. At the default width of
                // 438 with 260-wide children (w = 265), the first goes to (5,5) and xOffset
                // becomes 270. Since 270 + 265 > 438, the next row starts at y = 5 + 235 = 240.
                // maxHeight is never reset, so each row's height is the tallest child seen so far.
                if ((xOffset + w) > Width)
                {
                    xOffset = 5;
                    yOffset += maxHeight;
                }
            }

            AutoScroll = true;
        }

        /// <summary>
        /// Context menu opening event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            bool result = false;

            foreach (Control control in Controls)
            {
                if (control.Bounds.Contains(PointToClient(Control.MousePosition)))
                {
                    result = true;
                }
            }

            // The menu is cancelled when there are no children or the pointer is over one, so it
            // opens only over empty panel area. The non-short-circuit | evaluates both sides.
            e.Cancel = Controls.Count <= 0 | result;
        }

        private void clearAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Loops over a snapshot, so changes OnChildClose makes to Controls do not affect the
            // loop. Each control is cast to MonitoringDynamicPanelChild, and those without a
            // parameter id are left alone.
            Control[] controls = new Control[Controls.Count];
            Controls.CopyTo(controls, 0);
            foreach (MonitoringDynamicPanelChild control in controls)
            {
                if (control != null && control.CurrentParameterId != null)
                {
                    RemoveActiveMonitoringParameter(control.CurrentParameterId);
                    OnChildClose(control);
                }
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Dispose of the control.
        /// </summary>
        /// <param name="disposing">True if called from <see cref="M:System.ComponentModel.Component.Dispose"/>.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialise the components.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            notificationTooltip = new ToolTip(components);
            contextMenuStrip = new ContextMenuStrip(components);
            arrangeAllToolStripMenuItem = new ToolStripMenuItem();
            clearAllToolStripMenuItem = new ToolStripMenuItem();
            contextMenuStrip.SuspendLayout();
            SuspendLayout();
            //
            // contextMenuStrip
            //
            contextMenuStrip.Items.AddRange(new ToolStripItem[] {arrangeAllToolStripMenuItem, clearAllToolStripMenuItem});
            contextMenuStrip.Name = "contextMenuStrip";
            contextMenuStrip.Size = new Size(134, 48);
            contextMenuStrip.Opening += new CancelEventHandler(contextMenuStrip_Opening);
            //
            // arrangeAllToolStripMenuItem
            //
            arrangeAllToolStripMenuItem.Image = Resources.AlignToGridHS;
            arrangeAllToolStripMenuItem.Name = "arrangeAllToolStripMenuItem";
            arrangeAllToolStripMenuItem.Size = new Size(133, 22);
            arrangeAllToolStripMenuItem.Text = "Arrange All";
            arrangeAllToolStripMenuItem.Click += new EventHandler(arrangeAllToolStripMenuItem_Click);
            //
            // clearAllToolStripMenuItem
            //
            clearAllToolStripMenuItem.Image = Resources.delete_12x12;
            clearAllToolStripMenuItem.Name = "clearAllToolStripMenuItem";
            clearAllToolStripMenuItem.Size = new Size(133, 22);
            clearAllToolStripMenuItem.Text = "Clear All";
            clearAllToolStripMenuItem.Click += new EventHandler(clearAllToolStripMenuItem_Click);
            //
            // MonitoringDynamicPanel
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ContextMenuStrip = contextMenuStrip;
            Name = "MonitoringDynamicPanel";
            PSBackColor.AttributeName = "";
            PSBackColor.AttributeType = "";
            PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            PSVisible.AttributeName = "";
            PSVisible.AttributeType = "";
            PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            PSWidgetIdentifer.AttributeName = "";
            PSWidgetIdentifer.AttributeType = "";
            PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            Size = new Size(438, 336);
            contextMenuStrip.ResumeLayout(false);
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Announces a newly cached child; it is hidden on click, by HidePanel and by
        /// HideNotificationControl.
        /// </summary>
        private ToolTip notificationTooltip;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem arrangeAllToolStripMenuItem;
        private ToolStripMenuItem clearAllToolStripMenuItem;

        #endregion
    }
}
