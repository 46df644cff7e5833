/*
 * Represents an 80-byte routing number summary record saved to _X937_85_RoutingNumSummary. The
 * constructor fixes the field order and widths that the index-based properties rely on.
 */
using System.Data;
using System.Data.SqlClient;

namespace MelsaRia.X9SQL.ICL
{
	public class X937Record85 : BaseRecord
	{
		public X9SQLField CashLetterID => m_arFields[0];

		public X9SQLField RecordType => m_arFields[1];

		public X9SQLField RoutingNumberWithinCashLetter => m_arFields[2];

		public X9SQLField RoutingNumberTotalAmount => m_arFields[3];

		public X9SQLField RoutingNumberItemCount => m_arFields[4];

		public X9SQLField UserField => m_arFields[5];

		public X9SQLField Reserved => m_arFields[6];

		public override X937RecordType Type => X937RecordType.X937Record85;

		public override int FieldCount => 7;

		public X937Record85()
		{
			m_strRecType = "85";
			m_strTableName = "_X937_85_RoutingNumSummary";
			m_strIDName = "";
			// Widths 2+9+14+6+24+25 add up to 80. Slot 2 is nine digits stored as Int under the
			// label @RtNumCLCount, although its property is named RoutingNumberWithinCashLetter.
			m_arFields = new X9SQLField[7]
			{
				new X9SQLField(bFixed: false, "N", bRequired: true, "@CLID", SqlDbType.Int),
				new X9SQLField(2, "N", bRequired: true, "Record Type", SqlDbType.VarChar),
				new X9SQLField(9, "N", bRequired: true, "@RtNumCLCount", SqlDbType.Int),
				new X9SQLField(14, "N", bRequired: true, "@RtNumAmt", SqlDbType.Money),
				new X9SQLField(6, "N", bRequired: true, "@RtNumItemCount", SqlDbType.Int),
				new X9SQLField(24, "ANS", bRequired: false, "@UserField", SqlDbType.VarChar),
				new X9SQLField(25, "B", bRequired: true, "@Reserved", SqlDbType.VarChar)
			};
		}

		/// <summary>
		/// Every index counts as valid.
		/// </summary>
		public override bool Valid(int idx)
		{
			return true;
		}
	}
}
