/*
 * Minimal contract for custom parameters: ids, attribute lookup, read and write by id, an
 * AttributeChanged notification, and Release.
 */
using System;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Valorizations.Parameters
{
    public interface ICustomParameter
    {
        event EventHandler<AttributeChangedEventArgs> AttributeChanged;

        string Id { get; }

        string PMId { get; }

        IExtendedAttribute GetAttribute(string attributeId);

        bool HasAttribute(string attributeId);

        string GetAttributeValue(string attributeId);

        /// <summary>
        /// Unlike IParameter's overload, this one takes no persisted-change flag.
        /// </summary>
        bool SetAttributeValue(string attributeId, string attributeValue);

        void Release();
    }
}
