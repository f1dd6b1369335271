namespace DtmCommonPanels.Diagnostics
{
    partial class L015AvatarStatus
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(L015AvatarStatus));
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panelContainer = new System.Windows.Forms.Panel();
            this.lblDeviceFaultStatus = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.labelSafeStopStatus = new System.Windows.Forms.Label();
            this.lblStatusGroup = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.pictureBox19 = new System.Windows.Forms.PictureBox();
            this.pictureBox20 = new System.Windows.Forms.PictureBox();
            this.device4Status2 = new System.Windows.Forms.Label();
            this.device4Status1 = new System.Windows.Forms.Label();
            this.labelDeviceNameTag4 = new System.Windows.Forms.Label();
            this.device3Status2 = new System.Windows.Forms.Label();
            this.device3Status1 = new System.Windows.Forms.Label();
            this.labelDeviceNameTag3 = new System.Windows.Forms.Label();
            this.device2Status2 = new System.Windows.Forms.Label();
            this.device2Status1 = new System.Windows.Forms.Label();
            this.labelDeviceNameTag2 = new System.Windows.Forms.Label();
            this.gate14 = new System.Windows.Forms.PictureBox();
            this.gate13 = new System.Windows.Forms.PictureBox();
            this.stateToggleButton7 = new GarneVik.CustomControls.StateToggleButton();
            this.gate10 = new System.Windows.Forms.PictureBox();
            this.gate9 = new System.Windows.Forms.PictureBox();
            this.stateToggleButton5 = new GarneVik.CustomControls.StateToggleButton();
            this.pnlMotorOverheat = new System.Windows.Forms.Panel();
            this.pnlMotorThermalCapacity = new System.Windows.Forms.Panel();
            this.lblMotorStatus2 = new System.Windows.Forms.Label();
            this.lblMotorStatus1 = new System.Windows.Forms.Label();
            this.lblElecLineStatus2 = new System.Windows.Forms.Label();
            this.lblIRMS = new System.Windows.Forms.Label();
            this.lblElecLineStatus1 = new System.Windows.Forms.Label();
            this.pbMotorStatus = new System.Windows.Forms.PictureBox();
            this.gate16 = new System.Windows.Forms.PictureBox();
            this.gate12 = new System.Windows.Forms.PictureBox();
            this.gate8 = new System.Windows.Forms.PictureBox();
            this.gate4 = new System.Windows.Forms.PictureBox();
            this.gate15 = new System.Windows.Forms.PictureBox();
            this.gate11 = new System.Windows.Forms.PictureBox();
            this.gate7 = new System.Windows.Forms.PictureBox();
            this.gate3 = new System.Windows.Forms.PictureBox();
            this.gate6 = new System.Windows.Forms.PictureBox();
            this.gate2 = new System.Windows.Forms.PictureBox();
            this.gate5 = new System.Windows.Forms.PictureBox();
            this.stateToggleButton6 = new GarneVik.CustomControls.StateToggleButton();
            this.stateToggleButton8 = new GarneVik.CustomControls.StateToggleButton();
            this.stateToggleButton4 = new GarneVik.CustomControls.StateToggleButton();
            this.stateToggleButton2 = new GarneVik.CustomControls.StateToggleButton();
            this.deviceStatus = new System.Windows.Forms.PictureBox();
            this.gate1 = new System.Windows.Forms.PictureBox();
            this.device1Status2 = new System.Windows.Forms.Label();
            this.device1Status1 = new System.Windows.Forms.Label();
            this.labelDeviceNameTag1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.stateToggleButton1 = new GarneVik.CustomControls.StateToggleButton();
            this.stateToggleButton3 = new GarneVik.CustomControls.StateToggleButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBoxLayout = new System.Windows.Forms.PictureBox();
            this.toolTip = new GarneVik.src.CustomControls.CustomToolTip(this.components);
            this.tableLayoutPanel.SuspendLayout();
            this.panelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox19)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox20)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMotorStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deviceStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLayout)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.panelContainer, 1, 1);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // panelContainer
            // 
            this.panelContainer.Controls.Add(this.lblDeviceFaultStatus);
            this.panelContainer.Controls.Add(this.label19);
            this.panelContainer.Controls.Add(this.label16);
            this.panelContainer.Controls.Add(this.label6);
            this.panelContainer.Controls.Add(this.label5);
            this.panelContainer.Controls.Add(this.label9);
            this.panelContainer.Controls.Add(this.label10);
            this.panelContainer.Controls.Add(this.label2);
            this.panelContainer.Controls.Add(this.label7);
            this.panelContainer.Controls.Add(this.label1);
            this.panelContainer.Controls.Add(this.label8);
            this.panelContainer.Controls.Add(this.labelSafeStopStatus);
            this.panelContainer.Controls.Add(this.lblStatusGroup);
            this.panelContainer.Controls.Add(this.label22);
            this.panelContainer.Controls.Add(this.label24);
            this.panelContainer.Controls.Add(this.label13);
            this.panelContainer.Controls.Add(this.label23);
            this.panelContainer.Controls.Add(this.pictureBox19);
            this.panelContainer.Controls.Add(this.pictureBox20);
            this.panelContainer.Controls.Add(this.device4Status2);
            this.panelContainer.Controls.Add(this.device4Status1);
            this.panelContainer.Controls.Add(this.labelDeviceNameTag4);
            this.panelContainer.Controls.Add(this.device3Status2);
            this.panelContainer.Controls.Add(this.device3Status1);
            this.panelContainer.Controls.Add(this.labelDeviceNameTag3);
            this.panelContainer.Controls.Add(this.device2Status2);
            this.panelContainer.Controls.Add(this.device2Status1);
            this.panelContainer.Controls.Add(this.labelDeviceNameTag2);
            this.panelContainer.Controls.Add(this.gate14);
            this.panelContainer.Controls.Add(this.gate13);
            this.panelContainer.Controls.Add(this.stateToggleButton7);
            this.panelContainer.Controls.Add(this.gate10);
            this.panelContainer.Controls.Add(this.gate9);
            this.panelContainer.Controls.Add(this.stateToggleButton5);
            this.panelContainer.Controls.Add(this.pnlMotorOverheat);
            this.panelContainer.Controls.Add(this.pnlMotorThermalCapacity);
            this.panelContainer.Controls.Add(this.lblMotorStatus2);
            this.panelContainer.Controls.Add(this.lblMotorStatus1);
            this.panelContainer.Controls.Add(this.lblElecLineStatus2);
            this.panelContainer.Controls.Add(this.lblIRMS);
            this.panelContainer.Controls.Add(this.lblElecLineStatus1);
            this.panelContainer.Controls.Add(this.pbMotorStatus);
            this.panelContainer.Controls.Add(this.gate16);
            this.panelContainer.Controls.Add(this.gate12);
            this.panelContainer.Controls.Add(this.gate8);
            this.panelContainer.Controls.Add(this.gate4);
            this.panelContainer.Controls.Add(this.gate15);
            this.panelContainer.Controls.Add(this.gate11);
            this.panelContainer.Controls.Add(this.gate7);
            this.panelContainer.Controls.Add(this.gate3);
            this.panelContainer.Controls.Add(this.gate6);
            this.panelContainer.Controls.Add(this.gate2);
            this.panelContainer.Controls.Add(this.gate5);
            this.panelContainer.Controls.Add(this.stateToggleButton6);
            this.panelContainer.Controls.Add(this.stateToggleButton8);
            this.panelContainer.Controls.Add(this.stateToggleButton4);
            this.panelContainer.Controls.Add(this.stateToggleButton2);
            this.panelContainer.Controls.Add(this.deviceStatus);
            this.panelContainer.Controls.Add(this.gate1);
            this.panelContainer.Controls.Add(this.device1Status2);
            this.panelContainer.Controls.Add(this.device1Status1);
            this.panelContainer.Controls.Add(this.labelDeviceNameTag1);
            this.panelContainer.Controls.Add(this.label4);
            this.panelContainer.Controls.Add(this.label3);
            this.panelContainer.Controls.Add(this.stateToggleButton1);
            this.panelContainer.Controls.Add(this.stateToggleButton3);
            this.panelContainer.Controls.Add(this.pictureBox1);
            this.panelContainer.Controls.Add(this.pictureBoxLayout);
            resources.ApplyResources(this.panelContainer, "panelContainer");
            this.panelContainer.Name = "panelContainer";
            // 
            // lblDeviceFaultStatus
            // 
            resources.ApplyResources(this.lblDeviceFaultStatus, "lblDeviceFaultStatus");
            this.lblDeviceFaultStatus.ForeColor = System.Drawing.Color.Red;
            this.lblDeviceFaultStatus.Name = "lblDeviceFaultStatus";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // labelSafeStopStatus
            // 
            this.labelSafeStopStatus.AutoEllipsis = true;
            resources.ApplyResources(this.labelSafeStopStatus, "labelSafeStopStatus");
            this.labelSafeStopStatus.Name = "labelSafeStopStatus";
            // 
            // lblStatusGroup
            // 
            resources.ApplyResources(this.lblStatusGroup, "lblStatusGroup");
            this.lblStatusGroup.Name = "lblStatusGroup";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // pictureBox19
            // 
            this.pictureBox19.Image = Properties.Resources.grey_tag;
            resources.ApplyResources(this.pictureBox19, "pictureBox19");
            this.pictureBox19.Name = "pictureBox19";
            this.pictureBox19.TabStop = false;
            // 
            // pictureBox20
            // 
            this.pictureBox20.Image = Properties.Resources.green_tag;
            resources.ApplyResources(this.pictureBox20, "pictureBox20");
            this.pictureBox20.Name = "pictureBox20";
            this.pictureBox20.TabStop = false;
            // 
            // device4Status2
            // 
            this.device4Status2.AutoEllipsis = true;
            resources.ApplyResources(this.device4Status2, "device4Status2");
            this.device4Status2.Name = "device4Status2";
            // 
            // device4Status1
            // 
            this.device4Status1.AutoEllipsis = true;
            resources.ApplyResources(this.device4Status1, "device4Status1");
            this.device4Status1.Name = "device4Status1";
            // 
            // labelDeviceNameTag4
            // 
            this.labelDeviceNameTag4.AutoEllipsis = true;
            resources.ApplyResources(this.labelDeviceNameTag4, "labelDeviceNameTag4");
            this.labelDeviceNameTag4.Name = "labelDeviceNameTag4";
            // 
            // device3Status2
            // 
            this.device3Status2.AutoEllipsis = true;
            resources.ApplyResources(this.device3Status2, "device3Status2");
            this.device3Status2.Name = "device3Status2";
            // 
            // device3Status1
            // 
            this.device3Status1.AutoEllipsis = true;
            resources.ApplyResources(this.device3Status1, "device3Status1");
            this.device3Status1.Name = "device3Status1";
            // 
            // labelDeviceNameTag3
            // 
            this.labelDeviceNameTag3.AutoEllipsis = true;
            resources.ApplyResources(this.labelDeviceNameTag3, "labelDeviceNameTag3");
            this.labelDeviceNameTag3.Name = "labelDeviceNameTag3";
            // 
            // device2Status2
            // 
            this.device2Status2.AutoEllipsis = true;
            resources.ApplyResources(this.device2Status2, "device2Status2");
            this.device2Status2.Name = "device2Status2";
            // 
            // device2Status1
            // 
            this.device2Status1.AutoEllipsis = true;
            resources.ApplyResources(this.device2Status1, "device2Status1");
            this.device2Status1.Name = "device2Status1";
            // 
            // labelDeviceNameTag2
            // 
            this.labelDeviceNameTag2.AutoEllipsis = true;
            resources.ApplyResources(this.labelDeviceNameTag2, "labelDeviceNameTag2");
            this.labelDeviceNameTag2.Name = "labelDeviceNameTag2";
            // 
            // gate14
            // 
            resources.ApplyResources(this.gate14, "gate14");
            this.gate14.Name = "gate14";
            this.gate14.TabStop = false;
            // 
            // gate13
            // 
            resources.ApplyResources(this.gate13, "gate13");
            this.gate13.Name = "gate13";
            this.gate13.TabStop = false;
            // 
            // stateToggleButton7
            // 
            resources.ApplyResources(this.stateToggleButton7, "stateToggleButton7");
            this.stateToggleButton7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton7.Name = "stateToggleButton7";
            this.stateToggleButton7.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            this.stateToggleButton7.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton7.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.UNSELECTED;
            this.stateToggleButton7.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton7.UnSelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton7.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(this.StateToggleButton7_OnClick);
            // 
            // gate10
            // 
            resources.ApplyResources(this.gate10, "gate10");
            this.gate10.Name = "gate10";
            this.gate10.TabStop = false;
            // 
            // gate9
            // 
            resources.ApplyResources(this.gate9, "gate9");
            this.gate9.Name = "gate9";
            this.gate9.TabStop = false;
            // 
            // stateToggleButton5
            // 
            resources.ApplyResources(this.stateToggleButton5, "stateToggleButton5");
            this.stateToggleButton5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton5.Name = "stateToggleButton5";
            this.stateToggleButton5.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            this.stateToggleButton5.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton5.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.UNSELECTED;
            this.stateToggleButton5.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton5.UnSelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton5.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(this.StateToggleButton5_OnClick);
            // 
            // pnlMotorOverheat
            // 
            resources.ApplyResources(this.pnlMotorOverheat, "pnlMotorOverheat");
            this.pnlMotorOverheat.Name = "pnlMotorOverheat";
            // 
            // pnlMotorThermalCapacity
            // 
            resources.ApplyResources(this.pnlMotorThermalCapacity, "pnlMotorThermalCapacity");
            this.pnlMotorThermalCapacity.Name = "pnlMotorThermalCapacity";
            // 
            // lblMotorStatus2
            // 
            resources.ApplyResources(this.lblMotorStatus2, "lblMotorStatus2");
            this.lblMotorStatus2.Name = "lblMotorStatus2";
            // 
            // lblMotorStatus1
            // 
            resources.ApplyResources(this.lblMotorStatus1, "lblMotorStatus1");
            this.lblMotorStatus1.Name = "lblMotorStatus1";
            // 
            // lblElecLineStatus2
            // 
            resources.ApplyResources(this.lblElecLineStatus2, "lblElecLineStatus2");
            this.lblElecLineStatus2.Name = "lblElecLineStatus2";
            // 
            // lblIRMS
            // 
            resources.ApplyResources(this.lblIRMS, "lblIRMS");
            this.lblIRMS.Name = "lblIRMS";
            // 
            // lblElecLineStatus1
            // 
            resources.ApplyResources(this.lblElecLineStatus1, "lblElecLineStatus1");
            this.lblElecLineStatus1.Name = "lblElecLineStatus1";
            // 
            // pbMotorStatus
            // 
            resources.ApplyResources(this.pbMotorStatus, "pbMotorStatus");
            this.pbMotorStatus.Name = "pbMotorStatus";
            this.pbMotorStatus.TabStop = false;
            // 
            // gate16
            // 
            resources.ApplyResources(this.gate16, "gate16");
            this.gate16.Name = "gate16";
            this.gate16.TabStop = false;
            // 
            // gate12
            // 
            resources.ApplyResources(this.gate12, "gate12");
            this.gate12.Name = "gate12";
            this.gate12.TabStop = false;
            // 
            // gate8
            // 
            resources.ApplyResources(this.gate8, "gate8");
            this.gate8.Name = "gate8";
            this.gate8.TabStop = false;
            // 
            // gate4
            // 
            resources.ApplyResources(this.gate4, "gate4");
            this.gate4.Name = "gate4";
            this.gate4.TabStop = false;
            // 
            // gate15
            // 
            resources.ApplyResources(this.gate15, "gate15");
            this.gate15.Name = "gate15";
            this.gate15.TabStop = false;
            // 
            // gate11
            // 
            resources.ApplyResources(this.gate11, "gate11");
            this.gate11.Name = "gate11";
            this.gate11.TabStop = false;
            // 
            // gate7
            // 
            resources.ApplyResources(this.gate7, "gate7");
            this.gate7.Name = "gate7";
            this.gate7.TabStop = false;
            // 
            // gate3
            // 
            resources.ApplyResources(this.gate3, "gate3");
            this.gate3.Name = "gate3";
            this.gate3.TabStop = false;
            // 
            // gate6
            // 
            resources.ApplyResources(this.gate6, "gate6");
            this.gate6.Name = "gate6";
            this.gate6.TabStop = false;
            // 
            // gate2
            // 
            resources.ApplyResources(this.gate2, "gate2");
            this.gate2.Name = "gate2";
            this.gate2.TabStop = false;
            // 
            // gate5
            // 
            resources.ApplyResources(this.gate5, "gate5");
            this.gate5.Name = "gate5";
            this.gate5.TabStop = false;
            // 
            // stateToggleButton6
            // 
            resources.ApplyResources(this.stateToggleButton6, "stateToggleButton6");
            this.stateToggleButton6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton6.Name = "stateToggleButton6";
            this.stateToggleButton6.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            this.stateToggleButton6.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton6.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.UNSELECTED;
            this.stateToggleButton6.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton6.UnSelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton6.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(this.StateToggleButton6_OnClick);
            // 
            // stateToggleButton8
            // 
            resources.ApplyResources(this.stateToggleButton8, "stateToggleButton8");
            this.stateToggleButton8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton8.Name = "stateToggleButton8";
            this.stateToggleButton8.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            this.stateToggleButton8.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton8.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.UNSELECTED;
            this.stateToggleButton8.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton8.UnSelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton8.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(this.StateToggleButton8_OnClick);
            // 
            // stateToggleButton4
            // 
            resources.ApplyResources(this.stateToggleButton4, "stateToggleButton4");
            this.stateToggleButton4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton4.Name = "stateToggleButton4";
            this.stateToggleButton4.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            this.stateToggleButton4.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton4.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.UNSELECTED;
            this.stateToggleButton4.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton4.UnSelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton4.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(this.StateToggleButton4_OnClick);
            // 
            // stateToggleButton2
            // 
            resources.ApplyResources(this.stateToggleButton2, "stateToggleButton2");
            this.stateToggleButton2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton2.Name = "stateToggleButton2";
            this.stateToggleButton2.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            this.stateToggleButton2.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton2.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.UNSELECTED;
            this.stateToggleButton2.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton2.UnSelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton2.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(this.StateToggleButton2_OnClick);
            // 
            // deviceStatus
            // 
            this.deviceStatus.Image = Properties.Resources.ok_unselected;
            resources.ApplyResources(this.deviceStatus, "deviceStatus");
            this.deviceStatus.Name = "deviceStatus";
            this.deviceStatus.TabStop = false;
            // 
            // gate1
            // 
            resources.ApplyResources(this.gate1, "gate1");
            this.gate1.Name = "gate1";
            this.gate1.TabStop = false;
            // 
            // device1Status2
            // 
            this.device1Status2.AutoEllipsis = true;
            resources.ApplyResources(this.device1Status2, "device1Status2");
            this.device1Status2.Name = "device1Status2";
            // 
            // device1Status1
            // 
            this.device1Status1.AutoEllipsis = true;
            resources.ApplyResources(this.device1Status1, "device1Status1");
            this.device1Status1.Name = "device1Status1";
            // 
            // labelDeviceNameTag1
            // 
            this.labelDeviceNameTag1.AutoEllipsis = true;
            resources.ApplyResources(this.labelDeviceNameTag1, "labelDeviceNameTag1");
            this.labelDeviceNameTag1.Name = "labelDeviceNameTag1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // stateToggleButton1
            // 
            resources.ApplyResources(this.stateToggleButton1, "stateToggleButton1");
            this.stateToggleButton1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton1.Name = "stateToggleButton1";
            this.stateToggleButton1.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            this.stateToggleButton1.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton1.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.UNSELECTED;
            this.stateToggleButton1.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton1.UnSelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton1.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(this.StateToggleButton1_OnClick);
            // 
            // stateToggleButton3
            // 
            resources.ApplyResources(this.stateToggleButton3, "stateToggleButton3");
            this.stateToggleButton3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton3.Name = "stateToggleButton3";
            this.stateToggleButton3.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            this.stateToggleButton3.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton3.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.UNSELECTED;
            this.stateToggleButton3.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton3.UnSelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton3.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(this.StateToggleButton3_OnClick);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = Properties.Resources.L015;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // pictureBoxLayout
            // 
            resources.ApplyResources(this.pictureBoxLayout, "pictureBoxLayout");
            this.pictureBoxLayout.Name = "pictureBoxLayout";
            this.pictureBoxLayout.TabStop = false;
            // 
            // toolTip
            // 
            this.toolTip.OwnerDraw = true;
            // 
            // L015AvatarStatus
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "L015AvatarStatus";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            resources.ApplyResources(this, "$this");
            this.tableLayoutPanel.ResumeLayout(false);
            this.panelContainer.ResumeLayout(false);
            this.panelContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox19)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox20)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMotorStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deviceStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLayout)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Panel panelContainer;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox gate16;
        private System.Windows.Forms.PictureBox gate12;
        private System.Windows.Forms.PictureBox gate8;
        private System.Windows.Forms.PictureBox gate4;
        private System.Windows.Forms.PictureBox gate15;
        private System.Windows.Forms.PictureBox gate11;
        private System.Windows.Forms.PictureBox gate7;
        private System.Windows.Forms.PictureBox gate3;
        private System.Windows.Forms.PictureBox gate6;
        private System.Windows.Forms.PictureBox gate2;
        private System.Windows.Forms.PictureBox gate5;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton6;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton8;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton4;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton2;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.PictureBox deviceStatus;
        private System.Windows.Forms.PictureBox gate1;
        private System.Windows.Forms.Label device1Status2;
        private System.Windows.Forms.Label device1Status1;
        private System.Windows.Forms.Label labelDeviceNameTag1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton1;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton3;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBoxLayout;
        private System.Windows.Forms.Label lblMotorStatus2;
        private System.Windows.Forms.Label lblMotorStatus1;
        private System.Windows.Forms.Label lblElecLineStatus2;
        private System.Windows.Forms.Label lblIRMS;
        private System.Windows.Forms.Label lblElecLineStatus1;
        private System.Windows.Forms.PictureBox pbMotorStatus;
        private System.Windows.Forms.Panel pnlMotorOverheat;
        private System.Windows.Forms.Panel pnlMotorThermalCapacity;
        private System.Windows.Forms.Label device4Status2;
        private System.Windows.Forms.Label device4Status1;
        private System.Windows.Forms.Label labelDeviceNameTag4;
        private System.Windows.Forms.Label device3Status2;
        private System.Windows.Forms.Label device3Status1;
        private System.Windows.Forms.Label labelDeviceNameTag3;
        private System.Windows.Forms.Label device2Status2;
        private System.Windows.Forms.Label device2Status1;
        private System.Windows.Forms.Label labelDeviceNameTag2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.PictureBox gate14;
        private System.Windows.Forms.PictureBox gate13;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton7;
        private System.Windows.Forms.PictureBox gate10;
        private System.Windows.Forms.PictureBox gate9;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton5;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.PictureBox pictureBox19;
        private System.Windows.Forms.PictureBox pictureBox20;
        private System.Windows.Forms.Label lblStatusGroup;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label24;
        private GarneVik.src.CustomControls.CustomToolTip toolTip;
        private System.Windows.Forms.Label labelSafeStopStatus;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label lblDeviceFaultStatus;
    }
}
