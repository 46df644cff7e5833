/*
 * Represents an 80-byte box summary record for _X937_75_BoxSummaries. Each property reads one slot
 * of the field array set up in the constructor, and BaseRecord handles parsing and saving.
 */
using System.Data;
using System.Data.SqlClient;

namespace MelsaRia.X9SQL.ICL
{
	public class X937Record75 : BaseRecord
	{
		public X9SQLField CashLetterID => m_arFields[0];

		public X9SQLField RecordType => m_arFields[1];

		public X9SQLField DestinationRoutingNumber => m_arFields[2];

		public X9SQLField BoxSequenceNumber => m_arFields[3];

		public X9SQLField BoxBundleCount => m_arFields[4];

		public X9SQLField BoxNumberID => m_arFields[5];

		public X9SQLField BoxTotalAmount => m_arFields[6];

		public X9SQLField Reserved => m_arFields[7];

		public override X937RecordType Type => X937RecordType.X937Record75;

		public override int FieldCount => 8;

		public X937Record75()
		{
			m_strRecType = "75";
			m_strTableName = "_X937_75_BoxSummaries";
			m_strIDName = "";
			// Widths 2+9+3+4+8+14+40 sum to 80. Slot 0 (@CLID) is not a fixed-width column, and
			// every field here is marked required.
			m_arFields = new X9SQLField[8]
			{
				new X9SQLField(bFixed: false, "N", bRequired: true, "@CLID", SqlDbType.Int),
				new X9SQLField(2, "N", bRequired: true, "Record Type", SqlDbType.VarChar),
				new X9SQLField(9, "N", bRequired: true, "@DestRoutingNum", SqlDbType.VarChar),
				new X9SQLField(3, "N", bRequired: true, "@BoxSequenceNum", SqlDbType.VarChar),
				new X9SQLField(4, "N", bRequired: true, "@BoxBundleCount", SqlDbType.Int),
				new X9SQLField(8, "N", bRequired: true, "@BoxNumberID", SqlDbType.Int),
				new X9SQLField(14, "N", bRequired: true, "@BoxAmt", SqlDbType.Money),
				new X9SQLField(40, "B", bRequired: true, "@Reserved", SqlDbType.VarChar)
			};
		}

		/// <summary>
		/// Accepts every index without checking.
		/// </summary>
		public override bool Valid(int idx)
		{
			return true;
		}
	}
}
