/*
 * Extends the avatar info presenter for pump avatars. Initialize resolves five parameters and
 * attributes from the avatar's own device model, using its CLIENT_OWNER_ID slot. Decrement and
 * write both refuse to leave D1072 and D1083 at "0" together, turning a "0" into "1" whenever the
 * other one reads zero. After any write of a listed code, the RangeChanged flags on three
 * parameters are toggled. Initialize must run before editing; otherwise the fields stay null and
 * both the guard and the toggles do nothing.
 */
using System.Collections.Generic;
using DtmCommonShared.Common;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using UIMessagesLibrary.UISpecificMessages;
using DtmCommonPresenter.Common;
using DtmCommonShared;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using System;
using ParametersManager.Valorizations.Parameters;

namespace DtmCommonPresenter
{
    public class PumpAvatarInfoPresenter : AvatarInfoPresenter
    {
        IAttribute pvInputNumberAttr;
        IAttribute pvSwitchNumberAttr;
        IParameter pvControlInput0SourceParameter;
        IParameter pvControlInput1SourceParameter;
        IParameter combinedPvControlParameter;
        /// <summary>
        /// Codes whose successful or failed write triggers the RangeChanged toggles in
        /// WriteEditModeValue.
        /// </summary>
        List<string> dataIdRequireRangeChange = new List<string>() { "D1067", "D1068", "D1069", "D1070", "D1071", "D1072", "D1078", "D1079", "D1080", "D1081", "D1082", "D1083" };

        /// <summary>
        /// The base result is returned unchanged even when the slot id is empty or the brick is
        /// missing. In that case every field stays null through the null-conditionals.
        /// </summary>
        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            bool result = base.Initialize(controlsInfo);
            IModel DeviceParam = null;
            string avatarSlotId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
            if (!string.IsNullOrEmpty(avatarSlotId))
            {
                string paramModelPath = string.Format(PARAMETER_BRICK_PATH, avatarSlotId);
                ParametersManagerBrick paramManagerBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(paramModelPath);
                DeviceParam = paramManagerBrick?.GetModel(DeviceParameters);
            }

            IConfiguration CONFIGURATION = DeviceParam?.GetConfiguration("CONFIGURATION");
            IConfiguration AIMANAGEMENT = DeviceParam?.GetConfiguration("AIMANAGEMENT");
            IConfiguration DIMANAGEMENT = DeviceParam?.GetConfiguration("DIMANAGEMENT");

            pvControlInput0SourceParameter = AIMANAGEMENT?.GetParameter("D1085");
            pvControlInput1SourceParameter = AIMANAGEMENT?.GetParameter("D1086");
            combinedPvControlParameter = CONFIGURATION?.GetParameter("D1094");

            // These two value attributes feed the mutual not-both-zero check used by decrement and
            // write.
            pvInputNumberAttr = AIMANAGEMENT?.GetParameter("D1072")?.GetAttribute("Value");
            pvSwitchNumberAttr = DIMANAGEMENT?.GetParameter("D1083")?.GetAttribute("Value");
            return result;
        }

        /// <summary>
        /// Example: for an id containing D1072, if the base returns "0" and the switch-number
        /// attribute reads 0, the result is "1". A missing attribute makes the lifted comparison
        /// false, so no bump happens. Only a string "0" from the base matches.
        /// </summary>
        public override object GetDecrementedEditModeValue(string parameterId, string currentValue)
        {
            var decValue = base.GetDecrementedEditModeValue(parameterId, currentValue);
            // The decrement path matches with Contains on the id, while the write path compares
            // ParameterCode exactly.
            if (parameterId != null && parameterId.Contains("D1072") && object.Equals(decValue, "0") && pvSwitchNumberAttr?.AsString().ToUInt() == 0)
            {
                decValue = "1";
            }
            else if(parameterId != null && parameterId.Contains("D1083") && object.Equals(decValue, "0") && pvInputNumberAttr?.AsString().ToUInt() == 0)
            {
                decValue = "1";
            }
            return decValue;
        }

        public override object WriteEditModeValue(ParameterControlInfo controlInfo, bool forceWrite, bool isWritable)
        {
            // The correction happens before the base write, so the value stored is already "1".
            if (controlInfo != null && "D1072".Equals(controlInfo.ParameterCode) && object.Equals(controlInfo.Value, "0") && pvSwitchNumberAttr?.AsString().ToUInt() == 0)
            {
                controlInfo.Value = "1";
            }
            else if (controlInfo != null && "D1083".Equals(controlInfo.ParameterCode) && object.Equals(controlInfo.Value, "0") && pvInputNumberAttr?.AsString().ToUInt() == 0)
            {
                controlInfo.Value = "1";
            }
            object success = base.WriteEditModeValue(controlInfo, forceWrite, isWritable);
            // Runs after the base write whatever it returned. Each listed code therefore fires the
            // toggles.
            if(controlInfo != null && dataIdRequireRangeChange.Contains(controlInfo.ParameterCode))
            {
                BooleanAttribute rangeChanged = pvControlInput0SourceParameter?.GetAttribute("RangeChanged") as BooleanAttribute;
                if (rangeChanged != null)
                {
                    // Passing the negated current value flips the flag, so every write is seen as
                    // a change regardless of the flag's previous state.
                    rangeChanged.ChangeFrom(this, !rangeChanged.AsBoolean(), true);
                }
                rangeChanged = pvControlInput1SourceParameter?.GetAttribute("RangeChanged") as BooleanAttribute;
                if (rangeChanged != null)
                {
                    rangeChanged.ChangeFrom(this, !rangeChanged.AsBoolean(), true);
                }

                // The combined parameter comes from CONFIGURATION, not AIMANAGEMENT, but is
                // toggled the same way.
                rangeChanged = combinedPvControlParameter?.GetAttribute("RangeChanged") as BooleanAttribute;
                if (rangeChanged != null)
                {
                    rangeChanged.ChangeFrom(this, !rangeChanged.AsBoolean(), true);
                }
            }          
            return success;
        }
    }
}
