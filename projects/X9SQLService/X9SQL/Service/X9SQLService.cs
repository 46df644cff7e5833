/*
 * Windows service that loads and validates settings, starts a directory watcher and a task worker,
 * and purges old database data and files on a timer. StartMe and StopMe hold the real start and
 * stop logic, and OnStart and OnStop forward to them, so console runs and service runs take the
 * same path. StartMe must run first, because every other method reads m_oConfigSettings. The timer
 * handler and the start-up purge share m_oPurgeLock, so at most one purge runs at a time.
 */
using System;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using MelsaRia.Tools;
using MelsaRia.Tools.Sql;
using MelsaRia.X9SQL;
using MelsaRia.X9SQL.Export;
using MelsaRia.X9SQL.Maintain;
using MelsaRia.X9SQL.Query;
using Timer = System.Timers.Timer;

namespace X9SQL.Service
{
    public partial class X9SQLService : ServiceBase
    {
        /// <summary>
        /// Stays null until StartMe passes validation, which is why StopMe reaches it with the
        /// null-conditional operator.
        /// </summary>
        X9FileWorker m_oWatchDir;

        TaskWorker m_oTaskWorker;
        /// <summary>
        /// Set by StartMe; PurgeFilesOnDisk, the timer handler and StopMe all read it.
        /// </summary>
        ServiceSettings m_oConfigSettings = null;
        /// <summary>
        /// Passed by ref to IsTimeToPurge, which can update it once a full purge becomes due.
        /// </summary>
        DateTime? m_dtLastPurge = null;
        /// <summary>
        /// Held during the start-up purge and during each timer tick that acquires it.
        /// </summary>
        private readonly object m_oPurgeLock = new object();

        public X9SQLService()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Calls DeleteFilesInFolder on nine working folders and three export destination folders,
        /// each with the same PurgeOptions, and adds up the returned counts. An exception skips the
        /// remaining folders, and the error log carries the count reached so far: for example, 3
        /// files from the inbound archive, then 2 from the inbound error folder, then a failure
        /// logs "5 file(s) deleted." followed by the message.
        /// </summary>
        public void PurgeFilesOnDisk()
        {
            var oDBLogger = new DBLogger(m_oConfigSettings.m_strDBConnection, "Purge Files On Disk");
            int nCountPurged = 0;

            try
            {
                nCountPurged += X9Maintain.DeleteFilesInFolder(m_oConfigSettings.m_strInboundX937ArchiveDir,
                                 m_oConfigSettings.PurgeOptions);
                nCountPurged += X9Maintain.DeleteFilesInFolder(m_oConfigSettings.m_strInboundX937ErrorDir,
                                 m_oConfigSettings.PurgeOptions);
                nCountPurged += X9Maintain.DeleteFilesInFolder(m_oConfigSettings.m_strInboundX937ReportDir,
                                 m_oConfigSettings.PurgeOptions);
                nCountPurged += X9Maintain.DeleteFilesInFolder(m_oConfigSettings.m_strInboundX937WatchDir,
                                 m_oConfigSettings.PurgeOptions);
                nCountPurged += X9Maintain.DeleteFilesInFolder(m_oConfigSettings.m_strInboundX937WorkDir,
                                 m_oConfigSettings.PurgeOptions);
                nCountPurged += X9Maintain.DeleteFilesInFolder(m_oConfigSettings.m_strOutboundX937ArchiveDir,
                                 m_oConfigSettings.PurgeOptions);
                nCountPurged += X9Maintain.DeleteFilesInFolder(m_oConfigSettings.m_strOutboundX937ErrorDir,
                                 m_oConfigSettings.PurgeOptions);
                nCountPurged += X9Maintain.DeleteFilesInFolder(m_oConfigSettings.m_strOutboundX937WatchDir,
                                 m_oConfigSettings.PurgeOptions);
                nCountPurged += X9Maintain.DeleteFilesInFolder(m_oConfigSettings.m_strOutboundX937WorkDir,
                                 m_oConfigSettings.PurgeOptions);

                nCountPurged += X9Maintain.DeleteFilesInFolder(m_oConfigSettings.ExportOptions.ECPDestinationFolder,
                                 m_oConfigSettings.PurgeOptions);
                nCountPurged += X9Maintain.DeleteFilesInFolder(m_oConfigSettings.ExportOptions.ReturnICLDestinationFolder,
                                 m_oConfigSettings.PurgeOptions);
                nCountPurged += X9Maintain.DeleteFilesInFolder(m_oConfigSettings.ExportOptions.ExportICLDestinationFolder,
                                 m_oConfigSettings.PurgeOptions);

                // A pass that deletes nothing writes no log entry.
                if (nCountPurged > 0)
                {
                    oDBLogger.LogInformationMessage(string.Format("{0} file(s) deleted.", nCountPurged));
                }
            }
            catch (Exception err)
            {
                oDBLogger.LogErrorMessage(string.Format("{0} file(s) deleted. {1}", nCountPurged, err.Message));
            }
        }

