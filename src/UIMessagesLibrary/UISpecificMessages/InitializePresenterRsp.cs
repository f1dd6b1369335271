/*
 * Serializable response that returns one success flag for a panel. The panel id goes to the
 * UIDtmResponseMessage base, and the overrides write and read the flag under the key Success.
 */
using System;
using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;

namespace UIMessagesLibrary.UISpecificMessages
{
    /// <summary>
    /// Tells whether the business presenter of the panel was initialized
    /// </summary>
    [Serializable]
    public class InitializePresenterRsp : UIDtmResponseMessage
    {
        public bool Success { get; set; }

        public InitializePresenterRsp(string panelId)
            : base(panelId)
        {
        }

        protected InitializePresenterRsp(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region ISerializable Members

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Success", Success);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // GetBoolean reads the stored bool back. The key must match the one added in the build
            // step, or a SerializationException is thrown.
            Success = info.GetBoolean("Success");
        }

        #endregion
    }
}
