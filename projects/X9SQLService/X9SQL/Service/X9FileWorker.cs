/*
 * Watches an inbound and an outbound X9 folder, queues inbound files onto a worker thread pool,
 * and forwards outbound files to a configured send location. InitializeWatchDirectories must run
 * first: it starts the pool, creates a FileSystemWatcher for each enabled direction, and starts a
 * timer that calls PollFolder to enqueue every file in the inbound folder. ReleaseWatchDirectories
 * disposes the watchers and stops the pool. Inbound paths go through ProcessInboundFile, which
 * sends ".elf" files to ProcessInboundElfFile and all others to LoadFileToDB, then logs results,
 * exports and notifies. LoadFileToDB passes statistics, error text and duplicate XML back through
 * thread-static fields, so both must run on the same thread, in that order.
 */
using System;
using MelsaRia.Tools;
using MelsaRia.Tools.Sql;
using MelsaRia.Tools.Threading;
using MelsaRia.X9SQL;
using MelsaRia.X9SQL.Export;
using System.Xml;
using System.IO;
using System.Timers;

namespace X9SQL.Service
{
    /// <summary>
    /// Owns the watchers, the inbound timer, the thread pool and a shared logger. PollFolder and
    /// the inbound event handler rely on the pool that InitializeWatchDirectories creates.
    /// </summary>
    class X9FileWorker
    {
        #region member variables

        /// <summary>
        /// Public field holding the latest error text. Initialization, outbound handling and
        /// LoadFileToDB write it from different threads, so it holds whichever value was written
        /// last.
        /// </summary>
        public string m_strErrorMessage = "";
        /// <summary>
        /// Per-thread load statistics. ProcessInboundFile clears it, LoadFileToDB fills it on
        /// success, and ProcessInboundFile then trims it for the benchmark text.
        /// </summary>
        [ThreadStatic] private static string m_strStats;
        /// <summary>
        /// Per-thread failure text from the last LoadFileToDB run on this thread. It has no
        /// initializer, so each thread sees null until a load sets it. ProcessInboundFile reads it
        /// only when the returned file ID is not positive.
        /// </summary>
        [ThreadStatic] private static string m_strLoadError;
        /// <summary>
        /// Created and started by InitializeWatchDirectories. PollFolder, the inbound event handler
        /// and ReleaseWatchDirectories all dereference it.
        /// </summary>
        private LargeTaskThreadPool m_ThreadPool;
        private ServiceSettings m_oConfigSettings;
        private bool m_bIsInitialized = false;
        /// <summary>
        /// Null when inbound processing is disabled, when initialization failed, or after release.
        /// PollFolder treats null as the signal to rebuild the watchers.
        /// </summary>
        private FileSystemWatcher m_fswInboundX9WatchFolder;
        private FileSystemWatcher m_fswOutboundX9WatchFolder;
        /// <summary>
        /// Per-thread duplicate report. LoadFileToDB sets it to null at the start of each load, and
        /// ProcessInboundFile saves it when a report path is available.
        /// </summary>
        [ThreadStatic] private static XmlDocument m_oDuplicateXml;
        /// <summary>
        /// Shared logger whose Subject property is reassigned by several handlers before they log.
        /// </summary>
        private DBLogger m_DBLog;
        /// <summary>
        /// Raises Elapsed every m_nDirPollingInterval milliseconds, and each tick runs PollFolder.
        /// It is created only when inbound watching is enabled and its folder exists.
        /// </summary>
        private System.Timers.Timer m_InboundTimer;

        #endregion

        #region constructor/destructor

        /// <summary>
        /// Stores the settings and opens a logger on the configured connection with the subject
        /// "File Watcher". Nothing is watched until InitializeWatchDirectories runs.
        /// </summary>
        public X9FileWorker(ServiceSettings oConfigSettings)
        {
            m_oConfigSettings = oConfigSettings;
            m_DBLog = new DBLogger(m_oConfigSettings.m_strDBConnection, "File Watcher");
        }

        #endregion

        #region accessors

        /// <summary>
        /// File handlers read settings each time they run, so a new value affects later files at
        /// once. Watch paths, buffer size and timer interval take effect only on the next
        /// InitializeWatchDirectories.
        /// </summary>
        public ServiceSettings ConfigSettings
        {
            get { return m_oConfigSettings; }
            set { m_oConfigSettings = value; }
        }

        public string ErrorMessage
        {
            get { return m_strErrorMessage; }
        }

        #endregion

        #region functions used by service

