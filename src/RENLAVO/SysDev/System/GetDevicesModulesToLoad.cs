/*
 * Decides which data modules a system device should load, based on its current parameter values. A
 * derived class fills topologyModulesList in RegisterTopologyData, which DoExecute calls lazily
 * while the list is empty. Each module names a list-of-strings attribute and a set of parameter
 * paths, each with the values it may take. On every execution the service first empties all target
 * lists. It then adds "data" joined to the module name for each module whose parameters all hold a
 * supported value, and returns a one-element array telling whether any module was added.
 */
using System;
using System.Collections.Generic;

using ArchitectureLayer.Services;
using ArchitectureLayer.Architecture.Attributes;

using RENLAVO.SysDev.Architecture;

using ParametersManager.Valorizations.Attributes;

namespace RENLAVO.SysDev.System
{
    public abstract class GetDevicesModulesToLoad : SynchronousService
    {
        #region Service related

        protected const string SERVICE_ID = "GetDevicesModulesToLoad";

        #endregion

        #region modulesAndSupportedValues

        /// <summary>
        /// Filled by AddModuleWithSupportedValues and keyed by module name; each name can be
        /// registered only once.
        /// </summary>
        private Dictionary<string, Dictionary<string, List<string>>> modulesAndSupportedValues = new Dictionary<string, Dictionary<string, List<string>>>();

        #endregion

        #region topologyModulesList

        public class TopologyParameter
        {
            public readonly string parameterPath;
            public readonly List<string> supportedValues;

            public TopologyParameter(string parameterPath, global::System.Collections.IEnumerable supportedValues)
            {
                this.parameterPath = parameterPath;
                // The supported values must really be a List<string>; any other IEnumerable makes
                // the cast throw InvalidCastException.
                this.supportedValues = (List<string>)supportedValues;
            }
        }

        public class TopologyConfiguration
        {
            public readonly List<TopologyParameter> supportedTopologyParametersList;
            public TopologyConfiguration(global::System.Collections.IEnumerable supportedTopologyParametersList)
            {
                // As with TopologyParameter, the argument must really be a List<TopologyParameter>
                // or the cast throws.
                this.supportedTopologyParametersList = (List<TopologyParameter>)supportedTopologyParametersList;
            }
        }

        public class TopologyModule
        {
            public readonly string moduleName;
            public readonly string modulePath;
            // Only one currently -> not a list
            public TopologyConfiguration topologyConfiguration;

            public TopologyModule(string moduleName, string modulePath, TopologyConfiguration topologyConfiguration)
            {
                this.moduleName = moduleName;
                this.modulePath = modulePath;
                this.topologyConfiguration = topologyConfiguration;
            }
        }

        /// <summary>
        /// Empty until RegisterTopologyData adds modules; DoExecute calls that method again on each
        /// execution for as long as the list stays empty.
        /// </summary>
        protected List<TopologyModule> topologyModulesList = new List<TopologyModule>();

        #endregion
        #region systemDevice

        protected readonly SystemDeviceBrick systemDevice = null;

        #endregion

        protected abstract void RegisterTopologyData();

        public GetDevicesModulesToLoad(IDeviceBrick serviceOwner)
            : base(SERVICE_ID, serviceOwner)
        {
            systemDevice = (SystemDeviceBrick)serviceOwner;
        }

        #region private voids

        protected override object[] DoExecute(params object[] arguments)
        {
            if (topologyModulesList.Count == 0)
            {
                RegisterTopologyData();
            }
            bool found = this.AnalyseModulesToLoad();

            return new object[] { found };
        }

        protected void AddModuleWithSupportedValues(string moduleName, global::System.Collections.IEnumerable moduleAndSupportedValues)
        {
            if (!modulesAndSupportedValues.ContainsKey(moduleName))
            {
                // The value must be a Dictionary<string, List<string>>, otherwise the cast throws.
                modulesAndSupportedValues.Add(moduleName, (Dictionary<string, List<string>>)moduleAndSupportedValues);
            }
            else
            {
                // A second registration of the same module name throws instead of replacing the
                // first.
                throw new Exception("GetDevicesModulesToLoad Service:AddModuleWithSupportedValues - module already registered");
            }
        }

        private bool AnalyseModulesToLoad()
        {
            bool found = false;

            // All target lists are cleared before any is filled, so modules sharing a modulePath
            // keep each other's additions and entries from a previous run are dropped.
            foreach (TopologyModule module in topologyModulesList)
            {
                ListOfStringsAttribute modules = (ListOfStringsAttribute)systemDevice.parametersManager.GetAttribute(module.modulePath);
                if (modules != null)
                {
                    modules.Clear();
                }
            }

            foreach (TopologyModule module in topologyModulesList)
            {
                bool ok = true;
                ListOfStringsAttribute modules = (ListOfStringsAttribute)systemDevice.parametersManager.GetAttribute(module.modulePath);

                // A module with no parameters keeps ok true and is loaded.
                foreach (TopologyParameter parameter in module.topologyConfiguration.supportedTopologyParametersList)
                {
                    IAttribute anAttribute = systemDevice.parametersManager.GetAttribute(parameter.parameterPath);

                    string valueOfParameter = null;
                    if (anAttribute == null)
                    {
                        // If the attribute doesn't exist, this module must not be loaded
                        ok = false;
                    }
                    else
                    {
                        valueOfParameter = anAttribute.AsString();
                    }

                    // The match is exact and case-sensitive on the attribute's string value; for
                    // example supported values {"A","B"} with a parameter reading "a" block the
                    // module. A missing attribute has already cleared ok, so that module is
                    // skipped either way.
                    if (!parameter.supportedValues.Contains(valueOfParameter))
                    {
                        ok = false;
                        break;
                    }
                }

                // A module whose list attribute is missing is skipped even when all its parameters
                // match.
                if (ok && modules != null)
                {
                    // For module "Foo" this adds "data" and "Foo" joined by the platform path
                    // separator, for example data\Foo on Windows.
                    modules.Add(global::System.IO.Path.Combine("data", module.moduleName), true);
                    found = true;
                }
            }

            return found;
        }
        #endregion
    }
}
