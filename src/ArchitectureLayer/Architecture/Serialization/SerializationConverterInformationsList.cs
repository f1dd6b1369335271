/*
 * Holds converter descriptions read from an architecture element's XML configuration and picks the
 * chain to apply to data saved under an older version. Load appends one entry per
 * Converters/Converter node. It resolves each assembly path against the binary folder, fills a
 * missing toVersion with the last compatibility version, and then sorts the whole list with
 * SerializationConverterInformationComparer. GetConverters relies on that order: it returns the
 * first converter whose range covers the saved version together with every converter after it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ArchitectureLayer.Architecture.Shared;
using System.IO;

namespace ArchitectureLayer.Architecture.Serialization
{
    /// <summary>
    ///     This class contains all informations about SerializationConverters. It loads Converter tags from architecture
    ///     elements configuration.
    /// </summary>
    public class SerializationConverterInformationsList : List<SerializationConverterInformation>
    {
        #region Private constants

        /// <summary>
        /// The leading // matches Converter nodes under a Converters element anywhere in the owning
        /// document, not only beneath topology.
        /// </summary>
        private const string _CONVERTER_ELEMENTS_XPATH = "//Converters/Converter";

        private const string _CONVERTER_TYPE_ATTRIBUTE_NAME = "type";
        private const string _CONVERTER_ASSEMBLYPATH_ATTRIBUTE_NAME = "assemblyPath";
        private const string _CONVERTER_FROMVERSION_ATTRIBUTE_NAME = "fromVersion";
        private const string _CONVERTER_TOVERSION_ATTRIBUTE_NAME = "toVersion";

        #endregion

        #region Public functions

        /// <summary>
        ///     Loads all converters path/type.
        /// </summary>
        /// <param name="topology">Architecture element configuration.</param>
        /// <param name="lastDataCompatibilityVersion">Last data compatibility version.</param>
        /// <param name="binaryPath">Path to architecture element dll.</param>
        public void Load(XmlElement topology, Version lastDataCompatibilityVersion, string binaryPath)
        {
            foreach (XmlElement converterElement in topology.SelectNodes(_CONVERTER_ELEMENTS_XPATH))
            {
                // type, assemblyPath and fromVersion are required; a missing or empty one throws
                // XmlSchemaValidationException, leaving earlier converters added and the list
                // unsorted.
                string converterType = XmlUtils.GetSafeAttribute(converterElement, _CONVERTER_TYPE_ATTRIBUTE_NAME);
                string converterAssemblyPath = XmlUtils.GetSafeAttribute(converterElement, _CONVERTER_ASSEMBLYPATH_ATTRIBUTE_NAME);
                string fromVersion = XmlUtils.GetSafeAttribute(converterElement, _CONVERTER_FROMVERSION_ATTRIBUTE_NAME);
                string toVersion = converterElement.GetAttribute(_CONVERTER_TOVERSION_ATTRIBUTE_NAME);
                toVersion = string.IsNullOrEmpty(toVersion) ? lastDataCompatibilityVersion.ToString() : toVersion;
                // Path.Combine returns converterAssemblyPath unchanged when it is rooted, so an
                // absolute path ignores binaryPath.
                SerializationConverterInformation converterInformation = new SerializationConverterInformation(converterType, Path.Combine(binaryPath, converterAssemblyPath), fromVersion, toVersion);

                Add(converterInformation);
            }

            SerializationConverterInformationComparer comparer = new SerializationConverterInformationComparer();
            // Sorting covers the whole list, so a second Load appends and reorders the combined
            // entries.
            Sort(comparer);
        }

        /// <summary>
        ///     Get all Converters to manage the selected saved version.
        /// </summary>
        /// <param name="savedVersion">Version that has been saved.</param>
        /// <returns>List of converters to use.</returns>
        public List<SerializationConverterInformation> GetConverters(Version savedVersion)
        {
            List<SerializationConverterInformation> converters = new List<SerializationConverterInformation>();
            for (int i = 0; i < Count; i++)
            {
                SerializationConverterInformation currentConverterInformation = this[i];
                // Once one converter has matched, every later one is taken without checks, so the
                // result is a contiguous tail of the sorted list.
                if (converters.Count > 0)
                {
                    converters.Add(currentConverterInformation);
                }
                else
                {
                    if (currentConverterInformation.FromVersion.CompareTo(savedVersion) <= 0)
                    {
                        if ((currentConverterInformation.ToVersion.CompareTo(savedVersion) >= 0) || (currentConverterInformation.ToVersion.ToString().Equals("1.0.0.0")))
                        {
                            converters.Add(currentConverterInformation);
                        }
                    }
                }
            }
            // Empty when no converter's range covers savedVersion.
            return converters;
        }

        /// <summary>
        ///     Clean the list.
        /// </summary>
        public void Clean()
        {
        }

        #endregion Public functions
    }
}
