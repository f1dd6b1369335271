/*
 * Keeps this domain's registered informations, their public subset, and subscriptions to both. It
 * relays changes between local subscribers, the kernel's modules manager and a remote information
 * provider, serialising entry points on syncObject. Notifications can be blocked in nested calls.
 * The first block snapshots workingData into backupData and points readers at that snapshot, while
 * changes keep landing in workingData. Lifting the last block diffs the two sets and announces
 * only the net additions, removals and value changes, so a batch of edits gives one round of
 * notifications. Information lists travel as small XML documents.
 */
using System;
using System.Collections.Generic;
using KernelInterfaces.Architecture;
using KernelInterfaces.Techno;
using System.Xml;
using ArchitectureLayer.Architecture.ElementsProvider;

namespace ArchitectureLayer.Informations
{
	internal class InformationsManager : IInformationsManager, IInformationsProvider, IAccessible
	{
		#region Constants

		private const string _INFORMATIONLIST_ELEMENT_NAME = "InformationList";
		private const string _INFORMATION_ELEMENT_NAME = "Information";
		private const string _INFORMATION_INFORMATIONID_ATTRIBUTE_NAME = "id";
		#endregion

		#region Members
		private Architecture.IKernel kernel;
		private IRemoteInformationProvider remoteInformationProvider;
		/// <summary>
		/// Holds, per remote domain id, the information ids last reported for it. NotifyDomainAdded
		/// fills it, and it is used to diff later list updates.
		/// </summary>
		private readonly Dictionary<string, List<string>> remoteInformationsList = new Dictionary<string, List<string>>();
		/// <summary>
		/// The data that readers and public subscription counters use: workingData normally and
		/// backupData while blocked. It is null before Initialize and after Release.
		/// </summary>
		private InformationsData currentTKData;
		private readonly InformationsData workingData = new InformationsData();
		private readonly InformationsData backupData = new InformationsData();
		/// <summary>
		/// Counts how deeply AllowNotifications(false) calls are nested.
		/// </summary>
		private volatile int notificationBlocksCount = 0;
		/// <summary>
		/// Starts true with a zero count, so nothing local is announced until the first
		/// AllowNotifications(true). That call diffs workingData against the still empty backupData
		/// and reports every registered id as added.
		/// </summary>
		private volatile bool notificationsAreBlocked = true;
		private object syncObject = new object();
		#endregion

		#region Constructors


		public InformationsManager(
			Architecture.IKernel kernelInstance,
			IRemoteInformationProvider externalInformationProvider)
		{
			kernel = kernelInstance;
			remoteInformationProvider = externalInformationProvider;
		}

		#endregion


		#region Methods


		public void Initialize()
		{
			currentTKData = workingData;
		}


		public void Release()
		{
			kernel = null;
			workingData.Clear();
			backupData.Clear();
			currentTKData = null;
			remoteInformationProvider = null;
		}


		/// <summary>
		/// Example: backup {a=1, b=2} and current {b=3, c=4} give removed [a], changed {b=3} and
		/// added [c].
		/// </summary>
		private void CompareCurrentListToBackupList(
			IDictionary<string, Information> currentList,
			IDictionary<string, Information> backupList,
			ICollection<string> addedInformations,
			ICollection<string> removedInformations,
			IDictionary<string, string> changedValues)
		{
			string infoId = null;
			string infoValue = null;
			string existingInfoValue = null;

			// listing removed informations
			foreach (Information existingInformation in backupList.Values)
			{
				infoId = existingInformation.Id;
				bool found = currentList.ContainsKey(infoId);
				if (!found)
				{
					removedInformations.Add(infoId);
				}
				else
				{
					// checking if values have changed
					existingInfoValue = existingInformation.Value;
					infoValue = currentList[infoId].Value;
					if (!existingInfoValue.Equals(infoValue))
					{
						changedValues.Add(infoId, infoValue);
					}
				}
			}

			// listing added informations
			foreach (Information newInformation in currentList.Values)
			{
				infoId = newInformation.Id;
				bool found = backupList.ContainsKey(infoId);
				if (!found)
				{
					addedInformations.Add(infoId);
				}
			}

		}


