/*
 * Static maintenance routines for the database: deleting or flagging files, rebuilding indexes,
 * purging old or incomplete files and old log rows, clearing aged files from a disk folder, and
 * recalculating cached item summaries. A process-wide DeletingFile flag ties them together.
 * DeleteFile raises it for its whole run, and ReIndex, PurgeIncompleteFiles and both
 * RecalcItemSummary overloads return early while it is set. Each routine writes to its own
 * DBLogger with a Benchmark duration. Most routines log failures and swallow them; DeleteFile
 * rethrows, so Purge and PurgeIncompleteFiles stop at the first failed delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MelsaRia.Tools;
using MelsaRia.Tools.Sql;
using MelsaRia.X9SQL.Query;
using MelsaRia.X9SQL.Utils;
using System.Data.Linq.Mapping;
namespace MelsaRia.X9SQL.Maintain

{
    public class X9Maintain
    {

        /// <summary>
        /// Bundles a data context and a file ID into one object, because the retry delegates
        /// receive a single object argument.
        /// </summary>
        internal class CallbackOptions
        {
            public X9SQLDataContext dc { get; set; }
            public int FileID { get; set; }
        }

        /// <summary>
        /// Static, so it is shared by every caller in the process. It is true only while DeleteFile
        /// runs and is reset in that method's finally block.
        /// </summary>
        static bool DeletingFile = false;

        /// <summary>
        /// The argument must be a CallbackOptions, or the cast throws InvalidCastException. The
        /// DataContext timeout is in seconds, so 3600 allows one hour.
        /// </summary>
        public static int  DeleteFileCallback(object o)
        {


            CallbackOptions b = (CallbackOptions)o;
            b.dc.CommandTimeout = 3600;
            return b.dc._DeleteFile(b.FileID);


        }


        /// <summary>
        /// Passed to RetryDBCommand by ReIndex, so each retry runs the index rebuild again on the
        /// same context with a one-hour command timeout.
        /// </summary>
        public static int ReIndexCallback(object o)
        {

            CallbackOptions b = (CallbackOptions)o;
            b.dc.CommandTimeout = 3600;
            return b.dc._ReIndex();


        }


        /// <summary>
        /// The subject is "Delete File" when no name is known, otherwise "Delete " plus the name.
        /// DeleteFile calls this twice: once before the name lookup, so lookup errors still carry a
        /// subject, and again after it.
        /// </summary>
        static void SetupLog( ref DBLogger log, int _FileID, string  _FileName)
        {




            FileHelper.SetupLog(ref log, _FileID);

            if (string.IsNullOrEmpty(_FileName))
            {

                log.Subject = "Delete File";
            }
            else
            {
                log.Subject = string.Format("Delete {0}", _FileName);
            }

        }

        /// <summary>
        /// Deletes immediately unless background deletion is enabled and force is false; in that
        /// case the file is only flagged for deletion. A delete blocked by a linked record is
        /// rethrown as "File linked", and other errors are rethrown unchanged.
        /// </summary>
        public static void DeleteFile(string _DBConnection, int _FileID, bool force = true)
        {

            DBLogger log = new DBLogger(_DBConnection, "Delete File");
            log.AuditType = EAuditType.Purge;
            try
            {
                // Set before any database work so the maintenance routines that check the flag
                // skip their work during the delete.
                DeletingFile = true;
                ConnectionInfo ci = new ConnectionInfo( _DBConnection);
                SetupLog(ref log, _FileID, null);



                    string strFileName;
                    string strFileType;
                    FileHelper.GetFileInfo(_FileID, _DBConnection, ref log, out strFileName, out strFileType);
                    SetupLog(ref log, _FileID, strFileName);



                    Benchmark bm = new Benchmark();


                SqlOptions ops = new SqlOptions(ci);
                ops.CommandTimeout = 5000;
                ops.LogOn = false;
                // A single attempt, so a failed delete is not retried here and goes straight to
                // the catch block.
                ops.NumberOfTries = 1;
                if (X9Settings.BackgroundDelete && (!force))
                {
                    
                    MelsaRia.X9SQL.Database.DbFile.FlagForDeletion(ops, _FileID);
                    log.Benchmark = bm.Duration;
                    log.LogInformationMessage("Starting to delete file.");

                }
                else
                {
                    MelsaRia.X9SQL.Database.DbFile.DeleteFile(ops, _FileID);
                    log.Benchmark = bm.Duration;
                  // When background deletion is enabled but force was true, the wording marks
                  // completion rather than a plain success.
                  if (X9Settings.BackgroundDelete)
                    {
                        log.LogInformationMessage("Completed deleting file.");
                    }
                  else
                  {
                        log.LogInformationMessage("Successfully deleted file.");
                  }
                }

            }
            catch (Exception ex)
            {

                // The text matches SQL Server's message when a DELETE violates a reference
                // constraint. The raw message goes into TechyInfo, and the original exception
                // becomes the inner exception of the new one.
                if (ex.Message.Contains("DELETE statement conflicted"))
                {
                    log.TechyInfo = ex.Message;
                    log.LogErrorMessage("File cannot be deleted because it is linked to another file.");
                   // bubble the parent exception
                    throw new Exception("File linked",ex);
                }
                else
                {
                    log.LogErrorMessage(ex.Message);
                   // A bare throw keeps the original stack trace for the caller.
                   throw;
                    
            
                }

            }
            finally
            {
                // Runs on success and on failure, so one failed delete cannot leave the other
                // routines permanently skipping.
                DeletingFile = false;
            }



        }


        /// <summary>
        /// Skips silently while a file is being deleted. Otherwise it runs the rebuild through
        /// RetryDBCommand, and failures after the retries are logged rather than thrown.
        /// </summary>
        public static void ReIndex(string _DBConnection)
        {

            DBLogger log = new DBLogger(_DBConnection, "Rebuild Indexes");

            Benchmark bm = new Benchmark();

            
            X9SQLDataContext dc = null;
            try
            {

                // Returning inside the try still runs the finally block; dc is still null at this
                // point, so nothing is disposed.
                if (DeletingFile)
                {
                    return;
                }
                log.LogInformationMessage("Starting to rebuild indexes");

                 dc = new X9SQLDataContext(_DBConnection);

                RetryDBCommand com = new RetryDBCommand();

                com.NumberOfRetries = 3;
                // 1000 * 60 * 60 = 3,600,000 ms, so each retry waits one hour, for up to three
                // attempts.
                com.WaitBetweenRetriesMs = 1000 * 60 * 60;
                com.Log = log;

                

                CallbackOptions o = new CallbackOptions();
                o.dc = dc;


                RetryDBCommand.SQLCommandDelegate reIndexCallback = new
                       RetryDBCommand.SQLCommandDelegate(ReIndexCallback);

                com.ExcuteCommandWithRetry(reIndexCallback, o);
             

                dc.Dispose();
             
                log.Benchmark = bm.Duration;
                log.LogInformationMessage("Indexes Rebuilt");

            }
            catch (Exception ex)
            {
               
                log.Benchmark = bm.Duration;
                log.LogErrorMessage(ex);
                


            }
            finally
            {
                if (dc != null)
                {
                    dc.Dispose();
                }
            }


        }




        /// <summary>
        /// Deletes files left incomplete longer than MinutesToKeepIncompleteFiles. Entries with no
        /// last-updated time are never deleted. Errors are logged unless the database reports it is
        /// busy.
        /// </summary>
        public static void PurgeIncompleteFiles(string _DBConnection, PurgeOptions o)
        {

            DBLogger log = new DBLogger(_DBConnection, "Purge Imcomplete Files");
            Benchmark bm = new Benchmark();
            try
            {
                if (DeletingFile)
                {
                    return;
                }
                ItemSummaryPreCalcQuery query = new ItemSummaryPreCalcQuery();
                query.DBConnection = _DBConnection;

                List<ItemSummary> lst = query.GetItemSummaryByIncompleteFile();

                foreach (ItemSummary sum in lst)
                {
                    TimeSpan ts;
                    if (sum.LastUpdatedDateTime.HasValue)
                    {
                        ts = System.DateTime.Now - sum.LastUpdatedDateTime.Value;
                        // Example: with a 60-minute limit, a file last updated 90 minutes ago is
                        // deleted and one updated 45 minutes ago is kept.
                        if (ts.TotalMinutes > o.MinutesToKeepIncompleteFiles)
                        {
                           
                            log.Subject = sum.FileName;
                            log.LogInformationMessage("Deleting incomplete file.");
                           
                            // Uses the default force = true, so the file is deleted at once even
                            // when background deletion is enabled. A rethrown failure ends the
                            // loop for the remaining files.
                            DeleteFile(_DBConnection, sum.FileID.Value);
                             
                        }

                    }


                }

            }
            catch (Exception ex)
            {
                if (!DBHelper.DatabaseIsBusy(ex))
                {
                    log.Benchmark = bm.Duration;
                    log.LogErrorMessage(ex);
                }
              


            }

        }




        /// <summary>
        /// Removes _DBLog rows dated at or before the current local time minus
        /// DaysToKeepLogsInDatabase. For example, 30 keeps the last 30 days of log rows.
        /// </summary>
        public static void PurgeLog(string _DBConnection, PurgeOptions o)
        {

            DBLogger log = new DBLogger(_DBConnection, "Purge Log");

            Benchmark bm = new Benchmark();

            try
            {
                

                DateTime purgeDate = System.DateTime.Now.AddDays(-1 * o.DaysToKeepLogsInDatabase);

                // The invariant-culture yyyy-MM-ddTHH:mm:ss form keeps the literal independent of
                // the thread's culture, so the cutoff text SQL Server receives does not vary with
                // regional settings.
                string SQL = string.Format("DELETE FROM _DBLog WHERE LogDateTime <= '{0}'", purgeDate.ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));

                X9SQLDataContext dc = new X9SQLDataContext(_DBConnection);

                RetryDBCommand com = new RetryDBCommand();
                com.Log = log;
                com.NumberOfRetries = 3;
                com.WaitBetweenRetriesMs = 1000;
                // Up to three attempts, one second apart. Busy-database errors that escape are not
                // logged.
                com.ExcuteCommandWithRetry(SQL, dc);

            }
            catch (Exception ex)
            {
                
                if (!DBHelper.DatabaseIsBusy(ex))
                {
                    log.Benchmark = bm.Duration;
                    log.LogErrorMessage(ex);
                }
               


            }


        }
        /// <summary>
        /// Deletes files in the folder itself, not in subfolders, whose last access lies at least
        /// CalendarDaysToKeepFilesOnDisk whole days back. Files ending in .sql are always kept. A
        /// missing folder returns 0, and errors from File.Delete propagate to the caller.
        /// </summary>
        public static int DeleteFilesInFolder(string strFolder, PurgeOptions oPurge)
        {
           

            int nCount = 0;
            if (!Directory.Exists(strFolder))
            {
                return 0;
            }

            foreach (string fl in Directory.GetFiles(strFolder))
            {
                FileInfo flinfo = new FileInfo(fl);
                // TimeSpan.Days truncates, so with a limit of 7, a file accessed 7 days 5 hours
                // ago counts as 7 and is deleted, while one accessed 6 days 23 hours ago counts as
                // 6 and is kept.
                int nDaysOld = (System.DateTime.Now - flinfo.LastAccessTime).Days;
                if (!(fl.EndsWith(".sql")) && nDaysOld >= oPurge.CalendarDaysToKeepFilesOnDisk)
                {
                    File.Delete(fl);
                    nCount++;
                }

            }


            return nCount;



        }


        /// <summary>
        /// Deletes database files older than a cutoff date, then purges old log rows. Any failure
        /// is logged, not thrown, and a DeleteFile failure stops the remaining deletions.
        /// </summary>
        public static void Purge(string _DBConnection, PurgeOptions o)
        {

            DBLogger log = new DBLogger(_DBConnection, "Purge");

            Benchmark bm = new Benchmark();

            X9SQLDataContext dc = null;

            try
            {
                int nCountOfFilesDeleted = 0;

                Query.X9Query cl = new Query.X9Query(_DBConnection);
                List<DateTime> lst =cl.GetFileRecordedDates();
                // Files are purged only when there are more recorded dates than
                // DaysToKeepFilesInDatabase; otherwise only the log purge runs.
                if (lst.Count > o.DaysToKeepFilesInDatabase)
                {
                    // The cutoff is entry N-1, where N is DaysToKeepFilesInDatabase; with 5 dates
                    // and N = 3 it is lst[2]. N = 0 gives index -1, which throws and is caught
                    // below.
                    DateTime earliestDateToKeep = lst[o.DaysToKeepFilesInDatabase - 1];  
                            

                    log.LogInformationMessage(String.Format("Purging files received before {0}...",earliestDateToKeep));

                    SqlOptions so = new SqlOptions();
                    
                    so.Log = log;

                     List<MelsaRia.X9SQL.Database.DbFileInfo>  recs = MelsaRia.X9SQL.Database.DbFile.GetFiles(so, null, earliestDateToKeep, null);

               
                    foreach (MelsaRia.X9SQL.Database.DbFileInfo r in recs)
                    {

                        // Records without a positive FileID are skipped and not counted.
                        if (r.FileID != null && r.FileID > 0)
                        {
                        DeleteFile(_DBConnection, r.FileID.Value);
                        nCountOfFilesDeleted++;
                        }
                    }


                }

                // Runs on every call that reaches this point, whether or not any files were
                // purged.
                PurgeLog(_DBConnection, o);
                log.Benchmark = bm.Duration;
                log.LogInformationMessage(String.Format("Purge completed. Files:{0}", nCountOfFilesDeleted));

            }
            catch (Exception ex)
            {
                log.Benchmark = bm.Duration;
                log.LogErrorMessage(ex);


            }
            finally
            {
                if (dc != null)
                {
                    dc.Dispose();
                }
            }


        }



        /// <summary>
        /// Recalculates summaries for each grouping in turn: file, cash letter, bundle, then
        /// vendor. The whole run is skipped while a file is being deleted.
        /// </summary>
        public static void RecalcItemSummary(string _DBConnection)
        {


            if (DeletingFile)
            {
                return;
            }


            DBLogger log = new DBLogger(_DBConnection, "Recalc Item Summary");

            Benchmark bm = new Benchmark();


             int n1 = RecalcItemSummary(_DBConnection, EGroupBy.ByFile);
           
            
             int n2 = RecalcItemSummary(_DBConnection, EGroupBy.ByCashLetter);
              
             int n3 = RecalcItemSummary(_DBConnection, EGroupBy.ByBundle);
              
             int n4 = RecalcItemSummary(_DBConnection, EGroupBy.ByVendor);
              
            
          
            if ((n1 + n2 + n3 +n4) > 0)

            {

                
                log.Benchmark = bm.Duration;
            }

        }
        
      
        /// <summary>
        /// Rebuilds the cached _ItemSummary rows for every group that the pre-calculation query
        /// marks as needing it, and returns how many rows were written. Each group is handled in
        /// its own try block, so one failing group does not stop the others.
        /// </summary>
        public static int RecalcItemSummary(string _DBConnection, EGroupBy eGroupBy)
        {


            DBLogger log = new DBLogger(_DBConnection, String.Format("Recalc Item Summary {0}", eGroupBy));

            Benchmark bm = new Benchmark();
            int nCountProcessed = 0;
            try
            {
            
                if (DeletingFile)
                {
                    return 0;
                }
                
               ItemSummaryPreCalcQuery qu = new ItemSummaryPreCalcQuery();
               qu.DBConnection = _DBConnection;

         
               
               
               List<ItemSummary> lst = qu.GetItemSummaryForNeedRecalc(eGroupBy);

           
                

               int nCountError = 0;
                foreach(ItemSummary sumPreCalc in lst) {

                  
                    try
                    {
                        // Only vendor grouping uses the alternate ID; the other groupings match on
                        // GroupID and GroupBy alone.
                        int nGroupID = 0;
                        string sGroupAltID = ""; 
                        
                        switch (eGroupBy)
                        {

                                
                            case EGroupBy.ByFile:
                            // A null ID here throws InvalidOperationException, which the per-group
                            // catch logs and counts as an error.
                            nGroupID = sumPreCalc.FileID.Value;
                                break;
                            case EGroupBy.ByBundle:
                                nGroupID = sumPreCalc.BundleID.Value;
                                break;
                            case EGroupBy.ByCashLetter:
                                nGroupID = sumPreCalc.CLID.Value ;
                                break;
                            case EGroupBy.ByVendor:
                                nGroupID = sumPreCalc.FileID.Value;
                                sGroupAltID = sumPreCalc.VendorIdentifier;
                                break;
                            
                            default:
                              throw new System.Exception("GroupBy not set");
                           
                                
                        }

                        using (X9SQLDataContext dc = new X9SQLDataContext(_DBConnection))
                        {
                            IQueryable<_ItemSummary> summary;
                            if(eGroupBy != EGroupBy.ByVendor)
                            {

                                // Vendor rows share the file's GroupID, so only the vendor query
                                // below also matches on GroupAltID.
                                summary = from s in dc._ItemSummaries where s.GroupID == nGroupID && s.GroupBy==(int)sumPreCalc.GroupBy.Value select s;

                            }
                            else
                            {
                                summary = from s in dc._ItemSummaries where  s.GroupAltID == sGroupAltID &&  s.GroupID == nGroupID && s.GroupBy == (int)sumPreCalc.GroupBy.Value select s;
                            }
                            // When no stored row exists, both flags keep their defaults: the group
                            // is recalculated and a new row is inserted.
                            bool bPerformActualRecalc = true;
                            bool bInsert = true;
                            _ItemSummary item = new _ItemSummary();


                            try
                            {
                                // Only the first matching row is examined, because the loop breaks
                                // after it.
                                foreach (_ItemSummary sum in summary)
                                {
                                    TimeSpan ts = System.DateTime.Now - sum.CalcDttm;

                                    // Status 1 always recalculates. Status 2, the in-progress
                                    // marker written below, recalculates only when it is more than
                                    // 3 minutes old: 5 minutes ago proceeds, 2 minutes ago skips.
                                    // Any other status skips.
                                    bPerformActualRecalc = (sum.CalcStatus == 1) || (sum.CalcStatus == 2 && ts.TotalMinutes > 3);
                                    item = sum;
                                    bInsert = false;
                                    break;
                                }

                            }
                            catch (Exception ex)
                            {
                                // An exception whose message mentions null is ignored and the
                                // defaults stand; any other exception is rethrown to the per-group
                                // catch.
                                if (!ex.Message.ToLower().Contains("null"))
                                {
                                    throw;
                                }
                            }
                            if (!bPerformActualRecalc)
                            {
                                // Leaving through continue still disposes dc via the using block.
                                continue;
                            }

                            //Wipe out vendor information. It will be recalculated
                            if (eGroupBy == EGroupBy.ByFile || eGroupBy == EGroupBy.ByVendor)
                            {

                                using (X9SQLDataContext dc2 = new X9SQLDataContext(_DBConnection))
                                {
                                    // ExecuteCommand passes {0} as a SQL parameter rather than
                                    // splicing the text. A separate context commits the delete at
                                    // once, independent of dc's pending changes.
                                    dc2.ExecuteCommand("DELETE FROM _ItemSummary where FileID = {0} and GroupBy=4", nGroupID);
                                }
                            }

                            if (eGroupBy == EGroupBy.ByVendor)
                            {
                                // Vendor rows for this file were just removed, so a fresh row is
                                // always inserted.
                                bInsert = true;
                            }
                             ItemSummaryQuery q = new ItemSummaryQuery();
                            q.DBConnection = _DBConnection;

                            foreach (ItemSummary sum in q.GetItemSummary(eGroupBy, nGroupID))
                            {

                                try
                                {
                                    _ItemSummary item2;

                                    // When a stored row exists, every result from GetItemSummary
                                    // updates that same entity.
                                    if (bInsert)
                                    {
                                        item2 = new _ItemSummary();
                                    }
                                    else
                                    {
                                        item2 = item;

                                    }

                                    item2.CalcDttm = System.DateTime.Now;
                                    item2.CalcStatus = 2;

                                    item2.FileID = sumPreCalc.FileID.Value;
                                    item2.GroupBy = (short)sumPreCalc.GroupBy.Value;
                                    item2.GroupID = nGroupID;
                                    item2.GroupAltID = sum.VendorIdentifier;


                                    if (bInsert)
                                    {
                                        dc._ItemSummaries.InsertOnSubmit(item2);
                                    }

                                    // The first submit stores status 2 and the timestamp before
                                    // the totals are written. A concurrent run then skips this
                                    // group for 3 minutes. If the second submit never happens, the
                                    // row stays at 2 and becomes eligible again after that time.
                                    dc.SubmitChanges();
                                    // Status 0 is saved together with the totals by the second
                                    // SubmitChanges.
                                    item2.CalcStatus = 0;


                                    item2.NumItems = sum.NumItems.Value;
                                    item2.NumBundles = sum.NumBundles.Value;
                                    item2.NumCashLetters = sum.NumCashLetters.Value;
                                    item2.NumFiles = sum.NumFiles.Value;
                                    item2.NumItemsMarkedForReturn = sum.NumItemsMarkedForReturn.Value;
                                    item2.NumItemsReturned = sum.NumItemsReturned.Value;
                                    item2.NumDuplicateitemsDetected = sum.NumDuplicateItemsDetected.Value;
                                    item2.NumDuplicateItemsMarkedForReturn = sum.NumDuplicateItemsMarkedForReturn.Value;
                                    item2.NumDuplicateItemsReturned = sum.NumDuplicateItemsReturned.Value;
                                    item2.TotalItemAmount = sum.TotalItemAmount.Value;
                                    item2.TotalReturnedItemAmount = sum.TotalReturnedItemAmount.Value;
                                    item2.TotalMarkedForReturnItemAmount = (decimal)sum.TotalMarkedForReturnItemAmount.Value;
                                    item2.TotalDuplicateItemAmount = sum.TotalDuplicateItemAmount.Value;
                                    item2.NumItemsWaitingReview = sum.NumItemsWaitingReview.Value;
                                    if (sumPreCalc.GroupBy.Value == EGroupBy.ByVendor)
                                    {
                                        item2.GroupAltID = sum.VendorIdentifier;
                                    }
                                    item2.TotalWaitingReviewItemAmount = sum.TotalWaitingReviewItemAmount.Value;

                                    item2.NumItemsVendorComplete = sum.NumItemsVendorComplete.Value;
                                    item2.NumItemsVendorIncomplete = sum.NumItemsVendorIncomplete.Value;
                                    item2.NumItemsVendorMatchedWithSeqNum = sum.NumItemsVendorMatchedWithSeqNum.Value;
                                    item2.NumItemsVendorMatchedWithSeqNumBOFD = sum.NumItemsVendorMatchedWithSeqNumBOFD.Value;
                                    item2.NumItemsVendorMatchedWithFullMicr = sum.NumItemsVendorMatchedWithFullMicr.Value;
                                    item2.NumItemsVendorMatchedWithPartialMicr = sum.NumItemsVendorMatchedWithPartialMicr.Value;
                                    item2.NumItemsVendorMatchedWithImage = sum.NumItemsVendorMatchedWithImage.Value;
                                    item2.NumItemsVendorUnmatched = sum.NumItemsVendorUnMatched.Value;

                                    item2.TotalVendorCompleteItemAmount = sum.TotalVendorCompleteItemAmount.Value;
                                    item2.TotalVendorIncompleteItemAmount = sum.TotalVendorIncompleteItemAmount.Value;
                                    item2.TotalVendorMatchedWithSeqNumItemAmount = sum.TotalVendorMatchedWithSeqNumItemAmount.Value;
                                    item2.TotalVendorMatchedWithSeqNumBOFDItemAmount = sum.TotalVendorMatchedWithSeqNumBOFDItemAmount.Value;
                                    item2.TotalVendorMatchedWithFullMicrItemAmount = sum.TotalVendorMatchedWithFullMicrItemAmount.Value;
                                    item2.TotalVendorMatchedWithPartialMicrItemAmount = sum.TotalVendorMatchedWithPartialMicrItemAmount.Value;
                                    item2.TotalVendorMatchedWithImageItemAmount = sum.TotalVendorMatchedWithImageItemAmount.Value;
                                    item2.TotalVendorUnmatchedItemAmount = sum.TotalVendorUnMatchedItemAmount.Value;
                                    item2.IsReturnFile = false;
                                    if (sum.IsReturnFile != null)
                                    {
                                        item2.IsReturnFile = sum.IsReturnFile.Value;
                                    }
                                    else
                                    {
                                        // Without a stored flag, any file name containing "return"
                                        // in any letter case counts as a return file.
                                        item2.IsReturnFile = sum.FileName.ToLower().Contains("return");
                                    }


                                    dc.SubmitChanges();
                                    nCountProcessed++;
                                }
                                catch (Exception exx)
                                {
                                    // Errors whose message contains "changed" or "duplicate", and
                                    // busy-database errors, are neither logged nor counted.
                                    if (!exx.Message.Contains("changed") && !exx.Message.Contains("duplicate") && !DBHelper.DatabaseIsBusy(exx))
                                    {
                                        log.LogErrorMessage(exx);
                                        
                                           
                                   
                                        nCountError++;
                                    }
                                }

                            }

                        }


                    }
                    catch (Exception ex)

                    {
                        // Catches failures outside the row loop, such as a null group ID or a
                        // rethrown lookup error; busy-database errors are not counted.
                        if (!DBHelper.DatabaseIsBusy(ex))
                        {
                            log.LogErrorMessage(ex);
                            nCountError++;
                        }

                    }



                }

               
                log.Benchmark = bm.Duration;
                // A warning is written only when at least one group or row failed; successful runs
                // log nothing here.
                if (nCountError != 0)
                {
                    log.LogWarningMessage(String.Format("{0} failed to recalculate. {1} successfully recalculated.", nCountError,nCountProcessed));
                }
            }
            catch (Exception ex)
            {
                
                log.Benchmark = bm.Duration;
                log.LogErrorMessage(ex);
            }

            // Returns 0 when a file deletion is in progress, when nothing needed recalculation, or
            // when the outer try failed before any row was written.
            return nCountProcessed;

        }

    }
}
