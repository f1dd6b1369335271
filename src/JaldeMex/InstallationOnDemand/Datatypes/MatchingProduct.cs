/*
 * Pairs a product with a ushort matching ratio.
 */
namespace JaldeMex.InstallationOnDemand.Datatypes
{
    public class MatchingProduct
    {
        public ushort MatchingRatio { get; set; }

        public Product Product { get; set; }
    }
}
