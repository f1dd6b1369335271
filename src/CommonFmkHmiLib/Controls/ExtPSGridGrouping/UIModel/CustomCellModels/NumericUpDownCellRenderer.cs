/*
 * Edits a grid text-box cell with up and down buttons, and hands the stepping to the
 * ICellConversion object stored in the cell's Tag. OnInitialize picks up that object. OnBeginEdit
 * fills the editor with its edit-mode value. OnButtonClicked asks it for the incremented or
 * decremented form of the current text. OnLayout splits the cell into a half-height button pair
 * and a text area, and ValidateString can limit typed input to digits. The ICellConversion lives
 * in a field, so OnInitialize must run for a cell before it is edited or its buttons are clicked.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Syncfusion.Diagnostics;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels
{
internal sealed class NumericUpDownCellRenderer : Syncfusion.Windows.Forms.Grid.GridTextBoxCellRenderer
{

    private Syncfusion.Windows.Forms.Grid.GridCellUpDownButton m_upArrowButton;
    private Syncfusion.Windows.Forms.Grid.GridCellUpDownButton m_downArrowButton;
    /// <summary>
    /// Assigned only when the cell's Tag is an ICellConversion, and left unchanged otherwise.
    /// </summary>
    private ICellConversion m_cell;

    #region CONSTRUCTORS
    public NumericUpDownCellRenderer(Syncfusion.Windows.Forms.Grid.GridControlBase grid, Syncfusion.Windows.Forms.Grid.GridCellModelBase cellModel):
        base(grid, cellModel)
    {
        AddButton(m_upArrowButton = new Syncfusion.Windows.Forms.Grid.GridCellUpDownButton(this, ScrollButton.Up));
        AddButton(m_downArrowButton = new Syncfusion.Windows.Forms.Grid.GridCellUpDownButton(this, ScrollButton.Down));
    }
    #endregion END CONSTRUCTORS

    #region METHODS & FUNCTIONS
    protected override void OnInitialize(int rowIndex, int colIndex)
    {
        TextBox text = Control;

        base.OnInitialize(rowIndex, colIndex);
        // Invalidating both button rectangles makes the grid repaint the buttons for the newly
        // initialized cell.
        Grid.InternalInvalidate(m_upArrowButton.Bounds);
        Grid.InternalInvalidate(m_downArrowButton.Bounds);

        // Retrieve cell
        if (Grid.Model[rowIndex, colIndex].Tag is ICellConversion)
        {
            m_cell = (ICellConversion)Grid.Model[rowIndex, colIndex].Tag;
        }

        TextBox edit = this.Control;
    }

    /// <summary>
    /// The base wheel handling still runs, but returning true reports the event as handled whatever
    /// the base returned.
    /// </summary>
    public override bool ProcessMouseWheel(MouseEventArgs e)
    {
        base.ProcessMouseWheel(e);
        return true;
    }

    protected override void OnBeginEdit()
    {
        base.OnBeginEdit();

        // Appending a space and then cutting the last character sets the editor text twice and
        // leaves exactly the edit-mode value: "12" becomes "12 " and then "12", and a null value
        // ends as an empty string.
        this.ControlText = m_cell.GetEditModeValueOfEditionAttribute() + " ";
        this.ControlText = this.ControlText.Substring(0, this.ControlText.Length - 1);
    }
    
    // distributes the cell size into button bar and text area
    protected override Rectangle OnLayout(int rowIndex, int colIndex, Syncfusion.Windows.Forms.Grid.GridStyleInfo style, Rectangle innerBounds, Rectangle[] buttonsBounds)
    {
        // Example with inner bounds (0,0,60,20) and a button bar 16 wide: for right-aligned text
        // the bar is (44,0,16,20), after Inflate(0,-1) it is (44,1,16,18), the up half is
        // (44,1,16,9), the down half is (44,10,16,9), and the text width drops to 44. Left
        // alignment XOR right-to-left puts the bar on the left edge instead.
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
    /// BeginEdit runs first so that TextBoxText reflects the live editor. The base handler is
    /// called last, after the new text is written.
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
            // initialise with the current edition value
            string initialValue = m_cell.GetEditModeValueOfEditionAttribute();
            // Empty text is replaced by the edit-mode value before stepping, so the first click
            // steps from the stored value and not from nothing.
            if (Syncfusion.Windows.Forms.Grid.GridUtil.IsEmpty(strText))  //if text empty, take initial value
            {
                strText = initialValue;                
            }
            try
            {
                if (button == (int)System.Windows.Forms.ScrollButton.Up)
                {
                    // Increment from one step on the displayed edition value
                    string v = m_cell.GetEditModeIncrementedValueOfEditionAttribute(strText);
                    // A null result from the conversion leaves the displayed text as it was.
                    if (v != null)
                    {
                        initialValue = v;
                    }
                    else
                    {
                        initialValue = strText; // keep previous value
                    }
                }
                else	// down button
                {
                    // Decrement from one step on the displayed edition value
                    string v = m_cell.GetEditModeDecrementedValueOfEditionAttribute(strText);
                    if (v != null)
                    {
                        initialValue = v;
                    }
                    else
                    {
                        initialValue = strText; // keep previous value
                    }
                }
            }
            catch (Exception ex)
            {
                TraceUtil.TraceExceptionCatched(ex);

                // If the exception manager reports the exception as handled, initialValue still
                // holds the edit-mode value, and that value is written to the editor. Otherwise
                // the exception is rethrown.
                if (!Syncfusion.Windows.Forms.ExceptionManager.RaiseExceptionCatched(this, ex))
                    throw;
            }

            // update text area
            this.TextBoxText = initialValue;
        }
        base.OnButtonClicked(rowIndex, colIndex, button);
    }

    /// <summary>
    /// When the model is a numeric up/down model that rejects alpha keys, any character other than
    /// a digit fails, including '-' and '.'. An empty string passes this loop. Base validation runs
    /// only if this check passes.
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
