namespace ParametersManager.Architecture
{
    using System.Collections.Generic;
    using ArchitectureLayer.Architecture;
    using ParametersManager.Descriptors.Model;
    using ParametersManager.Operations;
    using ParametersManager.Valorizations;
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Model;

    /// <summary>Implements IPort.</summary>
    public class ParametersManagerPort : FunctionalPort, IParametersManagerPort
    {
        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="ParametersManagerPort"/> class.</summary>
        /// <param name="myParametersManagerBrick">Parameters Manager.</param>
        /// <param name="myPortOwner">Port owner.</param>
        public ParametersManagerPort(
            ParametersManagerBrick myParametersManagerBrick, IArchitectureElement myPortOwner) : base(myPortOwner)
        {
            this.parametersManagerBrick = myParametersManagerBrick;
        }

        #endregion

        #region Properties

        /// <summary>Gets the parameters manager id.</summary>
        /// <value>The parameters manager id.</value>
        public string PMId
        {
            get
            {
                return this.parametersManagerBrick.FullId;
            }
        }

        /// <summary>Gets the list of supported types.</summary>
        /// <value>The list of supported types.</value>
        public IList<string> SupportedTypes
        {
            get
            {
                return this.parametersManagerBrick.SupportedDataTypes;
            }
        }

        /// <summary>Gets or sets the typeschanged handler.</summary>
        /// <value>The typeschanged handler.</value>
        public event SupportedTypesHandler TypesAdded;

        /// <summary>Gets or sets the typeschanged handler.</summary>
        /// <value>The typeschanged handler.</value>
        public event SupportedTypesHandler TypesRemoved;

        /// <summary>Notifies the types changed.</summary>
        /// <param name="addedDataTypesList">The new list of supported types.</param>
        public void NotifyAddedTypes(IList<string> addedDataTypesList)
        {
            if (this.TypesAdded != null)
            {
                this.TypesAdded(this, addedDataTypesList);
            }
        }

        /// <summary>
        /// Notifies the removed types.
        /// </summary>
        /// <param name="removedDataTypesList">The removed data types list.</param>
        public void NotifyRemovedTypes(IList<string> removedDataTypesList)
        {
            if (this.TypesRemoved != null)
            {
                this.TypesRemoved(this, removedDataTypesList);
            }
        }

        #endregion

        /// <summary>Called when releasing is requisted.</summary>
        protected override void DoRelease()
        {
            this.ParametersManagerReleasing = null;
        }

        #region Methods

        /// <summary>Gets the attribute indicated by the fullPath.</summary>
        /// <param name="fullPath">The full path of an attribute.</param>
        /// <returns>The attribute if it exists; else null.</returns>
        public IAttribute GetAttribute(string fullPath)
        {
            return this.parametersManagerBrick.GetElement(fullPath) as IAttribute;
        }

        /// <summary>Builds a constant from the value and the typeId.</summary>
        /// <param name="value">The constant value.</param>
        /// <param name="typeId">The type id.</param>
        /// <returns>An attribute as a constant.</returns>
        public IAttribute BuildConstantAttribute(string value, string typeId)
        {
            return this.parametersManagerBrick.BuildConstantAttribute(value, typeId);
        }

        /// <summary>Gets an operation.</summary>
        /// <param name="operationSignature">The operation signature.</param>
        /// <returns>The operation if it found it; else null.</returns>
        public IOperation GetOperation(OperationSignature operationSignature)
        {
            return this.parametersManagerBrick.GetOperation(operationSignature);
        }
        
        /// <summary>Gets the supported operations.</summary>
        /// <value>The supported operations.</value>
        public IList<OperationSignature> SupportedOperations
        {
            get
            {
                return this.parametersManagerBrick.GetSupportedOperations();
            }
        }

        #region Model methods

        /// <inheritdoc/>
        public IList<IModelDescriptor> GetModelDescriptors()
        {
            return this.parametersManagerBrick.GetModelDescriptors();
        }

        /// <inheritdoc/>
        public IModelDescriptor GetModelDescriptor(string modelId)
        {
            return this.parametersManagerBrick.GetModelDescriptor(modelId);
        }

        /// <inheritdoc/>
        public IList<IModel> GetModels()
        {
            return this.parametersManagerBrick.GetModels();
        }

        /// <inheritdoc/>
        public IModel GetModel(string modelId)
        {
            return this.parametersManagerBrick.GetModel(modelId);
        }

        /// <inheritdoc/>
        public IElement GetElement(string elementFullPath)
        {
            return this.parametersManagerBrick.GetElement(elementFullPath);
        }

        /// <inheritdoc/>
        public void LoadModelsFromFiles(IList<string> modelFilePathsList, IList<string> modelDataBuffersList)
        {
            this.parametersManagerBrick.LoadModelsFromFiles(modelFilePathsList, modelDataBuffersList);
        }

        /// <inheritdoc/>
        public void LoadModelFromResource(string modelBuffer, string modelDataBuffer)
        {
            this.parametersManagerBrick.LoadModelFromResource(modelBuffer, modelDataBuffer);
        }

        /// <inheritdoc/>
        public void LoadModelFromResource(string moduleId, string modelFilePath, string modelDataBuffer)
        {
            this.parametersManagerBrick.LoadModelFromResource(moduleId, modelFilePath, modelDataBuffer);
        }

        /// <inheritdoc/>
        public void UnloadModel(string modelId)
        {
            this.parametersManagerBrick.UnloadModel(modelId);
        }

        /// <inheritdoc/>
        public string SaveModelData(string modelId)
        {
            return this.parametersManagerBrick.SaveModelDatas(modelId);
        }

        /// <summary>Model loaded event</summary>
        public event ModelLoadedHandler ModelLoaded;

        /// <summary>Notifies that the model has been loaded</summary>
        /// <param name="model">The model</param>
        public void NotifyModelLoaded(IModel model)
        {
            if (this.ModelLoaded != null)
            {
                this.ModelLoaded(this, model);
            }
        }

        #endregion

        #region Notifications

        /// <summary>Notifies that the parameters manager is releasing itself.</summary>
        public void NotifyReleasing()
        {
            if (this.ParametersManagerReleasing != null)
            {
                this.ParametersManagerReleasing(this);
            }
        }

        #endregion
        #endregion

        #region Member Datas

        /// <summary>The parameters manager instance.</summary>
        private readonly ParametersManagerBrick parametersManagerBrick;

        #region IParametersManagerPort Members

        /// <summary>Gets or sets the releasing parameters manager handler.</summary>
        /// <value>The releasing parameters manager handler.</value>
        public event ParametersManagerReleasingHandler ParametersManagerReleasing;
        #endregion

        #endregion
    }
}
