/*
 * Builds return cash letters from items marked for return, and keeps item status in the database
 * in step with that process. The small wrappers at the top set status, return reason and manual
 * return routing number for items and return items through X9Update. GenerateReturnICLFileInDB
 * runs the whole process: it queries the marked items, checks each one with ItemIsReturnable,
 * turns them into an ordered record list with GetReturnRecords, saves that list as a new file with
 * SaveReturnRecords, and then marks the items returned. The list is built with the headers first
 * (Generate01, Generate10), then a Generate20/Generate70 pair around each bundle, then the
 * trailers (Generate90, Generate99). GetAsReturnItems produces each item's records by reading its
 * stored forward or return records from the item's source file. Record IDs and foreign keys are
 * reset to -1 before the list is saved.
 */
using MelsaRia.Tools.Sql;
using MelsaRia.X9SQL.Export;
using MelsaRia.X9SQL.ICL;
using MelsaRia.X9SQL.Import;
using MelsaRia.X9SQL.Query;
using MelsaRia.X9SQL.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;

namespace MelsaRia.X9SQL
{
    /// <summary>
    /// Holds static helpers only, with no fields. Each call works on the connection string, or the
    /// connection and transaction, that it is given.
    /// </summary>
    public static class X9Return
    {
        /// <summary>
        /// Passes every argument straight to X9Update.UpdateReturnItem. GenerateReturnICLFileInDB
        /// supplies a real connection and transaction, while the wrappers below pass null for both.
        /// </summary>
        public static void UpdateReturnItem(SqlConnection sqlConn, SqlTransaction sqlTrans, string strConn, int nReturnItemID, EItemStatus? eItemStatus, string strVendorIdentifier, EReturnableResult? nReturnError)
        {
            Update.X9Update.UpdateReturnItem(sqlConn, sqlTrans, strConn, nReturnItemID, eItemStatus, strVendorIdentifier, nReturnError);
        }
        /// <summary>
        /// Changes only the return item's status, to MarkedForReturned. The connection,
        /// transaction, vendor identifier and return error are all passed as null.
        /// </summary>
        public static void MarkReturnItemForReturn(string strConn, int nReturnItemID)
        {
            Update.X9Update.UpdateReturnItem(null, null, strConn, nReturnItemID, EItemStatus.MarkedForReturned, null, null);
        }
        /// <summary>
        /// Status and reason are both nullable and are passed on as given, except that the reason
        /// first goes through GlobalSettings.GetValidatedReturnCode.
        /// </summary>
        public static void UpdateItem(string strConn, int nItemID, EItemStatus? eItemStatus, char? eReturnReason, string strManualReturnRoutingNum)
        {
            Update.X9Update.UpdateItem(strConn, nItemID, eItemStatus, GlobalSettings.GetValidatedReturnCode(eReturnReason), null, null, strManualReturnRoutingNum, null);
        }
        /// <summary>
        /// Update the item status
        /// </summary>
        /// <param name="nItemID"></param>
        public static void UpdateItemStatus(string strConn, int nItemID, EItemStatus e)
        {
            // Only the status argument carries a value; every other value given to
            // X9Update.UpdateItem is null.
            Update.X9Update.UpdateItem(strConn, nItemID, e, null, null, null, null, null);
        }
        /// <summary>
        /// Update the return reason for the item
        /// </summary>
        /// <param name="nItemID"></param>
        public static void UpdateItemReturnReason(string strConn, int nItemID, char e)
        {
            // The reason is validated by GlobalSettings.GetValidatedReturnCode before the update,
            // just as in UpdateItem and MarkItemForReturn.
            Update.X9Update.UpdateItem(strConn, nItemID, null, GlobalSettings.GetValidatedReturnCode(e), null, null, null,null);
        }
        /// <summary>
        /// Update the return routing number
        /// </summary>
        /// <param name="nItemID"></param>
        /// <param name="rt"></param>
        public static void UpdateManualReturnRoutingNum(string strConn, int nItemID, string rt)
        {
            // Only the routing number argument carries a value; status and reason are passed as
            // null.
            Update.X9Update.UpdateItem(strConn, nItemID, null, null, null, null, rt,null);
        }
        /// <summary>
        /// Sets the status, the validated reason and the manual routing number in a single
        /// X9Update.UpdateItem call, unlike the single-field updaters above.
        /// </summary>
        public static void MarkItemForReturn(string strConn, int nItemID, char eReturnReason, string rt)
        {
            Update.X9Update.UpdateItem(strConn, nItemID, EItemStatus.MarkedForReturned, GlobalSettings.GetValidatedReturnCode(eReturnReason), null, null, rt,null);
        }
        /// <summary>
        /// Acts on every item of file nFileID through one X9Update.UpdateItemsInFile call, not item
        /// by item.
        /// </summary>
        public static void MarkAllItemsForReturn(string strConn, int nFileID, char eReturnReason)
        {
            // A single space is the blank reason that both unmark methods write, so it is rejected
            // here before any update is made.
            if (eReturnReason == ' ')
                throw new Exception("Return reason is not set");
            // .Value throws InvalidOperationException if GetValidatedReturnCode returns null for
            // this reason.
            Update.X9Update.UpdateItemsInFile(strConn, nFileID, EItemStatus.MarkedForReturned, GlobalSettings.GetValidatedReturnCode(eReturnReason).Value, null, true);
        }
        /// <summary>
        /// Reverses MarkAllItemsForReturn for a whole file: status goes back to Presented, the
        /// reason becomes the blank ' ' and the routing number becomes an empty string.
        /// </summary>
        public static void UnmarkAllItemsForReturn(string strConn, int nFileID)
        {
            Update.X9Update.UpdateItemsInFile(strConn, nFileID, EItemStatus.Presented, ' ', "", false);
        }
        public static void UnmarkItemForReturn(string strConn, int nItemID, bool bClearManualRoutingNum)
        {
            // The routing number stays null unless bClearManualRoutingNum is set, in which case an
            // empty string is passed instead.
            string routingNum = null;
            if (bClearManualRoutingNum)
                routingNum = "";
            // The reason is set to the same blank ' ' that UnmarkAllItemsForReturn writes and
            // MarkAllItemsForReturn rejects.
            Update.X9Update.UpdateItem(strConn, nItemID, EItemStatus.Presented, ' ', null, null, routingNum,null);
        }
        /// <summary>
        /// Builds a criteria list, runs one ItemDetailQuery over all matching rows, and returns the
        /// list unfiltered. An empty list is possible, and GenerateReturnICLFileInDB treats that as
        /// an error.
        /// </summary>
        internal static List<ItemDetail> GetItemsMarkedForReturn(string _DBConnection, SqlConnection sqlConn, SqlTransaction sqlTrans, string VendorIdentifier)
        {
            List<ItemDetailCriteria> criterias = new List<ItemDetailCriteria>();
            // Every query matches items whose ItemMarkedForReturn field is "1".
            ItemDetailCriteria c = new ItemDetailCriteria(EItemDetailField.ItemMarkedForReturn, "1", EFieldOrder.NoOrder);
            criterias.Add(c);
            // With a vendor identifier, the query is narrowed to that vendor's items that are not
            // processing. Without one, marked items of every vendor come back, whether or not they
            // are processing.
            if (!string.IsNullOrEmpty(VendorIdentifier))
            {
                criterias.Add(new ItemDetailCriteria(EItemDetailField.VendorIdentifier, VendorIdentifier, EFieldOrder.NoOrder));
                criterias.Add(new ItemDetailCriteria(EItemDetailField.IsProcessing, "0", EFieldOrder.NoOrder));
            }
            // EQueryRows.All requests every matching row. The same options object is both set on
            // the query and passed to GetItemDetail.
            QueryOptions options = new QueryOptions();
            options.QueryRows = EQueryRows.All;
            ItemDetailQuery q = new ItemDetailQuery();
            q.DBConnection = _DBConnection;
            q.QueryOptions = options;
            // Passes EItemType.All, whereas GetItemsInvalidForReturn passes EItemType.ForwardItem.
            List<ItemDetail> items = q.GetItemDetail(sqlConn, sqlTrans, options, criterias, EItemType.All);
            return items;
        }
        /// <summary>
        /// Finds items in status InvalidForReturn that are not processing, limited to
        /// EItemType.ForwardItem. GenerateReturnICLFileInDB calls it with null connection and
        /// transaction, before its first transaction begins.
        /// </summary>
        internal static List<ItemDetail> GetItemsInvalidForReturn(string _DBConnection, SqlConnection sqlConn, SqlTransaction sqlTrans)
        {
            List<ItemDetailCriteria> criterias = new List<ItemDetailCriteria>();
            // The status is matched by the enum's integer value written as a string.
            ItemDetailCriteria c = new ItemDetailCriteria(EItemDetailField.ItemStatus, ((int)EItemStatus.InvalidForReturn).ToString(), EFieldOrder.NoOrder);
            criterias.Add(c);
            criterias.Add(new ItemDetailCriteria(EItemDetailField.IsProcessing, "0", EFieldOrder.NoOrder));
            QueryOptions options = new QueryOptions();
            options.QueryRows = EQueryRows.All;
            ItemDetailQuery q = new ItemDetailQuery();
            q.DBConnection = _DBConnection;
            q.QueryOptions = options;
            List<ItemDetail> items = q.GetItemDetail(sqlConn, sqlTrans, options, criterias, EItemType.ForwardItem);
            return items;
        }

