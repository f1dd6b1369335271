namespace GUILibraryInterfaces.DataObjects.Common
{
    /// <summary>
    /// The class describing the modified parameters workflow details
    /// </summary>
    public class ModifiedParametersInfo
    {
        /// <summary>
        /// Code parameter
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// Long label
        /// </summary>
        public string LongLabel { get; set; }
        /// <summary>
        /// Current value
        /// </summary>
        public string CurrentValue { get; set; }
        /// <summary>
        /// Persisted value
        /// </summary>
        public string PersistedValue { get; set; }
    }
}
