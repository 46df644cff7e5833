/*
 * Sends error, warning, information and techy messages to both the console and the Windows event
 * log. Each method has an overload that takes an explicit event source and one that falls back to
 * the "MelsaRia .NET" constant. Every logging method first writes a console line prefixed with its
 * level, then calls WriteToEventLog. WriteToEventLog is the one place where the source is
 * registered and the entry is written.
 */
using System;
using System.Diagnostics;

namespace MelsaRia.Tools
{
    class axLogging
    {
        public const string m_cstrEventLogSource = "MelsaRia .NET";

        /// <summary>
        /// The event log entry carries only ex.Message, so no stack trace or inner exception text
        /// reaches the log.
        /// </summary>
        public static void LogErrorMessage(string strSource, Exception ex)
        {
            string strMessage = ex.Message;
            LogToConsole("ERROR  " + ex.Message);
            WriteToEventLog(strSource, strMessage, EventLogEntryType.Error);
        }

        public static void LogErrorMessage(Exception ex)
        {
            string strMessage = ex.Message;
            LogToConsole("ERROR  " + ex.Message);
            WriteToEventLog(strMessage, EventLogEntryType.Error);
        }

        public static void LogErrorMessage(string strSource, string strMessage)
        {
            LogToConsole("ERROR  " + strMessage);
            WriteToEventLog(strSource, strMessage, EventLogEntryType.Error);
        }

        /// <summary>
        /// Messages without a source are logged under "MelsaRia .NET".
        /// </summary>
        public static void LogErrorMessage(string strMessage)
        {
            LogErrorMessage(m_cstrEventLogSource, strMessage);

        }

        public static void LogWarningMessage(string strSource, string strMessage)
        {
            LogToConsole("WARNING  " + strMessage);
            WriteToEventLog(strSource, strMessage, EventLogEntryType.Warning);
        }

        public static void LogWarningMessage(string strMessage)
        {
            LogWarningMessage(m_cstrEventLogSource, strMessage);
        }

        public static void LogInformationMessage(string strSource, string strMessage)
        {
            LogToConsole("INFO  " + strMessage);
            WriteToEventLog(strSource, strMessage, EventLogEntryType.Information);
        }

        public static void LogInformationMessage(string strMessage)
        {
            LogInformationMessage(m_cstrEventLogSource, strMessage);

        }

        /// <summary>
        /// Techy messages differ from information messages only in their console prefix; both
        /// become Information entries in the event log.
        /// </summary>
        public static void LogTechyMessage(string strSource, string strMessage)
        {
            LogToConsole("TECHY  " + strMessage);
            WriteToEventLog(strSource, strMessage, EventLogEntryType.Information);
        }

        public static void LogTechyMessage(string strMessage)
        {
            LogTechyMessage(m_cstrEventLogSource, strMessage);
        }

        /// <summary>
        /// Each console line is the local time as yyyy-MM-dd HH:mm:ss, then " - ", then the message
        /// with its level prefix.
        /// </summary>
        public static void LogToConsole(string strMsg)
        {
            Console.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " - " + strMsg);
        }

        public static void WriteToEventLog(string strMessage, EventLogEntryType eType)
        {
            WriteToEventLog(m_cstrEventLogSource, strMessage, eType);
        }

        public static void WriteToEventLog(string strSource, string strMessage, EventLogEntryType eType)
        {
            // Any failure while checking, creating or writing is swallowed, so a logging call
            // never throws. The console line written before this call still appears.
            try
            {
                // A null or empty source is replaced by the default constant, so every entry is
                // written under a named source.
                if (string.IsNullOrEmpty(strSource))
                {
                    strSource = m_cstrEventLogSource;
                }

                // The source is registered under the Application log the first time it is seen;
                // later calls find it and skip creation.
                if (!EventLog.SourceExists(strSource))
                {
                    EventLog.CreateEventSource(
                        strSource,
                        "Application");
                }

                EventLog.WriteEntry(strSource, strMessage, eType);
            }
            catch
            {
                // Failure to write to event log
            }
        }
    }
}
