/*
 * Describes the cash letter control record, type 90, as an ordered array of field definitions for
 * the BaseRecord base class to work from. Named accessors expose the array slots. Type and
 * FieldCount identify the record and its size to shared code, and Valid accepts every index.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace MelsaRia.X9SQL.ICL
{
    public class X937Record90 : BaseRecord
    {
        public X937Record90()
        {
            m_strRecType = "90";
            // Produces _X937_90_CashLetterControl from the record type, so the table name follows
            // m_strRecType.
            m_strTableName = "_X937_" + m_strRecType + "_CashLetterControl";
            m_strIDName = ""; // Not used.
            //										   Length/Type/Required/Name
            m_arFields = new X9SQLField[]{
                new X9SQLField(false, "N", true,  "@CLID",                SqlDbType.Int),        /*  1 - 0 */ // Not used in processing.
                new X9SQLField(2,  "N", true,  "Record Type",             SqlDbType.VarChar),    /*  1 -  2 */
                new X9SQLField(6,  "N", true,  "@BundleCount",             SqlDbType.SmallInt),  /*  2 -  8 */
                new X9SQLField(8,  "N", true,  "@ItemCount",              SqlDbType.Int),        /*  3 -  14 */
                new X9SQLField(14, "N", true,  "@TotalAmt",               SqlDbType.Money),      /*  4 -  22 */ 
                new X9SQLField(9,  "N", false, "@ImageCount",             SqlDbType.Int),        /*  5 -  31 */
                new X9SQLField(18, "A", false, "@InstitutionName",        SqlDbType.VarChar),    /*  6 -  49 */
                new X9SQLField(8,  "N", false, "@SettlementDate",         SqlDbType.SmallDateTime), /* 7 - 57 */
                new X9SQLField(15, "B", true,  "@Reserved",               SqlDbType.VarChar),    /*  8 -  72 */
              };
        }

        /// <summary>
        /// Each accessor returns the array slot at a fixed index, so reordering m_arFields changes
        /// what these names refer to.
        /// </summary>
        public X9SQLField CashLetterID                         { get { return m_arFields[0]; } } 
        public X9SQLField RecordType                           { get { return m_arFields[1]; } }
        public X9SQLField BundleCount                          { get { return m_arFields[2]; } }
        public X9SQLField ItemsWithinCashLetterCount           { get { return m_arFields[3]; } }
        public X9SQLField CashLetterTotalAmount                { get { return m_arFields[4]; } }
        public X9SQLField ImagesWithinCashLetterCount          { get { return m_arFields[5]; } }

        public X9SQLField ECEInstitutionName                   { get { return m_arFields[6]; } }
        public X9SQLField SettlementDate                       { get { return m_arFields[7]; } }
        public X9SQLField Reserved                             { get { return m_arFields[8]; } }


        #region Munging

        public override X937RecordType Type { get { return X937RecordType.X937Record90; } }

        /// <summary>
        /// Returns true for any index, so no field of this record is rejected here.
        /// </summary>
        public override bool Valid(int idx)
        {
            return true;
        }
        #endregion

        #region Metrics

        /// <summary>
        /// Must equal the nine entries in m_arFields. The eight sized fields after the first add up
        /// to 2+6+8+14+9+18+8+15 = 80 characters.
        /// </summary>
        public override int FieldCount { get { return 9; } }

        #endregion
    }
}
