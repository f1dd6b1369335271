/*
 * Copies attribute values from one parameter to another, or across all parameters that two
 * configurations share, following a map of source attribute ids to target attribute ids. Callers
 * fill the map with AddAttributeToCopy and may set groupToExclude, then call CopyConfiguration or
 * CopyParameter; Reset clears both. CopyConfiguration pairs parameters by id and hands each pair
 * to CopyParameter, which picks for each mapped id whether to write through an attribute object or
 * by name on the parameter. Values always travel as strings via AsString and ChangeFromString or
 * SetAttributeValue, with this copier passed as the change source.
 */
using ParametersManager.Valorizations.Configurations;
using System.Collections.Generic;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Groups;


namespace ParametersManager.Tools

{
    public class ParametersManagerElementCopier
    {
        /// <summary>
        /// Source attribute id to target attribute id; entries stay until Reset, so they apply to
        /// every later copy.
        /// </summary>
        private readonly Dictionary<string, string> attributesToCopy = new Dictionary<string, string>();

        public void Reset()
        {
            attributesToCopy.Clear();
            // Clearing the exclusion too means the next configuration copy imports every source
            // parameter again.
            groupToExclude = null;
        }

        public void AddAttributeToCopy(string sourceAttributeId, string targetAttributeId)
        {
            // Dictionary.Add throws ArgumentException if the source id is already mapped, so one
            // source attribute can feed only one target.
            attributesToCopy.Add(sourceAttributeId, targetAttributeId);
        }


        #region Help methods

        /// <summary>
        /// Unlike the CopyAttribute overloads there is no null guard here, so both attributes must
        /// be non-null.
        /// </summary>
        private void CopyProperty(IAttribute sourceProperty, IAttribute targetProperty)
        {
            targetProperty.ChangeFromString(this, sourceProperty.AsString());
        }

        private void CopyAttribute(IExtendedAttribute sourceAttribute, IExtendedAttribute targetAttribute)
        {
            if (targetAttribute != null && sourceAttribute != null)
            {
                targetAttribute.ChangeFromString(this, sourceAttribute.AsString());
            }
        }

        private void CopyAttribute(string sourcePropertyVal, IExtendedAttribute targetAttribute)
        {
            if (targetAttribute != null && sourcePropertyVal != null)
            {
                targetAttribute.ChangeFromString(this, sourcePropertyVal);
            }
        }

        /// <summary>
        /// targetParameter is not checked; CopyParameter always passes the parameter it is already
        /// working on.
        /// </summary>
        private void CopyAttribute(string sourcePropertyVal, IParameter targetParameter, string targetAttributeName)
        {
            if (sourcePropertyVal != null && targetAttributeName != null)
            {
                targetParameter.SetAttributeValue(targetAttributeName, sourcePropertyVal, true);
            }
        }

        private void CopyAttribute(IExtendedAttribute sourceAttribute, IParameter targetParameter, string targetAttributeName)
        {

            if (sourceAttribute != null && targetParameter != null && targetAttributeName != null)
            {
                targetParameter.SetAttributeValue(targetAttributeName, sourceAttribute.AsString(), true);
            }
        }

        public void CopyParameter(IParameter sourceParameter, IParameter targetParameter)
        {
            CopyParameter(sourceParameter, targetParameter, false);
        }

        public void CopyConfiguration(IConfiguration sourceConfiguration, IConfiguration targetConfiguration)
        {
            CopyConfiguration(sourceConfiguration, targetConfiguration, false);
        }

        /// <summary>
        /// When set, parameters whose ids appear in this group are left untouched by
        /// CopyConfiguration.
        /// </summary>
        public IGroup groupToExclude = null;

