namespace JaldeMex.InstallationOnDemand.Interfaces
{
    // Implemented by Datatypes.ProductDescription; its callers use the class itself, no member is called through this interface.
    public interface IProductDescription
    {
    }
}
