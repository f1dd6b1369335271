/*
 * Dialog presenter that initializes only when an inherited kernel is present, records the panel
 * id, answers every external request with null and releases through the base presenter.
 */
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter
{
    class AMLImportDialogPresenter : PSDialogBoxGenericPresenter
    {
        public override bool InitializePresenter(string id)
        {
            // Initialization fails without a kernel, and panelId stays unset.
            if (kernel == null)
                return false;

            panelId = id;

            return true;
        }

        public override UiResponseMessage TreatCurrentExternalRequest(UiRequestMessage request)
        {
            return null;
        }

        public override bool ReleasePresenter()
        {
            return base.ReleasePresenter();
        }
    }
}
