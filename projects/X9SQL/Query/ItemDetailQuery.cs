/*
 * Builds and runs the SQL for item detail lookups, where each row describes one check item or one
 * return item together with its bundle, cash letter, file, control totals and endorsement addenda.
 * GetItemDetail turns caller criteria into an items SELECT, a returns SELECT or a UNION of both,
 * then fills in reason texts on the rows that ExecuteQuery returns. GetDuplicateItemDetail unions
 * a MICR-duplicate SELECT and an image-duplicate SELECT, both scoped to one bundle, cash letter or
 * file, and hands CopyResultsForDuplicates to ExecuteQuery to trim the rows by duplicate group.
 * Every SELECT is assembled from GetSelectFields and GetFromClause, which pick columns and joins
 * from the flags of an ItemDetailSQLParms.
 */
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System;

namespace MelsaRia.X9SQL.Query
{

	internal class ItemDetailQuery : BaseQueryWithCriteria<ItemDetail, EItemDetailField>
	{
		public ItemDetailQuery() { }

		/// <summary>
		/// Sets IsForReturns to false on every criterion the caller passes in, so the caller's
		/// objects are changed. A null list throws in the foreach, and an empty list reaches
		/// Validate and throws there.
		/// </summary>
		public List<ItemDetail> GetItemDetail(SqlConnection sqlConn, SqlTransaction sqlTrans, QueryOptions o, 
			List<ItemDetailCriteria> criteria, EItemType eItemType)
		{
			bool bHaveFilter = false;
			bool bUseItemTable = false;
			List<BaseCriteria<EItemDetailField>> lItem = new List<BaseCriteria<EItemDetailField>>();
			List<BaseCriteria<EItemDetailField>> lReturns = new List<BaseCriteria<EItemDetailField>>();
			foreach (ItemDetailCriteria d in criteria)
			{
				d.SQLParms.IsForReturns = false;
				lItem.Add(d);
	
				// Each criterion gets a returns twin that only the returns WHERE clause uses,
				// while both branches build their FROM clause from lItem.
				ItemDetailCriteria r = new ItemDetailCriteria(d);
				r.SQLParms.IsForReturns = true;
				lReturns.Add(r);

				// Item-only fields drop the returns SELECT. ReturnItemID and VendorIdentifier drop
				// the items SELECT unless an item-only field keeps it; no UNION is written then.
				switch (d.FieldTag)
				{
					case EItemDetailField.ItemID:
					case EItemDetailField.AuxOnUs:
					case EItemDetailField.IngestedAsDuplicate:
					case EItemDetailField.DuplicateItemDetected:
					case EItemDetailField.DuplicateItemMarkedForReturn:
					case EItemDetailField.DuplicateItemReturned:
					case EItemDetailField.IsInvalidMarkedForReturn:
						bUseItemTable = true;
						break;
					case EItemDetailField.ReturnItemID:
					case EItemDetailField.VendorIdentifier:
						bHaveFilter = true;
						break;
				} //switch
			} //foreach
			// Runs after the loop, so an empty criteria list fails here before any SQL is built.
			Validate(lItem);

			// The same parms object serves both branches: the items SELECT has to be built while
			// IsForReturns is still false, before it is switched at the returns branch.
			ItemDetailSQLParms p = new ItemDetailSQLParms();
			p.IsForItemDuplicates = false;
			p.IsForReturns = false;
			p.IsForImageDuplicates = false;

			StringBuilder SQL = new StringBuilder();
			// For criteria on ItemID and VendorIdentifier, both flags are true and only this items
			// SELECT is written. With VendorIdentifier alone, only the returns SELECT is written.
			// With neither, both are written and joined by UNION.
			if (!bHaveFilter || bUseItemTable)
			{
				SQL.Append(GetSelectClause(p));
				SQL.Append("\n");
				SQL.Append(GetFromClause(lItem, p));
				SQL.Append("\n");
				SQL.Append(GetWhereClause(lItem));
			}

			if (!bUseItemTable)
			{
				p.IsForReturns = true;
				if (!bHaveFilter)
				{
					SQL.Append("\nUNION\n");
				}
				SQL.Append(GetSelectClause(p));
				SQL.Append("\n");
				SQL.Append(GetFromClause(lItem, p));
				SQL.Append("\n");
				SQL.Append(GetWhereClause(lReturns));
				SQL.Append("\n");
			}

			// Appended once after the last branch, so with a UNION it sorts the combined rows.
			SQL.Append(GetOrderByClause(lItem));

			List<ItemDetail> l = ExecuteQuery(sqlConn, sqlTrans, SQL.ToString(), "ItemDetail", new object[] {false});
			// ReturnReasonChar is NULL unless the reason was exactly one non-space character, so
			// rows without a reason get empty strings for both texts; otherwise only the first
			// character is looked up.
			foreach (ItemDetail i in l)
			{
				i.ReturnReasonText = i.ReturnReasonChar != null && i.ReturnReasonChar.Length > 0 
					? GlobalSettings.GetReason(i.ReturnReasonChar[0]) 
					: "";
				i.ReturnReasonShortText = i.ReturnReasonChar != null && i.ReturnReasonChar.Length > 0 
					? GlobalSettings.GetShortReason(i.ReturnReasonChar[0]) 
					: "";
			}

			return l;
		}

