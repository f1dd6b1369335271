/*
 * Keeps the per-slot name attribute tables of the shared AvatarInformation element up to date.
 * Avatar slots map to the D67 value attribute of the IDENTIFICATION configuration. Device slots
 * map to the D498 value of INFORMATION. The AvatarInformation property creates that element once
 * and registers it with the kernel's elements provider, so bricks of the same kernel share one set
 * of tables. DeviceNameAttr_ValueChanged then keeps the device entry for this brick's owner
 * present only while its name is non-empty.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.ElementsProvider;
using DtmCommonShared;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;

namespace AladdinParametersManager
{
    public partial class AladdinParametersManagerBrick : ParametersManagerBrick
    {
        #region Private methods

        /// <summary>
        /// Does nothing unless the model, slot id and node type are all given. An avatar node
        /// overwrites its slot's entry, so a repeated call for the same slot replaces the entry
        /// rather than duplicating it.
        /// </summary>
        private void UpdateAvatarInfoDefaultNameCollections(IModel model, string slotId, string nodeType)
        {
            if (model != null && !string.IsNullOrEmpty(slotId) && !string.IsNullOrEmpty(nodeType))
            {
                if("Avatar".Equals(nodeType))
                {
                    IExtendedAttribute nameAttr = model.GetConfiguration("IDENTIFICATION")?.GetParameter("D67")?.GetAttribute(AttributeType.Value);
                    if(nameAttr != null && AvatarInformation != null && AvatarInformation.AvatarNameAttributes != null)
                    {
                        if (AvatarInformation.AvatarNameAttributes.Keys.Contains(slotId))
                        {
                            AvatarInformation.AvatarNameAttributes[slotId] = nameAttr;
                        }
                        else
                        {
                            AvatarInformation.AvatarNameAttributes.Add(slotId, nameAttr);
                        }
                    }
                }
                // Not an else: the DEV#Drive slot id qualifies even when the node type is Avatar,
                // so a single call can fill both tables.
                if("Device".Equals(nodeType) || "DEV#Drive".Equals(slotId))
                {
                    IExtendedAttribute nameAttr = model.GetConfiguration("INFORMATION")?.GetParameter("D498")?.GetAttribute(AttributeType.Value);
                    if(nameAttr != null)
                    {
                        // Subscribed before the emptiness test, so a device whose name is empty
                        // now still gets listed by the handler once it is named. Each call adds
                        // one more subscription.
                        nameAttr.ValueChanged += DeviceNameAttr_ValueChanged;
                        if(AvatarInformation != null && AvatarInformation.DeviceNameAttributes != null && !string.IsNullOrEmpty(nameAttr.AsString()))
                        {
                            if(!AvatarInformation.DeviceNameAttributes.Keys.Contains(slotId))
                            {
                                AvatarInformation.DeviceNameAttributes.Add(slotId, nameAttr);
                            }
                            if ("DEV#Drive$DEV#Slot0".Equals(slotId) && string.IsNullOrEmpty(nameAttr.AsString()))
                            {
                                AvatarInformation.DeviceNameAttributes.Remove(this.elementOwner?.Id);
                            }
                        }
                    }
                }
            }
        }

        private void DeviceNameAttr_ValueChanged(object sender, IAttribute attribute)
        {
            if (attribute != null && AvatarInformation != null)
            {
                // Keyed by this brick's owner id. An empty new name removes the entry that was
                // just added or updated, so the table lists only named devices.
                if (AvatarInformation.DeviceNameAttributes.ContainsKey(this.elementOwner?.Id))
                {
                    AvatarInformation.DeviceNameAttributes[this.elementOwner?.Id] = attribute;
                }
                else
                {
                    AvatarInformation.DeviceNameAttributes.Add(this.elementOwner?.Id, attribute);
                }
                if (string.IsNullOrEmpty(attribute.AsString()))
                {
                    AvatarInformation.DeviceNameAttributes.Remove(this.elementOwner?.Id);
                }
            }
        }

        #endregion private methods

        #region Properties

        private AvatarInformation AvatarInformation
        {
            get
            {
                // Lazy. The first read either registers a new element under elementId or adopts
                // the one already registered, then caches it for later reads.
                if (avatarInformation == null)
                {
                    if (!this.kernel.ElementsProvider.ContainsElement(AvatarInformation.elementId))
                    {
                        avatarInformation = new AvatarInformation();
                        this.kernel.ElementsProvider.RegisterElement(AvatarInformation.elementId, avatarInformation);
                    }
                    else
                    {
                        avatarInformation = this.kernel.ElementsProvider.GetElement<AvatarInformation>(AvatarInformation.elementId);
                    }
                }
                return avatarInformation;
            }
        }

        #endregion properties
    }
}
