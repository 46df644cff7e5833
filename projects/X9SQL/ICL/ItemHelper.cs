/*
 * Flattens the X9.37 records stored for one item, one return item or a whole bundle into a single
 * caller-supplied ArrayList, in file order. GetItemRecords reads type 25 item rows and, for each
 * one, appends its 26, 27 and 28 addenda. GetReturnItemRecords does the same for type 31 return
 * rows with their 32 to 35 addenda. Both then call GetImageRecords, which appends each 50 image
 * detail followed by its 52 data and 54 analysis records. Every row is read through a
 * RetryDBCommand, and each child query is run while the parent reader is still open on its current
 * row.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.IO;
using MelsaRia.Tools;
using MelsaRia.Tools.Sql;
using Microsoft.Win32;
using System.Data;


using MelsaRia.X9SQL.Utils;

namespace MelsaRia.X9SQL.ICL
{
    static class ItemHelper
    {
        /// <summary>
        /// Populate the specified ArrayList with all of the records associated with the itemID specified.
        /// The ArrayList receives a list of objects of varying types.
        /// When retrieving by bundle, bRemoveDuplicates is passed on to the item retrieval procedure.
        /// </summary>
        public static void GetItemRecords(int nItemID, int nBundleID, ArrayList arRecords, FileStream fsX937, bool bRemoveDuplicates, bool bGetImages, bool bIncludeInternalRecords, string strDBConn)
        {
            SqlDataReader reader = null;

            if (nItemID == -1 && nBundleID == -1)
                throw new Exception("Need to pass in an ItemID or BundleID to the GetItemRecords() method.");


            //get record 25 information
            if (nBundleID != -1)
            {
                ArrayList parms = new ArrayList();
                parms.Add(new SqlParameter("@BundleID", nBundleID));
                parms.Add(new SqlParameter("@RemoveDuplicates", bRemoveDuplicates));
                // The bundle query is the only one here that takes @RemoveDuplicates.
                reader = DBHelper.GetReader(strDBConn, "_X937_25_Item_Retrieve", System.Data.CommandType.StoredProcedure, parms);
                parms.Clear();
            }
            else
                reader = DBHelper.GetSqlDataReader("_X937_25_Item_Retrieve", "@ItemID", nItemID, strDBConn);

            // The retry settings (10 attempts, 100 ms apart) only affect reads that go through
            // db.Read; the queries that open the readers are issued through DBHelper and do not
            // use them.
            RetryDBCommand db = new RetryDBCommand();
            db.Log = new DBLogger(strDBConn);
            db.NumberOfRetries = 10;
            db.WaitBetweenRetriesMs = 100;

            if (reader != null)
            {
                while (db.Read(reader))
                {
                    // Column 0 holds the item key and is overwritten for each row, so in bundle
                    // mode every child query below targets the current item rather than the
                    // original argument.
                    nItemID = reader.GetInt32(0);

                    X937Record25 rec25 = new X937Record25();
                    // The 1 tells PopulateFromDB to start reading record fields after the key
                    // column.
                    rec25.PopulateFromDB(reader, 1, fsX937, strDBConn);
                    arRecords.Add(rec25);

                    //get record 26 information
                    SqlDataReader reader2 = DBHelper.GetSqlDataReader("_X937_26_AddendumA_Retrieve_ByFK", "@ItemID", nItemID, strDBConn);
                    if (reader2 != null)
                    {
                        // Zero rows is allowed; the item is then simply followed by no 26 records.
                        while (db.Read(reader2))
                        {
                            X937Record26 rec26 = new X937Record26();
                            rec26.PopulateFromDB(reader2, 1, fsX937, strDBConn);
                            arRecords.Add(rec26);
                        }
                        reader2.Close();
                    }

                    //get record 27 information
                    reader2 = DBHelper.GetSqlDataReader("_X937_27_AddendumB_Retrieve_ByFK", "@ItemID", nItemID, strDBConn);
                    if (reader2 != null)
                    {
                        while (db.Read(reader2))
                        {
                            X937Record27 rec27 = new X937Record27();
                            rec27.PopulateFromDB(reader2, 1, fsX937, strDBConn);
                            arRecords.Add(rec27);
                        }
                        reader2.Close();
                    }

                    //get record 28 information
                    ArrayList parms = new ArrayList();
                    parms.Add(new SqlParameter("@ItemID", nItemID));
                    // The 28 query is the only item child query that also takes a flag,
                    // bIncludeInternalRecords.
                    parms.Add(new SqlParameter("@IncludeInternalRecords", bIncludeInternalRecords));

                    reader2 = DBHelper.GetReader(strDBConn, "_X937_28_AddendumC_Retrieve_ByFK", System.Data.CommandType.StoredProcedure, parms);
                    parms.Clear();

                    if (reader2 != null)
                    {
                        while (db.Read(reader2))
                        {
                            X937Record28 rec28 = new X937Record28();
                            rec28.PopulateFromDB(reader2, 1, fsX937, strDBConn);
                            arRecords.Add(rec28);
                        }
                        reader2.Close();
                    }

                    // Pass -1 as the return ID so GetImageRecords looks up images by @ItemID.
                    GetImageRecords(nItemID, -1, arRecords, fsX937, bGetImages, strDBConn);
                }

                // The outer reader is closed only after every item's children and images have been
                // appended.
                reader.Close();
            }
        }

        /// <summary>
        /// Populate the specified ArrayList with all of the records associated with the specified itemID.
        /// The ArrayList receives a list of objects of varying types.
        /// </summary>
        public static void GetReturnItemRecords(int nReturnItemID, int nBundleID, ArrayList arRecords, FileStream fsX937, bool bGetImages, string strDBConn)
        {
            SqlDataReader reader = null;

            if (nReturnItemID == -1 && nBundleID == -1)
                throw new Exception("Need to pass in an ReturnItemID or BundleID to the GetItemRecords() method.");

            if (nBundleID != -1)
            {
                ArrayList parms = new ArrayList();
                parms.Add(new SqlParameter("@BundleID", nBundleID));
                // The same procedure serves both lookups; only the parameter name, @BundleID or
                // @ReturnItemID, differs.
                reader = DBHelper.GetReader(strDBConn, "_X937_31_ReturnItem_Retrieve_ByFK", System.Data.CommandType.StoredProcedure, parms);
                parms.Clear();
            }
            else
                reader = DBHelper.GetSqlDataReader("_X937_31_ReturnItem_Retrieve_ByFK", "@ReturnItemID", nReturnItemID, strDBConn);

            RetryDBCommand db = new RetryDBCommand();
            db.Log = new DBLogger(strDBConn);
            db.NumberOfRetries = 10;
            db.WaitBetweenRetriesMs = 100;

            if (reader != null)
            {
                while (db.Read(reader))
                {
                    // Column 0 is the return item key; it drives the 32 to 35 queries and the
                    // image lookup for this row.
                    nReturnItemID = reader.GetInt32(0);

                    X937Record31 rec31 = new X937Record31();
                    // Fields are read starting after the key column, as with the 25 record.
                    rec31.PopulateFromDB(reader, 1, fsX937, strDBConn);
                    arRecords.Add(rec31);

                    //get record 32 information
                    SqlDataReader reader2 = DBHelper.GetSqlDataReader("_X937_32_ReturnAddendumA_Retrieve_ByFK", "@ReturnItemID", nReturnItemID, strDBConn);
                    if (reader2 != null)
                    {
                        while (db.Read(reader2))
                        {
                            X937Record32 rec32 = new X937Record32();
                            rec32.PopulateFromDB(reader2, 1, fsX937, strDBConn);
                            arRecords.Add(rec32);
                        }
                        reader2.Close();
                    }

                    //get record 33 information
                    reader2 = DBHelper.GetSqlDataReader("_X937_33_ReturnAddendumB_Retrieve_ByFK", "@ReturnItemID", nReturnItemID, strDBConn);
                    if (reader2 != null)
                    {
                        while (db.Read(reader2))
                        {
                            X937Record33 rec33 = new X937Record33();
                            rec33.PopulateFromDB(reader2, 1, fsX937, strDBConn);
                            arRecords.Add(rec33);
                        }
                        reader2.Close();
                    }

                    //get record 34 information
                    reader2 = DBHelper.GetSqlDataReader("_X937_34_ReturnAddendumC_Retrieve_ByFK", "@ReturnItemID", nReturnItemID, strDBConn);
                    if (reader2 != null)
                    {
                        while (db.Read(reader2))
                        {
                            X937Record34 rec34 = new X937Record34();
                            rec34.PopulateFromDB(reader2, 1, fsX937, strDBConn);
                            arRecords.Add(rec34);
                        }
                        reader2.Close();
                    }

                    //get record 35 information
                    reader2 = DBHelper.GetSqlDataReader("_X937_35_ReturnAddendumD_Retrieve_ByFK", "@ReturnItemID", nReturnItemID, strDBConn);
                    if (reader2 != null)
                    {
                        while (db.Read(reader2))
                        {
                            X937Record35 rec35 = new X937Record35();
                            rec35.PopulateFromDB(reader2, 1, fsX937, strDBConn);
                            arRecords.Add(rec35);
                        }
                        reader2.Close();
                    }

                    // Passing -1 as the item ID makes GetImageRecords fall through to the
                    // @ReturnItemID branch.
                    GetImageRecords(-1, nReturnItemID, arRecords, fsX937, bGetImages, strDBConn);
                }

                reader.Close();
            }
        }

        /// <summary>
        /// Populate the specified ArrayList with the 50, 52 and 54 records of an item or return item.
        /// </summary>
        internal static void GetImageRecords(int nItemID, int nReturnID, ArrayList arRecords, FileStream fsX937, bool bGetImages, string strDBConn)
        {
            int nRecCount = 0;
            int nImgDetailID = -1;

            string strField = "";
            int nPK = 0;

            // For example, a call with (-1, 42) sets strField to "@ReturnItemID" and nPK to 42,
            // while (7, -1) queries "@ItemID" = 7.
            if (nItemID != -1)
            {
                strField = "@ItemID";
                nPK = nItemID;
            }
            else
            {
                strField = "@ReturnItemID";
                nPK = nReturnID;
            }

            RetryDBCommand db = new RetryDBCommand();
            db.Log = new DBLogger(strDBConn);
            db.NumberOfRetries = 10;
            db.WaitBetweenRetriesMs = 100;

            SqlDataReader reader = DBHelper.GetSqlDataReader("_X937_50_ImageViewDetails_Retrieve_ByFK", strField, nPK, strDBConn);

            if (reader != null)
            {
                while (db.Read(reader))
                {
                    nRecCount++;
                    // Column 0 of each 50 row is the image detail key that links the 52 and 54
                    // rows to this view.
                    nImgDetailID = reader.GetInt32(0);

                    X937Record50 rec50 = new X937Record50();
                    rec50.PopulateFromDB(reader, 1, fsX937, strDBConn);
                    arRecords.Add(rec50);

                    //get record 52 information
                    SqlDataReader reader2 = DBHelper.GetSqlDataReader("_X937_52_ImageViewData_Retrieve_ByFK", "@ImgDetailID", nImgDetailID, strDBConn);
                    if (reader2 != null)
                    {
                        while (db.Read(reader2))
                        {
                            X937Record52 rec52 = new X937Record52();
                            // Must be set before PopulateFromDB, since it decides whether the
                            // variable-length image data is retrieved for this record.
                            rec52.RetrieveVariableLengthData = bGetImages;
                            rec52.PopulateFromDB(reader2, 1, fsX937, strDBConn);
                            arRecords.Add(rec52);
                        }

                        reader2.Close();
                    }

                    //get record 54 information
                    reader2 = DBHelper.GetSqlDataReader("_X937_54_ImageViewAnalysis_Retrieve_ByFK", "@ImgDetailID", nImgDetailID, strDBConn);
                    if (reader2 != null)
                    {
                        while (db.Read(reader2))
                        {
                            X937Record54 rec54 = new X937Record54();
                            rec54.PopulateFromDB(reader2, 1, fsX937, strDBConn);
                            arRecords.Add(rec54);
                        }

                        reader2.Close();
                    }
                }

                // All 50 rows for the item or return item have been processed here, each followed
                // by its own 52 and 54 records.
                reader.Close();
            }
        }
    }
}
