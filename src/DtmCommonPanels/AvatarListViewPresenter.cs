/*
 * Routes incoming HMI event messages to the avatar list panel. The base class handles the whole
 * batch first. Then only the first message is examined here: its HmiEvent string picks one branch.
 * Each branch needs Value to be an object array of an exact length and ignores the message
 * otherwise. Entries are cast with "as", so an entry of the wrong type reaches the panel as null
 * rather than failing.
 */
using System;
using System.Collections.Generic;
using GarneVik.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonShared;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPanels
{
	public class AvatarListViewPresenter : DtmCommonPresenter
	{
		/// <summary>
		/// DTM avatar view control instance
		/// </summary>
		private readonly AvatarListView panel;

		/// <summary>
		/// Initializes a new instance of the <see cref="AvatarListViewPresenter"/> class.
		/// </summary>
		/// <param name="panelId">The panel identifier</param>
		/// <param name="panelContainer">The panel container</param>
		public AvatarListViewPresenter(string panelId, AvatarListView panelContainer)
			: base(panelId, panelContainer)
		{
			// Holds a typed reference to the same panel given to the base, so the avatar-specific
			// update methods can be called directly.
			this.panel = panelContainer;
		}

		#region "Implements HMIPresenter and IPublisherSubscriber"

		/// <summary>
		/// Sets the messages from the external.
		/// </summary>
		/// <param name="eventMessages">The event messages.</param>
		public override void SetMessagesFromExternal(UiEventMessage[] eventMessages)
		{
			// The base call comes first and covers every message in the array, including those no
			// branch below handles.
			base.SetMessagesFromExternal(eventMessages);
			if (eventMessages != null && eventMessages.Length > 0)
			{
				// Only element zero is examined; later elements reach only the base handler. A
				// message that is not an HMIEventMessage becomes null and matches no branch.
				var hmiEventMessage = eventMessages[0] as HMIEventMessage;

				if (hmiEventMessage != null && "SUPPORTED_DEVICES_AND_MODULES".Equals(hmiEventMessage.HmiEvent))
				{
					var message = hmiEventMessage.Value as object[];

					if (message != null && message.Length == 2)
					{
						// Needs exactly two entries: a list of names and a settings dictionary
						// keyed by string.
						this.panel.UpdateSupportedDevicesModules(message[0] as IList<string>, message[1] as IDictionary<string, AvatarListViewPanelSetting>);
					}
				}

				else if (hmiEventMessage != null && "SELECTABLE_VALUE_CHANGED".Equals(hmiEventMessage.HmiEvent))
				{
					var message = hmiEventMessage.Value as object[];

					if (message != null && message.Length == 1)
					{
						this.panel.SelectableValueChanged(message[0] as AvatarNode);
					}
				}

				else if (hmiEventMessage != null && "REGISTER_CLIENT".Equals(hmiEventMessage.HmiEvent))
				{
					var message = hmiEventMessage.Value as object[];

					if (message != null && message.Length == 2)
					{
						this.panel.UpdateRegisterClient(message[0] as string, message[1] as AvatarListViewPanelSetting);
					}
				}

				else if (hmiEventMessage != null && "UNREGISTER_CLIENT".Equals(hmiEventMessage.HmiEvent))
				{
					var message = hmiEventMessage.Value as object[];

					if (message != null && message.Length == 1)
					{
						this.panel.UpdateUnregisterClient(message[0] as string);
					}
				}

				else if (hmiEventMessage != null && "UPDATE_DESCRIPTION".Equals(hmiEventMessage.HmiEvent))
				{
					var message = hmiEventMessage.Value as object[];

					if (message != null && message.Length == 2)
					{
						this.panel.UpdateDescription(message[0] as string, message[1] as string);
					}
				}
				else if (hmiEventMessage != null && "UPDATE_STATUS".Equals(hmiEventMessage.HmiEvent))
				{
					var message = hmiEventMessage.Value as object[];

					if (message != null && message.Length == 2)
					{
						this.panel.UpdateStatus(message[0] as string, message[1] as string);
					}
				}
				else if (hmiEventMessage != null && "AVATAR_POSITION_CHANGED".Equals(hmiEventMessage.HmiEvent))
				{
					var message = hmiEventMessage.Value as object[];

					if (message != null && message.Length == 2)
					{
						var clientOwnerId = message[0] as string;
						ushort avatarPosition;
						// The parse result is not checked. For a failed parse such as "abc" or an
						// overflowing "70000", avatarPosition stays 0 and is still applied.
						ushort.TryParse(message[1] as string, out avatarPosition);
						this.panel.UpdateAvatarPosition(clientOwnerId, avatarPosition);
						// Only this branch refreshes the topology after updating.
						this.panel.RefreshTopology();
					}
				}
				else if(hmiEventMessage != null && "UPDATE_SELECTABLE".Equals(hmiEventMessage.HmiEvent))
				{
					var message = hmiEventMessage.Value as object[];

					if (message != null && message.Length == 2)
					{
						var ownerId = message[0] as string;
						// Unlike the other entries, this is a direct cast. A null or non-bool
						// value throws instead of becoming null.
						bool enabled = (bool)message[1];
						this.panel.EnableDisableAvatarTile(ownerId, enabled);
					}
				}	
			}
		}

		#endregion
	}
}
