/*
 * Describes the file control record, type 99, as an ordered array of field definitions for
 * BaseRecord. Named accessors expose the array slots, and overrides give the record's type, field
 * count and validity.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace MelsaRia.X9SQL.ICL
{
    public class X937Record99 : BaseRecord
    {
        public X937Record99()
        {
            m_strRecType = "99";
            // Produces _X937_99_FileControl, built from m_strRecType in the same way as in
            // X937Record90.
            m_strTableName = "_X937_" + m_strRecType + "_FileControl";
            m_strIDName = ""; // Not used.
            //										     Length/Type/Required/Name
            m_arFields = new X9SQLField[]{
                new X9SQLField(false, "N", true,  "@FileID",                      SqlDbType.Int),         /*  1 -  0 */ // not used in processing
                new X9SQLField(   2,  "N", true,  "Record Type",                  SqlDbType.VarChar),     /*  1 -  2 */
                new X9SQLField(   6,  "N", true,  "@CashLetterCount",             SqlDbType.Int),         /*  2 -  8 */
                new X9SQLField(   8,  "N", true,  "@TotalRecordCount",            SqlDbType.Int),         /*  3 －  14 */
                new X9SQLField(   8,  "N", true,  "@TotalItemCount",              SqlDbType.Int),         /*  4 －  22 */
                new X9SQLField(   16,  "N", true,  "@FileTotalAmt",               SqlDbType.Money),       /*  5 － 30 */
                new X9SQLField(   14, "ANS", false,  "@OriginContactName",        SqlDbType.VarChar),     /*  6 － 44 */
                new X9SQLField(   10, "N", false,  "@OriginContactPhone",         SqlDbType.VarChar),     /*  7 － 54 */ 
                new X9SQLField(   16, "B", true,  "@Reserved",                    SqlDbType.VarChar),     /*  8 － 70 */
              };
        }

        /// <summary>
        /// Indexes are fixed positions in m_arFields, so inserting a field means shifting every
        /// accessor after it.
        /// </summary>
        public X9SQLField FileID                                       { get { return m_arFields[0]; } } 
        public X9SQLField RecordType                                   { get { return m_arFields[1]; } }
        public X9SQLField CashLetterCount                              { get { return m_arFields[2]; } }
        public X9SQLField TotalRecordCount                             { get { return m_arFields[3]; } }
        public X9SQLField TotalItemCount                               { get { return m_arFields[4]; } }

        public X9SQLField FileTotalAmount                              { get { return m_arFields[5]; } }
        public X9SQLField ImmediateOriginContactName                   { get { return m_arFields[6]; } }
        public X9SQLField ImmediateOriginContactPhoneNumber            { get { return m_arFields[7]; } }
        public X9SQLField Reserved                                     { get { return m_arFields[8]; } }


        #region Munging

        public override X937RecordType Type { get { return X937RecordType.X937Record99; } }

        /// <summary>
        /// Accepts every index, so this class adds no per-field checks of its own.
        /// </summary>
        public override bool Valid(int idx)
        {
            return true;
        }
        #endregion

        #region Metrics

        /// <summary>
        /// Matches the nine field definitions. The lengths of the eight sized fields sum to
        /// 2+6+8+8+16+14+10+16 = 80 characters.
        /// </summary>
        public override int FieldCount { get { return 9; } }

        #endregion
    }
}
