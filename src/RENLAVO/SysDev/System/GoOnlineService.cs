/*
 * Brings the system device online synchronously: it starts asynchronous functions and blocks on a
 * ManualResetEvent until their completion callback arrives. With a created topology it checks
 * permission, physical reference and topology, updates the topology from the physical network,
 * marks the current use case and runs Connect. Without a topology it runs DeepIdentify, whose
 * completion then chains Connect. NotifyAsynchronousServiceExecutionFinished records the outcome
 * in serviceExResult and sets the event, and EncodeResult returns that flag as the service result.
 * For a null or PS3FDT device nothing is launched and the result is true.
 */
using System;
using System.Threading;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.System
{
    /// <summary>
    /// Class that represents a GoOnlineService : Service that manage theconnection of the devices
    /// </summary>
    [DefaultService(true)]
    class GoOnlineService : InputService, IAsynchronousServiceLauncher
    {
        private const string CHK_TOPO_SERVICE_ID = "CheckPhysicalTopology";

        private const string CHK_REF_SERVICE_ID  = "CheckPhysicalReference";

        private const string CHK_OPERATION_ALLOWED = "CheckOperationAllowed";

        private const string UPDATE_TOPOLOGY_FROM_PHYSICAL = "UpdateTopologyFromPhysical";

        /// <summary>
        /// Value written to the CurrentUC attribute just before Connect is launched.
        /// </summary>
        private const string GOONLINE_ACTION = "GoOnlioneAction";
           
        private SystemDeviceBrick systemDevice = null;

        /// <summary>
        /// Created anew at the start of every ExecuteService; ExecuteService waits on it and the
        /// completion callback sets it.
        /// </summary>
        private ManualResetEvent connectFinishedEvent;
             
        /// <summary>
        /// Does the DeepIdentify service is successful.
        /// </summary>
        private bool serviceExResult = false;


        /// <summary>
        /// Initializes a new instance of the <see cref="GoOnlineService"/> class with all required parameters.
        /// </summary>
        /// <param name="serviceOwner">Owner of this service.</param>
        /// 
        public GoOnlineService(SystemDeviceBrick serviceOwner)
            : base("GoOnlineService", serviceOwner)
        {
            systemDevice = serviceOwner;
        }

        #region ExecutionControl
              
        /// <summary>
        /// Allow to decode input parameters
        /// </summary>
        /// <param name="parameters">parameters to decode</param>
        /// <returns></returns>
        protected override object[] DecodeParameters(object[] parameters)
        {
            return parameters;
        }



        /// <summary>
        /// Allow to do an service execution 
        /// </summary>
        /// <param name="arguments">they are parameters used by the service</param>
        /// <returns>this service does not return any result</returns>
        protected override object[] ExecuteService(object[] arguments)
        {
            object[] res = null;
            // Reset so that an earlier execution's outcome does not carry over; any path that
            // never gets a successful callback ends with false.
            serviceExResult = false;

            connectFinishedEvent = new ManualResetEvent(false);

            if (systemDevice != null && systemDevice.TopologyCreated && !systemDevice.IsPS3FDT())
            {
                bool bRes = true;
                bool checkFDSConsistency = false;

                object[] syncArgs = new object[] { systemDevice };

                // checkFDSConsistency holds the kernel's permission to connect; a null or empty
                // answer leaves it false, which skips the checks and the connect, so the result
                // stays false.
                object[] oServiceResult = kernel.ServicesManager.ExecuteInternalService(CHK_OPERATION_ALLOWED, new object[] { "Connect" });
                if (oServiceResult != null && oServiceResult.Length > 0)
                {
                    checkFDSConsistency = (bool)oServiceResult[0];
                }

                if (checkFDSConsistency)
                {
                    // The reference check must return true in its first element, otherwise bRes
                    // becomes false.
                    if ((bool)systemDevice.ExecuteSynchronousDeviceService(CHK_REF_SERVICE_ID, syncArgs)[0])
                    {
                        object[] syncRes = systemDevice.ExecuteSynchronousDeviceService(CHK_TOPO_SERVICE_ID, syncArgs);

                        if (syncRes != null && syncRes.Length > 1)
                        {
                            bool subSystemOk = (bool)syncRes[0];
                            bool updateEvolution = (bool)syncRes[1];

                            // Both flags must be true for bRes, but the topology update below
                            // still runs when only the sub-system is OK.
                            bRes = subSystemOk & updateEvolution;

                            // update topology only if "physical" sub-network is ok
                            if (subSystemOk)
                            {
                                // The service gets one argument, an array holding the current
                                // bRes. Its first returned value replaces bRes, and a null or
                                // empty answer makes it false. Example: subSystemOk true and
                                // updateEvolution false pass false in, yet a returned true still
                                // allows the connect.
                                object[] updatePhysicalTopology = systemDevice.ExecuteSynchronousDeviceService(UPDATE_TOPOLOGY_FROM_PHYSICAL, new object[] { new object[] { bRes } });
                                if (updatePhysicalTopology != null && updatePhysicalTopology.Length > 0)
                                {
                                    bRes = (bool)updatePhysicalTopology[0];
                                }
                                else
                                {
                                    bRes = false;
                                }
                            }
                        }
                        else
                        {
                            bRes = false;
                        }
                    }
                    else
                    {
                        bRes = false;
                    }
                }

                if (bRes && checkFDSConsistency)
                {
                    // Modify ValorisationInfo
                    string extraDataParameterModelId = kernel.DomainId + "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel";
                    // Path of the current-use-case attribute in the extra-data parameter model,
                    // whose element id is built from the kernel domain id.
                    string extraDataParameterPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#CurrentUC";
                    ParametersManager.Architecture.ParametersManagerBrick parameterModel = this
                        .kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(extraDataParameterModelId);

                    ParametersManager.Valorizations.Attributes.IAttribute attribute = parameterModel.GetElement(extraDataParameterPath) as ParametersManager.Valorizations.Attributes.IAttribute;
                    // Changed before Connect starts, with this service given as the source of the
                    // change.
                    attribute.ChangeFrom(this, GOONLINE_ACTION);


                    ServiceResult eRes;
                    systemDevice.functionManager.ExecuteFunctionId("Connect", this, out eRes);
                    // Only a launched Connect leads to a wait; any other result returns at once
                    // with serviceExResult still false.
                    if (eRes == ServiceResult.DONE_LAUNCHED)
                    {
                        // Blocks without a timeout until
                        // NotifyAsynchronousServiceExecutionFinished receives the Connect
                        // completion and sets the event.
                        connectFinishedEvent.WaitOne();
                    }
                }
            }
            else if (systemDevice != null && !systemDevice.IsPS3FDT())
            {
                // topology not created, limit scope to some configs
                if (kernel.ValidateModification(KernelInterfaces.Techno.TypeOfDatasetChange.TotalTopologyCreation))
                {
                    ServiceResult eRes;
                    systemDevice.functionManager.ExecuteFunctionId("DeepIdentify", this, out eRes);
                    if (eRes == ServiceResult.DONE_LAUNCHED)
                    {
                        // Woken either by the DeepIdentify callback, when no topology appeared or
                        // Connect could not start, or later by the Connect callback.
                        connectFinishedEvent.WaitOne();
                    }
                }
            }
            else
            {
                // There is nothing to bring online here, so success is reported directly.
                serviceExResult = true;
            }

            // Always null; the service result comes from EncodeResult.
            return res;
        }

        /// <summary>
        /// Allow to encode results
        /// </summary>
        /// <param name="parameters">parameters to encode</param>
        /// <returns></returns>
        protected override object[] EncodeResult(object[] parameters)
        {
            // Returns the flag set during ExecuteService or by the callbacks, ignoring the
            // parameters.
            return new object[] { serviceExResult };
        }

        #endregion ExecutionControl

        #region IAsynchronousServiceLauncher methods and fields
       
        /// <summary>
        /// Is called when the execution of the synchronous service is finished.
        /// </summary>
        /// <param name="serviceId">The service id.</param>
        /// <param name="owner">The instance of the service.</param>
        /// <param name="result">The result of the service.</param>
        public void NotifyAsynchronousServiceExecutionFinished(string serviceId, IServiceOwner owner, object[] result)
        {
            if (!string.IsNullOrEmpty(serviceId) && serviceId.Equals("DeepIdentify"))
            {
                // DeepIdentify may have created the topology; only then is Connect chained,
                // reusing the same wait.
                if (this.systemDevice.TopologyCreated)
                {
                    ServiceResult eRes;
                    systemDevice.functionManager.ExecuteFunctionId("Connect", this, out eRes);
                    if (eRes == ServiceResult.DONE_NOT_LAUNCHED)
                    {
                        // Connect could not start, so the waiting ExecuteService is released with
                        // serviceExResult still false.
                        connectFinishedEvent.Set();
                    }
                    else
                    {
                        // Provisional success once Connect has launched; the event stays unset, so
                        // ExecuteService keeps waiting for the Connect callback, which may
                        // overwrite this value.
                        serviceExResult = true;
                    }
                }
                else
                {
                    // No topology after DeepIdentify, so the wait is released with the result
                    // false.
                    connectFinishedEvent.Set();
                }
            }
            else if (!string.IsNullOrEmpty(serviceId) && serviceId.Equals("Connect"))
            {
                if (connectFinishedEvent != null)
                {
                    // Only a single boolean result updates the flag; any other shape keeps the
                    // previous value, but the wait is still released.
                    if (result.Length == 1 && result[0] is bool)
                    {
                        serviceExResult = (bool)result[0];
                    }
                    connectFinishedEvent.Set();
                }
            }
        }

        #endregion IAsynchronousServiceLauncher methods and fields
    }
}
