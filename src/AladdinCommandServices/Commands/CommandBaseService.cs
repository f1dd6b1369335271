/*
 * Gives device command services a shared base that takes the protocol manager and the
 * user-functions brick from the owning device, and lazily builds the communication provider and
 * topology lookup that subclasses use. Subclasses use the CommunicationProvider and AvatarTopology
 * properties inside DoExecute, and call GetUnitId to turn an owner id into a unit id before
 * reading or writing parameters. When the owner is not a DeviceBrick, the protocol manager and
 * functions manager stay null, and the provider is then built with a null protocol manager.
 */
using RENLAVO.ProtMgr.Architecture;
using RENLAVO.SysDev.Architecture;
using DtmCommonShared;
using DtmCommonShared.Diagnostics;
using System.Windows;
using ArchitectureLayer;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using AladdinSystemServices.Common;
using RENLAVO.FM.Architecture;
using DtmCommonShared.Common;

namespace AladdinCommandServices.Commands
{
    public abstract class CommandBaseService : SynchronousService
    {
        /// <summary>
        /// Format string filled with an owner id to build the key looked up in UnitIDMapping;
        /// subclasses also use it to check that an owner is mapped before they write.
        /// </summary>
        protected const string PARAMETER_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";
        const string FUNCTION_MANAGER_BRICK_PATH = "#FunctionModule#FunctionModule.DD.UserFunctions";

        CommunicationProvider communicationProvider = null;
        AvatarTopology avatarTopology = null;
        protected FunctionsManagerBrick functionsManager;
        readonly IProtocolsManagerPort protocolsManager;

        protected CommandBaseService(string serviceId, IArchitectureElement serviceOwner)
            : base(serviceId, serviceOwner)
        {
            DeviceBrick deviceBrick = serviceOwner as DeviceBrick;
            if(deviceBrick != null)
            {
                protocolsManager = deviceBrick.protocolsManager;
                // The lookup key is the kernel's DomainId followed by the fixed suffix, so the
                // brick is resolved within the owner's domain.
                functionsManager = deviceBrick.Kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(deviceBrick.Kernel.DomainId + FUNCTION_MANAGER_BRICK_PATH);
            }            
        }
        #region [Properties]
        protected CommunicationProvider CommunicationProvider
        {
            get
            {
                // Created on first access and then cached, so every call a subclass makes shares
                // one provider.
                if (this.communicationProvider == null)
                {
                    this.communicationProvider = new CommunicationProvider(this.kernel, protocolsManager);
                }
                return this.communicationProvider;
            }
        }

        protected AvatarTopology AvatarTopology
        {
            get
            {
                // If the element is absent the field stays null and the lookup is retried on each
                // access, so a topology registered later is still found.
                if (this.avatarTopology == null && this.kernel.ElementsProvider.ContainsElement("AvatarTopology"))
                {

                    this.avatarTopology = this.kernel.ElementsProvider.GetElement<AvatarTopology>("AvatarTopology");
                }
                return this.avatarTopology;
            }
        }
        #endregion

        /// <summary>
        /// Returns 0 when the topology, its mapping or the key is missing, because TryGetValue
        /// leaves the out value at its default; an unmapped owner therefore yields unit id 0.
        /// </summary>
        protected ushort GetUnitId(string ownerId)
        {
            ushort unitId = 0;
            string deviceId = string.Format(PARAMETER_BRICK_PATH, ownerId);

            if (AvatarTopology != null && AvatarTopology.UnitIDMapping != null)
            {
                AvatarTopology.UnitIDMapping.TryGetValue(deviceId, out unitId);
            }

            return unitId;
        }
    }
}
