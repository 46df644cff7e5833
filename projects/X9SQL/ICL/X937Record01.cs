/*
 * Describes the file header record, type "01", as a fixed array of 22 X9SQLField objects and
 * exposes each one by position through named properties. The constructor fills the array and seeds
 * the values known before any parsing: file name, URL, hash, encoding and byte order text, and the
 * incoming flag. Fields built with the bool constructor are database-only columns. Those built
 * with a byte length make up the record's fixed-width text, 80 characters in all. Every property
 * and FieldCount depend on the array order, so an insert or reorder must shift all indexes
 * together.
 */
using System;
using System.Data;

namespace MelsaRia.X9SQL.ICL
{
    public class X937Record01 : BaseRecord
    {
        /// <summary>
        /// Kept for the FileEncoding property; the Encoding field text is derived from it only in
        /// the constructor.
        /// </summary>
        private FileEncodingType m_eFileEncoding;
        private ByteOrderType m_eByteOrderType;

        private string m_strFileName = "";
        private string m_strFileURL = "";

        /// <summary>
        /// strFileHash goes only to the FileHash field, while the name and URL go both to the
        /// private fields and to the FileName and FileURL fields.
        /// </summary>
        public X937Record01(
            string strFileName,
            string strFileURL,
            FileEncodingType eEncoding,
            ByteOrderType eByteOrder,
            string strFileHash
            )
        {
            // Record type code, table name and ID column name are stored in base-class fields;
            // FileID is the ID name that X937Record10's first field label, @FileID, matches.
            m_strRecType = "01";
            m_strTableName = "_X937_01_File";
            m_strFileName = strFileName;
            m_strFileURL = strFileURL;
            m_eFileEncoding = eEncoding;
            m_eByteOrderType = eByteOrder;
            m_strIDName = "FileID";
            m_arFields = new X9SQLField[]
           {
                new X9SQLField(false,"A",true,"@FileName",SqlDbType.VarChar),
                new X9SQLField(false,"A",true,"@FileURL",SqlDbType.VarChar),
                new X9SQLField(false,"A",true,"@Encoding",SqlDbType.VarChar),
                new X9SQLField(false,"A",true,"@Endian",SqlDbType.VarChar),
                new X9SQLField(false,"N",true,"LoadDateTime",SqlDbType.SmallDateTime),
                new X9SQLField(2,"N",true,"Record Type",SqlDbType.VarChar), // recType
                new X9SQLField(2,"N",true,"@StandardLevel",SqlDbType.VarChar),
                new X9SQLField(1,"A",true,"@TestFileIndicator",SqlDbType.VarChar),
                new X9SQLField(9,"N",true,"@DestRoutingNum",SqlDbType.VarChar),
                new X9SQLField(9,"N",true,"@OriginRoutingNum",SqlDbType.VarChar),
                new X9SQLField(8,"N",true,"@FileCreationDt",SqlDbType.SmallDateTime),
                new X9SQLField(4,"N",true,"@FileCreationTime",SqlDbType.Int),
                new X9SQLField(1,"A",true,"@ResendIndicator",SqlDbType.VarChar),
                new X9SQLField(18,"A",false,"@DestName",SqlDbType.VarChar),
                new X9SQLField(18,"A",false,"@OriginName",SqlDbType.VarChar),
                new X9SQLField(1,"AN",false,"@FileIDModify",SqlDbType.VarChar),
                new X9SQLField(2,"A",false,"@CountryCode",SqlDbType.VarChar),
                new X9SQLField(4,"ANS-RIGHT",false,"@UserField",SqlDbType.VarChar),
                new X9SQLField(1,"AN",false,"@CompanionDocIndicator",SqlDbType.VarChar),
                new X9SQLField(false,"HASH",true,"@FileHash",SqlDbType.VarChar),
                new X9SQLField(false,"N",true,"@VendorIdentifier",SqlDbType.VarChar),
                new X9SQLField(false,"N",true,"@IsIncoming",SqlDbType.Bit)
           };
            // Indexes 0, 1 and 19 must stay in step with the FileName, FileURL and FileHash
            // properties.
            m_arFields[0].Data = strFileName;
            m_arFields[1].Data = strFileURL;
            m_arFields[19].Data = strFileHash;
            // Any encoding other than EBCDIC is recorded as ASCII.
            string strEncoding = "ASCII";
            if (m_eFileEncoding == FileEncodingType.EBCDIC)
            {
                strEncoding = "EBCDIC";
            }
            m_arFields[2].Data = strEncoding;
            // Any byte order other than Intel is recorded as Motorola.
            string strEndianType = "Motorola";
            if (m_eByteOrderType == ByteOrderType.Intel)
            {
                strEndianType = "Intel";
            }
            m_arFields[3].Data = strEndianType;
            // Turning IsDateOnly off makes PopulateFromDB keep the full date-and-time text for
            // LoadDateTime instead of cutting it to YYYYMMDD.
            m_arFields[4].IsDateOnly = false;
            // Goes through the IsIncoming property, so it sets index 21; every new header starts
            // with the Bit value "1".
            IsIncoming.Data = "1";
        }

