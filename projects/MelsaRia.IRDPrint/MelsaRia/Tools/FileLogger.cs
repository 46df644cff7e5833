using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Reflection;

using MelsaRia.Tools.Extensions;

namespace MelsaRia.Tools
{
    /// <summary>
    /// Writes one comma-separated line per entry to a daily file in LogDirectory. Instance
    /// properties hold the entry, static methods do the writing, and write errors are swallowed.
    /// </summary>
    class FileLogger : ILogger
    {
        /// <summary>
        /// Directory being used
        /// </summary>
        public string LogDirectory { get; set; }

        /// <summary>
        /// Context/Job this log is about
        /// </summary>
        public long ContextHandle { get; set; }

        /// <summary>
        /// Type of log message
        /// </summary>
        public ELogType LogType { get; set; }

        /// <summary>
        /// Subject of the message
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// Message
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Benchmark String
        /// </summary>
        public string Benchmark { get; set; }

        /// <summary>
        /// Name of Set (as in ReadingOutputSet)
        /// </summary>
        public string SetName { get; set; }

        /// <summary>
        /// Detailed Techy Information
        /// </summary>
        public string TechyInfo { get; set; }

        public string DBConnection
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public long? FileID
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public string UserName
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        ///  Constructor for Log Base Class
        /// </summary>
        public FileLogger()
        {
            Init("");
        }

        /// <summary>
        /// Constructor for Log Base Class
        /// </summary>
        /// <param name="_LogDirectory">Directory to save log files</param>
        public FileLogger(string _LogDirectory)
        {
            Init(_LogDirectory);
        }

        /// <summary>
        /// Constructor for Log Base Class
        /// </summary>
        /// <param name="_LogDirectory">Directory to save log files</param>
        public FileLogger(string _LogDirectory, string _Subject)
        {
            Init(_LogDirectory);
            Subject = _Subject;
        }

        /// <summary>
        /// Initializes all varables for class
        /// </summary>
        /// <param name="_LogDirectory">Directory to save logs to</param>
        public void Init(string _LogDirectory)
        {
            // Resets every text field to "" and LogType to Error, so an entry logged without a
            // type is an error. ContextHandle is not reset.
            LogDirectory = _LogDirectory;
            LogType = ELogType.Error;
            Subject = "";
            Message = "";
            TechyInfo = "";
            Benchmark = "";
            SetName = "";
        }

        /// <summary>
        /// Make sure the techy info is not null
        /// </summary>
        /// <param name="techyInfo">techy info string passed in</param>
        private static void ImproveTechyInfo(ref string _TechyInfo)
        {
            // Turns null into "" so the Strip call below works.
            if (string.IsNullOrEmpty(_TechyInfo))
            {
                _TechyInfo = "";
            }
        }

