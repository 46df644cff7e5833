/*
 * Records log entries both as rows in the _DBLog table through LINQ to SQL and as Windows event
 * log entries through axLogging. A DBLogger instance holds the pending entry in its properties;
 * each convenience method sets LogType, Message and sometimes TechyInfo, then the instance
 * LogMessage passes every field to the static LogMessage. That method fills in empty values,
 * builds a short call-stack summary when no TechyInfo is given, inserts the row when a connection
 * string is set, and picks the event log level from LogType. _DBLog maps the table's columns for
 * change tracking, and LogDataContext opens the database from a given connection string.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using System.Data.Linq.Mapping;
using System.ComponentModel;
using System.Data.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Text;
using MelsaRia.Tools.Extensions;

namespace MelsaRia.Tools.Sql
{
    /// <summary>
    /// Writes Log entries to [_Log] table and to event the Event Viewer.
    /// Uses default app settings for connection
    /// </summary>
    public class DBLogger
    {
        /// <summary>
        /// Connection to database for writing logs - if not set - uses app default
        /// </summary>
        public string DBConnection { get; set; }

        /// <summary>
        /// (Optional) The FileID of the file being processed (for associating logs with it.)
        /// </summary>
        public int? FileID { get; set; }

        /// <summary>
        /// Classifies a log entry as Info, Warning, or Error
        /// </summary>
        public ELogType LogType { get; set; }

        /// <summary>
        /// Subject of the log message - can be an error identifier or easy to search description
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// The log message body
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// If provided, logs how long the operation took in this format:  <TestType = TimeMS> <msg1> <msg2> ...
        /// </summary>
        public string Benchmark { get; set; }

        /// <summary>
        /// Optional techy information such as method name or stack
        /// </summary>
        public string TechyInfo { get; set; }
        public bool ForceTechyInfo { get; set; }
        
        /// <summary>
        /// Audit classification of the log entry
        /// </summary>
        public EAuditType AuditType { get; set; }




        /// <summary>
        /// Leaves DBConnection null, so entries go only to the event log until it is set, and
        /// unlike Init it does not set LogType to Error.
        /// </summary>
        public DBLogger()
        {
        } // end DBLogger()




        /// <summary>
        /// Modified Constructor
        /// </summary>
        /// <param name="_DBConnection">Connection to Log Database</param>
        public DBLogger(string _DBConnection)
        {
            // Init also clears Subject, Message, TechyInfo and Benchmark, but leaves FileID alone.
            this.Init(_DBConnection);
        } // end DBLogger()




        /// <summary>
        /// Modified Constructor
        /// </summary>
        /// <param name="_DBConnection">Connection</param>
        /// <param name="_Subject">Log Subject</param>
        public DBLogger(string _DBConnection, string _Subject)
        {
            this.Init(_DBConnection);
            this.Subject = _Subject;
        } // end DBLogger()




        /// <summary>
        /// Initializes a recycled/new connection to log database
        /// </summary>
        /// <param name="_DBConnection"></param>
        public void Init(string _DBConnection)
        {
            // Lets one instance be reused: it resets LogType to Error and clears the per-entry
            // text fields, while FileID and AuditType keep their values.
            this.DBConnection = _DBConnection;
            this.LogType = ELogType.Error;
            this.Subject = null;
            this.Message = null;
            this.TechyInfo = null;
            this.Benchmark = null;
        }  // end Init()







        /// <summary>
        /// Writes a entry to the eventlog as well as the database
        /// </summary>
        /// <param name="_DBConnection">Connection to log database</param>
        /// <param name="_LogType">Type of event log entry</param>
        /// <param name="_Subject">Subject heading of event</param>
        /// <param name="_Message">Event body message</param>
        static void LogMessage
            (
                string _DBConnection,
                int? _FileID,
                ELogType _LogType,
                string _Subject,
                string _Message,
                string _Benchmark,
                string _TechyInfo
            )
        {
            // Stays empty if the entry assembly name cannot be read; axLogging.WriteToEventLog
            // then falls back to its own default source for the event log entry, while the Source
            // column gets the empty string.
            string strProcessName = "";
            // Any exception escaping the steps below is caught and written to the event log with
            // its full text, so a logging failure does not surface to the caller.
            try
            {
                // Get the process name so we don't have to deal with failures to do such in different
                // execution states - seems to be related to OS and not SQL version - server apps are OK.
                try
                {
                    // GetEntryAssembly returns null when the process was started from unmanaged
                    // code, and the resulting exception is absorbed by the empty catch.
                    strProcessName = Assembly.GetEntryAssembly().GetName().Name;
                }
                catch
                {
                    // Its fine.  If we can't get it - we can't.
                }

                // Null text fields become empty strings so the column values and the event log
                // text are never null.
                if (String.IsNullOrEmpty(_Subject))
                {
                    _Subject = "";
                }

                if (string.IsNullOrEmpty( _Benchmark ))
                {
                    _Benchmark = "";
                }

                // A FileID of -1 means no file and is stored as NULL in the FileID column.
                if (_FileID == -1)
                {
                    _FileID = null;
                }

                // get stack info
                if (string.IsNullOrEmpty(_TechyInfo))
                {
                    // Runs only when no TechyInfo was supplied: it walks the stack from this
                    // method outward and records up to five method names as "at Name " segments,
                    // skipping frames whose name contains both "Log" and "Message", so a
                    // LogInformationMessage call made from a method named DoWork yields text
                    // starting "at DoWork ".
                    var st = new StackTrace(false);
                    var sbStack = new StringBuilder();
                    int cnt = 0;
                    foreach (var sf in st.GetFrames())
                    {
                        // A frame is kept unless both words appear, so names such as LogToConsole
                        // or ErrorMessage are still recorded.
                        if (!sf.GetMethod().Name.Contains("Log") || !sf.GetMethod().Name.Contains("Message"))
                        {
                            sbStack.AppendFormat("at {0} ", sf.GetMethod().Name);
                            cnt++;
                        }

                        // cnt counts only recorded frames, so skipped logging frames do not use up
                        // the limit of five.
                        if (cnt >= 5) break;
                    }

                    _TechyInfo = sbStack.ToString();
                }

                if (String.IsNullOrEmpty(_Message))
                {
                    _Message = "";
                }


                string strComputer = System.Environment.MachineName;
                string strUser = System.Environment.UserName;                

                // With a null or empty connection string no row is written and only the event log
                // entry below is made.
                if (!String.IsNullOrEmpty(_DBConnection))
                {
                    // Write a Database Event Log
                    try
                    {
                        // A new context is created for every entry, so no connection or change
                        // tracking is shared between calls or threads.
                        LogDataContext logDB = new LogDataContext( _DBConnection );
                        _DBLog dc = new _DBLog();

                        // The lengths given to Left match the VarChar widths declared on the
                        // _DBLog columns (50, 256, 1024 and 6144), so a column width change needs
                        // the matching change here.
                        dc.Computer = strComputer.Left(50);
                        dc.UserName = strUser.Left(50);
                        dc.Source = strProcessName.Left(50);
                        dc.Subject = _Subject.Left(256);
                        dc.Message = _Message.Strip().Left(1024);
                        dc.Benchmark = _Benchmark.Strip().Left(1024);
                        dc.TechyInfo = _TechyInfo.Strip().Left(6144);
                        dc.FileID = _FileID;
                        // The enum is stored as its numeric value in the SmallInt column, so
                        // renumbering ELogType changes the meaning of existing rows; the timestamp
                        // below is local time, not UTC.
                        dc.LogType = (short)_LogType;                            
                        dc.LogDateTime = DateTime.Now;
                        // InsertOnSubmit only queues the row; SubmitChanges runs the INSERT, after
                        // which AutoSync copies the generated LogID back into dc.
                        logDB._DBLogs.InsertOnSubmit(dc);
                        logDB.SubmitChanges();
                        logDB.Dispose();
                    }
                    catch (Exception)
                    {
                        // A failed insert is not rethrown; this note is appended so the event log
                        // entry written next shows the database write did not happen.
                        _Message = _Message + "  Database is not available for logging this message.";
                    }
                }


                // Write an EventLog entry as well
                switch (_LogType)
                {
                    // Event log text is "Subject - Message", e.g. Subject "Import" and Message
                    // "Done" give "Import - Done"; an empty subject gives " - Done". Each
                    // axLogging call also prints a timestamped line to the console.
                    case ELogType.Information:
                        axLogging.LogInformationMessage(strProcessName, string.Format("{0} - {1}", _Subject, _Message));

                        break;

                    case ELogType.Warning:
                        axLogging.LogWarningMessage(strProcessName, string.Format("{0} - {1}", _Subject, _Message));

                        break;

                    // default catches Error and any other value not listed, so they are logged as
                    // errors.
                    default:
                        axLogging.LogErrorMessage(strProcessName, string.Format("{0} - {1}", _Subject, _Message));

                        break;

                    // Techy entries reach only the database; placing default before this case
                    // changes nothing, because a C# switch matches case values regardless of their
                    // order.
                    case ELogType.Techy:
                        // Not adding to Windows Event Log
                        break;
                }


                _TechyInfo = null;
                _Message = null;
                _Benchmark = null;
            }
            catch (Exception ex)
            {
                // If a descendent thread causes an exception - just log it to the event log.
                axLogging.WriteToEventLog(strProcessName, ex.ToString(), EventLogEntryType.Error);
            }
        }  // end LogMessage()





        /// <summary>
        /// Sends the current property values as one entry, then clears Benchmark and TechyInfo so
        /// they apply to this entry only; Subject, FileID, LogType and Message carry over to the
        /// next call.
        /// </summary>
        public void LogMessage()
        {
            DBLogger.LogMessage
                (
                    this.DBConnection,
                    this.FileID,
                    this.LogType,
                    this.Subject,
                    this.Message,
                    this.Benchmark,
                    this.TechyInfo
                );

            // With TechyInfo cleared, the next entry builds its own stack summary unless the
            // caller supplies text.
            this.Benchmark = "";
            this.TechyInfo = null;
        }

        /// <summary>
        /// Logs a message to database - uses any info already set in class instance
        /// </summary>
        /// <param name="_LogType"></param>
        /// <param name="_Message"></param>
        public void LogMessage(ELogType _LogType, string _Message, string _TechyInfo)
        {
            // A null or empty _TechyInfo lets the static LogMessage build a stack summary instead.
            this.LogType = _LogType;
            this.Message = _Message;
            this.TechyInfo = _TechyInfo;
            this.LogMessage();
        }

        /// <summary>
        /// Logs an informational message from an instance message
        /// </summary>
        /// <param name="_Message"></param>
        public void LogInformationMessage(string _Message)
        {
            // Any Subject, FileID or Benchmark already set on the instance goes out with this
            // entry.
            this.LogType = ELogType.Information;
            this.Message = _Message;
            this.LogMessage();
        }

        public void LogWarningMessage(string _Message)
        {
            this.LogType = ELogType.Warning;
            this.Message = _Message;
            this.LogMessage();
        }

        /// <summary>
        /// Logs an error message from the instance
        /// </summary>
        /// <param name="_Message"></param>
        public void LogErrorMessage(string _Message, string _TechyInfo)
        {
            this.LogType = ELogType.Error;
            this.Message = _Message;
            this.TechyInfo = _TechyInfo;
            this.LogMessage();
        }

        public void LogErrorMessage(string _Message)
        {
            // Unlike the two-argument overload this does not touch TechyInfo, which is normally
            // null after the previous entry.
            this.LogType = ELogType.Error;
            this.Message = _Message;
            this.LogMessage();
        }
        /// <summary>
        /// Logs an error from an exception
        /// </summary>
        /// <param name="ex">Exception</param>
        /// <param name="_MoreMessage">Additional message to add</param>
        public void LogErrorMessage(Exception ex, string _MoreMessage)
        {
            this.LogType = ELogType.Error;
            // With a null _MoreMessage the message ends in one trailing space, e.g. "Timeout
            // expired ".
            this.Message = ex.Message + " " + _MoreMessage;
            // This text is never empty, so the stack walk in LogMessage is skipped and the
            // exception's own source, target method and stack trace are stored, passed through
            // Strip and Left(6144).
            this.TechyInfo = "Source:" + ex.Source + "\nMethod:" + ex.TargetSite + "\nStack:" + ex.StackTrace;
            this.LogMessage();
        }
        
        public void LogErrorMessage(Exception ex)
        {
            // Same as passing null extra text, so the message is ex.Message plus a single space.
            this.LogErrorMessage(ex, null);
        }
    } // end DBLogger{}






    /// <summary>
    /// LINQ to SQL entity for one row of dbo.[_DBLog]; each column attribute names, through
    /// Storage, the private field that holds the value.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "dbo.[_DBLog]")]
    internal class _DBLog : INotifyPropertyChanging, INotifyPropertyChanged
    {

        /// <summary>
        /// One shared instance with an empty property name is raised for every changing
        /// notification, so no allocation is made per set.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private long _LogID;

        private System.Nullable<int> _FileID;

        private short _LogType;

        private System.DateTime _LogDateTime;

        private string _Source;

        private string _Subject;

        private string _Message;

        private string _Benchmark;

        private string _TechyInfo;

        private string _UserName;

        private string _Computer;

        public _DBLog()
        {
        }

        /// <summary>
        /// IsDbGenerated with AutoSync.OnInsert means the database assigns LogID and LINQ to SQL
        /// reads it back after the insert, so new rows need no value here.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LogID", AutoSync = AutoSync.OnInsert, DbType = "BigInt NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public long LogID
        {
            get
            {
                return this._LogID;
            }
            set
            {
                // Like every setter here, it raises PropertyChanging before and PropertyChanged
                // after the field changes, and only when the value differs, which is what the
                // DataContext's change tracking listens to.
                if ((this._LogID != value))
                {
                    this.SendPropertyChanging();
                    this._LogID = value;
                    this.SendPropertyChanged("LogID");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_FileID", DbType = "Int")]
        public System.Nullable<int> FileID
        {
            get
            {
                return this._FileID;
            }
            set
            {
                if ((this._FileID != value))
                {
                    this.SendPropertyChanging();
                    this._FileID = value;
                    this.SendPropertyChanged("FileID");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LogType", DbType = "SmallInt NOT NULL")]
        public short LogType
        {
            get
            {
                return this._LogType;
            }
            set
            {
                if ((this._LogType != value))
                {
                    this.SendPropertyChanging();
                    this._LogType = value;
                    this.SendPropertyChanged("LogType");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LogDateTime", DbType = "DateTime NOT NULL")]
        public System.DateTime LogDateTime
        {
            get
            {
                return this._LogDateTime;
            }
            set
            {
                if ((this._LogDateTime != value))
                {
                    this.SendPropertyChanging();
                    this._LogDateTime = value;
                    this.SendPropertyChanged("LogDateTime");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Source", DbType = "VarChar(50)")]
        public string Source
        {
            get
            {
                return this._Source;
            }
            set
            {
                if ((this._Source != value))
                {
                    this.SendPropertyChanging();
                    this._Source = value;
                    this.SendPropertyChanged("Source");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Subject", DbType = "VarChar(256)")]
        public string Subject
        {
            get
            {
                return this._Subject;
            }
            set
            {
                if ((this._Subject != value))
                {
                    this.SendPropertyChanging();
                    this._Subject = value;
                    this.SendPropertyChanged("Subject");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Message", DbType = "VarChar(1024)")]
        public string Message
        {
            get
            {
                return this._Message;
            }
            set
            {
                if ((this._Message != value))
                {
                    this.SendPropertyChanging();
                    this._Message = value;
                    this.SendPropertyChanged("Message");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Benchmark", DbType = "VarChar(1024)")]
        public string Benchmark
        {
            get
            {
                return this._Benchmark;
            }
            set
            {
                if ((this._Benchmark != value))
                {
                    this.SendPropertyChanging();
                    this._Benchmark = value;
                    this.SendPropertyChanged("Benchmark");
                }
            }
        }

        /// <summary>
        /// The widest text column; its VarChar(6144) size matches the Left(6144) call in
        /// LogMessage.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_TechyInfo", DbType = "VarChar(6144)")]
        public string TechyInfo
        {
            get
            {
                return this._TechyInfo;
            }
            set
            {
                if ((this._TechyInfo != value))
                {
                    this.SendPropertyChanging();
                    this._TechyInfo = value;
                    this.SendPropertyChanged("TechyInfo");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_UserName", DbType = "VarChar(50)")]
        public string UserName
        {
            get
            {
                return this._UserName;
            }
            set
            {
                if ((this._UserName != value))
                {
                    this.SendPropertyChanging();
                    this._UserName = value;
                    this.SendPropertyChanged("UserName");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Computer", DbType = "VarChar(50)")]
        public string Computer
        {
            get
            {
                return this._Computer;
            }
            set
            {
                if ((this._Computer != value))
                {
                    this.SendPropertyChanging();
                    this._Computer = value;
                    this.SendPropertyChanged("Computer");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            // The events are null when nothing subscribes, so each raise is guarded.
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }


    /// <summary>
    /// AX9SQL is mapping metadata only; the server and catalog actually used come from the
    /// connection string passed to the constructor.
    /// </summary>
    [global::System.Data.Linq.Mapping.Database(Name = "AX9SQL")]
    internal class LogDataContext : global::System.Data.Linq.DataContext
    {
        
        private static global::System.Data.Linq.Mapping.MappingSource mappingSource = new global::System.Data.Linq.Mapping.AttributeMappingSource();

        /// <summary>
        /// Reads the AX9SQLConnectionString1 application setting; LogMessage does not use this
        /// overload and always passes DBConnection.
        /// </summary>
        public LogDataContext() : 
                base(global::MelsaRia.Tools.Properties.Settings.Default.AX9SQLConnectionString1, mappingSource)
        {
        }

        public LogDataContext(string connection) : 
                base(connection, mappingSource)
        {
        }

        public LogDataContext(System.Data.IDbConnection connection) : 
                base(connection, mappingSource)
        {
        }

        public LogDataContext(string connection, global::System.Data.Linq.Mapping.MappingSource mappingSource) : 
                base(connection, mappingSource)
        {
        }

        public LogDataContext(System.Data.IDbConnection connection, global::System.Data.Linq.Mapping.MappingSource mappingSource) : 
                base(connection, mappingSource)
        {
        }

        /// <summary>
        /// Returns this context's table of _DBLog rows; inserts queued on it are sent only by
        /// SubmitChanges.
        /// </summary>
        internal global::System.Data.Linq.Table<_DBLog> _DBLogs
        {
            get
            {
                return this.GetTable<_DBLog>();
            }
        }
    }
}
