/*
 * Describes a configuration: the parameter descriptors and sub-configurations it holds, plus
 * per-parameter attribute overrides for default value, range and external link data, and a map of
 * parameter-to-attribute links. An optional template configuration serves as a fallback.
 * Parameters, attribute defaults and ranges resolve locally first, then through the template
 * chain, then from the parameter descriptor's own answer. The setters accept only parameters
 * registered directly here, never ones inherited from the template. Every public member locks on
 * the instance and may call into the template while holding that lock.
 */
using System.Collections.Generic;
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.Parameters;
using ParametersManager.Descriptors.RemoteAccess;

namespace ParametersManager.Descriptors.Configurations
{
    /// <summary>
    /// The template is passed to the base AttributeSetDescriptor and is also kept here with its
    /// concrete type for the parameter lookups.
    /// </summary>
    internal sealed class ConfigurationDescriptor : AttributeSetDescriptor, IConfigurationDescriptor, IPersistent
    {
        #region Constructors

        /// <summary>
        /// The persistent attribute array is stored as the same reference, without a copy.
        /// </summary>
        public ConfigurationDescriptor(string myId, bool isPersistent, string[] persistentAttributes, ConfigurationDescriptor myTemplate) : base(myId, myTemplate)
        {
            lock (this)
            {
                this.template = myTemplate;
                this.isPersistent = isPersistent;
                this.persistentAttributes = persistentAttributes;
            }
        }

        #endregion

        #region IConfigurationDescriptor

        /// <summary>
        /// Starts as true. AddSubConfigurationDescriptor sets it to false on a configuration once
        /// it is nested under another.
        /// </summary>
        public bool IsRoot
        {
            get
            {
                lock (this)
                {
                    return isRoot;
                }
            }
            set
            {
                lock (this)
                {
                    isRoot = value;
                }
            }
        }

        public IConfigurationDescriptor GetTemplate()
        {
            lock (this)
            {
                return template;
            }
        }

        /// <summary>
        /// Returns only direct sub-configurations. Unlike parameters, the template's
        /// sub-configurations are not included. The list is a new snapshot.
        /// </summary>
        public IList<IConfigurationDescriptor> GetSubConfigurationDescriptors()
        {
            lock (this)
            {
                return new List<IConfigurationDescriptor>(subSets.Values);
            }
        }

        /// <summary>
        /// A null id gives null. The template is not consulted.
        /// </summary>
        public IConfigurationDescriptor GetSubConfigurationDescriptor(string configurationDescriptorId)
        {

            lock (this)
            {
                IConfigurationDescriptor descriptor = null;
                if (configurationDescriptorId != null)
                {
                    if (subSets.ContainsKey(configurationDescriptorId)) descriptor = subSets[configurationDescriptorId];
                }
                return descriptor;
            }
        }

        /// <summary>
        /// Returns local parameters followed by the template's list, fetched recursively. A
        /// parameter id present both locally and in the template appears twice.
        /// </summary>
        public IList<IParameterDescriptor> GetParameterDescriptors()
        {
            lock (this)
            {
                List<IParameterDescriptor> result = new List<IParameterDescriptor>(parameters.Values);
                if (template != null)
                {
                    IList<IParameterDescriptor> parameterDescriptors = template.GetParameterDescriptors();
                    result.AddRange(parameterDescriptors);
                }
                return result;
            }
        }

        /// <summary>
        /// A local parameter shadows a template parameter with the same id. A null id gives null.
        /// </summary>
        public IParameterDescriptor GetParameterDescriptor(string parameterId)
        {
            lock (this)
            {
                IParameterDescriptor descriptor = null;
                if (parameterId != null)
                {
                    if (parameters.ContainsKey(parameterId)) descriptor = parameters[parameterId];
                    else if (template != null) descriptor = template.GetParameterDescriptor(parameterId);
                }
                return descriptor;
            }
        }

