/*
 * Holds the shared behaviour for fixed-layout records of a check exchange file, each record
 * keeping its values in an array of X9SQLField objects. Data moves through the fields in three
 * ways: Parse fills them from raw record bytes, PopulateFromDB fills them from a SqlDataReader
 * row, and Write sends them to a MyBinaryWriter. Save turns the fields into parameters of a stored
 * procedure named after m_strTableName, and ExecuteStoredProc runs it with busy retries before
 * copying output values, the new ID and the error code back into the record. GetRecord maps a
 * two-character type code to a concrete record class, and the protected helpers check character
 * classes, dates, times and routing numbers.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;

using MelsaRia.X9SQL.Utils;
using MelsaRia.X9SQL.Export;

using MelsaRia.X9Lib;
using MelsaRia.Tools.Sql;
using MelsaRia.Tools.Extensions;

namespace MelsaRia.X9SQL.ICL
{
    /// <summary>
    /// Base for every record type that GetRecord can build; derived types supply Type, FieldCount,
    /// Valid and the field array.
    /// </summary>
    public abstract class BaseRecord
    {
        // protected members
        protected string m_strRecType;
        /// <summary>
        /// Connection string used for logging and, when Save gets no connection and transaction,
        /// for opening a private connection.
        /// </summary>
        protected string m_strConn;
        /// <summary>
        /// Fields in record order; Parse, Write, PopulateFromDB and SetData all index it in step
        /// with FieldCount.
        /// </summary>
        protected X9SQLField[] m_arFields;
        /// <summary>
        /// Extra fields that Save also sends as stored procedure parameters; may be null, in which
        /// case they are skipped.
        /// </summary>
        protected X9SQLField[] m_arMiscParams;
        protected string m_strErrorMessage;
        /// <summary>
        /// Record length, 80 by default.
        /// </summary>
        protected int m_nLength;
        protected FileEncodingType m_eFileEncType;

        // private members
        private int m_nDBErrorCode;
        /// <summary>
        /// Byte position of the record in its file; Parse adds each field's offset to it to get
        /// StartPositionInFile.
        /// </summary>
        private long m_nRecordStartPosition;
        private bool m_bGenerated;
        private bool m_bValid;

        protected int m_nID;
        /// <summary>
        /// Foreign keys; -1 means unset. On insert Save copies the first into field 0 and the
        /// second into field 1.
        /// </summary>
        protected int m_nFkID;
        protected int m_nFkID2;
        protected int m_nFkID3;
        protected string m_strIDName;
        protected string m_strTableName;
        private int m_nRelativeIndex;

        /// <summary>
        /// Supplies the retry count and wait time that ExecuteStoredProc uses, so it must be set
        /// before Save reaches the database.
        /// </summary>
        private MelsaRia.X9SQL.Import.LoadOptions m_LoadOptions;

        
        public abstract X937RecordType Type { get; }
        public abstract int FieldCount { get; }
        public abstract bool Valid(int idx);

        /// <summary>
        /// Sets defaults only; m_arFields, m_arMiscParams, m_strTableName, m_eFileEncType and
        /// m_LoadOptions are not set here, and the methods that read them need them set first.
        /// </summary>
        protected BaseRecord()
        {
            m_strRecType = "";
            m_strConn = "";
            m_strErrorMessage = "";
            m_nLength = 80;
            m_nDBErrorCode = -1;
            m_nRecordStartPosition = -1;
            m_bGenerated = false;
            m_bValid = true;
            m_nID = -1;
            m_nFkID = -1;
            m_nFkID2 = -1;
            m_nFkID3 = -1;
            m_strIDName = "";
            m_nRelativeIndex = -1;

            
        }

        #region properties

        public int RelativeIndex
        {
            get { return m_nRelativeIndex; }

            set { m_nRelativeIndex = value; }
        }

        public FileEncodingType FileEncodingType
        {
            get { return m_eFileEncType; }
            set { m_eFileEncType = value; }
        }

        public X9SQLField[] Fields
        {
            get { return m_arFields; }
        }

        public int DBErrorCode
        {
            get { return m_nDBErrorCode; }
        }

        public int Length
        {
            get { return m_nLength; }
            set { m_nLength = value; }
        }

        public long RecordStartPosition
        {
            get { return m_nRecordStartPosition; }
            set { m_nRecordStartPosition = value; }
        }

        public string DBConnectionString
        {
            get { return m_strConn; }
            set { m_strConn = value; }
        }

        public int ForeignKeyID
        {
            get { return m_nFkID; }
            set { m_nFkID = value; }
        }
        public int ForeignKeyID2
        {
            get { return m_nFkID2; }
            set { m_nFkID2 = value; }
        }
        public int ForeignKeyID3
        {
            get { return m_nFkID3; }
            set { m_nFkID3 = value; }
        }
        public MelsaRia.X9SQL.Import.LoadOptions LoadOptions
        {
            get { return m_LoadOptions; }
            set { m_LoadOptions = value; }
        }

        public string ErrorMessage
        {
            get { return m_strErrorMessage; }
            set { m_strErrorMessage = value; }
        }

        public int ID
        {
            get { return m_nID; }
            set { m_nID = value; }
        }

        public bool IsGenerated
        {
            get { return m_bGenerated; }
            set { m_bGenerated = value; }
        }

        public bool IsValid
        {
            get { return m_bValid; }
            set { m_bValid = value; }
        }
        #endregion

        #region writers and savers

        // The BaseRecord Write() function
        // This is where the meet and potatoes of record building 
        // when creating an X9 file are held.

        public virtual void Write(MyBinaryWriter wrt, MelsaRia.X9SQL.Export.ExportOptions o)
        {
            wrt.BeginRecord();

            // Loops to FieldCount rather than the array length, so FieldCount must not exceed
            // m_arFields.Length.
            for (int i = 0; i < this.FieldCount; i++)
            {
                X9SQLField f = m_arFields[i];
                if (!f.IsX937Field)
                    continue;
                else
                    f.Write(wrt, o);
            }
            
           
            wrt.EndRecord();

        }

        /// <summary>
        /// True only for types 27, 34 and 52; every other type is treated as fixed length.
        /// </summary>
        public bool IsVariableLengthRecord()
        {
            bool bRet = false;
            switch (this.Type)
            {
                case X937RecordType.X937Record27:
                    bRet = true;
                    break;
                case X937RecordType.X937Record34:
                    bRet = true;
                    break;
                case X937RecordType.X937Record52:
                    bRet = true;
                    break;
                default:
                    bRet = false;
                    break;
            }
            return bRet;
        }

        /// <summary>
        /// Column 0 of the row is always read as the record ID, and columns from nOffsetIndex on
        /// map one-to-one onto the fields. For example, a 12-column row with offset 2 needs exactly
        /// 10 fields, and column 2 fills field 0.
        /// </summary>
        public virtual bool PopulateFromDB(SqlDataReader rdr, int nOffsetIndex, FileStream fs, string strDBConn)
        {
            bool bRet = false;
            m_strConn = strDBConn;
            m_nID = (int)rdr[0];
            // A count mismatch throws instead of returning false, so the method only ever returns
            // true.
            if (rdr.FieldCount - nOffsetIndex == m_arFields.Length)
            {
                bRet = true;
                for (int i = nOffsetIndex; i < rdr.FieldCount; i++)
                {
                    m_arFields[i - nOffsetIndex].PopulateFromDB(rdr, i);

                }

            }
            else
                throw new Exception(string.Format("Incorrect field assumption. Record Type:{0}  Field Count-Offset:{1} FieldArray Len:{2} ",
                    m_strRecType, rdr.FieldCount - nOffsetIndex, m_arFields.Length));

            return bRet;
        }

        /// <summary>
        /// Empty hook for derived types; nothing in this class calls it.
        /// </summary>
        internal virtual void PreSave()
        {

        }

        /// <summary>
        /// Runs without a caller's connection or transaction, so ExecuteStoredProc opens and closes
        /// its own connection.
        /// </summary>
        public virtual bool Save()
        {
            return this.Save(null, null);
        }

        /// <summary>
        /// Picks the procedure by whether the record has an ID: -1 calls the table's _INSERT
        /// procedure and any other value calls _UPDATE. It builds the parameter list and returns
        /// false with m_strErrorMessage set if anything throws, including any exception raised
        /// while building parameters.
        /// </summary>
        public virtual bool Save(SqlConnection sqlConn, SqlTransaction sqlTrans)
        {
            bool bRet = false;
            bool bIsInsert = false;
            // Holds the label of the field being processed so the catch block can name it in the
            // error message.
            string strField = "";
            try
            {
                if (m_nID == -1)
                    bIsInsert = true;
                string strSPName = "";
                if (bIsInsert)
                    strSPName = m_strTableName + "_INSERT";
                else
                    strSPName = m_strTableName + "_UPDATE";

                ArrayList colParams = new ArrayList();
                SqlParameter param = null;

                // An update identifies the row through a leading @-prefixed ID parameter; an
                // insert instead copies any set foreign keys into the first two fields before they
                // become parameters.
                if (!bIsInsert)
                {
                    param = new SqlParameter("@" + m_strIDName, SqlDbType.Int);
                    param.Value = m_nID;
                    colParams.Add(param);
                }
                else
                {
                    if (m_nFkID != -1)
                        this.m_arFields[0].Data = m_nFkID.ToString();

                    if (m_nFkID2 != -1)
                        this.m_arFields[1].Data = m_nFkID2.ToString();
                }

                // Pass 1 uses m_arFields and pass 2 uses m_arMiscParams, so both arrays feed one
                // parameter list in that order.
                for (int j = 1; j <= 2; j++)
                {
                    X9SQLField[] arFields;
                    if (j == 1)
                        arFields = m_arFields;
                    else
                        arFields = m_arMiscParams;
                    if (arFields == null)
                        continue;

                    foreach (X9SQLField f in arFields)
                    {
                        bool bIsSPParam = true;
                        strField = f.Label;
                        // Only fields whose label starts with '@' become parameters; fields with
                        // an empty label or other names are skipped.
                        if (string.IsNullOrEmpty(f.Label) || f.Label.IndexOf("@") != 0)
                            bIsSPParam = false;

                        param = new SqlParameter(f.Label, f.DBDataType);
                        if (f.IsOut)
                            param.Direction = ParameterDirection.Output;

                        if (bIsSPParam)
                        {
                            bool bValIsNull = false;
                            // A value that FormatValue rejects is logged as a warning and sent as
                            // an empty value rather than failing the save.
                            string strVal = f.Data.Trim();
                            try
                            {
                                strVal = X9SQLField.FormatValue(strVal, f.DBDataType);
                            }
                            catch (Exception e)
                            {
                                DBLogger logger = new DBLogger(this.m_strConn, "Field Format");
                                logger.LogWarningMessage( string.Format ("Field, {0}, has an invalid format. File processing will continue with an empty value. {1}", strField, e.Message));
                                strVal = "";
                            }

                            // An empty value, whether from the data itself or from a failed
                            // format, is sent as DBNull.
                            if (strVal == string.Empty)
                                bValIsNull = true;

                            if (bValIsNull)
                                param.Value = DBNull.Value;
                            else if (f.DBDataType == SqlDbType.Bit)
                            {
                                // Bit parameters accept "1" or "true" in any case as true; any
                                // other non-empty value becomes false.
                                if (strVal == "1" || strVal.ToLower() == "true")
                                    param.Value = true;
                                else
                                    param.Value = false;

                            }
                            else
                                param.Value = strVal;

                            colParams.Add(param);
                        }

                    } // end foreach
                } // end for j

                // Inserts add @nNewID as an output so ExecuteStoredProc can store the generated
                // key in m_nID.
                if (bIsInsert)
                {
                    param = new SqlParameter("@nNewID", SqlDbType.Int);
                    param.Direction = ParameterDirection.Output;
                    colParams.Add(param);
                    param = null;
                }

                // Every call adds @nErr as an output; the procedure's nonzero value there makes
                // the save return false.
                param = new SqlParameter("@nErr", SqlDbType.Int);
                param.Direction = ParameterDirection.Output;
                colParams.Add(param);
                param = null;

                bRet = ExecuteStoredProc(strSPName, colParams, sqlConn, sqlTrans);

                for (int i = 0; i < colParams.Count; i++)
                    colParams[i] = null;
                colParams = null;
            } // end try
            catch (Exception e)
            {
                bRet = false;
                this.m_strErrorMessage = "Exception encountered during BaseRecord.Save().  Message: " + e.Message +
                    " " + strField;
            } // end catch

            return bRet;
        } // end Save

        /// <summary>
        /// Runs the procedure, retrying while the database reports it is busy, then reads outputs
        /// back into the record. A caller's connection is used only when both sqlConn and sqlTrans
        /// are non-null; otherwise a new connection is opened from m_strConn and disposed in
        /// finally.
        /// </summary>
        private bool ExecuteStoredProc(string strSPName, ArrayList colParams, SqlConnection sqlConn, SqlTransaction sqlTrans)
        {
            bool bRet = false;
            bool bUseConn = sqlConn != null && sqlTrans != null;
            SqlConnection conn = null;
            SqlCommand cmd = null;
            DBLogger x9DBLogger = new DBLogger(m_strConn, "Database Execute");

            try
            {

                if (!bUseConn)
                    conn = new SqlConnection(m_strConn);
                else
                    conn = sqlConn;

                cmd = new SqlCommand(strSPName, conn);
                // Each attempt may run up to 120 seconds.
                cmd.CommandTimeout = 120;
                if (bUseConn)
                    cmd.Transaction = sqlTrans;

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.CommandText = strSPName;
                foreach (SqlParameter p in colParams)
                    cmd.Parameters.Add(p);

                if (!bUseConn)
                    conn.Open();

                // Runs at most NumberOfRetries attempts and stops at the first success.
                for (int i = 0; i < m_LoadOptions.NumberOfRetries; i++)
                {
                    try
                    {
                        cmd.ExecuteNonQuery();
                        break;
                    }
                    catch (Exception e)
                    {
                        
                        // Only a busy database is retried; any other error is rethrown at once
                        // with the procedure name.
                        if( DBHelper.DatabaseIsBusy(e) )
                        {
                            // The last allowed attempt turns a busy error into an exception naming
                            // the retry count and record type.
                            if(	i >= m_LoadOptions.NumberOfRetries -1 )
                                throw new Exception( string.Format ("Database is busy.  Tried maximum of {0} times to save record {1}. ",
                                    m_LoadOptions.NumberOfRetries, m_strRecType)); 
                            else
                            {
                                // The first busy failure is retried quietly; warnings are logged
                                // from the second failure on.
                                if( i > 0 )
                                {
                                    x9DBLogger.TechyInfo = e.Message + " " + e.StackTrace;
                                    x9DBLogger.LogWarningMessage( string.Format("Database is busy. Attempt {0} to save record {1}.  Trying again in {2}ms...", 
                                    i + 1, m_strRecType, m_LoadOptions.WaitBetweenRetriesMs));
                                    
                                }
                                System.Threading.Thread.Sleep(m_LoadOptions.WaitBetweenRetriesMs);
                            } // end else statement

                        } // end if statement
                        else
                            throw new Exception(string.Format("Error in ExecuteNonQuery. {0} {1}", strSPName, e.Message));
                    }

                } // end for loop

                // Copies output parameters back into the matching fields; only m_arFields is read
                // here, not m_arMiscParams. Bit outputs become "1" when the value prints as
                // "True", otherwise "0".
                foreach (X9SQLField f in this.m_arFields)
                    if (f.IsOut)
                    {
                        if (f.DBDataType == SqlDbType.Bit)
                        {
                            if (cmd.Parameters[f.Label].Value.ToString() == "True")
                                f.Data = "1";
                            else
                                f.Data = "0";
                        }
                        else
                            f.Data = cmd.Parameters[f.Label].Value.ToString();

                    }

                // m_nID is still -1 only on an insert, where @nNewID was added as an output.
                if (m_nID == -1)
                    m_nID = (int)cmd.Parameters["@nNewID"].Value;

                int nErr = (int)cmd.Parameters["@nErr"].Value;

                m_nDBErrorCode = nErr;
                // A nonzero @nErr is stored in m_nDBErrorCode and makes the result false even
                // though the call itself worked.
                if (nErr != 0)
                {
                    bRet = false;
                    m_strErrorMessage = "Stored Proc returned an error.  (SP Name: " + strSPName + ")";
                }
                else
                    bRet = true;

            } // end try
            catch (Exception e)
            {
                
                // Any failure, including a retry limit that was reached, is logged and reported
                // through the return value and m_strErrorMessage instead of propagating.
                x9DBLogger.LogErrorMessage( e );

                bRet = false;
                m_strErrorMessage = "Exception encountered during BaseRecord.ExecuteStoredProc().  Message: " + e.Message;
            } // end catch
            finally
            {
                if (cmd != null)
                    cmd.Dispose();

                if (!bUseConn)
                    conn.Dispose();
            }


            return bRet;

        } // end ExecuteStoredProc
    
        #endregion

        #region core functions

        /// <summary>
        /// Valid indexes run from 0 to FieldCount - 1; anything else throws
        /// InvalidOperationException.
        /// </summary>
        public int FieldLength(int idx)
        {
            if (idx < 0 || idx > this.FieldCount - 1)
                throw new System.InvalidOperationException("[BaseRecord.Length] Index out of range");
            return m_arFields[idx].Length;



        } // end FieldLength

        /// <summary>
        /// Same range check as FieldLength, but throws ArgumentOutOfRangeException.
        /// </summary>
        public virtual string Field(int idx)
        {
            // range checking
            if (idx < 0 || idx > this.FieldCount - 1)
                throw new System.ArgumentOutOfRangeException();

            return m_arFields[idx].Data;
        } // end Field

        /// <summary>
        /// Assigns data[i] to field i for each field up to FieldCount, so data must have at least
        /// that many entries.
        /// </summary>
        public void SetData(string[] data)
        {
            for (int i = 0; i < this.FieldCount; i++)
                m_arFields[i].Data = data[i];
        }

        /// <summary>
        /// Copies ct bytes from buf starting at nOffset, hashes them with SHA1 and stores the hash
        /// string in field nIndex, so that field holds a digest of a variable-length part rather
        /// than the bytes.
        /// </summary>
        protected void GetVariableLengthHashValue(int nIndex, byte[] buf, int ct, int nOffset)
        {
            byte[] imgPortion = new byte[ct];
            string str;
            for (int i = 0; i < ct; i++)
                imgPortion[i] = buf[nOffset + i];
            str = Hash.GetHash(imgPortion, Hash.HashType.SHA1);


            m_arFields[nIndex].Data = str;
            imgPortion = null;

        }
        /// <summary>
        /// Walks the fields in order, decoding each X9.37 field's slice of buf with enc. The offset
        /// advances only past X9.37 fields, so non-file fields take no space. For example, with
        /// lengths 2 and 5 the second field is read from offset 2, and its StartPositionInFile is
        /// RecordStartPosition + 2.
        /// </summary>
        public virtual void Parse(byte[] buf, int length, Encoding enc)
        {
            int offset = 0;

            for (int i = 0; i < this.FieldCount; i++)
            {
                int l = this.FieldLength(i);

                if (m_arFields[i].IsX937Field)
                {
                    m_arFields[i].Data = enc.GetString(buf, offset, l);
                    m_arFields[i].StartPositionInFile = this.RecordStartPosition + offset;

                    offset += l;
                } // end if statement

            } // end for loop

        } // end Parse

        /// <summary>
        /// Tests one character against a type code. Unknown codes and "X" accept everything.
        /// </summary>
        protected bool CheckCharType(char c, string type)
        {
            bool bRet = true;

            switch (type)
            {
                case "A":
                    if ((c >= 'A' && c <= 'Z') ||
                        (c >= 'a' && c <= 'z') ||
                        (c == ' '))
                    {
                        // this is OK
                    }
                    else
                        bRet = false;
                    break;

                case "N":
                    if (c >= '0' && c <= '9')
                    {
                        // this is OK
                    }
                    else
                        bRet = false;
                    break;

                case "B":
                    if (c == ' ')
                    {
                        // this is OK
                    }
                    else
                        bRet = false;
                    break;

                // "S" accepts characters at or above the space code that are not letters, digits
                // or space.
                case "S":
                    if (c >= ' ')
                    {
                        if ((c >= 'A' && c <= 'Z') ||
                            (c >= 'a' && c <= 'z') ||
                            (c >= '0' && c <= '9') ||
                            (c == ' '))
                        {
                            bRet = false;

                        }
                    }
                    else
                        bRet = false;
                    break;

                case "AN":
                    if ((c >= 'A' && c <= 'Z') ||
                        (c >= 'a' && c <= 'z') ||
                        (c >= '0' && c <= '9') ||
                        (c == ' '))
                    {
                        // this is OK
                    }
                    else
                        bRet = false;
                    break;

                // "ANS" accepts any character at or above the space code.
                case "ANS":
                    if (c >= ' ')
                    {
                        // this is OK
                    }
                    else
                        bRet = false;
                    break;

                case "NB":
                    if ((c >= '0' && c <= '9') ||
                        (c == ' '))
                    {
                        // this is OK
                    }
                    else
                        bRet = false;
                    break;

                // "NS" accepts characters at or above the space code that are not letters or
                // space, so digits pass.
                case "NS":
                    if (c >= ' ')
                    {
                        if ((c >= 'A' && c <= 'Z') ||
                            (c >= 'a' && c <= 'z') ||
                            (c == ' '))
                        {
                            bRet = false;

                        }

                    }
                    else
                        bRet = false;

                    break;

                // "NBSM" accepts digits, space and '*'; "NBSMOS" below also accepts '-' and '/'.
                case "NBSM":
                    if (c >= '0' && c <= '9')
                    {
                        // this is OK
                    }
                    else if (c == ' ' || c == '*')
                    {
                        // this is OK
                    }
                    else
                        bRet = false;
                    break;

                case "NBSMOS":
                    if (c >= '0' && c <= '9')
                    {
                        // this is OK
                    }
                    else if (c == ' ' || c == '*' || c == '-' || c == '/')
                    {
                        // this is OK
                    }
                    else
                        bRet = false;
                    break;
                case "X": // not checked
                    break;


            } // end switch statement

            return bRet;

        } // end CheckCharType()

        /// <summary>
        /// Checks each character against type; the first character that fails decides the whole
        /// result through type_errata and ends the scan, so characters after it are not checked. An
        /// empty string returns true.
        /// </summary>
        protected bool xxValidateType(string s, string type, string type_errata)
        {
            bool bRet = true;
            string str = s;

            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                if (!CheckCharType(c, type))
                {
                    // now check the errata char type

                    if (this.CheckCharType(c, type_errata))
                    {
                        bRet = true;
                        break;
                    }
                    else
                    {
                        bRet = false;
                        break;
                    }
                } // end if statement

            } // end for loop

            return bRet;

        } // end Validate

        /// <summary>
        /// Weights the nine digits 3, 7, 1 in turn and accepts a sum divisible by 10. For 123456780
        /// the sum is 3+14+3+12+35+6+21+56+0 = 150, so it passes; any length other than 9 fails.
        /// </summary>
        private static bool ValidateRoutingNumber(string rn)
        {
            bool bRet = false;
            if (rn.Length == 9)
            {
                int nSum;
                nSum = (rn[0] - '0') * 3;
                nSum += (rn[1] - '0') * 7;
                nSum += (rn[2] - '0');
                nSum += (rn[3] - '0') * 3;
                nSum += (rn[4] - '0') * 7;
                nSum += (rn[5] - '0');
                nSum += (rn[6] - '0') * 3;
                nSum += (rn[7] - '0') * 7;
                nSum += (rn[8] - '0');

                if (nSum % 10 == 0)
                    bRet = true;
            } // end if statement

            return bRet;

        }

        /// <summary>
        /// Reads YYYYMMDD and lets the DateTime constructor reject impossible values such as month
        /// 13. Any parse or range error, including a string shorter than 8 characters, returns
        /// false.
        /// </summary>
        protected bool ValidateDate(string dt)
        {
            bool bRet = false;
            try
            {
                int yy = int.Parse(dt.Substring(0, 4));
                int mm = int.Parse(dt.Substring(4, 2));
                int dd = int.Parse(dt.Substring(6, 2));
                DateTime d = new DateTime(yy, mm, dd);
                bRet = true;
            }
            catch (Exception)
            {

            }
            return bRet;
        }

        /// <summary>
        /// Reads HHMM; hours 0 to 23 and minutes 0 to 59 pass, so "2360" fails. A string shorter
        /// than 4 characters returns false.
        /// </summary>
        protected bool ValidateTime(string tm)
        {
            bool bRet = false;
            try
            {
                int hh = int.Parse(tm.Substring(0, 2));
                int mm = int.Parse(tm.Substring(2, 2));
                if (hh >= 0 && hh <= 23 && mm >= 0 && mm <= 59)
                    bRet = true;
            }
            catch (Exception)
            {

            }

            return bRet;
        }

        protected bool ValidateYN(string s)
        {
            return s == "Y" || s == "N";
        }

        #endregion

        #region virtual static factory
        /// <summary>
        /// Maps a two-character type code to a new record object and returns null for any code not
        /// listed. Only type "01" takes the file details: the bare file name, strFinalRestingDir
        /// when it is not empty or else the source file's directory, the encoding, the byte order
        /// and the file hash.
        /// </summary>
        public static BaseRecord GetRecord(string recType, string strConn, string strFullFileName,
            string strFinalRestingDir, FileEncodingType eEncType, ByteOrderType eByteOrder,
            string strFileHash)
        {
            BaseRecord rec = null;
            switch (recType)
            {
                case "01":
                    string strFileName = Path.GetFileName(strFullFileName);
                    string strDirName = "";
                    if (strFinalRestingDir != string.Empty)
                        strDirName = strFinalRestingDir;
                    else
                        strDirName = Path.GetDirectoryName(strFullFileName);
                    rec = new X937Record01(strFileName, strDirName, eEncType, eByteOrder, strFileHash);
                    break;

                case "10":
                    rec = new X937Record10();
                    break;

                case "20":
                    rec = new X937Record20();
                    break;

                case "25":
                    rec = new X937Record25();
                    break;
                case "26":
                    rec = new X937Record26();
                    break;
                case "27":
                    rec = new X937Record27();
                    break;

                case "28":
                    rec = new X937Record28();
                    break;


                case "31":
                    rec = new X937Record31();
                    break;

                case "32":
                    rec = new X937Record32();
                    break;
                case "33":
                    rec = new X937Record33();
                    break;
                case "34":
                    rec = new X937Record34();
                    break;
                case "35":
                    rec = new X937Record35();
                    break;
                
                case "40":
                    rec = new X937Record40();
                    break;

                case "41":
                    rec = new X937Record41();
                    break;

                case "50":
                    rec = new X937Record50();
                    break;

                case "52":
                    rec = new X937Record52();
                    break;

                case "54":
                    rec = new X937Record54();
                    break;

                case "70":
                    rec = new X937Record70();
                    break;
                case "75":
                    rec = new X937Record75();
                    break;
                
                case "85":
                    rec = new X937Record85();
                    break;

                case "90":
                    rec = new X937Record90();
                    break;

                case "99":
                    rec = new X937Record99();
                    break;

            } // end switch statement

            return rec;

        } // end GetRecord
        #endregion // end virtual static factory

        #region miscellaneous

        /// <summary>
        /// Returns field 0's data, so it needs a non-empty field array.
        /// </summary>
        public override string ToString()
        {
            return m_arFields[0].Data;
        }

        /// <summary>
        /// Treats '-' and '/' as separators alongside '~' and splits on all three after trimming,
        /// so "123-456/789" yields "123", "456" and "789". Adjacent separators produce empty
        /// entries.
        /// </summary>
        protected string[] ParseOnUs(string strOnUs)
        {
            strOnUs = strOnUs.Trim();
            Char splitChar = '~';
            strOnUs = strOnUs.Replace("-", splitChar.ToString());
            strOnUs = strOnUs.Replace("/", splitChar.ToString());
            string[] arVals = strOnUs.Split(splitChar);
            return arVals;
        }

        /// <summary>
        /// Decodes the whole buffer as EBCDIC when the record's encoding says so, otherwise as
        /// ASCII.
        /// </summary>
        protected string ConvertToString(byte[] buf)
        {
            Encoding e;

            if (m_eFileEncType == FileEncodingType.EBCDIC)
                e = new EBCDICEncoding();
            else
                e = new ASCIIEncoding();

            return e.GetString(buf);
        }

        /// <summary>
        /// Uses X9Lib's ParseAccount to split the on-us values into account and check number,
        /// keeping only digits. Any exception is rethrown with the parser's result code.
        /// </summary>
        internal static void GetAccountAndCheckNum(string onUs, string auxOnUs, out string account, out string checknum)
        {
            IX9Lib x9lib = new X9Lib.X9Lib();
            account = "";
            checknum = "";
            X9Result rv = X9Result.Error;
            try
            {

                string rt, rn;
                int nDigitCount;

                // Passed unchanged as the layout argument of ParseAccount.
                string strRawOffset = "1-2-3/,13,2,0,0,0,0,1";
                rv = x9lib.ParseAccount(strRawOffset, auxOnUs, onUs, out rt, out rn, out account, out checknum, out nDigitCount);

                if (rv == X9Result.Success)
                {
                    account = account.RemoveNonNumerics();
                    // A non-blank aux on-us value takes priority for the check number over what
                    // the parser returned.
                    checknum = (auxOnUs.Trim().Length == 0 ? checknum : auxOnUs).RemoveNonNumerics();

                    // When the parser leaves no digits in the account and onUs has more than one
                    // character, the text before the first '/' becomes the account as is, and the
                    // text after it fills the check number if that is still empty.
                    if (string.IsNullOrEmpty(account) && onUs.Length > 1)
                    {
                        string[] t = onUs.Split('/');
                        if (t.Length > 0)
                            account = t[0];

                        if (string.IsNullOrEmpty(checknum) && t.Length > 1)
                            checknum = t[1].RemoveNonNumerics();
                    } // end if statement

                }
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error parsing OnUs and AuxOnUs for Account and Checknum. {0}. {1} ",
                    rv, e.Message));
            }
        }



        /// <summary>
        /// Returns an empty string for null input instead of calling the extension on it.
        /// </summary>
        protected string RemoveNonNumericsForData(string sIn)
        {
            string strRet = "";

            if (sIn != null)
                strRet = sIn.RemoveNonNumerics();

            return strRet;
        }


        /// <summary>
        /// Normalizes a date string to YYYYMMDD, logging any problem under this record type with
        /// its ID and foreign keys. On failure it returns the fallback: the earliest allowed date
        /// when useEarliestDate is true, otherwise eight spaces.
        /// </summary>
        protected string ForceYYYYMMDD(string s, bool useEarliestDate, bool failLoad = false)
        {
            string strDate = null;
            DBLogger x9DBLogger = new DBLogger( "Date Format for record " + m_strRecType);
            try
            {
                x9DBLogger.AuditType = EAuditType.FileLoad;
                x9DBLogger.TechyInfo = string.Format("ID:{0} ForeignKeyID:{1} ForeignKeyID2:{2} ForeignKeyID3:{3}", ID, ForeignKeyID, ForeignKeyID2, ForeignKeyID3);
                x9DBLogger.ForceTechyInfo = true;

                if (useEarliestDate)
                    strDate = MelsaRia.Tools.Extensions.DateTimeEx.EarliestDate().ToYYYYMMDD();
                else
                    strDate = " ".PadLeft(8);

                // An empty input with useEarliestDate false returns the blank fallback at once,
                // before any failLoad check; with useEarliestDate true it goes through the error
                // path and returns the earliest date.
                if (string.IsNullOrEmpty(s))
                {
                    if (useEarliestDate == false)
                        return strDate;
                    else
                        throw new Exception("Date not set.");
                }
                    
                if (s.Length != 8)
                    throw new Exception("Date is not formated in YYYYMMDD format.");

                int yyyy = Convert.ToInt32(s.Substring(0, 4));
                int mm = Convert.ToInt32(s.Substring(4, 2));
                int dd = Convert.ToInt32(s.Substring(6, 2));

                // A first four digits below 2000 are taken to mean MMDDYYYY, so an input starting
                // 0612 is reread as month 06, day 12, with the year taken from its last four
                // digits.
                if (yyyy < 2000)
				{
					x9DBLogger.LogErrorMessage( string.Format("Date {0} is in MMDDYYYY format.  Date will be stored as YYYYMMDD. ", s) );
					mm = Convert.ToInt32(s.Substring(0, 2));
					dd = Convert.ToInt32(s.Substring(2, 2));
					yyyy = Convert.ToInt32(s.Substring(4, 4));
				}

                DateTime d = new DateTime(yyyy, mm, dd, 0, 0, 0);

                // Dates before EarliestDate or more than five years past now are rejected and fall
                // back.
                if (d < MelsaRia.Tools.Extensions.DateTimeEx.EarliestDate() ||
                    d > DateTime.Now.AddYears(5))
                    throw new Exception("Date is either too old or too far in the future");

                strDate = d.ToYYYYMMDD();
            }
            catch (Exception e)
            {
                x9DBLogger.TechyInfo = string.Format("ID:{0} ForeignKeyID:{1} ForeignKeyID2:{2} ForeignKeyID3:{3} Msg:{4}", ID, ForeignKeyID, ForeignKeyID2, ForeignKeyID3, e.Message);
                x9DBLogger.ForceTechyInfo = true;

                // failLoad only changes the logging here; whether the load fails is decided after
                // the catch.
                if (failLoad)
                    x9DBLogger.LogErrorMessage( e , string.Format("Unable to format date '{0}'. Processing will NOT continue.", s));
                else
                    x9DBLogger.LogWarningMessage(string.Format("Unable to format date '{0}'.  Setting date to '{1}', and processing will continue.", s, strDate));
            }

            // Throws only when the fallback is blank, which happens when useEarliestDate is false,
            // so failLoad with useEarliestDate true still returns the earliest date.
            if (failLoad && string.IsNullOrWhiteSpace(strDate))
            {
                throw new Exception(string.Format("Failing file because of invalid date '{0}' in record {1}", s, m_strRecType));
            }

            return strDate;
        }
        #endregion // end miscellaneous
    } // end class

} // end namespace
