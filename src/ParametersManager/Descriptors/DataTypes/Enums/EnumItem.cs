namespace ParametersManager.Descriptors.DataTypes.Enums
{
    using ParametersManager.Valorizations.Attributes;

    /// <summary>An Enum item with its associated value.</summary>
    internal class EnumItem
    {
        #region Member Datas

        /// <summary>Attribute representing the displayed value.</summary>
        private readonly StringAttribute label;

        /// <summary>Attribute representing the associated value.</summary>
        private readonly IAttribute value;

        #endregion

        /// <summary>Initializes a new instance of the <see cref="EnumItem"/> class.</summary>
        /// <param name="labelAtt">The displayed label.</param>
        /// <param name="valueAtt">The associated value.</param>
        public EnumItem(StringAttribute labelAtt, IAttribute valueAtt)
        {
            this.label = labelAtt;
            this.value = valueAtt;
        }

        /// <summary>Gets the displayed label.</summary>
        /// <returns>The displayed label.</returns>
        public string GetLabel()
        {
            return this.label.AsString();
        }

        /// <summary>Gets the attribute containing the associated value.</summary>
        /// <returns>The attribute.</returns>
        public IAttribute GetValue()
        {
            return this.value;
        }
    }
}