        /// <summary>
        /// Setting FileEncoding or ByteOrderType later changes only the enum; the Encoding and
        /// Endian field text keeps the value chosen in the constructor.
        /// </summary>
        public FileEncodingType FileEncoding { get { return m_eFileEncoding; } set { m_eFileEncoding = value; } }
        public ByteOrderType ByteOrderType { get { return m_eByteOrderType; } set { m_eByteOrderType = value; } }
        public X9SQLField FileHash { get { return m_arFields[19]; } }


        public X9SQLField FileName { get { return m_arFields[0]; } }
        public X9SQLField FileURL { get { return m_arFields[1]; } }
        public X9SQLField Encoding { get { return m_arFields[2]; } }
        public X9SQLField Endian { get { return m_arFields[3]; } }
        public X9SQLField LoadDateTime { get { return m_arFields[4]; } }
        public X9SQLField RecordType { get { return m_arFields[5]; } }
        /// <summary>
        /// The setter swaps in a whole new field object at index 6 rather than changing its Data.
        /// </summary>
        public X9SQLField StandardLevel { get { return m_arFields[6]; } set { m_arFields[6] = value; } }
        public X9SQLField TestFileIndicator { get { return m_arFields[7]; } }
        public X9SQLField ImmediateDestinationRoutingNumber { get { return m_arFields[8]; } }
        public X9SQLField ImmediateOriginRoutingNumber { get { return m_arFields[9]; } }
        public X9SQLField FileCreationDate { get { return m_arFields[10]; } }
        public X9SQLField FileCreationTime { get { return m_arFields[11]; } }
        public X9SQLField ResendIndicator { get { return m_arFields[12]; } }
        public X9SQLField ImmediateDestinationName { get { return m_arFields[13]; } }
        public X9SQLField ImmediateOriginName { get { return m_arFields[14]; } }
        public X9SQLField FileIDModifier { get { return m_arFields[15]; } }
        public X9SQLField CountryCode { get { return m_arFields[16]; } }
        public X9SQLField UserField { get { return m_arFields[17]; } }
        public X9SQLField CompanionDocIndicator { get { return m_arFields[18]; } }
        public X9SQLField VendorIdentifier { get { return m_arFields[20]; } }
        public X9SQLField IsIncoming { get { return m_arFields[21]; } }

        public override X937RecordType Type { get { return X937RecordType.X937Record01; } }
        /// <summary>
        /// Accepts every index.
        /// </summary>
        public override bool Valid(int idx)
        {
            return true;
        }
        /// <summary>
        /// Must equal the length of the array built in the constructor.
        /// </summary>
        public override int FieldCount
        {
            get
            {
                return 22;
            }
        }

    }

}