        /// <summary>
        /// Turns off and disposes each existing watcher, then stops the pool. If any step throws,
        /// the exception is logged and the method returns false. The inbound timer is not touched
        /// here, and PollFolder checks the pool's stopped state before doing anything.
        /// </summary>
        public bool ReleaseWatchDirectories()
        {
            bool bReturnValue = true;
            try
            {
                if (m_fswInboundX9WatchFolder != null)
                {
                    string msg = "Inbound X9 file directory (" + m_fswInboundX9WatchFolder.Path +
                                  ") has been release and is no longer being monitored.";
                    // Events are switched off before Dispose, so the Created handler is no longer
                    // raised during teardown.
                    m_fswInboundX9WatchFolder.EnableRaisingEvents = false;
                    m_fswInboundX9WatchFolder.Dispose();
                    // Setting the field to null is how PollFolder recognises a released inbound
                    // watcher.
                    m_fswInboundX9WatchFolder = null;
                }

                if (m_fswOutboundX9WatchFolder != null)
                {
                    string msg = "Outbound X9 file directory (" + m_fswOutboundX9WatchFolder.Path +
                                 ") has been release and is no longer being monitored.";
                    m_fswOutboundX9WatchFolder.EnableRaisingEvents = false;
                    m_fswOutboundX9WatchFolder.Dispose();
                    m_fswOutboundX9WatchFolder = null;
                }

                // If InitializeWatchDirectories never ran, m_ThreadPool is null. The call then
                // throws, the catch logs it, and the method returns false.
                m_ThreadPool.Stop();
            }
            catch (Exception e)
            {
                bReturnValue = false;
                m_DBLog.LogErrorMessage(e);
            }

            return bReturnValue;
        }

        /// <summary>
        /// Starts a new pool with m_nFileThreads workers, then sets up each direction in turn. For
        /// an enabled direction, an empty path or a missing folder throws. A disabled direction is
        /// skipped. The method returns true when at least one watcher started, and false without
        /// error when both directions are disabled.
        /// </summary>
        public bool InitializeWatchDirectories()
        {
            // Loc records how far setup got, and the rethrown message ends with it. A missing
            // outbound folder, for example, ends with "(Loc: InitializeWatchDirectory4b)".
            string Loc = "1";
            bool bReturnValue = false;
            try
            {
                m_ThreadPool = new LargeTaskThreadPool();
                m_ThreadPool.Start(m_oConfigSettings.m_nFileThreads);

                Loc = "2";
                FileSystemWatcher fswX9WatchFolder = null;
                // Pass 1 is inbound and pass 2 is outbound. The second switch below uses the same
                // i to attach the matching handler and field.
                for (int i = 1; i <= 2; i++)
                {
                    fswX9WatchFolder = null;
                    string strWatchDir = "";
                    string strTypeName = "";
                    bool bEnabled = false;
                    switch (i)
                    {
                        case 1:
                            strTypeName = "Inbound X9";
                            bEnabled = m_oConfigSettings.m_bInboundX937EnableProcessing;
                            strWatchDir = m_oConfigSettings.m_strInboundX937WatchDir;
                            break;
                        case 2:
                            strTypeName = "Outbound X9";
                            bEnabled = m_oConfigSettings.m_bOutboundX937EnableProcessing;
                            strWatchDir = m_oConfigSettings.m_strOutboundX937WatchDir;
                            break;
                    }

                    if (bEnabled)
                    {
                        // Only the empty string fails this test. A null path goes on to
                        // Directory.Exists, which returns false for null, so it is reported as a
                        // missing directory.
                        if (strWatchDir != String.Empty)
                        {
                            m_DBLog.Subject = strWatchDir;
                            Loc = "3a";
                            if (Directory.Exists(strWatchDir))
                            {
                                Loc = "4a";
                                fswX9WatchFolder = new FileSystemWatcher();
                                // Sets how many change notifications the watcher can buffer before
                                // it overflows and drops events.
                                fswX9WatchFolder.InternalBufferSize = m_oConfigSettings.m_nInternalBufferSize;
                                fswX9WatchFolder.Path = strWatchDir;
                                Loc = "5";
                                switch (i)
                                {
                                    case 1:
                                        // Only Created is handled. The timer started next also
                                        // re-scans the whole folder on every tick, so files
                                        // already present at startup are still queued.
                                        fswX9WatchFolder.Created += NewInboundX9FileEvent;
                                        m_fswInboundX9WatchFolder = fswX9WatchFolder;
                                        m_InboundTimer = new System.Timers.Timer(m_oConfigSettings.m_nDirPollingInterval);
                                        m_InboundTimer.Elapsed += InboundTimer_Elapsed;
                                        m_InboundTimer.Enabled = true;
                                        m_InboundTimer.Start();
                                        break;
                                    case 2:
                                        fswX9WatchFolder.Created += NewOutboundX9FileEvent;
                                        m_fswOutboundX9WatchFolder = fswX9WatchFolder;
                                        break;

                                }
                                // Events are enabled only after the handler and field are set, so
                                // no Created event arrives before its handler is attached.
                                fswX9WatchFolder.EnableRaisingEvents = true;
                                m_DBLog.LogInformationMessage("Initiated " + strTypeName + " file watching");
                                Loc = "6";
                                // Any one enabled direction that starts successfully makes the
                                // result true.
                                bReturnValue = true;
                            }
                            else
                            {
                                Loc = "4b";
                                m_strErrorMessage = strTypeName + " Watch Directory does not exists, so it can not be watched.";
                                throw new Exception(m_strErrorMessage);
                            }
                        }
                        else
                        {
                            Loc = "3b";
                            m_strErrorMessage = "Watch folder property is empty.  Please set it to a valid folder before initializing.";
                            throw new Exception(m_strErrorMessage);
                        }
                    }
                    Loc = "7";
                }


            }
            catch (Exception e)
            {
                // Only the message and Loc are carried into the new exception; the original type
                // and stack are not kept.
                throw new Exception(e.Message + "  (Loc: InitializeWatchDirectory" + Loc + ")");
            }

            // Reached only when no exception was thrown, so a failed initialization leaves the
            // flag unchanged.
            m_bIsInitialized = bReturnValue;
            return bReturnValue;
        }

