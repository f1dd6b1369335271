/*
 * Parses the first parameter as XML only to reject malformed input. It then stores the unchanged
 * string in the control-parameters attribute of the environment parameter model. If the
 * synchronous sub-service is registered, it hands the same string to it and returns that service's
 * result. Decoding and encoding pass the arrays through untouched, so ExecuteService receives the
 * caller's raw parameters. Every failure, from parsing to the sub-service, is reported to the
 * services manager and turned into a { false } result instead of escaping.
 */
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using System;
using System.Xml;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.System;

namespace AladdinSystemServices.Common
{
    /// <summary>
    /// Service setting the control parameters of the TeSys island (the CET frame's document): kept in the environment's
    /// control parameters, and set into the device's Ethernet settings by the sub-service SetCurrentControlParameters (else
    /// when the device's parameters load). A document that is not XML changes nothing.
    /// </summary>
    [ArchitectureLayer.Architecture.Attributes.DefaultServiceAttribute(true)]
    internal class SetControlParameters : InputService
    {
        private const string ServiceId = "SetControlParameters";
        private const string controlParametersPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ControlParameters";
        /// <summary>
        /// Appended to kernel.DomainId to form the element id of the parameters manager brick, so
        /// the lookup stays within the current domain.
        /// </summary>
        private const string environmentPM = "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel";
        private const string SET_INSTANCE_SUB_SERVICE = "SetCurrentControlParameters";

        /// <summary>
        /// Constructor of the service
        /// </summary>
        public SetControlParameters(DeviceBrick serviceOwner) : base(ServiceId, serviceOwner)
        {
        }

        /// <summary>
        /// <see cref="InputService.DecodeParameters"/>
        /// </summary>
        protected override object[] DecodeParameters(object[] parameters)
        {
            return parameters;
        }

        /// <summary>
        /// <see cref="InputService.ExecuteService"/>
        /// </summary>
        protected override object[] ExecuteService(object[] parameters)
        {
            IServicesManager servicesManager = kernel.ServicesManager;
            object[] result;

            try
            {
                // A missing or non-string first parameter yields null, which LoadXml rejects by
                // throwing; the catch then returns { false }.
                string xmlData = parameters.Length > 0 ? parameters[0] as string : null;
                XmlDocument xmlDocument = new XmlDocument();
                // With no resolver, the parser does not fetch external DTDs or entities that the
                // document references.
                xmlDocument.XmlResolver = null;
                // The parsed document is not used after this line: parsing only proves the string
                // is well-formed before anything is changed.
                xmlDocument.LoadXml(xmlData);

                ParametersManagerBrick parametersManagerBrick = this.kernel.ElementsProvider.GetElement(kernel.DomainId + environmentPM) as ParametersManagerBrick;
                // If the parameter model or the attribute cannot be found, storing is skipped
                // without error and the string still goes to the sub-service.
                if (parametersManagerBrick != null)
                {
                    IAttribute controlParametersElement = parametersManagerBrick.GetElement(controlParametersPath) as IAttribute;
                    if (controlParametersElement != null)
                    {
                        controlParametersElement.ChangeFrom(this, xmlData, true);
                    }
                }

                // The sub-service's result array is returned as is; when that service is not
                // registered, storing alone counts as success.
                if (servicesManager.SynchronousServiceRegistered(SET_INSTANCE_SUB_SERVICE))
                {
                    result = servicesManager.ExecuteInternalService(SET_INSTANCE_SUB_SERVICE, xmlData);
                }
                else
                {
                    result = new object[] { true };
                }
            }
            catch (Exception ex)
            {
                // Parse errors, lookup errors and sub-service exceptions all end here, so callers
                // only ever see a one-element bool array.
                this.kernel.ServicesManager.NotifyError(ErrorLevel.Arg_Error, "Error occured while setting control parameters data.\r\nMessage:" + ex.Message);
                result = new object[] { false };
            }

            return result;
        }

        /// <summary>
        /// <see cref="InputService.EncodeResult"/>
        /// </summary>
        protected override object[] EncodeResult(object[] parameters)
        {
            return parameters;
        }
    }
}
