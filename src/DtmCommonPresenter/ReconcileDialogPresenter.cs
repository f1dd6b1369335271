using DtmCommonPresenter.Common;
using DtmCommonShared.Common;
using KernelInterfaces.Techno;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
using UIMessagesLibrary.UISpecificMessages;
namespace DtmCommonPresenter
{
    public class ReconcileDialogPresenter : DtmCommonBusinessPresenter
    {
        /// <summary>
        /// Initializes the instance of Presenter
        /// </summary>
        /// <param name="id">Id of UI</param>
        /// <returns>true if successful else failure</returns>
        public override bool InitializePresenter(string id)
        {
            return base.InitializePresenter(id);
        }

        /// <summary>
        /// releases the instance of Presenter
        /// </summary>
        /// <returns>true if successful else failure</returns>
        public override bool ReleasePresenter()
        {
            return base.ReleasePresenter();
        }

        /// <summary>
        /// requests to HMI
        /// </summary>
        /// <param name="request">Request object</param>
        /// <returns>Reponse Object</returns>
        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            return base.TreatCurrentRequest(request);
        }
    }
}
