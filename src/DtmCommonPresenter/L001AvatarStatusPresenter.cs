/*
 * Adds one diagnostic bit, D88, to the avatar status presenter. Initialize maps the attribute to
 * its HMI key, subscribes to its changes and sends its current value, and the handler forwards
 * each later change under that key. UnlinkDeviceParameters removes those subscriptions and empties
 * the map before the base unlinks its own, so no handler of this class outlives the link.
 */
using RENLAVO.FM;


using DtmCommonPresenter.Common;
using DtmCommonShared;
using DtmCommonShared.Common;

using GUILibraryInterfaces;

using KernelInterfaces.Techno;

using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;



using UIMessagesLibrary;
using UIMessagesLibrary.UISpecificMessages;

using DtmCommonPresenter.Properties;

using System;
using System.Collections.Generic;
using System.Timers;

using Color = System.Drawing.Color;

namespace DtmCommonPresenter
{
    namespace Diagnostics
    {
        public class L001AvatarStatusPresenter : AvatarStatusPresenter
        {
            /// <summary>
            /// Maps each attribute to its HMI key. It also holds the subscriptions that
            /// UnlinkDeviceParameters has to undo.
            /// </summary>
            private Dictionary<IAttribute, String> bitParameterMapping = new Dictionary<IAttribute, String>();

            public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
            {
                bool result = base.Initialize(controlsInfo);

                if (avatarDeviceModel != null)
                {
                    // D88
                    IAttribute attr = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D88|ATB#Value") as IAttribute;
                    if (attr != null)
                    {
                        // The indexer, unlike Add, does not throw if the attribute is already
                        // mapped.
                        bitParameterMapping[attr] = "D88";
                        attr.ValueChanged += OnAttribute_ValueChanged;

                        SendInfoToHmi("D88", attr.AsBoolean());
                    }
                }

                return result;
            }

            protected override void UnlinkDeviceParameters()
            {
                if (bitParameterMapping != null)
                {
                    foreach (var item in bitParameterMapping)
                    {
                        item.Key.ValueChanged -= OnAttribute_ValueChanged;
                    }
                    // The map is cleared after unsubscribing, so a later Initialize starts from an
                    // empty map.
                    bitParameterMapping.Clear();
                }

                base.UnlinkDeviceParameters();
            }

            private void OnAttribute_ValueChanged(object sender, IAttribute attribute)
            {
                // Events from attributes not in the map, or arriving after unlink has cleared it,
                // are ignored.
                if ((attribute != null) && (bitParameterMapping != null) && (bitParameterMapping.ContainsKey(attribute)))
                {
                    SendInfoToHmi(bitParameterMapping[attribute], attribute.AsBoolean());
                }
            }
        }
    }
}
