using System.Windows.Forms;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.DialogBox;
using RENLAVO.FM.Architecture;
using GUIDeviceLibrary.Properties;

namespace GUIDeviceLibrary.SafetyPopup
{
    /// <summary>
    /// First Activation Danger Screen for Command Servo
    /// </summary>
    public partial class CommandFirstActivationDangerScreen
        : GenericSafetyDialogBox
    {
        #region Constructors

        /// <summary>
        /// The CommandFirstActivationDangerScreen constructor
        /// </summary>
        public CommandFirstActivationDangerScreen()
            : base(SafetyParams.eSafetyType.WARNING_SAFETY, Resources.Message_WarningTitle, SafetyParams.ePopupButtonType.YESNO_OPTION)
        {
            this.InitializeComponent();
            this.InitializeComponent();
            // Clear the default SafetyTitle as message bar already has one
            this.Title = " ";
            this.StatementOfHazard = Resources.Message_WarningDialogHeader;
            this.StatementOfAvoidance = Resources.Message_WarningDialogBody;
            this.StatementOfConsequence = Resources.Message_WarningDialogFailure;
        }

        #endregion

        /// <summary>
        /// Method called when language changed
        /// </summary>
        /// <param name="newCulture">new culture info object</param>
        public override void ChangeUICulture(System.Globalization.CultureInfo newCulture)
        {
            this.StatementOfHazard = Resources.Message_WarningDialogHeader;
            this.StatementOfAvoidance = Resources.Message_WarningDialogBody;
            this.StatementOfConsequence = Resources.Message_WarningDialogFailure;
        }
    }
}
