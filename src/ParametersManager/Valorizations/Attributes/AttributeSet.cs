/*
 * Keeps a set of attributes in a dictionary that is created only when the first attribute is
 * added. Lookups return null or false while that dictionary is absent or the id is null. The full
 * listing copies the entries into a new dictionary while holding a lock on the collection. Adding
 * an attribute makes this set its parent, and the set's own path is built from its parent's path.
 */
using System;
#region Using
using System.Collections.Generic;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
#endregion
namespace ParametersManager.Valorizations.Attributes
{
	// Ensemble d'attributs.
    public class AttributeSet : Element
	{
	#region Fields

		// Attributs de l'ensemble d'attributs.
        private ElementDictionary<Attribute> attributes;

	#endregion

	#region constructeur et destructeur

        // Contructeur.
        public AttributeSet(string myId, ParametersManager.Descriptors.Attributes.IAttributeSetDescriptor attributeSetDescriptor)
			: base(myId)
        {
        }
	#endregion
	
	#region porprietes
		
        // Accès aux attributs.
        protected ElementDictionary<Attribute> MyAttributes
		{
			get {return this.attributes;}
			set { this.attributes = value; }
		}
	#endregion
	
	#region methodes

		// Fournit la liste des attributs.
        public virtual Dictionary<String, IExtendedAttribute> GetAttributes()
		{
            // Stays null when no attribute was ever added, so callers get null rather than an
            // empty dictionary.
            Dictionary<String, IExtendedAttribute> result = null;

			// Construit la liste des paramètres.
			if (this.attributes != null)
			{
                // Locks the collection object itself, so the copy is protected only against other
                // code that takes the same lock.
                lock (this.attributes)
				{
                    result = new Dictionary<String, IExtendedAttribute>();
                    foreach (var attr in this.attributes.Values)
					{
                        result.Add(attr.Id, attr);
					}
				}
			}

			return result;
		}

		// Fournit l'attribut demandé.
        public virtual IExtendedAttribute GetAttribute(String attributeId)
        {
            Attribute result = null;

            // Recherche la valeur dans la liste.
            if ((this.attributes != null) && (attributeId != null))
            {
                // TryGetValue leaves result null when the id is absent.
                this.attributes.TryGetValue(attributeId, out result);
            }

            return result;
        }

		// Test si l'ensemble d'attribut contient le paramètre.
        public virtual Boolean ContainsAttribute(String attributeId)
		{
			Boolean result = false;

            if ((this.attributes != null) && (attributeId != null))
			{
                result = this.attributes.ContainsKey(attributeId);
			}

			return result;
		}

		// AJoute un attribut a l'ensemble d'attributs.
        public virtual void AddAttribute(Attribute attribute)
		{
			// Initialisation.
			if (attribute != null)
			{
                if (this.attributes == null) this.attributes = new ElementDictionary<Attribute>();

                // An attribute already present is skipped, so its Parent is not reassigned.
                if (!this.attributes.ContainsKey(attribute))
				{
                    this.attributes.Add(attribute);
					attribute.Parent = this;
				}
			}
		}

		// Met à jour les pathes.
		public override string UpdatePathes()
		{
			// Requires Parent to be set, since its Path is read; the segment "PRM" goes between
			// the parent path and this set's id.
			return ElementPath._CreatePath(this.Parent.Path, "PRM", this.Id) ;
		}

        public ParametersManager.Descriptors.Attributes.IAttributeSetDescriptor GetDescriptor()
		{
            return null;
        }

	#endregion
	}
}
