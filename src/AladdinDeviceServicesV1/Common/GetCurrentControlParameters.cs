/*
 * Builds an XML description of the drive's Ethernet settings and publishes it to the environment
 * parameter model. ExecuteService reads five values from the COMM.ETHERNET configuration of the
 * device parameter model into a dictionary. It renders them as a CetControlParameters document,
 * writes that string to the ControlParameters attribute and also returns it. Both models are found
 * through kernel.ElementsProvider by putting kernel.DomainId in front of an element id, and each
 * result is cached in a field once a lookup succeeds. Decoding and encoding pass arrays through
 * unchanged.
 */
using System.Collections.Generic;
using ArchitectureLayer.Architecture.Attributes;
using RENLAVO.SysDev.Architecture;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Model;
using System;
using RENLAVO.SysDev.System;
using DtmCommonShared.Common;

namespace AladdinDeviceServicesV1.Common
{
    [DefaultService(true)]
    class GetCurrentControlParameters : InputService
    {
        private const string ServiceId = "GetCurrentControlParameters";
        /// <summary>
        /// Path inside the environment parameter model to the attribute that receives the XML;
        /// SetCurrentControlParameters reads the same path back.
        /// </summary>
        private const string controlParametersPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ControlParameters";
        private const string environmentPM = "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel";
        const string DEVICE_PARAMETERS_MODEL = "DeviceParameters";
        const string DEVICE_MODULE_ID = "#DEV#Drive#DeviceModule.CD.ParameterModel";

        private IModel deviceParameterModel;
        private IAttribute controlParameterAttr;

        public GetCurrentControlParameters(DeviceBrick serviceOwner) : base(ServiceId, serviceOwner)
        {
        }

        protected override object[] DecodeParameters(object[] parameters)
        {
            return parameters;
        }

        protected override object[] EncodeResult(object[] parameters)
        {
            return parameters;
        }

        protected override object[] ExecuteService(object[] parameters)
        {
            // Stays a one-element array holding an empty string when no XML is built or the target
            // attribute can't be found, so callers always get exactly one result element.
            var returnValue = new object[] { "" };
            var parametersDictionary = ReadParametersForControlParameters();
            var outputPayloadString = BuildControlParametersXml(parametersDictionary);
            // Reading the property first fills the controlParameterAttr field, and the next line
            // writes through that field. The && also skips the lookup entirely when the XML is
            // empty.
            if (!string.IsNullOrEmpty(outputPayloadString) && ControlParameterAttr != null)
            {
                controlParameterAttr.ChangeFrom(this, outputPayloadString, true);
                returnValue = new object[] { outputPayloadString };
            }

            return returnValue;
        }

        private IAttribute ControlParameterAttr
        {
            get
            {
                // always refetch if no pre existing attribute
                if (controlParameterAttr == null && kernel != null && kernel.DomainId != null)
                {
                    var environmentParameterModel = kernel.ElementsProvider.GetElement(kernel.DomainId + environmentPM) as ParametersManagerBrick;
                    if (environmentParameterModel != null)
                    {
                        controlParameterAttr = environmentParameterModel.GetElement(controlParametersPath) as IAttribute;
                    }
                }
                // Returns null while the kernel, its domain id, the environment brick or the
                // attribute is missing, so the lookup runs again on the next access.
                return controlParameterAttr;
            }
        }

        IModel DeviceParameterModel
        {
            get
            {
                // The DeviceParameters model is cached after the first lookup that finds it. While
                // the device brick or model is absent, the lookup repeats on each access.
                if (deviceParameterModel == null)
                {
                    var deviceBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(kernel.DomainId + DEVICE_MODULE_ID);
                    if (deviceBrick != null)
                        deviceParameterModel = deviceBrick.GetModel(DEVICE_PARAMETERS_MODEL);
                }
                return deviceParameterModel;
            }
        }