		/// <summary>
		/// The snapshot is taken at the outermost block. Subscriber lists are copied into new List
		/// instances, so later adds or removes on workingData's lists leave the snapshot's lists as
		/// they were. Information entries are wrapped in BackupInformation.
		/// </summary>
		private void BackupData()
		{
			backupData.Clear();

			// backuping public informations
			foreach (Information information in workingData.publicInformations.Values)
			{
				BackupInformation backup = new BackupInformation(information);
				backupData.publicInformations.Add(backup.Id, backup);
			}

			// backuping registered informations
			foreach (Information information in workingData.registeredInformations.Values)
			{
				BackupInformation backup = new BackupInformation(information);
				backupData.registeredInformations.Add(backup.Id, backup);
			}

			// backuping public subscriptions
			foreach (KeyValuePair<string, long> pair in workingData.publicSubscriptions)
			{
				backupData.publicSubscriptions.Add(pair.Key, pair.Value);
			}

			// backuping local inter-domain subscriptions
			foreach (KeyValuePair<string, Dictionary<string, List<IInformationSubscriber>>> pair in workingData.localSubscribers)
			{
				string domainId = pair.Key;
				Dictionary<string, List<IInformationSubscriber>> informationSubscribers = new Dictionary<string, List<IInformationSubscriber>>();
				backupData.localSubscribers.Add(domainId, informationSubscribers);

				foreach (KeyValuePair<string, List<IInformationSubscriber>> pair2 in pair.Value)
				{
					string infoId = pair2.Key;
					List<IInformationSubscriber> subscribers = new List<IInformationSubscriber>(pair2.Value);
					informationSubscribers.Add(infoId, subscribers);
				}
			}
		}


		/// <summary>
		/// While blocked, subscribe and unsubscribe counts change in backupData through
		/// currentTKData. This carries those counts back for ids still present in workingData. Ids
		/// unregistered during the block are dropped, and ids registered during it keep their count
		/// of zero.
		/// </summary>
		private void RestoreData()
		{
			// restoring public subscriptions
			foreach (KeyValuePair<string, long> pair in backupData.publicSubscriptions)
			{
				if (workingData.publicSubscriptions.ContainsKey(pair.Key))
				{
					workingData.publicSubscriptions[pair.Key] = pair.Value;
				}
			}
		}


		private void NotifyDomainInformationChanged(string domainId, string infoId, string newValue)
		{
			// check if there is subscribers
			if ((!notificationsAreBlocked) || (!domainId.Equals(kernel.DomainId)))
			{
				if (workingData.localSubscribers.ContainsKey(domainId))
				{
					Dictionary<string, List<IInformationSubscriber>> subscribers = workingData.localSubscribers[domainId];
					if (subscribers.ContainsKey(infoId))
					{
						foreach (IInformationSubscriber subscriber in subscribers[infoId])
						{
							subscriber.NotifyDomainInformationChanged(domainId, infoId, newValue);
						}
					}
				}
			}
		}


		private void NotifyPublicInformationChanged(string infoId, string newValue)
		{
			// check if there is subscribers
			if ((!notificationsAreBlocked) &&
				workingData.publicSubscriptions.ContainsKey(infoId) &&
				(workingData.publicSubscriptions[infoId] >= 1))
			{
				// Forwarded only while unblocked and while at least one remote subscription to
				// this id is counted.
				remoteInformationProvider.NotifyInformationChanged(infoId, newValue);
			}
		}


		private void NotifyDomainInformationsListChanged(string domainId, List<string> addedInformations, List<string> removedInformations)
		{
			// check if notifications are allowed
			if ((!notificationsAreBlocked) || (!domainId.Equals(kernel.DomainId)))
			{
				// Subscribers of removed ids are dropped from both data sets before the modules
				// manager hears of the change.
				workingData.RemoveInformationsFromSubscribers(domainId, removedInformations);
				backupData.RemoveInformationsFromSubscribers(domainId, removedInformations);
				kernel.ModulesManager.NotifyDomainInformationsListChanged(domainId, addedInformations, removedInformations);
			}
		}


		private void NotifyPublicInformationsListChanged()
		{
			// check if notifications are allowed
			if (!notificationsAreBlocked )
			{
				XmlDocument informationListDocument = this.BuildInformationListDocument(this.workingData.publicInformations.Keys);
				this.remoteInformationProvider.NotifyInformationListChanged(informationListDocument.InnerXml);
			}
		}
		

