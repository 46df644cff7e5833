/*
 * Gives the rest of the program its file-level database calls. The static DbFile class runs scalar
 * functions, stored procedures and inline queries against the _X937 file, cash letter and
 * file-control tables, and hands the rows back as DbFileInfo objects, GrandFileSummaryData totals
 * or plain values. Every call opens its own connection from SqlOptions.ConnectionString, so no
 * connection state is shared between calls. Errors go to DbCommon.HandleException; most methods
 * then fall back to an empty list, false or zero, while DeleteFile and BackgroundDeleteBlock
 * rethrow. FileLoadLogInfo holds load counters and formats the item part of them as text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using System.Runtime.CompilerServices;
using System.Text;
using MelsaRia.Tools.Extensions;
using MelsaRia.Tools.Sql;
using MelsaRia.Tools;




namespace MelsaRia.X9SQL.Database
{
    /// <summary>
    /// One file row, whose filled properties depend on the query that built it. GetFiles and
    /// GetIncompleteFiles set ID, name, URL and recorded time, while GetFilesFlaggedForDeletion
    /// sets ID, name and the two item counts.
    /// </summary>
    public class DbFileInfo
    {
        public int? FileID { get; set; }
        public string FileName { get; set; }
        public string FileURL { get; set; }
        public DateTime? RecordedDateTime { get; set; }
        public int? ItemCount { get; set; }
        public int? ReturnItemCount { get; set; }
        /// <summary>
        /// Joins FileURL and FileName with Path.Combine: folder "in" and name "a.x9" give "in", the
        /// directory separator, then "a.x9". It is null when either part is null, which holds for
        /// every row from GetFilesFlaggedForDeletion because those rows carry no URL.
        /// </summary>
        public string FullFileName
        {
            get
            {
                try
                {
                    if ((FileName != null && FileURL != null))
                        return System.IO.Path.Combine(FileURL, FileName);
                }
                catch (Exception ex)
                {
                    // Path.Combine throws on invalid path characters; the error is logged and the
                    // getter falls through to null rather than throwing from a property.
                    new DBLogger().LogErrorMessage(ex);
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Totals for one direction, forward or return, over the daily window and the monthly window,
    /// as filled by GetGrandFileSummary.
    /// </summary>
    public class GrandFileSummaryData
    {
        public string Description { get; set; }
        public decimal? DailyAmount { get; set; }
        public int? DailyItems { get; set; }
        public int? DailyFiles { get; set; }
        public decimal? MonthlyAmount { get; set; }
        public int? MonthlyItems { get; set; }
        public int? MonthlyFiles { get; set; }
    }

    internal static class DbFile
    {
        /// <summary>
        /// Passes the item identifier straight to the _fnGetFileIDFromItem scalar function, without
        /// the try/catch the neighbouring methods use.
        /// </summary>
        public static long? GetFileIDFromItem(SqlOptions o, ItemIdentifier iid)
        {
           return DbCommon.ExecuteFunctionAsLong(o,"_fnGetFileIDFromItem", iid);
        }

        /// <summary>
        /// Asks _fnIsReturnFile whether the file is a return file. A null result or a handled error
        /// both yield false, because only an explicit true passes the final ret == true test.
        /// </summary>
        public static bool IsReturnFile(SqlOptions o, long _FileID)
        {
            bool? ret = false;
            try
            {
                List<SqlParameter> parms = new List<SqlParameter>();
                parms.Add(SqlParameterEx.CreateAsBigInt("@FileID", _FileID));
                ret = DbCommon.ExecuteFunctionAsBool(o,"_fnIsReturnFile", parms);
            }
            catch (Exception ex)
            {
                DbCommon.HandleException(ex, o);
            }
            return (ret == true);
        }

        /// <summary>
        /// Same pattern as IsReturnFile, keyed by the CLID through _fnIsReturnCL.
        /// </summary>
        public static bool IsReturnCL(SqlOptions o, long _CLID)
        {
            bool? ret = false;
            try
            {
                List<SqlParameter> parms = new List<SqlParameter>();
                parms.Add(SqlParameterEx.CreateAsBigInt("@CLID", _CLID));
                ret = DbCommon.ExecuteFunctionAsBool(o,"_fnIsReturnCL", parms);
            }
            catch (Exception ex)
            {
                DbCommon.HandleException(ex, o);
            }
            return (ret == true);
        }
        /// <summary>
        /// Same pattern again for a bundle ID, through _fnIsReturnBundle.
        /// </summary>
        public static bool IsReturnBundle(SqlOptions o, long _BundleD)
        {
            bool? ret = false;
            try
            {
                List<SqlParameter> parms = new List<SqlParameter>();
                parms.Add(SqlParameterEx.CreateAsBigInt("@BundleID", _BundleD));
                ret = DbCommon.ExecuteFunctionAsBool(o,"_fnIsReturnBundle", parms);
            }
            catch (Exception ex)
            {
                DbCommon.HandleException(ex, o);
            }
            return (ret == true);
        }

        /// <summary>
        /// Runs the _ReIndex procedure and returns its reported count. A null result or a handled
        /// error yields 0.
        /// </summary>
        public static int ReIndex(SqlOptions o)
        {
            int? ret = 0;
            try
            {
                ret = DbCommon.ExecuteStoredProc(o,"_ReIndex");
            }
            catch (Exception ex)
            {
                DbCommon.HandleException(ex, o);
            }

            return ret ?? 0;
        }


        /// <summary>
        /// Deletes one file through _DeleteFile. Unlike the query helpers, it rethrows after
        /// DbCommon.HandleException, so a failed delete is not reported as a count of 0.
        /// </summary>
        public static int DeleteFile(SqlOptions o, long fileID)
        {
            int? ret = 0;
            try
            {
                List<SqlParameter> parms = new List<SqlParameter>();
                parms.Add(SqlParameterEx.CreateAsBigInt("@FileID", fileID));
                ret = DbCommon.ExecuteStoredProc(o,"_DeleteFile", parms);
            }
            catch (Exception ex)
            {
                DbCommon.HandleException(ex, o);
                throw;
            }

            return ret ?? 0;
        }

        /// <summary>
        /// Looks up one file by ID with no date limits. GetFiles returns an empty list after a
        /// handled database error, so that case also ends in the "does not exist" exception.
        /// </summary>
        public static DbFileInfo GetFile(SqlOptions o, int fileID)
        {
            List<DbFileInfo> files = DbFile.GetFiles(o, null, null, fileID);
            if (files == null || files.Count == 0)
                throw new Exception($"File (ID={fileID}) does not exist");
            else
                return files[0];
        }

        public static List<DbFileInfo> GetFiles(SqlOptions o, DateTime? dtFrom, DateTime? dtTo, int? fileID)
        {
            List<DbFileInfo> files = new List<DbFileInfo>();

            try
            {
                // Each COALESCE turns a null parameter into a comparison of the column with
                // itself, which drops that filter. For example, dtFrom=null, dtTo=null and
                // fileID=7 return only file 7. Rows with a NULL RecdDttm never match, because a
                // comparison with NULL is not true.
                string sql = @"SELECT FileID, Filename, FileURL, RecdDttm FROM _X937_01_File 
                                       WHERE RecdDttm >= COALESCE(@fromDateTime, RecdDttm) 
                                       AND RecdDttm <= COALESCE(@toDateTime, RecdDttm) 
                                      AND FileID = COALESCE(@fileID, FileID) ";


                using (SqlConnection sqlCon = new SqlConnection(o.ConnectionString))
                {
                    using (SqlCommand sqlCmd = new SqlCommand(sql, sqlCon))
                    {
                        sqlCmd.Parameters.Add(SqlParameterEx.CreateAsDateTime("@fromDateTime", dtFrom));
                        sqlCmd.Parameters.Add(SqlParameterEx.CreateAsDateTime("@toDateTime", dtTo));
                        sqlCmd.Parameters.Add(SqlParameterEx.CreateAsInt("@fileID", fileID, ParameterDirection.Input));

                        sqlCon.Open();
                        using (SqlDataReader sqlReader = sqlCmd.ExecuteReaderWithRetry(o))
                        {
                            while (sqlReader.Read())
                            {
                                var file = new DbFileInfo();
                                file.FileID = sqlReader.GetIntOrNull("FileID");
                                file.RecordedDateTime = sqlReader.GetDateTime("RecdDttm");
                                file.FileName = sqlReader.GetString("Filename");
                                file.FileURL = sqlReader.GetString("FileURL");
                                files.Add(file);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DbCommon.HandleException(ex, o);
            }

            // Rows read before an error stay in the list, so a partly filled list can come back.
            return files;
        }


        /// <summary>
        /// Returns the files in the date window that have no _x937_99_FileControl row, which is the
        /// opposite test to IsLoaded.
        /// </summary>
        public static List<DbFileInfo> GetIncompleteFiles(SqlOptions o, DateTime? dtFrom, DateTime? dtTo)
        {
            List<DbFileInfo> files = new List<DbFileInfo>();

            try
            {
                // The LEFT OUTER JOIN keeps every file, and FC.FileControlID IS NULL then keeps
                // only the files for which no control row joined.
                string sql = @"SELECT F.FileID, F.Filename, F.FileURL, F.RecdDttm FROM _X937_01_File F 
                                      LEFT OUTER JOIN _x937_99_FileControl AS FC ON FC.FileID = F.FileID
                                      WHERE RecdDttm >= COALESCE(@fromDateTime, F.RecdDttm) 
                                        AND RecdDttm <= COALESCE(@toDateTime, F.RecdDttm) 
                                        AND FC.FileControlID IS NULL ";

                using (SqlConnection sqlCon = new SqlConnection(o.ConnectionString))
                {
                    using (SqlCommand sqlCmd = new SqlCommand(sql, sqlCon))
                    {
                        sqlCmd.Parameters.Add(SqlParameterEx.CreateAsDateTime("@fromDateTime", dtFrom));
                        sqlCmd.Parameters.Add(SqlParameterEx.CreateAsDateTime("@toDateTime", dtTo));

                        sqlCon.Open();
                        using (SqlDataReader sqlReader = sqlCmd.ExecuteReaderWithRetry(o))
                        {
                            while (sqlReader.Read())
                            {
                                var file = new DbFileInfo();
                                file.FileID = sqlReader.GetIntOrNull("FileID");
                                file.RecordedDateTime = sqlReader.GetDateTime("RecdDttm");
                                file.FileName = sqlReader.GetString("Filename");
                                file.FileURL = sqlReader.GetString("FileURL");
                                files.Add(file);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DbCommon.HandleException(ex, o);
            }

            return files;
        }


        /// <summary>
        /// True when at least one _X937_99_FileControl row exists for the file. The loop stops at
        /// the first row, so duplicate control rows make no difference.
        /// </summary>
        public static bool IsLoaded(SqlOptions o, int? fileID)
        {
            bool retVal = false;

            try
            {
                string sql = @"SELECT FileID from _X937_99_FileControl where FileID=@FileID";

                using (SqlConnection sqlCon = new SqlConnection(o.ConnectionString))
                {
                    using (SqlCommand sqlCmd = new SqlCommand(sql, sqlCon))
                    {
                        sqlCmd.Parameters.Add(SqlParameterEx.CreateAsInt("@fileID", fileID, ParameterDirection.Input));
                        sqlCon.Open();
                        using (SqlDataReader sqlReader = sqlCmd.ExecuteReaderWithRetry(o))
                        {
                            while (sqlReader.Read())
                            {
                                retVal = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DbCommon.HandleException(ex, o);
            }

            return retVal;
        }

        public static List<DateTime> GetExportedCashLetterDates(SqlOptions o)
        {
            List<DateTime> retVal = new List<DateTime>();

            try
            {
                // Returns the distinct business dates of cash letters in incoming files whose
                // FileExported flag is set and whose ImagesExported flag is not. COALESCE treats a
                // NULL flag as 0, so a file with no FileExported value is left out and one with no
                // ImagesExported value is kept.
                string sql = @"SELECT DISTINCT c.BusinessDt from _X937_10_CashLetter C INNER JOIN _X937_01_File F on c.FileID = f.FileID WHERE COALESCE(f.FileExported, 0) = 1 and COALESCE(f.ImagesExported, 0) = 0 and F.IsIncoming = 1 ";

                using (SqlConnection sqlCon = new SqlConnection(o.ConnectionString))
                {
                    using (SqlCommand sqlCmd = new SqlCommand(sql, sqlCon))
                    {
                        sqlCon.Open();
                        using (SqlDataReader sqlReader = sqlCmd.ExecuteReaderWithRetry(o))
                        {
                            while (sqlReader.Read())
                            {
                                // Null business dates are skipped, so the list holds only real
                                // dates.
                                var dt = sqlReader.GetDateTimeOrNull("BusinessDt");
                                if (dt != null)
                                    retVal.Add(dt.Value);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DbCommon.HandleException(ex, o);
            }

            return retVal;
        }

        /// <summary>
        /// Fills the forward and return totals from the first row of _Files_GetGrandFileSummary.
        /// Both out objects are created before the query, so callers always get non-null objects.
        /// If no row comes back or an error is handled, their fields stay null and the method
        /// returns false.
        /// </summary>
        public static bool GetGrandFileSummary(SqlOptions o, DateTime? dtFrom, DateTime? dtTo, DateTime? dtMonthFrom, out GrandFileSummaryData grandForward, out GrandFileSummaryData grandReturn)
        {
            bool retVal = false;

            grandForward = new GrandFileSummaryData();
            grandReturn = new GrandFileSummaryData();

            try
            {
                using (SqlConnection sqlCon = new SqlConnection(o.ConnectionString))
                {
                    using (SqlCommand sqlCmd = new SqlCommand("_Files_GetGrandFileSummary", sqlCon))
                    {
                        sqlCmd.CommandType = CommandType.StoredProcedure;
                        sqlCmd.Parameters.Add(SqlParameterEx.CreateAsDateTime("@StartDate", dtFrom));
                        sqlCmd.Parameters.Add(SqlParameterEx.CreateAsDateTime("@MonthStartDate", dtMonthFrom));
                        sqlCmd.Parameters.Add(SqlParameterEx.CreateAsDateTime("@EndDate", dtTo));
                        sqlCon.Open();
                        using (SqlDataReader sqlReader = sqlCmd.ExecuteReaderWithRetry(o))
                        {
                            while (sqlReader.Read())
                            {
                                // Columns prefixed F feed the forward totals and columns prefixed
                                // R feed the return totals; only the first row is read.
                                grandForward.DailyItems = sqlReader.GetInt("FDailyItems");
                                grandForward.DailyAmount = sqlReader.GetDecimal("FDailyAmount");
                                grandForward.DailyFiles = sqlReader.GetInt("FDailyFiles");

                                grandForward.MonthlyItems = sqlReader.GetInt("FMonthlyItems");
                                grandForward.MonthlyAmount = sqlReader.GetDecimal("FMonthlyAmount");
                                grandForward.MonthlyFiles = sqlReader.GetInt("FMonthlyFiles");

                                grandReturn.DailyItems = sqlReader.GetInt("RDailyItems");
                                grandReturn.DailyAmount = sqlReader.GetDecimal("RDailyAmount");
                                grandReturn.DailyFiles = sqlReader.GetInt("RDailyFiles");

                                grandReturn.MonthlyItems = sqlReader.GetInt("RMonthlyItems");
                                grandReturn.MonthlyAmount = sqlReader.GetDecimal("RMonthlyAmount");
                                grandReturn.MonthlyFiles = sqlReader.GetInt("RMonthlyFiles");

                                retVal = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DbCommon.HandleException(ex, o);
            }

            return retVal;
        }

        /// <summary>
        /// Appends the FileID filter to a caller-supplied UPDATE, so baseUpdateSql must end before
        /// any WHERE clause. Returns true only when exactly one row changed: 0 rows (an unknown
        /// ID), several rows or a null count all give false.
        /// </summary>
        public static bool UpdateFile(SqlOptions o, int fileID, string baseUpdateSql)
        {
            bool retVal = false;

            try
            {
                string sql = baseUpdateSql + " WHERE FileID = @FileID"; ;


                List<SqlParameter> parms = new List<SqlParameter>();
                // The int ID is sent as BIGINT, matching the other file-ID parameters in this
                // class.
                parms.Add(SqlParameterEx.CreateAsBigInt("@FileID", fileID));

                int? updateCount = DbCommon.ExecuteSQL(o, "UpdateFile", sql, parms);
                retVal = (updateCount == 1);
            }
            catch (Exception ex)
            {
                DbCommon.HandleException(ex, o);
            }

            return retVal;
        }


        /// <summary>
        /// Returns false when the ID matches no row, following the one-row rule in UpdateFile.
        /// </summary>
        public static bool FlagForDeletion(SqlOptions o, int fileID)
        {
            return UpdateFile(o, fileID, "UPDATE _X937_01_File SET FlagForDeletion = 1");
        }

        /// <summary>
        /// Nulls the stored folder, after which FullFileName returns null for this file.
        /// </summary>
        public static bool ClearFileURL(SqlOptions o, int fileID)
        {
            return UpdateFile(o, fileID, "UPDATE _X937_01_File SET FileUrl=null");
        }

        /// <summary>
        /// Hands a batch size to _BackgroundDeleteBlock and returns its count. Like DeleteFile, it
        /// rethrows after DbCommon.HandleException.
        /// </summary>
        public static int BackgroundDeleteBlock(SqlOptions o, int top)
        {
            int? ret = 0;
            try
            {
                List<SqlParameter> parms = new List<SqlParameter>();
                parms.Add(SqlParameterEx.CreateAsBigInt("@top", top));
                ret = DbCommon.ExecuteStoredProc(o, "_BackgroundDeleteBlock", parms);
            }
            catch (Exception ex)
            {
                DbCommon.HandleException(ex, o);
                throw;
            }

            return ret ?? 0;
        }

        /// <summary>
        /// Lists the files that _DeleteFile_GetFilesFlaggedForDeletion returns, with ID, name and
        /// item counts only; FileURL and RecordedDateTime stay null.
        /// </summary>
        public static List<DbFileInfo> GetFilesFlaggedForDeletion(SqlOptions o)
        {
            List<DbFileInfo> retVal = new List<DbFileInfo>();

            try
            {

                using (SqlConnection sqlCon = new SqlConnection(o.ConnectionString))
                {
                    using (SqlCommand sqlCmd = new SqlCommand("_DeleteFile_GetFilesFlaggedForDeletion", sqlCon))
                    {
                        sqlCmd.CommandType = CommandType.StoredProcedure;

                        sqlCon.Open();
                        using (SqlDataReader sqlReader = sqlCmd.ExecuteReaderWithRetry(o))
                        {
                            while (sqlReader.Read())
                            {
                                var file = new DbFileInfo();
                                file.FileID = sqlReader.GetIntOrNull("FileID");
                                file.FileName = sqlReader.GetString("Filename");
                                file.ItemCount = sqlReader.GetInt("ItemCount");
                                file.ReturnItemCount = sqlReader.GetInt("ReturnItemCount");

                                retVal.Add(file);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DbCommon.HandleException(ex, o);
            }

            return retVal;
        }
    }






    /// <summary>
    /// Counters for files and items, split into BOFD and return, both as loaded and as present in
    /// the database.
    /// </summary>
    public class FileLoadLogInfo
    {
        public long NumBOFDFilesLoaded { get; set; }
        public long NumReturnFilesLoaded { get; set; }
        public long NumBOFDItemsLoaded { get; set; }
        public long NumReturnItemsLoaded { get; set; }

        public long NumBOFDFilesInDB { get; set; }
        public long NumReturnFilesInDB { get; set; }
        public long NumBOFDItemsInDB { get; set; }
        public long NumReturnItemsInDB { get; set; }


        /// <summary>
        /// Formats only the item counters; the file counters are not part of the text. For example,
        /// 5 BOFD items loaded of 20 and 2 return items loaded of 9 give "BOFD Items:5 loaded (20
        /// in database). Return Items:2 loaded (9 in database)."
        /// </summary>
        public string GetItemCountText()
        {
            return $"BOFD Items:{NumBOFDItemsLoaded} loaded ({NumBOFDItemsInDB} in database). Return Items:{NumReturnItemsLoaded} loaded ({NumReturnItemsInDB} in database).";
        }

    }

}
