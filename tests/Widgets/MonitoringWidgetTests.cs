/*
 * Feeds values into the monitoring widgets through SetPropertyValue, then checks the parsed value,
 * the unit and the scale. For the seven-segment display it also checks which drawer each zone of
 * its nested grid holds after a repaint.
 */
using System.Drawing;
using System.Windows.Forms;
using GUILibrary.Controls.Monitoring;
using GUILibrary.Controls.Monitoring.DigitalDisplay;
using GUILibrary.Controls.Monitoring.DigitalDisplay.Context;
using GUILibrary.Controls.Monitoring.DigitalDisplay.Strategy;
using Xunit;

namespace DriveDtm.Tests.Widgets
{
    /// <summary>
    /// The monitoring widgets receive parameter values from the PM link (IWidgetControl.SetPropertyValue)
    /// and show them: a seven-segment display its digits, a LED its state, a linear gauge its value.
    /// </summary>
    public class MonitoringWidgetTests
    {
        /// <summary>
        /// Subclasses the display only so the tests can call PaintNestedZone and read
        /// DyamicNestedZone.
        /// </summary>
        private class ShownDigitalDisplay : PSDigitalDisplay
        {
            /// <summary>
            /// Repaints first so the drawers match the last value set, then returns the drawer of
            /// the zone at the given column in row 0.
            /// </summary>
            public Drawer Shown(int column)
            {
                PaintNestedZone();
                return ((DrawingZone)DyamicNestedZone.GetControlFromPosition(column, 0)).DrawerObject;
            }
        }

        [Fact]
        public void DigitalDisplayShowsValueWithDecimalPointAndUnit()
        {
            var display = new ShownDigitalDisplay();
            // The text is expected to split into Value "12.5" and CaptionUnit "Hz".
            display.SetPropertyValue("PSValue", "12.5 Hz");

            Assert.Equal("12.5", display.Value);
            Assert.Equal("Hz", display.CaptionUnit);
            // 5 digit zones at odd columns, right-aligned, with inter zones between them.
            Assert.IsType<DigitFiveDrawer>(display.Shown(9));
            Assert.IsType<DecimalPointDrawer>(display.Shown(8));
            Assert.IsType<DigitTwoDrawer>(display.Shown(7));
            Assert.IsType<DigitOneDrawer>(display.Shown(5));
            Assert.IsType<DigitInactiveDrawer>(display.Shown(3));
        }

        [Fact]
        public void DigitalDisplayShowsErrorWhenValueHasTooManyDigits()
        {
            var display = new ShownDigitalDisplay();
            // Six digits exceed the five digit zones, so the first (column 1) and last (column 9)
            // digit zones are both expected to show the error drawer.
            display.SetPropertyValue("PSValue", "123456");

            Assert.IsType<DigitErrorDrawer>(display.Shown(1));
            Assert.IsType<DigitErrorDrawer>(display.Shown(9));
        }

        [Fact]
        public void DigitalDisplayShowsAValueWhoseDigitsFillItsZonesAroundTheDecimalPoint()
        {
            var display = new ShownDigitalDisplay();
            // Five digits fill every digit zone from column 1 to 9. The point lands in the inter
            // zone at column 6, between 3 at column 5 and 4 at column 7.
            display.SetPropertyValue("PSValue", "123.45");

            Assert.IsType<DigitOneDrawer>(display.Shown(1));
            Assert.IsType<DecimalPointDrawer>(display.Shown(6));
            Assert.IsType<DigitFiveDrawer>(display.Shown(9));
        }

        [Fact]
        public void DigitDrawerLightsOnlyItsSegments()
        {
            var zone = new DrawingZone { Size = new Size(30, 50) };
            zone.DrawerObject = new DigitOneDrawer(5, 20, 4, DrawDigitMode.FillOnlyBackground, Color.Red);

            using (Bitmap bitmap = zone.DrawerObject.GetBitmap())
            {
                // Segment B (upper right) is lit, segment A (top) is drawn inactive (alpha 20).
                Assert.Equal(255, bitmap.GetPixel(27, 12).A);
                Assert.Equal(20, bitmap.GetPixel(15, 2).A);
            }
        }

        [Fact]
        public void LedTakesItsLogicalValueFromTheParameter()
        {
            var led = new PSLed();
            // An integer 1 is expected to map to On, and the property then reads back as the
            // boolean true rather than the int passed in.
            led.SetPropertyValue("PSLogicalValue", 1);

            Assert.Equal(LedLogicalValue.On, led.LogicalValue);
            Assert.Equal(true, led.GetPropertyValue("PSLogicalValue"));
        }

        [Fact]
        public void LinearGaugeWidensItsScaleToAValueAboveTheMaximum()
        {
            var gauge = new PSLinearGauge();
            gauge.SetPropertyValue("PSMaxValue", "100");
            // The unit is stripped from the text, and a value above the maximum is expected to
            // raise MaxValue to 150 rather than clamp Value to 100.
            gauge.SetPropertyValue("PSValue", "150 rpm");

            Assert.Equal(150.0, gauge.Value);
            Assert.Equal(150.0, gauge.MaxValue);
        }
    }
}
