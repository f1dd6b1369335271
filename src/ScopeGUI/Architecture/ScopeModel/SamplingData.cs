namespace ScopeGUI.Architecture.ScopeModel
{
    using ParametersManager.Architecture;
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Configurations;
    using ParametersManager.Valorizations.Model;

    using ScopeCommon;

    /// <summary>
    /// Sampling selected for a scope (duration, rate and preset), kept in the "Sampling" configuration of the scope
    /// model (ScopeDataPM).
    /// </summary>
    public class SamplingData
    {
        private readonly ScopeType scopeType;

        private DoubleAttribute modelDuration;

        private DoubleAttribute modelRate;

        private StringAttribute modelPresetRate;

        /// <summary>
        /// Initializes a new instance of the <see cref="SamplingData"/> class.
        /// </summary>
        /// <param name="scopeType">The scope type.</param>
        /// <param name="scopeParameter">The scope parameter.</param>
        public SamplingData(ScopeType scopeType, IParametersManagerPort scopeParameter)
        {
            this.scopeType = scopeType;
            this.LoadModel(scopeParameter);
        }

        /// <summary>
        /// Gets or sets the selected duration (-1: as long as the sampling window).
        /// </summary>
        public double Duration
        {
            get { return this.modelDuration.AsString().ToDouble(); }
            set { this.modelDuration.ChangeFrom(this, value); }
        }

        /// <summary>
        /// Gets or sets the selected sampling rate.
        /// </summary>
        public double Rate
        {
            get { return this.modelRate.AsString().ToDouble(); }
            set { this.modelRate.ChangeFrom(this, value); }
        }

        /// <summary>
        /// Gets or sets the selected preset.
        /// </summary>
        public string PresetRate
        {
            get { return this.modelPresetRate.Value; }
            set { this.modelPresetRate.ChangeFrom(this, value); }
        }

        /// <summary>
        /// Loads the model.
        /// </summary>
        /// <param name="scopeParameter">The scope parameter.</param>
        private void LoadModel(IParametersManagerPort scopeParameter)
        {
            IModel scopeModel = scopeParameter.GetModel("ScopeDataPM");
            IConfiguration sampling = scopeModel.GetConfiguration(this.scopeType == ScopeType.Slow ? "Slow" : "Fast").GetSubConfiguration("Sampling");

            this.modelDuration = (DoubleAttribute)sampling.GetAttribute("SelectedDuration");
            this.modelRate = (DoubleAttribute)sampling.GetAttribute("SelectedRate");
            this.modelPresetRate = (StringAttribute)sampling.GetAttribute("SelectedPresetRate");
        }
    }
}
