/*
 * Binds the five system scope request attributes of "ScopeServices" as UInt32EnumAttribute. It
 * then reads each request's "Enable" property, and the "ProcessKeepTrace" property of the start
 * acquisition request only. The attribute names are the service ids the System… classes pass to
 * SystemScopeService, for example "SystemStartAcquisition". "SystemGetScopeData" has no request
 * attribute here.
 */
using System.Collections.Generic;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Parameters;

namespace RENLAVO.SysDev.Scope.ScopeInterface
{
    /// <summary>
    /// The scope services the HMI asks for (configuration "ScopeServices"), with their "Enable" properties.
    /// </summary>
    public class ScopeServicesAttributes
    {
        public ScopeServicesAttributes(IConfiguration configuration)
        {
            this.SystemStartAcquisitionAttr = configuration.GetAttribute("SystemStartAcquisition") as UInt32EnumAttribute;
            this.SystemStopAcquisitionAttr = configuration.GetAttribute("SystemStopAcquisition") as UInt32EnumAttribute;
            this.SystemConfigureScopeAttr = configuration.GetAttribute("SystemConfigureScope") as UInt32EnumAttribute;
            this.SystemForceTriggerStartAttr = configuration.GetAttribute("SystemForceTriggerStart") as UInt32EnumAttribute;
            this.SystemForceTriggerStopAttr = configuration.GetAttribute("SystemForceTriggerStop") as UInt32EnumAttribute;

            // The properties are read from the cast requests. All five requests must therefore
            // exist as UInt32EnumAttribute; if one is null, calling GetProperty on it throws a
            // NullReferenceException before the remaining properties are set.
            this.SystemStartAcquisitionEnablePrt = this.SystemStartAcquisitionAttr.GetProperty("Enable") as BooleanAttribute;
            this.SystemStopAcquisitionEnablePrt = this.SystemStopAcquisitionAttr.GetProperty("Enable") as BooleanAttribute;
            this.SystemConfigureScopeEnablePrt = this.SystemConfigureScopeAttr.GetProperty("Enable") as BooleanAttribute;
            this.SystemForceTriggerStartEnablePrt = this.SystemForceTriggerStartAttr.GetProperty("Enable") as BooleanAttribute;
            this.SystemForceTriggerStopEnablePrt = this.SystemForceTriggerStopAttr.GetProperty("Enable") as BooleanAttribute;
            // ProcessKeepTrace is read from the start acquisition request only; the other four
            // requests contribute only their Enable property.
            this.SystemStartAcquisitionProcessKeepTracePrt = this.SystemStartAcquisitionAttr.GetProperty("ProcessKeepTrace") as BooleanAttribute;
        }

        public UInt32EnumAttribute SystemStartAcquisitionAttr { get; private set; }

        public UInt32EnumAttribute SystemStopAcquisitionAttr { get; private set; }

        public UInt32EnumAttribute SystemConfigureScopeAttr { get; private set; }

        public UInt32EnumAttribute SystemForceTriggerStartAttr { get; private set; }

        public UInt32EnumAttribute SystemForceTriggerStopAttr { get; private set; }

        /// <summary>
        /// Each Enable property belongs to its own request attribute, one per service, in the same
        /// order as the requests above.
        /// </summary>
        public BooleanAttribute SystemStartAcquisitionEnablePrt { get; private set; }

        public BooleanAttribute SystemStopAcquisitionEnablePrt { get; private set; }

        public BooleanAttribute SystemConfigureScopeEnablePrt { get; private set; }

        public BooleanAttribute SystemForceTriggerStartEnablePrt { get; private set; }

        public BooleanAttribute SystemForceTriggerStopEnablePrt { get; private set; }

        public BooleanAttribute SystemStartAcquisitionProcessKeepTracePrt { get; private set; }
    }
}
