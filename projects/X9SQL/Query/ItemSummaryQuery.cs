/*
 * Builds grouped item-summary SQL over the item tables and runs it through ExecuteQuery, returning
 * ItemSummary rows. Each public query method fills a Parms and passes it to GetSelectClause. It
 * then appends a FROM from m_SQL.GetItemTableAndInnerJoins, a WHERE, a GROUP BY and usually an
 * ORDER BY. GetSelectFields turns a Parms into the aggregate column list, so every GROUP BY here
 * has to cover the unaggregated columns it emits for the same EGroupBy value. GetItemSummary joins
 * a regular-item select and a return-item select with UNION, so both halves must produce identical
 * column lists. SuggestFromDate skips the builder and calls a database function directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Linq;
using System.Windows.Forms;
namespace MelsaRia.X9SQL.Query
{
    class ItemSummaryQuery: BaseQueryWithCriteria<ItemSummary, EmptyFieldTag>
    {
        /// <summary>
        /// Starts with default options; X9Query.SuggestFromDate replaces them through an object
        /// initializer.
        /// </summary>
        public ItemSummaryQuery()
        { 
            this.QueryOptions = new QueryOptions();
        }

        /// <summary>
        /// Carries the two choices that shape the select list: which EGroupBy key columns to emit,
        /// and whether counts come from return items or regular items. It travels as a plain object
        /// and GetSelectFields casts it back, so only Parms instances belong there.
        /// </summary>
        private class Parms
        {
            public EGroupBy? eBy { get; set; }
            public bool IsForReturns { get; set; }
        }


        /// <summary>
        /// Fixed to true because every select built here ends in a GROUP BY.
        /// </summary>
        protected override bool IsGrouped
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// Hands the base class the NumDistinctItems count produced by the COUNT(DISTINCT ...)
        /// column of the select list; the value may be null.
        /// </summary>
        protected override int? GetNumDistinctItems(ItemSummary row)
        {
            return row.NumDistinctItems;
        }

        /// <summary>
        /// Hands the base class the NumItems count produced by the plain COUNT column; the value
        /// may be null.
        /// </summary>
        protected override int? GetNumItems(ItemSummary row)
        {
            return row.NumItems;
        }

        protected override string GetSelectFields(object parms)
        {
            Parms p = (Parms)parms;
            EGroupBy? eBy = p.eBy;
            StringBuilder str = new StringBuilder();
            
            // The grouping is written first as a literal column. For example, ByBundle becomes its
            // enum number followed by AS GroupBy, so each row records how it was grouped.
            m_SQL.AppendWithComma(string.Format("{0} AS GroupBy", (int)eBy), ref str);
            if (eBy!=null)
            {  
           
                switch (eBy)
                {
                  
                    case EGroupBy.ByCashLetter:
                        m_SQL.AppendWithComma("CashLetterID AS X9CashLetterID", ref str);
                        m_SQL.AppendWithComma("C.CLID", ref str);
                        break;

                    case EGroupBy.ByBundle:
                        m_SQL.AppendWithComma("X937BundleID AS X9BundleID", ref str);
                        m_SQL.AppendWithComma("B.BundleID", ref str);
                        break;
                }

            }

            // A constant bit tells the two halves of GetItemSummary's UNION apart: one select is
            // built with false and one with true.
            if (p.IsForReturns)
                m_SQL.AppendWithComma("CAST(1 as bit) AS IsReturnFile", ref str);
            else
                m_SQL.AppendWithComma("CAST(0 as bit) AS IsReturnFile", ref str);

            // File columns are wrapped in MAX so they can appear in a grouped select. Every GROUP
            // BY here includes F.FileID, so each group holds one file and MAX just yields that
            // file's value.
            m_SQL.AppendWithComma("MAX(F.FileName) AS FileName", ref str);
            // SQL Server cannot apply MAX to a bit column, so each flag is cast to int, maximized
            // and cast back. The result is 1 when any row in the group has the flag set.
            m_SQL.AppendWithComma("CAST(MAX(CAST(F.FileExists AS int)) AS bit) AS FileExists", ref str);
            m_SQL.AppendWithComma("CAST(MAX(CAST(F.FileExported AS int)) AS bit) AS FileExported", ref str);
            m_SQL.AppendWithComma("CAST(MAX(CAST(F.ImagesExported AS int)) AS bit) AS ImagesExported", ref str);
            m_SQL.AppendWithComma("CAST(MAX(CAST(F.IsProcessing AS int)) AS bit) AS IsProcessing", ref str);
            m_SQL.AppendWithComma("MAX(F.OriginRoutingNum) AS OriginRoutingNum", ref str);
            m_SQL.AppendWithComma("MAX(F.OriginName) AS OriginName", ref str);
            // F.FileID is selected unaggregated, which is why every GROUP BY in this class lists
            // it.
            m_SQL.AppendWithComma("F.FileID", ref str);
            // The earliest recorded time in the group; GetItemSummaryByFile sorts on this alias.
            m_SQL.AppendWithComma("MIN(RecdDttm) AS RecordedDateTime", ref str);
            // COUNT skips nulls, so NumItems counts joined rows carrying an id, while the DISTINCT
            // count below counts each id once. The two differ only when the same id appears on
            // more than one joined row.
            if (p.IsForReturns)
                m_SQL.AppendWithComma("COUNT(I.ReturnItemID) AS NumItems", ref str);
            else
                m_SQL.AppendWithComma("COUNT(I.ItemID) AS NumItems", ref str);

            if (p.IsForReturns)
                m_SQL.AppendWithComma("COUNT(DISTINCT I.ReturnItemID) AS NumDistinctItems", ref str);
            else
                m_SQL.AppendWithComma("COUNT(DISTINCT I.ItemID) AS NumDistinctItems", ref str);


            // For a bundle group NumBundles is always 1, since B.BundleID is grouped. A
            // cash-letter group spanning three bundles gives NumBundles 3.
            m_SQL.AppendWithComma("COUNT(DISTINCT B.BundleID) AS NumBundles", ref str);
            m_SQL.AppendWithComma("COUNT(DISTINCT C.CLID) AS NumCashLetters", ref str);
            m_SQL.AppendWithComma("COUNT(DISTINCT F.FileID) AS NumFiles", ref str);

            m_SQL.AppendWithComma("CAST(SUM(I.ItemAmt) AS Money) AS TotalItemAmount", ref str);
         
             
            // Duplicate detection is computed only for regular items, so the returns select emits
            // literal zeros under the same aliases. Both selects must keep the same column count
            // and order for the UNION in GetItemSummary.
            if(p.IsForReturns)
                m_SQL.AppendWithComma("0 AS NumDuplicateItemsDetected", ref str);
            else
                m_SQL.AppendWithComma(string.Format("SUM({0}) AS NumDuplicateItemsDetected", m_SQL.IsItemDuplicate), ref str);

            if (p.IsForReturns)
                m_SQL.AppendWithComma("0 AS NumDuplicateItemsMarkedForReturn", ref str);
            else
                m_SQL.AppendWithComma(string.Format("SUM({0}) AS NumDuplicateItemsMarkedForReturn", m_SQL.IsDuplicateItemMarkedForReturn), ref str);

            if (p.IsForReturns)
                m_SQL.AppendWithComma("0 AS NumDuplicateItemsReturned", ref str);
            else
                m_SQL.AppendWithComma(string.Format("SUM({0}) AS NumDuplicateItemsReturned", m_SQL.IsDuplicateItemReturned), ref str);

            m_SQL.AppendWithComma(string.Format("SUM({0}) AS NumItemsMarkedForReturn", m_SQL.IsItemMarkedForReturn), ref str);
            m_SQL.AppendWithComma(string.Format("SUM({0}) AS NumItemsWaitingReview", m_SQL.IsItemWaitingReview), ref str);
            m_SQL.AppendWithComma(string.Format("SUM({0}) AS TotalWaitingReviewItemAmount", m_SQL.WaitingReviewItemAmount), ref str);


            if (p.IsForReturns)
            {
                if (p.eBy == EGroupBy.ByVendor)
                {
                    m_SQL.AppendWithComma("I.VendorIdentifier AS VendorIdentifier", ref str);
                }

                m_SQL.AppendWithComma(string.Format("SUM({0}) AS NumItemsVendorComplete", m_SQL.FormatVendorMatchTypeItem(EVendorMatchType.Complete)), ref str);
                m_SQL.AppendWithComma(string.Format("SUM({0}) AS TotalVendorCompleteItemAmount", m_SQL.FormatVendorMatchTypeAmount(EVendorMatchType.Complete)), ref str);
                m_SQL.AppendWithComma(string.Format("SUM({0}) AS NumItemsVendorIncomplete", m_SQL.IsItemVendorIncomplete), ref str);
                m_SQL.AppendWithComma(string.Format("SUM({0}) AS TotalVendorIncompleteItemAmount", m_SQL.VendorIncompleteItemAmount), ref str);
                m_SQL.AppendWithComma(string.Format("SUM({0}) AS NumItemsVendorMatchedWithSeqNum", m_SQL.FormatVendorMatchTypeItem(EVendorMatchType.MatchedWithSeqNum)), ref str);
                m_SQL.AppendWithComma(string.Format("SUM({0}) AS TotalVendorMatchedWithSeqNumItemAmount", m_SQL.FormatVendorMatchTypeAmount(EVendorMatchType.MatchedWithSeqNum)), ref str);
                m_SQL.AppendWithComma(string.Format("SUM({0}) AS NumItemsVendorMatchedWithSeqNumBOFD", m_SQL.FormatVendorMatchTypeItem(EVendorMatchType.MatchedWithSeqNumBOFD)), ref str);
                m_SQL.AppendWithComma(string.Format("SUM({0}) AS TotalVendorMatchedWithSeqNumBOFDItemAmount", m_SQL.FormatVendorMatchTypeAmount(EVendorMatchType.MatchedWithSeqNumBOFD)), ref str);
                m_SQL.AppendWithComma(string.Format("SUM({0}) AS NumItemsVendorMatchedWithFullMicr", m_SQL.FormatVendorMatchTypeItem(EVendorMatchType.MatchedWithFullMicr)), ref str);
                m_SQL.AppendWithComma(string.Format("SUM({0}) AS TotalVendorMatchedWithFullMicrItemAmount", m_SQL.FormatVendorMatchTypeAmount(EVendorMatchType.MatchedWithFullMicr)), ref str);
                m_SQL.AppendWithComma(string.Format("SUM({0}) AS NumItemsVendorMatchedWithPartialMicr", m_SQL.FormatVendorMatchTypeItem(EVendorMatchType.MatchedWithParitalMicr)), ref str);
                m_SQL.AppendWithComma(string.Format("SUM({0}) AS TotalVendorMatchedWithPartialMicrItemAmount", m_SQL.FormatVendorMatchTypeAmount(EVendorMatchType.MatchedWithParitalMicr)), ref str);
                m_SQL.AppendWithComma(string.Format("SUM({0}) AS NumItemsVendorMatchedWithImage", m_SQL.FormatVendorMatchTypeItem(EVendorMatchType.MatchedWithImage)), ref str);
                m_SQL.AppendWithComma(string.Format("SUM({0}) AS TotalVendorMatchedWithImageItemAmount", m_SQL.FormatVendorMatchTypeAmount(EVendorMatchType.MatchedWithImage)), ref str);
                m_SQL.AppendWithComma(string.Format("SUM({0}) AS NumItemsVendorUnMatched", m_SQL.FormatVendorMatchTypeItem(EVendorMatchType.UnMatched)), ref str);
                m_SQL.AppendWithComma(string.Format("SUM({0}) AS TotalVendorUnMatchedItemAmount", m_SQL.FormatVendorMatchTypeAmount(EVendorMatchType.UnMatched)), ref str);
                m_SQL.AppendWithComma(string.Format("SUM({0}) AS NumItemsVendorMatchedWithSeqNumBOFD", m_SQL.FormatVendorMatchTypeItem(EVendorMatchType.MatchedWithSeqNumBOFD)), ref str);
                m_SQL.AppendWithComma(string.Format("SUM({0}) AS TotalVendorMatchedWithSeqNumBOFDItemAmount", m_SQL.FormatVendorMatchTypeAmount(EVendorMatchType.MatchedWithSeqNumBOFD)), ref str);       
            }
            else
            {
                if (p.eBy == EGroupBy.ByVendor)
                {
                    m_SQL.AppendWithComma("F.VendorIdentifier AS VendorIdentifier", ref str);
                }

                // Regular items get zeros under every vendor alias, so the column list stays
                // aligned with the returns branch above.
                m_SQL.AppendWithComma("0 AS NumItemsVendorComplete", ref str);
                m_SQL.AppendWithComma("0 AS TotalVendorCompleteItemAmount", ref str);
                m_SQL.AppendWithComma("0 AS NumItemsVendorIncomplete", ref str);
                m_SQL.AppendWithComma("0 AS TotalVendorIncompleteItemAmount", ref str);
                m_SQL.AppendWithComma("0 AS NumItemsVendorMatchedWithSeqNum", ref str);
                m_SQL.AppendWithComma("0 AS TotalVendorMatchedWithSeqNumItemAmount", ref str);
                m_SQL.AppendWithComma("0 AS NumItemsVendorMatchedWithSeqNumBOFD", ref str);
                m_SQL.AppendWithComma("0 AS TotalVendorMatchedWithSeqNumBOFDItemAmount", ref str);
                m_SQL.AppendWithComma("0 AS NumItemsVendorMatchedWithFullMicr", ref str);
                m_SQL.AppendWithComma("0 AS TotalVendorMatchedWithFullMicrItemAmount", ref str);
                m_SQL.AppendWithComma("0 AS NumItemsVendorMatchedWithPartialMicr", ref str);
                m_SQL.AppendWithComma("0 AS TotalVendorMatchedWithPartialMicrItemAmount", ref str);
                m_SQL.AppendWithComma("0 AS NumItemsVendorMatchedWithImage", ref str);
                m_SQL.AppendWithComma("0 AS TotalVendorMatchedWithImageItemAmount", ref str);
                m_SQL.AppendWithComma("0 AS NumItemsVendorUnMatched", ref str);
                m_SQL.AppendWithComma("0 AS TotalVendorUnMatchedItemAmount", ref str);
                m_SQL.AppendWithComma("0 AS NumItemsVendorMatchedWithSeqNumBOFD", ref str);
                m_SQL.AppendWithComma("0 AS TotalVendorMatchedWithSeqNumBOFDItemAmount", ref str); 
            }

            m_SQL.AppendWithComma(string.Format("SUM({0}) AS NumItemsReturned", m_SQL.IsItemReturned), ref str);
            m_SQL.AppendWithComma(string.Format("SUM({0}) AS TotalReturnedItemAmount", m_SQL.ReturnedItemAmount), ref str);


            m_SQL.AppendWithComma(string.Format("SUM({0}) AS TotalMarkedForReturnItemAmount", m_SQL.MarkedForReturnItemAmount), ref str);

            // Unlike every column before it, the last one goes through AppendWithNoComma; any new
            // column should be added above this point.
            if (p.IsForReturns)
                m_SQL.AppendWithNoComma("0 AS TotalDuplicateItemAmount", ref str);
            else
                m_SQL.AppendWithNoComma(string.Format("SUM({0}) AS TotalDuplicateItemAmount", m_SQL.DuplicateItemAmount), ref str);


            return str.ToString();            
        }

        /// <summary>
        /// The {0} in the WHERE clause is a placeholder that ExecuteQuery fills from nCLID. It is
        /// not filled by string formatting here. Like the other methods, this one passes a Parms
        /// object set to EGroupBy.ByBundle to GetSelectClause.
        /// </summary>
        public List<ItemSummary> GetItemSummaryByBundle(string strConnection, QueryOptions o, int? nCLID )
        { 

            StringBuilder str = new StringBuilder();
         
            str.Append(GetSelectClause(new Parms { eBy = EGroupBy.ByBundle, IsForReturns = false }));
            str.Append("\n");

            str.AppendFormat("FROM {0} ",
                 m_SQL.GetItemTableAndInnerJoins(false, false));

            str.Append("\n");
            str.Append("WHERE C.CLID = {0}");
            str.Append("\n");

            // Groups by the same bundle key columns GetSelectFields emits for ByBundle, plus
            // F.FileID. SQL Server rejects a selected column that is neither aggregated nor
            // grouped, so the two lists must change together.
            str.Append("GROUP BY B.BundleID, X937BundleID, F.FileID");
            str.Append("\n");

            str.Append("ORDER BY X937BundleID");

            return ExecuteQuery(str.ToString(), "ItemSummaryByBundles", nCLID);
        }

        

        /// <summary>
        /// Same shape as GetItemSummaryByBundle, keyed on cash letters: it restricts to one file,
        /// groups by C.CLID, CashLetterID and F.FileID, and orders by CashLetterID. nFileID goes to
        /// ExecuteQuery as the only argument for the {0} in the WHERE clause.
        /// </summary>
        public List<ItemSummary> GetItemSummaryByCashLetter(string strConnection, QueryOptions o, int? nFileID)
        { 
            Parms p = new Parms();
            p.eBy = EGroupBy.ByCashLetter;
            p.IsForReturns = false;

            StringBuilder str = new StringBuilder();
            str.Append(GetSelectClause(p));        
            str.Append("\n");

            str.AppendFormat("FROM {0} ",
                m_SQL.GetItemTableAndInnerJoins(false, false));
            
            str.Append("\n");
            str.Append("WHERE F.FileID = {0}");
            str.Append("\n");

            str.Append("GROUP BY C.CLID, CashLetterID, F.FileID");
            str.Append("\n");

            str.Append("ORDER BY CashLetterID");


            return ExecuteQuery(str.ToString(), "ItemSummaryByCashLetters", nFileID);
        }

        /// <summary>
        /// Asks _fnMinRecordedDttm for a starting date based on how many lines fit on a UI page,
        /// and disposes the context before returning. A null from the function is returned
        /// unchanged.
        /// </summary>
        public DateTime? SuggestFromDate(string strConnection, int nNumLinesOnUIPage)
        {
            X9SQLDataContext dc = new X9SQLDataContext(strConnection);

            DateTime? dtFrom = dc._fnMinRecordedDttm(nNumLinesOnUIPage);
            dc.Dispose();

            return dtFrom;

        }


        public List<ItemSummary> GetItemSummaryByFile(string strConnection, QueryOptions o, DateTime? dtFrom, DateTime? dtTo)
        {

            // With neither date set, nothing would follow WHERE, so this case is rejected up
            // front; either single bound is allowed.
            if(dtTo==null&&dtFrom==null)
                throw new Exception("Both from and to dates cannot be null");
            
            Parms p = new Parms();
            p.IsForReturns = false;
            p.eBy = EGroupBy.ByFile;

            StringBuilder str = new StringBuilder();
            List<object> args = new List<object>();
            str.Append(GetSelectClause(p));        
            str.Append("\n");

            str.AppendFormat("FROM {0} ",
                m_SQL.GetItemTableAndInnerJoins(false, false));
            
            str.Append("\n");
            str.Append("WHERE ");
            if (dtFrom != null)
            {
                // The doubled braces emit literal braces around the current argument index, giving
                // a placeholder numbered to match args. With both dates the clause reads
                // F.RecdDttm >= {0} AND F.RecdDttm <= {1}. With only dtTo it reads F.RecdDttm <=
                // {0}, because args is still empty when its index is taken.
                str.AppendFormat("F.RecdDttm >= {{{0}}}", args.Count);
                args.Add(dtFrom);
            }
            if (dtFrom!=null&&dtTo != null)
            {
                str.Append(" AND ");
            }
            if (dtTo != null)
            {
                str.AppendFormat("F.RecdDttm <= {{{0}}}", args.Count);
                args.Add(dtTo);
            }
            
            str.Append("\n");

            // F.FileName is grouped alongside F.FileID, although the select list still reads it
            // through MAX.
            str.Append("GROUP BY F.FileID, F.FileName");
            str.Append("\n");

            // Newest files come first, judged by the earliest recorded time in each file. File
            // name breaks ties between equal times.
            str.Append("ORDER BY RecordedDateTime DESC, F.FileName ASC");

            return ExecuteQuery(str.ToString(), "ItemSummaryByFiles", args.ToArray());
        }


        /// <summary>
        /// Summarizes one group, identified by nGroupID, as the UNION of a regular-item select and
        /// a return-item select, each producing its own rows flagged by IsReturnFile.
        /// </summary>
        internal List<ItemSummary> GetItemSummary(EGroupBy eGroupBy, int nGroupID)
        {
            Parms p = new Parms();
            p.IsForReturns = false;
            p.eBy = eGroupBy;
          
            string strID = "";
            string strNAME = "";

            // Picks the column to filter on and a name column to group by. ByVendor filters on
            // F.FileID, so nGroupID is a file id in that case. Any value not listed throws before
            // SQL is built.
            switch(eGroupBy)
            {
                case EGroupBy.ByFile:
                    strID = "F.FileID";
                    strNAME = "F.FileName";
                    break;
                case EGroupBy.ByBundle:
                    strID = "B.BundleID";
                    strNAME = "B.X937BundleID";
                    break;
                case EGroupBy.ByCashLetter:
                    strID = "C.CLID";
                    strNAME = "C.CashLetterID";
                    break;
                case EGroupBy.ByVendor:
                    strID = "F.FileID";
                    strNAME = "F.VendorIdentifier";
                    break;
                default:
                    throw new Exception("Group by is not set");
            }

            StringBuilder str = new StringBuilder();
            str.Append(GetSelectClause(p));
            str.Append("\n");

            str.AppendFormat("FROM {0} ",
                m_SQL.GetItemTableAndInnerJoins(false, false));
            str.Append("\n");
            str.Append("WHERE ");

            // nGroupID is an int formatted straight into the SQL, so ExecuteQuery gets no
            // arguments. For example, ByBundle with 42 gives B.BundleID = 42.
            str.AppendFormat("{0} = {1}",strID, nGroupID);
            str.Append("\n");

            str.AppendFormat("GROUP BY {0}, {1}, F.FileID", strID, strNAME);

            str.Append("\n");

            // UNION drops rows that are identical across both halves. The IsReturnFile constant
            // differs between the halves, so a regular row and a return row are never merged.
            str.Append("UNION");
            str.Append("\n");

            // The returns select emits I.VendorIdentifier, so the grouped name must follow it or
            // SQL Server rejects the ungrouped column.
            if (eGroupBy == EGroupBy.ByVendor)
            {
                strNAME = "I.VendorIdentifier";
            }
            
            // Reusing p with IsForReturns set switches the select to return-item counts.
            // GetItemTableAndInnerJoins changes its first argument to true alongside it.
            p.IsForReturns = true;
            str.Append(GetSelectClause(p));

            str.Append("\n");

            str.AppendFormat("FROM {0} ",
                m_SQL.GetItemTableAndInnerJoins(true, false));
            str.Append("\n");
            str.Append("WHERE ");

            str.AppendFormat("{0} = {1}", strID, nGroupID);
            str.Append("\n");

            str.AppendFormat("GROUP BY {0}, {1}, F.FileID", strID, strNAME);



            // The query name carries the grouping's enum name, for example ItemSummary-ByBundle.
            return ExecuteQuery(str.ToString(), string.Format("ItemSummary-{0}", eGroupBy));

        }

    }
}
