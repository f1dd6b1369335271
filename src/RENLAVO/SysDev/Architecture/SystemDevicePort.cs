using ArchitectureLayer.Architecture;

namespace RENLAVO.SysDev.Architecture
{
    /// <summary>
    /// The port the system device brick provides ("SystemDevicePort"): no call of its own yet.
    /// </summary>
    public class SystemDevicePort : FunctionalPort
    {
        public SystemDevicePort(IArchitectureElement owner)
            : base(owner)
        {
        }

        protected override void DoRelease()
        {
        }
    }
}
