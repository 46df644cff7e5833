/*
 * Builds and runs SQL text that reads precalculated item totals from the _ItemSummary table,
 * joined to the X9.37 file, cash letter and bundle tables, and maps the rows to ItemSummary
 * objects. Each query method puts together a SELECT (from GetSelectClause or the summed-column
 * builders), a FROM from the private GetFromClause for the chosen EGroupBy, and its own WHERE and
 * ORDER BY. It then hands the text to ExecuteQuery with a name string. The date-range and vendor
 * readers first call X9Maintain.RecalcItemSummary, so the stored totals are refreshed before they
 * are read. SetVendorInfo then adds names to vendor results through the shared GlobalSettings
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using MelsaRia.X9SQL.ICL;
using MelsaRia.X9SQL.Maintain;

namespace MelsaRia.X9SQL.Query
{
		/// <summary>
		/// Both criteria-based overrides at the end of the class throw, so none of the base's
		/// criteria path is used and every query is built by hand from the helpers here.
		/// </summary>
		internal class ItemSummaryPreCalcQuery : BaseQueryWithCriteria<ItemSummary,EmptyFieldTag>{
      protected override bool IsGrouped{
         get{
            return false;
         }
      }
      public ItemSummaryPreCalcQuery() {
         QueryOptions = new QueryOptions();
      }
      /// <summary>
      /// A missing _ItemSummary row (S.CalcStatus NULL after the outer join) counts as 1. Files
      /// never summarised therefore look like they need calculation to GetItemSummaryForNeedRecalc,
      /// which keeps rows where this is not 0.
      /// </summary>
      public string CalcStatus{
         get{
            return "(CASE WHEN S.CalcStatus IS NULL THEN 1 ELSE S.CalcStatus END)";
         }
      }
      /// <summary>
      /// Replaces a NULL cash letter id with the text '(empty)', so such rows still show a value
      /// and sort together in GetItemSummaryByCashLetter.
      /// </summary>
      private string X9CashLetterID{
         get{
            return "(CASE WHEN CashLetterID IS NULL THEN '(empty)' ELSE CashLetterID END)";
         }
      }

      /// <summary>
      /// Does the same NULL-to-'(empty)' swap for the bundle id, which is used in the bundle select
      /// list and its ORDER BY.
      /// </summary>
      private string X9BundleID{
         get{
            return "(CASE WHEN X937BundleID IS NULL THEN '(empty)' ELSE X937BundleID END)";
         }
      }
      /// <summary>
      /// Gives the column that _ItemSummary.GroupID is matched against in the bundle and
      /// cash-letter branch of GetFromClause. EGroupBy.None, or any value not listed, throws, so a
      /// query without a grouping fails here instead of producing SQL.
      /// </summary>
      private string GetGroupIDField(EGroupBy e){
         switch(e){
            case EGroupBy.ByFile:
               return "F.FileID";
            case EGroupBy.ByBundle:
               return "B.BundleID";
            case EGroupBy.ByCashLetter:
               return "C.CLID";
            case EGroupBy.ByVendor:
               return "F.VendorIdentifier";
            case EGroupBy.None:
            default:
               throw new Exception("GroupBy not set");
         }
      }
      /// <summary>
      /// File and vendor groupings start from the file table with left joins, so every file appears
      /// even with no summary row or no control record. Bundle and cash-letter groupings start from
      /// bundles and inner-join their cash letter and file, so a bundle missing either parent is
      /// dropped. Both branches also filter S on GroupBy, which keeps summary rows of other
      /// groupings out.
      /// </summary>
      private string GetFromClause(EGroupBy eGroupBy){
         StringBuilder sb=new StringBuilder("FROM ");
         if(eGroupBy==EGroupBy.ByFile||eGroupBy==EGroupBy.ByVendor){
            m_SQL.AppendWithNoComma("_X937_01_File AS F",ref sb);
            // For ByVendor several summary rows can share one FileID, and each one joins, giving
            // one output row per matching S row.
            m_SQL.AppendWithNoComma(String.Format("LEFT OUTER JOIN _ItemSummary AS S ON S.FileID = F.FileID AND S.GroupBy = {0}",(int)eGroupBy),ref sb);
            // A file with no control record keeps its row here with NULL FC columns;
            // FileLoadIsComplete and the incomplete-file query both test for that.
            m_SQL.AppendWithNoComma("LEFT OUTER JOIN _x937_99_FileControl AS FC ON FC.FileID = F.FileID",ref sb);
         }
         else{ 
            m_SQL.AppendWithNoComma("_X937_20_Bundle AS B",ref sb);
            m_SQL.AppendWithNoComma("INNER JOIN _X937_10_CashLetter AS C ON C.CLID = B.CLID",ref sb);
            m_SQL.AppendWithNoComma("INNER JOIN _X937_01_File AS F  ON F.FileID = C.FileID",ref sb);
            m_SQL.AppendWithNoComma("LEFT OUTER JOIN _x937_99_FileControl AS FC ON FC.FileID = F.FileID",ref sb);
            // Summary rows attach when GroupID equals the grouping's own key column (for example
            // B.BundleID for ByBundle) and GroupBy equals the grouping's numeric value.
            m_SQL.AppendWithNoComma(String.Format("LEFT OUTER JOIN _ItemSummary AS S ON S.GroupID = {1} AND S.GroupBy = {2}",
               m_SQL.GetItemTableAndInnerJoins(false,false),GetGroupIDField(eGroupBy),((int)eGroupBy)
               ),ref sb);
         }
         return sb.ToString();
      }

      /// <summary>
      /// Returns per-file totals over a received-date range; the date rules and the recalculation
      /// of GetItemSummary apply.
      /// </summary>
      public List<ItemSummary> GetItemSummaryByFile(DateTime? dtFrom, DateTime? dtTo,bool bIncomingFilesOnly, bool bAscending) {
         return GetItemSummary(EGroupBy.ByFile,dtFrom,dtTo,bIncomingFilesOnly,bAscending);
      }
      /// <summary>
      /// Builds one inner SELECT for the grand and vendor totals. It is limited to incoming files
      /// and to either return or non-return summary rows, so callers build it twice and join the
      /// two halves. Conditions are joined with AND only between the parts that are present;
      /// callers in this class always pass at least one date or a file id.
      /// </summary>
      private string GetSumSubSelect(EGroupBy eBy, bool bIsReturn, DateTime? dtFrom, DateTime? dtTo,int? nFileID){
				StringBuilder sb=new StringBuilder();
				// ByFile uses the plain per-row column list because GetSumSelectClause for ByFile
				// names the FS alias. That alias exists only in the outer query of
				// GetGrandItemSummary, which is where the summing happens.
				if(eBy==EGroupBy.ByFile)
					sb.Append(GetSelectClause(eBy));
				else
					sb.Append(GetSumSelectClause(eBy,bIsReturn));
				sb.Append("\n");
				sb.Append(GetFromClause(eBy));
				sb.Append("\n");
				sb.Append("WHERE ");
				// Dates are written as invariant-culture ISO-8601 literals (yyyy-MM-ddTHH:mm:ss)
				// so the text does not depend on the current culture; both bounds are inclusive.
				if(dtFrom!=null)
					sb.AppendFormat(CultureInfo.InvariantCulture,"F.RecdDttm >= '{0:yyyy-MM-ddTHH:mm:ss}'",dtFrom);
				if(dtFrom!=null&&dtTo!=null)
					sb.Append(" AND ");
				if(dtTo!=null)
					sb.AppendFormat(CultureInfo.InvariantCulture,"F.RecdDttm <= '{0:yyyy-MM-ddTHH:mm:ss}'",
						(dtTo));
				if(dtFrom!=null&&dtTo!=null&&nFileID!=null)
					sb.Append(" AND ");
				if(nFileID!=null)
					sb.AppendFormat("F.FileID = '{0}'",
						nFileID);
				sb.Append(" AND F.IsIncoming = 1");
				// Splits rows on the summary's return flag: true gives the return-file half, false
				// the ordinary-file half.
				if(bIsReturn)
					m_SQL.AppendWithNoComma(" AND S.IsReturnFile = 1",ref sb);
				else
					m_SQL.AppendWithNoComma(" AND S.IsReturnFile = 0",ref sb);
				// Only the non-return half drops rows with no vendor id. A NULL vendor group can
				// therefore come only from the return half, and SetVendorInfo later labels it 'Not
				// Assigned'.
				if(EGroupBy.ByVendor==eBy&&!bIsReturn)
					m_SQL.AppendWithNoComma(" AND S.GroupAltID IS NOT NULL",ref sb);
				sb.Append("\n");
				// Vendor sums are taken per vendor id. ByFile has no GROUP BY, so its rows are
				// summed as a whole in the outer query.
				if(eBy==EGroupBy.ByVendor)
					m_SQL.AppendWithNoComma("GROUP BY S.GroupAltID",ref sb);
				return sb.ToString();
			}
		/// <summary>
		/// Returns a column that reads 0 instead of NULL. For example,
		/// ("RS.NumFiles","NumReturnFiles") gives (CASE WHEN RS.NumFiles IS NULL THEN 0 ELSE
		/// RS.NumFiles END) AS NumReturnFiles. This covers vendors found on only one side of the
		/// full outer join.
		/// </summary>
		private string GetCaseField(string sWhen,string sAs){
		   return String.Format("(CASE WHEN {0} IS NULL THEN 0 ELSE {0} END) AS {1}",sWhen,sAs);
		}
		/// <summary>
		/// Returns one row of totals across all incoming files received in the range, or null if
		/// the query gives no row; at least one date bound is required.
		/// </summary>
		public ItemSummary GetGrandItemSummary(DateTime? dtFrom, DateTime? dtTo) {
			if(dtTo==null&&dtFrom==null)
				throw new Exception("Both from and to dates cannot be null");
	      // Brings the file precalculation up to date before reading; this also runs on every
	      // call.
	      X9Maintain.RecalcItemSummary(DBConnection,EGroupBy.ByFile);
			StringBuilder sb=new StringBuilder();
			m_SQL.AppendWithNoComma(GetSumSelectClause(EGroupBy.ByFile,true),ref sb);
			m_SQL.AppendWithNoComma("FROM ",ref sb);
			// S is the return-file half and FS the non-return half. The outer SELECT sums return
			// columns from S and ordinary columns from FS, combining both halves into a single
			// row.
			sb.AppendFormat("({0}) AS S",GetSumSubSelect(EGroupBy.ByFile,true,dtFrom,dtTo,null));
			sb.AppendFormat("\nFULL OUTER JOIN ({0}) AS FS ON FS.GroupAltID = S.GroupAltID",GetSumSubSelect(EGroupBy.ByFile,false,dtFrom,dtTo,null));
			List<ItemSummary> list = ExecuteQuery(sb.ToString(),"GrandItemSummary");
			return list.Count>0?list[0]:null;
		}
      /// <summary>
      /// Builds the outer column list for vendor queries over the RS (return) and FS (non-return)
      /// halves. The vendor id comes from whichever side has it, file, item and amount counts come
      /// from their own side, and all other counts come only from RS. Every count goes through
      /// GetCaseField, so a missing side reads 0. For example, a vendor present only in FS gets
      /// NumReturnFiles 0 and its own NumFiles.
      /// </summary>
      private string GetVendorSelect(){
         StringBuilder sb=new StringBuilder();
         sb.Append("SELECT ");
         m_SQL.AppendWithComma("(CASE WHEN RS.GroupAltID IS NULL THEN FS.GroupAltID ELSE RS.GroupAltID END) as GroupAltID",ref sb);
         m_SQL.AppendWithComma("(CASE WHEN RS.GroupAltID IS NULL THEN FS.GroupAltID ELSE RS.GroupAltID END) as VendorIdentifier",ref sb);
         m_SQL.AppendWithComma(GetCaseField("RS.NumFiles","NumReturnFiles"),ref sb);
         m_SQL.AppendWithComma(GetCaseField("FS.NumFiles","NumFiles"),ref sb);
         m_SQL.AppendWithComma(GetCaseField("RS.NumItems","NumItemsInReturnFile"),ref sb);
         m_SQL.AppendWithComma(GetCaseField("FS.NumItems","NumItems"),ref sb);
         m_SQL.AppendWithComma(GetCaseField("RS.TotalItemAmount","TotalItemAmountInReturnFile"),ref sb);
         m_SQL.AppendWithComma(GetCaseField("FS.TotalItemAmount","TotalItemAmount"),ref sb);
         m_SQL.AppendWithComma(GetCaseField("RS.NumItemsReturned","NumItemsReturned"),ref sb);
         m_SQL.AppendWithComma(GetCaseField("RS.TotalReturnedItemAmount","TotalReturnedItemAmount"),ref sb);
         m_SQL.AppendWithComma(GetCaseField("RS.NumItemsVendorIncomplete","NumItemsVendorIncomplete"),ref sb);
         m_SQL.AppendWithComma(GetCaseField("RS.TotalVendorInCompleteItemAmount","TotalVendorInCompleteItemAmount"),ref sb);
         m_SQL.AppendWithComma(GetCaseField("RS.NumItemsVendorComplete","NumItemsVendorComplete"),ref sb);
         m_SQL.AppendWithComma(GetCaseField("RS.TotalVendorCompleteItemAmount","TotalVendorCompleteItemAmount"),ref sb);
         m_SQL.AppendWithComma(GetCaseField("RS.NumItemsWaitingReview","NumItemsWaitingReview"),ref sb);
         m_SQL.AppendWithComma(GetCaseField("RS.TotalWaitingReviewItemAmount","TotalWaitingReviewItemAmount"),ref sb);
         m_SQL.AppendWithComma(GetCaseField("RS.NumItemsVendorUnMatched","NumItemsVendorUnMatched"),ref sb);
         m_SQL.AppendWithNoComma(GetCaseField("RS.TotalVendorUnMatchedItemAmount","TotalVendorUnMatchedItemAmount"),ref sb);
         return sb.ToString();
      }
		/// <summary>
		/// Returns per-vendor totals for incoming files received in the range; at least one bound
		/// is required. Rows are ordered by the return-side vendor id and then given names by
		/// SetVendorInfo.
		/// </summary>
		public List<ItemSummary> GetItemSummaryByVendor(DateTime? dtFrom, DateTime? dtTo) {
         if(dtTo==null&&dtFrom==null)
            throw new Exception("Both from and to dates cannot be null");
			// Recalculates vendor-grouped summaries before the read; this runs on every call.
			X9Maintain.RecalcItemSummary(DBConnection,EGroupBy.ByVendor);
         StringBuilder sb=new StringBuilder();
         sb.Append(GetVendorSelect());
         m_SQL.AppendWithNoComma("FROM ",ref sb);
         sb.AppendFormat("({0}) AS RS",GetSumSubSelect(EGroupBy.ByVendor,true,dtFrom,dtTo,null));
         sb.AppendFormat("\nFULL OUTER JOIN ({0}) AS FS ON FS.GroupAltID = RS.GroupAltID",GetSumSubSelect(EGroupBy.ByVendor,false,dtFrom,dtTo,null));
         m_SQL.AppendWithNoComma("ORDER BY RS.GroupAltID ASC ",ref sb);
         List<ItemSummary> list = ExecuteQuery(sb.ToString(),"ItemSummaryPreCalcByVendor");
			SetVendorInfo(ref list);
			return list;
		}
		/// <summary>
		/// Fills VendorName on each item in place; the list reference itself is not replaced. Each
		/// lookup first points the shared static GlobalSettings.Connection at this query's
		/// connection, and it stays that way after the call. A known identifier gets the vendor's
		/// name and an unknown one gets 'Vendor Not Configured'. A null or empty identifier becomes
		/// 'Not Assigned' with an empty name.
		/// </summary>
		public void SetVendorInfo(ref List<ItemSummary> list){
			foreach(ItemSummary s in list){
				if(!String.IsNullOrEmpty(s.VendorIdentifier)){
					GlobalSettings.Connection=DBConnection;
					Vendor v = GlobalSettings.GetVendor(s.VendorIdentifier);
					if(v!=null)
						s.VendorName=v.Name;
					else
						s.VendorName="Vendor Not Configured";
				}
				else{
					s.VendorIdentifier="Not Assigned";
					s.VendorName="";
				}
			}
		}
		/// <summary>
		/// Returns per-vendor totals for one file id instead of a date range. Summaries are
		/// recalculated first, and no date check applies.
		/// </summary>
		public List<ItemSummary> GetItemSummaryByVendor(int nFileID){
			X9Maintain.RecalcItemSummary(DBConnection,EGroupBy.ByVendor);
         StringBuilder sb=new StringBuilder();
         sb.Append(GetVendorSelect());
         m_SQL.AppendWithNoComma("FROM ",ref sb);
         sb.AppendFormat("({0}) AS RS",GetSumSubSelect(EGroupBy.ByVendor,true,null,null,nFileID));
         sb.AppendFormat("\nFULL OUTER JOIN ({0}) AS FS ON FS.GroupAltID = RS.GroupAltID",GetSumSubSelect(EGroupBy.ByVendor,false,null,null,nFileID));
         m_SQL.AppendWithNoComma("ORDER BY RS.GroupAltID ASC ",ref sb);
         List<ItemSummary> list = ExecuteQuery(sb.ToString(),"ItemSummaryPreCalcByVendorForFile");
			SetVendorInfo(ref list);
			return list;
		}
      /// <summary>
      /// Reads per-row summaries for one grouping over a received-date range, oldest or newest
      /// first, with file name breaking ties. The null check does more than validate: it makes sure
      /// the WHERE clause starts with a date condition, so the incoming-only ' AND ' that may
      /// follow is never first.
      /// </summary>
      private List<ItemSummary> GetItemSummary(EGroupBy eGroupBy,DateTime? dtFrom, DateTime? dtTo,bool bIncomingFilesOnly, bool bAscending) {
         if(dtTo==null&&dtFrom==null)
            throw new Exception("Both from and to dates cannot be null");
	      X9Maintain.RecalcItemSummary(DBConnection,eGroupBy);
	      StringBuilder sb=new StringBuilder();
	      sb.Append(GetSelectClause(eGroupBy));
				sb.Append("\n");
				sb.Append(GetFromClause(eGroupBy));
				sb.Append("\n");
				sb.Append("WHERE ");
	      if(dtFrom!=null)
	         sb.AppendFormat(CultureInfo.InvariantCulture,"F.RecdDttm >= '{0:yyyy-MM-ddTHH:mm:ss}'",dtFrom);
	      if(dtFrom!=null&&dtTo!=null)
	         sb.Append(" AND ");
	      if(dtTo!=null)
	         sb.AppendFormat(CultureInfo.InvariantCulture,"F.RecdDttm <= '{0:yyyy-MM-ddTHH:mm:ss}'",dtTo);
	      if(bIncomingFilesOnly)
	         sb.Append(" AND F.IsIncoming = 1");
				sb.Append("\n");
	      if(bAscending)
	         sb.Append("ORDER BY RecordedDateTime ASC, F.FileName ASC");
	      else
	         sb.Append("ORDER BY RecordedDateTime DESC, F.FileName ASC");
	      return ExecuteQuery(sb.ToString(),"ItemSummaryPreCalc");
   	}
		/// <summary>
		/// Reads the summary of one file, or null if the id matches no file. No recalculation runs,
		/// so it returns whatever is stored. A file without a summary row still gives a row, with
		/// NULL summary columns.
		/// </summary>
		public ItemSummary GetItemSummaryByFile(int nFileID){
			StringBuilder sb=new StringBuilder();
			sb.Append(GetSelectClause(EGroupBy.ByFile));
			sb.Append("\n");
			sb.Append(GetFromClause(EGroupBy.ByFile));
			sb.Append("\n");
			sb.Append("WHERE ");
			sb.AppendFormat("F.FileID = {0}",nFileID);
			List<ItemSummary> list = ExecuteQuery(sb.ToString(),"ItemSummaryPreCalcByFile");
			return list.Count>0?list[0]:null;
		}
		/// <summary>
		/// Lists files whose control record is absent (the left join to FC found nothing), newest
		/// first; their summary columns may be NULL.
		/// </summary>
		public List<ItemSummary> GetItemSummaryByIncompleteFile(){
			StringBuilder sb=new StringBuilder();
			sb.Append(GetSelectClause(EGroupBy.ByFile));
			sb.Append("\n");
			sb.Append(GetFromClause(EGroupBy.ByFile));
			sb.Append("\n");
			sb.Append("WHERE FC.FileControlID IS NULL");
			sb.Append("\n");
			sb.Append("ORDER BY RecordedDateTime DESC, F.FileName ASC");
			return ExecuteQuery(sb.ToString(),"ItemSummaryPreCalcByIncompleteFile");
		}

      /// <summary>
      /// The SQL keeps a literal {0} in its WHERE clause, and nCLID is passed alongside it to
      /// ExecuteQuery. Rows sort by the bundle id with '(empty)' in place of NULL.
      /// </summary>
      public List<ItemSummary> GetItemSummaryByBundle(string strConnection,QueryOptions o,int? nCLID){
         StringBuilder sb=new StringBuilder();
         sb.Append(GetSelectClause(EGroupBy.ByBundle));
         sb.Append("\n");      
         sb.Append(GetFromClause(EGroupBy.ByBundle));
         sb.Append("\n");      
         sb.Append("WHERE C.CLID = {0}");
         sb.Append("\n");      
         sb.Append(String.Format("ORDER BY {0}",X9BundleID));
         return ExecuteQuery(sb.ToString(),"ItemSummaryPreCalcByBundle",nCLID);
      }
      /// <summary>
      /// The SQL keeps a literal {0} in its WHERE clause, and nFileID is passed alongside it to
      /// ExecuteQuery. Rows sort by the cash letter id with '(empty)' in place of NULL.
      /// </summary>
      public List<ItemSummary> GetItemSummaryByCashLetter(int? nFileID){
         StringBuilder sb=new StringBuilder();
         sb.Append(GetSelectClause(EGroupBy.ByCashLetter));
         sb.Append("\n");
         sb.Append(GetFromClause(EGroupBy.ByCashLetter));
         sb.Append("\n");
         sb.Append("WHERE F.FileID = {0}");
         sb.Append("\n");
         sb.Append(String.Format("ORDER BY {0}",X9CashLetterID));
         return ExecuteQuery(sb.ToString(),"ItemSummaryPreCalcByCashLetter",nFileID);
      }
      /// <summary>
      /// Lists summaries that need recalculation for one grouping: files that are not processing,
      /// are fully loaded (a control record is present) and have a CalcStatus other than 0. For
      /// example, a file with no summary row yet has CalcStatus NULL, which is read as 1, so it is
      /// returned. The grouping goes into the name string passed to ExecuteQuery.
      /// </summary>
      public List<ItemSummary> GetItemSummaryForNeedRecalc(EGroupBy eGroupBy){
         StringBuilder sb=new StringBuilder();
         sb.Append(GetSelectClause(eGroupBy));
         sb.Append("\n");
         sb.Append(GetFromClause(eGroupBy));
         sb.Append("\n");
         sb.Append("\n");
         sb.AppendFormat("WHERE F.IsProcessing != 1 AND {0}!=0 AND FC.FileControlID IS NOT NULL",CalcStatus);
         return ExecuteQuery(sb.ToString(),String.Format("ItemSummaryForNeedRecalc-{0}",eGroupBy));
      }
		/// <summary>
		/// Builds a SELECT DISTINCT of summed columns. ByVendor sums only from S, for use inside a
		/// vendor half. ByFile sums from both S and FS and only works in the outer query of
		/// GetGrandItemSummary, where S is the return half and FS the non-return half. bIsReturn
		/// adds the return and vendor-match sums from S.
		/// </summary>
		private string GetSumSelectClause(EGroupBy eBy,bool bIsReturn) {
			StringBuilder sb=new StringBuilder();
			sb.AppendFormat("SELECT DISTINCT ");
			if(eBy==EGroupBy.ByVendor){
				m_SQL.AppendWithComma("S.GroupAltID",ref sb);
				m_SQL.AppendWithComma("S.GroupAltID AS VendorIdentifier",ref sb);
				m_SQL.AppendWithComma("SUM(S.NumItems) AS NumItems",ref sb);
				m_SQL.AppendWithComma("SUM(S.NumFiles) AS NumFiles",ref sb);
				m_SQL.AppendWithNoComma("SUM(S.TotalItemAmount) AS TotalItemAmount",ref sb);
			}
			if(eBy==EGroupBy.ByFile){
				m_SQL.AppendWithComma("SUM(S.NumItems) AS NumItemsInReturnFile",ref sb);
				m_SQL.AppendWithComma("SUM(S.NumFiles) AS NumReturnFiles",ref sb);
				m_SQL.AppendWithComma("SUM(S.TotalItemAmount) AS TotalItemAmountInReturnFile",ref sb);
				m_SQL.AppendWithComma("SUM(FS.NumFiles) AS NumFiles",ref sb);
				m_SQL.AppendWithComma("SUM(FS.NumItems) AS NumItems",ref sb);
				m_SQL.AppendWithNoComma("SUM(FS.TotalItemAmount) AS TotalItemAmount",ref sb);
			}
			if(bIsReturn){
				sb.Append(",");
				m_SQL.AppendWithComma("SUM(S.NumItemsWaitingReview) AS NumItemsWaitingReview",ref sb);
				m_SQL.AppendWithComma("SUM(S.TotalWaitingReviewItemAmount) AS TotalWaitingReviewItemAmount",ref sb);
				m_SQL.AppendWithComma("SUM(S.NumItemsMarkedForReturn) AS NumItemsMarkedForReturn",ref sb);
				m_SQL.AppendWithComma("SUM(S.NumItemsReturned) AS NumItemsReturned",ref sb);
				m_SQL.AppendWithComma("SUM(S.TotalReturnedItemAmount) AS TotalReturnedItemAmount",ref sb);
				m_SQL.AppendWithComma("SUM(S.TotalMarkedForReturnItemAmount) AS TotalMarkedForReturnItemAmount",ref sb);
				m_SQL.AppendWithComma("SUM(S.TotalDuplicateItemAmount) AS TotalDuplicateItemAmount",ref sb);
				m_SQL.AppendWithComma("SUM(S.NumItemsVendorComplete) AS NumItemsVendorComplete",ref sb);
				m_SQL.AppendWithComma("SUM(S.TotalVendorCompleteItemAmount) AS TotalVendorCompleteItemAmount",ref sb);
				m_SQL.AppendWithComma("SUM(S.NumItemsVendorIncomplete) AS NumItemsVendorIncomplete",ref sb);
				m_SQL.AppendWithComma("SUM(S.TotalVendorIncompleteItemAmount) AS TotalVendorIncompleteItemAmount",ref sb);
				m_SQL.AppendWithComma("SUM(S.NumItemsVendorMatchedWithSeqNum) AS NumItemsVendorMatchedWithSeqNum",ref sb);
				m_SQL.AppendWithComma("SUM(S.TotalVendorMatchedWithSeqNumItemAmount) AS TotalVendorMatchedWithSeqNumItemAmount",ref sb);
				m_SQL.AppendWithComma("SUM(S.NumItemsVendorMatchedWithSeqNumBOFD) AS NumItemsVendorMatchedWithSeqNumBOFD",ref sb);
				m_SQL.AppendWithComma("SUM(S.TotalVendorMatchedWithSeqNumBOFDItemAmount) AS TotalVendorMatchedWithSeqNumBOFDItemAmount",ref sb);
				m_SQL.AppendWithComma("SUM(S.NumItemsVendorMatchedWithFullMicr) AS NumItemsVendorMatchedWithFullMicr",ref sb);
				m_SQL.AppendWithComma("SUM(S.TotalVendorMatchedWithFullMicrItemAmount) AS TotalVendorMatchedWithFullMicrItemAmount",ref sb);
				m_SQL.AppendWithComma("SUM(S.NumItemsVendorMatchedWithPartialMicr) AS NumItemsVendorMatchedWithPartialMicr",ref sb);
				m_SQL.AppendWithComma("SUM(S.TotalVendorMatchedWithPartialMicrItemAmount) AS TotalVendorMatchedWithPartialMicrItemAmount",ref sb);
				m_SQL.AppendWithComma("SUM(S.NumItemsVendorMatchedWithImage) AS NumItemsVendorMatchedWithImage",ref sb);
				m_SQL.AppendWithComma("SUM(S.TotalVendorMatchedWithImageItemAmount) AS TotalVendorMatchedWithImageItemAmount",ref sb);
				m_SQL.AppendWithComma("SUM(S.NumItemsVendorUnMatched) AS NumItemsVendorUnMatched",ref sb);
				m_SQL.AppendWithNoComma("SUM(S.TotalVendorUnMatchedItemAmount) AS TotalVendorUnMatchedItemAmount",ref sb);
			}
			return sb.ToString();
		}
      /// <summary>
      /// Supplies the per-row column list, reading parms as a nullable EGroupBy. GroupBy falls back
      /// to the requested value when no summary row joined, so rows still report their grouping.
      /// Bundle and cash-letter groupings add their display id and key, vendor adds the vendor id,
      /// and file adds nothing. FileLoadIsComplete is 1 only when a control record joined.
      /// </summary>
      protected override string GetSelectFields(object parms){
         EGroupBy? e=(EGroupBy?)parms;
         StringBuilder sb=new StringBuilder();
         m_SQL.AppendWithComma(String.Format("CAST(CASE WHEN S.GroupBy IS NULL THEN {0} ELSE S.GroupBy END AS int) AS GroupBy",((int)(e))),ref sb);
         if(e!=null){
            switch(e){
               case EGroupBy.ByFile:
                  break;
               case EGroupBy.ByBundle:
                  m_SQL.AppendWithComma(String.Format("{0} AS X9BundleID",X9BundleID),ref sb);
                  m_SQL.AppendWithComma("B.BundleID",ref sb);
                  break;
               case EGroupBy.ByCashLetter:
                  m_SQL.AppendWithComma(String.Format("{0} AS X9CashLetterID",X9CashLetterID),ref sb);
                  m_SQL.AppendWithComma("C.CLID",ref sb);
                  break;
               case EGroupBy.ByVendor:
                  m_SQL.AppendWithComma("S.GroupAltID AS VendorIdentifier",ref sb);
                  break;                  
            }
         }
         m_SQL.AppendWithComma(String.Format("{0} as CalcStatus",CalcStatus),ref sb);
         m_SQL.AppendWithComma("F.FileName",ref sb);
         m_SQL.AppendWithComma(m_SQL.GetBitAs("F.FileExists","FileExists",true),ref sb);
         m_SQL.AppendWithComma(m_SQL.GetBitAs("F.FileExported","FileExported",false),ref sb);
         m_SQL.AppendWithComma(m_SQL.GetBitAs("F.ImagesExported","ImagesExported",false),ref sb);
         m_SQL.AppendWithComma(m_SQL.GetBitAs("F.IsProcessing","IsProcessing",false),ref sb);
         m_SQL.AppendWithComma("F.OriginRoutingNum",ref sb);
         m_SQL.AppendWithComma("F.OriginName",ref sb);
         m_SQL.AppendWithComma("F.FileID",ref sb);
         m_SQL.AppendWithComma("F.IsIncoming",ref sb);
         m_SQL.AppendWithComma("CAST(CASE WHEN FC.FileControlID IS NOT NULL THEN 1 ELSE 0 END as bit) as FileLoadIsComplete",ref sb);
         m_SQL.AppendWithComma("RecdDttm AS RecordedDateTime",ref sb);
         m_SQL.AppendWithComma("F.LastUpdatedDttm AS LastUpdatedDateTime",ref sb);
         m_SQL.AppendWithComma(String.Format("CAST({0} AS bit) AS IsReturnFile",m_SQL.IsReturnFile),ref sb);
         m_SQL.AppendWithComma("S.GroupAltID",ref sb);
         m_SQL.AppendWithComma("S.NumItems",ref sb);
         m_SQL.AppendWithComma("S.NumBundles",ref sb);
         m_SQL.AppendWithComma("S.NumCashLetters",ref sb);
         m_SQL.AppendWithComma("S.NumFiles",ref sb);
         m_SQL.AppendWithComma("S.TotalItemAmount",ref sb);
         m_SQL.AppendWithComma("S.NumDuplicateItemsDetected",ref sb);
         m_SQL.AppendWithComma("S.NumDuplicateItemsMarkedForReturn",ref sb);
         m_SQL.AppendWithComma("S.NumDuplicateItemsReturned",ref sb);
         m_SQL.AppendWithComma("S.NumItemsWaitingReview",ref sb);
         m_SQL.AppendWithComma("S.TotalWaitingReviewItemAmount",ref sb);
         m_SQL.AppendWithComma("S.NumItemsMarkedForReturn",ref sb);
         m_SQL.AppendWithComma("S.NumItemsReturned",ref sb);
         m_SQL.AppendWithComma("S.TotalReturnedItemAmount",ref sb);
         m_SQL.AppendWithComma("S.TotalMarkedForReturnItemAmount",ref sb);
         m_SQL.AppendWithComma("S.TotalDuplicateItemAmount",ref sb);
         m_SQL.AppendWithComma("S.NumItemsVendorComplete",ref sb);
         m_SQL.AppendWithComma("S.TotalVendorCompleteItemAmount",ref sb);
         m_SQL.AppendWithComma("S.NumItemsVendorIncomplete",ref sb);
         m_SQL.AppendWithComma("S.TotalVendorIncompleteItemAmount",ref sb);
         m_SQL.AppendWithComma("S.NumItemsVendorMatchedWithSeqNum",ref sb);
         m_SQL.AppendWithComma("S.TotalVendorMatchedWithSeqNumItemAmount",ref sb);
         m_SQL.AppendWithComma("S.NumItemsVendorMatchedWithSeqNumBOFD",ref sb);
         m_SQL.AppendWithComma("S.TotalVendorMatchedWithSeqNumBOFDItemAmount",ref sb);
         m_SQL.AppendWithComma("S.NumItemsVendorMatchedWithFullMicr",ref sb);
         m_SQL.AppendWithComma("S.TotalVendorMatchedWithFullMicrItemAmount",ref sb);
         m_SQL.AppendWithComma("S.NumItemsVendorMatchedWithPartialMicr",ref sb);
         m_SQL.AppendWithComma("S.TotalVendorMatchedWithPartialMicrItemAmount",ref sb);
         m_SQL.AppendWithComma("S.NumItemsVendorMatchedWithImage",ref sb);
         m_SQL.AppendWithComma("S.TotalVendorMatchedWithImageItemAmount",ref sb);
         m_SQL.AppendWithComma("S.NumItemsVendorUnMatched",ref sb);
         m_SQL.AppendWithNoComma("S.TotalVendorUnMatchedItemAmount",ref sb);
         return sb.ToString();
      }
      
		/// <summary>
		/// Building a FROM clause from criteria is not supported; the queries here use the EGroupBy
		/// overload instead.
		/// </summary>
		protected override string GetFromClause(List<BaseCriteria<EmptyFieldTag>> criteria, object parms) {
			throw new NotSupportedException();
		}
		/// <summary>
		/// Criteria validation is likewise not supported, so any call that reaches it throws.
		/// </summary>
		protected override void Validate(List<BaseCriteria<EmptyFieldTag>> criteria) {
			throw new NotSupportedException();
		}
	}
}
