/*
 * Declares three delegates for sending UI requests and the presenter interface that raises them as
 * events. An asynchronous request returns an IAsyncResult, which is then handed to the wait
 * handler to obtain the responses. The synchronous handler returns the responses directly. The
 * interface also covers initialization, release, properties, info values and help display.
 */
using System;
using System.Collections.Generic;
using GUILibraryInterfaces.Architecture;
using GUILibraryInterfaces.LinkerWidgetToPM;
using KernelInterfaces.Techno;

namespace GUILibraryInterfaces.UIPresenter
{
    /// <summary>
    /// Handler 
    /// </summary>
    public delegate IAsyncResult ISendUIRequestHandler(object sender, UiRequestMessage[] requests, Delegate callback);

    /// <summary>
    /// Takes an IAsyncResult, such as one returned by ISendUIRequestHandler, and yields the
    /// response array.
    /// </summary>
    public delegate UiResponseMessage[] IWaitUIResponseHandler(object sender, IAsyncResult asyncResult);

    /// <summary>
    /// Synchronous counterpart that returns responses without any IAsyncResult step.
    /// </summary>
    public delegate UiResponseMessage[] ISendSyncUIRequestHandler(object sender, UiRequestMessage[] requests);


    /// <summary>
    /// Interface to use for each widget.
    /// </summary>
    public interface IHMIPresenter
    {
        #region properties
        /// <summary>
        /// intializer method
        /// </summary>
        /// <param name="psPropertiesList"></param>
        /// <returns></returns>
        bool Initialize(Dictionary<WidgetProperty, string> psPropertiesList);
        /// <summary>
        /// destructor method 
        /// </summary>
        /// <returns></returns>
        bool Release();


        /// <summary>
        /// Takes the value as object, unlike the string values given to Initialize.
        /// </summary>
        bool SetPSProperty(string propertyName, object propertyValue);
        #endregion

        /// <summary>
        /// Carries the same UiEventMessage array type as DtmEventOccuredEventHandler.
        /// </summary>
        void SetMessagesFromExternal(UiEventMessage[] eventMessages);

        IHelpManager HelpManager
        {
            get;
            set;
        }

        /// <summary>
        /// If several handlers subscribe, invoking the event returns only the last handler's
        /// result.
        /// </summary>
        event ISendUIRequestHandler SendUIRequestHandler;
        event ISendSyncUIRequestHandler SendSyncUIRequestHandler;
        event IWaitUIResponseHandler WaitUIResponseHandler;

        /// <summary>
        /// Values are keyed by a string id and stored as object, so readers must cast them.
        /// </summary>
        void SetInfo(string infoId, object value);
        object GetInfo(string infoId);

        void ShowHelp(string context);
        bool ShowHelp2(string context);
        /// <summary>
        /// Besides the bool result, an extra int is returned through the out parameter.
        /// </summary>
        bool ShowHelp3(string context, out int result);
        string ExtractDisplayHelpParams(string TagValue);
    }
}
