/*
 * Declares the contract between views and the GUI manager. Each request goes in as a message from
 * the UI messages library, and a UiResponseMessage comes back. Business events go out as
 * UiEventMessage arrays through DtmEventOccured. A separate interface receives business events,
 * and a delegate hands an asynchronous action's results back to its owner.
 */
using KernelInterfaces.Techno;
using System.Windows.Forms;
using ArchitectureLayer;
using ArchitectureLayer.Architecture;
using GUIManager.Services;
using GUIManager.Common;
using UIMessagesLibrary.UISpecificMessages;
using UIMessagesLibrary;
using GUIManager.Architecture;
using ParametersManager.Architecture;
using CommonDomain.HelpManager.Architecture;

namespace GUIManager.Manager
{
    /// <summary>
    /// Handlers receive a batch of event messages as one array.
    /// </summary>
    public delegate void DtmEventOccuredEventHandler(UiEventMessage[] eventMessages);

    public interface IGUIManager
    {
        event DtmEventOccuredEventHandler DtmEventOccured;

        UiResponseMessage RegisterView(RegisterViewRqst request);
        UiResponseMessage UnRegisterView(UnRegisterViewRqst request);
        UiResponseMessage InitilaizeBusinessPresenter(InitializePresenterRqst request);
        UiResponseMessage ReleaseBusinessPresenter(ReleasePresenterRqst request);
        UiResponseMessage SetPSPropertyValue(SetPSPropertyRqst request);
        UiResponseMessage ExecuteSyncWidgetAction(ExecuteSyncActionRqst request);
        UiResponseMessage ExecuteAsyncWidgetAction(OnExecuteAsyncActionRqst request);
        UiResponseMessage GetFunctionnalProperties(GetListFunctionnalPropertiesRqst request);
        UiResponseMessage GetUserData(GetUserDataRqst request);
        /// <summary>
        /// These four queries take the base UiRequestMessage rather than a dedicated request type.
        /// </summary>
        UiResponseMessage GetHelpData(UiRequestMessage request);
        UiResponseMessage GetShowHelpData(UiRequestMessage request);
        UiResponseMessage GetFromExtraDataPM(UiRequestMessage request);
        UiResponseMessage GetHelpContextByPanelId(UiRequestMessage request);
        UiResponseMessage SetDialogResult(SetDialogResultRqst request);
        UiResponseMessage SendRequestsToBusinessPresenter(UiRequestMessage request);
    }

    public interface IGUIEventManager
    {
        void OnBusinessEventOccured(UiEventMessage[] eventMessages);
        /// <summary>
        /// This overload's flag tells the receiver whether the events come from an asynchronous
        /// call.
        /// </summary>
        void OnBusinessEventOccured(UiEventMessage[] eventMessages, bool asynchronousCall);
    }

    /// <summary>
    /// This is a value type, so copying it copies the arguments array reference but not the array
    /// itself.
    /// </summary>
    public struct ServiceInfo
    {
        public string serviceId;
        public string[] arguments;
    }

    public delegate void NotifyAsynchronousIsFinished(AsynchronousActionOwner asynchronousActionOwner, object[] result);
}
