/*
 * Synchronous service that marks the owner's protocols manager as timed out, setting the flag only
 * when it is not already set, and returns a single empty string.
 */
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;


namespace RENLAVO.SysDev.System
{
    [DefaultService(true)]
    class NotifyCommunicationTimeoutService : SynchronousService
    {
        IDeviceBrick m_deviceBrick = null;
        public NotifyCommunicationTimeoutService(IDeviceBrick serviceOwner):base("NotifyCommunicationTimeout",serviceOwner)
        {
            m_deviceBrick = serviceOwner;
        }

        protected override object[] DoExecute(params object[] arguments)
        {
            if (!m_deviceBrick.ProtocolsManager.IsInTimeout())
            {
                m_deviceBrick.ProtocolsManager.SetTimeoutFlag(true);
            }
            return new object[]{string.Empty};
        }
    }
}