		/// <summary>
		/// Text that is not valid XML leaves informations unchanged. Otherwise the id attribute of
		/// every Information element inside the first InformationList element is appended,
		/// duplicates included.
		/// </summary>
		private void BuildInformationList(string newInfoList, ICollection<string> informations)
		{
			XmlDocument doc = new XmlDocument();
			try
			{
				doc.InnerXml = newInfoList;
			}
			catch (Exception)
			{
				doc = null;
			}

			if (doc != null)
			{
				XmlNodeList nodes = null;
				XmlElement informationListElement = null;
				XmlElement informationElement = null;
				string informationId = null;

				nodes = doc.GetElementsByTagName(_INFORMATIONLIST_ELEMENT_NAME);
				if (nodes.Count > 0)
				{
					informationListElement = nodes[0] as XmlElement;
					nodes = informationListElement.GetElementsByTagName(_INFORMATION_ELEMENT_NAME);

					foreach (XmlElement item in nodes)
					{
						informationElement = item;
						informationId = informationElement.GetAttribute(_INFORMATION_INFORMATIONID_ATTRIBUTE_NAME);

						informations.Add(informationId);
					}
				}
			}
		}


		/// <summary>
		/// Builds an InformationList element with one Information child carrying an id attribute
		/// per id, in enumeration order. It is the inverse of BuildInformationList.
		/// </summary>
		private XmlDocument BuildInformationListDocument(IEnumerable<string> informationsToList)
		{
			XmlDocument document = new XmlDocument();
			XmlElement informationList = document.CreateElement(_INFORMATIONLIST_ELEMENT_NAME);
			document.AppendChild(informationList);

			foreach (string item in informationsToList)
			{
				XmlElement informationElement = document.CreateElement(_INFORMATION_ELEMENT_NAME);
				informationElement.SetAttribute(_INFORMATION_INFORMATIONID_ATTRIBUTE_NAME, item);
				informationList.AppendChild(informationElement);
			}
			return document;
		}

		#endregion


		#region IInformationsProvider Members

		/// <summary>
		/// This handler is hooked onto each registered Information. Every value change goes to
		/// local subscribers and, if publicly subscribed, to the remote provider, both subject to
		/// the notification block.
		/// </summary>
		protected void DomainInformation_InformationChanged(string infoId, string newValue)
		{
			NotifyDomainInformationChanged(kernel.DomainId, infoId, newValue);
			NotifyPublicInformationChanged(infoId, newValue);
		}


		public string GetInformation(
			string infoId)
		{
			// An empty result means the id is not public in the data that readers currently see.
			string infoValue = "";

			lock (syncObject)
			{
				if (currentTKData.publicInformations.ContainsKey(infoId))
				{
					infoValue = currentTKData.publicInformations[infoId].Value;
				}
			}

			return infoValue;
		}


		public string GetInformationList()
		{
			string informationList = null;
			lock (syncObject)
			{
				// Returns null before Initialize or after Release.
				if (currentTKData != null)
				{
					informationList = BuildInformationListDocument(currentTKData.publicInformations.Keys).InnerXml;
				}
			}
			return informationList;
		}

		#endregion


		#region IRemoteNotificationsConsumer Members

		public void NotifyARemoteInformationChanged(string infoId, string newValue, string domainId)
		{
			lock (syncObject)
			{
				// The domain id differs from the kernel's, so this reaches local subscribers even
				// while notifications are blocked.
				NotifyDomainInformationChanged(domainId, infoId, newValue);
			}
		}


		public void NotifyRemoteInformationListChanged(
			string domainId, 
			string newInfoList)
		{
			lock (syncObject)
			{
				List<string> newInformations = new List<string>();

				BuildInformationList(newInfoList, newInformations);

				// Expects the domain to have been added first, because the Dictionary indexer
				// throws KeyNotFoundException for an unknown id.
				List<string> oldInformations = remoteInformationsList[domainId];

				// Example: old [a,b] and new [b,c] leave tmpNewAdded [c] and tmpNewRemoved [a].
				// List.Remove drops only the first match per id.
				List<string> tmpNewAdded = new List<string>(newInformations);
				List<string> tmpNewRemoved = new List<string>(oldInformations);

				foreach (string informationId in newInformations)
				{
					tmpNewRemoved.Remove(informationId);
				}
				foreach (string informationId in oldInformations)
				{
					tmpNewAdded.Remove(informationId);
				}

				remoteInformationsList[domainId] = newInformations;

				if ((tmpNewAdded.Count > 0) ||
					(tmpNewRemoved.Count > 0))
				{
					NotifyDomainInformationsListChanged(domainId, tmpNewAdded, tmpNewRemoved);
				}
			}
		}


