namespace ArchitectureLayer.Services
{
    /// <summary>
    /// Marker of the owners of services (services are registered and found again by id and owner)
    /// </summary>
    public interface IServiceOwner
    {
    }
}
