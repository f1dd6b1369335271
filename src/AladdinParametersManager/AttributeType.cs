namespace AladdinParametersManager
{
    /// <summary>
    /// Ids of the attributes of a parameter that the brick reads by name.
    /// </summary>
    public static class AttributeType
    {
        /// <summary>The attribute holding the parameter's value.</summary>
        public const string Value = "Value";
    }
}
