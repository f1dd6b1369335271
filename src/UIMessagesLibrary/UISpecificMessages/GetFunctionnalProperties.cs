using System;
using UIMessagesLibrary.UIBaseMessages;
using System.Runtime.Serialization;
using KernelInterfaces.Techno;

namespace UIMessagesLibrary.UISpecificMessages
{
    [Serializable]
    public class GetFunctionnalPropertiesRequest : UIDtmRequestMessage
    {
        protected GetFunctionnalPropertiesRequest(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// For the parameters, please refenrece to the UIDtmRequestMessage class.
        /// </summary>
        public GetFunctionnalPropertiesRequest(string panelId) : base(panelId)
        {
        }

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
        }
    }

    // -------------------------------------------------------------------------

    // Messages based on UIDtmRequestMessage and UIDtmResponseMessage have 
    // to be declared serializable and to respect some calling conventions.

    [Serializable]
    public class GetFunctionnalPropertiesResponse : UIDtmResponseMessage
    {
        public object FunctionalProperties = new object();

        protected GetFunctionnalPropertiesResponse(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// For the parameters, please reference to the UIDtmResponseMessage class.
        /// </summary>
        public GetFunctionnalPropertiesResponse(string panelId) : base(panelId)
        {
        }

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("FunctionalProperties", this.FunctionalProperties, typeof (object));
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            this.FunctionalProperties = info.GetValue("FunctionalProperties", typeof (object));
        }
    }
}
