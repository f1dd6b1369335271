namespace ParametersManager.Valorizations.Parameters
{
    /// <summary>
    /// A custom parameter holding an Ethernet setting: grids show it read-only
    /// </summary>
    public interface ICustomEthernetParameter : ICustomParameter
    {
    }
}
