/*
 * Periodically checks whether the device's configuration matches what the project expects, and
 * publishes the result on the parent device's parameters as a SYNC or NOSYNC state plus a boolean
 * data set configuration state. The constructor looks up the hash, sync and config-state
 * attributes. BeforeRun sets the loop period, creates the context file helper and looks up the
 * gating attributes. Each later DoOneStep runs either the summary-file hash check or the topology
 * check, depending on whether a context file exists. Both checks share one handshake with
 * ParametersManagerServices: a raised signature flag forces the stored hash to be rebuilt, and the
 * flag is cleared before rebuilding.
 */
using AladdinSystemServices.Common;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using ParametersManager.Services;
using ParametersManager.Valorizations.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using KernelInterfaces;
using DtmCommonShared;
using DtmCommonShared.Common;
using System.Xml.Serialization;

namespace AladdinProtocolServices.SummaryFileHash
{
    public class SummaryFileHashService : AsynchronousServiceLoop
    {
        #region Private members

        private const string ServiceID = "SummaryFileHashService";
        /// <summary>
        /// Each path addresses an element in the parent device's ExtraDataParametersManager; the
        /// states are read and written only through the attributes found at these paths.
        /// </summary>
        private const string DtmSynchronized = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#DtmSynchronized|ATB#value";
        private const string DTM_SUMMARY_FILE_HASH_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DtmSummaryFileHashValue";
        private const string DTM_TOPOLOGY_FILE_HASH_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DtmTopologyFileHashValue";
        private const string DEVICE_DATASET_CONFIG_STATE = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#DeviceDataSetConfigurationState|ATB#value";
        private const string FILE_TRANSFER_IN_PROGRESS = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#FileTransferInProgress";
		private const string DTM_UI_OPEN = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DtmGuiVisible";
        private const string CONTEXT_FILE_EXISTS = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#CONTEXT_FILE_EXISTS";

        private IDeviceBrick parentDeviceBrick;
        private DeviceBrick currentDeviceBrick;

        private IAttribute dtmSynchonized;
        private CommunicationProvider communicationProvider;
        private ContextFileHelper contextFileHelper;
        private IAttribute dtmSummaryFileHashAttr;
        private IAttribute dtmTopologyFileHashAttr;
        private IAttribute deviceDataSetConfigStateAttr;

        /// <summary>
        /// Stays false until the first step of a run has been skipped; BeforeRun and AfterRun both
        /// reset it, so every run skips its first step.
        /// </summary>
        private bool doOneStep;
		private IAttribute fileTransferInProgressAttribute;
        private IAttribute dtmUiOpenAttribute;
        private IAttribute contextFileExists;

        #endregion

        #region Constructors
        public SummaryFileHashService(IDeviceBrick serviceOwner)
            : base(ServiceID, serviceOwner)
        {
            // All constructor lookups depend on the owner being a DeviceBrick; for any other
            // owner, the parent and the attributes below stay null.
            currentDeviceBrick = serviceOwner as DeviceBrick;
            if (currentDeviceBrick != null)
            {
                parentDeviceBrick = currentDeviceBrick.ParentDevice;
                dtmSynchonized = parentDeviceBrick.ExtraDataParametersManager.GetElement(DtmSynchronized) as IAttribute;

                dtmSummaryFileHashAttr = parentDeviceBrick.ExtraDataParametersManager.GetElement(DTM_SUMMARY_FILE_HASH_PATH) as IAttribute;
                dtmTopologyFileHashAttr = parentDeviceBrick.ExtraDataParametersManager.GetElement(DTM_TOPOLOGY_FILE_HASH_PATH) as IAttribute;
                deviceDataSetConfigStateAttr = parentDeviceBrick.ExtraDataParametersManager.GetElement(DEVICE_DATASET_CONFIG_STATE) as IAttribute;
            }
        }
        #endregion

