using System;
using System.Windows.Forms;
using System.Drawing;

using UIMessagesLibrary;
using Common = GUILibraryInterfaces.Common;
using DialogBox = GUILibraryInterfaces.DialogBox;
using PropertiesModel = GUILibraryInterfaces.Common.PropertyModel;
using RENLAVO.SysDev.Architecture;
using ArchitectureLayer;
using ParametersManager;
using PM = ParametersManager.Architecture;
using Valorizations = ParametersManager.Valorizations;
using GUIDeviceLibrary.TopologyPanel.TopologyControl;
using GUILibrary.Controls.Syncfusion;

namespace GUIDeviceLibrary.TopologyPanel
{
    /// <summary>
    /// Topology Panel
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    public partial class TopologyPanel : DialogBox.PSDialogBoxGeneric, ITopologyPanel
    {
        private int spaceInterButtons = 6;
        private DialogBox.DialogBoxStyle dialogBoxStyle = DialogBox.DialogBoxStyle.textOkCancelHelp;

        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        #region Properties

        private const string TOPOLOGY_OK_BUTTON_STATE_VALUE_ATT_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Topology_OK_Button_State|ATB#value";
        private PM.ParametersManagerBrick envPM = null;
        private Valorizations.Attributes.IAttribute topology_OK_Button_State_ValueAtt = null;
        private string extraDataPM = "";

        public const string TOPOLOGY_SETTINGS_CATEGORY_NAME = "ToplogySettings";
        protected const string WIZARD_BUTTON_PRESSED_EVENT = "ButtonPressed";
        protected const string WIZARD_BUTTON_OK = "OK";

        protected PM.IParametersManagerPort topologyPM = null;

        protected TopologyEditionMode currentTopologyMode = TopologyEditionMode.Creation;

        protected ISystemDevice systemDevice = null;

        protected bool creationModeActivated = false;

        protected bool useWizards = false;

        #endregion //Properties

        /// <summary>
        /// Constructor of the Topology Panel
        /// </summary>
        public TopologyPanel()
        {

            // This call is required by the Windows Form Designer.
            InitializeComponent();

            this.dialogBoxStyle = DialogBox.DialogBoxStyle.textOkCancelHelp;

            psButtonOK.VisibleChanged += new EventHandler(ButtonVisibleChanged);
            psButtonCancel.VisibleChanged += new EventHandler(ButtonVisibleChanged);
            psButtonHelp.VisibleChanged += new EventHandler(ButtonVisibleChanged);
            this.panelTopologyActions.Paint += new PaintEventHandler(panelTopologyActions_Paint);
        }

        void Topology_OK_Button_State_ValueChanged(object sender, Valorizations.Attributes.IAttribute attribute)
        {
            Valorizations.Attributes.BooleanAttribute valAttribut = (Valorizations.Attributes.BooleanAttribute)attribute;
            SetOKButtonState(topology_OK_Button_State_ValueAtt.AsBoolean());
        }

        void panelTopologyActions_Paint(object sender, PaintEventArgs e)
        {
            ControlPaint.DrawBorder3D(e.Graphics, 0, 5, Width, 1, Border3DStyle.Etched, Border3DSide.Top);
        }

        public PM.IParametersManagerPort TopologyPM
        {
            get { return this.topologyPM; }
        }

        #region DialogBox operations

        /// <summary>
        /// This method is called by the model when the Topology Panel is added to the ContainerControl.
        /// </summary>
        /// <see cref="DialogBox.IDialogBoxElement.BuildLayout"/>
        public override void BuildLayout(string context)
        {
            this.BringToFront();

            if (this.systemDevice == null)
            {
                this.systemDevice = (ISystemDevice)this.GetPropertyValue("SYSTEM_DEVICE");

                this.creationModeActivated = ((string)this.GetPropertyValue("MODE")) == "Create";
                this.topologyPM = (ParametersManager.Architecture.IParametersManagerPort)this.GetPropertyValue("TOPOLOGY_PM");

                string useWizardsString = GetPresenterPropertyValue(WIZARD_BUTTON_PRESSED_EVENT);
                bool parsedUseWizards;
                if (useWizardsString != null && Boolean.TryParse(useWizardsString, out parsedUseWizards))
                {
                    this.useWizards = parsedUseWizards;
                }
            }

            this.psButtonCancel.Visible = !systemDevice.IsPS3FDT() || !this.creationModeActivated;
            this.psButtonHelp.Visible = !systemDevice.IsPS3FDT() || !this.creationModeActivated;
            this.psButtonOK.Visible = !systemDevice.IsPS3FDT() || !this.creationModeActivated;
            EditionMode = this.creationModeActivated ? TopologyEditionMode.Creation : TopologyEditionMode.Modification;

            systemDevice.PrepareForEditTopology(this.creationModeActivated);

            this.extraDataPM = this.kernel.DomainId + "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel";
            envPM = this.kernel.ElementsProvider.GetElement<PM.ParametersManagerBrick>(this.extraDataPM);

            if (envPM != null)
            {
                this.topology_OK_Button_State_ValueAtt = (Valorizations.Attributes.IAttribute)envPM.GetElement(TOPOLOGY_OK_BUTTON_STATE_VALUE_ATT_PATH);
                if (topology_OK_Button_State_ValueAtt != null)
                {
                    topology_OK_Button_State_ValueAtt.ValueChanged += Topology_OK_Button_State_ValueChanged;
                    SetOKButtonState(topology_OK_Button_State_ValueAtt.AsBoolean());
                }
            }


        }

        /// <summary>
        /// This method is called by the model when the Topology Panel is removed from the ContainerControl.
        /// </summary>
        /// <see cref="DialogBox.IDialogBoxElement.DestroyLayout"/>
        public override void DestroyLayout()
        {
            base.DestroyLayout();
            if (topology_OK_Button_State_ValueAtt != null)
            {
                topology_OK_Button_State_ValueAtt.ValueChanged -= Topology_OK_Button_State_ValueChanged;
            }
            this.topologyPM = null;
            this.systemDevice = null;
        }

        /// <summary>
        /// This method is called by the DialogPresenter to set the value of the property (action performed of the Widget). 
        /// </summary>
        /// <param name="propertyName">The name of the Widget's property.</param>
        /// <param name="propertyValue">The value of the Widget's property.</param>
        /// <seealso cref="GUILibraryInterfaces.DialogBox.IDialogBoxElement.SetPropertyValue"/>

        public override void SetPropertyValue(string propertyName, object propertyValue)
        {

            if (propertyName == "EDITING_MODE")
            {
                psButtonCancel.Enabled = (bool)propertyValue;
                psButtonHelp.Enabled = (bool)propertyValue;
                psButtonOK.Enabled = (bool)propertyValue;
            }
            base.SetPropertyValue(propertyName, propertyValue);
        }

        #endregion //DialogBox operations

        #region ITopologyPanel members

        /// <summary>
        /// Launches topology application
        /// </summary>
        /// <param name="sender">Not used</param>
        public void ApplyTopology(object sender)
        {
            this.Cursor = Cursors.WaitCursor;
            ClickingButtonOK();
            systemDevice.ApplyTopology(creationModeActivated);
			this.Cursor = Cursors.Default;
        }
        /// <summary>
        /// Sets the enabled state of the OK button
        /// </summary>
        public void SetOKButtonState(bool state)
        {
            this.psButtonOK.Enabled = state;
        }
        /// <summary>
        /// Raised when the topology data changed
        /// </summary>
        public virtual event TopologyDataChangedDelegate TopologyDataChanged;

        #endregion//Public methods

        #region Private methods

        /// <summary>
        /// This method is called by the presenter when a presenter property value is changed.
        /// This method is overloaded in order to provide particular behwaviors linked to the expected properties
        /// </summary>
        /// <param name="propertyName">name of the property that has changed</param>
        /// <param name="propertyValue">value of the property that has changed</param>
        public override void OnPresenterPropertyChanged(string propertyName, string propertyValue)
        {
            if (propertyName == WIZARD_BUTTON_PRESSED_EVENT)
            {
                if (propertyValue != null && propertyValue == WIZARD_BUTTON_OK)
                {
                    ApplyTopology(null);
                    OnButtonOKClick();
                }
            }
            else
            {
                base.SetPropertyValue(propertyName, propertyValue);
            }
        }

        /// <summary>
        /// Fired when a button is pressed
        /// </summary>
        /// <param name="sender">Pressed button</param>
        /// <param name="e">OnButtonClick</param>
        private void OnButtonClick(object sender, System.EventArgs e)
        {
            if (sender is PSButton)
            {
                string buttonTag = ((PSButton)sender).Tag.ToString();

                // Takes the corresponding action
                if (buttonTag == psButtonOK.Tag.ToString())
                {
                    ApplyTopology(null);
                }
                else if (buttonTag == psButtonCancel.Tag.ToString())
                {
                    ClickingButtonCancel();
                }
                else if (buttonTag == psButtonHelp.Tag.ToString())
                {
                    OnButtonHelpClick();
                }

                // Informs the caller of the OK or Cancel action
                // If the presenter is not defined than the result must be set directly
                if (PanelContainerOwner != null)
                {
                    if (buttonTag == psButtonOK.Tag.ToString())
                    {
                        OnButtonOKClick();
                    }
                    else if (buttonTag == psButtonHelp.Tag.ToString())
                    {
                        OnButtonHelpClick();
                    }
                    else if (buttonTag == psButtonCancel.Tag.ToString())
                    {
                        OnButtonCancelClick();
                    }
                }
                else
                {
                    UpdatePropertyValue("LastSelectedButton", buttonTag);
                    if (buttonTag == psButtonOK.Tag.ToString() || buttonTag == psButtonCancel.Tag.ToString())
                    {
                        this.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Fired when the OK button is pressed
        /// </summary>
        private void OnButtonOKClick()
        {
            this.RequestToUnload();
            // Filling the Result property value
            this.Result[0] = new object[] { DialogBox.DialogBoxResult.OK };
        }

        protected virtual void ClickingButtonOK()
        {
        }

        /// <summary>
        /// Fired when the Cancel button is pressed
        /// </summary>
        private void OnButtonCancelClick()
        {
            this.RequestToUnload();
            // Filling the Result property value
            this.Result[0] = new object[] { DialogBox.DialogBoxResult.CANCEL };
        }

        protected virtual void ClickingButtonCancel()
        {
        }

        protected virtual void OnButtonHelpClick()
        {

        }

        /// <summary>
        /// Gets or sets the Topology Edition Mode
        /// </summary>
        [System.ComponentModel.Browsable(true), System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible), System.ComponentModel.Category("ToplogySettings")]
        public TopologyEditionMode EditionMode
        {
            get { return this.currentTopologyMode; }

            set
            {
                this.currentTopologyMode = value;
                ApplyTopologyMode();
            }
        }

        protected virtual void ApplyTopologyMode()
        {
            if (this.currentTopologyMode == TopologyEditionMode.Modification || !systemDevice.IsPS3FDT() || !this.useWizards)
            {
                this.panelTopologyActions.Visible = true;
            }
            else if (this.useWizards)
            {
                this.panelTopologyActions.Visible = false;
            }

            if (this.currentTopologyMode == TopologyEditionMode.Creation && !systemDevice.IsPS3FDT())
            {
                this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            }
            else
            {
                this.BorderStyle = BorderStyle.None;
            }
        }

        #endregion //Private methods

        protected override void OnPaint(PaintEventArgs e)
        {
            if (e != null)
            {
                base.OnPaint(e);
            }

            psButtonHelp.Top = psButtonCancel.Top = psButtonOK.Top;

            switch (this.dialogBoxStyle)
            {
                case DialogBox.DialogBoxStyle.textOk:
                    psButtonOK.Left = (this.Width - psButtonOK.Width) / 2;
                    break;

                case DialogBox.DialogBoxStyle.textOkHelp:
                    psButtonOK.Left = (this.Width - (psButtonOK.Width + psButtonHelp.Width)) / 2;
                    psButtonHelp.Left = psButtonOK.Right + spaceInterButtons;
                    break;

                case DialogBox.DialogBoxStyle.textOkCancelHelp:
                    psButtonOK.Left = (this.Width - (psButtonOK.Width + psButtonCancel.Width + psButtonHelp.Width + spaceInterButtons)) / 2;
                    psButtonCancel.Left = psButtonOK.Right + spaceInterButtons;
                    psButtonHelp.Left = psButtonCancel.Right + spaceInterButtons;

                    psButtonCancel.Top = psButtonHelp.Top = psButtonOK.Top;
                    break;

                case DialogBox.DialogBoxStyle.textOkCancel:
                    psButtonOK.Left = (this.Width - (psButtonOK.Width + psButtonCancel.Width)) / 2;
                    psButtonCancel.Left = psButtonOK.Right + spaceInterButtons;
                    psButtonCancel.Top = psButtonOK.Top;

                    break;


            }


        }

        void ButtonVisibleChanged(object sender, System.EventArgs e)
        {
            if (this.psButtonOK.Visible == true)
            {
                this.dialogBoxStyle = DialogBox.DialogBoxStyle.textOk;
            }
            if (this.psButtonOK.Visible == true && this.psButtonHelp.Visible == true)
            {
                this.dialogBoxStyle = DialogBox.DialogBoxStyle.textOkHelp;
            }
            if (this.psButtonOK.Visible == true && this.psButtonCancel.Visible == true)
            {
                this.dialogBoxStyle = DialogBox.DialogBoxStyle.textOkCancel;
            }
            if (this.psButtonOK.Visible == true && this.psButtonCancel.Visible == true && this.psButtonHelp.Visible == true)
            {
                this.dialogBoxStyle = DialogBox.DialogBoxStyle.textOkCancelHelp;
            }

            this.OnPaint(null);
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public new static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((TopologyPanel.resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GUIDeviceLibrary.src.TopologyPanel.TopologyPanel", typeof(TopologyPanel).Assembly);
                    TopologyPanel.resourceMan = temp;
                }
                return TopologyPanel.resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public new static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return TopologyPanel.resourceCulture;
            }
            set
            {
                TopologyPanel.resourceCulture = value;
            }
        }

        public static global::System.Windows.Forms.DockStyle panelTopologyActions_Dock
        {
            get
            {
                return ((global::System.Windows.Forms.DockStyle)(TopologyPanel.ResourceManager.GetObject("panelTopologyActions.Dock", TopologyPanel.resourceCulture)));
            }
        }

        public static global::System.Drawing.Point panelTopologyActions_Location
        {
            get
            {
                return ((global::System.Drawing.Point)(TopologyPanel.ResourceManager.GetObject("panelTopologyActions.Location", TopologyPanel.resourceCulture)));
            }
        }

        public static global::System.Drawing.Size panelTopologyActions_Size
        {
            get
            {
                return ((global::System.Drawing.Size)(TopologyPanel.ResourceManager.GetObject("panelTopologyActions.Size", TopologyPanel.resourceCulture)));
            }
        }

        public static int panelTopologyActions_TabIndex
        {
            get
            {
                return ((int)(TopologyPanel.ResourceManager.GetObject("panelTopologyActions.TabIndex", TopologyPanel.resourceCulture)));
            }
        }

        public static global::System.Windows.Forms.ImeMode psButtonCancel_ImeMode
        {
            get
            {
                return ((global::System.Windows.Forms.ImeMode)(TopologyPanel.ResourceManager.GetObject("psButtonCancel.ImeMode", TopologyPanel.resourceCulture)));
            }
        }

        public static global::System.Drawing.Point psButtonCancel_Location
        {
            get
            {
                return ((global::System.Drawing.Point)(TopologyPanel.ResourceManager.GetObject("psButtonCancel.Location", TopologyPanel.resourceCulture)));
            }
        }

        public static global::System.Drawing.Size psButtonCancel_Size
        {
            get
            {
                return ((global::System.Drawing.Size)(TopologyPanel.ResourceManager.GetObject("psButtonCancel.Size", TopologyPanel.resourceCulture)));
            }
        }

        public static int psButtonCancel_TabIndex
        {
            get
            {
                return ((int)(TopologyPanel.ResourceManager.GetObject("psButtonCancel.TabIndex", TopologyPanel.resourceCulture)));
            }
        }

        public static string psButtonCancel_Text
        {
            get
            {
                return TopologyPanel.ResourceManager.GetString("psButtonCancel.Text", TopologyPanel.resourceCulture);
            }
        }

        public static global::System.Windows.Forms.ImeMode psButtonHelp_ImeMode
        {
            get
            {
                return ((global::System.Windows.Forms.ImeMode)(TopologyPanel.ResourceManager.GetObject("psButtonHelp.ImeMode", TopologyPanel.resourceCulture)));
            }
        }

        public static global::System.Drawing.Point psButtonHelp_Location
        {
            get
            {
                return ((global::System.Drawing.Point)(TopologyPanel.ResourceManager.GetObject("psButtonHelp.Location", TopologyPanel.resourceCulture)));
            }
        }

        public static global::System.Drawing.Size psButtonHelp_Size
        {
            get
            {
                return ((global::System.Drawing.Size)(TopologyPanel.ResourceManager.GetObject("psButtonHelp.Size", TopologyPanel.resourceCulture)));
            }
        }

        public static int psButtonHelp_TabIndex
        {
            get
            {
                return ((int)(TopologyPanel.ResourceManager.GetObject("psButtonHelp.TabIndex", TopologyPanel.resourceCulture)));
            }
        }

        public static string psButtonHelp_Text
        {
            get
            {
                return TopologyPanel.ResourceManager.GetString("psButtonHelp.Text", TopologyPanel.resourceCulture);
            }
        }

        public static global::System.Windows.Forms.ImeMode psButtonOK_ImeMode
        {
            get
            {
                return ((global::System.Windows.Forms.ImeMode)(TopologyPanel.ResourceManager.GetObject("psButtonOK.ImeMode", TopologyPanel.resourceCulture)));
            }
        }

        public static global::System.Drawing.Point psButtonOK_Location
        {
            get
            {
                return ((global::System.Drawing.Point)(TopologyPanel.ResourceManager.GetObject("psButtonOK.Location", TopologyPanel.resourceCulture)));
            }
        }

        public static global::System.Drawing.Size psButtonOK_Size
        {
            get
            {
                return ((global::System.Drawing.Size)(TopologyPanel.ResourceManager.GetObject("psButtonOK.Size", TopologyPanel.resourceCulture)));
            }
        }

        public static int psButtonOK_TabIndex
        {
            get
            {
                return ((int)(TopologyPanel.ResourceManager.GetObject("psButtonOK.TabIndex", TopologyPanel.resourceCulture)));
            }
        }

        public static string psButtonOK_Text
        {
            get
            {
                return TopologyPanel.ResourceManager.GetString("psButtonOK.Text", TopologyPanel.resourceCulture);
            }
        }
    }
}
