/*
 * Runs the service's jobs against the configured SQL Server database and checks their results on
 * disk and in the _DBLog table. Settings builds a ServiceSettings from the config but points every
 * worker folder at a fresh temp tree, so the file-worker tests never see one another's files. The
 * start tests instead use the folders App.config names, which MakeConfigFolders creates. Each test
 * notes the highest LogID before acting and counts only later log rows, because the log table and
 * task queue are shared across tests. WaitFor polls for effects that appear on watcher or service
 * threads.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using MelsaRia.Tools.Sql;
using MelsaRia.X9SQL;
using MelsaRia.X9SQL.Export;
using X9SQL.Service;
using X9SQL.Tests;
using Xunit;

namespace X9SQLService.Tests
{
    /// <summary>
    /// The service's jobs through its own code: the settings it reads from the config, its file
    /// worker and its start. The database is the SQL Server stand-in named in App.config; the
    /// licence manager is the stand-in that refuses.
    /// </summary>
    [Collection("X9SQL Service")]
    public class JobTests
    {
        /// <summary>
        /// Read from appSettings on each access; Scalar and every TaskQueue call here use this one
        /// connection string.
        /// </summary>
        static string Conn { get { return ConfigurationManager.AppSettings["ConnectionString"]; } }

        /// <summary>
        /// The settings from the test config, with the worker's folders under a new temp folder.
        /// </summary>
        internal static ServiceSettings Settings()
        {
            var s = new ServiceSettings();
            // Config values load first. The folder fields set below overwrite what the config
            // gave, while other settings keep their config values unless a test changes them.
            s.LoadConfigSettings(new DBLogger());
            // A GUID in "N" form is 32 hex digits with no hyphens, so each call gets its own root
            // and repeated runs never share folders.
            string root = Path.Combine(Path.GetTempPath(), "x9svc-" + Guid.NewGuid().ToString("N"));
            s.m_strInboundX937WatchDir = Dir(root, "in-watch");
            s.m_strInboundX937WorkDir = Dir(root, "in-work");
            s.m_strInboundX937ReportDir = Dir(root, "in-report");
            s.m_strInboundX937ArchiveDir = Dir(root, "in-archive");
            s.m_strInboundX937ErrorDir = Dir(root, "in-error");
            s.m_strOutboundX937WatchDir = Dir(root, "out-watch");
            s.m_strOutboundX937WorkDir = Dir(root, "out-work");
            s.m_strOutboundX937SendLocation = Dir(root, "out-send");
            s.m_strOutboundX937ArchiveDir = Dir(root, "out-archive");
            s.m_strOutboundX937ErrorDir = Dir(root, "out-error");
            return s;
        }

        static string Dir(string root, string name)
        {
            // CreateDirectory also makes missing parents, so the temp root needs no separate step,
            // and FullName gives the absolute path the settings fields hold.
            return Directory.CreateDirectory(Path.Combine(root, name)).FullName;
        }

        internal static bool WaitFor(Func<bool> condition, int seconds)
        {
            // Checks four times a second, so seconds = 30 allows up to 120 sleeps of 250 ms,
            // stopping early once the condition holds.
            for (int i = 0; i < seconds * 4 && !condition(); i++)
                Thread.Sleep(250);
            // The last check is returned, but callers here ignore it and let the asserts that
            // follow report a timeout.
            return condition();
        }

        static object Scalar(string sql, params SqlParameter[] parameters)
        {
            // A new connection per call, disposed with the command on return.
            using (var conn = new SqlConnection(Conn))
            using (var cmd = new SqlCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parameters);
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }

        static int LastLogID()
        {
            object o = Scalar("SELECT MAX(LogID) FROM _DBLog");
            // MAX over an empty table yields DBNull, so an empty log maps to 0 and later counts
            // include every row.
            return o == null || o == DBNull.Value ? 0 : Convert.ToInt32(o);
        }

        static int LogCount(int afterLogID, string message)
        {
            // message is a LIKE pattern: a trailing % matches any message starting with the text,
            // and without % the whole message must match.
            return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM _DBLog WHERE LogID > @id AND Message LIKE @m",
                new SqlParameter("@id", afterLogID), new SqlParameter("@m", message)));
        }

        /// <summary>The folders App.config names, under the start folder, as the service's start needs them.</summary>
        static void MakeConfigFolders()
        {
            // && binds tighter than ||, so a key qualifies if it ends in Dir and is not ConfigDir,
            // or ends in Folder, or is OutboundX937SendLocation; its value is created as a folder,
            // and existing folders are left as they are.
            foreach (string key in ConfigurationManager.AppSettings.AllKeys)
                if (key.EndsWith("Dir") && key != "ConfigDir" || key.EndsWith("Folder") || key == "OutboundX937SendLocation")
                    Directory.CreateDirectory(ConfigurationManager.AppSettings[key]);
        }

        [Fact]
        public void InboundFileIsRefusedByTheLicenceAndMovedToTheErrorFolder()
        {
            ServiceSettings s = Settings();
            // Written straight into the watch folder and handed to ProcessInboundFile directly,
            // with no watcher running.
            string file = X9FileBuilder.Standard().Write(Path.Combine(s.m_strInboundX937WatchDir, "load1.x9"));
            int logID = LastLogID();

            var worker = new X9FileWorker(s);
            worker.ProcessInboundFile(file);

            // The refusal must appear both as ErrorMessage and as exactly one log row, with the
            // file in the error folder and nothing in work or archive.
            Assert.Equal("The current MelsaRia license does not include AMPSQL.", worker.ErrorMessage);
            Assert.True(File.Exists(Path.Combine(s.m_strInboundX937ErrorDir, "load1.x9")));
            Assert.Empty(Directory.GetFiles(s.m_strInboundX937WorkDir));
            Assert.Empty(Directory.GetFiles(s.m_strInboundX937ArchiveDir));
            Assert.Equal(1, LogCount(logID, "The current MelsaRia license does not include AMPSQL.%"));
        }

        [Fact]
        public void ReturnExceptionFileMarksTheItemItNamesAndIsArchived()
        {
            ServiceSettings s = Settings();
            var rnd = new Random();
            // Next(3000) gives 0 to 2999 days after 1 Jan 2015 and Next(1000, 9999) gives 1000 to
            // 9998, so the cash letter and bundle keys are unlikely to match rows left by earlier
            // runs.
            DateTime businessDate = new DateTime(2015, 1, 1).AddDays(rnd.Next(3000));
            string bundleSeq = rnd.Next(1000, 9999).ToString();
            // Each insert takes its parent's ID from SCOPE_IDENTITY() of the insert before it,
            // building file, cash letter, bundle and item; the last SELECT returns the new item's
            // ID. The item starts with ItemStatus 0.
            int itemID = Convert.ToInt32(Scalar(
                "INSERT INTO _X937_01_File (FileName, IsIncoming, RecdDttm) VALUES (@name, 1, GETDATE()); " +
                "INSERT INTO _X937_10_CashLetter (FileID, BusinessDt) VALUES (SCOPE_IDENTITY(), @dt); " +
                "INSERT INTO _X937_20_Bundle (CLID, InstRoutingNum, BusinessDt, SequenceNum) VALUES (SCOPE_IDENTITY(), '123456780', @dt, @seq); " +
                "INSERT INTO _X937_25_Item (BundleID, RoutingNum, OnUs, ItemAmt, SequenceNum, ItemStatus) VALUES (SCOPE_IDENTITY(), '98765432', '1001/', 125.50, '000000000000001', 0); " +
                "SELECT CAST(SCOPE_IDENTITY() AS int)",
                new SqlParameter("@name", "elf-" + bundleSeq + ".x9"), new SqlParameter("@dt", businessDate), new SqlParameter("@seq", bundleSeq)));
            string elf = Path.Combine(s.m_strInboundX937WatchDir, "returns1.elf");
            // One header line, then one data line whose routing, date and sequence equal the
            // bundle's; status 2, reason A and return routing 987654320 follow.
            File.WriteAllText(elf, "-- ECE routing, ECE date, ECE sequence, payor date, payor sequence, status, reason, return routing\n" +
                string.Format("\"123456780\",\"{0:yyyyMMdd}\",\"{1}\",\"\",\"\",\"2\",\"A\",\"987654320\"\n", businessDate, bundleSeq));

            new X9FileWorker(s).ProcessInboundFile(elf);

            Assert.True(File.Exists(Path.Combine(s.m_strInboundX937ArchiveDir, "returns1.elf")));
            // The return line carries no ItemID, only the bundle's keys, yet these asserts expect
            // exactly that item's row to change.
            Assert.Equal((int)EItemStatus.MarkedForReturned, Convert.ToInt32(Scalar("SELECT ItemStatus FROM _X937_25_Item WHERE ItemID = @id", new SqlParameter("@id", itemID))));
            Assert.Equal("A", Scalar("SELECT MarkedForReturnReason FROM _X937_25_Item WHERE ItemID = @id", new SqlParameter("@id", itemID)));
            Assert.Equal("987654320", Scalar("SELECT ManualReturnRoutingNum FROM _X937_25_Item WHERE ItemID = @id", new SqlParameter("@id", itemID)));
        }

        [Fact]
        public void OutboundFileIsCopiedToTheSendLocationAndArchived()
        {
            ServiceSettings s = Settings();
            // Inbound processing is switched off for this test, and FileCopy makes sending a copy
            // into m_strOutboundX937SendLocation.
            s.m_bInboundX937EnableProcessing = false;
            s.m_eOutboundX937Transport = TransportMethod.FileCopy;
            // The path root/out-work/../out1.x9 resolves to the temp root itself, outside every
            // watched folder; only the bytes are kept for comparison.
            byte[] content = File.ReadAllBytes(X9FileBuilder.Standard().Write(Path.Combine(s.m_strOutboundX937WorkDir, "..", "out1.x9")));

            var worker = new X9FileWorker(s);
            // Must succeed before the file is dropped into the watch folder.
            Assert.True(worker.InitializeWatchDirectories());
            System.Threading.Thread.Sleep(1000); // Mono arms the watcher on its own thread
            try
            {
                File.WriteAllBytes(Path.Combine(s.m_strOutboundX937WatchDir, "out1.x9"), content);
                // The wait ends once the archive copy appears, up to 30 s; the send copy is then
                // expected to exist too.
                WaitFor(() => File.Exists(Path.Combine(s.m_strOutboundX937ArchiveDir, "out1.x9")), 30);
            }
            finally
            {
                // In finally, so watching stops even if the write or wait throws.
                worker.ReleaseWatchDirectories();
            }

            // Both copies must equal the built file byte for byte, with watch and work folders
            // left empty.
            Assert.Equal(content, File.ReadAllBytes(Path.Combine(s.m_strOutboundX937SendLocation, "out1.x9")));
            Assert.Equal(content, File.ReadAllBytes(Path.Combine(s.m_strOutboundX937ArchiveDir, "out1.x9")));
            Assert.Empty(Directory.GetFiles(s.m_strOutboundX937WatchDir));
            Assert.Empty(Directory.GetFiles(s.m_strOutboundX937WorkDir));
        }

        [Fact]
        public void QueuedTasksAreReceivedByTheTaskWorkerAndRefusedByTheLicence()
        {
            // The service's start uses the config's folders, not a temp tree.
            MakeConfigFolders();
            int logID = LastLogID();
            while (TaskQueue.TaskReceive(Conn) != null) { } // tasks other tests left in the shared queue
            // Three task types: two built from task classes, one as a bare Task element with only
            // a TaskType attribute.
            TaskQueue.TaskSend(Conn, new ExportICLTask { FileID = 1 }.Task);
            TaskQueue.TaskSend(Conn, new XElement("Task", new XAttribute("TaskType", "GenerateReturnICLFile")));
            TaskQueue.TaskSend(Conn, new ExportImagesTask { CashLetterDate = DateTime.Today }.Task);

            var service = new X9SQL.Service.X9SQLService();
            service.StartMe();
            try
            {
                // Three refusal rows, one per task, are awaited for up to 60 s; StopMe runs in
                // finally regardless.
                WaitFor(() => LogCount(logID, "The current MelsaRia license does not include AMPSQL.%") >= 3, 60);
            }
            finally
            {
                service.StopMe();
            }

            // No % here, so each received message must match exactly.
            Assert.Equal(1, LogCount(logID, "Received Generate ICL File"));
            Assert.Equal(1, LogCount(logID, "Received Generate Return ICL File"));
            Assert.Equal(1, LogCount(logID, "Received Extract Images"));
            Assert.Equal(3, LogCount(logID, "The current MelsaRia license does not include AMPSQL.%"));
        }

        [Fact]
        public void StartPurgesFilesOlderThanTheDaysToKeepOnDisk()
        {
            MakeConfigFolders();
            // The same archive folder the service reads from the config at start.
            string archive = ConfigurationManager.AppSettings["InboundX937ArchiveDir"];
            string oldFile = Path.Combine(archive, "old-" + Guid.NewGuid().ToString("N") + ".x9");
            string newFile = Path.Combine(archive, "new-" + Guid.NewGuid().ToString("N") + ".x9");
            File.WriteAllText(oldFile, "old");
            File.WriteAllText(newFile, "new");
            // 10 working days to keep (the config's PurgeDaysToKeepFilesOnDisk) are 15 calendar days.
            File.SetLastAccessTime(oldFile, DateTime.Now.AddDays(-16));
            File.SetLastAccessTime(newFile, DateTime.Now.AddDays(-14));
            int logID = LastLogID();

            var service = new X9SQL.Service.X9SQLService();
            // Stopped at once: the asserts expect the purge to finish within the start itself.
            service.StartMe();
            service.StopMe();

            Assert.False(File.Exists(oldFile));
            Assert.True(File.Exists(newFile));
            Assert.Equal(1, LogCount(logID, "Purge completed.%"));
            Assert.True(LogCount(logID, "% file(s) deleted.") >= 1);
        }
    }
}
