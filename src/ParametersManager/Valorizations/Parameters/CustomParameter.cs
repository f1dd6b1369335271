/*
 * Parameter base that raises AttributeChanged after each successful SetAttributeValue and keeps
 * the services manager passed at construction for subclasses.
 */
using System;
using ArchitectureLayer.Services;
using ParametersManager.Descriptors.Parameters;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Valorizations.Parameters
{
    /// <summary> Base of the parameter types that device modules load by reflection (ParameterTypesManager). </summary>
    public class CustomParameter : Parameter, ICustomParameter
    {
        /// <summary>
        /// The descriptor's Id becomes this parameter's id, so a null descriptor fails here.
        /// </summary>
        public CustomParameter(IParameterDescriptor parameterDescriptor, IServicesManager servicesManager)
            : base(parameterDescriptor.Id, parameterDescriptor)
        {
            this.ServicesManager = servicesManager;
        }

        public event EventHandler<AttributeChangedEventArgs> AttributeChanged;

        protected IServicesManager ServicesManager { get; private set; }

        public override bool SetAttributeValue(string attributeId, string attributeValue, bool persistedValueChanged)
        {
            // The base write runs first, so the event reports a value that is already stored.
            bool result = base.SetAttributeValue(attributeId, attributeValue, persistedValueChanged);
            // Only a true result raises the event; a rejected write notifies nobody.
            if (result)
                this.OnAttributeChanged(attributeId);
            return result;
        }

        protected void OnAttributeChanged(string attributeId)
        {
            // Copying the delegate first keeps a handler that unsubscribes after the null check
            // from causing a null invocation.
            EventHandler<AttributeChangedEventArgs> handler = this.AttributeChanged;
            if (handler != null)
                handler(this, new AttributeChangedEventArgs(attributeId));
        }
    }
}
