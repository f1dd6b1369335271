/*
 * Describes one attribute: its data type, default value, range, a few flags and an optional set of
 * sub-attributes, with an optional template descriptor that lookups fall back to. Sub-attribute
 * defaults and ranges resolve in a fixed order: the local override map first, then the template's
 * own resolution (which recurses down its template chain), then the local sub-attribute's own
 * value. Overrides are stored only for sub-attribute ids that already resolve, either locally or
 * through the template. Most members lock on the instance and call into the template while still
 * holding that lock. The range-check flag and root valorizator accessors take no lock.
 */
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.Properties;
using ParametersManager.Valorizators;
using System.Collections.Generic;

namespace ParametersManager.Descriptors.Attributes
{
    internal sealed class AttributeDescriptor : Descriptor, IExtendedAttributeDescriptor
    {
        #region Constructors

        /// <summary>
        /// The default value is seeded from the data type, so myDataType must not be null. The
        /// range-check flag keeps its field default of true.
        /// </summary>
        public AttributeDescriptor(string myId, IDataType myDataType, bool myIsStaticAttribute, bool myNotLoadedAttribute) : base(myId)
        {
            lock (this)
            {
                this.dataType = myDataType;
                defaultValue = myDataType.GetDefaultValue();
                isStaticAttribute = myIsStaticAttribute;
                notLoadedAttribute = myNotLoadedAttribute;
            }
        }

        /// <summary>
        /// Chains to the base constructor and then replaces the range-check flag, which would
        /// otherwise stay true.
        /// </summary>
        public AttributeDescriptor(string myId, IDataType myDataType, bool myIsStaticAttribute, bool myNotLoadedAttribute, bool rangeCheckEnable) 
            : this(myId, myDataType, myIsStaticAttribute, myNotLoadedAttribute)
        {
            rangeCheckRequired = rangeCheckEnable;
        }

        /// <summary>
        /// The template is stored only after the chained constructor runs, so the default value
        /// still comes from the data type, not the template. The template is consulted lazily by
        /// the lookup methods.
        /// </summary>
        public AttributeDescriptor(string myId,
                                   IDataType myDataType,
                                   bool myIsStaticAttribute,
                                   bool noLoadAttribute,
                                   AttributeDescriptor myTemplate) : this(myId, myDataType, myIsStaticAttribute, noLoadAttribute)
        {
            lock (this)
            {
                this.template = myTemplate;
            }
        }

        /// <summary>
        /// Combines the template constructor with an explicit range-check flag.
        /// </summary>
        public AttributeDescriptor(string myId,
                                   IDataType myDataType,
                                   bool myIsStaticAttribute,
                                   bool noLoadAttribute,
                                   AttributeDescriptor myTemplate,
                                   bool rangeCheckEnable) : this(myId, myDataType, myIsStaticAttribute, noLoadAttribute, myTemplate)
        {
            lock (this)
            {
                rangeCheckRequired = rangeCheckEnable;
            }
        }
        #endregion

        #region IExtendedAttributeDescriptor

        /// <summary>
        /// Null when the descriptor was built without a template.
        /// </summary>
        public IExtendedAttributeDescriptor GetTemplate()
        {
            lock (this)
            {
                return template;
            }
        }

        /// <summary>
        /// Builds a new list: local sub-attributes in dictionary order, then the template's full
        /// list, fetched recursively. No deduplication is done, so an id defined both locally and
        /// in the template appears twice (local {a}, template {a, b} gives [a, a, b]).
        /// </summary>
        public IList<IAttributeDescriptor> GetPropertyDescriptors()
        {
            lock (this)
            {
                List<IAttributeDescriptor> result = new List<IAttributeDescriptor>(subAttributes.Count);
                foreach (AttributeDescriptor subAttributeDescriptor in subAttributes.Values)
                {
                    result.Add(subAttributeDescriptor);
                }
                if (template != null)
                {
                    IList<IAttributeDescriptor> subAttributeDescriptors = template.GetPropertyDescriptors();
                    result.AddRange(subAttributeDescriptors);
                }
                return result;
            }
        }

        /// <summary>
        /// Goes through GetSubAttribute, so a local sub-attribute shadows a template one with the
        /// same id. The lock is re-entrant, so the nested lock is harmless.
        /// </summary>
        public IAttributeDescriptor GetPropertyDescriptor(string propertyId)
        {
            lock (this)
            {
                return GetSubAttribute(propertyId);
            }
        }

