/*
 * An abstract dialog-box presenter that holds a result array, user data and the kind of dataset
 * change. TreatCurrentRequest answers a fixed set of SetInfo and GetInfo ids itself and hands
 * every other request to the subclass's TreatCurrentExternalRequest. Validating and applying
 * modifications are delegated to the "ParametersManagerServices" synchronous service through the
 * kernel's services manager. SetUserData lays out the result array so that slot 0 is empty and the
 * user data follows it.
 */
using System;
using System.Collections.Generic;

using Linker;
using ParametersManager.Services;
using UIMessagesLibrary.UISpecificMessages;
using KernelInterfaces.Techno;

namespace GUILibraryInterfaces.UIPresenter
{
    public abstract class PSDialogBoxGenericPresenter : BusinessPresenter
    {
        #region Attributes

        /// <summary>
        /// Set by a "DataModified" SetInfo request, by UpdateModifiedDataType or by a subclass.
        /// When it equals EmptyDataSet, ValidateModification skips the service check.
        /// </summary>
        private TypeOfDatasetChange _typeOfDataChanged;
        /// <summary>
        /// Exposed through Result. It is replaced wholesale by a "DialogResult" SetInfo,
        /// SetUserData or SetDialogResult, whichever runs last.
        /// </summary>
        private object[] resultTab;
        private object[] userData;

        private readonly Dictionary<string, object> functionalProperties = new Dictionary<string, object>();

        #endregion
        protected TypeOfDatasetChange TypeOfDataChanged
        {
            get { return _typeOfDataChanged; }
            set { _typeOfDataChanged = value; }
        }
        #region Methods

        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            UiResponseMessage myResponse = null;

            //manage specific message : to discover infos and properties very simpling from any pane
            if (request.GetType() == typeof (SetInfoRqst))
            {
                //discover SetInfo specific simple message
                SetInfoRqst mySetInfoRequest = request as SetInfoRqst;
                switch (mySetInfoRequest.InfoId)
                {
                    case "DialogResult":
                        var setInfoResponse1 = new SetInfoRsp(request.PanelId) { InfoId = mySetInfoRequest.InfoId };
                        // A Value that is not an object[] throws InvalidCastException, and a null
                        // Value stores null.
                        resultTab = (object[])mySetInfoRequest.Value;
                        setInfoResponse1.Success = true;
                        myResponse = setInfoResponse1;
                        break;
                    case "DataModified":
                        var setInfoResponse = new SetInfoRsp(request.PanelId) { InfoId = mySetInfoRequest.InfoId };
                        // Success is set only on the failure branch; otherwise it keeps the value
                        // the SetInfoRsp constructor gives it.
                        if (mySetInfoRequest.Value is TypeOfDatasetChange)
                            TypeOfDataChanged = (TypeOfDatasetChange)mySetInfoRequest.Value;
                        else
                            setInfoResponse.Success = false;
                        myResponse = setInfoResponse;
                        break;
                    case "UpdateModifiedDataType":
                        // No response is built for this id, so the method returns null.
                        UpdateModifiedDataType();
                        break;
                    default:
                        // Unknown message
                        myResponse = TreatCurrentExternalRequest(request);
                        break;
                }
            }
            else if (request.GetType() == typeof (GetInfoRqst))
            {
                GetInfoRqst myGetInfoRequest = request as GetInfoRqst;

                switch (myGetInfoRequest.InfoId)
                {
                    case "UserData":
                        // Returns the array passed to SetUserData, without the extra leading slot
                        // that resultTab has.
                        var getInfoResponse = new GetInfoRsp(request.PanelId)
                                                  {
                                                      InfoId = myGetInfoRequest.InfoId,  Value = userData
                                                  };
                        myResponse = getInfoResponse;
                       break;
                    case "ValidateModification":
                        var getInfoResponse2 = new GetInfoRsp(request.PanelId)
                        {
                            InfoId = myGetInfoRequest.InfoId,
                            Value = ValidateModification()
                        };
                        myResponse = getInfoResponse2;
                        break;
                    default:
                        // Unknown message
                        myResponse = TreatCurrentExternalRequest(request);
                        break;
                } 
            }
            else
                myResponse = TreatCurrentExternalRequest(request);
            return myResponse;
        }


