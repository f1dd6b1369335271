using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using DeviceView.CommandPanel.Commands.Generic.Controls;
using DeviceView.CommandPanel.Properties;

namespace DeviceView.CommandPanel.Commands.Generic.Controls
{
    /// <summary>
    /// LeverSwitch class.
    /// Switch-like CheckBox control which acts as a lever (up <-> down) positioned upright.
    /// </summary>
    public class LeverSwitch : CheckBox
    {
        /// <summary>
        /// LeverStateBitmaps subclass.
        /// class uses to provide quick acess to bitmap and associate them with lever state. 
        /// </summary>
        protected class LeverStateBitmaps
        {
            private readonly Bitmap bitmapUpEnabled;
            private readonly Bitmap bitmapUpDisabled;
            private readonly Bitmap bitmapDownEnabled;
            private readonly Bitmap bitmapDownDisabled;

            public LeverStateBitmaps(Bitmap bitmapDownDisabled,
                Bitmap bitmapDownEnabled,
                Bitmap bitmapUpDisabled,
                Bitmap bitmapUpEnabled)
            {
                this.bitmapDownDisabled = bitmapDownDisabled;
                this.bitmapDownEnabled = bitmapDownEnabled;
                this.bitmapUpDisabled = bitmapUpDisabled;
                this.bitmapUpEnabled = bitmapUpEnabled;
            }

            public Bitmap GetBitmap(bool up, bool enabled)
            {
                Bitmap bitmap = null;
                if (up == true)
                {
                    bitmap = GetUpBitmap(enabled);
                }
                else
                {
                    bitmap = GetDownBitmap(enabled);
                }
                return bitmap;
            }

            public Bitmap GetUpBitmap(bool enabled)
            {
                Bitmap bitmap = null;
                if (enabled == true)
                {
                    bitmap = bitmapUpEnabled;
                }
                else
                {
                    bitmap = bitmapUpDisabled;
                }
                return bitmap;
            }

            public Bitmap BitmapUpEnabled
            {
                get
                {
                    return bitmapUpEnabled;
                }
            }

            public Bitmap BitmapUpDisabled
            {
                get
                {
                    return bitmapUpDisabled;
                }
            }

            public Bitmap GetDownBitmap(bool enabled)
            {
                Bitmap bitmap = null;
                if (enabled == true)
                {
                    bitmap = bitmapDownEnabled;
                }
                else
                {
                    bitmap = bitmapDownDisabled;
                }
                return bitmap;
            }

            public Bitmap BitmapDownEnabled
            {
                get
                {
                    return bitmapDownEnabled;
                }
            }

            public Bitmap BitmapDownDisabled
            {
                get
                {
                    return bitmapDownDisabled;
                }
            }
        }

        /// <summary>
        /// A delegate type for hosting a OnPaintBackground method.
        /// </summary>
        protected delegate void OnPaintBackgroundDelegate(PaintEventArgs eventArguments);

        /// <summary>
        /// A delegate type for hosting a OnPaint method.
        /// </summary>
        protected delegate void OnPaintDelegate(PaintEventArgs eventArguments);
        /// <summary>
        /// A delegate type for hosting a PaintTransparentBackground method.
        /// </summary>
        protected delegate void PaintTransparentBackgroundDelegate(Graphics graphics, Rectangle clipRect);

        private readonly LeverStateBitmaps stateBitmaps;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Constructor.
        /// </summary>
        public LeverSwitch()
        {
            InitializeComponent();

            stateBitmaps = new LeverStateBitmaps(Resources.DisabledDownLever,
                                                    Resources.EnabledDownLever,
                                                    Resources.DisabledUpLever,
                                                    Resources.EnabledUpLever);

            // General control's behaviour
            AutoSize = true;
            DoubleBuffered = true;


            // Control's style initialization.
            // UserPaint - The control paints itself rather than the operating system doing so.
            // ResizeRedraw - The control redraws itself when resized.
            // SupportsTransparentBackColor - The control accepts a value of the BackColor property that has an alpha component less than 255 to simulate transparency.
            // AllPaintingInWmPaint - The control ignores the WM_ERASEBKGND window message to reduce flicker.
            //      (not sent when control is a container...)
            // OptimizedDoubleBuffer - The control first paints to an off-screen bitmap and then paints the completed bitmap to the screen.
            SetStyle(ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw
                | ControlStyles.SupportsTransparentBackColor
                | ControlStyles.AllPaintingInWmPaint 
                | ControlStyles.OptimizedDoubleBuffer,
                true);
            // Opaque - The control is drawn opaque and the background is not painted.
            SetStyle(ControlStyles.Opaque, false);
        }

        /// <summary>
        /// Get the LeverStateBitmaps instance.
        /// </summary>
        protected LeverStateBitmaps StateBitmaps
        {
            get
            {
                return stateBitmaps;
            }
        }

        #region Method used to manage control's rendering