        public string GetPropertyDefaultValue(string attributeId)
        {
            lock (this)
            {
                return GetSubAttributeDefaultValue(attributeId);
            }
        }

        public string GetPropertyRange(string propertyId)
        {
            lock (this)
            {
                return GetSubAttributeRange(propertyId);
            }
        }

        public IDataType GetDataType()
        {
            lock (this)
            {
                return dataType;
            }
        }

        /// <summary>
        /// Returns the data type's default until SetValue replaces it.
        /// </summary>
        public string GetValue()
        {
            lock (this)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// A local range wins. Otherwise the template chain is asked recursively. The result is
        /// null when no level sets one.
        /// </summary>
        public string GetRange()
        {
            lock (this)
            {
                string result = null;
                if (range != null)
                {
                    result = range;
                }
                else if (template != null)
                {
                    result = template.GetRange();
                }
                return result;
            }
        }

        public bool IsStaticAttribute()
        {
            lock (this)
            {
                return isStaticAttribute;
            }
        }

        /// <summary>
        /// Read without the lock, unlike the neighbouring getters.
        /// </summary>
        public bool RangeCheckRequired()
        {
            return rangeCheckRequired;
        }

        public bool NotLoadedAttribute()
        {
            lock (this)
            {
                return notLoadedAttribute;
            }
        }

        /// <summary>
        /// No constructor sets this, so it stays null until SetRootValorizator is called. Neither
        /// accessor locks.
        /// </summary>
        public IValorizator GetRootValorizator()
        {
            return rootValorizator;
        }

        public void SetRootValorizator(IValorizator myRootValorizator)
        {
            rootValorizator = myRootValorizator;
        }
        #endregion

        #region Setters

        public void SetValue(string value)
        {
            lock (this)
            {
                defaultValue = value;
            }
        }

        /// <summary>
        /// A null id gives false. Any sub-attribute that resolves, locally or through the template,
        /// counts as having a default even without an override. The last branch runs only when
        /// GetSubAttribute found nothing; it then asks the template, which can still answer true
        /// from its own override map.
        /// </summary>
        public bool HasSubAttributeDefaultValue(string subAttributeId)
        {
            lock (this)
            {
                bool hasSubAttributeDefaultValue = false;
                if (subAttributeId != null)
                {
                    hasSubAttributeDefaultValue = subAttributeDefaultValues.ContainsKey(subAttributeId);
                    if (!hasSubAttributeDefaultValue)
                    {
                        if (GetSubAttribute(subAttributeId) != null)
                        {
                            hasSubAttributeDefaultValue = true;
                        }
                        else if (template != null)
                        {
                            hasSubAttributeDefaultValue = template.HasSubAttributeDefaultValue(subAttributeId);
                        }
                    }
                }
                return hasSubAttributeDefaultValue;
            }
        }

        /// <summary>
        /// Null ids, null values and unknown ids are ignored silently. Ids inherited through the
        /// template are accepted. An existing override is overwritten.
        /// </summary>
        public void SetSubAttributeDefaultValue(string subAttributeId, string value)
        {
            lock (this)
            {
                if ((subAttributeId != null) && (value != null) && (GetSubAttribute(subAttributeId) != null))
                {
                    if (subAttributeDefaultValues.ContainsKey(subAttributeId))
                    {
                        subAttributeDefaultValues[subAttributeId] = value;
                    }
                    else
                    {
                        subAttributeDefaultValues.Add(subAttributeId, value);
                    }
                }
            }
        }

        /// <summary>
        /// Resolution order: local override, then the template's full resolution, then the local
        /// sub-attribute's GetValue. Example: local sub-attribute "x" has value "5" and the
        /// template has an override "7" for "x"; the result is "7", because the template is asked
        /// before the local sub-attribute.
        /// </summary>
        public string GetSubAttributeDefaultValue(string subAttributeId)
        {
            lock (this)
            {
                string subAttributeDefaultValue = null;
                if (subAttributeId != null)
                {
                    if (subAttributeDefaultValues.ContainsKey(subAttributeId))
                    {
                        subAttributeDefaultValue = subAttributeDefaultValues[subAttributeId];
                    }
                    if ((subAttributeDefaultValue == null) && (template != null))
                    {
                        subAttributeDefaultValue = template.GetSubAttributeDefaultValue(subAttributeId);
                    }
                    if ((subAttributeDefaultValue == null) && (subAttributes.ContainsKey(subAttributeId)))
                    {
                        subAttributeDefaultValue = subAttributes[subAttributeId].GetValue();
                    }
                }
                return subAttributeDefaultValue;
            }
        }

        /// <summary>
        /// The id is read from the descriptor, so the argument must not be null. When two
        /// descriptors share an id, the first one added is kept and later ones are dropped.
        /// </summary>
        public void AddSubAttribute(AttributeDescriptor subAttributeDescriptor)
        {
            lock (this)
            {
                if (!subAttributes.ContainsKey(subAttributeDescriptor.Id))
                {
                    subAttributes.Add(subAttributeDescriptor);
                }
            }
        }

        /// <summary>
        /// Looks up local sub-attributes first, then asks the template's GetPropertyDescriptor,
        /// which recurses through GetSubAttribute on every template level. Returns null when the id
        /// is unknown at all levels.
        /// </summary>
        public IAttributeDescriptor GetSubAttribute(string subAttributeId)
        {
            lock (this)
            {
                IAttributeDescriptor subAttributeDescriptor = null;
                if (subAttributes.ContainsKey(subAttributeId))
                {
                    subAttributeDescriptor = subAttributes[subAttributeId];
                }
                else if (template != null)
                {
                    subAttributeDescriptor = template.GetPropertyDescriptor(subAttributeId);
                }
                return subAttributeDescriptor;
            }
        }

        /// <summary>
        /// Passing null clears the local range, so GetRange falls back to the template again.
        /// </summary>
        public void SetRange(string rangeToSet)
        {
            lock (this)
            {
                range = rangeToSet;
            }
        }

        /// <summary>
        /// Follows the same acceptance rules as SetSubAttributeDefaultValue: non-null arguments and
        /// an id that resolves locally or through the template.
        /// </summary>
        public void SetSubAttributeRange(string subAttributeId, string propertyRange)
        {
            lock (this)
            {
                if ((subAttributeId != null)&&
                    (propertyRange != null)&&
                    (GetSubAttribute(subAttributeId)!=null))
                {
                    if (subAttributeRanges.ContainsKey(subAttributeId))
                    {
                        subAttributeRanges[subAttributeId] = propertyRange;
                    }
                    else
                    {
                        subAttributeRanges.Add(subAttributeId, propertyRange);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same three-step order as GetSubAttributeDefaultValue, so an inherited override
        /// takes precedence over the local sub-attribute's own range.
        /// </summary>
        public string GetSubAttributeRange(string subAttributeId)
        {
            lock (this)
            {
                string subAttributeRange = null;
                if (subAttributeId != null)
                {
                    if (subAttributeRanges.ContainsKey(subAttributeId))
                    {
                        subAttributeRange = subAttributeRanges[subAttributeId];
                    }
                    if ((subAttributeRange==null)&&(template!=null))
                    {
                        subAttributeRange = template.GetSubAttributeRange(subAttributeId);
                    }
                    if ((subAttributeRange==null)&&(subAttributes.ContainsKey(subAttributeId)))
                    {
                        subAttributeRange = subAttributes[subAttributeId].GetRange();
                    }
                }
                return subAttributeRange;
            }
        }
        #endregion

        #region Attributes

        private readonly IDataType dataType;
        /// <summary>
        /// Set only by the template constructors. Every fallback lookup in this class walks it.
        /// </summary>
        private readonly AttributeDescriptor template;
        private string range;
        private bool isStaticAttribute;
        private bool notLoadedAttribute;
        private IValorizator rootValorizator;
        /// <summary>
        /// Maps a sub-attribute id to its overridden default value. These overrides take precedence
        /// over both the template and the sub-attribute itself.
        /// </summary>
        private readonly Dictionary<string, string> subAttributeDefaultValues = new Dictionary<string, string>();
        private readonly Dictionary<string, string> subAttributeRanges = new Dictionary<string, string>();
        /// <summary>
        /// Sub-attributes keyed by their Id. Only AddSubAttribute fills it.
        /// </summary>
        private readonly IdentifiableDictionary<AttributeDescriptor> subAttributes =
            new IdentifiableDictionary<AttributeDescriptor>();
        /// <summary>
        /// The constructor replaces this initial empty string with the data type's default.
        /// </summary>
        private string defaultValue = string.Empty;
        /// <summary>
        /// True unless one of the range-check constructors supplies false.
        /// </summary>
        private bool rangeCheckRequired = true;
        #endregion
    }
}
