/*
 * A WinForms panel that shows a device's type and project name above a set of settings groups, and
 * binds their widgets to a parameters manager through the inherited Linker. The constructor lays
 * out the four fixed controls, and BuildTopologyDialog adds the group boxes on the first load or
 * update. LinkTopologyInterface then registers each widget property under a WidgetPropertyData
 * key. Combo box selections are pushed to the model with ChangeModelData, and model changes come
 * back through NotificationLinkedDataHasChanged. Call SetTopologyMode before the first build and
 * before linking, because both read currentTopologyMode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using GUILibrary.Controls.WindowsForms;
using GUILibrary.Controls.Syncfusion;

using GUILibraryInterfaces.Common;
using PropertyModel = GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.LinkerWidgetToPM;


namespace GUIDeviceLibrary.TopologyPanel.TopologyControl
{
    public class TopologyControl : PanelContainer, ITopologyControl
    {
        #region attributes

        private PSTextBox deviceNameValue;
        private TableLayoutPanel topologyLayout;
        private Label deviceTypeLabel;
        private Label deviceNameLabel;
        private PSLabel deviceTypeValue;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Raised with true whenever the name text, a linked combo selection or a reinitialisation
        /// changes the topology settings.
        /// </summary>
        public event TopologyControlAsChangedHandler topologyAsChangedHandler;

        /// <summary>
        /// Set in LinkTopologyInterface; its PMId is the prefix of every data path built in
        /// LinkWidgetControl.
        /// </summary>
        public ParametersManager.Architecture.IParametersManagerPort topologyPM;
        /// <summary>
        /// Property names appended to the base class's published list in the constructor.
        /// </summary>
        private string[] topologyDataSettingsProperties = new string[] { "EditionMode", "DeviceType", "DeviceTypeLabel", "DeviceTypeValue", "DeviceProjetName", "DeviceProjetNameValue", "DeviceSettingsCollection", "SettingGroupLayout", "DynamicControls" };
        
        // Visibility
        bool mainDeviceTypeVisible = true;
        bool mainDeviceNameVisible = true;

        public const string TOPOLOGY_SETTINGS_CATEGORY_NAME = "ToplogySettings";
        
        /// <summary>
        /// Holds the number of fixed controls in topologyLayout at construction, which is 4 after
        /// InitializeComponent.
        /// </summary>
        private int OFFSET_MAIN_DEVICE_LAYOUT;

        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Localizable(true)]
        private List<Control> dynamicControlsList = new List<Control>();

        private DeviceSettingsCollection dynamicPropertiesCollection;

        private ESettingsGroupLayoutMode settingGroupLayoutMode;

        /// <summary>
        /// Guard that lets BuildTopologyDialog do its work only once per instance.
        /// </summary>
        private bool controlBuilt = false;

        /// defines behavior for the topology panel between edition mode
        private TopologyEditionMode currentTopologyMode;

        /// <summary>
        /// Used by RegisterControlAsResources to apply localized resources keyed by each control's
        /// Name.
        /// </summary>
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TopologyControl));
            
        #endregion attributes


        #region Initialisations

        /// <summary>
        /// Initializes a new instance of the <see cref="TopologyControl"/> class.
        /// </summary>
        public TopologyControl()
            : base()
        {
            isCustomized = false;

           
            // Adds this control's own setting names to those published by the base container.
            this.publishedproperties.AddRange(this.topologyDataSettingsProperties);

            InitializeComponent();

            // Subscribed after InitializeComponent because deviceNameValue does not exist before
            // it runs.
            this.deviceNameValue.TextChanged += new EventHandler(OnTextChanged);

            // Must follow InitializeComponent so that the count covers exactly the fixed label and
            // value controls.
            this.OFFSET_MAIN_DEVICE_LAYOUT = this.topologyLayout.Controls.Count;

            this.dynamicPropertiesCollection = new DeviceSettingsCollection();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases only the designer components container; child controls are disposed by
            // base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the type label and value in row 0 (columns 0 and 1) and the name label and value
        /// in row 1, then applies localized layout resources to each.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TopologyControl));
            this.topologyLayout = new TableLayoutPanel();
            this.deviceTypeLabel = new Label();
            this.deviceNameValue = new PSTextBox();
            this.deviceTypeValue = new PSLabel();
            this.deviceNameLabel = new Label();
            this.topologyLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // topologyLayout
            // 
            resources.ApplyResources(this.topologyLayout, "topologyLayout");
            this.topologyLayout.Controls.Add(this.deviceTypeLabel, 0, 0);
            this.topologyLayout.Controls.Add(this.deviceNameValue, 1, 1);
            this.topologyLayout.Controls.Add(this.deviceTypeValue, 1, 0);
            this.topologyLayout.Controls.Add(this.deviceNameLabel, 0, 1);
            this.topologyLayout.Name = "topologyLayout";
            // 
            // deviceTypeLabel
            // 
            resources.ApplyResources(this.deviceTypeLabel, "deviceTypeLabel");
            this.deviceTypeLabel.ForeColor = System.Drawing.Color.RoyalBlue;
            this.deviceTypeLabel.Name = "deviceTypeLabel";
            // 
            // deviceNameValue
            // 
            resources.ApplyResources(this.deviceNameValue, "deviceNameValue");
            this.deviceNameValue.Name = "deviceNameValue";
            this.deviceNameValue.PropertyObjectType = null;
            this.deviceNameValue.PSText.AttributeName = "";
            this.deviceNameValue.PSText.AttributeType = "";
            this.deviceNameValue.PSText.Operation = default(PropertyModel.OperationValue);
            // 
            // deviceTypeValue
            // 
            resources.ApplyResources(this.deviceTypeValue, "deviceTypeValue");
            this.deviceTypeValue.ForeColor = System.Drawing.Color.RoyalBlue;
            this.deviceTypeValue.Name = "deviceTypeValue";
            this.deviceTypeValue.PropertyObjectType = null;
            this.deviceTypeValue.PSText.AttributeName = "";
            this.deviceTypeValue.PSText.AttributeType = "";
            this.deviceTypeValue.PSText.Operation = default(PropertyModel.OperationValue);
            // 
            // deviceNameLabel
            // 
            resources.ApplyResources(this.deviceNameLabel, "deviceNameLabel");
            this.deviceNameLabel.Name = "deviceNameLabel";
            // 
            // TopologyControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.topologyLayout);
            this.Name = "TopologyControl";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = default(PropertyModel.OperationValue);
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = default(PropertyModel.OperationValue);
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = default(PropertyModel.OperationValue);
            this.topologyLayout.ResumeLayout(false);
            this.topologyLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
       

        private void OnTextChanged(object sender, EventArgs e)
        {
            // Only leading whitespace is removed. For example " Dev1 " becomes "Dev1 ".
            string trimmedName = this.deviceNameValue.Text.TrimStart();
            // Writing Text back raises TextChanged again. That nested call finds nothing to trim
            // and notifies, and then this outer call notifies as well.
            if (trimmedName != this.deviceNameValue.Text)
            {
                this.deviceNameValue.Text = trimmedName;
            }
            // Passes null sender and args because the handler ignores them.
            this.OnTopologySettingsModified(null, null);
        }
            

        /// <summary>
        /// Builds the dialog if it was not built yet, wires change notifications, shows every
        /// group, then sizes the control to the layout's extent.
        /// </summary>
        public void UpdatePanel()
        {
   
            this.BuildTopologyDialog();
            // Each call subscribes the handlers again, so calling UpdatePanel twice makes one
            // selection raise the modified event twice.
            foreach (SettingsGroup settings in this.DeviceSettingsCollection)
            {
                this.RegisterSettingsGroupTopologyModifiedEvent(settings);
                settings.Display();
            }
            // The layout's Bottom and Right include any group rows added during the build.
            this.Height = this.topologyLayout.Bottom;
            this.Width = this.topologyLayout.Right;
        }

        /// <summary>
        /// Walks the group tree depth-first so that items in nested subgroups are wired too.
        /// </summary>
        private void RegisterSettingsGroupTopologyModifiedEvent(SettingsGroup settingsGroup)
        {
            foreach (ParameterItem item in settingsGroup.ParameterItemsList)
            {
                this.RegisterTopologySettingsModifiedEvent(item.EditControl);
            }
            foreach (SettingsGroup sub in settingsGroup.SubSettingsGroupsCollection)
            {
                this.RegisterSettingsGroupTopologyModifiedEvent(sub);
            }
        }

        private void RegisterTopologySettingsModifiedEvent(Control editControl)
        {
            // Only PSComboBoxAdv edit controls are watched; any other editor type is skipped
            // silently.
            if (editControl as PSComboBoxAdv != null)
            {
                (editControl as PSComboBoxAdv).SelectedIndexChanged += new EventHandler(this.OnTopologySettingsModified);
            }   
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Builds on load so that a control placed in a form still gets its groups without an
            // UpdatePanel call.
            this.BuildTopologyDialog();
        }

        #endregion Initialisation

        #region Properties

        /// <summary>
        /// Toggles visibility of both the type label and value. The setter's rebuild takes effect
        /// only before the first build.
        /// </summary>
        [System.ComponentModel.Category(TopologyControl.TOPOLOGY_SETTINGS_CATEGORY_NAME)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Browsable(true)]
        public bool DeviceType
        {
            get
            {
                return mainDeviceTypeVisible;
            }
            set
            {
                mainDeviceTypeVisible = value;
                this.BuildTopologyDialog();
            }
        }


        /// <summary>
        /// Content serialization makes the designer persist the label's own properties, not replace
        /// the instance.
        /// </summary>
        [System.ComponentModel.Category(TopologyControl.TOPOLOGY_SETTINGS_CATEGORY_NAME)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Localizable(true)]
        [System.ComponentModel.Browsable(true)]
        public PSLabel DeviceTypeValue
        {
            get
            {
                return this.deviceTypeValue;
            }
            set
            {
                this.deviceTypeValue = value;

            }
        }

        [System.ComponentModel.Category(TopologyControl.TOPOLOGY_SETTINGS_CATEGORY_NAME)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Localizable(true)]
        public Label DeviceTypeLabel
        {
            get
            {
                return this.deviceTypeLabel;
            }
            set
            {
                this.deviceTypeLabel = value;
            }
        }

        [System.ComponentModel.Category(TopologyControl.TOPOLOGY_SETTINGS_CATEGORY_NAME)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Localizable(true)]
        public Label DeviceProjetLabel
        {
            get
            {
                return this.deviceNameLabel;
            }
            set
            {
                this.deviceNameLabel = value;
            }
        }


        [System.ComponentModel.Category(TopologyControl.TOPOLOGY_SETTINGS_CATEGORY_NAME)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Localizable(true)]
        public bool DeviceProjetName
        {
            get
            {
                return this.mainDeviceNameVisible;
            }
            set
            {
                this.mainDeviceNameVisible = value;
                this.BuildTopologyDialog();
            }
        }


        [System.ComponentModel.Category(TopologyControl.TOPOLOGY_SETTINGS_CATEGORY_NAME)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Localizable(true)]
        [System.ComponentModel.Browsable(true)]
        public PSTextBox DeviceProjetNameValue
        {
            get
            {
                return this.deviceNameValue;
            }
            set
            {
                this.deviceNameValue = value;
            }
        }   
   
        [System.ComponentModel.Category(TopologyControl.TOPOLOGY_SETTINGS_CATEGORY_NAME)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Browsable(true)]
        public DeviceSettingsCollection DeviceSettingsCollection
        {
            get
            {
                return dynamicPropertiesCollection;
            }
            set
            {
                dynamicPropertiesCollection = value;
            }
        }

        /// <summary>
        /// RefreshProperties.All makes the property grid reread every property after this one
        /// changes.
        /// </summary>
        [System.ComponentModel.Category(TopologyControl.TOPOLOGY_SETTINGS_CATEGORY_NAME)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [System.ComponentModel.Browsable(true)]
        public ESettingsGroupLayoutMode SettingGroupLayout
        {
            get
            {
                return this.settingGroupLayoutMode;
            }
            set
            {
                this.settingGroupLayoutMode = value;
                // Like the other setters, this rebuild has an effect only while controlBuilt is
                // still false.
                this.BuildTopologyDialog();
            }
        }


        #endregion Properties 

        #region CreateLayoutPanel

        /// <summary>
        /// Builds the topology dialog.
        /// </summary>
        private void BuildTopologyDialog()
        {
            // Once set, controlBuilt makes later calls return without touching layout, visibility
            // or enablement.
            if (!controlBuilt)
            {                
                this.deviceTypeLabel.Visible = this.mainDeviceTypeVisible;
                this.deviceTypeValue.Visible = this.mainDeviceTypeVisible;

                this.deviceNameLabel.Visible = this.mainDeviceNameVisible;
                this.deviceNameValue.Visible = this.mainDeviceNameVisible;

                // The project name can be edited only in CREATION mode; every other mode disables
                // both the label and the text box.
                if (this.currentTopologyMode == TopologyEditionMode.CREATION)
                {
                    this.deviceNameLabel.Enabled = true;
                    this.deviceNameValue.Enabled = true;
                }
                else
                {
                    this.deviceNameLabel.Enabled = false;
                    this.deviceNameValue.Enabled = false;
                }
        
                // New group rows start after the rows declared by the layout resources, so they
                // follow the fixed name and type rows.
                int rowPosition = this.topologyLayout.RowCount;

                foreach (SettingsGroup groupControl in this.dynamicPropertiesCollection)
                {
                    Control control = groupControl.GroupBoxControl;
                    
                    // Only Nested mode places group boxes here; in Flat mode this loop adds
                    // nothing.
                    if (this.settingGroupLayoutMode == ESettingsGroupLayoutMode.Nested)
                    {
    
                        // Each group takes the next row. For example, with RowCount 2, three
                        // groups go to rows 2, 3 and 4.
                        this.topologyLayout.Controls.Add(control, 0, rowPosition++);
                        // An absolute row height equal to the group box height keeps the row from
                        // resizing the box.
                        this.topologyLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, control.Height));
                        // Spanning both columns lets the group box use the full width under the
                        // label and value columns.
                        this.topologyLayout.SetColumnSpan(control, 2);
                        
                    }
               
                }
                // Called with this, so it covers topologyLayout and the control itself but not the
                // controls inside the layout.
                this.RegisterControlAsResources(this);

                this.Height = this.topologyLayout.Bottom;
                this.Width = this.topologyLayout.Right;

                this.Refresh();

                // Set last, so an exception earlier in the build leaves the guard open for another
                // attempt.
                controlBuilt = true;
            }

        }

        #region ResourcesSettings

        /// <summary>
        /// Applies resources to the direct children of newControl and then to newControl, recording
        /// each one in dynamicControlsList; it does not recurse further.
        /// </summary>
        private void RegisterControlAsResources(Control newControl)
        {

            foreach (Control c in newControl.Controls)
            {           
                resources.ApplyResources(c, c.Name);
                    dynamicControlsList.Add(c);         
            }
            resources.ApplyResources(newControl, newControl.Name);
            dynamicControlsList.Add(newControl);

        }

        #endregion ResourcesSettings


        
        #endregion CreateLayoutPanel

        #region LinkageProperties
    

        /// <summary>
        /// Refreshes which settings groups count as selected, then notifies subscribers. The value
        /// passed is true in both modes.
        /// </summary>
        private void OnTopologySettingsModified(object sender, EventArgs e)
        {
            bool topologyModified = false;

            this.dynamicPropertiesCollection.UpdateTheSelectionStateOfSettingsGroup();

            if (this.currentTopologyMode == TopologyEditionMode.CREATION)
            {
                topologyModified = true;
            }
            else
            {
                topologyModified = true;
            }

            // Without any subscriber, the change is still applied to the selection state but
            // nobody is told.
            if (this.topologyAsChangedHandler != null)
            {
                this.topologyAsChangedHandler(topologyModified);
            }
        }
        

        public void LinkTopologyInterface(bool link, TopologyPanel topologyPanel)
        {
            // Stored before linking or unlinking because LinkWidgetControl builds data paths from
            // topologyPM.PMId.
            this.topologyPM = topologyPanel.TopologyPM;
            if (link)
            {
                this.LinkTopologyControl();
            }
            else
            {
                this.UnLinkTopologyControl();
            }
        }    

        /// <summary>
        /// Registers the two fixed widgets with an empty data path, then links every top-level
        /// group, and through recursion every subgroup.
        /// </summary>
        private void LinkTopologyControl()
        {

            // Attribute for the main here           
            this.StoreDataAndAssociatedWidgetProperty(this.deviceTypeValue, "Text", "");
            this.StoreDataAndAssociatedWidgetProperty(this.deviceNameValue, "Text", "");
        
            // Sub property Group
            foreach (SettingsGroup dynamicPropertiesGroup in this.dynamicPropertiesCollection)
            {
                this.LinkSettingsGroup(true, dynamicPropertiesGroup);
            }
        
        }
        
        /// <summary>
        /// Mirrors LinkTopologyControl, removing the same links and combo subscriptions.
        /// </summary>
        private void UnLinkTopologyControl()
        {
            // Attribute for the main here         
            this.UnStoreDataAndAssociatedWidgetProperty(this.deviceTypeValue, "Text");
            this.UnStoreDataAndAssociatedWidgetProperty(this.deviceNameValue, "Text");

            // Sub property Group
            foreach (SettingsGroup dynamicPropertiesGroup in this.dynamicPropertiesCollection)
            {
                this.LinkSettingsGroup(false, dynamicPropertiesGroup);
            }
            
        }

        private void LinkSettingsGroup(bool link, SettingsGroup settingsGroup)
        {
            foreach (ParameterItem item in settingsGroup.ParameterItemsList)
            {
                // Every parameter item's edit control must be a PSComboBoxAdv, or this cast throws
                // InvalidCastException.
                PSComboBoxAdv dropDownItem = (PSComboBoxAdv)item.EditControl;
                this.LinkWidgetControl(link, dropDownItem);
                // Items receive the mode only in CREATION mode; in other modes they keep whatever
                // mode they already had.
                if (this.currentTopologyMode == TopologyEditionMode.CREATION)
                {              
                   item.SetTopolgyMode(this.currentTopologyMode);
                }
             
            }
            // Recursion passes the same link flag down, so a whole subtree is linked or unlinked
            // together.
            foreach (SettingsGroup sub in settingsGroup.SubSettingsGroupsCollection)
            {
                this.LinkSettingsGroup(link, sub);
            }
        }

        /// <summary>
        /// Each attribute property of the widget is keyed by its property name and bound to the
        /// path "PMId|AttributeName". For example, a PMId of P1 and an attribute Speed give
        /// "P1|Speed".
        /// </summary>
        private void LinkWidgetControl(bool link, IWidgetControl widget)
        {

            // Attributes (Only complexe attributes here)
            foreach (KeyValuePair<string, PropertyModel.PropertyModel> pair in widget.GetAttributesPropertiesList())
            {
                if (link)
                {                   
                    this.StoreDataAndAssociatedWidgetProperty(widget as Control, pair.Key, this.topologyPM.PMId + "|" + pair.Value.AttributeName);
                }
                else
                {                  
                    this.UnStoreDataAndAssociatedWidgetProperty(widget as Control, pair.Key);
                }
            }

            // A direct cast throws for a non-combo widget, so the null checks below only exclude a
            // null widget.
            PSComboBoxAdv combo = (PSComboBoxAdv)widget;
            if (combo != null & link)
            {
                combo.SelectedIndexChanged += new EventHandler(this.OnComboBoxSelectedIndexChanged);
            }
            else if (combo != null && !link)
            {
                // Removal works because a delegate built from the same instance method compares
                // equal to the one added.
                combo.SelectedIndexChanged -= new EventHandler(this.OnComboBoxSelectedIndexChanged);
            }
       
        }

        /// <summary>
        /// Key passed to the Linker that pairs a widget with one of its property names. As a struct
        /// it has field-wise equality, so a fresh instance built from the same control and name
        /// equals the one registered earlier.
        /// </summary>
        public struct WidgetPropertyData
        {
            readonly string propertyName;
            readonly Control widget;

            /// <summary>
            /// Constructor used to store DataSetting
            /// </summary>
            public WidgetPropertyData(Control widgetControl, string graphicPropertyName)
            {
                this.widget = widgetControl;
                this.propertyName = graphicPropertyName;
            }

            public Control Widget
            {
                get { return this.widget; }
            }

            public string PropertyName
            {
                get { return this.propertyName; }
            }

        }

        private void OnComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            PSComboBoxAdv combo = (PSComboBoxAdv)sender;
            // The selection is reported under the "PSSelectedItem" property, which
            // NotificationLinkedDataHasChanged handles on the way back.
            WidgetPropertyData data = new WidgetPropertyData(combo, "PSSelectedItem");

            // Sends the item at the current index, so SelectedIndex must be a valid position in
            // Items.
            this.Linker.ChangeModelData(data, combo.Items[combo.SelectedIndex]);   
        }

        /// <summary>
        /// Defines what is the topology current mode of the control. 
        /// 
        /// </summary>
        /// <param name="edtionMode"></param>
        public void SetTopologyMode(TopologyEditionMode edtionMode)
        {
            this.currentTopologyMode = edtionMode;
        }


        #endregion LinkageProperties


   
        /// <summary>
        /// Chooses how BuildTopologyDialog places settings group boxes; only Nested is handled
        /// there.
        /// </summary>
        public enum ESettingsGroupLayoutMode
        {
            Nested, Flat
        }
    


        /// <summary>
        /// Clears the project name only in CREATION mode, resets every parameter of the top-level
        /// groups for the current mode, then notifies subscribers.
        /// </summary>
        public void ReInitialize()
        {
            if (this.currentTopologyMode == TopologyEditionMode.CREATION)
            {
                this.DeviceProjetNameValue.Text = "";
            }

            foreach (SettingsGroup subGroupParam in this.DeviceSettingsCollection)
            {
                foreach (ParameterItem param in subGroupParam.ParameterItemsList)
                {
                    // Only direct items of top-level groups are reset here; subgroup items are not
                    // visited.
                    param.Initialize(this.currentTopologyMode);
                }
            }
            // Notifies subscribers even if no value changed, so listeners re-evaluate after a
            // reset.
            this.OnTopologySettingsModified(null, null);
            this.Refresh();

        }


        private void StoreDataAndAssociatedWidgetProperty(Control control, string propertyName, string dataPath)
        {
            WidgetPropertyData widget = new WidgetPropertyData(control, propertyName);
            // The data path may be empty, as it is for the two fixed widgets.
            this.Linker.RegisterLink(widget, dataPath);
        }

        private void UnStoreDataAndAssociatedWidgetProperty(Control control, string propertyName)
        {
            WidgetPropertyData widget = new WidgetPropertyData(control, propertyName);
            this.Linker.UnRegisterLink(widget);
        }

        /// <summary>
        /// Called when linked model data changes. It updates a combo box's item list for "PSItems"
        /// or its selection for "PSSelectedItem", and ignores other keys, widgets and properties.
        /// </summary>
        public override void NotificationLinkedDataHasChanged(object objectId, object newValue)
        {
            PSComboBoxAdv combo;

            // An exact type check, so only WidgetPropertyData keys are handled.
            if (objectId.GetType() == typeof(WidgetPropertyData))
            {
                WidgetPropertyData data = (WidgetPropertyData)objectId;
                if (data.Widget is PSComboBoxAdv)
                {
                    combo = (PSComboBoxAdv)data.Widget;
                    if (data.PropertyName == "PSItems")
                    {
                        // The incoming list is copied before the combo is cleared, so the new
                        // items are added from that copy.
                        ArrayList datalist = new ArrayList((IList)newValue);
                        combo.Items.Clear();
                        combo.Items.AddRange(datalist.ToArray());
                    }
                    else if (data.PropertyName == "PSSelectedItem")
                    {
                        // The selection is set to the value's string form, so it matches only
                        // items equal to that string.
                        combo.SelectedItem = newValue.ToString();
                    }
                }

            }
           
        }
    }
}