		public void NotifyDomainAdded(string remoteDomainId)
		{
			lock (syncObject)
			{
				string itemsList = remoteInformationProvider.GetRemoteInformationList(remoteDomainId);
				List<string> informationList = new List<string>();

				BuildInformationList(itemsList, informationList);

				// Overwrites any list already stored for this domain id.
				remoteInformationsList[remoteDomainId] = informationList;

				kernel.ModulesManager.NotifyDomainAdded(remoteDomainId, informationList);
			}
		}


		public void NotifyDomainRemoved(string remoteDomainId)
		{
			// Subscriptions to the departing domain are cleaned in both data sets before the
			// modules manager is told.
			lock (syncObject)
			{
				// clean up subscriptions
				workingData.RemoveInformationsBelongingToDomainFromSubscribers(remoteDomainId);
				backupData.RemoveInformationsBelongingToDomainFromSubscribers(remoteDomainId);

				// removing remote domain informations
				if (remoteInformationsList.ContainsKey(remoteDomainId))
				{
					remoteInformationsList.Remove(remoteDomainId);
				}

				// notifying remote domain has been removed
				kernel.ModulesManager.NotifyDomainRemoved(remoteDomainId);
			}
		}

		#endregion


		#region IInformationsManager Members

		public bool SubscribeToInformationChange(string infoId)
		{
			lock (syncObject)
			{
				// Only public ids have a counter, so an unknown id returns false. While blocked,
				// the count goes to backupData, and RestoreData copies it back.
				if (currentTKData.publicSubscriptions.ContainsKey(infoId))
				{
					currentTKData.publicSubscriptions[infoId]++;
					return true;
				}
			}
			return false;
		}

		public bool UnsubscribeToInformationChange(string infoId)
		{
			bool res = false;

			lock (syncObject)
			{
				// A count never goes below zero, and an unsubscribe at zero returns false.
				if ((currentTKData.publicSubscriptions.ContainsKey(infoId))
					&& (currentTKData.publicSubscriptions[infoId] >= 1))
				{
					currentTKData.publicSubscriptions[infoId]--;
					res = true;
				}
			}

			return res;
		}

		/// <summary>
		/// Calls nest: two false calls followed by one true call still leave notifications off, and
		/// only the second true call diffs and announces. A true call at zero re-runs the diff
		/// against the current backupData.
		/// </summary>
		public void AllowNotifications(
			bool allow)
		{
			lock (syncObject)
			{
				if (allow)
				{
					if (notificationBlocksCount >= 1)
					{
						notificationBlocksCount--;
					}
					if (notificationBlocksCount == 0)
					{
						notificationsAreBlocked = false;
						
						// notifying domain informations added and removed
						List<string> domainAddedInformations = new List<string>();
						List<string> domainRemovedInformations = new List<string>();
						Dictionary<string, string> domainChangedInformations = new Dictionary<string, string>();

						CompareCurrentListToBackupList(
							workingData.registeredInformations,
							backupData.registeredInformations,
							domainAddedInformations,
							domainRemovedInformations,
							domainChangedInformations);

						// notifying public informations added and removed
						List<string> publicAddedInformations = new List<string>();
						List<string> publicRemovedInformations = new List<string>();
						Dictionary<string, string> publicChangedInformations = new Dictionary<string, string>();

						CompareCurrentListToBackupList(
							workingData.publicInformations,
							backupData.publicInformations,
							publicAddedInformations,
							publicRemovedInformations,
							publicChangedInformations);

						// Runs after both diffs and before readers switch back, so subscription
						// counts made during the block are kept.
						RestoreData();

						currentTKData = workingData;

						// notifying domain values changed
						foreach (KeyValuePair<string, string> infoPair in domainChangedInformations)
						{
							// Announcements go in a fixed order: domain values, domain list,
							// public values, public list. notificationsAreBlocked is already
							// cleared, so the Notify guards let them through.
							NotifyDomainInformationChanged(kernel.DomainId, infoPair.Key, infoPair.Value);
						}

						// notifying domain informations list changed
						if ((domainAddedInformations.Count > 0) || (domainRemovedInformations.Count > 0))
						{
							NotifyDomainInformationsListChanged(kernel.DomainId, domainAddedInformations, domainRemovedInformations);
						}

						// notifying public values changed
						foreach (KeyValuePair<string, string> infoPair in publicChangedInformations)
						{
							NotifyPublicInformationChanged(infoPair.Key, infoPair.Value);
						}

						// notifying public informations list changed
						if ((publicAddedInformations.Count > 0) || (publicRemovedInformations.Count > 0))
						{
							NotifyPublicInformationsListChanged();
						}
					}
				}
				else
				{
					notificationBlocksCount++;
					notificationsAreBlocked = true;
					
					if (notificationBlocksCount == 1)
					{
						// Only the outermost block snapshots the data; inner blocks only raise the
						// count.
						BackupData();

						currentTKData = backupData;
					}
				}
			}
		}


