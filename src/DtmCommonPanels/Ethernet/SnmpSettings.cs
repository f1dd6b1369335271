/*
 * A designer-built panel of seven linked parameter controls for the FieldbusSnmp configuration.
 * Two are IP text boxes for the SnmpManager1 and SnmpManager2 addresses. The other five are plain
 * text boxes for the location, contact and the get, set and trap community names. Labels and group
 * boxes take their texts, positions and sizes from the class's resources. Both overrides marshal
 * onto the UI thread if needed, then set Enabled from AllowModification and testModeActive, so the
 * panel is editable only while modification is allowed and test mode is off.
 */
using System.Windows.Forms;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.Common.PropertyModel;
using DtmCommonPanels.Common;

using System.Windows;
using Color = System.Drawing.Color;
using HMIDeviceLibrary;
using KernelInterfaces;
using DtmCommonPanels;

namespace DtmCommonPanels.Ethernet
{
    /// <summary>
    /// Inherits AllowModification and testModeActive from DtmCommonPanel, and both overrides read
    /// them.
    /// </summary>
    public class SnmpSettings : DtmCommonPanels.Common.DtmCommonPanel
    {
        //designer variables
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The numbers do not follow the screen layout. Controls 1 and 7 hold the manager
        /// addresses, 2, 3 and 4 the get, set and trap community names, 5 the location and 6 the
        /// contact.
        /// </summary>
        private DtmParameterUserControl dtmParameterUserControl2;
        private DtmParameterUserControl dtmParameterUserControl4;
        private DtmParameterUserControl dtmParameterUserControl3;
        private DtmParameterUserControl dtmParameterUserControl5;
        private DtmParameterUserControl dtmParameterUserControl6;
        private DtmParameterUserControl dtmParameterUserControl7;
        private DtmParameterUserControl dtmParameterUserControl1;
        private Label label3;
        private GroupBox groupBox2;
        private Label label1;
        private GroupBox groupBox3;
        private Label label2;

        /// <summary>
        /// Default constructor
        /// </summary>
        public SnmpSettings() : base()
        {
            // Every child control is created here, so none of the fields can be used before this
            // call.
            InitializeComponent();
        }

        #region Base class override
        /// <summary>
        /// Set the allowModification variable
        /// </summary>
        /// <param name="allowModification">variable allowing modification</param>
        public override void SetAllowModificationValue(bool allowModification)
        {
            //verifing the invoke required
            if (this.InvokeRequired)
            {
                //invoke method
                this.Invoke(new MethodInvoker(() => SetAllowModificationValue(allowModification)));
                // Invoke waits until the marshalled call has set the flag and Enabled on the UI
                // thread. Returning here keeps this thread from touching the control.
                return;
            }
            else
            {
                //set the value inside super class
                base.SetAllowModificationValue(allowModification);
            }
            //Set enable
            this.Enabled = (base.AllowModification && !testModeActive);
        }

