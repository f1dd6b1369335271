/*
 * Daylight saving rule: a bias, then a month, occurrence, week number and 32-bit time for the
 * start and again for the end.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class DayLightSaving
    {
        public byte bias, startMonth, startDateOccurrence, startDateWeekNo;
        public uint startTime;
        public byte endMonth, endDateOccurrence, endDateWeekNo;
        public uint endTime;
    }
}
