/*
 * Exposes suspending, resuming and changing the UI culture as a port. Each call goes straight to
 * the GUIManagerBrick taken from the owner at construction.
 */
using ArchitectureLayer.Architecture;

namespace GUIManager.Architecture
{
    public class GUICulturePort : FunctionalPort, IGUICulturePort
    {
        public GUICulturePort(IArchitectureElement owner)
            : base(owner)
        {
            // The cast throws InvalidCastException for any owner that is not a GUIManagerBrick.
            guiManagerBrick = (GUIManagerBrick)owner;
        }
        protected override void DoRelease()
        {
        }

        public void SupendUI()
        {
            guiManagerBrick.SupendUI();
        }

        public void ResumeUI()
        {
            guiManagerBrick.ResumeUI();
        }

        public void ChangeUICulture(System.Globalization.CultureInfo newCulture)
        {
            guiManagerBrick.ChangeUICulture(newCulture);
        }
        private readonly GUIManagerBrick guiManagerBrick;
    }
}
