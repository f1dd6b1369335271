/*
 * Input service that hands out the business UI messaging object of the owning system device.
 * Parameters and results pass through unchanged. ExecuteService returns { true, messaging } when
 * the GUI manager and its messaging object both exist, or { false } otherwise.
 */
using ArchitectureLayer;
using ArchitectureLayer.Architecture.Attributes;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.System
{
    [DefaultService(true)]
    class GetUIMessengerService : InputService
    {
        SystemDeviceBrick systemDevice;

        public GetUIMessengerService(RENLAVO.SysDev.Architecture.DeviceBrick serviceOwner)
            : base("GetUIMessenger", serviceOwner)
        {
            // The owner must be a SystemDeviceBrick; any other DeviceBrick makes this cast throw
            // InvalidCastException.
            systemDevice = (SystemDeviceBrick)serviceOwner;
        }

        protected override object[] DecodeParameters(object[] parameters)
        {
            return parameters;
        }

        protected override object[] ExecuteService(object[] parameters)
        {
			bool haveMessager = (systemDevice.guiManager != null) && (systemDevice.guiManager.GetBusinessUiMessaging() != null);

            if (haveMessager)
            {
                return new object[] { true, systemDevice.guiManager.GetBusinessUiMessaging() };
            }
            else
            {
                return new object[] { false };
            }
        }


        protected override object[] EncodeResult(object[] parameters)
        {
            return parameters;
        }
    }
}
