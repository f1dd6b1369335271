/*
 * Sends a locate request by writing the value 8 to parameter 8503 through the shared communication
 * provider, then closes all connections. It returns a one-element array holding whether the write
 * succeeded; when the provider is in timeout nothing is written and the result is false.
 */
using ArchitectureLayer;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using System.Diagnostics;

namespace AladdinCommandServices.Commands
{
    public class DeviceLocateService : CommandBaseService
    {
        public const string ServiceId = "DeviceLocateService";

        public DeviceLocateService(IArchitectureElement serviceOwner)
            : base(DeviceLocateService.ServiceId, serviceOwner)
        {
        }

        protected override object[] DoExecute(params object[] arguments)
        {
            bool success = false;
            if (this.CommunicationProvider != null && !this.CommunicationProvider.IsInTimeout())
            {
                ushort LocateCmd = 8;
                // The whole register is overwritten with 8, whereas the force and test services OR
                // single bits into the same address.
                bool isSucessWrite = this.CommunicationProvider.WriteParameter(8503, LocateCmd);
                Trace.WriteLine("YAG:--- Locate Command---writing " + (ushort)8503 + " value " + LocateCmd + " isSucess=" + isSucessWrite);
                success = isSucessWrite;
                this.CommunicationProvider.DisconnectAll();
            }
            return new object[] { success };
        }
    }
}
