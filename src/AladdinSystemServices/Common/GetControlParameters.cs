/*
 * Builds the XML control-parameter document that this input service returns as its single result.
 * The constructor keeps the owner when it is a SystemDeviceBrick, and ExecuteService fills the
 * device-name placeholder of a fixed Ethernet template from that device's extra-data parameters,
 * or with an empty name when there is no such device. If a synchronous sub-service is registered,
 * it handles the call and its result is returned as is. Otherwise a non-empty value stored in the
 * environment parameter model replaces the template. DecodeParameters and EncodeResult pass their
 * arrays through unchanged.
 */
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using System;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.System;

namespace AladdinSystemServices.Common
{
    /// <summary>
    /// Service returning the control parameters of the TeSys island.
    /// </summary>
    [ArchitectureLayer.Architecture.Attributes.DefaultServiceAttribute(true)]
    internal class GetControlParameters : InputService
    {
        private const string ServiceId = "GetControlParameters";
        private const string deviceNamePath = "MDL#Environment|CFG#ProjectInformation|ATB#DeviceName";
        private const string controlParametersPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ControlParameters";
        /// <summary>
        /// Appended to the kernel's DomainId to form the element id of the environment parameter
        /// model.
        /// </summary>
        private const string environmentPM = "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel";
        private SystemDeviceBrick systemDevice;
        /// <summary>
        /// Name looked up in the services manager; when it is registered, that service produces the
        /// result instead of the local lookup.
        /// </summary>
        private const string GET_INSTANCE_SUB_SERVICE = "GetCurrentControlParameters";

        /// <summary>
        /// Constructor of the service
        /// </summary>
        public GetControlParameters(DeviceBrick serviceOwner) : base(ServiceId, serviceOwner)
        {
            // Null when the owner is not a SystemDeviceBrick, which ExecuteService treats as the
            // island environment case.
            systemDevice = serviceOwner as SystemDeviceBrick;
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
            // Fallback template whose {0} receives the device name; it is returned unless the
            // sub-service or a stored control-parameters value takes its place.
            string xmlData = @"<?xml version='1.0' encoding='UTF-8'?><CetControlParameters xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance'  xsi:noNamespaceSchemaLocation='CetControlParameters.xsd'><ParameterGroup  id='EthernetParameters' lockedForChanges='true'> <Parameter id='IPAddress' lockedForChanges='true' value=''/><Parameter id='GatewayAddress' lockedForChanges='true' value=''/><Parameter id='Subnet' lockedForChanges='true' value=''/><Parameter id='DHCPEnabled' lockedForChanges='true' value='true'/><Parameter id='DeviceName' lockedForChanges='true' value='{0}'/></ParameterGroup></CetControlParameters>";

            try
            {
                if (systemDevice != null)
                {
                    IAttribute deviceNameElement = systemDevice.extraDataParametersManager.GetAttribute(deviceNamePath);
                    if (deviceNameElement != null)
                    {
                        // Longer names are cut to their first 16 characters, so a 20-character
                        // name keeps characters 0 to 15; null or empty names pass through
                        // untouched.
                        int maximumStringLength = 16;
                        string deviceNameValue = deviceNameElement.AsString();
                        if (!string.IsNullOrEmpty(deviceNameValue) && deviceNameValue.Length > maximumStringLength)
                        {
                            deviceNameValue = deviceNameValue.Remove(maximumStringLength);
                        }

                        xmlData = string.Format(xmlData, deviceNameValue);
                    }
                }
                else
                { // case TeSys Island Environment
                    xmlData = string.Format(xmlData, "");
                }

                // The call parameters are forwarded unchanged, and the sub-service's result array
                // is returned without further processing.
                if (servicesManager.SynchronousServiceRegistered(GET_INSTANCE_SUB_SERVICE))
                {
                    result = servicesManager.ExecuteInternalService(GET_INSTANCE_SUB_SERVICE, parameters);
                }
                else
                {
                    ParametersManagerBrick parametersManagerBrick = this.kernel.ElementsProvider.GetElement(kernel.DomainId + environmentPM) as ParametersManagerBrick;
                    if (parametersManagerBrick != null)
                    {
                        IAttribute controlParametersElement = parametersManagerBrick.GetElement(controlParametersPath) as IAttribute;
                        // Only a non-empty stored value overrides the template, so an unset or
                        // empty attribute keeps the device-name template.
                        if (controlParametersElement != null
                            && !string.IsNullOrEmpty(controlParametersElement.AsString()))
                        {
                            xmlData = controlParametersElement.AsString();
                        }
                    }

                    // At this point xmlData is either the template or the stored value; this
                    // service only ever sets the flag and never clears it.
                    if (!kernel.IsControlInterfacePlus && !string.IsNullOrEmpty(xmlData))
                    {
                        this.kernel.IsControlInterfacePlus = true;
                    }

                    result = new object[] { xmlData };
                }
            }
            catch (Exception ex)
            {
                // Any exception is reported through the services manager, and a single empty
                // string is returned instead of propagating the error.
                this.kernel.ServicesManager.NotifyError(ErrorLevel.Arg_Error, "Error occured while getting control parameters data.\r\nMessage:" + ex.Message);
                result = new object[] { "" };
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