        protected virtual void UpdateModifiedDataType()
        {
            TypeOfDataChanged = TypeOfDatasetChange.DataSetModified;
        }

        protected bool ValidateModification()
        {
            // Validation defaults to true. It is overridden only when the service exists and its
            // first result element is a bool.
            var canValidate = true;
                
            if (TypeOfDataChanged != TypeOfDatasetChange.EmptyDataSet)
            {
                string myPMServicesName = "ParametersManagerServices";
                if (kernel.ServicesManager.SynchronousServiceRegistered(myPMServicesName))
                {
                    // The test operation receives the current change type as its second parameter.
                    object[] param = { PMServicesType.TEST_APPLY, TypeOfDataChanged };
                    object[] res = kernel.ServicesManager.ExecuteInternalService(myPMServicesName, param);
                    if (res != null && res.Length > 0 && res[0] is bool)
                    {
                        canValidate = (bool)res[0];
                    }
                }
            }
            //test passed => can validate = true
            return canValidate;
        }
        

        /// <summary>
        /// Could be overload ...
        /// </summary>
        /// <returns>True if the modification is applied</returns>
        protected virtual bool ApplyModification()
        {
            // Returns false when the kernel, the services manager or the service is missing, or
            // when the service's first result is not a bool.
            var applyIsDone = false;

            if ((kernel != null) && (kernel.ServicesManager != null))
            {

                string myPMServicesName = "ParametersManagerServices";
                if (kernel.ServicesManager.SynchronousServiceRegistered(myPMServicesName))
                {
                    // Unlike the test call, apply passes only the operation code.
                    object[] param = {PMServicesType.APPLY};
                    object[] res = kernel.ServicesManager.ExecuteInternalService(myPMServicesName, param);
                    if (res != null && res.Length > 0 && res[0] is bool)
                    {
                        applyIsDone = (bool)res[0];
                    }
                }
            }
            return applyIsDone;
        }

        public override bool InitializePresenter(string id)
        {
            // Records the id that NotificationLinkedDataHasChanged later uses for its event.
            panelId = id;
            return true;
        }

        public override bool ReleasePresenter()
        {
            return true;
        }

        /// <summary>
        /// This method is the main method of a presenter to function <br/>
        /// All requests from the outside are treated here
        /// </summary>
        /// <param name="request">The received request that needs to be treated</param>
        public abstract UiResponseMessage TreatCurrentExternalRequest(UiRequestMessage request);

        public object[] Result
        {
            get { return resultTab; }
        }

        public virtual void SetUserData(params object[] userData)
        {
            this.userData = userData;
            // For example, userData {a, b} gives resultTab {null, a, b}, and calling it with no
            // arguments or with null gives {null}. With params, a call with no arguments passes an
            // empty array, while an explicit null passes null.
            if (userData == null || userData.Length == 0)
            {
                resultTab = new object[1];
            }
            else
            {
                resultTab = new object[userData.Length+1];
                // Copying starts at index 1, so index 0 stays null.
                userData.CopyTo(resultTab, 1);
            }
                
        }

        public override void SetPropertyValue(string panelId, string propertyName, object propertyValue)
        {
            // Unlike the generic presenter, this raises no event and ignores panelId; the indexer
            // adds or overwrites the entry.
            functionalProperties[propertyName] = propertyValue;
        }

        public override Dictionary<string, object> GetFunctionnalProperties()
        {
            return functionalProperties;
        }

        public override void NotificationLinkedDataHasChanged(object objectId, object newValue)
        {
            // A non-string objectId throws InvalidCastException at this cast.
            var hmiMessage = new NotificationLinkedPropertyChanged(panelId) { PropertyName = (String)objectId, PropertyValue = newValue };
            UiEventMessage[] eventList = { hmiMessage };
            NotifyHMIEventOccured(eventList);
        }

        public void SetDialogResult(object[] data)
        {
            // Replaces the whole array, discarding the layout that SetUserData built.
            resultTab = data;
        }
        #endregion
    }

    public class PSDialogBoxGenericDefaultPresenter : PSDialogBoxGenericPresenter
    {
        /// <summary>
        /// Returns null for every request that the base class does not handle itself.
        /// </summary>
        public override UiResponseMessage TreatCurrentExternalRequest(UiRequestMessage request)
        {
            return null;
        }
    }
}
