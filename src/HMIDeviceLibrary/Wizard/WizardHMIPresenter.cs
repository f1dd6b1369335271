/*
 * Gives the wizard its page definitions by asking for them over the presenter's synchronous
 * request channel and passing back the returned definition object.
 */
using UIMessagesLibrary.UISpecificMessages;
using KernelInterfaces.Techno;
using GUILibraryInterfaces.UIPresenter;
using GUILibraryInterfaces.BaseClassContainer;



namespace HMIDeviceLibrary.Wizard
{
    public class WizardHMIPresenter : HMIPresenter
    {
        private readonly HMIDeviceLibrary.Wizard.Wizard _wizard;

        public WizardHMIPresenter(string panelId, PanelContainer panelContainer)
            : base(panelId, panelContainer)
        {
            // Holds null when the container is not a Wizard, because the as-cast does not throw.
            _wizard = panelContainer as Wizard;
        }

        protected override void NotifyAsyncRequestFinish(UiResponseMessage[] responseMessages){ }

        /// <summary>
        /// Returns null in three cases: no response, a first response that is not a GetInfoRsp, or
        /// a Value that is not a Wizard definition object; otherwise it returns the first
        /// response's Value unchanged.
        /// </summary>
        internal UIMessagesLibrary.CommonObjects.Wizard GetPages()
        {
            UIMessagesLibrary.CommonObjects.Wizard pageDefinitions = null;
            var fieldsValueRqst = new GetInfoRqst(panelId);
            fieldsValueRqst.InfoId = "GetPanels";

            var responseMessages = SendRequestsSync(new UiRequestMessage[] { fieldsValueRqst });
            if (responseMessages != null && responseMessages.Length!=0)
            {
                var fieldDefinitionsResponse = responseMessages[0] as GetInfoRsp;
                if (fieldDefinitionsResponse != null)
                {
                    pageDefinitions = fieldDefinitionsResponse.Value as UIMessagesLibrary.CommonObjects.Wizard;
                }
            }
            return pageDefinitions;
        }
    }
}
