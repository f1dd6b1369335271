/*
 * Implements a dialog panel for creating or modifying a topology, with OK, Cancel and Help buttons
 * held in an action panel. CreateHMIPresenter must run before BuildLayout, which reads the
 * creation mode, the IsPS3FDT flag and the wizard setting from that presenter, then sets button
 * visibility and the edition mode. Clicks on all three buttons go through OnButtonClick, which
 * validates, applies the topology and then either unloads with a dialog result or hides the panel.
 * Button visibility changes recompute the button arrangement and re-run the centering in OnPaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GUILibrary.Controls.Syncfusion;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.DialogBox;
using GUILibraryInterfaces.UIPresenter;
using GUIDeviceLibrary.TopologyPanel;

namespace HMIDeviceLibrary.TopologyPanel
{
    [ToolboxItem(false)]    
    public class TopologyHMIPanel : PSDialogBoxGeneric, ITopologyPanel
    {
        #region Private fields
        
        /// <summary>
        /// Selects the centering branch in OnPaint; ButtonVisibleChanged rewrites it whenever a
        /// button is shown or hidden.
        /// </summary>
        private DialogBoxStyle dialogBoxStyle = DialogBoxStyle.OkCancelHelp;
        /// <summary>
        /// Gap in pixels placed between neighbouring buttons by OnPaint.
        /// </summary>
        private int spaceInterButtons = 6;

        #endregion

        #region Protected & Public fields
                
        protected const string panelId = "CreateTopologyDialog";
        
        public Panel panelTopologyActions;
        protected PSButton psButtonHelp;
        protected PSButton psButtonCancel;
        protected PSButton psButtonOK;
        
        public const string TOPOLOGY_SETTINGS_CATEGORY_NAME = "ToplogySettings";

        /// <summary>
        /// Presenter property that carries wizard button presses; BuildLayout also reads the same
        /// property and parses it as a boolean.
        /// </summary>
        protected const string WIZARD_BUTTON_PRESSED_EVENT = "ButtonPressed";
        protected const string WIZARD_BUTTON_OK = "OK";
        
        /// <summary>
        /// Backing field for EditionMode; only assignment through the property runs
        /// ApplyTopologyMode.
        /// </summary>
        protected GUIDeviceLibrary.TopologyPanel.TopologyControl.TopologyEditionMode currentTopologyMode = GUIDeviceLibrary.TopologyPanel.TopologyControl.TopologyEditionMode.Creation;
        protected bool creationModeActivated;
        /// <summary>
        /// Set only in BuildLayout; together with isPS3FDT it decides whether the action panel is
        /// hidden in creation mode.
        /// </summary>
        protected bool useWizards = false;

        protected TopologyHMIPresenter topologyHMIPresenter;
        private bool isPS3FDT = false;

        #endregion

        #region Constructors

        public TopologyHMIPanel(): base()
        {
            InitializeComponent();

            dialogBoxStyle = DialogBoxStyle.OkCancelHelp;

            // These handlers let the visibility changes made in BuildLayout recompute
            // dialogBoxStyle and re-position the buttons.
            psButtonOK.VisibleChanged += new EventHandler(ButtonVisibleChanged);
            psButtonCancel.VisibleChanged += new EventHandler(ButtonVisibleChanged);
            psButtonHelp.VisibleChanged += new EventHandler(ButtonVisibleChanged);
            panelTopologyActions.Paint += new PaintEventHandler(panelTopologyActions_Paint);
        }

        private void panelTopologyActions_Paint(object sender, PaintEventArgs e)
		{
			// Draws a one-pixel etched line at y = 5 across the panel, using the dialog's width.
			ControlPaint.DrawBorder3D(e.Graphics, 0, 5, this.Width, 1, Border3DStyle.Etched, Border3DSide.Top);
		}
        #endregion

        #region IHMIPanel Members
            
        public override HMIPresenter CreateHMIPresenter(string id)
        {
            // The presenter is created once; later calls return the same instance and ignore their
            // id argument.
            if (topologyHMIPresenter == null)
            {
                topologyHMIPresenter = new TopologyHMIPresenter(id, this);
            }
            return topologyHMIPresenter;
        }

        public override void BuildLayout(string context)
        {    
            this.BringToFront();

			// Retrieving the mode presentation
            creationModeActivated = topologyHMIPresenter.CreationModeActivated();
            // These flags, and useWizards below, must be set before EditionMode is assigned,
            // because its setter calls ApplyTopologyMode, which reads them.
            isPS3FDT = topologyHMIPresenter.IsPS3FDT();

            string tmp = this.GetPresenterPropertyValue(WIZARD_BUTTON_PRESSED_EVENT);
            bool parsedUseWizards;
            // A missing or non-boolean value leaves useWizards at its previous value, false at
            // first.
            if (tmp != null && Boolean.TryParse(tmp, out parsedUseWizards))
            {
                useWizards = parsedUseWizards;
            }

            // Buttons are hidden only when both flags hold; for example, isPS3FDT true with
            // creation mode false keeps all three visible.
            psButtonCancel.Visible = !isPS3FDT || !creationModeActivated;
            psButtonHelp.Visible = !isPS3FDT || !creationModeActivated;
            psButtonOK.Visible = !isPS3FDT || !creationModeActivated;
            
            // Assigning through the property also applies panel visibility and border style.
            this.EditionMode = creationModeActivated ?
                    GUIDeviceLibrary.TopologyPanel.TopologyControl.TopologyEditionMode.Creation :
                    GUIDeviceLibrary.TopologyPanel.TopologyControl.TopologyEditionMode.Modification;
            
        }

        public override void SetPropertyValue(string propertyName, object propertyValue)
        {
            // The value is cast to bool, so a non-boolean value here throws; the property is
            // forwarded to the base in every case.
            if (propertyName == "EDITING_MODE")
            {
                psButtonCancel.Enabled = (bool)propertyValue;
                psButtonHelp.Enabled = (bool)propertyValue;
                psButtonOK.Enabled = (bool)propertyValue;
            }

            base.SetPropertyValue(propertyName, propertyValue);
        }

        #endregion

        public void ApplyTopology(object sender)
        {
        	// The ClickingButtonOK hook runs before the presenter applies the topology.
        	this.Cursor = Cursors.WaitCursor;
            this.ClickingButtonOK();

            topologyHMIPresenter.ApplyTopology();
            this.Cursor = Cursors.Default;
        }

        public void SetOKButtonState(bool state)
        {
            // Calls from other threads are queued to the UI thread with BeginInvoke, so the state
            // is applied after this method returns.
            if(this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(delegate { this.SetOKButtonState(state); }));
                return;
            }

            this.psButtonOK.Enabled = state;
        }

        public virtual event TopologyDataChangedDelegate TopologyDataChanged;

        public override void OnPresenterPropertyChanged(string propertyName, string propertyValue)
        {
            // A wizard OK applies the topology and unloads with an Ok result without calling
            // ValidateDialog; other button values are ignored and other property names go to the
            // base.
            if (propertyName == WIZARD_BUTTON_PRESSED_EVENT)
            {
                switch (propertyValue.ToString())
                {
                    case WIZARD_BUTTON_OK:
                        ApplyTopology(null);
                        OnButtonOKClick();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                base.SetPropertyValue(propertyName, propertyValue);
            }
        }

        #region Private & Protected Methods


        #region Internal Method

        /// <summary>
        /// When the button OnClick action is executed,request to unload is launched 
        /// and the context (OK/CANCEL)  is notified to WorkSpace
        /// </summary>
        /// <param name="sender">button object </param>
        private void OnButtonClick(object sender, EventArgs e)
        {
            // True after a validated OK or a Cancel; it gates unloading and hiding, so a failed
            // validation leaves the dialog open.
            bool OkbuttonClicked = false;
            if (sender is PSButton)
            {
                // Buttons are told apart by the Tag strings "OK", "Cancel" and "Help" set in
                // InitializeComponent.
                string buttonTag = ((PSButton)sender).Tag.ToString();
                if (buttonTag == this.psButtonOK.Tag.ToString())
                {
                    if (ValidateDialog())
                    {
                        OkbuttonClicked = true;
                        ApplyTopology(null);
                    }
                }
                else if (buttonTag == psButtonCancel.Tag.ToString())
                {
                    OkbuttonClicked = true;
                    ClickingButtonCancel();
                }
                else if (buttonTag == psButtonHelp.Tag.ToString())
                {
                    OnButtonHelpClick();
                }

                // Inside a container the panel unloads itself and stores a result; otherwise it
                // publishes the pressed button and hides itself.
                if (PanelContainerOwner != null)
                {
                    if (buttonTag == psButtonOK.Tag.ToString())
                    {
                        if (OkbuttonClicked)
                        {
                            OnButtonOKClick();
                        }
                    }
                    if (buttonTag == psButtonHelp.Tag.ToString())
                    {
                        OnButtonHelpClick();
                    }
                    if (buttonTag == psButtonCancel.Tag.ToString())
                    {
                        if (OkbuttonClicked)
                        {
                            OnButtonCancelClick();
                        }
                    }
                }
                else // if panel doesn't belong a container, then hide it.
                {
                    // Published for every button, including Help and an OK that failed validation.
                    this.UpdatePropertyValue("LastSelectedButton", buttonTag);

                    if ((buttonTag == psButtonOK.Tag.ToString() || buttonTag == psButtonCancel.Tag.ToString()) && OkbuttonClicked)
                    {
						this.Visible = false;
                    }
                }
            }
        }

        #endregion

        #region Protected Methods


        /// <summary>
        ///  Treat the click on the Button OK
        /// </summary>
        private void OnButtonOKClick()
        {
            RequestToUnload(); //unload device dialog box   
            // The result is stored as a one-element array in the first slot of Result.
            Result[0] = new object[] { DialogBoxResult.Ok };
        }
        /// <summary>
        /// Method: clicking button Ok action
        /// </summary>
        protected virtual void ClickingButtonOK()
        {

        }

        /// <summary>
        /// Treat the click on the Button Cancel
        /// </summary>
        private void OnButtonCancelClick()
        {
            RequestToUnload();  //unload device dialog box
            Result[0] = new object[] { DialogBoxResult.Cancel };
        }
        /// <summary>
        /// Method: OnButtonCancelClick action
        /// </summary>
        protected virtual void ClickingButtonCancel()
        {
        }

        protected virtual void OnButtonHelpClick()
        {

        }


        #endregion

        #region Global Parameters
        
        [Browsable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Category(TOPOLOGY_SETTINGS_CATEGORY_NAME)]
        public GUIDeviceLibrary.TopologyPanel.TopologyControl.TopologyEditionMode EditionMode
        {
            get
            {
                return currentTopologyMode;
            }

            set
            {
                this.currentTopologyMode = value;
                this.ApplyTopologyMode();
            }
        }

        protected virtual void ApplyTopologyMode()
        {
            // The action panel is hidden only in PS3FDT creation mode with wizards in use; in
            // every other combination it is shown.
            if ((currentTopologyMode == GUIDeviceLibrary.TopologyPanel.TopologyControl.TopologyEditionMode.Modification) || (!isPS3FDT) || (!useWizards))
            {
                panelTopologyActions.Visible = true;
            }
            else if (useWizards)
            {
                panelTopologyActions.Visible = false;
            }

            // Only non-PS3FDT creation mode gets a 3D border.
            if (!isPS3FDT && (currentTopologyMode == GUIDeviceLibrary.TopologyPanel.TopologyControl.TopologyEditionMode.Creation))
            {
                BorderStyle = BorderStyle.Fixed3D;
            }
            else
            {
                BorderStyle = BorderStyle.None;
            }
        }

        #endregion

        /// <summary>
        /// Builds the three buttons inside the action panel; their positions and texts come from
        /// resources, and all three share OnButtonClick.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TopologyHMIPanel));
			this.panelTopologyActions = new System.Windows.Forms.Panel();
			this.psButtonHelp = new GUILibrary.Controls.Syncfusion.PSButton();
			this.psButtonCancel = new GUILibrary.Controls.Syncfusion.PSButton();
			this.psButtonOK = new GUILibrary.Controls.Syncfusion.PSButton();
			this.panelTopologyActions.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTopologyActions
			// 
			this.panelTopologyActions.Controls.Add(this.psButtonHelp);
			this.panelTopologyActions.Controls.Add(this.psButtonCancel);
			this.panelTopologyActions.Controls.Add(this.psButtonOK);
			resources.ApplyResources(this.panelTopologyActions, "panelTopologyActions");
			this.panelTopologyActions.Name = "panelTopologyActions";
			// 
			// psButtonHelp
			// 
			this.psButtonHelp.Appearance = global::Syncfusion.Windows.Forms.ButtonAppearance.Office2007;
			this.psButtonHelp.EVTClick.ActionType = GUILibraryInterfaces.Common.ActionType.Warning;
			this.psButtonHelp.EVTClick.SynchronousServiceId = "";
			resources.ApplyResources(this.psButtonHelp, "psButtonHelp");
			this.psButtonHelp.Name = "psButtonHelp";
			this.psButtonHelp.PSBitmap.AttributeName = "";
			this.psButtonHelp.PSBitmap.AttributeType = "";
			this.psButtonHelp.PSBitmap.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			this.psButtonHelp.PSEnabled.AttributeName = "";
			this.psButtonHelp.PSEnabled.AttributeType = "";
			this.psButtonHelp.PSEnabled.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			this.psButtonHelp.PSLabel.AttributeName = "";
			this.psButtonHelp.PSLabel.AttributeType = "";
			this.psButtonHelp.PSLabel.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			this.psButtonHelp.PSToolTip.AttributeName = "";
			this.psButtonHelp.PSToolTip.AttributeType = "";
			this.psButtonHelp.PSToolTip.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			this.psButtonHelp.PSVisible.AttributeName = "";
			this.psButtonHelp.PSVisible.AttributeType = "";
			this.psButtonHelp.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			this.psButtonHelp.Tag = "Help";
			this.psButtonHelp.UseVisualStyle = false;
			this.psButtonHelp.Click += new System.EventHandler(this.OnButtonClick);
			// 
			// psButtonCancel
			// 
			this.psButtonCancel.Appearance = global::Syncfusion.Windows.Forms.ButtonAppearance.Office2007;
			this.psButtonCancel.EVTClick.ActionType = GUILibraryInterfaces.Common.ActionType.Warning;
			this.psButtonCancel.EVTClick.SynchronousServiceId = "";
			resources.ApplyResources(this.psButtonCancel, "psButtonCancel");
			this.psButtonCancel.Name = "psButtonCancel";
			this.psButtonCancel.PSBitmap.AttributeName = "";
			this.psButtonCancel.PSBitmap.AttributeType = "";
			this.psButtonCancel.PSBitmap.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			this.psButtonCancel.PSEnabled.AttributeName = "";
			this.psButtonCancel.PSEnabled.AttributeType = "";
			this.psButtonCancel.PSEnabled.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			this.psButtonCancel.PSLabel.AttributeName = "";
			this.psButtonCancel.PSLabel.AttributeType = "";
			this.psButtonCancel.PSLabel.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			this.psButtonCancel.PSToolTip.AttributeName = "";
			this.psButtonCancel.PSToolTip.AttributeType = "";
			this.psButtonCancel.PSToolTip.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			this.psButtonCancel.PSVisible.AttributeName = "";
			this.psButtonCancel.PSVisible.AttributeType = "";
			this.psButtonCancel.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			this.psButtonCancel.Tag = "Cancel";
			this.psButtonCancel.UseVisualStyle = false;
			this.psButtonCancel.Click += new System.EventHandler(this.OnButtonClick);
			// 
			// psButtonOK
			// 
			this.psButtonOK.Appearance = global::Syncfusion.Windows.Forms.ButtonAppearance.Office2007;
			this.psButtonOK.ComboEditBackColor = System.Drawing.Color.White;
			this.psButtonOK.EVTClick.ActionType = GUILibraryInterfaces.Common.ActionType.Warning;
			this.psButtonOK.EVTClick.SynchronousServiceId = "";
			resources.ApplyResources(this.psButtonOK, "psButtonOK");
			this.psButtonOK.Name = "psButtonOK";
			this.psButtonOK.PSBitmap.AttributeName = "";
			this.psButtonOK.PSBitmap.AttributeType = "";
			this.psButtonOK.PSBitmap.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			this.psButtonOK.PSEnabled.AttributeName = "";
			this.psButtonOK.PSEnabled.AttributeType = "";
			this.psButtonOK.PSEnabled.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			this.psButtonOK.PSLabel.AttributeName = "";
			this.psButtonOK.PSLabel.AttributeType = "";
			this.psButtonOK.PSLabel.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			this.psButtonOK.PSToolTip.AttributeName = "";
			this.psButtonOK.PSToolTip.AttributeType = "";
			this.psButtonOK.PSToolTip.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			this.psButtonOK.PSVisible.AttributeName = "";
			this.psButtonOK.PSVisible.AttributeType = "";
			this.psButtonOK.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			this.psButtonOK.Tag = "OK";
			this.psButtonOK.UseVisualStyle = false;
			this.psButtonOK.Click += new System.EventHandler(this.OnButtonClick);
			// 
			// TopologyHMIPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelTopologyActions);
			this.Name = "TopologyHMIPanel";
			this.PSBackColor.AttributeName = "";
			this.PSBackColor.AttributeType = "";
			this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			this.PSVisible.AttributeName = "";
			this.PSVisible.AttributeType = "";
			this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			this.PSWidgetIdentifer.AttributeName = "";
			this.PSWidgetIdentifer.AttributeType = "";
			this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			this.panelTopologyActions.ResumeLayout(false);
			this.ResumeLayout(false);

        }
        
        /// <summary>
        /// Also serves as the button layout routine: ButtonVisibleChanged calls it with null, so
        /// base painting is skipped and only positions are recomputed.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (e != null)
                base.OnPaint(e);

            // Every button shares the OK button's vertical position.
            psButtonHelp.Top = psButtonCancel.Top = psButtonOK.Top;

            switch (dialogBoxStyle)
            {
                case DialogBoxStyle.Ok:
                    psButtonOK.Left = (this.Width - psButtonOK.Width) / 2;
                    break;
                case DialogBoxStyle.OkCancel:
                    psButtonOK.Left = (this.Width - (psButtonOK.Width + psButtonCancel.Width)) / 2;
                    psButtonCancel.Left = psButtonOK.Right + spaceInterButtons;
                    psButtonCancel.Top = psButtonOK.Top;
                    break;
                case DialogBoxStyle.OkCancelHelp:
                    // With a width of 300 and three 75-pixel buttons, OK goes to (300 - 225 + 6) /
                    // 2 = 40, Cancel to 40 + 75 + 6 = 121 and Help to 121 + 75 + 6 = 202.
                    psButtonOK.Left = (this.Width - (psButtonOK.Width + psButtonCancel.Width + psButtonHelp.Width)+ spaceInterButtons) / 2;
                    psButtonCancel.Left = psButtonOK.Right + spaceInterButtons;
                    psButtonHelp.Left = psButtonCancel.Right + spaceInterButtons;
                    psButtonCancel.Top = psButtonHelp.Top = psButtonOK.Top;
                    break;
                case DialogBoxStyle.OkHelp:
                    psButtonOK.Left = (this.Width - (psButtonOK.Width + psButtonHelp.Width)) / 2;
                    psButtonHelp.Left = psButtonOK.Right + spaceInterButtons;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Later checks override earlier ones, so the combination with the most visible buttons
        /// wins. For example, OK and Cancel visible with Help hidden gives OkCancel. If OK is
        /// hidden, no branch matches and the previous style stays.
        /// </summary>
        private void ButtonVisibleChanged(object sender, EventArgs e)
        {
            if (psButtonOK.Visible)
                dialogBoxStyle = DialogBoxStyle.Ok;
            if (psButtonOK.Visible && psButtonHelp.Visible)
                dialogBoxStyle = DialogBoxStyle.OkHelp;
            if (psButtonOK.Visible && psButtonCancel.Visible)
                dialogBoxStyle = DialogBoxStyle.OkCancel;
            if (psButtonOK.Visible && psButtonCancel.Visible && psButtonHelp.Visible)
                dialogBoxStyle = DialogBoxStyle.OkCancelHelp;

            this.OnPaint(null);
        }
        #endregion
    }
}