        /// <summary>
        /// Returns either an empty dictionary, when the model or either configuration is missing,
        /// or exactly five entries; BuildControlParametersXml relies on that count.
        /// </summary>
        private Dictionary<string, string> ReadParametersForControlParameters()
        {
            var returnDictionary = new Dictionary<string, string>();
            if (DeviceParameterModel != null)
            {
                var configurationEthernetParameters = DeviceParameterModel.GetConfiguration("COMM.ETHERNET");
                // The CONFIGURATION configuration is only tested for presence here; no value is
                // read from it.
                var configurationSafetys = DeviceParameterModel.GetConfiguration("CONFIGURATION");
                if (configurationEthernetParameters != null && configurationSafetys != null)
                {
                    //Fieldbus
                    var networkNameAttr = configurationEthernetParameters.GetParameter("D664").GetAttribute("Value");
                    var ipModeAttribute = configurationEthernetParameters.GetParameter("D662").GetAttribute("Value");
                    var ipAttribute = configurationEthernetParameters.GetParameter("D235").GetAttribute("Value");
                    var ipSubNetAttribute = configurationEthernetParameters.GetParameter("D236").GetAttribute("Value");
                    var ipGatewayAttribute = configurationEthernetParameters.GetParameter("D503").GetAttribute("Value");

                    // D235, D236 and D503 hold uint values that are rendered as address strings
                    // for IPAddress, Subnet and GatewayAddress.
                    returnDictionary.Add("IPAddress", GetIpAddressFromUInt32Value(ipAttribute));
                    returnDictionary.Add("Subnet", GetIpAddressFromUInt32Value(ipSubNetAttribute));
                    returnDictionary.Add("GatewayAddress", GetIpAddressFromUInt32Value(ipGatewayAttribute));
                    returnDictionary.Add("DeviceName", networkNameAttr.AsString());
                    // Only the exact mode string "DHCP" gives "true"; for example "Fixed Address"
                    // or "BOOTP" both give "false".
                    var dhcpEnabled = ipModeAttribute.AsString() == "DHCP" ? "true" : "false";
                    returnDictionary.Add("DHCPEnabled", dhcpEnabled);
                }
            }
            return returnDictionary;
        }

        private string GetIpAddressFromUInt32Value(IExtendedAttribute attribute)
        {
            // Unboxing to uint needs the attribute's object to be a boxed uint. Any other boxed
            // type, such as int, throws InvalidCastException, and null throws
            // NullReferenceException.
            var ipValue = (uint)attribute.AsObject();
            return ipValue.UIntToIpAddressString();
        }

        private string BuildControlParametersXml(Dictionary<string, string> ethernetParameters)
        {
            var returnValue = "";
            // Fewer than five entries, as in the empty dictionary from an unavailable device
            // model, gives an empty string, and ExecuteService then writes nothing.
            if (ethernetParameters != null && ethernetParameters.Count >= 5)
            {
                // Each Parameter element carries id and value attributes.
                // SetCurrentControlParameters reads the first ParameterGroup back by those
                // attribute names, so the element order here doesn't matter to it.
                returnValue = "<?xml version='1.0' encoding='UTF-8'?><CetControlParameters xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance'  xsi:noNamespaceSchemaLocation='CetControlParameters.xsd'><ParameterGroup  id='EthernetParameters' lockedForChanges='true'>";
                returnValue +=
                    " <Parameter id='IPAddress' lockedForChanges='true' value='" + ethernetParameters["IPAddress"] +
                    "'/>";
                returnValue += "<Parameter id='GatewayAddress' lockedForChanges='true' value='" +
                               ethernetParameters["GatewayAddress"] + "'/>";
                returnValue +=
                    "<Parameter id='Subnet' lockedForChanges='true' value='" + ethernetParameters["Subnet"] + "'/>";
                returnValue += "<Parameter id='DHCPEnabled' lockedForChanges='true' value='" +
                               ethernetParameters["DHCPEnabled"] + "'/>";
                returnValue += "<Parameter id='DeviceName' lockedForChanges='true' value='" +
                               ethernetParameters["DeviceName"] + "'/>";

                returnValue += "</ParameterGroup></CetControlParameters>";
            }
            return returnValue;
        }


    }
}
