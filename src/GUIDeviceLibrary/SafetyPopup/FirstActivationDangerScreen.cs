using System.Windows.Forms;
using System.Security.Permissions;
using GUIDeviceLibrary.Properties;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.DialogBox;

namespace GUIDeviceLibrary.SafetyPopup
{
    /// <summary>
    /// The FirstActivationDangerScreen is the first warning that an anomaly may occur 
    /// when activating servo motors in a spotweld gun.
    /// </summary>
    public partial class FirstActivationDangerScreen
        : GenericSafetyDialogBox
    {
        #region Constructors

        /// <summary>
        /// The FirstActivationDangerScreen constructor
        /// </summary>
        public FirstActivationDangerScreen() :
            base(RENLAVO.FM.Architecture.SafetyParams.eSafetyType.DANGER_SAFETY,
                 Resources.Message_DangerTitle,
                 RENLAVO.FM.Architecture.SafetyParams.ePopupButtonType.OKCANCEL_OPTION)
        {
            this.InitializeComponent();
            // Clear the default SafetyTitle as message bar already has one
            this.Title = " ";
            this.StatementOfHazard = Resources.Message_DangerDialogHeader;
            this.StatementOfAvoidance = Resources.Message_DangerDialogBody;
            this.StatementOfConsequence = Resources.Message_DangerDialogFailure;
        }
        
        #endregion
        
        /// <summary>
        /// Method called when language changed
        /// </summary>
        /// <param name="newCulture">new culture info object</param>
        public override void ChangeUICulture(System.Globalization.CultureInfo newCulture)
        {
            this.StatementOfHazard = Resources.Message_DangerDialogHeader;
            this.StatementOfAvoidance = Resources.Message_DangerDialogBody;
            this.StatementOfConsequence = Resources.Message_DangerDialogFailure;
        }
    }
}
