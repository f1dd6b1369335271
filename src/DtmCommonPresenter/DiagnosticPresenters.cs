/*
 * Mirrors six digital I/O values of a device into six companion attributes as "1"/"0" text, and
 * reports output states to the HMI. Initialize finds the device model through the parameters brick
 * named by CLIENT_OWNER_ID. It looks up four input attributes (D238–D241), two output attributes
 * (D259, D260) and their D_Input/D_Output companions, and subscribes only to the source
 * attributes. Each change handler writes the new boolean into its companion, and the output
 * handlers also push a status message. UnlinkDeviceParameters removes those subscriptions, and
 * GetInfoIdValue answers "OutputCmds" with both output states. DiagnosticPresenter declares no
 * members of its own.
 */
using DtmCommonPresenter.Common;
using DtmCommonShared;
using DtmCommonShared.Common;
using GUILibraryInterfaces;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Model;
using System;
using System.Collections.Generic;
using UIMessagesLibrary.UISpecificMessages;
using Color = System.Drawing.Color;
using DtmCommonPresenter.Properties;

namespace DtmCommonPresenter
{
    namespace Diagnostics
    {
        /// <summary>
        /// Declares no members, so it behaves exactly as DtmCommonBusinessPresenter.
        /// </summary>
        public class DiagnosticPresenter : DtmCommonBusinessPresenter
        { }

        public class DigitalIODeviceStatusPresenter : DeviceInfoPresenter
        {
            /// <summary>
            /// Stays null when CLIENT_OWNER_ID is missing or empty, and then no attribute below is
            /// resolved or subscribed.
            /// </summary>
            private IModel deviceModel;
            /// <summary>
            /// Source attributes whose ValueChanged events drive the companions; each is null if
            /// its path is absent from the model.
            /// </summary>
            private IAttribute digitalInput00Attr;
            private IAttribute digitalInput01Attr;
            private IAttribute digitalInput02Attr;
            private IAttribute digitalInput03Attr;
            private IAttribute digitalOutput00Attr;
            private IAttribute digitalOutput01Attr;

            /// <summary>
            /// Companion attributes that are only written by the handlers and never subscribed; a
            /// null companion makes its handler skip the write.
            /// </summary>
            private IAttribute d_Input00Attr;
            private IAttribute d_Input01Attr;
            private IAttribute d_Input02Attr;
            private IAttribute d_Input03Attr;
            private IAttribute d_Output00Attr;
            private IAttribute d_Output01Attr;


            public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
            {
                // Base initialization runs first, and its result is returned unchanged whether or
                // not the device model was found.
                bool result = base.Initialize(controlsInfo);

                string ownerId = GetPropertyValue("CLIENT_OWNER_ID") as String;

                if (!String.IsNullOrEmpty(ownerId))
                {
                    // The brick path comes from formatting PARAMETER_BRICK_PATH with the owner id.
                    var partialPath = string.Format(PARAMETER_BRICK_PATH, ownerId);
                    var brick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(partialPath);
                    deviceModel = brick.GetModel(DeviceParameters);
                }

                if (deviceModel != null)
                {
                    // Companions need no null check here because every later write uses the
                    // null-conditional operator.
                    d_Input00Attr = deviceModel.GetChild("CFG#DIMANAGEMENT|PRM#D_Input00|ATB#Value") as IAttribute;
                    d_Input01Attr = deviceModel.GetChild("CFG#DIMANAGEMENT|PRM#D_Input01|ATB#Value") as IAttribute;
                    d_Input02Attr = deviceModel.GetChild("CFG#DIMANAGEMENT|PRM#D_Input02|ATB#Value") as IAttribute;
                    d_Input03Attr = deviceModel.GetChild("CFG#DIMANAGEMENT|PRM#D_Input03|ATB#Value") as IAttribute;
                    d_Output00Attr = deviceModel.GetChild("CFG#DOMANAGEMENT|PRM#D_Output00|ATB#Value") as IAttribute;
                    d_Output01Attr = deviceModel.GetChild("CFG#DOMANAGEMENT|PRM#D_Output01|ATB#Value") as IAttribute;

                    // Each source is subscribed only when found, and UnlinkDeviceParameters
                    // repeats the same null checks so it never detaches from a null attribute.
                    digitalInput00Attr = deviceModel.GetChild("CFG#DIMANAGEMENT|PRM#D238|ATB#Value") as IAttribute;
                    if (digitalInput00Attr != null)
                    {
                        digitalInput00Attr.ValueChanged += DigitalInput00Attr_ValueChanged;
                    }
                    digitalInput01Attr = deviceModel.GetChild("CFG#DIMANAGEMENT|PRM#D239|ATB#Value") as IAttribute;
                    if (digitalInput01Attr != null)
                    {
                        digitalInput01Attr.ValueChanged += DigitalInput01Attr_ValueChanged;
                    }
                    digitalInput02Attr = deviceModel.GetChild("CFG#DIMANAGEMENT|PRM#D240|ATB#Value") as IAttribute;
                    if (digitalInput02Attr != null)
                    {
                        digitalInput02Attr.ValueChanged += DigitalInput02Attr_ValueChanged;
                    }
                    digitalInput03Attr = deviceModel.GetChild("CFG#DIMANAGEMENT|PRM#D241|ATB#Value") as IAttribute;
                    if (digitalInput03Attr != null)
                    {
                        digitalInput03Attr.ValueChanged += DigitalInput03Attr_ValueChanged;
                    }
                    digitalOutput00Attr = deviceModel.GetChild("CFG#DOMANAGEMENT|PRM#D259|ATB#Value") as IAttribute;
                    if (digitalOutput00Attr != null)
                    {
                        digitalOutput00Attr.ValueChanged += DigitalOutput00Attr_ValueChanged;
                    }
                    digitalOutput01Attr = deviceModel.GetChild("CFG#DOMANAGEMENT|PRM#D260|ATB#Value") as IAttribute;
                    if (digitalOutput01Attr != null)
                    {
                        digitalOutput01Attr.ValueChanged += DigitalOutput01Attr_ValueChanged;
                    }
                }

                return result;
            }

