/*
 * Holds the display settings for a button drawn in a grid cell: which side it sits on, its width
 * and indent, its caption with its colour and alignment, its background colour and whether that
 * colour is forced, whether it is enabled or flat, and an optional image. Every setting is a plain
 * field behind a get/set property with no checks, so any value is stored as given, including null
 * text or a negative width. The constructor and _Default supply the starting values.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.CustomCellModels
{
	/// <summary>
	/// Summary description for NodeButtonStaticInfo.
	/// </summary>
	internal sealed class NodeButtonStaticInfo
	{
		#region Private Members

		private bool						m_IsLeft;

		private int							m_Width;

		private int							m_Indent;

		private string						m_Text;

		private Color						m_TextColor;

		private Color						m_BackColor;

		private bool						m_Enabled;

		private bool						m_ForceBackColor;

        private global::Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment  m_TextHorizontalAlignment;

        private global::Syncfusion.Windows.Forms.Grid.GridVerticalAlignment    m_TextVerticalAlignment;

		private bool						m_FlatStyle;

        private System.Drawing.Image         m_ButtonImage;

		#endregion
	
		#region Constants

		/// <summary>
		/// Starting value for m_Width, in the same units as the Width property.
		/// </summary>
		public const int									_BUTTON_DEFAULT_SIZE = 20;

		#endregion
	
		#region Public Constructors

		/// <summary>
		/// Public parameterless constructor.
		/// </summary>
        public NodeButtonStaticInfo()
		{
			m_IsLeft				= true;
            m_Width					= _BUTTON_DEFAULT_SIZE;
			m_Indent				= 0;
			// The caption starts as null rather than empty, so code that reads Text must allow for
			// a missing caption.
			m_Text					= null;
			m_TextColor				= Color.Black;
			m_Enabled				= true;
			// Starts from the Windows Forms default control background, and ForceBackColor starts
			// false.
			m_BackColor				= Control.DefaultBackColor;
			m_ForceBackColor		= false;
            m_TextHorizontalAlignment       = global::Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
            m_TextVerticalAlignment         = global::Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Middle;
			// m_ButtonImage is not assigned here, so it stays null until ButtonImage is set.
			m_FlatStyle				= false;
		}

		#endregion

		#region Public Static Methods

		/// <summary>
		/// Function  _Default().
		/// </summary>
		/// <returns>NodeButtonStaticInfo return value.</returns>
        public static NodeButtonStaticInfo _Default()
		{			
			// Returns a new instance on each call, so changing one result does not alter the
			// defaults seen by other callers.
			return new NodeButtonStaticInfo();
		}

		#endregion

		#region Public Properties

		public bool IsLeft
		{
			get
			{
				return m_IsLeft;
			}
			set
			{
				m_IsLeft = value;
			}
		}

		public int Width
		{
			get
			{
				return m_Width;
			}
			set
			{
				m_Width = value;
			}
		}

		public int Indent
		{
			get
			{
				return m_Indent;
			}

			set
			{
				m_Indent = value;
			}
		}

		public string Text
		{
			get
			{
				return m_Text;
			}

			set
			{
				m_Text = value;
			}
		}

		public Color TextColor
		{
			get
			{
				return m_TextColor;
			}

			set
			{
				m_TextColor = value;
			}
		}

		public bool Enabled
		{
			get
			{
				return m_Enabled;
			}

			set
			{
				m_Enabled = value;
			}
		}

		public Color BackColor
		{
			get
			{
				return m_BackColor;
			}
			set
			{
				m_BackColor = value;
			}
		}

		public bool ForceBackColor
		{
			get
			{
				return m_ForceBackColor;
			}
			set
			{
				m_ForceBackColor = value;
			}
		}

        /// <summary>
        /// Starts as Middle, and HorizontalAlignment starts as Center, from the constructor.
        /// </summary>
        public global::Syncfusion.Windows.Forms.Grid.GridVerticalAlignment VerticalAlignment
		{
			get
			{
				return m_TextVerticalAlignment;
			}
			set
			{
				m_TextVerticalAlignment = value;
			}
		}


        public global::Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment HorizontalAlignment
		{
			get
			{
				return m_TextHorizontalAlignment;
			}
			set
			{
				m_TextHorizontalAlignment = value;
			}
		}

		public bool FlatStyle
		{
			get
			{
				return m_FlatStyle;
			}
			set
			{
				m_FlatStyle = value;
			}
		}

        /// <summary>
        /// The setter stores the image reference as given, and this class never copies or disposes
        /// it.
        /// </summary>
        public System.Drawing.Image ButtonImage
        {
            get
            {
                return this.m_ButtonImage;
            }
            set
            {
                this.m_ButtonImage = value;
            }
        }
        
        #endregion // of Public Properties
	}
}
