/*
 * Maps the check detail addendum B record (type 27) to the _X937_27_AddendumB table; unlike the
 * other detail records it has a variable-length part. Parse reads the 4-byte length field, then
 * skips that many bytes. Instead of the bytes themselves it stores their file offset in the index
 * field and a hash in the field after it. PopulateFromDB later uses that offset and length to read
 * the bytes back from the file, and Write puts them out again right after the length field.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;

using MelsaRia.X9SQL.Export;
using MelsaRia.X9SQL.Import;
using MelsaRia.X9SQL.Utils;

namespace MelsaRia.X9SQL.ICL
{
    public class X937Record27 : BaseRecord
    {	
        public X937Record27() : base()
        {
            m_strRecType = "27";
            m_strTableName = "_X937_27_AddendumB";
            m_strIDName = "AddendBID";

            // Parse and Write depend on these positions: the length at index 5 must come just
            // before the index at 6, and the hash at 7 follows it. @Length (index 2) receives the
            // whole record length in Parse.
            m_arFields = new X9SQLField[]{
                new X9SQLField(false, "N", true, "@ItemID", SqlDbType.Int), 
                new X9SQLField(2, "N", true, "Record Type", SqlDbType.VarChar),
                new X9SQLField(false, "N", true, "@Length", SqlDbType.Int),
                new X9SQLField(1, "N", true, "@VariableRecIndicator", SqlDbType.VarChar),
                new X9SQLField(15, "NB", false, "@MicrofileArchiveSeqNum", SqlDbType.VarChar),
                new X9SQLField(4, "N", true, "@ImageArchiveSeqNumLength", SqlDbType.Int),
                new X9SQLField(4, "NB", false, "@ImageArchiveSeqNumIndex", SqlDbType.BigInt),
                new X9SQLField(false, "HASH", true, "@ImageArchiveSeqNumHash", SqlDbType.VarChar),
                new X9SQLField(15, "ANS", false, "@Description", SqlDbType.VarChar),
                new X9SQLField(4, "ANS", false, "@UserField", SqlDbType.VarChar),
                new X9SQLField(5, "B", true, "@Reserved", SqlDbType.VarChar)
            };
        }
        #region property accessors and private variables
        /// <summary>
        /// Filled only by PopulateFromDB when a file stream is given; Write emits the image archive
        /// sequence number only when this buffer is set.
        /// </summary>
        private Byte[] m_arImageArcSeqNumBuf;
        private String m_strImageArcSeqNum;
        public Byte[] ImageArchiveSequenceNumberData
        {
            get { return m_arImageArcSeqNumBuf; }
        }
        public String ImageArchiveSequenceNumber
        {
            get { return m_strImageArcSeqNum; }
            set { m_strImageArcSeqNum = value; }
        }
        public X9SQLField ItemID
        {
            get { return m_arFields[0]; }
        }
        public X9SQLField RecordType
        {
            get { return m_arFields[1]; }
        }
        public X9SQLField VariableSizeRecordIndicator
        {
            get { return m_arFields[3]; }
        }
        public X9SQLField MicrofilmArchiveSequenceNumber
        {
            get { return m_arFields[4]; }
        }
        public X9SQLField LengthOfImageArchiveSequence
        {
            get { return m_arFields[5]; }
        }
        public X9SQLField ImageArchiveSequenceNumberIndex
        {
            get { return m_arFields[6]; }
        }
        public X9SQLField ImageArchiveSequenceNumberHash
        {
            get { return m_arFields[7]; }
        }
        public X9SQLField Description
        {
            get { return m_arFields[8]; }
        }
        public X9SQLField UserField
        {
            get { return m_arFields[9]; }
        }
        public X9SQLField Reserved
        {
            get { return m_arFields[10]; }
        }
        #endregion

        public override X937RecordType Type
        {
            get
            {
                return X937RecordType.X937Record27;
            }
        }

        public override Int32 FieldCount
        {
            get { return base.m_arFields.Length; }
        }

        public override Boolean Valid(Int32 idx)
        {
            return true;
        }

        public override bool PopulateFromDB(SqlDataReader rdr, Int32 nOffsetIndex, FileStream fsX937, String strDBConn)
        {
            Boolean bRetVal = base.PopulateFromDB(rdr, nOffsetIndex, fsX937, strDBConn);

            if (fsX937 != null)
            {
                // The length is checked through DisplayFormattedData but read through Data; the
                // bytes are fetched from the file offset stored in the index field.
                if (Convert.ToInt32(LengthOfImageArchiveSequence.DisplayFormattedData()) > 0)
                {
                    m_arImageArcSeqNumBuf = X9File.GetVariableLengthDataFromFile(fsX937, Convert.ToInt32(ImageArchiveSequenceNumberIndex.Data), Convert.ToInt32(LengthOfImageArchiveSequence.Data));
                    m_strImageArcSeqNum = ConvertToString(m_arImageArcSeqNumBuf);
                }
            }
            return bRetVal;
        }

        public override void Write(MyBinaryWriter wrt, ExportOptions o)
        {
            wrt.BeginRecord();

            for (Int32 idx = 0; idx < this.FieldCount; idx++)
            {
                if (!m_arFields[idx].IsX937Field)
                    continue;

                m_arFields[idx].Write(wrt, o);

                String strFldLabel = m_arFields[idx].Label;

                // The variable-length bytes go immediately after the length field, the same place
                // Parse found them.
                if (strFldLabel == "@ImageArchiveSeqNumLength")
                {
                    if (Convert.ToInt32(m_arFields[idx].Data) > 0 && m_arImageArcSeqNumBuf != null)
                        wrt.Write(m_strImageArcSeqNum);
                }

            }

            wrt.EndRecord();
        }

        public override void Parse(Byte[] buf, Int32 length, Encoding enc)
        {
            Int32 byteCount = 0;
            const Int32 IMGSEQNOIDX = 6;
            // The full record length goes into the @Length field before the fields are walked.
            this.m_arFields[2].Data = length + "";

            for (Int32 i = 0; i < FieldCount; i++)
            {
                Int32 len = 0;

                // Every field gets a file position, including those without a width, which share
                // the position of the next byte.
                this.m_arFields[i].StartPositionInFile = RecordStartPosition + byteCount;

                if (m_arFields[i].IsX937Field)
                {
                    if (i == IMGSEQNOIDX)
                    {
                        try
                        {
                            // The length field (index 5) was parsed on an earlier pass of this
                            // loop, so its value is available here. With "0020", index 6 gets its
                            // own file offset, 20 bytes are skipped, and Description begins at
                            // byte 42 (22 fixed bytes plus 20).
                            len = Int32.Parse(this.m_arFields[IMGSEQNOIDX - 1].Data);
                            if (len > 0)
                            {
                                this.m_arFields[i].Data = this.m_arFields[i].StartPositionInFile + "";
                                // The hash is built from the variable bytes and stored in field 7;
                                // the bytes themselves stay in the file.
                                GetVariableLengthHashValue(IMGSEQNOIDX + 1, buf, len, byteCount);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        len = this.FieldLength(i);
                        this.m_arFields[i].Data = enc.GetString(buf, byteCount, len);
                    }
                    // Here the variable field advances by its parsed length instead of its
                    // declared width of 4.
                    byteCount += len;
                }
            }
        }
    }
}
