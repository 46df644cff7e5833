/*
 * Maps the 80-byte check detail addendum A record (type 26) to the _X937_26_AddendumA table,
 * linked to its parent item through the leading @ItemID value. The class only declares the field
 * layout and its positional accessors, and reports every field index as valid. Parsing, saving and
 * writing come unchanged from BaseRecord.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using MelsaRia.Tools.Extensions;
using MelsaRia.X9SQL.Export;
using MelsaRia.X9SQL.Import;
using MelsaRia.X9SQL.Utils;

namespace MelsaRia.X9SQL.ICL
{
    public class X937Record26 : BaseRecord
    {
        public X937Record26()
            : base()
        {
            m_strRecType = "26";
            m_strTableName = "_X937_26_AddendumA";
            m_strIDName = "AddendAID";

            // The accessors below use these positions, so order matters. @ItemID has no byte
            // width; the others add up to 80 bytes (2+1+9+8+15+18+5+15+1+1+1+1+3), ending with
            // three reserved bytes.
            m_arFields = new X9SQLField[]{
                new X9SQLField(false, "N", true, "@ItemID", SqlDbType.Int), 
                new X9SQLField(2, "N", true, "Record Type", SqlDbType.VarChar),
                new X9SQLField(1, "N", true, "@AddendRecordNum", SqlDbType.TinyInt),
                new X9SQLField(9, "N", false, "@BOFDRoutingNum", SqlDbType.VarChar),
                new X9SQLField(8, "N", false, "@BOFDBusinessDt", SqlDbType.SmallDateTime),
                new X9SQLField(15, "NB", false, "@BOFDSeqNum", SqlDbType.VarChar),
                new X9SQLField(18, "ANS", false, "@BOFDDepAccntNum", SqlDbType.VarChar),
                new X9SQLField(5, "ANS", false, "@BOFDBranch", SqlDbType.VarChar),
                new X9SQLField(15, "ANS", false, "@PayeeName", SqlDbType.VarChar),
                new X9SQLField(1, "A", false, "@TruncationIndicator", SqlDbType.VarChar),
                new X9SQLField(1, "AN", false, "@BOFDConversionIndicator", SqlDbType.VarChar),
                new X9SQLField(1, "N", false, "@BOFDCorrectionIndicator", SqlDbType.VarChar),
                new X9SQLField(1, "ANS", false, "@UserField", SqlDbType.VarChar),
                new X9SQLField(3, "B", true, "@Reserved", SqlDbType.VarChar)
            };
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
        public X9SQLField CheckDetailAddendumARecordNumber
        {
            get { return m_arFields[2]; }
        }
        public X9SQLField BOFDRoutingNumber
        {
            get { return m_arFields[3]; }
        }
        public X9SQLField BOFDBusinessDate
        {
            get { return m_arFields[4]; }
        }
        public X9SQLField BOFDItemSequenceNumber
        {
            get { return m_arFields[5]; }
        }
        public X9SQLField BOFDDepositAccountNumber
        {
            get { return m_arFields[6]; }
        }
        public X9SQLField BOFDDepositBranch
        {
            get { return m_arFields[7]; }
        }
        public X9SQLField PayeeName
        {
            get { return m_arFields[8]; }
        }
        public X9SQLField TruncationIndicator
        {
            get { return m_arFields[9]; }
        }
        public X9SQLField BOFDConversionIndicator
        {
            get { return m_arFields[10]; }
        }
        public X9SQLField BOFDCorrectionIndicator
        {
            get { return m_arFields[11]; }
        }
        public X9SQLField UserField
        {
            get { return m_arFields[12]; }
        }
        public X9SQLField Reserved
        {
            get { return m_arFields[13]; }
        }
        #endregion


        public override X937RecordType Type
        {
            get
            {
                return X937RecordType.X937Record26;
            }
        }

        /// <summary>
        /// Every field index is reported valid.
        /// </summary>
        public override bool Valid(int idx)
        {
            return true;
        }

        public override int FieldCount
        {
            get { return this.m_arFields.Length; }
        }
    }
}