		public string GetDomainInformation(string domainId, string infoId)
		{
			string value = "";

			lock (syncObject)
			{
				// Local ids are read from the data readers currently see, and other domains are
				// queried through the remote provider.
				if (domainId.Equals(this.kernel.DomainId))
				{
					if (this.currentTKData.registeredInformations.ContainsKey(infoId))
					{
						value = this.currentTKData.registeredInformations[infoId].Value;
					}
				}
				else
				{
					value = remoteInformationProvider.GetRemoteInformation(domainId, infoId);
				}
			}

			return value;
		}


		public string GetDomainInformationList(string domainId)
		{
			string informationList;

			lock (syncObject)
			{
				if (domainId.Equals(this.kernel.DomainId))
				{
					informationList = this.BuildInformationListDocument(this.currentTKData.registeredInformations.Keys).InnerXml;
				}
				else
				{
					informationList = this.remoteInformationProvider.GetRemoteInformationList(domainId);
				}

			}
			return informationList;
		}


		public void RegisterInformation(Information informationToRegister)
		{
			lock (syncObject)
			{
				string informationId = informationToRegister.Id;

				// A second registration of the same id is ignored, including its Information
				// object.
				if (!workingData.registeredInformations.ContainsKey(informationId))
				{
					workingData.registeredInformations.Add(informationId, informationToRegister);
					informationToRegister.InformationChangedEvent += new InformationChangedEventHandler(DomainInformation_InformationChanged);

					List<string> addedInformations = new List<string>(new string[] { informationId });
					List<string> removedInformations = new List<string>();

					// While blocked, this local announcement is skipped, and the unblock diff
					// reports the id instead.
					NotifyDomainInformationsListChanged(kernel.DomainId, addedInformations, removedInformations);

					// checking if the information is public
					if (informationToRegister.Visibility == InformationVisibility.Public)
					{
						// registering public information
						workingData.publicInformations.Add(informationId, informationToRegister);
						// initialize public subscriptions
						workingData.publicSubscriptions.Add(informationId, 0);

						// A public information also starts with a remote subscription count of
						// zero.
						NotifyPublicInformationsListChanged();
					}
				}
			}
		}


		public bool SubscribeToDomainInformationChange(string domainId, string infoId, IInformationSubscriber subscriber)
		{
			bool subscriptionAccepted = false;

			lock (syncObject)
			{
				// While blocked, the subscriber is mirrored into backupData so that both sets list
				// it.
				this.workingData.SubscribeToDomainInformationChange(domainId, infoId, subscriber);

				if (this.notificationsAreBlocked)
				{
					this.backupData.SubscribeToDomainInformationChange(domainId, infoId, subscriber);
				}

				// For this domain the result stays false; only a remote subscription returns the
				// provider's answer.
				if (!domainId.Equals(this.kernel.DomainId))
				{
					subscriptionAccepted = remoteInformationProvider.SubscribeToRemoteInformationChange(domainId, infoId);
				}
			}
			return subscriptionAccepted;
		}