        /// <summary>
        /// After the last 35 record of each group, insert a copy of it dated with the
        /// file creation date and with the next record number; the original loses its return reason.
        /// </summary>
        /// <param name="_ExportOptions"></param>
        /// <param name="arRecords"></param>
        internal static void Insert35Records(ExportOptions _ExportOptions, ref ArrayList arRecords)
        {
            // bFound is true while the scan is inside a run of adjacent 35 records whose last
            // member has already been copied. Any other record type resets it.
            bool bFound = false;
            // Walking backwards reaches the last 35 of each run first. Inserting at i + 1 only
            // shifts records the scan has already passed, so the lower indices stay valid.
            // Example: [31, 35a, 35b, 50] becomes [31, 35a, 35b, copy of 35b, 50], and 35a is
            // skipped.
            for (int i = arRecords.Count - 1; i >= 0; i--)
            {
                BaseRecord r = (BaseRecord)arRecords[i];
                if (r.Type != X937RecordType.X937Record35) { bFound = false; continue; }
                if (bFound) continue;
                X937Record35 r35 = (X937Record35)r;
                // The copy is a new object filled field by field. r35 stays in the list and loses
                // its reason below, so the two must be separate records.
                X937Record35 newR35 = new X937Record35();
                newR35.EndorsingBankRoutingNumber.Data = r35.EndorsingBankRoutingNumber.Data;
                // The copy is dated with the export's creation date string rather than with r35's
                // endorsement date.
                newR35.EndorsingBankEndorsementDate.Data = _ExportOptions.CreateDateString;
                newR35.TruncationIndicator.Data = r35.TruncationIndicator.Data;
                newR35.EndorsingBankItemSequenceNumber.Data = r35.EndorsingBankItemSequenceNumber.Data;
                newR35.EndorsingBankConversionIndicator.Data = r35.EndorsingBankConversionIndicator.Data;
                newR35.EndorsingBankCorrectionIndicator.Data = r35.EndorsingBankCorrectionIndicator.Data;
                // The copy takes the reason here, before r35's own reason is cleared further down.
                newR35.ReturnReason.Data = r35.ReturnReason.Data;
                newR35.UserField.Data = r35.UserField.Data;
                newR35.Reserved.Data = r35.Reserved.Data;
                try
                {
                    // Gives the copy the next record number, so "2" becomes "3". If
                    // StringEx.ToInteger throws, the catch gives the copy the same number as r35.
                    int n = Tools.Extensions.StringEx.ToInteger(r35.ReturnAddendumDRecordNumber.Data);
                    n += 1;
                    newR35.ReturnAddendumDRecordNumber.Data = n.ToString();
                }
                catch
                {
                    newR35.ReturnAddendumDRecordNumber.Data = r35.ReturnAddendumDRecordNumber.Data;
                }
                // After this line, the reason of the run's last 35 exists only on the inserted
                // copy.
                r35.ReturnReason.Data = "";
                arRecords.Insert(i + 1, newR35);
                bFound = true;
            }
        }
        /// <summary>
        /// Creates the records of a return file, with a new bundle every 1000 items
        /// </summary>
        /// <param name="_Items"></param>
        /// <param name="_DBConnection"></param>
        /// <param name="_ExportOptions"></param>
        /// <param name="nInvalidItems"></param>
        /// <returns></returns>
        internal static ArrayList GetReturnRecords(List<ItemDetail> _Items, string _DBConnection, ExportOptions _ExportOptions, ref int nInvalidItems)
        {
            ArrayList arRecords = new ArrayList();
            // Set when any item has a positive ItemID. The 35 copies are inserted only in that
            // case, so a list made only of return items gets none.
            bool bCheckForBalancingItems = false;
            arRecords.Add(Generate01(_DBConnection, _ExportOptions));
            arRecords.Add(Generate10(_DBConnection, _ExportOptions));
            int nBundleCounter = 0;
            int nItemInBundleCount = 0;

            foreach (ItemDetail item in _Items)
            {
                if (item.ItemID != null && 0 < item.ItemID)
                    bCheckForBalancingItems = true;
                // A bundle opens before the first item and again whenever the current bundle
                // reaches 1000 items. A 70 is written only when a bundle that already holds items
                // is closed. Example: 2500 items give bundles 1, 2 and 3 holding 1000, 1000 and
                // 500 items.
                if (nItemInBundleCount == 0 || nItemInBundleCount >= 1000)
                {
                    if (nItemInBundleCount > 0)
                        arRecords.Add(Generate70(_DBConnection, _ExportOptions));
                    nBundleCounter++;
                    // Every bundle here takes the export options' destination routing number.
                    // GetReturnRecordsByRT instead uses each item's return routing number.
                    arRecords.Add(Generate20(_DBConnection, _ExportOptions, nBundleCounter,_ExportOptions.DestinationRoutingNum));
                    nItemInBundleCount = 0;
                }
                // One item can add several records, such as a 31 with its addenda and image
                // records, but the bundle count rises by one per item.
                arRecords.AddRange(GetAsReturnItems(item, _DBConnection, _ExportOptions, ref nInvalidItems));
                nItemInBundleCount++;
            }
            // Closes the last bundle, then adds the cash letter control record and the file
            // control record.
            arRecords.Add(Generate70(_DBConnection, _ExportOptions));
            arRecords.Add(Generate90(_DBConnection, _ExportOptions));
            arRecords.Add(Generate99(_DBConnection, _ExportOptions));
            // The copies are inserted after the trailers are added and before the two
            // recalculation calls. This way those calls receive the list with the copies already
            // in it.
            if (bCheckForBalancingItems)
                Insert35Records(_ExportOptions, ref arRecords);
            // Generate70, Generate90 and Generate99 set no counts or totals. These two calls run
            // on the finished list.
            X9File.RecalcControlRecords(arRecords);
            X9File.RecountAddendumRecords(arRecords);
            return arRecords;
        }

