/*
 * Copies values from one configuration tree into another by matching each source element to a
 * destination element. The match swaps a trailing "_" + SourceKeyword in the element's id for "_"
 * + DestinationKeyword. CopyConfiguration walks a configuration's attributes, then its parameters,
 * then its sub-configurations, recursing into each. Every attribute value and property value is
 * transferred as a string through ChangeFromString, with this copier passed as the first argument.
 * Both keywords are read on every id lookup, so they need to be set before copying starts.
 */
using System;
using System.Collections.Generic;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;

namespace ParametersManager.Tools
{
    public sealed class ModelCopier
    {
        #region Private object

        private string sourceKeyword;
        private string destinationKeyword;

        #endregion

        #region Exposed object

        public string SourceKeyword
        {
            get { return sourceKeyword; }
            set { sourceKeyword = value; }
        }

        public string DestinationKeyword
        {
            get { return destinationKeyword; }
            set { destinationKeyword = value; }
        }

        #endregion

        #region Help methods

        /// <summary>
        /// An id that lacks the suffix is returned unchanged, so it maps to the same name in the
        /// destination. Example: with SourceKeyword "A" and DestinationKeyword "B", the id
        /// "speed_A" gives index 7 - 1 - 1 = 5, and the result is "speed" + "_B" = "speed_B".
        /// </summary>
        private string GetDestinationElementName(string elementId)
        {
            string destinationElementId = elementId;

            string tmp = elementId;
            if (tmp.EndsWith("_" + this.SourceKeyword))
            {
                // index is the position of the underscore before the keyword, so the substring
                // keeps only the base name.
                int index = tmp.Length - this.SourceKeyword.Length - "_".Length;
                destinationElementId = tmp.Substring(0, index) + "_" + this.DestinationKeyword;
            }

            return (destinationElementId);
        }

        private void CopyProperty(IAttribute sourceProperty, IAttribute destinationProperty)
        {
            destinationProperty.ChangeFromString(this, sourceProperty.AsString(), true);
        }

        /// <summary>
        /// The attribute's own value is copied first, then each of its properties, whose ids are
        /// renamed the same way as the attribute's.
        /// </summary>
        private void CopyAttribute(IExtendedAttribute sourceAttribute, IExtendedAttribute destinationAttribute)
        {
            destinationAttribute.ChangeFromString(this, sourceAttribute.AsString(), true);

            foreach (IAttribute sourceProperty in sourceAttribute.GetProperties())
            {
                string destinationPropertyName = GetDestinationElementName(sourceProperty.Id);

                IAttribute destinationProperty = destinationAttribute.GetProperty(destinationPropertyName);

                CopyProperty(sourceProperty, destinationProperty);
            }
        }

        private void CopyParameter(IParameter sourceParameter, IParameter destinationParameter)
        {
            // A null dictionary means the parameter has no attributes to copy.
            if (sourceParameter.GetAttributes() != null)
            {
                foreach (KeyValuePair<string, IExtendedAttribute> item in sourceParameter.GetAttributes())
                {
                    IExtendedAttribute sourceAttribute = item.Value;

                    // Only entries stored under the attribute's own id are copied; entries whose
                    // key differs from that id are skipped.
                    if (item.Key == sourceAttribute.Id)
                    {
                        string destinationAttributeName = GetDestinationElementName(sourceAttribute.Id);
                        IExtendedAttribute destinationAttribute = destinationParameter.GetAttribute(destinationAttributeName);

                        CopyAttribute(sourceAttribute, destinationAttribute);
                    }
                }
            }
        }

        /// <summary>
        /// Runs in a fixed order: attributes, then parameters, then sub-configurations depth-first,
        /// so every nested configuration gets the same renaming.
        /// </summary>
        public void CopyConfiguration(IConfiguration sourceConfiguration, IConfiguration destinationConfiguration)
        {
            #region Configuration's attribute

            Dictionary<string, IExtendedAttribute> sourceAttributes = sourceConfiguration.GetAttributes();
            // A null attribute dictionary is treated as empty, and the copy moves on to the
            // parameters.
            if (sourceAttributes != null)
            {
                foreach (KeyValuePair<string, IExtendedAttribute> item in sourceAttributes)
                {
                    IExtendedAttribute sourceAttribute = item.Value;

                    if (item.Key == sourceAttribute.Id)
                    {
                        string destinationAttributeName = GetDestinationElementName(sourceAttribute.Id);

                        IExtendedAttribute destinationAttribute = destinationConfiguration.GetAttribute(destinationAttributeName);

                        CopyAttribute(sourceAttribute, destinationAttribute);
                    }
                }
            }

            #endregion

            #region Configuration's parameter

            foreach (IParameter sourceParameter in sourceConfiguration.GetParameters())
            {
                string destinationParameterName = GetDestinationElementName(sourceParameter.Id);

                IParameter destinationParameter = destinationConfiguration.GetParameter(destinationParameterName);

                CopyParameter(sourceParameter, destinationParameter);
            }

            #endregion

            #region Sub sub-configuration

            foreach (IConfiguration sourceSubConfiguration in sourceConfiguration.GetSubConfigurations())
            {
                string destinationSubConfigurationName = GetDestinationElementName(sourceSubConfiguration.Id);

                IConfiguration destinationSubConfiguration = destinationConfiguration.GetSubConfiguration(destinationSubConfigurationName);

                // Recursion depth follows the nesting of the source tree, and each level is looked
                // up by its renamed id in the matching destination level.
                CopyConfiguration(sourceSubConfiguration, destinationSubConfiguration);
            }

            #endregion
        }

        #endregion
    }
}