		/// <summary>
		/// Trims rows by duplicate group rather than by row. j counts rows whose IsTheDuplicate is
		/// true, and the ORDER BY in GetDuplicateItemDetail puts that row ahead of the rest of its
		/// DuplicateItemId. With ProcStart 2 and ProcTop 3, group 1 (j=1) is skipped, groups 2 and
		/// 3 are kept, and the first row of group 4 makes j=4 and ends the loop. Rows ahead of the
		/// first duplicate row have j=0 and are kept only when ProcStart is 0 or less.
		/// </summary>
		protected List<ItemDetail> CopyResultsForDuplicates(IEnumerable<ItemDetail> fromlist)
		{
			List<ItemDetail> tolist = new List<ItemDetail>();
			// A missing QueryOptions is replaced with a default instance and stored on the query,
			// so ProcStart and ProcTop below read that default.
			if(QueryOptions == null) 
			{
				QueryOptions = new QueryOptions();
			}
			int i = 0;
			int j = 0;
			foreach (ItemDetail d in fromlist)
			{
				++i;
				if (d.IsTheDuplicate == true)
				{
					++j;
				}
				if (j > QueryOptions.ProcTop)
					break;
				if (j >= QueryOptions.ProcStart)
				{
					tolist.Add(d);
				}
			}
			return tolist;
		}
		/// <summary>
		/// Both SELECTs carry a duplicate flag, so both get DuplicateItemID and IsTheDuplicate and
		/// their column lists line up for the UNION. The result name passed on is, for example,
		/// "DuplicateItemDetailCLID".
		/// </summary>
		public List<ItemDetail> GetDuplicateItemDetail(EByID eBy, int? nID)
		{
			ItemDetailSQLParms p = new ItemDetailSQLParms();
			p.IsForItemDuplicates = true;

			StringBuilder SQL = new StringBuilder();
			SQL.Append("SELECT DISTINCT ");
			SQL.Append(GetSelectFields(p));
			SQL.Append("\n");
			// This FROM text still holds the {0} = {1} scope placeholders from GetFromClause;
			// GetDupItemDetailFromClause fills them with the id column and nID.
			SQL.Append(GetDupItemDetailFromClause(eBy, nID, p));
			SQL.Append("\n");

			SQL.Append("\nUNION\n");
			
			p.IsForImageDuplicates = true;
			p.IsForItemDuplicates = false;
			SQL.Append("SELECT DISTINCT ");
			SQL.Append(GetSelectFields(p));
			SQL.Append("\n");
			SQL.Append(GetDupItemDetailFromClause(eBy, nID, p));
			SQL.Append("\n");

			// IsTheDuplicate DESC puts the row whose ItemID equals its DuplicateItemID first in
			// each group, which is the order CopyResultsForDuplicates counts groups by.
			m_SQL.AppendWithNoComma("ORDER BY DuplicateItemId DESC, IsTheDuplicate DESC, I.ItemID DESC", ref SQL);

			return ExecuteQuery(null, null, SQL.ToString(), 
				string.Format("DuplicateItemDetail{0}", eBy.ToString()),
				new CopyResultsDelegate(CopyResultsForDuplicates));
		}

