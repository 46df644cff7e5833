/*
 * Formats each message with the current culture and routes it by one switch: to
 * System.Diagnostics.Trace at the matching level (information, error or warning), or to the
 * console in red. The three public methods follow the same format-then-route path.
 */
using System;

namespace InteropDotNet
{
    internal static class LibraryLoaderTrace
    {
        /// <summary>
        /// Picks console output over Trace; while false, every message goes to the Trace listeners.
        /// </summary>
        private static bool printToConsole = false;

        private static void Print(string message)
        {
            // In console mode all three levels look alike; the color is reset after each line so
            // later console output keeps its normal color.
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine(message);
            Console.ResetColor();
        }

        public static void TraceInformation(string format, params object[] args)
        {
            if (printToConsole)
            {
                // string.Format throws FormatException if the format refers to more arguments than
                // args holds.
                Print(string.Format(System.Globalization.CultureInfo.CurrentCulture, format, args));
                return;
            }
            System.Diagnostics.Trace.TraceInformation(string.Format(System.Globalization.CultureInfo.CurrentCulture, format, args));
        }

        public static void TraceError(string format, params object[] args)
        {
            if (printToConsole)
            {
                Print(string.Format(System.Globalization.CultureInfo.CurrentCulture, format, args));
                return;
            }
            System.Diagnostics.Trace.TraceError(string.Format(System.Globalization.CultureInfo.CurrentCulture, format, args));
        }

        public static void TraceWarning(string format, params object[] args)
        {
            if (printToConsole)
            {
                Print(string.Format(System.Globalization.CultureInfo.CurrentCulture, format, args));
                return;
            }
            System.Diagnostics.Trace.TraceWarning(string.Format(System.Globalization.CultureInfo.CurrentCulture, format, args));
        }

    }
}
