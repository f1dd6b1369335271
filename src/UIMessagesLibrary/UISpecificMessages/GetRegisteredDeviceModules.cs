/*
 * Asks for the device modules registered for a panel and returns them as one untyped object. The
 * request adds no fields of its own, so its serialization hooks are empty. The response stores its
 * payload under "RegisteredDeviceModules" with a declared type of object, so whatever concrete
 * value is assigned must itself be serializable for the round trip to succeed.
 */
using System;
using UIMessagesLibrary.UIBaseMessages;
using System.Runtime.Serialization;
using KernelInterfaces.Techno;

namespace UIMessagesLibrary.UISpecificMessages
{
    [Serializable]
    public class GetRegisteredDeviceModulesRequest : UIDtmRequestMessage
    {
        protected GetRegisteredDeviceModulesRequest(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// For the parameters, please refenrece to the UIDtmRequestMessage class.
        /// </summary>
        public GetRegisteredDeviceModulesRequest(string panelId) : base(panelId)
        {
        }

        /// <summary>
        /// Empty because the request has no fields beyond its base; a new field must be added here
        /// and in the read hook under the same key.
        /// </summary>
        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
        }
    }

    // -------------------------------------------------------------------------

    [Serializable]
    public class GetRegisteredDeviceModulesResponse : UIDtmResponseMessage
    {
        /// <summary>
        /// A bare placeholder, so a freshly built response is not null here until the module data
        /// is assigned over it.
        /// </summary>
        public object RegisteredDeviceModules = new object();

        protected GetRegisteredDeviceModulesResponse(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// For the parameters, please reference to the UIDtmResponseMessage class.
        /// </summary>
        public GetRegisteredDeviceModulesResponse(string panelId) : base(panelId)
        {
        }

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("RegisteredDeviceModules", this.RegisteredDeviceModules, typeof (object));
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // Reading with typeof(object) returns the stored value with its concrete runtime type;
            // callers must cast it themselves.
            this.RegisteredDeviceModules = info.GetValue("RegisteredDeviceModules", typeof (object));
        }
    }
}
