namespace CommonFmkBusinessLib.FlatGrid
{
    using System.Xml;

    using GUILibraryInterfaces.UIPresenter;
    using GUIManager.Common;

    using KernelInterfaces.Techno;

    /// <summary>
    /// Represents the basic businessman that use the hidden grid.
    /// </summary>
    public abstract class FlatGridBusinessPresenter : FunctionalBusinessPresenter
    {
        #region Fields

        /// <summary>
        /// The GUI module element id.
        /// </summary>
        private const string GuiModuleElementId = "#GUIModule#GUIModule.CD.GUIManager";

        #endregion

        #region Methods

        /// <summary>
        /// Provides a response relative to the specified request.
        /// </summary>
        /// <param name="request">The specified request.</param>
        /// <returns>The response.</returns>
        public abstract override UiResponseMessage TreatCurrentRequest(UiRequestMessage request);

        /// <summary>
        /// Initialize the presenter.
        /// </summary>
        /// <param name="panelId">The id of the panel witch this presenter is linked to.</param>
        /// <returns>True if the initialization is a success, false otherwise.</returns>
        public override bool InitializePresenter(string panelId)
        {
            bool initializationSate = true;

            GUIManager.Architecture.GUIManagerBrick guiModule =
                this.kernel.ElementsProvider.GetElement<GUIManager.Architecture.GUIManagerBrick>(
                    this.kernel.DomainId + GuiModuleElementId);

            if (guiModule != null)
            {
                PanelData panelData = guiModule.GetPanelData(panelId);

                if ((panelData != null) && !string.IsNullOrEmpty(panelData.Configuration))
                {
                    this.SetConfiguration(panelData.Configuration);
                    initializationSate = initializationSate && true;
                }
                else
                {
                    initializationSate = false;
                }
            }
            else
            {
                initializationSate = false;
            }

            return initializationSate;
        }

        /// <summary>
        /// Sets the configuration of the businessman.
        /// </summary>
        /// <param name="buffer">Buffer with all the configuration.</param>
        public void SetConfiguration(string buffer)
        {
            string modelId = null;
            string pmId = null;
            string modelString = null;

            var xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;

            if (!string.IsNullOrEmpty(buffer) && !xmlDoc.Equals(string.Empty))
            {
                xmlDoc.InnerXml = buffer;

                // Gets the parameters manager ID value.
                var pmElementsNode = xmlDoc.GetElementsByTagName("ParameterManagerPortId");
                if (pmElementsNode.Count > 0)
                {
                    XmlAttributeCollection attribute = pmElementsNode[0].Attributes;
                    if (attribute != null)
                    {
                        XmlAttribute idAttribute = attribute["value"];
                        if (idAttribute != null)
                        {
                            pmId = idAttribute.Value;
                        }
                    }
                }

                // Gets the model ID and the string representation.
                var modelElementsNode = xmlDoc.GetElementsByTagName("Model");
                if (modelElementsNode.Count > 0)
                {
                    XmlAttributeCollection attribute = modelElementsNode[0].Attributes;
                    if (attribute != null)
                    {
                        XmlAttribute idAttribute = attribute["id"];
                        if (idAttribute != null)
                        {
                            modelId = idAttribute.Value;
                        }
                    }

                    modelString = modelElementsNode[0].OuterXml;
                }
            }

            if (pmId != null && (modelId != null && !string.IsNullOrEmpty(modelString)))
            {
                ParametersManager.Architecture.IParametersManagerPort parametersManagerPort = null;

                foreach (ParametersManager.Architecture.ParametersManagerBrick parametersManagerBrick in
                    this.kernel.ElementsProvider.GetElements<ParametersManager.Architecture.ParametersManagerBrick>())
                {
                    if (parametersManagerBrick.parameterManagerPort.PMId == pmId)
                    {
                        parametersManagerPort = parametersManagerBrick.parameterManagerPort;
                        break;
                    }
                }

                if (parametersManagerPort != null)
                {
                    // Loads parameters model.
                    parametersManagerPort.LoadModelFromResource(modelString, null);

                    this.SetConfigurationPM(parametersManagerPort, modelId);
                }
            }
        }

        /// <summary>
        /// Sets the configuration.
        /// </summary>
        /// <param name="paramManagerPort">The parameters manager.</param>
        /// <param name="modelId">The model id.</param>
        /// <returns>True if configuration was a success, false otherwise.</returns>
        public bool SetConfigurationPM(ParametersManager.Architecture.IParametersManagerPort paramManagerPort, string modelId)
        {
            bool returnValue = false;

            if (paramManagerPort != null)
            {
                ParametersManager.Valorizations.Model.IModel model = paramManagerPort.GetModel(modelId);

                if (model != null)
                {
                    this.LoadConfiguration(model);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Method to override where each sub class load the new configuration.
        /// </summary>
        /// <param name="model">The new configuration.</param>
        public virtual void LoadConfiguration(ParametersManager.Valorizations.Model.IModel model)
        {
        }

        /// <summary>
        /// Releases the businessman.
        /// </summary>
        /// <returns>True if everything is ok, false otherwise.</returns>
        public override bool ReleasePresenter()
        {
            return true;
        }
        #endregion
    }
}