        /// <summary>
        /// Enqueues every file currently in the inbound folder once, then logs the queue contents.
        /// Unlike PollFolder, it neither checks the pool state nor rebuilds a null watcher. A null
        /// inbound watcher therefore throws into the catch and is only logged.
        /// </summary>
        public void PollFolderOldBranchVersion()
        {
            try
            {
                string sFolder = m_fswInboundX9WatchFolder.Path;

                if (!Directory.Exists(sFolder))
                {
                    m_DBLog.LogInformationMessage(string.Format("Unable to detect new files.  The inbound folder, {0}, is not accessible.", sFolder));
                    return;
                }

                var t = new ThreadPoolDelegate(ProcessInboundFile);

                foreach (string file in Directory.GetFiles(sFolder))
                {
                    m_ThreadPool.Enqueue(t, file, true);
                }
                LogInboundFilesInQueue();
            }
            catch (Exception e)
            {
                m_DBLog.LogErrorMessage(e);
            }
        }

        /// <summary>
        /// Runs on each timer tick. It stops early once the pool is stopped, rebuilds the watchers
        /// when the inbound one is null, enqueues all files in the inbound folder and logs the
        /// queue. Every failure is wrapped with context and logged, so nothing propagates back to
        /// the timer.
        /// </summary>
        public void PollFolder()
        {
            try
            {
                // After ReleaseWatchDirectories the inbound watcher is null. Without this early
                // return, the null check below would reinitialize the watchers the service just
                // released.
                if (m_ThreadPool.IsStopped())
                {
                    return;
                }

                try
                {
                    // A full release and reinitialize also creates a new thread pool and a new
                    // inbound timer.
                    if (m_fswInboundX9WatchFolder == null)
                    {
                        m_DBLog.LogWarningMessage("Resetting the watch folders. Restart application service if this happens often.");
                        this.ReleaseWatchDirectories();
                        this.InitializeWatchDirectories();
                    }
                }
                catch (Exception e)
                {
                    throw new Exception("Error with inbound watch folder", e);
                }

                string sFolder = null;
                try
                {
                    // If reinitializing did not create an inbound watcher, the field is still null
                    // here. Reading Path then throws, and the exception is wrapped as "Error
                    // getting path for watch folder".
                    sFolder = m_fswInboundX9WatchFolder.Path;
                    if (sFolder == null)
                    {
                        throw new Exception("Watch folder is null");
                    }
                }
                catch (Exception e)
                {
                    throw new Exception("Error getting path for watch folder", e);
                }

                if (!Directory.Exists(sFolder))
                {
                    m_DBLog.LogInformationMessage(string.Format("Unable to detect new files. The inbound folder, {0}, is not accessible.", sFolder));
                    return;
                }

                EnqueueFilesInFolder(sFolder, false);
                LogInboundFilesInQueue();
            }
            catch (Exception e)
            {
                m_DBLog.LogErrorMessage(e);
            }
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread. PollFolder can therefore
        /// overlap with the watcher handlers, and with itself when a poll outlasts the interval.
        /// </summary>
        private void InboundTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            PollFolder();
        }

