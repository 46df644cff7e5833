using System;

namespace MelsaRia.Tools.Extensions {
    /// <summary>
    /// A set of extension methods on the DateTime type.
    /// </summary>
    internal static class DateTimeEx
    {
        /// <summary>Get only the time portion of a datetime, without the date.</summary>
        /// <param name="dt">A DateTime object.</param>
        /// <returns>Only the time portion of the datetime object.</returns>
        public static TimeSpan JustTime(this DateTime dt)
        {
            // Subtracting midnight of the same day keeps milliseconds and ticks, so 13:45:30.250
            // gives a span of 13:45:30.250.
            return dt - new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0, 0);
        }
        /// <summary>Get just the time portion of the datetime, in ticks.</summary>
        /// <param name="dt">A DateTime object.</param>
        /// <returns>The time portion of the datetime object, in ticks.</returns>
        public static Int64 TimeTicks(this DateTime dt)
        {
            return dt.JustTime().Ticks;
        }
        /// <summary>Get the DateTime value at midnight at the start of the day of the specified datetime.</summary>
        /// <param name="dt">A DateTime object.</param>
        /// <returns>DateTime value at midnight at the start of the day of the datetime passed.</returns>
        public static DateTime AtMidnight(this DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0, 0); // at midnight
        }
        /// <summary>Get the datetime of the last moment of the same day.</summary>
        /// <param name="dt">DateTime object.</param>
        /// <returns>Datetime at 23:59:59.999 on the day of the object passed in.</returns>
        public static DateTime AtEndOfDay(this DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59, 999);
        }
        /// <summary>At the start of the month (1st day).</summary>
        public static DateTime AtStartOfMonth(this DateTime dt) { return new DateTime(dt.Year, dt.Month, 1, 0, 0, 0, 0); }
        /// <summary>The earliest date used, which represents no date.</summary>
        public static DateTime EarliestDate()
        {
            return new DateTime(2000, 1, 1);
        }
        /// <summary>At midnight yesterday.</summary>
        public static DateTime YesterdayAtMidnight()
        {
            return AtMidnight(DateTime.Now.AddDays(-1));
        }
        /// <summary>At midnight today.</summary>
        public static DateTime TodayAtMidnight()
        {
            return AtMidnight(DateTime.Now);
        }
        /// <summary>How many minutes the date indicates it is stale.</summary>
        public static int StaleMinutes(this DateTime? dt)
        {
            if (!dt.HasValue) return 0;
            // A date in the future gives a negative count; the cast truncates toward zero, so 90
            // seconds gives 1.
            return (int)(DateTime.Now - dt.Value).TotalMinutes;
        }

        /// <summary>Is within the specified number of seconds after the compare datetime.</summary>
        /// <param name="dt">The datetime looking for being in range.</param>
        /// <param name="dtCompare">Datetime to compare with.</param>
        /// <param name="seconds">How many seconds to use.</param>
        /// <returns>True if datetime is within the range, false otherwise.</returns>
        public static bool IsInRange(this DateTime? dt, DateTime dtCompare, int seconds)
        {
            if (!dt.HasValue) return false;
            // The window is closed at both ends and only extends after dtCompare; a negative
            // seconds value makes it empty unless dt equals dtCompare.
            if (dt >= dtCompare && dt <= dtCompare.AddSeconds(seconds)) return true;
            return false;
        }
        /// <summary>Is within the specified number of seconds after the compare datetime.</summary>
        /// <param name="dt">The datetime looking for being in range.</param>
        /// <param name="dtCompare">Datetime to compare with.</param>
        /// <param name="seconds">How many seconds to use.</param>
        /// <returns>True if datetime is within the range, false otherwise.</returns>
        public static bool IsInRange(this DateTime dt, DateTime dtCompare, int seconds)
        {
            DateTime? dtt = dt;
            return dtt.IsInRange(dtCompare, seconds); 
        }
        /// <summary>Based on the time part, determine if current time is within the range, so as to signal processing the function.</summary>
        /// <param name="_dtRefreshTime">Datetime object having the time portion to specify time of day, and date portion ignored.</param>
        /// <param name="_dtLastRefresh">Datetime of when last ran.  If empty, will be set with current date/time if time is right to refresh.</param>
        /// <param name="_nRangeInSeconds">Time range in seconds, so don't run more than once in this many seconds.</param>
        /// <returns>True if refresh, false otherwise.</returns>
        public static bool IsTimeToRun(this DateTime _dtRefreshTime, ref DateTime? _dtLastRefresh, int _nRangeInSeconds)
        {
            var dt = DateTime.Now;
            // The date comes from now and only hour and minute from the refresh time, so seconds
            // and milliseconds of the refresh time are ignored.
            var dtRef = new DateTime(dt.Year, dt.Month, dt.Day, // today's date
                _dtRefreshTime.Hour, _dtRefreshTime.Minute, 0, 0); // and hour/minute from specified refresh time
            // A last run inside today's window blocks a second run in the same window; a last run
            // from an earlier day falls outside it, so the next day can run again.
            if (_dtLastRefresh.HasValue && _dtLastRefresh.IsInRange(dtRef, _nRangeInSeconds))
                return false;
            var b = dt.IsInRange(dtRef, _nRangeInSeconds); // are we in the range?
            // Only a hit updates the caller's value through ref; a miss leaves it unchanged.
            if (b) _dtLastRefresh = dt; // if so, set the trigger datetime, so won't run again
            return b;
        }
        /// <summary>Set the date from the specified date and time separately.</summary>
        /// <param name="dt">Datetime object.</param>
        /// <param name="YYYYMMDD">The date in YYYYMMDD format (year, month, day with no delimiters).</param>
        /// <param name="HHMMSS">The time of day in HHMMSS 24-hour format.</param>
        /// <returns>The specified date/time.</returns>
        public static DateTime Set(this DateTime dt, int YYYYMMDD, int HHMMSS)
        {
            try
            {
                // The packed integer is split by place value, e.g. 20240315 gives YYYY 2024, MM 3,
                // DD 15.
                int YYYY = YYYYMMDD / 10000;
                int MM = (YYYYMMDD / 100) - (YYYY * 100);
                int DD = YYYYMMDD - (YYYY * 10000) - (MM * 100);
                // For 93005, HH is 9, min is 30 and s is 5; a missing leading zero is fine because
                // the split is numeric.
                int HH = HHMMSS / 10000;
                int min = (HHMMSS / 100) - (HH * 100);
                int s = HHMMSS - (HH * 10000) - (min * 100);
                // Out-of-range parts such as month 13 or hour 24 make the constructor throw, which
                // lands in the fallback below.
                return new DateTime(YYYY, MM, DD, HH, min, s);
            }
            catch { }
            // Any failure yields 2000-01-01, the same value EarliestDate uses, so IsEmpty treats
            // the result as no date.
            return new DateTime(2000, 1, 1, 0,0,0); // bad input so return something built in to avoid erroring
        }
        /// <summary>Set the time portion of the DateTime while leaving the date portion unchanged.</summary>
        /// <param name="dt">Datetime object, whose date portion will be left unchanged.</param>
        /// <param name="HHMMSS">Time portion in HHMMSS 24-hour time format.</param>
        /// <returns>Combination of the date portion of the datetime passed in and the time passed in as separate parameter.</returns>
        public static DateTime SetTime(this DateTime dt, int HHMMSS)
        {
            try
            {
                int HH = HHMMSS / 10000;
                int min = (HHMMSS / 100) - (HH * 100);
                int s = HHMMSS - (HH * 10000) - (min * 100);
                // Invalid time parts throw here and the caller gets the input value back
                // unchanged.
                return new DateTime(dt.Year, dt.Month, dt.Day, HH, min, s);
            }
            catch { }
            return dt; // bad input so don't change
        }
        /// <summary>YYYYMMDD_HHMM_TimeTicks is used in creating unique file names.</summary>
        public static string ToYYYYMMDD_HHMM_TimeTicks(this DateTime dt)
        {
            // Ticks since midnight are appended so two names made in the same minute still differ,
            // e.g. "20240315_1345_495302500000".
            return dt.ToString("yyyyMMdd_HHmm_") + dt.TimeTicks();
        }
        public static long YYYYMMDD(this DateTime dt) { return ToYYYYMMDD(dt).ToLong(); }
        /// <summary>
        /// A null date formats as "0", so the numeric result is zero.
        /// </summary>
        public static long YYYYMMDD(this DateTime? dt) { return ToYYYYMMDD(dt, "0").ToLong(); }
        public static string ToYYYYMMDD(this DateTime dt) { return dt.ToString("yyyyMMdd"); }
        public static string ToYYYYMMDD(this DateTime? dt, string na)
        {
            if (!dt.HasValue) return na;
            return dt.Value.ToString("yyyyMMdd");
        }
        public static string ToYYMMDD(this DateTime dt) { return dt.ToString("yyMMdd"); }
        public static long YYMMDD(this DateTime dt) { return ToYYMMDD(dt).ToLong(); }
        public static string ToMMDDYYYY(this DateTime? dt, string na)
        {
            if (!dt.HasValue) return na;
            return dt.Value.ToString("MM/dd/yyyy");
        }
        public static string ToHHMMSS(this DateTime dt) { return dt.ToString("HHmmss"); }
        public static long HHMMSS(this DateTime dt) { return ToHHMMSS(dt).ToLong(); }
        /// <summary>Used for display purposes so the user can see readable date and time.</summary>
        /// <param name="dt">The datetime to be used in formatting.</param>
        /// <param name="na">What to display if datetime is empty.</param>
        /// <returns>One of two strings, empty or formatted in mm/dd/yy hh:mm:ss format.</returns>
        public static string ToMMDDYY_HHMMSS_ForDisplay(this DateTime? dt, string na = "")
        {
            if (!dt.HasValue) return na;
            return dt.Value.ToString("MM/dd/yy HH:mm:ss");
        }
        /// <summary>Used for display purposes so the user can see readable date and time.</summary>
        /// <param name="dt">The datetime to be used in formatting.</param>
        /// <param name="na">What to display if datetime is empty.</param>
        /// <returns>One of two strings, empty or formatted in mm/dd/yyyy hh:mm:ss format.</returns>
        public static string ToMMDDYYYY_HHMMSS_ForDisplay(this DateTime? dt, string na = "")
        {
            if (!dt.HasValue) return na;
            return dt.Value.ToString("MM/dd/yyyy HH:mm:ss");
        }
        /// <summary>Used for display purposes so the user can see readable date and time in mm/dd/yy HH:mm format.</summary>
        /// <param name="dt">The datetime to be used in formatting.</param>
        /// <param name="na">What to display if datetime is empty.</param>
        /// <returns>One of two strings, empty or formatted in mm/dd/yy hh:mm format.</returns>
        public static string ToMMDDYY_HHMM_ForDisplay(this DateTime? dt, string na = "")
        {
            if (!dt.HasValue) return na;
            return dt.Value.ToString("MM/dd/yy HH:mm");
        }
        /// <summary>yyyyMMdd_HHmmss format.</summary>
        /// <param name="dt">Datetime value.</param>
        /// <returns>yyyyMMdd_HHmmss format.</returns>
        public static string ToyyyyMMdd_HHmmss(this DateTime dt)
        {
            return dt.ToString("yyyyMMdd_HHmmss");
        }
        /// <summary>HHmmss format.</summary>
        /// <param name="dt">Datetime value.</param>
        /// <returns>HHmmss format.</returns>
        public static string ToHHmmss(this DateTime dt)
        {
            return dt.ToString("HHmmss");
        }
        /// <summary>Add business days, which are M-F, and skips weekends but does not consider holidays.</summary>
        /// <param name="dt">Datetime from which to add business days to.</param>
        /// <param name="businessDays">Number of business days to add to specified datetime.</param>
        /// <returns>The datetime resulting from adding the specified number of business days to the datetime specified.</returns>
        public static DateTime AddBusinessDays(this DateTime dt, int businessDays)
        {
            // Zero days and dates before 2015-01-01 are returned unchanged.
            if (businessDays == 0 || dt < new DateTime(2015, 1, 1)) return dt;
            DateTime retDt = dt;
            try
            {
                int absDays = Math.Abs(businessDays);
                int forward = (businessDays > 0) ? 1 : -1;
                // The loop bound grows by one for each weekend day stepped onto, so only weekdays
                // count toward the total; Friday plus 1 gives Monday.
                for (int i = 0; i < absDays; i++)
                {
                    retDt = retDt.AddDays(forward);
                    if (retDt.DayOfWeek == DayOfWeek.Saturday || retDt.DayOfWeek == DayOfWeek.Sunday)
                        ++absDays;
                }
            }
            catch { }
            return retDt;
        }
        /// <summary>Is the datetime value a weekend day, not considering holidays.</summary>
        /// <param name="dt">Datetime</param>
        /// <returns>True if weekend day (Saturday or Sunday).</returns>
        public static bool IsWeekend(this DateTime dt)
        {
            bool hit = false;
            try
            {
                // Dates before 2015-01-01 are never reported as weekend, matching the cutoff in
                // AddBusinessDays.
                if (dt < new DateTime(2015, 1, 1)) return false;
                hit = dt.DayOfWeek == DayOfWeek.Saturday || dt.DayOfWeek == DayOfWeek.Sunday;
            }
            catch { }
            return hit;
        }
        /// <summary>Method to determine a date calendar days ago, within a max specified allowable.
        /// Typical usage is for a user to select the number of calendar days ago to begin processing.</summary>
        /// <param name="calendarDaysAgo">Number of calendar days to use.</param>
        /// <param name="maxDays">Maximum allowed days, so even if the passed calendar days is greater, 
        /// will not result in returning a date further back.</param>
        /// <returns>The date that is this many days ago, or today if the days are out of range.</returns>
        public static DateTime CalendarDate(int calendarDaysAgo, int maxDays = 7)
        {
            // Negative or too large inputs fall back to today rather than being clamped to
            // maxDays, so 10 with max 7 gives today.
            if (calendarDaysAgo < 0 || calendarDaysAgo > maxDays) calendarDaysAgo = 0;
            return DateTime.Now.AddDays(-1 * calendarDaysAgo);
        }
        /// <summary>The starting calendar date to be used in determining the start of a range.</summary>
        /// <param name="calendarDaysAgo">Number of calendar days to use.</param>
        /// <param name="maxDays">Maximum allowed days, so even if the passed calendar days is greater, 
        /// will not result in returning a date further back.</param>
        /// <returns>The starting date that is this many days ago, or today if the days are out of range, as midnight.</returns>
        public static DateTime CalendarStartDate(int calendarDaysAgo, int maxDays = 7)
        {
            return CalendarDate(calendarDaysAgo, maxDays).AtMidnight();
        }
        /// <summary>The ending calendar date, so this is the midnight of the calendarDaysAgo + 1, and subtract a millisecond to the end of if, meaning subtract made for inclusive range.</summary>
        /// <param name="calendarDaysAgo">How many calendar days ago to use as the start date.</param>
        /// <param name="maxDays">Maximum number of days allowed, so any value exceeding this will be treated as today.</param>
        /// <returns>The ending datetime to be used to establish a range started at calendarDaysAgo (and continues through this time).</returns>
        public static DateTime CalendarEndDate(int calendarDaysAgo, int maxDays = 7)
        {
            // For 2 days ago at 15:00 on the 10th, start is the 8th at 00:00, the next line moves
            // to the 9th, and the result is the 8th at 23:59:59.999.
            var dt = CalendarDate(calendarDaysAgo, maxDays).AtMidnight(); // this is the date x days ago, which establishes the start range
            dt = dt.AddDays(1); // the end is actually the midnight beginning n+1 days ago, subtract a millisecond to get to the last possible time of the intended day
            return dt.AddMilliseconds(-1); // subtract a millisecond to make the range inclusive
        }
        /// <summary>Whether the datetime is the earliest date, which is standard way to indicate there is no date.</summary>
        /// <param name="dt">Datetime value.</param>
        /// <returns>True if there is no date, using the app standard of earliest date value for representing empty.</returns>
        public static bool IsEmpty(this DateTime? dt)
        {
            if (!dt.HasValue) return true;
            // Any date on or before 2000-01-01 counts as empty, not only that exact value.
            if (dt <= EarliestDate()) return true;
            return false;
        }
        /// <summary>It is standard to represent an empty date by the earliest possible date, so check for this.</summary>
        /// <param name="dt">Datetime value to be checked.</param>
        /// <returns>True if empty, false otherwise.</returns>
        public static bool IsEmpty(this DateTime dt)
        {
            DateTime? d = dt;
            return d.IsEmpty();
        }
        public static string DefaultIfEmpty(this DateTime? dt, string na, string format = "G")
        {
            if (dt.IsEmpty()) return na;
            // The format is "G" unless given, so the output follows the current culture.
            return dt.Value.ToString(format);
        }
    }
}
