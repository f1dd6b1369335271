/*
 * Builds and keeps current a table of PV status rows for the HMI: five input readings and five
 * switch states, each with a configured name and a visibility flag. A "GetPVStatusData" request
 * resolves the device model from the client owner id and reads the AIMANAGEMENT and DIMANAGEMENT
 * configurations. It returns the initial rows and subscribes to every attribute it read. Later
 * value, scale, unit or name changes push one row under "UpdatePVStatusData", while a change to
 * either configured count pushes all rows. UnlinkDeviceParameters detaches those handlers and
 * empties the shared collections.
 */
using System.Collections.Generic;
using DtmCommonPresenter.Common;
using DtmCommonPresenter.Properties;
using DtmCommonShared.Common;
using DtmCommonShared.Model;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Model;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.Diagnostics
{
   public class PVStatusPresenter : DtmCommonBusinessPresenter
    {
        /// <summary>
        /// Input status ids in display order; a row's position here is compared with the configured
        /// input count, so with a count of 3, D1062 to D1064 are visible and D1065 and D1066 are
        /// hidden.
        /// </summary>
        List<string> pvInputsStatusDataIds = new List<string>(){"D1062","D1063","D1064","D1065","D1066"};
        /// <summary>
        /// Switch status ids, used the same way against the switch count; a count of 0 hides all
        /// five rows.
        /// </summary>
        List<string> pvSwitchStatusDataIds = new List<string>(){"D1073","D1074","D1075","D1076","D1077"};
        /// <summary>
        /// Input status id to its Value attribute, read whenever an input row's text is rebuilt.
        /// </summary>
        Dictionary<string, IAttribute> pvInputStatusAttributes = new Dictionary<string, IAttribute>();
        /// <summary>
        /// Scale and Unit attributes of the input parameters, kept only so their handlers can be
        /// detached later.
        /// </summary>
        List<IAttribute> pvInputStatusOtherAttributes = new List<IAttribute>();
        IAttribute pvInputNumberAttr;
        IAttribute pvSwitchNumberAttr;
        Dictionary<string, IAttribute> pvSwitchStatusAttributes = new Dictionary<string, IAttribute>();
        /// <summary>
        /// This and the next three collections stay null until GetPvStatusData first runs, which is
        /// why UnlinkDeviceParameters null-checks them; this one maps any status id, input or
        /// switch, to that row's name attribute.
        /// </summary>
        Dictionary<string , IAttribute> pvSettingAndNameMapping;
        /// <summary>
        /// Reverse lookup from a switch Value attribute to its status id, letting the switch
        /// handler ignore attributes it never subscribed.
        /// </summary>
        Dictionary<IAttribute , string> pvSwitchStatusAttributesDataIdMap;
        /// <summary>
        /// Name attribute to the status Value attribute of the same row, for inputs and switches,
        /// so a rename can be handled as a status change.
        /// </summary>
        Dictionary<IAttribute , IAttribute> pvInputSwitchNameStatusAttributesMap;
        List<IAttribute> pvSwitchNameAttributes;
        List<IAttribute> pvInputNameAttributes;
       /// <summary>
        /// Return the value of the contorl identified by the infoId
        /// </summary>
        /// <param name="infoId">Control id</param>
        /// <returns>Control value</returns>
        protected override UiResponseMessage GetInfoIdValue(string infoId)
        {
            UiResponseMessage result = null;
           // Each such request rebuilds every collection and subscription from the device model;
           // any other id is left to the base presenter.
           if ("GetPVStatusData".Equals(infoId))
              {
                  result = new GetInfoRsp(panelId) { Value = GetPvStatusData() };
              }
           else
           {
              result = base.GetInfoIdValue(infoId);

           }

           return result;
        }

       protected override void UnlinkDeviceParameters()
        {
            // Each subscription made in GetPvStatusData is removed with the same handler it was
            // added with before its collection is cleared; the two count attributes are
            // unsubscribed but left assigned.
            if (pvInputStatusAttributes != null)
            {
                foreach(var item in pvInputStatusAttributes)
                {
                    item.Value.ValueChanged -= OnPvInputStatusChanged;
                }
                pvInputStatusAttributes.Clear();
            }
            if (pvInputStatusOtherAttributes != null)
            {
                foreach (var item in pvInputStatusOtherAttributes)
                {
                    item.ValueChanged -= OnPvInputStatusChanged;
                }
                pvInputStatusOtherAttributes.Clear();
            }
            
            if (pvInputNameAttributes != null)
            {
                foreach (var item in pvInputNameAttributes)
                {
                    item.ValueChanged -= OnPvInputNameChanged;
                }
                pvInputNameAttributes.Clear();
            }
            if (pvSwitchStatusAttributes != null)
            {
                foreach (var item in pvSwitchStatusAttributes)
                {
                    item.Value.ValueChanged -= OnPvSwitchStatusChanged;
                }
                pvSwitchStatusAttributes.Clear();
            }
            if (pvSwitchNameAttributes != null)
            {
                foreach (var item in pvSwitchNameAttributes)
                {
                    item.ValueChanged -= OnPvSwitchNameChanged;
                }
                pvSwitchNameAttributes.Clear();
            }
            if (pvInputNumberAttr != null)
            {
                pvInputNumberAttr.ValueChanged -= OnPvInputSwitchNumberChanged;
            }
            if (pvSwitchNumberAttr != null)
            {
                pvSwitchNumberAttr.ValueChanged -= OnPvInputSwitchNumberChanged;
            }
            if (pvSettingAndNameMapping != null)
            {
                pvSettingAndNameMapping.Clear();
            }
            if (pvSwitchStatusAttributesDataIdMap != null)
            {
                pvSwitchStatusAttributesDataIdMap.Clear();
            }
            if (pvInputSwitchNameStatusAttributesMap != null)
            {
                pvInputSwitchNameStatusAttributesMap.Clear();
            }
            base.UnlinkDeviceParameters();
        }
        /// <summary>
        /// Formats the CLIENT_OWNER_ID property into PARAMETER_BRICK_PATH, fetches that brick
        /// through the kernel and returns its DeviceParameters model. An empty owner id, a missing
        /// kernel or a missing brick each yield null.
        /// </summary>
        IModel GetDeviceModel()
        {
            var deviceCode = GetPropertyValue("CLIENT_OWNER_ID") as string;
            if (!string.IsNullOrEmpty(deviceCode) && kernel != null)
            {
                var deviceBrickPath = string.Format(PARAMETER_BRICK_PATH, deviceCode);
                var brick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(deviceBrickPath);
                if (brick != null)
                {
                    return brick.GetModel(DeviceParameters);
                }
            }
            return null;
        }
        private List<PVStatusData> GetPvStatusData()
        {
            // Fresh collections are created first so rows from an earlier call never mix with this
            // one.
            pvInputStatusAttributes = new Dictionary<string, IAttribute>();
            pvInputStatusOtherAttributes = new List<IAttribute>();
            pvSwitchStatusAttributes = new Dictionary<string, IAttribute>();
            pvSettingAndNameMapping = new Dictionary<string, IAttribute>();
            pvSwitchStatusAttributesDataIdMap = new Dictionary<IAttribute , string>();
            pvInputSwitchNameStatusAttributesMap = new Dictionary<IAttribute , IAttribute >();
            List<PVStatusData> pvStatusDatas = new List<PVStatusData>();
            var deviceModel = GetDeviceModel();
            
            // With a null model both configurations are null, both blocks below are skipped and an
            // empty list is returned.
            var pvInputConfig = deviceModel?.GetConfiguration("AIMANAGEMENT");
            var pvSwitchConfig = deviceModel?.GetConfiguration("DIMANAGEMENT");
            pvInputNumberAttr = pvInputConfig?.GetChild("PRM#D1072|ATB#Value") as IAttribute;
            // Input rows need the count attribute D1072; without it no input row is produced or
            // subscribed.
            if (pvInputConfig != null && pvInputNumberAttr != null)
            {
                pvInputNumberAttr.ValueChanged += OnPvInputSwitchNumberChanged;
                var pvInput1NameAttr = pvInputConfig.GetChild("PRM#D1067|ATB#Value") as IAttribute;
                var pvInput2NameAttr = pvInputConfig.GetChild("PRM#D1068|ATB#Value") as IAttribute;
                var pvInput3NameAttr = pvInputConfig.GetChild("PRM#D1069|ATB#Value") as IAttribute;
                var pvInput4NameAttr = pvInputConfig.GetChild("PRM#D1070|ATB#Value") as IAttribute;
                var pvInput5NameAttr = pvInputConfig.GetChild("PRM#D1071|ATB#Value") as IAttribute;
                // Name attributes D1067 to D1071 pair by position with the status ids, so the
                // third name labels D1064. Each must resolve whenever its status parameter does,
                // since it is read and used as a dictionary key below.
                pvInputNameAttributes = new List<IAttribute>()
                {
                   pvInput1NameAttr,pvInput2NameAttr,pvInput3NameAttr,pvInput4NameAttr,pvInput5NameAttr
                };
                for (int index = 0; index < 5; index++)
                {
                    var stattusParameter = pvInputConfig.GetParameter(pvInputsStatusDataIds[index]);
                    var stattusParamKey = stattusParameter?.Id;
                    var valueAttr = stattusParameter?.GetAttribute("Value");
                    var scaleAttr = stattusParameter?.GetAttribute("Scale");
                    var unitAttr = stattusParameter?.GetAttribute("Unit");
                    // A parameter lacking any of Value, Scale or Unit gives no row; the
                    // ContainsKey test keeps a repeated id from throwing on Add.
                    if (valueAttr != null && scaleAttr != null && unitAttr != null && !pvInputStatusAttributes.ContainsKey(stattusParamKey))
                    {
                        pvInputStatusAttributes.Add(stattusParamKey, valueAttr);
                        pvInputStatusOtherAttributes.Add(scaleAttr);
                        pvInputStatusOtherAttributes.Add(unitAttr);
                        pvSettingAndNameMapping[stattusParamKey] = pvInputNameAttributes[index];
                        var pvInName = pvInputNameAttributes[index].AsString();
                        // IndexOf gives back the loop index, since the key came from the same
                        // list; the row is visible when that index is below the count.
                        int currnetIndex = pvInputsStatusDataIds.IndexOf(stattusParamKey);
                        uint num = pvInputNumberAttr.AsString().ToUInt();
                        bool isVisiable = currnetIndex < num;
                        string strValue = GetDisplayModeValueWithUnit(valueAttr);
                        pvStatusDatas.Add(new PVStatusData() { Id = stattusParamKey, Value = strValue, Name = pvInName, Visible = isVisiable });
                        // Scale and Unit share the Value handler because they change the displayed
                        // text of the same row.
                        valueAttr.ValueChanged += OnPvInputStatusChanged;
                        scaleAttr.ValueChanged += OnPvInputStatusChanged;
                        unitAttr.ValueChanged += OnPvInputStatusChanged;
                        pvInputSwitchNameStatusAttributesMap.Add(pvInputNameAttributes[index],valueAttr);
                        pvInputNameAttributes[index].ValueChanged += OnPvInputNameChanged;
                    }
                }
            }
            // Switch rows follow the same pattern with count D1083, names D1078 to D1082 and only
            // a Value attribute, shown as the On or Off resource text.
            pvSwitchNumberAttr = pvSwitchConfig?.GetChild("PRM#D1083|ATB#Value") as IAttribute;
            if (pvSwitchConfig != null && pvSwitchNumberAttr != null)
            {
                pvSwitchNumberAttr.ValueChanged += OnPvInputSwitchNumberChanged;
                var pvSwitch1NameAttr = pvSwitchConfig.GetChild("PRM#D1078|ATB#Value") as IAttribute;
                var pvSwitch2NameAttr = pvSwitchConfig.GetChild("PRM#D1079|ATB#Value") as IAttribute;
                var pvSwitch3NameAttr = pvSwitchConfig.GetChild("PRM#D1080|ATB#Value") as IAttribute;
                var pvSwitch4NameAttr = pvSwitchConfig.GetChild("PRM#D1081|ATB#Value") as IAttribute;
                var pvSwitch5NameAttr = pvSwitchConfig.GetChild("PRM#D1082|ATB#Value") as IAttribute;
                pvSwitchNameAttributes = new List<IAttribute>()
                {
                   pvSwitch1NameAttr,pvSwitch2NameAttr,pvSwitch3NameAttr,pvSwitch4NameAttr,pvSwitch5NameAttr
                };
                for (int index = 0; index < 5; index++)
                {
                    var stattusParameter = pvSwitchConfig.GetParameter(pvSwitchStatusDataIds[index]);
                    var stattusParamKey = stattusParameter?.Id;
                    var extendedAttribute = stattusParameter?.GetAttribute("Value");
                    if (extendedAttribute != null && !pvSwitchStatusAttributes.ContainsKey(stattusParamKey))
                    {
                        pvSwitchStatusAttributes.Add(stattusParamKey, extendedAttribute);
                        // Recorded in reverse as well, so OnPvSwitchStatusChanged can find the id
                        // from the attribute alone.
                        pvSwitchStatusAttributesDataIdMap.Add(extendedAttribute, stattusParamKey);
                        pvSettingAndNameMapping[stattusParamKey] = pvSwitchNameAttributes[index];
                        var pvInName = pvSwitchNameAttributes[index].AsString();
                        string strValue = string.Empty;
                        int currnetIndex = pvSwitchStatusDataIds.IndexOf(stattusParamKey);
                        uint num = pvSwitchNumberAttr.AsString().ToUInt();
                        bool isVisiable = currnetIndex < num;
                        strValue = extendedAttribute.AsBoolean() ? Resources.On_Text : Resources.Off_Text;
                        pvStatusDatas.Add(new PVStatusData() { Id = stattusParamKey, Value = strValue, Name = pvInName, Visible = isVisiable });
                        extendedAttribute.ValueChanged += OnPvSwitchStatusChanged;
                        pvInputSwitchNameStatusAttributesMap.Add(pvSwitchNameAttributes[index], extendedAttribute);
                        pvSwitchNameAttributes[index].ValueChanged += OnPvSwitchNameChanged;
                    }
                }
            }
            // Input rows come first, followed by switch rows.
            return pvStatusDatas;
        }

        /// <summary>
        /// A count change can flip the visibility of any row, so every row is resent rather than
        /// one.
        /// </summary>
        private void OnPvInputSwitchNumberChanged(object sender, IAttribute attribute)
        {
            RefreshPvStatusData();
        }

        /// <summary>
        /// Serves the Value, Scale and Unit attributes alike by taking the id from the changed
        /// attribute's parent and then reading the cached Value attribute, so a unit change still
        /// reports the current value. That parent id must be a key stored by GetPvStatusData.
        /// </summary>
        void OnPvInputStatusChanged(object sender, IAttribute attribute)
        {
            var parameterKey = attribute.Parent?.Id;
            var strValue = GetDisplayModeValueWithUnit(pvInputStatusAttributes[parameterKey]);
            var pvInName = pvSettingAndNameMapping[parameterKey].AsString();
            int currnetIndex = pvInputsStatusDataIds.IndexOf(parameterKey);
            uint num = pvInputNumberAttr.AsString().ToUInt();
            bool isVisible = currnetIndex < num;
            SendInfoToHmi("UpdatePVStatusData", new PVStatusData() { Id = parameterKey, Value = strValue, Name = pvInName, Visible = isVisible });
        }

        /// <summary>
        /// Attributes absent from the reverse map, including all of them before GetPvStatusData
        /// first runs, are ignored.
        /// </summary>
        void OnPvSwitchStatusChanged(object sender, IAttribute attribute)
        {
            if(pvSwitchStatusAttributesDataIdMap!=null &&  pvSwitchStatusAttributesDataIdMap.ContainsKey(attribute))
            {
                var parameterKey = pvSwitchStatusAttributesDataIdMap[attribute];

                var strValue = attribute.AsBoolean() ? Resources.On_Text : Resources.Off_Text;
                var pvInName = pvSettingAndNameMapping[parameterKey].AsString();
                int currnetIndex = pvSwitchStatusDataIds.IndexOf(parameterKey);
                uint num = pvSwitchNumberAttr.AsString().ToUInt();
                bool isVisible = currnetIndex < num;
                SendInfoToHmi("UpdatePVStatusData", new PVStatusData() { Id = parameterKey, Value = strValue, Name = pvInName, Visible = isVisible }); }
        }
        /// <summary>
        /// Rebuilds all rows from the cached attributes without querying the device model again,
        /// and sends them as one list under the same message id used for single-row updates.
        /// </summary>
        void RefreshPvStatusData()
        {
            List<PVStatusData> pvStatusDatas = new List<PVStatusData>();
            foreach (var statusParamValue in pvInputStatusAttributes)
            {
                // The id comes from the attribute's parent and must match the key it is stored
                // under.
                var parameterKey = statusParamValue.Value.Parent?.Id;
                var strValue = GetDisplayModeValueWithUnit(pvInputStatusAttributes[parameterKey]);
                var pvInName = pvSettingAndNameMapping[parameterKey].AsString();
                int currnetIndex = pvInputsStatusDataIds.IndexOf(parameterKey);
                uint num = pvInputNumberAttr.AsString().ToUInt();
                bool isVisiable = currnetIndex < num;
                pvStatusDatas.Add(new PVStatusData() { Id = parameterKey, Value = strValue, Name = pvInName, Visible = isVisiable });
            
            }
            foreach (var statusParamValue in pvSwitchStatusAttributes)
            {
                var parameterKey = statusParamValue.Key;
                var strValue = statusParamValue.Value.AsBoolean() ? Resources.On_Text : Resources.Off_Text;
                var pvInName = pvSettingAndNameMapping[parameterKey].AsString();
                int currnetIndex = pvSwitchStatusDataIds.IndexOf(parameterKey);
                uint num = pvSwitchNumberAttr.AsString().ToUInt();
                bool isVisiable = currnetIndex < num;
                pvStatusDatas.Add(new PVStatusData() { Id = parameterKey, Value = strValue, Name = pvInName, Visible = isVisiable });
            }
            
            SendInfoToHmi("UpdatePVStatusData", pvStatusDatas);
        }

        /// <summary>
        /// A rename resolves to the row's Value attribute and reuses the status handler, which
        /// reads the new name from pvSettingAndNameMapping.
        /// </summary>
        void OnPvInputNameChanged(object sender, IAttribute attribute)
        {
            if (pvInputSwitchNameStatusAttributesMap != null && pvInputSwitchNameStatusAttributesMap.ContainsKey(attribute))
            {
                OnPvInputStatusChanged(sender,pvInputSwitchNameStatusAttributesMap[attribute]);
            }
        }

        /// <summary>
        /// The same for switches; the switch handler accepts that Value attribute because it is in
        /// the reverse map.
        /// </summary>
        void OnPvSwitchNameChanged(object sender, IAttribute attribute)
        {
            if (pvInputSwitchNameStatusAttributesMap != null && pvInputSwitchNameStatusAttributesMap.ContainsKey(attribute))
            {
                OnPvSwitchStatusChanged(sender, pvInputSwitchNameStatusAttributesMap[attribute]);
            }
        }
    }
}
