/*
 * Contract for a manager that tracks initialization dependencies between architecture elements,
 * loads and unloads dynamic modules at runtime, is notified when remote domains and their
 * information lists are added, changed or removed, and saves or restores all module data as one
 * XML document.
 */
using System.Collections.Generic;
using System.Xml;

namespace ArchitectureLayer.Architecture
{
    public interface IModulesManager
    {
        void RegisterInitializationDependencies(IArchitectureElement architectureElement, List<IArchitectureElement> requiredInitializedElements);

        // Dynamic modules loading/unloading
        bool UpdateDynamicModules(List<string> modulesToUnload, string modulesToLoad, string modulesContext);
        void PostInitializeDynamicModules();
        void UnregisterInitializationDependencies(IArchitectureElement architectureElement);
        void NotifyDomainInformationsListChanged(string domainId, List<string> addedInformations, List<string> removedInformations);

        void NotifyDomainAdded(string addedRemoteDomainId, List<string> addedRemoteDomainInformationsList);

        void NotifyDomainRemoved(string removedRemoteDomainId);

        XmlDocument SaveModulesData();

        bool LoadModulesData(XmlDocument modulesData);
    }
}
