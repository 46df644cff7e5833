using System;
using System.Diagnostics;

namespace MelsaRia.Tools
{
    class axLogging
    {
        public const string m_cstrEventLogSource = "MelsaRia .NET";

        public static void LogErrorMessage(String strSource, Exception ex)
        {
            string strMsg = ex.Message;
            LogToConsole("ERROR  " + ex.Message);
            WriteToEventLog(strSource, strMsg, System.Diagnostics.EventLogEntryType.Error);
        } // LogErrorMessage
        /// <summary>
        /// Logs only the exception message. The stack trace is not written.
        /// </summary>
        public static void LogErrorMessage(Exception ex)
        {
            string strMsg = ex.Message;
            LogToConsole("ERROR  " + ex.Message);
            WriteToEventLog(strMsg, System.Diagnostics.EventLogEntryType.Error);
        } // LogErrorMessage
        public static void LogErrorMessage(String strSource, String strMessage)
        {
            LogToConsole("ERROR  " + strMessage);
            WriteToEventLog(strSource, strMessage, System.Diagnostics.EventLogEntryType.Error);
        } // LogErrorMessage
        public static void LogErrorMessage(String strMessage)
        {
            LogErrorMessage(m_cstrEventLogSource, strMessage);
        } // LogErrorMessage

        public static void LogWarningMessage(String strSource, String strMessage)
        {
            LogToConsole("WARNING  " + strMessage);
            WriteToEventLog(strSource, strMessage, System.Diagnostics.EventLogEntryType.Warning);
        } // LogWarningMessage
        public static void LogWarningMessage(String strMessage)
        {
            LogWarningMessage(m_cstrEventLogSource, strMessage);
        } // LogWarningMessage

        public static void LogInformationMessage(String strSource, String strMessage)
        {
            LogToConsole("INFO  " + strMessage);
            WriteToEventLog(strSource, strMessage, System.Diagnostics.EventLogEntryType.Information);
        } // LogInformationMessage
        public static void LogInformationMessage(String strMessage)
        {
            LogInformationMessage(m_cstrEventLogSource, strMessage);
        } // LogInformationMessage

        /// <summary>
        /// Written as Information, so these messages differ from information messages only in their
        /// console prefix.
        /// </summary>
        public static void LogTechyMessage(String strSource, String strMessage)
        {
            LogToConsole("TECHY  " + strMessage);
            WriteToEventLog(strSource, strMessage, System.Diagnostics.EventLogEntryType.Information);
        } // LogTechyMessage
        public static void LogTechyMessage(String strMessage)
        {
            LogTechyMessage(m_cstrEventLogSource, strMessage);
        } // LogTechyMessage

        public static void LogToConsole(String strMsg)
        {
            Console.WriteLine(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " - " + strMsg);
        } // LogToConsole

        public static void WriteToEventLog(string strMessage, System.Diagnostics.EventLogEntryType eType)
        {
            WriteToEventLog(m_cstrEventLogSource, strMessage, eType);
        }

        /// <summary>
        /// Logging never throws, because every failure is swallowed. Creating a source needs
        /// administrative rights, so without them and with the source not yet registered, nothing
        /// reaches the event log, while console output still appears.
        /// </summary>
        public static void WriteToEventLog(string strSource, string strMessage, System.Diagnostics.EventLogEntryType eType)
        {
            try
            {
                // A null or empty source falls back to the shared default source.
                if (string.IsNullOrEmpty(strSource))
                {
                    strSource = m_cstrEventLogSource;
                }
                // An event source should not be created every time a message is logged,
                // because it requires going to the Windows security and changing the registry.
                // If running as a service of Administrator, then should have the permission to
                // create an event source here the first time this is run and not have the extra overhead.
                if (!EventLog.SourceExists(strSource))
                {
                    EventLog.CreateEventSource(strSource, // Your Log Source name
                                                         "Application"); // Standard log name
                }
                // Write an entry to the event log.
                // The log name is the source name not the log name.
                EventLog.WriteEntry(strSource, strMessage, eType); 
            }
            catch
            {
                // Logging failures are swallowed
            }
        } // WriteToEventLog
    }
}
