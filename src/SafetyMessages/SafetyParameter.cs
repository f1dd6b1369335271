namespace SafetyMessages
{
    /// <summary>
    /// A safety message: its category and its statements of hazard and avoidance.
    /// </summary>
    public class SafetyParameter
    {
        public SafetyCategory Category { get; set; }

        public string StatementOfHazard { get; set; }

        public string StatementOfAvoidance { get; set; }
    }
}
