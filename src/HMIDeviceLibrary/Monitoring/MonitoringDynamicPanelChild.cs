/*
 * Builds one monitoring child for a parameter. For each allowed widget description it creates a
 * hidden widget inside pnContainer, lists it in the combo box and records it by description id in
 * a lookup dictionary. Choosing a combo entry docks and shows that widget and hides the rest,
 * starting with the first entry. UpdateWidgetConrol uses the dictionary to push a new value into
 * the first IWidgetControl found in the matching widget.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GUILibraryInterfaces.LinkerWidgetToPM;
using HMIDeviceLibrary.Properties;
using UIMessagesLibrary.UISpecificMessages;

namespace HMIDeviceLibrary.Monitoring
{
    /// <summary>
    /// Represents a MonitoringDynamicPanelChild control.
    /// </summary>
    public class MonitoringDynamicPanelChild : GUILibrary.Panels.DynamicPanelChild
    {
        #region Member variables

        /// <summary>
        /// Keyed by widget description id and holds the first widget created for each id; only
        /// widgets held here can receive values.
        /// </summary>
        readonly Dictionary<string, Control> _widgetContinerDict = new Dictionary<string, Control>();
        const string _PSHIDDEN_PROPERTY_NAME = "PSHidden";

        #endregion

        #region Public Properties

        /// <summary>
        /// The widgets container
        /// </summary>
        public Control WidgetsContainer 
        { 
            get; 
            set;
        }

        public string CurrentParameterId
        {
            get;
            set;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Initializes a new instance of the <see cref="MonitoringDynamicPanelChild"/> class.
        /// </summary>
        /// <param name="parameterToDisplay">The parameter to display.</param>
        /// <param name="allowedWidgets">The allowed widgets.</param>
        /// <param name="captionTitle">The caption title.</param>
        public MonitoringDynamicPanelChild(string parameterToDisplay, IList<WidgetDescription> allowedWidgets, String captionTitle)
        {
            // Designer setup must run first because InitializeWidgets fills cmbView and
            // pnContainer, which are configured there.
            InitializeComponent();
            InitializeWidgets(parameterToDisplay, allowedWidgets, captionTitle);  
            InitializeCurrentParameter(parameterToDisplay);          
        }

        #endregion

        #region Private methods

        /// <summary>
        /// InitializeWidgets 
        /// </summary>
        /// <param name="parameterToDisplay"></param>
        /// <param name="allowedWidgets"></param>
        /// <param name="captionTitle"></param>
        private void InitializeWidgets(string parameterToDisplay, IList<WidgetDescription> allowedWidgets, String captionTitle)
        {
            CaptionTitle = captionTitle;

            // Removes the designer's placeholder entries so that the combo lists only the widgets
            // created below.
            cmbView.Items.Clear();
            pnContainer.SuspendLayout();

            // allowedWidgets must not be null, and each WidgetType needs a parameterless
            // constructor and must derive from Control, or creation or the cast throws.
            foreach (WidgetDescription desc in allowedWidgets)
            {
                // WidgetsContainer is overwritten on each pass, so afterwards it refers to the
                // last widget created.
                WidgetsContainer = (Control)Activator.CreateInstance(desc.WidgetType);

                // A fresh Guid gives each widget a distinct control name, even when two
                // descriptions share a type.
                WidgetsContainer.Name = Guid.NewGuid().ToString();

                // A repeated description id still gets a combo entry and a control, but updates
                // reach only the first widget registered under that id.
                if (!_widgetContinerDict.ContainsKey(desc.Id))
                {
                    _widgetContinerDict.Add(desc.Id, WidgetsContainer);
                }

                WidgetsContainer.Visible = false;

                var viewItem = new CmbViewItem { Label = desc.Label, Widget = WidgetsContainer };

                cmbView.Items.Add(viewItem);

                pnContainer.Controls.Add(WidgetsContainer);

            }

            if (cmbView.Items.Count > 0)
            {
               // Setting the index raises SelectedIndexChanged, which makes the first widget
               // visible; with an empty list nothing is selected and no widget shows.
               cmbView.SelectedIndex = 0; 
            }
   

            pnContainer.ResumeLayout(true);            
        }

        /// <summary>
        /// InitializeCurrentParameter 
        /// </summary>
        /// <param name="parameterToDisplay"></param>
        private void InitializeCurrentParameter(string parameterToDisplay)
        {
           CurrentParameterId = parameterToDisplay;
        }

        /// <summary>
        /// Counts the ps3 widgets.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <returns></returns>
        private int CountPS3WidgetFrom(Control container)
        {
            // Counts direct children that are IWidgetControl, and the container itself counts only
            // when there are none. A panel with two widget children yields 2, a bare widget
            // control yields 1, and anything else yields 0.
            int result = 0;

            foreach (Control control in container.Controls)
            {
                if (control is IWidgetControl)
                {
                    result++;
                }
            }
            if (result == 0 && container is IWidgetControl)
            {
                result++;
            }

            return result;
        }

        /// <summary>
        /// Gets a list of ps3 widgets on the container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <returns></returns>
        private IWidgetControl GetPS3WidgetFrom(Control container)
        {
            // Searches only direct children and takes the first IWidgetControl in collection
            // order, then falls back to the container itself; null means no widget was found.
            IWidgetControl result = null;

            foreach (Control control in container.Controls)
            {
                if (control is IWidgetControl)
                {
                    result = (IWidgetControl)control;
                    break;
                }
            }
            if (result == null && container is IWidgetControl)
            {
                result = (IWidgetControl)container;
            }

            return result;
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the cmbView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void CmbViewSelectedIndexChanged(object sender, EventArgs e)
        {
            CmbViewItem selectedItem = (CmbViewItem)cmbView.SelectedItem;

            pnContainer.SuspendLayout();

            foreach (CmbViewItem item in cmbView.Items)
            {
                // The selected widget is brought to the front and fills the container, while all
                // others are undocked and hidden, so at most one shows at a time.
                if (item == selectedItem)
                {
                    item.Widget.BringToFront();
                    item.Widget.Dock = DockStyle.Fill;
                    item.Widget.Visible = true;
                }
                else
                {
                    item.Widget.Dock = DockStyle.None;
                    item.Widget.Visible = false;
                }
            }

            pnContainer.ResumeLayout();
        }

        /// <summary>
        /// A value is applied only if the description id is known and its widget is non-null and is
        /// or contains an IWidgetControl; otherwise the call does nothing. PsPropertyName selects
        /// which widget property receives the text value.
        /// </summary>
        public void UpdateWidgetConrol(RegisterdMonitoringItem registerdMonitoringItem, String strNewValue)
        {
            if (_widgetContinerDict.ContainsKey(registerdMonitoringItem.WidgetDescriptionId))
            {
                var widget = _widgetContinerDict[registerdMonitoringItem.WidgetDescriptionId];
                if (widget != null)
                {
                    var widgetPs3 = GetPS3WidgetFrom(widget);
                    if (widgetPs3 != null)
                    {
                        widgetPs3.SetPropertyValue(registerdMonitoringItem.PsPropertyName, strNewValue);
                    }
                }
            }    
        }


        /// <summary>
        /// Visibility
        /// </summary>
        /// <param name="bVisible"></param>
        private void Visibility(bool bVisible)
        {
            // Off the UI thread the call is queued with BeginInvoke and returns before Visible
            // changes; on the UI thread the property is set directly.
            if (InvokeRequired)
            {
                BeginInvoke(new InvokePanelFunction(Visibility), new object[] { bVisible });
            }
            else
            {
                Visible = bVisible;
            }
        }

        #endregion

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
            pnTop1 = new GUILibrary.Panels.DBPanel();
            button1 = new Button();
            cmbView = new ComboBox();
            panel1 = new Panel();
            pnContainer.SuspendLayout();
            pnTop.SuspendLayout();
            pnTop1.SuspendLayout();
            SuspendLayout();
            //
            // pnContainer
            //
            pnContainer.BackColor = Color.White;
            pnContainer.Controls.Add(cmbView);
            pnContainer.Controls.Add(panel1);
            pnContainer.Size = new Size(260, 206);
            //
            // pnTop
            //
            pnTop.Size = new Size(260, 24);
            //
            // btnClose
            //
            btnClose.FlatAppearance.BorderSize = 0;
            btnClose.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            btnClose.Location = new Point(236, 0);
            //
            // pnTop1
            //
            pnTop1.BackColor = Color.FromArgb(58, 110, 165);
            pnTop1.Controls.Add(button1);
            pnTop1.Dock = DockStyle.Top;
            pnTop1.Location = new Point(0, 0);
            pnTop1.Name = "pnTop1";
            pnTop1.Size = new Size(260, 24);
            pnTop1.TabIndex = 0;
            //
            // button1
            //
            button1.BackgroundImage = Resources.Error_icon_16X16;
            button1.BackgroundImageLayout = ImageLayout.Zoom;
            button1.Dock = DockStyle.Right;
            button1.FlatStyle = FlatStyle.Flat;
            button1.Location = new Point(236, 0);
            button1.Name = "button1";
            button1.Size = new Size(24, 24);
            button1.TabIndex = 0;
            button1.UseVisualStyleBackColor = true;
            //
            // cmbView
            //
            cmbView.BackColor = Color.White;
            cmbView.Cursor = Cursors.Hand;
            cmbView.Dock = DockStyle.Bottom;
            cmbView.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbView.FormattingEnabled = true;
            cmbView.Items.AddRange(new object[] {"Angular gauge", "Bar gauge", "Led"});
            cmbView.Location = new Point(0, 180);
            cmbView.Name = "cmbView";
            cmbView.Size = new Size(260, 21);
            cmbView.TabIndex = 5;
            cmbView.SelectedIndexChanged += new EventHandler(CmbViewSelectedIndexChanged);
            //
            // panel1
            //
            panel1.BackColor = Color.White;
            panel1.Dock = DockStyle.Bottom;
            panel1.Location = new Point(0, 201);
            panel1.Name = "panel1";
            panel1.Size = new Size(260, 5);
            panel1.TabIndex = 4;
            //
            // MonitoringDynamicPanelChild
            //
            AutoScaleMode = AutoScaleMode.Inherit;
            Name = "MonitoringDynamicPanelChild";
            Size = new Size(260, 230);
            pnContainer.ResumeLayout(false);
            pnTop.ResumeLayout(false);
            pnTop1.ResumeLayout(false);
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private GUILibrary.Panels.DBPanel pnTop1;
        private Button button1;
        private ComboBox cmbView;
        private Panel panel1;

        #endregion

        #region Class CmbViewItem

        /// <summary>
        /// A class to add to the cmbView control.
        /// </summary>
        private class CmbViewItem
        {
	        /// <summary>
	        /// Label can only be set, and ToString returns it so that the combo box displays the
	        /// description's label.
	        /// </summary>
	        private string _label;
	
	        public string Label
	        {
		        set { _label = value; }
	        }

            public Control Widget { get; set; }

            public override string ToString()
            {
                return _label;
            }
        }

        #endregion Class CmbViewItem

        #region Class InvokePanelFunctions

        /// <summary>
        /// Matches the signature of Visibility so that method can re-invoke itself on the UI
        /// thread.
        /// </summary>
        private delegate void InvokePanelFunction(bool visible);

        #endregion Class InvokePanelFunctions
    }
}
