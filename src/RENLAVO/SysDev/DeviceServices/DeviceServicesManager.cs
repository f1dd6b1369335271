/*
 * Creates, registers and removes the services of one device from XML definitions.
 * LoadDeviceServicesDefinition stores Protocol entries in a table from protocol id to service ids
 * and absolute assembly paths, and creates and registers NotProtocol services at once.
 * UpdateDeviceServices then unregisters the previous protocol's services and creates those of the
 * named protocol from the stored table, so definitions must be loaded first. Creation scans each
 * assembly for concrete service types that have a constructor for the device, instantiates them
 * with the device and keeps those whose Id was listed.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using System.Reflection;
using ArchitectureLayer.Architecture.Shared;
using ArchitectureLayer.Architecture;
using RENLAVO.FM.Architecture;
using RENLAVO.SysDev.Device;

namespace RENLAVO.SysDev.DeviceServices
{
    public class DeviceServicesManager:IServiceOwner
    {
        /// <summary>
        /// Placeholders %1, %2 and %3 are replaced with the assembly, its path and the loader
        /// message.
        /// </summary>
        internal const string _EXCEPTION_ASSEMBLYGETTYPES = "Exception while trying to get types from assembly '%1' from file '%2' (%3)";
        /// <summary>
        /// Outer key is a protocol id; the inner dictionary maps each service id to its absolute
        /// assembly path.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, string>> protocolServicesAssemblies;
        private readonly IServicesManager servicesManager;
        private readonly IKernel kernel;
        /// <summary>
        /// Only protocol services are tracked here. Its lists start null, which
        /// ClearCurrentServices checks before the first update.
        /// </summary>
        private ServicesCreated currentServices;
        private IDeviceBrick associatedDevice;

        public DeviceServicesManager(IKernel kernel, IDeviceBrick currentDevice)
        {
            protocolServicesAssemblies = new Dictionary<string, Dictionary<string, string>>();

            servicesManager = kernel.ServicesManager;
            this.kernel = kernel;
            this.associatedDevice = currentDevice;
        }

        /// <summary>
        /// Unregisters everything registered with this manager as owner, then forgets the stored
        /// protocol definitions.
        /// </summary>
        public void PrepareToRelease()
        {
            servicesManager.UnregisterServices(this);
            protocolServicesAssemblies.Clear();
        }

        /// <summary>
        /// Builds both service lists and fills them assembly by assembly, each with the ids
        /// requested from it.
        /// </summary>
        private ServicesCreated LoadDeviceServices(IDictionary<string, List<string>> servicesByPath)
        {
            ServicesCreated result = new ServicesCreated();
            result.syncServices = new List<SynchronousService>();
            result.asyncServices = new List<AsynchronousService>();

            foreach (KeyValuePair<string, List<string>> entry in servicesByPath)
            {
                LoadProtocolDeviceServicesFromAssembly(entry.Key, entry.Value, result);
            }
            return result;
        }

        /// <summary>
        /// Reuses an already loaded assembly whose Location equals the path exactly and loads the
        /// file otherwise. Created services are appended to result.
        /// </summary>
        private void LoadProtocolDeviceServicesFromAssembly(String assemblyPath, IList<string> serviceIds, ServicesCreated result)
        {
            #region Loop on all assembly to find
            Assembly serviceAssembly = null;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                string path=String.Empty;
                try
                {
                    // Location can throw for assemblies without a file; path then stays empty and
                    // matches nothing.
                    path = assembly.Location;
                }
                catch (global::System.NotSupportedException) //avoid exception when Visual Studio use assembly during intellisence
                {
                    ;
                }
                if (path.Equals(assemblyPath))
                {
                    serviceAssembly = assembly;
                    break;
                }
            }
            if (serviceAssembly == null)
            {
                serviceAssembly = Assembly.LoadFrom(assemblyPath);
                // Only a freshly loaded assembly is checked; one that fails contributes no
                // services.
                if (!CsUtils.CheckAssemblySignature(serviceAssembly))
                {
                    return;
                }
            }

            Type[] serviceAssemblyTypes;
            try
            {
                serviceAssemblyTypes = serviceAssembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // Wraps the loader failure so the message names the assembly and path.
                throw new TypeLoadException(_EXCEPTION_ASSEMBLYGETTYPES.Replace("%1", serviceAssembly.ToString()).Replace("%2", assemblyPath).Replace("%3", e.Message));
            }

            foreach (Type serviceType in serviceAssemblyTypes)
            {
                //Extract fonction information AsynchronousService
                bool isFonctionAsynchronous = typeof(AsynchronousService).IsAssignableFrom(serviceType);
                bool isFonctionSynchronous = typeof(SynchronousService).IsAssignableFrom(serviceType);

                if (isFonctionAsynchronous || isFonctionSynchronous)
                {
                    //No abstract class, and only the services created for a device
                    if (!serviceType.IsAbstract && serviceType.GetConstructor(new Type[] { associatedDevice.GetType() }) != null)
                    {
                        Service service;
                        try
                        {
                            // The device is the only constructor argument, and a null result is
                            // skipped below.
                            service = (Service)serviceAssembly.CreateInstance(serviceType.FullName,
                                                                           false,
                                                                           BindingFlags.Instance | BindingFlags.Public,
                                                                           null,
                                                                           new object[] {associatedDevice},
                                                                           global::System.Globalization.CultureInfo.InvariantCulture,
                                                                           null);
                        }
                        catch (TargetInvocationException)
                        {
                            // The product's one assembly holds the services of every device and protocol: a service that
                            // cannot be created for this device now is not one of its services.
                            continue;
                        }

                        if (service != null)
                        {
                            // Every matching type is created, but only those whose Id was
                            // requested for this assembly are kept.
                            if (serviceIds.Contains(service.Id))
                            {
                                // A type deriving from both service bases is kept as asynchronous.
                                if (isFonctionAsynchronous)
                                {
                                    result.asyncServices.Add((AsynchronousService)service);
                                }
                                else
                                {
                                    result.syncServices.Add((SynchronousService)service);
                                }
                            }
                        }
                    }
                }
            }
            // Of a service and a service derived from it under the same id, the device gets the derived one.
            result.syncServices.RemoveAll(s => result.syncServices.Exists(o => o.Id == s.Id && o.GetType().IsSubclassOf(s.GetType())));
            // Two unrelated types with the same Id are both kept; only a base class is dropped in
            // favour of its subclass.
            result.asyncServices.RemoveAll(s => result.asyncServices.Exists(o => o.Id == s.Id && o.GetType().IsSubclassOf(s.GetType())));
            #endregion
        }

        /// <summary>
        /// A null definition does nothing, and child elements other than Protocol and NotProtocol
        /// are ignored.
        /// </summary>
        public void LoadDeviceServicesDefinition(XmlElement deviceServicesDefinition, string deviceId)
        {
            if (deviceServicesDefinition != null)
            {
                foreach (XmlNode node in deviceServicesDefinition.ChildNodes)
                {
                    switch (node.Name)
                    {
                        case "Protocol":
                            LoadProtocolServices(node);
                            break;
                        case "NotProtocol":
                            LoadNotProtocolServices(node);
                            break;
                    }
                }
            }
        }

        private void LoadProtocolServices(XmlNode protocolServices)
        {
            // A missing attribute throws NullReferenceException. A repeated protocol id throws at
            // the Add below, as does a repeated service id within one protocol.
            string protocolId = protocolServices.Attributes["id"].Value;

            Dictionary<string, string> services = new Dictionary<string, string>();
            foreach (XmlNode service in protocolServices.ChildNodes)
            {
                string serviceId = service.Attributes["serviceId"].Value;
                string assemblyPath = service.Attributes["assemblyPath"].Value;

                //Transform the string "assemblyPath" form relative path to absolute path accordig to ML version
                assemblyPath = kernel.GetFullAbsoluteBinPath(assemblyPath);

                services.Add(serviceId, assemblyPath);
            }

            this.protocolServicesAssemblies.Add(protocolId, services);
        }

        /// <summary>
        /// Groups ids by assembly so each file is scanned once. The services are registered but not
        /// put in currentServices, so a protocol change never unregisters them.
        /// </summary>
        private void LoadNotProtocolServices(XmlNode notProtocols)
        {
            string serviceId = null;
            string assemblyPath = null;

            //Index services by assembly 
            Dictionary<string, List<string>> servicesByPath = new Dictionary<string, List<string>>();
            List<string> services;
            foreach (XmlNode service in notProtocols.ChildNodes)
            {
                serviceId = service.Attributes["serviceId"].Value;
                assemblyPath = service.Attributes["assemblyPath"].Value;

                //Transform the string "assemblyPath" form relative path to absolute path accordig to ML version
                assemblyPath = kernel.GetFullAbsoluteBinPath(assemblyPath);

                if (servicesByPath.ContainsKey(assemblyPath))
                {
                    services = servicesByPath[assemblyPath];
                }
                else
                {
                    services = new List<string>();
                    servicesByPath.Add(assemblyPath, services);
                }
                services.Add(serviceId);
            }

            ServicesCreated createdServices = new ServicesCreated();
            createdServices.syncServices = new List<SynchronousService>();
            createdServices.asyncServices = new List<AsynchronousService>();

            //For each service
            foreach (KeyValuePair<string, List<string>> entry in servicesByPath)
            {
                LoadProtocolDeviceServicesFromAssembly(entry.Key, entry.Value, createdServices);
            }

            RegisterServices(createdServices);
        }

        /// <summary>
        /// A null or empty id clears the current protocol services and returns true. An unknown id
        /// also clears them but returns false, leaving the device with no protocol services. A
        /// known id loads, registers and returns true.
        /// </summary>
        public bool UpdateDeviceServices(string protocolId)
        {
            //Default result
            bool result = false;

            if (protocolId != null && protocolId != string.Empty)
            {
                // Cleared before the lookup so the old protocol's services are gone even when the
                // new id is unknown.
                ClearCurrentServices();

                //Get the assembly services and create instances
                if (protocolServicesAssemblies.ContainsKey(protocolId))
                {
                    IDictionary<string, string> serviceAssemblies = protocolServicesAssemblies[protocolId];

                    IDictionary<string, List<string>> servicesByPath = IndexByAssemblyPath(serviceAssemblies);
                    currentServices = LoadDeviceServices(servicesByPath);

                    //Register new commands and new services
                    RegisterServices(currentServices);

                    result = true;
                }
            }
            else
            {
                ClearCurrentServices();
                result=true;
            }

            return result;
        }

        /// <summary>
        /// The device must be a DeviceBrick or the cast throws. Each asynchronous IFunctionService
        /// is also registered as a function in the group named after the device id plus
        /// "Functions", e.g. device D uses DFunctions.
        /// </summary>
        private void RegisterServices(ServicesCreated createdServices)
        {
            FunctionsManagerBrick functionManager = ((DeviceBrick)associatedDevice).FunctionManager;
            foreach (AsynchronousService service in createdServices.asyncServices)
            {
                servicesManager.RegisterAsynchronousService(service);
                // A function service of the device is a function of the device (as the system device registers its own).
                if (service is IFunctionService && functionManager != null)
                {
                    functionManager.RegisterFunctionService(associatedDevice.DeviceId + "Functions", service.Id, service.Id);
                }
            }
            foreach (SynchronousService service in createdServices.syncServices)
            {
                servicesManager.RegisterSynchronousService(service);
            }
        }

        /// <summary>
        /// Inverts service-to-path into path-to-services, e.g. {A: p1, B: p1, C: p2} becomes {p1:
        /// [A, B], p2: [C]}.
        /// </summary>
        private IDictionary<string, List<string>> IndexByAssemblyPath(IDictionary<string, string> serviceAssemblies)
        {
            Dictionary<string, List<string>> indexedBy = new Dictionary<string, List<string>>();
            string sId, path;
            List<string> services;
            foreach (KeyValuePair<string, string> entry in serviceAssemblies)
            {
                path = entry.Value;
                sId = entry.Key;

                if (indexedBy.ContainsKey(path))
                {
                    services = indexedBy[path];
                }
                else
                {
                    services = new List<string>();
                    indexedBy.Add(path, services);
                }
                services.Add(sId);
            }

            return indexedBy;
        }

        /// <summary>
        /// Unregisters each tracked service by Id for this device and then empties the lists, so a
        /// second call unregisters nothing.
        /// </summary>
        private void ClearCurrentServices()
        {
            if (currentServices.asyncServices != null)
            {
                foreach (AsynchronousService service in currentServices.asyncServices)
                {
                    servicesManager.UnregisterAsynchronousService(service.Id, associatedDevice);
                }
                currentServices.asyncServices.Clear();
            }
            if (currentServices.syncServices != null)
            {
                foreach (SynchronousService service in currentServices.syncServices)
                {
                    servicesManager.UnregisterSynchronousService(service.Id, associatedDevice);
                }
                currentServices.syncServices.Clear();
            }
        }

        /// <summary>
        /// A struct, so copies share the same two lists; the lists are null until assigned.
        /// </summary>
        private struct ServicesCreated
        {
            public List<AsynchronousService> asyncServices;
            public List<SynchronousService> syncServices;
        }
    }
}
