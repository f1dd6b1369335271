/*
 * Holds one constant string key whose value equals its name.
 */
namespace DevicesDomainTechnoInterfaces.Techno.Comm.CANopen
{
    public class TechnoCANopenServices
    {
        public const string OnEDSFileChanged = "OnEDSFileChanged";
    }
}