        /// <summary>
        /// Set the test mode variable
        /// </summary>
        /// <param name="testModeValue">variable value allowing test mode</param>
        public override void SetTestModeValue(bool testModeValue)
        {
            //verifing the invoke required
            if (this.InvokeRequired)
            {
                //invoke method
                this.Invoke(new MethodInvoker(() => SetTestModeValue(testModeValue)));
                // Same reason as in SetAllowModificationValue: the UI-thread call has already done
                // the work.
                return;
            }
            else
            {
                //call method
                base.SetTestModeValue(testModeValue);
            }
            //Set enable
            this.Enabled = (base.AllowModification && !testModeActive);
        }
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null. The seven parameter
            // controls and the labels are disposed by the base through the Controls collection.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SnmpSettings));
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.dtmParameterUserControl7 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControl5 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControl6 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControl1 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControl4 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControl3 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControl2 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.SuspendLayout();
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.label3.Name = "label3";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.label1.Name = "label1";
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.label2.Name = "label2";
            // 
            // dtmParameterUserControl7
            // 
            this.dtmParameterUserControl7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmParameterUserControl7.CreatedDynamically = false;
            this.dtmParameterUserControl7.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControl7.EnumItems")));
            this.dtmParameterUserControl7.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControl7, "dtmParameterUserControl7");
            this.dtmParameterUserControl7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControl7.GroupName = null;
            this.dtmParameterUserControl7.IsAcceptDiscard = false;
            this.dtmParameterUserControl7.LabelText = "";
            this.dtmParameterUserControl7.LabelWidth = 225F;
            this.dtmParameterUserControl7.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#Fieldbus" +
    "Snmp|PRM#SnmpManager2";
            this.dtmParameterUserControl7.LinkedParameterName = "SnmpManager2";
            this.dtmParameterUserControl7.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Parameter;
            this.dtmParameterUserControl7.MaxValue = "";
            this.dtmParameterUserControl7.MinValue = "";
            this.dtmParameterUserControl7.Name = "dtmParameterUserControl7";
            this.dtmParameterUserControl7.ShowParameter = true;
            this.dtmParameterUserControl7.Unit = "";
            this.dtmParameterUserControl7.Value = "...";
            this.dtmParameterUserControl7.ValueControlEnabled = true;
            this.dtmParameterUserControl7.ValueControlType = DtmCommonShared.Common.ValueControlType.IPTextBox;
            this.dtmParameterUserControl7.ValueControlWidth = 175F;
            this.dtmParameterUserControl7.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControl7.VisibleEx = true;
            this.dtmParameterUserControl7.Warning = ((GUILibraryInterfaces.Common.ValueObjects.WarningType)(0));
            this.dtmParameterUserControl7.WTooltipText = "";
            // 
            // dtmParameterUserControl5
            // 
            this.dtmParameterUserControl5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmParameterUserControl5.CreatedDynamically = false;
            this.dtmParameterUserControl5.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControl5.EnumItems")));
            this.dtmParameterUserControl5.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControl5, "dtmParameterUserControl5");
            this.dtmParameterUserControl5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControl5.GroupName = null;
            this.dtmParameterUserControl5.IsAcceptDiscard = false;
            this.dtmParameterUserControl5.LabelText = "";
            this.dtmParameterUserControl5.LabelWidth = 225F;
            this.dtmParameterUserControl5.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#Fieldbus" +
    "Snmp|PRM#SnmpLocation";
            this.dtmParameterUserControl5.LinkedParameterName = "SnmpLocation";
            this.dtmParameterUserControl5.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Parameter;
            this.dtmParameterUserControl5.MaxValue = "";
            this.dtmParameterUserControl5.MinValue = "";
            this.dtmParameterUserControl5.Name = "dtmParameterUserControl5";
            this.dtmParameterUserControl5.ShowParameter = true;
            this.dtmParameterUserControl5.Unit = "";
            this.dtmParameterUserControl5.Value = "";
            this.dtmParameterUserControl5.ValueControlEnabled = true;
            this.dtmParameterUserControl5.ValueControlType = DtmCommonShared.Common.ValueControlType.TextBox;
            this.dtmParameterUserControl5.ValueControlWidth = 175F;
            this.dtmParameterUserControl5.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControl5.VisibleEx = true;
            this.dtmParameterUserControl5.Warning = ((GUILibraryInterfaces.Common.ValueObjects.WarningType)(0));
            this.dtmParameterUserControl5.WTooltipText = "";
            // 
            // dtmParameterUserControl6
            // 
            this.dtmParameterUserControl6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmParameterUserControl6.CreatedDynamically = false;
            this.dtmParameterUserControl6.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControl6.EnumItems")));
            this.dtmParameterUserControl6.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControl6, "dtmParameterUserControl6");
            this.dtmParameterUserControl6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControl6.GroupName = null;
            this.dtmParameterUserControl6.IsAcceptDiscard = false;
            this.dtmParameterUserControl6.LabelText = "";
            this.dtmParameterUserControl6.LabelWidth = 225F;
            this.dtmParameterUserControl6.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#Fieldbus" +
    "Snmp|PRM#SnmpContact";
            this.dtmParameterUserControl6.LinkedParameterName = "SnmpContact";
            this.dtmParameterUserControl6.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Parameter;
            this.dtmParameterUserControl6.MaxValue = "";
            this.dtmParameterUserControl6.MinValue = "";
            this.dtmParameterUserControl6.Name = "dtmParameterUserControl6";
            this.dtmParameterUserControl6.ShowParameter = true;
            this.dtmParameterUserControl6.Unit = "";
            this.dtmParameterUserControl6.Value = "";
            this.dtmParameterUserControl6.ValueControlEnabled = true;
            this.dtmParameterUserControl6.ValueControlType = DtmCommonShared.Common.ValueControlType.TextBox;
            this.dtmParameterUserControl6.ValueControlWidth = 175F;
            this.dtmParameterUserControl6.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControl6.VisibleEx = true;
            this.dtmParameterUserControl6.Warning = ((GUILibraryInterfaces.Common.ValueObjects.WarningType)(0));
            this.dtmParameterUserControl6.WTooltipText = "";
            // 
            // dtmParameterUserControl1
            // 
            this.dtmParameterUserControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmParameterUserControl1.CreatedDynamically = false;
            this.dtmParameterUserControl1.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControl1.EnumItems")));
            this.dtmParameterUserControl1.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControl1, "dtmParameterUserControl1");
            this.dtmParameterUserControl1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControl1.GroupName = null;
            this.dtmParameterUserControl1.IsAcceptDiscard = false;
            this.dtmParameterUserControl1.LabelText = "";
            this.dtmParameterUserControl1.LabelWidth = 225F;
            this.dtmParameterUserControl1.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#Fieldbus" +
    "Snmp|PRM#SnmpManager1";
            this.dtmParameterUserControl1.LinkedParameterName = "SnmpManager1";
            this.dtmParameterUserControl1.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Parameter;
            this.dtmParameterUserControl1.MaxValue = "";
            this.dtmParameterUserControl1.MinValue = "";
            this.dtmParameterUserControl1.Name = "dtmParameterUserControl1";
            this.dtmParameterUserControl1.ShowParameter = true;
            this.dtmParameterUserControl1.Unit = "";
            this.dtmParameterUserControl1.Value = "...";
            this.dtmParameterUserControl1.ValueControlEnabled = true;
            this.dtmParameterUserControl1.ValueControlType = DtmCommonShared.Common.ValueControlType.IPTextBox;
            this.dtmParameterUserControl1.ValueControlWidth = 175F;
            this.dtmParameterUserControl1.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControl1.VisibleEx = true;
            this.dtmParameterUserControl1.Warning = ((GUILibraryInterfaces.Common.ValueObjects.WarningType)(0));
            this.dtmParameterUserControl1.WTooltipText = "";
            // 
            // dtmParameterUserControl4
            // 
            this.dtmParameterUserControl4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmParameterUserControl4.CreatedDynamically = false;
            this.dtmParameterUserControl4.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControl4.EnumItems")));
            this.dtmParameterUserControl4.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControl4, "dtmParameterUserControl4");
            this.dtmParameterUserControl4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControl4.GroupName = null;
            this.dtmParameterUserControl4.IsAcceptDiscard = false;
            this.dtmParameterUserControl4.LabelText = "";
            this.dtmParameterUserControl4.LabelWidth = 225F;
            this.dtmParameterUserControl4.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#Fieldbus" +
    "Snmp|PRM#SnmpTrapCommunityName";
            this.dtmParameterUserControl4.LinkedParameterName = "SnmpTrapCommunityName";
            this.dtmParameterUserControl4.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Parameter;
            this.dtmParameterUserControl4.MaxValue = "";
            this.dtmParameterUserControl4.MinValue = "";
            this.dtmParameterUserControl4.Name = "dtmParameterUserControl4";
            this.dtmParameterUserControl4.ShowParameter = true;
            this.dtmParameterUserControl4.Unit = "";
            this.dtmParameterUserControl4.Value = "";
            this.dtmParameterUserControl4.ValueControlEnabled = true;
            this.dtmParameterUserControl4.ValueControlType = DtmCommonShared.Common.ValueControlType.TextBox;
            this.dtmParameterUserControl4.ValueControlWidth = 175F;
            this.dtmParameterUserControl4.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControl4.VisibleEx = true;
            this.dtmParameterUserControl4.Warning = ((GUILibraryInterfaces.Common.ValueObjects.WarningType)(0));
            this.dtmParameterUserControl4.WTooltipText = "";
            // 
            // dtmParameterUserControl3
            // 
            this.dtmParameterUserControl3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmParameterUserControl3.CreatedDynamically = false;
            this.dtmParameterUserControl3.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControl3.EnumItems")));
            this.dtmParameterUserControl3.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControl3, "dtmParameterUserControl3");
            this.dtmParameterUserControl3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControl3.GroupName = null;
            this.dtmParameterUserControl3.IsAcceptDiscard = false;
            this.dtmParameterUserControl3.LabelText = "";
            this.dtmParameterUserControl3.LabelWidth = 225F;
            this.dtmParameterUserControl3.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#Fieldbus" +
    "Snmp|PRM#SnmpSetCommunityName";
            this.dtmParameterUserControl3.LinkedParameterName = "SnmpSetCommunityName";
            this.dtmParameterUserControl3.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Parameter;
            this.dtmParameterUserControl3.MaxValue = "";
            this.dtmParameterUserControl3.MinValue = "";
            this.dtmParameterUserControl3.Name = "dtmParameterUserControl3";
            this.dtmParameterUserControl3.ShowParameter = true;
            this.dtmParameterUserControl3.Unit = "";
            this.dtmParameterUserControl3.Value = "";
            this.dtmParameterUserControl3.ValueControlEnabled = true;
            this.dtmParameterUserControl3.ValueControlType = DtmCommonShared.Common.ValueControlType.TextBox;
            this.dtmParameterUserControl3.ValueControlWidth = 175F;
            this.dtmParameterUserControl3.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControl3.VisibleEx = true;
            this.dtmParameterUserControl3.Warning = ((GUILibraryInterfaces.Common.ValueObjects.WarningType)(0));
            this.dtmParameterUserControl3.WTooltipText = "";
            // 
            // dtmParameterUserControl2
            // 
            this.dtmParameterUserControl2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmParameterUserControl2.CreatedDynamically = false;
            this.dtmParameterUserControl2.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControl2.EnumItems")));
            this.dtmParameterUserControl2.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControl2, "dtmParameterUserControl2");
            this.dtmParameterUserControl2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControl2.GroupName = null;
            this.dtmParameterUserControl2.IsAcceptDiscard = false;
            this.dtmParameterUserControl2.LabelText = "";
            this.dtmParameterUserControl2.LabelWidth = 225F;
            this.dtmParameterUserControl2.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#Fieldbus" +
    "Snmp|PRM#SnmpGetCommunityName";
            this.dtmParameterUserControl2.LinkedParameterName = "SnmpGetCommunityName";
            this.dtmParameterUserControl2.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Parameter;
            this.dtmParameterUserControl2.MaxValue = "";
            this.dtmParameterUserControl2.MinValue = "";
            this.dtmParameterUserControl2.Name = "dtmParameterUserControl2";
            this.dtmParameterUserControl2.ShowParameter = true;
            this.dtmParameterUserControl2.Unit = "";
            this.dtmParameterUserControl2.Value = "";
            this.dtmParameterUserControl2.ValueControlEnabled = true;
            this.dtmParameterUserControl2.ValueControlType = DtmCommonShared.Common.ValueControlType.TextBox;
            this.dtmParameterUserControl2.ValueControlWidth = 175F;
            this.dtmParameterUserControl2.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControl2.VisibleEx = true;
            this.dtmParameterUserControl2.Warning = ((GUILibraryInterfaces.Common.ValueObjects.WarningType)(0));
            this.dtmParameterUserControl2.WTooltipText = "";
            // 
            // SnmpSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.Controls.Add(this.dtmParameterUserControl7);
            this.Controls.Add(this.dtmParameterUserControl5);
            this.Controls.Add(this.dtmParameterUserControl6);
            this.Controls.Add(this.dtmParameterUserControl1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.dtmParameterUserControl4);
            this.Controls.Add(this.dtmParameterUserControl3);
            this.Controls.Add(this.dtmParameterUserControl2);
            this.Name = "SnmpSettings";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
