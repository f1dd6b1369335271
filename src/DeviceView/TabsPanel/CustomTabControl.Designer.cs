// DeviceView.TabsPanel.CustomTabControl
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DeviceView.TabsPanel
{
	public partial class CustomTabControl
	{
		private IContainer components;

		private ImageList imageList1;

		private TabPage tabPage1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(CustomTabControl));
			this.imageList1 = new ImageList(this.components);
			this.tabPage1 = new TabPage();
			base.SuspendLayout();
			this.imageList1.ImageStream = (ImageListStreamer)componentResourceManager.GetObject("imageList1.ImageStream");
			this.imageList1.TransparentColor = Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "close.png");
			this.tabPage1.Location = new Point(4, 24);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new Size(192, 72);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "tabPage1";
			this.tabPage1.UseVisualStyleBackColor = true;
			this.Font = new Font("Arial", 12f, FontStyle.Regular, GraphicsUnit.Pixel);
			base.ResumeLayout(false);
		}
	}
}