        public void StartMe()
        {
            // The logger starts with no connection; DBConnection is set only after the settings
            // load, so the first message is logged before any database connection.
            var oDBLogger = new DBLogger {Subject = "Start Service"};

            try
            {
                oDBLogger.LogInformationMessage("Starting service...  (This message appears before connecting to the database)");

                m_oConfigSettings = new ServiceSettings();
                m_oConfigSettings.LoadConfigSettings(oDBLogger);

                axLogging.LogToConsole(m_oConfigSettings.ToString());
                oDBLogger.DBConnection = m_oConfigSettings.m_strDBConnection;

                var oBenchmark = new Benchmark();

                try
                {
                    // A failure to check or enable the Service Broker is logged but does not stop
                    // start-up.
                    if (! TaskQueue.IsServiceBrokerEnabled(m_oConfigSettings.m_strDBConnection))
                    {
                        oDBLogger.LogInformationMessage("Attempting to enable the service broker...");
                        TaskQueue.EnableServiceBroker(m_oConfigSettings.m_strDBConnection);
                        // Records the time elapsed since oBenchmark was created.
                        oDBLogger.Benchmark = oBenchmark.Duration;
                        oDBLogger.LogInformationMessage("Successfully enabled the service broker");
                    }
                }
                catch (Exception)
                {
                    oDBLogger.Benchmark = oBenchmark.Duration;
                    oDBLogger.LogErrorMessage(
                        "Server broker is not enabled. Please contact the database administrator. Because of this, generating ICL files and return ICL files is also disabled.");
                }

                // Validation comes after the broker step. If it fails, StopMe runs while the
                // watcher and the task worker are still null.
                if (! m_oConfigSettings.ValidateConfigSettings(oDBLogger))
                {
                    oDBLogger.LogInformationMessage("Stopping Service. Invalid configuration.");
                    StopMe();
                    return;
                }

                m_oWatchDir = new X9FileWorker(m_oConfigSettings);
                // A watch-directory failure is logged, but start-up continues.
                if (! m_oWatchDir.InitializeWatchDirectories())
                {
                    oDBLogger.LogErrorMessage(m_oWatchDir.ErrorMessage);
                }

                var exportOptions = new ExportOptions();

                m_oTaskWorker = new TaskWorker();
                m_oTaskWorker.DBConnection = m_oConfigSettings.m_strDBConnection;
                m_oTaskWorker.ExportOptions = m_oConfigSettings.ExportOptions;
                m_oTaskWorker.Start(m_oConfigSettings.m_nFileThreads);

                // Elapsed fires every 15 seconds on a thread-pool thread. A tick that comes while
                // an earlier purge (or the start-up purge) is still running returns at once.
                Timer oPurgeTimer = new Timer(15 * 1000);

                // The timer starts before the start-up purge below, so ticks that arrive while
                // that purge holds the lock return without doing any work.
                oPurgeTimer.Elapsed += PurgeTimer_Elapsed;
                oPurgeTimer.Enabled = true;
                oPurgeTimer.Start();

                string exePath = AppDomain.CurrentDomain.BaseDirectory;
                // Copies the running configuration file into GlobalSettings.ConfigDir with a .bak
                // suffix and overwrites any earlier copy.
                File.Copy(Path.Combine(exePath, "X9SQL Service2x.exe.config"),
                    Path.Combine(GlobalSettings.ConfigDir, "X9SQL Service2x.exe.config.bak"), true);

                GlobalSettings.Connection = m_oConfigSettings.m_strDBConnection;
                GlobalSettings.IfAuxIsNullUseRTandOnUsOnly = m_oConfigSettings.m_LoadOptions.IfAuxIsNullUseRTandOnUsOnly;

                // The return code, vendor and credit item criteria paths all point at ConfigDir.
                GlobalSettings.ReturnCodePath = GlobalSettings.ConfigDir;
                GlobalSettings.VendorPath = GlobalSettings.ConfigDir;
                GlobalSettings.CreditItemCriteriaPath = GlobalSettings.ConfigDir;

                var version = FileVersionInfo.GetVersionInfo(Path.Combine(exePath, "X9SQL Service2x.exe"));
                var xversion = FileVersionInfo.GetVersionInfo(Path.Combine(exePath, "X9SQL.dll"));
                var ax9lib = FileVersionInfo.GetVersionInfo(Path.Combine(exePath, "Ax9LibNet.dll"));

                string dbver = new X9Query(m_oConfigSettings.m_strDBConnection).GetDBVersion();

                oDBLogger.TechyInfo = string.Format("Service:{0}  X9SQL:{1}  Database:{2}  AX9LIB:{3}  \n{4} ",
                                                    version.FileVersion, xversion.FileVersion, dbver,
                                                    ax9lib.FileVersion.Replace(", ", "."),
                                                    m_oConfigSettings.ToString());

                oDBLogger.LogInformationMessage(string.Format("Succesfully started v{0}", xversion.FileVersion));

                // Runs the full database purge and the disk cleanup, but no ReIndex and no
                // IsTimeToPurge check, so m_dtLastPurge is not changed here.
                lock (m_oPurgeLock)
                {
                    X9Maintain.Purge(m_oConfigSettings.m_strDBConnection, m_oConfigSettings.PurgeOptions);
                    PurgeFilesOnDisk();
                }

                // Picks up files that were already waiting in the watch folders before the service
                // started.
                m_oWatchDir.PollFolder(); // initial poll
            }
            catch (Exception exc)
            {
                // Whatever had started before the exception is left running, because StopMe is not
                // called here.
                oDBLogger.LogErrorMessage(exc);
                Notification.Error(exc);
            }
        }

