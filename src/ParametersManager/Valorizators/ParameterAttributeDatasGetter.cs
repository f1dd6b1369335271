using System;
using ParametersManager.Descriptors;
using ParametersManager.Descriptors.Configurations;
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.RemoteAccess;

namespace ParametersManager.Valorizators
{
    internal sealed class ParameterAttributeDatasGetter : IParameterSetDatasGetter, IAttributeDatasGetter
    {
        private readonly Valorizator.IValorizationContext valorizationContext;

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="myValorizationContext">Contexte de valorisation</param>
        public ParameterAttributeDatasGetter(Valorizator.IValorizationContext myValorizationContext)
        {
            valorizationContext = myValorizationContext;
        }

        #region IAttributeDatasGetter Members

        string IAttributeDatasGetter.GetAttributeDefaultValue(string attributeId)
        {
            string attributeDefaultValue = null;

            attributeDefaultValue = valorizationContext.Configuration.GetParameterAttributeDefaultValue(valorizationContext.Parameter.Id, attributeId);
            if (attributeDefaultValue == null)
            {
                // recherche de la valeur par défaut dans les défauts du paramètre.
                attributeDefaultValue = valorizationContext.Model.GetDescriptor().GetParameterDescriptor(valorizationContext.Parameter.Id).GetAttributeDefaultValue(attributeId);
            }

            return attributeDefaultValue;
        }

        public string GetAttributeRange(string attributeId)
        {
            throw new NotSupportedException();
        }

        IDataType IAttributeDatasGetter.GetDataType(string attributeId)
        {
            // on ne retient pas le type en configuration contrairement à la valeur de l'attribut
            return null;
        }

        public ExternalLinkData GetExternalLinkData(string attributeId)
        {
            // Les données de liens distants paramétrés pour un attribut de paramètre sont stockés dans l'objet configuration
            // On peut en avoir que pour des attributs (pas de liens distant pour les propriétés d'attribut de paramètre)
            return valorizationContext.Configuration.GetParameterAttributeExternalLinkData(valorizationContext.Parameter.Id, attributeId);
        }

        public string GetAttributePropertyDefaultValue(string attributeId, string propertyId)
        {
            string propertyDefaultValue = null;

            // ATTENTION EN PARTANT DE L'HYPOTHESE QUE LES PROPRIÉTÉS DE PARAMÈTRES NE SONT PAS PARAMÉTRABLE ON PREND DIRECTEMENT LA VALEUR DES DEFAUTS DU PARAMÈTRE
            // COMME POUR LA VALEUR DE L'ATTRIBUT (SANS VERIFIER QU'UNE CONFIGURATION EST DEFINIE)
            propertyDefaultValue = valorizationContext.Model.GetDescriptor().GetParameterDescriptor(valorizationContext.Parameter.Id).GetPropertyDefaultValue(valorizationContext.Attribute.Id, propertyId);

            return propertyDefaultValue;
        }

        public string GetAttributePropertyRange(string attributeId, string propertyId)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