		public void UnregisterInformation(string infoId)
		{
			// Removes the id from local subscribers, public counters, public list and registered
			// list, in that order. Each step is skipped when the id is absent, so an unknown id
			// changes nothing.
			lock (syncObject)
			{
				// cleaning local subscribers
				if (workingData.localSubscribers.ContainsKey(kernel.DomainId))
				{
					Dictionary<string, List<IInformationSubscriber>> informationSubscribers = workingData.localSubscribers[kernel.DomainId];
					if (informationSubscribers.ContainsKey(infoId))
					{
						informationSubscribers.Remove(infoId);
					}
				}

				// cleaning local public subscriptions
				if (workingData.publicSubscriptions.ContainsKey(infoId))
				{
					workingData.publicSubscriptions.Remove(infoId);
				}

				// cleaning local public informations
				if (workingData.publicInformations.ContainsKey(infoId))
				{
					workingData.publicInformations.Remove(infoId);

					NotifyPublicInformationsListChanged();
				}

				// cleaning local data informations
				if (workingData.registeredInformations.ContainsKey(infoId))
				{
					workingData.registeredInformations.Remove(infoId);

					List<string> removedInformations = new List<string>(new string[] { infoId });
					List<string> addedInformations = new List<string>();

					NotifyDomainInformationsListChanged(kernel.DomainId, addedInformations, removedInformations);
				}
			}
		}


		public void UnregisterInformations(Architecture.IArchitectureElement owner)
		{
			// The block around the loop turns the per-id announcements into one diff at the end.
			// Monitor locks are reentrant, so the nested AllowNotifications and
			// UnregisterInformation calls re-enter syncObject.
			lock (syncObject)
			{
				// clearing local informations
				AllowNotifications(false);

				// Ids are gathered first because UnregisterInformation removes entries from
				// registeredInformations, which cannot change while it is being enumerated.
				List<string> informationsToRemove = new List<string>();
				foreach (Information information in this.workingData.registeredInformations.Values)
				{
					if (information.Owner == owner)
					{
						informationsToRemove.Add(information.Id);
					}
				}

				foreach (string informationId in informationsToRemove)
				{
					UnregisterInformation(informationId);
				}

				AllowNotifications(true);
			}
		}


		public bool UnsubscribeFromDomainInformationChange(string domainId, string infoId, IInformationSubscriber subscriber)
		{
			// A local unsubscription reports true; a remote one reports the provider's answer.
			bool unsubscriptionAccepted = true;

			lock (syncObject)
			{
				this.workingData.UnsubscribeFromDomainInformationChange(domainId, infoId, subscriber);

				if (this.notificationsAreBlocked)
				{
					this.backupData.UnsubscribeFromDomainInformationChange(domainId, infoId, subscriber);
				}

				if (!domainId.Equals(this.kernel.DomainId))
				{
					unsubscriptionAccepted = remoteInformationProvider.UnsubscribeToRemoteInformationChange(domainId, infoId);
				}
			}

			return unsubscriptionAccepted;
		}


		public void UnsubscribeInformationChanges(Architecture.IArchitectureElement owner)
		{
			lock (syncObject)
			{
				// cleaning local inter-domain subscribers

				this.workingData.UnsubscribeInformationChanges(owner);

				// Mirrors the cleanup into the snapshot while blocked.
				if (this.notificationsAreBlocked)
				{
					this.backupData.UnsubscribeInformationChanges(owner);
				}
			}
		}


		public string GetDtmId()
		{
			return remoteInformationProvider.GetDtmID();
		}

		public bool CheckIfFrameSupportsReconcile()
		{
			bool result = false;

			if (this.remoteInformationProvider != null)
			{
				// Needs at least two returned values, and reads the first as the answer when it is
				// a bool. Any other result gives false, as does a missing remote provider.
				object[] retVal = this.kernel.ServicesManager.ExecuteExternalService("OnGetCommunicationChannelDescription", new object[] { "" });
				if ((retVal != null) && (retVal.Length > 1))
				{
					if (retVal[0] is bool)
					{
						result = (bool)retVal[0];
					}
				}				
			}

			return result;
		}


		#endregion
	}
}
