namespace GUILibraryInterfaces.Common
{
    /// <summary>
    /// Action a widget event triggers: the service to execute and how
    /// </summary>
    public class ActionProperty
    {
        public ActionType ActionType { get; set; }

        public string SynchronousServiceId { get; set; }

        public string AsynchronousServiceId { get; set; }
    }
}
