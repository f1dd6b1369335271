namespace RENLAVO.SysDev.System
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Text;
    using global::System.Xml;
    using ArchitectureLayer.Architecture;
    using ArchitectureLayer.Architecture.Attributes;
    using ArchitectureLayer.Services;
    using RENLAVO.SysDev.Architecture;
    using Tools.Xml;
    using RENLAVO.SysDev.Properties;

    #region Services

    /// <summary>
    /// Service for Upload System
    /// </summary>
    [DefaultService(false)]
    class UploadService : InputService, IAsynchronousServiceLauncher
    {
        private readonly SystemDeviceBrick systemDevice;
        private const string CONNECT_ACTION = "ConnectToDevice";
        private const string CREATE_ONLINE_ACTION = "CreateProjectOnlineAction";
        private string invokeId;

        /// <summary>
        /// Initializes a new instance of the <see cref="UploadService"/> class.
        /// </summary>
        /// <param name="serviceOwner">The service owner.</param>
        public UploadService(SystemDeviceBrick serviceOwner)
            : base("Upload", serviceOwner)
        {
            systemDevice = serviceOwner;
        }

        /// <summary>
        /// Decodes invocation parameters
        /// </summary>
        /// <param name="parameters">encoded parameters</param>
        protected override object[] DecodeParameters(object[] parameters)
        {
            XmlReader reader = Tools.Xml.Reading.CreateXmlReader((string)parameters[0], true, true, true);
            Tools.Xml.Reading.ReadToMandatoryElement(reader, "UploadArgs");
            invokeId = reader.GetAttribute("invokeId");
            return new object[] { };
        }

        /// <summary>
        /// Executes the service
        /// </summary>
        /// <param name="parameters">decoded parameters</param>
        /// <returns>decoded result</returns>
        protected override object[] ExecuteService(object[] parameters)
        {
            bool retVal = false;
            //For Bug 960
            systemDevice.extraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Synchronized|ATB#value");
            systemDevice.ProtocolManager.SetTimeoutFlag(false);
            systemDevice.ExecuteAsynchronousDeviceService("UploadServiceAsync", this, invokeId);
            retVal = true;
            return new object[] { retVal };
        }

        /// <summary>
        /// Encodes service result
        /// </summary>
        /// <param name="parameters">decoded result</param>
        /// <returns>encoded result</returns>
        protected override object[] EncodeResult(object[] parameters)
        {
            bool retVal = (bool)parameters[0];

            StringBuilder builder = new StringBuilder();
            XmlWriter writer = Tools.Xml.Writing.CreateXmlWriter(true, true, builder);

            Tools.Xml.Writing.StartBuffer(writer, "UploadRet", null);
            writer.WriteAttributeString("started", retVal.ToString());
            Tools.Xml.Writing.CloseBuffer(writer);

            return new object[] { builder.ToString() };
        }

        /// <summary>
        /// Notifies the asynchronous service execution finished.
        /// </summary>
        /// <param name="serviceId">The service id.</param>
        /// <param name="owner">The owner.</param>
        /// <param name="result">The result.</param>
        public void NotifyAsynchronousServiceExecutionFinished(string serviceId, IServiceOwner owner, object[] result)
        {
        }
    }

    public class UploadServiceAsync : AsynchronousService, IAsynchronousServiceLauncher
    {
        public const string SERVICE_ID = "UploadServiceAsync";

        public const string DTM_MODE_PARAM_PATH = "MDL#Environment|CFG#ApplicativeStates|ATB#DtmMode";

        public const string EDITING_MODE_PARAM_PATH = "MDL#Environment|CFG#ApplicativeStates|ATB#IsEditing";

        /// <summary>
        /// The system device
        /// </summary>
        private readonly SystemDeviceBrick systemDevice;
        private ParametersManager.Valorizations.Attributes.IAttribute synchronizedAtt;
        private ParametersManager.Valorizations.Attributes.IAttribute dtmModeAttribute;
        private const string BLOKED_MODE = "BLOCKED_MODE";

        /// <summary>
        /// The upload invoke id
        /// </summary>
        private string uploadInvokeId;

        /// Evenement
        private global::System.Threading.ManualResetEvent topologyAppliedEvent;

        /// <summary>
        /// Envenement
        /// </summary>
        private global::System.Threading.ManualResetEvent synchroStateChangedEvent;

        /// <summary>
        /// The synchronized param path
        /// </summary>
        private const string SYNCHRONIZED_PARAM_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Synchronized|ATB#value";

        /// <summary>
        /// Initializes a new instance of the <see cref="UploadServiceAsync"/> class.
        /// </summary>
        /// <param name="serviceOwner">The service owner.</param>
        public UploadServiceAsync(SystemDeviceBrick serviceOwner)
            : base(SERVICE_ID, serviceOwner)
        {
            systemDevice = serviceOwner;
        }

        /// <summary>
        /// Methode executé avant la construction du service - Valide
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        public override bool BeforeRun(params object[] arguments)
        {
            uploadInvokeId = (string)arguments[0];

            if (systemDevice != null)
            {
                //For Bug 960
                if (systemDevice.SynchronousServiceExists("ParametersManagerServices"))
                {
                    object[] arg1 = { ParametersManager.Services.PMServicesType.AllowDisplayRefreshing, false };
                    systemDevice.ExecuteSynchronousDeviceService("ParametersManagerServices", arg1);
                }

                topologyAppliedEvent = new global::System.Threading.ManualResetEvent(false);
                systemDevice.TopologyApplied += new TopologyApplied(systemDevice_TopologyApplied);

                synchroStateChangedEvent = new global::System.Threading.ManualResetEvent(false);
                synchronizedAtt = systemDevice.extraDataParametersManager.GetAttribute(SYNCHRONIZED_PARAM_PATH);
                synchronizedAtt.ValueChanged += new ParametersManager.Valorizations.Attributes.IAttributeValueChangedHandler(synchronizedAtt_ValueChanged);
            }

            return true;
        }

        /// <summary>
        /// Handles the ValueChanged event of the synchronizedAtt control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="attribute">The attribute.</param>
        private void synchronizedAtt_ValueChanged(object sender, ParametersManager.Valorizations.Attributes.IAttribute attribute)
        {
            if (attribute.AsString() == "YES")
            {
                if (synchroStateChangedEvent != null)
                    synchroStateChangedEvent.Set();
            }
        }

        /// <summary>
        /// Handles the TopologyApplied event of the systemDevice control.
        /// </summary>
        private void systemDevice_TopologyApplied()
        {
            if (topologyAppliedEvent != null)
            {
                topologyAppliedEvent.Set();
            }
        }

        /// <summary>
        /// méthode executé après construction du service - Valide
        /// </summary>
        /// <param name="interupted">if set to <c>true</c> [interupted].</param>
        /// <param name="arguments">The arguments.</param>
        public override object[] AfterRun(bool interupted, params object[] arguments)
        {
            if (systemDevice != null)
            {
                systemDevice.TopologyApplied -= systemDevice_TopologyApplied;
                synchronizedAtt.ValueChanged -= new ParametersManager.Valorizations.Attributes.IAttributeValueChangedHandler(synchronizedAtt_ValueChanged);
            }
            topologyAppliedEvent = null;

            return new object[] { };
        }

        /// <summary>
        /// Méthode Exécuté par le service
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        protected override void OnRun(params object[] arguments)
        {
            object[] args1 = new object[] { systemDevice };
            bool updateOk = false;
            bool uploadEnable = false;

            //Si NO, on bloque les actions User, la mise à jour MAJ n'est pas pertinente
            if (synchronizedAtt.AsString() == "NO")
            {
                systemDevice.ChangeUserActionsStateDuringTransfer(true);

                object[] args = kernel.ServicesManager.ExecuteInternalService("CheckOperationAllowed", new object[] { "Upload" });
                if (args != null && args.Length > 0)
                    uploadEnable = (bool)args[0];

                if (uploadEnable)
                {
                    // Vérification si les références sont identiques.
                    object[] argsPRef = systemDevice.ExecuteSynchronousDeviceService("CheckPhysicalReference", args1);
                    if (argsPRef != null && argsPRef.Length > 0 && (bool)argsPRef[0])
                    {
                        // Vérification si le topologie physique est identique.
                        object[] argsPTopo = systemDevice.ExecuteSynchronousDeviceService("CheckPhysicalTopology", args1);
                        if (argsPTopo != null && argsPTopo.Length > 1 && (bool)argsPTopo[0])
                        {
                            //Mise à jour de la topologie
                            bool argTopoArg = (bool)argsPTopo[1];

                            object[] argsPPArg = { new object[] { argTopoArg } };
                            object[] argsTopoPhys = systemDevice.ExecuteSynchronousDeviceService("UpdateTopologyFromPhysical", argsPPArg);
                            if (argsTopoPhys != null && argsTopoPhys.Length > 0)
                                argTopoArg = (bool)argsTopoPhys[0];

                            updateOk = argTopoArg;
                            updateOk = updateOk && CheckUserPreference();

                        }
                    }
                }
            }
            else //if YES Check syhnro
            {
                while (synchronizedAtt.AsString().Equals("SYNCHRONIZING"))
                {
                    if (synchroStateChangedEvent != null && synchroStateChangedEvent.WaitOne(1000))
                        break;
                }

                if (synchronizedAtt.AsString().Equals("YES"))
                {
                    object[] args = kernel.ServicesManager.ExecuteInternalService("CheckOperationAllowed", new object[] { "Upload" });
                    if (args != null && args.Length > 0)
                        updateOk = (bool)args[0];
                }
            }

            if (!updateOk || !LaunchUpload())
                NotifyAsynchronousServiceExecutionFinished("", null, new object[] { false });
        }

        /// <summary>
        /// Check the user preferences depending on the edition mode or online
        /// </summary>
        private bool CheckUserPreference()
        {
            bool retVal = true;

            //Display a confirmation message in offline with blocked access mode
            RENLAVO.FM.MsgBt msgRes = RENLAVO.FM.MsgBt.MsgBt_Yes;

            if (systemDevice != null && systemDevice.extraDataParametersManager != null)
            {
                if (dtmModeAttribute == null)
                    dtmModeAttribute = systemDevice.extraDataParametersManager.GetAttribute(DTM_MODE_PARAM_PATH);

                ParametersManager.Valorizations.Attributes.BooleanAttribute ediatAtt = systemDevice.extraDataParametersManager.GetAttribute(EDITING_MODE_PARAM_PATH) as
                    ParametersManager.Valorizations.Attributes.BooleanAttribute;

                if (dtmModeAttribute != null && ediatAtt != null)
                {
                    //The DTM mode should be blocked by a password and the edit mode also
                    string dtmMode = dtmModeAttribute.AsString();
                    if (!string.IsNullOrEmpty(dtmMode))
                        if (dtmMode == UploadServiceAsync.BLOKED_MODE)
                            if (ediatAtt.AsBoolean())
                            {
                                if (systemDevice.functionManager != null)
                                {
                                    RENLAVO.FM.MsgConf msgConfOnOff = new RENLAVO.FM.MsgConf(RENLAVO.FM.MsgIco.MsgIco_Question, RENLAVO.FM.MsgStyle.MsgStyle_YesNo,
                                        RENLAVO.FM.MsgBt.MsgBt_Cancel, Properties.Resources.MESSAGE_UPLOAD_CONFIRMATION_TITLE);

                                    List<string> conf = new List<string> { Resources.MESSAGE_UPLOAD_CONFIRMATION };

                                    msgRes = systemDevice.functionManager.DisplayMessageDialogBox(msgConfOnOff, conf);
                                }

                                if (msgRes == RENLAVO.FM.MsgBt.MsgBt_No)
                                    retVal = false;
                            }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Launches the upload.
        /// </summary>
        private bool LaunchUpload()
        {
            bool res = systemDevice.ProtocolManager.LockProtocol();
            if (res)
                res = systemDevice.ExecuteAsynchronousDeviceService("UploadSystem", this);

            return res;
        }

        /// <summary>
        /// Notifies the asynchronous service execution finished.
        /// </summary>
        /// <param name="serviceId">The service id.</param>
        /// <param name="owner">The owner.</param>
        /// <param name="result">The result.</param>
        public void NotifyAsynchronousServiceExecutionFinished(string serviceId, IServiceOwner owner, object[] result)
        {
            //Connection si besoin
            ParametersManager.Valorizations.Attributes.IAttribute att = systemDevice.extraDataParametersManager.GetAttribute(SYNCHRONIZED_PARAM_PATH);
            if (att != null && !systemDevice.IsPS3FDT() && att.AsString() == "NO" && serviceId.Equals("UploadSystem") && result != null && (bool)result[0])
            {
                ArchitectureLayer.Services.ServiceResult res;
                systemDevice.functionManager.ExecuteFunctionId("Connect", this, out res);
            }

            //Unlock asynchronous services
            systemDevice.ProtocolManager.ReleaseProtocolLock();

            //Pour 960
            bool isUploadSuccessful = (bool)result[0];
            if (systemDevice != null && systemDevice.SynchronousServiceExists("ParametersManagerServices"))
            {
                object[] arg1 = { ParametersManager.Services.PMServicesType.AllowDisplayRefreshing, true };
                systemDevice.ExecuteSynchronousDeviceService("ParametersManagerServices", arg1);
            }

            //Prévenir les clients que upload est terminé
            StringBuilder builder = new StringBuilder();
            XmlWriter writer = Tools.Xml.Writing.CreateXmlWriter(true, true, builder);

            Tools.Xml.Writing.StartBuffer(writer, "UploadFinished", null);
            writer.WriteAttributeString("invokeId", uploadInvokeId);
            writer.WriteAttributeString("success", isUploadSuccessful.ToString());
            Tools.Xml.Writing.CloseBuffer(writer);

            systemDevice.Kernel.ServicesManager.NotifyEvent("OnUploadFinished", builder.ToString());
            systemDevice.ChangeUserActionsStateDuringTransfer(false);
        }
    }

    #endregion
}
