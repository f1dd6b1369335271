using System;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;

namespace DeviceView.CommandPanel.Commands.Generic.Controls
{
    /// <summary>
    /// RectangularShadedButton class.
    /// Simple button look alike control based on the Shading Button Control available
    /// in the Syncfusion's sample group of this component suite (Shading Button Control - Version: 4.600.0.49).
    /// </summary>
    public class RectangularShadedButton : ButtonAdv
    {
        private bool clickEventTriggered;
        private bool wasPressed;

        /// <summary>
        /// Raised when the global button state is changed: every shaded button then updates its appearance.
        /// </summary>
        public static event EventHandler ButtonChanged;
        
        /// <summary>
        /// Control's constructor.
        /// </summary>
        public RectangularShadedButton()
        {
            UpdateAppearance();
            ButtonChanged += new EventHandler(ButtonChangedHandler);
        }

        /// <summary>
        /// Control's destructor.
        /// </summary>
        ~RectangularShadedButton()
        {
            ButtonChanged -= new EventHandler(ButtonChangedHandler);
        }

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        /// <param name="disposing">True when called from Dispose.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ButtonChanged -= new EventHandler(ButtonChangedHandler);
            }
            base.Dispose(disposing);
        }

        #region Appearence management

        /// <summary>
        /// Set the apperance (look) of the button to be in "sunken" format.
        /// </summary>
        private void SetSunkenAppearance()
        { 
            State|=ButtonAdvState.Pressed;
            State&=~ButtonAdvState.Default;
            BorderStyleAdv = ButtonAdvBorderStyle.FixedSingle;
        }
        /// <summary>
        /// Set the apperance (look) of the button to be in "raised" format.
        /// </summary>
        private void SetOutAppearance()
        {
            State&=~ButtonAdvState.Pressed;
            State |= ButtonAdvState.Default;
            BorderStyleAdv = ButtonAdvBorderStyle.None;
        }
        /// <summary>
        /// Update the apperance of the button according to the state of  "Pressed" state property.
        /// </summary>
        protected void UpdateAppearance()
        {
            if ((State & ButtonAdvState.Pressed) == ButtonAdvState.Pressed)
            {
                SetSunkenAppearance();
            }
            else
            {
                SetOutAppearance();
            }
        }

        #endregion

        #region Button events behaviour


        /// <summary>
        /// ButtonChanged event raised when button state (if the global button state is changed)
        /// must be changed. This method create a plausable shading button state behaviour
        /// in response of the ButtonChanged envents.
        /// </summary>
        /// <param name="sender">Object which raise the event.</param>
        /// <param name="eventArguments">Event argument.</param>
        /// <remarks>Method taken from Syncfusion shading button sample class.</remarks>
        private void ButtonChangedHandler(object sender, EventArgs eventArguments)
        {
            if (sender != this)
            {
                UpdateAppearance();
            }
        }

        /// <summary>
        /// Overriden from Control.OnMouseDown method.
        /// Method modified from the Syncfusion shading button sample class.
        /// </summary>
        /// <param name="eventArguments">Event argument.</param>
        protected override void OnMouseDown(MouseEventArgs eventArguments)
        {
            wasPressed = ((State & ButtonAdvState.Pressed) == ButtonAdvState.Pressed);
            base.OnMouseDown(eventArguments);
            if (wasPressed == true)
            {
                SetOutAppearance();
            }
            else
            {
                SetSunkenAppearance();
            }
            clickEventTriggered = false;
        }

        /// <summary>
        /// Verride Control.OnMouseClick method.
        /// Method modified from the Syncfusion shading button sample class.
        /// </summary>
        /// <param name="eventArguments">Event argument.</param>
        protected override void OnMouseClick(MouseEventArgs eventArguments)
        {
            base.OnMouseClick(eventArguments);
            clickEventTriggered = true;
        }

        /// <summary>
        /// Overriden from Control.OnMouseUp method.
        /// Method modified from the Syncfusion shading button sample class.
        /// </summary>
        /// <param name="eventArguments">Event argument.</param>
        protected override void OnMouseUp(MouseEventArgs eventArguments)
        {

            base.OnMouseUp(eventArguments);
            if (clickEventTriggered == true)
            {
                if ((State & ButtonAdvState.Pressed) == ButtonAdvState.Pressed)
                {
                    SetSunkenAppearance();
                }
                else
                {
                    SetOutAppearance();
                }
            }
            else
            {
                if (wasPressed == true)
                {
                    SetSunkenAppearance();
                }
                else
                {
                    SetOutAppearance();
                }

            }
            clickEventTriggered = false;
        }

        #endregion
    }
}
