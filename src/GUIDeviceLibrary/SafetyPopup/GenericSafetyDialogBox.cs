using System;
using System.Windows.Forms;
using System.Security.Permissions;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.DialogBox;
using RENLAVO.FM.Architecture;
using SafetyMessages;

namespace GUIDeviceLibrary.SafetyPopup
{
    /// <summary>
    /// GenericSafety dialog box class 
    /// </summary>
    public partial class GenericSafetyDialogBox : PSDialogBoxGeneric
    {
        #region Attributes
        protected bool use_ALT_F_AS_OK = false;
        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericSafetyDialogBox"/> class.
        /// Default constructor
        /// </summary>
        public GenericSafetyDialogBox()
        {
            this.InitializeComponent();
            this.InitializeSafetyControl();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericSafetyDialogBox"/> class.
        /// </summary>
        /// <param name="type">Safety type</param>
        /// <param name="title">Safety title</param>
        /// <param name="buttonType">Safety button type</param>
        public GenericSafetyDialogBox(RENLAVO.FM.Architecture.SafetyParams.eSafetyType type, string title, RENLAVO.FM.Architecture.SafetyParams.ePopupButtonType buttonType)
        {
            this.InitializeComponent();
            this.InitializeSafetyControl();
            this.InitializeSafetyPopup(type, title, buttonType);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericSafetyDialogBox"/> class.
        /// </summary>
        /// <param name="safetyParam">Safety parameter</param>
        /// <param name="buttonType">Safety button type</param>
        public GenericSafetyDialogBox(SafetyParameter safetyParam, RENLAVO.FM.Architecture.SafetyParams.ePopupButtonType buttonType)
        {
            this.InitializeComponent();
            this.InitializeSafetyControl();
            this.InitializeSafetyPopup(safetyParam, buttonType);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Initialize safety control
        /// </summary>
        public void InitializeSafetyControl()
        {
            this.safetyPopupControl.Location = new System.Drawing.Point(0, 0);
            this.safetyPopupControl.buttonOk.Click += new EventHandler(OnButtonClicked);
            this.safetyPopupControl.buttonCancel.Click += new EventHandler(OnButtonClicked);
            this.safetyPopupControl.SizeChanged += new EventHandler(OnSizeChanged);

            this.SubscribeToKeyDownEvents(safetyPopupControl);

            this.ShowTitleBar = false;
        }

        /// <summary>
        /// Subscribes to all key down events.
        /// </summary>
        /// <param name="ctrl">The control the ctrl is a child of.</param>
        private void SubscribeToKeyDownEvents(Control ctrl)
        {
            foreach (Control childControl in ctrl.Controls)
            {
                childControl.KeyDown += new KeyEventHandler(safetyPopupControl_Button_KeyDown);
                if (childControl.Controls.Count > 0)
                {
                    SubscribeToKeyDownEvents(childControl);
                }
            }
        }

        /// <summary>
        /// Executed when Safety popup Size changed
        /// </summary>
        /// <param name="sender">object that changed size</param>
        /// <param name="e">event parameter</param>
        private void OnSizeChanged(object sender, EventArgs e)
        {
            this.Size = safetyPopupControl.Size;
        }

        /// <summary>
        /// Initialize safety popup
        /// </summary>
        /// <param name="type">Safety type</param>
        /// <param name="title">Safety title</param>
        /// <param name="buttonType">Safety button type</param>
        private void InitializeSafetyPopup(RENLAVO.FM.Architecture.SafetyParams.eSafetyType type, string title, RENLAVO.FM.Architecture.SafetyParams.ePopupButtonType buttonType)
        {
            if (buttonType == SafetyParams.ePopupButtonType.OKCANCEL_OPTION)
            {
                use_ALT_F_AS_OK = true;
            }
            this.safetyPopupControl.InitializeSafetyPopup(type, title, buttonType);
            this.StatementOfHazard = string.Empty;
            this.StatementOfAvoidance = string.Empty;
            this.StatementOfConsequence = string.Empty;
        }

        /// <summary>
        /// Initialize safety popup
        /// </summary>
        /// <param name="safetyParam">Safety param</param>
        /// <param name="buttonType">Safety button type</param>
        private void InitializeSafetyPopup(SafetyParameter safetyParam, RENLAVO.FM.Architecture.SafetyParams.ePopupButtonType buttonType)
        {
            // set default values
            this.InitializeSafetyPopup(RENLAVO.FM.Architecture.SafetyParams.eSafetyType.DANGER_SAFETY, string.Empty, buttonType);

            if (safetyParam != null)
            {
                this.safetyPopupControl.InitializeSafetyPopup(safetyParam.Category, buttonType);

                this.StatementOfHazard = safetyParam.StatementOfHazard;
                this.StatementOfAvoidance = safetyParam.StatementOfAvoidance;
                this.StatementOfConsequence = safetyParam.Category.StatementOfConsequence;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets the safety popup button type
        /// </summary>
        public SafetyParams.ePopupButtonType ButtonType
        {
            get { return this.safetyPopupControl.ButtonType; }
        }

        /// <summary>
        /// Gets the safety popup safety type
        /// </summary>
        public SafetyParams.eSafetyType SafetyType
        {
            get { return this.safetyPopupControl.SafetyType; }
        }

        /// <summary>
        /// Gets the safety popup safety title
        /// </summary>
        public string SafetyTitle
        {
            get { return this.safetyPopupControl.SafetyTitle; }
        }

        /// <summary>
        /// Gets or sets statement of hazard
        /// </summary>
        public string StatementOfHazard
        {
            get { return this.safetyPopupControl.StatementOfHazard; }
            set { this.safetyPopupControl.StatementOfHazard = value; }
        }

        /// <summary>
        /// Gets or sets statement of avoidance
        /// </summary>
        public string StatementOfAvoidance
        {
            get { return this.safetyPopupControl.StatementOfAvoidance; }
            set { this.safetyPopupControl.StatementOfAvoidance = value; }
        }

        /// <summary>
        /// Gets or sets statement of consequence
        /// </summary>
        public string StatementOfConsequence
        {
            get { return this.safetyPopupControl.StatementOfConsequence; }
            set { this.safetyPopupControl.StatementOfConsequence = value; }
        }

        /// <summary>
        /// Gets or sets statement of user action
        /// </summary>
        public string StatementOfUserAction
        {
            get { return this.safetyPopupControl.StatementOfUserAction; }
            set { this.safetyPopupControl.StatementOfUserAction = value; }
        }
        #endregion

        //Overriding ProcessCmdKey to handle Alt+F
        [SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override bool ProcessCmdKey(ref Message message, Keys keyData)
        {
            bool isAltF = false;
            if (use_ALT_F_AS_OK)
            {
                if ((message.Msg == 256 || message.Msg == 260) && (keyData == (Keys.F | Keys.Alt)))
                {
                    isAltF = true;

                }
            }
            //Pass the key combination to the base class
            bool returnValue = base.ProcessCmdKey(ref message, keyData);
            if (isAltF)
            {
                this.Result[0] = (int)DialogBoxResult.OK;
                this.CloseDialogBox();
            }
            return returnValue;
        }


        private void safetyPopupControl_Button_KeyDown(object sender, KeyEventArgs e)
        {
            if (use_ALT_F_AS_OK)
            {
                if (e.KeyData == (Keys.F | Keys.Alt))
                {
                    this.Result[0] = (int)DialogBoxResult.OK;
                    this.CloseDialogBox();
                }

            }
        }


        /// <summary>
        /// handle button click event
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="eventArguments">event arguments</param>
        protected virtual void OnButtonClicked(object sender, EventArgs eventArguments)
        {
            DialogBoxResult result = DialogBoxResult.CANCEL;
            if (((Button)sender).DialogResult == DialogResult.OK)
            {
                result = DialogBoxResult.OK;
            }

            this.Result[0] = (int)result;
            this.CloseDialogBox();
        }

        /// <summary>
        /// Gets the dialog box size
        /// </summary>
        /// <returns>The size of safety popup control.</returns>
        public System.Drawing.Size GetSize()
        {
            return this.safetyPopupControl.Size;
        }

        /// <summary>
        /// Sets the user data 
        /// </summary>
        /// <param name="userData">a parameter list</param>
        public override void SetUserData(params object[] userData)
        {
            // set also the properties passed from the GUILinker
            if ((userData != null) && (userData.Length == 1) && (userData[0] is RENLAVO.FM.Architecture.SafetyParams))
            {
                RENLAVO.FM.Architecture.SafetyParams safetyParams = (RENLAVO.FM.Architecture.SafetyParams)userData[0];

                this.InitializeSafetyPopup(safetyParams.SafetyType, safetyParams.Title, safetyParams.PopupButtonType);
                this.StatementOfHazard = safetyParams.StatementOfHazard;
                this.StatementOfAvoidance = safetyParams.StatementOfAvoidance;
                this.StatementOfConsequence = safetyParams.StatementOfConsequence;
                this.StatementOfUserAction = safetyParams.StatementOfUserAction;

            }
            if ((userData != null) && (userData.Length == 2) && (userData[0] is SafetyParameter) && (userData[1] is SafetyParams.ePopupButtonType))
            {
                SafetyParameter safetyParameter = (SafetyParameter)userData[0];
                SafetyParams.ePopupButtonType buttonType = (SafetyParams.ePopupButtonType)userData[1];

                this.InitializeSafetyPopup(safetyParameter.Category.Type, safetyParameter.Category.Title, buttonType);
                this.StatementOfHazard = safetyParameter.StatementOfHazard;
                this.StatementOfAvoidance = safetyParameter.StatementOfAvoidance;
                this.StatementOfConsequence = safetyParameter.Category.StatementOfConsequence;
            }

            base.SetUserData(userData);
        }
    }
}
