/*
 * Wraps one lazily created query object so that callers can fetch item details, counts, summaries,
 * duplicates and usage without building it themselves. Most public methods pass their arguments
 * straight to that query object. The two item methods build their own QueryOptions: one asks for
 * every matching row and counts them, and the other asks for a start-to-end window of rows. The
 * same query object serves every call made through this wrapper instance.
 */
using System;
using System.Collections.Generic;
using MelsaRia.X9SQL.Export;
using MelsaRia.X9SQL.Query;

public class X9Wrapper
{
    #region Private Properties
    private X9Query _X9Query;
    private X9Export _X9Export;
    #endregion

    #region X9 Property
    /// <summary>
    /// Created through Globals on first read and then reused. Assigning null makes the next read
    /// create a fresh one.
    /// </summary>
    private X9Query X9Qy
    {
        get
        {
            if (_X9Query == null)
            {
                _X9Query = GaltaVia.Globals.NewX9Query();
            }
            return _X9Query;
        }
        set { _X9Query = value; }
    }
    private X9Export X9Ex
    {
        get
        {
            if (_X9Export == null)
            {
                _X9Export = GaltaVia.Globals.NewX9Export();
            }
            return _X9Export;
        }
        set { _X9Export = value; }
    }
    /// <summary>
    /// Holds the last count that ItemCount returned. It stays -1 until ItemCount has run.
    /// </summary>
    private int _RowCount = -1;
    #endregion

    public int ItemCount(List<ItemDetailCriteria> criteria, MelsaRia.X9SQL.EItemType itemType)
    {
        QueryOptions o = new QueryOptions();
        // The count comes from fetching every matching row and taking the list's length, so its
        // cost grows with the size of the result.
        o.QueryRows = EQueryRows.All;
        _RowCount = X9Qy.GetItemDetail(o, criteria, itemType).Count;
        return _RowCount;
    }

    public List<ItemDetail> ItemList(List<ItemDetailCriteria> criteria, int StartRow, int MaxRows, MelsaRia.X9SQL.EItemType itemType)
    {
        QueryOptions o = new QueryOptions();
        o.QueryRows = EQueryRows.ByStartEnd;
        o.Start = StartRow;
        // End is derived from the page size. For example, StartRow 20 and MaxRows 10 give Start 20
        // and End 30.
        o.End = StartRow + MaxRows;
        return X9Qy.GetItemDetail(o, criteria, itemType);
    }

    public List<ItemSummary> SummaryByVendor(QueryOptions o, DateTime StartDate, DateTime EndDate)
    {
        // Both trailing flags are fixed to true here, while SummaryByFile takes them from its
        // caller.
        return X9Qy.GetItemSummaryByVendor(o, StartDate, EndDate, true, true);
    }

    public List<ItemSummary> SummaryByFile(QueryOptions o, DateTime StartDate, DateTime EndDate, bool excludeReturnFiles, bool ascending)
    {
        return X9Qy.GetItemSummaryByFile(o, StartDate, EndDate, excludeReturnFiles, ascending);
    }

    public List<ItemSummary> SummaryByCashLetter(QueryOptions o, int? FileID)
    {
        return X9Qy.GetItemSummaryByCashLetter(o, FileID);
    }

    public List<ItemSummary> SummaryByBundle(QueryOptions o, int? CLID)
    {
        return X9Qy.GetItemSummaryByBundle(o, CLID);
    }

    public ItemSummary GetGrandItemSummary(QueryOptions o, DateTime StartDate, DateTime EndDate)
    {
        return X9Qy.GetGrandItemSummary(o, StartDate, EndDate);
    }

    public List<MelsaRia.X9SQL.UsageInfo> UsageByQuarter(DateTime? StartDate)
    {
        return X9Qy.GetUsageByQuarter(StartDate);
    }

    

    public List<ItemDetail> DuplicatesList(QueryOptions o, GaltaVia.BrowseEventArgs.BrowseLevel Level, int? ID)
    {
        // Each browse level picks the ID kind that ID is matched against. Any other level returns
        // an empty list without querying.
        switch (Level)
        {
            case GaltaVia.BrowseEventArgs.BrowseLevel.File:
                return X9Qy.GetDuplicateItemDetail(o, MelsaRia.X9SQL.EByID.FileID, ID);
            case GaltaVia.BrowseEventArgs.BrowseLevel.CashLetter:
                return X9Qy.GetDuplicateItemDetail(o, MelsaRia.X9SQL.EByID.CLID, ID);
            case GaltaVia.BrowseEventArgs.BrowseLevel.Bundle:
                return X9Qy.GetDuplicateItemDetail(o, MelsaRia.X9SQL.EByID.BundleID, ID);
            default:
                return new List<ItemDetail>();
        }
    }

    public bool IsReturnFile(int FileID)
    {
        return X9Qy.IsReturnFile(FileID);
    }

    #region BackOffice
    public List<ReturnReasonSummary> SummaryByReturnReason(DateTime StartDate, DateTime EndDate)
    {
        return X9Qy.GetReturnReasonSummary(StartDate, EndDate);
    }

    #endregion
}
