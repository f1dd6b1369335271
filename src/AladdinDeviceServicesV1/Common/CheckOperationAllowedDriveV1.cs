/*
 * Decides whether a drive operation may go ahead. The synchronous service reads an operation flag
 * string from its first argument. It returns a one-element array holding true when the flag equals
 * "SaveRequest", and false for any other value, including null.
 */
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;

namespace AladdinDeviceServicesV1.Common
{
    [DefaultService(true)]
    public class CheckOperationAllowedDriveV1 : SynchronousService
    {
        private const string ServiceId = "CheckOperationAllowedDriveV1";
        private const string SaveRequest = "SaveRequest";

        private readonly IDeviceBrick _deviceBrick;
        private readonly SystemDeviceBrick _systemDeviceBrick;

        #region Constructors
        public CheckOperationAllowedDriveV1(IServiceOwner serviceOwner) :
            base(ServiceId, serviceOwner)
        {
            _deviceBrick = serviceOwner as DeviceBrick;
            if (_deviceBrick != null)
                _systemDeviceBrick = _deviceBrick.ParentDevice as SystemDeviceBrick;
        }

        protected override object[] DoExecute(params object[] arguments)
        {
            var resultArray = new object[1] { false };
            // A first argument that is not a string makes this cast throw InvalidCastException,
            // and an empty argument array throws on the index.
            var operationFlag = (string)arguments[0];
            var allowed = false;

            if (operationFlag == SaveRequest)
            {
                allowed = true;
            }
            resultArray[0] = allowed;

            return resultArray;
        }
        #endregion
    }
}
