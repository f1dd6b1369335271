using GUIDeviceLibrary.Properties;
using RENLAVO.FM.Architecture;

namespace GUIDeviceLibrary.SafetyPopup
{
    /// <summary>
    /// Danger screen shown when a transfer with the device was interrupted; its user data names the transfer ("UP": an upload).
    /// </summary>
    public class TransferInterruptionDangerScreen : GenericSafetyDialogBox
    {
        public TransferInterruptionDangerScreen()
            : base(SafetyParams.eSafetyType.DANGER_SAFETY, Resources.Transfer_DangerTransferInterruptionFailure, SafetyParams.ePopupButtonType.OKCANCEL_OPTION)
        {
        }

        public override void SetUserData(params object[] userData)
        {
            if ((userData != null) && (userData.Length == 1))
            {
                this.StatementOfHazard = "UP".Equals(userData[0]) ? Resources.UploadInterruption_DangerDialogBody : Resources.DownloadInterruption_DangerDialogBody;
            }

            base.SetUserData(userData);
        }
    }
}
