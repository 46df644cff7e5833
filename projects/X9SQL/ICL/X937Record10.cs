/*
 * Describes the cash letter header record, type "10", as 17 X9SQLField objects reached through
 * named properties by fixed index. The first field is a database-only int whose label, @FileID,
 * matches the file header's ID name. The other 16 have byte lengths that sum to 80 characters. The
 * constructor only builds the array; values are filled in later through Data or PopulateFromDB.
 */
using System;
using System.Data;

namespace MelsaRia.X9SQL.ICL
{
    public class X937Record10: BaseRecord
    {
        public X937Record10()
        {
            // CLID is the ID name that the bundle record's first field label, @CLID, matches.
            m_strRecType = "10";
            m_strTableName = "_X937_10_CashLetter";
            m_strIDName = "CLID";
            // Order matters: each property below reads a fixed index into this array, and
            // FieldCount must return its length.
            m_arFields = new X9SQLField[]
           {
                new X9SQLField(false,"N",true,"@FileID",SqlDbType.Int),
                new X9SQLField(2,"N",true,"Record Type",SqlDbType.VarChar), // recType
                new X9SQLField(2,"N",true,"@CollectionTypeIndicator",SqlDbType.VarChar),
                new X9SQLField(9,"N",true,"@DestRoutingNum",SqlDbType.VarChar),
                new X9SQLField(9,"N",true,"@ECERoutingNum",SqlDbType.VarChar),
                new X9SQLField(8,"N",true,"@BusinessDt",SqlDbType.SmallDateTime),
                new X9SQLField(8,"N",true,"@CreationDttm",SqlDbType.SmallDateTime),
                new X9SQLField(4,"N",true,"@CreationTime",SqlDbType.Int),
                new X9SQLField(1,"A",true,"@RecordTypeIndicator",SqlDbType.VarChar),
                new X9SQLField(1,"AN",false,"@DocTypIndicator",SqlDbType.VarChar),
                new X9SQLField(8,"AN",false,"@CashLetterID",SqlDbType.VarChar),
                new X9SQLField(14,"ANS",false,"@ContactName",SqlDbType.VarChar),
                new X9SQLField(10,"N",false,"@ContactPhoneNum",SqlDbType.VarChar),
                new X9SQLField(1,"AN",false,"@FedWorkType",SqlDbType.VarChar),
                new X9SQLField(1,"A",false,"@ReturnsIndicator",SqlDbType.VarChar),
                new X9SQLField(1,"ANS",false,"@UserField",SqlDbType.VarChar),
                new X9SQLField(1,"B",true,"@Reserved",SqlDbType.VarChar)
           };
        }

        public X9SQLField FileID { get { return m_arFields[0]; } }
        public X9SQLField RecordType { get { return m_arFields[1]; } }
        public X9SQLField CollectionTypeIndicator { get { return m_arFields[2]; } }
        public X9SQLField DestinationRoutingNumber { get { return m_arFields[3]; } }
        public X9SQLField ECEInstitutionRoutingNumber { get { return m_arFields[4]; } }
        public X9SQLField CashLetterBusinessDate { get { return m_arFields[5]; } }
        public X9SQLField CashLetterCreationDate { get { return m_arFields[6]; } }
        public X9SQLField CashLetterCreationTime { get { return m_arFields[7]; } }
        public X9SQLField CashLetterRecordTypeIndicator { get { return m_arFields[8]; } }
        public X9SQLField CashLetterDocumentationTypeIndicator { get { return m_arFields[9]; } }
        public X9SQLField CashLetterID { get { return m_arFields[10]; } }
        public X9SQLField OriginatorContactName { get { return m_arFields[11]; } }
        public X9SQLField OriginatorContactPhoneNumber { get { return m_arFields[12]; } }
        public X9SQLField FedWorkType { get { return m_arFields[13]; } }
        /// <summary>
        /// UserField reads index 15 and ReturnsIndicator index 14, matching the array order even
        /// though the properties are listed the other way round.
        /// </summary>
        public X9SQLField UserField { get { return m_arFields[15]; } }
        public X9SQLField ReturnsIndicator { get { return m_arFields[14]; } }
        /// <summary>
        /// Reserved has type "B" and is mandatory, so FormatDataForX937 exports empty data as a
        /// single space.
        /// </summary>
        public X9SQLField Reserved { get { return m_arFields[16];  } }


        public override X937RecordType Type { get { return X937RecordType.X937Record10; } }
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
                // Must equal the number of entries in the constructor's array.
                return 17;
            }
        }
    }
}