        /// <summary>
        /// Builds the same header, bundle and trailer layout as GetReturnRecords, but with one
        /// bundle per return routing number. It has no 1000-item split and inserts no 35 copies.
        /// </summary>
        internal static ArrayList GetReturnRecordsByRT(List<ItemDetail> _Items, string _DBConnection, ExportOptions _ExportOptions, ref int nInvalidItems)
        {
            ArrayList arRecords = new ArrayList();
            // Sorts the caller's own list in place, so items with equal routing numbers end up
            // next to each other. Example: items with routing numbers A, B, A sort to A, A, B,
            // giving bundle 1 for A and bundle 2 for B.
            _Items.Sort(ItemDetail.CompareReturnRoutingNum);
            arRecords.Add(Generate01(_DBConnection, _ExportOptions));
            arRecords.Add(Generate10(_DBConnection, _ExportOptions));

            string strPriorReturnRoutingNum = null;
            string strReturnRoutingNum = null;
            int nBundleCounter = 0;

            foreach (ItemDetail item in _Items)
            {
                strReturnRoutingNum = item.ReturnRoutingNum;
                // if the return routing numbers do not match, 
                // create a new bundle for the new routing number
                if (nBundleCounter == 0 || strPriorReturnRoutingNum != strReturnRoutingNum)
                {
                    // Nothing is open before the first item, so bundle 1 starts without a
                    // preceding 70.
                    if (nBundleCounter > 0)
                        arRecords.Add(Generate70(_DBConnection, _ExportOptions));
                    nBundleCounter++;
                    // Each bundle's destination is the shared return routing number of the items
                    // it holds.
                    arRecords.Add(Generate20(_DBConnection, _ExportOptions, nBundleCounter, strReturnRoutingNum));
                }

                arRecords.AddRange(GetAsReturnItems(item, _DBConnection, _ExportOptions, ref nInvalidItems));
                strPriorReturnRoutingNum = strReturnRoutingNum;
            }
            // Closes the final routing-number bundle, then adds the cash letter and file trailers.
            arRecords.Add(Generate70(_DBConnection, _ExportOptions));
            arRecords.Add(Generate90(_DBConnection, _ExportOptions));
            arRecords.Add(Generate99(_DBConnection, _ExportOptions));

            // Called after every record is in place, as in GetReturnRecords.
            X9File.RecalcControlRecords(arRecords);
            X9File.RecountAddendumRecords(arRecords);
            return arRecords;
        }

