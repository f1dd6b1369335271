/*
 * Service port section: the Section header plus port mode, port number and mirror settings.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class ServicePort : Section
    {
        public ServicePortSettings ServicePortSettings = new ServicePortSettings();
    }
}