        #region Service Execution
        public override bool BeforeRun(params object[] arguments)
        {
            doOneStep = false;

            // Sets the wait between steps to 1500; because the first step is skipped, the first
            // real check happens one wait period after the run starts.
            ChangeWaitTime(1500);

            // The helper is rebuilt on every run, and both check methods use it, so BeforeRun must
            // come before any DoOneStep.
            contextFileHelper = new ContextFileHelper(kernel);

            // Null-conditional lookups leave an attribute null when the parent or its manager is
            // missing, and DoOneStep then treats that attribute as not blocking.
            fileTransferInProgressAttribute = parentDeviceBrick?.ExtraDataParametersManager?.GetAttribute(FILE_TRANSFER_IN_PROGRESS);
            dtmUiOpenAttribute = parentDeviceBrick?.ExtraDataParametersManager?.GetAttribute(DTM_UI_OPEN);
            contextFileExists = parentDeviceBrick?.ExtraDataParametersManager?.GetAttribute(CONTEXT_FILE_EXISTS);

            return true;
        }

        protected override void DoOneStep()
        {
            //temporized to escape urgent activities start sequence
            if (!doOneStep)
            {
                doOneStep = true;
                return;
            }
            // Exceptions from either check are caught and discarded here, so a failing check does
            // not propagate out of DoOneStep.
            try
            {
				// Skips the step while a file transfer is in progress or while the DTM UI
				// attribute reads false; a null attribute yields a null comparison result, so a
				// missing attribute never blocks.
				if (fileTransferInProgressAttribute?.AsBoolean() == true || dtmUiOpenAttribute?.AsBoolean() == false)
                {
                    return;
                }

                // A missing context-file attribute counts as false and selects the topology check.
                bool contextFile = contextFileExists?.AsBoolean() ?? false;
                if (contextFile)
                {
                    CheckDeviceSignatureState();
                }
                else
                {
                    CheckDeviceTopologySignatureState();
                }
            }
            catch (Exception)
            { }            
        }

        public override object[] AfterRun(bool interupted, params object[] arguments)
        {
            doOneStep = false;

            return new object[] { };
        }

        private void CheckDeviceSignatureState() 
        {
            // signatureComputingFlag becomes true only when the first element of the service
            // result is the boolean true, so a null, empty or non-boolean result leaves it false.
            bool isParametersManagerServices = parentDeviceBrick != null
                  && parentDeviceBrick.SynchronousServiceExists("ParametersManagerServices");
            bool signatureComputingFlag = false;

            if (isParametersManagerServices)
            {
                object[] arg = { PMServicesType.Download, "GetSignatureFlag" };
                var res = parentDeviceBrick.ExecuteSynchronousDeviceService("ParametersManagerServices", arg);

                if (res != null && res.Length > 0 && res[0] is bool && (bool)res[0])
                {
                    signatureComputingFlag = (bool)res[0];
                }
            }

            // If the summary hash attribute is missing, hashcode stays empty and is compared with
            // the device hash unchanged.
            string hashcode = String.Empty;

            if (dtmSummaryFileHashAttr != null)
            {
                hashcode = dtmSummaryFileHashAttr.AsString();
                // The stored hash is rebuilt when it is empty or the flag is set, and the flag is
                // cleared first so later steps reuse the stored value. Example: an empty stored
                // hash with the flag false triggers one rebuild; the result is stored, and the
                // next step skips the rebuild.
                if (String.IsNullOrEmpty(hashcode) || signatureComputingFlag)
                {
                    if (isParametersManagerServices)
                    {
                        object[] arg = { PMServicesType.Download, "UpdateSignatureFlag", false };
                        parentDeviceBrick.ExecuteSynchronousDeviceService("ParametersManagerServices", arg);
                    }
                    byte[] xmlByteArray = null;
                    hashcode = contextFileHelper.BuildSummaryFileHash(out xmlByteArray);
                    dtmSummaryFileHashAttr.ChangeFrom(this, hashcode, true);
                }
            }

            string hashcodeFromDevice = contextFileHelper.GetSummaryFileHashFromDevice();

            // Equal local and device hashes write false to the config state and SYNC; any
            // difference writes true and NOSYNC. If the config-state attribute is missing, neither
            // state is written.
            if (String.Equals(hashcode, hashcodeFromDevice) && deviceDataSetConfigStateAttr != null)
            {
                deviceDataSetConfigStateAttr.ChangeFrom(this, false, true);
                dtmSynchonized.ChangeFromString(this, "SYNC", true);
            }
            else if (deviceDataSetConfigStateAttr != null)
            {
                deviceDataSetConfigStateAttr.ChangeFrom(this, true, true);
                dtmSynchonized.ChangeFromString(this, "NOSYNC", true);
            }
        }

