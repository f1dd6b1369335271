/*
 * Lets the arrow buttons of a NumericUpDown hand stepping to external handlers. If a handler is
 * set, Value is inside its bound and ValidateValue is true, the handler runs with null args, the
 * flag clears, and the change made to Value becomes the new Increment. Otherwise the base step
 * runs, DecimalPlaces is fitted to the new value, and the handler gets the value as text.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GarneVik.Common;
using GUILibraryInterfaces;
using KernelInterfaces;
using DtmCommonShared.Common;

namespace DtmCommonPanels.Common
{
    public class SpinEditExt : NumericUpDown
    {
        public EventHandler<EventArgs<string>> OnIncremented { get; set; }
        public EventHandler<EventArgs<string>> OnDecremented { get; set; }

        public decimal oldval;

        /// <summary>
        /// Checked and cleared by each handler-driven step, so one setting covers one press.
        /// </summary>
        public bool ValidateValue;

        public override void UpButton()
        {
            if (OnIncremented != null && Value < Maximum && ValidateValue)
            {
                oldval = Value;
                OnIncremented(this, null);
                ValidateValue = false;
                // If the handler moved 1.5 to 2.0, Increment becomes 0.5 for later base steps.
                this.Increment = Value - oldval;
            }
            else
            {
                base.UpButton();
                if (this.Value.ToString(CultureInfo.InvariantCulture).Contains(".") == true)
                {
                    string value = this.Value.ToString(CultureInfo.InvariantCulture).TrimEnd('0');
                    // Zeros are trimmed first: 2.50 gives "2.5" and one place, while 2.00 gives
                    // "2." and zero places.
                    int decimals = value.Substring(value.IndexOf(".") + 1).Length;
                    this.DecimalPlaces = decimals;
                }
                if (OnIncremented != null)
                    OnIncremented(this, new EventArgs<string>(Value.ToString()));
            }
        }

        public override void DownButton()
        {
            if (OnDecremented != null && Value > Minimum && ValidateValue)
            {
                oldval = Value;
                OnDecremented(this, null);
                ValidateValue = false;
                // Old minus new, so a lowered value still gives a positive step.
                this.Increment = oldval - Value;
            }
            else
            {
                base.DownButton();
                if (this.Value.ToString(CultureInfo.InvariantCulture).Contains(".") == true)
                {
                    string value = this.Value.ToString(CultureInfo.InvariantCulture).TrimEnd('0');
                    int decimals = value.Substring(value.IndexOf(".") + 1).Length;
                    this.DecimalPlaces = decimals;
                }
                if (OnDecremented != null)
                    OnDecremented(this, new EventArgs<string>(Value.ToString()));
            }
        }

    }
}
