/*
 * Provides a generic up/down grid cell in which the renderer does the stepping itself, plus a
 * UInt32 model and renderer built on it. The model's CreateRenderer hands out
 * UInt32NumericUpDownCellRenderer instances. Their OnInitialize copies minimum, maximum, start
 * value, step and wrap from the cell's numeric up/down style into fields shared with the generic
 * base. On a button click the base parses the text, steps it through the abstract Add and
 * Substract, wraps or clamps it with Max and Min, and writes it back.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Syncfusion.Diagnostics;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels
{
[Serializable]
[Obsolete]
internal class UInt32NumericUpDownCellModel : Syncfusion.Windows.Forms.Grid.GridNumericUpDownCellModel
{

    #region CONSTRUCTORS
    /// <summary>
    /// Deserialization constructor; the base model restores all state.
    /// </summary>
    public UInt32NumericUpDownCellModel(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public UInt32NumericUpDownCellModel(Syncfusion.Windows.Forms.Grid.GridModel grid)
        : base(grid)
    {
    }
    #endregion

    #region METHODS & FUNCTIONS
    /// <summary>
    /// Every renderer created here uses this model, so cells of this model step as UInt32.
    /// </summary>
    public override Syncfusion.Windows.Forms.Grid.GridCellRendererBase CreateRenderer(Syncfusion.Windows.Forms.Grid.GridControlBase control)
    {
        return new UInt32NumericUpDownCellRenderer(control, this);
    }

    #endregion END METHODS & FUNCTIONS
}

[Obsolete]
internal class UInt32NumericUpDownCellRenderer : NumericUpDownCellRendererTemplate<uint>
{
    #region CONSTRUCTORS
    public UInt32NumericUpDownCellRenderer(Syncfusion.Windows.Forms.Grid.GridControlBase grid, Syncfusion.Windows.Forms.Grid.GridCellModelBase cellModel)
        :
        base(grid, cellModel)
    {
        // Used only until OnInitialize replaces it with the step from the cell style.
        m_step = 1;	// default static value
    }
    #endregion END CONSTRUCTORS

    #region METHODS & FUNCTIONS
    /// <summary>
    /// A negative minimum or start value becomes 0, and a maximum at or above uint.MaxValue becomes
    /// uint.MaxValue, so the casts stay in range. For example, Minimum -5, Maximum 100 and
    /// StartValue -1 give the range 0..100 with a start of 0.
    /// </summary>
    protected override void OnInitialize(int rowIndex, int colIndex)
    {
        base.OnInitialize(rowIndex, colIndex);

        Syncfusion.Windows.Forms.Grid.GridNumericUpDownCellInfo nnd = Grid.Model[rowIndex, colIndex].ReadOnlyNumericUpDown;

        m_wrap = nnd.WrapValue;
        long lMin = nnd.Minimum;
        // check for valid ranges for UInt32
        if (lMin <= uint.MinValue)
            lMin = uint.MinValue;
        m_minimum = (uint)lMin;
        // Both bounds are always marked present, so the base's wrap and clamp logic always applies
        // to these cells.
        m_hasMinimum = true;


        long lMax = nnd.Maximum;
        // check for valid ranges for UInt32
        if (lMax >= uint.MaxValue)
            lMax = uint.MaxValue;

        m_maximum = (uint)lMax;
        m_hasMaximum = true;

        long lStart = nnd.StartValue;
        // check for valid ranges for UInt32
        if (lStart <= uint.MinValue)
            lStart = uint.MinValue;
        m_initialValue = (uint)lStart;

        m_step = (uint)nnd.Step;
    }

    protected override uint Max(uint val1, uint val2)
    {
        return System.Math.Max(val1, val2);
    }

    protected override uint Min(uint val1, uint val2)
    {
        return System.Math.Min(val1, val2);
    }

    /// <summary>
    /// Parsing with the invariant culture does not depend on the user's locale. Text such as "-1"
    /// or "abc" throws, and OnButtonClicked handles that.
    /// </summary>
    protected override uint Parse(string strText)
    {
        return uint.Parse(strText, System.Globalization.CultureInfo.InvariantCulture);
    }

    protected override uint Add(uint val1, uint val2)
    {
        return val1 + val2;
    }

    /// <summary>
    /// Stops at zero instead of wrapping below it: 2 minus a step of 3 gives 0.
    /// </summary>
    protected override uint Substract(uint val1, uint val2)
    {
        return val1 < val2 ? uint.MinValue : val1 - val2;
    }
    #endregion
}

[Obsolete]
internal abstract class NumericUpDownCellRendererTemplate<NumericType> : Syncfusion.Windows.Forms.Grid.GridTextBoxCellRenderer
    where NumericType : IComparable
{
    #region ATTRIBUTES
    Syncfusion.Windows.Forms.Grid.GridCellUpDownButton m_upArrowButton;
    Syncfusion.Windows.Forms.Grid.GridCellUpDownButton m_downArrowButton;

    /// <summary>
    /// Range, wrap and step settings are filled in by the derived OnInitialize and read by
    /// OnButtonClicked. When a has-flag is false, the matching bound or start value is ignored.
    /// </summary>
    protected bool m_wrap;
    protected bool m_hasMinimum;
    protected bool m_hasMaximum;
    protected bool m_hasInitialValue;
    protected NumericType m_minimum;
    protected NumericType m_maximum;
    protected NumericType m_initialValue;
    protected NumericType m_step;
    #endregion END ATTRIBUTES

    #region CONSTRUCTORS
    protected NumericUpDownCellRendererTemplate(Syncfusion.Windows.Forms.Grid.GridControlBase grid, Syncfusion.Windows.Forms.Grid.GridCellModelBase cellModel)
            :
        base(grid, cellModel)
    {
        // Set only here, so empty text always starts from m_initialValue.
        m_hasInitialValue = true;

        AddButton(m_upArrowButton = new Syncfusion.Windows.Forms.Grid.GridCellUpDownButton(this, ScrollButton.Up));
        AddButton(m_downArrowButton = new Syncfusion.Windows.Forms.Grid.GridCellUpDownButton(this, ScrollButton.Down));
    }
    #endregion END CONSTRUCTORS

    #region METHODS & FUNCTIONS
    #region ABSTRACT METHODS
    /// <summary>
    /// Type-specific arithmetic: Max and Min clamp results into the range, Parse reads the editor
    /// text, and Add and Substract apply one step.
    /// </summary>
    protected abstract NumericType Max(NumericType val1, NumericType val2);

    protected abstract NumericType Min(NumericType val1, NumericType val2);

    protected abstract NumericType Parse(string strText);

    protected abstract NumericType Add(NumericType val1, NumericType val2);

    protected abstract NumericType Substract(NumericType val1, NumericType val2);
    #endregion END ABSTRACT METHODS

    protected override void OnInitialize(int rowIndex, int colIndex)
    {
        base.OnInitialize(rowIndex, colIndex);
        // Invalidating both button rectangles makes the grid repaint the buttons for the newly
        // initialized cell.
        Grid.InternalInvalidate(m_upArrowButton.Bounds);
        Grid.InternalInvalidate(m_downArrowButton.Bounds);
    }

    /// <summary>
    /// The base wheel handling runs, and its result is replaced by true, so the event counts as
    /// handled.
    /// </summary>
    public override bool ProcessMouseWheel(MouseEventArgs e)
    {
        base.ProcessMouseWheel(e);
        return true;
    }

    // distributes the cell size into button bar and text area
    protected override Rectangle OnLayout(int rowIndex, int colIndex, Syncfusion.Windows.Forms.Grid.GridStyleInfo style, Rectangle innerBounds, Rectangle[] buttonsBounds)
    {
        // The layout is the same as the ICellConversion renderer's: a half-height up button over a
        // half-height down button, placed at the left edge when left alignment XOR right-to-left
        // holds and at the right edge otherwise, with the text width reduced by the bar width.
        if (this.OnQueryShowButtons(rowIndex, colIndex, style))
        {
            int buttonWidth = Model.ButtonBarSize.Width;
            Rectangle buttonBarBounds;
            if ((style.TextAlign == Syncfusion.Windows.Forms.Grid.GridTextAlign.Left) != Grid.IsRightToLeft())
            {
                buttonBarBounds = new Rectangle(innerBounds.Left, innerBounds.Top, buttonWidth, innerBounds.Height);
                Syncfusion.Windows.Forms.Grid.GridUtil.OffsetLeft(ref innerBounds, buttonWidth);
            }
            else
            {
                buttonBarBounds = new Rectangle(innerBounds.Right - buttonWidth, innerBounds.Top, buttonWidth, innerBounds.Height);
            }

            buttonBarBounds.Inflate(0, -1);
            buttonBarBounds.Height = buttonBarBounds.Height / 2;
            buttonsBounds[0] = buttonBarBounds;

            buttonBarBounds.Offset(0, buttonBarBounds.Height);
            buttonsBounds[1] = buttonBarBounds;

            innerBounds.Width -= buttonWidth;
        }

        return innerBounds;
    }


    /// <summary>
    /// BeginEdit comes first so that TextBoxText is the live editor text. The base handler runs
    /// after the new value is written.
    /// </summary>
    protected override void OnButtonClicked(int rowIndex, int colIndex, int button)
    {
        // put the cell edit mode
        CurrentCell.BeginEdit();
        // get the cell string from text area
        string strText = this.TextBoxText;
        // if the text is editable
        if (!this.IsReadOnly())
        {
            // initialise with minimum value
            NumericType initialValue = m_minimum;
            // Empty text is not stepped. It just takes the start value, or the minimum, and then
            // goes through the range clamp below.
            if (Syncfusion.Windows.Forms.Grid.GridUtil.IsEmpty(strText))  //if text empty, take initial value
            {
                if (m_hasInitialValue)
                    initialValue = m_initialValue;
                else
                    initialValue = m_minimum;
            }
            else
            {
                // get values from edition fields
                try
                {
                    initialValue = Parse(strText);

                    // With min 0, max 10 and step 3: "9" Up gives 12, which is clamped to 10
                    // below. "10" Up gives 0 with wrap and stays 10 without wrap.
                    if (button == (int)ScrollButton.Up)  // up button
                    {
                    // for max, increment from one step
                        if (!m_hasMaximum ||
                            initialValue.CompareTo(m_maximum) < 0)
                        {
                            initialValue = Add(initialValue, m_step);
                        }
                        else if (m_wrap && m_hasMinimum)
                        {
                            initialValue = m_minimum;
                        }
                    }
                    else	// down button
                    {
                    // for min, decrement from one step
                        if (!m_hasMinimum ||
                            initialValue.CompareTo(m_minimum) > 0)
                        {
                            // Down mirrors Up: "2" with step 3 gives 0 through the UInt32
                            // Substract, and "0" with wrap jumps to m_maximum.
                            initialValue = Substract(initialValue, m_step);
                        }
                        else if (m_wrap && m_hasMaximum)
                        {
                            initialValue = m_maximum;
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceUtil.TraceExceptionCatched(ex);

                    // If the exception manager reports the exception as handled, the value falls
                    // back to the start value instead of the unparsable text. Otherwise the
                    // exception is rethrown.
                    if (!Syncfusion.Windows.Forms.ExceptionManager.RaiseExceptionCatched(this, ex))
                        throw;

                    if (m_hasInitialValue)
                        initialValue = m_initialValue;
                    else
                        initialValue = m_minimum;
                }
            }

            // Clamping runs on every path, including the fallback and the empty-text start value.
            if (m_hasMinimum)
                initialValue = Max(m_minimum, initialValue);

            if (m_hasMaximum)
                initialValue = Min(m_maximum, initialValue);

            // update text area
            this.TextBoxText = initialValue.ToString();
        }
        base.OnButtonClicked(rowIndex, colIndex, button);
    }

    /// <summary>
    /// When the model rejects alpha keys, any character that is not a digit fails, including '-'.
    /// An empty string passes this loop. Base validation runs only after this check succeeds.
    /// </summary>
    public override bool ValidateString(string text)
    {
        bool ret = true;

        Syncfusion.Windows.Forms.Grid.GridNumericUpDownCellModel upDownModel = Model as Syncfusion.Windows.Forms.Grid.GridNumericUpDownCellModel;

        if (null != upDownModel && !upDownModel.AcceptAlphaKeys)
        {
            string str = text;
            for (int i = 0; i < str.Length; ++i)
            {
                if (!char.IsDigit(str[i]))	// digit should always be accepted
                {
                    ret = false;
                    break;
                }
            }
        }

        if (ret)	// if numeric validation ok, call base
            ret = base.ValidateString(text);

        return ret;
    }
    #endregion END METHODS & FUNCTIONS
}
}
