/*
 * Extends PerformActionRsp with the action's result object, adding one serialized value to the two
 * that the base already writes.
 */
using System;
using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;

namespace UIMessagesLibrary.UISpecificMessages
{
    /// <summary>
    /// Tells whether the action ActionId succeeded and returns its Result
    /// </summary>
    [Serializable]
    public class PerformActionRspExt : PerformActionRsp
    {
        public object Result { get; set; }

        public PerformActionRspExt(string panelId)
            : base(panelId)
        {
        }

        protected PerformActionRspExt(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region ISerializable Members

        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            // Writes ActionId and Success. If this call were dropped while
            // UnbuildSerializedSpecificData still calls the base, GetString there would throw
            // SerializationException for the missing ActionId.
            base.BuildSerializedSpecificData(info, context);
            info.AddValue("Result", Result);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            base.UnbuildSerializedSpecificData(info, context);
            Result = info.GetValue("Result", typeof(object));
        }

        #endregion
    }
}