		/// <summary>
		/// Columns follow a fixed order in every mode, and a mode that lacks a value fills its slot
		/// with a constant, so that the items and returns SELECTs of GetItemDetail match column for
		/// column in the UNION. For example, returns rows carry ItemID -1 and item rows carry
		/// ReturnItemID -1.
		/// </summary>
		protected override string GetSelectFields(object options)
		{
			ItemDetailSQLParms p = (ItemDetailSQLParms)options;

			StringBuilder SQLSelect = new StringBuilder();
			if (p.IsForReturns)
			{
                m_SQL.AppendWithComma("-1 AS ItemID", ref SQLSelect);
			}
			else
			{
                m_SQL.AppendWithComma("I.ItemID", ref SQLSelect);
			}

			// Present only for the two duplicate modes. Mixing a duplicate mode with a
			// non-duplicate mode in one UNION would leave the branches with different column
			// counts.
			if (p.IsForItemDuplicates || p.IsForImageDuplicates)
			{
				m_SQL.AppendWithComma("I2.ItemID AS DuplicateItemID", ref SQLSelect);
			}

			if (p.IsForReturns)
			{
				m_SQL.AppendWithComma("I.ReturnItemID AS ReturnItemID", ref SQLSelect);
			}
			else
			{
				m_SQL.AppendWithComma("-1 AS ReturnItemID", ref SQLSelect);
			}

            m_SQL.AppendWithComma("B.BundleID", ref SQLSelect);
            m_SQL.AppendWithComma("C.CLID", ref SQLSelect);
            m_SQL.AppendWithComma("X937BundleID AS X9BundleID", ref SQLSelect);
            m_SQL.AppendWithComma("CashLetterID AS X9CashLetterID", ref SQLSelect);
			m_SQL.AppendWithComma("F.FileID", ref SQLSelect);
            if (p.IsForReturns)
			{
                m_SQL.AppendWithComma("I.VendorIdentifier", ref SQLSelect);
			}
			else
			{
                m_SQL.AppendWithComma("F.VendorIdentifier", ref SQLSelect);
			}

            m_SQL.AppendWithComma(m_SQL.GetBitAs("F.FileExists", "FileExists", true), ref SQLSelect);
            m_SQL.AppendWithComma(m_SQL.GetBitAs("F.FileExported", "FileExported", false), ref SQLSelect);
            m_SQL.AppendWithComma(m_SQL.GetBitAs("F.ImagesExported", "ImagesExported", false), ref SQLSelect);
            m_SQL.AppendWithComma(m_SQL.GetBitAs("F.IsIncoming", "IsIncoming", true), ref SQLSelect);
			// Returns look up image view details by ReturnItemID and items by ItemID;
			// image-duplicate rows get a constant 1 because they were matched through image hash
			// data.
			if (p.IsForReturns)
			{
                // Have to check manually.
                m_SQL.AppendWithComma("CAST(CASE WHEN (SELECT COUNT(ImgDetailID) FROM _X937_50_ImageViewDetails WHERE ReturnItemID=I.ReturnItemID) > 0 THEN 1 ELSE 0 END AS bit) AS HasImageInFile", ref SQLSelect);
			}
			else if (p.IsForImageDuplicates)
			{
                m_SQL.AppendWithComma("CAST(1 AS bit) AS HasImageInFile", ref SQLSelect);
			}
			else
			{
                // Have to check manually.
                m_SQL.AppendWithComma("CAST(CASE WHEN (SELECT COUNT(ImgDetailID) FROM _X937_50_ImageViewDetails WHERE ItemID=I.ItemID) > 0 THEN 1 ELSE 0 END AS bit) AS HasImageInFile", ref SQLSelect);
			}
			
            m_SQL.AppendWithComma("BC.TotalAmt AS BundleAmount", ref SQLSelect);
            m_SQL.AppendWithComma("CC.TotalAmt AS CashLetterAmount", ref SQLSelect);
            m_SQL.AppendWithComma("FC.FileTotalAmt AS FileAmount", ref SQLSelect);

			if (p.IsForItemDuplicates || p.IsForImageDuplicates)
			{
				m_SQL.AppendWithComma("CAST((CASE I.ItemID WHEN I2.ItemID THEN 1 ELSE 0 END) AS bit) AS IsTheDuplicate", ref SQLSelect);
			}

			// Returns have no duplicate, credit or image flags of their own, so these four columns
			// are constant false for them and come from m_SQL expressions for items.
			if (p.IsForReturns)
			{
				m_SQL.AppendWithComma("CAST(0 AS bit) AS IngestedAsDuplicate", ref SQLSelect);
			}
			else
			{
				m_SQL.AppendWithComma(string.Format("CAST({0} AS bit) AS IngestedAsDuplicate",m_SQL.IsItemDuplicate), ref SQLSelect);
			}
			if (p.IsForReturns)
			{
                m_SQL.AppendWithComma("CAST(0 AS bit) AS IsMicrDuplicate", ref SQLSelect);
			}
			else
			{
				m_SQL.AppendWithComma(string.Format("CAST({0} AS bit) AS IsMicrDuplicate",m_SQL.IsMicrDuplicate), ref SQLSelect);
			}
			if (p.IsForReturns)
			{
                m_SQL.AppendWithComma("CAST(0 AS bit) AS IsCreditItem", ref SQLSelect);
			}
			else
			{
				m_SQL.AppendWithComma(string.Format("CAST({0} AS bit) AS IsCreditItem",m_SQL.IsCreditItem), ref SQLSelect);
			}
			if (p.IsForReturns)
			{
                m_SQL.AppendWithComma("CAST(0 AS bit) AS IsImageDuplicate", ref SQLSelect);
			}
			else
			{
				m_SQL.AppendWithComma(string.Format("CAST({0} AS bit) AS IsImageDuplicate",m_SQL.IsImageDuplicate), ref SQLSelect);
			}

			m_SQL.AppendWithComma(string.Format("I.OnUs"), ref SQLSelect);
			// FindI33 exists only in the returns FROM clause, which gives the highest AuxOnUs from
			// Return Addendum B per return item.
			if (p.IsForReturns)
			{
                // We want to match exactly the same results for merge...
                m_SQL.AppendWithComma(string.Format("FindI33.AuxOnUs"), ref SQLSelect);
			}
			else
			{
				m_SQL.AppendWithComma(string.Format("I.AuxOnUs"), ref SQLSelect);
			}
			m_SQL.AppendWithComma("I.AccountNum AS AccountNumber", ref SQLSelect);
			m_SQL.AppendWithComma("I.CheckNum AS CheckNumber", ref SQLSelect);
			m_SQL.AppendWithComma("I.RoutingNum", ref SQLSelect);
            m_SQL.AppendWithComma("I.SequenceNum AS SequenceNum", ref SQLSelect);
			m_SQL.AppendWithComma("I.ItemAmt AS ItemAmount", ref SQLSelect);
			// A NULL status reads as 0 rather than NULL, so the row always gets an integer.
			m_SQL.AppendWithComma("(CAST((CASE WHEN I.ItemStatus IS NULL THEN 0 ELSE I.ItemStatus END) AS int)) AS ItemStatus", ref SQLSelect);
			m_SQL.AppendWithComma("(CAST((CASE WHEN I.IngestedItemStatus IS NULL THEN 0 ELSE I.IngestedItemStatus END) AS int)) AS IngestedItemStatus", ref SQLSelect);
			if (p.IsForReturns)
			{
				m_SQL.AppendWithComma("(CAST((CASE WHEN I.VendorMatchType IS NULL THEN 0 ELSE I.VendorMatchType END) AS int)) AS VendorMatchType", ref SQLSelect);
			}
			else
			{
				m_SQL.AppendWithComma("0 as VendorMatchType", ref SQLSelect);
			}
			if (p.IsForReturns)
			{
				m_SQL.AppendWithComma(string.Format("CAST({0} AS int) AS ReturnError",m_SQL.ItemStatusReturned), ref SQLSelect);
			}
			else
			{
				m_SQL.AppendWithComma("(CAST(I.ReturnError AS int)) AS ReturnError", ref SQLSelect);
			}
			// Only a single character other than a space counts as a reason; blank, longer or NULL
			// values give NULL, which GetItemDetail maps to empty reason texts.
			if (p.IsForReturns)
			{
				m_SQL.AppendWithComma("CASE WHEN LEN(I.ReturnReason)=1 AND I.ReturnReason <> ' ' THEN I.ReturnReason ELSE NULL END AS ReturnReasonChar", ref SQLSelect);
			}
			else
			{
				m_SQL.AppendWithComma("CASE WHEN LEN(I.MarkedForReturnReason)=1 AND I.MarkedForReturnReason <> ' ' THEN I.MarkedForReturnReason ELSE NULL END AS ReturnReasonChar", ref SQLSelect);
			}
			if (p.IsForReturns)
			{
                m_SQL.AppendWithComma("I.RoutingNum AS ReturnRoutingNum", ref SQLSelect);
			}
			else
			{
				m_SQL.AppendWithComma(string.Format("{0} AS ReturnRoutingNum",m_SQL.ReturnRoutingNum), ref SQLSelect);
			}
			if (p.IsForReturns)
			{
				m_SQL.AppendWithComma("CAST(0 AS bit) AS IsInvalidMarkedForReturn", ref SQLSelect);
			}
			else
			{
				m_SQL.AppendWithComma(string.Format("dbo._fnInvalidMarkedForReturn(ItemStatus, I.MarkedForReturnReason, {0}) AS IsInvalidMarkedForReturn",m_SQL.ReturnRoutingNum), ref SQLSelect);
			}
			if (p.IsForReturns)
			{
				m_SQL.AppendWithComma("CAST(0 AS bit) AS IsManualReturnRoutingNum", ref SQLSelect);
			}
			else
			{
				// True only when the manual routing number is exactly 9 characters long; a NULL
				// value makes LEN NULL and the CASE yields 0.
				m_SQL.AppendWithComma("CAST((CASE WHEN LEN(I.ManualReturnRoutingNum) = 9 THEN 1 ELSE 0 END) AS bit) AS IsManualReturnRoutingNum", ref SQLSelect);
			}
            m_SQL.AppendWithComma("B.BusinessDt AS BusinessDate", ref SQLSelect);
            m_SQL.AppendWithComma("B.InstRoutingNum AS ECEInstitutionRoutingNum", ref SQLSelect);
            m_SQL.AppendWithComma("F.RecdDttm AS RecordedDateTime", ref SQLSelect);
            m_SQL.AppendWithComma("F.LastUpdatedDttm AS LastUpdatedDateTime", ref SQLSelect);
            m_SQL.AppendWithComma("F.FileURL", ref SQLSelect);
            m_SQL.AppendWithComma("F.FileName", ref SQLSelect);
            m_SQL.AppendWithComma("F.OriginRoutingNum", ref SQLSelect);

			m_SQL.AppendWithComma("Payor.EndorsingSeqNum AS PayorSequenceNum", ref SQLSelect);
			m_SQL.AppendWithComma("Payor.EndorsingRoutingNum AS PayorRoutingNum", ref SQLSelect);
			m_SQL.AppendWithComma("Payor.EndorsingBankDt AS PayorBusinessDate", ref SQLSelect);

			m_SQL.AppendWithComma("FRB.EndorsingSeqNum AS FRBSequenceNum", ref SQLSelect);
			m_SQL.AppendWithComma("FRB.EndorsingRoutingNum AS FRBRoutingNum", ref SQLSelect);
			m_SQL.AppendWithComma("FRB.EndorsingBankDt AS FRBBusinessDate", ref SQLSelect);

			if (p.IsForReturns)
			{
				m_SQL.AppendWithComma("-1 AS AddendumCID", ref SQLSelect);
			}
			else
			{
				m_SQL.AppendWithComma("Payor.AddendCID AS PayorAddendumCID", ref SQLSelect);
			}
            m_SQL.AppendWithComma("C.BusinessDt AS CashLetterBusinessDate", ref SQLSelect);
            // Whichever column is last is added with AppendWithNoComma, while every earlier one
            // uses AppendWithComma; a column added at the end needs the same switch.
            m_SQL.AppendWithNoComma("C.ECERoutingNum", ref SQLSelect);

			return SQLSelect.ToString();
		}

