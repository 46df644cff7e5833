/*
 * Counts return items per return reason for incoming files, optionally limited to a window on the
 * file's received time. GetReturnReasonSummary wraps the grouped count from GetSubSelect in a left
 * outer join from the return code table, so each code that passes the outer filter is listed with
 * its count or zero. The criteria members inherited from the base query are stubbed or throw, so
 * GetReturnReasonSummary is the way to run this query.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using static MelsaRia.X9SQL.Query.QueryBase;

namespace MelsaRia.X9SQL.Query
{
    /// <summary>
    /// One result row: a return code, its short description and the number of matching return
    /// items, zero when none matched.
    /// </summary>
    public class ReturnReasonSummary
    {
        public string Code { get; set; }
        public string ShortDescription { get; set; }
        public int Items { get; set; }
    }

    class ReturnReasonSummaryQuery : BaseQueryWithCriteria<ReturnReasonSummary, EmptyFieldTag>
    {
        /// <summary>
        /// Builds the inner grouped query: one row per ReturnReason with its item count, counting
        /// only items in incoming files whose ingested status is 3. Each non-null bound adds an
        /// inclusive filter on the file's received time. The bound is formatted with the invariant
        /// culture, so the literal does not depend on the thread culture.
        /// </summary>
        private string GetSubSelect(DateTime? dtFrom, DateTime? dtTo)
        {
            var sb = new StringBuilder();
            m_SQL.AppendWithNoComma("	SELECT COUNT(I.ReturnItemID) AS NumItems, I.ReturnReason", ref sb);
            m_SQL.AppendWithNoComma("	FROM _X937_31_ReturnItem AS I", ref sb);
            m_SQL.AppendWithNoComma("	INNER JOIN _X937_20_Bundle AS B ON B.BundleID = I.BundleID ", ref sb);
            m_SQL.AppendWithNoComma("	INNER JOIN _X937_10_CashLetter AS C ON C.CLID = B.CLID ", ref sb);
            m_SQL.AppendWithNoComma("	INNER JOIN _X937_01_File AS F ON F.FileID = C.FileID", ref sb);
            m_SQL.AppendWithNoComma("	WHERE F.IsIncoming = 1 AND I.IngestedItemStatus = 3", ref sb);
            if (dtFrom != null)
                sb.AppendFormat(CultureInfo.InvariantCulture, "AND F.RecdDttm >= '{0:yyyy-MM-ddTHH:mm:ss}'", dtFrom);
            if (dtTo != null)
                sb.AppendFormat(CultureInfo.InvariantCulture, "AND F.RecdDttm <= '{0:yyyy-MM-ddTHH:mm:ss}'", dtTo);
            m_SQL.AppendWithNoComma("GROUP BY I.ReturnReason", ref sb);
            return sb.ToString();
        }


        public List<ReturnReasonSummary> GetReturnReasonSummary(DateTime? dtFrom, DateTime? dtTo)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            m_SQL.AppendWithComma("R.Code", ref sb);
            m_SQL.AppendWithComma("R.ShortDescription", ref sb);
            // The outer join yields NULL for codes with no matching items, and the CASE turns that
            // NULL into 0.
            m_SQL.AppendWithNoComma("(CASE WHEN I.NumItems IS NULL THEN 0 ELSE I.NumItems END) as Items", ref sb);
            m_SQL.AppendWithNoComma("FROM _ReturnCodes AS R", ref sb);
            m_SQL.AppendWithNoComma(string.Format("LEFT OUTER JOIN ({0}) AS I ON I.ReturnReason = R.Code ", GetSubSelect(dtFrom, dtTo)), ref sb);
            // Codes equal to a single space are left out of the result.
            m_SQL.AppendWithNoComma("WHERE Code <> ' '", ref sb);
            m_SQL.AppendWithNoComma("ORDER BY R.ID", ref sb);
            return ExecuteQuery(sb.ToString(), "ReturnReasonSummary");
        }

        protected override bool IsGrouped
        {
            get { return false; }
        }

        protected override string GetSelectFields(object parms)
        {
            return "";
        }

        /// <summary>
        /// This method and Validate throw, so the base class's criteria path cannot run for this
        /// query.
        /// </summary>
        protected override string GetFromClause(List<BaseCriteria<EmptyFieldTag>> criteria, object parms)
        {
            throw new NotSupportedException("Criteria queries are not supported by the return reason summary.");
        }

        protected override void Validate(List<BaseCriteria<EmptyFieldTag>> criteria)
        {
            throw new NotSupportedException("Criteria queries are not supported by the return reason summary.");
        }


    }

}
