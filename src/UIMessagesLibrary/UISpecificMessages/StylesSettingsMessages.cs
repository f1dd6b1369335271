/*
 * Requests style settings for a root configuration name and a client owner, and returns them as
 * one untyped object. Each class moves its fields through the serialization hooks under keys equal
 * to the field names. The response payload is declared as object, so its concrete type is whatever
 * gets assigned, and it must be serializable for the round trip.
 */
using System;
using System.Text;
using UIMessagesLibrary.UIBaseMessages;
using System.Runtime.Serialization;
using KernelInterfaces.Techno;

namespace UIMessagesLibrary.UISpecificMessages
{
    [Serializable]
    public class GetStylesSettingsRequest : UIDtmRequestMessage
    {
        /// <summary>
        /// Both strings are uninitialized; null values are written and read back as null.
        /// </summary>
        public string RootConfigName;
        public string ClientOwnerId;

        protected GetStylesSettingsRequest(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public GetStylesSettingsRequest(string panelId) : base(panelId)
        {
        }

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("RootConfigName", this.RootConfigName);
            info.AddValue("ClientOwnerId", this.ClientOwnerId);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            this.RootConfigName = info.GetString("RootConfigName");
            this.ClientOwnerId = info.GetString("ClientOwnerId");
        }
    }

    // -------------------------------------------------------------------------

    [Serializable]
    public class GetStylesSettingsResponse : UIDtmResponseMessage
    {
        /// <summary>
        /// A placeholder so a freshly built response does not carry null before the settings are
        /// assigned.
        /// </summary>
        public object StylesSettings = new object();

        protected GetStylesSettingsResponse(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public GetStylesSettingsResponse(string panelId) : base(panelId)
        {
        }

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // The declared type is object; writing fails if the assigned value is not
            // serializable.
            info.AddValue("StylesSettings", this.StylesSettings, typeof (object));
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // Gives back the stored value with its runtime type; callers must cast it.
            this.StylesSettings = info.GetValue("StylesSettings", typeof (object));
        }
    }
}
