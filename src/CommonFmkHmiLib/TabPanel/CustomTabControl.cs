namespace CommonFmkHmiLib.TabPanel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    /// <summary>
    /// Summary description for CustomTab.
    /// </summary>
    public class CustomTabControl : TabControl
    {
        /// <summary>
        /// Handler for the delegate add tab page.
        /// </summary>
        /// <param name="sender">Object type parameter</param>
        /// <param name="addTabPageAttribute">Represent TapPageInformation</param>
        public delegate void AddTabPageDelegate(object sender, CommonFmkMessages.AddTabPageAttribute addTabPageAttribute);

        /// <summary>
        /// Handler for the delegate change visibility.
        /// </summary>
        /// <param name="sender">Object type parameter</param>
        /// <param name="tabPageVisibilityChangeAttribute">Represent TapPageInformation</param>
        public delegate void ChangeVisibilityDelegate(object sender, CommonFmkMessages.TabPageVisibilityChangeAttribute tabPageVisibilityChangeAttribute);

        /// <summary>
        /// Handler for the delegate remove tab page.
        /// </summary>
        /// <param name="sender">Object type parameter</param>
        /// <param name="removeTabPageAttribute">Represent TapPageInformation</param>
        public delegate void RemoveTabPageDelegate(object sender, CommonFmkMessages.RemoveTabPageAttribute removeTabPageAttribute);

        /// <summary>
        /// This is the event for removetabpage
        /// </summary>
        public event RemoveTabPageDelegate RemoveTabPage;

        /// <summary>
        /// This is the event for addtabpage
        /// </summary>
        public event AddTabPageDelegate AddTabPage;

        /// <summary>
        /// This is the event for changevisibility
        /// </summary>
        public event ChangeVisibilityDelegate ChangeVisibility;

        private Dictionary<string, CommonFmkMessages.AddTabPageAttribute> tabPageAttributesInfo = new Dictionary<string, CommonFmkMessages.AddTabPageAttribute>();

        /// <summary>
        /// gets or sets of the context menu item
        /// </summary>
        private ToolStripMenuItem contextMenuItem;

        /// <summary>
        /// Variable declaration of toolStripItem as type ToolStripItem
        /// </summary>
        private ToolStripItem toolStripItem;

        /// <summary>
        /// gets or sets of the dragstart position
        /// </summary>
        private Point DragStartPosition = Point.Empty;

        /// <summary>
        /// Variable declaration for background color
        /// </summary>
        private Color backColor;

        /// <summary>
        /// Variable declaration for font style in Tab Headers
        /// </summary>
        private Font font = new Font("Arial", 9, (FontStyle.Bold), GraphicsUnit.Point, ((byte)(0)));

        /// <summary>
        /// Variable declaration for selected tab header font.
        /// </summary>
        private Font selectedTabFont = new Font("Arial", 11, (FontStyle.Bold), GraphicsUnit.Point, ((byte)(0)));

        /// <summary>
        /// Variable declaration for selected tab header text color.
        /// </summary>
        private Brush selectedTabTextColor = new SolidBrush(Color.FromArgb(79, 166, 0));

        /// <summary>
        /// Variable declaration for tab header text color.
        /// </summary>
        private Brush tabTextColor = new SolidBrush(Color.White);

        /// <summary>
        /// Variable declaration for show tab closer
        /// </summary>
        private bool showTabCloser = true;

        /// <summary>
        /// Variable declaration for tab header gap
        /// </summary>
        private int tabHeaderGap = 5;

        /// <summary>
        /// To record the which tab clicked by the mouse
        /// </summary>
        private int activeindex;

        /// <summary>
        /// To record whether the mouse selected the Closer partx
        /// </summary>
        private bool isCloseButtonSelected;

        /// <summary>
        /// Variable declaration for non-closable tab pages
        /// </summary>
        private List<string> closableTabList = new List<string>();

        /// <summary>
        /// Variable declaration for tab border width
        /// </summary>
        private float tabBorderWidth = 1f;

        /// <summary>
        /// Variable declaration for tab curve radius
        /// </summary>
        private int tabCurveradius = 8;

        /// <summary>
        /// Variable declaration for holding tab header color.
        /// </summary>
        private Color _tabHeaderBackGroundColor = Color.FromArgb(135, 211, 0);

        /// <summary>
        /// Variable declaration as type boolean for ismouseover
        /// </summary>
        public bool IsMouseOver { get; set; }

        /// <summary>
        /// Gets or sets the tab border width.
        /// </summary>
        [Browsable(true)]
        public float TabBorderWidth
        {
            get
            {
                return this.tabBorderWidth;
            }

            set
            {
                if (value > 0)
                {
                    this.tabBorderWidth = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the tab header background color.
        /// </summary>
        [Browsable(true)]
        public Color TabHeaderBackGroundColor
        {
            get
            {
                return this._tabHeaderBackGroundColor;
            }

            set
            {
                this._tabHeaderBackGroundColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the tab header font
        /// </summary>
        [Browsable(true)]
        public override Font Font
        {
            get
            {
                return this.font;
            }

            set
            {
                this.font = value;
                this.Refresh();
            }
        }

        /// <summary>
        /// Gets or sets the selected tab font.
        /// </summary>
        [Browsable(true)]
        public Font SelectedTabFont
        {
            get
            {
                return this.selectedTabFont;
            }

            set
            {
                if (value != null)
                {
                    this.selectedTabFont = value;
                }

                this.Refresh();
            }
        }

        /// <summary>
        /// Gets or sets the selected tab text color.
        /// </summary>
        [Browsable(true)]
        public Brush SelectedTabTextColor
        {
            get
            {
                return this.selectedTabTextColor;
            }

            set
            {
                if (value != null)
                {
                    this.selectedTabTextColor = value;
                }

                this.Refresh();
            }
        }

        /// <summary>
        /// Gets or sets tab header text color.
        /// </summary>
        [Browsable(true)]
        public Brush TabTextColor
        {
            get
            {
                return this.tabTextColor;
            }

            set
            {
                if (value != null)
                {
                    this.tabTextColor = value;
                }

                this.Refresh();
            }
        }

        /// <summary>
        /// Gets or sets showing tab closer
        /// </summary>
        [Browsable(true)]
        public bool ShowTabCloser
        {
            get
            {
                return this.showTabCloser;
            }

            set
            {
                this.showTabCloser = value;
                this.Refresh();
            }
        }

        /// <summary>
        /// Gets or sets tab header radius.
        /// </summary>
        [Browsable(true)]
        public int TabHeaderCurve
        {
            get
            {
                return this.tabCurveradius;
            }

            set
            {
                this.tabCurveradius = value;
                this.Refresh();
            }
        }

        /// <summary>
        /// Gets or sets tab header gap.
        /// </summary>
        [Browsable(true)]
        public int TabHeaderGap
        {
            get
            {
                return this.tabHeaderGap;
            }

            set
            {
                this.tabHeaderGap = value;
                this.Refresh();
            }
        }

        /// <summary>
        /// Gets current mouse position.
        /// </summary>
        public Point MousePosition
        {
            get
            {
                Point location = this.PointToClient(Control.MousePosition);
                if (this.RightToLeftLayout)
                {
                    location.X = this.Width - location.X;
                }

                return location;
            }
        }

        /// <summary>
        /// Custon tab control constructor
        /// </summary>
        public CustomTabControl()
        {
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);

            this.SizeMode = TabSizeMode.Fixed;
            this.AllowDrop = true;
            this.MouseDown += this.CustomTabControlMouseDown;
            this.MouseMove += this.CustomTabControlMouseMove;
            this.DragOver += this.CustomTabControlDragOver;
            this.KeyDown += this.CustomTabControlKeyDown;
            this.ContextMenuStrip = new ContextMenuStrip();
        }

        /// <summary>
        /// Desctructor for custom tab
        /// </summary>
        ~CustomTabControl()
        {
            this.MouseDown -= this.CustomTabControlMouseDown;
            this.MouseMove -= this.CustomTabControlMouseMove;
            this.DragOver -= this.CustomTabControlDragOver;
            this.KeyDown -= this.CustomTabControlKeyDown;
            this.ContextMenuStrip = null;
        }

        /// <summary>
        /// Cancels the context menu unless the mouse is over the tab header strip
        /// </summary>
        /// <param name="sender">sender for the handler</param>
        /// <param name="e">Cancel event Argus</param>
        private void ContextMenuStripOpening(object sender, CancelEventArgs e)
        {
            Rectangle rect = new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y, this.ClientRectangle.Width, this.ItemSize.Height);
            if (!rect.Contains(this.MousePosition))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Handler for customtapControl mouse click event
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Mouse event argus</param>
        private void CustomTabControlMouseClick(object sender, MouseEventArgs e)
        {
            if (this.closableTabList.Contains(this.TabPages[this.activeindex].Text))
            {
                return;
            }

            TabPage tabPage = this.TabPages[this.activeindex];

            if (this.GetTabCloserRect(this.activeindex).Contains(e.Location))
            {
                this.toolStripItem = new ToolStripMenuItem(tabPage.Text);
                this.toolStripItem.Click += this.ToolStripItemClick;
                bool isContextMenu = true;
                foreach (var item in this.ContextMenuStrip.Items)
                {
                    if (((ToolStripMenuItem)item).Text.Equals(this.toolStripItem.Text))
                    {
                        isContextMenu = false;
                    }
                }

                if (isContextMenu)
                {
                    this.ContextMenuStrip.Items.Add(this.toolStripItem);
                }

                if (this.tabPageAttributesInfo != null)
                {
                    this.SuspendLayout();
                    CommonFmkMessages.AddTabPageAttribute addTabPageAttribute = new CommonFmkMessages.AddTabPageAttribute();
                    this.tabPageAttributesInfo.TryGetValue(tabPage.Text, out addTabPageAttribute);

                    if (addTabPageAttribute != null)
                    {
                        CommonFmkMessages.RemoveTabPageAttribute removeTabPageAttribute = new CommonFmkMessages.RemoveTabPageAttribute
                        {
                            OwnerID = addTabPageAttribute.OwnerID,
                            TabPageID = addTabPageAttribute.TabPageID
                        };
                        this.RemoveTabPage.Invoke(this, removeTabPageAttribute);
                    }
                }

                this.isCloseButtonSelected = false;
                if (this.SelectedTab == null && this.TabCount > 0)
                {
                    this.SelectedTab = this.TabPages[0];
                }

                this.ResumeLayout();
            }
        }

        /// <summary>
        /// To add the tabpage if user clicks the context menu item
        /// </summary>
        /// <param name="sender">tab control parameter</param>
        /// <param name="e">Addtab page event</param>
        private void ToolStripItemClick(object sender, System.EventArgs e)
        {
            CommonFmkMessages.AddTabPageAttribute addTabPageAttribute = new CommonFmkMessages.AddTabPageAttribute();
            this.tabPageAttributesInfo.TryGetValue(((ToolStripMenuItem)sender).Text, out addTabPageAttribute);
            if (addTabPageAttribute != null)
            {
                this.SuspendLayout();
                this.AddTabPage.Invoke(this, addTabPageAttribute);
                this.ContextMenuStrip.Items.Remove((ToolStripMenuItem)sender);
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// To drag and change the position of the TabPage
        /// </summary>
        /// <param name="sender">Sender for the drag event</param>
        /// <param name="e">Drag event parameter</param>
        private void CustomTabControlDragOver(object sender, DragEventArgs e)
        {
            TabPage hoverTabPage = this.HoverTab();

            if (hoverTabPage == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            if (e.Data.GetDataPresent(typeof(TabPage)))
            {
                e.Effect = DragDropEffects.Move;
                TabPage tabPageToSwap = (TabPage)e.Data.GetData(typeof(TabPage));

                if (hoverTabPage == tabPageToSwap)
                {
                    return;
                }

                Rectangle r = this.GetTabHeaderRect(this.TabPages.IndexOf(hoverTabPage));
                r.Inflate(-3, -3);

                if (r.Contains(this.PointToClient(new Point(e.X, e.Y))))
                {
                    if (this.SwapTabPages(tabPageToSwap, hoverTabPage))
                    {
                        this.SelectedTab = tabPageToSwap;
                    }
                }
            }
        }

        /// <summary>
        /// Highlights the tab closer under the mouse or starts dragging a tab
        /// </summary>
        /// <param name="sender">Control parameter</param>
        /// <param name="e">Mouse event argus</param>
        private void CustomTabControlMouseMove(object sender, MouseEventArgs e)
        {
            this.isCloseButtonSelected = false;
            int index = 0;
            foreach (object tab in this.TabPages)
            {
                _ = (TabPage)tab;

                if (this.GetTabHeaderRect(index).Contains(e.Location))
                {
                    this.activeindex = index;
                }

                index++;
            }

            if (e.Button != MouseButtons.Left)
            {
                if (this.activeindex < this.TabPages.Count)
                {
                    if (this.closableTabList.Contains(this.TabPages[this.activeindex].Text))
                    {
                        return;
                    }

                    if (!this.showTabCloser)
                    {
                        return;
                    }

                    Rectangle closerRect = this.GetTabCloserRect(this.activeindex);
                    if (closerRect.Contains(e.Location))
                    {
                        using (GraphicsPath closerCircle = this.GetCloserButtonPath(closerRect))
                        {
                            using (SolidBrush brush = new SolidBrush(Color.FromArgb(193, 53, 53)))
                            {
                                using (Graphics graphics = this.CreateGraphics())
                                {
                                    graphics.FillPath(brush, closerCircle);
                                }
                            }
                        }

                        using (GraphicsPath closer = this.GetCloserPath(closerRect))
                        {
                            using (Pen penCloser = new Pen(Color.White))
                            {
                                using (Graphics graphics = this.CreateGraphics())
                                {
                                    graphics.DrawPath(penCloser, closer);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                Rectangle dragRect = new Rectangle(this.DragStartPosition, System.Drawing.Size.Empty);
                dragRect.Inflate(SystemInformation.DragSize);
                TabPage hoverTabPage = this.HoverTab();
                if (hoverTabPage != null && !dragRect.Contains(e.X, e.Y))
                {
                    this.DoDragDrop(hoverTabPage, DragDropEffects.All);
                }

                this.DragStartPosition = Point.Empty;
            }
        }

        /// <summary>
        /// Shows all hidden tab pages again on Ctrl+Alt+R
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Key down parameter</param>
        private void CustomTabControlKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.Alt && e.KeyCode == Keys.R && this.tabPageAttributesInfo != null)
            {
                foreach (CommonFmkMessages.AddTabPageAttribute addTabPageAttribute in this.tabPageAttributesInfo.Values)
                {
                    if (!addTabPageAttribute.Visible)
                    {
                        CommonFmkMessages.TabPageVisibilityChangeAttribute tabPageVisibilityChangeAttribute = new CommonFmkMessages.TabPageVisibilityChangeAttribute
                        {
                            OwnerID = addTabPageAttribute.OwnerID,
                            ShowedState = true,
                            TabPageID = addTabPageAttribute.TabPageID
                        };

                        this.ChangeVisibility.Invoke(this, tabPageVisibilityChangeAttribute);
                    }
                }
            }
        }

        /// <summary>
        /// Custom tab mouse down handler
        /// </summary>
        /// <param name="sender">Custom tab conrol parameter</param>
        /// <param name="e">Mouse event argus</param>
        private void CustomTabControlMouseDown(object sender, MouseEventArgs e)
        {
            this.DragStartPosition = new Point(e.X, e.Y);

            if (this.activeindex >= this.TabCount)
            {
                return;
            }

            if (this.closableTabList.Contains(this.TabPages[this.activeindex].Text))
            {
                return;
            }

            if (!this.showTabCloser)
            {
                return;
            }

            TabPage tabPage = this.TabPages[this.activeindex];

            if (this.GetTabCloserRect(this.activeindex).Contains(e.Location))
            {
                this.isCloseButtonSelected = true;
                this.toolStripItem = new ToolStripMenuItem(tabPage.Text);
                this.toolStripItem.Click += new EventHandler(this.ToolStripItemClick);
                bool isContextMenu = true;
                bool tabPageVisibility = true;
                foreach (var item in this.ContextMenuStrip.Items)
                {
                    if (((ToolStripMenuItem)item).Text.Equals(this.toolStripItem.Text))
                    {
                        isContextMenu = false;
                    }
                }

                if (this.tabPageAttributesInfo != null)
                {
                    CommonFmkMessages.AddTabPageAttribute addTabPageAttribute = new CommonFmkMessages.AddTabPageAttribute();
                    this.tabPageAttributesInfo.TryGetValue(tabPage.Text, out addTabPageAttribute);

                    if (addTabPageAttribute != null)
                    {
                        tabPageVisibility = addTabPageAttribute.Visible;
                        if (tabPageVisibility)
                        {
                            CommonFmkMessages.RemoveTabPageAttribute removeTabPageAttribute = new CommonFmkMessages.RemoveTabPageAttribute
                            {
                                OwnerID = addTabPageAttribute.OwnerID,
                                TabPageID = addTabPageAttribute.TabPageID
                            };

                            this.RemoveTabPage.Invoke(this, removeTabPageAttribute);
                        }
                        else
                        {
                            CommonFmkMessages.TabPageVisibilityChangeAttribute tabPageVisibilityChangeAttribute = new CommonFmkMessages.TabPageVisibilityChangeAttribute
                            {
                                OwnerID = addTabPageAttribute.OwnerID,
                                ShowedState = false,
                                TabPageID = addTabPageAttribute.TabPageID
                            };

                            this.ChangeVisibility.Invoke(this, tabPageVisibilityChangeAttribute);
                        }
                    }
                }

                if (isContextMenu & tabPageVisibility == true)
                {
                    this.ContextMenuStrip.Items.Add(this.toolStripItem);
                }

                this.isCloseButtonSelected = false;
                if (this.SelectedTab == null && this.TabCount > 0)
                {
                    this.SelectedTab = this.TabPages[0];
                }
            }
        }

        /// <summary>
        /// To paint the Tab Background
        /// </summary>
        /// <param name="pevent">PaintEventArgs parameter</param>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            if (this.DesignMode)
            {
                LinearGradientBrush brush = new LinearGradientBrush(this.Bounds, System.Drawing.SystemColors.ControlLightLight, System.Drawing.SystemColors.ControlLight, LinearGradientMode.Vertical);
                brush.Dispose();
                return;
            }

            this.PaintTransparentBackground(pevent.Graphics, this.ClientRectangle);
        }

        /// <summary>
        /// To paint the background for the tab page
        /// </summary>
        /// <param name="e">To paint the background PaintEventArgs</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            this.PaintTransparentBackground(e.Graphics, this.ClientRectangle);
            this.PaintTabPageBorder(e.Graphics, 0);
            this.PaintAllTheTabs(e);
        }

        /// <summary>
        /// Tocreate the Context menu
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            this.ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuStripOpening);
            this.OnFontChanged(EventArgs.Empty);
        }

        /// <summary>
        /// To the select the Tab Page based on the mouse click
        /// </summary>
        /// <param name="e">Event agrus for tabcontrol</param>
        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            if (this.isCloseButtonSelected)
            {
                this.activeindex = e.TabPageIndex;
                e.Cancel = true;
                return;
            }

            base.OnSelecting(e);
        }

        /// <summary>
        /// Finds the tab whose header is under the cursor
        /// </summary>
        /// <returns>returns the Tab Page under the cursor</returns>
        private TabPage HoverTab()
        {
            for (int i = 0; i <= this.TabCount - 1; i++)
            {
                if (this.GetTabHeaderRect(i).Contains(this.PointToClient(Cursor.Position)))
                {
                    return this.TabPages[i];
                }
            }

            return null;
        }

        /// <summary>
        /// To Paint the Back Ground of the tab page
        /// </summary>
        /// <param name="g">Graphics parameter</param>
        /// <param name="clipRect">Rectangle parameter</param>
        private void PaintTransparentBackground(Graphics g, Rectangle clipRect)
        {
            PaintEventArgs pe = new PaintEventArgs(g, clipRect);
            g.Save();
            g.SmoothingMode = SmoothingMode.HighSpeed;
            this.InvokePaintBackground(this.Parent, pe);
            this.InvokePaint(this.Parent, pe);
        }

        /// <summary>
        /// To Paint the border ans content for all tab pages
        /// </summary>
        /// <param name="e">PaintEventArgs parameter</param>
        private void PaintAllTheTabs(PaintEventArgs e)
        {
            if (this.TabCount > 0)
            {
                for (int i = 0; i < this.TabCount; i++)
                {
                    this.PaintTab(e, i);
                }
            }
        }

        /// <summary>
        /// Paint all the tab pages with its background border and the text in it
        /// </summary>
        /// <param name="e">PaintEventArgs parameter</param>
        /// <param name="index">integer type parameter</param>
        private void PaintTab(PaintEventArgs e, int index)
        {
            GraphicsPath path = this.GetPath(index);
            this.PaintTabHeaderBackground(e.Graphics, index, path);
            this.PaintTabHeaderBorder(e.Graphics, index, path);
            this.PaintTabText(e.Graphics, index);
            this.PaintTabCloser(e.Graphics, index);
        }

        /// <summary>
        /// Method to paint the tab page border
        /// </summary>
        /// <param name="graphics">Graphics parameter</param>
        /// <param name="index">integer type parameter</param>
        private void PaintTabPageBorder(Graphics graphics, int index)
        {
            if (this.TabCount > 0)
            {
                Rectangle rect = this.TabPages[index].Bounds;
                rect.Inflate(1, 1);

                GraphicsPath axis = new GraphicsPath();
                axis.Reset();

                Rectangle ptsHeaderRect = this.GetTabHeaderRect(index);
                ptsHeaderRect.X += 1;
                ptsHeaderRect.Y += 1;

                axis.AddLine(ptsHeaderRect.Right, ptsHeaderRect.Bottom, rect.Right, rect.Top);
                axis.AddLine(rect.Right, rect.Top, rect.Right, rect.Bottom);
                axis.AddLine(rect.Right, rect.Bottom, rect.Left, rect.Bottom);
                axis.AddLine(rect.Left, rect.Bottom, rect.Left, rect.Top);
                axis.AddLine(rect.Left, rect.Top, ptsHeaderRect.Left, ptsHeaderRect.Bottom);
                Pen pen = new Pen(Color.FromArgb(135, 211, 0));
                graphics.DrawPath(pen, axis);
                pen.Dispose();
            }
        }

        /// <summary>
        /// Method to paint the background for the tab header
        /// </summary>
        /// <param name="graph">Graphics parameter</param>
        /// <param name="index">integer type parameter</param>
        /// <param name="path">GraphicsPath parameter</param>
        private void PaintTabHeaderBackground(Graphics graph, int index, GraphicsPath path)
        {
            Brush bckBrush = null;
            if (index == this.SelectedIndex)
            {
                bckBrush = new SolidBrush(Color.White);
            }
            else
            {
                bckBrush = new SolidBrush(this.TabHeaderBackGroundColor);
            }

            graph.FillPath(bckBrush, path);

            bckBrush.Dispose();
        }

        /// <summary>
        /// Method to paint the border for the tab header
        /// </summary>
        /// <param name="graph">Graphics parameter</param>
        /// <param name="index">integer type parameter</param>
        /// <param name="path">GraphicsPath parameter</param>
        private void PaintTabHeaderBorder(Graphics graph, int index, GraphicsPath path)
        {
            Pen borderPen = new Pen(Color.FromArgb(135, 211, 0), this.TabBorderWidth);
            graph.DrawPath(borderPen, path);
            borderPen.Dispose();
        }

        /// <summary>
        /// Method to paint the Text
        /// </summary>
        /// <param name="graphics">Graphics parameter</param>
        /// <param name="index">integer type parameter</param>
        private void PaintTabText(Graphics graphics, int index)
        {
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            Rectangle tabTextArea = this.GetTabTextRect(index);
            if (this.SelectedIndex == index)
            {
                graphics.DrawString(this.TabPages[index].Text, this.SelectedTabFont, this.SelectedTabTextColor, tabTextArea, this.GetStringFormat());
            }
            else
            {
                graphics.DrawString(this.TabPages[index].Text, this.Font, this.TabTextColor, tabTextArea, this.GetStringFormat());
            }
        }

        /// <summary>
        /// Method to get the area of the text in the Tab
        /// </summary>
        /// <param name="index">integer parameter for index</param>
        /// <returns>rectangle that represents the text in the tab</returns>
        private Rectangle GetTabTextRect(int index)
        {
            Rectangle textRect = new Rectangle();
            using (GraphicsPath path = this.GetTabBorder(index))
            {
                RectangleF pathRect = path.GetBounds();
                textRect = new Rectangle((int)pathRect.X, (int)pathRect.Y, (int)pathRect.Width, (int)pathRect.Height);
                textRect.Y += 4;
                textRect.Height -= 6;
                if (this.ShowTabCloser)
                {
                    Rectangle closerRect = this.GetTabCloserRect(index);
                    textRect.Width -= (int)pathRect.Right - closerRect.X + 4;
                }

                while (!path.IsVisible(textRect.Right, textRect.Y) && textRect.Width > 0)
                {
                    textRect.Width -= 1;
                }

                while (!path.IsVisible(textRect.X, textRect.Y) && textRect.Width > 0)
                {
                    textRect.X += 1;
                    textRect.Width -= 1;
                }
            }

            return textRect;
        }

        /// <summary>
        /// Method to paint the tab closer
        /// </summary>
        /// <param name="graphics">Graphics parameter</param>
        /// <param name="index">integer type parameter</param>
        private void PaintTabCloser(Graphics graphics, int index)
        {
            if (this.showTabCloser)
            {
                if (this.closableTabList.Contains(this.TabPages[index].Text))
                {
                    return;
                }

                Rectangle closerRect = this.GetTabCloserRect(index);
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                using (GraphicsPath path = this.GetCloserPath(closerRect))
                {
                    using (Pen penClose = new Pen(Color.Black))
                    {
                        graphics.DrawPath(penClose, path);
                    }
                }
            }
        }

        /// <summary>
        /// Method to get closer path
        /// </summary>
        /// <param name="closerRect">Rectangle parameter</param>
        /// <returns>Graphics path</returns>
        protected GraphicsPath GetCloserPath(Rectangle closerRect)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddLine(closerRect.X, closerRect.Y, closerRect.Right, closerRect.Bottom);
            path.CloseFigure();
            path.AddLine(closerRect.Right, closerRect.Y, closerRect.X, closerRect.Bottom);
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Method to get closer button path
        /// </summary>
        /// <param name="closerRect">Rectangle parameter</param>
        /// <returns>Graphics path</returns>
        private GraphicsPath GetCloserButtonPath(Rectangle closerRect)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddEllipse(new Rectangle(closerRect.X - 2, closerRect.Y - 2, closerRect.Width + 4, closerRect.Height + 4));
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Method to get the Tab closesr
        /// </summary>
        /// <param name="index">integer parameter</param>
        /// <returns>returns tab closure rectangle</returns>
        private Rectangle GetTabCloserRect(int index)
        {
            Rectangle closeRect = new Rectangle();
            using (GraphicsPath path = this.GetTabBorder(index))
            {
                RectangleF pathRect = path.GetBounds();
                pathRect.Y += 4;
                pathRect.Height -= 6;
                closeRect = new Rectangle((int)pathRect.Right, (int)pathRect.Y + (int)Math.Floor((double)((int)pathRect.Height - 7) / 2), 7, 7);
                while (!path.IsVisible(closeRect.Right, closeRect.Y) && closeRect.Right > -6)
                {
                    closeRect.X -= 1;
                }

                closeRect.X -= 4;
            }

            return closeRect;
        }

        /// <summary>
        /// Method to get string format for the mnemonics character
        /// </summary>
        /// <returns>Returns the string format</returns>
        private StringFormat GetStringFormat()
        {
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;

            if (this.FindForm() != null && this.FindForm().KeyPreview)
            {
                format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
            }
            else
            {
                format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
            }

            if (this.RightToLeft == RightToLeft.Yes)
            {
                format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            }

            return format;
        }

        /// <summary>
        /// Method to get the graphics path for the header
        /// </summary>
        /// <param name="index">integer parameter for index</param>
        /// <returns>returns graphics path</returns>
        private GraphicsPath GetPath(int index)
        {
            GraphicsPath path = new GraphicsPath();
            path.Reset();

            Rectangle rect = this.GetTabHeaderRect(index);

            rect.X += 1;
            rect.Y += 2;
            path.AddLine(rect.X, rect.Bottom, rect.X, rect.Y + this.tabCurveradius);
            path.AddArc(rect.X, rect.Y, this.tabCurveradius * 2, this.tabCurveradius * 2, 180, 90);
            path.AddLine(rect.X + this.tabCurveradius, rect.Y, rect.Right - this.tabCurveradius, rect.Y);
            path.AddArc(rect.Right - this.tabCurveradius * 2, rect.Y, this.tabCurveradius * 2, this.tabCurveradius * 2, 270, 90);
            path.AddLine(rect.Right, rect.Y + this.tabCurveradius, rect.Right, rect.Bottom);
            return path;
        }

        /// <summary>
        /// Method to get tab header rectangle
        /// </summary>
        /// <param name="index">integer parameter for index</param>
        /// <returns>returns tab header rectangle</returns>
        private Rectangle GetTabHeaderRect(int index)
        {
            if (index < 0)
            {
                return new Rectangle();
            }

            try
            {
                Rectangle headerRect = this.GetTabRect(index);
                headerRect.Width -= this.TabHeaderGap;

                return headerRect;
            }
            catch (Exception)
            {
                return new Rectangle();
            }
        }

        /// <summary>
        /// Method to get Tab border
        /// </summary>
        /// <param name="index">integer parameter for index</param>
        /// <returns>returns Graphics path</returns>
        private GraphicsPath GetTabBorder(int index)
        {
            GraphicsPath gp = new GraphicsPath();
            Rectangle r = this.GetTabHeaderRect(index);

            this.AddTabBorder(gp, r);
            gp.CloseFigure();
            return gp;
        }

        /// <summary>
        /// Method to Add Tab borders
        /// </summary>
        /// <param name="path">parameter of path</param>
        /// <param name="tabBounds">rectangle parameter to add tab borders</param>
        private void AddTabBorder(GraphicsPath path, Rectangle tabBounds)
        {
            if (this.tabCurveradius == 0)
            {
                this.tabCurveradius = 1;
            }

            path.AddLine(tabBounds.X, tabBounds.Bottom, tabBounds.X, tabBounds.Y + this.tabCurveradius);
            path.AddArc(tabBounds.X, tabBounds.Y, this.tabCurveradius * 2, this.tabCurveradius * 2, 180, 90);
            path.AddLine(tabBounds.X + this.tabCurveradius, tabBounds.Y, tabBounds.Right - this.tabCurveradius, tabBounds.Y);
            path.AddArc(tabBounds.Right - this.tabCurveradius * 2, tabBounds.Y, this.tabCurveradius * 2, this.tabCurveradius * 2, 270, 90);
            path.AddLine(tabBounds.Right, tabBounds.Y + this.tabCurveradius, tabBounds.Right, tabBounds.Bottom);
        }

        /// <summary>
        /// Method to swap the Tab header for re-ordering
        /// </summary>
        /// <param name="tp1">object parameter</param>
        /// <param name="tp2">object parameter</param>
        /// <returns>returns true if Swap happens</returns>
        private bool SwapTabPages(TabPage tp1, TabPage tp2)
        {
            int index1 = this.TabPages.IndexOf(tp1);
            int index2 = this.TabPages.IndexOf(tp2);

            this.TabPages[index1] = tp2;
            this.TabPages[index2] = tp1;

            return true;
        }

        public void AddTabPageAttributeInfo(string id, CommonFmkMessages.AddTabPageAttribute addTabPageAttribute)
        {
            if (this.tabPageAttributesInfo != null)
            {
                if (!this.tabPageAttributesInfo.ContainsKey(id))
                {
                    this.tabPageAttributesInfo.Add(id, addTabPageAttribute);

                    if (!addTabPageAttribute.Closable)
                    {
                        if (this.closableTabList != null)
                        {
                            if (!this.closableTabList.Contains(id))
                            {
                                this.closableTabList.Add(id);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Releases the resources used by the control
        /// </summary>
        /// <param name="disposing">Disposing parameter</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomTabControl));
            this.SuspendLayout();

            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ResumeLayout(false);
        }
    }
}
