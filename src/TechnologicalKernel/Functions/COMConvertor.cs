/*
 * Sits between a user interface and the DTM's messaging and picks one of two paths when it is
 * built. If the DTM object also implements INoComUIMessaging, requests, responses and events pass
 * through that in-process interface unchanged. Otherwise each request is wrapped in a
 * UiComRequestMessage, and each COM response or event arrives as serialised bytes that are
 * deserialized here. Asynchronous completions are matched to the caller's callbacks by string ids
 * kept in one dictionary per path, and each entry is removed once its callback has run. The
 * constructor registers this instance as the DTM's callback receiver, and Dispose unregisters it.
 */
using System;

namespace TechnologicalKernel.Functions
{
	internal class COMConvertor : KernelInterfaces.Techno.IAKUIMessaging, IDTMUIMessaging.IDtmUICallbackMessaging, KernelInterfaces.Techno.INoComUIMessaging, KernelInterfaces.Techno.INoComUICallBackMessaging, IDisposable
	{
		#region Primitives

		readonly IDTMUIMessaging.IDtmUiMessaging dtm;
        /// <summary>
        /// Non-null only when the DTM object also implements INoComUIMessaging; each method tests
        /// it to choose between the in-process path and the COM path.
        /// </summary>
        readonly KernelInterfaces.Techno.INoComUIMessaging noComdtm = null;
		/// <summary>
		/// Callbacks for the COM path, keyed by the string async state sent with the request, which
		/// the DTM returns as AsyncResponseId.
		/// </summary>
		readonly System.Collections.Generic.Dictionary<string, Delegate> callBackDico;
        /// <summary>
        /// Callbacks for the in-process path, keyed and removed the same way as callBackDico.
        /// </summary>
        readonly System.Collections.Generic.Dictionary<string, Delegate> noCOMcallBackDico;

        #endregion

        /// <summary>
        /// False when the in-process interface was found and true otherwise; nothing in this class
        /// reads it.
        /// </summary>
        public bool IsMultiProc { get; set; }

		/// <summary>
		/// A new GUID in "D" format for each instance: 32 hex digits in hyphenated groups.
		/// </summary>
		public string Id { get; private set; }

		public COMConvertor(IDTMUIMessaging.IDtmUiMessaging dtm)
		{
			this.dtm = dtm;
			Id = Guid.NewGuid().ToString("D");

            if (dtm is KernelInterfaces.Techno.INoComUIMessaging)
            {
                noComdtm = dtm as KernelInterfaces.Techno.INoComUIMessaging;
                // The in-process callback interface is registered here, and the COM callback below
                // is registered as well, so events from either interface reach this instance.
                noComdtm.RegisterNoComUICallbackMessaging(this);
                IsMultiProc = false;
            }                            
            else
            {
                IsMultiProc = true;
            }

            dtm.RegisterUICallbackMessaging(this);
			callBackDico = new System.Collections.Generic.Dictionary<string, Delegate>();
            noCOMcallBackDico = new System.Collections.Generic.Dictionary<string, Delegate>();
        }

        #region INoComUIMessaging Members

        public void RegisterNoComUICallbackMessaging(KernelInterfaces.Techno.INoComUICallBackMessaging noComUICallBackMessaging)
        {
            // Registers this instance rather than the argument, so every callback still passes
            // through this convertor.
            noComdtm.RegisterNoComUICallbackMessaging(this);
        }

        public void UnregisterNoComUICallbackMessaging(KernelInterfaces.Techno.INoComUICallBackMessaging noComUICallBackMessaging)
        {
            noComdtm.UnregisterNoComUICallbackMessaging(this);
        }

        #endregion

        #region IDtmUiMessaging Members