        /// <summary>
        /// Wraps the assembled record list in a new X9File and stores it through SaveX937File,
        /// using the connection and transaction given. The caller reads the outcome from the
        /// returned object's LastOperationResult, ErrorMessage, FileID and ItemCount.
        /// </summary>
        internal static X9File SaveReturnRecords(string _DBConnection, SqlConnection sqlConn, SqlTransaction sqlTrans, ArrayList _arRecords, string _CompletedFolder, string _FileName)
        {
            X9File x937 = new X9File(_DBConnection);
            x937.FinalFileRestingDirectory = _CompletedFolder;
            x937.FileName = _FileName;
            x937.WriteToEventLog = true;
            x937.Records = _arRecords;
            // By their names, these options allow a duplicate file and turn off sequence number
            // generation, 28 record insertion, and duplicate image and item checks for this save.
            LoadOptions options = new LoadOptions();
            options.AllowDuplicateFiles = true;
            options.AutoGenerateSeqNums = false;
            options.AutoInsert28Records = false;
            options.CheckForDuplicateImages = false;
            options.CheckForDuplicateItems = false;
            options.FinalFileRestingDirectory = _CompletedFolder;
            x937.SaveX937File(options, sqlConn, sqlTrans);
            return x937;
        }
        /// <summary>
        /// Check that the items marked for return can be returned, create the return records,
        /// save them to the DB as a new file and set the returned items' status.
        /// </summary>
        /// <param name="_DBConnection"></param>
        /// <param name="_ExportOptions"></param>
        /// <param name="log"></param>
        /// <param name="bChangeStatus"></param>
        /// <param name="itemIDs"></param>
        /// <returns></returns>
        internal static int GenerateReturnICLFileInDB(string _DBConnection, ExportOptions _ExportOptions, DBLogger log, bool bChangeStatus, out List<int> itemIDs)
        {
            // Stays -1 until the new file has been saved. The catch block deletes a file only when
            // this has been set.
            int nReturnFileID = -1;
            // Collects the IDs of returned forward items and returned return items together in one
            // list.
            itemIDs = new List<int>();
            X9File file = new X9File(_DBConnection);
            SqlTransaction sqlTrans = null;
            SqlConnection sqlConn = null;
            // Holds the source file IDs flagged at the start. The finally block clears the flag on
            // each, after success and failure alike.
            List<int> returningFileIDs = new List<int>();
            try
            {
                // Only runs that do not process vendors are blocked by leftover invalid items.
                // This check happens before any transaction is opened.
                if (!_ExportOptions.ProcessVendors)
                {
                    //Check to see for any invalid items prior to generating the return, since vendor files put invalid items into a return.
                    List<ItemDetail> invalidItems = GetItemsInvalidForReturn(_DBConnection,null,null);
                    if (invalidItems.Count > 0)
                    {
                        throw new Exception(string.Format("Cannot generate return ICL file.  {0} items are still invalid.  " +
                            "Please see the Generate Return ICL page in the Web site.", invalidItems.Count));
                    }
                }

                //----------------------------
                //start transaction
                //----------------------------
                DBHelper.BeginTransaction(out sqlConn, out sqlTrans, _DBConnection, "TransUpdateFileStatus");

                // Read inside the first transaction, with the vendor filter taken from the
                // options.
                List<ItemDetail> itemsToReturn = GetItemsMarkedForReturn(_DBConnection, sqlConn, sqlTrans, _ExportOptions.VendorIdentifier);

                if (itemsToReturn.Count == 0)
                {
                    throw new Exception("There are no items to return");
                }

                const int nItemsToReturnLimit = 9999;
                // Caps one run at 9999 items. Example: with 12000 marked items, RemoveRange(9999,
                // 2001) drops the last 2001 from this run, and they are not updated.
                if (itemsToReturn.Count > nItemsToReturnLimit)
                {
                    log.LogWarningMessage(string.Format("Only {0} items can be returned at one time for {1}.  " +
                        "Please generate return file again to return the remaining items.",nItemsToReturnLimit,
                        _ExportOptions.VendorIdentifier));
                    itemsToReturn.RemoveRange(nItemsToReturnLimit, itemsToReturn.Count - nItemsToReturnLimit);
                }

                //Collect file ids so we can mark those files as returned files
                foreach (ItemDetail id in itemsToReturn)
                {
                    // Only items with an ItemID contribute their FileID, each file once.
                    // FileID.Value throws if such an item has no FileID.
                    if (id.ItemID != null)
                    {
                        if (!returningFileIDs.Contains(id.FileID.Value))
                        {
                            returningFileIDs.Add(id.FileID.Value);
                        }
                    }
                }

                foreach (int fileID in returningFileIDs)
                {
                    // Sets the last argument to true for each source file inside the first
                    // transaction. The finally block calls the same method with false.
                    Update.X9Update.UpdateFile(sqlConn, sqlTrans, _DBConnection, fileID,
                        null, null, null, null,true);
                }

                // The locals are nulled after the commit. If anything fails before the second
                // transaction begins, the catch then receives null rather than this committed
                // pair.
                DBHelper.EndTransaction(sqlConn, sqlTrans, true);
                sqlConn = null;
                sqlTrans = null;

                int nInvalidItems = 0;

                // Each invalid item overwrites this value, so the error message names only the
                // last failing result.
                EReturnableResult returnError = EReturnableResult.IsReturnable;
                //set the status to invalid on invalid items
                foreach (ItemDetail item in itemsToReturn)
                {
                    // Every item is checked before the run stops, so when bChangeStatus is true,
                    // all invalid items are marked in the same pass.
                    EReturnableResult returnError2 = ItemIsReturnable(item);
                    if (returnError2 != EReturnableResult.IsReturnable)
                    {
                        returnError = returnError2;
                        nInvalidItems += 1;
                        if (bChangeStatus)
                        {
                            // Forward items and return items are updated by their own IDs. An item
                            // with both IDs positive receives both updates.
                            if (item.ItemID != null && 0 < item.ItemID)
                                Update.X9Update.UpdateItem(_DBConnection, item.ItemID.Value, EItemStatus.InvalidForReturn, null, null, null, null,returnError2);
                            if (item.ReturnItemID != null && 0 < item.ReturnItemID)
                            {
                                Update.X9Update.UpdateReturnItem(null, null, _DBConnection, item.ReturnItemID.Value, EItemStatus.InvalidForReturn, null, null);
                            }
                        }
                    }
                }
                ArrayList x937Records = null;
                // Records are built only when every item passed. Otherwise x937Records stays null,
                // and one of the two throws below fires before it is used.
                if (nInvalidItems == 0)
                {
                    x937Records = X9Return.GetReturnRecords(itemsToReturn, _DBConnection, _ExportOptions, ref nInvalidItems);
                    if (x937Records.Count == 0)
                    {
                        throw new Exception("There are no return records");
                    }
                }
                // Uses singular wording for one invalid item and plural wording for several.
                if (nInvalidItems == 1)
                    throw new Exception(string.Format("Unable to generate return file. {0} item is invalid.  Please review items with the status, " +
                        "InvalidForReturn in Generate Return ICL page on the Web site. {1}",
                        nInvalidItems, returnError));
                if (nInvalidItems > 0)
                    throw new Exception(string.Format("Unable to generate return file. {0} items are invalid.  Please review items with the status, " +
                        "InvalidForReturn in Generate Return ICL page on the Web site. {1}",
                         nInvalidItems, returnError));

                // Exactly one 31 record is expected per item. A mismatch stops the run before
                // anything is saved.
                int nItemsCount = X9File.CountRecords(x937Records, X937RecordType.X937Record31);
                if (nItemsCount != itemsToReturn.Count)
                {
                    throw new Exception(string.Format("The number of items do not match the number of converted return items. Items:{0} Converted Items:{1}",
                        itemsToReturn.Count, nItemsCount));
                }
                log.LogInformationMessage(string.Format("Retrieved {0} items to return. Adding return records to the database...",
                    itemsToReturn.Count));
                // now add the 31's into the database.
                file = X9Return.SaveReturnRecords(_DBConnection, sqlConn, sqlTrans, x937Records, _ExportOptions.CompletedFolder,
                    _ExportOptions.FileNameRoot);
                // A failure reported in LastOperationResult becomes an exception carrying
                // ErrorMessage, which sends control to the catch block.
                if (file.LastOperationResult != ResultCode.Success)
                {
                    throw new Exception(string.Format("{0} {1}", file.LastOperationResult, file.ErrorMessage));
                }
                // From this point, a later exception makes the catch block delete the saved file.
                nReturnFileID = file.FileID;
                // The message shows itemsToReturn.Count, which equals nItemsCount because of the
                // earlier check.
                if (file.ItemCount != nItemsCount)
                {
                    throw new Exception(string.Format("The number of items do not match the number of return items in the database. Items:{0} Stored Items:{1}",
                       itemsToReturn.Count, file.ItemCount));
                }

                //----------------------------
                //start transaction to update the return status
                //----------------------------
                DBHelper.BeginTransaction(out sqlConn, out sqlTrans, _DBConnection, "TransUpdateReturnStatus");

                // Collects the current batch. Each flush sends it to UpdateItemStatus when
                // bChangeStatus is true, and to UpdateLastAddendumC with one reason, then clears
                // it.
                List<int> itemIDsToUpdate = new List<int>();
                for (int i = 0; i < itemsToReturn.Count; i++)
                {
                    ItemDetail item = itemsToReturn[i];
                    if (item.ItemID != null)
                    {
                        if (item.ItemID != null && 0 < item.ItemID)
                        {
                            itemIDsToUpdate.Add(item.ItemID.Value);
                            itemIDs.Add(item.ItemID.Value);
                            // Item IDs are flushed in batches of 5000, before a forward item with
                            // another return reason and after the last forward item. Example: 9999
                            // forward items with one reason give one batch of 5000 and one of 4999.
                            int nNextItem = itemsToReturn.FindIndex(i + 1, next => next.ItemID != null && 0 < next.ItemID);
                            // A batch never mixes reasons, because the next forward item's reason
                            // is compared before any item joins. Example: forward items 1, 2 and 3
                            // with reasons A, A, B flush [1, 2] with A, then [3] with B.
                            if (itemIDsToUpdate.Count >= 5000 || nNextItem == -1 || itemsToReturn[nNextItem].ReturnReasonChar != item.ReturnReasonChar)
                            {
                                if (bChangeStatus)
                                    Update.X9Update.UpdateItemStatus(sqlConn, sqlTrans, _DBConnection,
                                        itemIDsToUpdate, EItemStatus.Returned);

                                Update.X9Update.UpdateLastAddendumC(sqlConn, sqlTrans, _DBConnection, 
                                    itemIDsToUpdate, item.ReturnReasonChar);
                                itemIDsToUpdate.Clear();
                            }
                        }
                    }
                    //update the returnItem id as being processed in the satus
                    if (item.ReturnItemID != null && -1 < item.ReturnItemID)
                    {
                        // A ReturnItemID of 0 also passes the -1 < test here, while the ItemID
                        // test above needs a positive value.
                        itemIDs.Add(item.ReturnItemID.Value);
                        if (bChangeStatus)
                        {
                            Update.X9Update.UpdateReturnItem(sqlConn, sqlTrans, _DBConnection, item.ReturnItemID.Value, EItemStatus.Returned, null, null);
                        }
                    }
                }
                // Commits the status changes. If this loop throws, the catch rolls them back and
                // deletes the saved return file.
                DBHelper.EndTransaction(sqlConn, sqlTrans, true);
                //----------------------------
                //commit transaction
                //----------------------------
            }
            catch 
            {
                //rollback errors will override the real error
                DBHelper.EndTransaction(sqlConn, sqlTrans, false);
                // Deletes only a file saved during this run. The bare throw then rethrows the
                // original exception with its stack trace.
                if (nReturnFileID != -1)
                {
                    Maintain.X9Maintain.DeleteFile(_DBConnection, nReturnFileID, true);
                }
                throw;
            }
            finally
            {
                //reset the files marked for returning if they aren't marked
                //as returned already
                foreach (int fileID in returningFileIDs)
                {
                    // Runs after success and after failure, outside any transaction, passing false
                    // for each source file flagged at the start.
                    Update.X9Update.UpdateFile(null, null, _DBConnection, fileID,
                        null, null, null, null, false);
                }
            }
            // Returns the new file's ID. Every failure path rethrows instead of returning.
            return nReturnFileID;
        }
        /// <summary>
        /// 01 Record (File Header)
        /// </summary>
        /// <param name="_ExportOptions"></param>
        /// <returns></returns>
        internal static X937Record01 Generate01(string _DBConnection, ExportOptions _ExportOptions)
        {
            // The constructor receives the file name root, the completed folder, and the encoding
            // and byte order from the export options, along with an empty string.
            X937Record01 r = new X937Record01(_ExportOptions.FileNameRoot, _ExportOptions.CompletedFolder, _ExportOptions.FileEncodingType, _ExportOptions.ByteOrderType, "");
            r.DBConnectionString = _DBConnection;

            r.RecordType.Data = "01";
            r.StandardLevel.Data = "03";
            r.TestFileIndicator.Data = "P";
            // The routing numbers, names, and creation date and time all come from the export
            // options. The 10 and 20 records built from the same options use the same values.
            r.ImmediateDestinationRoutingNumber.Data = _ExportOptions.DestinationRoutingNum;
            r.ImmediateOriginRoutingNumber.Data = _ExportOptions.OriginRoutingNum;
            r.FileCreationDate.Data = _ExportOptions.CreateDateString;
            r.FileCreationTime.Data = _ExportOptions.CreateTimeString;

            r.ResendIndicator.Data = "N";
            r.ImmediateDestinationName.Data = _ExportOptions.DestinationName;
            r.ImmediateOriginName.Data = _ExportOptions.OriginName;
            r.FileIDModifier.Data = "1";
            r.CountryCode.Data = "  ";
            r.UserField.Data = "";
            r.CompanionDocIndicator.Data = "1";
            // The field is set by its position in Fields rather than through a named property.
            r.Fields[21].Data = "0"; //empty seq#
            return r;
        }
        /// <summary>
        /// 10 Record (Cash Letter Header)
        /// </summary>
        /// <param name="_ExportOptions"></param>
        /// <returns></returns>
        public static X937Record10 Generate10(string _DBConnection, ExportOptions _ExportOptions)
        {
            X937Record10 r = new X937Record10();
            r.RecordType.Data = "10";
            r.DBConnectionString = _DBConnection;
            // Uses the same collection type value "03" as every bundle header from Generate20.
            r.CollectionTypeIndicator.Data = "03";
            r.DestinationRoutingNumber.Data = _ExportOptions.DestinationRoutingNum;
            // The origin routing number fills the ECE institution field here, as it does in each
            // bundle header.
            r.ECEInstitutionRoutingNumber.Data = _ExportOptions.OriginRoutingNum;
            // Business date and creation date both take the export's creation date string.
            r.CashLetterBusinessDate.Data = _ExportOptions.CreateDateString;
            r.CashLetterCreationDate.Data = _ExportOptions.CreateDateString;
            r.CashLetterCreationTime.Data = _ExportOptions.CreateTimeString;
            r.CashLetterRecordTypeIndicator.Data = "I";
            r.CashLetterDocumentationTypeIndicator.Data = "G";
            // CashLetterID is set to null, while the other text fields get empty strings.
            r.CashLetterID.Data = null;
            r.OriginatorContactName.Data = "";
            r.OriginatorContactPhoneNumber.Data = "";
            r.FedWorkType.Data = "C";
            r.ReturnsIndicator.Data = "R";
            r.UserField.Data = "";
            r.Reserved.Data = "";
            return r;
        }