        /// <summary>
        /// Make sure the Subject is not null
        /// </summary>
        /// <param name="Subject">Subject string passed in</param>
        private static void ImproveSubject(ref string _Subject)
        {
            // An empty subject is replaced by the method name of the nearest caller whose type
            // name contains none of "Base", "Logger" or "System.". Frame 0, this method, is
            // skipped. Any failure leaves the subject as it was.
            try
            {
                if (string.IsNullOrEmpty(_Subject))
                {

                    StackTrace st = new StackTrace(false);

                    for (int i = 1; i < st.FrameCount; i++)
                    {
                        StackFrame fm = st.GetFrame(i);
                        string strType = fm.GetMethod().DeclaringType.FullName;

                        if (strType != null && !strType.Contains("Base") && !strType.Contains("Logger")  && !strType.Contains("System."))
                        {
                            _Subject = fm.GetMethod().Name;
                            break;
                        }
                    }
                }
            }
            catch
            {
            }

        }
        /// <summary>
        /// Function Used to save a log message
        /// </summary>
        /// <param name="strLogPath">Path to log file</param>
        /// <param name="_ContextHandle">
        /// ContextHandle this log is about
        /// </param>
        /// <param name="_LogType">Type of message
        /// Can be: Information, Error, Debug, Warning, Monitor
        /// </param>
        /// <param name="Subject">
        /// Short one Line Description of the Log Message.( I.e. "Unable to Contact Webservice")
        /// </param>
        /// <param name="_Message">
        /// More detailed explination of what happend (I.e. "Socket Connection Down")
        ///  </param>
        /// <param name="techyInfo">
        ///  Data that Describes who made the call (Function names, Files involved, etc..)
        ///   </param>
        private static void LogMessageToFile(string _Source, string _LogDirectory, long? _ContextHandle, ELogType _LogType, string _Subject, string _SetName, long _ContactHandle, string _Message, string _Benchmark, string _TechyInfo)
        {
            // These characters are removed from fields so each entry stays one line with fixed
            // comma-separated fields.
            char[] aSpecialChars = { '\n', '\t', '\r', ',' };

            try
            {
                ImproveTechyInfo(ref _TechyInfo);
                ImproveSubject(ref _Subject);

                StringBuilder sb = new StringBuilder();
                sb.Append(DateTime.Now.ToString("u"));
                sb.Append(", ");

                sb.Append(_Subject.StripAndPad(aSpecialChars, 12));
                sb.Append(", ");

                sb.Append(_LogType.ToString().StripAndPad(aSpecialChars, 11));
                sb.Append(", ");

                sb.Append(_SetName.StripAndPad(aSpecialChars, 15));
                sb.Append(", ");

                // A context of -1 was turned into null before this point, and null prints as an
                // empty field.
                sb.Append(_ContextHandle.ToString().StripAndPad(aSpecialChars, 7));
                sb.Append(", ");

                // Double spaces are collapsed pairwise. A run of four spaces becomes two.
                sb.Append(_Message.Strip(aSpecialChars).Replace("  ", " "));
                sb.Append(", ");

                sb.Append(_Benchmark.Strip(aSpecialChars));
                sb.Append(", ");

                sb.AppendLine(_TechyInfo.Strip(aSpecialChars));

                // One file per day. An empty LogDirectory puts the file in the current working
                // directory.
                string strFilePath = Path.Combine(_LogDirectory, string.Format("{0}.log", DateTime.Now.ToYYYYMMDD()));
                // The static lock serializes writers in this process only. Other processes can
                // still hold the file, hence five attempts 10 ms apart before the entry is
                // dropped.
                for (int r = 0; r < 5; r++)
                {
                    try
                    {
                        lock (m_FileSyncLock)
                        {
                            File.AppendAllText(strFilePath, sb.ToString());
                        }
                        break;
                    }
                    catch { }
                    Thread.Sleep(10);
                }
            }
            catch (Exception)
            {
            }
        }

        public static object m_FileSyncLock = new object();

