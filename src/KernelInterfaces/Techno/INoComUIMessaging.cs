using System;

namespace KernelInterfaces.Techno
{
    /// <summary>
    /// UI messaging of a DTM reached in the same process, without COM marshalling
    /// </summary>
    public interface INoComUIMessaging
    {
        void RegisterNoComUICallbackMessaging(INoComUICallBackMessaging noComUICallBackMessaging);

        void UnregisterNoComUICallbackMessaging(INoComUICallBackMessaging noComUICallBackMessaging);

        IAsyncResult BeginSendNoComMessages(UiRequestMessage[] requests);

        IAsyncResult BeginSendNoComMessages(UiRequestMessage[] requests, object progress, bool callbackSendCompleteIsNeeded, object asyncState);

        UiResponseMessage[] EndSendNoComMessages(IAsyncResult asyncResult);

        UiResponseMessage[] SendNoComMessages(UiRequestMessage[] requests);
    }
}
