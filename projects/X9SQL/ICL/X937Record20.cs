/*
 * Describes the bundle header record, type "20", as 13 X9SQLField objects reached by fixed index
 * through named properties. The first field is a database-only int labelled @CLID, the same name
 * the cash letter record uses as its ID name. The other 12 are fixed-width and total 80
 * characters. The constructor only lays out the fields; values arrive later.
 */
using System;
using System.Data;

namespace MelsaRia.X9SQL.ICL
{
    public class X937Record20 : BaseRecord
    {
        public X937Record20()
        {
            m_strRecType = "20";
            m_strTableName = "_X937_20_Bundle";
            m_strIDName = "BundleID";
            // Field order fixes the index each property reads, and the array must keep 13 entries
            // to match FieldCount.
            m_arFields = new X9SQLField[]
             {
                new X9SQLField(false,"N",true,"@CLID",SqlDbType.Int),
                new X9SQLField(2,"N",true,"Record Type",SqlDbType.VarChar), // recType
                new X9SQLField(2,"N",true,"@CollectionTypeIndicator",SqlDbType.VarChar),
                new X9SQLField(9,"N",true,"@DestRoutingNum",SqlDbType.VarChar),
                new X9SQLField(9,"N",true,"@InstRoutingNum",SqlDbType.VarChar),
                new X9SQLField(8,"N",true,"@BusinessDt",SqlDbType.SmallDateTime),
                new X9SQLField(8,"N",true,"@CreationDt",SqlDbType.SmallDateTime),
                new X9SQLField(10,"AN",false,"@X937BundleID",SqlDbType.VarChar),
                new X9SQLField(4,"NB",false,"@SequenceNum",SqlDbType.VarChar),
                new X9SQLField(2,"AN",false,"@CycleNum",SqlDbType.VarChar),
                new X9SQLField(9,"N",false,"@ReturnRoutingNum",SqlDbType.VarChar),
                new X9SQLField(5,"ANS",false,"@UserField",SqlDbType.VarChar),
                new X9SQLField(12,"B",true,"@Reserved",SqlDbType.VarChar)

            };
        }

        public X9SQLField CashLetterID { get { return m_arFields[0]; } }
        public X9SQLField RecordType { get { return m_arFields[1]; } }
        public X9SQLField CollectionTypeIndicator { get { return m_arFields[2]; } }
        public X9SQLField DestinationRoutingNumber { get { return m_arFields[3]; } }
        public X9SQLField ECEInstitutionRoutingNumber { get { return m_arFields[4]; } }
        public X9SQLField BundleBusinessDate { get { return m_arFields[5]; } }
        public X9SQLField BundleCreationDate { get { return m_arFields[6]; } }
        public X9SQLField BundleID { get { return m_arFields[7]; } }
        /// <summary>
        /// Type "NB" means the value is trimmed and space-padded on the right, so sequence "7"
        /// exports as "7   ".
        /// </summary>
        public X9SQLField BundleSequenceNumber { get { return m_arFields[8]; } }
        public X9SQLField CycleNumber { get { return m_arFields[9]; } }
        public X9SQLField ReturnLocationRoutingNumber { get { return m_arFields[10]; } }
        public X9SQLField UserField { get { return m_arFields[11]; } }
        /// <summary>
        /// The 12-byte reserved field is type "B": empty data exports as twelve spaces.
        /// </summary>
        public X9SQLField Reserved { get { return m_arFields[12]; } }

        public override X937RecordType Type { get { return X937RecordType.X937Record20; } }

        /// <summary>
        /// Accepts every index.
        /// </summary>
        public override bool Valid(int idx)
        {
            return true;
        }

        public override int FieldCount
        {
            get
            {
                return 13;
            }
        }
    }
}
