/*
 * Describes one fixed-width image view detail record and maps each of its columns to a SQL
 * parameter of the _X937_50_ImageViewDetails table. The constructor builds the field array. Each
 * public property is only a named view into one slot of that array, so property indexes and
 * constructor order must stay in step. Parsing, saving and writing come from BaseRecord, which
 * works from m_arFields, FieldCount and the table name set here.
 */
using System.Data;
using System.Data.SqlClient;

namespace MelsaRia.X9SQL.ICL
{
	public class X937Record50 : BaseRecord
	{
		public X9SQLField ItemID => m_arFields[0];

		public X9SQLField ReturnItemID => m_arFields[1];

		public X9SQLField RecordType => m_arFields[2];

		public X9SQLField ImageIndicator => m_arFields[3];

		public X9SQLField ImageCreatorRoutingNumber => m_arFields[4];

		public X9SQLField ImageCreatorDate => m_arFields[5];

		public X9SQLField ImageViewFormatIndicator => m_arFields[6];

		public X9SQLField ImageViewCompressionAlgorithmIdentifier => m_arFields[7];

		public X9SQLField ImageViewDataSize => m_arFields[8];

		public X9SQLField ViewSideIndicator => m_arFields[9];

		public X9SQLField ViewDescriptor => m_arFields[10];

		public X9SQLField DigitalSignatureIndicator => m_arFields[11];

		public X9SQLField DigitalSignatureMethod => m_arFields[12];

		public X9SQLField SecurityKeySize => m_arFields[13];

		public X9SQLField StartOfProtectedData => m_arFields[14];

		public X9SQLField LengthOfProtectedData => m_arFields[15];

		public X9SQLField ImageRecreateIndicator => m_arFields[16];

		public X9SQLField UserField => m_arFields[17];

		public X9SQLField Reserve => m_arFields[18];

		public override X937RecordType Type => X937RecordType.X937Record50;

		public override int FieldCount => 19;

		public X937Record50()
		{
			m_strRecType = "50";
			m_strTableName = "_X937_50_ImageViewDetails";
			m_strIDName = "";
			// The fixed widths from slot 2 onward are 2+1+9+8+2+2+7+1+2+1+2+5+7+7+1+8+15, which
			// sum to 80 bytes. Slots 0 and 1 are declared with bFixed: false and carry only the
			// @ItemID and @ReturnItemID values. Inserting or removing an entry shifts every
			// property after it, and FieldCount must change with it.
			m_arFields = new X9SQLField[19]
			{
				new X9SQLField(bFixed: false, "N", bRequired: true, "@ItemID", SqlDbType.Int),
				new X9SQLField(bFixed: false, "N", bRequired: true, "@ReturnItemID", SqlDbType.Int),
				new X9SQLField(2, "N", bRequired: true, "Record Type", SqlDbType.VarChar),
				new X9SQLField(1, "N", bRequired: true, "@ImageIndicator", SqlDbType.Int),
				new X9SQLField(9, "N", bRequired: true, "@CreatorRoutingNum", SqlDbType.VarChar),
				new X9SQLField(8, "N", bRequired: true, "@ImageCreateDt", SqlDbType.SmallDateTime),
				new X9SQLField(2, "NB", bRequired: true, "@FormatIndicator", SqlDbType.VarChar),
				new X9SQLField(2, "NB", bRequired: true, "@CompressionIndicator", SqlDbType.VarChar),
				new X9SQLField(7, "N", bRequired: false, "@DataSize", SqlDbType.Int),
				new X9SQLField(1, "N", bRequired: true, "@ViewSideIndicator", SqlDbType.VarChar),
				new X9SQLField(2, "N", bRequired: true, "@ViewDescriptor", SqlDbType.VarChar),
				new X9SQLField(1, "NB", bRequired: true, "@DigitalSignatureIndicator", SqlDbType.VarChar),
				new X9SQLField(2, "N", bRequired: false, "@DigitalSignatureMethod", SqlDbType.VarChar),
				new X9SQLField(5, "N", bRequired: false, "@SecurityKeySize", SqlDbType.Int),
				new X9SQLField(7, "N", bRequired: false, "@ProtectedDataStart", SqlDbType.Int),
				new X9SQLField(7, "N", bRequired: false, "@ProtectedDataLength", SqlDbType.Int),
				new X9SQLField(1, "N", bRequired: false, "@ImageRecreateIndicator", SqlDbType.VarChar),
				new X9SQLField(8, "ANS", bRequired: false, "@UserField", SqlDbType.VarChar),
				new X9SQLField(15, "B", bRequired: true, "@Reserved", SqlDbType.VarChar)
			};
		}

		/// <summary>
		/// Accepts every index, so this class rejects no field through a per-field check.
		/// </summary>
		public override bool Valid(int idx)
		{
			return true;
		}
	}
}
