/*
 * Drives a dialog that edits time-of-use parameters of the owner device's ENERGYMANAGEMENT
 * configuration. GET_PARAMETERS builds control infos for a fixed list of parameter ids.
 * ReadAndUpdateParameters reads the eight table parameters from the device and decodes bits 2–5 of
 * register 713 into four setting-bit parameters. Apply writes the modified ordinary parameters and
 * then builds one register value from the JSON bit mapping. That value has bits 8–15 set for
 * modified tables and is written before connections are closed and the apply service runs. The
 * communication provider and the mapping are created lazily and cached in fields, and the
 * inherited parameters dictionary is the shared state all three actions read.
 */
using AladdinSystemServices.Common;
using DtmCommonPresenter.Common;
using DtmCommonShared;
using DtmCommonShared.Common;
using KernelInterfaces.Techno;
using Newtonsoft.Json;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.EnergyMonitor
{
    public class TouConfigurationDialogPresenter : DtmCommonDialogBusinessPresenter
    {
        /// <summary>
        /// Define the type of service
        /// </summary>
        private const string APPLY_ACTION_SERVICE = "ApplyActionService";

        #region Private Fields

        /// <summary>
        /// Communication provider instance
        /// </summary>
        private CommunicationProvider communicationProvider;

        /// <summary>
        /// Deserialized from parametermapping.json; while null, no parameter is treated as a
        /// setting bit and GetBitMappedParameter returns an empty list.
        /// </summary>
        private ParameterMapping parameterMapping;

        #endregion

        #region Public Methods

        /// <summary>
        /// Treats the dialog actions
        /// </summary>
        /// <param name="actionId"></param>
        /// <param name="arguments"></param>
        /// <returns>PerformActionRspExt, or null for Apply</returns>
        public override UiResponseMessage PerformAction(string actionId, object arguments)
        {
            /// Define response message template
            UiResponseMessage response = null;

            // Apply returns a null response; ids not listed here go to the base presenter.
            switch (actionId)
            {
                case "GET_PARAMETERS":

                    // An argument that is not a string becomes null, which yields an empty list.
                    List<ParameterControlInfo> parameterInfos = GetParameters(arguments as string);

                    response = new PerformActionRspExt(panelId)
                    {
                        Result = parameterInfos,
                        Success = true,
                        ActionId = actionId
                    };
                    break;
                case "ReadAndUpdateParameters":
                    // Success is reported even when the device was not synchronized and nothing
                    // was read.
                    ReadAndUpdateParameters();

                    response = new PerformActionRspExt(panelId)
                    {
                        Success = true,
                        ActionId = actionId
                    };
                    break;
                case "Apply":
                    {
                        // Parameters to write/read to/from device
                        Dictionary<string, IParameter> identifiedToUpdateParameters = new Dictionary<string, IParameter>();

                        // D324 is kept whether or not it was modified; it seeds the register write
                        // when only ordinary parameters changed.
                        IParameter settingBitParameter = null;
                        // Only parameters whose Value attribute is marked Modified are collected
                        // for writing.
                        foreach (KeyValuePair<string, IParameter> item in parameters)
                        {
                            // Update parameters list
                            if (item.Value.GetAttribute("Value").Modified)
                            {
                                identifiedToUpdateParameters.Add(item.Value.Id, item.Value);
                            }

                            if ("D324".Equals(item.Value.Id))
                            {
                                settingBitParameter = item.Value;
                            }
                        }

                        // Parameters to update, Parameter SettingBit as Special update to Bit by bit write
                        List<IParameter> plainParam = new List<IParameter>();
                        List<IParameter> specialParam = new List<IParameter>();
                        foreach (KeyValuePair<string, IParameter> parameterItem in identifiedToUpdateParameters)
                        {
                            // Ids listed in the mapping's SettingBitParameters go to the register
                            // write; all others, including every one while the mapping is null,
                            // are written individually.
                            if (parameterItem.Value != null && ParameterMapping != null && ParameterMapping.SettingBitParameters.Contains(parameterItem.Value.Id))
                            {
                                specialParam.Add(parameterItem.Value);
                            }
                            else if (parameterItem.Value != null)
                            {
                                plainParam.Add(parameterItem.Value);
                            }
                        }

                        if (plainParam.Count > 0)
                        {
                            List<IParameter> writtenParam;
                            // The list of parameters actually written is not used afterwards.
                            CommunicationProvider?.WriteParameters(plainParam, out writtenParam);
                        }

                        // When only ordinary parameters changed, D324 is added so that the
                        // register is still written and can carry the table-change bits set below.
                        if (plainParam.Count > 0 && specialParam.Count == 0 )
                        {
                            specialParam.Add(settingBitParameter);
                        }

                        // Setting Bit Param, short address 713, 
                        // bit 2 - Use TOU schedule 1
                        // bit 3 - Use TOU schedule 2
                        // bit 4 - Use TOU calendar 1
                        // bit 5 - Use TOU calendar 2
                        if (specialParam.Count > 0) // Setting Bit (713) write
                        {
                            // Builds one value per setting-bit parameter whose mbAddress appears
                            // in SettingBitMapping; only the first is kept and written.
                            List<MappedParameter> mappedWritingParams = GetBitMappedParameter(specialParam);
                            if (mappedWritingParams != null && mappedWritingParams.Count > 0)
                            {
                                mappedWritingParams = new List<MappedParameter>{ mappedWritingParams[0] };
                            }

                            // For Efficiency: In order to reduce total read write actions, if Td schedule table parameter modified, 
                            // write Setting bit parameter short address 713 together with Td schedule table parameters 

                            if (identifiedToUpdateParameters.ContainsKey("D545") && mappedWritingParams != null && mappedWritingParams.Count > 0)
                            {
                                // Bits 8–15 flag the modified tables in this order: D545→8,
                                // D547→9, D546→10, D548→11, D551→12, D555→13, D552→14, D556→15.
                                mappedWritingParams[0].Value = mappedWritingParams[0].Value.SetBit(8, true);
                            }

                            if (identifiedToUpdateParameters.ContainsKey("D547") && mappedWritingParams != null && mappedWritingParams.Count > 0)
                            {
                                mappedWritingParams[0].Value = mappedWritingParams[0].Value.SetBit(9, true);
                            }

                            if (identifiedToUpdateParameters.ContainsKey("D546") && mappedWritingParams != null && mappedWritingParams.Count > 0)
                            {
                                mappedWritingParams[0].Value = mappedWritingParams[0].Value.SetBit(10, true);
                            }

                            if (identifiedToUpdateParameters.ContainsKey("D548") && mappedWritingParams != null && mappedWritingParams.Count > 0)
                            {
                                mappedWritingParams[0].Value = mappedWritingParams[0].Value.SetBit(11, true);
                            }

                            if (identifiedToUpdateParameters.ContainsKey("D551") && mappedWritingParams != null && mappedWritingParams.Count > 0)
                            {
                                mappedWritingParams[0].Value = mappedWritingParams[0].Value.SetBit(12, true);
                            }

                            if (identifiedToUpdateParameters.ContainsKey("D555") && mappedWritingParams != null && mappedWritingParams.Count > 0)
                            {
                                mappedWritingParams[0].Value = mappedWritingParams[0].Value.SetBit(13, true);
                            }

                            if (identifiedToUpdateParameters.ContainsKey("D552") && mappedWritingParams != null && mappedWritingParams.Count > 0)
                            {
                                mappedWritingParams[0].Value = mappedWritingParams[0].Value.SetBit(14, true);
                            }

                            if (identifiedToUpdateParameters.ContainsKey("D556") && mappedWritingParams != null && mappedWritingParams.Count > 0)
                            {
                                mappedWritingParams[0].Value = mappedWritingParams[0].Value.SetBit(15, true);
                            }

                            // An empty list reaches this call when no parameter could be mapped.
                            CommunicationProvider?.WriteParameters(mappedWritingParams);
                        }

                        // Connections are closed after both writes and before the system device
                        // service runs.
                        CommunicationProvider?.DisconnectAll();

                        // The service runs on every Apply that reaches this point, whether or not
                        // any parameter was modified.
                        if (systemDevice != null && systemDevice.SynchronousServiceExists(APPLY_ACTION_SERVICE)) // Systemdevice update special avatar bits.
                        {
                            // flag indicating whether to write to ses/device
                            systemDevice.ExecuteSynchronousDeviceService(APPLY_ACTION_SERVICE, new object[] { true });
                        }
                    }

                    break;
                default:
                    response = base.PerformAction(actionId, arguments);
                    break;
            }

            return response;
        }

        /// <summary>
        /// Gets the control infos of the time-of-use parameters
        /// </summary>
        /// <param name="ownerId">Owner identifier of the parameter brick</param>
        /// <returns>List of parameter control infos</returns>
        private List<ParameterControlInfo> GetParameters(string ownerId)
        {
            List<ParameterControlInfo> parameterInfos = new List<ParameterControlInfo>();
            // A null or empty owner id returns an empty list without touching the kernel.
            if (!string.IsNullOrEmpty(ownerId))
            {
                string  parameterBrickPath = string.Format(PARAMETER_BRICK_PATH, ownerId);
                ParametersManagerBrick parameterBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parameterBrickPath);
                if (parameterBrick != null)
                {
                    var configuration = parameterBrick.GetModel(DeviceParameters)?.GetConfiguration("ENERGYMANAGEMENT");
                    // This order fixes the order of the returned infos; ids absent from the
                    // configuration, or for which GetParameterInfo returns null, are skipped.
                    List<string> identifiedToLinkParameterIds = new List<string>
                    {
                        "D545", "D547", "D324", "D546", "D548", "D325",
                        "D551", "D555", "D232", "D552", "D556", "D233"
                    };
                    if (configuration != null)
                    {
                        foreach (string parameterId in identifiedToLinkParameterIds)
                        {
                            IParameter item = configuration.GetParameter(parameterId);
                            if (item != null)
                            {
                                ParameterControlInfo parameterInfo = GetParameterInfo(item);
                                if (parameterInfo != null)
                                {
                                    parameterInfos.Add(parameterInfo);
                                }
                            }
                        }
                    }
                }
            }

            return parameterInfos;
        }

        /// <summary>
        /// Read and Update parameters values from the device.
        /// </summary>
        private void ReadAndUpdateParameters()
        {
            // Parameters to read/write to/from device
            List<IParameter> toUpdateParameters = new List<IParameter>();
            // Setting bit parameters
            Dictionary<string, IParameter> settingBitParameters = new Dictionary<string, IParameter>();

            // The eight table parameters, the same ones flagged by bits 8–15 in Apply.
            List<string> todReadParameterIds = new List<string>
            {
                "D545", "D547", "D546", "D548", "D551", "D555", "D552", "D556"
            };

            // Filled from bits 2–5 of register 713 after the table read.
            List<string> settingBitParameterIds = new List<string>
            {
                "D324", "D325", "D232", "D233"
            };

            // Device is SYNCHRONIZED, so update values
            if (SynchronizedAttribute != null && SynchronizedYes.Equals(SynchronizedAttribute.AsString()) && CommunicationProvider != null)
            {
                // Filter parameters of this presenter
                foreach (KeyValuePair<string, IParameter> item in parameters)
                {
                    // update union list for reading and writing
                    if (todReadParameterIds.Contains(item.Value.Id))
                    {
                        toUpdateParameters.Add(item.Value);
                    }
                    else if (settingBitParameterIds.Contains(item.Value.Id))
                    {
                        settingBitParameters.Add(item.Value.Id, item.Value);
                    }
                }

                // Read parameters from device
                CommunicationProvider.ReadParameterAndUpdate(toUpdateParameters);

                // The unit id is taken from the first table parameter; with no table parameters,
                // register 713 is not read.
                if (toUpdateParameters.Count > 0)
                {
                    // Get device address
                    ushort address = communicationProvider.GetModbusUnitId(toUpdateParameters[0]);
                    ushort value;
                    // For example, a value with bits 2 and 4 set makes D324 and D232 true and D325
                    // and D233 false.
                    if (CommunicationProvider.ReadParameter(address, 713, out value))
                    {
                        // short address 324
                        settingBitParameters["D324"].GetAttribute("Value").ChangeFrom(this, value.IsBitSet(2), true);
                        // short address 325
                        settingBitParameters["D325"].GetAttribute("Value").ChangeFrom(this, value.IsBitSet(3), true);
                        // short address 232
                        settingBitParameters["D232"].GetAttribute("Value").ChangeFrom(this, value.IsBitSet(4), true);
                        // short address 233
                        settingBitParameters["D233"].GetAttribute("Value").ChangeFrom(this, value.IsBitSet(5), true);
                    }
                }

                // Closes the connections opened by the reads.
                CommunicationProvider.DisconnectAll();
            }
        }

        /// <summary>
        /// Builds the mapped register values of the given setting bit parameters
        /// </summary>
        /// <param name="bitParameters">Setting bit parameters</param>
        /// <returns>List of mapped parameters</returns>
        private List<MappedParameter> GetBitMappedParameter(List<IParameter> bitParameters)
        {
            List<MappedParameter> mappedParams = new List<MappedParameter>();

            if (ParameterMapping != null && bitParameters != null)
            {
                foreach (IParameter parameter in bitParameters)
                {
                    // Only a boxed ushort address counts; any other type skips the parameter.
                    object mbAddress = ((IAttribute)parameter.GetAttribute("mbAddress"))?.AsObject();
                    if (mbAddress is ushort)
                    {
                        ushort address = (ushort)mbAddress;

                        if (ParameterMapping.SettingBitMapping.ContainsKey(address))
                        {
                            MappedParameter mappedParam = new MappedParameter
                            {
                                PmId = parameter.PMId,
                                Address = address
                            };

                            // The register starts at zero, so bits not named in the mapping, or
                            // whose attribute is missing or not a ushort, are written as 0.
                            byte[] bytes = new byte[2];
                            BitArray bits = new BitArray(bytes);

                            // The model comes from the brick named by the parameter's PMId; if the
                            // port cast fails, the model is null and every bit stays 0.
                            IModel solarDeviceParameters = (kernel
                                .ElementsProvider
                                .GetElement<ParametersManagerBrick>(parameter.PMId)
                                .parameterManagerPort as AladdinParametersManager.IDtmCommonParametersManagerPort)
                                ?.GetModel(DeviceParameters);

                            // Each mapping entry pairs a bit index with an attribute path; the bit
                            // is set only when that attribute holds the ushort 1.
                            foreach (var bitMappingItem in ParameterMapping.SettingBitMapping[address])
                            {
                                IAttribute bitPmIdAttribute = solarDeviceParameters?.GetChild(bitMappingItem.Value) as IAttribute;
                                if (bitPmIdAttribute != null && bitPmIdAttribute.AsObject() is ushort)
                                {
                                    ushort bitValue = (ushort)bitPmIdAttribute.AsObject();
                                    bits[bitMappingItem.Key] = bitValue == 1;
                                }
                            }

                            bits.CopyTo(bytes, 0);
                            // Example: bits 2 and 4 set give bytes {0x14, 0x00}, which
                            // BitConverter reads as 20 on a little-endian machine.
                            mappedParam.Value = System.BitConverter.ToUInt16(bytes, 0);
                            mappedParams.Add(mappedParam);
                        }
                    }
                }
            }

            return mappedParams;
        }

        /// <summary>
        /// Get communication provider
        /// </summary>
        private CommunicationProvider CommunicationProvider
        {
            get
            {
                if (communicationProvider == null)
                {
                    // Created on first access from the kernel and the system device's protocols
                    // manager, then reused for every later read, write and disconnect.
                    communicationProvider = new CommunicationProvider(kernel, systemDevice?.protocolsManager);
                }

                return communicationProvider;
            }
        }

        /// <summary>
        /// Parameter mapping configuration
        /// </summary>
        private ParameterMapping ParameterMapping
        {
            get
            {
                string parameterMapFile = string.Empty;
                // Loading is attempted on each access until a mapping is obtained; once set, the
                // cached value is returned.
                if (parameterMapping == null)
                {
                    if (kernel != null && kernel.FilesManager != null && kernel.FilesManager.DataFolderZipped)
                    {
                        // With a zipped data folder the file is extracted to isolated storage and
                        // the first returned path is used.
                        string ISOParameterMapFile = kernel.GetFullAbsoluteDataPath(null, @"data\parametermapping.json");
                        parameterMapFile = kernel.FilesManager.ExtractFileToIsoLatedStorage(ISOParameterMapFile)[0];
                    }
                    else if (kernel != null && kernel.FilesManager != null)
                    {
                        parameterMapFile = Path.Combine(kernel.FilesManager.DataFolderAbsolutePath, "data/parametermapping.json");
                    }

                    // With no kernel or files manager the path stays empty, the check fails and
                    // the mapping remains null.
                    if (File.Exists(parameterMapFile))
                    {
                        using (StreamReader readFileContent = File.OpenText(parameterMapFile))
                        {
                            JsonSerializer serializer = new JsonSerializer();
                            // The as-cast leaves the mapping null if deserialization does not
                            // produce a ParameterMapping.
                            parameterMapping = serializer.Deserialize(readFileContent, typeof(ParameterMapping)) as ParameterMapping;
                        }
                    }
                }

                return parameterMapping;
            }
        }
        #endregion
    }
}