        /// <summary>
        /// 20 Record (Bundle Header)
        /// </summary>
        /// <param name="_ExportOptions"></param>
        /// <param name="nBundleCounter"></param>
        /// <returns></returns>
        public static X937Record20 Generate20(string _DBConnection, ExportOptions _ExportOptions, int nBundleCounter, string strReturnRoutingNum)
        {
            X937Record20 r = new X937Record20();
            r.DBConnectionString = _DBConnection;
            r.RecordType.Data = "20";
            r.CollectionTypeIndicator.Data = "03";
            // The destination is the routing number passed in, while ReturnLocationRoutingNumber
            // takes the options' destination. In GetReturnRecords, the two are the same value.
            r.DestinationRoutingNumber.Data = strReturnRoutingNum;
            r.ECEInstitutionRoutingNumber.Data = _ExportOptions.OriginRoutingNum;
            r.BundleBusinessDate.Data = _ExportOptions.CreateDateString;
            r.BundleCreationDate.Data = _ExportOptions.CreateDateString;
            r.CycleNumber.Data = "";
            r.ReturnLocationRoutingNumber.Data = _ExportOptions.DestinationRoutingNum;
            r.UserField.Data = "";
            r.Reserved.Data = "";
            // A new generator is created for each bundle, and only its ID changes between calls.
            // The ID comes from nBundleCounter, which runs 1, 2, 3 and so on.
            BundleSeqGenerator gen = new BundleSeqGenerator();
            gen.ID = nBundleCounter; //used to ensure unique id
            r.BundleSequenceNumber.Data = gen.GenerateID();
            r.BundleID.Data = "";
            return r;
        }