        public IAsyncResult BeginSendMessages(KernelInterfaces.Techno.UiRequestMessage[] requests, Delegate callbackSendComplete, object asyncState)
        {
            // The in-process path is taken before any COM wrapping.
            if (noComdtm != null)
                return BeginSendNoComMessages(requests, callbackSendComplete, asyncState);
            bool callbackSendCompleteIsNeeded = false;
			IDTMUIMessaging.UiComRequestMessage[] msgs = new IDTMUIMessaging.UiComRequestMessage[requests.Length];
			if (callbackSendComplete != null)
			{
				callbackSendCompleteIsNeeded = true;
				// A callback needs a string key, so any non-string state is replaced by a new GUID
				// string, and that replacement is what the DTM receives and later returns.
				if (!(asyncState is string))
				{
					asyncState = Guid.NewGuid().ToString();
				}
				// If the key is already present, the first callback stays and the new one is not
				// stored.
				if (!callBackDico.ContainsKey((string)asyncState))
				{
					callBackDico.Add((string)asyncState, callbackSendComplete);
				}
			}

            for (ushort i = 0; i < requests.Length; i++)
            {
                msgs[i] = new IDTMUIMessaging.UiComRequestMessage(requests[i]);
            }

            // The flag tells the DTM whether to raise an asynchronous response for this call;
            // without a callback, no dictionary entry is made.
            return dtm.BeginSendMessages(msgs,
                                          null,
                                          callbackSendCompleteIsNeeded,
                                          asyncState); 
        }

        public void CancelSendMessages(IAsyncResult asyncResult)
        {
            throw new NotSupportedException();
        }

        public KernelInterfaces.Techno.UiResponseMessage[] EndSendMessages(IAsyncResult asyncResult)
        {
            if (noComdtm != null)
                return noComdtm.EndSendNoComMessages(asyncResult);
            IDTMUIMessaging.IUIComMessage[] comReps = null;
            // Each COM response carries serialised data that is cast to byte[] and deserialized
            // back into a UiResponseMessage.
            dtm.EndSendMessages(asyncResult, out comReps);
			KernelInterfaces.Techno.UiResponseMessage[] reps = new KernelInterfaces.Techno.UiResponseMessage[comReps.Length];
            for (ushort i = 0; i < reps.Length; i++)
            {
                object comMessageByte = comReps[i].GetSerialisedData();
                IDTMUIMessaging.UiComResponseMessage comResponse = new IDTMUIMessaging.UiComResponseMessage((byte[])comMessageByte);
                reps[i] = (KernelInterfaces.Techno.UiResponseMessage)comResponse.Deserialize();
            }

            return reps;
        }

        #endregion

        #region INoComUIMessaging Members

