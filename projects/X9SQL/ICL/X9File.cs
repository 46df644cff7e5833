/*
 * Moves check-image cash-letter files between disk and a SQL Server database as one ordered list
 * of typed records. A load parses the length-prefixed binary file into records and applies fix-ups
 * such as inserted type 28 addenda and return-item matching data. It then saves each record with
 * foreign keys taken from the most recently saved parent and records load statistics. An export
 * rebuilds the same ordered list from stored procedures, recalculates the control totals and hands
 * the list to the export writers. The record list, file ID, encoding, byte order, result code and
 * error message are instance state that each step reads and overwrites.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.IO;

using System.Text;
using System.Text.RegularExpressions;
using MelsaRia.X9SQL.Utils;
using MelsaRia.X9SQL.Import;
using MelsaRia.X9SQL.Export;
using MelsaRia.X9SQL.Update;
using MelsaRia.X9SQL.Maintain;
using MelsaRia.X9SQL.ICL;
using MelsaRia.Licensing;
using MelsaRia.Tools;
using MelsaRia.Tools.Extensions;
using MelsaRia.Tools.Sql;

namespace MelsaRia.X9SQL.ICL
{
    /// <summary>
    /// Holds the state of one file across parse, save, retrieve and export calls. The methods are
    /// not independent: each reads and overwrites the shared fields below, so the result of one
    /// call is what the next one works on. The class keeps no stream or connection in its fields;
    /// those are opened and closed inside the methods.
    /// </summary>
    public class X9File : IDisposable
    {
        /// <summary>
        /// -1 means no file is known. RetrieveX937FileFromDB refuses to run with it. SaveX937File
        /// resets it to -1 before saving and sets it to the new type 01 row ID only once that row
        /// is inserted.
        /// </summary>
        private int m_nFileID = -1;
        /// <summary>
        /// Set to true during SaveX937File when a type 25 (forward item) is met, and the next flag
        /// when a type 31 (return item) is met. Nothing here sets either back to false, so they
        /// reflect every file saved by this instance.
        /// </summary>
        private Boolean m_bContainsForwardItems = false;
        private Boolean m_bContainsReturnItems = false;
        private string m_strConnectionString = "";
        private string m_strErrorMessage = "";
        private string m_strFile = "";
        private string m_strFileRestingPath = "";
        /// <summary>
        /// Counts the type 25 and type 31 records seen in the save loop. It is reset to 0 at the
        /// start of each save and feeds the items-per-second rate in the load statistics.
        /// </summary>
        private int m_nItemCount;
        /// <summary>
        /// Number of items flagged as duplicates during the current load. Parsing resets it, and
        /// the save loop compares it with LoadOptions.MaxDuplicatesAllowed after every record.
        /// </summary>
        private int m_nNumDuplicates = 0;
        /// <summary>
        /// Incremented once per LoadFileToDB call and never reset, so the statistics report how
        /// many loads this instance has run.
        /// </summary>
        private int m_nFileLoadOperationCount;
        private ByteOrderType m_eByteOrder;
        /// <summary>
        /// Counts records whose save succeeded, including type 52 records whose duplicate-key error
        /// is treated as success. It is reset at the start of each save.
        /// </summary>
        private int m_nRecordsInserted = 0;
        private ResultCode m_eLastOpResultCode;
        private FileEncodingType m_eFileEncType;
        /// <summary>
        /// The file's records as BaseRecord objects, in file order. Parsing replaces it and the
        /// save fix-ups insert into it. Retrieval replaces it only on success. LoadFileToDB nulls
        /// every entry at the end but keeps the count.
        /// </summary>
        private ArrayList m_arRecList = new ArrayList();
        private List<RawRecord> m_arRawRecords = new List<RawRecord>();
        /// <summary>
        /// Text entries of the form '&lt;image field&gt; - Front' or '&lt;image field&gt; - Rear',
        /// one for each image whose save hit a duplicate key. Entries are added during saves and
        /// cleared only by Dispose.
        /// </summary>
        private ArrayList m_arDuplicateImages = new ArrayList();
        private LoadStatistics m_oLoadStats;
        private Boolean m_bWriteToEventLog = true;
        /// <summary>
        /// Duplicate report built from a fixed template by AddToDupXmlStream. It stays null until
        /// the first duplicate is recorded, and InsertControlToXmlStream does nothing while it is
        /// null.
        /// </summary>
        private XmlDocument m_oDuplicateXml = null;

        const int BUFFER_SIZE = (1024 * 1024);

        #region Construction

        public X9File()
        {

        }

        /// <summary>
        /// Every database call in this class uses this string, so it must be set here or through
        /// DBConnectionString before any load or retrieve.
        /// </summary>
        public X9File(string strDBConnectionString)
        {
            m_strConnectionString = strDBConnectionString;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set at the end of each load, save and retrieve. EndTransaction reads it to decide how
        /// the transaction ends and may downgrade it.
        /// </summary>
        public ResultCode LastOperationResult
        {
            get { return m_eLastOpResultCode; }
            set { m_eLastOpResultCode = value; }
        }

        /// <summary>
        /// Filled by parsing (from the first data byte) or by retrieval (from the stored header
        /// text). Later records and exports read it from here.
        /// </summary>
        public FileEncodingType FileEncoding
        {
            get { return m_eFileEncType; }
            set { m_eFileEncType = value; }
        }

        public Boolean ContainsForwardItems
        {
            get { return m_bContainsForwardItems; }
        }

        public Boolean ContainsReturnItems
        {
            get { return m_bContainsReturnItems; }
        }

        public int ItemCount
        {
            get { return m_nItemCount; }
        }

        /// <summary>
        /// Motorola means big-endian length prefixes and Intel means little-endian; parsing and
        /// retrieval both overwrite it.
        /// </summary>
        public ByteOrderType ByteOrder
        {
            get { return m_eByteOrder; }
            set { m_eByteOrder = value; }
        }

        public int FileID
        {
            get { return m_nFileID; }
            set { m_nFileID = value; }
        }

        /// <summary>
        /// Null until a duplicate has been recorded through AddToDupXmlStream.
        /// </summary>
        public XmlDocument DuplicateXml
        {
            get { return m_oDuplicateXml; }
        }

        /// <summary>
        /// Passed to every record created during parsing. Retrieval fills it from the stored
        /// header's FileURL and joins it with FileName to find the original file.
        /// </summary>
        public String FinalFileRestingDirectory
        {
            get { return m_strFileRestingPath; }
            set { m_strFileRestingPath = value; }
        }

        public Boolean WriteToEventLog
        {
            get { return m_bWriteToEventLog; }
            set { m_bWriteToEventLog = value; }
        }

        /// <summary>
        /// Several methods put their own text in front of the existing message instead of replacing
        /// it, so after a chain of failures it can hold more than one cause.
        /// </summary>
        public String ErrorMessage
        {
            get { return m_strErrorMessage; }
            set { m_strErrorMessage = value; }
        }

        /// <summary>
        /// Set from the file name by ProcessVendorInFileName or from the stored header on
        /// retrieval. SaveX937File writes it into the type 01 record, even when it is null.
        /// </summary>
        public String VendorIdentifier { get; set; }

        public String FileName
        {
            get { 
                return m_strFile; }
            set { m_strFile = value; }
        }

        public string DBConnectionString
        {
            get { return m_strConnectionString; }
            set { m_strConnectionString = value; }
        }

        /// <summary>
        /// Returns the live list, not a copy. Changes made through it are seen by every later
        /// operation on this instance.
        /// </summary>
        public ArrayList Records
        {
            get { return m_arRecList; }
            internal set { m_arRecList = value; }
        }

        /// <summary>
        /// Null until LoadFileToDB gets past parsing and the vendor check; each later load replaces
        /// it with a new object.
        /// </summary>
        public LoadStatistics LoadStatistics
        {
            get { return m_oLoadStats; }
        }
        #endregion

        /// <summary>
        /// Rebuilds file m_nFileID from the database with variable-length data and applies the
        /// option-driven edits to the in-memory records. It then recomputes the control totals and
        /// writes the X937 file, and writes the CSV file only if that succeeds. Any exception
        /// becomes X937FileGenerateError, with its message kept in ErrorMessage. A failing
        /// retrieve's own code is returned unchanged.
        /// </summary>
        internal ResultCode GenerateX937FileFromDB(ExportOptions o,
                String strOutputFile)
        {
            ResultCode eRet = ResultCode.Success;

            try
            {
                // The logger is used only for the record 31 count warning below, and its FileID
                // comes from the options rather than from this instance.
                DBLogger oLog = new DBLogger(DBConnectionString);
                oLog.Subject = "Generate From Database";
                oLog.FileID = o.FileID;
                if ((eRet = RetrieveX937FileFromDB(true, o.RemoveDuplicates)) == ResultCode.Success)
                {
                    //--- Some escrow users wanted to use the cash letter business date as the file creation date.
                    //--- We retrieve the file anyway, so there's no performance impact.
                    if (o.UseCLBusDateForFileCreationDate)
                    {
                        CopyCLDateToFileCreationDate(m_arRecList);
                    }
                    //--- Client-merge escrow companies wanted to see DIN's with spaces prepended
                    if (o.Last28sLeadSeqNumWithSpaces)
                    {
                        ReformatDinInLast28(m_arRecList);
                    }
                    // Must run after the two edits above and before export, so that the 70, 90 and
                    // 99 records carry counts and totals that match the records actually written.
                    RecalcControlRecords(m_arRecList);
                    //--- Verify the item record count
                    if (o.CompareRecord31Counts)
                    {
                        int n31 = CountRecords(m_arRecList, X937RecordType.X937Record31);
                        // A count mismatch is only logged as a warning and generation continues.
                        // Example: Expected31Count 12 with 11 type 31 records logs 'Expected:12
                        // Actual:11'.
                        if (n31 != o.Expected31Count)
                        {
                            oLog.LogWarningMessage(string.Format(
                                "The expected return item count does not match.  Expected:{0} Actual:{1}.  File (ID={2}) will still be generated.",
                                o.Expected31Count, n31, o.FileID));
                        }
                    }
                    if ((eRet = X9Export.GenerateX937File(o, strOutputFile, m_arRecList)) == ResultCode.Success)
                    {
                        eRet = X9Export.GenerateCSVFile(o, strOutputFile, m_arRecList);
                    }
                }
            }
            catch (Exception oX)
            {
                eRet = ResultCode.X937FileGenerateError;
                m_strErrorMessage = oX.Message;
            }
            m_eLastOpResultCode = eRet;
            return eRet;
        }

        /// <summary>
        /// Takes the business date of the first type 10 record and writes it, as YYYYMMDD, into the
        /// first type 01 record's creation date, with creation time '0'. If there is no type 10, or
        /// ToDateTime returns null for its date, the header is left unchanged.
        /// </summary>
        private static void CopyCLDateToFileCreationDate(ArrayList arRecList)
        {
            DateTime? dtCL = null;
            foreach (BaseRecord r in arRecList)
            {
                if (r.Type == X937RecordType.X937Record10)
                {
                    X937Record10 r10 = (X937Record10)r;
                    dtCL = X9SQLField.ToDateTime(r10.CashLetterBusinessDate.Data, true);
                    break;
                }
            }
            if (dtCL != null)
            {
                foreach (BaseRecord r in arRecList)
                {
                    if (r.Type == X937RecordType.X937Record01)
                    {
                        X937Record01 r01 = (X937Record01)r;
                        r01.FileCreationDate.Data = dtCL.Value.ToYYYYMMDD();
                        r01.FileCreationTime.Data = "0";
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Walks the list from the end, so that within each item the first type 28 met is that
        /// item's last one. The flag starts true for the last item and is cleared after one 28 is
        /// handled. Each type 25 sets it again, because the records met after it going backwards
        /// belong to the item before. Only 15-character sequence numbers starting with six zeros
        /// change: '000000123456789' becomes six spaces followed by '123456789', so the length
        /// stays 15.
        /// </summary>
        private static void ReformatDinInLast28(ArrayList arRecList)
        {
            //--- Backwards loop through records until we hit our 28's and clean them up
            Boolean bIsLastAddendum = true;
            for (int n = arRecList.Count - 1; n >= 0; n--)
            {
                BaseRecord r = (BaseRecord)arRecList[n];
                //--- Once we come into contact with a type 25 record, we know the next record we see will be the last addendum
                if (r.Type == X937RecordType.X937Record25)
                {
                    bIsLastAddendum = true;
                }
                //--- Found the last addendum within an item, so we'll add the leading spaces
                if (bIsLastAddendum && r.Type == X937RecordType.X937Record28)
                {
                    X937Record28 r28 = (X937Record28)r;
                    String strDIN = r28.EndorsingBankItemSequenceNumber.Data;
                    if (strDIN.Length == 15 && strDIN.Substring(0, 6) == "000000")
                    {
                        r28.EndorsingBankItemSequenceNumber.Data = "      " + strDIN.Substring(6);
                    }
                    bIsLastAddendum = false;
                }
            }
        }

        /// <summary>
        /// Determines if a file has forward items
        /// </summary>
        private static Boolean HasForwardItems(ArrayList arRecList)
        {
            // Stops at the first type 25. An empty list, or a list holding only return items,
            // gives false.
            Boolean bForward = false;
            foreach (object o in arRecList)
            {
                BaseRecord r = (BaseRecord)o;
                if (r.Type == X937RecordType.X937Record25)
                {
                    bForward = true;
                    break;
                }
            }
            return bForward;
        }

        internal static FileStream OpenForRead(String _FullFileName)
        {
            // Returns null rather than throwing when the file is missing, so callers must check
            // for null. FileShare.Read lets other readers open the file at the same time but
            // blocks writers.
            if (!File.Exists(_FullFileName)) return null;
            return new FileStream(_FullFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        internal ResultCode RetrieveX937FileFromDB(Boolean bRetrieveVariableLengthData,
            Boolean bRemoveDuplicates)
        {
            // Uses the FileID already stored on this instance, which callers set through the
            // property or an earlier retrieve or save.
            return RetrieveX937FileFromDB(m_nFileID, bRetrieveVariableLengthData, bRemoveDuplicates);
        }

        /// <summary>
        /// Rebuilds the record list for one stored file by walking the stored procedures parent by
        /// parent, so records come out in file order. The order is the 01; then for each cash
        /// letter its 10, and for each bundle the 20, its item records, its return items with their
        /// 32–35 addenda and images, and the 70; then the 90; and finally the 99. On success
        /// m_arRecList is replaced. On any exception the old list stays and DBRetrieveError is
        /// returned.
        /// </summary>
        internal ResultCode RetrieveX937FileFromDB(int nFileID, Boolean bRetrieveVariableLengthData,
            Boolean bRemoveDuplicates)
        {
            ResultCode eRet = ResultCode.Success;
            try
            {
                // The ID is stored before it is validated, so even a rejected call changes FileID.
                m_nFileID = nFileID;
                if (m_nFileID == -1)
                {
                    eRet = ResultCode.MissingFileID;
                    m_strErrorMessage = "No file id was provided when trying to retrieve a file from the database.";
                    m_eLastOpResultCode = eRet;
                    return eRet;
                }

                // Receives every retrieved record, not only containers, in output order, and
                // becomes m_arRecList at the end.
                ArrayList arContainers = new ArrayList(); //file containers Cashletter, Bundle

                ArrayList arRecords = new ArrayList(); //records inside file container

                // n10, n20 and n31 hold the current parent row IDs, used as keys for the child
                // procedures; each is the first column of its row.
                int n10 = -1,
                    n20 = -1,
                    n31 = -1,
                    nRow = 0,
                    nBundleRelativeIndex = 0,
                    nCashLetterRelativeIndex = 0,
                    nReadNumber = 0;
                StringBuilder sbImageIDs = new StringBuilder();

                Boolean bFileFound = false;

                // Configured with 10 retries and a 100 ms wait. It is used for every reader read
                // below in place of calling Read directly.
                var retry = new RetryDBCommand();
                retry.Log = new DBLogger(DBConnectionString);
                retry.NumberOfRetries = 10;
                retry.WaitBetweenRetriesMs = 100;

                SqlDataReader reader = GetSqlDataReader("_X937_01_File_Retrieve_ByFK", "@FileID", nFileID);

                FileStream fsX937 = null;
                if (reader != null && retry.Read(reader))
                {
                    bFileFound = true;

                    // The constructor arguments are placeholders that PopulateFromDB overwrites.
                    // fsX937 is still null here, because the original file's path is only known
                    // once the header has been read.
                    X937Record01 oFileHdr = new X937Record01("", "", FileEncodingType.ASCII, ByteOrderType.Motorola, "");
                    oFileHdr.PopulateFromDB(reader, 1, fsX937, m_strConnectionString);
                    FileEncodingType eFileEnc;
                    // Encoding and byte order come from stored text. 'EBCDIC' gives EBCDIC and any
                    // other value ASCII; 'Motorola' gives Motorola order and any other value
                    // Intel.
                    if (oFileHdr.Encoding.Data == "EBCDIC")
                    {
                        eFileEnc = FileEncodingType.EBCDIC;
                    }
                    else
                    {
                        eFileEnc = FileEncodingType.ASCII;
                    }
                    if (oFileHdr.Endian.Data == "Motorola")
                    {
                        m_eByteOrder = ByteOrderType.Motorola;
                    }
                    else
                    {
                        m_eByteOrder = ByteOrderType.Intel;
                    }

                    m_strFile = oFileHdr.FileName.Data;
                    m_strFileRestingPath = oFileHdr.FileURL.Data;
                    m_eFileEncType = eFileEnc;
                    oFileHdr.FileEncoding = eFileEnc;
                    oFileHdr.ByteOrderType = m_eByteOrder;
                    this.VendorIdentifier = oFileHdr.VendorIdentifier.Data;

                    // The original file is expected at FileURL joined with FileName. The stream
                    // opened from it is passed to every PopulateFromDB call below.
                    string strFullFileName = Path.Combine(m_strFileRestingPath, m_strFile);


                    if (bRetrieveVariableLengthData)
                    {
                        // A missing original file does not fail retrieval. It only switches off
                        // variable-length retrieval, and the main stream stays null.
                        if (!File.Exists(strFullFileName))
                        {
                            bRetrieveVariableLengthData = false;
                        }
                        else
                        {
                            // FileShare.ReadWrite lets other processes keep the file open for
                            // writing while it is read here.
                            fsX937 = new FileStream(strFullFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        }
                    }
                    arContainers.Add(oFileHdr);
                    reader.Close();
                }

                if (!bFileFound)
                {
                    // Throwing lands in the catch at the end, so an unknown file ID yields
                    // DBRetrieveError with this text in ErrorMessage.
                    throw new Exception("File ID (" + nFileID + ")does not exist in DB.");
                }

                SqlDataReader readerCL = GetSqlDataReader("_X937_10_CashLetter_Retrieve_ByFK",
                    "@FileID", nFileID);

                if (readerCL != null)
                {
                    SqlDataReader readerControl;
                    // Each cash letter restarts the bundle index. Its row ID keys both its bundles
                    // and its 90 record.
                    while (retry.Read(readerCL))
                    {
                        nReadNumber++;
                        nCashLetterRelativeIndex++;
                        nBundleRelativeIndex = 0;
                        n10 = readerCL.GetInt32(0);

                        X937Record10 oCL = new X937Record10();
                        oCL.PopulateFromDB(readerCL, 1, fsX937, m_strConnectionString);
                        arContainers.Add(oCL);

                        SqlDataReader readerBundle = GetSqlDataReader("_X937_20_Bundle_Retrieve_ByFK", "@CLID", n10);
                        if (readerBundle != null)
                        {
                            while (retry.Read(readerBundle))
                            {
                                nReadNumber++;
                                nBundleRelativeIndex++;
                                nRow = 0;
                                n20 = readerBundle.GetInt32(0);

                                X937Record20 oBundle = new X937Record20();
                                oBundle.PopulateFromDB(readerBundle, 1, fsX937, m_strConnectionString);
                                arContainers.Add(oBundle);

                                // Appends this bundle's item records through ItemHelper before the
                                // return items below, so in the output those records come before
                                // the bundle's type 31 records.
                                ItemHelper.GetItemRecords(-1, n20, arContainers, fsX937, bRemoveDuplicates, bRetrieveVariableLengthData, true, m_strConnectionString);
                                Benchmark bm = new Benchmark(); 
                                SqlDataReader readerReturn = GetSqlDataReader("_X937_31_ReturnItem_Retrieve_ByFK", "@BundleID",
                                    n20);

                                DBLogger l = new DBLogger(m_strConnectionString, "Trace");
                                l.Benchmark = bm.Duration;
                                l.Message = "ReturnItemRetrieve_ByFK";
                                l.LogType = ELogType.Techy;

                                if (readerReturn != null)
                                {
                                    while (retry.Read(readerReturn))
                                    {
                                        nReadNumber++;
                                        nRow++;
                                        // The return item's row ID is the key for its 32–35
                                        // addenda and for its image records.
                                        n31 = readerReturn.GetInt32(0);

                                        X937Record31 oReturnItem = new X937Record31();
                                        oReturnItem.PopulateFromDB(readerReturn, 1, fsX937, m_strConnectionString);
                                        arContainers.Add(oReturnItem);

                                        //--- X937_32_ReturnAddendumA

                                        SqlDataReader readerA = GetSqlDataReader("_X937_32_ReturnAddendumA_Retrieve_ByFK",
                                            "@ReturnItemID", n31);
                                        if (readerA != null)
                                        {
                                            while (retry.Read(readerA))
                                            {
                                                nReadNumber++;
                                                X937Record32 oRecordA = new X937Record32();
                                                oRecordA.PopulateFromDB(readerA, 1, fsX937, m_strConnectionString);
                                                arContainers.Add(oRecordA);
                                            }
                                            readerA.Close();
                                        }

                                        //--- X937_33_ReturnAddendumB

                                        SqlDataReader readerB = GetSqlDataReader("_X937_33_ReturnAddendumB_Retrieve_ByFK",
                                            "@ReturnItemID", n31);
                                        if (readerB != null)
                                        {
                                            while (retry.Read(readerB))
                                            {
                                                nReadNumber++;
                                                X937Record33 oRecordB = new X937Record33();
                                                oRecordB.PopulateFromDB(readerB, 1, fsX937, m_strConnectionString);
                                                arContainers.Add(oRecordB);
                                            }
                                            readerB.Close();
                                        }

                                        //--- X937_34_ReturnAddendumC

                                        SqlDataReader readerC = GetSqlDataReader("_X937_34_ReturnAddendumC_Retrieve_ByFK",
                                            "@ReturnItemID", n31);
                                        if (readerC != null)
                                        {
                                            while (retry.Read(readerC))
                                            {
                                                nReadNumber++;
                                                X937Record34 oRecordC = new X937Record34();
                                                // Type 34 addenda get the file encoding before they
                                                // are populated, as the type 52 image data records
                                                // do in InsertImageRecords.
                                                oRecordC.FileEncodingType = m_eFileEncType;
                                                oRecordC.PopulateFromDB(readerC, 1, fsX937, m_strConnectionString);
                                                arContainers.Add(oRecordC);
                                            }
                                            readerC.Close();
                                        }

                                        //--- X937_35_ReturnAddendumD

                                        SqlDataReader readerD = GetSqlDataReader("_X937_35_ReturnAddendumD_Retrieve_ByFK",
                                            "@ReturnItemID", n31);
                                        if (readerD != null)
                                        {
                                            while (retry.Read(readerD))
                                            {
                                                nReadNumber++;
                                                X937Record35 oRecordD = new X937Record35();
                                                oRecordD.PopulateFromDB(readerD, 1, fsX937, m_strConnectionString);
                                                arContainers.Add(oRecordD);
                                            }
                                            readerD.Close();
                                        }

                                        // A return item may point at a separate image file.
                                        // ImageFileID is parsed with the NegOne fallback, and a
                                        // result of -1 means the images are read with the main
                                        // file stream instead.
                                        int nImgFileID =
                                            StringEx.ToInteger(oReturnItem.ImageFileID.Data, StringEx.EIntNull.NegOne);

                                        if (nImgFileID != -1)
                                        {
                                            string strImgFile = FileHelper.GetFullFileName(nImgFileID,
                                                m_strConnectionString);
                                            // OpenForRead gives null if the image file is missing;
                                            // the image records are then still read, with a null
                                            // stream. A stream that did open is closed right after
                                            // its images are read.
                                            FileStream fs = OpenForRead(strImgFile);

                                            nReadNumber = InsertImageRecords(-1, n31, nReadNumber, sbImageIDs,
                                                arContainers, fs);
                                            if (fs != null)
                                            {
                                                fs.Close();
                                            }
                                        }
                                        else
                                        {
                                            nReadNumber = InsertImageRecords(-1, n31, nReadNumber, sbImageIDs,
                                                arContainers, fsX937);
                                        }
                                    }
                                    readerReturn.Close();
                                }

                                //--- X937_70_BundleControl
                                SqlDataReader readerBC = GetSqlDataReader("_X937_70_BundleControl_Retrieve_ByFK",
                                    "@BundleID", n20);
                                if (readerBC != null)
                                {
                                    // Only the first control row is taken for each bundle; the 90
                                    // and 99 reads below do the same.
                                    if (retry.Read(readerBC))
                                    {
                                        nReadNumber++;
                                        X937Record70 oBundleControl = new X937Record70();
                                        oBundleControl.PopulateFromDB(readerBC, 1, fsX937, m_strConnectionString);
                                        arContainers.Add(oBundleControl);
                                        readerBC.Close();
                                    }
                                }

                            }
                            readerBundle.Close();
                        }

                        //--- X937_90_CashLetterControl
                        SqlDataReader readerCLC = GetSqlDataReader("_X937_90_CashLetterControl_Retrieve_ByFK",
                            "@CLID", n10);
                        if (readerCLC != null)
                        {
                            if (retry.Read(readerCLC))
                            {
                                nReadNumber++;
                                X937Record90 oCashLetterControl = new X937Record90();
                                oCashLetterControl.PopulateFromDB(readerCLC, 1, fsX937, m_strConnectionString);
                                arContainers.Add(oCashLetterControl);
                                readerCLC.Close();
                            }
                        }
                    }
                    readerCL.Close();

                    nReadNumber++;
                    // The file control record is fetched once, after all cash letters, keyed by
                    // the file ID.
                    readerControl = GetSqlDataReader("_X937_99_FileControl_Retrieve_ByFK",
                        "@FileID", nFileID);

                    if (readerControl != null)
                    {
                        if (retry.Read(readerControl))
                        {
                            nReadNumber++;
                            X937Record99 oFileControl = new X937Record99();
                            oFileControl.PopulateFromDB(readerControl, 1, fsX937, m_strConnectionString);
                            arContainers.Add(oFileControl);
                        }
                        readerControl.Close();
                    }
                }
                if (fsX937 != null)
                {
                    fsX937.Close();
                    fsX937 = null;
                }

                // The list is swapped only after every read has succeeded, so a failed retrieve
                // leaves the previous records in place.
                m_arRecList = null;
                m_arRecList = arContainers;
            }
            catch (Exception oEx)
            {
                eRet = ResultCode.DBRetrieveError;
                m_strErrorMessage = "Exception in X9File.RetrieveX937FileFromDB().  Details: " + oEx.Message;
            }
            m_eLastOpResultCode = eRet;
            return eRet;
        }

        internal ResultCode LoadFileToDB(Boolean bSkipDuplicateFiles, Boolean bCheckForDuplicateImages, string strItemURL)
        {
            // Maps the two flags onto a LoadOptions whose other options keep their defaults.
            LoadOptions o = new LoadOptions();

            //--- If we are not instructed to skip duplicates, then allows the load operation to load a file with the same file hash (duplicate)
            o.AllowDuplicateFiles = !bSkipDuplicateFiles;
            o.CheckForDuplicateImages = bCheckForDuplicateImages;

            return LoadFileToDB(o);
        }

        /// <summary>
        /// Runs a full load of m_strFile: parse, an optional vendor check, save, statistics and an
        /// item summary recalculation. The license check throws before the try, so that exception
        /// reaches the caller instead of becoming a result code. Other exceptions become
        /// DatabaseBusy when DBHelper recognises a busy database, and UnknownError otherwise; both
        /// are logged.
        /// </summary>
        internal ResultCode LoadFileToDB(LoadOptions o)
        {
            ResultCode eRet = ResultCode.Success;
            DBLogger oLog = new DBLogger(DBConnectionString, o.SourceFileName);

            if (AmpLM.AMPSQL_IsEnabled() != 1)
            {
                throw new Exception("The current MelsaRia license does not include AMPSQL.");
            }
            try
            {
                Benchmark bmGlobal = new Benchmark();
                m_nFileLoadOperationCount++;

                DateTime dtStart = DateTime.Now;
                DateTime dtParse = dtStart;
                DateTime dtSave;

                Benchmark bmParse = new Benchmark();
                // Parsing replaces m_arRecList. Its result decides whether the save runs, but the
                // statistics are written whatever it returns.
                eRet = ParseX937File(o.AllowDuplicateFiles);
                bmParse.Stop();

                // A file with forward items and no vendor identifier is rejected when vendor
                // processing is on. The message uses the first configured vendor ID as a naming
                // example, or 'xx' if there is none or the lookup throws. This early return skips
                // the statistics and the item summary recalculation.
                if (o.ProcessVendors && String.IsNullOrEmpty(VendorIdentifier) && HasForwardItems(m_arRecList))
                {
                    eRet = ResultCode.MissingVendor;
                    string strVendor = "xx";
                    try
                    {
                        foreach (Vendor v in GlobalSettings.Vendors)
                        {
                            strVendor = v.ID;
                            break;
                        }
                    }
                    catch (Exception oX)
                    {
                        oLog.LogWarningMessage("Unable to determine first vendor.  Processing will continue. " + oX.Message);
                    }
                    m_strErrorMessage = string.Format("{1} is not properly named.  File names for BOFD files must start with the Vendor code followed by -INPUT (e.g. {0}-INPUT-{1}). ",
                        strVendor, Path.GetFileName(o.SourceFileName));
                    m_eLastOpResultCode = eRet;
                    return eRet;
                }


                // dtParse marks the end of parsing. Save time is measured from here to dtSave, so
                // the vendor check counts toward parse time.
                dtParse = DateTime.Now;
                Benchmark bmSave = new Benchmark();
                if (eRet == ResultCode.Success)
                {
                    eRet = SaveX937File(o);
                }
                bmSave.Stop();
                dtSave = DateTime.Now;

                // Counted after the save fix-ups, so type 28 records inserted by Add28sToRecords
                // are included.
                int nFileCount = m_arRecList.Count;
                int nRecordsInFile = m_nRecordsInserted;
                int nRecsPerSec = 0;
                int nItemsPerSec = 0;
                TimeSpan tsSpan = dtSave - dtStart;
                TimeSpan tsParse = dtParse - dtStart;
                TimeSpan tsSave = dtSave - dtParse;
                // Rates divide by the Seconds component of the save span, which runs from 0 to 59,
                // using integer division; when that component is 0 the rate stays 0. Example: 1200
                // records with a span whose Seconds is 4 gives 300.
                if (tsSave.Seconds > 0 && nRecordsInFile > 0)
                {
                    nRecsPerSec = Convert.ToInt32(nRecordsInFile / tsSave.Seconds);
                }
                if (tsSave.Seconds > 0 && m_nItemCount > 0)
                {
                    nItemsPerSec = Convert.ToInt32(m_nItemCount / tsSave.Seconds);
                }

                string strError = "";
                // An existing error message takes priority. Otherwise the only message is the
                // duplicate-image warning, cut to 2500 characters.
                if (m_strErrorMessage == string.Empty)
                {
                    if (m_arDuplicateImages.Count > 0)
                    {
                        StringBuilder sbMessage = new StringBuilder();

                        sbMessage.AppendFormat("WARNING! Duplicate images found in DB!! {0} images already existed in database (Please note that new images were inserted).", m_arDuplicateImages.Count);

                        strError = sbMessage.ToString();

                        if (strError.Length > 2500)
                        {
                            strError = strError.Substring(0, 2500);
                        }
                    }
                }
                else
                {
                    strError = m_strErrorMessage;
                }

                m_oLoadStats = new LoadStatistics(m_strConnectionString);
                m_oLoadStats.ContainsForwardItems = this.ContainsForwardItems;
                m_oLoadStats.ContainsReturnItems = this.ContainsReturnItems;

                // The statistics keep the header and the trailer only when the list starts with a
                // type 01 and ends with a type 99; a parse that stopped early leaves them unset.
                if(m_arRecList.Count > 0)
                {
                    BaseRecord r;
                    r = (BaseRecord)m_arRecList[0];
                    if(r.Type == X937RecordType.X937Record01)
                    {
                        m_oLoadStats.Record01 = (X937Record01)r;
                    }
                    r = (BaseRecord)m_arRecList[m_arRecList.Count - 1];
                    if (r.Type == X937RecordType.X937Record99)
                    {
                        m_oLoadStats.Record99 = (X937Record99)r;
                    }
                }
                m_oLoadStats.DuplicateImages = m_arDuplicateImages;
                m_oLoadStats.FileID = m_nFileID;
                m_oLoadStats.FileName = Path.GetFileName(m_strFile);
                m_oLoadStats.Start = dtStart;
                m_oLoadStats.End = dtSave;
                m_oLoadStats.OverallDuration = ConvertSpanToSeconds(tsSpan);
                m_oLoadStats.ParseDuration = ConvertSpanToSeconds(tsParse);
                m_oLoadStats.SaveDuration = ConvertSpanToSeconds(tsSave);
                m_oLoadStats.FileRecordCount = nFileCount;
                m_oLoadStats.RecordsSaved = nRecordsInFile;
                m_oLoadStats.ItemsSaved = m_nItemCount;
                m_oLoadStats.NumberOfOperationsDuringInstance = m_nFileLoadOperationCount;
                m_oLoadStats.Result = eRet;
                m_oLoadStats.DuplicateImageCount = m_arDuplicateImages.Count;
                m_oLoadStats.ErrorMessage = strError;
                m_oLoadStats.RecordsSavedPerSecond = nRecsPerSec;
                m_oLoadStats.ItemsSavedPerSecond = nItemsPerSec;
                m_oLoadStats.DuplicateItemCount = m_nNumDuplicates;

                // Save is called even when parsing or saving failed; Result and ErrorMessage then
                // carry the failure.
                m_oLoadStats.Save();

                bmGlobal.Stop();

                oLog.Benchmark = string.Format("Overall:{0}  Parse:{1}  Save:{2}  ItemsSavedPerSecond:{3}",
                        bmGlobal.Duration, bmParse.Duration, bmSave.Duration, m_oLoadStats.ItemsSavedPerSecond);
                oLog.FileID = FileID;

                // Runs after every load that gets this far, successful or not.
                X9Maintain.RecalcItemSummary(m_strConnectionString);

                // Entries are set to null rather than removed, so Records keeps its Count but
                // holds only nulls after a load. RecalcControlRecords and RecountAddendumRecords
                // skip null entries.
                for (int n = 0; n < m_arRecList.Count; n++)
                {
                    m_arRecList[n] = null;
                }
            }
            catch (Exception oX)
            {
                // A busy database is logged as a warning and reported as DatabaseBusy, so callers
                // can tell it apart from other failures.
                if (DBHelper.DatabaseIsBusy(oX))
                {
                    eRet = ResultCode.DatabaseBusy;
                    m_strErrorMessage = "Database is busy";
                    oLog.LogWarningMessage(m_strErrorMessage);
                }
                else
                {
                    eRet = ResultCode.UnknownError;
                    m_strErrorMessage = oX.Message;
                    oLog.LogErrorMessage(oX);
                }
            }
            m_eLastOpResultCode = eRet;
            return eRet;
        }

        private int InsertImageRecords(int nItemID, int nReturnID, int nRecIndex, StringBuilder sbRecs, ArrayList arRecords, FileStream fsX937)
        {
            int n = 0;
            int nImgDetailID = -1;
            String strRecordIDFieldName = "";
            int nID = 0;

            ArrayList arImgDetails = new ArrayList();

            var retry = new RetryDBCommand();
            retry.Log = new DBLogger(DBConnectionString);
            retry.NumberOfRetries = 10;
            retry.WaitBetweenRetriesMs = 100;

            if (nItemID != -1)
            {
                strRecordIDFieldName = "@ItemID";
                nID = nItemID;
            }
            else
            {
                strRecordIDFieldName = "@ReturnItemID";
                nID = nReturnID;
            }

            //--- X937_50_ImageViewDetails

            SqlDataReader reader50 = GetSqlDataReader("_X937_50_ImageViewDetails_Retrieve_ByFK",
                strRecordIDFieldName, nID);

            if (reader50 != null)
            {
                while (retry.Read(reader50))
                {
                    nRecIndex++;
                    n++;
                    nImgDetailID = reader50.GetInt32(0);

                    X937Record50 oRec50 = new X937Record50();
                    oRec50.PopulateFromDB(reader50, 1, fsX937, m_strConnectionString);
                    arRecords.Add(oRec50);


                    //--- X937_52_ImageViewData

                    SqlDataReader reader52 = GetSqlDataReader("_X937_52_ImageViewData_Retrieve_ByFK",
                            "@ImgDetailID", nImgDetailID);

                    if (reader52 != null)
                    {
                        while (retry.Read(reader52))
                        {
                            nRecIndex++;
                            X937Record52 oRec52 = new X937Record52();
                            // Every 52 is asked for its variable-length data here, whatever flag
                            // the caller of the retrieve passed.
                            oRec52.RetrieveVariableLengthData = true;
                            oRec52.FileEncodingType = m_eFileEncType;
                            oRec52.PopulateFromDB(reader52, 1, fsX937, m_strConnectionString);
                            arRecords.Add(oRec52);
                        }
                        reader52.Close();
                    }

                    //--- X937_54_ImageViewAnalysis

                    SqlDataReader reader54 = GetSqlDataReader("_X937_54_ImageViewAnalysis_Retrieve_ByFK",
                        "@ImgDetailID", nImgDetailID);

                    if (reader54 != null)
                    {
                        while (retry.Read(reader54))
                        {
                            nRecIndex++;
                            X937Record54 oRec54 = new X937Record54();
                            oRec54.PopulateFromDB(reader54, 1, fsX937, m_strConnectionString);
                            arRecords.Add(oRec54);
                        }
                        reader54.Close();
                    }
                }
                reader50.Close();
            }
            return nRecIndex;
        }

        /// <summary>
        /// Runs a stored procedure that takes one integer parameter and returns DBHelper's reader.
        /// Callers check the reader for null and close it themselves.
        /// </summary>
        private SqlDataReader GetSqlDataReader(string strProcName, string strParamName, int nID)
        {
            ArrayList arParams = new ArrayList();
            arParams.Add(new SqlParameter(strParamName, nID));

            SqlDataReader oReader = DBHelper.GetReader(m_strConnectionString, strProcName,
                        CommandType.StoredProcedure, arParams);
            arParams.Clear();
            return oReader;
        }

        private int ConvertSpanToSeconds(TimeSpan oSpn)
        {
            // Rounds with Convert.ToInt32, which sends halves to the even number: 2.5 seconds
            // gives 2 and 3.5 gives 4.
            return Convert.ToInt32(oSpn.TotalSeconds);
        }

        /// <summary>
        /// Reads m_strFile as a sequence of records, each a four-byte length followed by that many
        /// bytes, into m_arRecList. The first five bytes decide byte order and text encoding, and a
        /// SHA-1 hash of the file feeds duplicate-file detection. Parsing stops at a zero length or
        /// at the end of the stream. A duplicate file stops after its first record and is reported
        /// as DuplicateFileError. FileDoesNotExist, UnrecognizedFileFormat, ParsingError or
        /// FileIOError are returned on the matching failures.
        /// </summary>
        private ResultCode ParseX937File(Boolean bAllowDuplicateFiles)
        {
            ResultCode eRet = ResultCode.Success;
            m_arRecList = null;
            m_arRecList = new ArrayList();

            m_arRawRecords = null;
            m_arRawRecords = new List<RawRecord>();

            FileStream fs = null;
            DBLogger oLog;

            int nReads = 0;
            try
            {
                oLog = new DBLogger(m_strConnectionString, string.Format("Parse {0}", m_strFile));
                m_nNumDuplicates = 0;
                // m_strFile is used as the full path here, whereas retrieval joins FileURL and
                // FileName.
                string strFullFileName = m_strFile;


                if (!File.Exists(strFullFileName))
                {
                    eRet = ResultCode.FileDoesNotExist;
                    m_strErrorMessage = "File (" + strFullFileName + ") does not exist.";
                    return eRet;
                }

                string strFileName = Path.GetFileNameWithoutExtension(m_strFile) +
                    '-' + DateTime.Now.ToString("yyMMddHHmmss");

                Int64 nBytesRead = 0;
                string strReturned = "";
                try
                {
                    //--- Read the header bytes of the file before parsing it
                    byte[] buff = new byte[5];
                    fs = new FileStream(strFullFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                    fs.Read(buff, 0, 5);
                    fs.Close();

                    //Open file again and begin parsing it
                    fs = new FileStream(strFullFileName, FileMode.Open, FileAccess.Read, FileShare.Read);

                    //--- Perform duplicate file detection (if supported)
                    Boolean bIsDuplicate = false;
                    try
                    {
                        Int32 nSize;
                        // Files of Int32.MaxValue bytes or more are hashed over only their first
                        // Int32.MaxValue - 1 bytes. Allocating the buffer for a large file can
                        // fail; the catch below reports that as a warning without stopping the
                        // import.
                        if (fs.Length >= Int32.MaxValue)
                        {
                            nSize = Int32.MaxValue - 1;
                        }
                        else
                        {
                            nSize = Convert.ToInt32(fs.Length);
                        }
                        byte[] abyFile = new byte[nSize];
                        fs.Read(abyFile, 0, nSize);

                        if (abyFile != null)
                        {
                            // The hash is kept in strReturned and handed to every parsed record.
                            // Stored files with the same hash are counted only when duplicates are
                            // not allowed.
                            strReturned = Hash.GetHash(abyFile, Hash.HashType.SHA1);
                            if (!bAllowDuplicateFiles)
                            {
                                if (GetNumberOfFileInstances(strReturned) > 0)
                                {
                                    bIsDuplicate = true;
                                }
                            }
                        }
                        else
                        {
                            oLog.LogWarningMessage("The file hash used from duplicate file detection is empty.");
                        }
                    }
                    catch (Exception oX)
                    {
                        // Detection failures never stop the load. A message containing OutOfMemory
                        // gets a size warning and any other message a generic one; the file is
                        // then treated as not a duplicate.
                        if (oX.Message.Contains("OutOfMemory"))
                        {
                            oLog.LogWarningMessage(string.Format("File has a length of {0} and is too large for duplicate file detection.  The file will continue to be imported.",
                                fs.Length));
                        }
                        else
                        {
                            oLog.LogWarningMessage(string.Format("Unable to do duplicate file detection. {0}. The file will continue to be imported.",
                                oX.Message));
                        }
                    }
                    // Rewinds after hashing so the record loop starts at the first length prefix.
                    fs.Position = 0;

                    BinaryReader oReader;
                    Encoding oEncoding;
                    // If byte 3 is 'P', the length prefixes are read big-endian (Motorola); if
                    // byte 0 is 'P', they are read little-endian (Intel). Neither case means the
                    // file is rejected as unrecognised.
                    if (buff[3] == Convert.ToByte('P'))
                    {
                        oReader = new BigEndianReader(fs);
                        this.m_eByteOrder = ByteOrderType.Motorola;
                    }
                    else if (buff[0] == Convert.ToByte('P'))
                    {
                        oReader = new BinaryReader(fs);
                        this.m_eByteOrder = ByteOrderType.Intel;
                    }
                    else
                    {
                        fs.Close();
                        eRet = ResultCode.UnrecognizedFileFormat;
                        m_strErrorMessage = "Unrecognized file format";
                        return eRet;
                    }
                    // A set high bit in the first byte of the first record's data selects EBCDIC,
                    // otherwise ASCII. The chosen Encoding decodes each record's type code.
                    if ((buff[4] & 0x80) != 0)
                    {
                        m_eFileEncType = FileEncodingType.EBCDIC;
                        oEncoding = new EBCDICEncoding();
                    }
                    else
                    {
                        m_eFileEncType = FileEncodingType.ASCII;
                        oEncoding = new ASCIIEncoding();
                    }

                    nReads = 0;
                    try
                    {
                        int nRecLen;
                        int num10 = 0, num20 = 0, num25s = 0;
                        BaseRecord o10 = null, o20 = null;
                        X937Record31 o31Matching = null;
                        // A zero length ends the loop, as does reaching exactly the end of the
                        // stream. nBytesRead tracks the offset: it adds 4 for each prefix and then
                        // the record's length.
                        while ((nRecLen = oReader.ReadInt32()) != 0)
                        {
                            nReads++;
                            nBytesRead += 4;
                            // Rejects a negative length, or one longer than the bytes left after
                            // the prefix. Example: a 1000-byte file with 4 bytes consumed allows a
                            // record of at most 996 bytes.
                            if (nRecLen < 0 || nRecLen > oReader.BaseStream.Length - nBytesRead)
                            {
                                throw new Exception(string.Format("Invalid record length {0} at position {1}.", nRecLen, nBytesRead));
                            }
                            byte[] ab = new byte[nRecLen];
                            oReader.Read(ab, 0, nRecLen);

                            // The first two characters of each record are its type code. When
                            // GetRecord returns null, the record's bytes are still counted but
                            // nothing is added to the list.
                            string strRecType = oEncoding.GetString(ab, 0, 2);
                            Boolean bSuppressBCDFields = (strRecType == "99");

                            BaseRecord recData = BaseRecord.GetRecord(strRecType, m_strConnectionString,
                                strFullFileName, m_strFileRestingPath, this.m_eFileEncType, m_eByteOrder, strReturned);
                            if (recData != null)
                            {
                                recData.Length = nRecLen;
                                // The connection string and options are cleared for the parse
                                // stage; SaveX937File sets both again before saving each record.
                                // RecordStartPosition is the offset of the record's data, just
                                // after its length prefix.
                                recData.DBConnectionString = null;
                                recData.LoadOptions = null;
                                recData.RecordStartPosition = nBytesRead;
                                recData.Parse(ab, nRecLen, oEncoding);
                                recData.FileEncodingType = m_eFileEncType;
                                m_arRecList.Add(recData);
                            }
                            nBytesRead += nRecLen;

                            if (nBytesRead == oReader.BaseStream.Length)
                            {
                                break;
                            }
                            // After the first record of a duplicate file, that record is added to
                            // the duplicate report with type File and parsing stops.
                            // AddToDupXmlStream casts it to a type 01 header, and the same flag is
                            // passed for all four 'added' arguments.
                            if (nReads == 1 & bIsDuplicate)
                            {
                                //--- We're not interested in processing the whole file if
                                //--- the file hash indicates this file is a duplicate. Just get the Type 01 
                                Boolean bFileAdded = false;
                                AddToDupXmlStream(null, null, 
                                    DuplicateType.File, recData, 
                                    ref bFileAdded, null, ref bFileAdded, 
                                    null, ref bFileAdded, null, ref bFileAdded, null);
                                break;
                            }

                            // A record type the parser does not know is skipped.
                            if (recData == null)
                                continue;
                            X937RecordType eType = recData.Type;
                            // Tracks each record's position within its container. Each 10 resets
                            // the bundle and item counters, and each 20 resets the item counter.
                            // 25 and 31 share one counter, so RelativeIndex is the 1-based
                            // position of a cash letter in the file, a bundle in its cash letter,
                            // or an item in its bundle. Example: the third item of a bundle gets 3
                            // whether it is a 25 or a 31.
                            switch (eType)
                            {
                                case X937RecordType.X937Record10:
                                    o10 = recData;
                                    num10++;
                                    recData.RelativeIndex = num10;
                                    num20 = 0;
                                    num25s = 0;
                                    break;

                                case X937RecordType.X937Record20:
                                    o20 = recData;
                                    num20++;
                                    recData.RelativeIndex = num20;
                                    num25s = 0;
                                    break;

                                case X937RecordType.X937Record25:
                                    num25s++;
                                    recData.RelativeIndex = num25s;
                                    break;

                                case X937RecordType.X937Record31:
                                    num25s++;
                                    recData.RelativeIndex = num25s;
                                    o31Matching = recData as X937Record31;
                                    break;

                                case X937RecordType.X937Record33:
                                    // A 33 addendum copies its auxiliary on-us value onto the most
                                    // recent 31 seen in the file.
                                    if (o31Matching != null)
                                    {
                                        X937Record33 r33 = recData as X937Record33;
                                        o31Matching.AuxilliaryOnUs = r33.AuxilliaryOnUs.Data;
                                    }
                                    break;

                                case X937RecordType.X937Record70:
                                    if (o20 != null)
                                    {
                                        o20 = null;
                                    }
                                    break;

                                case X937RecordType.X937Record90:
                                    if (o10 != null)
                                    {
                                        o10 = null;
                                    }
                                    break;

                                case X937RecordType.X937Record26:
                                    break;

                                case X937RecordType.X937Record27:
                                    break;

                                case X937RecordType.X937Record28:
                                    break;

                                case X937RecordType.X937Record32:
                                    break;

                                case X937RecordType.X937Record75:
                                    break;

                                case X937RecordType.X937Record85:
                                    break;

                                case X937RecordType.X937Record99:
                                    break;
                            }
                        }

                    }
                    catch (Exception oX)
                    {
                        // Closes the reader and rethrows with the count of records read; the outer
                        // catch turns this into ParsingError.
                        oReader.Close();
                        throw new Exception(oX.Message + " (reads: " + nReads + ")");
                    }
                    oReader.Close();
                    // A duplicate file still leaves its first record in m_arRecList, but the
                    // DuplicateFileError result keeps LoadFileToDB from saving it.
                    if (bIsDuplicate)
                    {
                        m_strErrorMessage = "Unable to load duplicate file.";
                        eRet = ResultCode.DuplicateFileError;
                    }
                    else
                    {
                        eRet = ResultCode.Success;
                    }
                }
                catch (Exception oX)
                {
                    eRet = ResultCode.ParsingError;
                    this.m_strErrorMessage = string.Format("Num reads {0}  X9.ParseX937File() Parsing Error: {1}", nReads, oX.Message);
                }
            }
            catch (Exception oX)
            {
                eRet = ResultCode.FileIOError;
                m_strErrorMessage = "X9.ParseX937File() IO Error: " + oX.Message;
            }

            if (fs != null)
            {
                fs.Close();
            }
            return eRet;
        }

        private int GetNumberOfFileInstances(string strFileHash)
        {
            ArrayList arParams = new ArrayList();
            arParams.Add(new SqlParameter("@FileHash", strFileHash));

            return DBHelper.ExecuteStoredProc(m_strConnectionString, "_X937_01_File_FileCount",
                arParams, "@FileCount");
        }

        /// <summary>
        /// Opens a connection and transaction through DBHelper. On failure the cause is put in
        /// front of ErrorMessage and the exception is rethrown, so the out values must not be used.
        /// </summary>
        internal void BeginTransaction(out SqlConnection sqlConn, out SqlTransaction sqlTrans)
        {
            try
            {
                DBHelper.BeginTransaction(out sqlConn, out sqlTrans, m_strConnectionString, "X9File");
            }
            catch (Exception oX)
            {
                m_strErrorMessage = "Unable to start transaction. " + oX.Message + " " + m_strErrorMessage;
                throw;
            }
        }

        /// <summary>
        /// Ends the transaction with a flag that is true only when LastOperationResult is Success.
        /// A failure while ending is recorded in ErrorMessage and turns a Success result into
        /// DBLoadingError instead of throwing.
        /// </summary>
        internal void EndTransaction(SqlConnection sqlConn, SqlTransaction sqlTrans)
        {
            try
            {
                DBHelper.EndTransaction(sqlConn, sqlTrans, LastOperationResult == ResultCode.Success);
            }
            catch (Exception oX)
            {
                m_strErrorMessage = "Error ending trasaction. " + oX.Message + ' ' + m_strErrorMessage;
                if (LastOperationResult == ResultCode.Success)
                {
                    LastOperationResult = ResultCode.DBLoadingError;
                }
            }
        }

        /// <summary>
        /// Saves without a transaction: the null connection and transaction make each record save
        /// on its own. Exceptions rethrown by the inner save, after its own rollback and cleanup,
        /// become DBLoadingError here and are logged.
        /// </summary>
        internal ResultCode SaveX937File(LoadOptions o)
        {
            ResultCode eRet = ResultCode.Success;
            SqlTransaction sqlTrans = null;
            SqlConnection sqlConn = null;

            try
            {
                eRet = SaveX937File(o, sqlConn, sqlTrans);

            }
            catch (Exception oX)
            {
                eRet = ResultCode.DBLoadingError;
                m_strErrorMessage = "Exception encountered during X9File.Save().  Message: " + oX.Message;

                DBLogger o2 = new DBLogger(DBConnectionString);
                o2.LogErrorMessage(oX);
            }
            finally
            {
                LastOperationResult = eRet;
            }
            return eRet;
        }

        /// <summary>
        /// Saves m_arRecList in order, one record at a time, after three fix-ups. Parent keys are
        /// the row IDs of the most recently inserted 01, 10, 20, 25, 31 and 50 records, so every
        /// parent must come before its children. A failed insert stops the loop with
        /// DBLoadingError, while a failed 31 throws. Too many duplicates stops the loop with
        /// TooManyDuplicates. Any result other than Success deletes the partly saved file.
        /// </summary>
        internal ResultCode SaveX937File(LoadOptions o, SqlConnection sqlConn, SqlTransaction sqlTrans)
        {
            ResultCode eRet = ResultCode.Success;
            m_nRecordsInserted = 0;
            m_nFileID = -1;
            m_nItemCount = 0;
            m_strErrorMessage = string.Empty;
            // Checked before any generator is created, so an empty list touches no tables.
            if (m_arRecList.Count == 0)
            {
                eRet = ResultCode.NoRecordsPresent;
                m_strErrorMessage = "No records to save.";
                return eRet;
            }

            int n01 = -1,
                n10 = -1,
                n20 = -1,
                n25 = -1,
                n31 = -1,
                n50 = -1;

            BaseRecord o31Matching = null;
            Boolean bInserted = false;

            // The generators for internal 28 sequence numbers, cash letter IDs and bundle IDs are
            // initialised once per save. Their ID property is set to the parent row ID right
            // before each GenerateID call.
            SeqNumGenerator gen28 = new SeqNumGenerator();
            gen28.Format = o.SeqNumFormat;
            gen28.CounterType = o.SeqNumCounterType;
            gen28.DBConnection = m_strConnectionString;
            gen28.Init();

            CashLetterGenerator genCL = new CashLetterGenerator();
            genCL.DBConnection = m_strConnectionString;
            genCL.Init();

            BundleIDGenerator genB = new BundleIDGenerator();
            genB.DBConnection = m_strConnectionString;
            genB.Init();
            X937RecordType eLastRecType = X937RecordType.X937Record01;
            try
            {
                //--- Fixup
                Add28sToRecords(o);
                // Order matters. Add28sToRecords inserts records and shifts positions.
                // TagFrontImages then sets IsFrontImage on each 52, and Gather31MatchingInfo reads
                // that flag to pick each return item's front image hash.
                TagFrontImages(o);
                Gather31MatchingInfo(o);
                // i follows the foreach position, so the record just before a type 52 can be read
                // by index.
                int i = 0;
                foreach (BaseRecord oRec in m_arRecList)
                {
                    // Restores the connection string and options that parsing cleared on each
                    // record.
                    oRec.DBConnectionString = m_strConnectionString;
                    oRec.LoadOptions = o;
                    eLastRecType = oRec.Type;
                    switch (oRec.Type)
                    {
                        case X937RecordType.X937Record01:
                            ((X937Record01)oRec).VendorIdentifier.Data = VendorIdentifier;
                            break;
                        case X937RecordType.X937Record10:
                            oRec.ForeignKeyID = n01;
                            break;
                        case X937RecordType.X937Record20:
                            oRec.ForeignKeyID = n10;
                            break;
                        // Starting a forward item clears n31, so a following 50 is linked to this
                        // 25. The 31 case below clears n25, so a 50 there is linked to the 31
                        // through ForeignKeyID2. n25 itself is set only after the 25 is inserted.
                        case X937RecordType.X937Record25:
                            o31Matching = oRec;
                            m_bContainsForwardItems = true;
                            n31 = -1;
                            m_nItemCount++;
                            oRec.ForeignKeyID = n20;
                            break;
                        case X937RecordType.X937Record26:
                            oRec.ForeignKeyID = n25;
                            break;
                        case X937RecordType.X937Record27:
                            oRec.ForeignKeyID = n25;
                            break;
                        case X937RecordType.X937Record28:
                            oRec.ForeignKeyID = n25;
                            // Only 28s created by CreateRecord28 get a generated sequence number
                            // and the configured routing number, and only when both auto-insert
                            // and auto-generate are on. The generator is keyed by the row ID of
                            // the owning 25.
                            if (o.AutoInsert28Records && o.AutoGenerateSeqNums)
                            {
                                X937Record28 r28 = (X937Record28) oRec;
                                if (r28.IsInternal)
                                {
                                    gen28.ID = n25;
                                    r28.EndorsingBankItemSequenceNumber.Data = gen28.GenerateID();
                                    r28.EndorsingBankRoutingNumber.Data = o.EndorsingBankRoutingNum;
                                }
                            }

                            break;
                        case X937RecordType.X937Record31:
                            o31Matching = oRec;
                            m_bContainsReturnItems = true;
                            m_nItemCount++;
                            n25 = -1;
                            oRec.ForeignKeyID = n20;
                            break;
                        case X937RecordType.X937Record32:
                            oRec.ForeignKeyID = n31;
                            break;
                        case X937RecordType.X937Record33:
                            oRec.ForeignKeyID = n31;
                            break;
                        case X937RecordType.X937Record34:
                            oRec.ForeignKeyID = n31;
                            break;
                        case X937RecordType.X937Record35:
                            oRec.ForeignKeyID = n31;
                            break;
                        case X937RecordType.X937Record40:
                            oRec.ForeignKeyID = n10;
                            break;
                        case X937RecordType.X937Record41:
                            oRec.ForeignKeyID = n10;
                            break;
                        case X937RecordType.X937Record50:
                            // Example: after a 25 saved as row 500, a 50 gets ForeignKeyID 500.
                            // After a 31 saved as row 77, n25 is -1, so the 50 gets ForeignKeyID2
                            // 77.
                            if (n25 != -1)
                            {
                                oRec.ForeignKeyID = n25;
                            }
                            else
                            {
                                oRec.ForeignKeyID2 = n31;
                            }
                            break;
                        case X937RecordType.X937Record52:
                            oRec.ForeignKeyID = n50;
                            break;
                        case X937RecordType.X937Record54:
                            oRec.ForeignKeyID = n50;
                            break;
                        case X937RecordType.X937Record70:
                            // Control records also copy their counts and amounts into the
                            // duplicate report, if one exists, before they are saved.
                            InsertControlToXmlStream(oRec);
                            oRec.ForeignKeyID = n20;
                            break;
                        case X937RecordType.X937Record75:
                            oRec.ForeignKeyID = n10;
                            break;
                        case X937RecordType.X937Record85:
                            oRec.ForeignKeyID = n10;
                            break;
                        case X937RecordType.X937Record90:
                            InsertControlToXmlStream(oRec);
                            oRec.ForeignKeyID = n10;
                            break;
                        case X937RecordType.X937Record99:
                            InsertControlToXmlStream(oRec);
                            oRec.ForeignKeyID = n01;
                            break;
                    }



                    bInserted = false;
                    // Without a connection each record saves on its own; with one, every save
                    // joins the caller's transaction.
                    if (sqlConn == null)
                    {
                        bInserted = oRec.Save();
                    }
                    else
                    {
                        bInserted = oRec.Save(sqlConn, sqlTrans);
                    }

                    switch (oRec.Type)
                    {
                        case X937RecordType.X937Record52:

                            //--- 90 = Duplicate key value.  Not an error...unless this situation is not acceptable
                            //--- (based on items in the file that had duplicate errors), reject the file.
                            if (oRec.DBErrorCode == 90)
                            {
                                // The logged entry is the 52's field 6, trimmed, followed by
                                // Front, or by Rear when field 9 of the record just before it is
                                // '1'. For a forward item the owning 25 is marked and updated, and
                                // it counts toward m_nNumDuplicates only the first time.
                                bInserted = true;

                                oRec.ErrorMessage = "";

                                string str = oRec.Field(6).Trim();

                                string strFrontOrBack = "Front";

                                if (((BaseRecord)m_arRecList[i - 1]).Field(9) == "1")
                                {
                                    strFrontOrBack = "Rear";
                                }

                                m_arDuplicateImages.Add(str + " - " + strFrontOrBack);

                                if (o31Matching.Type == X937RecordType.X937Record25) //  if it's a 31 we don't update any dups, yet
                                {
                                    X937Record25 oMatchingItem = (X937Record25)o31Matching;
                                    oMatchingItem.IsImageDuplicate = true;

                                    if (oMatchingItem.IngestedAsDuplicate.Data != "1")
                                    {
                                        m_nNumDuplicates++;
                                        oMatchingItem.IngestedAsDuplicate.Data = "1";
                                    }
                                    X9Update.UpdateItem(sqlConn, sqlTrans, m_strConnectionString, o31Matching.ID,
                                        null, null, null, true, null, null);
                                }
                            }
                            break;
                    }

                    // IDs are captured only after a successful insert; they become the parent keys
                    // for the records that follow.
                    if (bInserted)
                    {
                        m_nRecordsInserted++;
                        switch (oRec.Type)
                        {
                            case X937RecordType.X937Record01:
                                n01 = oRec.ID;
                                m_nFileID = n01;
                                break;
                            case X937RecordType.X937Record10:
                                n10 = oRec.ID;

                                // A cash letter or bundle saved with an empty ID gets one
                                // generated from its new row ID. X9Update writes it back, inside
                                // the transaction when there is one.
                                if (string.IsNullOrEmpty(((X937Record10)oRec).CashLetterID.Data))
                                {
                                    genCL.ID = n10;

                                    X9Update.UpdateCashLetter(sqlConn, sqlTrans, DBConnectionString, n10,
                                        genCL.GenerateID());
                                }
                                break;
                            case X937RecordType.X937Record20:
                                n20 = oRec.ID;

                                if (string.IsNullOrEmpty(((X937Record20)oRec).BundleID.Data))
                                {
                                    genB.ID = n20;

                                    X9Update.UpdateBundleID(sqlConn, sqlTrans, DBConnectionString, n20,
                                        genB.GenerateID());
                                }
                                break;

                            case X937RecordType.X937Record25:
                                n25 = oRec.ID;
                                // Items that arrive already marked IngestedAsDuplicate count
                                // toward the duplicate limit checked below.
                                if (((X937Record25)oRec).IngestedAsDuplicate.Data == "1")
                                {
                                    m_nNumDuplicates++;  //--- Add to the counter for this file load operation
                                }
                                break;

                            case X937RecordType.X937Record31:
                                n31 = oRec.ID;
                                break;

                            case X937RecordType.X937Record50:
                                n50 = oRec.ID;
                                break;
                        }
                    }

                    // Only the first failure's text is kept, as '<record type> <record error>'. A
                    // failed 31 throws, so the catch below rolls back and rethrows. Other failures
                    // just stop the loop and are cleaned up by the finally block.
                    if (!bInserted)
                    {
                        eRet = ResultCode.DBLoadingError;
                        if (String.IsNullOrEmpty(m_strErrorMessage))
                        {
                            m_strErrorMessage = string.Format("{0} {1}", oRec.Type, oRec.ErrorMessage);
                        }
                        if (oRec.Type == X937RecordType.X937Record31)
                        {
                            throw new Exception(string.Format("Unable to save a return item to the database. {0}", oRec.ErrorMessage));
                        }
                        break;
                    }
                    // Checked after every record. Example: with MaxDuplicatesAllowed 2, the third
                    // duplicate item stops the save.
                    if (o.RejectFileIfTooManyDuplicates && m_nNumDuplicates > o.MaxDuplicatesAllowed)
                    {
                        eRet = ResultCode.TooManyDuplicates;
                        m_strErrorMessage = "Too many duplicates";
                        break;
                    }

                    i++;
                }
            }
            catch (Exception oX)
            {
                // The type of the record being handled when the exception occurred is added to the
                // message.
                m_strErrorMessage = oX.Message + ' ' + eLastRecType;
                eRet = ResultCode.DBLoadingError;
                //--- Rollback the entire operation for this file
                if (sqlTrans != null)
                {
                    try
                    {
                        sqlTrans.Rollback();
                    }
                    catch (Exception oDbX)
                    {
                        m_strErrorMessage = "Unable to rollback. " + oDbX.Message + ' ' + m_strErrorMessage;
                    }
                }
                throw;
            }
            finally
            {
                LastOperationResult = eRet;
                // Runs on every exit other than Success, thrown or not, once the 01 row exists, so
                // no partly saved file stays in the database. A deletion failure is only added to
                // ErrorMessage.
                if (eRet != ResultCode.Success && n01 != -1)
                {
                    //--- X9 load operation will be rolled back because of the failure....remove the file record.
                    // We need to remove the file in a recursive fashion so we'll get cascade deletion.
                    try
                    {
                        X9Maintain.DeleteFile(m_strConnectionString, n01, true);
                    }
                    catch (Exception oDelX)
                    {
                        m_strErrorMessage = "Unable to delete partial file. " + oDelX.Message + ' ' + m_strErrorMessage;
                    }
                }
            }
            return eRet;
        }

        /// <summary>
        /// Copies a control record's item count and formatted total into the matching
        /// duplicate-report node: the last bundle for a 70, the last cash letter for a 90 and the
        /// File node for a 99. Counts are parsed to drop leading zeros, so '00000012' is written as
        /// '12'. A non-numeric count throws to the caller. Nothing happens before a report exists.
        /// </summary>
        private void InsertControlToXmlStream(BaseRecord oCntl)
        {
            if (oCntl != null)
            {
                if (m_oDuplicateXml != null)
                {
                    string strItemCount = "";
                    string strAmt = "";
                    XmlNode oNd = null;
                    String strNodeValue = "";
                    switch (oCntl.Type)
                    {
                        case X937RecordType.X937Record70:
                            X937Record70 oBundleControl = (X937Record70)oCntl;
                            strItemCount = Convert.ToInt32(oBundleControl.ItemsWithinBundleCount.Data.Trim()).ToString();
                            strAmt = oBundleControl.BundleTotalAmount.DisplayFormattedData();

                            strNodeValue = "Duplicates/File/CashLetters/CashLetter[last()]/Bundles/Bundle[last()]";
                            oNd = m_oDuplicateXml.SelectSingleNode(strNodeValue);
                            break;
                        case X937RecordType.X937Record90:
                            X937Record90 oCashLetterControl = (X937Record90)oCntl;
                            strItemCount = Convert.ToInt32(oCashLetterControl.ItemsWithinCashLetterCount.Data.Trim()).ToString();
                            strAmt = oCashLetterControl.CashLetterTotalAmount.DisplayFormattedData();

                            strNodeValue = "Duplicates/File/CashLetters/CashLetter[last()]";
                            oNd = m_oDuplicateXml.SelectSingleNode(strNodeValue);
                            break;
                        case X937RecordType.X937Record99:
                            X937Record99 oFileCntl = (X937Record99)oCntl;
                            strItemCount = Convert.ToInt32(oFileCntl.TotalItemCount.Data.Trim()).ToString();
                            strAmt = oFileCntl.FileTotalAmount.DisplayFormattedData();

                            strNodeValue = "Duplicates/File";
                            oNd = m_oDuplicateXml.SelectSingleNode(strNodeValue);
                            break;
                    }
                    if (oNd != null)
                    {
                        SetAttribute(oNd, "TotalItemCount", strItemCount);
                        SetAttribute(oNd, "TotalItemAmt", strAmt);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one duplicate to the XML report. It fills each level (file, cash letter, bundle,
        /// item) whose 'added' flag is false and then sets that flag, so calls for the same file,
        /// cash letter or bundle reuse their nodes. The first call loads the template into
        /// m_oDuplicateXml. Later calls load it into a separate document that supplies fresh
        /// cash-letter nodes. A File duplicate fills the file node, lists earlier files with the
        /// same hash and returns early.
        /// </summary>
        private void AddToDupXmlStream(SqlConnection sqlConn, SqlTransaction sqlTrans, DuplicateType eDupType,
            BaseRecord oFileHdr, ref Boolean bFileAdded, 
            BaseRecord oCLHdr, ref Boolean bCLAdded,
            BaseRecord oBunHdr, ref Boolean bBunAdded,
            BaseRecord oItem, ref Boolean bItemAdded, X937Record52 o52)
        {
            try
            {
                // The template holds exactly one empty placeholder per level. A level whose only
                // child still has an empty first attribute is filled in place; otherwise its first
                // child is cloned and appended.
                StringBuilder sb = new StringBuilder();
                sb.Append("<?xml version='1.0' encoding='utf-8' ?>");
                sb.Append("<Duplicates Type=''>");
                sb.Append("<File Type='X937' Name='' OriginRoutingNum='' DestRoutingNum='' ReceivedDate='' TotalItemCount='' TotalItemAmount=''>");
                sb.Append("<OriginalFiles>");
                sb.Append("<OriginalFile Name='' ReceivedDate='' ></OriginalFile>");
                sb.Append("</OriginalFiles>");
                sb.Append("<CashLetters>");
                sb.Append("<CashLetter PosInFile='' CLID='' CollectionType='' InstRoutingNum='' DestRoutingNum='' TotalItemCount='' TotalItemAmount=''>");
                sb.Append("<Bundles>");
                sb.Append("<Bundle PosInCL='' BunID='' BusinessDate='' CollectionType='' TotalItemCount='' TotalItemAmount='' >");
                sb.Append("<Items>");
                sb.Append("<Item PosInBun='' DuplicateType='' SequenceNum='' PayorRoutingNum='' Amount='' URL=''>");
                sb.Append("<OriginalItems>");
                sb.Append("<OriginalItem ReceivedDate='' FileName='' CLID='' BundleID='' BusinessDate='' CollectionType='' SequenceNum='' URL=''></OriginalItem>");
                sb.Append("</OriginalItems>");
                sb.Append("</Item>");
                sb.Append("</Items>");
                sb.Append("</Bundle>");
                sb.Append("</Bundles>");
                sb.Append("</CashLetter>");
                sb.Append("</CashLetters>");
                sb.Append("</File>");
                sb.Append("</Duplicates>");

                XmlDocument oDceDoc = null;

                if (m_oDuplicateXml == null)
                {
                    m_oDuplicateXml = new XmlDocument();
                    m_oDuplicateXml.LoadXml(sb.ToString());
                }
                else
                {
                    oDceDoc = new XmlDocument();
                    oDceDoc.LoadXml(sb.ToString());
                }

                string strNodeValue = string.Empty;

                XmlNode oTopDceNode = null;
                XmlAttribute oAtt = null;

                strNodeValue = "Duplicates";
                oTopDceNode = m_oDuplicateXml.SelectSingleNode(strNodeValue);

                if (oTopDceNode != null)
                {
                    // The report's Type attribute collects each distinct duplicate type once,
                    // comma-separated. Example: empty plus File gives 'File', adding Image gives
                    // 'File, Image', and a second Image leaves it unchanged.
                    oAtt = oTopDceNode.Attributes["Type"];
                    if (oAtt != null)
                    {
                        string strType = oAtt.InnerText;
                        if (strType.IndexOf(eDupType.ToString()) == -1)
                        {
                            if (strType != string.Empty)
                            {
                                strType += ", ";
                            }

                            strType += eDupType.ToString();

                            SetAttribute(oTopDceNode, "Type", strType);
                        }
                    }
                }
                oTopDceNode = null;
                oAtt = null;

                if (!bFileAdded)
                {
                    X937Record01 oFileHeader = (X937Record01)oFileHdr;

                    //--- File -----------------------------
                    strNodeValue = "Duplicates/File";
                    oTopDceNode = m_oDuplicateXml.SelectSingleNode(strNodeValue);

                    if (oTopDceNode != null)
                    {

                        SetAttribute(oTopDceNode, "Name", oFileHeader.FileName.Data.Trim());
                        SetAttribute(oTopDceNode, "OriginRoutingNum", oFileHeader.ImmediateDestinationRoutingNumber.Data.Trim());
                        SetAttribute(oTopDceNode, "DestRoutingNum", oFileHeader.ImmediateDestinationRoutingNumber.Data.Trim());
                        SetAttribute(oTopDceNode, "ReceivedDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        SetAttribute(oTopDceNode, "TotalItemCount", "");
                        SetAttribute(oTopDceNode, "TotalItemAmount", "");


                        if (eDupType == DuplicateType.File)
                        {
                            // We take the entire CashLetter, Bundle and Items construct from the 
                            // DCE and move it into the Duplicate node. This will be past on the 
                            // user to decide if this is a duplicate or just a duplicate item.

                            strNodeValue = "Duplicates/File/CashLetters";
                            XmlNode oCDceNd = m_oDuplicateXml.SelectSingleNode(strNodeValue);
                            // Removing CashLetters leaves a file-level report that holds only the
                            // header attributes and the list of earlier files.
                            oTopDceNode.RemoveChild(oCDceNd);

                            //--- Next we gather the files this duplicate is orignially from:

                            StringBuilder sbFile = new StringBuilder();
                            sbFile.Append(
                                "SELECT filehdr.FileID ,FileName ,RecdDttm ,TotalItemCount ,FileTotalAmt ");
                            sbFile.Append(
                                "FROM _X937_01_File filehdr INNER JOIN _X937_99_FileControl filecont ON filehdr.FileID = filecont.FileID ");
                            sbFile.Append("WHERE FileHash = @FileHash ");
                            sbFile.Append("ORDER BY RecdDttm, FileName");

                            ArrayList arFileParams = new ArrayList();
                            // The earlier files are those whose stored hash equals this header's
                            // hash, ordered by receive time and then name. On the parse path the
                            // current file has not been saved, so it does not appear.
                            arFileParams.Add(new SqlParameter("@FileHash", (object)oFileHeader.FileHash.Data ?? string.Empty));

                            SqlDataReader oDbCmd = DBHelper.GetReader(m_strConnectionString, sbFile.ToString(), CommandType.Text, arFileParams);

                            String strTotalItemCount = String.Empty;
                            String strFileTotalAmount = String.Empty;
                            while (oDbCmd.Read())
                            {
                                // The total count and amount come from the first row with non-null
                                // values. The amount is shown as currency in the current culture
                                // when it converts to decimal, and as returned otherwise.
                                if(!oDbCmd.IsDBNull(oDbCmd.GetOrdinal("TotalItemCount")) && strTotalItemCount == String.Empty)
                                {
                                    strTotalItemCount = oDbCmd["TotalItemCount"].ToString();
                                }
                                if (!oDbCmd.IsDBNull(oDbCmd.GetOrdinal("FileTotalAmt")) && strFileTotalAmount == String.Empty)
                                {
                                    strFileTotalAmount = oDbCmd["FileTotalAmt"].ToString();
                                }
                                String strFileName = oDbCmd["FileName"].ToString();
                                String strRecddate = oDbCmd.GetDateTime(oDbCmd.GetOrdinal("RecdDttm")).ToString("yyyy-MM-dd HH:mm:ss");

                                strNodeValue = "OriginalFiles";
                                XmlNode oOrigFilesNd = oTopDceNode.SelectSingleNode(strNodeValue);

                                XmlNode oOrigFileNd = null;
                                Boolean bAdd = false;
                                if (oOrigFilesNd.ChildNodes.Count == 1 &&
                                    oOrigFilesNd.ChildNodes[0].Attributes[0].InnerText == string.Empty)
                                {
                                    oOrigFileNd = oOrigFilesNd.ChildNodes[0];
                                    bAdd = false;
                                }
                                else
                                {
                                    oOrigFileNd = oOrigFilesNd.ChildNodes[0].CloneNode(true);
                                    bAdd = true;
                                }

                                SetAttribute(oOrigFileNd, "Name", strFileName);
                                SetAttribute(oOrigFileNd, "ReceivedDate", strRecddate);

                                if (bAdd)
                                {
                                    oOrigFilesNd.AppendChild(oOrigFileNd);
                                }

                            }

                            if (strTotalItemCount != string.Empty)
                            {
                                SetAttribute(oTopDceNode, "TotalItemCount", strTotalItemCount);
                            }
                            if(strFileTotalAmount != string.Empty)
                            {
                                try
                                {
                                    decimal decTotal = Convert.ToDecimal(strFileTotalAmount);
                                    strFileTotalAmount = string.Format("{0:C}", decTotal);
                                }
                                catch
                                {
                                }
                                SetAttribute(oTopDceNode, "TotalItemAmount", strFileTotalAmount);
                            }
                            return;
                        }
                        else
                        {
                            // Only file level duplicates need the file children elements

                            strNodeValue = "OriginalFiles";
                            XmlNode oOrigFilesNd = oTopDceNode.SelectSingleNode(strNodeValue);

                            // Non-file duplicates drop OriginalFiles, keeping only the file's own
                            // attributes.
                            oTopDceNode.RemoveChild(oOrigFilesNd);
                        }
                    }

                    bFileAdded = true;
                }
                oTopDceNode = null;
                oAtt = null;

                if (!bCLAdded)
                {
                    X937Record10 oCLHeader = (X937Record10)oCLHdr;

                    //--- Cash Letter ----------------------------
                    strNodeValue = "Duplicates/File/CashLetters";
                    XmlNode oCashLetterDceNode = m_oDuplicateXml.SelectSingleNode(strNodeValue);

                    XmlNode oCashLetterNd = null;
                    Boolean bAdd = false;
                    if (oCashLetterDceNode.ChildNodes.Count == 1 &&
                        oCashLetterDceNode.ChildNodes[0].Attributes[0].InnerText == string.Empty)
                    {
                        oCashLetterNd = oCashLetterDceNode.ChildNodes[0];
                        bAdd = false;
                    }
                    else
                    {
                        // Once the report's placeholder is used, a new cash letter node is cloned
                        // from the fresh template document and imported. oDceDoc is non-null only
                        // from the second call onward.
                        oCashLetterNd = oDceDoc.SelectSingleNode(strNodeValue).ChildNodes[0].CloneNode(true);
                        bAdd = true;
                    }

                    SetAttribute(oCashLetterNd, "PosInFile", oCLHeader.RelativeIndex.ToString());
                    SetAttribute(oCashLetterNd, "CLID", oCLHeader.CashLetterID.Data.Trim());
                    SetAttribute(oCashLetterNd, "CollectionType", oCLHeader.CollectionTypeIndicator.Data.Trim());
                    SetAttribute(oCashLetterNd, "InstRT", oCLHeader.ECEInstitutionRoutingNumber.Data.Trim());
                    SetAttribute(oCashLetterNd, "DestRT", oCLHeader.DestinationRoutingNumber.Data.Trim());
                    SetAttribute(oTopDceNode, "TotalItemCount", "");
                    SetAttribute(oTopDceNode, "TotalItemAmt", "");

                    if (bAdd)
                    {
                        oCashLetterDceNode.AppendChild(m_oDuplicateXml.ImportNode(oCashLetterNd, true));
                    }

                    bCLAdded = true;
                }

                if (!bBunAdded)
                {
                    X937Record20 oBundleHeader = (X937Record20)oBunHdr;

                    //--- Bundle ----------------------------
                    strNodeValue = "Duplicates/File/CashLetters/CashLetter[last()]/Bundles";
                    XmlNode oBundlesNd = m_oDuplicateXml.SelectSingleNode(strNodeValue);

                    XmlNode oBundleNd = null;
                    Boolean bAdd = false;
                    if (oBundlesNd.ChildNodes.Count == 1 &&
                        oBundlesNd.ChildNodes[0].Attributes[0].InnerText == string.Empty)
                    {
                        oBundleNd = oBundlesNd.ChildNodes[0];
                        bAdd = false;
                    }
                    else
                    {
                        oBundleNd = oBundlesNd.ChildNodes[0].CloneNode(true);
                        bAdd = true;
                    }

                    SetAttribute(oBundleNd, "PosInCL", oBundleHeader.RelativeIndex.ToString());
                    SetAttribute(oBundleNd, "BunID", oBundleHeader.BundleID.Data.Trim());
                    // The bundle date passes through DisplayFormattedData and Convert.ToDateTime.
                    // A value that does not parse throws, and the catch at the end silently drops
                    // the rest of this entry.
                    string strBunDate = oBundleHeader.BundleBusinessDate.DisplayFormattedData();
                    SetAttribute(oBundleNd, "BusinessDt", Convert.ToDateTime(strBunDate).ToString("yyyy-MM-dd"));
                    SetAttribute(oBundleNd, "CollectionType", oBundleHeader.CollectionTypeIndicator.Data.Trim());
                    SetAttribute(oTopDceNode, "TotalItemCount", "");
                    SetAttribute(oTopDceNode, "TotalItemAmt", "");

                    if (bAdd)
                    {
                        oBundlesNd.AppendChild(oBundleNd);
                    }

                    bBunAdded = true;
                }

                // Items -------------------------------
                if (!bItemAdded)
                {
                    string strAmt = "";
                    string strPayorRT = "";
                    string strSeqNum = "";

                    string strPosInBun = "";

                    // Only 25 and 31 items supply position, amount, payor routing number and
                    // sequence number; any other type leaves them empty.
                    switch (oItem.Type)
                    {
                        case X937RecordType.X937Record25:
                            X937Record25 oItem25 = (X937Record25)oItem;

                            strPosInBun = oItem25.RelativeIndex.ToString();

                            strAmt = oItem25.ItemAmount.DisplayFormattedData();

                            strPayorRT = oItem25.PayorBankRoutingNumber.Data.Trim();
                            strSeqNum = oItem25.ECEInstitutionItemSequenceNumber.Data.Trim();
                            break;
                        case X937RecordType.X937Record31:
                            X937Record31 oItem31 = (X937Record31)oItem;

                            strPosInBun = oItem31.RelativeIndex.ToString();

                            strAmt = oItem31.ItemAmount.DisplayFormattedData();

                            strPayorRT = oItem31.PayorBankRoutingNumber.Data.Trim();
                            strSeqNum = oItem31.ECEInstitutionItemSequenceNumber.Data.Trim();
                            break;
                    }

                    strNodeValue = "Duplicates/File/CashLetters/CashLetter[last()]/Bundles/Bundle[last()]/Items";
                    XmlNode oItemsNd = m_oDuplicateXml.SelectSingleNode(strNodeValue);

                    XmlNode oItemNd = null;
                    Boolean bAdd = false;

                    if (oItemsNd.ChildNodes.Count == 1 &&
                        oItemsNd.ChildNodes[0].Attributes[0].InnerText == string.Empty)
                    {
                        oItemNd = oItemsNd.ChildNodes[0];
                        bAdd = false;
                    }
                    else
                    {
                        // A cloned item node starts with a copy of the previous item's
                        // original-items list. The list is cut to one child and that child's
                        // attributes are blanked, so GetDuplicateItemData treats it as an empty
                        // placeholder.
                        oItemNd = oItemsNd.ChildNodes[0].CloneNode(true);
                        if (oItemNd.ChildNodes[0].ChildNodes.Count > 1)
                        {
                            XmlNode oTempNd = oItemNd.ChildNodes[0].ChildNodes[0].CloneNode(true);
                            oItemNd.ChildNodes[0].RemoveAll();
                            oItemNd.ChildNodes[0].AppendChild(oTempNd);
                        }
                        foreach (XmlAttribute oAttr in oItemNd.ChildNodes[0].ChildNodes[0].Attributes)
                        {
                            oAttr.InnerText = string.Empty;
                        }
                        bAdd = true;
                    }

                    SetAttribute(oItemNd, "PosInBun", strPosInBun);
                    SetAttribute(oItemNd, "DupType", eDupType.ToString());
                    SetAttribute(oItemNd, "PayorRT", strPayorRT);
                    SetAttribute(oItemNd, "SeqNum", strSeqNum);
                    SetAttribute(oItemNd, "Amt", strAmt);

                    if (bAdd)
                    {
                        oItemsNd.AppendChild(oItemNd);
                    }


                    //--- Original Items ---------------------------

                    GetDuplicateItemData(sqlConn, sqlTrans, eDupType, oItem, oItemNd, o52.ImageDataHash.Data, o52.IXImageDataHash.Data);


                    bItemAdded = true;
                }
            }
            catch (Exception)
            {
                //--- Leave empty.  If the user has a dce file that doesn't conform, we continue anyway.
            }
        }

        /// <summary>
        /// Lists under the item node's OriginalItems every other stored item of the same kind whose
        /// image has both matching hashes. Each entry carries its file, cash letter, bundle and
        /// sequence data, oldest file first. Only Image duplicates run a query; other types add
        /// nothing. The query uses the caller's transaction when both a connection and a
        /// transaction are given.
        /// </summary>
        private void GetDuplicateItemData(SqlConnection sqlConn, SqlTransaction sqlTrans, DuplicateType eDupType, 
            BaseRecord oItem, XmlNode oDupItemNd, string strImageHash, string strIXImageHash)
        {
            string strTable = string.Empty;
            string strJoinCol = string.Empty;

            int nID = oItem.ID;
            switch (oItem.Type)
            {
                case X937RecordType.X937Record25:
                    strTable = "_X937_25_Item";
                    strJoinCol = "ItemID";
                    break;
                case X937RecordType.X937Record31:
                    strTable = "_X937_31_ReturnItem";
                    strJoinCol = "ReturnItemID";
                    break;
            }

            string strExec = string.Empty;
            StringBuilder sb = new StringBuilder();
            ArrayList arParams = new ArrayList();

            if (eDupType == DuplicateType.Image)
            {
                sb.AppendFormat("SELECT DISTINCT fl.RecdDttm ,fl.FileName ,cl.CashLetterID ,bun.X937BundleID ,bun.BusinessDt, bun.CollectionTypeIndicator ,itm.SequenceNum  ,itm.{0} ", strJoinCol);
                sb.AppendFormat("FROM _X937_52_ImageViewData imgdata INNER JOIN _X937_50_ImageViewDetails imgdet ON imgdet.ImgDetailID = imgdata.ImgDetailID INNER JOIN {0} itm ON itm.{1} = imgdet.{1} ", strTable, strJoinCol);
                sb.Append("INNER JOIN _X937_20_Bundle bun ON bun.BundleID = itm.BundleID INNER JOIN _X937_10_CashLetter cl ON cl.CLID = bun.CLID INNER JOIN _X937_01_File fl ON fl.FileID = cl.FileID ");
                sb.Append("WHERE imgdata.IXImageDataHash = @IXImageDataHash ");
                sb.Append("AND imgdata.ImageDataHash = @ImageDataHash ");
                // The item itself is excluded by its row ID, so only other copies are listed.
                sb.AppendFormat("AND itm.{0} <> @ID ", strJoinCol);
                sb.Append("ORDER BY fl.RecdDttm ,fl.FileName ,cl.CashLetterID ,bun.X937BundleID ,bun.BusinessDt");
                strExec = sb.ToString();

                // A null IX hash is sent as SQL NULL, so under standard NULL comparison the
                // equality test matches no rows.
                arParams.Add(new SqlParameter("@IXImageDataHash", (object)strIXImageHash ?? DBNull.Value));
                arParams.Add(new SqlParameter("@ImageDataHash", (object)strImageHash ?? string.Empty));
                arParams.Add(new SqlParameter("@ID", nID));
            }

            if (strExec != string.Empty)
            {
                SqlDataReader oDbCmd = null;

                if (sqlTrans == null || sqlConn == null)
                {
                    oDbCmd = DBHelper.GetReader(m_strConnectionString, strExec, CommandType.Text, arParams);
                }
                else
                {
                    oDbCmd = DBHelper.GetReader(sqlConn, sqlTrans, strExec, CommandType.Text, arParams);
                }
                while (oDbCmd.Read())
                {
                    string strDateTime = string.Empty;
                    string strFile = string.Empty;
                    string strCLID = string.Empty;
                    string strBunID = string.Empty;
                    string strBusDate = string.Empty;
                    string strCollType = string.Empty;
                    string strSeqNum = string.Empty;

                    // A row with an unreadable column keeps empty strings for that field and every
                    // later one instead of failing.
                    try
                    {
                        strDateTime = oDbCmd.GetDateTime(oDbCmd.GetOrdinal("RecdDttm")).ToString("yyyy-MM-dd HH:mm:ss");
                        strFile = oDbCmd["FileName"].ToString();
                        strCLID = oDbCmd["CashLetterID"].ToString();
                        strBunID = oDbCmd["X937BundleID"].ToString();
                        strBusDate = oDbCmd.GetDateTime(oDbCmd.GetOrdinal("BusinessDt")).ToString("yyyy-MM-dd");
                        strCollType = oDbCmd["CollectionTypeIndicator"].ToString();
                        strSeqNum = oDbCmd["SequenceNum"].ToString();
                        oDbCmd[strJoinCol].ToString();
                    }
                    catch (Exception)
                    {
                    }

                    // OriginalItems
                    string strNodeValue = "OriginalItems";
                    XmlNode oOrigItemsNd = oDupItemNd.SelectSingleNode(strNodeValue);

                    XmlNode oOrigItemNd = null;
                    Boolean bAdd = false;
                    if (oOrigItemsNd.ChildNodes.Count == 1 &&
                        oOrigItemsNd.ChildNodes[0].Attributes[0].InnerText == string.Empty)
                    {
                        oOrigItemNd = oOrigItemsNd.ChildNodes[0];
                        bAdd = false;
                    }
                    else
                    {
                        oOrigItemNd = oOrigItemsNd.ChildNodes[0].CloneNode(true);
                        bAdd = true;
                    }

                    SetAttribute(oOrigItemNd, "ReceivedDt", strDateTime);
                    SetAttribute(oOrigItemNd, "FileName", strFile);
                    SetAttribute(oOrigItemNd, "CLID", strCLID);
                    SetAttribute(oOrigItemNd, "BunID", strBunID);
                    SetAttribute(oOrigItemNd, "BusinessDt", strBusDate);
                    SetAttribute(oOrigItemNd, "CollectionType", strCollType);
                    SetAttribute(oOrigItemNd, "SeqNum", strSeqNum);

                    if (bAdd)
                    {
                        oOrigItemsNd.AppendChild(oOrigItemNd);
                    }
                }
                oDbCmd.Close();
            }
        }

        /// <summary>
        /// Only updates attributes the node already has. A name the node lacks, or a null node, is
        /// ignored and nothing is created, so the template fixes the report's attribute set.
        /// </summary>
        private void SetAttribute(XmlNode oNd, string strName, string strValue)
        {
            if (oNd != null)
            {
                if (oNd.Attributes[strName] != null)
                {
                    oNd.Attributes[strName].InnerText = strValue;
                }
            }
        }

        private void ProcessData(ArrayList arRecList, string[] data)
        {
            // Builds one record from text fields that are already split, using the first field as
            // the record type code. It is appended to the given list without a file hash.
            BaseRecord recData = BaseRecord.GetRecord(
                            data[0],
                            m_strConnectionString, 
                            m_strFile,
                            m_strFileRestingPath,
                            m_eFileEncType,
                            m_eByteOrder,
                            "");
            recData.SetData(data);
            arRecList.Add(recData);
        }

        /// <summary>
        /// Marks each type 52 as front or rear from the view side of the nearest preceding type 50:
        /// ViewSideIndicator '0' means front and anything else rear. The flag resets to front after
        /// each 52, so a second 52 under the same 50, or one with no 50 before it, is treated as
        /// front. Any exception is rethrown with its message wrapped.
        /// </summary>
        private void TagFrontImages(LoadOptions o)
        {
            try
            {
                Boolean bFront = true;
                for (int n = 0; n < m_arRecList.Count; n++)
                {
                    BaseRecord r = (BaseRecord)m_arRecList[n];
                    switch (r.Type)
                    {
                        case X937RecordType.X937Record50:
                            bFront = ((X937Record50)r).ViewSideIndicator.Data == "0";
                            break;
                        case X937RecordType.X937Record52:
                            ((X937Record52)r).IsFrontImage = bFront;
                            bFront = true;
                            break;
                        default:
                            break;

                    }

                }
            }
            catch (Exception oEx)
            {
                throw new Exception(string.Format("Error collecting front image information, {0}.",
                    oEx.Message)); 
            }
        }
        /// <summary>
        /// Fills each return item with matching data from the records that follow it in the file.
        /// Walking backwards, values from 32, 35 and front 52 records are collected until the
        /// owning 31 is reached; they are copied onto it and then cleared for the next item. Does
        /// nothing unless vendor processing is on.
        /// </summary>
        private void Gather31MatchingInfo(LoadOptions o)
        {
            try
            {
                if (!o.ProcessVendors)
                {
                    return;
                }
                String str33Data = null;
                String strDate35 = null;
                String strSeqNum35 = null;
                String strRT35 = null;
                String strDate32 = null;
                String strSeqNum32 = null;
                String strRT32 = null;
                String strIDH52 = null;

                String strVendor = null;

                //--- Iterate records in reverse order to gather 
                //--- the record32/record35 information that belongs
                //--- to a return item
                for (int n = m_arRecList.Count - 1; n >= 0; n--)
                {
                    BaseRecord r = (BaseRecord)m_arRecList[n];
                    switch (r.Type)
                    {
                        case X937RecordType.X937Record31:

                            X937Record31 r31 = (X937Record31)r;

                            // Sequence numbers are trimmed, with null becoming empty. Dates,
                            // routing numbers and the hash are copied as collected and may be
                            // null.
                            r31.AccountNum32 = str33Data;
                            r31.BankDate35 = strDate35;
                            r31.SequenceNum35 = strSeqNum35.DefaultIfNullOrEmpty("").Trim();
                            r31.RoutingNum35 = strRT35;
                            r31.BankDate32 = strDate32;
                            r31.SequenceNum32 = strSeqNum32.DefaultIfNullOrEmpty("").Trim();
                            r31.RoutingNum32 = strRT32;
                            r31.ImageDataHash52 = strIDH52;
                            if (!String.IsNullOrEmpty(strVendor))
                            {
                                // A vendor found through a 32 deposit account marks the item with
                                // match type '1' and that vendor's ID.
                                r31.VendorMatchType.Data = 1.ToString();
                                r31.VendorIdentifier.Data = strVendor;
                            }

                            str33Data = null;
                            strDate35 = null;
                            strSeqNum35 = null;
                            strDate32 = null;
                            strSeqNum32 = null;
                            strRT35 = null;
                            strRT32 = null;
                            strVendor = null;
                            strIDH52 = null;

                            break;

                        case X937RecordType.X937Record32: //--- OFD

                            X937Record32 r32 = (X937Record32)r;
                            r32.FixDates();

                            // Compares trimmed deposit account numbers. Each match overwrites the
                            // earlier one, so the 32 nearest the 31 in file order decides the
                            // vendor.
                            foreach (Vendor v in GlobalSettings.Vendors)
                            {
                                if (v.Account.Trim() == r32.BOFDDepositAccountNumber.Data.Trim())
                                {
                                    strVendor = v.ID;
                                    break;
                                }
                            }
                            // Only the first matching 32 met going backwards is kept, which is the
                            // last one in file order whose BOFD routing number equals the
                            // endorsing routing number. 35 records have no such guard, so among
                            // them the one nearest the 31 wins.
                            if (strRT32 == null && r32.BOFDRoutingNumber.Data == o.EndorsingBankRoutingNum)
                            {
                                strSeqNum32 = r32.BOFDItemSequenceNumber.Data;
                                strDate32 = r32.BOFDBusinessDate.Data;
                                strRT32 = r32.BOFDRoutingNumber.Data;
                            }
                            break;

                        case X937RecordType.X937Record35: //--- BOFD

                            X937Record35 r35 = (X937Record35)r;
                            if (r35.EndorsingBankRoutingNumber.Data == o.EndorsingBankRoutingNum)
                            {
                                strSeqNum35 = r35.EndorsingBankItemSequenceNumber.Data;
                                strDate35 = r35.EndorsingBankEndorsementDate.Data;
                                strRT35 = r35.EndorsingBankRoutingNumber.Data;
                            }

                            break;
                        case X937RecordType.X937Record52:

                            X937Record52 r52 = (X937Record52)r;

                            // Each front 52 overwrites the hash, so the front image nearest the 31
                            // in file order is kept.
                            if (r52.IsFrontImage)
                            {
                                strIDH52 = r52.ImageDataHash.Data;
                            }

                            break;

                        default:
                            break;

                    }

                }
            }
            catch (Exception oEx)
            {
                throw new Exception(string.Format("Error collecting return item information, {0}.",
                    oEx.Message));
            }
        }
        /// <summary>
        /// Appends a generated type 28 after the last addendum of each forward item and sets that
        /// item's 25 addendum count. Example: for 25, 26, 28, 50, at the 28 one 28 and two addenda
        /// are counted; the next record is a 50, so a 28 numbered 2 is inserted and the 25's count
        /// becomes '3'. A 25 with no addenda followed by a 50 gets a 28 numbered 1 and count '1'.
        /// Runs only when AutoInsert28Records is set.
        /// </summary>
        private void Add28sToRecords(LoadOptions o)
        {
            try
            {
                if (!o.AutoInsert28Records)
                {
                    return;
                }
                int n28s = 0, nTotal28s = 0;
                int n25 = -1;
                // The endorsement date defaults to now until a 10 is seen; after that each new 28
                // takes the business date of the latest cash letter.
                DateTime dtCashLetter = System.DateTime.Now;
                for (int n = 0; n < m_arRecList.Count; n++)
                {
                    BaseRecord r = (BaseRecord)m_arRecList[n];
                    BaseRecord rNext = null;
                    if (n < m_arRecList.Count - 1)
                    {
                        rNext = (BaseRecord)m_arRecList[n + 1];
                    }

                    switch (r.Type)
                    {
                        case X937RecordType.X937Record10:
                            X937Record10 r10 = (X937Record10)r;
                            dtCashLetter = r10.CashLetterBusinessDate.Data.ToDateTime();
                            break;

                        case X937RecordType.X937Record25:
                            n25 = n;
                            n28s = 0;
                            nTotal28s = 0;
                            break;

                        case X937RecordType.X937Record28:
                            n28s++; //--- count addendum 28s
                            nTotal28s++; //--- count all addendums

                            break;

                        //--- type 28 not required within "subset of duplicate items" indicator, because bank may not have created

                        //Most banks will have a sub set of type 26/27 records, of which the Bank will not have created Type 28. 
                        //Also many legacy Check 21 images do not have Type 28 records , oddly placed in the file.

                        //It's not uncommon for banks to not create type 28 records for their own substitute check 
                        //processing and sometimes for receipt of image exchange items.

                        case X937RecordType.X937Record26:
                        case X937RecordType.X937Record27:
                            nTotal28s++; //--- count all addendums
                            break;

                    }

                    // An item ends where a record of type 25–28 is followed by a record outside
                    // that range. The inserted 28 is counted in both the 28 count and the total.
                    if (IsItemRecordType(r.Type) && !IsItemRecordType(rNext.Type))
                    {
                        //--- Next record is either a 50 or a type 25.  Meaning, this is the last addendum in a set....
                        nTotal28s++;

                        n28s++;

                        X937Record28 r28 = CreateRecord28(o, n28s, dtCashLetter);
                        m_arRecList.Insert(n + 1, r28);

                        // n25 holds the list position of the current item's 25. It is still valid
                        // because insertions only happen after it.
                        if (n25 == -1 || n25 >= m_arRecList.Count)
                        {
                            throw new Exception("Unable to update addendum count in item 25 record.");
                        }

                        ((X937Record25)m_arRecList[n25]).CheckDetailRecordAddendumCount.Data = nTotal28s.ToString();
                        nTotal28s = 0;
                        // Moves n past the inserted 28 so it is not counted again; the loop bound
                        // reads the updated Count.
                        n++;
                    }
                }
            }
            catch (Exception oEx)
            {
                throw new Exception(string.Format("Error occurred while inserting 28 records, {0}.",
                    oEx.Message)); 
            }
        }
        private Boolean IsItemRecordType(X937RecordType t)
        {
            // True for the records of a forward item's detail group: the 25 and its 26, 27 and 28
            // addenda.
            return t == X937RecordType.X937Record25 || t == X937RecordType.X937Record26
                            || t == X937RecordType.X937Record27 || t == X937RecordType.X937Record28;
        }
        private X937Record28 CreateRecord28(LoadOptions o, int n28s, DateTime dtCashLetter)
        {
            // Marked internal, which lets SaveX937File give it a generated sequence number and
            // routing number later; this method sets no sequence number.
            X937Record28 r28 = new X937Record28();
            r28.IsInternal = true;
            r28.CheckDetailAddendumCRecordNumber.Data = n28s.ToString();
            r28.EndorsingBankRoutingNumber.Data = o.EndorsingBankRoutingNum;
            r28.EndorsingBankEndorsementDate = dtCashLetter;
            r28.TruncationIndicator.Data = "N";
            r28.EndorsingBankConversionIndicator.Data = "0";
            r28.EndorsingBankCorrectionIndicator.Data = "0";
            r28.ReturnReason.Data = "";
            r28.UserField.Data = "";
            r28.Reserved.Data = "";
            String str_EndorsingBankIdentifier = o.EndorsingBankIdentifier.ToString();

            return r28;
        }

        /// <summary>
        /// Retrieves data from file at index nIndex with length of nLengthToRead.
        /// </summary>
        /// <returns>
        /// Returns a byte array containing the data retrieved from the file or
        /// null if any error occurred.
        /// </returns>
        public static byte[] GetVariableLengthDataFromFile(string strFileName,
            int nIndexInFile, int nLengthToRead)
        {
            // Returns null without error when the file is missing. Otherwise it opens the file
            // with read-write sharing, reads and closes it, and also closes it before rethrowing
            // on failure.
            byte[] abyVLD = null;

            FileStream oStream = null;
            try
            {
                if (File.Exists(strFileName))
                {
                    oStream = new FileStream(strFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                    abyVLD = GetVariableLengthDataFromFile(oStream, nIndexInFile, nLengthToRead);

                    oStream.Close();
                }
            }
            catch (Exception oExc)
            {
                if (oStream != null)
                {
                    oStream.Close();
                }
                throw oExc;
            }
            return abyVLD;
        }

        /// <summary>
        /// Retrieves data from file at index nIndex with length of nLengthToRead.
        /// </summary>
        /// <returns>
        /// Returns a byte array containing the data retrieved from the file or
        /// null if any error occurred.
        /// </returns>
        public static byte[] GetVariableLengthDataFromFile(FileStream oStream,
            int nIndexInFile, int nLengthToRead)
        {
            // The buffer is sized to the request. A read that returns zero bytes gives null, while
            // a short read returns the full-size array with zeros after the data read. Example:
            // asking for 100 bytes where 40 remain returns 100 bytes, the last 60 of them zero.
            byte[] abyVLD = new byte[nLengthToRead];

            try
            {
                oStream.Position = nIndexInFile;
                int nRead = oStream.Read(abyVLD, 0, nLengthToRead);

                if (nRead == 0)  //--- Not good if we read no bytes
                {
                    abyVLD = null;
                }
            }
            catch (Exception oExc)
            {
                throw oExc;
            }

            return abyVLD;
        }
        /// <summary>
        /// Walks backwards so each item's addenda are counted before its header is reached. 26, 27
        /// and 28 records go into the preceding 25's addendum count, and 32–35 records into the
        /// preceding 31's. Example: 25, 26, 28, 50, 52 sets the 25's count to '2'. Null entries are
        /// skipped, and failures are rethrown with the record type being handled.
        /// </summary>
        internal static void RecountAddendumRecords(ArrayList arRecList)
        {
            X937RecordType eType = X937RecordType.X937Record01;
            try
            {
                int n28Count = 0, n34Count = 0;

                //--- Loop backwards to get addendum counts
                for (int n = arRecList.Count - 1; n >= 0; n--)
                {
                    BaseRecord r = (BaseRecord)arRecList[n];
                    if (r == null)
                    {
                        continue;
                    }
                    eType = r.Type;
                    switch (r.Type)
                    {
                        case X937RecordType.X937Record26:
                        case X937RecordType.X937Record27:
                        case X937RecordType.X937Record28:
                            n28Count++;
                            break;
                        case X937RecordType.X937Record25:
                            X937Record25 r25 = (X937Record25)r;
                            r25.CheckDetailRecordAddendumCount.Data = n28Count.ToString();
                            n28Count = 0;
                            break;
                        case X937RecordType.X937Record32:
                        case X937RecordType.X937Record33:
                        case X937RecordType.X937Record34:
                        case X937RecordType.X937Record35:
                            n34Count++;
                            break;

                        case X937RecordType.X937Record31:
                            X937Record31 r31 = (X937Record31)r;
                            r31.ReturnRecordAddendumCount.Data = n34Count.ToString();
                            n34Count = 0;
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception oX)
            {
                throw new Exception(string.Format("RecountAddendumRecords Record:{0} {1}", eType, oX.ToString()));
            }

        }
        /// <summary>
        /// A linear count; every entry must be non-null, since each is cast and its Type read.
        /// </summary>
        internal static int CountRecords(ArrayList arRecList, X937RecordType recType)
        {
            int n = 0;
            for (int i = 0; i < arRecList.Count; i++)
            {
                if(((BaseRecord)arRecList[i]).Type == recType)
                {
                    n++;
                }
            }

            return n;
        }
        /// <summary>
        /// One forward pass that sums items and images and writes the sums into each control record
        /// as it is reached. The 70 gets the bundle's figures, the 90 the cash letter's and the 99
        /// the file's, each sum then resetting. 25 and 31 records count as items and add their
        /// amounts; 52 records count as images. Example: a bundle with items of 1000 and 250 gets
        /// BundleTotalAmount '1250' and ItemsWithinBundleCount '2'.
        /// </summary>
        internal static void RecalcControlRecords(ArrayList arRecList)
        {
            X937RecordType eType = X937RecordType.X937Record01;
            try
            {
                // The total record count is the list length, including any null entries skipped
                // below.
                int nTotalRecs = arRecList.Count;
                int nTotalItems = 0;
                double fItemTotal = 0.0;

                int n10 = 0;
                int n20 = 0;

                int nBundleItems = 0;
                int nCashItems = 0;
                int nCashImages = 0;

                int nCashMICRValid = 0;
                int nBundleMICRValid = 0;

                int nBundleImages = 0;
                double fBundleTotal = 0.0;
                double fMICRValidBundle = 0.0;

                double fCashTotal = 0.0;
                double fMICRValidCash = 0.0;

                foreach (BaseRecord r in arRecList)
                {
                    if (r == null)
                    {
                        continue;
                    }
                    eType = r.Type;
                    switch (r.Type)
                    {
                        case X937RecordType.X937Record26:
                        case X937RecordType.X937Record27:
                        case X937RecordType.X937Record28:
                        case X937RecordType.X937Record75:
                        case X937RecordType.X937Record85:
                            //--- These records do not contribute to the Control Records
                            break;

                        case X937RecordType.X937Record10:
                            n10++;
                            break;

                        case X937RecordType.X937Record20:
                            n20++;
                            break;

                        case X937RecordType.X937Record25:
                            nBundleItems++;
                            nCashItems++;
                            nTotalItems++;
                            X937Record25 r25 = (X937Record25)r;

                            fBundleTotal += (r25.ItemAmount.Data.ToDouble());
                            fCashTotal += (r25.ItemAmount.Data.ToDouble());
                            fItemTotal += (r25.ItemAmount.Data.ToDouble());
                            // Only forward items with MICR valid indicator '1' add to the bundle's
                            // MICR-valid total; return items never do.
                            if (r25.MICRValidIndicator.Data == "1")
                            {
                                fMICRValidBundle += (r25.ItemAmount.Data.ToDouble());
                            }
                            break;

                        case X937RecordType.X937Record31:
                            nBundleItems++;
                            nCashItems++;
                            nTotalItems++;
                            X937Record31 r31 = (X937Record31)r;

                            fBundleTotal += (r31.ItemAmount.Data.ToDouble());
                            fCashTotal += (r31.ItemAmount.Data.ToDouble());
                            fItemTotal += (r31.ItemAmount.Data.ToDouble());
                            break;

                        case X937RecordType.X937Record52:
                            nCashImages++;
                            nBundleImages++;
                            break;

                        case X937RecordType.X937Record70:

                            X937Record70 r70 = (X937Record70)r;

                            r70.ItemsWithinBundleCount.Data = nBundleItems.ToString();
                            // Amounts are written with double.ToString, so a whole sum such as
                            // 1250 is written without a decimal point.
                            r70.MICRValidTotalAmount.Data = fMICRValidBundle.ToString();
                            r70.BundleTotalAmount.Data = fBundleTotal.ToString();
                            r70.ImagesWithinBundleCount.Data = nBundleImages.ToString();
                            nBundleItems = 0;
                            nBundleImages = 0;
                            fBundleTotal = 0.0;
                            fMICRValidBundle = 0.0;

                            break;

                        case X937RecordType.X937Record90:

                            X937Record90 r90 = (X937Record90)r;
                            r90.ItemsWithinCashLetterCount.Data = nCashItems.ToString();
                            r90.CashLetterTotalAmount.Data = fCashTotal.ToString();
                            r90.ImagesWithinCashLetterCount.Data = nCashImages.ToString();
                            // Bundles are counted per cash letter and cash letters per file, and
                            // each count resets once its control record is written.
                            r90.BundleCount.Data = n20.ToString();
                            n20 = 0;
                            nCashItems = 0;
                            nCashImages = 0;
                            fCashTotal = 0.0;

                            break;

                        case X937RecordType.X937Record99:

                            X937Record99 r99 = (X937Record99)r;
                            r99.TotalItemCount.Data = nTotalItems.ToString();
                            r99.TotalRecordCount.Data = nTotalRecs.ToString();
                            r99.FileTotalAmount.Data = fItemTotal.ToString();
                            r99.CashLetterCount.Data = n10.ToString();
                            n10 = 0;
                            nTotalItems = 0;
                            fItemTotal = 0.0;
                            break;
                    }
                }
            }
            catch (Exception oX)
            {
                throw new Exception(string.Format("Record:{0} {1}", eType, oX.ToString()));
            }
        }
        /// <summary>
        /// Splits the name on '-' and '_'. When the second part is INPUT in any case, the
        /// upper-cased first part is returned if it is a configured vendor. Example:
        /// 'ab_input_x.dat' gives 'AB' when vendor AB exists. Anything else, including a name with
        /// no separator, returns empty.
        /// </summary>
        public static String GetVendorIDFromFile(string file)
        {
            string strVendor = "";
            try
            {
                string[] str = file.Split('-', '_');
                if (str[1].ToUpper() == "INPUT")
                {
                    strVendor = str[0].ToUpper();
                    if (!GlobalSettings.VendorExists(strVendor))
                    {
                        strVendor = "";
                    }
                }
            }
            catch (Exception)
            {
            }

            return strVendor;
        }

        /// <summary>
        /// Upper-cases the file name. Only when vendor processing is on and the name begins with a
        /// vendor token, then '-' or '_', then INPUT, is VendorIdentifier set from it. An unknown
        /// vendor sets MissingVendor and returns false. A name that does not match leaves
        /// VendorIdentifier unchanged and returns true.
        /// </summary>
        internal Boolean ProcessVendorInFileName(LoadOptions o)
        {
            string oFi = Path.GetFileName(o.SourceFileName).ToUpper();
            Regex regVendor = new Regex("^[^_-]+[_-]INPUT"); //--- <vendorID> - INPUT - [whatever]
            if (o.ProcessVendors && regVendor.IsMatch(oFi))
            {
                VendorIdentifier = GetVendorIDFromFile(oFi);
                if (String.IsNullOrWhiteSpace(VendorIdentifier))
                {
                    LastOperationResult = ResultCode.MissingVendor;
                    ErrorMessage = string.Format("File name does not start with Vendor code followed by -INPUT (e.g. {0}-INPUT). Cannot load {1}", "xx", Path.GetFileName(o.SourceFileName));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Clears the record list and the duplicate entries, drops the duplicate report and forces
        /// a full garbage collection. The instance can still be used afterwards, since the lists
        /// are cleared rather than released.
        /// </summary>
        public void Dispose()
        {
            m_arRecList.Clear();
            m_arDuplicateImages.Clear();
            m_oDuplicateXml = null;
            GC.Collect();
        }
    }

}
