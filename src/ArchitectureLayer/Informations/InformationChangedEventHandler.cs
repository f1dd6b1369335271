namespace ArchitectureLayer.Informations
{
    /// <summary>
    /// Definition of the delegate to call for notify the information change
    /// </summary>
    /// <param name="infoId">Information identifier</param>
    /// <param name="newValue">New information value</param>
    public delegate void InformationChangedEventHandler(string infoId, string newValue);
}
