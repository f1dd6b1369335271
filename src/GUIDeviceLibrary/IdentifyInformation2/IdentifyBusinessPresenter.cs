using System;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;

namespace GUIDeviceLibrary.IdentifyInformation2
{
    public class IdentifyBusinessPresenter : FunctionalBusinessPresenter
    {
        private const string deviceBitmapAttributePath =
            "#SystemDeviceModule#SystemDeviceModule" +
                ".CD.ExtraData.ParameterModel|MDL#LocalizableDatas|CFG#DeviceView.TabsPanel.TopologyPanel|ATB#topologyTabPage.DeviceLogo.bitmapPath";

        private const string productRangeBitmapAttributePath =
            "#SystemDeviceModule#SystemDeviceModule" +
            ".CD.ExtraData.ParameterModel|MDL#LocalizableDatas|CFG#DeviceView.TabsPanel.TopologyPanel|ATB#topologyTabPage.ProductRange.bitmapPath";

        private const string productRangeAttributePath =
            "#SystemDeviceModule#SystemDeviceModule" +
            ".CD.ExtraData.ParameterModel|MDL#LocalizableDatas|CFG#DeviceView.TabsPanel.TopologyPanel|ATB#topologyTabPage.ProductRange.name";

        /// <summary>
        /// Initialize the Presenter
        /// </summary>
        /// <param name="id">identifiant of the panel</param>
        override public bool InitializePresenter(string id)
        {
            panelId = id;
            LinkIdentifyInterface(true);

            return true;
        }

        /// <summary>
        /// Releases the current presenter.
        /// </summary>
        /// <remarks>
        /// Returns True if the previous panel is disposed succefully.
        /// </remarks>
        override public bool ReleasePresenter()
        {
            LinkIdentifyInterface(false);
            return true;
        }

        /// <summary>
        /// this function is for treating UIRequestMessage
        /// </summary>
        /// <param name="request">  the UI request</param>
        /// <returns> request result </returns>
        override public UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            UiResponseMessage response = null;
            if (request.GetType() == typeof(GetInfoRqst))
            {
                string infoId = ((GetInfoRqst) request).InfoId;
                response = GetInfoIdValue(infoId);
            }

            return response;
        }

        /// <summary>
        /// this function shows if param values changed, then sends the event to the hmi
        /// </summary>
        /// <param name="objectId">parameter ID</param>
        /// <param name="newValue">parameter value</param>
        override public void NotificationLinkedDataHasChanged(object objectId, object newValue)
        {
            if (objectId is string)
            {
                var id = objectId as string;
                switch (id)
                {
                    case "DeviceBitmap":
                        SendInfoToHMI(id, kernel.GetFullAbsoluteBinPath(newValue.ToString()));
                        break;

                    case "Product_Range_Bitmap":
                        SendInfoToHMI(id, kernel.GetFullAbsoluteBinPath(newValue.ToString()));
                        break;

                    case "Product_Range_Name":
                        SendInfoToHMI(id, newValue);
                        break;
                }
            }
        }

        /// <summary>
        ///  this function gets parameter's value
        /// </summary>
        /// <param name="infoId">parameter ID</param>
        /// <returns>parameter value</returns>
        private UiResponseMessage GetInfoIdValue(string infoId)
        {
            return new GetInfoRsp(panelId) {InfoId = infoId};
        }

        /// <summary>
        /// Registers or unregisters the links for DeviceBitmap, Product_Range_Bitmap and Product_Range_Name
        /// </summary>
        /// <param name="linkState"> true to register the links, false to unregister them </param>
        private void LinkIdentifyInterface(bool linkState)
        {
            if (linkState)
            {
                Linker.RegisterLink("DeviceBitmap", kernel.DomainId + deviceBitmapAttributePath);
                Linker.RegisterLink("Product_Range_Bitmap", kernel.DomainId + productRangeBitmapAttributePath);
                Linker.RegisterLink("Product_Range_Name", kernel.DomainId + productRangeAttributePath);
            }
            else
            {
                Linker.UnRegisterLink("DeviceBitmap");
                Linker.UnRegisterLink("Product_Range_Bitmap");
                Linker.UnRegisterLink("Product_Range_Name");
            }
        }

        /// <summary>
        /// sends event to hmi
        /// </summary>
        /// <param name="controlId"> element's ID</param>
        /// <param name="newValue">  element's value</param>
        private void SendInfoToHMI(string controlId, Object newValue)
        {
            var eventInfo = new EventInfo(panelId) {InfoId = controlId, Value = newValue};
            UiEventMessage[] messageArray = {eventInfo};

            NotifyHMIEventOccured(messageArray);
        }
    }
}