        public IAsyncResult BeginSendNoComMessages(KernelInterfaces.Techno.UiRequestMessage[] requests)
        {
            return noComdtm.BeginSendNoComMessages(requests);
        }
        /// <summary>
        /// This public overload only throws NotSupportedException; BeginSendMessages uses the
        /// private three-argument overload below instead.
        /// </summary>
        public IAsyncResult BeginSendNoComMessages(KernelInterfaces.Techno.UiRequestMessage[] requests, object progress, bool callbackSendCompleteIsNeeded , object asyncState)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Completes an in-process asynchronous send by calling the stored callback with the
        /// responses array as its single argument; an unknown id does nothing.
        /// </summary>
        public void DtmAsynchronousResponseOccured(KernelInterfaces.Techno.UIDtmNoCOMAsyncResponseEvent eventMessages)
        {
            var ev = eventMessages;

            var arguments = new object[] { ev.Responses };
            try
            {
                if (noCOMcallBackDico.ContainsKey(ev.AsyncResponseId))
                {
                    Delegate callbackSendComplete = noCOMcallBackDico[ev.AsyncResponseId];
                    if (callbackSendComplete != null)
                    {
                        callbackSendComplete.DynamicInvoke(arguments);
                        // The entry is removed only after the callback returns, so a throwing
                        // callback leaves it in the dictionary.
                        noCOMcallBackDico.Remove(ev.AsyncResponseId);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including one thrown by the callback, is wrapped in a new Exception
                // with the original as inner exception.
                throw new Exception("DtmAsynchronousResponseOccured.Execute failed", e);
            }

        }

        /// <summary>
        /// The in-process counterpart of the COM branch of BeginSendMessages, with the same key
        /// rules; requests are forwarded without wrapping.
        /// </summary>
        IAsyncResult BeginSendNoComMessages(KernelInterfaces.Techno.UiRequestMessage[] requests, Delegate callbackSendComplete, object asyncState)
        {
            bool callbackSendCompleteIsNeeded = false;
            if (callbackSendComplete != null)
            {
                callbackSendCompleteIsNeeded = true;
                if (!(asyncState is string))
                    asyncState = Guid.NewGuid().ToString();
                if (!noCOMcallBackDico.ContainsKey((string)asyncState))
                {
                    noCOMcallBackDico.Add((string)asyncState, callbackSendComplete);
                }
            }

            return noComdtm.BeginSendNoComMessages(requests,null,callbackSendCompleteIsNeeded,asyncState); 

        }

        public KernelInterfaces.Techno.UiResponseMessage[] EndSendNoComMessages(IAsyncResult asyncResult)
        {
            return noComdtm.EndSendNoComMessages(asyncResult);
        }

        #endregion

        #region IDTMUICallbackMessaging Members

        public event KernelInterfaces.Techno.DtmEventOccuredEventHandler DtmSpecificEventOccured;
        /// <summary>
        /// Deserializes each COM event in order and raises DtmSpecificEventOccured once with the
        /// whole array; with no subscriber the events are dropped.
        /// </summary>
        public void DtmEventOccured(IDTMUIMessaging.IUIComMessage[] eventComMessages)
        {
			KernelInterfaces.Techno.UiEventMessage[] ev = new KernelInterfaces.Techno.UiEventMessage[eventComMessages.Length];
            for (ushort i = 0; i < ev.Length; i++)
            {
                object comMessageByte = eventComMessages[i].GetSerialisedData();
                IDTMUIMessaging.UiComResponseMessage comEvent = new IDTMUIMessaging.UiComResponseMessage((byte[])comMessageByte);
                ev[i] = (KernelInterfaces.Techno.UiEventMessage)comEvent.Deserialize();
            }

            if (DtmSpecificEventOccured != null)
                DtmSpecificEventOccured(ev);
        }

        public void DtmAsynchronousResponseOccured(IDTMUIMessaging.IUIComMessage eventComMessages)
        {
            object comMessageByte = eventComMessages.GetSerialisedData();
            IDTMUIMessaging.UiComResponseMessage comEvent = new IDTMUIMessaging.UiComResponseMessage((byte[])comMessageByte);
			KernelInterfaces.Techno.UiEventMessage ev = (KernelInterfaces.Techno.UiEventMessage)comEvent.Deserialize();
            // The exact type is compared, so subclasses and all other event types are ignored.
            if (ev.GetType() == typeof(UIMessagesLibrary.UISpecificMessages.UIDtmAsyncResponseEvent))
            {
                UIMessagesLibrary.UISpecificMessages.UIDtmAsyncResponseEvent eventSpecific = ev as UIMessagesLibrary.UISpecificMessages.UIDtmAsyncResponseEvent;

                var arguments = new object[] { eventSpecific.Responses };
                try
                {
                    if (callBackDico.ContainsKey(eventSpecific.AsyncResponseId))
                    {
                        Delegate callbackSendComplete = callBackDico[eventSpecific.AsyncResponseId];
                        if (callbackSendComplete != null)
                        {
                            callbackSendComplete.DynamicInvoke(arguments);
                            callBackDico.Remove(eventSpecific.AsyncResponseId);
                        }
                    }
                }
                catch (Exception e)
                {
                    throw new Exception("DtmAsynchronousResponseOccured.Execute failed", e);
                }
            }

        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Unregisters from both interfaces that the constructor registered with.
            if (dtm != null)
                dtm.UnRegisterUICallbackMessaging(this);
            if (noComdtm != null)
                noComdtm.UnregisterNoComUICallbackMessaging(this);
        }

        #endregion

        #region INoComUICallBackMessaging Members

        public void DtmNoComEventOccured(KernelInterfaces.Techno.UiEventMessage[] eventMessages)
        {
            // A null array is not forwarded to subscribers.
            if (eventMessages != null && DtmSpecificEventOccured != null)
                DtmSpecificEventOccured(eventMessages);
        }

        #endregion

		/// <summary>
		/// A synchronous send. BeginSendMessages gets a null callback, so nothing is added to
		/// callBackDico, and EndSendMessages then collects the responses.
		/// </summary>
		public KernelInterfaces.Techno.UiResponseMessage[] SendMessages(KernelInterfaces.Techno.UiRequestMessage[] requests)
        {
            if (noComdtm != null)
                return SendNoComMessages(requests);
            IAsyncResult ar = BeginSendMessages(requests, null, null);
            return EndSendMessages(ar);
        }

		public KernelInterfaces.Techno.UiResponseMessage[] SendNoComMessages(KernelInterfaces.Techno.UiRequestMessage[] requests)
        {
            if (noComdtm != null)
                return noComdtm.SendNoComMessages(requests);
            // On the COM path this method returns null rather than sending.
            return null;
        }
    }
}
