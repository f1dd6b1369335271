namespace ScopeCommon
{
    /// <summary>
    /// A state of a scope menu function sent by the panel (function id, name and state value).
    /// </summary>
    public class FunctionState
    {
        public string FuntionId { get; set; }

        public string FuntionName { get; set; }

        public string State { get; set; }
    }
}
