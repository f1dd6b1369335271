/*
 * A designer-built panel holding two linked parameter controls, bound to D671 and D672 of the
 * COMM.ETHERNET configuration. Both are shown as combo boxes. Two labels, a group box and an info
 * picture take their texts, positions and sizes from the class's resources. Each override first
 * moves onto the UI thread if needed, then recomputes Enabled from both flags. So whichever flag
 * changes last, the panel is editable only while modification is allowed and test mode is off.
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
    public class RstpSettings : DtmCommonPanels.Common.DtmCommonPanel
    {
        //designer variables
        private System.ComponentModel.IContainer components = null;
        private Label label4;
        private PictureBox pictureBox2;
        /// <summary>
        /// Linked to D672, while dtmParameterUserControl1 is linked to D671.
        /// </summary>
        private DtmParameterUserControl dpReference;
        private DtmParameterUserControl dtmParameterUserControl1;
        private GroupBox groupBox2;
        private Label label3;
    

        /// <summary>
        /// Default constructor
        /// </summary>
        public RstpSettings() : base()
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
            // InitializeComponent never assigns components, so it stays null. The child controls
            // are disposed by the base through the Controls collection.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RstpSettings));
            this.label4 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.dtmParameterUserControl1 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dpReference = new DtmCommonPanels.Common.DtmParameterUserControl();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.label4.Name = "label4";
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Image = global::DtmCommonPanels.Properties.Resources.info;
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.label3.Name = "label3";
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
            this.dtmParameterUserControl1.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#COMM.ETH" +
    "ERNET|PRM#D671";
            this.dtmParameterUserControl1.LinkedParameterName = "D671";
            this.dtmParameterUserControl1.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Parameter;
            this.dtmParameterUserControl1.MaxValue = "";
            this.dtmParameterUserControl1.MinValue = "";
            this.dtmParameterUserControl1.Name = "dtmParameterUserControl1";
            this.dtmParameterUserControl1.ShowParameter = true;
            this.dtmParameterUserControl1.Unit = "";
            this.dtmParameterUserControl1.Value = "";
            this.dtmParameterUserControl1.ValueControlEnabled = true;
            this.dtmParameterUserControl1.ValueControlType = DtmCommonShared.Common.ValueControlType.ComboBox;
            this.dtmParameterUserControl1.ValueControlWidth = 175F;
            this.dtmParameterUserControl1.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControl1.VisibleEx = true;
            this.dtmParameterUserControl1.Warning = ((GUILibraryInterfaces.Common.ValueObjects.WarningType)(0));
            this.dtmParameterUserControl1.WTooltipText = "";
            // 
            // dpReference
            // 
            this.dpReference.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpReference.CreatedDynamically = false;
            this.dpReference.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpReference.EnumItems")));
            this.dpReference.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpReference, "dpReference");
            this.dpReference.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpReference.GroupName = null;
            this.dpReference.IsAcceptDiscard = false;
            this.dpReference.LabelText = "";
            this.dpReference.LabelWidth = 225F;
            this.dpReference.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#COMM.ETH" +
    "ERNET|PRM#D672";
            this.dpReference.LinkedParameterName = "D672";
            this.dpReference.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Parameter;
            this.dpReference.MaxValue = "";
            this.dpReference.MinValue = "";
            this.dpReference.Name = "dpReference";
            this.dpReference.ShowParameter = true;
            this.dpReference.Unit = "";
            this.dpReference.Value = "";
            this.dpReference.ValueControlEnabled = true;
            this.dpReference.ValueControlType = DtmCommonShared.Common.ValueControlType.ComboBox;
            this.dpReference.ValueControlWidth = 175F;
            this.dpReference.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dpReference.VisibleEx = true;
            this.dpReference.Warning = ((GUILibraryInterfaces.Common.ValueObjects.WarningType)(0));
            this.dpReference.WTooltipText = "";
            // 
            // RstpSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.dtmParameterUserControl1);
            this.Controls.Add(this.dpReference);
            this.Name = "RstpSettings";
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
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
