using System;
using System.Collections.Generic;
using System.Xml;
using ArchitectureLayer.Architecture.ElementsProvider;
using ArchitectureLayer.Services;

namespace ArchitectureLayer.Architecture
{
    /// <summary>
    /// Interface of the architecture elements
    /// </summary>
    public interface IArchitectureElement : IServiceOwner, IAccessible
    {
        #region Public properties

        /// <summary>
        /// Gets the identifier of the architecture element
        /// </summary>
        string Id
        {
			get;
        }

        /// <summary>
        /// Gets the full identifier of the architecture element
        /// </summary>
        string FullId
        {
            get;
        }

        /// <summary>
        /// gets the architecture element owner.
        /// </summary>
        IArchitectureElementOwner ArchitectureOwner
        {
            get;
        }

        /// <summary>
        /// gets the data folder relative path
        /// </summary>
        string DataFolderRelativePath
        {
            get;
        }
        #endregion Public properties

        #region Public functions

        /// <summary>
        /// Load architecture element.
        /// </summary>
        /// <param name="architectureElementOwner">architecture element owner</param>
        /// <param name="kernelInstance">the kernel instance</param>
        /// <param name="architectureElementId">architecture element id</param>
        /// <param name="architectureElementConfiguration">xml document containing architecture element configuration</param>
        /// <param name="dtFolderRelativePath">datafolder path</param>
        void Load(IArchitectureElementOwner architectureElementOwner, IKernel kernelInstance, string architectureElementId, XmlDocument architectureElementConfiguration, string dtFolderRelativePath);

        void BeforeRelease();

        /// <summary>
        /// Initialize the architecture element.
        /// </summary>
        void Initialize();
        /// <summary>
        /// Post-Intialize the architecture element.
        /// </summary>
        void PostInitialize();
        /// <summary>
        /// Load data
        /// </summary>
        /// <param name="elementData">XmlElement containing data</param>
        void LoadData(XmlElement elementData);

        /// <summary>
        /// PostLoad data
        /// </summary>
        void PostLoadData();

        /// <summary>
        /// Load context
        /// </summary>
        /// <param name="elementContext">XmlElement containing context</param>
        void LoadContext(XmlElement elementContext);

        /// <summary>
        /// Register an element.
        /// </summary>
        /// <param name="elementContext">XMlElement containing context</param>
        void RegisterElement(XmlNode elementContext);

        /// <summary>
        /// Prepare to initialize.
        /// </summary>
        void PrepareToInitialize();

        /// <summary>
        /// Prepare to release.
        /// </summary>
        void PrepareToRelease();

        /// <summary>
        /// Save datas.
        /// </summary>
        /// <param name="parentData">XmlElement to update with architecture element datas</param>
        void Save(XmlElement parentData);

        /// <summary>
        /// Set consumed port.
        /// </summary>
        /// <param name="consumedPortId">identifier of the consumed port to Set.</param>
        /// <param name="functionalPort">functional port instance to set to the consumed port.</param>
        void SetConsumedPort(string consumedPortId, IFunctionalPort functionalPort);

        /// <summary>
        /// Start execution.
        /// </summary>
        void Start();

        /// <summary>
        /// Stop execution.
        /// </summary>
        void Stop();

        /// <summary>
        /// Notifies that the domain informations list has changed.
        /// </summary>
        /// <param name="domainId">Identifier of the domain to notify.</param>
        /// <param name="addedInformations">List of the informations identifiers added.</param>
        /// <param name="removedInformations">List of the informations identifiers removed.</param>
        void NotifyDomainInformationsListChanged(string domainId, List<string> addedInformations, List<string> removedInformations);

        void NotifyDomainAdded(string addedRemoteDomainId, List<string> addedRemoteDomainInformationsList);

        void NotifyDomainRemoved(string removedRemoteDomainId);

        #endregion Public functions

        #region Interface versioning management
        
        /// <summary>
        /// Interface Version
        /// </summary>
        System.Version ElementVersion
        {
            get;
        }

        /// <summary>
        /// Interface Version
        /// </summary>
        System.Version DataCompatibilityVersion
        {
            get;
        }

        bool CheckDataCompatibility(XmlElement dataToCheck);

        #endregion
    }
}
