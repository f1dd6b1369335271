namespace ScopeGUI.Architecture.ScopeModel
{
    using ParametersManager.Valorizations.Configurations;
    using ParametersManager.Valorizations.Model;

    using ParametersManager.Valorizations.Attributes;

    /// <summary>
    /// The device scope attribute mapping configuration.
    /// </summary>
    public class DeviceScopeAttributeMapping
    {       private const string CONFIG_NAME_DEVICE_SCOPE_MAPPING = "DeviceScopeAttributeMapping";
        private const string SCOPE_MODEL_NAME = "ScopeDataPM";
        
        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceScopeAttributeMapping"/> class.
        /// </summary>
        /// <param name="scopeGUIBrick">
        /// The scope gui brick.
        /// </param>
        public DeviceScopeAttributeMapping(ScopeGUIBrick scopeGUIBrick)
        {
            var model = scopeGUIBrick.scopeParametersManagerPort.GetModel(SCOPE_MODEL_NAME);

            if (model != null)
            {
                var configuration = model.GetConfiguration(CONFIG_NAME_DEVICE_SCOPE_MAPPING);

                var mappedMaximumValue = configuration.GetAttribute("MappedMaximumValue") as StringAttribute;
                var mappedMinimumValue = configuration.GetAttribute("MappedMinimumValue") as StringAttribute;
                var mappedUnitLabel = configuration.GetAttribute("MappedUnitLabel") as StringAttribute;
                var mappedEditValue = configuration.GetAttribute("MappedEditValue") as StringAttribute;
                var mappedDisplayedValue = configuration.GetAttribute("MappedDisplayedValue") as StringAttribute;
                var mappedLongLabel = configuration.GetAttribute("MappedLongLabel") as StringAttribute;
                var mappedShortLabel = configuration.GetAttribute("MappedShortLabel") as StringAttribute;
                var mappedParameterCaption_Item1 = configuration.GetAttribute("MappedParameterCaption_Item1") as StringAttribute;
                var mappedParameterCaption_Item2 = configuration.GetAttribute("MappedParameterCaption_Item2") as StringAttribute;

                this.MaximumValue = mappedMaximumValue.Value;
                this.MinimumValue = mappedMinimumValue.Value;
                this.UnitLabel = mappedUnitLabel.Value;
                this.EditParamAttribName = mappedEditValue.Value;
                this.DisplayParamAttribName = mappedDisplayedValue.Value;
                this.ShortLabel = mappedShortLabel.Value;
                this.LongLabel = mappedLongLabel.Value;
                this.ParameterCaption = new[] { mappedParameterCaption_Item1.Value, mappedParameterCaption_Item2.Value };
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the maximum value parameter attribute name.
        /// </summary>
        public string MaximumValue { get; set; }

        /// <summary>
        /// Gets or sets the minimum value parameter attribute name.
        /// </summary>
        public string MinimumValue { get; set; }

        /// <summary>
        /// Gets or sets the unit label parameter attribute name.
        /// </summary>
        public string UnitLabel { get; set; }

        /// <summary>
        /// Gets or sets the short label parameter attribute name.
        /// </summary>
        public string ShortLabel { get; set; }

        /// <summary>
        /// Gets or sets the long label parameter attribute name.
        /// </summary>
        public string LongLabel { get; set; }

        /// <summary>
        /// Gets or sets the displayed value parameter attribute name.
        /// </summary>
        public string DisplayParamAttribName { get; set; }

        /// <summary>
        /// Gets or sets the edit value parameter attribute name.
        /// </summary>
        public string EditParamAttribName { get; set; }

        /// <summary>
        /// Gets or sets the read only parameter attribute name.
        /// </summary>
        public string ReadOnlyAttributeName { get; set; }

        /// <summary>
        /// Gets or sets the parameter caption.
        /// </summary>
        public string[] ParameterCaption { get; set; }

        #endregion
    }
}
