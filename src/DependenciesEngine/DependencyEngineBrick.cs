/*
 * Hosts a DependenciesEngine as a brick component. Loading creates the engine and exposes it
 * through a provided port. Start and Stop resume and pause it, and Releasing unloads all of its
 * dependencies. Every other lifecycle hook is left empty. Loading has to run before Start, Stop or
 * Releasing, because until then the engine field is null and those calls would throw a
 * NullReferenceException.
 */
using System;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using System.Xml;
using System.Collections.Generic;

namespace DependenciesEngine
{
    public class DependencyEngineBrick : Brick
    {
        /// <summary>
        /// Port id that other bricks use to reach the engine; the ProvidedPort attribute below
        /// refers to it.
        /// </summary>
        private const string DEPENDENCIES_ENGINE_PORT = "DependenciesEngine";

        /// <summary>
        /// Exposed under the port id above; it holds null until Loading assigns it.
        /// </summary>
        [ProvidedPort(DEPENDENCIES_ENGINE_PORT)]
        public DependenciesEngine dependenciesEngine;

        protected override void Loading(XmlDocument doc)
        {
            // The brick passes itself to the engine it owns.
            dependenciesEngine = new DependenciesEngine(this);
        }

        protected override void Initializing()
        {
            
        }

        protected override void LoadingData(XmlElement dataElement)
        {
            
        }

        protected override void Releasing()
        {
            // Dependencies are unloaded as the brick is released.
            dependenciesEngine.UnloadAllDependencies();
        }

        protected override void Saving(XmlElement savedDataElement)
        {
            
        }

        protected override void PortReleasing(string consumedPortId, IFunctionalPort releasingFunctionalPort)
        {
            
        }

        protected override void DomainInformationsListChanged(string domainId, List<String> addedInformations, List<string> removedInformations)
        {
            
        }

        protected override void RemoteDomainAdded(string addedRemoteDomainId, List<string> addedRemoteDomainInformationsList)
        {
            
        }

        protected override void RemoteDomainRemoved(string removedRemoteDomainId)
        {
            
        }

        public override void BeforeRelease()
        {
            
        }

        public override void Start()
        {
            // Start and Stop only toggle the existing engine and never recreate it.
            dependenciesEngine.Resume();
        }

        public override void Stop()
        {
            dependenciesEngine.Pause();
        }

        protected override void OnLoadContext(XmlElement elementContext)
        {
            
        }

        protected override void PortInitialized(string consumedPortId, IFunctionalPort initializedFunctionalPort)
        {
            
        }
    }
}
