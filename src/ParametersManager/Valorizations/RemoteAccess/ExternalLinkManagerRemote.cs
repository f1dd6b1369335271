/*
 * Keeps an attribute in step with an information of another domain through the informations
 * manager. Build stores the attribute, listens for domain changes when the tools provider offers a
 * domain-changed manager, and subscribes to the (DomainId, RemotePath) information. A successful
 * subscription copies the current remote value into the attribute at once. Later remote updates
 * arrive through NotifyDomainInformationChanged and are applied as master changes. Domain events
 * then subscribe or unsubscribe as informations or the whole domain appear and disappear, and
 * Release undoes everything.
 */
using System;
using System.Collections.Generic;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Informations;
using ParametersManager.Descriptors.RemoteAccess;
using ParametersManager.Valorizators;

using Attribute = ParametersManager.Valorizations.Attributes.Attribute;

namespace ParametersManager.Valorizations.RemoteAccess
{
    /// <summary>Keeps an attribute equal to an information of another domain (the attribute is then read-only).</summary>
    public sealed class ExternalLinkManagerRemote : IExternalLinkManager, IInformationSubscriber
    {
        public delegate void DomainChangedHandler(object sender, DomainChangedBaseEventArgs eventArgs);

        internal interface ILinkToolsProvider
        {
            IInformationsManager InformationsManager { get; }

            IArchitectureElement LinkOwner { get; }

            /// <summary>
            /// Only checked for null: when it is present, the link also listens to
            /// DomainChangedEvent.
            /// </summary>
            Valorizator.IExternalLinkDomainChangedManager ExternalLinkDomainChangedManager { get; }

            event DomainChangedHandler DomainChangedEvent;
        }

        public class DomainChangedBaseEventArgs : EventArgs
        {
            public enum ChangeType
            {
                InformationsAdded,
                InformationsRemoved,
                DomainRemoved
            }

            public DomainChangedBaseEventArgs(ChangeType myChange, string myDomainId)
            {
                this.Change = myChange;
                this.DomainId = myDomainId;
            }

            public ChangeType Change { get; private set; }

            public string DomainId { get; private set; }
        }

        public class DomainChangedDefaultEventArgs : DomainChangedBaseEventArgs
        {
            public DomainChangedDefaultEventArgs(ChangeType myChange, string myDomainId, IList<string> myInformations)
                : base(myChange, myDomainId)
            {
                // Holds the ids of the affected informations; OnDomainChanged treats a null list
                // as concerning every information of the domain.
                this.Informations = myInformations;
            }

            public IList<string> Informations { get; private set; }
        }

        private readonly ILinkToolsProvider linkToolsProvider;
        private readonly ExternalLinkDataRemote linkData;
        private Attribute linkedAttribute;
        /// <summary>
        /// True only after the informations manager has accepted the subscription; it stops
        /// Subscribe from subscribing twice and Unsubscribe from acting when nothing was
        /// subscribed.
        /// </summary>
        private bool subscribed;

        internal ExternalLinkManagerRemote(ILinkToolsProvider myLinkToolsProvider, ExternalLinkDataRemote myLinkData)
        {
            if (myLinkToolsProvider == null)
                throw new ArgumentNullException("myLinkToolsProvider");
            if (myLinkData == null)
                throw new ArgumentNullException("myLinkData");

            this.linkToolsProvider = myLinkToolsProvider;
            this.linkData = myLinkData;
        }

        public ExternalLinkData.LinkType LinkType
        {
            get { return ExternalLinkData.LinkType.Remote; }
        }

        public IArchitectureElement Owner
        {
            get { return this.linkToolsProvider.LinkOwner; }
        }

        public void Build(Attribute myLinkedAttribute)
        {
            if (myLinkedAttribute == null)
                throw new ArgumentNullException("myLinkedAttribute");
            // A second Build needs a Release first.
            if (this.linkedAttribute != null)
                throw new InvalidOperationException("ExternalLinkManagerRemote-Build : the previous link must be released first.");

            this.linkedAttribute = myLinkedAttribute;
            // Release tests the same condition before detaching, so the handler is removed under
            // the same rule that added it.
            if (this.linkToolsProvider.ExternalLinkDomainChangedManager != null)
                this.linkToolsProvider.DomainChangedEvent += this.OnDomainChanged;
            // Runs after linkedAttribute is set, because the initial value push inside Subscribe
            // is dropped while the field is null.
            this.Subscribe();
        }

        public void Release()
        {
            if (this.linkedAttribute != null)
            {
                if (this.linkToolsProvider.ExternalLinkDomainChangedManager != null)
                    this.linkToolsProvider.DomainChangedEvent -= this.OnDomainChanged;
                this.Unsubscribe();
                this.linkedAttribute = null;
            }
        }

        public void NotifyDomainInformationChanged(string domainId, string infoId, string newValue)
        {
            // The domain and information ids are not checked, so any call updates the linked
            // attribute. A null value is ignored, and after Release the call does nothing.
            Attribute attribute = this.linkedAttribute;
            if (attribute != null && newValue != null)
                attribute.ChangeFromMasterString(this, newValue);
        }

        private void Subscribe()
        {
            IInformationsManager informationsManager = this.linkToolsProvider.InformationsManager;
            if (!this.subscribed && informationsManager != null)
            {
                // The subscription call's result becomes the flag, so a refused subscription can
                // be retried by a later InformationsAdded event.
                this.subscribed = informationsManager.SubscribeToDomainInformationChange(this.linkData.DomainId, this.linkData.RemotePath, this);
                if (this.subscribed)
                    this.NotifyDomainInformationChanged(this.linkData.DomainId, this.linkData.RemotePath, informationsManager.GetDomainInformation(this.linkData.DomainId, this.linkData.RemotePath));
            }
        }

        private void Unsubscribe()
        {
            IInformationsManager informationsManager = this.linkToolsProvider.InformationsManager;
            if (this.subscribed && informationsManager != null)
                informationsManager.UnsubscribeFromDomainInformationChange(this.linkData.DomainId, this.linkData.RemotePath, this);
            // Cleared even without an informations manager, so a later Subscribe can try again.
            this.subscribed = false;
        }

        private void OnDomainChanged(object sender, DomainChangedBaseEventArgs eventArgs)
        {
            if (eventArgs == null || eventArgs.DomainId != this.linkData.DomainId)
                return;

            DomainChangedDefaultEventArgs defaultEventArgs = eventArgs as DomainChangedDefaultEventArgs;
            // For example, with RemotePath "B", Informations ["A","B"] concerns this link and
            // ["A"] does not; plain base event args or a null list always concern it.
            bool concernsLink = defaultEventArgs == null || defaultEventArgs.Informations == null || defaultEventArgs.Informations.Contains(this.linkData.RemotePath);

            switch (eventArgs.Change)
            {
                case DomainChangedBaseEventArgs.ChangeType.InformationsAdded:
                    if (concernsLink)
                        this.Subscribe();
                    break;
                case DomainChangedBaseEventArgs.ChangeType.InformationsRemoved:
                    if (concernsLink)
                        this.Unsubscribe();
                    break;
                case DomainChangedBaseEventArgs.ChangeType.DomainRemoved:
                    // Dropping the whole domain ends the subscription whatever informations are
                    // listed.
                    this.Unsubscribe();
                    break;
            }
        }
    }
}
