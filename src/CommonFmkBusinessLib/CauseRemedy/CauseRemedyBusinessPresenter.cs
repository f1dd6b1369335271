/*
 * Abstract presenter base that adds nothing but a requirement on subclasses to handle UI request
 * messages.
 */
using ArchitectureLayer.Architecture;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;

namespace CommonFmkBusinessLib.CauseRemedy
{
    public abstract class CauseRemedyBusinessPresenter : FunctionalBusinessPresenter
    {
        #region Treat requests

        /// <summary>
        /// Declaring it abstract override makes each concrete subclass supply its own
        /// implementation.
        /// </summary>
        public abstract override UiResponseMessage TreatCurrentRequest(UiRequestMessage request); 

        #endregion Treat requests
    }
}