        /// <summary>
        /// parameterId must not be null, because Dictionary.ContainsKey throws on a null key;
        /// attributeId is looked up the same way once a local entry exists. Resolution order: local
        /// override, then the template's full resolution, then the attribute default of the
        /// parameter descriptor (which may itself be found through the template). Example: with no
        /// override anywhere and parameter "p" inherited from the template, the last step returns
        /// p's own default for the attribute.
        /// </summary>
        public string GetParameterAttributeDefaultValue(string parameterId, string attributeId)
        {
            lock (this)
            {
                string defaultValue = null;
                if (parametersAttributesDefaultValue.ContainsKey(parameterId))
                {
                    Dictionary<string, string> parametersAttributesDefaults = parametersAttributesDefaultValue[parameterId];
                    if (parametersAttributesDefaults.ContainsKey(attributeId))
                    {
                        defaultValue = parametersAttributesDefaults[attributeId];
                    }
                }
                if ((defaultValue == null) && (template != null))
                {
                    defaultValue = template.GetParameterAttributeDefaultValue(parameterId, attributeId);
                }
                if (defaultValue == null)
                {
                    IParameterDescriptor parameterDescriptor = GetParameterDescriptor(parameterId);
                    if (parameterDescriptor != null)
                    {
                        defaultValue = parameterDescriptor.GetAttributeDefaultValue(attributeId);
                    }
                }
                return defaultValue;
            }
        }

        /// <summary>
        /// Mirrors GetParameterAttributeDefaultValue for ranges: local override, then the template
        /// chain, then the parameter descriptor's own range. The same non-null key requirement
        /// applies.
        /// </summary>
        public string GetParameterAttributeRange(string parameterId, string attributeId)
        {
            lock (this)
            {
                string parameterRange = null;
                if (parametersAttributesRange.ContainsKey(parameterId))
                {
                    Dictionary<string, string> parametersAttributesRanges = parametersAttributesRange[parameterId];
                    if (parametersAttributesRanges.ContainsKey(attributeId))
                    {
                        parameterRange = parametersAttributesRanges[attributeId];
                    }
                }
                if ((parameterRange == null) && (template != null))
                {
                    parameterRange = template.GetParameterAttributeRange(parameterId, attributeId);
                }
                if (parameterRange == null)
                {
                    IParameterDescriptor parameterDescriptor = GetParameterDescriptor(parameterId);
                    if (parameterDescriptor != null)
                    {
                        parameterRange = parameterDescriptor.GetAttributeRange(attributeId);
                    }
                }
                return parameterRange;
            }
        }

        /// <summary>
        /// Builds a new two-level map so callers cannot change the stored dictionaries. The
        /// template's links are copied first. Local entries are then merged in only where the
        /// parameter or local id is still absent, so template entries win. Example: template {p:
        /// {a: "x"}} and local {p: {a: "y", b: "z"}} give {p: {a: "x", b: "z"}}.
        /// </summary>
        public IDictionary<string, IDictionary<string, string>> GetParameterLinksToAttribute()
        {
            lock (this)
            {
                Dictionary<string, IDictionary<string, string>> valueToReturn = new Dictionary<string, IDictionary<string, string>>();
                if (template != null)
                {
                    IDictionary<string, IDictionary<string, string>> templateAttributes = template.GetParameterLinksToAttribute();
                    foreach (KeyValuePair<string, IDictionary<string, string>> pair in templateAttributes)
                    {
                        Dictionary<string, string> tempValue = new Dictionary<string, string>();
                        foreach (KeyValuePair<string, string> kvp in pair.Value)
                        {
                            tempValue.Add(kvp.Key, kvp.Value);
                        }
                        valueToReturn.Add(pair.Key, tempValue);
                    }
                }
                foreach (KeyValuePair<string, Dictionary<string, string>> kvp in parametersLinksToAttribute)
                {
                    if (!valueToReturn.ContainsKey(kvp.Key))
                    {
                        Dictionary<string, string> tempAttrs = new Dictionary<string, string>();
                        foreach (KeyValuePair<string, string> pair in kvp.Value)
                        {
                            tempAttrs.Add(pair.Key, pair.Value);
                        }
                        valueToReturn.Add(kvp.Key, tempAttrs);
                    }
                    else
                    {
                        IDictionary<string, string> existingAttrs = valueToReturn[kvp.Key];
                        foreach (KeyValuePair<string, string> pair in kvp.Value)
                        {
                            if (!existingAttrs.ContainsKey(pair.Key))
                            {
                                existingAttrs.Add(pair.Key, pair.Value);
                            }
                        }
                    }
                }
                return valueToReturn;
            }
        }

        #endregion

        #region IPersistent

        /// <summary>
        /// Fixed at construction. There is no setter.
        /// </summary>
        public bool IsPersistent
        {
            get
            {
                lock (this)
                {
                    return isPersistent;
                }
            }
        }

