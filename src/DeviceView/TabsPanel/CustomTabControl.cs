// DeviceView.TabsPanel.CustomTabControl
using ArchitectureLayer.Architecture;
using KernelInterfaces.Architecture;
using ParametersManager.Valorizations.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace DeviceView.TabsPanel
{
	public partial class CustomTabControl : TabControl
	{
		/// <summary>
		/// Kernel supplying the service manager and DTM mode. It has only a setter and must be set
		/// before tabs are closed or reopened or Ctrl+Alt+R is pressed, since those paths call it
		/// with no null check.
		/// </summary>
		private IKernel kernel;

		private ToolStripMenuItem contextMenuItem;

		/// <summary>
		/// Created lazily from SelectedTabForeColor on first read; changing SelectedTabForeColor
		/// afterwards does not replace a brush that already exists.
		/// </summary>
		private Brush selectedTabTextColor;

		/// <summary>
		/// Last menu item built by OnMouseDown or AddClosedTabPageToContextMenu; each creates a new
		/// one and adds it only when no item has the same text.
		/// </summary>
		private ToolStripItem toolStripItem;

		/// <summary>
		/// Index of the header the mouse was last over, set by OnMouseMove and by OnSelecting
		/// during a closer click. It can outlive removed tabs, so readers compare it with
		/// TabPages.Count first.
		/// </summary>
		private int activeindex;

		/// <summary>
		/// Set by OnMouseDown while a closer click is handled and cleared by OnMouseMove; while it
		/// is true, OnSelecting cancels any tab change.
		/// </summary>
		private bool isCloseButtonSelected;

		/// <summary>
		/// Per-tab data keyed by the id given to AddTabPageInfo, but other members look it up by a
		/// tab page's Text. Positions 0 to 5 go to the add and remove services, position 6 picks
		/// removing (true) or hiding (false) on close, and position 8 set to false hides the
		/// closer.
		/// </summary>
		private Dictionary<string, List<object>> tabPageInfo = new Dictionary<string, List<object>>();

		/// <summary>
		/// Point of the last mouse press; a left-button move outside the system drag rectangle
		/// around it starts dragging a tab.
		/// </summary>
		private Point DragStartPosition = Point.Empty;

		/// <summary>
		/// Regular, bold and disabled fonts are all 14 pixel Arial, sized in pixels rather than
		/// points.
		/// </summary>
		private Font font = new Font("Arial", 14f, FontStyle.Regular, GraphicsUnit.Pixel);

		private Font selectedTabFont = new Font("Arial", 14f, FontStyle.Bold, GraphicsUnit.Pixel);

		private Font disabledTabFont = new Font("Arial", 14f, FontStyle.Regular, GraphicsUnit.Pixel);

		private Brush tabTextColor = new SolidBrush(Color.White);

		private Color tabBackColor = Color.White;

		private const string SAVE_REQUIRED = "<SaveRequest saveNow = \"true\"/>";

		private bool showTabCloser = true;

		/// <summary>
		/// Pixels GetTabHeaderRect cuts from the right of each header, leaving a gap between
		/// neighbouring tabs.
		/// </summary>
		private int tabHeaderGap = 5;

		/// <summary>
		/// Corner radius of the rounded header outline; AddTabBorder turns 0 into 1, which also
		/// changes what TabHeaderCurve returns.
		/// </summary>
		private int tabCurveradius = 8;

		private float tabBorderWidth = 1f;

		private float tabHeaderBorderWidth = 1f;

		/// <summary>
		/// Index reported by the last OnSelected; PaintTabText draws the tab at this index in the
		/// selected style.
		/// </summary>
		private int SelectedIndexEx;

		/// <summary>
		/// Texts of tabs registered with position 8 set to false; these tabs get no closer, and
		/// closer hover and clicks are ignored for them.
		/// </summary>
		private List<string> closableTabList = new List<string>();

		public IKernel Kernel
		{
			set
			{
				kernel = value;
			}
		}

		public Color TabBorderColor { get; set; } = Color.FromArgb(61, 205, 88);

		/// <summary>
		/// Names of tabs the user closed: OnMouseDown adds a name when a tab is removed, and the
		/// reopen menu handler removes it.
		/// </summary>
		public ListOfStringsAttribute ClosedTabPageList { get; set; }

		public bool IsMouseOver { get; set; }

		[Browsable(true)]
		public Color TabHeaderBackGroundColor { get; set; } = Color.FromArgb(61, 205, 88);

		[Browsable(true)]
		public Color DisbaledTabColor { get; set; } = Color.FromArgb(61, 205, 88);

		[Browsable(true)]
		public Color DisbaledTabTextColor { get; set; } = Color.FromArgb(159, 160, 164);

		/// <summary>
		/// Optional paint settings: without them the page area below the headers is not filled.
		/// Only a Design of "V1" draws header backgrounds, header outlines and the page border.
		/// </summary>
		internal TabSettings TabSettings { get; set; }

		/// <summary>
		/// Values of zero or below are ignored and the old width is kept; TabHeaderBorderWidth
		/// follows the same rule.
		/// </summary>
		[Browsable(true)]
		public float TabBorderWidth
		{
			get
			{
				return tabBorderWidth;
			}
			set
			{
				if ((double)value > 0.0)
				{
					tabBorderWidth = value;
				}
			}
		}

		[Browsable(true)]
		public float TabHeaderBorderWidth
		{
			get
			{
				return tabHeaderBorderWidth;
			}
			set
			{
				if ((double)value > 0.0)
				{
					tabHeaderBorderWidth = value;
				}
			}
		}

		/// <summary>
		/// Reads return TabBackColor; writes pass TabBackColor on to the base control.
		/// </summary>
		public override Color BackColor
		{
			get
			{
				return TabBackColor;
			}
			set
			{
				base.BackColor = TabBackColor;
			}
		}

		[Browsable(true)]
		public Color TabBackColor
		{
			get
			{
				return tabBackColor;
			}
			set
			{
				tabBackColor = value;
				Invalidate();
			}
		}

		[Browsable(true)]
		public Font DisabledTabFont
		{
			get
			{
				return disabledTabFont;
			}
			set
			{
				// A null font is ignored, but the control still repaints. SelectedTabFont,
				// SelectedTabTextColor and TabTextColor follow the same rule, while Font accepts
				// null.
				if (value != null)
				{
					disabledTabFont = value;
				}
				Refresh();
			}
		}

		[Browsable(true)]
		public override Font Font
		{
			get
			{
				return font;
			}
			set
			{
				font = value;
				Refresh();
			}
		}

		[Browsable(true)]
		public Font SelectedTabFont
		{
			get
			{
				return selectedTabFont;
			}
			set
			{
				if (value != null)
				{
					selectedTabFont = value;
				}
				Refresh();
			}
		}

		[Browsable(true)]
		public Brush SelectedTabTextColor
		{
			get
			{
				if (selectedTabTextColor == null)
				{
					selectedTabTextColor = new SolidBrush(SelectedTabForeColor);
				}
				return selectedTabTextColor;
			}
			set
			{
				if (value != null)
				{
					selectedTabTextColor = value;
				}
				Refresh();
			}
		}

		public Color SelectedTabForeColor { get; set; }

		public Color SelectedTabBackColor { get; set; }

		[Browsable(true)]
		public Brush TabTextColor
		{
			get
			{
				return tabTextColor;
			}
			set
			{
				if (value != null)
				{
					tabTextColor = value;
				}
				Refresh();
			}
		}

		[Browsable(true)]
		public bool ShowTabCloser
		{
			get
			{
				return showTabCloser;
			}
			set
			{
				showTabCloser = value;
				Refresh();
			}
		}

		[Browsable(true)]
		public int TabHeaderCurve
		{
			get
			{
				return tabCurveradius;
			}
			set
			{
				tabCurveradius = value;
				Refresh();
			}
		}

		[Browsable(true)]
		public int TabHeaderGap
		{
			get
			{
				return tabHeaderGap;
			}
			set
			{
				tabHeaderGap = value;
				Refresh();
			}
		}

		/// <summary>
		/// Cursor position in client coordinates. With RightToLeftLayout the X is mirrored, so at
		/// width 400 a client X of 100 becomes 300.
		/// </summary>
		public Point MousePosition
		{
			get
			{
				Point result = PointToClient(Control.MousePosition);
				if (RightToLeftLayout)
				{
					result.X = base.Width - result.X;
				}
				return result;
			}
		}

		/// <summary>
		/// UserPaint with double buffering hands all drawing to OnPaint, Fixed size mode keeps
		/// headers equal in width, AllowDrop enables reordering by drag, and the new context menu
		/// collects entries for reopening closed tabs.
		/// </summary>
		public CustomTabControl()
		{
			SetStyle(ControlStyles.UserPaint, value: true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, value: true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, value: true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, value: true);
			SetStyle(ControlStyles.ResizeRedraw, value: true);
			base.SizeMode = TabSizeMode.Fixed;
			AllowDrop = true;
			base.ContextMenuStrip = new ContextMenuStrip();
		}

		/// <summary>
		/// Only the first registration of an id counts. The list needs a bool at position 8 here
		/// and at position 6 for closing, or the casts throw.
		/// </summary>
		public void AddTabPageInfo(string id, List<object> list)
		{
			if (tabPageInfo != null && !tabPageInfo.ContainsKey(id))
			{
				tabPageInfo.Add(id, list);
				if (!(bool)list[8] && closableTabList != null && !closableTabList.Contains(id))
				{
					closableTabList.Add(id);
				}
			}
		}

		private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			Rectangle rectangle = new Rectangle(base.ClientRectangle.X, base.ClientRectangle.Y, base.ClientRectangle.Width, base.ItemSize.Height);
			// The menu opens only over the header strip, a band from the client top as tall as
			// ItemSize, so right-clicking inside a page shows nothing.
			if (!rectangle.Contains(MousePosition))
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Reopens a closed tab. The item's text is the key into tabPageInfo, and entries 0 to 5 go
		/// to the add service with an empty string between 4 and 5. The name then leaves
		/// ClosedTabPageList, a save is requested in IDTM mode, and the item leaves the menu. An
		/// unknown text changes nothing, because TryGetValue sets the list to null.
		/// </summary>
		private void toolStripItem_Click(object sender, EventArgs e)
		{
			List<object> list = new List<object>();
			string text = ((ToolStripMenuItem)sender).Text;
			tabPageInfo.TryGetValue(text, out list);
			if (list != null)
			{
				kernel.ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.AddTab", list[0].ToString(), list[1].ToString(), list[2].ToString(), list[3].ToString(), list[4].ToString(), "", list[5].ToString());
				ClosedTabPageList.Remove(text);
				if (kernel.DtmMode == DtmMode.IDTM)
				{
					NotifyToFDTSaveRequest();
				}
				base.ContextMenuStrip.Items.Remove((ToolStripMenuItem)sender);
			}
		}

		/// <summary>
		/// With no header under the cursor the drop is refused; otherwise a dragged TabPage swaps
		/// places with the hovered one and stays selected.
		/// </summary>
		protected override void OnDragOver(DragEventArgs drgevent)
		{
			base.OnDragOver(drgevent);
			TabPage tabPage = HoverTab();
			if (tabPage == null)
			{
				drgevent.Effect = DragDropEffects.None;
				return;
			}
			if (drgevent.Data.GetDataPresent(typeof(TabPage)))
			{
				drgevent.Effect = DragDropEffects.Move;
				TabPage tabPage2 = (TabPage)drgevent.Data.GetData(typeof(TabPage));
				if (tabPage == tabPage2)
				{
					return;
				}
				Rectangle tabHeaderRect = GetTabHeaderRect(TabPages.IndexOf(tabPage));
				// Shrinking by 3 pixels a side means a swap only triggers well inside a header: a
				// 100 by 30 header at 0,0 reacts only from 3,3 to 97,27.
				tabHeaderRect.Inflate(-3, -3);
				if (tabHeaderRect.Contains(PointToClient(new Point(drgevent.X, drgevent.Y))) && SwapTabPages(tabPage2, tabPage))
				{
					SelectedTab = tabPage2;
				}
			}
		}

		protected override void OnSelected(TabControlEventArgs e)
		{
			base.OnSelected(e);
			// Kept for painting, so the highlighted tab follows the last completed selection.
			SelectedIndexEx = e.TabPageIndex;
			Invalidate();
		}

		protected override void OnSelecting(TabControlCancelEventArgs e)
		{
			// A click on a closer must not switch tabs, so the change is cancelled and only its
			// index is kept. TabPageEx pages that are not Selectable are refused as well.
			if (isCloseButtonSelected)
			{
				activeindex = e.TabPageIndex;
				e.Cancel = true;
			}
			else if (e.TabPage is TabPageEx && !((TabPageEx)(object)e.TabPage).Selectable)
			{
				e.Cancel = true;
			}
			else
			{
				base.OnSelecting(e);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			isCloseButtonSelected = false;
			// Finds the header under the pointer; if none matches, activeindex keeps its previous
			// value.
			int tabIndex = 0;
			foreach (TabPage tabPage in TabPages)
			{
				if (GetTabHeaderRect(tabIndex).Contains(e.Location))
				{
					activeindex = tabIndex;
				}
				tabIndex++;
			}
			if (e.Button != MouseButtons.Left)
			{
				// Hover highlight, only for a tab that shows a closer while the pointer is on it.
				// The red circle and white cross are drawn straight onto the screen with
				// CreateGraphics, so the next OnPaint restores the plain black cross.
				if (activeindex >= TabPages.Count || closableTabList.Contains(TabPages[activeindex].Text) || !showTabCloser || !GetTabCloserRect(activeindex).Contains(e.Location))
				{
					return;
				}
				GraphicsPath closerButtonPath;
				using (closerButtonPath = GetCloserButtonPath(GetTabCloserRect(activeindex)))
				{
					using (SolidBrush brush = new SolidBrush(Color.FromArgb(193, 53, 53)))
					using (Graphics graphics = CreateGraphics())
					{
						graphics.FillPath(brush, closerButtonPath);
					}
				}
				GraphicsPath closerPath;
				using (closerPath = GetCloserPath(GetTabCloserRect(activeindex)))
				{
					using (Pen pen = new Pen(Color.White))
					using (Graphics graphics = CreateGraphics())
					{
						graphics.DrawPath(pen, closerPath);
					}
				}
			}
			else
			{
				// Drag threshold spans SystemInformation.DragSize on each side of the press point.
				// A 4 by 4 drag size around 50,10 gives 46,6 to 54,14; leaving it over a header
				// with the left button down starts DoDragDrop.
				Rectangle rectangle = new Rectangle(DragStartPosition, Size.Empty);
				rectangle.Inflate(SystemInformation.DragSize);
				TabPage tabPage2 = HoverTab();
				if (tabPage2 != null && !rectangle.Contains(e.X, e.Y))
				{
					DoDragDrop(tabPage2, DragDropEffects.All);
				}
				DragStartPosition = Point.Empty;
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// Ctrl+Alt+R asks the kernel for the custom tab service, after the base handler runs.
			if (e.Control && e.Alt && e.KeyCode == Keys.R)
			{
				kernel.ServicesManager.ExecuteInternalService("DisplayCustomTabService");
			}
		}

		/// <summary>
		/// Adds a reopen entry for a tab closed elsewhere. An item with the same text is never
		/// added twice, and clicking it runs the same reopen handler.
		/// </summary>
		public void AddClosedTabPageToContextMenu(string tabPageName)
		{
			toolStripItem = new ToolStripMenuItem(tabPageName);
			toolStripItem.Click += toolStripItem_Click;
			bool notYetInMenu = true;
			ToolStripItemCollection items = base.ContextMenuStrip.Items;
			foreach (ToolStripMenuItem item in items)
			{
				if (item.Text.Equals(toolStripItem.Text))
				{
					notYetInMenu = false;
				}
			}
			if (notYetInMenu)
			{
				base.ContextMenuStrip.Items.Add(toolStripItem);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			DragStartPosition = new Point(e.X, e.Y);
			// A press with closers hidden, on a tab without a closer, or outside the closer only
			// records the drag start.
			if (activeindex >= TabPages.Count || closableTabList.Contains(TabPages[activeindex].Text) || !showTabCloser)
			{
				return;
			}
			TabPage tabPage = TabPages[activeindex];
			if (!GetTabCloserRect(activeindex).Contains(e.Location))
			{
				return;
			}
			isCloseButtonSelected = true;
			toolStripItem = new ToolStripMenuItem(tabPage.Text);
			toolStripItem.Click += toolStripItem_Click;
			bool notYetInMenu = true;
			bool pageVisible = true;
			ToolStripItemCollection items = base.ContextMenuStrip.Items;
			foreach (ToolStripMenuItem item in items)
			{
				if (item.Text.Equals(toolStripItem.Text))
				{
					notYetInMenu = false;
				}
			}
			if (tabPageInfo != null)
			{
				List<object> list = new List<object>();
				tabPageInfo.TryGetValue(tabPage.Text, out list);
				if (list != null)
				{
					// Position 6 picks the close mode. True removes the tab through the service
					// and records its name in ClosedTabPageList, requesting a save in IDTM mode
					// when the name is new, and offers it in the menu. False only hides the tab
					// and adds no menu entry.
					pageVisible = (bool)list[6];
					if (pageVisible)
					{
						kernel.ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.RemoveTab", list[0].ToString(), list[1].ToString());
						if (ClosedTabPageList != null && !ClosedTabPageList.ContainsAsString(tabPage.Text))
						{
							ClosedTabPageList.Add(tabPage.Text);
							if (kernel.DtmMode == DtmMode.IDTM)
							{
								NotifyToFDTSaveRequest();
							}
						}
					}
					else
					{
						kernel.ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ChangeVisibilityOfTab", list[0].ToString(), list[1].ToString(), false);
					}
				}
			}
			if (notYetInMenu && pageVisible)
			{
				base.ContextMenuStrip.Items.Add(toolStripItem);
			}
			isCloseButtonSelected = false;
			// If the close leaves no tab selected, the first remaining tab is selected.
			if (SelectedTab == null && TabCount > 0)
			{
				SelectedTab = TabPages[0];
			}
		}

		private void NotifyToFDTSaveRequest()
		{
			// Raises the kernel SaveRequest event with saveNow set, the same payload as
			// SAVE_REQUIRED.
			kernel.ServicesManager.NotifyEvent("SaveRequest", "<SaveRequest saveNow = \"true\"/>");
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Drawing order matters: page background first, then the V1 page border, then the
			// headers on top. With no tabs nothing is drawn.
			if (TabCount > 0)
			{
				if (TabSettings != null)
				{
					DrawTabPageArea(e.Graphics);
				}
				if (TabSettings != null && "V1".Equals(TabSettings.Design))
				{
					PaintTabPageBorder(e.Graphics, 0);
				}
				PaintAllTheTabs(e);
			}
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			// The Opening handler is hooked when the control is created, and OnFontChanged is
			// raised so the base picks up the overridden Font.
			base.ContextMenuStrip.Opening += ContextMenuStrip_Opening;
			OnFontChanged(EventArgs.Empty);
		}

		private TabPage HoverTab()
		{
			// Hit-tests Cursor.Position converted to client coordinates, without the right-to-left
			// mirroring of MousePosition; the first header containing it wins.
			for (int i = 0; i <= TabCount - 1; i++)
			{
				if (GetTabHeaderRect(i).Contains(PointToClient(Cursor.Position)))
				{
					return TabPages[i];
				}
			}
			return null;
		}

		private void DrawTabPageArea(Graphics graphics)
		{
			Rectangle clientRectangle = ClientRectangle;
			Rectangle tabRect = GetTabRect(0);
			// Fills everything below the bottom of the first tab's rectangle with the settings'
			// page colour, parsed by HexToColor.
			int bottom = tabRect.Bottom;
			using (SolidBrush brush = new SolidBrush(TabSettings.TabPageBackColor.HexToColor()))
			{
				graphics.FillRectangle(brush, new Rectangle(clientRectangle.Left, bottom, clientRectangle.Width, clientRectangle.Height - bottom));
			}
		}

		private void PaintAllTheTabs(PaintEventArgs e)
		{
			if (TabCount <= 0)
			{
				return;
			}
			for (int i = 0; i < TabCount; i++)
			{
				PaintTab(e, i);
			}
		}

		private void PaintTab(PaintEventArgs e, int index)
		{
			// The outline path is always built, but non-V1 designs only get text and closer.
			GraphicsPath path = GetPath(index);
			if (TabSettings != null && "V1".Equals(TabSettings.Design))
			{
				PaintTabHeaderBackground(e.Graphics, index, path);
				PaintTabHeaderBorder(e.Graphics, path);
			}
			PaintTabText(e.Graphics, index);
			PaintTabCloser(e.Graphics, index);
		}

		private void PaintTabPageBorder(Graphics e, int index)
		{
			if (TabCount <= 0)
			{
				return;
			}
			// Outlines the page bounds grown by 1 pixel, starting and ending at the bottom-right
			// corner of the given header shifted by 1 pixel so the line joins that header; OnPaint
			// passes index 0.
			Rectangle bounds = TabPages[index].Bounds;
			bounds.Inflate(1, 1);
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.Reset();
			Rectangle tabHeaderRect = GetTabHeaderRect(index);
			tabHeaderRect.X++;
			tabHeaderRect.Y++;
			graphicsPath.AddLine(tabHeaderRect.Right, tabHeaderRect.Bottom, bounds.Right, bounds.Top);
			graphicsPath.AddLine(bounds.Right, bounds.Top, bounds.Right, bounds.Bottom);
			graphicsPath.AddLine(bounds.Right, bounds.Bottom, bounds.Left, bounds.Bottom);
			graphicsPath.AddLine(bounds.Left, bounds.Bottom, bounds.Left, bounds.Top);
			graphicsPath.AddLine(bounds.Left, bounds.Top, tabHeaderRect.Right, tabHeaderRect.Bottom);
			Pen pen = new Pen(TabBorderColor, TabBorderWidth);
			e.DrawPath(pen, graphicsPath);
			pen.Dispose();
		}

		private void PaintTabHeaderBackground(Graphics graph, int index, GraphicsPath path)
		{
			// A TabPageEx that is not Selectable gets DisbaledTabColor; every other tab gets
			// TabHeaderBackGroundColor.
			TabPageEx tabPageEx = TabPages[index] as TabPageEx;
			Brush brush = null;
			if (tabPageEx != null && !tabPageEx.Selectable)
			{
				brush = new SolidBrush(DisbaledTabColor);
			}
			else
			{
				brush = new SolidBrush(TabHeaderBackGroundColor);
			}
			graph.FillPath(brush, path);
			brush.Dispose();
		}

		private void PaintTabHeaderBorder(Graphics graph, GraphicsPath path)
		{
			using (Pen pen = new Pen(TabBorderColor, TabHeaderBorderWidth))
			{
				graph.DrawPath(pen, path);
			}
		}

		private void PaintTabText(Graphics graphics, int index)
		{
			TabPageEx tabPageEx = TabPages[index] as TabPageEx;
			graphics.SmoothingMode = SmoothingMode.HighQuality;
			graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
			Rectangle tabTextRect = GetTabTextRect(index);
			// Only TabPageEx pages get text. The selected index takes precedence over the disabled
			// style; disabled pages then use the disabled font and colour, and the rest use Font
			// and TabTextColor.
			if (tabPageEx != null && SelectedIndexEx == index)
			{
				graphics.DrawString(tabPageEx.Text, SelectedTabFont, SelectedTabTextColor, tabTextRect, GetStringFormat());
				return;
			}
			if (tabPageEx != null && !tabPageEx.Selectable)
			{
				using (SolidBrush brush = new SolidBrush(DisbaledTabTextColor))
				{
					graphics.DrawString(tabPageEx.Text, DisabledTabFont, brush, tabTextRect, GetStringFormat());
				}
			}
			else if (tabPageEx != null)
			{
				graphics.DrawString(tabPageEx.Text, Font, TabTextColor, tabTextRect, GetStringFormat());
			}
		}

		private Rectangle GetTabTextRect(int index)
		{
			// The text box is the bounding box of the rounded outline, the header rectangle
			// itself, and GetStringFormat centres the text in it.
			Rectangle result = default(Rectangle);
			using (GraphicsPath graphicsPath = GetTabBorder(index))
			{
				RectangleF bounds = graphicsPath.GetBounds();
				result = new Rectangle((int)bounds.X, (int)bounds.Y, (int)bounds.Width, (int)bounds.Height);
				return result;
			}
		}

		private void PaintTabCloser(Graphics graphics, int index)
		{
			// Skipped when closers are hidden or the tab is in closableTabList; otherwise a black
			// cross is drawn in the closer box.
			if (!showTabCloser || closableTabList.Contains(TabPages[index].Text))
			{
				return;
			}
			Rectangle tabCloserRect = GetTabCloserRect(index);
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			GraphicsPath closerPath;
			using (closerPath = GetCloserPath(tabCloserRect))
			{
				using (Pen pen = new Pen(Color.Black))
				{
					graphics.DrawPath(pen, closerPath);
				}
			}
		}

		protected GraphicsPath GetCloserPath(Rectangle closerRect)
		{
			// Two diagonals, each closed as its own figure, form an X spanning the rectangle.
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddLine(closerRect.X, closerRect.Y, closerRect.Right, closerRect.Bottom);
			graphicsPath.CloseFigure();
			graphicsPath.AddLine(closerRect.Right, closerRect.Y, closerRect.X, closerRect.Bottom);
			graphicsPath.CloseFigure();
			return graphicsPath;
		}

		private GraphicsPath GetCloserButtonPath(Rectangle closerRect)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			// Circle around the cross, 2 pixels larger on every side: a 7 by 7 closer gives an 11
			// by 11 ellipse.
			graphicsPath.AddEllipse(new Rectangle(closerRect.X - 2, closerRect.Y - 2, closerRect.Width + 4, closerRect.Height + 4));
			graphicsPath.CloseFigure();
			return graphicsPath;
		}

		private Rectangle GetTabCloserRect(int index)
		{
			Rectangle result = default(Rectangle);
			using (GraphicsPath graphicsPath = GetTabBorder(index))
			{
				RectangleF bounds = graphicsPath.GetBounds();
				bounds.Y += 4f;
				bounds.Height -= 6f;
				// A 7 by 7 box is centred vertically in the outline bounds moved down 4 and
				// shortened by 6. For bounds 30 high at Y 0 the top is 4 + floor(17 / 2) = 12. The
				// box starts at the right edge of the bounds.
				result = new Rectangle((int)bounds.Right, (int)bounds.Y + (int)Math.Floor(((int)bounds.Height - 7) / 2.0), 7, 7);
				// Steps left until the box's top-right corner lies inside the outline, giving up
				// once Right falls to -6, then moves 4 more pixels inward.
				while (!graphicsPath.IsVisible(result.Right, result.Y) && result.Right > -6)
				{
					result.X--;
				}
				result.X -= 4;
			}
			return result;
		}

		private StringFormat GetStringFormat()
		{
			StringFormat stringFormat = new StringFormat();
			stringFormat.Alignment = StringAlignment.Center;
			stringFormat.LineAlignment = StringAlignment.Center;
			// Hotkey prefixes show only when the form has KeyPreview set; right-to-left text also
			// sets the direction flag.
			if (FindForm() != null && FindForm().KeyPreview)
			{
				stringFormat.HotkeyPrefix = HotkeyPrefix.Show;
			}
			else
			{
				stringFormat.HotkeyPrefix = HotkeyPrefix.Hide;
			}
			if (base.RightToLeft == RightToLeft.Yes)
			{
				stringFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
			}
			return stringFormat;
		}

		private GraphicsPath GetPath(int index)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.Reset();
			Rectangle tabHeaderRect = GetTabHeaderRect(index);
			// V1 headers are rounded and moved 1 pixel right and 2 down; other designs use a plain
			// closed rectangle.
			if (TabSettings != null && "V1".Equals(TabSettings.Design))
			{
				tabHeaderRect.X++;
				tabHeaderRect.Y += 2;
				graphicsPath.AddLine(tabHeaderRect.X, tabHeaderRect.Bottom, tabHeaderRect.X, tabHeaderRect.Y + tabCurveradius);
				graphicsPath.AddArc(tabHeaderRect.X, tabHeaderRect.Y, tabCurveradius * 2, tabCurveradius * 2, 180f, 90f);
				graphicsPath.AddLine(tabHeaderRect.X + tabCurveradius, tabHeaderRect.Y, tabHeaderRect.Right - tabCurveradius, tabHeaderRect.Y);
				graphicsPath.AddArc(tabHeaderRect.Right - tabCurveradius * 2, tabHeaderRect.Y, tabCurveradius * 2, tabCurveradius * 2, 270f, 90f);
				graphicsPath.AddLine(tabHeaderRect.Right, tabHeaderRect.Y + tabCurveradius, tabHeaderRect.Right, tabHeaderRect.Bottom);
			}
			else
			{
				graphicsPath.AddLine(tabHeaderRect.X, tabHeaderRect.Bottom, tabHeaderRect.X, tabHeaderRect.Y);
				graphicsPath.AddLine(tabHeaderRect.X, tabHeaderRect.Y, tabHeaderRect.Right, tabHeaderRect.Y);
				graphicsPath.AddLine(tabHeaderRect.Right, tabHeaderRect.Y, tabHeaderRect.Right, tabHeaderRect.Bottom);
				graphicsPath.AddLine(tabHeaderRect.Right, tabHeaderRect.Bottom, tabHeaderRect.X, tabHeaderRect.Bottom);
			}
			return graphicsPath;
		}

		private Rectangle GetTabHeaderRect(int index)
		{
			// A negative index or any exception from GetTabRect yields an empty rectangle, so
			// stale indexes are harmless here. A 100 pixel tab with gap 5 becomes 95 wide.
			if (index < 0)
			{
				return default(Rectangle);
			}
			try
			{
				Rectangle tabRect = GetTabRect(index);
				tabRect.Width -= TabHeaderGap;
				return tabRect;
			}
			catch (Exception)
			{
				return default(Rectangle);
			}
		}

		private GraphicsPath GetTabBorder(int index)
		{
			// Unlike GetPath, this outline is never shifted, so text and closer boxes follow the
			// raw header rectangle.
			GraphicsPath graphicsPath = new GraphicsPath();
			Rectangle tabHeaderRect = GetTabHeaderRect(index);
			AddTabBorder(graphicsPath, tabHeaderRect);
			graphicsPath.CloseFigure();
			return graphicsPath;
		}

		private void AddTabBorder(GraphicsPath path, Rectangle tabBounds)
		{
			if (tabCurveradius == 0)
			{
				// A radius of 0 is stored as 1 so the arcs get a non-zero size; this changes the
				// field itself.
				tabCurveradius = 1;
			}
			path.AddLine(tabBounds.X, tabBounds.Bottom, tabBounds.X, tabBounds.Y + tabCurveradius);
			path.AddArc(tabBounds.X, tabBounds.Y, tabCurveradius * 2, tabCurveradius * 2, 180f, 90f);
			path.AddLine(tabBounds.X + tabCurveradius, tabBounds.Y, tabBounds.Right - tabCurveradius, tabBounds.Y);
			path.AddArc(tabBounds.Right - tabCurveradius * 2, tabBounds.Y, tabCurveradius * 2, tabCurveradius * 2, 270f, 90f);
			path.AddLine(tabBounds.Right, tabBounds.Y + tabCurveradius, tabBounds.Right, tabBounds.Bottom);
		}

		private bool SwapTabPages(TabPage tp1, TabPage tp2)
		{
			// Swaps positions through the TabPages indexer and always reports success.
			int index1 = TabPages.IndexOf(tp1);
			int index2 = TabPages.IndexOf(tp2);
			TabPages[index1] = tp2;
			TabPages[index2] = tp1;
			return true;
		}
	}
}
