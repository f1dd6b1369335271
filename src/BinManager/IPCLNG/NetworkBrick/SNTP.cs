/*
 * SNTP section: the Section header plus server settings, time zone and daylight saving rule, each
 * created with the section.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class SNTP : Section
    {
        public SNTPSettings SNTPSettings = new SNTPSettings();
        public SNTPTimeZone TimeZone = new SNTPTimeZone();
        public DayLightSaving DayLightSaving = new DayLightSaving();
    }
}
