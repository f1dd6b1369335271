using RENLAVO.FM.Architecture;

namespace SafetyMessages
{
    /// <summary>
    /// The category of a safety message: its type (danger or warning), title and statement of consequence.
    /// </summary>
    public class SafetyCategory
    {
        public SafetyParams.eSafetyType Type { get; set; }

        public string Title { get; set; }

        public string StatementOfConsequence { get; set; }
    }
}
