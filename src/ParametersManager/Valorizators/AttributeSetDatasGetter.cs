/*
 * Answers attribute queries for the attribute set held by the valorization context, mostly by
 * passing them to the context's Set. Property default values and ranges are the exception: they
 * ask the set first for the context's current attribute, and only when the set returns null do
 * they ask the model descriptor's attribute descriptor. Nothing is cached, so every call reads the
 * context's Set, Attribute and Model as they stand at that moment.
 */
using System;
using ParametersManager.Descriptors;
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.Properties;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.RemoteAccess;
using ParametersManager.Descriptors.Groups;

namespace ParametersManager.Valorizators
{
    /// <summary>
    /// Attribute data source used while a set is valorized; the results follow the set that the
    /// context holds at the moment of each call.
    /// </summary>
    internal sealed class AttributeSetDatasGetter : IAttributeDatasGetter
    {

        /// <summary>
        /// Held by reference only, so later changes to the context's Set, Attribute or Model show
        /// up in the results of the next call.
        /// </summary>
        private readonly Valorizator.IValorizationContext valorizationContext;

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="myValorizationContext">Contexte de valorisation</param>
        public AttributeSetDatasGetter(Valorizator.IValorizationContext myValorizationContext)
        {
            valorizationContext = myValorizationContext;
        }

        #region IAttributeDatasGetter Membres

        public string GetAttributeDefaultValue(string attributeId)
        {
            return valorizationContext.Set.GetAttributeDefaultValue(attributeId);
        }

        public string GetAttributeRange(string attributeId)
        {
            return valorizationContext.Set.GetAttributeRange(attributeId);
        }

        public IDataType GetDataType(string attributeId)
        {
            return valorizationContext.Set.GetAttributeDataType(attributeId);
        }

        public ExternalLinkData GetExternalLinkData(string attributeId)
        {
            return valorizationContext.Set.GetAttributeExternalLinkData(attributeId);
        }

        public string GetAttributePropertyDefaultValue(string attributeId, string propertyId)
        {
            string propertyDefaultValue = null;

            // A value defined on the set wins, so the model descriptor is read only when the set
            // gives null; if the set returns "5", the descriptor is never consulted.
            propertyDefaultValue = valorizationContext.Set.GetPropertyDefaultValue(valorizationContext.Attribute.Id, propertyId);
            if (propertyDefaultValue == null)
            {
                // Fallback for the context's current attribute; the result may still be null when
                // the descriptor defines no default either.
                propertyDefaultValue = valorizationContext.Model.GetDescriptor().GetAttributeDescriptor(valorizationContext.Attribute.Id).GetPropertyDefaultValue(propertyId);
            }

            return propertyDefaultValue;
        }

        public string GetAttributePropertyRange(string attributeId, string propertyId)
        {
            string propertyRange = null;

            // Same order as the default value lookup: the set's own range first, then the
            // descriptor's range when the set gives null.
            propertyRange = valorizationContext.Set.GetPropertyRange(valorizationContext.Attribute.Id, propertyId);
            if (propertyRange == null)
            {
                propertyRange = valorizationContext.Model.GetDescriptor().GetAttributeDescriptor(valorizationContext.Attribute.Id).GetPropertyRange(propertyId);
            }

            return propertyRange;
        }

        #endregion
    }
}
