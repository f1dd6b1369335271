/*
 * Abstract base for synchronous services that run under the fixed id "DisplayCustomTabService" and
 * need their owner as a DeviceBrick.
 */
using ArchitectureLayer.Architecture;
using RENLAVO.SysDev.Architecture;
using ArchitectureLayer.Services;

namespace RENLAVO.SysDev.System
{
    public abstract class DisplayCustomTabService : SynchronousService
    {
        private const string _ServiceID = "DisplayCustomTabService";

        protected readonly DeviceBrick systemDevice;

        public DisplayCustomTabService(IArchitectureElement serviceOwner)
            : base(_ServiceID, serviceOwner)
        {
            // The as cast leaves systemDevice null when the owner is not a DeviceBrick, so derived
            // classes must allow for that.
            systemDevice = serviceOwner as DeviceBrick;
        }
    }
}
