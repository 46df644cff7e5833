/*
 * Extension and helper methods for DateTime and nullable DateTime that truncate to day or month
 * boundaries, pack and unpack dates and times as integers, format them as strings and do simple
 * scheduling checks. EarliestDate is the shared cutoff: IsEmpty treats any value at or before it
 * as empty, and DefaultIfEmpty relies on that. The integer forms YYYYMMDD and HHMMSS are split
 * with division and subtraction, and packing parses the formatted text through StringEx.ToLong.
 * IsTimeToRun uses IsInRange and writes back through its ref argument, so the caller must keep
 * that variable between calls.
 */
using System;


namespace MelsaRia.Tools.Extensions
{
    internal static class DateTimeEx
    {
        public static TimeSpan JustTime(this DateTime dt)
        {
            // Subtracting the midnight of the same day leaves only the time of day as a span.
            return dt - new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0, 0);
        }

        public static long TimeTicks(this DateTime dt)
        {
            return dt.JustTime().Ticks;
        }

        public static DateTime AtMidnight(this DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0, 0);
        }
        public static DateTime AtEndOfDay(this DateTime dt)
        {
            // Only whole milliseconds are set, so any ticks finer than 999 ms are lost.
            return new DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59, 999);
        }

        public static DateTime AtStartOfMonth(this DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, 1, 0, 0, 0, 0);
        }


        public static DateTime EarliestDate()
        {
            return new DateTime(2000, 1, 1);
        }
        public static DateTime YesterdayAtMidnight()
        {
            return DateTime.Now.AddDays(-1.0).AtMidnight();
        }
        public static DateTime TodayAtMidnight()
        {
            return DateTime.Now.AtMidnight();
        }


        public static Int32 StaleMinutes(this DateTime? dt)
        {
            if (!dt.HasValue) return 0;
            // Minutes is the minutes part of the span (0 to 59), not its total, so 90 elapsed
            // minutes returns 30.
            return DateTime.Now.Subtract(dt.Value).Minutes;
        }

        public static Boolean IsInRange(this DateTime? dt, DateTime dtCompare, Int32 seconds)
        {
            if (!dt.HasValue) return false;
            // Both ends of the window are inclusive.
            return (dt >= dtCompare && dt <= dtCompare.AddSeconds(seconds));
        }

        public static Boolean IsInRange(this DateTime dt, DateTime dtCompare, Int32 seconds)
        {
            return ((DateTime?)dt).IsInRange(dtCompare, seconds);
        }

        /// <summary>
        /// Only the hour and minute of the first argument are used, moved onto today's date, and
        /// seconds are zeroed.
        /// </summary>
        public static Boolean IsTimeToRun(this DateTime _dtRefreshTime, ref DateTime? _dtLastRefresh, Int32 _nRangeInSeconds)
        {
            var dtNow = DateTime.Now;
            var dtRefreshTime = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, _dtRefreshTime.Hour, _dtRefreshTime.Minute, 0, 0);

            // A last run already inside today's window blocks a second run within that same
            // window.
            if (_dtLastRefresh.HasValue && _dtLastRefresh.IsInRange(dtRefreshTime, _nRangeInSeconds))
                return false;

            var bIsTimeToRun = dtNow.IsInRange(dtRefreshTime, _nRangeInSeconds);
            // The ref value is updated only when the check succeeds, so the next call within the
            // window returns false.
            if (bIsTimeToRun)
                _dtLastRefresh = dtNow;

            return bIsTimeToRun;
        }

        public static DateTime Set(this DateTime dt, Int32 YYYYMMDD, Int32 HHMMSS)
        {
            try
            {
                // Year, month and day are taken from the packed digits by integer division and
                // subtraction.
                var nYear = (YYYYMMDD / 10000);
                var nMonth = (YYYYMMDD / 100) - (nYear * 100);
                var nDay = (YYYYMMDD - (nYear * 10000)) - (nMonth * 100);

                // Example: 143015 gives hour 14, minute 1430 - 1400 = 30, second 143015 - 140000 -
                // 3000 = 15.
                var nHour = (HHMMSS / 10000);
                var nMinute = (HHMMSS / 100) - (nHour * 100);
                var nSecond = (HHMMSS - (nHour * 10000)) - (nMinute * 100);

                return new DateTime(nYear, nMonth, nDay, nHour, nMinute, nSecond);
            }
            catch
            {
                // Digits that do not form a valid date and time fall back to EarliestDate's value
                // with a zero time.
                return new DateTime(2000, 1, 1, 0, 0, 0);
            }
        }

        public static DateTime SetTime(this DateTime dt, Int32 HHMMSS)
        {
            try
            {
                var nHour = (HHMMSS / 10000);
                var nMinute = (HHMMSS / 100) - (nHour * 100);
                var nSecond = (HHMMSS - (nHour * 10000)) - (nMinute * 100);

                return new DateTime(dt.Year, dt.Month, dt.Day, nHour, nMinute, nSecond);
            }
            catch
            {
                // An invalid time leaves the input unchanged.
                return dt;
            }
        }

        public static String ToYYYYMMDD_HHMM_TimeTicks(this DateTime dt)
        {
            // Appends the time-of-day tick count from TimeTicks to the formatted prefix.
            return string.Format("{0}{1}", dt.ToString("yyyyMMdd_HHMM_"), dt.TimeTicks());
        }

        public static Int64 YYYYMMDD(this DateTime dt)
        {
            return (StringEx.ToLong((String)dt.ToYYYYMMDD()));
        }

        public static Int64 YYYYMMDD(this DateTime? dt)
        {
            // A null value is formatted as "0", so it packs to 0.
            return (StringEx.ToLong((String)dt.ToYYYYMMDD("0")));
        }

        public static String ToYYYYMMDD(this DateTime dt)
        {
            return dt.ToString("yyyyMMdd");
        }

        public static String ToYYYYMMDD(this DateTime? dt, String na)
        {
            if (!dt.HasValue) return na;
            return dt.Value.ToString("yyyyMMdd");
        }
        public static String ToMMDDYYYY(this DateTime? dt, String na)
        {
            if (!dt.HasValue) return na;
            return dt.Value.ToString("MM/dd/yyyy");
        }
        public static String ToHHMMSS(this DateTime dt)
        {
            return dt.ToString("HHmmss");
        }

        public static String ToMMDDYY_HHMMSS_ForDisplay(this DateTime? dt, String na = "")
        {
            if (!dt.HasValue) return na;
            return dt.Value.ToString("MM/dd/yy HH:mm:ss");
        }

        public static String ToMMDDYYYY_HHMMSS_ForDisplay(this DateTime? dt, String na = "")
        {
            if (!dt.HasValue) return na;
            return dt.Value.ToString("MM/dd/yyyy HH:mm:ss");
        }

        public static String ToMMDDYY_HHMM_ForDisplay(this DateTime? dt, String na = "")
        {
            if (!dt.HasValue) return na;
            return dt.Value.ToString("MM/dd/yy HH:mm");
        }


        public static DateTime AddBusinessDays(this DateTime dt, Int32 businessDays)
        {
            // Zero days and any date before the 2015 cutoff are returned unchanged.
            if (businessDays == 0 || dt < new DateTime(2015, 1, 1))
                return dt;

            var result = dt;
            try
            {
                var days = Math.Abs(businessDays);
                var sign = businessDays > 0 ? 1 : -1;
                for (var x = 0; x < days; x++)
                {
                    // Each step checks the day it is leaving. When that day is a weekend, one
                    // extra step is added. Example: Saturday +1 passes through Sunday and Monday
                    // and lands on Tuesday.
                    if (result.DayOfWeek == DayOfWeek.Saturday || result.DayOfWeek == DayOfWeek.Sunday)
                        days++;

                    result = result.AddDays(sign);
                }
            }
            catch { }
            // If AddDays goes past the DateTime range, the empty catch keeps the last date
            // reached.
            return result;
        }

        public static bool IsWeekend(this DateTime dt)
        {
            var bIsWeekend = false;
            try
            {
                // Dates before the 2015 cutoff never count as weekends.
                if (dt < new DateTime(2015, 1, 1))
                    return false;

                bIsWeekend = (dt.DayOfWeek == DayOfWeek.Saturday || dt.DayOfWeek == DayOfWeek.Sunday);
            }
            catch { }
            return bIsWeekend;
        }

        public static DateTime CalendarDate(Int32 calendarDaysAgo, Int32 maxDays = 7)
        {
            // A negative value, or one above maxDays, falls back to 0, which means now.
            if (calendarDaysAgo < 0 || calendarDaysAgo > maxDays)
                calendarDaysAgo = 0;

            return DateTime.Now.AddDays(-1 * calendarDaysAgo);
        }
        public static DateTime CalendarStartDate(Int32 calendarDaysAgo, Int32 maxDays = 7)
        {
            return CalendarDate(calendarDaysAgo, maxDays).AtMidnight();
        }

        public static DateTime CalendarEndDate(Int32 calendarDaysAgo, Int32 maxDays = 7)
        {
            var dt = CalendarDate(calendarDaysAgo, maxDays).AtMidnight();
            dt = dt.AddDays(1);
            // Next midnight minus 1 ms gives the last millisecond of that day, 23:59:59.999.
            return dt.AddMilliseconds(-1);
        }

        public static bool IsEmpty(this DateTime? dt)
        {
            if (!dt.HasValue)
                return true;
            // Because the cutoff is inclusive, default(DateTime) and EarliestDate itself both
            // count as empty.
            return (dt <= EarliestDate());
        }


        public static bool IsEmpty(this DateTime dt)
        {
            return (dt <= EarliestDate());
        }


        public static String DefaultIfEmpty(this DateTime? dt, String na, String format = "G")
        {
            // Null and values at or before the cutoff both return na. Otherwise the value is
            // formatted, by default with the general "G" pattern.
            if (dt.IsEmpty())
                return na;
            return dt.Value.ToString(format);

        }




    }
}
