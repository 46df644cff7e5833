/*
 * Maps the 80-byte check detail addendum C record (type 28) to the _X937_28_AddendumC table,
 * linked to its parent item through @ItemID. Beyond the field layout it adds typed views for the
 * endorsement date and an internal-use flag stored as a bit column. Write always blanks the
 * reserved field before handing off to the base writer.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using MelsaRia.X9SQL.Export;
using MelsaRia.X9SQL.Utils;

namespace MelsaRia.X9SQL.ICL
{
    public class X937Record28 : BaseRecord
    {
        public X937Record28()
            : base()
        {
            m_strRecType = "28";
            m_strTableName = "_X937_28_AddendumC";
            m_strIDName = "AddendCID";

            // @ItemID and @IsInternal have no byte width; the others add up to 80 bytes
            // (2+2+9+8+15+1+1+1+1+15+25). Because @IsInternal sits at index 11, Reserved is index
            // 12.
            m_arFields = new X9SQLField[]{
                new X9SQLField(false, "N", true, "@ItemID", SqlDbType.Int), 
                new X9SQLField(2, "N", true, "Record Type", SqlDbType.VarChar),
                new X9SQLField(2, "N", true, "@AddendRecordNum", SqlDbType.TinyInt),
                new X9SQLField(9, "N", false, "@EndorsingRoutingNum", SqlDbType.VarChar),
                new X9SQLField(8, "N", false, "@EndorsingBankDt", SqlDbType.SmallDateTime),
                new X9SQLField(15, "NB-CONFIG", false, "@EndorsingSeqNum", SqlDbType.VarChar),
                new X9SQLField(1, "A", false, "@TruncationIndicator", SqlDbType.VarChar),
                new X9SQLField(1, "AN", false, "@EndorsingConversionIndicator", SqlDbType.VarChar),
                new X9SQLField(1, "N", false, "@EndorsingCorrectionIndicator", SqlDbType.VarChar),
                new X9SQLField(1, "AN", false, "@ReturnReason", SqlDbType.VarChar),
                new X9SQLField(15, "ANS", false, "@UserField", SqlDbType.VarChar),
                new X9SQLField(false, "N", true, "@IsInternal", SqlDbType.Bit),
                new X9SQLField(25, "B", true, "@Reserved", SqlDbType.VarChar)
            };

            // Gives the flag a parseable value ("False") so that reading IsInternal before it is
            // set does not fail.
            IsInternal = false;
        }

        #region property accessors

        public X9SQLField ItemID
        {
            get { return m_arFields[0]; }
        }
        public X9SQLField RecordType
        {
            get { return m_arFields[1]; }
        }
        public X9SQLField CheckDetailAddendumCRecordNumber
        {
            get { return m_arFields[2]; }
        }
        public X9SQLField EndorsingBankRoutingNumber
        {
            get { return m_arFields[3]; }
        }
        public DateTime EndorsingBankEndorsementDate
        {
            // Returns a DateTime built from the field text in YYYYMMDD form; the setter writes it
            // back in that form.
            get { return X9SQLField.ToDateTime(X9SQLField.ToYYYYMMDD(m_arFields[4].Data)); }
            set { m_arFields[4].Data = X9SQLField.ToYYYYMMDD(value); }
        }
        public X9SQLField EndorsingBankItemSequenceNumber
        {
            get { return m_arFields[5]; }
        }
        public X9SQLField TruncationIndicator
        {
            get { return m_arFields[6]; }
        }
        public X9SQLField EndorsingBankConversionIndicator
        {
            get { return m_arFields[7]; }
        }
        public X9SQLField EndorsingBankCorrectionIndicator
        {
            get { return m_arFields[8]; }
        }
        public X9SQLField ReturnReason
        {
            get { return m_arFields[9]; }
        }
        public X9SQLField UserField
        {
            get { return m_arFields[10]; }
        }
        public X9SQLField Reserved
        {
            get { return m_arFields[12]; }
        }
        public Boolean IsInternal
        {
            // Stored as bool.ToString(), that is "True" or "False", which Convert.ToBoolean reads
            // back; other text in the field would make the getter throw.
            get { return Convert.ToBoolean(m_arFields[11].Data); }
            set { m_arFields[11].Data = value.ToString(); }
        }
        #endregion
        public override X937RecordType Type
        {
            get
            {
                return X937RecordType.X937Record28;
            }
        }

        /// <summary>
        /// Every field index is reported valid.
        /// </summary>
        public override Boolean Valid(Int32 idx)
        {
            return true;
        }

        public override Int32 FieldCount
        {
            get { return m_arFields.Length; }
        }

        public override void Write(MyBinaryWriter wrt, ExportOptions o)
        {
            // The reserved field is cleared on every write, so whatever was loaded into it is
            // never written out.
            this.Reserved.Data = "";
            base.Write(wrt, o);
        }
    } // X937Record28
}