        /// <summary>
        /// Returns the array given to the constructor, so any change to its elements is visible
        /// here.
        /// </summary>
        public string[] GetPersistentParameterAttributes()
        {
            lock (this)
            {
                return persistentAttributes;
            }
        }

        /// <summary>
        /// Only this configuration's own link data is searched, with no template fallback. Null ids
        /// throw from Dictionary.ContainsKey.
        /// </summary>
        public ExternalLinkData GetParameterAttributeExternalLinkData(string parameterId, string attributeId)
        {
            lock (this)
            {
                ExternalLinkData distantLinkData = null;
                if (parametersAttributesExternalLinkData.ContainsKey(parameterId))
                {
                    Dictionary<string, ExternalLinkData> parameterAttributes = parametersAttributesExternalLinkData[parameterId];
                    if (parameterAttributes.ContainsKey(attributeId))
                    {
                        distantLinkData = parameterAttributes[attributeId];
                    }
                }
                return distantLinkData;
            }
        }

        #endregion

        #region Setters

        /// <summary>
        /// The parameter must be registered directly in this configuration; inherited template
        /// parameters are ignored silently, as are null arguments and unknown attribute ids. The
        /// inner per-parameter dictionary is created on first use, and an existing value is
        /// overwritten.
        /// </summary>
        public void SetParameterAttributeDefaultValue(string parameterId, string attributeId, string value)
        {
            lock (this)
            {
                if ((parameterId != null)&&
                    (attributeId != null)&&
                    (value != null))
                {
                    if ((parameters.ContainsKey(parameterId))&&
                        (parameters[parameterId].GetAttributeDescriptor(attributeId) != null))
                    {
                        Dictionary<string, string> attributesDefaults;
                        if (!parametersAttributesDefaultValue.ContainsKey(parameterId))
                        {
                            attributesDefaults = new Dictionary<string, string>();
                            parametersAttributesDefaultValue.Add(parameterId, attributesDefaults);
                        }
                        else
                        {
                            attributesDefaults = parametersAttributesDefaultValue[parameterId];
                        }
                        if (!attributesDefaults.ContainsKey(attributeId))
                        {
                            attributesDefaults.Add(attributeId, value);
                        }
                        else
                        {
                            attributesDefaults[attributeId] = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same guards as SetParameterAttributeDefaultValue. Link data for a parameter
        /// and attribute is replaced on a repeated call.
        /// </summary>
        public void SetParameterAttributeExternalLinkData(string parameterId, string attributeId, ExternalLinkData linkData)
        {
            lock (this)
            {
                if ((parameterId != null)&&
                    (attributeId != null)&&
                    (linkData != null))
                {
                    if ((parameters.ContainsKey(parameterId))&&
                        (parameters[parameterId].GetAttributeDescriptor(attributeId) != null))
                    {
                        Dictionary<string, ExternalLinkData> attributesExternalLinks;
                        if (!parametersAttributesExternalLinkData.ContainsKey(parameterId))
                        {
                            attributesExternalLinks = new Dictionary<string, ExternalLinkData>();
                            parametersAttributesExternalLinkData.Add(parameterId, attributesExternalLinks);
                        }
                        else
                        {
                            attributesExternalLinks = parametersAttributesExternalLinkData[parameterId];
                        }
                        if (!attributesExternalLinks.ContainsKey(attributeId))
                        {
                            attributesExternalLinks.Add(attributeId, linkData);
                        }
                        else
                        {
                            attributesExternalLinks[attributeId] = linkData;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Null descriptors and duplicate ids are ignored. The first descriptor added for an id is
        /// kept.
        /// </summary>
        public void AddParameterDescriptor(IParameterDescriptor parameterDescriptor)
        {
            lock (this)
            {
                if (parameterDescriptor != null)
                {
                    if (!parameters.ContainsKey(parameterDescriptor)) parameters.Add(parameterDescriptor);
                }
            }
        }

        /// <summary>
        /// The root flag is cleared only when the child is actually added. It is written directly
        /// to the child's field, without taking the child's lock.
        /// </summary>
        public void AddSubConfigurationDescriptor(ConfigurationDescriptor subConfigurationDescriptor)
        {
            lock (this)
            {
                if (subConfigurationDescriptor != null)
                {
                    if (!subSets.ContainsKey(subConfigurationDescriptor))
                    {
                        subSets.Add(subConfigurationDescriptor);
                        subConfigurationDescriptor.isRoot = false;
                    }
                }
            }
        }
        #endregion

        #region Setters

        /// <summary>
        /// A link is recorded only if the template chain does not already define the same parameter
        /// and local id. A local duplicate is also skipped, so the first path given wins. Example:
        /// if the template links p/a to "x", then adding p/a with "y" does nothing, while adding
        /// p/b with "y" creates the local entry. parameterId must not be null.
        /// </summary>
        public void AddParameterLinkToAttribute(string parameterId, string localId, string path)
        {
            lock (this)
            {
                bool addValue = false;
                if (template != null)
                {
                    IDictionary<string, IDictionary<string, string>> templateDescriptorValues = template.GetParameterLinksToAttribute();
                    if (templateDescriptorValues.ContainsKey(parameterId))
                    {
                        addValue = !templateDescriptorValues[parameterId].ContainsKey(localId);
                    }
                    else
                    {
                        addValue = true;
                    }
                }
                else
                {
                    addValue = true;
                }
                if (addValue)
                {
                    if (parametersLinksToAttribute.ContainsKey(parameterId))
                    {
                        if (!parametersLinksToAttribute[parameterId].ContainsKey(localId))
                        {
                            parametersLinksToAttribute[parameterId].Add(localId, path);
                        }
                    }
                    else
                    {
                        parametersLinksToAttribute.Add(parameterId,
                                                       new Dictionary<string, string> {{localId, path}});
                    }
                }
            }
        }

        #endregion


        /// <summary>
        /// Uses the same acceptance rules as the other attribute setters, but looks up the
        /// parameter with TryGetValue. The per-parameter range map is created lazily, and an
        /// existing range is overwritten.
        /// </summary>
        public void SetParameterAttributeRange(string parameterId, string attributeId, string range)
        {
            lock (this)
            {
                if ((parameterId != null) &&
                    (attributeId != null) &&
                    (range != null))
                {
                    IParameterDescriptor parameterDescriptor;
                    if (
                        parameters.TryGetValue(parameterId, out parameterDescriptor) && 
                        parameterDescriptor.GetAttributeDescriptor(attributeId) != null)
                    {
                        Dictionary<string, string> parameterRanges;
                        if (!parametersAttributesRange.TryGetValue(parameterId, out parameterRanges))
                        {
                            parameterRanges = new Dictionary<string, string>();
                            parametersAttributesRange.Add(parameterId, parameterRanges);
                        }
                        if (!parameterRanges.ContainsKey(attributeId))
                        {
                            parameterRanges.Add(attributeId, range);
                        }
                        else
                        {
                            parameterRanges[attributeId] = range;
                        }
                    }
                }
            }
        }

        #region Attributes

        /// <summary>
        /// Null when there is no template. Every fallback lookup and the link merge walk it.
        /// </summary>
        private readonly ConfigurationDescriptor template;

        private readonly bool isPersistent;
        private readonly string[] persistentAttributes;
        private readonly IdentifiableDictionary<IParameterDescriptor> parameters =
            new IdentifiableDictionary<IParameterDescriptor>();
        /// <summary>
        /// Maps a parameter id to an attribute id to an overridden default value. Only directly
        /// registered parameters get entries.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, string>> parametersAttributesDefaultValue =
            new Dictionary<string, Dictionary<string, string>>();
        private readonly Dictionary<string, Dictionary<string, ExternalLinkData>> parametersAttributesExternalLinkData =
            new Dictionary<string, Dictionary<string, ExternalLinkData>>();
        private readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> parametersAttributesPropertiesDefaultValue =
            new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
        /// <summary>
        /// Maps a parameter id to an attribute id to an overridden range. It is consulted before
        /// the template and before the parameter descriptor.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, string>> parametersAttributesRange =
            new Dictionary<string, Dictionary<string, string>>();
        /// <summary>
        /// Maps a parameter id to a local id to a path. Entries already provided by the template
        /// are never duplicated here.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, string>> parametersLinksToAttribute =
            new Dictionary<string, Dictionary<string, string>>();
        private readonly IdentifiableDictionary<IConfigurationDescriptor> subSets =
            new IdentifiableDictionary<IConfigurationDescriptor>();

        /// <summary>
        /// Each configuration starts as a root until it is added as a sub-configuration.
        /// </summary>
        private bool isRoot = true;
        #endregion
    }
}
