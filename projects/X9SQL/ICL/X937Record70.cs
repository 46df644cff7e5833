/*
 * Represents an 80-byte bundle control record of counts and totals, saved to
 * _X937_70_BundleControl. Each property indexes into the field array built by the constructor, and
 * BaseRecord does the parsing and saving.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace MelsaRia.X9SQL.ICL
{
	public class X937Record70 : BaseRecord
	{
		public X9SQLField BundleID => m_arFields[0];

		public X9SQLField RecordType => m_arFields[1];

		public X9SQLField ItemsWithinBundleCount => m_arFields[2];

		public X9SQLField BundleTotalAmount => m_arFields[3];

		public X9SQLField MICRValidTotalAmount => m_arFields[4];

		public X9SQLField ImagesWithinBundleCount => m_arFields[5];

		public X9SQLField UserField => m_arFields[6];

		public X9SQLField Reserved => m_arFields[7];

		public override X937RecordType Type => X937RecordType.X937Record70;

		public override int FieldCount => 8;

		/// <summary>
		/// Builds a placeholder record by parsing an 80-byte ASCII buffer. The first two bytes are
		/// 55 and 48, the ASCII digits 7 and 0, and the rest are 32, the space. The record is then
		/// marked IsGenerated and not IsValid. Each get returns a new instance.
		/// </summary>
		public static BaseRecord Default
		{
			get
			{
				BaseRecord baseRecord = new X937Record70();
				byte[] array = new byte[80];
				array[0] = 55;
				array[1] = 48;
				for (int i = 2; i < 80; i++)
				{
					array[i] = 32;
				}
				baseRecord.Parse(array, array.Length, new ASCIIEncoding());
				baseRecord.IsGenerated = true;
				baseRecord.IsValid = false;
				return baseRecord;
			}
		}

		public X937Record70()
		{
			m_strRecType = "70";
			m_strTableName = "_X937_70_BundleControl";
			m_strIDName = "";
			// The fixed widths 2+4+12+12+5+20+25 add up to 80, the same size as the buffer built
			// in Default.
			m_arFields = new X9SQLField[8]
			{
				new X9SQLField(bFixed: false, "N", bRequired: true, "@BundleID", SqlDbType.Int),
				new X9SQLField(2, "N", bRequired: true, "Record Type", SqlDbType.VarChar),
				new X9SQLField(4, "N", bRequired: true, "@ItemCount", SqlDbType.Int),
				new X9SQLField(12, "N", bRequired: true, "@TotalAmt", SqlDbType.Money),
				new X9SQLField(12, "N", bRequired: false, "@MICRValidTotalAmt", SqlDbType.Money),
				new X9SQLField(5, "N", bRequired: false, "@ImageCount", SqlDbType.Int),
				new X9SQLField(20, "ANS", bRequired: false, "@UserField", SqlDbType.VarChar),
				new X9SQLField(25, "B", bRequired: true, "@Reserved", SqlDbType.VarChar)
			};
		}

		public override bool Valid(int idx)
		{
			return true;
		}
	}
}
