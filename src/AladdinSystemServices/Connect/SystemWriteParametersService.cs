/*
 * Writes a caller-supplied list of parameters to the device through a lazily created communication
 * provider, then asks the owning device to update a signature flag. DoExecute turns each argument
 * entry into one or more IParameter objects, writes them batch by batch, and builds up an overall
 * success flag and a list of failed parameters. After the writes all connections are dropped, and
 * any exception sets the success flag to false but still returns the two-element result.
 */
using System;
using System.Collections.Generic;
using ArchitectureLayer.Services;
using ArchitectureLayer.Architecture.Attributes;
using RENLAVO.SysDev.Architecture;
using RENLAVO.ProtMgr.Architecture;
using AladdinSystemServices.Common;
using ParametersManager.Services;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;

namespace AladdinSystemServices.Connect
{
    [DefaultService(true)]
    public class SystemWriteParametersService : SynchronousService
    {
        #region Constants

        /// <summary>
        /// The identifer of the service
        /// </summary>
        private const string SERVICE_ID = "WriteSynchronizedParameters";

        #endregion

        #region Private fields

        /// <summary>
        /// Assigned on first use by the CommunicationProvider property, so it cannot be readonly.
        /// </summary>
        private CommunicationProvider communicationProvider;
        private readonly IDeviceBrick systemDevice;
        private readonly IProtocolsManagerPort protocolsManager;

        #endregion

        #region Constructor

        public SystemWriteParametersService(IServiceOwner serviceOwner)
            : base(SERVICE_ID, serviceOwner)
        {
            // If the owner is not an IDeviceBrick both fields stay null, and the signature-flag
            // update at the end of DoExecute is skipped.
            systemDevice     = serviceOwner as IDeviceBrick;
            protocolsManager = systemDevice?.ProtocolsManager;
        }

        #endregion

        #region Private properties

        private CommunicationProvider CommunicationProvider
        {
            get
            {
                // Created once on first access from the inherited kernel and the protocols
                // manager, then reused on every later call.
                if (communicationProvider == null)
                {
                    communicationProvider = new CommunicationProvider(kernel, protocolsManager);
                }
                return communicationProvider;
            }
        }

        #endregion

        #region Syncronous Service

        /// <summary>
        /// Returns [0] as the overall bool and [1] as the failed parameters; both stay null when
        /// nothing is written, for example on timeout or an empty list. With three entries where
        /// only the second fails, result becomes true &amp; false &amp; true = false.
        /// </summary>
        protected override object[] DoExecute(params object[] arguments)
        {
            var result = true;
            var returnArguments = new object[2];
            var failedParameters = new List<IParameter>();

            try
            {
                // check arguments number
                if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout() && arguments.Length > 0)
                {
                    // argument[0]: parameters' list  /  argument[1]: synchronization mode, obsolete
                    var parameters = arguments[0] as List<IAttribute>;
                    // When arguments[0] is not a List<IAttribute> nothing is written, but
                    // DisconnectAll below still runs.
                    if (parameters != null)
                    {
                        for (var i = 0; i < parameters.Count; i++)
                        {
                            if (parameters[i] is IParameter)
                            {
                                // Each single parameter goes in its own write batch; &= keeps
                                // result false once any write has failed.
                                result &= WriteParameters(new List<IParameter>() { parameters[i] as IParameter }, out var param);
                                returnArguments[0] = result;
                                if (param != null) failedParameters.AddRange(param);
                                returnArguments[1] = failedParameters;
                            }
                            else if (parameters[i] is List<IParameter>)
                            {
                                // Casting through object lets the compiler accept the conversion
                                // from IAttribute to a list.
                                result &= WriteParameters((object)parameters[i] as List<IParameter>, out var param);
                                returnArguments[0] = result;
                                if (param != null) failedParameters.AddRange(param);
                                returnArguments[1] = failedParameters;
                            }
                            else if (parameters[i] is IAttribute attr)
                            {
                                // Attributes that are not parameters resolve to their nearest
                                // parameter ancestor; if there is none, the entry is skipped and
                                // result is unchanged.
                                var parameter = GetParameter(attr);
                                if (parameter != null)
                                {
                                    result &= WriteParameters(new List<IParameter>() { parameter }, out var param);
                                    returnArguments[0] = result;
                                    if (param != null) failedParameters.AddRange(param);
                                    returnArguments[1] = failedParameters;
                                }
                            }
                        }
                    }

                    CommunicationProvider.DisconnectAll();
                }

                // Runs whether or not any write happened, as long as the owner is a device
                // exposing this service.
                if (systemDevice != null && systemDevice.SynchronousServiceExists("ParametersManagerServices"))
                {
                    var parameters = new object[]
                    {
                        default(PMServicesType),
                        "UpdateSignatureFlag",
                        true
                    };

                    systemDevice.ExecuteSynchronousDeviceService("ParametersManagerServices", parameters);
                }
            }
            catch (Exception)
            {
                // Failures collected before the exception stay in [1].
                returnArguments[0] = false;
            }

            return returnArguments;
        }

        private IParameter GetParameter(IAttribute attr)
        {
            IParameter parameter = null;
            IElement param = attr;
            // Walks up the Parent chain, so attribute → group → parameter returns that parameter,
            // and null comes back when the chain ends without one.
            while (param != null)
            {
                parameter = param as IParameter;
                if (parameter != null) break;
                param = param.Parent;
            }
            return parameter;
        }

        private bool WriteParameters(List<IParameter> parameters, out List<IParameter> parametersFailedToWrite)
        {
            // The failed list from the provider may be null, which DoExecute checks before
            // AddRange.
            return CommunicationProvider.WriteParameters(parameters, out parametersFailedToWrite);
        }

        #endregion
    }
}
