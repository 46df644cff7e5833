/*
 * Formats a TimeSpan as a colon-separated clock string that drops zero leading days or hours;
 * DDHHMMSSUnits tests the same conditions, so it names the largest unit shown.
 */
using System;

namespace MelsaRia.Tools.Extensions {
    /// <summary>Extensions to the TimeSpan type.</summary>
    internal static class TimeSpanEx {
        public static string DDHHMMSS(this TimeSpan sp) {
            if (sp.Days > 0)
                return $"{sp.Days:00}:{sp.Hours:00}:{sp.Minutes:00}:{sp.Seconds:00}";
            // For example, 1 hour 5 minutes 3 seconds gives "01:05:03", and DDHHMMSSUnits gives
            // "hours".
            if (sp.Hours > 0)
                return $"{sp.Hours:00}:{sp.Minutes:00}:{sp.Seconds:00}";
            return $"{sp.Minutes:00}:{sp.Seconds:00}";
        }
        public static string DDHHMMSSUnits(this TimeSpan sp) {
            if (sp.Days > 0) return "days";
            if (sp.Hours > 0) return "hours";
            return "mins";
        }
    }
}
