/*
 * Holds retention settings for purging files and logs, and decides when a scheduled purge should
 * run. IsTimeToPurge places PurgeOptions.PurgeTime on today's date. It returns true at most once
 * per window, tracked through the caller's last-purge value.
 */
namespace MelsaRia.X9SQL.Maintain
{
    using System;

    using MelsaRia.Tools.Extensions;

    public class PurgeOptions
    {
        public int DaysToKeepFilesInDatabase { get; set; }
        public int DaysToKeepLogsInDatabase { get; set; }
        public int DaysToKeepFilesOnDisk { get; set; }
        internal int CalendarDaysToKeepFilesOnDisk
        {
            // The float-to-int cast truncates the fraction before adding one; the default of 10
            // gives 10 * 1.4 = 14, then 15.
            get { return (int)((float)DaysToKeepFilesOnDisk * 1.4) + 1; } // f.ex. 5 working days = 7 cal days
        }
        public int MinutesToKeepIncompleteFiles { get; set; }
        public DateTime PurgeTime { get; set; }

        public PurgeOptions()
        {
            this.DaysToKeepFilesInDatabase = 100;
            this.DaysToKeepFilesOnDisk = 10;
            this.DaysToKeepLogsInDatabase = 100;
            this.MinutesToKeepIncompleteFiles = 5;
        }

        /// <summary>
        /// _dtLastPurge is written only when this returns true, so the caller must keep the same
        /// variable across calls.
        /// </summary>
        public bool IsTimeToPurge(ref DateTime? _dtLastPurge, int _nRangeInSeconds)
        {
            DateTime dtNow = DateTime.Now;
            // Only the hour and minute of PurgeTime are used; its date part is ignored and seconds
            // are zero.
            DateTime dtPurgeTime = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, this.PurgeTime.Hour, this.PurgeTime.Minute, 0, 0);
            if (_dtLastPurge.HasValue && _dtLastPurge.IsInRange(dtPurgeTime, _nRangeInSeconds))
            { return false; } // it already ran this scan ..so dont run it again

            bool bRet = dtNow.IsInRange(dtPurgeTime, _nRangeInSeconds);
            if (bRet)
            { _dtLastPurge = dtNow; }
            
            return bRet;
        }
    }
}
