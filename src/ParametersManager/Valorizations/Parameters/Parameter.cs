/*
 * Treats a parameter as an attribute set that can also hold linked attributes, which are kept in a
 * separate dictionary created on first use. Every lookup reads the parameter's own attributes
 * first and falls back to the linked ones, so an own attribute hides a linked attribute with the
 * same id. The persistence flag and template id are fixed at construction from the descriptor.
 * Child paths are resolved one node at a time, and releasing reaches only the own attributes.
 */
using System;
using System.Collections.Generic;
using ParametersManager.Descriptors.Parameters;
using ParametersManager.Valorizations.Attributes;

using Attribute = ParametersManager.Valorizations.Attributes.Attribute;

namespace ParametersManager.Valorizations.Parameters
{
    /// <summary> A parameter: a set of attributes, inside a configuration or a group. </summary>
    public class Parameter : AttributeSet, IParameter
    {
        private readonly bool persisted;
        private readonly string templateId;
        /// <summary>
        /// Stays null until the first AddLinkedAttribute call and is keyed by the local id given
        /// there.
        /// </summary>
        private Dictionary<String, IExtendedAttribute> linkedAttributes;

        public Parameter(String myId, IParameterDescriptor myDescriptor)
            : base(myId, myDescriptor)
        {
            // Without a descriptor the parameter counts as persisted and the template id stays
            // null; otherwise both come from the descriptor.
            this.persisted = true;
            if (myDescriptor != null)
            {
                this.templateId = myDescriptor.GetTemplateId();
                this.persisted = myDescriptor.IsPersistent;
            }
        }

        public bool IsModifiedFromDefault { get; set; }

        public bool Persisted
        {
            get { return this.persisted; }
        }

        public string TemplateId
        {
            get { return this.templateId; }
        }

        public virtual bool HasAttribute(string attributeId)
        {
            // Finds linked attributes too, because it goes through the overridden GetAttribute.
            return this.GetAttribute(attributeId) != null;
        }

        public virtual string GetAttributeValue(string attributeId)
        {
            IExtendedAttribute attribute = this.GetAttribute(attributeId);
            // A missing id gives null rather than an empty string.
            return attribute != null ? attribute.AsString() : null;
        }

        public virtual bool SetAttributeValue(string attributeId, string attributeValue)
        {
            // Treats every change made through this overload as a change of the persisted value.
            return this.SetAttributeValue(attributeId, attributeValue, true);
        }

        public virtual bool SetAttributeValue(string attributeId, string attributeValue, bool persistedValueChanged)
        {
            IExtendedAttribute attribute = this.GetAttribute(attributeId);
            // Returns false when no own or linked attribute has this id; otherwise returns
            // whatever ChangeFromString reports, with this parameter passed as the source of the
            // change.
            return attribute != null && attribute.ChangeFromString(this, attributeValue, persistedValueChanged);
        }

        public override Dictionary<String, IExtendedAttribute> GetAttributes()
        {
            Dictionary<String, IExtendedAttribute> retIAttributes = base.GetAttributes();

            if (this.linkedAttributes != null)
            {
                lock (this.linkedAttributes)
                {
                    // Builds a new dictionary so the linked entries are not added into the base
                    // result, and own entries always win. For example, own {A} with linked {A, B}
                    // gives A from the parameter itself and B from the links.
                    retIAttributes = retIAttributes != null ? new Dictionary<string, IExtendedAttribute>(retIAttributes) : new Dictionary<string, IExtendedAttribute>();
                    foreach (KeyValuePair<string, IExtendedAttribute> pair in this.linkedAttributes)
                    {
                        if (!retIAttributes.ContainsKey(pair.Key))
                        {
                            retIAttributes.Add(pair.Key, pair.Value);
                        }
                    }
                }
            }

            return retIAttributes;
        }

        public override IExtendedAttribute GetAttribute(string attributeId)
        {
            IExtendedAttribute retAttribute = base.GetAttribute(attributeId);
            // The null check is needed because Dictionary.ContainsKey throws on a null key.
            if (retAttribute == null && attributeId != null && this.linkedAttributes != null && this.linkedAttributes.ContainsKey(attributeId))
            {
                retAttribute = this.linkedAttributes[attributeId];
            }

            return retAttribute;
        }

        public void AddLinkedAttribute(string localId, Attribute attribute)
        {
            if (this.linkedAttributes == null)
            {
                this.linkedAttributes = new Dictionary<string, IExtendedAttribute>();
            }

            // The first attribute added under a localId is kept, and later calls with the same id
            // are ignored.
            if (!this.linkedAttributes.ContainsKey(localId))
            {
                this.linkedAttributes.Add(localId, attribute);
            }
        }

        public override IElement GetChild(String childPath)
        {
            IElement child = null;

            String node = ElementPath._GetFirstNode(childPath);
            String nodeType = ElementPath._GetFirstElementType(node);
            String nodeId = ElementPath._GetFirstElementId(node);

            // Only "ATB" nodes are resolved here, so a first node of any other type makes the
            // method return null.
            if (nodeType == "ATB")
            {
                child = this.GetAttribute(nodeId);
            }

            if (child != null)
            {
                // Whatever path is left after the first node is resolved by the found attribute
                // itself; if nothing is left, that attribute is the result.
                childPath = ElementPath._RemoveFirstNode(childPath);

                if (!String.IsNullOrEmpty(childPath))
                {
                    child = child.GetChild(childPath);
                }
            }

            return child;
        }

        public virtual void Release()
        {
            // Uses base.GetAttributes rather than the override, so linked attributes are not
            // released here.
            Dictionary<String, IExtendedAttribute> attributes = base.GetAttributes();
            if (attributes != null)
            {
                foreach (IExtendedAttribute attribute in attributes.Values)
                {
                    attribute.Release();
                }
            }
        }
    }
}
