/*
 * Presenter that builds a two-level tree of protection groups for a settings panel.
 * TreatCurrentRequest answers the GetSettingsSubGroup info request with GetSetingsSubGroups, which
 * looks up the device model from the client owner and data source ids. ProcessProtectionGroup
 * copies that group's direct subgroups as children. For load or electrical protection sources,
 * ProcessEnableDisableGroup then sets each child's enabled flag from a matching show/hide
 * parameter group.
 */
using System;
using System.Collections.Generic;
using DtmCommonPresenter.Common;
using DtmCommonShared;
using DtmCommonShared.Common;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.Settings
{
    public class SettingsGroupListPresenter : DtmCommonBusinessPresenter
    {
        #region Public methods
        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            UiResponseMessage toReturn = null;
            // Only GetInfoRqst is checked for the info id. A GetInfoRqst with any other id returns
            // null from here, while every other request type goes to the base presenter.
            if (request is GetInfoRqst tmp)
            {
                string infoId = tmp.InfoId;
                if ("GetSettingsSubGroup".Equals(infoId))
                {
                    toReturn = new GetInfoRsp(this.panelId) { Value = this.GetSetingsSubGroups() };
                }
            }
            else
            {
                toReturn = base.TreatCurrentRequest(request);
            }
            return toReturn;
        }
        #endregion

        #region Private Methods
        private ProtectionGroup GetSetingsSubGroups()
        {
            
            var clientOwnerId = this.GetPropertyValue(UIPropertyTypes.CLIENT_OWNER_ID) as string;
            var dataSourceId = this.GetPropertyValue(UIPropertyTypes.DATA_SOURCE_ID) as string;
            // The result is always a non-null group named after the data source id. With an empty
            // id, or a missing brick, model or group, it has no children.
            ProtectionGroup datagrp = new ProtectionGroup
            {
                Name = dataSourceId
            };
            if (!string.IsNullOrEmpty(clientOwnerId) && !string.IsNullOrEmpty(dataSourceId))
            {
                string paramBrickId = string.Format(PARAMETER_BRICK_PATH, clientOwnerId);
                ParametersManagerBrick systemAdapterBrick = this.kernel?.ElementsProvider?.GetElement<ParametersManagerBrick>(paramBrickId);
                IModel deviceModel = systemAdapterBrick?.GetModel(DeviceParameters);

                IGroup group = deviceModel?.GetGroup(string.Format(dataSourceId));
                this.ProcessProtectionGroup(group, datagrp);

                // The two checks are independent substring tests, so an id containing both names
                // gets both passes. The id is not compared to the group names exactly.
                if (dataSourceId.Contains("LoadProtection"))
                {
                    var loadEnableDisableGroup = deviceModel?.GetGroup("LoadProtectionEnableDisable");
                    if (loadEnableDisableGroup != null)
                    {
                        this.ProcessEnableDisableGroup(loadEnableDisableGroup, datagrp);
                    }
                }
                if (dataSourceId.Contains("ElectricalProtection"))
                {
                    var loadEnableDisableGroup = deviceModel?.GetGroup("PhaseSectionShowHide");
                    if (loadEnableDisableGroup != null)
                    {
                        this.ProcessEnableDisableGroup(loadEnableDisableGroup, datagrp);
                    }
                }
            }
            return datagrp;
        }

        /// <summary>
        /// Process the enable disable group
        /// </summary>
        private void ProcessEnableDisableGroup(IGroup enableDisableGroup, ProtectionGroup protectionGroup)
        {
            if (enableDisableGroup != null && protectionGroup != null)
            {
                IList<IParameter> parameters = enableDisableGroup.GetParameters();
                foreach (IParameter parameter in parameters)
                {
                    IAttribute valueAttribute = parameter.GetAttribute(AttributeIds.Att.Value);
                    if (valueAttribute != null)
                    {
                        // Parameter ids are mapped to child ids by removing every "D_", e.g.
                        // D_Overload becomes Overload. The child is enabled only when the value
                        // text equals CommonConstantsValues.SHOW. Parameters with no matching
                        // child are ignored, and children with no parameter keep their default
                        // flag.
                        string groupId = parameter.Id.Replace("D_", "");
                        ProtectionGroup foundGroup = protectionGroup.ProtectionGroups.Find(grp => grp.Id == groupId);
                        if (foundGroup != null)
                        {
                            foundGroup.isEnabled = valueAttribute.AsString() == CommonConstantsValues.SHOW;
                        }
                    }
                }
            }
        }

        private void ProcessProtectionGroup(IGroup group, ProtectionGroup protectionObject)
        {
            if (group != null && protectionObject != null)
            {
                if (!string.IsNullOrEmpty(group.Id))
                {
                    protectionObject.Id = group.Id;
                }
                var children = group.GetSubgroups();

                // Only the direct subgroups become children, one per subgroup in the order
                // returned. A child keeps its default name when it has no GroupName attribute, and
                // its default id when the subgroup id is empty.
                foreach (IGroup child in children)
                {
                    ProtectionGroup protectionGroup = new ProtectionGroup();
                    protectionObject.ProtectionGroups.Add(protectionGroup);
                    IExtendedAttribute tempAttribute = child.GetAttribute("GroupName");
                    if (tempAttribute != null)
                    {
                        protectionGroup.Name = tempAttribute.AsString();
                    }

                    if (!string.IsNullOrEmpty(child.Id))
                    {
                        protectionGroup.Id = child.Id;
                    }
                }
            }
        }
        #endregion
    }
}
