namespace GUILibraryInterfaces.Common
{
    /// <summary>
    /// How a widget action is executed
    /// </summary>
    public enum ActionType
    {
        None,
        Warning,
        SynchronousService,
        SYNCHRONOUS = SynchronousService,
        Sync = SynchronousService,
        AsynchronousService,
        ASYNCHRONE = AsynchronousService,
        Async = AsynchronousService
    }
}
