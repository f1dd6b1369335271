/*
 * Router section: the Section header plus three RouterNetwork address sets, for the control,
 * device and extended networks; each is a separate instance, so editing one never reaches the
 * others.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class Router : Section
    {
        public RouterNetwork ControlNetwork = new RouterNetwork();
        public RouterNetwork DeviceNetwork = new RouterNetwork();
        public RouterNetwork ExtendedNetwork = new RouterNetwork();
    }
}
