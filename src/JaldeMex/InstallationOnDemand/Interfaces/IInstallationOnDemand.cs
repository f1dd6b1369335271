namespace JaldeMex.InstallationOnDemand.Interfaces
{
    // Implemented by InstallationOnDemand; its callers use the class itself, no member is called through this interface.
    public interface IInstallationOnDemand
    {
    }
}
