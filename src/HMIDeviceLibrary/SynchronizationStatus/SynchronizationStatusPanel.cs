/*
 * Shows a device synchronization strip made of a status icon, a text label with a tooltip, a
 * gradient line and an optional right-hand image. OnSynchronizationChanged reads a status array,
 * picks colors, an icon and a font in its switch, and stores the colors and font in fields. It
 * then pushes everything to the controls through SetText, SetColors, SetBitmap and SetFontStyle.
 * Each of those setters re-posts itself to the control's thread with BeginInvoke when called from
 * another thread. SetFontStyle reads the labelFont field only when it finally runs, so a deferred
 * call uses whatever font is current at that moment.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.UIPresenter;
using GUILibraryInterfaces.FunctionalPanel;

using KernelInterfaces;

using UIMessagesLibrary.UISpecificMessages;

namespace HMIDeviceLibrary.SynchronizationStatus
{
	using SynchronizationStatus = KernelInterfaces.Techno.DtmSynchronizationState;

	/// <summary>
	/// Summary description for SynchronizationStatusPanel.
	/// </summary>
	public class SynchronizationStatusPanel : FunctionalPanel
	{
		private System.Windows.Forms.TableLayoutPanel	 tableLayoutPanel;
		private GUILibrary.Controls.Syncfusion.PSGradientLabel synchronizationBitmap;
		private GUILibrary.Controls.Syncfusion.PSGradientLabel synchronizationLine;
		private GUILibrary.Controls.Syncfusion.PSGradientLabel synchronizationLabel;
		private GUILibrary.Controls.Syncfusion.PSGradientLabel rightBitmap;

		private GUILibrary.Controls.Syncfusion.PSGridBagLayout gridBagLayout;
		#region Colors
		/// <summary>
		/// Only DeviceNotConnected uses the not-synchronized pair; the other three handled statuses
		/// share the synchronized pair.
		/// </summary>
		private readonly Color notSynchronizedDarkColor = Color.FromArgb(0, 153, 203);
		private readonly Color notSynchronizedMainColor = Color.FromArgb(147, 198, 227);

		private readonly Color synchronizedDarkColor = Color.FromArgb(254, 159, 65);
		private readonly Color synchronizedMainColor = Color.FromArgb(255, 205, 122);
		#endregion
		/// <summary>
		/// Persist between calls: when the data is rejected or the status matches no case, these
		/// keep their previous values and are applied again.
		/// </summary>
		private Color m_DarkColor;
		private Color m_MainColor;
		private SynchronizationStatusHMIPresenter synchronizationStatusHMIPresenter;

		#region Fonts
		/// <summary>
		/// Built once in the constructor from the designer's label font; noSyncLabelFont is the
		/// bold variant, used only for DataNotSynchronized.
		/// </summary>
		private Font syncLabelFont = null;
		private Font noSyncLabelFont = null;
		private Font labelFont;
		#endregion
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip toolTip;

		public SynchronizationStatusPanel()
		{
			InitializeComponent();

			labelFont = synchronizationLabel.Font;

			syncLabelFont = new Font(labelFont.FontFamily, labelFont.Size, labelFont.Style);
			noSyncLabelFont = new Font(labelFont.FontFamily, labelFont.Size, labelFont.Style | FontStyle.Bold);
		}

		/// <summary>
		/// Creates the presenter on the first call only; later calls return that same instance and
		/// ignore their id argument.
		/// </summary>
		public override HMIPresenter CreateHMIPresenter(string id)
		{
			if (synchronizationStatusHMIPresenter == null)
			{
				synchronizationStatusHMIPresenter = new SynchronizationStatusHMIPresenter(id, this);
			}
			return synchronizationStatusHMIPresenter;
		}

		#region Interfaces implementation

		#region ISynchronizationStatusPanel Members
		public void OnSynchronizationChanged(object[] data)
		{
			Bitmap bmp = null;
			// Expects exactly three items: a UInt16 status code, the label text and the tooltip
			// text. Anything else skips both the switch and the text update.
			if ((data != null) && (data.Length == 3) && (data[0] is UInt16) && (data[1] is string) && (data[2] is string))
			{
				// An unlisted status code leaves bmp null and keeps the previous colors and font,
				// but the text is still updated below.
				switch ((UInt16)data[0])
				{
					case (UInt16)SynchronizationStatus.DeviceNotConnected: //status value from server
						m_MainColor = notSynchronizedMainColor;
						m_DarkColor = notSynchronizedDarkColor;
						bmp = HMIDeviceLibrary.Properties.Resources.DeviceNotConnected;
						labelFont = syncLabelFont;
						break;
					case (UInt16)SynchronizationStatus.DataNotSynchronized: //status value from server
						m_MainColor = synchronizedMainColor;
						m_DarkColor = synchronizedDarkColor;
						bmp = HMIDeviceLibrary.Properties.Resources.DataNotSyncrhronized;
						labelFont = noSyncLabelFont;
						break;
					case (UInt16)SynchronizationStatus.DataSynchronized: //status value from server
						m_MainColor = synchronizedMainColor;
						m_DarkColor = synchronizedDarkColor;
						bmp = HMIDeviceLibrary.Properties.Resources.DataSynchronized;
						labelFont = syncLabelFont;
						break;
					case (UInt16)SynchronizationStatus.DataSynchronizing: //status value from server
						m_MainColor = synchronizedMainColor;
						m_DarkColor = synchronizedDarkColor;
						bmp = HMIDeviceLibrary.Properties.Resources.DataSynchronizing;
						labelFont = syncLabelFont;
						break;
				}
				SetText(data[1] as string, data[2] as string);
			}

			// Runs even for rejected data. Because bmp is null then, SetBitmap leaves the current
			// icon in place.
			SetColors(m_MainColor, m_DarkColor);
			SetBitmap(bmp);

			SetFontStyle();
		}

		private delegate void InvokeOnRightAreaBitmapPathChanged(string path);
		public void OnRightAreaBitmapPathChanged(string path)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new InvokeOnRightAreaBitmapPathChanged(OnRightAreaBitmapPathChanged), new object[] { path });
				return;
			}
			// An empty path hides the right-hand image by collapsing its width to zero.
			if (String.IsNullOrEmpty(path))
			{
				rightBitmap.Image = null;
				rightBitmap.Width = 0;
				return;
			}

			// Tries to load the path as a bitmap first and then as an icon. Exceptions from either
			// attempt are swallowed, and the image is hidden if both fail.
			Bitmap bitmap = null;
			try
			{
				bitmap = new Bitmap(path);
			}
			catch
			{
			}
			if (bitmap == null)
			{
				try
				{
					Icon icon = new Icon(path);
					if (icon != null)
					{
						bitmap = icon.ToBitmap();
					}
				}
				catch
				{
				}
			}
			if (bitmap == null)
			{
				rightBitmap.Image = null;
				rightBitmap.Width = 0;
				return;
			}

			rightBitmap.Image = bitmap;
			// The image is shown 26 pixels wide, the same as the panel's minimum height set in
			// InitializeComponent.
			rightBitmap.Width = 26;
		}
		#endregion

		private delegate void InvokeSetColors(Color mainColor, Color darkColor);
		private void SetColors(Color mainColor, Color darkColor)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new InvokeSetColors(SetColors), new object[] { mainColor, darkColor });
				return;
			}

			// The line is painted as a vertical gradient from mainColor to darkColor.
			synchronizationLine.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, mainColor, darkColor);
		}
		private delegate void InvokeSetText(string synchronizationText, string toolTipText);
		private void SetText(string synchronizationText, string toolTipText)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new InvokeSetText(SetText), new object[] { synchronizationText, toolTipText});
				return;
			}
			// A null text keeps the current label text, but the tooltip is set on every call.
			if (synchronizationText != null)
			{
				synchronizationLabel.Text = synchronizationText;
			}
			
			toolTip.SetToolTip(synchronizationLabel, toolTipText);
		}
		private delegate void InvokeSetBitmap(Bitmap bmp);
		private void SetBitmap(Bitmap bmp)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new InvokeSetBitmap(SetBitmap), new object[]{bmp});
				return;
			}
			// A null bitmap leaves the existing icon unchanged rather than clearing it.
			if (bmp != null)
			{
				synchronizationBitmap.Image = bmp;
			}
		}
		private void SetFontStyle()
		{
			if (this.InvokeRequired)
			{
				// Uses an anonymous MethodInvoker because SetFontStyle takes no arguments;
				// labelFont is read when the posted call runs.
				this.BeginInvoke((MethodInvoker)delegate()
					{
						this.SetFontStyle();
					});
				return;
			}
			synchronizationLabel.Font = labelFont;
		}		
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SynchronizationStatusPanel));
			this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.synchronizationBitmap = new GUILibrary.Controls.Syncfusion.PSGradientLabel();
			this.synchronizationLabel = new GUILibrary.Controls.Syncfusion.PSGradientLabel();
			this.synchronizationLine = new GUILibrary.Controls.Syncfusion.PSGradientLabel();
			this.rightBitmap = new GUILibrary.Controls.Syncfusion.PSGradientLabel();
			this.gridBagLayout = new GUILibrary.Controls.Syncfusion.PSGridBagLayout();
			this.toolTip = new System.Windows.Forms.ToolTip();
			this.tableLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridBagLayout)).BeginInit();
			this.SuspendLayout();
			// 
			// tableLayoutPanel
			// 
			this.tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
			this.tableLayoutPanel.Controls.Add(this.synchronizationBitmap, 0, 0);
			this.tableLayoutPanel.Controls.Add(this.synchronizationLabel, 1, 0);
			this.tableLayoutPanel.Controls.Add(this.synchronizationLine, 2, 0);
			this.tableLayoutPanel.Controls.Add(this.rightBitmap, 3, 0);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			// 
			// synchronizationBitmap
			// 
			resources.ApplyResources(this.synchronizationBitmap, "synchronizationBitmap");
			this.synchronizationBitmap.BackgroundColor = new Syncfusion.Drawing.BrushInfo(System.Drawing.Color.Transparent);
			this.synchronizationBitmap.BorderSides = System.Windows.Forms.Border3DSide.Middle;
			this.synchronizationBitmap.BorderStyle = System.Windows.Forms.Border3DStyle.Adjust;
			this.synchronizationBitmap.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.gridBagLayout.SetMinimumSize(this.synchronizationBitmap, ((System.Drawing.Size)(resources.GetObject("synchronizationBitmap.MinimumSize1"))));
			this.synchronizationBitmap.Name = "synchronizationBitmap";
			this.gridBagLayout.SetPreferredSize(this.synchronizationBitmap, ((System.Drawing.Size)(resources.GetObject("synchronizationBitmap.PreferredSize"))));
			// 
			// synchronizationLabel
			// 
			resources.ApplyResources(this.synchronizationLabel, "synchronizationLabel");
			this.synchronizationLabel.BackgroundColor = new Syncfusion.Drawing.BrushInfo(System.Drawing.Color.Transparent);
			this.synchronizationLabel.BorderSides = ((System.Windows.Forms.Border3DSide)((((System.Windows.Forms.Border3DSide.Left | System.Windows.Forms.Border3DSide.Top)
							| System.Windows.Forms.Border3DSide.Right)
							| System.Windows.Forms.Border3DSide.Bottom)));
			this.synchronizationLabel.BorderStyle = System.Windows.Forms.Border3DStyle.Adjust;
			this.gridBagLayout.SetMinimumSize(this.synchronizationLabel, ((System.Drawing.Size)(resources.GetObject("synchronizationLabel.MinimumSize1"))));
			this.synchronizationLabel.Name = "synchronizationLabel";
			this.gridBagLayout.SetPreferredSize(this.synchronizationLabel, ((System.Drawing.Size)(resources.GetObject("synchronizationLabel.PreferredSize"))));
			// 
			// synchronizationLine
			// 
			resources.ApplyResources(this.synchronizationLine, "synchronizationLine");
			this.synchronizationLine.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.ForwardDiagonal, System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(240)))), ((int)(((byte)(247))))), System.Drawing.SystemColors.ActiveCaptionText);
			this.synchronizationLine.BorderSides = System.Windows.Forms.Border3DSide.Middle;
			this.synchronizationLine.BorderStyle = System.Windows.Forms.Border3DStyle.Adjust;
			this.gridBagLayout.SetMinimumSize(this.synchronizationLine, ((System.Drawing.Size)(resources.GetObject("synchronizationLine.MinimumSize1"))));
			this.synchronizationLine.Name = "synchronizationLine";
			this.gridBagLayout.SetPreferredSize(this.synchronizationLine, ((System.Drawing.Size)(resources.GetObject("synchronizationLine.PreferredSize"))));
			// 
			// rightBitmap
			// 
			resources.ApplyResources(this.rightBitmap, "rightBitmap");
			this.rightBitmap.BackgroundColor = new Syncfusion.Drawing.BrushInfo(System.Drawing.Color.Transparent);
			this.rightBitmap.BorderSides = System.Windows.Forms.Border3DSide.Middle;
			this.rightBitmap.BorderStyle = System.Windows.Forms.Border3DStyle.Adjust;
			this.rightBitmap.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.gridBagLayout.SetMinimumSize(this.rightBitmap, ((System.Drawing.Size)(resources.GetObject("rightBitmap.MinimumSize"))));
			this.rightBitmap.Name = "rightBitmap";
			this.gridBagLayout.SetPreferredSize(this.rightBitmap, ((System.Drawing.Size)(resources.GetObject("rightBitmap.PreferredSize"))));
			// 
			// gridBagLayout
			// 
			this.gridBagLayout.ContainerControl = this.tableLayoutPanel;
			// 
			// SynchronizationStatusPanel
			// 
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.tableLayoutPanel);
			this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
			resources.ApplyResources(this, "$this");
			this.MinimumSize = new System.Drawing.Size(0, 26);
			this.Name = "SynchronizationStatusPanel";
			this.tableLayoutPanel.ResumeLayout(false);
			this.tableLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridBagLayout)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
