/*
 * Renders one seven-segment digit into a bitmap. The constructor and the Zone setter call
 * ComputeSegments, which derives bar lengths from the drawing zone and rebuilds seven polygons,
 * one per segment A to G. Subclasses call DrawCustom with the IDs of the lit segments. On each
 * call it paints all seven polygons, lit ones in the full fore color and the others in a faint
 * copy of it. The paths persist between draws and change only when they are recomputed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace GUILibrary.Controls.Monitoring.DigitalDisplay.Strategy
{
    /// <summary>
    /// Subclasses decide which segments are lit and pass their letters to DrawCustom; this class
    /// owns the geometry and the painting.
    /// </summary>
    public abstract class DefaultDigitDrawer : Drawer
    {
        /// <summary>
        /// Segment outlines in zone coordinates: A top bar, B upper right, C lower right, D bottom
        /// bar, E lower left, F upper left, G middle bar. Each is reset and refilled by its Compute
        /// method, never replaced.
        /// </summary>
        GraphicsPath segmentA = new GraphicsPath();
        GraphicsPath segmentB = new GraphicsPath();
        GraphicsPath segmentC = new GraphicsPath();
        GraphicsPath segmentD = new GraphicsPath();
        GraphicsPath segmentE = new GraphicsPath();
        GraphicsPath segmentF = new GraphicsPath();
        GraphicsPath segmentG = new GraphicsPath();

        /// <summary>
        /// Alpha applied to the fore color for unlit segments, in 0 to 255; 20 leaves a faint ghost
        /// of the digit. Color.FromArgb throws if the value is outside that range.
        /// </summary>
        int segmentInactiveAlpha = 20;
        /// <summary>
        /// Depth of each bar in pixels, measured from the digit's outer edge inward.
        /// </summary>
        int segmentThickness = 5;
        /// <summary>
        /// Gap kept at the digit's corners and between the upper and lower vertical bars.
        /// </summary>
        int segmentSpaceWidth = 4;

        /// <summary>
        /// Derived lengths of the horizontal and vertical bars, set only by ComputeSegments.
        /// </summary>
        int segmentHorizontalWidth;
        int segmentVerticalWidth;

        DrawDigitMode drawMode;

        /// <summary>
        /// Assigning a zone rebuilds the paths so they match the new size.
        /// </summary>
        public override GUILibrary.Controls.Monitoring.DigitalDisplay.Context.DrawingZone Zone
        {
            get
            {
                return base.Zone;
            }
            set
            {
                base.Zone = value;
                // Must follow the base assignment, because ComputeSegments reads the new
                // drawingZone.
                ComputeSegments();
            }
        }
        public DrawDigitMode DrawMode
        {
            get { return drawMode; }
            set { drawMode = value; }
        }
        /// <summary>
        /// The zone may still be empty here, in which case ComputeSegments does nothing and the
        /// paths stay empty until Zone is set.
        /// </summary>
        protected DefaultDigitDrawer(int segmentThickness, int segmentInactiveAlpha, int segmentSpaceWidth, DrawDigitMode drawMode, Color segmentColor)
        {
            this.segmentThickness = segmentThickness;
            this.segmentInactiveAlpha = segmentInactiveAlpha;
            this.segmentSpaceWidth = segmentSpaceWidth;
            this.drawMode = drawMode;
            this.foreColor = segmentColor;
            ComputeSegments();
        }

        /// <summary>
        /// Returns a new bitmap the size of the zone. The method keeps no reference to it, so the
        /// caller must dispose it. A null list leaves every segment unlit.
        /// </summary>
        protected Bitmap DrawCustom(IList<String> activeSegmentsID)
        {
            // An empty or negative zone yields a blank 10 by 10 bitmap instead of throwing from
            // the Bitmap constructor.
            if (this.drawingZone.Width <= 0 || this.drawingZone.Height <= 0)
            {
                return new Bitmap(10, 10);
            }
            Bitmap bitmap = new Bitmap(this.drawingZone.Width, this.drawingZone.Height);
            using (Graphics gr = Graphics.FromImage(bitmap))
            {
                // Only the two listed modes draw anything; any other value returns the transparent
                // bitmap.
                switch (drawMode)
                {
                    // Outlines each polygon with a one-pixel pen, lit or faint.
                    case DrawDigitMode.DrawOnlyBorder:
                        using (Pen activePen = new Pen(foreColor))
                        using (Pen inactivePen = new Pen(Color.FromArgb(this.segmentInactiveAlpha, this.foreColor)))
                        {
                            // Each letter is looked up with the list's Contains, so the IDs must
                            // be exactly "A" to "G" as written here.
                            if (activeSegmentsID != null && activeSegmentsID.Contains("A"))
                            {
                                gr.DrawPath(activePen, this.segmentA);
                            }
                            else
                            {
                                gr.DrawPath(inactivePen, this.segmentA);
                            }


                            if (activeSegmentsID != null && activeSegmentsID.Contains("B"))
                            {
                                gr.DrawPath(activePen, this.segmentB);
                            }
                            else
                            {
                                gr.DrawPath(inactivePen, this.segmentB);
                            }


                            if (activeSegmentsID != null && activeSegmentsID.Contains("C"))
                            {
                                gr.DrawPath(activePen, this.segmentC);
                            }
                            else
                            {
                                gr.DrawPath(inactivePen, this.segmentC);
                            }


                            if (activeSegmentsID != null && activeSegmentsID.Contains("D"))
                            {
                                gr.DrawPath(activePen, this.segmentD);
                            }
                            else
                            {
                                gr.DrawPath(inactivePen, this.segmentD);
                            }


                            if (activeSegmentsID != null && activeSegmentsID.Contains("E"))
                            {
                                gr.DrawPath(activePen, this.segmentE);
                            }
                            else
                            {
                                gr.DrawPath(inactivePen, this.segmentE);
                            }


                            if (activeSegmentsID != null && activeSegmentsID.Contains("F"))
                            {
                                gr.DrawPath(activePen, this.segmentF);
                            }
                            else
                            {
                                gr.DrawPath(inactivePen, this.segmentF);
                            }


                            if (activeSegmentsID != null && activeSegmentsID.Contains("G"))
                            {
                                gr.DrawPath(activePen, this.segmentG);
                            }
                            else
                            {
                                gr.DrawPath(inactivePen, this.segmentG);
                            }
                        }
                        break;

                    // Same per-segment choice as the border mode, but each polygon is filled
                    // solid.
                    case DrawDigitMode.FillOnlyBackground:
                        using (Brush activeBrush = new SolidBrush(foreColor))
                        using (Brush inactiveBrush = new SolidBrush(Color.FromArgb(this.segmentInactiveAlpha, this.foreColor)))
                        {
                            if (activeSegmentsID != null && activeSegmentsID.Contains("A"))
                            {
                                gr.FillPath(activeBrush, this.segmentA);
                            }
                            else
                            {
                                gr.FillPath(inactiveBrush, this.segmentA);
                            }



                            if (activeSegmentsID != null && activeSegmentsID.Contains("B"))
                            {
                                gr.FillPath(activeBrush, this.segmentB);
                            }
                            else
                            {
                                gr.FillPath(inactiveBrush, this.segmentB);
                            }



                            if (activeSegmentsID != null && activeSegmentsID.Contains("C"))
                            {
                                gr.FillPath(activeBrush, this.segmentC);
                            }
                            else
                            {
                                gr.FillPath(inactiveBrush, this.segmentC);
                            }



                            if (activeSegmentsID != null && activeSegmentsID.Contains("D"))
                            {
                                gr.FillPath(activeBrush, this.segmentD);
                            }
                            else
                            {
                                gr.FillPath(inactiveBrush, this.segmentD);
                            }



                            if (activeSegmentsID != null && activeSegmentsID.Contains("E"))
                            {
                                gr.FillPath(activeBrush, this.segmentE);
                            }
                            else
                            {
                                gr.FillPath(inactiveBrush, this.segmentE);
                            }



                            if (activeSegmentsID != null && activeSegmentsID.Contains("F"))
                            {
                                gr.FillPath(activeBrush, this.segmentF);
                            }
                            else
                            {
                                gr.FillPath(inactiveBrush, this.segmentF);
                            }



                            if (activeSegmentsID != null && activeSegmentsID.Contains("G"))
                            {
                                gr.FillPath(activeBrush, this.segmentG);
                            }
                            else
                            {
                                gr.FillPath(inactiveBrush, this.segmentG);
                            }
                        }
                        break;
                }
            }
            return bitmap;
        }
        private void ComputeSegments()
        {
            // A zero width or height leaves the previous paths in place.
            if (this.drawingZone.Width != 0 && this.drawingZone.Height != 0)
            {
                // The top and bottom bars span the width minus a gap at each end. Example: Width
                // 40, space 4 gives 32, then 31 after the decrement.
                this.segmentHorizontalWidth = this.drawingZone.Width - 2 * this.segmentSpaceWidth;                
                // Two vertical bars plus one gap share the height, with integer division. Example:
                // Height 70, space 4 gives 33, then 32 after the decrement.
                this.segmentVerticalWidth = (this.drawingZone.Height - this.segmentSpaceWidth) / 2;

                // With Width 40 the right edge lands at x 39 and the bottom at y 68, both inside
                // the 40 by 70 bitmap.
                this.segmentHorizontalWidth--;
                this.segmentVerticalWidth--;

                this.ComputeSegmentA();
                this.ComputeSegmentB();
                this.ComputeSegmentC();
                this.ComputeSegmentD();
                this.ComputeSegmentE();
                this.ComputeSegmentF();
                this.ComputeSegmentG();
            }
        }




        /// <summary>
        /// Trapezoid with its long edge on y 0, narrowing by the thickness at each end. With the
        /// numbers above: (4,0), (35,0), (30,5), (9,5).
        /// </summary>
        protected virtual void ComputeSegmentA()
        {
            PointF p1 = new PointF(this.segmentSpaceWidth, 0);
            PointF p2 = new PointF(p1.X + this.segmentHorizontalWidth, p1.Y);
            PointF p3 = new PointF(p2.X - this.segmentThickness, p2.Y + this.segmentThickness);
            PointF p4 = new PointF(p3.X - this.segmentHorizontalWidth + 2 * this.segmentThickness, p3.Y);

            this.segmentA.Reset();
            this.segmentA.AddPolygon(new PointF[] { p1, p2, p3, p4 });
        }
        /// <summary>
        /// Right-hand bar from y 0 down to the vertical length, beveled inward at both ends.
        /// Example: (39,0), (39,32), (34,27), (34,5).
        /// </summary>
        protected virtual void ComputeSegmentB()
        {
            PointF p1 = new PointF(this.segmentHorizontalWidth + 2 * this.segmentSpaceWidth, 0);
            PointF p2 = new PointF(p1.X, p1.Y + this.segmentVerticalWidth);
            PointF p3 = new PointF(p2.X - this.segmentThickness, p2.Y - this.segmentThickness);
            PointF p4 = new PointF(p3.X, p3.Y - this.segmentVerticalWidth + 2 * this.segmentThickness);

            this.segmentB.Reset();
            this.segmentB.AddPolygon(new PointF[] { p1, p2, p3, p4 });
        }
        /// <summary>
        /// Same shape as B, shifted down by one bar length plus the gap. Example: (39,36), (39,68),
        /// (34,63), (34,41).
        /// </summary>
        protected virtual void ComputeSegmentC()
        {
            PointF p1 = new PointF(this.segmentHorizontalWidth + 2 * this.segmentSpaceWidth, this.segmentVerticalWidth + this.segmentSpaceWidth);
            PointF p2 = new PointF(p1.X, p1.Y + this.segmentVerticalWidth);
            PointF p3 = new PointF(p2.X - this.segmentThickness, p2.Y - this.segmentThickness);
            PointF p4 = new PointF(p3.X, p3.Y - this.segmentVerticalWidth + 2 * this.segmentThickness);


            this.segmentC.Reset();
            this.segmentC.AddPolygon(new PointF[] { p1, p2, p3, p4 });
        }
        /// <summary>
        /// Mirror of A on the bottom line, traced right to left. Example: (35,68), (4,68), (9,63),
        /// (30,63).
        /// </summary>
        protected virtual void ComputeSegmentD()
        {
            PointF p1 = new PointF(this.segmentHorizontalWidth + this.segmentSpaceWidth, 2 * this.segmentVerticalWidth + this.segmentSpaceWidth);
            PointF p2 = new PointF(p1.X - this.segmentHorizontalWidth, p1.Y);
            PointF p3 = new PointF(p2.X + this.segmentThickness, p2.Y - this.segmentThickness);
            PointF p4 = new PointF(p3.X + this.segmentHorizontalWidth - 2 * this.segmentThickness, p3.Y);

            this.segmentD.Reset();
            this.segmentD.AddPolygon(new PointF[] { p1, p2, p3, p4 });
        }
        /// <summary>
        /// Mirror of C on the left edge, traced upward. Example: (0,68), (0,36), (5,41), (5,63).
        /// </summary>
        protected virtual void ComputeSegmentE()
        {
            PointF p1 = new PointF(0, 2 * this.segmentVerticalWidth + this.segmentSpaceWidth);
            PointF p2 = new PointF(0, p1.Y - this.segmentVerticalWidth);
            PointF p3 = new PointF(p2.X + this.segmentThickness, p2.Y + this.segmentThickness);
            PointF p4 = new PointF(p3.X, p3.Y + this.segmentVerticalWidth - 2 * this.segmentThickness);

            this.segmentE.Reset();
            this.segmentE.AddPolygon(new PointF[] { p1, p2, p3, p4 });
        }
        /// <summary>
        /// Mirror of B on the left edge. Example: (0,32), (0,0), (5,5), (5,27).
        /// </summary>
        protected virtual void ComputeSegmentF()
        {
            PointF p1 = new PointF(0, this.segmentVerticalWidth);
            PointF p2 = new PointF(0, 0);
            PointF p3 = new PointF(p2.X + this.segmentThickness, p2.Y + this.segmentThickness);
            PointF p4 = new PointF(p3.X, p3.Y + this.segmentVerticalWidth - 2 * this.segmentThickness);

            this.segmentF.Reset();
            this.segmentF.AddPolygon(new PointF[] { p1, p2, p3, p4 });

        }
        /// <summary>
        /// Hexagon centred on the middle line, with pointed ends at each side. Example: centre y
        /// (64+4)/2 = 34 gives (4,34), (6.5,31.5), (32.5,31.5), (35,34), (32.5,36.5), (6.5,36.5).
        /// </summary>
        protected virtual void ComputeSegmentG()
        {
            PointF p1 = new PointF(this.segmentSpaceWidth, (2 * this.segmentVerticalWidth + this.segmentSpaceWidth) / 2F);
            PointF p2 = new PointF(p1.X + this.segmentThickness / 2F, p1.Y - this.segmentThickness / 2F);
            PointF p4 = new PointF(this.segmentSpaceWidth + this.segmentHorizontalWidth, p1.Y);
            // p3 takes its X from p4, so p4 has to be computed first even though it comes later in
            // the polygon's point order.
            PointF p3 = new PointF(p4.X - this.segmentThickness / 2F, p2.Y);
            PointF p5 = new PointF(p3.X, p3.Y + this.segmentThickness);
            PointF p6 = new PointF(p2.X, p2.Y + this.segmentThickness);

            this.segmentG.Reset();
            this.segmentG.AddPolygon(new PointF[] { p1, p2, p3, p4, p5, p6 });
        }
    }
}