        /// <summary>
        /// 70 Record (Bundle Control)
        /// </summary>
        /// <param name="_ExportOptions"></param>
        /// <returns></returns>
        public static X937Record70 Generate70(string _DBConnection, ExportOptions _ExportOptions)
        {
            // Only the record type and blank fields are set. Both record builders call
            // X9File.RecalcControlRecords after the list is complete.
            X937Record70 r = new X937Record70();
            r.DBConnectionString = _DBConnection;
            r.RecordType.Data = "70";
            r.UserField.Data = "";
            r.Reserved.Data = "";
            return r;
        }

        /// <summary>
        /// 90 Record (Cash Letter Control)
        /// </summary>
        /// <param name="_ExportOptions"></param>
        /// <returns></returns>
        public static X937Record90 Generate90(string _DBConnection, ExportOptions _ExportOptions)
        {
            // Totals are left unset here, as in Generate70. They are left for RecalcControlRecords
            // on the finished list.
            X937Record90 r = new X937Record90();
            r.DBConnectionString = _DBConnection;
            r.RecordType.Data = "90";
            r.ECEInstitutionName.Data = "";
            r.Reserved.Data = "";
            return r;
        }

        /// <summary>
        /// 99 Record (File Control)
        /// </summary>
        /// <param name="_ExportOptions"></param>
        /// <returns></returns>
        public static X937Record99 Generate99(string _DBConnection, ExportOptions _ExportOptions)
        {
            // Like the other control records, only the type and blank fields are set here.
            X937Record99 r = new X937Record99();
            r.DBConnectionString = _DBConnection;
            r.RecordType.Data = "99";
            r.ImmediateOriginContactName.Data = "";
            r.ImmediateOriginContactPhoneNumber.Data = "";
            r.Reserved.Data = "";
            return r;
        }

        /// <summary>
        /// Change a forward item x937 record into a return item x937 record
        /// </summary>
        /// <param name="rForward"></param>
        /// <param name="_Item"></param>
        /// <param name="_ExportOptions"></param>
        /// <returns></returns>
        private static BaseRecord ConvertRecordToReturned(BaseRecord rForward, ItemDetail _Item, ExportOptions _ExportOptions)
        {
            BaseRecord rReturn = null;
            // 25, 26 and 28 records are replaced by new 31, 32 and 35 objects. 27, 50, 52 and 54
            // records are the caller's objects edited in place, with ID and both foreign keys set
            // to -1. Any other type throws.
            switch (rForward.Type)
            {
                default:
                    throw new Exception(string.Format("{0} is not a valid item record", rForward.Type));
                case X937RecordType.X937Record25:
                    rReturn = X9Return.Convert25To31((X937Record25)rForward, _Item);
                    break;
                case X937RecordType.X937Record26:
                    rReturn = X9Return.Convert26To32((X937Record26)rForward);
                    break;
                case X937RecordType.X937Record27:
                    rReturn = rForward;
                    rReturn.ID = -1;
                    rReturn.ForeignKeyID = -1;
                    rReturn.ForeignKeyID2 = -1;
                    break;
                case X937RecordType.X937Record28:
                    rReturn = X9Return.Convert28To35((X937Record28)rForward, _Item);
                    break;
                case X937RecordType.X937Record50:
                    X937Record50 r50 = (X937Record50)rForward;
                    r50.ItemID.Data = null;//new ids once they are put into returnitems
                    // The ReturnItemID field is cleared along with ItemID.
                    r50.ReturnItemID.Data = null;
                    rReturn = r50;
                    rReturn.ID = -1;
                    rReturn.ForeignKeyID = -1;
                    rReturn.ForeignKeyID2 = -1;
                    break;
                case X937RecordType.X937Record52:
                    X937Record52 r52 = (X937Record52)rForward;
                    // The image view data record takes a blank cycle number, plus the origin
                    // routing number and creation date of this export.
                    r52.CycleNumber.Data = " ";
                    r52.ECEInstitutionRoutingNumber.Data = _ExportOptions.OriginRoutingNum;
                    r52.BundleBusinessDate.Data = _ExportOptions.CreateDateString;
                    rReturn = rForward;
                    rReturn.ID = -1;
                    rReturn.ForeignKeyID = -1;
                    rReturn.ForeignKeyID2 = -1;
                    break;
                case X937RecordType.X937Record54:
                    rReturn = rForward;
                    rReturn.ID = -1;
                    rReturn.ForeignKeyID = -1;
                    rReturn.ForeignKeyID2 = -1;
                    break;
            }
            // Reached only if one of the converters returns null.
            if (rReturn == null)
                throw new Exception(string.Format("Return record is null for {0}", rForward.Type));
            return rReturn;
        }
       
