/*
 * Base for services that show a screen: subclasses create it through InstanciateNewScreen, reached
 * via the overridable CreateScreen overloads. The held screen reference is dropped by
 * ScreenReleased or UnloadAllScreens, and SetPanel does nothing unless overridden.
 */
using System.Drawing;
using System.Windows.Forms;
using ArchitectureLayer.HMI;
namespace ArchitectureLayer.Services {
    public abstract class GraphicalService : Service {
        private IDomainScreen screen;
        protected abstract bool InstanciateNewScreen();
        protected abstract bool InstanciateNewScreen(out Size controlSize);
        protected GraphicalService(string serviceId, IServiceOwner serviceOwner)
            : base(serviceId, serviceOwner) {
        }
        public virtual bool CreateScreen() {
            return this.InstanciateNewScreen();
        }
        public virtual bool CreateScreen(out Size controlSize) {
            return this.InstanciateNewScreen(out controlSize);
        }
        public void ScreenReleased(IDomainScreen releasedScreen) {
            // The reference is cleared only if the released screen is the one held here.
            if(this.screen == releasedScreen) {
                this.screen = null;
            }
        }
        public virtual void UnloadAllScreens() {
            this.screen = null;
        }
        public virtual void SetPanel(Control panel) {
        }
    }
}
