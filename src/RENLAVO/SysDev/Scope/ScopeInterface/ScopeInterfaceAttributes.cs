/*
 * Gives the device side of the scope one entry point into the scope parameters model: it keeps the
 * port at construction, and builds every configuration wrapper only when GetAttributes is called.
 */
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Model;

namespace RENLAVO.SysDev.Scope.ScopeInterface
{
    /// <summary>
    /// The attributes of the scope data model ("ScopeDataPM") the device side of the scope reads and writes.
    /// </summary>
    public class ScopeInterfaceAttributes
    {
        private const string SCOPE_MODEL_NAME = "ScopeDataPM";

        private readonly IParametersManagerPort scopePM;

        public ScopeInterfaceAttributes(IParametersManagerPort scopePM)
        {
            this.scopePM = scopePM;
        }

        /// <summary>
        /// Every wrapper property stays null until GetAttributes has run, so it must be called
        /// before any of them is read.
        /// </summary>
        public ScopeServicesAttributes ScopeServices { get; private set; }

        public ScopeAcquisitionAttributes ScopeAcquisition { get; private set; }

        public ScopeConfigAttributes ScopeConfig { get; private set; }

        public DeviceScopeAttributeMappingAttributes DeviceScopeAttributeMapping { get; private set; }

        public ScopeTraceChannelLinksAttributes ScopeTraceChannelLinks { get; private set; }

        public ScopeTracesAttributes ScopeTraces { get; private set; }

        /// <summary>
        /// The model is looked up by name on each call and all six wrappers are replaced, so a
        /// second call rebinds them to the model's configurations at that moment.
        /// </summary>
        public void GetAttributes()
        {
            IModel model = this.scopePM.GetModel(SCOPE_MODEL_NAME);
            this.ScopeServices = new ScopeServicesAttributes(model.GetConfiguration("ScopeServices"));
            this.ScopeAcquisition = new ScopeAcquisitionAttributes(model.GetConfiguration("ScopeAcquisition"));
            this.ScopeConfig = new ScopeConfigAttributes(model);
            this.DeviceScopeAttributeMapping = new DeviceScopeAttributeMappingAttributes(model.GetConfiguration("DeviceScopeAttributeMapping"));
            this.ScopeTraceChannelLinks = new ScopeTraceChannelLinksAttributes(model.GetConfiguration("ScopeTraceChannelLinks"));
            this.ScopeTraces = new ScopeTracesAttributes(model.GetConfiguration("ScopeTraces"));
        }
    }
}
