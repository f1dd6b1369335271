using GUIDeviceLibrary.Properties;
using RENLAVO.FM.Architecture;

namespace GUIDeviceLibrary.SafetyPopup
{
    /// <summary>
    /// The warning a device command service asks before it acts (gui id "CommonWarningDialog"): it shows the message
    /// it is opened with, and answers OK (1) or Cancel (0).
    /// </summary>
    public class CommonWarningDialog : GenericSafetyDialogBox
    {
        public CommonWarningDialog()
            : base(SafetyParams.eSafetyType.WARNING_SAFETY, Resources.Message_WarningTitle, SafetyParams.ePopupButtonType.OKCANCEL_OPTION)
        {
        }

        public override void SetUserData(params object[] userData)
        {
            if ((userData != null) && (userData.Length == 1) && (userData[0] is string))
            {
                this.StatementOfHazard = (string)userData[0];
            }

            base.SetUserData(userData);
        }
    }
}
