/*
 * Service configuration section: the Section header plus its list of configured services.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class ServiceConfig : Section
    {
        public ServiceConfigServices Services = new ServiceConfigServices();
    }
}
