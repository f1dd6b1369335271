/*
 * Applies a CetControlParameters XML document to the drive's Ethernet and protocol parameters.
 * ExecuteService takes the XML from a string first argument or, failing that, from the
 * ControlParameters attribute of the environment parameter model. ReadControlParameters then
 * parses it into an id-to-value dictionary. Initialize must run next, because it looks up the
 * device parameter model and stores the target attributes in fields that UpdateParameterModel
 * writes through. After writing, the root device's ParametersManagerServices is asked to set
 * UpdateSignatureFlag when that service exists.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ArchitectureLayer.Architecture.Attributes;
using RENLAVO.SysDev.Architecture;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Model;
using System.Net;
using RENLAVO.SysDev.System;
using DtmCommonShared.Common;
using ParametersManager.Services;

namespace AladdinDeviceServicesV1.Common
{
    class SetCurrentControlParameters : InputService
    {
        private const string ServiceId = "SetCurrentControlParameters";
        /// <summary>
        /// These element ids go after kernel.DomainId to locate parameter manager bricks;
        /// environmentPM below names the same element as EnvironmentModuleElementId.
        /// </summary>
        const string DeviceModuleElementId = "#DEV#Drive#DeviceModule.CD.ParameterModel";
        const string EnvironmentModuleElementId = "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel";
        const string SystemModuleElementId = "#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel";
        const string DEVICE_PARAMETERS_MODEL = "DeviceParameters";
        const string GENERIC_INFORMATION = "GenericInformation";
        const string VALUE_ATTRIBUTE = "Value";
        const string EDITING_ATTRIBUTE = "editing";
        /// <summary>
        /// Same attribute path that GetCurrentControlParameters writes its XML to.
        /// </summary>
        private const string controlParametersPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ControlParameters";
        private const string environmentPM = "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel";

        private readonly IDeviceBrick systemDeviceBrick;
        private readonly IDeviceBrick deviceBrick;


        #region FieldbusParameters
        /// <summary>
        /// Filled by each successful Initialize and used only by UpdateParameterModel. When either
        /// configuration is missing, they keep whatever an earlier call stored.
        /// </summary>
        private IAttribute networkNameAttr;
        private IAttribute fieldbusIpModeAttribute;
        private IAttribute fieldbusIpAttribute;
        private IAttribute fieldbusSubnetAttribute;
        private IAttribute fieldbusGatewayAttribute;
        private IAttribute filedbusProtocolAttribute;
        #endregion

        #region constructor
        public SetCurrentControlParameters(DeviceBrick serviceOwner) : base(ServiceId, serviceOwner)
        {
            if (serviceOwner != null)
            {
                deviceBrick = serviceOwner;
                // The root device, not the owner, is the one asked to run
                // ParametersManagerServices after an update.
                systemDeviceBrick = deviceBrick.GetRootDevice();
            }
        }
        #endregion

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
            Dictionary<string, string> ethernetParameters = null;
            string controlParameterString = null;

            // old caller : parameter is set by another service -> always set it 
            if (parameters != null && parameters.Length > 0 && parameters[0] is string)
            {
                controlParameterString = parameters[0].ToString();
            }
            else // new caller : read it from the environment parameter model
            {
                // Reached when parameters is null or empty, or its first element isn't a string. A
                // missing kernel, domain id, brick or non-empty attribute leaves
                // controlParameterString null, and nothing is applied.
                if (kernel != null && kernel.DomainId != null)
                {
                    var environmentParameterModel = kernel.ElementsProvider.GetElement(kernel.DomainId + environmentPM) as ParametersManagerBrick;
                    if (environmentParameterModel != null)
                    {
                        var controlParameters = environmentParameterModel.GetElement(controlParametersPath) as IAttribute;

                        if (controlParameters != null && !string.IsNullOrEmpty(controlParameters.AsString()))
                        {
                            controlParameterString = controlParameters.AsString();
                        }
                    }
                }
            }
            // valid data -> try to apply these changes
            if (!string.IsNullOrEmpty(controlParameterString))
            {
                // LoadXml inside ReadControlParameters throws XmlException on malformed text, and
                // that exception propagates out of this service.
                ethernetParameters = ReadControlParameters(controlParameterString);
                // Initialize has to come before UpdateParameterModel, which writes through the
                // attribute fields it fills; a missing device brick skips the update.
                if (Initialize())
                {
                    UpdateParameterModel(ethernetParameters);
                }
            }

            // The result is true whether or not anything was written, including when no XML was
            // found.
            return new object[] { true };
        }


        bool Initialize()
        {
            var success = false;
            // Resolved afresh on each call. This local shadows the deviceBrick field, which holds
            // the service owner rather than the parameter manager brick.
            var deviceBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(kernel.DomainId + DeviceModuleElementId);
            var environmentParameterModel = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(kernel.DomainId + EnvironmentModuleElementId);
            var sysDeviceModel = environmentParameterModel.parameterManagerPort;
            // Success only means the device brick was found. It stays true when either
            // configuration is missing, and the attribute fields are then left unchanged.
            if (deviceBrick != null)
            {
                var configurationEthernetParameters = deviceBrick.GetModel(DEVICE_PARAMETERS_MODEL).GetConfiguration("COMM.ETHERNET");
                var configurationSafetys = deviceBrick.GetModel(DEVICE_PARAMETERS_MODEL).GetConfiguration("CONFIGURATION");
                if (configurationEthernetParameters != null && configurationSafetys != null)
                {
                    //Fieldbus
                    networkNameAttr = configurationEthernetParameters.GetParameter("D664").GetAttribute(VALUE_ATTRIBUTE);
                    fieldbusIpModeAttribute = configurationEthernetParameters.GetParameter("D662").GetAttribute(VALUE_ATTRIBUTE);
                    fieldbusIpAttribute = configurationEthernetParameters.GetParameter("D235").GetAttribute(VALUE_ATTRIBUTE);
                    fieldbusSubnetAttribute = configurationEthernetParameters.GetParameter("D236").GetAttribute(VALUE_ATTRIBUTE);
                    fieldbusGatewayAttribute = configurationEthernetParameters.GetParameter("D503").GetAttribute(VALUE_ATTRIBUTE);

                    // The protocol selection comes from D529 in the CONFIGURATION configuration,
                    // while the other five attributes come from COMM.ETHERNET.
                    filedbusProtocolAttribute = configurationSafetys.GetParameter("D529").GetAttribute(VALUE_ATTRIBUTE);
                }
                success = true;
            }
            return success;
        }

        private Dictionary<string, string> ReadControlParameters(string controlParameters)
        {
            var returnValue = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(controlParameters))
            {
                var xmlDocument = new XmlDocument();
                // With no resolver, the document doesn't fetch external DTDs or entities that the
                // input refers to.
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(controlParameters);

                // Only the first ParameterGroup is read; any later groups are ignored.
                var controlParameterList = xmlDocument.GetElementsByTagName("ParameterGroup");
                if (controlParameterList.Count > 0)
                {
                    var parameterDataList = controlParameterList[0].ChildNodes;
                    if (parameterDataList.Count > 0)
                    {
                        for (var i = 0; i < parameterDataList.Count; i++)
                        {
                            // we have to read the data via method Xmlnode.Attributes, because we don't know the order of the attributes in the xml file
                            string idToWrite = null;
                            string valueToWrite = null;

                            // For example, <Parameter id='Subnet' lockedForChanges='true'
                            // value='x'/> yields the pair Subnet to x; lockedForChanges and any
                            // other attribute are ignored.
                            foreach (XmlAttribute attribute in parameterDataList[i].Attributes)
                            {
                                if (attribute.Name == "id")
                                    idToWrite = attribute.Value;
                                else if (attribute.Name == "value")
                                    valueToWrite = attribute.Value;
                            }

                            // Children missing either attribute are skipped, and for a repeated id
                            // the first occurrence wins because later ones aren't added.
                            if (idToWrite != null && valueToWrite != null && !returnValue.ContainsKey(idToWrite))
                                returnValue.Add(idToWrite, valueToWrite);
                        }
                    }
                }
            }
            return returnValue;
        }


        private bool UpdateParameterModel(Dictionary<string, string> ethernetParameters)
        {
            // An empty dictionary, as from XML without a usable ParameterGroup, leaves every
            // attribute untouched and skips the signature flag.
            if (ethernetParameters != null && ethernetParameters.Count > 0)
            {

                string ipValue;
                // TryGetValue sets the variable to null for an absent key, so missing entries
                // reach the writes below as null.
                ethernetParameters.TryGetValue("IPAddress", out ipValue);
                string gatewayAddress;
                ethernetParameters.TryGetValue("GatewayAddress", out gatewayAddress);
                string subnet;
                ethernetParameters.TryGetValue("Subnet", out subnet);
                string dhcpEnabledString;
                ethernetParameters.TryGetValue("DHCPEnabled", out dhcpEnabledString);
                string deviceName;
                ethernetParameters.TryGetValue("DeviceName", out deviceName);

                // AddressMode and EtherNetMode aren't in the five entries
                // GetCurrentControlParameters emits. When AddressMode is present, it overrides
                // DHCPEnabled.
                var foundEnabledAddressMode = ethernetParameters.TryGetValue("AddressMode", out var addressMode);
                ethernetParameters.TryGetValue("EtherNetMode", out var edtResilience);


                if (foundEnabledAddressMode)
                {
                    // BOOTP gives "BOOTP" and FIXED gives "Fixed Address". Any other value,
                    // including "DHCP" or a different case such as "fixed", falls back to "DHCP".
                    var addressModeString = "DHCP";
                    switch (addressMode)
                    {
                        case "BOOTP":
                            addressModeString = "BOOTP";
                            break;
                        case "FIXED":
                            addressModeString = "Fixed Address";
                            break;
                    }
                    fieldbusIpModeAttribute.ChangeFromString(this, addressModeString, true);
                }
                else // older format, DHCP or Fixed
                {
                    bool dhcpEnabled;
                    // Boolean.TryParse ignores case and surrounding whitespace, so "True" selects
                    // DHCP. A missing, unparseable or false value, such as "yes", selects "Fixed
                    // Address".
                    if (Boolean.TryParse(dhcpEnabledString, out dhcpEnabled) && dhcpEnabled)
                    {
                        fieldbusIpModeAttribute.ChangeFromString(this, "DHCP", true);
                    }
                    else
                    {
                        fieldbusIpModeAttribute.ChangeFromString(this, "Fixed Address", true);
                    }
                }

                if (fieldbusIpAttribute != null)
                {
                    // Addresses are stored as the uint that IpStringToUint produces from the
                    // address string, matching the uint that GetCurrentControlParameters unboxes
                    // when reading these attributes.
                    fieldbusIpAttribute.ChangeFrom(this, ipValue.IpStringToUint(), true);
                }

                if (fieldbusIpAttribute != null)
                {
                    fieldbusGatewayAttribute.ChangeFrom(this, gatewayAddress.IpStringToUint(), true);
                }

                if (fieldbusIpAttribute != null)
                {
                    fieldbusSubnetAttribute.ChangeFrom(this, subnet.IpStringToUint(), true);
                }

                if (networkNameAttr != null)
                {
                    // The device name is written as the raw string, which is null when the
                    // DeviceName entry is absent.
                    networkNameAttr.ChangeFrom(this, deviceName, true);
                }

                if (filedbusProtocolAttribute != null)
                {
                    // Only an exact, case-sensitive "EtherNetIP" selects "EIP". Anything else,
                    // including an absent EtherNetMode, selects "MBTCP".
                    var edtInterfaceString = "EtherNetIP".Equals(edtResilience) ? "EIP" : "MBTCP";
                    filedbusProtocolAttribute.ChangeFromString(this, edtInterfaceString, true);
                }

                if (systemDeviceBrick != null && systemDeviceBrick.SynchronousServiceExists("ParametersManagerServices"))
                {
                    // Runs only when the dictionary held entries, passing PMServicesType.Runtime,
                    // the name UpdateSignatureFlag and true.
                    var arguments = new object[] { PMServicesType.Runtime, "UpdateSignatureFlag", true };
                    systemDeviceBrick.ExecuteSynchronousDeviceService("ParametersManagerServices", arguments);
                }
            }
            // Always returns true; ExecuteService ignores the result.
            return true;
        }
    }
}