        private void CheckDeviceTopologySignatureState()
        {
            bool isParametersManagerServices = parentDeviceBrick != null
                  && parentDeviceBrick.SynchronousServiceExists("ParametersManagerServices");
            bool signatureComputingFlag = false;

            if (isParametersManagerServices)
            {
                object[] arg = { PMServicesType.Download, "GetSignatureFlag" };
                var res = parentDeviceBrick.ExecuteSynchronousDeviceService("ParametersManagerServices", arg);

                if (res != null && res.Length > 0 && res[0] is bool && (bool)res[0])
                {
                    signatureComputingFlag = (bool)res[0];
                }
            }

            // Unlike the summary check, this hash always comes from the device. The comparison
            // below uses the stored value read here before any update, so a hash stored during
            // this call is matched only on the next step.
            string hashcode = contextFileHelper.GetTopologyFileHashFromDevice();
            string dtmTopologyFileHashAttrString = dtmTopologyFileHashAttr?.AsString();

            // The project's devices are compared with those parsed from the uploaded topology
            // file. The device hash is stored only when the two match; otherwise the stored hash
            // is set empty, so the rebuild repeats on the next step.
            if (String.IsNullOrEmpty(dtmTopologyFileHashAttrString) || signatureComputingFlag)
            {
                if (isParametersManagerServices)
                {
                    object[] arg = { PMServicesType.Download, "UpdateSignatureFlag", false };
                    parentDeviceBrick.ExecuteSynchronousDeviceService("ParametersManagerServices", arg);
                }
                List<AvatarDevice> projectDevices = contextFileHelper.GetIslandDevices();
                List<AvatarDevice> islandDevices;
                contextFileHelper.UploadAndParseTopologyFile(out islandDevices);
                if (CompareDevices(projectDevices, islandDevices))
                {
                    dtmTopologyFileHashAttr?.ChangeFrom(this, hashcode, true);
                }
                else 
                {
                    dtmTopologyFileHashAttr?.ChangeFrom(this, string.Empty, true);
                }
                
            }

            if (String.Equals(dtmTopologyFileHashAttrString, hashcode) && deviceDataSetConfigStateAttr != null)
            {
                deviceDataSetConfigStateAttr.ChangeFrom(this, false, true);
                dtmSynchonized.ChangeFromString(this, "SYNC", true);
            }
            else if (deviceDataSetConfigStateAttr != null)
            {
                deviceDataSetConfigStateAttr.ChangeFrom(this, true, true);
                dtmSynchonized.ChangeFromString(this, "NOSYNC", true);
            }
        }

        /// <summary>
        /// Returns true only when both lists are non-null, have the same count and have equal
        /// References at every position. Order matters, and two empty lists compare equal. Example:
        /// [A,B] against [B,A] returns false at index 0.
        /// </summary>
        private bool CompareDevices(List<AvatarDevice> projectDevices, List<AvatarDevice> islandDevices)
        {
            bool equality = true;
            if (projectDevices != null && islandDevices != null && projectDevices.Count == islandDevices.Count)
            {
                for (int i = 0; i < projectDevices.Count; i++)
                {
                    if (!projectDevices[i].Reference.Equals(islandDevices[i].Reference))
                    {
                        equality = false;
                        break;
                    }
                }
            }
            else
            {
                equality = false;
            }

            return equality;
        }

        /// <summary>
        /// Resolves the communication provider lazily from the kernel's element provider and caches
        /// it once found; while the element is absent, it returns null and tries again on the next
        /// access.
        /// </summary>
        private CommunicationProvider CommunicationProvider
        {
            get
            {
                if (communicationProvider == null && kernel.ElementsProvider.ContainsElement("CommunicationProvider"))
                {
                    communicationProvider = kernel.ElementsProvider.GetElement<CommunicationProvider>("CommunicationProvider");
                }

                return communicationProvider;
            }
        }

        #endregion
    }
}
