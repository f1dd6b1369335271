/*
 * Hosts one panel control, which must be both a Control and an IPanelContainer, filling the user
 * screen. It forwards presenter properties, layout building and closing checks from the UserScreen
 * base to that panel. SetPanel swaps the hosted panel and links it back through
 * PanelContainerOwner, and Removing drops the reference.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using ArchitectureLayer.HMI;

using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.FieldEditor;
using GUILibraryInterfaces.LinkerWidgetToPM;

using KernelInterfaces.Architecture;

namespace HMIManager
{
	class GUIUserScreen : UserScreen, IPanelContainerOwner, IPropertyValue
	{
		IPanelContainer	panel;
		private delegate void SetPropertyDelegate(object obj, object value, object[] index);

		public GUIUserScreen(IPanelContainer panelToLoad)
			: base()
		{
			InitializeComponent();
			this.SetPanel(panelToLoad as Control);
			// Overrides the name set by InitializeComponent.
			this.Name = "guiUserScreen";
		}

		private void OnControlPanelSizeChanged(object sender, EventArgs e)
		{
		}

		public void RequestUnload()
		{
			base.Unload();
		}

		#region IPropertyValue Members

		public override void SetPresenterProperty(string type, string propertyName, string propertyValue)
		{
			// Only the two type strings below are acted on; any other type is ignored.
			switch (type)
			{
				case "PROPERTY_READ":
					this.panel.SetPresenterProperty(propertyName, propertyValue);
					break;
				case "PROPERTY_CHANGED":
					this.panel.OnPresenterPropertyChanged(propertyName, propertyValue);
					break;
			}
		}

		/// <summary>
		/// The panel must also implement IWidgetControl, or the cast throws InvalidCastException.
		/// </summary>
		public void SetPropertyValue(string propertyName, object propertyValue)
		{
			((IWidgetControl)this.panel).SetPropertyValue(propertyName, propertyValue);
		}

		public object GetPropertyValue(string propertyName)
		{
			return ((IWidgetControl)this.panel).GetPropertyValue(propertyName);
		}
		#endregion

		protected override void BuildLayout(string context)
		{
			this.panel.BuildLayout(context);
		}

		protected override void DestroyLayout()
		{
			this.panel.DestroyLayout();
		}

		#region IPanelContainerOwner Members

		protected override bool CanBeClosed
		{
			get
			{
				return this.panel.CanBeClosed;
			}

			set
			{
				this.panel.CanBeClosed = value;
    		}
		}

		protected override bool DisplayWarningBeforeClosing
		{
			get
			{
				return this.panel.DisplayWarningBeforeClosing;
			}

			set
			{
				this.panel.DisplayWarningBeforeClosing = value;
			}
		}

		protected override bool BeforeClosing()
		{
			// After Removing has cleared the panel, closing is allowed by default.
			bool	canBeClosed = true;

			if (this.panel != null)
			{
				canBeClosed = this.panel.BeforeClosing();
			}

			return canBeClosed;
		}
		#endregion

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// GUIUserScreen
			// 
			this.AutoSize = true;
			this.Dock = DockStyle.Fill;
			this.Name = "GUIUserScreen";
			this.ResumeLayout(false);
		}

		public void SetPanel(Control newPanel)
		{
			// The old panel is unlinked from this owner, unsubscribed and removed before the new
			// one is attached. The -= works because a new handler for the same instance and method
			// compares equal to the one added.
			if (panel != null)
			{
				panel.PanelContainerOwner = null;

				Control oldPanel = panel as Control;

				oldPanel.SizeChanged -= new EventHandler(OnControlPanelSizeChanged);

				this.Controls.Remove(oldPanel);
			}


			panel = newPanel as IPanelContainer;

			panel.PanelContainerOwner = this;


			{
				Control	panelAsControl = panel as Control;
								
				panelAsControl.SizeChanged += new EventHandler(OnControlPanelSizeChanged);

				// The screen takes the panel's size first, and then the panel is docked to fill it
				// with no margin.
				this.Size = panelAsControl.Size;
				this.Controls.Add(panelAsControl);

				panelAsControl.Dock = DockStyle.Fill;
				panelAsControl.Margin = Padding.Empty;
			}

			this.PerformLayout();
		}

		public override void Removing()
		{
			this.panel = null;
			base.Removing();
		}
	}
}