        /// <summary>
        /// Incomplete files are purged on every tick that finds no purge running. The full purge,
        /// reindex and disk cleanup run only when IsTimeToPurge returns true. It receives
        /// m_dtLastPurge by ref, so it can update the last purge time.
        /// </summary>
        private void PurgeTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            var oDBLogger = new DBLogger {Subject = "Purge"};
            // TryEnter with no timeout returns false at once when the lock is held, so overlapping
            // ticks are skipped rather than queued.
            if (!System.Threading.Monitor.TryEnter(m_oPurgeLock))
            {
                return;
            }
            try
            {
                X9Maintain.PurgeIncompleteFiles(m_oConfigSettings.m_strDBConnection, m_oConfigSettings.PurgeOptions);
                // Incomplete files are purged on every tick that gets the lock; the full purge,
                // ReIndex and disk cleanup run only when this returns true.
                if (m_oConfigSettings.PurgeOptions.IsTimeToPurge(ref m_dtLastPurge, 60))
                {
                    X9Maintain.Purge(m_oConfigSettings.m_strDBConnection, m_oConfigSettings.PurgeOptions);
                    X9Maintain.ReIndex(m_oConfigSettings.m_strDBConnection);
                    PurgeFilesOnDisk();
                }
            }
            catch(Exception oErr)
            {
                oDBLogger.LogErrorMessage(oErr);
            }
            finally
            {
                // Reached only after TryEnter succeeded, because a failed TryEnter returns before
                // the try block.
                System.Threading.Monitor.Exit(m_oPurgeLock);
            }
        }

        protected override void OnStart(string[] args)
        {
            StartMe();
        }

        public void StopMe()
        {
            // The logger reads the connection string from m_oConfigSettings, so StartMe must have
            // loaded the settings first.
            var oDBLogger = new DBLogger(m_oConfigSettings.m_strDBConnection, "Stop");
            try
            {
                m_oWatchDir?.ReleaseWatchDirectories();

                // The watch directories are released before the task worker stops.
                m_oTaskWorker?.Stop();
            }
            catch (Exception exc)
            {
                oDBLogger.LogErrorMessage(exc);
                Notification.Error(exc);
            }
        }

        protected override void OnStop()
        {
            StopMe();
        }
    }
}
