/*
 * Reads one return item's Return Addendum D endorsement records, newest first by addendum key, and
 * maps the endorsing fields onto ReturnAddendumDDetail. The SQL is traced, the rows are copied
 * through the inherited ProcStart filter, and then the context is disposed. ID carries the return
 * item ID.
 */
using System.Collections.Generic;
using System.Linq;

namespace MelsaRia.X9SQL.Query
{
	class ReturnAddendumDDetailQuery : BaseQuery<ReturnAddendumDDetail>
	{
		protected override bool IsGrouped
		{
			get { return false; }
		}
		//******************************************************************************
		public List<ReturnAddendumDDetail> GetReturnAddendumDDetail(int? nReturnItemID)
		{
			X9SQLDataContext db = GetDataContext(DBConnection);
			IQueryable<ReturnAddendumDDetail> query =
				db._X937_35_ReturnAddendumDs.Where(a => a.ReturnItemID == nReturnItemID).OrderByDescending(a => a.RetAddendDID).
				Select(a => new ReturnAddendumDDetail
				{
					ID = a.ReturnItemID,
					BusinessDate = a.EndorsingBankDt,
					ConversionIndicator = a.EndorsingConversionIndicator,
					RoutingNum = a.EndorsingRoutingNum,
					SequenceNum = a.EndorsingSeqNum,
					TruncatorIndicator = a.TruncationIndicator
				});
			TraceSQL("ReturnAddendumDDetail", query.ToString());
			List<ReturnAddendumDDetail> results = CopyResults(query);
			db.Dispose();
			return results;
		}
		//******************************************************************************
	}
}