        /// <summary>
        /// Lists the files in sFolder and enqueues each one for ProcessInboundFile. A failed
        /// enqueue is logged for that file and the loop moves on. A null or empty folder, or a
        /// listing failure, is logged rather than thrown.
        /// </summary>
        void EnqueueFilesInFolder(string sFolder, bool forRecovery)
        {
            try
            {
                if (string.IsNullOrEmpty(sFolder))
                {
                    throw new Exception("Folder is not set");
                }

                var sFileNames = Directory.GetFiles(sFolder);
                if (sFileNames != null)
                {
                    for (int i = 1; i <= 2; i++)
                    {
                        foreach (string sFileName in sFileNames)
                        {
                            try
                            {
                                var t = new ThreadPoolDelegate(ProcessInboundFile);
                                if (t == null)
                                {
                                    throw new Exception("ThreadPoolDelagate is null");
                                }
                                m_ThreadPool.Enqueue(t, sFileName, true);
                            }
                            catch (Exception iex1)
                            {
                                m_DBLog.LogErrorMessage(iex1, "Error enqueuing");
                            }

                        }
                    }

                }
            }
            catch (Exception exn)
            {
                m_DBLog.LogErrorMessage(exn);
            }
        }

        /// <summary>
        /// Runs on the watcher's event thread. It waits on the file, checks the work and error
        /// directories, moves the file into the work directory, delivers it by the configured
        /// transport, and then deletes or archives it. Any exception is logged, and the file's
        /// current path is moved to the error directory.
        /// </summary>
        private void NewOutboundX9FileEvent(System.Object source, FileSystemEventArgs e)
        {
            string strNewFile = e.FullPath;
            // Sets the shared logger's Subject, which other handlers also change.
            m_DBLog.Subject = e.FullPath;

            try
            {
                // Ensure the file is closed
                if (!axFile.PauseUntilFileComplete(strNewFile, 1000, 36000, false))
                {
                    m_DBLog.LogErrorMessage("Failed to open new Oubound X9 file (" + e.FullPath + "). Abort processing of this file.", (string)null);
                    return;
                }

                m_DBLog.LogInformationMessage("Received new Outbound X9 file (" + e.FullPath + "). About to begin processing.");

                // These settings are read when the event fires, so configuration changes apply to
                // the next file.
                string sWorkDir = m_oConfigSettings.m_strOutboundX937WorkDir;
                string sErrDir = m_oConfigSettings.m_strOutboundX937ErrorDir;
                string sSendLocation = m_oConfigSettings.m_strOutboundX937SendLocation;

                if (!Directory.Exists(sWorkDir))
                {
                    m_strErrorMessage = "Invalid Outbound X9 Work directory (" + sWorkDir + ").";
                    throw new Exception(m_strErrorMessage);
                }

                if (!Directory.Exists(sErrDir))
                {
                    m_strErrorMessage = "Invalid Outbound X9 Error directory (" + sErrDir + ").";
                    throw new Exception(m_strErrorMessage);
                }

                // strNewFile now holds the work-directory path returned by the move. Later steps,
                // and the catch below, act on that copy.
                strNewFile = axFile.MoveFile(strNewFile, sWorkDir);

                // Transport values other than FileCopy and FTP deliver nothing, but the file still
                // goes on to be archived or deleted below.
                switch (m_oConfigSettings.m_eOutboundX937Transport)
                {
                    case TransportMethod.FileCopy:
                        if (!Directory.Exists(sSendLocation))
                        {
                            throw new Exception("Invalid Outbound X9 Send location/directory (" + sSendLocation + ").");
                        }
                        // With an archive directory, the file is copied so the work copy remains
                        // to be archived below. Without one, it is moved. File.Delete on the
                        // now-absent work path then does not throw.
                        if (m_oConfigSettings.m_strOutboundX937ArchiveDir != string.Empty)
                        {
                            axFile.CopyFile(strNewFile, sSendLocation);
                        }
                        else
                        {
                            axFile.MoveFile(strNewFile, sSendLocation);
                        }
                        break;

                    case TransportMethod.FTP:
                        var ftp = new MelsaRia.Tools.FTP();
                        // For FTP, sSendLocation is passed as a connection string, so the
                        // directory check above applies only to FileCopy.
                        ftp.UploadFromConnectionString(sSendLocation, strNewFile);
                        break;

                }

                // An empty archive setting means the work file is removed once delivery has
                // finished.
                if (m_oConfigSettings.m_strOutboundX937ArchiveDir == string.Empty)
                {
                    File.Delete(strNewFile);
                }
                else
                {
                    if (Directory.Exists(m_oConfigSettings.m_strOutboundX937ArchiveDir))
                    {
                        axFile.MoveFile(strNewFile, m_oConfigSettings.m_strOutboundX937ArchiveDir);
                    }
                    else
                    {
                        // This path only warns: the file stays in the work directory and no error
                        // is raised.
                        m_DBLog.LogWarningMessage("The Outbound X9 archive directory could not be located.  This file will remain in the working directory.  Please correct this in the config file. (File: " + strNewFile + ").");
                    }
                }

                m_DBLog.LogInformationMessage("Processing complete for Outbound X9 file (" + Path.GetFileName(e.FullPath) + ").");
            }

            catch (Exception ex)
            {
                // strNewFile is the original path if the failure came before the move, and the
                // work path after it. The catch therefore moves whichever copy exists.
                m_DBLog.LogErrorMessage("Error encountered will processing Outbound X9 file (" + e.FullPath + ").  ** Details: " + ex.Message);
                try
                {
                    axFile.MoveFile(strNewFile, m_oConfigSettings.m_strOutboundX937ErrorDir);
                }
                catch (Exception em)
                {
                    m_DBLog.LogErrorMessage(em);
                }
            }
        }