        /// <summary>
        /// Obtain (CREATE) a return item from the item
        /// </summary>
        /// <param name="_Item"></param>
        /// <param name="_DBConnection"></param>
        /// <param name="_ExportOptions"></param>
        /// <param name="nInvalidItems"></param>
        /// <returns></returns>
        private static ArrayList GetAsReturnItems(ItemDetail _Item, string _DBConnection, ExportOptions _ExportOptions, ref int nInvalidItems)
        {
            // arItemRecords holds the records as loaded. arReturnRecords holds what this item
            // contributes to the return file.
            ArrayList arItemRecords = new ArrayList();
            ArrayList arReturnRecords = new ArrayList();
            FileStream fs = null;
            try
            {
                // A null ID makes its comparison false, so an item with both IDs null does not
                // throw here.
                if (_Item.ItemID <= 0 && _Item.ReturnItemID <= 0)
                    throw new Exception(string.Format("Item does not have an id. Amount:{0} OnUs:{1}", _Item.ItemAmount, _Item.OnUs));
                //load returns with image data
                fs = X9File.OpenForRead(_Item.FullFileName);
                if (_Item.ReturnItemID > 0)
                {
                    // Return item records are loaded first. An item with both IDs positive gets
                    // both sets appended to the same list.
                    ItemHelper.GetReturnItemRecords(_Item.ReturnItemID.Value, -1, arItemRecords, fs, true, _DBConnection);
                }
                //load the items with images
                if (_Item.ItemID > 0)
                {
                    ItemHelper.GetItemRecords(_Item.ItemID.Value, -1, arItemRecords, fs, false, false, true, _DBConnection);
                }

                // A return item's records keep their record types, so the early return skips
                // conversion and the 32 check.
                if (_Item.ReturnItemID > 0)
                {
                    //resave the records that were returns with a new item id
                    //and reset the imagefileid number to the _Item's imagefileid
                    foreach (BaseRecord r in arItemRecords)
                    {
                        // IDs and foreign keys are reset so the records can be saved again as part
                        // of the new file.
                        r.ID = -1;
                        r.ID = -1;
                        r.ForeignKeyID = -1;
                        r.ForeignKeyID2 = -1;
                        switch (r.Type)
                        {
                            case X937RecordType.X937Record31:
                                X937Record31 r31 = (X937Record31)r;
                                r31.ImageFileID.Data = _Item.FileID.ToString();
                                r31.Fields[24].Data = "2"; //payor type
                                // The vendor identifier is written into the record by field
                                // position.
                                r31.Fields[26].Data = _Item.VendorIdentifier;
                                break;
                        }
                        arReturnRecords.Add(r);
                    }
                    return arReturnRecords;
                }
                //convert the the 25 item records into 31,32,33 records
                try
                {
                    foreach (BaseRecord r in arItemRecords)
                    {
                        // Each loaded record is converted in its original order, so a 25 becomes a
                        // 31 at the same place.
                        arReturnRecords.Add(ConvertRecordToReturned(r, _Item, _ExportOptions));
                        if (r.Type == X937RecordType.X937Record25)
                        {
                            // A 33 goes directly behind the new 31 only when AuxOnUs is set.
                            if (!string.IsNullOrEmpty(_Item.AuxOnUs))
                            {
                                //assumes all items are payor bank items!
                                //payor bank record must be converted too
                                arReturnRecords.Add(Create33(_Item));
                            }
                        }
                    }
                }
                catch (Exception ex2)
                {
                    // The new exception keeps only the inner exception's message.
                    throw new Exception("Error converting forward item to a return item. " + ex2.Message);
                }
                //create 32 record if not exist - indicates that the payee is the 1st endorsing bank
                try
                {
                    bool bCreated32 = false;
                    foreach (BaseRecord r in arReturnRecords)
                    {
                        if (r.Type == X937RecordType.X937Record32)
                        {
                            bCreated32 = true;
                            break;
                        }
                    }
                    // When no 26 was present, the inserted 32 lands at index 1, just after the
                    // first record. Example: [31, 33, 50, 52] becomes [31, 32, 33, 50, 52]. An
                    // empty record list gets no 32.
                    if (!bCreated32 && arItemRecords.Count > 0)
                    {
                        arReturnRecords.Insert(1, Create32(_Item));
                    }
                }
                catch (Exception ex2)
                {
                    throw new Exception("Error creating 32 record for return file. " + ex2.Message);
                }
            }
            catch (Exception )
            {
                throw;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }
            return arReturnRecords;
        }
        /// <summary>
        /// Copies the routing number, check digit, on-us field, amount, sequence number and
        /// external processing code from the 25 record. The reason, business date and file ID come
        /// from the item.
        /// </summary>
        public static X937Record31 Convert25To31(X937Record25 r25,ItemDetail _Item)
        {
            X937Record31 r31 = new X937Record31();
            r31.PayorBankRoutingNumber.Data = r25.PayorBankRoutingNumber.Data;
            r31.PayorBankRoutingNumberCheckDigit.Data = r25.PayorBankRoutingNumberCheckDigit.Data;
            r31.OnUs.Data = r25.OnUs.Data;
            r31.ItemAmount.Data = r25.ItemAmount.Data;
            r31.ReturnReason.Data = _Item.ReturnReasonChar;
            r31.ReturnDocumentationType.Data = "G"; //9-1 if originally G, 9-1 is set to G
            // ForwardBundleDate stays unset when BusinessDate is null.
            if (_Item.BusinessDate != null)
            {
                r31.ForwardBundleDate.Data = _Item.BusinessDate.Value.ToString("yyyyMMdd");
            }
            r31.ECEInstitutionItemSequenceNumber.Data = r25.ECEInstitutionItemSequenceNumber.Data;
            r31.ExternalProcessingCode.Data = r25.ExternalProcessingCode.Data;
            r31.ReturnNotificationIndicator.Data = " ";
            r31.ReturnArchiveTypeIndicator.Data = " ";
            r31.Reserved.Data = new string(' ', 9);
            // A null FileID gives an empty string here, because Nullable<T>.ToString returns ""
            // when no value is present.
            r31.ImageFileID.Data = _Item.FileID.ToString();
            return r31;
        }
        /// <summary>
        /// Creates a 32 record for an item that has no 26 record
        /// </summary>
        /// <param name="_Item"></param>
        /// <returns></returns>
        public static X937Record32 Create32(ItemDetail _Item)
        {
            X937Record32 r32 = new X937Record32();
            // The addendum number starts at "1". Both record builders call
            // X9File.RecountAddendumRecords on the finished list.
            r32.ReturnAddendumARecordNumber.Data = "1";
            // The BOFD routing number is the item's return routing number, which is the same value
            // GetReturnRecordsByRT uses to group bundles.
            r32.BOFDRoutingNumber.Data = _Item.ReturnRoutingNum;
            // The business date is today's local date from DateTime.Now at build time, not a date
            // taken from the item.
            r32.BOFDBusinessDate.Data = X9SQLField.ToYYYYMMDD(DateTime.Now);
            r32.BOFDItemSequenceNumber.Data = "";
            r32.BOFDDepositAccountNumber.Data = "";
            r32.BOFDDepositBranch.Data = "";
            r32.PayeeName.Data = "";
            r32.TruncationIndicator.Data = "N";
            r32.BOFDCorrectionIndicator.Data = "";
            r32.BOFDConversionIndicator.Data = "";
            r32.UserField.Data = "";
            r32.Reserved.Data = "";
            return r32;
        }
        /// <summary>
        /// Builds the payor bank addendum from the item's auxiliary on-us field, payor sequence
        /// number and payor business date. The date stays unset when PayorBusinessDate is null.
        /// </summary>
        public static X937Record33 Create33(ItemDetail _Item)
        {
            X937Record33 r33 = new X937Record33();
            r33.PayorBankName.Data = "";
            r33.AuxilliaryOnUs.Data = _Item.AuxOnUs;
            r33.PayorBankItemSequenceNumber.Data = _Item.PayorSequenceNum;
            if (_Item.PayorBusinessDate != null)
                r33.PayorBankBusinessDate.Data = _Item.PayorBusinessDate.Value.ToString("yyyyMMdd");
            r33.PayorAccountName.Data = "";
            return r33;
        }
        /// <summary>
        /// Collecting Bank's BOFD record
        /// </summary>
        /// <param name="r26"></param>
        /// <returns></returns>
        public static X937Record32 Convert26To32(X937Record26 r26)
        {
            X937Record32 r32 = new X937Record32();
            // The addendum record number carries over from the 26.
            r32.ReturnAddendumARecordNumber.Data = r26.CheckDetailAddendumARecordNumber.Data;
            r32.BOFDRoutingNumber.Data = r26.BOFDRoutingNumber.Data;
            // The BOFD date string is reformatted with X9SQLField.ToYYYYMMDD; the other fields are
            // copied as they are.
            r32.BOFDBusinessDate.Data = X9SQLField.ToYYYYMMDD(r26.BOFDBusinessDate.Data);
            r32.BOFDItemSequenceNumber.Data = r26.BOFDItemSequenceNumber.Data;
            r32.BOFDDepositAccountNumber.Data = r26.BOFDDepositAccountNumber.Data;
            r32.BOFDDepositBranch.Data = r26.BOFDDepositBranch.Data;
            r32.PayeeName.Data = r26.PayeeName.Data;
            r32.TruncationIndicator.Data = r26.TruncationIndicator.Data;
            r32.BOFDCorrectionIndicator.Data = r26.BOFDCorrectionIndicator.Data;
            r32.BOFDConversionIndicator.Data = r26.BOFDConversionIndicator.Data;
            r32.UserField.Data = r26.UserField.Data;
            r32.Reserved.Data = new string(' ', 3);
            return r32;
        }
        /// <summary>
        /// Converts an endorsement record into a return endorsement record
        /// </summary>
        /// <param name="r28"></param>
        /// <returns></returns>
        public static X937Record35 Convert28To35(X937Record28 r28, ItemDetail _Item)
        {
            X937Record35 r35 = new X937Record35();
            // The addendum C record number becomes the addendum D record number. Insert35Records
            // later reads this value to number its copy.
            r35.ReturnAddendumDRecordNumber.Data = r28.CheckDetailAddendumCRecordNumber.Data;
            r35.EndorsingBankRoutingNumber.Data = r28.EndorsingBankRoutingNumber.Data;
            r35.EndorsingBankEndorsementDate.Data = r28.EndorsingBankEndorsementDate.ToString("yyyyMMdd");
            r35.EndorsingBankItemSequenceNumber.Data = r28.EndorsingBankItemSequenceNumber.Data;
            r35.TruncationIndicator.Data = r28.TruncationIndicator.Data;
            r35.EndorsingBankConversionIndicator.Data = r28.EndorsingBankConversionIndicator.Data;
            r35.EndorsingBankCorrectionIndicator.Data = r28.EndorsingBankCorrectionIndicator.Data;
            // Only endorsements flagged IsInternal take the item's return reason. Insert35Records
            // later moves the reason of each run's last 35 onto its copy.
            if (r28.IsInternal)
                r35.ReturnReason.Data = _Item.ReturnReasonChar;
            r35.UserField.Data = r28.UserField.Data;
            r35.Reserved.Data = new string(' ', 21);
            return r35;
        }

