using System;
using System.Runtime.Remoting.Lifetime;
using ArchitectureLayer.Messages;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;
using GUIManager.Manager;

namespace GUIManager.UIMessenger
{
    public partial class BusinessUIMessaging : IAKUIMessaging
    {
        #region private attribut
        
        private delegate UiResponseMessage[] TreatUiRequestMessageDelegate(UiRequestMessage[] param); 
        private readonly GuiMessageExecutor uiMessagesExecutor;
        private readonly IGUIManager guiManager;
       

        #endregion

        #region ctor

        public BusinessUIMessaging(IGUIManager theguiManager)
        {
            if(theguiManager == null)
            {
                throw new ArgumentNullException("theguiManager");
            }
            this.guiManager = theguiManager;
            this.guiManager.DtmEventOccured += NotifyDtmEventOccured;
            this.uiMessagesExecutor = new GuiMessageExecutor();

        }

        #endregion

        #region dtor

        ~BusinessUIMessaging ()
        {
          
            this.guiManager.DtmEventOccured -= NotifyDtmEventOccured;
        }

        #endregion

        #region IAKUIMessaging Members

        public IAsyncResult BeginSendMessages(UiRequestMessage[] requests, Delegate callback, object asyncState)
        {
            TreatUiRequestMessageDelegate delegateDispatchMessages = TreatUiRequestMessages;
            return uiMessagesExecutor.ExecuteAsync(delegateDispatchMessages, callback as AsyncCallback, asyncState, new object[] { requests });
        }

        public void CancelSendMessages(IAsyncResult asyncResult)
        {
            uiMessagesExecutor.CancelExecute(asyncResult);
        }

        public UiResponseMessage[] EndSendMessages(IAsyncResult asyncResult)
        {
            return (UiResponseMessage[])uiMessagesExecutor.EndExecute(asyncResult);
        }

        public event KernelInterfaces.Techno.DtmEventOccuredEventHandler DtmSpecificEventOccured;

        public void NotifyDtmEventOccured(UiEventMessage[] eventMessages)
        {
            if (DtmSpecificEventOccured != null)
            {
                DtmSpecificEventOccured(eventMessages);
            }
        }

        public void Stop()
        {
            uiMessagesExecutor.Stop();
        }
        #region Miscellaneous
        public UiResponseMessage[] SendMessages(UiRequestMessage[] requests)
        {
            TreatUiRequestMessageDelegate delegateTreatMessages = TreatUiRequestMessages;
            return uiMessagesExecutor.Execute((Delegate)delegateTreatMessages, new object[] { requests }) as UiResponseMessage[];
        }
        #endregion


        #endregion
    }
}
