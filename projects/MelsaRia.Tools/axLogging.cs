using System;
using System.Linq;

using System.Diagnostics;

namespace MelsaRia.Tools
{
    /// <summary>
    /// Basic Static Logging Class.
    /// </summary>
    /// <remarks></remarks>
    public class axLogging
    {
        #region CONSTANTS

        /// <summary>
        /// Default event source name. It is used by the one-argument overloads and whenever a
        /// caller passes a null or empty source.
        /// </summary>
        public const string m_cstrEventLogSource = "MelsaRia .NET";

        #endregion


        #region PUBLIC FUNCTIONS

        /// <summary>
        /// Add a message to the eventlog specifically as ERROR
        /// </summary>
        /// <param name="strSource"></param>
        /// <param name="ex"></param>
        /// <remarks></remarks>
        public static void LogErrorMessage( string strSource, Exception ex )
        {
            // Only the exception's Message is recorded; the stack trace and inner exceptions are
            // not written. A null ex throws here, before anything is logged.
            string strFullMesg = ex.Message;

            // The console line is written first, so it still appears when the event log write
            // below fails and is dropped.
            LogToConsole( "ERROR  " + ex.Message );

            WriteToEventLog( strSource, strFullMesg, EventLogEntryType.Error );
        } // end LogErrorMessage()





        /// <summary>
        /// Add a message to the eventlog specifically as ERROR from the standard source
        /// </summary>
        /// <param name="ex"></param>
        /// <remarks></remarks>
        public static void LogErrorMessage(Exception ex)
        {
            string strFullMesg = ex.Message;

            LogToConsole("ERROR  " + ex.Message);

            // Goes through the two-argument WriteToEventLog, which fills in the default source.
            WriteToEventLog( strFullMesg, EventLogEntryType.Error );
        } // end LogErrorMessage()






        /// <summary>
        /// Add an error message to the eventlog.
        /// </summary>
        /// <param name="strSource">Name of service user can view</param>
        /// <param name="strMessage">Error Message to add</param>
        /// <remarks></remarks>
        public static void LogErrorMessage(string strSource, string strMessage)
        {
            LogToConsole("ERROR  " + strMessage);

            WriteToEventLog( strSource, strMessage, EventLogEntryType.Error );
        } // end LogErrorMessage()






        /// <summary>
        /// Adds a message to the eventlog as an error from the default source
        /// </summary>
        /// <param name="strMessage">Error Message to add</param>
        /// <remarks></remarks>
        public static void LogErrorMessage(string strMessage)
        {
            // Delegates so the "ERROR" prefix and the Error entry type stay defined in one
            // overload.
            LogErrorMessage(m_cstrEventLogSource, strMessage);
        } // end LogErrorMessage()





        /// <summary>
        /// Add an warning message to the eventlog (used when a non-fatal unexpected event happens.)
        /// </summary>
        /// <param name="strSource">Name of service user can view</param>
        /// <param name="strMessage">Warning Message to add</param>
        /// <remarks></remarks>
        public static void LogWarningMessage(string strSource, string strMessage)
        {
            LogToConsole("WARNING  " + strMessage);

            WriteToEventLog( strSource, strMessage, EventLogEntryType.Warning );
        } // end LogWarningMessage()





        /// <summary>
        /// Add an warning message to the eventlog (used when a non-fatal unexpected event happens.)
        /// </summary>
        /// <param name="strMessage">Warning Message to add</param>
        /// <remarks></remarks>
        public static void LogWarningMessage(string strMessage)
        {
            LogWarningMessage(m_cstrEventLogSource, strMessage);
        } // end LogWarningMessage()





        /// <summary>
        /// Add an information message to the eventlog
        /// </summary>
        /// <param name="strSource">Name of service user can view</param>
        /// <param name="strMessage">Information Message</param>
        /// <remarks></remarks>
        public static void LogInformationMessage(string strSource, string strMessage)
        {
            LogToConsole("INFO  " + strMessage);

            WriteToEventLog( strSource, strMessage, EventLogEntryType.Information );
        } // end LogInformationMessage()





        /// <summary>
        /// Add an information message to the eventlog
        /// </summary>
        /// <param name="strMessage">Information Message</param>
        /// <remarks></remarks>
        public static void LogInformationMessage(string strMessage)
        {
            LogInformationMessage(m_cstrEventLogSource, strMessage);
        } // end LogInformationMessage()





        /// <summary>
        /// Add a system message to the eventlog
        /// </summary>
        /// <param name="strSource">Name of service user can view</param>
        /// <param name="strMessage">Information Message</param>
        /// <remarks></remarks>
        public static void LogTechyMessage(string strSource, string strMessage)
        {
            // Techy messages are stored as Information entries. Only the console prefix tells them
            // apart from LogInformationMessage.
            LogToConsole("TECHY  " + strMessage);

            WriteToEventLog( strSource, strMessage, EventLogEntryType.Information );
        } // end LogTechyMessage()





        /// <summary>
        /// Add a system message to the eventlog
        /// </summary>
        /// <param name="strMessage">Information Message</param>
        /// <remarks></remarks>
        public static void LogTechyMessage(string strMessage)
        {
            LogTechyMessage(m_cstrEventLogSource, strMessage);
        } // end LogTechyMessage()





        /// <summary>
        /// Logs a note out to the console display if running in the interactive desktop
        /// </summary>
        public static void LogToConsole( string strMsg )
        {
            // Uses local time to the second with no time zone, so lines from machines in different
            // zones do not sort together.
            Console.WriteLine( DateTime.Now.ToString( "yyyy-MM-dd HH:mm:ss") + " - " + strMsg );
        } // end LogToConsole()






        /// <summary>
        /// Writes a message to the Windows EventLog with the specified event type
        /// </summary>
        /// <param name="strMessage">Message of event</param>
        /// <param name="eType">Type of EventLog Message being written</param>
        /// <remarks></remarks>
        public static void WriteToEventLog(string strMessage, EventLogEntryType eType)
        {
            WriteToEventLog( m_cstrEventLogSource, strMessage, eType );
        } // end WriteToEventLog()





        /// <summary>
        /// Writes a message to the Windows EventLog under a specific source
        /// </summary>
        /// <param name="strSource">Name of service user can view</param>
        /// <param name="strMessage">Message of event</param>
        /// <param name="eType">Type of EventLog Message being written</param>
        /// <remarks></remarks>
        public static void WriteToEventLog(string strSource, string strMessage, EventLogEntryType eType)
        {
            // Every failure in here is caught and discarded, so logging never throws to the caller
            // and a lost entry leaves no trace except the console line.
            try
            {
                // Falls back to the default so SourceExists and CreateEventSource always get a
                // non-empty name.
                if (string.IsNullOrEmpty(strSource)) strSource = m_cstrEventLogSource;
                // Checking for and creating a source usually needs administrative rights. Without
                // them this throws and the entry is dropped by the catch.
                if (!EventLog.SourceExists(strSource))
                {
                    // New sources are always registered under the Application log.
                    EventLog.CreateEventSource( strSource, "Application");
                }
                // The message is written as given. If WriteEntry rejects it, for example when it
                // is too long, the entry is lost silently.
                EventLog.WriteEntry( strSource, strMessage, eType);                              
            }
            catch
            {
            }
        } // end WriteToEventLog()

        #endregion

    } // end axLogging{}
} // end namespace
