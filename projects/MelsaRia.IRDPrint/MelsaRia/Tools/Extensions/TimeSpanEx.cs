using System;

namespace MelsaRia.Tools.Extensions
{
    internal static class TimeSpanEx
    {
        /// <summary>
        /// Display the time in DD:HH:MM:SS format.
        /// </summary>
        /// <param name="sp">Input timespan.</param>
        /// <returns>String in DD:HH:MM:SS format.</returns>
        public static string DDHHMMSS(this TimeSpan sp)
        {
            // Leading zero-valued units are dropped. For example, 1h 2m 3s gives "01:02:03" and
            // 65s gives "01:05". Days are not padded beyond two digits.
            if (sp.Days > 0)
                return string.Format("{0:00}:{1:00}:{2:00}:{3:00}", sp.Days, sp.Hours, sp.Minutes, sp.Seconds);
            else if (sp.Hours > 0)
                return string.Format("{0:00}:{1:00}:{2:00}", sp.Hours, sp.Minutes, sp.Seconds);
            else
                return string.Format("{0:00}:{1:00}", sp.Minutes, sp.Seconds);
        }

        /// <summary>
        /// Returns text of the largest metric of time span DD:HH:MM:SS format. For example, will return "days" if days>0.
        /// </summary>
        /// <param name="sp">Input time span.</param>
        /// <returns>Name of the largest metric of time span.</returns>
        public static string DDHHMMSSUnits(this TimeSpan sp)
        {
            // This picks the same unit as DDHHMMSS, so a label from it matches the formatted
            // string; for a span under one hour it is "mins".
            if (sp.Days > 0)
                return "days";
            else if (sp.Hours > 0)
                return "hours";
            else
                return "mins";
        }


    }
}
