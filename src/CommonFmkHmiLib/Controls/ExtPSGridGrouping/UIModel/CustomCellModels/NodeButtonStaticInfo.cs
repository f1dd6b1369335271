/*
 * Holds the display settings of one node button: side, width, indent, text, colors, text
 * alignment, flat style and image. The constructor fills in the defaults, and every property reads
 * or writes its field directly. The properties do no validation and raise no change notification,
 * so a value such as a negative Width is kept exactly as given.
 */
using System.Drawing;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Grid;

using Syncfusion.Windows.Forms.Grid.Grouping;

using Syncfusion.Grouping;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels
{
internal sealed class NodeButtonStaticInfo
{
    private bool m_IsLeft;

    private int m_Width;

    private int m_Indent;

    private string m_Text;

    private Color m_TextColor;

    private Color m_BackColor;

    private bool m_Enabled;

    private bool m_ForceBackColor;

    private GridHorizontalAlignment m_TextHorizontalAlignment;

    private GridVerticalAlignment m_TextVerticalAlignment;

    private bool m_FlatStyle;

    /// <summary>
    /// The constructor never sets this field, so it stays null until ButtonImage is assigned.
    /// </summary>
    private Image m_ButtonImage;

    /// <summary>
    /// Starting value of Width, which the constructor copies into m_Width.
    /// </summary>
    public const int _BUTTON_DEFAULT_SIZE = 20;

    public NodeButtonStaticInfo()
    {
        m_IsLeft = true;
        m_Width = _BUTTON_DEFAULT_SIZE;
        m_Indent = 0;
        m_Text = null;
        m_TextColor = Color.Black;
        m_Enabled = true;
        // Takes the standard Windows Forms control back color at the moment of construction.
        m_BackColor = Control.DefaultBackColor;
        m_ForceBackColor = false;
        m_TextHorizontalAlignment = GridHorizontalAlignment.Center;
        m_TextVerticalAlignment = GridVerticalAlignment.Middle;
        m_FlatStyle = false;
    }

    /// <summary>
    /// Builds a new instance on every call instead of sharing one, so a caller can change the
    /// returned settings without affecting any other user.
    /// </summary>
    public static NodeButtonStaticInfo _Default()
    {
        return new NodeButtonStaticInfo();
    }

    public bool IsLeft
    {
        get { return m_IsLeft; }
        set { m_IsLeft = value; }
    }

    public int Width
    {
        get { return m_Width; }
        set { m_Width = value; }
    }

    public int Indent
    {
        get { return m_Indent; }
        set { m_Indent = value; }
    }

    public string Text
    {
        get { return m_Text; }
        set { m_Text = value; }
    }

    public Color TextColor
    {
        get { return m_TextColor; }
        set { m_TextColor = value; }
    }

    public bool Enabled
    {
        get { return m_Enabled; }
        set { m_Enabled = value; }
    }

    public Color BackColor
    {
        get { return m_BackColor; }
        set { m_BackColor = value; }
    }

    public bool ForceBackColor
    {
        get { return m_ForceBackColor; }
        set { m_ForceBackColor = value; }
    }

    public GridVerticalAlignment VerticalAlignment
    {
        get { return m_TextVerticalAlignment; }
        set { m_TextVerticalAlignment = value; }
    }

    public GridHorizontalAlignment HorizontalAlignment
    {
        get { return m_TextHorizontalAlignment; }
        set { m_TextHorizontalAlignment = value; }
    }

    public bool FlatStyle
    {
        get { return m_FlatStyle; }
        set { m_FlatStyle = value; }
    }

    public Image ButtonImage
    {
        get { return m_ButtonImage; }
        set { m_ButtonImage = value; }
    }
}
}
