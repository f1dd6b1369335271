using System;
using System.Collections.Generic;
using ArchitectureLayer.Architecture;
using GUILibraryInterfaces.Architecture;
using Linker;
using UIMessagesLibrary.UISpecificMessages;
using KernelInterfaces;
using KernelInterfaces.Techno;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.Common.PropertyModel;

namespace GUILibraryInterfaces.UIPresenter
{
    /// <summary>
    /// This class is the base class for all type of UI presenter <br/>
    /// It has the common line that all presenter needs to implement
    /// 
    /// </summary>

    public abstract class BusinessPresenter : ILinkerOwner, IBusinessPresenter, IWidgetPresenter
    {
        private readonly Dictionary<string, PropertyModel> propertiesList = new Dictionary<string, PropertyModel>();
        private ILinker linker;
        protected IKernel kernel;
        protected string panelId;

        #region Methods

        /// <summary>
        /// This method is the main method of a presenter to function <br/>
        /// All requests from the outside are treated here
        /// </summary>
        /// <param name="request">The received request that needs to be treated</param>
        public abstract UiResponseMessage TreatCurrentRequest(UiRequestMessage request);

        /// <summary>
        /// Method called with received messages that didn't involve Response associated to the message on the Presenter end
        /// </summary>
        /// <param name="eventMessage"></param>
        public event DtmEventOccuredEventHandler BusinessEventOccured;
        public event DtmEventOccuredSynchroEventHandler SynchroBusinessEventOccured;

        public bool NotifyHMIEventOccured(params UiEventMessage[] eventMessages)
        {
            var result = true;
            try
            {
                if (BusinessEventOccured != null)
                    BusinessEventOccured(eventMessages);
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        public bool NotifyHMIEventOccured(UiEventMessage[] eventMessages, bool asynchronousCall)
        {
            var result = true;
            try
            {
                if (SynchroBusinessEventOccured != null)
                    SynchroBusinessEventOccured(eventMessages, asynchronousCall);
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// method to init the kernel attribute and init a linker
        /// </summary>
        /// <param name="kernel"></param>
        public virtual void SetKernel(IKernel kernel)
        {
            Linker = new Linker.Linker(this, kernel);
            this.kernel = kernel;
        }

        /// <summary>
        /// Return the properties list that change the GUI rendering
        /// </summary>
        /// <returns></returns>
        public virtual Dictionary<string, object> GetFunctionnalProperties()
        {
            return null;
        }

        public virtual void ApplyProperty(string panelId, string propertyName, object propertyValue)
        {
            SetPropertyValue(panelId, propertyName, propertyValue);
        }

        public virtual void SetPropertyValue(string panelId, string propertyName, object propertyValue)
        {
            var hmiMessage = new NotificationLinkedPropertyChanged(panelId) { PropertyName = propertyName, PropertyValue = propertyValue };
            UiEventMessage[] eventList = {hmiMessage};
            NotifyHMIEventOccured(eventList);
        }

        public virtual object GetPropertyValue(string propertyName)
        {
            return null;
        }

        public Dictionary<string, PropertyModel> GetAttributesPropertiesList()
        {
            return propertiesList;
        }

        /// <summary>
        /// Return True if the property is supported by the presenter
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public virtual bool IsPropertySupported(string propertyName)
        {
            return false;
        }

        /// <summary>
        /// Register new properties by external ( read by the ProcessService or other ... )
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue"></param>
        /// <returns>True if the update is complete</returns>

        public virtual bool UpdatePropertyValue(string propertyName, object propertyValue)
        {
            return false;
        }

        /// <summary>
        /// Return the list of Properties Values as a dictionnary
        /// </summary>
        /// <returns></returns>
        public virtual Dictionary<string, object> GetPropertiesValues()
        {
            return null;
        }

        public virtual void Unload()
        {
            if (Linker != null)
                Linker.Unload();

            propertiesList.Clear();
            Linker = null;
        }

        protected ILinker Linker
        {
            get { return linker; }
            set { linker = value; }
        }

        public abstract bool InitializePresenter(string id);

        public abstract bool ReleasePresenter();

        public virtual void NotificationLinkedDataHasChanged(Object objectId, Object newValue)
        {
        }
    }
}
