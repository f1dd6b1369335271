/*
 * Base panel for control-panel zones: it sets the control's Enabled from two flags, allowed and
 * enabled, and it is true only when both hold, whichever changed last. AllowedZone may be called
 * from any thread and moves itself to the UI thread, while EnabledZone writes directly. The button
 * helpers switch between a pressed look and a plain look, and ButtonPaint draws the caption in the
 * button's current colour.
 */
using System.Drawing;
using System.Windows.Forms;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.FunctionalPanel;
using GUILibraryInterfaces.UIPresenter;

namespace DeviceView.ControlPanel.BaseZone
{
    public class ZoneBase : FunctionalPanel
    {
        protected ZoneBasePresenter zoneBasePresenter;
        /// <summary>
        /// Starts true, so until AllowedZone is called, EnabledZone alone decides Enabled.
        /// </summary>
        private bool zoneAllowed = true;
        private bool zoneEnabled;

        #region Non Methods

        public virtual void Initialize()
        {
        }

        public override HMIPresenter CreateHMIPresenter(string id)
        {
            // A presenter assigned by a subclass is reused; otherwise a new one is built on each
            // call and is not stored.
            return zoneBasePresenter ?? new ZoneBasePresenter(id, this);
        }

        private void InitializeComponent()
        {
            SuspendLayout();

            AutoScaleMode = AutoScaleMode.Inherit;
            Name = "ZoneBase";

            PSBackColor.AttributeName =  Properties.Resources.String1;
            PSBackColor.AttributeType =  Properties.Resources.String1;
            PSBackColor.Operation = OperationValue.NONE;

            PSVisible.AttributeName =  Properties.Resources.String1;
            PSVisible.AttributeType =  Properties.Resources.String1;
            PSVisible.Operation = OperationValue.NONE;

            PSWidgetIdentifer.AttributeName =  Properties.Resources.String1;
            PSWidgetIdentifer.AttributeType =  Properties.Resources.String1;
            PSWidgetIdentifer.Operation = OperationValue.NONE;

            ResumeLayout(false);
        }

        #endregion

        protected bool IsApplyButtonEnabled()
        {
            return false;
        }

        /// <summary>
        /// Example: activated true with zoneAllowed false gives a disabled zone, and a later
        /// AllowedZone(true) enables it because zoneEnabled kept the request.
        /// </summary>
        protected void EnabledZone(bool activated)
        {
            zoneEnabled = activated;
            if (zoneAllowed)
                Enabled = activated;
            else
                Enabled = false;
        }

        protected void AllowedZone(bool allowed)
        {
            if (InvokeRequired)
            {
                // Queued asynchronously, so zoneAllowed is not yet updated when this call returns.
                BeginInvoke((MethodInvoker)(() => AllowedZone(allowed)));
            }
            else
            {
                zoneAllowed = allowed;
                if (zoneEnabled)
                    Enabled = allowed;
                else
                    Enabled = false;
            }
        }

        protected void ButtonClickedState(Button button, bool pressed)
        {
            if (pressed)
            {
                button.BackgroundImage = Properties.Resources.Button_selected;
                button.ForeColor = Color.White;
            }
            else
            {
                button.BackgroundImage = null;
                button.ForeColor = Color.Black;
            }
        }

        protected void ButtonClickedEnabledState(Button button, bool pressed)
        {
            if (pressed)
            {
                button.BackgroundImage = Properties.Resources.Button_selected;
                button.ForeColor = Color.White;
                // The pressed button is also disabled, so it cannot be clicked again until it is
                // set back to unpressed.
                button.Enabled = false;
            }
            else
            {
                button.BackgroundImage = null;
                button.ForeColor = Color.Black;
                button.Enabled = true;
            }
        }

        protected void ButtonPaint(Button btn, PaintEventArgs e, string buttonText)
        {
        
            using (var brush = new SolidBrush(btn.ForeColor))
            using (var sf = new StringFormat
                         {
                             Alignment = StringAlignment.Center,
                             LineAlignment = StringAlignment.Center
                         })
            {
                // Uses the button's ForeColor, so the caption turns white or black with the
                // pressed state set above.
                e.Graphics.DrawString(buttonText, btn.Font, brush, e.ClipRectangle, sf);
            }
    
        }
    }
}