            /// <summary>
            /// Detaches every handler added in Initialize before base unlinking runs, so no further
            /// change reaches this presenter's companions or the HMI.
            /// </summary>
            protected override void UnlinkDeviceParameters()
            {
                if (digitalInput00Attr != null)
                {
                    digitalInput00Attr.ValueChanged -= DigitalInput00Attr_ValueChanged;
                }
                if (digitalInput01Attr != null)
                {
                    digitalInput01Attr.ValueChanged -= DigitalInput01Attr_ValueChanged;
                }
                if (digitalInput02Attr != null)
                {
                    digitalInput02Attr.ValueChanged -= DigitalInput02Attr_ValueChanged;
                }
                if (digitalInput03Attr != null)
                {
                    digitalInput03Attr.ValueChanged -= DigitalInput03Attr_ValueChanged;
                }
                if (digitalOutput00Attr != null)
                {
                    digitalOutput00Attr.ValueChanged -= DigitalOutput00Attr_ValueChanged;
                }
                if (digitalOutput01Attr != null)
                {
                    digitalOutput01Attr.ValueChanged -= DigitalOutput01Attr_ValueChanged;
                }

                base.UnlinkDeviceParameters();
            }

            protected override UiResponseMessage GetInfoIdValue(string infoId)
            {
                UiResponseMessage result = null;
                // "OutputCmds" is answered here and never reaches base; if either output attribute
                // is missing the result stays null.
                if ("OutputCmds".Equals(infoId))
                {
                    if (digitalOutput00Attr != null && digitalOutput01Attr != null)
                    {
                        // Reply value is a two-entry dictionary, e.g. { Output00: true, Output01:
                        // false }.
                        result = new GetInfoRsp(panelId)
                        {
                            Value = new Dictionary<string, Boolean>()
                                                                    {
                                                                        { "Output00", digitalOutput00Attr.AsBoolean() },
                                                                        { "Output01", digitalOutput01Attr.AsBoolean() }
                                                                    }
                        };
                    }
                }
                else
                {
                    result = base.GetInfoIdValue(infoId);
                }

                return result;
            }
            private void DigitalInput00Attr_ValueChanged(object sender, IAttribute attribute)
            {
                // The boolean becomes text, e.g. true gives "1" and false gives "0", which is the
                // form written into the companion attribute.
                String val = attribute.AsBoolean() ? "1" : "0";
                // Companions are updated only when a source changes, so nothing is copied at
                // initialization.
                d_Input00Attr?.ChangeFrom(this, val, true);
            }
            private void DigitalInput01Attr_ValueChanged(object sender, IAttribute attribute)
            {
                String val = attribute.AsBoolean() ? "1" : "0";
                d_Input01Attr?.ChangeFrom(this, val, true);
            }
            private void DigitalInput02Attr_ValueChanged(object sender, IAttribute attribute)
            {
                String val = attribute.AsBoolean() ? "1" : "0";
                d_Input02Attr?.ChangeFrom(this, val, true);
            }
            private void DigitalInput03Attr_ValueChanged(object sender, IAttribute attribute)
            {
                String val = attribute.AsBoolean() ? "1" : "0";
                d_Input03Attr?.ChangeFrom(this, val, true);
            }

            private void DigitalOutput00Attr_ValueChanged(object sender, IAttribute attribute)
            {
                // Output handlers repeat the same 1/0 mirroring as the input handlers.
                String val = attribute.AsBoolean() ? "1" : "0";
                d_Output00Attr?.ChangeFrom(this, val, true);
                // Outputs also push the raw boolean to the HMI under "Output00CmdStatus", while
                // input changes are not sent.
                SendInfoToHmi("Output00CmdStatus", attribute.AsBoolean());
            }

            private void DigitalOutput01Attr_ValueChanged(object sender, IAttribute attribute)
            {
                String val = attribute.AsBoolean() ? "1" : "0";
                d_Output01Attr?.ChangeFrom(this, val, true);
                // Same as output 00, under "Output01CmdStatus".
                SendInfoToHmi("Output01CmdStatus", attribute.AsBoolean());
            }
        }
    }
}