        /// <summary>
        ///  Add One Log Entry
        /// </summary>
        /// <param name="_LogType">
        /// The type of the message (i.e. message, warning, error)
        /// </param>
        /// <param name="_Subject">
        /// The subject of the message
        /// </param>
        /// <param name="_Message">
        /// The (sometimes) detail message about what happend
        /// </param>
        /// <param name="techyInfo">
        /// Some (or sometimes) specific info about where in code this error/log happend.
        /// </param>
        private static void LogMessage(string _LogDirectory, long? _ContextHandle, ELogType _LogType, string _Subject, string _SetName, long _Handle, string _Message, string _Benchmark, string _TechyInfo)
        {
            // The source is the entry assembly's name, or the calling assembly's when there is no
            // entry assembly.
            string strSource = "";
            try
            {
                try
                {
                    strSource = Assembly.GetEntryAssembly().GetName().Name;
                }
                catch
                { }

                try
                {
                    if (string.IsNullOrEmpty(strSource))
                    {
                        strSource = Assembly.GetCallingAssembly().GetName().Name;
                    }
                }
                catch
                { }

                if (string.IsNullOrEmpty(_Subject))
                {
                    _Subject = "";
                }

                if (string.IsNullOrEmpty(_Benchmark))
                {
                    _Benchmark = "";
                }

                // -1 means no context.
                if (_ContextHandle == -1)
                {
                    _ContextHandle = null;
                }

                // Warnings and errors without techy info get the first five method names on the
                // stack, skipping names that contain both "Log" and "Message". The result looks
                // like "at Process at Run ".
                if (string.IsNullOrEmpty(_TechyInfo) && _LogType != ELogType.Information)
                    {
                        StackTrace stackTrace = new StackTrace(false);

                        StringBuilder e = new StringBuilder();
                        int nCnt = 0;
                        foreach (StackFrame fm in stackTrace.GetFrames())
                        {
                            var fn = fm.GetMethod().Name;
                            if (fn.Contains("Log") && fn.Contains("Message"))
                            {
                                //ignore these frame 
                            }
                            else
                            {
                                e.AppendFormat("at {0} ", fn);
                                nCnt++;
                            }
                            if (nCnt >= 5)
                            {
                                break;
                            }
                        }
                        _TechyInfo = e.ToString();
                }

                if (string.IsNullOrEmpty(_Message))
                {
                    _Message = "";
                }

                {
                    string strMachine = Environment.MachineName;
                    string strUserName = Environment.UserName;
                }

                LogMessageToFile(strSource, _LogDirectory, _ContextHandle, _LogType, _Subject, _SetName, _Handle, _Message, _Benchmark, _TechyInfo);

                if (_LogType == ELogType.Information)
                {
                }
                else if (_LogType == ELogType.Warning)
                {
                }
                else if (_LogType == ELogType.Error)
                {
                }
                else if (_LogType == ELogType.Techy)
                {
                }

                _TechyInfo = null;
                _Message = null;
                _Benchmark = null;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Log Message to file
        /// </summary>
        public void LogMessage()
        {
            // Nulls become "" before writing. Benchmark and TechyInfo are cleared afterwards, so
            // only Subject, SetName and ContextHandle carry over to the next entry.
            if (string.IsNullOrEmpty(LogDirectory))
            { LogDirectory = ""; }

            if (string.IsNullOrEmpty(Subject))
            { Subject = ""; }

            if (string.IsNullOrEmpty(SetName))
            { SetName = ""; }

            if (string.IsNullOrEmpty(Message))
            { Message = ""; }

            if (string.IsNullOrEmpty(Benchmark))
            {
                Benchmark = "";
            }

            if (string.IsNullOrEmpty(TechyInfo))
            { TechyInfo = ""; }

                // ContextHandle fills both the context and the handle arguments.
                LogMessage(LogDirectory, ContextHandle, LogType, Subject, SetName, ContextHandle, Message, Benchmark, TechyInfo);

            Benchmark = "";
            TechyInfo = "";
        }

        /// <summary>
        /// Log Message to File
        /// </summary>
        /// <param name="elogType">ELog type</param>
        /// <param name="message">Message</param>
        /// <param name="techyInfo">TechyInfo</param>
        public void LogMessage(ELogType _LogType, string _Message, string _TechyInfo)
        {
            this.LogType = _LogType;
            this.Message = _Message;
            this.TechyInfo = _TechyInfo;
            LogMessage();
        }

        /// <summary>
        /// Log Information Message to file
        /// </summary>
        /// <param name="message">Message to Log</param>
        public void LogInformationMessage(string _Message)
        {
            this.LogType = ELogType.Information;
            this.Message = _Message;
            LogMessage();
        }

        /// <summary>
        /// Log Warning Message to file
        /// </summary>
        /// <param name="message">Message to log</param>
        public void LogWarningMessage(string _Message)
        {
            this.LogType = ELogType.Warning;
            this.Message = _Message;
            LogMessage();
        }

        /// <summary>
        /// Log Error Message to file
        /// </summary>
        /// <param name="message">Error Message</param>
        /// <param name="techyInfo">Techy Info (Stack Trace)</param>
        public void LogErrorMessage(string _Message, string _TechyInfo)
        {
            this.LogType = ELogType.Error;
            this.Message = _Message;
            this.TechyInfo = _TechyInfo;
            LogMessage();
        }

        /// <summary>
        /// Log Error Message to file
        /// </summary>
        /// <param name="message">Error Message</param>
        public void LogErrorMessage(string _Message)
        {
            this.LogType = ELogType.Error;
            this.Message = _Message;
            LogMessage();
        }


        /// <summary>
        /// Log Error Message to file
        /// </summary>
        /// <param name="ex">Exception that was thrown</param>
        public void LogErrorMessage(Exception ex, string _MoreMessage)
        {
            this.LogType = ELogType.Error;
            // With a null extra message the text starts with a space: " Access denied ".
            this.Message = String.Format("{0} {1} {2}", _MoreMessage, ex.Message, (ex.InnerException != null) ? ex.InnerException.Message : "");
            this.TechyInfo = String.Format("Source:{0}\nMethod:{1}\nStack:{2}", ex.Source, ex.TargetSite, ex.StackTrace);
            LogMessage();
        }

        public void LogErrorMessage(Exception ex)
        {
            LogErrorMessage(ex, null);
        }

        /// <summary>
        /// Log techy Message to file
        /// </summary>
        /// <param name="message">Message to Log</param>
        public void LogTechyMessage(string _Message)
        {
            // Techy messages are logged as Information, so no stack is captured for them.
            LogInformationMessage(_Message);
        }
    }
}
