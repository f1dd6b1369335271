/*
 * Pairs a request that carries a bitmap path with a response that carries the full absolute form
 * of that path. Each class moves its single string through the serialization hooks under a key
 * equal to its field name.
 */
using System;
using System.Text;
using UIMessagesLibrary.UIBaseMessages;
using System.Runtime.Serialization;
using KernelInterfaces.Techno;

namespace UIMessagesLibrary.UISpecificMessages
{
    [Serializable]
    public class GetFullAbsoluteBitmapPathRequest : UIDtmRequestMessage
    {
        /// <summary>
        /// No initializer, so this stays null until a caller sets it; AddValue stores null and
        /// GetString then returns null.
        /// </summary>
        public string BitmapPath;

        protected GetFullAbsoluteBitmapPathRequest(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public GetFullAbsoluteBitmapPathRequest(string panelId) : base(panelId)
        {
        }

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("BitmapPath", this.BitmapPath);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // The key must match the write hook exactly, including case, or GetString throws
            // SerializationException for the missing name.
            this.BitmapPath = info.GetString("BitmapPath");
        }
    }

    // -------------------------------------------------------------------------

    [Serializable]
    public class GetFullAbsoluteBitmapPathResponse : UIDtmResponseMessage
    {
        /// <summary>
        /// Field initializers run in both constructors, so an unset response carries "" rather than
        /// null.
        /// </summary>
        public string FullAbsoluteBitmapPath = "";

        protected GetFullAbsoluteBitmapPathResponse(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public GetFullAbsoluteBitmapPathResponse(string panelId) : base(panelId)
        {
        }

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("FullAbsoluteBitmapPath", this.FullAbsoluteBitmapPath);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            this.FullAbsoluteBitmapPath = info.GetString("FullAbsoluteBitmapPath");
        }
    }
}
