using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using ArchitectureLayer.Architecture;

namespace RENLAVO.SysDev.System
{
    /// <summary>
    /// This service class returns the user connection information of the protocols manager.
    /// </summary>
    class GetUserConnectionInfoService : InputService
    {
       
        /// <summary>
        /// Initialize a new instance of <see cref="GetUserConnectionInfoService"/>
        /// </summary>
        /// <param name="serviceOwner">The device owning the service</param>
        public GetUserConnectionInfoService(DeviceBrick serviceOwner)
            :base("GetUserConnectionInfo", serviceOwner)
        {           
        }

        protected override object[] DecodeParameters(object[] parameters)
        {
            return parameters;
        }

        protected override object[] ExecuteService(object[] parameters)
        {
            var userConnectionInfo = serviceOwner.ProtocolsManager.GetUserConnectionInfoAsString();
            return new object[] { userConnectionInfo };
        }

        protected override object[] EncodeResult(object[] parameters)
        {
            return parameters;
        }
    }
}
