/*
 * Gives callers one object for reading summaries, details, logs and file lists from the X9SQL
 * database; it holds a connection string and a QueryOptions. Each summary method first runs
 * X9Maintain.RecalcItemSummary for a grouping and then reads from ItemSummaryPreCalcQuery. Detail,
 * log and file methods build the matching query object directly from the connection string and
 * options. QueryOptions is shared state: many methods overwrite it with the caller's options or a
 * fresh instance, and methods without an options parameter, such as GetAddendumADetail or
 * GetImageDetail, use whatever the last call left there. Next-item lookups open an
 * X9SQLDataContext, call a database function and dispose the context.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;

namespace MelsaRia.X9SQL.Query
{
    public class X9Query
    {
        /// <summary>
        /// Handed to every query object and data context this class creates.
        /// </summary>
        public string DBConnectionString { get; set; }
        /// <summary>
        /// Holds the options from the most recent call that set them; methods without an options
        /// parameter read it as they find it.
        /// </summary>
        public QueryOptions QueryOptions { get; set; }

        public X9Query(string strConnection)
        {
            DBConnectionString = strConnection;                                    
            QueryOptions = new QueryOptions();
        }

        /// <summary>
        /// RecalcItemSummary runs before every read, so each call pays for the recalculation before
        /// querying.
        /// </summary>
        public List<ItemSummary> GetItemSummaryByFile(QueryOptions o, DateTime? dtFrom, DateTime? dtTo, bool bIncomingFilesOnly, bool bAscending)
        {
            this.QueryOptions = o;

            MelsaRia.X9SQL.Maintain.X9Maintain.RecalcItemSummary(DBConnectionString, EGroupBy.ByFile);

            return new ItemSummaryPreCalcQuery() { QueryOptions = this.QueryOptions, DBConnection = DBConnectionString }.GetItemSummaryByFile( dtFrom, dtTo, bIncomingFilesOnly, bAscending);
        }

        /// <summary>
        /// Ignores the stored options and queries one file with fresh defaults after the by-file
        /// recalculation.
        /// </summary>
        public ItemSummary GetItemSummaryByFile(int nFileID)
        {             
            MelsaRia.X9SQL.Maintain.X9Maintain.RecalcItemSummary(DBConnectionString, EGroupBy.ByFile);
            return new ItemSummaryPreCalcQuery() { QueryOptions = new QueryOptions(), DBConnection = DBConnectionString }.GetItemSummaryByFile(nFileID);
        }

        public List<ItemSummary> GetItemSummaryByVendor(QueryOptions o, DateTime? dtFrom, DateTime? dtTo, bool bIncomingFilesOnly, bool bAscending)
        {
            this.QueryOptions = o;

            // Vendor summaries are read after recalculating the by-file grouping, not a vendor
            // grouping.
            MelsaRia.X9SQL.Maintain.X9Maintain.RecalcItemSummary(DBConnectionString, EGroupBy.ByFile);

            return new ItemSummaryPreCalcQuery() { QueryOptions = this.QueryOptions, DBConnection = DBConnectionString }.GetItemSummaryByVendor(dtFrom, dtTo);
        }

        public List<ItemSummary> GetItemSummaryByVendor(QueryOptions o, int nFileID)
        {
            this.QueryOptions = o;
            MelsaRia.X9SQL.Maintain.X9Maintain.RecalcItemSummary(DBConnectionString, EGroupBy.ByFile);

            return new ItemSummaryPreCalcQuery() { QueryOptions = this.QueryOptions, DBConnection = DBConnectionString }.GetItemSummaryByVendor(nFileID);
        }

        public ItemSummary GetGrandItemSummary(QueryOptions o, DateTime? dtFrom, DateTime? dtTo)
        {
            this.QueryOptions = o;

            MelsaRia.X9SQL.Maintain.X9Maintain.RecalcItemSummary(DBConnectionString, EGroupBy.ByFile);

            ItemSummary grandSummary =  new ItemSummaryPreCalcQuery() { QueryOptions = this.QueryOptions, DBConnection = DBConnectionString }.GetGrandItemSummary(dtFrom, dtTo);

            // A missing return-file count is reported as 0 instead of null.
            if (grandSummary.NumReturnFiles == null)
                grandSummary.NumReturnFiles = 0;

            return grandSummary;
        }

        public DateTime? SuggestFromDate(int nNumLinesOnUIPage )
        {
            // Uses the live ItemSummaryQuery instead of the precalculated one, and runs no
            // recalculation first.
            return new ItemSummaryQuery() { QueryOptions = this.QueryOptions, DBConnection = DBConnectionString }.SuggestFromDate(DBConnectionString, nNumLinesOnUIPage);
        }

        public List<ItemSummary> GetItemSummaryByBundle(QueryOptions o, int? nCLID)
        {
            this.QueryOptions = o;
            // Recalculates the by-bundle grouping; nCLID selects the cash letter whose bundles are
            // listed.
            MelsaRia.X9SQL.Maintain.X9Maintain.RecalcItemSummary(DBConnectionString, EGroupBy.ByBundle);
            return new ItemSummaryPreCalcQuery() { QueryOptions = this.QueryOptions, DBConnection = DBConnectionString }.GetItemSummaryByBundle( DBConnectionString, o, nCLID);
        }

        public List<ItemSummary> GetItemSummaryByCashLetter(QueryOptions o, int? nFileID)
        {
            this.QueryOptions = o;

            // Recalculates the by-cash-letter grouping; nFileID selects the file whose cash
            // letters are listed.
            MelsaRia.X9SQL.Maintain.X9Maintain.RecalcItemSummary(DBConnectionString, EGroupBy.ByCashLetter);
            return new ItemSummaryPreCalcQuery() { QueryOptions = this.QueryOptions, DBConnection = DBConnectionString }.GetItemSummaryByCashLetter( nFileID);
        }
               
        public List<ItemDetail> GetDuplicateItemDetail(QueryOptions o, EByID eBy, int? nID)
        {
            this.QueryOptions = o;

            // Duplicate details go straight to ItemDetailQuery, with no summary recalculation.
            return new ItemDetailQuery() { QueryOptions = this.QueryOptions, DBConnection = DBConnectionString }.GetDuplicateItemDetail(eBy, nID);
        }

 

        public List<ItemDetail> GetItemDetail(QueryOptions o, List<ItemDetailCriteria> criteria, EItemType eItemType)
        {
            this.QueryOptions = o;

            return new ItemDetailQuery() { DBConnection = this.DBConnectionString, QueryOptions =  o }.GetItemDetail(null, null, o, criteria, eItemType);
        }

        public List<AddendumCDetail> GetAddendumCDetail(int? nItemID)
        {
            // Uses a fresh QueryOptions, unlike the neighbouring addendum lookups, which use the
            // stored one.
            return new AddendumCDetailQuery() { DBConnection = this.DBConnectionString, QueryOptions = new QueryOptions() }.GetAddendumCDetail(nItemID);
        }

        public List<AddendumADetail> GetAddendumADetail(int? nItemID)
        {
            return new AddendumADetailQuery() { QueryOptions = this.QueryOptions, DBConnection = this.DBConnectionString }.GetAddendumADetail(nItemID);
        }

        public List<ReturnAddendumDDetail> GetReturnAddendumDDetail(int? nReturnItemID)
        {
            return new ReturnAddendumDDetailQuery() { QueryOptions = this.QueryOptions, DBConnection = this.DBConnectionString }.GetReturnAddendumDDetail(nReturnItemID);
        }

        public List<ReturnAddendumADetail> GetReturnAddendumADetail(int? nReturnItemID)
        {
            return new ReturnAddendumADetailQuery() { QueryOptions = this.QueryOptions, DBConnection = this.DBConnectionString }.GetReturnAddendumADetail(this.DBConnectionString, nReturnItemID);
        }

        public ImageDetail GetImageDetail(int nItemID, int ReturnItemID)
        {            
            return new ImageDetailQuery() { QueryOptions = this.QueryOptions, DBConnection = this.DBConnectionString }.GetImageDetail(this.DBConnectionString, nItemID, ReturnItemID);
        }

        public List<LogEntry> GetLogEntries(QueryOptions o, List<LogEntryCriteria> criteria)
        {
            this.QueryOptions = o;
            return new LogEntryQuery() { QueryOptions = this.QueryOptions, DBConnection = this.DBConnectionString }.GetLogEntries(this.DBConnectionString, o, criteria);
        }

        public FileLoadLogEntry GetFileLoadLogEntry(int? nFileID)
        {
            return new FileLoadLogEntryQuery() { QueryOptions = this.QueryOptions, DBConnection = this.DBConnectionString }.GetFileLoadLogEntry(this.DBConnectionString, nFileID);
        }


        public List<FileDetail> GetFiles(QueryOptions o, bool bExcludeReturnFiles, bool bAscending)
        {
            this.QueryOptions = o;

            return new FileDetailQuery() { QueryOptions = this.QueryOptions, DBConnection = this.DBConnectionString }.GetFiles(bExcludeReturnFiles, bAscending);
        }

        public List<FileDetail> GetFiles(QueryOptions o,  DateTime dtCashLetter, bool bFileExported)
        {
            this.QueryOptions = o;
            return new FileDetailQuery() { QueryOptions = this.QueryOptions, DBConnection = this.DBConnectionString }.GetFiles(dtCashLetter, bFileExported);            
        }

        public List<DateTime> GetExportedCashLetterDates()
        {
            // Resets the shared options to defaults, so later calls without an options parameter
            // see defaults too.
            this.QueryOptions = new QueryOptions();
            return new FileDetailQuery() { QueryOptions = this.QueryOptions, DBConnection = this.DBConnectionString }.GetExportedCashLetterDates();
        }

        public List<DateTime> GetFileRecordedDates()
        {
            this.QueryOptions = new QueryOptions();
            return new FileDetailQuery() { QueryOptions = this.QueryOptions, DBConnection = this.DBConnectionString }.GetFileRecordedDates();
        }

        public string GetDBVersion()
        {
            // Returns GlobalSettings.Version without querying the database.
            return GlobalSettings.Version;
        }

        public string GetVersions()
        {
            // Produces text such as X9SQL: followed by this assembly's file version, then
            // Database: followed by GlobalSettings.Version. The file version is read from the
            // executing assembly's file on disk.
            return string.Format("X9SQL:{0} Database:{1}", System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion, this.GetDBVersion());
        }

        public bool IsReturnFile(int FileID)
        {
            this.QueryOptions = new QueryOptions();
            return new FileDetailQuery() { QueryOptions = this.QueryOptions, DBConnection = this.DBConnectionString }.IsReturnFile(FileID);
        }

        public int GetNextReturnItem(int nCurrReturnItem, int nFileID, EItemStatus eItemStatus)
        {
            X9SQLDataContext dc = new X9SQLDataContext(this.DBConnectionString);

            // The status is narrowed to byte for the database function. A null result becomes -1,
            // so -1 is the value returned when no next return item is found.
            int? nRetVal = dc._fnGetNextReturnItemID(nCurrReturnItem, nFileID, (byte)eItemStatus);
            dc.Dispose();

            if (nRetVal == null)
                nRetVal = -1;

            return (int)nRetVal;
        }

        public int GetNextItem(int nCurrItem, int nFileID, EItemStatus eItemStatus)
        {
            X9SQLDataContext dc = new X9SQLDataContext(this.DBConnectionString);

            // Same as GetNextReturnItem but over regular items through _fnGetNextItemID, again
            // mapping null to -1.
            int? nRetVal = dc._fnGetNextItemID(nCurrItem, nFileID, (byte)eItemStatus);
            dc.Dispose();

            if (nRetVal == null)
                nRetVal = -1;

            return (int)nRetVal;
        }

        
        public List<ReturnReasonSummary> GetReturnReasonSummary(DateTime? dtFrom, DateTime? dtTo)
        {
            this.QueryOptions = new QueryOptions();
            return new ReturnReasonSummaryQuery() { QueryOptions = this.QueryOptions, DBConnection = this.DBConnectionString }.GetReturnReasonSummary(dtFrom, dtTo);
        }

        public List<UsageInfo> GetUsageByQuarter(DateTime? dtFrom)
        {
            // Takes its options from DbCommon.GetOptions, not from this instance's QueryOptions or
            // connection string.
            return DbUsage.GetUsageByQuarter(DbCommon.GetOptions(), dtFrom);
        }
        
    }
}
