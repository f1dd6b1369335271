/*
 * Builds a device view panel with two pictures, a label, two command buttons and two topology
 * panels that are borrowed from a host and placed into two table layouts. CreateHMIPresenter must
 * run before a button is clicked, because both click handlers forward to the presenter it stores.
 * BuildLayout creates both containers, fetches their content through GetExternalComponents and
 * builds them. DestroyLayout and Unload then tear them down, and Unload releases them under the
 * same host id. SetPropertyValue and the setter methods move work onto the UI thread with
 * BeginInvoke. EDITING_MODE is mapped onto Enabled, and the value is held in _Enabled until the
 * handle exists.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GUILibraryInterfaces.FunctionalPanel;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.UIPresenter;

namespace HMIDeviceLibrary.MyDevice
{
	public class MyDevicePanel : FunctionalPanel
	{
		/// <summary>
		/// Property name that SetPropertyValue turns into the panel's Enabled state; its value is
		/// unboxed with a bool cast, so any other type throws.
		/// </summary>
		private const string _EDITING_MODE = "EDITING_MODE";

        /// <summary>
        /// Written into the first container's PSReferencedPanelId before GetReferencedPanel, so
        /// this id selects the external panel that fills it.
        /// </summary>
        private const string _TopologyInformationPanelGuiId =
            "DeviceView.TabsPanel.TopologyPanel.TopologyInformationPanel";

        /// <summary>
        /// Same role for the second container, which goes into tableLayoutPanel1 instead of
        /// tableLayoutPanel.
        /// </summary>
        private const string _TopologyInformationPanelGuiId2 =
            "DeviceView.TabsPanel.TopologyPanel.TopologyInformationPanel2";

        private ReferencedPanelContainer topologyInformationPanel;

        private ReferencedPanelContainer topologyInformationPanel2;

        // Declare the presenter implemented by this panel
        protected MyDevicePresenter presenter;

		// internal var to store enable prop value before the creation of the handle
		private bool? _Enabled;

		// internal variable to control whether BuildLayout has been called or not
		private bool layoutBuilt;

		private System.ComponentModel.IContainer components;
		private GUILibrary.Controls.Syncfusion.PSButton editTopologyButton;
		private System.Windows.Forms.PictureBox deviceBitmap;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
		private GUILibrary.Controls.Syncfusion.PSButton dataVisualizationButton;
		protected GUILibrary.Controls.WindowsForms.PanelEx roundedPanel;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Label lblDTMRange;
		private System.Windows.Forms.PictureBox deviceBitmap2;

		#region Constructor

		public MyDevicePanel()
		{
			InitializeComponent();
		}

		// This method allow to create specific instance of an HMIPresenter
		public override HMIPresenter CreateHMIPresenter(string id)
		{
			// Kept in a field because editTopologyButton_Click and dataVisualizationButton_Click
			// call through it; before this runs it is null.
			presenter = new MyDevicePresenter(id, this);
			return presenter;
		}

		public override void BuildLayout(string context)
		{
			base.BuildLayout(context); // the function in FunctionalPanel class
			try
			{
				// Skips the container setup once a pass has finished, so repeated BuildLayout
				// calls only rerun the base layout.
				if (!layoutBuilt)
				{
					topologyInformationPanel = new ReferencedPanelContainer();

                    topologyInformationPanel2 = new ReferencedPanelContainer();

					// Only the first container is checked, but GetExternalComponents fills both.
					if (!topologyInformationPanel.HasChild())
					{
						this.GetExternalComponents();
					}

					topologyInformationPanel.BuildLayout(string.Empty);

                    topologyInformationPanel2.BuildLayout(string.Empty);
				}
				// Reached only when nothing above threw, so a failed first pass is retried on the
				// next call with new containers.
				layoutBuilt = true;
			}
			catch (Exception ex)
			{
				// Errors are only traced and not rethrown, so the caller cannot tell that the
				// layout is incomplete.
				System.Diagnostics.Trace.WriteLine("Build layout issue-->" + ex.Message);
			}
		}

		#endregion

		#region WinForm events methods
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);

			// if the enabled property of this panel was set before the creation of the handle, then we need to 
			// explicitly call the set method of the enabled property after the handle creation since this operation
			// is delayed until the handle is created.
			// see: http://msdn.microsoft.com/library/en-us/netcomp/html/netcomp_codeensuringpropertychangessucceed.asp
			if (_Enabled != null)
			{
				this.Enabled = (bool)_Enabled;
			}

			// Managed thread id 1 is taken here as the UI thread; any other id only writes a trace
			// line.
			System.Diagnostics.Trace.WriteLineIf(System.Threading.Thread.CurrentThread.ManagedThreadId != 1,
				"UI::PanelContainer:OnHandleCreated()::Handle created on another thread, Name=" + this.Name);
		}
		#endregion

		#region Presenter-View methods

		public override void SetPropertyValue(string propertyName, object propertyValue)
		{
			System.Diagnostics.Trace.WriteLineIf(this.InvokeRequired,
				"UI::MyDevicePanel:SetPropertyValue(): InvokeRequired for propertyName=" + propertyName);
            
            System.Diagnostics.Trace.WriteLineIf(
                    System.Threading.Thread.CurrentThread.ManagedThreadId != 1 || this.IsHandleCreated == false,
                    "UI::MyDevicePanel:SetPropertyValue()::No handle created, propertyName=" + propertyName);

            // The base value is stored only on the owning thread. A cross-thread call posts the
            // whole method back through BeginInvoke, and that rerun makes the base call.
            if (!this.InvokeRequired)
            {
                base.SetPropertyValue(propertyName, propertyValue);
            }

		    if (this.InvokeRequired)
		    {
                this.BeginInvoke(new MethodInvoker(
                    delegate(){ this.SetPropertyValue(propertyName, propertyValue); }));
		    }
            else if (!this.IsHandleCreated)
                {
                    // Before the handle exists a change to Enabled is delayed, so the bool is
                    // stashed for OnHandleCreated to apply. Other properties go only through the
                    // base call.
                    if (propertyName == _EDITING_MODE)
                    {
                        _Enabled = (bool)propertyValue;
                    }
                }
                else
                {
                    if (propertyName == _EDITING_MODE)
                    {
                        this.Enabled = (bool)propertyValue;
                    }
                }
		}
		#endregion

        public override void DestroyLayout()
        {
            // Null checks allow DestroyLayout and Unload to run even if BuildLayout never created
            // the containers.
            if (this.topologyInformationPanel != null)
            {
                this.topologyInformationPanel.DestroyLayout();
            }

            if (this.topologyInformationPanel2 != null)
            {
                this.topologyInformationPanel2.DestroyLayout();
            }

            base.DestroyLayout();
            
        }

        public override void Unload()
        {
            if (this.topologyInformationPanel != null)
            {
                this.topologyInformationPanel.Unload();
            }

            if (this.topologyInformationPanel2 != null)
            {
                this.topologyInformationPanel2.Unload();
            }

            // Runs after both containers are unloaded, so the host reclaims panels that are
            // already shut down.
            this.ReleaseExternalComponents();

            base.Unload();
        }

        private void GetExternalComponents()
        {
            // A missing or empty owner id falls back to "System"; ReleaseExternalComponents
            // derives the id the same way so that release matches acquisition.
            string hostId = this.GetPropertyValue("UI_OWNER_ID_NAME_PROPERTY") as string;

            if (string.IsNullOrEmpty(hostId))
            {
                hostId = "System";
            }

            //Target the right topologyInformationPanel
            this.topologyInformationPanel.PSReferencedPanelId.identifierPanel = _TopologyInformationPanelGuiId;
            this.topologyInformationPanel.Dock = DockStyle.Fill;

            this.GetReferencedPanel(hostId, this.topologyInformationPanel);

            if (this.topologyInformationPanel != null)
            {
                this.topologyInformationPanel.AutoSize = true;
                // Cell column 0, row 0, spanning two columns; with Dock.Fill the panel fills that
                // merged cell.
                this.tableLayoutPanel.Controls.Add(this.topologyInformationPanel, 0, 0);
                this.tableLayoutPanel.SetColumnSpan(this.topologyInformationPanel,2);
            }


            //Target the right topologyInformationPanel
            this.topologyInformationPanel2.PSReferencedPanelId.identifierPanel = _TopologyInformationPanelGuiId2;
            this.topologyInformationPanel2.Dock = DockStyle.Fill;

            this.GetReferencedPanel(hostId, this.topologyInformationPanel2);

            if (this.topologyInformationPanel2 != null)
            {
                this.topologyInformationPanel2.AutoSize = true;
                this.tableLayoutPanel1.Controls.Add(this.topologyInformationPanel2, 0, 0);
                this.tableLayoutPanel1.SetColumnSpan(this.topologyInformationPanel2, 2);
            }
        }

        private void ReleaseExternalComponents()
        {
            string hostId = this.GetPropertyValue("UI_OWNER_ID_NAME_PROPERTY") as string;

            if (string.IsNullOrEmpty(hostId))
            {
                hostId = "System";
            }

			if (this.topologyInformationPanel != null)
			{
				this.ReleaseReferencedPanel(hostId, this.topologyInformationPanel);
			}

            if (this.topologyInformationPanel2 != null)
            {
                this.ReleaseReferencedPanel(hostId, this.topologyInformationPanel2);
            }
        }

		private void editTopologyButton_Click(object sender, EventArgs eventArgs)
		{
			// Throws NullReferenceException if CreateHMIPresenter has not set presenter.
			presenter.ExecuteFunctionId("EditTopologyDialog");
		}
        
		private void dataVisualizationButton_Click(object sender, EventArgs eventArgs)
		{
			presenter.ExecuteService("DataVisualizationService");
		}


 		public void SetDeviceBitmap(string filename)
		{
			// A missing file yields null, which clears the picture rather than failing.
			Image deviceImage = ImageFromFile(filename);

			// The check uses the picture box's own thread. BeginInvoke returns at once, so the
			// image appears only after the UI thread handles the message.
			if (this.deviceBitmap.InvokeRequired)
			{
				deviceBitmap.BeginInvoke((MethodInvoker)delegate
				{ 
					this.deviceBitmap.Image = deviceImage; 
				});
			}
			else
			{
				this.deviceBitmap.Image = deviceImage;
			}
		}

		public void SetDeviceBitmap2(string filename)
		{
			// Same flow as SetDeviceBitmap, aimed at deviceBitmap2.
			Image deviceImage2 = ImageFromFile(filename);

			if (this.deviceBitmap2.InvokeRequired)
			{
				deviceBitmap2.BeginInvoke((MethodInvoker) delegate
				{ 
					this.deviceBitmap2.Image = deviceImage2; 
				});
			}
			else
			{
				this.deviceBitmap2.Image = deviceImage2;
			}
		}

		public void SetLabelText(string text)
		{
			// Same marshalling as the bitmap setters, applied to the label text.
			if (this.lblDTMRange.InvokeRequired)
			{
				lblDTMRange.BeginInvoke((MethodInvoker) delegate
				{ 
					this.lblDTMRange.Text = text; 
				});
			}
			else
			{
				this.lblDTMRange.Text = text;
			}
		}

		private Image ImageFromFile(string filename)
		{
			Image img = null;
			// Returns null for a path that does not exist; Image.FromFile keeps the file locked
			// while the image is alive.
			if (System.IO.File.Exists(filename))
			{
				img = Image.FromFile(filename);
			}
			return img;
		}

		protected override void Dispose(bool disposing)
		{
			// Designer components are released only on an explicit Dispose; on the finalizer path
			// only the base cleanup runs.
			if( disposing )
			{
				if (null != components)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MyDevicePanel));
			this.deviceBitmap = new System.Windows.Forms.PictureBox();
			this.dataVisualizationButton = new GUILibrary.Controls.Syncfusion.PSButton();
			this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.editTopologyButton = new GUILibrary.Controls.Syncfusion.PSButton();
			this.roundedPanel = new GUILibrary.Controls.WindowsForms.PanelEx();
			this.lblDTMRange = new System.Windows.Forms.Label();
			this.deviceBitmap2 = new System.Windows.Forms.PictureBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(this.deviceBitmap)).BeginInit();
			this.roundedPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.deviceBitmap2)).BeginInit();
			this.SuspendLayout();
			this.deviceBitmap.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.deviceBitmap, "deviceBitmap");
			this.deviceBitmap.Name = "deviceBitmap";
			this.deviceBitmap.TabStop = false;
			this.dataVisualizationButton.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2007;
			resources.ApplyResources(this.dataVisualizationButton, "dataVisualizationButton");
			this.dataVisualizationButton.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.dataVisualizationButton.EVTClick.ActionType = GUILibraryInterfaces.Common.ActionType.SynchronousService;
			this.dataVisualizationButton.EVTClick.SynchronousServiceId = "";
			this.dataVisualizationButton.Name = "dataVisualizationButton";
			this.dataVisualizationButton.PSBitmap.AttributeName = "";
			this.dataVisualizationButton.PSBitmap.AttributeType = "";
			this.dataVisualizationButton.PSBitmap.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NO_OPERATION;
			this.dataVisualizationButton.PSEnabled.AttributeName = "{domainId}#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel|MDL#E" +
				"nvironment|CFG#States|CFG#ApplicativeStates|PRM#DataVisualization|ATB#enabled";
			this.dataVisualizationButton.PSEnabled.AttributeType = "";
			this.dataVisualizationButton.PSEnabled.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NO_OPERATION;
			this.dataVisualizationButton.PSLabel.AttributeName = "";
			this.dataVisualizationButton.PSLabel.AttributeType = "";
			this.dataVisualizationButton.PSLabel.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NO_OPERATION;
			this.dataVisualizationButton.PSToolTip.AttributeName = "";
			this.dataVisualizationButton.PSToolTip.AttributeType = "";
			this.dataVisualizationButton.PSToolTip.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NO_OPERATION;
			this.dataVisualizationButton.PSVisible.AttributeName = "{domainId}#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel|MDL#E" +
				"nvironment|CFG#States|CFG#ApplicativeStates|PRM#DataVisualization|ATB#hidden";
			this.dataVisualizationButton.PSVisible.AttributeType = "";
			this.dataVisualizationButton.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.EQUAL;
			this.dataVisualizationButton.UseVisualStyleBackColor = true;
			this.dataVisualizationButton.Click += new System.EventHandler(this.dataVisualizationButton_Click);
			resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			this.editTopologyButton.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2007;
			resources.ApplyResources(this.editTopologyButton, "editTopologyButton");
			this.editTopologyButton.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.editTopologyButton.EVTClick.ActionType = GUILibraryInterfaces.Common.ActionType.SynchronousService;
			this.editTopologyButton.EVTClick.SynchronousServiceId = "";
			this.editTopologyButton.Name = "editTopologyButton";
			this.editTopologyButton.PSBitmap.AttributeName = "";
			this.editTopologyButton.PSBitmap.AttributeType = "";
			this.editTopologyButton.PSBitmap.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NO_OPERATION;
			this.editTopologyButton.PSEnabled.AttributeName = "{domainId}#FunctionModule#FunctionModule.CD.ParameterModel|MDL#SystemFunctions|CFG" +
				"#SystemFunctions|CFG#SystemDeviceFunctions|CFG#EditTopologyDialog|PRM#Status|ATB#enabled";
			this.editTopologyButton.PSEnabled.AttributeType = "";
			this.editTopologyButton.PSEnabled.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NO_OPERATION;
			this.editTopologyButton.PSLabel.AttributeName = "";
			this.editTopologyButton.PSLabel.AttributeType = "";
			this.editTopologyButton.PSLabel.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NO_OPERATION;
			this.editTopologyButton.PSToolTip.AttributeName = "";
			this.editTopologyButton.PSToolTip.AttributeType = "";
			this.editTopologyButton.PSToolTip.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NO_OPERATION;
			this.editTopologyButton.PSVisible.AttributeName = "{domainId}#FunctionModule#FunctionModule.CD.ParameterModel|MDL#SystemFunctions|CFG" +
				"#SystemFunctions|CFG#SystemDeviceFunctions|CFG#EditTopologyDialog|PRM#Status|ATB#hidden";
			this.editTopologyButton.PSVisible.AttributeType = "";
			this.editTopologyButton.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.EQUAL;
			this.editTopologyButton.UseVisualStyleBackColor = true;
			this.editTopologyButton.Click += new System.EventHandler(this.editTopologyButton_Click);
			resources.ApplyResources(this.roundedPanel, "roundedPanel");
			this.roundedPanel.BackColor = System.Drawing.Color.White;
			this.roundedPanel.BorderColor = System.Drawing.Color.White;
			this.roundedPanel.BorderWidth = 3;
			this.roundedPanel.Controls.Add(this.lblDTMRange);
			this.roundedPanel.Controls.Add(this.editTopologyButton);
			this.roundedPanel.Controls.Add(this.deviceBitmap2);
			this.roundedPanel.Controls.Add(this.deviceBitmap);
			this.roundedPanel.Controls.Add(this.dataVisualizationButton);
			this.roundedPanel.Controls.Add(this.tableLayoutPanel1);
			this.roundedPanel.Controls.Add(this.tableLayoutPanel);
			this.roundedPanel.GradientEndColor = System.Drawing.Color.White;
			this.roundedPanel.GradientStartColor = System.Drawing.Color.White;
			this.roundedPanel.Image = null;
			this.roundedPanel.ImageLocation = new System.Drawing.Point(4, 4);
			this.roundedPanel.Name = "roundedPanel";
			resources.ApplyResources(this.lblDTMRange, "lblDTMRange");
			this.lblDTMRange.ForeColor = System.Drawing.Color.DimGray;
			this.lblDTMRange.Name = "lblDTMRange";
			this.deviceBitmap2.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.deviceBitmap2, "deviceBitmap2");
			this.deviceBitmap2.Name = "deviceBitmap2";
			this.deviceBitmap2.TabStop = false;
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.roundedPanel);
			resources.ApplyResources(this, "$this");
			this.MinimumSize = new System.Drawing.Size(105, 40);
			this.Name = "MyDevicePanel";
			this.PSBackColor.AttributeName = "";
			this.PSBackColor.AttributeType = "";
			this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NO_OPERATION;
			this.PSVisible.AttributeName = "";
			this.PSVisible.AttributeType = "";
			this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NO_OPERATION;
			this.PSWidgetIdentifer.AttributeName = "";
			this.PSWidgetIdentifer.AttributeType = "";
			this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NO_OPERATION;
			((System.ComponentModel.ISupportInitialize)(this.deviceBitmap)).EndInit();
			this.roundedPanel.ResumeLayout(false);
			this.roundedPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.deviceBitmap2)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
