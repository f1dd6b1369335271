/*
 * Walks the children of an Attributes element and turns each Attribute or TemplateAttribute child
 * into a descriptor in the model. LoadAttributes checks the node, then LoadAttributesDatas reads
 * the id of each matching child and looks for an existing descriptor under that id. It then hands
 * a subtree reader for the child to AttributeLoader or TemplateAttributeLoader. Descriptors
 * already in the model are filled in place; new ones are added to the model after loading.
 */
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.DataTypes;
using System;
using System.Xml;

namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Load model attributes.
    /// </summary>
    internal sealed class AttributesLoader : Loader
    {
        #region Public Constants

        public const string _LOADER_NAME = "Attributes";

        #endregion Public Constants

        #region Private constants

        private const string _XML_ATTRIBUTES_NODE_NAME = "Attributes";

        #endregion Private constants

        #region Private Fields

        /// <summary>
        /// The two child loaders are each matched by name while scanning and then used to do the
        /// actual load.
        /// </summary>
        private readonly AttributeLoader attributeLoader;
        private readonly TemplateAttributeLoader templateAttributeLoader;

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="myLoadingContext"/> is null.</exception>
        public AttributesLoader(ILoadingContext myLoadingContext) : base(_LOADER_NAME, myLoadingContext)
        {
            lock (lockObject)
            {
                LoaderXmlNodeName = _XML_ATTRIBUTES_NODE_NAME;

                // The attribute loaders
                attributeLoader = new AttributeLoader(myLoadingContext);
                templateAttributeLoader = new TemplateAttributeLoader(myLoadingContext);

                RegisterLoader(attributeLoader);
                RegisterLoader(templateAttributeLoader);
            }
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Load attributes.
        /// </summary>
        /// <param name="xmlReader">the xml reader to use. Can't be closed.</param>
        /// <exception cref="InvalidOperationException"><paramref name="xmlReader"/> is closed.</exception>
        public void LoadAttributes(XmlReader xmlReader)
        {
            lock (lockObject)
            {
                // A null reader or a node CanLoad rejects does nothing.
                if (xmlReader != null && CanLoad(xmlReader))
                {
                    LoadAttributesDatas(xmlReader);
                }
            }
        }

        #endregion Public Methods

        private void LoadAttributesDatas(XmlReader xmlReader)
        {
            // Now read child nodes
            while (xmlReader.Read())
            {
                // Nodes no registered loader matches are skipped.
                Loader matchingLoader = FindMatchingRegisteredLoader(xmlReader);

                if (matchingLoader != null)
                {
                    bool addToModel = true;
                    // To ease reading, store the name
                    string loaderName = matchingLoader.Name;

                    // The attribute loader is recognised by its constant, the template loader by
                    // the literal name "TemplateAttribute".
                    if (loaderName != null && (loaderName == AttributeLoader._LOADER_NAME ||
                        loaderName == "TemplateAttribute"))
                    {
                        // Is the current attribute a template?
                        bool isTemplate = loaderName.Equals("TemplateAttribute");
                        // The id is read through the matching child loader so that its
                        // ItemXmlAttributeName applies. A missing or empty id skips the child, and
                        // this loop then continues into the child's inner nodes.
                        string itemId = matchingLoader.ReadItemId(xmlReader);

                        if (itemId != null && !string.IsNullOrEmpty(itemId))
                        {
                            // Does the attribute already exist? 
                            // Two case: configuration file load => Yes, model => No.
                            AttributeDescriptor attributeDescriptor;

                            // Regular and template attributes are looked up through separate model
                            // methods; the cast expects GetAttributeDescriptor to return an
                            // AttributeDescriptor.
                            if (!isTemplate)
                            {
                                attributeDescriptor =
                                    (AttributeDescriptor)Context.ModelDescriptor.GetAttributeDescriptor(itemId);
                            }
                            else
                            {
                                attributeDescriptor =
                                    Context.ModelDescriptor.GetTemplateAttributeDescriptor(itemId);
                            }

                            // If it does exist, then keep the descriptor and say that there is no need
                            // to add it to the model
                            if (attributeDescriptor != null)
                            {
                                // An existing descriptor is filled in place and must not be added
                                // to the model again.
                                addToModel = false;
                            }

                            // Create a subtree for the attribute
                            XmlReader attributeXmlReader = xmlReader
                                .ReadSubtree();

                            // Move to the attribute node
                            bool subtreeContainsElements = attributeXmlReader.Read();

                            // ReadSubtree confines the child loader to this element, and its first
                            // Read positions the subtree reader on the element itself, the node
                            // LoadAttribute then checks.
                            if (subtreeContainsElements)
                            {
                                if (!isTemplate)
                                {
                                    // The loader's return value replaces the looked-up descriptor,
                                    // so a newly created descriptor is what gets added below.
                                    attributeDescriptor = attributeLoader.LoadAttribute(
                                        attributeDescriptor, attributeXmlReader);
                                }
                                else
                                {
                                    attributeDescriptor = templateAttributeLoader.LoadAttribute(
                                        attributeDescriptor, attributeXmlReader);
                                }
                            }

                            // Release
                            attributeXmlReader.Close();

                            // If the attribute must be added to the model
                            if (addToModel)
                            {
                                // After the Close above, the outer reader sits on this element's
                                // end tag, or on the element itself if it is empty, so the loop's
                                // next Read moves past the whole attribute instead of revisiting
                                // its children.
                                if (!isTemplate)
                                {
                                    Context.ModelDescriptor.AddAttributeDescriptor(attributeDescriptor);
                                }
                                else
                                {
                                    Context.ModelDescriptor.AddTemplateAttributeDescriptor(attributeDescriptor);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
