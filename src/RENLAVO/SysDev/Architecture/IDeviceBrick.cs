/*
 * Describes a device in the topology: its kernel, its ids, its parent and sub-devices keyed by
 * slot, its parameters and protocols managers, whether it supports the scope, and the device
 * services it runs by service id, synchronously or asynchronously. The system device hands itself
 * to each device through InitializeDevice.
 */
using System.Collections.Generic;
using System.Threading;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using ParametersManager.Architecture;
using RENLAVO.ProtMgr.Architecture;
using RENLAVO.SysDev.Scope.ScopeInterface;
using ScopeGUI.tools;

namespace RENLAVO.SysDev.Architecture
{
    /// <summary>
    /// A device of the topology: its parameters managers, its protocols manager, its place in the topology and the
    /// services it owns (found by service id and device).
    /// </summary>
    public interface IDeviceBrick : IArchitectureElement
    {
        IKernel Kernel { get; }

        /// <summary>
        /// In StandardDeviceBrick this is the id of the module owning the brick, and
        /// GroupHierarchyBuilderDataProvider uses it as the label while the label attribute does
        /// not exist.
        /// </summary>
        string DeviceId { get; }

        string SlotId { get; }

        IDeviceBrick ParentDevice { get; }

        Dictionary<string, IDeviceBrick> SubDevices { get; }

        IParametersManagerPort ParametersManager { get; }

        IParametersManagerPort ExtraDataParametersManager { get; }

        IProtocolsManagerPort ProtocolsManager { get; }

        bool ScopeSupported { get; }

        ITreeElement DevicePMTree { get; }

        ScopeInterfaceAttributes ScopeInterface { get; set; }

        IDeviceBrick GetRootDevice();

        /// <summary>
        /// StandardDeviceBrick loads the device services its context lists here, once the device
        /// stands in the system device's tree.
        /// </summary>
        void InitializeDevice(ISystemDevice systemDevice);

        void SetSubDevice(string slotId, string deviceId, IDeviceBrick subDevice);

        void SetAdditionalModule(string additionalModuleId, IAdditionalModule additionalModule);

        bool UpdateDeviceServices(string protocolId);

        bool SynchronousServiceExists(string serviceId);

        bool AsynchronousServiceExists(string serviceId);

        bool InitSynchronousDeviceService(string serviceId, params object[] arguments);

        object[] ExecuteSynchronousDeviceService(string serviceId, params object[] arguments);

        void EndSynchronousDeviceService(string serviceId, params object[] arguments);

        bool ExecuteAsynchronousDeviceService(string serviceId, IAsynchronousServiceLauncher launcher, params object[] arguments);

        bool StopAsynchronousDeviceService(string serviceId);

        bool StopAsynchronousDeviceService(string serviceId, ManualResetEvent stopped);
    }
}