        /// <summary>
        /// Creates, or truncates to empty, a file in strTargetDir with the original base name and
        /// the given extension, and returns its path. Dots in strExt are removed, so for
        /// ("C:\in\batch.x9", "D:\out", ".done") the result is "D:\out\batch.done". An extension
        /// such as "a.b" becomes "ab".
        /// </summary>
        private string CreateTrailingFile(string strOriginalFileName, string strTargetDir, string strExt)
        {
            strExt = strExt.Replace(".", "");
            string strTrailingFileName = Path.Combine(strTargetDir, Path.GetFileNameWithoutExtension(strOriginalFileName) + "." + strExt);
            StreamWriter sw = new StreamWriter(strTrailingFileName, false);
            sw.Write("");
            sw.Close();
            return strTrailingFileName;
        }

        /// <summary>
        /// Only enqueues the path. Waiting, loading and moving happen on a pool thread, so the
        /// watcher's event thread returns at once.
        /// </summary>
        private void NewInboundX9FileEvent(System.Object source, FileSystemEventArgs e)
        {
            try
            {
                var t = new ThreadPoolDelegate(ProcessInboundFile);
                m_ThreadPool.Enqueue(t, e.FullPath, true);
            }
            catch (Exception ex)
            {
                m_DBLog.LogErrorMessage(ex);
            }
        }

        /// <summary>
        /// Waits on the file, moves it into the inbound work directory, loads the exception list
        /// with ReturnExceptions, updates the database, and then moves the file to the archive. On
        /// any exception the file's current path is moved to the error directory. If the wait
        /// fails, the file stays where it is, and a later poll enqueues it again.
        /// </summary>
        public void ProcessInboundElfFile(Object o)
        {
            string strNewFile = (string)o;

            try
            {
                if (!axFile.PauseUntilFileComplete(strNewFile, 1000, 36000, false))
                {
                    m_DBLog.LogErrorMessage("Failed to open new exception X9 file. Abort processing of this file.");
                    return;
                }

                // Created after the wait succeeds; its Duration is attached to the success
                // message.
                Benchmark oBm = new Benchmark();
                m_DBLog.Subject = strNewFile;
                m_DBLog.LogInformationMessage("Received new exception file");
                // Each move returns the new path, and strNewFile is replaced so that the next move
                // and the catch use the file's current location.
                strNewFile = axFile.MoveFile(strNewFile, m_oConfigSettings.m_strInboundX937WorkDir);
                var oReturnExceptions = new MelsaRia.X9SQL.Update.ReturnExceptions();
                oReturnExceptions.DBConnection = m_oConfigSettings.m_strDBConnection;
                oReturnExceptions.Log = m_DBLog;
                oReturnExceptions.LoadExceptionList(strNewFile);
                oReturnExceptions.UpdateDatabase();
                strNewFile = axFile.MoveFile(strNewFile, m_oConfigSettings.m_strInboundX937ArchiveDir);
                m_DBLog.Benchmark = oBm.Duration;
                m_DBLog.LogInformationMessage("Successfully processed exception file");
            }
            catch (Exception outex)
            {
                m_DBLog.LogErrorMessage(outex);
                try
                {
                    axFile.MoveFile(strNewFile, m_oConfigSettings.m_strInboundX937ErrorDir);
                }
                catch (Exception em)
                {
                    m_DBLog.LogErrorMessage(em);
                }
            }
        }

