namespace DtmCommonPanels
{
    /// <summary>
    /// Fault status shown beside a parameter control
    /// </summary>
    public enum FaultStatus
    {
        /// <summary> No fault </summary>
        None,
    }
}
