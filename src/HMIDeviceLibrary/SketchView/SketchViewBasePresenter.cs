/*
 * Asks for two yes/no pieces of host state, FDT mode and online mode, by sending a GetInfoRqst
 * tagged with this panel's id and reading back the single boolean carried in the reply. Both
 * queries go out synchronously through SendRequestsSync, so each caller waits for the answer; no
 * asynchronous replies are handled.
 */
using System;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;

namespace HMIDeviceLibrary.SketchView
{
    public class SketchViewBasePresenter : HMIPresenter
    {
        public SketchViewBasePresenter(string panelId, PanelContainer panelContainer)
                                                    :base(panelId, panelContainer)
        {
        }

        /// <summary>
        /// Determine from Linker if HCI is in FDT mode.
        /// </summary>
        /// <returns>true if fdt mode.</returns>
        public Boolean IsPS3FDT()
        {
            Boolean isFdt = false;
            GetInfoRqst infoRqstoIsps3Fdt =
                new GetInfoRqst(panelId)
                {
                    InfoId = GetInfoRqst.InfoType.IsPS3FDT.ToString()
                };

            // The InfoId string selects which piece of state is returned; this blocks until the
            // synchronous send returns.
            UiResponseMessage[] responseMsg = SendRequestsSync(infoRqstoIsps3Fdt);
            // A null response array leaves the default false, so "no answer" reads as "not in FDT
            // mode".
            if (responseMsg != null)
            {
                // Only the first response is read; it must be a GetInfoRsp whose Value is a boxed
                // bool, otherwise the casts throw InvalidCastException.
                var infoRsp = (GetInfoRsp)responseMsg[0];
                isFdt = (bool)infoRsp.Value;
            }

            return isFdt;
        }

        /// <summary>
        /// Determine from Linker if HCI is in Online mode.
        /// </summary>
        /// <returns>true if online mode.</returns>
        public Boolean IsOnline()
        {
            Boolean isOnline = false;
            GetInfoRqst infoRqstoIsOnline =
                new GetInfoRqst(panelId)
                {
                    InfoId = GetInfoRqst.InfoType.IsOnline.ToString()
                };

            UiResponseMessage[] responseMsg = SendRequestsSync(infoRqstoIsOnline);
            // Same rule as IsPS3FDT: a null response yields false, and the first response's Value
            // must unbox to bool.
            if (responseMsg != null)
            {
                var infoRsp = (GetInfoRsp)responseMsg[0];
                isOnline = (bool)infoRsp.Value;
            }

            return isOnline;
        }


        /// <summary>
        /// Left empty because both queries above are synchronous and there are no asynchronous
        /// replies to process.
        /// </summary>
        protected override void NotifyAsyncRequestFinish(UiResponseMessage[] responseMessages)
        {
        }

    }
}
