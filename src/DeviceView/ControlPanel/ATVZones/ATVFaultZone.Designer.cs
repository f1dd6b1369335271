using DeviceView.ControlPanel.BaseZone;
using DeviceView.ControlPanel.Common;
using DeviceView.ControlPanel.Properties;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DeviceView.ControlPanel.ATVZones
{
    public class ATVFaultZone : ZoneBase
    {
        // state change methods
        private delegate void NotifyIsInFaultStateChangedDelegate(Object sender);

        private State faultLabel;
        private State mainFaultLabel;
        private State isInFault;

        private System.ComponentModel.IContainer components = null;
        private Panel controlsPanel;
        private Label titleLabel;
        private TableLayoutPanel tableLayoutPanelTitleBar;
        private PictureBox titlePictureBox;
        private Panel titlePicturePanel;
        private TableLayoutPanel tableLayoutPanel;
        private Panel textPanel;
        private Label textLabel;

        public ATVFaultZone()
        {
            InitializeComponent();
        }

        public override void DestroyLayout()
        {
            if (faultLabel != null)
                faultLabel.stateChanged -= NotifyCurrentFaultStateChanged;
            if (isInFault != null)
                isInFault.stateChanged -= NotifyIsInFaultStateChanged;
        }

        public override void Initialize()
        {
        }

        #region methods : display Latest fault related message in TextBox

        /// <summary>
        /// call by stateChange delegate
        /// display the main fault and the current fault in the text label
        /// </summary>
        /// <param name="sender">object: the State that changed</param>
        /// 
        public void NotifyCurrentFaultStateChanged(object sender)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new NotifyIsInFaultStateChangedDelegate(NotifyCurrentFaultStateChanged), new Object[] { sender });
                return;
            }
            textLabel.Text = mainFaultLabel.value + " : " + faultLabel.value;
        }

        /// <summary>
        /// Call by state change stateChange delegate
        /// Update the picture box with the received value which representing whether the component is in fault or not,   
        /// </summary>
        /// <param name="sender">object: the State that changed, [isInFault.value = "True" : isInFault.value = "False"]</param>
        public void NotifyIsInFaultStateChanged(Object sender)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new NotifyIsInFaultStateChangedDelegate(NotifyIsInFaultStateChanged), new Object[] { sender });
                return;
            }


            // result of : whether in fault: false-green, true-orange: come from polling
            this.titlePictureBox.Image = (isInFault.value == bool.TrueString ?
                                             (Image)Properties.Resources.OrangeLight :
                                             (Image)Properties.Resources.GreenLight);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ATVFaultZone));
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.controlsPanel = new System.Windows.Forms.Panel();
            this.textPanel = new System.Windows.Forms.Panel();
            this.textLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanelTitleBar = new System.Windows.Forms.TableLayoutPanel();
            this.titleLabel = new System.Windows.Forms.Label();
            this.titlePicturePanel = new System.Windows.Forms.Panel();
            this.titlePictureBox = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanel.SuspendLayout();
            this.controlsPanel.SuspendLayout();
            this.textPanel.SuspendLayout();
            this.tableLayoutPanelTitleBar.SuspendLayout();
            this.titlePicturePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.titlePictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.controlsPanel, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.tableLayoutPanelTitleBar, 0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // controlsPanel
            // 
            this.controlsPanel.Controls.Add(this.textPanel);
            resources.ApplyResources(this.controlsPanel, "controlsPanel");
            this.controlsPanel.Name = "controlsPanel";
            // 
            // textPanel
            // 
            this.textPanel.Controls.Add(this.textLabel);
            resources.ApplyResources(this.textPanel, "textPanel");
            this.textPanel.Name = "textPanel";
            // 
            // textLabel
            // 
            resources.ApplyResources(this.textLabel, "textLabel");
            this.textLabel.Name = "textLabel";
            // 
            // tableLayoutPanelTitleBar
            // 
            resources.ApplyResources(this.tableLayoutPanelTitleBar, "tableLayoutPanelTitleBar");
            this.tableLayoutPanelTitleBar.Controls.Add(this.titleLabel, 1, 0);
            this.tableLayoutPanelTitleBar.Controls.Add(this.titlePicturePanel, 0, 0);
            this.tableLayoutPanelTitleBar.Name = "tableLayoutPanelTitleBar";
            // 
            // titleLabel
            // 
            resources.ApplyResources(this.titleLabel, "titleLabel");
            this.titleLabel.Name = "titleLabel";
            // 
            // titlePicturePanel
            // 
            this.titlePicturePanel.Controls.Add(this.titlePictureBox);
            resources.ApplyResources(this.titlePicturePanel, "titlePicturePanel");
            this.titlePicturePanel.Name = "titlePicturePanel";
            // 
            // titlePictureBox
            // 
            resources.ApplyResources(this.titlePictureBox, "titlePictureBox");
            this.titlePictureBox.Name = "titlePictureBox";
            this.titlePictureBox.TabStop = false;
            // 
            // ATVFaultZone
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tableLayoutPanel);
            resources.ApplyResources(this, "$this");
            this.Name = "ATVFaultZone";
            this.PSBackColor.AttributeName = Resources.String1;
            this.PSBackColor.AttributeType = Resources.String1;
            this.PSBackColor.Operation = OperationValue.None;
            this.PSVisible.AttributeName = Resources.String1;
            this.PSVisible.AttributeType = Resources.String1;
            this.PSVisible.Operation = OperationValue.None;
            this.PSWidgetIdentifer.AttributeName = Resources.String1;
            this.PSWidgetIdentifer.AttributeType = Resources.String1;
            this.PSWidgetIdentifer.Operation = OperationValue.None;
            this.tableLayoutPanel.ResumeLayout(false);
            this.controlsPanel.ResumeLayout(false);
            this.textPanel.ResumeLayout(false);
            this.tableLayoutPanelTitleBar.ResumeLayout(false);
            this.titlePicturePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.titlePictureBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
