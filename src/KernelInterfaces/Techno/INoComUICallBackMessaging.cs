namespace KernelInterfaces.Techno
{
    /// <summary>
    /// Callback of an in-process UI messaging: receives the DTM's events and asynchronous responses
    /// </summary>
    public interface INoComUICallBackMessaging
    {
        string Id { get; }

        void DtmNoComEventOccured(UiEventMessage[] eventMessages);

        void DtmAsynchronousResponseOccured(UIDtmNoCOMAsyncResponseEvent eventMessages);
    }
}
