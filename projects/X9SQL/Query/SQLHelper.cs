/*
 * Builds T-SQL text fragments: CASE expressions that turn item status, duplicate, credit and
 * vendor-match flags into 0/1 values or item amounts, a fallback return routing number, bit casts,
 * column lists, and item-to-file joins. The fragments rely on aliases. I, B, C and F come from
 * AppendItemTableAndInnerJoins, while S, BOFD and FRB must be joined by the caller.
 */
using System;
using System.Text;
using MelsaRia.Tools.Sql;

namespace MelsaRia.X9SQL.Query
{

	[Serializable]
	class SQLHelper
	{
		/// <summary>
		/// Enum values are rendered as integer text so they can be spliced directly into the CASE
		/// fragments below.
		/// </summary>
		public string ItemStatusReturned { get { return ((int)EItemStatus.Returned).ToString(); } }
		public string ItemStatusMarkedForReturn { get { return ((int)EItemStatus.MarkedForReturned).ToString(); } }
		public string ItemStatusWaitingReview { get { return ((int)EItemStatus.WaitingReview).ToString(); } }
		public string IsItemDuplicate
		{
			// Yields 1 when either duplicate flag is 1; NULL or 0 in both flags yields 0.
			get { return "(CASE IsMicrDuplicate WHEN 1 THEN 1 ELSE (CASE IsImageDuplicate WHEN 1 THEN 1 ELSE 0 END) END)"; }
		}
		public string IsMicrDuplicate { get { return "(CASE IsMicrDuplicate WHEN 1 THEN 1 ELSE 0 END)"; } }
		public string IsCreditItem { get { return "(CASE IsCreditItem WHEN 1 THEN 1 ELSE 0 END)"; } }
		public string IsImageDuplicate { get { return "(CASE IsImageDuplicate WHEN 1 THEN 1 ELSE 0 END)"; } }
		public string IsItemMarkedForReturn { get { return string.Format("(CASE ItemStatus WHEN {0} THEN 1 ELSE 0 END)", ItemStatusMarkedForReturn); } }
		public string IsItemWaitingReview { get { return string.Format("(CASE ItemStatus WHEN {0} THEN 1 ELSE 0 END)", ItemStatusWaitingReview); } }

		public string FormatVendorMatchTypeItem(EVendorMatchType t) { return string.Format("(CASE VendorMatchType WHEN {0} THEN 1 ELSE 0 END)", ((int)t).ToString()); }
		public string IsItemVendorIncomplete { get { return string.Format("(CASE VendorMatchType WHEN {0} THEN 0 ELSE 1 END)", ((int)EVendorMatchType.Complete).ToString()); } }
		public string IsItemReturned { get { return string.Format("(CASE ItemStatus WHEN {0} THEN 1 ELSE 0 END)", ItemStatusReturned); } }
		/// <summary>
		/// Nested CASE: yields 1 only when the item is a duplicate and its status is marked for
		/// return.
		/// </summary>
		public string IsDuplicateItemMarkedForReturn { get { return string.Format("(CASE {0} WHEN 1 THEN {1} ELSE 0 END)", IsItemDuplicate, IsItemMarkedForReturn); } }
		public string IsDuplicateItemReturned { get { return string.Format("(CASE {0} WHEN 1 THEN {1} ELSE 0 END)", IsItemDuplicate, IsItemReturned); } }

		/// <summary>
		/// Yields the item amount only for the matching status and 0 otherwise, so a SUM over it
		/// totals that status.
		/// </summary>
		public string ReturnedItemAmount { get { return string.Format("(CASE ItemStatus WHEN {0} THEN I.ItemAmt ELSE 0 END)", ItemStatusReturned); } }
		public string MarkedForReturnItemAmount { get { return string.Format("(CASE ItemStatus WHEN {0} THEN I.ItemAmt ELSE 0 END)", ItemStatusMarkedForReturn); } }
		public string WaitingReviewItemAmount { get { return string.Format("(CASE ItemStatus WHEN {0} THEN I.ItemAmt ELSE 0 END)", ItemStatusWaitingReview); } }

		public string FormatVendorMatchTypeAmount(EVendorMatchType t) { return string.Format("(CASE VendorMatchType WHEN {0} THEN I.ItemAmt ELSE 0 END)", ((int)t).ToString()); }
		/// <summary>
		/// Inverse test: every match type except Complete, including NULL, yields the amount.
		/// </summary>
		public string VendorIncompleteItemAmount { get { return string.Format("(CASE VendorMatchType WHEN {0} THEN 0 ELSE I.ItemAmt END)", ((int)EVendorMatchType.Complete).ToString()); } }

		public string DuplicateItemAmount { get { return string.Format("(CASE {0} WHEN 1 THEN I.ItemAmt ELSE 0 END)", IsItemDuplicate); } }

