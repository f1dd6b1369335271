/*
 * Builds a strip of AvatarInfoTile controls inside a FlowLayoutPanel from per-owner panel
 * settings, keeps them in avatarControls by link-setting key, and orders them by each node's
 * Position. Clicking a tile marks it selected and swaps its image token. It then destroys the
 * previous panel's layout, initializes and displays the panel for the new node, and reports the
 * node's owner id to the presenter as ActiveAvatarNode. UpdateRegisterClient and
 * UpdateUnregisterClient add or remove one owner's tiles at runtime; the update methods re-post
 * themselves to the UI thread with BeginInvoke when called from another thread. Display, removal,
 * reordering and topology refresh are left to subclasses through empty virtual methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using GarneVik.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonShared;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.FunctionalPanel;
using GUILibraryInterfaces.UIPresenter;

namespace DtmCommonPanels
{
	public class AvatarListView : DtmCommonPanel
	{
		/// <summary>
		/// Defines the selected avatar node.
		/// </summary>
		public IPanelContainer CurrentSelectedPanel { get; set; }

		/// <summary>
		/// Defines the selected avatar link node.
		/// </summary>
		public AvatarListViewLinkSetting CurrentSelectedNode { get; set; }

		/// <summary>
		/// Maps each link-setting key to its tile; the status, description, enable and selection
		/// methods look tiles up here by owner id, and a key already present makes the builders
		/// reuse the existing tile instead of adding another.
		/// </summary>
		protected IDictionary<string, AvatarInfoTile> avatarControls = new Dictionary<string, AvatarInfoTile>();

		/// <summary>
		/// EnableDisableAvatarTile only changes a tile while this is false.
		/// </summary>
		protected bool needSameNodeSelection = true;

		/// <summary>
		/// Image tokens: BitmapFile is a format string whose {0} receives one of these, e.g.
		/// "tile_{0}.png" becomes "tile_NORMAL.png", and the click handler swaps NORMAL and
		/// SELECTED in the finished path with string Replace.
		/// </summary>
		private const string Normal = "NORMAL";
		private const string Selected = "SELECTED";
		private const string Disabled = "DISABLED";
		protected FlowLayoutPanel avatarListViewLayoutPanel;

		private IList<string> supportedDeviceModules;
		private IDictionary<string, AvatarListViewPanelSetting> avatarListViewPanelSettings;
		/// <summary>
		/// When true, tiles added by UpdateRegisterClient select themselves at once, unless they
		/// are compare tiles.
		/// </summary>
		protected bool selectOnAddAvatar = false;
		/// <summary>
		/// Set only when SelectActiveAvatarNode finds a known, selectable tile; the fallback
		/// selections leave it unchanged.
		/// </summary>
		private string activeAvatarNode;
		private System.ComponentModel.IContainer components;

		public AvatarListView()
		{
			InitializeComponent();
		}

		#region "IDtmCommonPanel implementation"

		/// <summary>
		/// Updates the avatar list view once the control handle has been created.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
		protected override void OnHandleCreated(EventArgs e)
		{
			// Update methods skip their work until the handle exists, so settings received earlier
			// are turned into tiles here.
			base.OnHandleCreated(e);

			//Update the avatar list view control
			UpdateAvatarListViewControl();
		}

		public override HMIPresenter CreateHMIPresenter(string id)
		{
			// Kept in the inherited field, through which clicks write ActiveAvatarNode and
			// UpdateAvatarListViewControl reads it back.
			hmiPresenter = new AvatarListViewPresenter(id, this);
			return hmiPresenter;
		}

		/// <summary>
		/// Interface for setting information
		/// </summary>
		public override void SetInfo(string infoId, object newValue)
		{
			// The base call runs before the thread check, so a call from another thread reaches
			// the base once there and again when re-posted to the UI thread.
			base.SetInfo(infoId, newValue);
			if (InvokeRequired)
			{
				this.BeginInvoke(new MethodInvoker(() => this.SetInfo(infoId, newValue)));
			}
			else
			{
				// Only the ActiveAvatarNode id with a string value selects a tile here; any other
				// id goes to the base only.
				if (IsHandleCreated && "ActiveAvatarNode".Equals(infoId) && newValue is string)
				{
					this.SelectActiveAvatarNode((string)newValue);
				}
			}
		}

		public string ActiveAvatarNode { get { return this.activeAvatarNode; } }

		internal void EnableDisableAvatarTile(string ownerId, bool enabled)
		{
			if(InvokeRequired)
			{
				this.BeginInvoke(new MethodInvoker(() => this.EnableDisableAvatarTile(ownerId, enabled)));
				return;
			}
			// Nothing happens without a handle, for an empty or unknown owner id, or while
			// needSameNodeSelection is true.
			if (IsHandleCreated && !string.IsNullOrEmpty(ownerId)
					&& avatarControls.Keys.Contains(ownerId)
					&& !this.needSameNodeSelection)
			{
				var avatarControl = this.avatarControls[ownerId];
				if (avatarControl != null)
				{
					var avatarNode = (avatarControl.Tag as AvatarListViewLinkSetting)?.AvatarNode;
					// A disabled tile gets the DISABLED image and a hidden status icon, and being
					// unselectable keeps SelectActiveAvatarNode from choosing it.
					avatarControl.IsSelectable = enabled;
					avatarControl.AvatarImage = enabled ? string.Format(avatarNode?.BitmapFile, Normal) : string.Format(avatarNode?.BitmapFile, Disabled);
					avatarControl.IsStatusIconVisible = enabled;
				}
			}
		}

		internal void UpdateStatus(string ownerId, string status)
		{
			if (InvokeRequired)
			{
				this.BeginInvoke(new MethodInvoker(() => this.UpdateStatus(ownerId, status)));
				return;
			}
			if (IsHandleCreated && !string.IsNullOrEmpty(ownerId)
					&& avatarControls.Keys.Contains(ownerId))
			{
				var avatarControl = this.avatarControls[ownerId];
				if (avatarControl != null)
				{
					var avatarNode = (avatarControl.Tag as AvatarListViewLinkSetting)?.AvatarNode;
					// A status sent while the icon is hidden is dropped, not kept for later.
					if (avatarControl.IsStatusIconVisible)
					{
						avatarControl.Status = status;
					}
				}
			}
		}

		#region "Drag and drop functionalities"

		/// <summary>
		/// sender, held in source, is the tile the drop lands on; the data carries the dragged
		/// tile, held in targetAvatar, which takes source's index so the tiles between shift by
		/// one, e.g. dragging index 4 onto index 1 moves it to 1 and the tiles at 1 to 3 to 2 to 4.
		/// </summary>
		private void AvatarInfoTile_DragDrop(object sender, DragEventArgs e)
		{
			var source = sender as AvatarInfoTile;
			AvatarInfoTile targetAvatar = null;
			if (source != null)
			{
				var sourceIndex = this.FindTileIndex(source);
				if (sourceIndex != -1)
				{
					if (e.Data.GetDataPresent(typeof(AvatarInfoTile)))
					{
						targetAvatar = e.Data.GetData(typeof(AvatarInfoTile)) as AvatarInfoTile;

						// Dropping a tile onto itself changes nothing.
						if (targetAvatar != source)
						{
							this.avatarListViewLayoutPanel.Controls.SetChildIndex(targetAvatar, sourceIndex);
							// ReorderAvatar receives the drop tile first and the dragged tile
							// second.
							var reordAvatars = new List<AvatarInfoTile> {source, targetAvatar};
							this.ReorderAvatar(reordAvatars);
						}
					}
				}
			}
		}

		private void AvatarInfoTile_DragEnter(object sender, DragEventArgs e)
		{
			var targetAvatar = sender as AvatarInfoTile;
			// Only tiles with ShowDelete set accept the move; over any other tile the effect stays
			// None and no drop is delivered.
			if (targetAvatar != null && targetAvatar.ShowDelete)
			{
				e.Effect = DragDropEffects.Move;
			}
		}

		#endregion

		/// <summary>
		/// Manages avatar selection.
		/// </summary>
		/// <param name="sender">Event firer.</param>
		/// <param name="e">Event data.</param>
		private void AvatarInfoTile_OnClicked(object sender, System.EventArgs e)
		{
			try
			{
				// The finally block restores the cursor even when building the panel throws.
				Cursor.Current = Cursors.WaitCursor;
				//select border on selected avatar image
				foreach (var control in this.avatarListViewLayoutPanel.Controls)
				{
					var avatarTile = control as AvatarInfoTile;
					if (avatarTile != null)
					{
						avatarTile.IsSelected = false;
						// A SELECTED image returns to NORMAL; images formatted with DISABLED keep
						// that token.
						avatarTile.AvatarImage = avatarTile.AvatarImage.Replace(Selected, Normal);
					}
				}
				var avatar = sender as AvatarInfoTile;
				if(avatar != null)
				{
					avatar.IsSelected = true;
					avatar.AvatarImage = avatar.AvatarImage.Replace(Normal, Selected);
					if(avatar != null && avatar.Tag is AvatarListViewLinkSetting)
					{
						var newAvatarSelection = avatar.Tag as AvatarListViewLinkSetting;

						// Clicking the node that is already current skips the panel swap but still
						// reports ActiveAvatarNode below.
						if(this.CurrentSelectedNode != newAvatarSelection)
						{
							CurrentSelectedNode = newAvatarSelection;

							//Get the new panel
							var panel = this.GetPanel(CurrentSelectedNode.PanelId);
							if (panel != null)
							{
								// The old layout is torn down only once a replacement panel
								// exists, so a null panel leaves the previous one on screen.
								if (this.CurrentSelectedPanel != null)
								{
									this.CurrentSelectedPanel.DestroyLayout();
								}

								// InitializePanel reads the owner and data source ids from
								// CurrentSelectedNode, so the node has to be assigned above first.
								this.InitializePanel(panel);
								this.CurrentSelectedPanel = panel;

								//Display the new panel
								this.DisplayPanel(panel);

								avatarListViewLayoutPanel.ScrollControlIntoView(avatar);
							}
						}
						var hmiPresenter = (HMIPresenter)this.hmiPresenter;
						// Runs on every click of a tile carrying a link setting, including repeat
						// clicks on the same tile.
						hmiPresenter?.SetInfo("ActiveAvatarNode", newAvatarSelection?.ClientOwnerId);
					}
				}
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		
		}
		#region "Avatar tag action"

		/// <summary>
		/// Linear search in the layout panel's child order; -1 when the tile is not a child.
		/// </summary>
		private int FindTileIndex(AvatarInfoTile source)
		{
			for (int i = 0; i < this.avatarListViewLayoutPanel.Controls.Count; i++)
			{
				var avatarTile = this.avatarListViewLayoutPanel.Controls[i] as AvatarInfoTile;
				if (source == avatarTile)
				{
					return i;
				}
			}
			return -1;
		}

		#endregion

		/// <summary>
		/// Returns true for any non-null panel, including one that is not a FunctionalPanel and so
		/// receives no ids.
		/// </summary>
		protected virtual bool InitializePanel(IPanelContainer associatedPanel)
		{
			var panelInitialized = false;

			if (associatedPanel != null)
			{
				var panelContainer = associatedPanel as FunctionalPanel;
				if (panelContainer != null)
				{
					panelContainer.SetPropertyValue("CLIENT_OWNER_ID", this.CurrentSelectedNode.ClientOwnerId, true);
					panelContainer.SetPropertyValue("DATA_SOURCE_ID", this.CurrentSelectedNode.DataSourceId, true);
				}
				panelInitialized = true;
			}

			return panelInitialized;
		}

		/// <summary>
		/// Empty hooks here; subclasses decide how a panel is shown, how a tile is removed and how
		/// a reorder is stored.
		/// </summary>
		public virtual void DisplayPanel(IPanelContainer associatedPanel)
		{
		}

		public virtual void RemoveAvatar(AvatarInfoTile avatarInfo)
		{
		}

		public virtual void ReorderAvatar(IList<AvatarInfoTile> avatarInfos)
		{
		}

		private void AvatarInfoTile_OnRemoveClicked(object sender, EventArgs e)
		{
			// Removal only goes through while offline and with modification allowed.
			if (!this.isOnline && this.AllowModification)
			{
				this.RemoveAvatar(sender as AvatarInfoTile);
			}
		}

		private void AvatarInfoTile_MouseDown(object sender, MouseEventArgs e)
		{
			// Selects the tile first, then starts the drag; DoDragDrop does not return until the
			// drag ends. Only draggable tiles get this handler.
			if (e.Button == MouseButtons.Left)
			{
				this.AvatarInfoTile_OnClicked(sender, e);

				var avatar = sender as AvatarInfoTile;
				if (avatar != null && avatar.ShowDelete)
				{
					if (!this.isOnline && this.AllowModification) avatar.DoDragDrop(avatar, DragDropEffects.Move);
				}
			}
		}

		#region "Data Manager related method"

		/// <summary>
		/// Stores the caller's list and dictionary themselves, and UpdateRegisterClient and
		/// UpdateUnregisterClient later add to and remove from these same collections.
		/// </summary>
		public void UpdateSupportedDevicesModules(IList<string> supportedDeviceModule, IDictionary<string, AvatarListViewPanelSetting> avatarListViewPanelSetting)
		{
			if (InvokeRequired)
			{
				this.BeginInvoke(new MethodInvoker(() => this.UpdateSupportedDevicesModules(supportedDeviceModule, avatarListViewPanelSetting)));
				return;
			}
			
			this.supportedDeviceModules = supportedDeviceModule;
			this.avatarListViewPanelSettings = avatarListViewPanelSetting;

			// Before the handle exists, OnHandleCreated builds the tiles instead.
			if (IsHandleCreated)
			{
				this.UpdateAvatarListViewControl();
			}
		}

		/// <summary>
		/// Adds tiles only for keys not yet in avatarControls; tiles whose keys have left the
		/// settings are not removed here.
		/// </summary>
		private void UpdateAvatarListViewControl()
		{
			if (this.avatarListViewPanelSettings != null)
			{
				foreach (var kpv in this.avatarListViewPanelSettings)
				{
					foreach (var kpv2 in kpv.Value.AvatarListViewLinkSettings)
					{
						var key = kpv2.Key;
						var node = kpv2.Value.AvatarNode;
						AvatarInfoTile nodeAvatar;
						this.avatarControls.TryGetValue(key, out nodeAvatar);
						if (nodeAvatar == null)
						{
							// In the status icon expression & binds before ||, so Diagnostics ids
							// always show the icon and EnergyMonitor ids show it only when
							// selectable.
							nodeAvatar = new AvatarInfoTile
							{
								AvatarName = node.Title,
								AvatarDescription = node.Description,
								IsCloseable = node.CanDelete,
								IsDragable = node.CanDrag,
								AvatarImage = node.Selectable ? string.Format(node.BitmapFile, Normal) : string.Format(node.BitmapFile, Disabled),
								Tag = kpv2.Value,
								ShowAvatarLocation = true,
								BackColor = System.Drawing.Color.FromArgb(247, 247, 247),
								IsStatusIconVisible = node.Id.Contains("Diagnostics.") || node.Id.Contains("EnergyMonitor.") & node.Selectable,
								IsSelectable = node.Selectable,
								Status = node.Status,
								FavIconVisible = false,
								IsAvatarCompareTabActive = kpv2.Value.AvatarNode.Id.Contains("DiagnosticsCompareAvatar.")
							};
							// Compare tiles get no click or remove handlers, so clicking them does
							// not switch panels here.
							if (!nodeAvatar.IsAvatarCompareTabActive)
							{
								nodeAvatar.OnClicked += this.AvatarInfoTile_OnClicked;
								nodeAvatar.OnRemoveClicked += this.AvatarInfoTile_OnRemoveClicked;
							}
							if (node.CanDrag)
							{
								nodeAvatar.DragEnter += this.AvatarInfoTile_DragEnter;
								nodeAvatar.DragDrop += this.AvatarInfoTile_DragDrop;
								nodeAvatar.MouseDown += this.AvatarInfoTile_MouseDown;
							}
							this.avatarListViewLayoutPanel.Controls.Add(nodeAvatar);
							this.avatarControls.Add(key, nodeAvatar);
							// Repositioning after each add puts the new tile at its Position
							// straight away.
							this.UpdateAvatarPosition();

							this.UpdateRemoveButtonStatus(nodeAvatar);
						}
					}
				}
			}

			// After building, the presenter's active node is selected unless some owner has a link
			// whose node id contains DiagnosticsCompareAvatar.
			if (this.avatarListViewPanelSettings != null
				&& this.avatarListViewPanelSettings.Count > 0)
			{
				var compareTabExist = false;
				foreach (var item in this.avatarListViewPanelSettings)
				{
					compareTabExist = item.Value.AvatarListViewLinkSettings.Any(x => x.Value.AvatarNode.Id.Contains("DiagnosticsCompareAvatar"));
					if (compareTabExist)
					{
						compareTabExist = true;
						break;
					}
				}
				if (!compareTabExist && this.avatarControls != null && this.avatarControls.Count > 0)
				{
					// hmiPresenter is used without a null check, so CreateHMIPresenter has to run
					// before this path is reached.
					var activeAvatarNode = this.hmiPresenter.GetInfo("ActiveAvatarNode") as string;
					this.SelectActiveAvatarNode(activeAvatarNode);
				}
			}
		}

		/// <summary>
		/// A known, selectable id is recorded and selected; a known but unselectable id selects the
		/// first tile in dictionary order, whatever its state; an empty or unknown id selects the
		/// first selectable tile, or nothing when there is none.
		/// </summary>
		private void SelectActiveAvatarNode(string newValue)
		{
			if (!string.IsNullOrEmpty(newValue)
					&& avatarControls.Keys.Contains(newValue))
			{
				var avatarControl = this.avatarControls[newValue];
				if (avatarControl != null && avatarControl.IsSelectable)
				{
					this.activeAvatarNode = newValue;
					avatarControl.SelectAvatar();
				}
				else this.avatarControls.FirstOrDefault().Value?.SelectAvatar();
			}
			else this.avatarControls?.Where(x => x.Value?.IsSelectable ?? false)
				.FirstOrDefault()
				.Value?.SelectAvatar();
		}

		protected virtual void UpdateRemoveButtonStatus(AvatarInfoTile avatarInfoTile)
		{
		}

		public void SelectableValueChanged(AvatarNode avatarNode)
		{
		}

		/// <summary>
		/// Owners already registered are ignored; the settings map keeps a Clone, while the tiles
		/// are built from, and tagged with, the passed setting's link settings.
		/// </summary>
		public void UpdateRegisterClient(string ownerId, AvatarListViewPanelSetting avatarListViewPanelSetting)
		{
			if (InvokeRequired)
			{
				this.BeginInvoke(new MethodInvoker(() => this.UpdateRegisterClient(ownerId, avatarListViewPanelSetting)));
				return;
			}

			try
			{
				// supportedDeviceModules must already be set by UpdateSupportedDevicesModules; any
				// exception below is traced with the owner id and rethrown.
				if (!this.supportedDeviceModules.Contains(ownerId))
				{
					this.supportedDeviceModules.Add(ownerId);
					this.avatarListViewPanelSettings[ownerId] = (AvatarListViewPanelSetting)avatarListViewPanelSetting.Clone();

					foreach (var kpv2 in avatarListViewPanelSetting.AvatarListViewLinkSettings)
					{
						var key = kpv2.Key;
						var node = kpv2.Value.AvatarNode;
						AvatarInfoTile nodeAvatar;
						this.avatarControls.TryGetValue(key, out nodeAvatar);
						if (nodeAvatar == null)
						{
							nodeAvatar = new AvatarInfoTile
							{
								AvatarName = node.Title,
								AvatarDescription = node.Description,
								IsCloseable = node.CanDelete,
								IsDragable = node.CanDrag,
								AvatarImage = node.Selectable ? string.Format(node.BitmapFile, Normal) : string.Format(node.BitmapFile, Disabled),
								Tag = kpv2.Value,
								ShowAvatarLocation = true,
								BackColor = System.Drawing.Color.FromArgb(247, 247, 247),
								IsStatusIconVisible = node.Id.Contains("Diagnostics.") || node.Id.Contains("EnergyMonitor.") & node.Selectable,
								IsSelectable = node.Selectable,
								Status = node.Status,
								FavIconVisible = false,
								IsAvatarCompareTabActive = kpv2.Value.AvatarNode.Id.Contains("DiagnosticsCompareAvatar.")
							};
							if (!nodeAvatar.IsAvatarCompareTabActive)
							{
								nodeAvatar.OnClicked += this.AvatarInfoTile_OnClicked;
								nodeAvatar.OnRemoveClicked += this.AvatarInfoTile_OnRemoveClicked;
							}
							if (node.CanDrag)
							{
								nodeAvatar.DragEnter += this.AvatarInfoTile_DragEnter;
								nodeAvatar.DragDrop += this.AvatarInfoTile_DragDrop;
								nodeAvatar.MouseDown += this.AvatarInfoTile_MouseDown;
							}
							// Without a layout panel the tile is neither shown nor recorded in
							// avatarControls.
							if(this.avatarListViewLayoutPanel != null)
							{
								this.avatarListViewLayoutPanel.Controls.Add(nodeAvatar);
								this.avatarControls.Add(key, nodeAvatar);
								this.UpdateRemoveButtonStatus(nodeAvatar);
								this.UpdateAvatarPosition();
							}
							if (this.selectOnAddAvatar && !nodeAvatar.IsAvatarCompareTabActive)
							{
								nodeAvatar.SelectAvatar();
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine(
					"SHG::AvatarListView::UpdateRegisterClient() ownerId=" + ownerId + " Error=" + e.Message + " InnerException=" + e.InnerException);
				throw;
			}
		}

		public void UpdateUnregisterClient(string ownerId)
		{
			if (InvokeRequired)
			{
				this.BeginInvoke(new MethodInvoker(() => this.UpdateUnregisterClient(ownerId)));
				return;
			}

			// For an unknown owner only the remaining tiles are repositioned.
			if (this.supportedDeviceModules.Contains(ownerId))
			{
				var oldSetting = this.avatarListViewPanelSettings[ownerId];
				AvatarInfoTile nodeAvatar = null;
				foreach (var kpv2 in oldSetting.AvatarListViewLinkSettings)
				{
					var key = kpv2.Key;
					var settingForRemoveValue = kpv2.Value;
					// TryGetValue sets nodeAvatar to null when the key is missing, so the null
					// test covers that case too.
					if (this.avatarControls.TryGetValue(key, out nodeAvatar)
						&& nodeAvatar != null)
					{
						//remove events
						nodeAvatar.OnClicked -= this.AvatarInfoTile_OnClicked;
						nodeAvatar.OnRemoveClicked -= this.AvatarInfoTile_OnRemoveClicked;
						nodeAvatar.DragEnter -= this.AvatarInfoTile_DragEnter;
						nodeAvatar.DragDrop -= this.AvatarInfoTile_DragDrop;
						nodeAvatar.MouseDown -= this.AvatarInfoTile_MouseDown;

						//remove the avatar from the collection and from the avatar tile list.
						if (this.CurrentSelectedNode != null
							&& string.Equals(this.CurrentSelectedNode.ClientOwnerId, settingForRemoveValue.ClientOwnerId)
							&& this.CurrentSelectedPanel != null)
						{
							// When the removed owner's node is current, its panel is torn down and
							// unloaded before its tile leaves the layout.
							this.CurrentSelectedPanel.DestroyLayout();
							this.CurrentSelectedPanel.Unload();
							//Select first avatar, once the messages already queued are handled: a slot replaced (function 2)
							//registers its new avatar under the same id, which selects it, and the first avatar is then left alone
							var removedNode = this.CurrentSelectedNode;
							this.BeginInvoke(new MethodInvoker(() => { if (this.CurrentSelectedNode == removedNode) this.avatarControls.FirstOrDefault().Value?.SelectAvatar(); }));
						}

						this.avatarListViewLayoutPanel.Controls.Remove(nodeAvatar);
						this.avatarControls.Remove(key);
					}
				}

				if (nodeAvatar != null)
				{
					nodeAvatar.Dispose();
				}

				// Dropping the owner from both collections lets a later UpdateRegisterClient add
				// it again.
				this.avatarListViewPanelSettings.Remove(ownerId);
				this.supportedDeviceModules.Remove(ownerId);
			}

			this.UpdateAvatarPosition();
		}

		/// <summary>
		/// Looks the tile up by key; an unknown key or a missing handle leaves everything
		/// unchanged.
		/// </summary>
		public void UpdateDescription(string clientOwnernodeId, string description)
		{
			if (InvokeRequired)
			{
				this.BeginInvoke(new MethodInvoker(() => this.UpdateDescription(clientOwnernodeId, description)));
				return;
			}

			if (IsHandleCreated)
			{
				AvatarInfoTile nodeAvatar;
				this.avatarControls.TryGetValue(clientOwnernodeId, out nodeAvatar);
				if (nodeAvatar != null)
				{
					nodeAvatar.AvatarDescription = description;
				}
			}
		}

		/// <summary>
		/// Writes the position into the node held by the tile's Tag, then re-sorts every tile.
		/// </summary>
		internal void UpdateAvatarPosition(string clientOwnerId, ushort avatarPosition)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new MethodInvoker(() => this.UpdateAvatarPosition(clientOwnerId, avatarPosition)));
				return;
			}
			AvatarInfoTile avatarTile = null;
			if (this.avatarControls != null
				&& this.avatarControls.TryGetValue(clientOwnerId, out avatarTile) && avatarTile != null)
			{
				((AvatarListViewLinkSetting)avatarTile.Tag).AvatarNode.Position = avatarPosition;
				this.UpdateAvatarPosition();
			}
		}

		/// <summary>
		/// Walks tiles by ascending Position, labels each "A" plus its position and moves each
		/// positive position to index position minus one, e.g. positions 3, 1, 2 are handled as 1,
		/// 2, 3, land at indexes 0, 1, 2 and read A1, A2, A3; a position of 0 is labelled A0 and
		/// keeps its index.
		/// </summary>
		private void UpdateAvatarPosition()
		{
			foreach (var avatar in this.avatarControls.OrderBy(x => ((AvatarListViewLinkSetting)x.Value.Tag).AvatarNode.Position))
			{
				var position = ((AvatarListViewLinkSetting)avatar.Value.Tag).AvatarNode.Position;
				avatar.Value.AvatarLocation = "A" + position;

				if (position > 0)
				{
					avatarListViewLayoutPanel.Controls.SetChildIndex(avatar.Value, position - 1);
				}
			}
		}

		#endregion

		#region "Synchronization Handling Methods"

		/// <summary>
		/// Reads the inherited isOnline flag after the base call rather than the argument, and
		/// refreshes the topology only when it is set.
		/// </summary>
		public override void SynchronizedStateChanged(bool online)
		{
			base.SynchronizedStateChanged(online);
			if (isOnline)
			{
				this.RefreshTopology();
			}
		}

		public virtual void RefreshTopology()
		{
		}

		#endregion

		#endregion

		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here; the base call handles the rest of the
			// control.
			if(disposing && components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// AvatarListView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
			this.Name = "AvatarListView";
			this.PSBackColor.AttributeName = "";
			this.PSBackColor.AttributeType = "";
			this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			this.PSVisible.AttributeName = "";
			this.PSVisible.AttributeType = "";
			this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			this.PSWidgetIdentifer.AttributeName = "";
			this.PSWidgetIdentifer.AttributeType = "";
			this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			this.Size = new System.Drawing.Size(324, 370);
			this.ResumeLayout(false);

		}

		#endregion

	}
}
