using System.Collections.Generic;
using ArchitectureLayer.Architecture;
using KernelInterfaces.Techno;
using Linker;

namespace GUILibraryInterfaces.UIPresenter
{
    /// <summary>
    /// DTM Presenter interface
    /// </summary>
    public interface IBusinessPresenter : ILinkerOwner, IWidgetPresenter
    {

        /// <summary>
        /// The method allows to treat the current ui request message
        /// </summary>
        /// <param name="request">UiRequestMessage</param>
        /// <returns> a UiResponseMessage</returns>
        UiResponseMessage TreatCurrentRequest(UiRequestMessage request);
       
        /// <summary>
        /// The method allows to initialize or re-initialize the instance
        /// for a new context of offers
        /// </summary>
        /// <param name="id">the id</param>
        /// <returns> boolean status</returns>
        bool InitializePresenter(string id);

        /// <summary>
        /// The method allows to release the instance 
        /// </summary>
        /// <returns> boolean status</returns>
        bool ReleasePresenter();


        #region EventManager
        /// <summary>
        /// The method allows to notify the current presenter that an hmi event occured
        /// </summary>
        /// <param name="eventMessages">EventMessage</param>
        /// <returns>boolean</returns>
        bool NotifyHMIEventOccured(UiEventMessage[] eventMessages);


        /// <summary>
        /// The method allows to notify the current presenter that an hmi event occured
        /// </summary>
        /// <param name="eventMessages">EventMessage</param>
        /// <param name="asynchronousCall"></param>
        /// <returns>boolean</returns>
        bool NotifyHMIEventOccured(UiEventMessage[] eventMessages, bool asynchronousCall);

        /// <summary>
        /// The event that indicates that a message concerning a serialized entity (i.e. an entity
        /// that could be sent to a connected presenter) has occured
        /// </summary>
        event DtmEventOccuredEventHandler BusinessEventOccured;

        /// <summary>
        /// The event that notifies that a message concerning a serialized entity (i.e. an entity
        /// that cans be sent to a connected presenter) has occured synchroniously
        /// </summary>
        event DtmEventOccuredSynchroEventHandler SynchroBusinessEventOccured;
        #endregion

        /// <summary>
        /// The methode allows to set a property without using the Link System
        /// </summary>
        /// <param name="panelId"></param>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue"></param>
        void ApplyProperty(string panelId, string propertyName, object propertyValue);

        #region IKernel
        /// <summary>
        /// Inject the ui kernel
        /// </summary>
        /// <param name="kernel"></param>
        void SetKernel(IKernel kernel);
        #endregion


        /// <summary>
        /// PersistentState
        /// </summary>
        /// <returns></returns>
        Dictionary<string, object> GetFunctionnalProperties();
    }


}