        /// <summary>
        /// Redefinition of Control.OnPaint method. 
        /// Class take care of foreground rendering (background is managed in OnPaintBackground method.).
        /// </summary>
        /// <param name="eventArguments">paint event arguments.</param>
        protected override void OnPaint(PaintEventArgs eventArguments)
        {
            if (InvokeRequired)
            {
                Invoke(new OnPaintDelegate(OnPaint), new object[] {eventArguments});
                return;
            }

            PaintTransparentBackground(eventArguments.Graphics, ClientRectangle);

            Bitmap bitmap = StateBitmaps.GetBitmap(Checked, Enabled);
            eventArguments.Graphics.DrawImage(bitmap,
                                      0,
                                      0,
                                      bitmap.Width,
                                      bitmap.Height);

            if (Focused == true && ShowFocusCues == true)
            {
                ControlPaint.DrawFocusRectangle(eventArguments.Graphics, ClientRectangle);
            }
        }

        /// <summary>
        /// Redefinition of Control.OnClick method. 
        /// Class taking care of repaint the control after to have up the repaint process.
        /// </summary>
        /// <param name="eventArguments">Event arguments.</param>
        protected override void OnClick(EventArgs eventArguments)
        {
            base.OnClick(eventArguments);
            Refresh();
        }

        /// <summary>
        /// Redefinition of Control.OnEnabledChanged method. 
        /// Class taking care of repaint the control after to have up the repaint process.
        /// </summary>
        /// <param name="eventArguments">Event arguments.</param>
        protected override void OnEnabledChanged(EventArgs eventArguments)
        {
            base.OnEnabledChanged(eventArguments);
            Refresh();
        }

        /// <summary>
        /// Redefinition of Control.OnPaintBackground method. 
        /// This class only need to paint the inside of the parent compunent to provide
        /// a quasi-transparent access but desighner don't work good with "translation
        /// methode". This is why we provide a background painting when this method is called
        /// by the designer.
        /// </summary>
        /// <param name="eventArguments">paint event arguments.</param>
        protected override void OnPaintBackground(PaintEventArgs eventArguments)
        {
            if (InvokeRequired)
            {
                Invoke(new OnPaintBackgroundDelegate(OnPaintBackground), new object[] { eventArguments });
                return;
            }

            if (DesignMode==true)
            {
                LinearGradientBrush brush = new LinearGradientBrush(
                    Bounds,
                    SystemColors.ControlLightLight,
                    SystemColors.ControlLight,
                    LinearGradientMode.Vertical);
                eventArguments.Graphics.FillRectangle(brush, Bounds);
                brush.Dispose();
            }
            else
            {
                PaintTransparentBackground(eventArguments.Graphics, ClientRectangle);
            }
        }

        /// <summary>
        /// This method provide an prefered size for the control, using the size of the images linked to the 
        /// control state.
        /// </summary>
        /// <param name="proposedSize">proposed size.</param>
        /// <returns>Preferede size of the control.</returns>
        public override Size GetPreferredSize(Size proposedSize)
        {
            Bitmap image = StateBitmaps.GetBitmap(Checked, Enabled);
            return new Size(image.Width, image.Height) + Padding.Size;
        }

        #region Method used to managed control background.

        /// <summary>
        /// Paint the background as the parent control.
        /// This method take care to call OnPaintBackground and OnPaint methods.
        /// The coordinates system of the graphics object is caanged by using a translation
        /// method equal to the control location  (Graphics.TranslateTransform).
        /// </summary>
        /// <param name="graphics">Graphics object.</param>
        /// <param name="clipRect">paint area.</param>
        protected void PaintTransparentBackground(Graphics graphics, Rectangle clipRect)
        {
            if (InvokeRequired)
            {
                Invoke(new PaintTransparentBackgroundDelegate(PaintTransparentBackground), new object[] { graphics, clipRect });
                return;
            }

            if (Parent != null)
            {
                clipRect.Offset(Location);
                PaintEventArgs eventArguments = new PaintEventArgs(graphics, clipRect);

                GraphicsState state = graphics.Save();

                graphics.SmoothingMode = SmoothingMode.HighSpeed;

                try
                {
                    graphics.TranslateTransform(-Location.X, -Location.Y);

                    InvokePaintBackground(Parent, eventArguments);
                    InvokePaint(Parent, eventArguments);


                }
                finally
                {
                    graphics.Restore(state);
                    clipRect.Offset(-Location.X, -Location.Y);
                }
            }
            else
            {
                LinearGradientBrush brush = new LinearGradientBrush(
                    Bounds,
                    SystemColors.ControlLightLight,
                    SystemColors.ControlLight,
                    LinearGradientMode.Vertical);
                graphics.FillRectangle(brush, Bounds);
                brush.Dispose();
            }

        }

        #endregion
        
        #region Method used to manage control's Disposal

        /// <summary>
        /// Clean any resources being used.
        /// </summary>
        /// <param name="disposing">Indicate if must be disposed or not.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing == true && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // LeverSwitch
            //
            this.Name = "LeverSwitch";
            this.Size = new System.Drawing.Size(25, 71);
            this.ResumeLayout(false);
        }

        #endregion

        #endregion
    }
}
