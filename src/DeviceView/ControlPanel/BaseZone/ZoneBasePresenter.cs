/*
 * Presenter for the zones that sends one request at a time, tagged with panelId, and waits for the
 * reply. It reads back the first response, and it returns null, or false for IsPS3FDT, when the
 * response array is null. Responses to asynchronous requests are ignored, because
 * NotifyAsyncRequestFinish does nothing.
 */
using System;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;

namespace DeviceView.ControlPanel.BaseZone
{
    public class ZoneBasePresenter:HMIPresenter
    {
        public ZoneBasePresenter(string panelId, PanelContainer panelContainer):base(panelId, panelContainer)
        {
        }

        protected override void NotifyAsyncRequestFinish(UiResponseMessage[] responseMessages)
        {
        }

        public bool IsPS3FDT()
        {
            var result = false;
            GetInfoRqst findPS3RQST = new GetInfoRqst(panelId) { InfoId = "IsPS3FDT" };
            var messages = SendRequestsSync(new[] {findPS3RQST});
            if (messages != null)
                result = (bool) ((GetInfoRsp) messages[0]).Value;
            return result;
        }

        public Object SendSetInfoRequest(String infoId, object arguments)
        {
            var setInfo = new SetInfoRqst(panelId) {InfoId = infoId};
            // With null arguments, Value is left at its default.
            if (arguments != null)
                setInfo.Value = arguments;
            var responses = SendRequestsSync(new[] {setInfo});
            if (responses != null && responses.Length > 0)
                return responses[0] as SetInfoRsp;
            return null;
        }
        public Object SendGetInfoRequest(String infoId)
        {
            var getInfo = new GetInfoRqst(panelId) { InfoId = infoId };
            var responses = SendRequestsSync(new[] { getInfo });
            if (responses != null && responses.Length > 0)
                return ((GetInfoRsp) responses[0]).Value;
            return null;
        }

    }
}
