/*
 * Groups a product's description with the device type infos it carries.
 */
using System.Collections.Generic;

namespace JaldeMex.InstallationOnDemand.Datatypes
{
    public class Product
    {
        public ProductDescription ProductDescription { get; set; }

        public List<DtmDeviceTypeInfo> DtmDeviceTypeInfos { get; set; }
    }
}
