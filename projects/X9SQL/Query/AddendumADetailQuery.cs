/*
 * Reads one item's Addendum A records through the LINQ data context, newest first by addendum key,
 * and maps each one onto an AddendumADetail using its BOFD fields. The generated SQL is traced,
 * the rows are copied through the inherited ProcStart filter, and then the context is disposed.
 */
using System.Collections.Generic;
using System.Linq;

namespace MelsaRia.X9SQL.Query
{
	class AddendumADetailQuery : BaseQuery<AddendumADetail>
	{
		protected override bool IsGrouped
		{
			get { return false; }
		}
		//******************************************************************************
		public List<AddendumADetail> GetAddendumADetail(int? nItemID)
		{
			X9SQLDataContext db = GetDataContext(DBConnection);
			IQueryable<AddendumADetail> query =
				db._X937_26_AddendumAs.Where(a => a.ItemID == nItemID).OrderByDescending(a => a.AddendAID).
				Select(a => new AddendumADetail
				{
					ID = a.ItemID,
					BusinessDate = a.BOFDBusinessDt,
					ConversionIndicator = a.BOFDConversionIndicator,
					RoutingNum = a.BOFDRoutingNum,
					SequenceNum = a.BOFDSeqNum,
					TruncatorIndicator = a.TruncationIndicator
				});
			TraceSQL("AddendumADetail", query.ToString());
			// Rows before QueryOptions.ProcStart are dropped here, not in the SQL.
			List<AddendumADetail> results = CopyResults(query);
			db.Dispose();
			return results;
		}
		//******************************************************************************
	}
}
