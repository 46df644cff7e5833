/*
 * Loads the load-log record for one file ID and copies its columns into a FileLoadLogEntry whose
 * fields are all nullable. The projection runs in the database, its SQL is traced, the inherited
 * CopyFirstResult turns the query into the single returned entry, and then the data context is
 * disposed.
 */
using System;
using System.Data.Linq;
using System.Linq;

namespace MelsaRia.X9SQL.Query
{
    /// <summary>
    /// One load-log row, holding timings, record and item counts with per-second rates, duplicate
    /// counts and the outcome text.
    /// </summary>
    public class FileLoadLogEntry
    {
        public int? FileID { get; set; }
        public string FileName { get; set; }
        public DateTime? StartDateTime { get; set; }
        public DateTime? EndDateTime { get; set; }
        public int? OverallDuration { get; set; }
        public int? ParseDuration { get; set; }
        public int? SaveDuration { get; set; }
        public int? FileRecordCount { get; set; }
        public int? RecordsSaved { get; set; }
        public int? RecordsSavedPerSecond { get; set; }
        public int? ItemsSaved { get; set; }
        public int? ItemsSavedPerSecond { get; set; }
        public int? NumOpsThisInstance { get; set; }
        public int? DuplicateImageCount { get; set; }
        public int? DuplicateItemCount { get; set; }
        public string Result { get; set; }
        public string ResultErrorMessage { get; set; }
    }

    class FileLoadLogEntryQuery : BaseQuery<FileLoadLogEntry>
    {
        protected override bool IsGrouped
        {
            get { return false; }
        }

        /// <summary>
        /// Takes the connection as an argument rather than using the inherited DBConnection that
        /// FileDetailQuery relies on.
        /// </summary>
        public FileLoadLogEntry GetFileLoadLogEntry(string strConnection, int? nFileID)
        {
            X9SQLDataContext db = GetDataContext(strConnection);
            var log =
                from l in db._FileLoadLogs
                where l.FileID == nFileID
                select new FileLoadLogEntry()
                {
                    // Three columns are renamed: ErrorMessage becomes ResultErrorMessage,
                    // DuplicateCount becomes DuplicateItemCount and DupImageCount becomes
                    // DuplicateImageCount.
                    FileID = l.FileID,
                    FileName = l.FileName,
                    StartDateTime = l.StartDttm,
                    EndDateTime = l.EndDttm,
                    OverallDuration = l.OverallDuration,
                    ParseDuration = l.ParseDuration,
                    SaveDuration = l.SaveDuration,
                    FileRecordCount = l.FileRecordCount,
                    RecordsSaved = l.RecordsSaved,
                    RecordsSavedPerSecond = l.RecordsSavedPerSecond,
                    ItemsSaved = l.ItemsSaved,
                    ItemsSavedPerSecond = l.ItemsSavedPerSecond,
                    NumOpsThisInstance = l.NumOpsThisInstance,
                    Result = l.Result,
                    ResultErrorMessage = l.ErrorMessage,
                    DuplicateItemCount = l.DuplicateCount,
                    DuplicateImageCount = l.DupImageCount
                };
            TraceSQL("FileLoadLogEntry", log.ToString());
            // Hands the deferred query to the inherited CopyFirstResult to produce the returned
            // entry.
            FileLoadLogEntry ret = CopyFirstResult(log);
            // The context is disposed only after CopyFirstResult has run the query.
            db.Dispose();
            return ret;
        }
    }
}
