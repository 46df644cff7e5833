/*
 * Holds an image view analysis record: a run of one-digit quality and usability indicators stored
 * as tinyint columns of _X937_54_ImageViewAnalysis, followed by a user field and a reserved block.
 * The constructor fixes field order and widths. Each property reads one slot of m_arFields by
 * index, so the property list and the array must stay aligned. Reading, saving and writing come
 * from BaseRecord, driven by FieldCount and the table name set here.
 */
using System.Data;
using System.Data.SqlClient;

namespace MelsaRia.X9SQL.ICL
{
	public class X937Record54 : BaseRecord
	{
		public X9SQLField ImgDetailID => m_arFields[0];

		public X9SQLField RecordType => m_arFields[1];

		/// <summary>
		/// Slots 2 to 4 are the only one-digit indicators the array marks required; every later
		/// indicator is optional.
		/// </summary>
		public X9SQLField GlobalImageQuality => m_arFields[2];

		public X9SQLField GlobalImageUsability => m_arFields[3];

		public X9SQLField ImageBankSpecificTest => m_arFields[4];

		public X9SQLField PartialImage => m_arFields[5];

		public X9SQLField ExcessiveImageSlew => m_arFields[6];

		public X9SQLField PiggybackImage => m_arFields[7];

		public X9SQLField TooLightOrTooDark => m_arFields[8];

		public X9SQLField StreaksOrBands => m_arFields[9];

		public X9SQLField BelowMinimumImageSize => m_arFields[10];

		public X9SQLField ExceedsMaximumImageSize => m_arFields[11];

		public X9SQLField Reserved1 => m_arFields[12];

		public X9SQLField Reserved2 => m_arFields[13];

		public X9SQLField Reserved3 => m_arFields[14];

		public X9SQLField Reserved4 => m_arFields[15];

		public X9SQLField Reserved5 => m_arFields[16];

		public X9SQLField Reserved6 => m_arFields[17];

		public X9SQLField Reserved7 => m_arFields[18];

		public X9SQLField Reserved8 => m_arFields[19];

		public X9SQLField Reserved9 => m_arFields[20];

		public X9SQLField Reserved10 => m_arFields[21];

		public X9SQLField Reserved11 => m_arFields[22];

		public X9SQLField Reserved12 => m_arFields[23];

		public X9SQLField Reserved13 => m_arFields[24];

		public X9SQLField ImageEnabledPOD => m_arFields[25];

		public X9SQLField SourceDocumentBad => m_arFields[26];

		public X9SQLField DateUsability => m_arFields[27];

		public X9SQLField PayeeUsability => m_arFields[28];

		public X9SQLField ConvenienceAmountUsability => m_arFields[29];

		public X9SQLField AmountInWordsUsability => m_arFields[30];

		public X9SQLField SignatureUsability => m_arFields[31];

		public X9SQLField PayorNameAndAddressUsability => m_arFields[32];

		public X9SQLField MICRLineUsability => m_arFields[33];

		public X9SQLField MemoLineUsability => m_arFields[34];

		public X9SQLField PayorBankNameAndAddressUsability => m_arFields[35];

		public X9SQLField PayeeEndorsementUsability => m_arFields[36];

		public X9SQLField BOFDEndorsementUsability => m_arFields[37];

		public X9SQLField TransitEndorsementUsability => m_arFields[38];

		public X9SQLField Reserved14 => m_arFields[39];

		public X9SQLField Reserved15 => m_arFields[40];

		public X9SQLField Reserved16 => m_arFields[41];

		public X9SQLField Reserved17 => m_arFields[42];

		public X9SQLField Reserved18 => m_arFields[43];

		public X9SQLField Reserved19 => m_arFields[44];

		public X9SQLField UserField => m_arFields[45];

		public X9SQLField Reserved20 => m_arFields[46];

		public override X937RecordType Type => X937RecordType.X937Record54;

		public override int FieldCount => 47;

		public X937Record54()
		{
			m_strRecType = "54";
			m_strTableName = "_X937_54_ImageViewAnalysis";
			m_strIDName = "";
			// Widths: record type 2, then 43 one-digit fields in slots 2 to 44, user field 20 and
			// reserved 15, giving 2 + 43 + 20 + 15 = 80 bytes. Indicator labels follow their slot
			// index, as @Reserved39 at slot 39 shows, which helps confirm that an inserted field
			// landed where intended.
			m_arFields = new X9SQLField[47]
			{
				new X9SQLField(bFixed: false, "N", bRequired: true, "@ImgDetailID", SqlDbType.Int),
				new X9SQLField(2, "N", bRequired: true, "Record Type", SqlDbType.VarChar),
				new X9SQLField(1, "N", bRequired: true, "@GlobalImageQuality", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: true, "@GlobalImageUsability", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: true, "@ImageBankSpecificTest", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@PartialImage", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@ExcessiveImageSkew", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@PiggyBackImage", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@TooLightTooDark", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@StreaksBands", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@BelowMinImageSize", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@ExceedsMaxImageSize", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@Reserved12", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@Reserved13", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@Reserved14", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@Reserved15", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@Reserved16", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@Reserved17", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@Reserved18", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@Reserved19", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@Reserved20", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@Reserved21", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@Reserved22", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@Reserved23", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@Reserved24", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@ImageEnabledPOD", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@SourceDocumentBad", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@DateUsability", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@PayeeUsability", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@CARUsability", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@LARUsability", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@SignatureUsability", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@PayorNameAddressUsability", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@MICRLineUsability", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@MemoLineUsability", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@PayorBankNameAddressUsability", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@PayeeEndorsementUsability", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@BOFDEndorsementUsability", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@TransitEndorsementUsability", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@Reserved39", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@Reserved40", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@Reserved41", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@Reserved42", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@Reserved43", SqlDbType.TinyInt),
				new X9SQLField(1, "N", bRequired: false, "@Reserved44", SqlDbType.TinyInt),
				new X9SQLField(20, "ANS", bRequired: false, "@UserField", SqlDbType.VarChar),
				new X9SQLField(15, "B", bRequired: true, "@Reserved", SqlDbType.VarChar)
			};
		}

		/// <summary>
		/// Accepts every index, so no value of this record is rejected here.
		/// </summary>
		public override bool Valid(int idx)
		{
			return true;
		}
	}
}
