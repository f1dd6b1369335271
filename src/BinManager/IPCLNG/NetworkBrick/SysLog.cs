/*
 * SysLog section: the Section header, server configuration settings and the event list, all
 * created with the section.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class SysLog : Section
    {
        public SysLogSettings ConfigurationSettings = new SysLogSettings();
        public EventList EventList = new EventList();
    }
}