		/// <summary>
		/// Criteria may be null, as on the duplicate path, in which case no criterion-driven joins
		/// are added. Each criterion is cast to ItemDetailCriteria, so another BaseCriteria type
		/// throws here.
		/// </summary>
		protected override string GetFromClause(List<BaseCriteria<EItemDetailField>> criteria, object options)
		{
			bool bReturnsAddendA = false;
			bool bReturnsAddendD = false;
			ItemDetailSQLParms p = (ItemDetailSQLParms)options;
            
			// Indicate which tables we will need to join to.
			if(criteria != null) 
			{
				foreach(ItemDetailCriteria i in criteria) 
				{
					if (i.DbTable == EDbTable.AddendumA)
					{
						bReturnsAddendA = true;
					}
					if (i.DbTable == EDbTable.AddendumC)
					{
						bReturnsAddendD = true;
					}
				} //foreach
			} //if

			StringBuilder SQLTables = new StringBuilder("FROM ");
			SQLTables.Append(m_SQL.GetItemTableAndInnerJoins(p.IsForReturns, p.IsForImageDuplicates));

            if (p.IsForItemDuplicates)
            {
                // The subquery takes at most ProcTop MICR duplicates and joins them back to every
                // item with the same indexed routing and OnUs values. Its {0} = {1} scope is left
                // as text for string.Format in GetDupItemDetailFromClause.
                m_SQL.AppendWithNoComma(string.Format("INNER JOIN (SELECT TOP ({0}) ItemId, IXRoutingNum, IXOnUs, IXAuxOnUs FROM", QueryOptions.ProcTop), ref SQLTables);
                m_SQL.AppendItemTableAndInnerJoins(false, false, (int)EFileType.All, ref SQLTables);
                m_SQL.AppendWithNoComma("         WHERE", ref SQLTables);
                m_SQL.AppendWithNoComma("             IsMicrDuplicate=1 AND {0} = {1})", ref SQLTables);
                m_SQL.AppendWithNoComma("\t\tAS I2 ON I2.IXRoutingNum = I.IXRoutingNum AND I2.IXOnUs = I.IXOnUs AND ", ref SQLTables);
                // With this setting, a NULL IXAuxOnUs on I2 turns both sides into 1, so only
                // routing and OnUs must match. Otherwise the plain equality never matches a NULL
                // AuxOnUs.
                if (GlobalSettings.IfAuxIsNullUseRTandOnUsOnly)
                {
                    m_SQL.AppendWithNoComma("           (CASE WHEN I2.IXAuxOnUs IS NULL THEN 1 ELSE I2.IXAuxOnUs END) = (CASE WHEN I2.IXAuxOnUs IS NULL THEN 1 ELSE I.IXAuxOnUs END) ", ref SQLTables);
                }
                else
                {
                    m_SQL.AppendWithNoComma("           I2.IXAuxOnUs= I.IXAuxOnUs ", ref SQLTables);
                }
            }
			else if (p.IsForImageDuplicates)
			{
				int nTopIC;
				// The image subquery may take four times ProcTop rows, but never more than MaxTop.
				// With MaxTop 1000, ProcTop 100 gives 400; ProcTop 300 reaches 1000/4 = 250 and
				// gives 1000.
				if (QueryOptions.ProcTop >= QueryOptions.MaxTop/4)
				{
					nTopIC = QueryOptions.MaxTop;
				}
				else
				{
					nTopIC = QueryOptions.ProcTop * 4;
				}

				m_SQL.AppendWithNoComma(string.Format("INNER JOIN (SELECT TOP ({0}) I.ItemID, ImageDataHash, IXImageDataHash FROM", nTopIC), ref SQLTables);
				m_SQL.AppendItemTableAndInnerJoins(false, true, (int)EFileType.All, ref SQLTables);
				m_SQL.AppendWithNoComma("         WHERE", ref SQLTables);
				m_SQL.AppendWithNoComma("             IsImageDuplicate=1 AND I50.ViewSideIndicator='0' AND {0} = {1})", ref SQLTables);
				m_SQL.AppendWithNoComma("\t\tAS I2 ON I2.IXImageDataHash = I52.IXImageDataHash AND I2.ImageDataHash = I52.ImageDataHash", ref SQLTables);
			}

			if (p.IsForReturns)
			{
				// Payor is the return addendum D record with the highest id for each return item.
				// A return item with no such records still appears, with NULL payor columns.
				m_SQL.AppendWithNoComma("LEFT OUTER JOIN (SELECT MAX(RetAddendDID) AS RetAddendDID, ReturnItemID FROM _X937_35_ReturnAddendumD GROUP BY ReturnItemId) AS FindPayor ON FindPayor.ReturnItemID = I.ReturnItemID", ref SQLTables);
				m_SQL.AppendWithNoComma("LEFT OUTER JOIN (SELECT RetAddendDID, EndorsingSeqNum, EndorsingRoutingNum, EndorsingBankDt  FROM _X937_35_ReturnAddendumD) AS Payor ON Payor.RetAddendDID = FindPayor.RetAddendDID", ref SQLTables);
				// FRB takes the id one below the highest, if that id is not below the lowest. Ids
				// 7 and 8 give Payor 8 and FRB 7, while a single record 5 gives 4, which is below
				// 5, so FRB is NULL.
				m_SQL.AppendWithNoComma("LEFT OUTER JOIN (SELECT ((CASE WHEN (MAX(RetAddendDID)-1) >= MIN(RetAddendDID) THEN MAX(RetAddendDID)-1 ELSE NULL END) ) AS RetAddendDID, ReturnItemID FROM _X937_35_ReturnAddendumD GROUP BY ReturnItemId) AS FindFRB ON FindFRB.ReturnItemID = I.ReturnItemID", ref SQLTables);
				m_SQL.AppendWithNoComma("LEFT OUTER JOIN (SELECT RetAddendDID, EndorsingSeqNum, EndorsingRoutingNum, EndorsingBankDt  FROM _X937_35_ReturnAddendumD) AS FRB ON FRB.RetAddendDID = FindFRB.RetAddendDID", ref SQLTables);
				m_SQL.AppendWithNoComma("LEFT OUTER JOIN (SELECT MAX(RetAddendAID) AS RetAddendAID, ReturnItemID AS ReturnItemID FROM _X937_32_ReturnAddendumA GROUP BY ReturnItemId) AS FindI32 ON FindI32.ReturnItemID = I.ReturnItemID", ref SQLTables);
				// We would rather get the AuxOnUs from Addendum B, as is purer to "spec", but there are technical issues matching the JOIN on foriegn keys, instead of pksk
				m_SQL.AppendWithNoComma("LEFT OUTER JOIN (SELECT MAX(AuxOnUs) AS AuxOnUs, ReturnItemID AS ReturnItemID FROM _X937_33_ReturnAddendumB GROUP BY ReturnItemId) AS FindI33 ON FindI33.ReturnItemID = I.ReturnItemID", ref SQLTables);
				m_SQL.AppendWithNoComma("LEFT OUTER JOIN (SELECT RetAddendAID, BOFDSequenceNum, BOFDRoutingNum, BOFDBusinessDate, BOFDDepAccountNum  FROM _X937_32_ReturnAddendumA) AS BOFD ON BOFD.RetAddendAID = FindI32.RetAddendAID", ref SQLTables);
			}
			else
			{
				// For items, Payor is the newest internal Addendum C and FRB the newest external
				// one, split on IsInternal 1 and 0.
				m_SQL.AppendWithNoComma("LEFT OUTER JOIN (SELECT MAX(AddendCID) AS AddendCID, ItemID FROM _X937_28_AddendumC WHERE IsInternal=1 GROUP BY ItemId) AS FindPayor ON FindPayor.ItemID = I.ItemID", ref SQLTables);
				m_SQL.AppendWithNoComma("LEFT OUTER JOIN (SELECT AddendCID, EndorsingSeqNum, EndorsingRoutingNum, EndorsingBankDt  FROM _X937_28_AddendumC) AS Payor ON Payor.AddendCID = FindPayor.AddendCID", ref SQLTables);
				m_SQL.AppendWithNoComma("LEFT OUTER JOIN (SELECT MAX(AddendCID) AS AddendCID, ItemID FROM _X937_28_AddendumC WHERE IsInternal=0 GROUP BY ItemId) AS FindFRB ON FindFRB.ItemID = I.ItemID", ref SQLTables);
				m_SQL.AppendWithNoComma("LEFT OUTER JOIN (SELECT AddendCID, EndorsingSeqNum, EndorsingRoutingNum, EndorsingBankDt  FROM _X937_28_AddendumC) AS FRB ON FRB.AddendCID = FindFRB.AddendCID", ref SQLTables);
				m_SQL.AppendWithNoComma("LEFT OUTER JOIN (SELECT MAX(AddendAID) AS AddendAID, ItemID AS ItemID FROM _X937_26_AddendumA GROUP BY ItemId) AS FindI26 ON FindI26.ItemID = I.ItemID", ref SQLTables);
				m_SQL.AppendWithNoComma("LEFT OUTER JOIN (SELECT AddendAID, BOFDSeqNum, BOFDRoutingNum, BOFDBusinessDt, BOFDDepAccntNum  FROM _X937_26_AddendumA) AS BOFD ON BOFD.AddendAID = FindI26.AddendAID", ref SQLTables);
			}

			// Left joins, so a missing file, cash letter or bundle control record leaves the
			// amount columns NULL instead of dropping the item.
			m_SQL.AppendWithNoComma("LEFT OUTER JOIN _X937_99_FileControl AS FC ON F.FileID = FC.FileID", ref SQLTables);
			m_SQL.AppendWithNoComma("LEFT OUTER JOIN _X937_90_CashLetterControl AS CC ON C.CLID = CC.CLID", ref SQLTables);
			m_SQL.AppendWithNoComma("LEFT OUTER JOIN _X937_70_BundleControl AS BC ON B.BundleID = BC.BundleID", ref SQLTables);

			// The AA and AC aliases are joined only when a criterion's DbTable names Addendum A or
			// Addendum C. The AC alias points at Return Addendum D for returns and at Addendum C
			// for items.
			if (bReturnsAddendA)
			{
				if (p.IsForReturns)
				{
					m_SQL.AppendWithNoComma("LEFT OUTER JOIN _X937_32_ReturnAddendumA AS AA ON I.ReturnItemID = AA.ReturnItemID", ref SQLTables);
				}
				else
				{
					m_SQL.AppendWithNoComma("LEFT OUTER JOIN _X937_26_AddendumA AS AA ON I.ItemID = AA.ItemID", ref SQLTables);
				}
			}
			if (bReturnsAddendD)
			{
				if (p.IsForReturns)
				{
					m_SQL.AppendWithNoComma("LEFT OUTER JOIN _X937_35_ReturnAddendumD AS AC ON I.ReturnItemID = AC.ReturnItemID", ref SQLTables);
				}
				else
				{
					m_SQL.AppendWithNoComma("LEFT OUTER JOIN _X937_28_AddendumC AS AC ON I.ItemID = AC.ItemID", ref SQLTables);
				}
			}

			return SQLTables.ToString();
		}

