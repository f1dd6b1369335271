/*
 * Declares the functional port through which other components reach a parameters manager. It
 * covers the manager's identity, its supported types and operations, and attribute and element
 * lookup by path. It also covers model descriptors, loaded models, and model loading, unloading
 * and data saving. Four events report types added or removed, a model loaded, and the manager
 * releasing, and each passes the port itself so that one handler can serve several managers.
 */
namespace ParametersManager.Architecture
{
    using System.Collections.Generic;
    using ArchitectureLayer.Architecture;
    using ParametersManager.Descriptors.Model;
    using ParametersManager.Operations;
    using ParametersManager.Valorizations;
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Model;

    /// <summary>The port through which the other parts reach the parameters manager.</summary>
    public interface IParametersManagerPort : IFunctionalPort
    {
        /// <summary>
        /// Handlers receive the port and the list of type strings concerned.
        /// </summary>
        event SupportedTypesHandler TypesAdded;

        event SupportedTypesHandler TypesRemoved;

        event ModelLoadedHandler ModelLoaded;

        event ParametersManagerReleasingHandler ParametersManagerReleasing;

        string PMId { get; }

        IList<string> SupportedTypes { get; }

        IList<OperationSignature> SupportedOperations { get; }

        IAttribute GetAttribute(string fullPath);

        IAttribute BuildConstantAttribute(string value, string typeId);

        IOperation GetOperation(OperationSignature operationSignature);

        IList<IModelDescriptor> GetModelDescriptors();

        IModelDescriptor GetModelDescriptor(string modelId);

        IList<IModel> GetModels();

        IModel GetModel(string modelId);

        IElement GetElement(string elementFullPath);

        void LoadModelsFromFiles(IList<string> modelFilePathsList, IList<string> modelDataBuffersList);

        void LoadModelFromResource(string modelBuffer, string modelDataBuffer);

        void LoadModelFromResource(string moduleId, string modelFilePath, string modelDataBuffer);

        void UnloadModel(string modelId);

        string SaveModelData(string modelId);
    }
}
