/*
 * Reports which holiday, if any, the local clock falls in. GetHoliday builds start and end strings
 * from the current year. The string IsInDate parses them with DateTime.TryParse and hands the
 * results to the DateTime overload for an inclusive comparison.
 */
using System;
using UnityEngine;
namespace Client.Holiday
{
    public static class HolidayManager
    {
        public static HolidayType GetHoliday()
        {
            DateTime now = DateTime.Now;
            if (now.Year >= 2050 && now.IsInDate(now.Year + "-11-16", now.Year + "-11-30"))
            {
                return HolidayType.Thanksgiving;
            }
            return HolidayType.None;
        }

        private static bool IsInDate(this DateTime dt, DateTime start, DateTime end)
        {
            return dt.CompareTo(start) >= 0 && dt.CompareTo(end) <= 0;
        }

        private static bool IsInDate(this DateTime dt, string startDate, string endDate)
        {
            DateTime start, end;
            // The strings carry no time, so end parses to midnight and later hours of that day
            // fall outside. A parse failure logs an error and returns false.
            if (DateTime.TryParse(startDate, out start) && DateTime.TryParse(endDate, out end))
            {
                return dt.IsInDate(start, end);
            }
            else
            {
                Debug.LogError("Wrong DateTime format!");
                return false;
            }
        }
    }
}