        /// <summary>
        /// Entry point for pool threads. It sends ".elf" files to the exception handler and loads
        /// all others. On success it saves and exports duplicates, logs statistics, notifies and
        /// optionally queues exports. On failure it sends a load-error notification, tagged with a
        /// vendor ID when the file name yields one.
        /// </summary>
        public void ProcessInboundFile(Object o)
        {
            string strNewFile = (string)o;
            // ToLower makes the match case-insensitive, so "BATCH.ELF" is also treated as an
            // exception file.
            if (strNewFile.ToLower().EndsWith(".elf"))
            {
                ProcessInboundElfFile(o);
                return;
            }

            Benchmark oBm = new Benchmark();
            // A per-file logger whose subject is the file name, kept apart from the shared
            // m_DBLog.
            DBLogger oFileLog = new DBLogger(m_oConfigSettings.m_strDBConnection, Path.GetFileName(strNewFile));
            // Cleared so statistics from an earlier file on the same pool thread cannot show up
            // here.
            m_strStats = "";

            // Ensure the file is closed
            if (!axFile.PauseUntilFileComplete(strNewFile, 1000, 36000, false))
            {
                oFileLog.LogErrorMessage("Failed to open new Inbound X9 file. Abort processing of this file.");
                return;
            }

            oFileLog.LogInformationMessage("Received new Inbound X9 file.");

            int nItems;
            int nDuplicates;
            bool bIsReturnFile;
            // A positive file ID means the load succeeded. LoadFileToDB returns -1 for failed
            // checks and for exceptions.
            Int32 nFileID = LoadFileToDB(strNewFile, out nItems, out nDuplicates, out bIsReturnFile);

            string strXMLTarget = string.Empty;
            // The report name is the base file name, then "_DUP_", then a 14-digit local timestamp
            // and ".xml". For "batch.x9" that is "batch_DUP_" followed by the timestamp. If the
            // directory is missing, the target stays empty.
            if (Directory.Exists(ConfigSettings.m_strInboundX937ReportDir))
            {
                string strTimestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
                strXMLTarget = Path.Combine(ConfigSettings.m_strInboundX937ReportDir, Path.GetFileNameWithoutExtension(strNewFile) + "_DUP_" + strTimestamp + ".xml");
            }
            else
            {
                oFileLog.LogWarningMessage("The report directory (" + ConfigSettings.m_strInboundX937ReportDir + ") does not exist or is inaccessible.  The duplicate XML document can not be created.)");
            }

            // The report is saved only when this thread's load produced duplicate XML and a target
            // path exists.
            if (m_oDuplicateXml != null && strXMLTarget != string.Empty)
                m_oDuplicateXml.Save(strXMLTarget);

            if (nFileID > 0)
            {
                var X9Export = new X9Export(m_oConfigSettings.m_strDBConnection);
                // Receives the same target path, which is empty when the report directory is
                // missing.
                X9Export.ExportItemDuplicates(strXMLTarget, nFileID);

                string strTrimmedStats = m_strStats;
                // Keeps only the text before "Duplicate Image Details:". If the marker is absent,
                // IndexOf returns -1 and the whole string is kept.
                int durationPos = strTrimmedStats.IndexOf("Duplicate Image Details:");
                if (durationPos >= 0)
                    strTrimmedStats = strTrimmedStats.Substring(0, durationPos);
                oFileLog.Benchmark = string.Format("{0} {1}", oBm.Duration, strTrimmedStats);


                System.Text.StringBuilder strBuf = new System.Text.StringBuilder();

                string strThreeStats = "";
                try
                {
                    // Uses GlobalSettings.Connection, not m_strDBConnection, and a window that
                    // starts three months before now. A failure here only changes the message
                    // text.
                    MelsaRia.X9SQL.Database.FileLoadLogInfo oLogInfo = MelsaRia.X9SQL.Database.DbFileLoadLog.GetFileLogInfo(new MelsaRia.X9SQL.SqlOptions(GlobalSettings.Connection, oFileLog), DateTime.Now.AddMonths(-3));
                    strThreeStats = "**3 Months " + oLogInfo.GetItemCountText() + "**";
                }
                catch(Exception e)
                {
                    strThreeStats = "3 month load statistics are not available.";
                    oFileLog.LogErrorMessage(e, "Unable to retrieve file load information");
                }

                if (bIsReturnFile)
                {
                    MelsaRia.X9SQL.Query.ItemSummary oItemSummary = new MelsaRia.X9SQL.Query.X9Query(ConfigSettings.m_strDBConnection).GetItemSummaryByFile(nFileID);

                    // Placeholder {9} is the last argument, the BOFD count, but it appears in the
                    // text after SeqNumEndorsing. The argument order therefore differs from the
                    // order the values appear in.
                    strBuf.AppendFormat("Successfully loaded X9 return file. Items:{0} Complete:{1} Incomplete:{2} MatchedWithSeqNumEndorsing:{3} MatchedWithSeqNumBOFD:{9} MatchedWithFullMicr:{4} MatchedWithPartialMicr:{5} MatchedWithImage:{6} UnMatched:{7} {8}\n",
                        nItems,
                        oItemSummary.NumItemsVendorComplete,
                        oItemSummary.NumItemsVendorIncomplete,
                        oItemSummary.NumItemsVendorMatchedWithSeqNum,
                        oItemSummary.NumItemsVendorMatchedWithFullMicr,
                        oItemSummary.NumItemsVendorMatchedWithPartialMicr,
                        oItemSummary.NumItemsVendorMatchedWithImage,
                        oItemSummary.NumItemsVendorUnMatched,
                        strThreeStats,oItemSummary.NumItemsVendorMatchedWithSeqNumBOFD);
                    oFileLog.LogInformationMessage(strBuf.ToString());

                    MelsaRia.X9SQL.Notification.ReturnLoaded(nFileID);
                    if (m_oConfigSettings.m_LoadOptions.AutoGenReturnFileAfterIngest)
                    {
                        // Return ICL generation is given ExportOptions only, not nFileID.
                        new X9Export(m_oConfigSettings.m_strDBConnection).GenerateReturnICLFile(m_oConfigSettings.ExportOptions);
                        oFileLog.LogInformationMessage("Generated Return ICL File(s)");
                    }
                }
                else
                {
                    strBuf.AppendFormat("Successfully loaded X9 file. Items:{0} Duplicates:{1} {2}\n", nItems, nDuplicates, strThreeStats);
                    oFileLog.LogInformationMessage(strBuf.ToString());

                    MelsaRia.X9SQL.Notification.ForwardLoaded(nFileID);

                    if (m_oConfigSettings.m_LoadOptions.AutoGenForwardFileAfterIngest)
                    {
                        var x9e = new X9Export(m_oConfigSettings.m_strDBConnection);
                        // Queues an export for this file ID that keeps duplicates and removes
                        // returned items and items marked for return.
                        ExportICLTask oTask = new ExportICLTask();

                        oTask.FileID = nFileID;
                        oTask.RemoveDuplicateItems = false;
                        oTask.RemoveReturnedItems = true;
                        oTask.RemoveMarkedForReturnItems = true;
                        x9e.QueueGenerateICLFile(oTask);
                        oFileLog.LogInformationMessage("Queued Generating ICL File");
                    }
                }
            }
            else
            {
                // m_strLoadError was set by LoadFileToDB on this same thread.
                System.Text.StringBuilder strBuf = new System.Text.StringBuilder();
                strBuf.AppendFormat("{0}", m_strLoadError);
                oFileLog.LogErrorMessage(m_strLoadError);

                // Only the file name is passed in. A blank result selects the general LoadError
                // notification.
                string vendorId = MelsaRia.X9SQL.ICL.X9File.GetVendorIDFromFile(Path.GetFileName(strNewFile));
                if (string.IsNullOrWhiteSpace(vendorId))
                {
                    MelsaRia.X9SQL.Notification.LoadError(strNewFile, strBuf.ToString());
                }
                else
                {
                    MelsaRia.X9SQL.Notification.VendorLoadError(vendorId, strNewFile, strBuf.ToString());
                }
            }
        }

