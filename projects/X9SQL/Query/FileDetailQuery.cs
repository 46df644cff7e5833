/*
 * Reads file-level records from the X9SQL database and shapes them into FileDetail objects or into
 * lists of dates, counts and flags. FileDetail holds the copied columns, and FileDetailQuery runs
 * the queries. Most methods open a data context from the inherited DBConnection, pass the
 * generated SQL text to TraceSQL, pull the rows into memory and dispose the context before
 * returning. GetFiles with two flags instead goes through ItemSummaryPreCalcQuery on the same
 * connection. GetFileOrder builds raw SQL line by line through the m_SQL helpers and runs it with
 * ExecuteQuery.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Text;

namespace MelsaRia.X9SQL.Query
{
    /// <summary>
    /// Flat, nullable view of one file row, filled from a database entity, from another FileDetail
    /// or from an item summary.
    /// </summary>
    public class FileDetail
    {
        public int FileID { get; set; }
        public string FileName { get; set; }
        public DateTime? RecordedDateTime { get; set; }
        public bool? IsProcessing { get; set; }
        public bool? FileExists { get; set; }
        public bool? FileExported { get; set; }
        public string ExportFileName { get; set; }
        public DateTime? ExportDateTime { get; set; }
        public bool? ImagesExported { get; set; }
        public DateTime? ImageExportDateTime { get; set; }

        public FileDetail()
            : base()
        { }

        /// <summary>
        /// Maps the entity's short column names (RecdDttm, ExportDttm, ImageExportDttm) onto the
        /// longer property names.
        /// </summary>
        internal FileDetail(_X937_01_File f)
        {
            this.FileID = f.FileID;
            this.FileName = f.FileName;
            this.RecordedDateTime = f.RecdDttm;
            this.FileExists = f.FileExists;
            this.ExportDateTime = f.ExportDttm;
            this.ExportFileName = f.ExportFileName;
            this.FileExported = f.FileExported;
            this.ImageExportDateTime = f.ImageExportDttm;
            this.ImagesExported = f.ImagesExported;
            this.IsProcessing = f.IsProcessing;
        }

        public FileDetail(FileDetail f)
        {
            this.FileID = f.FileID;
            this.FileName = f.FileName;
            this.RecordedDateTime = f.RecordedDateTime;
            this.FileExists = f.FileExists;
            this.ExportDateTime = f.ExportDateTime;
            this.ExportFileName = f.ExportFileName;
            this.FileExported = f.FileExported;
            this.ImageExportDateTime = f.ImageExportDateTime;
            this.ImagesExported = f.ImagesExported;
            this.IsProcessing = f.IsProcessing;
        }

        /// <summary>
        /// Fills only the seven properties an ItemSummary supplies, so ExportFileName,
        /// ExportDateTime and ImageExportDateTime stay null.
        /// </summary>
        public FileDetail(ItemSummary f)
        {
            // When the summary's FileID is null, FileID keeps its default of 0 instead of the cast
            // throwing.
            if (f.FileID != null)
                this.FileID = (int)f.FileID;
            this.FileName = f.FileName;
            this.RecordedDateTime = f.RecordedDateTime;
            this.FileExists = f.FileExists;
            this.FileExported = f.FileExported;
            this.ImagesExported = f.ImagesExported;
            this.IsProcessing = f.IsProcessing;
        }
    }

    class FileDetailQuery : BaseQuery<FileDetail>
    {
        protected override bool IsGrouped
        {
            get { return false; }
        }

        List<FileDetail> GetFileDetailList(IQueryable<_X937_01_File> linqlist)
        {
            List<FileDetail> ret = new List<FileDetail>();
            return ret;
        }

        /// <summary>
        /// Lists files from the precalculated item summaries rather than the file table, so each
        /// result carries only the fields an ItemSummary has.
        /// </summary>
        public List<FileDetail> GetFiles(bool bExcludeReturnFiles, bool bAscending)
        {
            List<FileDetail> ret = new List<FileDetail>();
            QueryOptions oQueryOptions = new QueryOptions();
            ItemSummaryPreCalcQuery qEx = new ItemSummaryPreCalcQuery();
            // The helper query must get this query's connection before it runs.
            qEx.DBConnection = DBConnection;
            // Passes null and the current time as the first two arguments, and hands both flags
            // through unchanged, so filtering and ordering are left to GetItemSummaryByFile.
            List<ItemSummary> rows = qEx.GetItemSummaryByFile(null, DateTime.Now, bExcludeReturnFiles, bAscending);
            foreach (ItemSummary row in rows)
            {
                FileDetail fDetail = new FileDetail(row);

                ret.Add(fDetail);
            }
            return ret;
        }

        /// <summary>
        /// Files that hold at least one item marked for return.
        /// </summary>
        public List<FileDetail> GetFilesMarkedForReturn()
        {
            X9SQLDataContext db = GetDataContext(DBConnection);
            // For each file, the database checks whether any item reached through bundle and cash
            // letter back to that file has the marked-for-return status, and it drops files with
            // no such item.
            var files = (from f in db._X937_01_Files
                         where (from i in db._X937_25_Items
                                join b in db._X937_20_Bundles on i.BundleID equals b.BundleID
                                join c in db._X937_10_CashLetters on b.CLID equals c.CLID
                                where c.FileID == f.FileID && i.ItemStatus == (byte)EItemStatus.MarkedForReturned
                                select i.ItemID).Any()
                         select f);
            // ToString on a LINQ to SQL query gives its SQL text, which is traced before the query
            // runs.
            TraceSQL("GetFilesMarkedForReturn", files.ToString());
            // ToList runs the query and loads the entities, so the internal FileDetail constructor
            // runs in memory and not inside the SQL translation.
            List<FileDetail> ret = files.ToList().Select(f => new FileDetail(f)).ToList();
            // Disposal must come after ToList, because the query is deferred and would otherwise
            // run against a disposed context.
            db.Dispose();
            return ret;
        }

        /// <summary>
        /// Files with a cash letter of the business date whose export flag is bFileExported.
        /// </summary>
        public List<FileDetail> GetFiles(DateTime dtCashLetter, bool bFileExported)
        {
            X9SQLDataContext db = GetDataContext(DBConnection);
            // A null export flag counts as false, so a call with bFileExported false also returns
            // files that were never flagged. The time of day in dtCashLetter is dropped before
            // comparing with BusinessDt.
            var files = (from f in db._X937_01_Files
                         where (f.FileExported ?? false) == bFileExported
                            && db._X937_10_CashLetters.Any(c => c.FileID == f.FileID && c.BusinessDt == dtCashLetter.Date)
                         orderby f.FileID
                         select f);
            TraceSQL("GetFilesByCashLetterDate", files.ToString());
            List<FileDetail> ret = files.ToList().Select(f => new FileDetail(f)).ToList();
            db.Dispose();
            return ret;
        }

        public List<DateTime> GetExportedCashLetterDates()
        {
            // Passes SqlOptions built from this query's connection, with null as its second
            // argument.
            return MelsaRia.X9SQL.Database.DbFile.GetExportedCashLetterDates(new SqlOptions(DBConnection, null));
        }

        public List<DateTime> GetFileRecordedDates()
        {
            X9SQLDataContext db = GetDataContext(DBConnection);
            // Groups files by what _fnDateOnly returns for RecdDttm, so each key appears once, in
            // descending order.
            var datelist = (from f in db._X937_01_Files
                            group f by db._fnDateOnly(f.RecdDttm) into d
                            orderby d.Key descending
                            select d);
            TraceSQL("GetFileRecordedDates", datelist.ToString());
            List<DateTime> ret = new List<DateTime>();
            foreach (var f in datelist)
                ret.Add((DateTime)f.Key);
            db.Dispose();

            return ret;
        }

        /// <summary>
        /// Appends a scalar subquery that yields the BusinessDt of the file's lowest-CLID cash
        /// letter, so a file with several cash letters is keyed to its first one.
        /// </summary>
        void GetCashLetterDate(int _FileID, int nSpaces, ref StringBuilder sb)
        {
            m_SQL.AppendWithNoComma("-- files with the cash letter date", nSpaces, ref sb);
            m_SQL.AppendWithNoComma(String.Format("(SELECT TOP 1 c.BusinessDt FROM _X937_01_File as f INNER JOIN _X937_10_CashLetter as c on c.FileId = f.FileId WHERE f.FileId = {0} ORDER BY c.clid ASC)", _FileID), nSpaces, ref sb);
        }

        /// <summary>
        /// Appends the FROM/WHERE tail shared by the outer count and the MIN subquery. It keeps
        /// non-return files whose ID is at most _FileID and that have a cash letter on the same
        /// business date as _FileID's first one.
        /// </summary>
        void GetFromWhereCashLetterDate(int _FileID, int nSpaces, ref StringBuilder sb)
        {
            m_SQL.AppendWithNoComma("FROM _X937_01_File as f", nSpaces, ref sb);
            m_SQL.AppendWithNoComma("INNER JOIN _X937_10_CashLetter as c on c.FileId = f.FileId", nSpaces, ref sb);
            m_SQL.AppendWithNoComma("INNER JOIN _ItemSummary as s on s.FileId = f.fileid", nSpaces, ref sb);
            m_SQL.AppendWithNoComma(String.Format("WHERE s.IsReturnFile = 0 AND f.FileId <= {0} and c.BusinessDt = ", _FileID), nSpaces, ref sb);
            // Nests the date subquery five spaces deeper than the clause it completes.
            GetCashLetterDate(_FileID, nSpaces+5, ref sb);
        }

        /// <summary>
        /// Computes the file's 1-based position among files that share its first cash-letter date,
        /// counting deleted files that are still logged. For example, suppose files 10 and 12
        /// remain on that date and file 11 was logged but deleted. For _FileID 12, the outer
        /// distinct count gives 2. The log subquery then counts IDs from MIN = 10 up to 12 that
        /// have no file row, which gives 1, so the result is 3.
        /// </summary>
        public int GetFileOrder(int _FileID)
        {
            // Stays 1 when the query returns no row or a null value.
            int nRet = 1;

            X9SQLDataContext db = GetDataContext(DBConnection);

            int nIndent1 = 0;
            int nIndent2 = 5;
            int nIndent3 = 10;
            int nIndent4 = 15;
            int nIndent5 = 20;

            StringBuilder sb = new StringBuilder();
            // The trailing plus adds the parenthesized deleted-file count, built next, to the
            // outer distinct count.
            m_SQL.AppendWithNoComma("SELECT COUNT(DISTINCT f.FileId) + ", ref sb);
            m_SQL.AppendWithNoComma("-- add to COUNT any files that were deleted", nIndent2, ref sb);
            m_SQL.AppendWithNoComma("(SELECT COUNT(flog.FileId)", nIndent2, ref sb);
            m_SQL.AppendWithNoComma("FROM _FileLoadLog as flog", nIndent3, ref sb);
            m_SQL.AppendWithNoComma("LEFT OUTER JOIN _X937_01_File as f on f.FileId=flog.FileId", nIndent3, ref sb);
            m_SQL.AppendWithNoComma("LEFT OUTER JOIN _ItemSummary as s on s.FileId = f.fileid", nIndent3, ref sb);
            // A missing file row (f.FileId IS NULL) marks a deleted file, and the left joins keep
            // such log rows, which have no summary.
            m_SQL.AppendWithNoComma(String.Format("WHERE (s.IsReturnFile IS NULL OR s.IsReturnFile = 0) AND f.FileId IS NULL AND flog.FileId <= {0} and flog.FileId >=", _FileID), nIndent3, ref sb);
            m_SQL.AppendWithNoComma("-- find out what the min value is for Counting deleted files", nIndent4, ref sb);
            m_SQL.AppendWithNoComma("(SELECT (MIN(f.FileId))", nIndent4, ref sb);
            GetFromWhereCashLetterDate(_FileID, nIndent5, ref sb);
            m_SQL.AppendWithNoComma("))", nIndent3, ref sb);

            // Appended after the subquery closes, so this FROM/WHERE belongs to the outer SELECT
            // COUNT.
            GetFromWhereCashLetterDate(_FileID, nIndent1, ref sb);

            string strSQL = sb.ToString();
            TraceSQL("GetFileOrder", strSQL);
            // Reads only the first row.
            foreach (var r in db.ExecuteQuery<int?>(strSQL))
            {
                if (r == null)
                    break;
                nRet = (int)r;
                break;
            }

            db.Dispose();
            return nRet;
        }

        /// <summary>
        /// Returns the BusinessDt of the file's lowest-CLID cash letter, the same one
        /// GetCashLetterDate picks in SQL. A file with no cash letter yields DateTime.MinValue.
        /// </summary>
        public DateTime GetFileCashLetterDate(int _FileID)
        {
            DateTime dtRet = new DateTime();
            X9SQLDataContext db = GetDataContext(DBConnection);
            var date =  (from c in db._X937_10_CashLetters
                        join f in db._X937_01_Files on c.FileID equals f.FileID
                        where f.FileID == _FileID
                        orderby c.CLID
                        select c.BusinessDt);
            TraceSQL("GetFileCashLetterDate", date.ToString());
            foreach (var f in date)
            {
                dtRet = (DateTime)f;
                break;
            }
            db.Dispose();
            return dtRet;
        }

        /// <summary>
        /// Takes IsReturnFile from the first item-summary row with this FileID, and returns false
        /// when there is no such row.
        /// </summary>
        public bool IsReturnFile(int _FileID)
        {
            bool bRet = false;

            X9SQLDataContext db = GetDataContext(DBConnection);
            var file = (from f in db._ItemSummaries
                          where f.FileID == _FileID
                          select f.IsReturnFile);
            TraceSQL("IsReturnFile", file.ToString());
            foreach (var f in file)
            {
                bRet = (bool)f;
                break;
            }
            db.Dispose();
            return bRet;
        }
    }
}
