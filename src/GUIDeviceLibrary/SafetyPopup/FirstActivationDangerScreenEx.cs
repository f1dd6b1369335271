/*
 * Shows a safety warning whose OK button stays disabled until the user ticks the acknowledgement
 * checkbox, then stores the chosen answer in Result[0] and closes. The constructor centres the
 * title controls, wires both buttons to OnButtonClicked and hooks KeyDown on every nested child
 * control. Alt+F closes the box with OK only while use_ALT_F_AS_OK is true, and this class never
 * sets it to true.
 */
using System;
using System.Windows.Forms;
using System.Security.Permissions;
using GUIDeviceLibrary.Properties;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.DialogBox;

namespace GUIDeviceLibrary.SafetyPopup
{
    /// <summary>
    /// first activation danger screen with user acknowledgement
    /// </summary>
    public partial class FirstActivationDangerScreenEx : PSDialogBoxGeneric
    {
        #region Attributes


        protected bool use_ALT_F_AS_OK = false;
        #endregion

        #region Constructor
        /// <summary>
        /// construct 
        /// </summary>
        public FirstActivationDangerScreenEx()
        {
            this.InitializeComponent();
            this.InitializeSafetyControl();
        }
        #endregion

        #region Private methods
        private void InitializeSafetyControl()
        {
            this.buttonOk.Click += OnButtonClicked;
            this.buttonCancel.Click += OnButtonClicked;
            // align title
            int warning_side_align = (pnlWarning.Width - this.pictureBoxExclam.Width - this.labelTitle.Width) / 2;
            pictureBoxExclam.Visible = true;
            // Centres the icon and title as one pair in the panel. For example, with a panel 400
            // wide, an icon 40 wide and a title 200 wide, (400 - 40 - 200) / 2 = 80, so the icon
            // starts at 80 and the title at 120.
            this.pictureBoxExclam.Left = warning_side_align;
            labelTitle.Left = pictureBoxExclam.Right;

            int restrict_side_align = (pnlRestrict.Width - this.labelTitle2.Width) / 2;
            labelTitle2.Left = restrict_side_align;

            cbUserchoice.Visible = true;
            // OK starts disabled, and cbUserchoice_CheckedChanged keeps it matched to the checkbox
            // state.
            this.buttonOk.Enabled = false;

            this.buttonOk.Visible = true;

            // The handler is attached to every child recursively because key presses go to the
            // focused child control, not to the form.
            this.SubscribeToKeyDownEvents(this);

            this.ShowTitleBar = false;
        }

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

        //Overriding ProcessCmdKey to handle Alt+F
        [SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override bool ProcessCmdKey(ref Message message, Keys keyData)
        {
            bool isAltF = false;
            if (use_ALT_F_AS_OK)
            {
                // 256 and 260 are the Win32 key-down and system key-down messages. Alt
                // combinations arrive as system key-down.
                if ((message.Msg == 256 || message.Msg == 260) && (keyData == (Keys.F | Keys.Alt)))
                {
                    isAltF = true;

                }
            }
            //Pass the key combination to the base class
            bool returnValue = base.ProcessCmdKey(ref message, keyData);
            // The base class sees the key first. Its return value is still passed back after the
            // dialog closes.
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
            // Only a button whose DialogResult is OK gives OK. Every other button gives CANCEL,
            // and a sender that is not a Button throws on the cast.
            if (((Button)sender).DialogResult == DialogResult.OK)
            {
                result = DialogBoxResult.OK;
            }

            this.Result[0] = (int)result;
            this.CloseDialogBox();
        }
        #endregion

        #region Overload
        /// <summary>
        /// set user data
        /// </summary>
        /// <param name="userData">user data</param>
        public override void SetUserData(params object[] userData)
        {
            base.SetUserData(userData);

        }
        #endregion


        private void cbUserchoice_CheckedChanged(object sender, EventArgs e)
        {
            // OK can be clicked only while the acknowledgement box is ticked.
            buttonOk.Enabled = cbUserchoice.Checked;
        }
    }
}
