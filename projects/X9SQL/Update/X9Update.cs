/*
 * Static helpers that write status, flag and identifier changes into the X937 file, cash letter,
 * bundle, item, return item and addendum C tables. Each write gets its context from GetContext,
 * which either opens a context from a connection string or joins a caller's connection and
 * transaction. That choice lets a caller commit a change on its own or inside a larger
 * transaction. Some methods build raw SQL with single quotes doubled, and others load an entity
 * through LINQ to SQL and call SubmitChanges. Several methods retry their commands through
 * RetryDBCommand, set to 10 retries 100 ms apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MelsaRia.X9SQL.ICL;
using System.Data.Linq;
using System.Data.SqlClient;
using MelsaRia.X9SQL.Utils;
using MelsaRia.Tools;
using MelsaRia.Tools.Extensions;
using MelsaRia.Tools.Sql;

namespace MelsaRia.X9SQL.Update
{
    static class X9Update
    {
        /// <summary>
        /// Null or empty means there is no routing number and passes. Anything else must be exactly
        /// 9 characters that IsInteger accepts, so 123 fails on length.
        /// </summary>
        public static void ValidateRoutingNumber(String rt)
        {
            if (String.IsNullOrEmpty(rt))
                return;
            if (rt.Length != 9)
                throw new Exception("Routing number must be 9 digits");
            if (rt.IsInteger() == false)
                throw new Exception("Routing number must be numeric");
        }

        /// <summary>
        /// Passes a null connection and transaction, so GetContext builds a context from the
        /// connection string.
        /// </summary>
        public static void UpdateItem(String strConn, Int32 nItemID, EItemStatus? eItemStatus, char? cMarkedForReturnReason, bool? bIsMicrDuplicate, bool? bIsImageDuplicate, String strManualReturnRoutingNum, EReturnableResult? nReturnError)
        {
            UpdateItem(null, null, strConn, nItemID, eItemStatus, cMarkedForReturnReason, bIsMicrDuplicate, bIsImageDuplicate, strManualReturnRoutingNum, nReturnError);
        }
        /// <summary>
        /// Passes a null connection string, so sqlConn and sqlTrans must both be supplied or
        /// GetContext throws.
        /// </summary>
        public static void UpdateItem(SqlConnection sqlConn, SqlTransaction sqlTrans, Int32 nItemID, EItemStatus? eItemStatus, char? cMarkedForReturnReason, bool? bIsMicrDuplicate, bool? bIsImageDuplicate, String strManualReturnRoutingNum, EReturnableResult? nReturnError)
        {
            UpdateItem(sqlConn, sqlTrans, null, nItemID, eItemStatus, cMarkedForReturnReason, bIsMicrDuplicate, bIsImageDuplicate, strManualReturnRoutingNum, nReturnError);
        }
        /// <summary>
        /// Each non-null flag becomes its own UPDATE, with true written as 1 and false as 0; a null
        /// flag leaves its column unchanged. strUpdate keeps the statement being run so the error
        /// log can show it.
        /// </summary>
        public static void UpdateFile(SqlConnection sqlConn, SqlTransaction sqlTrans, String strConn, Int32 nFileID, bool? bFileExists, bool? bFileExported, String strExportFileName, bool? bImagesExported, bool? bIsProcessing)
        {
            String strUpdate = "";
            try
            {
                X9SQLDataContext ctx = GetContext(sqlConn, sqlTrans, strConn);

                if (bFileExists != null)
                {
                    strUpdate = String.Format("UPDATE _X937_01_File SET FileExists = {0} WHERE FileID = {1}", Convert.ToInt32(bFileExists), nFileID);
                    ctx.ExecuteCommand(strUpdate);
                }
                if (bFileExported != null)
                {
                    // A null export file name is stored as an empty string, with any single quotes
                    // doubled.
                    strUpdate = String.Format("UPDATE _X937_01_File SET FileExported = {0}, ExportFileName = '{1}', ExportDttm = GETDATE() WHERE FileID = {2}", Convert.ToInt32(bFileExported), (strExportFileName ?? "").Replace("'", "''"), nFileID);
                    ctx.ExecuteCommand(strUpdate);
                }
                if (bImagesExported != null)
                {
                    strUpdate = String.Format("UPDATE _X937_01_File SET ImagesExported = {0}, ImageExportDttm = GETDATE() WHERE FileID = {1}", Convert.ToInt32(bImagesExported), nFileID);
                    ctx.ExecuteCommand(strUpdate);
                }
                if (bIsProcessing != null)
                {
                    strUpdate = String.Format("UPDATE _X937_01_File SET IsProcessing = {0} WHERE FileID = {1}", Convert.ToInt32(bIsProcessing), nFileID);
                    ctx.ExecuteCommand(strUpdate);
                }
                // Runs on every call, even when all flags are null, setting CalcStatus to 1 on the
                // file's item summary rows.
                strUpdate = String.Format("UPDATE _ItemSummary SET CalcStatus=1 WHERE FileID = {0}", nFileID);
                ctx.ExecuteCommand(strUpdate);

                ctx.Dispose();
            }
            catch (Exception x)
            {
                DBLogger log = new DBLogger(strConn);
                log.LogErrorMessage("Error updating file information. " + x.Message, strUpdate);
                throw;
            }
        }

        /// <summary>
        /// Writes the reason to every internal addendum C row of the item. A reason longer than one
        /// character is rejected before any SQL runs, while an empty string is written as ''.
        /// </summary>
        public static void UpdateLastAddendumC(SqlConnection sqlConn, SqlTransaction sqlTrans, String strConn, Int32 nItemID, String strReturnReason)
        {
            if (strReturnReason.Length > 1)
                throw new Exception(String.Format("Return Reason ({0}) can only be 1 character.", strReturnReason));

            X9SQLDataContext ctx = GetContext(sqlConn, sqlTrans, strConn);
            var strUpdate = String.Format("UPDATE _X937_28_AddendumC  SET ReturnReason = '{0}' where IsInternal = 1 AND ItemID ={1}", strReturnReason.Replace("'", "''"), nItemID);
            ctx.ExecuteCommand(strUpdate);
            ctx.Dispose();
        }

        /// <summary>
        /// Joins equality tests with OR; for example, IDs 5 and 7 with field ItemID give ItemID = 5
        /// OR ItemID = 7. An empty list yields an empty string. Callers wrap the result in
        /// parentheses so the ORs do not combine with other conditions.
        /// </summary>
        private static String GetUpdateSetForIDs(List<int> IDs, String strIDFieldName)
        {
            StringBuilder sb = new StringBuilder();
            bool bFirst = true;

            foreach (int nItemID in IDs)
            {
                if (!bFirst)
                    sb.Append(" OR ");
                bFirst = false;

                sb.AppendFormat("{0} = {1}", strIDFieldName, nItemID);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Sets one status on all listed items in a single statement, which is traced before it
        /// runs.
        /// </summary>
        public static void UpdateItemStatus(SqlConnection sqlConn, SqlTransaction sqlTrans, String strConn, List<Int32> ItemIDs, EItemStatus eStatus)
        {
            X9SQLDataContext ctx = GetContext(sqlConn, sqlTrans, strConn);
            var strUpdate = String.Format("UPDATE _X937_25_Item SET ItemStatus = {0} WHERE ({1})", (int)eStatus, GetUpdateSetForIDs(ItemIDs, "ItemID"));
            DBHelper.TraceSQL(strConn, "UpdateItemStatus", strUpdate);
            ctx.ExecuteCommand(strUpdate);
            ctx.Dispose();
        }

        /// <summary>
        /// List form of the single-item overload. The parentheses keep IsInternal = 1 applied to
        /// each listed ItemID, and the statement runs through the retrying command.
        /// </summary>
        public static void UpdateLastAddendumC(SqlConnection sqlConn, SqlTransaction sqlTrans, String strConn, List<Int32> ItemIDs, String strReturnReason)
        {
            if (strReturnReason.Length > 1)
                throw new Exception(String.Format("Return Reason ({0}) can only be 1 character.", strReturnReason));

            X9SQLDataContext ctx = GetContext(sqlConn, sqlTrans, strConn);
            var strUpdate = String.Format("UPDATE _X937_28_AddendumC  SET ReturnReason = '{0}' where IsInternal = 1 AND ({1})", strReturnReason.Replace("'", "''"), GetUpdateSetForIDs(ItemIDs, "ItemID"));
            DBHelper.TraceSQL(strConn, "UpdateLastAddendumC", strUpdate);

            var rc = new RetryDBCommand()
            {
                NumberOfRetries = 10,
                WaitBetweenRetriesMs = 100,
                Log = new DBLogger(strConn, "Update Addendum C")
            };
            rc.ExcuteCommandWithRetry(strUpdate, ctx); 
            ctx.Dispose();
        }

        /// <summary>
        /// Updates every item in the file, reached through its bundles and cash letters, always on
        /// a new context built from the connection string. rt is validated first, so a non-null rt
        /// is either empty or 9 numeric characters. A null rt leaves ManualReturnRoutingNum
        /// unchanged, while an empty one writes ''.
        /// </summary>
        public static void UpdateItemsInFile(String strConn, Int32 nFileID, EItemStatus eItemStatus, char cMarkedForReturnReason, String rt, bool bDuplicatesOnly)
        {
            ValidateRoutingNumber(rt);

            X9SQLDataContext ctx = GetContext(null, null, strConn);

            // The reason character becomes a one-character string, and a single quote is doubled
            // so the literal stays intact.
            String strReason = cMarkedForReturnReason.ToString().Replace("'", "''");
            String strSet;
            if (rt == null)
                strSet = String.Format("SET ItemStatus = {0}, MarkedForReturnReason = '{1}'", (int)eItemStatus, strReason);
            else
                strSet = String.Format("SET ItemStatus = {0}, MarkedForReturnReason = '{1}', ManualReturnRoutingNum = '{2}'", (int)eItemStatus, strReason, rt);

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("UPDATE _X937_25_Item {0} ", strSet);
            sb.Append("FROM _X937_25_Item AS I ");
            sb.Append("INNER JOIN _X937_20_Bundle AS B ON B.BundleID = I.BundleID ");  
            sb.Append("INNER JOIN _X937_10_CashLetter AS C ON C.CLID = B.CLID ");
            sb.AppendFormat("WHERE C.FileID = {0} ", nFileID);
            // Limits the update to items flagged as MICR or image duplicates.
            if (bDuplicatesOnly)
                sb.AppendFormat("AND (IsMicrDuplicate = 1 OR IsImageDuplicate = 1)");

            DBHelper.TraceSQL(strConn, "UpdateItemsInFile", sb.ToString());
            
            var rc = new RetryDBCommand()
            {
                NumberOfRetries = 10,
                WaitBetweenRetriesMs = 100,
                Log = new DBLogger(strConn, "Update Items In File")
            };
            rc.ExcuteCommandWithRetry(sb.ToString(), ctx); 
            
            
            ctx.Dispose();
        }

        /// <summary>
        /// An id of -1 marks an unset id and is rejected. Each non-null duplicate flag is written
        /// by its own retried raw UPDATE, with true as 1 and false as 0. Status, reason, return
        /// error and manual routing number are applied together through the loaded entity and one
        /// SubmitChanges, and only when at least one of them is set.
        /// </summary>
        public static void UpdateItem(SqlConnection sqlConn, SqlTransaction sqlTrans, String strConn, Int32 nItemID, EItemStatus? eItemStatus, char? cMarkedForReturnReason, bool? bIsMicrDuplicate, bool? bIsImageDuplicate, String strManualReturnRoutingNum, EReturnableResult? nReturnError)
        {
            try
            {
                if (nItemID == -1)
                    throw new Exception("Item id is not set");
                ValidateRoutingNumber(strManualReturnRoutingNum);

                X9SQLDataContext ctx = GetContext(sqlConn, sqlTrans, strConn);

                var rc = new RetryDBCommand()
                {
                    NumberOfRetries = 10,
                    WaitBetweenRetriesMs = 100,
                    Log = new DBLogger(strConn, "Update Item")
                };

                var sql = "UPDATE _X937_25_Item SET IsMicrDuplicate = {0} WHERE ItemID = {1}";

                if (bIsMicrDuplicate != null)
                {
                    var scommand = String.Format(sql, Convert.ToInt32(bIsMicrDuplicate == true), nItemID);
                    rc.ExcuteCommandWithRetry(scommand, ctx); 
                }

                if(bIsImageDuplicate != null)
                {
                    sql = "UPDATE _X937_25_Item SET IsImageDuplicate = {0} WHERE ItemID = {1}";

                    var scommand = String.Format(sql, Convert.ToInt32(bIsImageDuplicate == true), nItemID);
                    rc.ExcuteCommandWithRetry(scommand, ctx); 
                }

                if ((eItemStatus != null) || (cMarkedForReturnReason != null) || (nReturnError != null) || (strManualReturnRoutingNum != null))
                {
                    // Single throws when no item has this id, and the catch turns that into an
                    // Item does not exist error.
                    _X937_25_Item itmToUpdate = ctx._X937_25_Items.Single(i => i.ItemID == nItemID);
                    if (eItemStatus != null)
                        itmToUpdate.ItemStatus = (byte)eItemStatus.Value;
                    if (cMarkedForReturnReason != null)
                        itmToUpdate.MarkedForReturnReason = cMarkedForReturnReason.Value.ToString();
                    if (nReturnError != null)
                        itmToUpdate.ReturnError = (byte)nReturnError.Value;
                    if (strManualReturnRoutingNum != null)
                        itmToUpdate.ManualReturnRoutingNum = strManualReturnRoutingNum;
                    ctx.SubmitChanges();
                }

                ctx.Dispose();
            }
            catch (Exception x)
            {
                // Matched by its message text, the no-match exception from Single is rethrown as a
                // plain Item does not exist error without being logged; any other error is logged
                // and rethrown.
                if (x.Message == "Sequence contains no elements")
                    throw new Exception("Item does not exist");

                axLogging.LogErrorMessage(x);
                throw;
            }
        }

        /// <summary>
        /// Follows the same pattern as UpdateItem for a return item: -1 is rejected, and when any
        /// argument is non-null the row is loaded and its non-null status and vendor identifier are
        /// saved.
        /// </summary>
        public static void UpdateReturnItem(SqlConnection sqlConn, SqlTransaction sqlTrans, String strConn, Int32 nReturnItemID, EItemStatus? eItemStatus, String strVendorIdentifier, EReturnableResult? nReturnError)
        {
            try
            {
                if (nReturnItemID == -1)
                    throw new Exception("Return item id is not set");

                X9SQLDataContext ctx = GetContext(sqlConn, sqlTrans, strConn);

                var rc = new RetryDBCommand()
                {
                    NumberOfRetries = 10,
                    WaitBetweenRetriesMs = 100,
                    Log = new DBLogger(strConn, "Update Return Item")
                };

                if ((eItemStatus != null) || (strVendorIdentifier != null) || (nReturnError != null))
                {
                    _X937_31_ReturnItem itmToUpdate = ctx._X937_31_ReturnItems.Single(i => i.ReturnItemID == nReturnItemID);
                    if (eItemStatus != null)
                        itmToUpdate.ItemStatus = (byte)eItemStatus.Value;
                    if (strVendorIdentifier != null)
                        itmToUpdate.VendorIdentifier = strVendorIdentifier;
                    ctx.SubmitChanges();
                }

                ctx.Dispose();
            }
            catch (Exception x)
            {
                if (x.Message == "Sequence contains no elements")
                    throw new Exception("Item does not exist");

                axLogging.LogErrorMessage(x);
                throw;
            }
        }

        /// <summary>
        /// Sets the X937 cash letter identifier on one cash letter row. An id of -1 or a null
        /// identifier is rejected before the database is touched.
        /// </summary>
        public static void UpdateCashLetter(SqlConnection sqlConn, SqlTransaction sqlTrans, String strConn, Int32 nCLID, String strCashLetterID)
        {
            try
            {
                if (nCLID == -1)
                    throw new Exception("Cash letter id is not set");
                if (strCashLetterID == null)
                    throw new Exception("X937 Cash letter id is not set");

                X9SQLDataContext ctx = GetContext(sqlConn, sqlTrans, strConn);
                _X937_10_CashLetter clToUpdate = ctx._X937_10_CashLetters.Single(i => i.CLID == nCLID);
                clToUpdate.CashLetterID = strCashLetterID;
                ctx.SubmitChanges();

                ctx.Dispose();
            }
            catch (Exception x)
            {
                if (x.Message == "Sequence contains no elements")
                    throw new Exception("Cash Letter does not exist");

                axLogging.LogErrorMessage(x);
                throw;
            }
        }

        /// <summary>
        /// Works like UpdateCashLetter, but sets a bundle's X937 bundle identifier.
        /// </summary>
        public static void UpdateBundleID(SqlConnection sqlConn, SqlTransaction sqlTrans, String strConn, Int32 nBundleID, String strBundleID)
        {
            try
            {
                if (nBundleID == -1)
                    throw new Exception("Bundle id is not set");
                if (strBundleID == null)
                    throw new Exception("X937 Bundle id is not set");

                X9SQLDataContext ctx = GetContext(sqlConn, sqlTrans, strConn);
                _X937_20_Bundle bundleToUpdate = ctx._X937_20_Bundles.Single(i => i.BundleID == nBundleID);
                bundleToUpdate.X937BundleID = strBundleID;
                ctx.SubmitChanges();

                ctx.Dispose();
            }
            catch (Exception x)
            {
                if (x.Message == "Sequence contains no elements")
                    throw new Exception("Bundle does not exist");

                axLogging.LogErrorMessage(x);
                throw;
            }
        }
        /// <summary>
        /// A supplied connection takes precedence over the string and must come with its
        /// transaction, which is attached so the context's commands join it. Otherwise a new
        /// context is built from the string, and missing both is an error. Every returned context
        /// has a 120-second command timeout.
        /// </summary>
        public static X9SQLDataContext GetContext(SqlConnection sqlConn, SqlTransaction sqlTrans, String strConn)
        {
            if ((sqlConn == null) && String.IsNullOrEmpty(strConn))
                throw new Exception("No SqlConnection and no connection string");
            X9SQLDataContext ctx;
            if (sqlConn == null)
            {
                ctx = new X9SQLDataContext(strConn);
            }
            else
            {
                if (sqlTrans == null)
                    throw new Exception("No SqlTransaction");

                ctx = new X9SQLDataContext(sqlConn);
                ctx.Transaction = sqlTrans;
            }
            ctx.CommandTimeout = 120;
            return ctx;
        }
    }
}
