using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.System
{
    [DefaultService(false)]
    class OnlineCompare : InputService
    {
        private readonly SystemDeviceBrick systemDevice;

        public OnlineCompare(DeviceBrick device)
            : base("OnlineCompare", device)
        {
            systemDevice = (SystemDeviceBrick)device;
        }

        protected override object[] DecodeParameters(object[] parameters)
        {
            return new object[] { };
        }

        /// <summary>
        /// Launches the SystemOnlineCompare Service in the System Device if the internal parameters data before this Service are OK.
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns>An empty array if the physical reference or topology checks fail,
        /// else the result returned by the SystemOnlineCompare Service.</returns>
        protected override object[] ExecuteService(object[] parameters)
        {
            bool internalParametersOk = false;
            
            object[] onlineCompareParameters = new object[] { };

            systemDevice.ChangeUserActionsStateDuringTransfer(true);

            object[] getDeviceReferenceParams = new object[] { systemDevice };
            // If the internal references of the devices
            if ((bool)systemDevice.ExecuteSynchronousDeviceService("CheckPhysicalReference", getDeviceReferenceParams)[0])
            {
                // If the internal topology of the devices match
                internalParametersOk = (bool)systemDevice.ExecuteSynchronousDeviceService("CheckPhysicalTopology", getDeviceReferenceParams)[0];
            }

            if (internalParametersOk)
            {
                // Execute the System OnlineCompare service
                onlineCompareParameters = systemDevice.ExecuteSynchronousDeviceService("SystemOnlineCompare", null);
            }
            return onlineCompareParameters;
        }


        protected override object[] EncodeResult(object[] parameters)
        {
            return parameters;
        }
    }
}
