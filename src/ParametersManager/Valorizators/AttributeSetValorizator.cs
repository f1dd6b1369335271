/*
 * Shared base for valorizators of sets that carry attributes. At construction it builds one
 * AttributeSetDatasGetter from the valorization context. Through FillAttributes it walks every
 * attribute descriptor of a set descriptor and valorizes each one with a fresh
 * AttributeValorizator that reads its data through that getter. Attributes already in the set are
 * reused, and only newly instantiated ones are added to it.
 */
using System;
using ParametersManager.Descriptors;
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Descriptors.Properties;
using ParametersManager.Descriptors.DataTypes;
using Attribute = ParametersManager.Valorizations.Attributes.Attribute;

namespace ParametersManager.Valorizators
{
	internal class AttributeSetValorizator : Valorizator
	{
        /// <summary>
        /// Created once per instance and handed to the AttributeValorizator built in
        /// FillAttributes, so every attribute of a set reads its default value, range and link data
        /// from this one getter.
        /// </summary>
        private readonly AttributeSetDatasGetter setAttributeDatasGetter;

		#region Constructeur

		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="myValorizationContext"></param>
        protected AttributeSetValorizator(IValorizationContext myValorizationContext, Valorizator rootValorizator)
            : base(myValorizationContext, rootValorizator)
		{
            setAttributeDatasGetter = new AttributeSetDatasGetter(myValorizationContext);
		}

		#endregion

        /// <summary>
        /// Subclasses call this after filling their own children. The descriptor's dictionary pairs
        /// each attribute descriptor with the data type used to valorize it, which may differ from
        /// the descriptor's own data type.
        /// </summary>
        protected void FillAttributes(IAttributeSetDescriptor setDescriptor, AttributeSet set)
        {
            AttributeValorizator setAttributeValorizator = new AttributeValorizator(Context, rootValorizator);
            System.Collections.Generic.IDictionary<IExtendedAttributeDescriptor, IDataType> attributeDescriptors;
            attributeDescriptors = setDescriptor.GetAttributeDescriptors();
            // Avec initialisation du getter des donnéees de l'attribut
            setAttributeValorizator.AttributeDatasGetter = setAttributeDatasGetter;


			IExtendedAttributeDescriptor attributeDescriptor;
            foreach (System.Collections.Generic.KeyValuePair<IExtendedAttributeDescriptor, IDataType> attributeDescriptorEntry in attributeDescriptors)
            {
                attributeDescriptor = attributeDescriptorEntry.Key;
                // Looking the attribute up by descriptor Id lets a repeated valorization of the
                // same set update the attribute already present instead of creating a second one.
                Attribute setAttribute = (Attribute)set.GetAttribute(attributeDescriptor.Id);
                Attribute attribute = setAttributeValorizator.Valorize(setAttribute, attributeDescriptor, attributeDescriptorEntry.Value);
                // Valorize returns the passed attribute itself when one exists, so reference
                // inequality means a new attribute was instantiated and must be added.
                if (attribute != setAttribute)
                    set.AddAttribute(attribute);
            }
		
        }

	}
}
