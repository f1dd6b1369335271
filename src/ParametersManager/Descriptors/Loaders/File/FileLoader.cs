/*
 * Turns one File element of the descriptions XML into a FileDescriptor. LoadDescription takes
 * nameId and version from the first node, then hands the subtree of each Attribute, Group or
 * Configuration start element to a helper that records a reference description built from its
 * fullPath. The helpers append to attributesToRef, which LoadDescription creates afresh, so they
 * only work during a LoadDescription call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using ArchitectureLayer.Architecture;

using Tools;
using Tools.Collection;
using Tools.Xml;

using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Ranges;

using ParametersManager.Descriptors;
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.Loaders;
using ParametersManager.Descriptors.File;

using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Files;
using ParametersManager.Valorizations.Model;



namespace ParametersManager.Descriptors.Loaders.File
{
    ///
    /// Loader of a file element.
    ///
    internal sealed class FileLoader : Loader
    {
        #region "Constants"
        public const string _LOADER_NAME    = "Files" ;
        #endregion "Constants"
        
        #region "Fields"
        ///
        /// References to the components described by the file element.
        ///
        private List<ReferenceDescription> attributesToRef;
        #endregion "Fields"
        
        #region "Constructors"
        ///
        /// Builds a file loader with the specified loading strategy.
        ///
        /// Defines how to load the rules.
        ///
        public FileLoader(ILoadingContext myLoadingContext)
            : base(_LOADER_NAME, myLoadingContext)
        {
            lock (lockObject)
            {

            }
        }
        #endregion "Constructors"
        
        #region "Methods"
        ///
        /// Load the content of a file in an xml element.
        ///
        public Descriptors.File.FileDescriptor LoadDescription(XmlReader xmlReader)
        {
            // Held for the whole read so two concurrent calls on one loader cannot interleave
            // additions to the shared attributesToRef field.
            lock (lockObject)
            {
               
                // A new list per call limits each descriptor to the references of its own file.
                attributesToRef = new List<ReferenceDescription>();
                
                // Positions the reader on its first node, expected to be the File element;
                // GetAttribute yields null for a missing nameId or version.
                xmlReader.Read();
                string id = xmlReader.GetAttribute("nameId") ;
                string version = xmlReader.GetAttribute("version") ;
                
                while(xmlReader.Read())
                {
                    if (xmlReader.IsStartElement())
                    {
                        // Start elements with any other name fall through the switch and are
                        // skipped without error.
                        switch (xmlReader.Name)
                        {
                            case "Attribute":
                                {
                                    ParseAttributeElement(xmlReader.ReadSubtree());
                                }
                                break;
                            case "Group":
                                {
                                    ParseGroupElement(xmlReader.ReadSubtree());
                                }
                                break;
                            case "Configuration":
                                {
                                    ParseConfElement(xmlReader.ReadSubtree());
                                }
                                break;
                        }
                    }
                }     
                // The next call reassigns the field rather than clearing it, so this loader does
                // not empty the list passed here.
                return new Descriptors.File.FileDescriptor(id, version, attributesToRef);
            }
        }
        
        /// <summary>
        /// Reads the subtree's first node, the Attribute element itself, and queues an
        /// AttributeDescription for its fullPath; the path is only looked up in a model later, when
        /// CreateNew runs.
        /// </summary>
        private void ParseAttributeElement(XmlReader attributeReader)
        {
            attributeReader.Read();
            AttributeDescription attRef = new AttributeDescription(attributeReader.GetAttribute("fullPath"));
            attributesToRef.Add(attRef);
        }
        /// <summary>
        /// The resulting GroupDescription later expands to the Value attribute of every parameter
        /// in the group.
        /// </summary>
        private void ParseGroupElement(XmlReader groupReader)
        {
            groupReader.Read();
            GroupDescription groupRef = new GroupDescription(groupReader.GetAttribute("fullPath")); 
            attributesToRef.Add(groupRef);
        }
        /// <summary>
        /// The ConfigurationDescription later expands to one content element per parameter of the
        /// configuration, each pointing to its Value attribute.
        /// </summary>
        private void ParseConfElement(XmlReader confReader)
        {
            confReader.Read();
            ConfigurationDescription confRef = new ConfigurationDescription(confReader.GetAttribute("fullPath"));
            attributesToRef.Add(confRef);
        }
         #endregion "Methods"
         
    } // FileLoader
    
} // Loaders
