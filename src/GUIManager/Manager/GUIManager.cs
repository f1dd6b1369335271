/*
 * Answers the UI's panel request messages by finding each panel by id in panelsCollection and
 * acting on its PanelData or presenter, and runs widget actions through the kernel's services
 * manager. RegisterView resolves a view id, passes the panel data to the brick's
 * LoadPresenter_Internal and describes the panel. InitilaizeBusinessPresenter then initializes
 * that panel's presenter and links its properties, and UnRegisterView releases the panel data. An
 * asynchronous action is started with an AsynchronousActionOwner that calls
 * NotifyActionAsyncLauncheEnd back; that method runs the follow-up synchronous service and raises
 * DtmEventOccured. SetShowHelp and GetShowHelpData share the help-display flag.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ArchitectureLayer.HMI;
using DependenciesEngine;
using ParametersManager.Architecture;
using System.Windows.Forms;
using UIMessagesLibrary;
using UIMessagesLibrary.UISpecificMessages;
using GUIManager.Architecture;
using GUIManager.Informations;
using GUIManager.Common;
using ArchitectureLayer.Services;
using GUILibraryInterfaces.Common;
using System.Xml;
using Tools;
using Tools.Extensions;
using KernelInterfaces.Techno;
using GUILibraryInterfaces.UIPresenter;

namespace GUIManager.Manager
{
    public class GUIManager : IGUIManager, IServiceOwner, IGUIEventManager
    {
        private readonly GUIManagerBrick guiManagerBrick;
        /// <summary>
        /// Taken from the brick's kernel once, at construction; every service check and run in this
        /// class goes through it.
        /// </summary>
        private readonly IServicesManager serviceManager;
        /// <summary>
        /// Panel data keyed by panel id; almost every request handler looks its panel up here, and
        /// most of them use the result without a null check.
        /// </summary>
        private readonly DictionnaryPanels panelsCollection;
        /// <summary>
        /// Written only by SetShowHelp and read only by GetShowHelpData; false until first set.
        /// </summary>
        private bool _ShowDtmContextHelp;

        /// <summary>
        /// guiManagerBrick and its Kernel must be non-null, since both are dereferenced here to
        /// reach the services manager.
        /// </summary>
        public GUIManager(GUIManagerBrick guiManagerBrick)
        {
            this.guiManagerBrick = guiManagerBrick;
            serviceManager = guiManagerBrick.Kernel.ServicesManager;
            panelsCollection = new DictionnaryPanels();

        }

        /// <summary>
        /// Returns the live collection rather than a copy, so panels a caller adds or removes are
        /// seen by every handler here.
        /// </summary>
        public DictionnaryPanels GetPanelsCollection()
        {
            return panelsCollection;
        }

        /// <summary>
        /// Splits request.ServiceId into a service id and '#'-separated arguments and runs it only
        /// if it is registered as synchronous. Otherwise SyncResult stays null. The response always
        /// carries the parsed id, which may be null or empty.
        /// </summary>
        public UiResponseMessage ExecuteSyncWidgetAction(ExecuteSyncActionRqst request)
        {
            object[] result = null;
            ServiceInfo answerInfo = ParseActionProperty(request.ServiceId);

            // A null, empty or unregistered id skips execution instead of throwing.
            if (!string.IsNullOrEmpty(answerInfo.serviceId) && serviceManager.SynchronousServiceRegistered(answerInfo.serviceId))
            {
                result = serviceManager.ExecuteInternalService(answerInfo.serviceId, answerInfo.arguments);
            }

            return new ExecuteSyncActionRsp("NotUse") { SynchronousServiceId = answerInfo.serviceId, SyncResult = result };
        }

        /// <summary>
        /// Wraps both service ids in an ASYNCHRONE ActionProperty and an AsynchronousActionOwner
        /// whose completion callback is NotifyActionAsyncLauncheEnd. The service id and arguments
        /// to start are read back from the owner's Asynchronous member.
        /// </summary>
        public UiResponseMessage ExecuteAsyncWidgetAction(OnExecuteAsyncActionRqst request)
        {
            // Initialisation
            ActionProperty actionProperty = new ActionProperty();
            actionProperty.ActionType = ActionType.ASYNCHRONE;
            actionProperty.AsynchronousServiceId = request.AsynchronousServiceId;
            actionProperty.SynchronousServiceId = request.SynchronousServiceId;

            OnExecuteAsyncActionRsp result = new OnExecuteAsyncActionRsp("NotUse");
            // ActionId is whatever ActionProperty.ToString yields for this action.
            result.ActionId = actionProperty.ToString();
            // Success stays false when the id is empty, or registered neither as asynchronous nor
            // as graphical.
            result.Success = false;
            AsynchronousActionOwner aSyncActionOwner = new AsynchronousActionOwner(actionProperty, request.EventName,  new NotifyAsynchronousIsFinished(this.NotifyActionAsyncLauncheEnd));
            if (!string.IsNullOrEmpty(aSyncActionOwner.Asynchronous.serviceId))
            {
                // Asynchronous registration is checked first, so an id registered both ways is
                // started, never executed as graphical.
                if (serviceManager.AsynchronousServiceRegistered(aSyncActionOwner.Asynchronous.serviceId))
                {
                    serviceManager.Start(aSyncActionOwner.Asynchronous.serviceId, aSyncActionOwner, aSyncActionOwner.Asynchronous.arguments);
                    result.Success = true;
                }
                else if (serviceManager.GraphicalServiceRegistered(aSyncActionOwner.Asynchronous.serviceId))
                {
                    // A graphical service runs through the overload that also receives the owner,
                    // along with the parsed arguments.
                    serviceManager.ExecuteInternalService(aSyncActionOwner.Asynchronous.serviceId, aSyncActionOwner, aSyncActionOwner.Asynchronous.arguments);
                    result.Success = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Completion callback of each AsynchronousActionOwner. It runs the synchronous follow-up
        /// service if that is registered, then raises DtmEventOccured on the calling thread with a
        /// single OnAsyncActionEvent carrying the trigger, both service ids and both results.
        /// </summary>
        public void NotifyActionAsyncLauncheEnd(AsynchronousActionOwner aSyncOwner, object[] asyncResult)
        {
            // An empty array, not null, is sent as SyncResult when there is no registered
            // follow-up service.
            object[] syncResult = new object[0];
            if (!string.IsNullOrEmpty(aSyncOwner.Synchronous.serviceId) &&
                serviceManager.SynchronousServiceRegistered(aSyncOwner.Synchronous.serviceId))
            {
                syncResult = serviceManager.ExecuteInternalService(aSyncOwner.Synchronous.serviceId, aSyncOwner.Synchronous.arguments);
            }
            OnAsyncActionEvent eventToSend = new OnAsyncActionEvent("NotUse");
            eventToSend.EventTrigger          = aSyncOwner.EventTrigger;
            eventToSend.AsynchronousServiceId = aSyncOwner.Action.AsynchronousServiceId;
            eventToSend.SynchronousServiceId  = aSyncOwner.Action.SynchronousServiceId;
            eventToSend.AsyncResult = asyncResult;
            eventToSend.SyncResult = syncResult;

            // Needs at least one subscriber on DtmEventOccured, because the event is invoked
            // without a null check.
            DtmEventOccured(new UiEventMessage[] { eventToSend });
        }

        /// <summary>
        /// Takes the text before the first '#' as the service id and the remaining text, split on
        /// '#', as the arguments. Examples: "Svc#a#b" gives "Svc" and ["a","b"]; "Svc" gives "Svc"
        /// and [""]; "#a" gives "" and null arguments; null gives null for both.
        /// </summary>
        public static ServiceInfo ParseActionProperty(String serviceAndArgs)
        {
            ServiceInfo result = new ServiceInfo();
            result.serviceId = null;
            result.arguments = null;

            if (serviceAndArgs != null)
            {
                string[] serviceParsed = serviceAndArgs.Split(new char[] { '#' });
                if (serviceParsed.Length >= 1)
                {
                    result.serviceId = serviceParsed[0];
                    if (!string.IsNullOrEmpty(result.serviceId))
                    {
                        string sBeginning;
                        if (serviceParsed.Length == 1)
                        {
                            sBeginning = serviceParsed[0];
                        }
                        else
                        {
                            // With arguments present the separator is removed too, so "Svc#a#b"
                            // leaves "a#b" to split.
                            sBeginning = serviceParsed[0] + "#";
                        }
                        string argsOnly = serviceAndArgs.Replace(sBeginning, "");
                        result.arguments = argsOnly.Split(new char[] { '#' });
                    }

                }
            }
            return result;
        }

        /// <summary>
        /// Expects a registered panel whose presenter is already loaded. It calls
        /// SubscribePresenter before InitializePresenter, then sets the owner module as a
        /// functional property and links every listed property name. Success reflects only
        /// InitializePresenter, and the later steps run even when it fails.
        /// </summary>
        public UiResponseMessage InitilaizeBusinessPresenter(InitializePresenterRqst request)
        {
            PanelData panelData = panelsCollection.GetPanelData(request.PanelId);

            IBusinessPresenter presenter = panelData.Presenter;

            panelData.SubscribePresenter();
            bool initResult = presenter.InitializePresenter(panelData.Id);

            // Continue initialization
            panelData.SetFunctionnalProperty(new FunctionalProperty("UI_OWNER_ID_NAME_PROPERTY", panelData.OwnerUIModule, false));
            foreach (string propertyName in request.listPSPropertiesAttribute)
            {
                // The same name is passed for both sides of the link.
                panelData.CreateWidgetPropertyLink(propertyName, propertyName);
            }
            return new InitializePresenterRsp(request.PanelId) { Success = initResult };
            
            
        }
        /// <summary>
        /// An unknown panel id, or a panel without a presenter, counts as a successful release.
        /// </summary>
        public UiResponseMessage ReleaseBusinessPresenter(ReleasePresenterRqst request)
        {
            bool retVal = true;
            IBusinessPresenter presenter = RetreivePresenter(request.PanelId);
            if (presenter != null)
            {
                retVal = presenter.ReleasePresenter();
            }

            return new ReleasePresenterRsp(request.PanelId) { success = retVal };
        }

        /// <summary>
        /// The panel id must resolve to a presenter: RetreivePresenter gives null otherwise, and
        /// the call on it throws.
        /// </summary>
        public UiResponseMessage SendRequestsToBusinessPresenter(UiRequestMessage request)
        {
            return RetreivePresenter(request.PanelId).TreatCurrentRequest(request);
        }

        /// <summary>
        /// Null when the id is not in the collection or its panel data holds no presenter.
        /// </summary>
        private IBusinessPresenter RetreivePresenter(string panelId)
        {
            IBusinessPresenter presenter = null;

            PanelData specifiedPanelData = panelsCollection.GetPanelData(panelId);
            if (specifiedPanelData != null)
            {
                presenter = specifiedPanelData.Presenter;
            }
            return presenter;
        }

        #region IServiceOwner Members

        public event DtmEventOccuredEventHandler DtmEventOccured;

        /// <summary>
        /// Raises the event through BeginInvoke, so handlers run on a thread-pool thread and the
        /// caller does not wait; a null array raises nothing.
        /// </summary>
        public void OnBusinessEventOccured(UiEventMessage[] eventMessages)
        {
            if (eventMessages != null)
            {
                DtmEventOccured.BeginInvoke(eventMessages, null, null);
            }
        }

        /// <summary>
        /// With asynchronousCall true this behaves like the overload above; with false the handlers
        /// run on the caller's thread before this returns.
        /// </summary>
        public void OnBusinessEventOccured(UiEventMessage[] eventMessages, Boolean asynchronousCall)
        {
            if (eventMessages != null)
            {
                if (asynchronousCall == true)
                {
                    DtmEventOccured.BeginInvoke(eventMessages, null, null);
                }
                else
                {
                    DtmEventOccured(eventMessages);
                }
            }
        }

        /// <summary>
        /// Returns null when no panel data matches the resolved id. Otherwise it loads the
        /// presenter through the brick, then copies the panel's assembly, type, owner, flags,
        /// configuration and state into the response, together with the kernel's binary path and
        /// domain id.
        /// </summary>
        public UiResponseMessage RegisterView(RegisterViewRqst registerViewRqst)
        {
            string viewIdToRegister = null;

            // A FunctionId of -1 means none is given; any other value takes precedence over
            // PanelId.
            if (registerViewRqst.FunctionId != -1)
            {
                // obtain the screen id from the function id
                viewIdToRegister = RetrieveViewId(registerViewRqst.FunctionId);
            }
            else if (!string.IsNullOrEmpty(registerViewRqst.PanelId))
            {
                viewIdToRegister = registerViewRqst.PanelId;
            }

            RegisterViewRsp ret = null;

            PanelData panelData = panelsCollection.GetPanelData(viewIdToRegister);
            
            if (panelData != null)
            {
                ret = new RegisterViewRsp(viewIdToRegister);
                // The presenter is loaded before the response is filled in.
                guiManagerBrick.LoadPresenter_Internal(panelData);

                ret.BinaryPath = guiManagerBrick.Kernel.GetFullAbsoluteBinPath("");
                ret.AssemblyPath = panelData.Assembly;
                ret.PanelFullNameType = panelData.FullTypeName;
                ret.OwnerUIModule = panelData.OwnerUIModule;
                ret.ViewId = viewIdToRegister;
                ret.IsMultiProcPanel = panelData.MultiProcSupported;
                ret.IsDialogBox = panelData.IsDialogBox;

                ret.DomainId = guiManagerBrick.Kernel.DomainId;
                ret.Configuration = panelData.Configuration;
                
                ret.IsEnabled         = panelData.IsEnabled;
                ret.Visible           = panelData.Visible;
                ret.AllowModification = panelData.AllowModification;
            }

            return ret;
        }

        /// <summary>
        /// Releases the panel data when the id is known; an unknown id still gets a success
        /// response. Any exception is rethrown wrapped as "Release Screen failed", with the
        /// original exception as its inner exception.
        /// </summary>
        public UiResponseMessage UnRegisterView(UnRegisterViewRqst unRegisterViewRqst)
        {
            UnRegisterViewRsp ret = null;

            try
            {
                PanelData panelData = panelsCollection.GetPanelData(unRegisterViewRqst.PanelId);

                if (panelData != null)
                {
                    panelData.Release();
                }

                ret = new UnRegisterViewRsp(unRegisterViewRqst.PanelId, true);
            }
            catch (Exception e)
            {
                throw new Exception("Release Screen failed", e);
            }

            return ret;
        }

        /// <summary>
        /// Retrieves the view id with the function id given.
        /// </summary>
        /// <param name="functionId"></param>
        /// <returns></returns>
        private string RetrieveViewId(int functionId)
        {
            // Stays empty when the service returns no result or a null string.
            var viewIdToRegister = string.Empty;
            StringBuilder getRequest = new StringBuilder();
            
            // Builds a GetServiceIdArgs element whose functionId attribute is the request sent to
            // the GetServiceId internal service.
            System.Xml.XmlWriter xmlWriter = Tools.Xml.Writing.CreateXmlWriter(true, true, getRequest);
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("GetServiceIdArgs");
            xmlWriter.WriteAttributeString("functionId", functionId.ToString());
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            // Flushed and closed so the StringBuilder holds the complete document before ToString
            // is sent.
            xmlWriter.Flush();
            xmlWriter.Close();

            object[] args = serviceManager.ExecuteInternalService("GetServiceId", new object[]{ getRequest.ToString() });
            if (args != null  && args.Length > 0)
            {
                // Only the first result is used, and it must be a string or the cast throws
                // InvalidCastException.
                string viewServiceIdResponse = (string)args[0];
                if (viewServiceIdResponse != null)
                {
                    System.Xml.XmlReader xmlReader = Tools.Xml.Reading.CreateXmlReader(viewServiceIdResponse, true, true, true, new string[0]);
                    // Reads the serviceId attribute of the first GetServiceIdRet element; when
                    // that element or attribute is missing, GetAttribute returns null, so the
                    // result is null rather than empty.
                    xmlReader.ReadToFollowing("GetServiceIdRet");
                    viewIdToRegister = xmlReader.GetAttribute("serviceId");
                }
            }

            return viewIdToRegister;
        }
        public UiResponseMessage SetPSPropertyValue(SetPSPropertyRqst request)
        {
            // The panel id must be registered; the value is handed to WidgetPropertyChanged and
            // success is always reported.
            panelsCollection.GetPanelData(request.PanelId).WidgetPropertyChanged(request.PropertyName,request.PropertyValue);
            return new SetPSPropertyRsp(request.PanelId) { Success = true };
           
        }
        /// <summary>
        /// Copies the presenter's functional properties into a new dictionary and adds the kernel
        /// under "KERNEL" only if that key is absent, so a presenter's own KERNEL entry wins. A
        /// null presenter dictionary yields just the KERNEL entry.
        /// </summary>
        public UiResponseMessage GetFunctionnalProperties(GetListFunctionnalPropertiesRqst request)
        {
            Dictionary<string, object> funcProperties = panelsCollection.GetPanelData(request.PanelId).Presenter.GetFunctionnalProperties();
            GetListFunctionnalPropertiesRsp result = new GetListFunctionnalPropertiesRsp(request.PanelId);

            Dictionary<string, object> defUIKernelValue = new Dictionary<string,object>();
            if (funcProperties != null)
            {
                foreach (KeyValuePair<string, object> property in funcProperties)
                {
                    if (!defUIKernelValue.ContainsKey(property.Key))
                    {
                        defUIKernelValue.Add(property.Key, property.Value);
                    }
                }
            }
            if (!defUIKernelValue.ContainsKey("KERNEL"))
            {
                defUIKernelValue.Add("KERNEL", guiManagerBrick.Kernel);
            }
            result.FunctionalPropertiesDico = defUIKernelValue;

            return result;
        }

        public UiResponseMessage GetUserData(GetUserDataRqst request)
        {
            // The panel data's user data array is returned as it is, without copying.
            object[] userDatas = panelsCollection.GetPanelData(request.PanelId).UserData;
            return new GetUserDataRsp(request.PanelId) { UserData = userDatas };
        }

        /// <summary>
        /// Maps the brick's help data for the device to file path, navigator, context and MIME
        /// type, in that order. Returns null when the array is null, empty or starts with null.
        /// Once the first entry is present, the array must have at least four entries.
        /// </summary>
        public UiResponseMessage GetHelpData(UiRequestMessage request)
        {
            GetHelpDataRsp result = null;
            var deviceID = ((GetHelpDataRqst)request).DeviceID;
            var dataPathData = guiManagerBrick.GetHelpData(deviceID);

            if ((dataPathData != null) && (dataPathData.Length > 0) &&
                (dataPathData[0] != null))
            {
                result = new GetHelpDataRsp("")
                             {
                                 FilePath = ObjectX.ParseNaE(dataPathData[0]),
                                 HelpNavigator = ObjectX.ParseNaZ(dataPathData[1]),
                                 HelpContext = ObjectX.ParseNaE(dataPathData[2]),
                                 MimeType = ObjectX.ParseNaE(dataPathData[3])
                             };
            }

            return result;
        }

        public UiResponseMessage GetShowHelpData(UiRequestMessage request)
        {
            // Reports the flag last set through SetShowHelp.
            return new GetShowHelpRsp("")
                           {
                               ShowHelp = _ShowDtmContextHelp
                           };
        }

        public UiResponseMessage GetFromExtraDataPM(UiRequestMessage request)
        {
            // A null attribute value is sent back as an empty string.
            object _attributeVal = guiManagerBrick.GetFromExtraDataPM(((GetFromExtraDataPMRqst)request).AttributeFullPath);
            return new GetFromExtraDataPMRsp("")
            {
                AttributeValue = _attributeVal ?? ""
            };
        }

        public UiResponseMessage GetHelpContextByPanelId(UiRequestMessage request)
        {
            return new GetHelpContextByPanelIdRsp(request.PanelId) { HelpContext = guiManagerBrick.GetHelpContextByPanelId(request.PanelId) };
        }

        public UiResponseMessage SetDialogResult(SetDialogResultRqst request)
        {
            // A dialog box of a functional presenter (the identify dialog's) has no result to set, as GetDialogBoxResult reads none.
            (panelsCollection.GetPanelData(request.PanelId).Presenter as PSDialogBoxGenericPresenter)?.SetDialogResult(request.DialogResult);
            // Returned even when the panel's presenter is not a PSDialogBoxGenericPresenter and
            // nothing was set.
            return new SetDialogResultRsp(request.PanelId);
        }

        public void SetShowHelp(bool showDtmContextHelp)
        {
            _ShowDtmContextHelp = showDtmContextHelp;
        }

        #endregion

        /// <summary>
        /// Groups the dependencies engine and parameters manager ports into one value.
        /// </summary>
        public struct InitializationDatas
        {
            public IDependenciesEngine dependenciesEngine;

            public IParametersManagerPort parametersManager;
        }
    }
}