        /// <summary>
        /// First checks the connection string and the inbound archive, work and error directories.
        /// If any check fails, it returns -1 with m_strLoadError set and the file untouched.
        /// Otherwise it moves the file to the work directory and loads it, retrying while the
        /// database is busy. It then moves the file to the archive on success or to the error
        /// directory otherwise. Only success sets the out values and the statistics.
        /// </summary>
        Int32 LoadFileToDB(string strNewFile, out int nItems, out int nDuplicates, out bool bIsReturnFile)
        {
            Int32 nFileID = -1;
            nItems = 0;
            bIsReturnFile = false;
            nDuplicates = 0;

            try
            {
                // Resets this thread's state so a failed load cannot leave values from an earlier
                // file.
                m_strStats = "";
                m_oDuplicateXml = null;

                // Only an empty string is rejected here.
                if (m_oConfigSettings.m_strDBConnection == string.Empty)
                {
                    m_strErrorMessage = m_strLoadError = "Empty database connection string.";
                    return nFileID;
                }

                if (!Directory.Exists(m_oConfigSettings.m_strInboundX937ArchiveDir))
                {
                    m_strErrorMessage = m_strLoadError = "Invalid Inbound X9 Archive directory (" + m_oConfigSettings.m_strInboundX937ArchiveDir + ").";
                    return nFileID;
                }

                if (!Directory.Exists(m_oConfigSettings.m_strInboundX937WorkDir))
                {
                    m_strErrorMessage = m_strLoadError = "Invalid Inbound X9 Work directory (" + m_oConfigSettings.m_strInboundX937WorkDir + ").";
                    return nFileID;
                }

                if (!Directory.Exists(m_oConfigSettings.m_strInboundX937ErrorDir))
                {
                    m_strErrorMessage = m_strLoadError = "Invalid Inbound X9 Error directory (" + m_oConfigSettings.m_strInboundX937ErrorDir + ").";
                    return nFileID;
                }

                // From this point on, the file is in the work directory. The catch below checks
                // this path prefix to decide whether to move it to the error directory.
                strNewFile = axFile.MoveFile(strNewFile, m_oConfigSettings.m_strInboundX937WorkDir);
                MelsaRia.X9SQL.Import.X9Loader oLoader = new MelsaRia.X9SQL.Import.X9Loader(m_oConfigSettings.m_strDBConnection);
                oLoader.WriteToEventLog = false;
                MelsaRia.X9SQL.ICL.X9File oX9 = null;
                var oOptions = m_oConfigSettings.ServiceLoadOptions;
                oOptions.SourceFileName = strNewFile;
                // Loads up to NumberOfRetries times and stops at the first result other than
                // DatabaseBusy. With 3 retries that are all busy, warnings follow attempts 2 and
                // 3, and the busy result goes down the error path. With 0 retries, oX9 stays null,
                // the next use throws, and the catch sends the file to the error directory.
                for (int i = 0; i < oOptions.NumberOfRetries; i++)
                {
                    oX9 = oLoader.LoadFileToDB(oOptions);
                    if (oX9.LastOperationResult != ResultCode.DatabaseBusy)
                    {
                        break;
                    }

                    // The first busy attempt is not logged. The logged attempt number is i + 1.
                    if (i > 0)
                    {
                        var oLog = new DBLogger(m_oConfigSettings.m_strDBConnection, strNewFile);
                        oLog.LogWarningMessage(string.Format("Database is busy. Attempt {0} failed for loading file.  Trying again in {1}ms...", i + 1, oOptions.WaitBetweenRetriesMs));
                    }

                    // The sleep also follows the last busy attempt, before the loop exits.
                    System.Threading.Thread.Sleep(oOptions.WaitBetweenRetriesMs);
                }

                // The duplicate XML is kept in a per-thread field, so ProcessInboundFile saves
                // the document written by the load on its own thread.
                m_oDuplicateXml = oX9.DuplicateXml;

                if (oX9.LastOperationResult == ResultCode.Success)
                {
                    nFileID = oX9.FileID;
                    bIsReturnFile = oX9.LoadStatistics.ContainsReturnItems;
                    try
                    {
                        // A failed archive move is only logged. The load still counts as a
                        // success, and the file stays in the work directory.
                        axFile.MoveFile(strNewFile, m_oConfigSettings.m_strInboundX937ArchiveDir);
                    }
                    catch (Exception em)
                    {
                        m_DBLog.LogErrorMessage(em);
                    }

                    // Clears the error text so this thread reports no stale failure.
                    m_strErrorMessage = m_strLoadError = "";
                    // m_strStats is kept per thread and is read by ProcessInboundFile
                    // after this method returns.
                    m_strStats = oX9.LoadStatistics.ToString();
                    // These values become the out parameters that ProcessInboundFile reports.
                    nItems = oX9.LoadStatistics.ItemsSaved;
                    nDuplicates = oX9.LoadStatistics.DuplicateItemCount;
                }
                else
                {
                    // Takes the loader's message, which ProcessInboundFile sends in the load-error
                    // notification.
                    m_strErrorMessage = m_strLoadError = oX9.ErrorMessage;
                    try
                    {
                        axFile.MoveFile(strNewFile, m_oConfigSettings.m_strInboundX937ErrorDir);
                    }
                    catch (Exception em)
                    {
                        m_DBLog.LogErrorMessage(em);
                    }

                }
                // Disposal happens only on paths that reach this point; an exception above skips
                // it.
                oX9.Dispose();
                oX9 = null;

            }
            catch (Exception e)
            {
                // Any exception gives a result of -1, with its message as the load error.
                m_strErrorMessage = m_strLoadError = e.Message;
                nFileID = -1;
                // A file already moved into the work directory goes on to the error directory.
                if (strNewFile.StartsWith(m_oConfigSettings.m_strInboundX937WorkDir))
                {
                    try
                    {
                        axFile.MoveFile(strNewFile, m_oConfigSettings.m_strInboundX937ErrorDir);
                    }
                    catch (Exception em)
                    {
                        m_DBLog.LogErrorMessage(em);
                    }
                }
            }

            return nFileID;
        }

        /// <summary>
        /// Logs the pool's queued paths under a separate logger with the subject "Inbound Folder".
        /// Two queued files "C:\in\a.x9" and "C:\in\b.x9" give "2 Inbound files in queue: a.x9 b.x9
        /// ". An empty queue logs nothing.
        /// </summary>
        void LogInboundFilesInQueue()
        {
            DBLogger oDBLog = new DBLogger(m_DBLog.DBConnection);
            oDBLog.Subject = "Inbound Folder";

            try
            {
                string[] sFileNames = m_ThreadPool.GetObjectsInQueue();

                if (sFileNames.Length == 0)
                {
                    return;
                }

                string sMessage = string.Format("{0} Inbound files in queue: ", sFileNames.Length);

                foreach (string sFileName in sFileNames)
                {
                    // Only file names are listed, each followed by a space, so the message ends
                    // with a trailing space.
                    sMessage += Path.GetFileName(sFileName) + " ";
                }

                oDBLog.LogInformationMessage(sMessage);
            }
            catch(Exception e)
            {
                oDBLog.LogErrorMessage(e);
            }
        }
        #endregion
    }
}
