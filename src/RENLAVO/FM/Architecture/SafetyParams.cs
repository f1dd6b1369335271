namespace RENLAVO.FM.Architecture
{
    /// <summary>
    /// What a safety pop-up shows before a drive command: its type (danger or warning), title, buttons and the
    /// statements of hazard, consequence, avoidance and user action.
    /// </summary>
    public class SafetyParams
    {
        public enum eSafetyType
        {
            DANGER_SAFETY,
            WARNING_SAFETY
        }

        public enum ePopupButtonType
        {
            OKCANCEL_OPTION,
            YESNO_OPTION
        }

        public string Title { get; set; }

        public eSafetyType SafetyType { get; set; }

        public ePopupButtonType PopupButtonType { get; set; }

        public string StatementOfHazard { get; set; }

        public string StatementOfConsequence { get; set; }

        public string StatementOfAvoidance { get; set; }

        public string StatementOfUserAction { get; set; }
    }
}