		public string IsReturnFile
		{
			// A stored S.IsReturnFile wins; only when it is NULL does a file name containing
			// 'return' mark the file as a return file.
			get { return "CASE WHEN S.IsReturnFile IS NULL THEN (CASE WHEN F.FileName LIKE '%return%' THEN 1 ELSE 0 END) ELSE S.IsReturnFile END"; }
		}

		public string ReturnRoutingNum
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				sb.Append("(");
				// Takes the first candidate that is exactly nine characters long, in this order:
				// manual return routing, bundle return routing, bundle institution routing when
				// BOFDIndicator is 'Y', BOFD routing, then endorsing routing. If none qualifies,
				// the result is an empty string.
				sb.Append("CASE WHEN LEN(I.ManualReturnRoutingNum) = 9 THEN ManualReturnRoutingNum ELSE ");
				sb.Append("CASE WHEN LEN(B.ReturnRoutingNum) = 9 THEN  B.ReturnRoutingNum ELSE ");
				sb.Append("CASE WHEN I.BOFDIndicator = 'Y' AND LEN(B.InstRoutingNum) = 9 THEN B.InstRoutingNum ELSE ");
				sb.Append("CASE WHEN LEN(BOFD.BOFDRoutingNum) = 9 THEN BOFD.BOFDRoutingNum ELSE ");
				sb.Append("CASE WHEN LEN(FRB.EndorsingRoutingNum) = 9 THEN FRB.EndorsingRoutingNum ELSE ");
				sb.Append("'' END END END END END)");
				return sb.ToString();
			}
		}

		public string GetBitAs(string strDbField, string strAsField, bool bNullValue)
		{
			// Example with field Flag: when bNullValue is false, only 1 is true and NULL becomes
			// false; when it is true, only 0 is false, so NULL becomes true.
			if (!bNullValue)
				return string.Format("CAST((CASE {0} WHEN 1 THEN 1 ELSE 0 END) AS bit) AS {1}", strDbField, strAsField);
			else
				return string.Format("CAST((CASE {0} WHEN 0 THEN 0 ELSE 1 END) AS bit) AS {1}", strDbField, strAsField);
		}

		public void AppendWithComma(string field, ref StringBuilder sb)
		{
			// Emits a newline, a tab, the field and a trailing comma, for example "\n\tLogID, ".
			sb.AppendFormat("\n\t{0}, ", field);
		}

		public void AppendWithNoComma(string field, ref StringBuilder sb)
		{
			sb.AppendFormat("\n\t{0} ", field);
		}

		public void AppendWithNoComma(string field, int nSpacesToIndent, ref StringBuilder sb)
		{
			// The indent spaces go after the tab, so an indent of 4 gives a newline, a tab, four
			// spaces, then the field.
			string computedIndent = new string(' ', nSpacesToIndent);
			sb.AppendFormat("\n\t{0}{1} ", computedIndent, field);
		}

		//******************************************************************************
		public string GetItemTableAndInnerJoins(bool bUseReturnItemTable, bool bIncludeImageTables)
		{
			StringBuilder sb = new StringBuilder();
			AppendItemTableAndInnerJoins(bUseReturnItemTable, bIncludeImageTables, 0, ref sb);
			return sb.ToString();
		}
		public void AppendItemTableAndInnerJoins(bool bUseReturnItemTable, bool bIncludeImageTables, int nSpacesToIndent, ref StringBuilder sb)
		{
			// The image path starts at the image view data table and reaches the item through its
			// detail row, so bUseReturnItemTable is ignored on this path.
			if (bIncludeImageTables)
			{
				AppendWithNoComma("_X937_52_ImageViewData I52", nSpacesToIndent, ref sb);
				AppendWithNoComma("INNER JOIN _X937_50_ImageViewDetails I50 ON I50.ImgDetailID = I52.ImgDetailID", nSpacesToIndent, ref sb);
				AppendWithNoComma("INNER JOIN _X937_25_Item AS I ON I.ItemID = I50.ItemID", nSpacesToIndent, ref sb);
			}
			else
			{
				if (bUseReturnItemTable)
					AppendWithNoComma("_X937_31_ReturnItem AS I", nSpacesToIndent, ref sb);
				else
					AppendWithNoComma("_X937_25_Item AS I", nSpacesToIndent, ref sb);
			}
			// No FROM keyword is written, so the text is only the table list for a FROM clause.
			AppendWithNoComma("INNER JOIN _X937_20_Bundle AS B ON B.BundleID = I.BundleID", nSpacesToIndent, ref sb);
			AppendWithNoComma("INNER JOIN _X937_10_CashLetter AS C ON C.CLID = B.CLID", nSpacesToIndent, ref sb);
			AppendWithNoComma("INNER JOIN _X937_01_File AS F ON F.FileID = C.FileID", nSpacesToIndent, ref sb);
		}
		//******************************************************************************
	}
}
