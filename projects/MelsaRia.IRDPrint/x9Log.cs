/*
 * Writes log messages to a file logger in the log directory and echoes each one to
 * System.Diagnostics.Trace. Each call builds a new FileLogger, so no logger state carries over
 * between calls.
 */
using System;

namespace MelsaRia.IRDPrint
{
    using System;
    using MelsaRia.Tools;
    using MelsaRia.IRDPrint.x9Out;

    internal static class x9Log
    {
        public static void LogErrorMessage(Exception ex, string msg)
        {
            ILogger thelog = new FileLogger(x9Folder.LogDirectory);
            thelog.LogErrorMessage(ex, msg);
            // The whole exception goes to Trace, not just msg.
            System.Diagnostics.Trace.WriteLine(ex);
        }

        public static void LogErrorMessage(string msg)
        {
            ILogger thelog = new FileLogger(x9Folder.LogDirectory);
            thelog.LogErrorMessage(msg);
            System.Diagnostics.Trace.WriteLine(msg);
        }

        public static void LogInformationMessage(string msg)
        {
            // Messages given without a subject are filed under "IRD Print".
            LogInformationMessage("IRD Print", msg);
        }

        public static void LogInformationMessage(string subject, string msg)
        {
            ILogger thelog = new FileLogger(x9Folder.LogDirectory);
            // The subject is set before logging so the entry carries it.
            thelog.Subject = subject;
            thelog.LogInformationMessage(msg);
            System.Diagnostics.Trace.WriteLine(msg);
        }
    }
}