        /// <summary>
        /// The checks run in a fixed order and the first failure is returned. An item whose file is
        /// missing and which also has no reason therefore reports NoFile. A null ID makes the first
        /// comparison false, so NoItemID is returned only when both IDs are present and below 1.
        /// Example: a routing number of "12345678" has 8 characters and gives
        /// InvalidReturnRoutingNum.
        /// </summary>
        public static EReturnableResult ItemIsReturnable(ItemDetail _item)
        {
            if (_item.ItemID < 1 && _item.ReturnItemID < 1)
            {
                return EReturnableResult.NoItemID;
            }
            // The stored FileExists flag is checked first, then the file on disk. Either one
            // failing gives NoFile.
            if (!_item.FileExists)
            {
                return EReturnableResult.NoFile;
            }
            if (!File.Exists(_item.FullFileName))
            {
                return EReturnableResult.NoFile;
            }
            if (_item.ItemStatus != EItemStatus.MarkedForReturned)
            {
                return EReturnableResult.NotMarkedForReturn;
            }
            if (_item.ItemID > 0)
            {
                // A null or blank reason is unset. Reason and routing number are required only for
                // forward items.
                if (string.IsNullOrWhiteSpace(_item.ReturnReasonChar))
                {
                    return EReturnableResult.NoReturnReason;
                }
                if (string.IsNullOrEmpty(_item.ReturnRoutingNum))
                {
                    return EReturnableResult.NoReturnRoutingNum;
                }
                if (_item.ReturnRoutingNum.Length != 9)
                {
                    return EReturnableResult.InvalidReturnRoutingNum;
                }
            }
            // Only return items (ReturnItemID > 0) need a vendor known to
            // GlobalSettings.VendorExists.
            if (_item.ReturnItemID > 0 && !GlobalSettings.VendorExists(_item.VendorIdentifier))
            {
                return EReturnableResult.NoVendor;
            }
            if (_item.IsInvalidMarkedForReturn == true) //checks to see if the item is missing critical information, which is tracked in the items.invalidmarkedforreturn field.
            {
                return EReturnableResult.NotReturnable;
            }
            return EReturnableResult.IsReturnable;
        }
    }
}
