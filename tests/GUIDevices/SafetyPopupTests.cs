/*
 * Opens three safety pop-ups with no user: two danger screens, and a generic dialog box given
 * safety parameters. It presses their buttons by DialogResult and reads what each one reports.
 * FindButton searches the control tree depth first, so buttons nested in panels are found, and
 * ClickButton presses the first match.
 */
using System.Windows.Forms;
using GUIDeviceLibrary.SafetyPopup;
using GUILibraryInterfaces.DialogBox;
using RENLAVO.FM.Architecture;
using Xunit;

namespace DriveDtm.Tests.GUIDevices
{
    /// <summary>
    /// The safety pop-ups shown before a drive command: the danger screen shows its statements and the user's
    /// answer is the dialog box result; a pop-up opened with safety parameters shows them.
    /// </summary>
    public class SafetyPopupTests
    {
        [Fact]
        public void TheDangerScreenShowsItsStatementsAndReturnsTheUsersAnswer()
        {
            using (Form form = new Form())
            using (FirstActivationDangerScreen screen = new FirstActivationDangerScreen())
            {
                form.Controls.Add(screen);
                form.Show();
                // The type, title and hazard text come from the screen itself, since this test
                // gives it no user data.
                Assert.Equal(SafetyParams.eSafetyType.DANGER_SAFETY, screen.SafetyType);
                Assert.Equal("ATTENTION", screen.SafetyTitle);
                Assert.Equal("Nom et emplacement des fichiers", screen.StatementOfHazard);

                ClickButton(screen, DialogResult.OK);
                // Each click replaces the answer: Result[0] holds the DialogBoxResult as an int,
                // OK after the first click and CANCEL after the second.
                Assert.Equal((int)DialogBoxResult.OK, screen.Result[0]);
                ClickButton(screen, DialogResult.Cancel);
                Assert.Equal((int)DialogBoxResult.CANCEL, screen.Result[0]);
            }
        }

        [Fact]
        public void AnInterruptedUploadsDangerScreenNamesTheUploadAndAnswersTheIntegerItsCallerReads()
        {
            // 006 UploadDriveV1 opens it with "UP" and casts the first result to Int32.
            using (TransferInterruptionDangerScreen screen = new TransferInterruptionDangerScreen())
            {
                screen.SetUserData("UP");
                Assert.Equal("Interruption du transfert", screen.SafetyTitle);
                Assert.StartsWith("Cette action peut perturber la communication", screen.StatementOfHazard);
                ClickButton(screen, DialogResult.OK);
                // Casting Result[0] to int unboxes it, which throws unless the stored value is an
                // int, so the test also checks the type a caller reads.
                Assert.Equal((int)DialogBoxResult.OK, (int)screen.Result[0]);
            }
        }

        [Fact]
        public void AWarningOpenedWithSafetyParametersAsksYesOrNo()
        {
            using (GenericSafetyDialogBox box = new GenericSafetyDialogBox())
            {
                box.SetUserData(new SafetyParams
                {
                    SafetyType = SafetyParams.eSafetyType.WARNING_SAFETY,
                    Title = "WARNING",
                    PopupButtonType = SafetyParams.ePopupButtonType.YESNO_OPTION,
                    StatementOfHazard = "Loss of control",
                    StatementOfUserAction = "Continue?"
                });

                Assert.Equal(SafetyParams.ePopupButtonType.YESNO_OPTION, box.ButtonType);
                Assert.Equal("Loss of control", box.StatementOfHazard);
                Assert.Equal("Continue?", box.StatementOfUserAction);
                // In a yes/no pop-up, the button that returns OK is labelled "Yes".
                Assert.Equal("Yes", FindButton(box, DialogResult.OK).Text);
            }
        }

        private static void ClickButton(Control screen, DialogResult result)
        {
            FindButton(screen, result).PerformClick();
        }

        /// <summary>
        /// Depth first, each child is checked and then searched inside, and the first button with
        /// the given DialogResult is returned. It returns null if there is none, which makes
        /// ClickButton throw and fails the test.
        /// </summary>
        private static Button FindButton(Control parent, DialogResult result)
        {
            foreach (Control child in parent.Controls)
            {
                Button button = child as Button;
                if (button != null && button.DialogResult == result)
                {
                    return button;
                }
                button = FindButton(child, result);
                if (button != null)
                {
                    return button;
                }
            }
            return null;
        }
    }
}
