using System.Collections.Generic;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Parameters;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.System
{
    [DefaultService(true)]
    class SystemGetTopologyTableToPrint : GetTopologyTableToPrint
    {
        // this service is to distinguish services between Brick and Parameter, because of the same service
        public SystemGetTopologyTableToPrint(IDeviceBrick serviceOwner) :
            base(serviceOwner)
        {
            //nothing to do
        }

        /// <summary>
        /// One row a valued identification attribute of the printed topology configuration and of its sub-configurations
        /// that load a device (the drive's reference and firmware version, each slot's device).
        /// </summary>
        protected override IList<TopologyDescriptor> TopologyDescriptors
        {
            get
            {
                List<TopologyDescriptor> descriptors = new List<TopologyDescriptor>();
                this.AddDescriptors(m_topologyConfig, descriptors);
                return descriptors;
            }
        }

        private void AddDescriptors(IConfiguration configuration, List<TopologyDescriptor> descriptors)
        {
            ListOfStringsAttribute deviceModuleToLoad = configuration.GetAttribute("DeviceModuleToLoad") as ListOfStringsAttribute;
            foreach (IParameter parameter in deviceModuleToLoad == null || deviceModuleToLoad.Count > 0 ? configuration.GetParameters() : new List<IParameter>())
            {
                foreach (IExtendedAttribute attribute in parameter.GetAttributes().Values)
                {
                    if (!string.IsNullOrEmpty(attribute.AsString()))
                    {
                        descriptors.Add(new TopologyDescriptor(attribute.Id, attribute.AsDisplayedValue()));
                    }
                }
            }
            foreach (IConfiguration subConfiguration in configuration.GetSubConfigurations())
            {
                this.AddDescriptors(subConfiguration, descriptors);
            }
        }
    }
}
