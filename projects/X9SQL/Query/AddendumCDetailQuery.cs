/*
 * Reads one item's Addendum C endorsement records, newest first by addendum key, and maps the
 * endorsing-bank fields onto the shared addendum detail shape. The SQL is traced, the rows are
 * copied through the inherited ProcStart filter, and then the context is disposed.
 */
using System.Collections.Generic;
using System.Linq;

namespace MelsaRia.X9SQL.Query
{
	class AddendumCDetailQuery : BaseQuery<AddendumCDetail>
	{
		protected override bool IsGrouped
		{
			get { return false; }
		}
		//******************************************************************************
		public List<AddendumCDetail> GetAddendumCDetail(int? nItemID)
		{
			X9SQLDataContext db = GetDataContext(DBConnection);
			IQueryable<AddendumCDetail> query =
				db._X937_28_AddendumCs.Where(a => a.ItemID == nItemID).OrderByDescending(a => a.AddendCID).
				Select(a => new AddendumCDetail
				{
					ID = a.ItemID,
					BusinessDate = a.EndorsingBankDt,
					ConversionIndicator = a.EndorsingConversionIndicator,
					RoutingNum = a.EndorsingRoutingNum,
					SequenceNum = a.EndorsingSeqNum,
					TruncatorIndicator = a.TruncationIndicator
				});
			TraceSQL("AddendumCDetail", query.ToString());
			List<AddendumCDetail> results = CopyResults(query);
			db.Dispose();
			return results;
		}
		//******************************************************************************
	}
}
