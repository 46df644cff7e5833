/*
 * Collects the timing, counts and result for loading one file and writes them as a row through the
 * "_FileLoadLog_INSERT" stored procedure. It can also remove a file's data through "_DeleteFile".
 * Callers fill the public properties and then call Save. Save builds the SqlParameters and hands
 * them to ExecuteStoredProc, which opens a new connection for each call, reads the output values
 * back, and records failures in ErrorMessage instead of throwing. ToString renders the same
 * figures as a tab-separated report and adds details from the 01 and 99 records when those have
 * been assigned.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Collections;

using MelsaRia.X9SQL.ICL;

namespace MelsaRia.X9SQL.Import
{
    public class LoadStatistics : IDisposable
    {
        /// <summary>
        /// ID and FileID start at -1. ExecuteStoredProc reads an ID of -1 as "no log row yet", and
        /// PurgeFileRecords skips a file ID of -1. Start and End both take the construction time
        /// until a caller sets them.
        /// </summary>
        public LoadStatistics(string strConn)
        {
            m_strConn = strConn;

            m_nID = -1;
            m_nFileID = -1;
            m_strFileName = "";
            m_dtStart = System.DateTime.Now;
            m_dtEnd = System.DateTime.Now;
            m_nOverallDuration = 0;
            m_nParseDuration = 0;
            m_nSaveDuration = 0;
            m_nFileRecordCount = 0;
            m_nRecordsSaved = 0;
            m_nItemsSaved = 0;
            m_nNumOpsThisInstance = 0;
            m_eResult = ResultCode.Success;
            m_strErrorMessage = "";
            m_nRecordsSavedPerSecond = 0;
            m_nItemsSavedPerSecond = 0;
            DuplicateItemCount = 0;
        }

        #region Fields

        private int m_nID;
        private int m_nFileID;
        private string m_strFileName;
        private DateTime m_dtStart;
        private DateTime m_dtEnd;
        private int m_nOverallDuration;
        private int m_nParseDuration;
        private int m_nSaveDuration;
        private int m_nFileRecordCount;
        private int m_nRecordsSaved;
        private int m_nRecordsSavedPerSecond;
        private int m_nItemsSavedPerSecond;
        private int m_nItemsSaved;

        private int m_nNumOpsThisInstance;

        private ResultCode m_eResult;
        /// <summary>
        /// Not set in the constructor, so it starts at the int default of 0.
        /// </summary>
        private int m_nNumDupImages;
        private string m_strErrorMessage;

        private string m_strConn;
        /// <summary>
        /// Null until a caller assigns a list; the DuplicateImages getter hides the null.
        /// </summary>
        private ArrayList m_arDuplicateImages;
        /// <summary>
        /// Both records are set only through the internal write-only properties below and are read
        /// only by ToString.
        /// </summary>
        private X937Record01 m_o01;
        private X937Record99 m_o99;

        public int DuplicateItemCount { get; set; }

        /// <summary>
        /// These two flags appear in ToString but are not sent by Save.
        /// </summary>
        private bool m_bContainsForwardItems;
        private bool m_bContainsReturnItems;

        #endregion
        #region Properties

        public int ID
        {
            get
            {
                return (m_nID);
            }
        }

        public int FileID
        {
            get { return m_nFileID; }
            set { m_nFileID = value; }
        }

        /// <summary>
        /// When no list has been assigned, each read returns a new empty ArrayList that is not
        /// stored, so items added to it are lost and ToString still prints no details; assign a
        /// list through the setter instead.
        /// </summary>
        public ArrayList DuplicateImages
        {
            get
            {
                if (m_arDuplicateImages == null)
                    return (new ArrayList());
                else
                    return (m_arDuplicateImages);
            }
            set
            {
                m_arDuplicateImages = value;
            }
        }

        public bool ContainsForwardItems
        {
            get
            {
                return m_bContainsForwardItems;
            }
            set
            {
                m_bContainsForwardItems = value;
            }
        }

        public bool ContainsReturnItems
        {
            get
            {
                return m_bContainsReturnItems;
            }
            set
            {
                m_bContainsReturnItems = value;
            }
        }

        /// <summary>
        /// Write-only: nothing outside ToString reads the record back.
        /// </summary>
        internal X937Record01 Record01
        {
            set
            {
                m_o01 = value;
            }
        }

        internal X937Record99 Record99
        {
            set
            {
                m_o99 = value;
            }
        }

        public int DuplicateImageCount
        {
            get { return m_nNumDupImages; }
            set { m_nNumDupImages = value; }
        }

        public string FileName
        {
            get { return m_strFileName; }
            set { m_strFileName = value; }
        }

        public DateTime Start
        {
            get { return m_dtStart; }
            set { m_dtStart = value; }
        }

        public DateTime End
        {
            get { return m_dtEnd; }
            set { m_dtEnd = value; }
        }

        /// <summary>
        /// Stored as given; neither rate is worked out from RecordsSaved and SaveDuration in this
        /// class.
        /// </summary>
        public int RecordsSavedPerSecond
        {
            get { return m_nRecordsSavedPerSecond; }
            set { m_nRecordsSavedPerSecond = value; }
        }

        public int ItemsSavedPerSecond
        {
            get { return m_nItemsSavedPerSecond; }
            set { m_nItemsSavedPerSecond = value; }
        }

        /// <summary>
        /// The three durations are sent as plain ints, and ToString labels them as seconds.
        /// </summary>
        public int OverallDuration
        {
            get { return m_nOverallDuration; }
            set { m_nOverallDuration = value; }
        }

        public int ParseDuration
        {
            get { return m_nParseDuration; }
            set { m_nParseDuration = value; }
        }

        public int SaveDuration
        {
            get { return m_nSaveDuration; }
            set { m_nSaveDuration = value; }
        }

        public int FileRecordCount
        {
            get { return m_nFileRecordCount; }
            set { m_nFileRecordCount = value; }
        }

        public int RecordsSaved
        {
            get { return m_nRecordsSaved; }
            set { m_nRecordsSaved = value; }
        }

        public int ItemsSaved
        {
            get { return m_nItemsSaved; }
            set { m_nItemsSaved = value; }
        }

        public int NumberOfOperationsDuringInstance
        {
            get { return m_nNumOpsThisInstance; }
            set { m_nNumOpsThisInstance = value; }
        }

        public ResultCode Result
        {
            get { return m_eResult; }
            set { m_eResult = value; }
        }

        public string ErrorMessage
        {
            get { return m_strErrorMessage; }
            set { m_strErrorMessage = value; }
        }


        #endregion
        #region Methods

        /// <summary>
        /// Deletes by file ID through "_DeleteFile" and returns nothing. A failure shows only as a
        /// new ErrorMessage, because ExecuteStoredProc catches its own exceptions and its bool
        /// result is dropped here. bAppendParams is false, so no output parameters are read and ID
        /// is left alone.
        /// </summary>
        public void PurgeFileRecords(int nFileID)
        {
            if (nFileID != -1)
            {
                try
                {
                    string strSPName = "_DeleteFile";

                    ArrayList colParams = new ArrayList();

                    SqlParameter param = null;

                    param = new SqlParameter("@FileID", SqlDbType.Int);
                    param.Value = nFileID;
                    colParams.Add(param);

                    ExecuteStoredProc(strSPName, colParams, false);
                }
                catch (Exception ex)
                {
                    m_strErrorMessage = ex.Message;
                }
            }
        }

        public bool Save()
        {
            bool bSuccess = false;
            try
            {
                ///////////////////////////////////////////////////
                // Execute the SP to save the record
                //
                string strSPName = "_FileLoadLog_INSERT";

                ArrayList colParams = new ArrayList();

                SqlParameter param = null;

                param = new SqlParameter("@FileID", SqlDbType.Int);
                param.Value = m_nFileID;
                colParams.Add(param);

                param = new SqlParameter("@FileName", SqlDbType.VarChar);
                param.Value = m_strFileName;
                colParams.Add(param);

                // SmallDateTime holds values only to the minute, so the seconds of Start and End
                // are not kept in the row.
                param = new SqlParameter("@StartDttm", SqlDbType.SmallDateTime);
                param.Value = m_dtStart;
                colParams.Add(param);

                param = new SqlParameter("@EndDttm", SqlDbType.SmallDateTime);
                param.Value = m_dtEnd;
                colParams.Add(param);

                param = new SqlParameter("@OverallDuration", SqlDbType.Int);
                param.Value = m_nOverallDuration;
                colParams.Add(param);

                param = new SqlParameter("@ParseDuration", SqlDbType.Int);
                param.Value = m_nParseDuration;
                colParams.Add(param);

                param = new SqlParameter("@SaveDuration", SqlDbType.Int);
                param.Value = m_nSaveDuration;
                colParams.Add(param);

                param = new SqlParameter("@FileRecordCount", SqlDbType.Int);
                param.Value = m_nFileRecordCount;
                colParams.Add(param);

                param = new SqlParameter("@RecordsSaved", SqlDbType.Int);
                param.Value = m_nRecordsSaved;
                colParams.Add(param);

                param = new SqlParameter("@ItemsSaved", SqlDbType.Int);
                param.Value = m_nItemsSaved;
                colParams.Add(param);

                param = new SqlParameter("@NumOpsThisInstance", SqlDbType.Int);
                param.Value = m_nNumOpsThisInstance;
                colParams.Add(param);

                param = new SqlParameter("@DupImageCount", SqlDbType.Int);
                param.Value = m_nNumDupImages;
                colParams.Add(param);

                param = new SqlParameter("@DupItemCount", SqlDbType.Int);
                param.Value = DuplicateItemCount;
                colParams.Add(param);

                // The result is sent as the enum member's name, e.g. "Success", not as its number.
                param = new SqlParameter("@Result", SqlDbType.VarChar);
                param.Value = m_eResult.ToString();
                colParams.Add(param);

                param = new SqlParameter("@ErrorMessage", SqlDbType.VarChar);
                param.Value = m_strErrorMessage;
                colParams.Add(param);

                param = new SqlParameter("@RecordsSavedPerSecond", SqlDbType.Int);
                param.Value = m_nRecordsSavedPerSecond;
                colParams.Add(param);

                param = new SqlParameter("@ItemsSavedPerSecond", SqlDbType.Int);
                param.Value = m_nItemsSavedPerSecond;
                colParams.Add(param);

                // The two output parameters must be in the list: ExecuteStoredProc reads "@nNewID"
                // and "@nErr" back by name when bAppendParams is true.
                param = new SqlParameter("@nNewID", SqlDbType.Int);
                param.Direction = ParameterDirection.Output;
                colParams.Add(param);

                param = null;
                param = new SqlParameter("@nErr", SqlDbType.Int);
                param.Direction = ParameterDirection.Output;
                colParams.Add(param);

                param = null;

                // true makes ExecuteStoredProc read @nNewID and @nErr after the call.
                bSuccess = ExecuteStoredProc(strSPName, colParams, true);

                for (int i = 0; i < colParams.Count; i++)
                    colParams[i] = null;

                colParams = null;
            }
            catch (Exception e)
            {
                bSuccess = false;
                m_strErrorMessage = "Exception encountered during BaseRecord.Save().  Message: " + e.Message;
            }

            return bSuccess;
        }

        /// <summary>
        /// Adds the parameters in list order to a new stored-procedure command on a new connection
        /// and runs it with ExecuteNonQuery. Exceptions are turned into a false result with the
        /// message stored in ErrorMessage. The same SqlParameter objects are attached to this
        /// command, so a list is built fresh for each call in both callers.
        /// </summary>
        private bool ExecuteStoredProc(string strSPName, ArrayList colParams, bool bAppendParams)
        {
            bool bSuccess = false;
            try
            {
                SqlConnection oConn = new SqlConnection(m_strConn);

                SqlCommand oCmd = new SqlCommand(strSPName, oConn);
                oCmd.CommandType = CommandType.StoredProcedure;
                oCmd.CommandText = strSPName;

                foreach (SqlParameter param in colParams)
                    oCmd.Parameters.Add(param);

                oConn.Open();
                oCmd.ExecuteNonQuery();

                // Without bAppendParams, true means only that the call did not throw.
                bSuccess = true;

                if (bAppendParams)
                {
                    ///////////////////////////////////////////////////
                    // Set Properties based on output params
                    //

                    // set the ID (calling class has set the ID to -1 if it's a new record)
                    if (m_nID == -1)
                        m_nID = (int)(oCmd.Parameters["@nNewID"].Value);	// It's a new record that was just inserted in Save, so store the identity

                    // A nonzero @nErr overrides the earlier success. If the procedure leaves
                    // either output NULL, its value is DBNull and the int cast throws, which the
                    // catch below turns into false.
                    if ((int)(oCmd.Parameters["@nErr"].Value) != 0)
                    {
                        bSuccess = false;
                        m_strErrorMessage = "Stored Proc returned an error.  (SP Name: " + strSPName + ")";
                    }
                    else
                        bSuccess = true;
                }
                oCmd.Dispose();
                oConn.Dispose();
            }
            catch (Exception e)
            {
                bSuccess = false;
                m_strErrorMessage = "Exception encountered during LogLoadStats.ExecuteStoredProc().  Message: " + e.Message;
            }
            return bSuccess;
        }

        #region ToString

        /// <summary>
        /// The "ID" line shows FileID, not the log row's ID. The 01 and 99 sections are included
        /// only when those records were assigned, and the duplicate item count is printed only
        /// inside the 99 section.
        /// </summary>
        public override string ToString()
        {
            StringBuilder oResult = new StringBuilder();

            oResult.AppendFormat("File:\t\t{0}", m_strFileName);
            oResult.Append(System.Environment.NewLine);
            oResult.AppendFormat("ID:\t\t{0}", m_nFileID.ToString());
            oResult.Append(System.Environment.NewLine);
            oResult.AppendFormat("Result:\t{0}", m_eResult.ToString());
            oResult.Append(System.Environment.NewLine); oResult.Append(System.Environment.NewLine);

            if (m_o01 != null)
            {
                oResult.AppendFormat("Origin Name:\t{0}", m_o01.ImmediateOriginName.Data.ToString());
                oResult.Append(System.Environment.NewLine);
                oResult.AppendFormat("Origin RT:\t{0}", m_o01.ImmediateOriginRoutingNumber.Data.ToString());
                oResult.Append(System.Environment.NewLine);
            }

            if (m_o99 != null)
            {
                oResult.AppendFormat("Total Amt:\t{0}", m_o99.FileTotalAmount.DisplayFormattedData());
                oResult.Append(System.Environment.NewLine);
                // If the count data can't be converted to an int, Convert.ToInt32 throws and
                // ToString fails with it.
                int nCount = Convert.ToInt32(m_o99.CashLetterCount.Data);
                oResult.AppendFormat("Cash Letter Count:\t{0}", nCount.ToString());
                oResult.Append(System.Environment.NewLine);
                nCount = Convert.ToInt32(m_o99.TotalItemCount.Data);
                oResult.AppendFormat("Item Count:\t{0}", nCount.ToString());
                oResult.Append(System.Environment.NewLine);
                oResult.AppendFormat("Duplicate Item Count:\t{0}", DuplicateItemCount);
                oResult.Append(System.Environment.NewLine);
            }
            oResult.AppendFormat("Forward Items Present:\t{0}", GetBoolDesc(m_bContainsForwardItems));
            oResult.Append(System.Environment.NewLine);
            oResult.AppendFormat("Return Items Present:\t{0}", GetBoolDesc(m_bContainsReturnItems));
            oResult.Append(System.Environment.NewLine);
            oResult.Append(System.Environment.NewLine);

            oResult.AppendFormat("Overall Duration:\t{0} seconds", m_nOverallDuration);
            oResult.Append(System.Environment.NewLine);
            oResult.AppendFormat("Parse:\t\t{0} seconds", this.ParseDuration);
            oResult.Append(System.Environment.NewLine);
            oResult.AppendFormat("Save:\t\t{0} seconds", this.SaveDuration);
            oResult.Append(System.Environment.NewLine);
            oResult.Append(System.Environment.NewLine);

            oResult.AppendFormat("Records in File:\t{0}", m_nFileRecordCount);
            oResult.Append(System.Environment.NewLine);
            oResult.AppendFormat("Records Inserted:\t{0}", m_nRecordsSaved);
            oResult.Append(System.Environment.NewLine);
            oResult.AppendFormat("Items Inserted:\t{0}", m_nItemsSaved);
            oResult.Append(System.Environment.NewLine);
            oResult.Append(System.Environment.NewLine);

            oResult.AppendFormat("Recs Saved/Sec:\t{0}", m_nRecordsSavedPerSecond);
            oResult.Append(System.Environment.NewLine);
            oResult.AppendFormat("Items Saved/Sec:\t{0}", m_nItemsSavedPerSecond);
            oResult.Append(System.Environment.NewLine);
            oResult.AppendFormat("Error Message:\t{0}", ErrorMessage);
            oResult.Append(System.Environment.NewLine);
            // Details are numbered from 1, e.g. "1. ", "2. "; the foreach casts each entry to
            // string, so a non-string entry in the list throws InvalidCastException.
            if (m_arDuplicateImages != null && m_arDuplicateImages.Count > 0)
            {
                oResult.Append(System.Environment.NewLine);
                oResult.Append("\tDuplicate Image Details:");
                oResult.Append(System.Environment.NewLine);
                int nCount = 0;
                foreach (string strInfo in m_arDuplicateImages)
                {
                    nCount++;
                    oResult.AppendFormat("\t  {0}. {1}", nCount.ToString(), strInfo);
                    oResult.Append(System.Environment.NewLine);
                }
            }

            return oResult.ToString();
        }

        /// <summary>
        /// Gives "YES" or "NO" rather than the "True"/"False" that bool.ToString would print.
        /// </summary>
        private string GetBoolDesc(bool bValue)
        {
            if (bValue)
                return "YES";
            else
                return "NO";
        }

        #endregion

        #endregion

        /// <summary>
        /// The class holds no connection between calls, since ExecuteStoredProc creates its own, so
        /// disposing only suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
