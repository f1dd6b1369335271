/*
 * Parameter node contract: attribute access by id, template id, persistence state, and a
 * modified-from-default flag.
 */
using System.Collections.Generic;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Valorizations.Parameters
{
    public interface IParameter : IElement
    {
        /// <summary>
        /// UInt16Attribute sets this to true on its nearest IParameter ancestor whenever its
        /// persisted value is written.
        /// </summary>
        bool IsModifiedFromDefault { get; set; }

        bool Persisted { get; }

        string TemplateId { get; }

        IExtendedAttribute GetAttribute(string attributeId);

        Dictionary<string, IExtendedAttribute> GetAttributes();

        bool HasAttribute(string attributeId);

        string GetAttributeValue(string attributeId);

        bool SetAttributeValue(string attributeId, string attributeValue, bool persistedValueChanged);
    }
}
