/*
 * Loads the image offsets, lengths and file details for one item or summary record, identified by
 * ID and record type, from a stored procedure. The constructor sets only the key. Open must run
 * before the other properties hold anything but defaults. Open reports success as a bool instead
 * of throwing, because every exception inside the query is caught and dropped.
 */
namespace MelsaRia.X9SQL.Query
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Collections;

    using MelsaRia.X9SQL.Utils;

    /// <summary>
    /// Summary of X9Bundle or X9CashLetter or ReturnCreditBundle or ReturnCreditCashLetter
    /// </summary>
    internal class ItemImageFileSummary
    {
        private int m_nID;
        private string m_strRecordType;
        /// <summary>
        /// Front and rear image positions are kept as index and length pairs, as returned by the
        /// procedure.
        /// </summary>
        private int m_nFrontImageDataIndex;
        private int m_nFrontImageDataLength;
        private int m_nRearImageDataIndex;
        private int m_nRearImageDataLength;
        private string m_strFileURL;
        private string m_strFileName;
        private int m_nFileID;
        private int m_nCLID;
        private int m_nBundleID;

        public ItemImageFileSummary(int nID, string strRecordType)
        {
            m_nID = nID;
            m_strRecordType = strRecordType;
        }

        public int ID { get { return m_nID; } }
        public string RecordType { get { return m_strRecordType; } }
        public int FrontImageDataIndex { get { return m_nFrontImageDataIndex; } }
        public int FrontImageDataLength { get { return m_nFrontImageDataLength; } }
        public int RearImageDataIndex { get { return m_nRearImageDataIndex; } }
        public int RearImageDataLength { get { return m_nRearImageDataLength; } }
        public string FileURL { get { return m_strFileURL; } }
        public string FileName { get { return m_strFileName; } }
        public int FileID { get { return m_nFileID; } }
        public int CLID { get { return m_nCLID; } }
        public int BundleID { get { return m_nBundleID; } }

        public bool Open(string strDBConnection)
        {
            bool bRet = false;
            // An empty connection string, an ID of zero or less, or an empty record type skips the
            // query, and Open returns false.
            if (strDBConnection != string.Empty &&
                m_nID > 0 &&
                m_strRecordType != string.Empty)
            {
                SqlDataReader sdr = null;
                try
                {
                    ArrayList p = new ArrayList();
                    p.Add(new SqlParameter("@ID", m_nID));
                    p.Add(new SqlParameter("@RecordType", m_strRecordType));
                    sdr = DBHelper.GetReader(strDBConnection, "_X937_GetItemImageAndFileDetail", CommandType.StoredProcedure, p);
                    // Only the first row is read; any further rows are ignored.
                    if (sdr != null && sdr.Read())
                    {
                        // ID and RecordType are overwritten with the values the procedure returns,
                        // not kept from the constructor.
                        m_nID = Convert.ToInt32(sdr["ID"]);
                        m_strRecordType = Convert.ToString(sdr["RecordType"]);
                        m_nFrontImageDataIndex = Convert.ToInt32(sdr["FrontImageDataIndex"]);
                        m_nFrontImageDataLength = Convert.ToInt32(sdr["FrontImageDataLength"]);
                        m_nRearImageDataIndex = Convert.ToInt32(sdr["RearImageDataIndex"]);
                        m_nRearImageDataLength = Convert.ToInt32(sdr["RearImageDataLength"]);
                        m_strFileURL = Convert.ToString(sdr["FileURL"]);
                        m_strFileName = Convert.ToString(sdr["FileName"]);
                        // Convert.ToInt32 throws on a DBNull column, which the catch swallows, so
                        // Open returns false with the fields assigned before that column already
                        // set.
                        m_nFileID = Convert.ToInt32(sdr["FileID"]);
                        m_nCLID = Convert.ToInt32(sdr["CLID"]);
                        m_nBundleID = Convert.ToInt32(sdr["BundleID"]);
                        bRet = true;
                    }
                    // Runs only when no exception came first; after a throw above the finally
                    // block closes the reader.
                    sdr.Close();
                    p.Clear();
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (sdr != null)
                        sdr.Close();
                }
            }
            // True only when a row was read and every column converted.
            return bRet;
        }
    }
}
