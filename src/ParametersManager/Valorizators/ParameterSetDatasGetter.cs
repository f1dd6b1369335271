/*
 * Answers attribute queries for the parameter that the valorization context currently holds,
 * working through the context's Configuration. Data types and property defaults and ranges come
 * from that parameter's descriptor. Attribute defaults, ranges and external link data come from
 * Configuration methods keyed by parameter id and attribute id. The context is read anew on every
 * call.
 */
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.RemoteAccess;

namespace ParametersManager.Valorizators
{
    /// <summary>
    /// Serves as both the parameter-set and the attribute data source, so code that expects an
    /// attribute source can be given the parameter being valorized.
    /// </summary>
    internal sealed class ParameterSetDatasGetter : IParameterSetDatasGetter, IAttributeDatasGetter
    {
        private readonly Valorizator.IValorizationContext valorizationContext;

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="myValorizationContext">Contexte de valorisation</param>
        public ParameterSetDatasGetter(Valorizator.IValorizationContext myValorizationContext)
        {
            valorizationContext = myValorizationContext;
        }

        #region IAttributeDatasGetter Membres

        public string GetAttributePropertyDefaultValue(string attributeId, string propertyId)
        {
            // Property values are resolved per attribute of the current parameter by its
            // descriptor in the configuration.
            return valorizationContext.Configuration.GetParameterDescriptor(valorizationContext.Parameter.Id).GetPropertyDefaultValue(attributeId, propertyId);
        }

        public string GetAttributePropertyRange(string attributeId, string propertyId)
        {
            return valorizationContext.Configuration.GetParameterDescriptor(valorizationContext.Parameter.Id).GetPropertyRange(attributeId, propertyId);
        }

        public IDataType GetDataType(string attributeId)
        {
            return valorizationContext.Configuration.GetParameterDescriptor(valorizationContext.Parameter.Id).GetAttributeDataType(attributeId);
        }

        public ExternalLinkData GetExternalLinkData(string attributeId)
        {
            // Unlike the descriptor-based lookups above, the remaining three calls ask the
            // configuration directly, using the parameter id together with the attribute id.
            return valorizationContext.Configuration.GetParameterAttributeExternalLinkData(valorizationContext.Parameter.Id, attributeId);
        }

        public string GetAttributeDefaultValue(string attributeId)
        {
            return valorizationContext.Configuration.GetParameterAttributeDefaultValue(valorizationContext.Parameter.Id, attributeId);
        }

        public string GetAttributeRange(string attributeId)
        {
            return valorizationContext.Configuration.GetParameterAttributeRange(valorizationContext.Parameter.Id, attributeId);
        }

        #endregion
    }
}
