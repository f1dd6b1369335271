using System;
using System.Xml;
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.Parameters;

namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Represents the parameters xml node structure.
    /// </summary>
    internal sealed class ParametersLoader : Loader
    {
        // Constants
        /// <summary>
        /// Parameters loader name.
        /// </summary>
        public const String _LOADER_NAME = "Parameters";
        /// <summary>
        /// Parameters xml node.
        /// </summary>
        private const string _XML_PARAMETERS_NODE_NAME = "Parameters";

        // Variables
        /// <summary>
        /// Parameter loader.
        /// </summary>
        private readonly ParameterLoader parameterLoader;
        /// <summary>
        /// Template parameter loader.
        /// </summary>
        private readonly TemplateParameterLoader templateParameterLoader;

        // Methods
        /// <summary>
        /// Creates a new parameters loader.
        /// </summary>
        /// <param name="myLoadingContext">Loading context.</param>
        public ParametersLoader(Loader.ILoadingContext myLoadingContext)
            : base(ParametersLoader._LOADER_NAME, myLoadingContext)
        {
            lock (lockObject)
            {
                LoaderXmlNodeName = ParametersLoader._XML_PARAMETERS_NODE_NAME;

                parameterLoader = new ParameterLoader(myLoadingContext);
                templateParameterLoader = new TemplateParameterLoader(myLoadingContext);

                RegisterLoader(parameterLoader);
                RegisterLoader(templateParameterLoader);
            }
        }

        /// <summary>
        /// Loads the parameters xml node.
        /// </summary>
        /// <param name="xmlReader">Xml reader placed on xml tag which corresponding is matching loader xml node type.</param>
        public void LoadParameters(XmlReader xmlReader)
        {
            lock (lockObject)
            {
                // Searching item identifier and type.
                if (xmlReader != null && CanLoad(xmlReader))
                {
                    // Loads all parameter and template parameter nodes.
                    LoadParametersDatas(xmlReader);
                }
            }
        }

        /// <summary>
        /// Loads the parameter and template parameter requested.
        /// </summary>
        /// <param name="xmlReader">Xml reader placed on xml tag which corresponding is matching loader xml node type.</param>
        private void LoadParametersDatas(XmlReader xmlReader)
        {
            // Reading involved sub tags. => node header must be changed or node footer is reached
            bool hasXmlNode = xmlReader.Read();
            for (; hasXmlNode; hasXmlNode = xmlReader.Read())
            {
                Loader currentLoader = FindMatchingRegisteredLoader(xmlReader);
                if (currentLoader != null)
                {
                    bool addParameter = true;
                    // Loads embedded Parameter/TemplateParameter element datas.
                    switch (currentLoader.Name)
                    {
                        case ParameterLoader._LOADER_NAME:
                        case TemplateParameterLoader._LOADER_NAME:
                            {
                                bool loadingTemplate = currentLoader.Name.Equals(TemplateParameterLoader._LOADER_NAME);
                                // Loads item identifier.
                                String parameterId = currentLoader.ReadItemId(xmlReader);
                                // Item identifier is mandatory.
                                if ((parameterId != null) && !String.IsNullOrEmpty(parameterId))
                                {
                                    ParameterDescriptor parameterDescriptor;
                                    if (!loadingTemplate)
                                    {
                                        parameterDescriptor = (ParameterDescriptor)Context.ModelDescriptor.GetParameterDescriptor(parameterId);
                                    }
                                    else
                                    {
                                        parameterDescriptor = Context.ModelDescriptor.GetTemplateParameterDescriptor(parameterId);
                                    }
                                    if (parameterDescriptor != null)
                                    {
                                        addParameter = false;
                                    }

                                    // Loads embedded datas.
                                    XmlReader subReader = xmlReader.ReadSubtree();
                                    hasXmlNode = subReader.Read();
                                    // Dummy test to enter into loader.
                                    if (hasXmlNode)
                                    {
                                        if (!loadingTemplate)
                                        {
                                            parameterDescriptor = parameterLoader.LoadParameter(parameterDescriptor, subReader);
                                        }
                                        else
                                        {
                                            parameterDescriptor = templateParameterLoader.LoadParameter(parameterDescriptor, subReader);
                                        }
                                    }
                                    subReader.Close();

                                    // Now descriptor is complete we adds it into the model context.
                                    if (addParameter)
                                    {
                                        if (!loadingTemplate)
                                        {
                                            Context.ModelDescriptor.AddParameterDescriptor(parameterDescriptor);
                                        }
                                        else
                                        {
                                            Context.ModelDescriptor.AddTemplateParameterDescriptor(parameterDescriptor);
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }
    }
}
