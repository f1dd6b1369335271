// Plain stand-in for Syncfusion's Windows Forms libraries (Syncfusion.Shared.Base, Syncfusion.Core): paid
// licence, not served here. Only the members this product calls, doing what their names say.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Syncfusion.ComponentModel
{
    /// <summary>Marks a property as traced (or not) by Syncfusion's diagnostics; carries no behaviour.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class TracePropertyAttribute : Attribute
    {
        public TracePropertyAttribute(bool traceProperty) { TraceProperty = traceProperty; }
        public bool TraceProperty { get; }
    }

    /// <summary>Event data a handler may mark as handled.</summary>
    public class SyncfusionHandledEventArgs : EventArgs
    {
        public SyncfusionHandledEventArgs() { }
        public SyncfusionHandledEventArgs(bool handled) { Handled = handled; }
        public bool Handled { get; set; }
    }
}

namespace Syncfusion.Diagnostics
{
    public static class TraceUtil
    {
        /// <summary>Writes a caught exception to the trace.</summary>
        public static void TraceExceptionCatched(Exception ex)
        {
            System.Diagnostics.Trace.WriteLine("Exception catched: " + ex);
        }
    }
}

namespace Syncfusion.Drawing
{
    public enum GradientStyle { None, Horizontal, Vertical, ForwardDiagonal, BackwardDiagonal }
    public enum PatternStyle { None, BackwardDiagonal, ForwardDiagonal, LightUpwardDiagonal, LightDownwardDiagonal }

    /// <summary>A fill: a solid colour, a gradient or a hatch pattern between two colours.</summary>
    public sealed class BrushInfo
    {
        public static readonly BrushInfo Empty = new BrushInfo();

        public BrushInfo() { }
        public BrushInfo(Color color) { BackColor = color; ForeColor = color; }
        public BrushInfo(GradientStyle gradientStyle, Color foreColor, Color backColor)
        { GradientStyle = gradientStyle; ForeColor = foreColor; BackColor = backColor; }
        public BrushInfo(PatternStyle patternStyle, Color foreColor, Color backColor)
        { PatternStyle = patternStyle; ForeColor = foreColor; BackColor = backColor; }

        public Color BackColor { get; }
        public Color ForeColor { get; }
        public GradientStyle GradientStyle { get; }
        public PatternStyle PatternStyle { get; }
        public bool IsEmpty => ReferenceEquals(this, Empty) || (BackColor.IsEmpty && ForeColor.IsEmpty);

        /// <summary>Fills a rectangle with this brush.</summary>
        public void Fill(Graphics g, Rectangle r)
        {
            if (IsEmpty || r.Width <= 0 || r.Height <= 0) return;
            Brush brush;
            if (GradientStyle == GradientStyle.Horizontal || GradientStyle == GradientStyle.Vertical || GradientStyle == GradientStyle.BackwardDiagonal || GradientStyle == GradientStyle.ForwardDiagonal)
            {
                LinearGradientMode mode = GradientStyle == GradientStyle.Horizontal ? LinearGradientMode.Horizontal
                    : GradientStyle == GradientStyle.Vertical ? LinearGradientMode.Vertical
                    : GradientStyle == GradientStyle.BackwardDiagonal ? LinearGradientMode.BackwardDiagonal : LinearGradientMode.ForwardDiagonal;
                brush = new LinearGradientBrush(r, ForeColor, BackColor, mode);
            }
            else if (PatternStyle != PatternStyle.None)
            {
                HatchStyle hatch = PatternStyle == PatternStyle.BackwardDiagonal ? HatchStyle.BackwardDiagonal
                    : PatternStyle == PatternStyle.ForwardDiagonal ? HatchStyle.ForwardDiagonal
                    : PatternStyle == PatternStyle.LightUpwardDiagonal ? HatchStyle.LightUpwardDiagonal : HatchStyle.LightDownwardDiagonal;
                brush = new HatchBrush(hatch, ForeColor, BackColor);
            }
            else brush = new SolidBrush(BackColor);
            using (brush) g.FillRectangle(brush, r);
        }
    }

    public static class RotatePaint
    {
        /// <summary>Draws a string rotated by the given angle (degrees) about the centre of a rectangle.</summary>
        public static void DrawRotatedString(Graphics g, string text, Font font, Brush brush, RectangleF rect, StringFormat format, float angle)
        {
            var state = g.Save();
            g.TranslateTransform(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
            g.RotateTransform(angle);
            bool sideways = Math.Abs(angle % 180) == 90;
            float w = sideways ? rect.Height : rect.Width, h = sideways ? rect.Width : rect.Height;
            g.DrawString(text, font, brush, new RectangleF(-w / 2, -h / 2, w, h), format);
            g.Restore(state);
        }
    }

    public static class DrawingUtils
    {
        /// <summary>Draws an image into the given area.</summary>
        public static void DrawImage(Graphics g, Image image, int x, int y, int width, int height)
        {
            if (image != null) g.DrawImage(image, new Rectangle(x, y, width, height));
        }
    }
}

namespace Syncfusion.Windows.Forms
{
    using Syncfusion.ComponentModel;

    public enum GridVisualStyles { SystemTheme, Office2003, Office2007Blue, Office2007Black, Office2007Silver, Office2010Blue, Office2007 = Office2007Blue }
    public enum Office2007ColorScheme { Blue, Silver, Black, Managed }
    public enum AccelerateScrollingBehavior { None, Immediate, UseOsSettings }
    public enum ButtonAppearance { Classic, Office2000, Office2003, Office2007, Metro, ThemesOffice2007 = Office2007 }

    public static class ExceptionManager
    {
        /// <summary>Raised for every exception a control catches; a handler may mark it handled.</summary>
        public static event EventHandler<ExceptionCatchedEventArgs> ExceptionCatched;

        /// <summary>Reports a caught exception; returns true if a handler took care of it (else the caller rethrows).</summary>
        public static bool RaiseExceptionCatched(object sender, Exception ex)
        {
            var e = new ExceptionCatchedEventArgs(ex);
            ExceptionCatched?.Invoke(sender, e);
            return e.Handled;
        }
    }

    public class ExceptionCatchedEventArgs : SyncfusionHandledEventArgs
    {
        public ExceptionCatchedEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
    }


    /// <summary>The vertical scroll bar a grid shows.</summary>
    public class VScrollBarCustomDraw : VScrollBar { }
}
