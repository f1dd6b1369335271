/*
 * Holds ServiceConfigServicesService entries in a list that starts empty.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class ServiceConfigServices
    {
        public List<ServiceConfigServicesService> Service = new List<ServiceConfigServicesService>();
    }
}
