/*
 * Synchronous service that imports PS2 data into the system device through two device services.
 * PS2ImportSetTopology builds the topology from the string. Only when it reports true is the
 * topology applied and PS2ImportConfigureDevices run on the same string. The single result is the
 * bool from the last step that ran.
 */
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.System
{
    [DefaultService(true)]
    public class ImportPS2Data : SynchronousService
    {
        private const string _PS2ImportSetTopology = "PS2ImportSetTopology";
        private const string _PS2ImportConfigureDevices = "PS2ImportConfigureDevices";

        public const string _ServiceId = "ImportPS2Data";

        private readonly SystemDeviceBrick systemDevice;

        public ImportPS2Data(SystemDeviceBrick serviceOwner) : base(_ServiceId, serviceOwner)
        {
            systemDevice = serviceOwner;
        }

        protected override object[] DoExecute(params object[] arguments)
        {
            bool result = true;

            systemDevice.PrepareForEditTopology(true);

            // A first argument that is not a string gives null here, and that null is passed on to
            // both device services as is.
            string dataToImport = arguments[0] as string;

            result = SetTopologyPM(dataToImport);
            if (result)
            {
                // User validates the new topology
                systemDevice.ApplyTopology(true);

                result = (bool) systemDevice.ExecuteSynchronousDeviceService(_PS2ImportConfigureDevices, dataToImport)[0];
            }

            return new object[] {result};

        }

        public bool SetTopologyPM(string data)
        {
            return (bool) systemDevice.ExecuteSynchronousDeviceService(_PS2ImportSetTopology, data)[0];
        }
    }
}
