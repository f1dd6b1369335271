/*
 * Extends the WinForms tab control with drawing based on visual styles, for the page pane and each
 * tab header. DrawControl paints the pane border and then calls DrawTab once per page in index
 * order. DrawTab fixes each header's width, picks a pressed or normal tab style from the
 * selection, and draws an optional ImageList image and centred text. OnKeyDown records whether the
 * last key pressed was Alt in FlagControl, and DrawTab reads that flag to show or hide mnemonic
 * underlines. The constructor creates the components container, and Dispose releases it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace DeviceView.TabsPanel
{
    public class ExtTabControl : TabControl
    {
        /// <summary>
        /// True only while the most recent key-down was Alt (Keys.Menu); DrawTab uses it to choose
        /// whether hotkey prefixes are underlined.
        /// </summary>
        private bool FlagControl = false;
        private IContainer components;
        public ExtTabControl()
        {
            InitializeComponent();           
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        /// <summary>
        /// For demonstrate a rising edge
        /// </summary>
        private const int _INCREASE = 10;

        /// <summary>
        /// Set the item width to the widest image plus text
        /// of the tab pages.
        /// </summary>
        /// <param name="e"></param>
        private void UpdateItemSize(PaintEventArgs e)
        {
            // Each page's width is its ImageList image width (looked up by ImageKey) plus its
            // measured text width, and the largest of these becomes the header width.
            int imgWidth = 0;
            int textWidth = 0;

            int ItemWidth = 0;

            Graphics g = this.CreateGraphics();

            foreach (TabPage p in TabPages)
            {
                if (ImageList.Images.ContainsKey(p.ImageKey))
                {
                    imgWidth = ImageList.Images[p.ImageKey].Width;
                }

                textWidth = Convert.ToInt32(
                            e.Graphics.MeasureString(
                                p.Text, p.Font).Width);

                int w = imgWidth + textWidth;

                if (w > ItemWidth)
                    ItemWidth = w;
            }

            // Only the width changes; the existing header height is kept.
            ItemSize = new Size(ItemWidth, ItemSize.Height);
        }

        internal void DrawControl(Graphics g)
        {
            // A hidden control draws nothing, not even the pane.
            if (!Visible)
                return;
            System.Windows.Forms.VisualStyles.VisualStyleRenderer tabrenderer
            = new System.Windows.Forms.VisualStyles.VisualStyleRenderer
            (System.Windows.Forms.VisualStyles.VisualStyleElement.Tab.Pane.Normal);
            Rectangle tabRects = ClientRectangle;
            Rectangle tabControlRect = DisplayRectangle;
            // Pane rectangle: DisplayRectangle is moved down one pixel and widened by one, then
            // grown by the 3D border width on every side. That makes the border frame the page
            // area.
            tabControlRect.Y++;
            tabControlRect.Width++;
            int borderWidth = SystemInformation.Border3DSize.Width;
            tabControlRect.Inflate(borderWidth, borderWidth);
            //This draw the tabControlRect border
            tabrenderer.DrawBackground(g, tabControlRect);

            //绘制每个TabPage的标题
            int i;
            // Headers are drawn after the pane so they paint over its top edge.
            for (i = 0; i < this.TabCount; i++)
            {
                DrawTab(g, this.TabPages[i], i);
            }
        }

        internal void DrawTab(Graphics g, TabPage tabPage, int nIndex)
        {
            System.Drawing.Rectangle tabBounds = this.GetTabRect(nIndex);
            System.Drawing.RectangleF tabBoundsf = (System.Drawing.RectangleF)this.GetTabRect(nIndex);
            // The first header is 200 pixels wide (10 * 20), and later headers are 400 wide (10 *
            // 40). In both cases the text rectangle is 200 wide, so text centres within the first
            // 200 pixels.
            if (nIndex == 0)
            {
                tabBounds.Width = _INCREASE * 20;
                tabBoundsf.Width = _INCREASE * 20;
            }
            else { 
                tabBounds.Width = _INCREASE * 40;
                tabBoundsf.Width = _INCREASE * 20;
            }            
            
            bool drawSelected = SelectedIndex == nIndex;

            // Draw control frame and background
            System.Windows.Forms.VisualStyles.VisualStyleRenderer tabrenderer
                = new System.Windows.Forms.VisualStyles.VisualStyleRenderer
                (System.Windows.Forms.VisualStyles.VisualStyleElement.Tab.Pane.Normal);
            System.Windows.Forms.VisualStyles.VisualStyleRenderer tabNormRenderer =
                new System.Windows.Forms.VisualStyles.VisualStyleRenderer
                (System.Windows.Forms.VisualStyles.VisualStyleElement.Tab.TabItem.Pressed);
            if (drawSelected)
            {
                // The selected header is 10 pixels taller than the rectangle GetTabRect reports
                // and is drawn in the Pressed style.
                tabBounds.Height = tabBounds.Height + 10;
                //Coloring
                tabrenderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer
                   (System.Windows.Forms.VisualStyles.VisualStyleElement.Tab.TabItem.Pressed);
                tabrenderer.DrawBackground(g, tabBounds);
                tabrenderer.DrawEdge(g, tabBounds,
                    System.Windows.Forms.VisualStyles.Edges.Diagonal
                       , System.Windows.Forms.VisualStyles.EdgeStyle.Sunken
                          , System.Windows.Forms.VisualStyles.EdgeEffects.Flat);
            }
            else {
                // An unselected header moves down by 10 / 10 = 1 pixel and is drawn in the Normal
                // style, so it sits slightly below the selected one.
                tabBounds.Y = tabBounds.Y + _INCREASE / 10;
                tabNormRenderer  = new System.Windows.Forms.VisualStyles.VisualStyleRenderer
                   (System.Windows.Forms.VisualStyles.VisualStyleElement.Tab.TabItem.Normal);
                tabNormRenderer.DrawBackground(g, tabBounds);

                tabNormRenderer.DrawEdge(g, tabBounds,
                                System.Windows.Forms.VisualStyles.Edges.Diagonal
                                   , System.Windows.Forms.VisualStyles.EdgeStyle.Sunken
                                      , System.Windows.Forms.VisualStyles.EdgeEffects.Flat);
            }

            // Deal with image on Tab
            if (tabPage.ImageIndex >= 0 && ImageList != null
                && ImageList.Images[tabPage.ImageIndex] != null)
            {
                // Image layout: the image starts 8 pixels from the left edge and the text follows
                // 2 pixels after it. For a 16-pixel image, textOffset = 8 + 16 + 2 = 26, so the
                // text rectangle moves right by 26 and narrows from 200 to 174.
                int leftMargin = _INCREASE - 2;
                int imageGap = 2;
                Image img = ImageList.Images[tabPage.ImageIndex];
                Rectangle itemRect = new Rectangle(tabBounds.X + leftMargin,
                                    tabBounds.Y + 1, img.Width, img.Height);
                float textOffset = leftMargin + img.Width + imageGap;
                // Centres the image vertically within the header. For a 20-pixel header and a
                // 16-pixel image, Y = top + 1 + (20 - 16) / 2 = top + 3.
                itemRect.Y += (tabBounds.Height - img.Height) / 2;
                tabBoundsf.X += textOffset;
                tabBoundsf.Width -= textOffset;
                g.DrawImage(img, itemRect);
            }

            // Deal with the text on Tab
            StringFormat objSF = new StringFormat();
            objSF.Alignment = StringAlignment.Center;
            objSF.LineAlignment = StringAlignment.Center;
            // Underlines for '&' mnemonics appear only while FlagControl is set, that is after Alt
            // is pressed.
            if (FlagControl)
                objSF.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
            else
                objSF.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
            Brush drawBrush = new SolidBrush(tabPage.ForeColor);
            g.DrawString(tabPage.Text, Font, drawBrush, tabBoundsf, objSF);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Any key other than Alt clears the flag, so the underlines show only until the next
            // non-Alt key-down.
            if (e.KeyCode == Keys.Menu)
            {
                this.FlagControl = true;
            }
            else {
                this.FlagControl = false;
            }
            this.UpdateStyles();
        }

        protected override void Dispose(bool disposing)
        {
            // Standard dispose pattern: the components container is disposed only on an explicit
            // Dispose call, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {            
            this.components = new System.ComponentModel.Container();            
        }
    }
}
