using System;

namespace KernelInterfaces.Techno
{
    /// <summary>
    /// UI messaging of the DTM: sends the panels' requests to the business side and notifies its events
    /// </summary>
    public interface IAKUIMessaging
    {
        bool IsMultiProc { get; }

        IAsyncResult BeginSendMessages(UiRequestMessage[] requests, Delegate callbackSendComplete, object asyncState);

        void CancelSendMessages(IAsyncResult asyncResult);

        UiResponseMessage[] EndSendMessages(IAsyncResult asyncResult);

        UiResponseMessage[] SendMessages(UiRequestMessage[] requests);

        event DtmEventOccuredEventHandler DtmSpecificEventOccured;
    }
}