		/// <summary>
		/// Any EByID other than BundleID and CLID, including FileID, scopes the query by F.FileID.
		/// </summary>
		private string GetDupItemDetailFromClause(EByID eBy, int? nID, ItemDetailSQLParms parms)
		{
            string strID;
            switch(eBy) 
			{
                case EByID.BundleID:
                    strID = "B.BundleID";
                    break;
                case EByID.CLID:
                    strID = "C.CLID";
                    break;
                case EByID.FileID:
                default:
                    strID = "F.FileID";
                    break;
			}

			StringBuilder sb = new StringBuilder(GetFromClause(null, parms));
			// Formats the whole FROM text, so its only brace pairs must be the {0} and {1} scope
			// placeholders. With CLID and 42, the text reads "C.CLID = 42".
			return string.Format(sb.ToString(),strID,nID);
		}


		protected override bool IsGrouped { get { return false; } }
		
		/// <summary>
		/// Validate that the submitted criteria list is valid.
		/// </summary>
		/// <param name="criteria">The criteria list to validate.</param>
		protected override void Validate(List<BaseCriteria<EItemDetailField>> criteria)
		{
			// A null list throws NullReferenceException on Count instead of this exception.
			if(criteria.Count == 0)
			{
				throw new Exception("No item detail criteria has been specified.");
			}
		}
	}
}
