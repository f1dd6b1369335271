/*
 * Publishes a process-visible information item holding a dialog border style as the string "true"
 * (bordered) or "false" (borderless), starting bordered. The constructor announces the initial
 * value, and DisplayBorderStyle changes the stored string and notifies only on a real change.
 */
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Informations;
using ArchitectureLayer.Architecture;

namespace GUIManager.Informations
{
    public class PrivateDialogBorderStyleInfo : Information
    {
        private const string INFORMATION_ID = "PrivateDialogBorderStyle";
        public const string BORDERED_VALUE = "true";
        public const string BORDERLESS_VALUE = "false";

        private string currentBorderStyle = BORDERED_VALUE;

        public PrivateDialogBorderStyleInfo ( IArchitectureElement informationOwner)
            :base(INFORMATION_ID,informationOwner, InformationVisibility.PROCESS)
        {
            // Announces the default bordered value during construction, so subscribers have a
            // value before any call to DisplayBorderStyle.
            NotifyInformationChanged ( currentBorderStyle );
        }

        public void DisplayBorderStyle  (bool newValue)
        {
            // Example: calling DisplayBorderStyle(false) twice switches to "false" and notifies
            // once; the second call finds "false" already stored and sends nothing.
            bool notifyChange = false;
            if (newValue == true && currentBorderStyle != BORDERED_VALUE)
            {
                notifyChange = true;
                currentBorderStyle = BORDERED_VALUE;
            }
            else if (newValue == false && currentBorderStyle != BORDERLESS_VALUE)
            {
                notifyChange = true;
                currentBorderStyle = BORDERLESS_VALUE;
            }

            if (notifyChange)
            {
                NotifyInformationChanged(currentBorderStyle);
            }
        }
    }
}