        public void CopyConfiguration(IConfiguration sourceConfiguration, IConfiguration targetConfiguration, bool persistedValueChanged)
        {

            IList<IParameter> parameters = sourceConfiguration.GetParameters();
            // Indexing by id means a source configuration with two parameters sharing an id makes
            // Add throw.
            IDictionary<string, IParameter> parametersToImports = new Dictionary<string, IParameter>();

            foreach (IParameter param in parameters)
            {
                parametersToImports.Add(param.Id, param);
            }

            if (this.groupToExclude != null)
            {
                foreach (IParameter param in groupToExclude.GetParameters())
                {
                    // Remove on an id not in the source is a no-op, so the group may hold
                    // parameters the source lacks.
                    parametersToImports.Remove(param.Id);
                }
            }
            foreach (KeyValuePair<string, IParameter> item in parametersToImports)
            {
                IParameter sourceParameter = item.Value;
                IParameter destinationParameter = targetConfiguration.GetParameter(sourceParameter.Id);
                // Parameters present only in the source are skipped without error.
                if (destinationParameter != null)
                {
                    CopyParameter(sourceParameter, destinationParameter, persistedValueChanged);
                }
            }
        }

        /// <summary>
        /// A side counts as value-only when GetAttribute returns null yet HasAttribute reports the
        /// id. Example: source has an attribute object and the target is value-only, so the
        /// source's AsString is written by name with SetAttributeValue. Both value-only: the value
        /// from GetAttributeValue is set by name. If the target lacks the id entirely,
        /// targetAttribute is null and the guarded overloads do nothing.
        /// </summary>
        public void CopyParameter(IParameter sourceParameter, IParameter targetParameter, bool persistedValueChanged)
        {
            bool srcParamUseDefValue = false;
            bool trgParamUseDefValue = false;
            string srcParamAttrValue = null;

            // With an empty map the method copies nothing.
            if (attributesToCopy.Count > 0)
            {
                IExtendedAttribute sourceAttribute;
                IExtendedAttribute targetAttribute;

                foreach (var pair in attributesToCopy)
                {
                    #region Attribute for default value : Value

                    // Flags and value are reset per pair so one mapping's result cannot leak into
                    // the next.
                    srcParamUseDefValue = false;
                    trgParamUseDefValue = false;
                    srcParamAttrValue = null;
                    sourceAttribute = sourceParameter.GetAttribute(pair.Key);
                    if (sourceAttribute is null && sourceParameter.HasAttribute(pair.Key))
                    {
                        srcParamUseDefValue = true;
                        srcParamAttrValue = sourceParameter.GetAttributeValue(pair.Key);
                    }
                    targetAttribute = targetParameter.GetAttribute(pair.Value);                    
                    if (targetAttribute is  null && targetParameter.HasAttribute(pair.Value))
                    {
                        trgParamUseDefValue = true;
                    }
                    if (srcParamUseDefValue & trgParamUseDefValue)
                    {
                        CopyAttribute(srcParamAttrValue, targetParameter, pair.Value);
                    }
                    else if (srcParamUseDefValue) {
                        // Only when the flag is true is the three-argument ChangeFromString used;
                        // otherwise the two-argument overload runs instead of receiving false.
                        if (persistedValueChanged)
                        {
                            CopyAttribute(srcParamAttrValue, targetAttribute, persistedValueChanged);
                        }
                        else
                        {
                            CopyAttribute(srcParamAttrValue, targetAttribute);
                        }
                    }
                    else if (trgParamUseDefValue)
                    {
                        CopyAttribute(sourceAttribute, targetParameter, pair.Value);
                    }
                    else if (persistedValueChanged)
                    {
                        CopyAttribute(sourceAttribute, targetAttribute, persistedValueChanged);
                    }
                    else
                    {
                        CopyAttribute(sourceAttribute, targetAttribute);
                    }
                    #endregion

                }
            }
        }

        /// <summary>
        /// Same as the two-argument string overload but forwards persistedValueChanged to
        /// ChangeFromString.
        /// </summary>
        private void CopyAttribute(string sourcePropertyVal, IExtendedAttribute targetAttribute, bool persistedValueChanged)
        {
            if (targetAttribute != null && sourcePropertyVal != null)
            {
                targetAttribute.ChangeFromString(this, sourcePropertyVal, persistedValueChanged);
            }
        }

        /// <summary>
        /// Same as the two-argument attribute overload but forwards persistedValueChanged to
        /// ChangeFromString.
        /// </summary>
        private void CopyAttribute(IExtendedAttribute sourceAttribute, IExtendedAttribute targetAttribute, bool persistedValueChanged)
        {
            if (targetAttribute != null && sourceAttribute != null)
            {
                targetAttribute.ChangeFromString(this, sourceAttribute.AsString(), persistedValueChanged);
            }
        }



        #endregion
    }
}
