using System;

namespace Client.Common
{
    public static class TimeUtility
    {
        /// <summary>
        /// Global gate for share buttons and ads; nothing here closes it.
        /// </summary>
        public static bool CanShowShareAndAd()
        {
            return true;
        }

        public static bool IsIntervalTimeEnough(DateTime from, DateTime to, int nMinutes)
        {
            return (to - from).TotalMinutes >= nMinutes;
        }
    }
}
