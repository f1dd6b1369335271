/*
 * Mirrors one attribute's value into an information registered at public visibility with the
 * informations manager. Build creates the published information from the link data's paths and the
 * attribute's current text, registers it when a manager is available, and subscribes to the
 * attribute's ValueChanged event. Each later value change is pushed into the information. Release
 * undoes these steps in reverse and clears both references. Build cannot run twice without a
 * Release in between.
 */
using System;
using ArchitectureLayer.Informations;
using ParametersManager.Descriptors.RemoteAccess;
using ParametersManager.Valorizations.Attributes;

using Attribute = ParametersManager.Valorizations.Attributes.Attribute;

namespace ParametersManager.Valorizations.RemoteAccess
{
    /// <summary>Publishes the value of an attribute as a public information of the informations manager.</summary>
    internal sealed class ExternalLinkManagerPublic : IExternalLinkManager
    {
        public interface ILinkToolsProvider
        {
            /// <summary>
            /// May return null; Build and Release then skip registration, but the attribute
            /// subscription still happens.
            /// </summary>
            IInformationsManager InformationsManager { get; }
        }

        private sealed class PublishedInformation : Information
        {
            public PublishedInformation(string informationId, string fullInformationId, string informationValue)
                : base(informationId, fullInformationId, InformationVisibility.Public, informationValue)
            {
            }

            public void Change(string newValue)
            {
                // A null value is published as an empty string.
                this.NotifyInformationChanged(newValue ?? string.Empty);
            }
        }

        private readonly ILinkToolsProvider linkToolsProvider;
        private readonly ExternalLinkDataPublic linkData;
        private Attribute linkedAttribute;
        private PublishedInformation information;

        public ExternalLinkManagerPublic(ILinkToolsProvider myLinkToolsProvider, ExternalLinkDataPublic myLinkData)
        {
            if (myLinkToolsProvider == null)
                throw new ArgumentNullException(string.Format(ExternalLinkManagerPublicConstants._DebugErrorMsgNullArgumentNotAllowed, ExternalLinkManagerPublicConstants._FunctionNameExternalLinkManager, ExternalLinkManagerPublicConstants._FunctionNameExternalLinkManager, ExternalLinkManagerPublicConstants._ParameterNameMyLinkToolsProvider));
            if (myLinkData == null)
                throw new ArgumentNullException(string.Format(ExternalLinkManagerPublicConstants._DebugErrorMsgNullArgumentNotAllowed, ExternalLinkManagerPublicConstants._FunctionNameExternalLinkManager, ExternalLinkManagerPublicConstants._FunctionNameExternalLinkManager, ExternalLinkManagerPublicConstants._ParameterNameMyLinkData));

            this.linkToolsProvider = myLinkToolsProvider;
            this.linkData = myLinkData;
        }

        public ExternalLinkData.LinkType LinkType
        {
            get { return ExternalLinkData.LinkType.Public; }
        }

        public void Build(Attribute myLinkedAttribute)
        {
            if (myLinkedAttribute == null)
                throw new ArgumentNullException(string.Format(ExternalLinkManagerPublicConstants._DebugErrorMsgNullArgumentNotAllowed, ExternalLinkManagerPublicConstants._FunctionNameExternalLinkManager, ExternalLinkManagerPublicConstants._FunctionNameBuildLink, ExternalLinkManagerPublicConstants._ParameterNameMyLinkedAttribute));
            // A second Build without Release throws, and the message carries both the new
            // attribute's path and the already linked one's.
            if (this.linkedAttribute != null)
                throw new InvalidOperationException(string.Format(ExternalLinkManagerPublicConstants._DebugErrorMsgBuildWithoutRelease, ExternalLinkManagerPublicConstants._FunctionNameExternalLinkManager, ExternalLinkManagerPublicConstants._FunctionNameBuildLink, myLinkedAttribute.Path, this.linkedAttribute.Path));

            this.linkedAttribute = myLinkedAttribute;
            // A null current value gives an empty initial information value.
            this.information = new PublishedInformation(this.linkData.PublishedPath, this.linkData.PublishedFullPath, myLinkedAttribute.AsString() ?? string.Empty);
            if (this.linkToolsProvider.InformationsManager != null)
                this.linkToolsProvider.InformationsManager.RegisterInformation(this.information);
            this.linkedAttribute.ValueChanged += this.OnLinkedAttributeValueChanged;
        }

        public void Release()
        {
            // Calling Release without a Build, or twice, does nothing.
            if (this.linkedAttribute != null)
            {
                this.linkedAttribute.ValueChanged -= this.OnLinkedAttributeValueChanged;
                if (this.linkToolsProvider.InformationsManager != null)
                    this.linkToolsProvider.InformationsManager.UnregisterInformation(this.information.Id);
                this.linkedAttribute = null;
                this.information = null;
            }
        }

        private void OnLinkedAttributeValueChanged(object sender, IAttribute attribute)
        {
            // Copies the field into a local before the null test; once Release has run, value
            // changes that still arrive are dropped.
            PublishedInformation published = this.information;
            if (published != null)
                published.Change(attribute.AsString());
        }
    }
}
