/*
 * Pairs a product with an integer installation status value.
 */
namespace JaldeMex.InstallationOnDemand.Datatypes
{
    public class InstalledProductStatus
    {
        public Product Product { get; set; }
        public int Status { get; set; }
    }
}
