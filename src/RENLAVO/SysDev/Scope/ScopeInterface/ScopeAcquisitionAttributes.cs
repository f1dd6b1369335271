/*
 * Fetches the acquisition-state attributes of the scope model's "ScopeAcquisition" configuration
 * once, at construction, and keeps them as handles that the scope services read and write. The
 * current, last and new state attributes, and the last error pair, are kept through the generic
 * IExtendedAttribute interface. The others are cast with "as", so an attribute stored under
 * another type leaves its property null rather than throwing.
 */
using System.Collections.Generic;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Parameters;

namespace RENLAVO.SysDev.Scope.ScopeInterface
{
    /// <summary>
    /// The state of the acquisition (configuration "ScopeAcquisition").
    /// </summary>
    public class ScopeAcquisitionAttributes
    {
        public ScopeAcquisitionAttributes(IConfiguration configuration)
        {
            this.ScopeStateCurrentAttr = configuration.GetAttribute("ScopeStateCurrent");
            this.ScopeStateLastAttr = configuration.GetAttribute("ScopeStateLast");
            this.ScopeStateNewAttr = configuration.GetAttribute("ScopeStateNew");
            this.RemainingRecordingTimeAttr = configuration.GetAttribute("RemainingRecordingTime") as DoubleAttribute;
            this.StartRecordingTimeAttr = configuration.GetAttribute("StartRecordingTime") as DoubleAttribute;
            // Run, StartEnable, StopEnable and ScopeConfigChanged must be boolean attributes in
            // the model; if one is not, its property here is null.
            this.RunAttr = configuration.GetAttribute("Run") as BooleanAttribute;
            this.StartEnableAttr = configuration.GetAttribute("StartEnable") as BooleanAttribute;
            this.StopEnableAttr = configuration.GetAttribute("StopEnable") as BooleanAttribute;
            this.StatusAttr = configuration.GetAttribute("Status") as StringAttribute;
            this.ScopeConfigChangedAttr = configuration.GetAttribute("ScopeConfigChanged") as BooleanAttribute;
            this.LastErrorServiceAttr = configuration.GetAttribute("LastErrorService");
            this.LastErrorMessageAttr = configuration.GetAttribute("LastErrorMessage");
        }

        public IExtendedAttribute ScopeStateCurrentAttr { get; private set; }

        public IExtendedAttribute ScopeStateLastAttr { get; private set; }

        /// <summary>
        /// DeviceScopeService writes the state returned by a device's Run into this attribute with
        /// ChangeFromString, and only when that state is not null.
        /// </summary>
        public IExtendedAttribute ScopeStateNewAttr { get; private set; }

        public DoubleAttribute RemainingRecordingTimeAttr { get; private set; }

        public DoubleAttribute StartRecordingTimeAttr { get; private set; }

        public BooleanAttribute RunAttr { get; private set; }

        public BooleanAttribute StartEnableAttr { get; private set; }

        public BooleanAttribute StopEnableAttr { get; private set; }

        public StringAttribute StatusAttr { get; private set; }

        public BooleanAttribute ScopeConfigChangedAttr { get; private set; }

        public IExtendedAttribute LastErrorServiceAttr { get; private set; }

        public IExtendedAttribute LastErrorMessageAttr { get; private set; }
    }
}
