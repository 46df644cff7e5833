/*
 * Lets a user review forward items awaiting return and queue generation of a return ICL file. On
 * every request Page_Load lists items marked for return or invalid for return in a browse control,
 * and btnTest appears only when that list is non-empty. btnTest reads the items marked for return
 * and, unless processing with vendors, lists those missing a reason code or a nine-character
 * routing number instead of generating. With no such items, it queues the file and switches to the
 * activity log panel. The handlers toggle the list, item detail and log panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MelsaRia.X9SQL.Query;
using MelsaRia.X9SQL.Export;
using GaltaVia;
using MelsaRia.X9SQL;

public partial class X9GenReturnICL : AuthorizedPageBase
{
    #region Private Variables

    X9MasterPage myMP;

    #endregion

    #region Event Handlers

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            btnShowList.Visible = false;
        }
        myMP = (X9MasterPage)Master;
        if (myMP != null)
        {
            myMP.PageTitle = "Generate Return ICL File";
            myMP.PageName = "X9GenReturnICL";
        }
        // Wired and loaded on every request. Page_Load runs before click handlers, so btnTest's
        // alert list replaces this full list when it is shown.
        ucBrowseItems1.NotifyParentHandler += new ucBrowseItems.BrowseEventHandler(BrowseActionHandler);
        DisplayItems();
    }

    private void PostMessage(string Message)
    {
        // Master is fetched again if the field is still unset, and the message is dropped if there
        // is no master page.
        if ((object)myMP == null)
        {
            myMP = (X9MasterPage)Master;
        }
        if (myMP != null)
        {
            myMP.PostMessage(Message);
        }
    }


    private void ItemEventHandler(Object sender, BrowseEventArgs BEA)
    {
        if (BEA.Action == BrowseEventArgs.BrowseAction.ShowItem)
        {
            pnlItemList.Visible = false;
            pnlItemDetail.Visible = true;
            ucItemDetail1.DisplayItem(BEA.SelectedID, BEA.ReturnItemID);
        }
    }
    #endregion

    #region Class Methods

    protected void DisplayItems()
    {
        X9Query db = Globals.NewX9Query();
        List<ItemDetailCriteria> Criteria = new List<ItemDetailCriteria>();
        List<string> Vals = new List<string>();
        Vals.Add(((int)EItemStatus.MarkedForReturned).ToString());
        Vals.Add(((int)EItemStatus.InvalidForReturn).ToString());
        // One criterion matching either status, ordered ascending by status.
        ItemDetailCriteria idc = new ItemDetailCriteria(EItemDetailField.ItemStatus, Vals, EFieldOrder.Ascending);
        Criteria.Add(idc);
        QueryOptions Options = new QueryOptions();
        Options.QueryRows = EQueryRows.All;
        int ReturnItemsCount = 0;
        try
        {
            List<ItemDetail> Items = db.GetItemDetail(Options, Criteria, EItemType.ForwardItem);
            ReturnItemsCount = Items.Count;
            ucBrowseItems1._showItemType = EItemType.ForwardItem;
            ucBrowseItems1.DisplayItems(Criteria, ReturnItemsCount);
        }
        catch (Exception ex)
        {
            // On a query failure the count stays 0, so the finally block hides btnTest.
            myMP.PostMessage(ex.Message);
        }
        finally
        {
            btnTest.Visible =  (ReturnItemsCount > 0);
        }
    }

    protected void Generate()
    {
        // Test for any issues
        if (!ValidateReturns())
        {
            PostMessage("Returns data does not validate; please check and try again.");
            return;
        }
        X9Export Generator = Globals.NewX9Export();
        // Queued only after ValidateReturns passes; afterwards the log is filtered and shown while
        // the list and detail panels are hidden.
        Generator.QueueGenerateReturnICLFile();
        PostMessage("Return File generation has been initiated. View the activity log for status information.");
        ucDBLogDisplay1.Filter();
        pnlDisplayLog.Visible = true;
        pnlItemDetail.Visible = false;
        pnlItemList.Visible = false;
    }

    private bool ValidateReturns()
    {
        return true;
    }
    #endregion

    #region ucBrowseItems1
    protected void BrowseActionHandler(Object sender, BrowseEventArgs BEA)
    {
        switch (BEA.Action)
        {
            case BrowseEventArgs.BrowseAction.ShowItem:
                // Only ShowItem is acted on; the detail control gets both the selected ID and the
                // return item ID.
                ucItemDetail1.DisplayItem(BEA.SelectedID, BEA.ReturnItemID);
                pnlItemList.Visible = false;
                pnlItemDetail.Visible = true;
                break;
        }
    }
    #endregion


    protected void btnBack_Click(object sender, EventArgs e)
    {
        pnlItemDetail.Visible = false;
        pnlItemList.Visible = true;
        pnlDisplayLog.Visible = false;
    }

    protected void btnTest_Click(object sender, EventArgs e)
    {
        List<ItemDetail> items = GetMarkedList();
        List<ItemDetail> alerts = new List<ItemDetail>();
        // get list; then check all items where no issue code has been attached
        if (!Globals.ProcessWithVendors)
        {
            foreach (ItemDetail itm in items)
            {
                // When not processing with vendors, an item is flagged if its reason code is unset
                // (null or blank) or its return routing number, trimmed, is not exactly 9 characters.
                if (string.IsNullOrWhiteSpace(itm.ReturnReasonChar) || itm.ReturnRoutingNum.Trim().Length != 9)
                {
                    alerts.Add(itm);
                }
            }
        }
        // When processing with vendors, the loop is skipped, alerts stays empty, and the file is
        // generated straight away.
        if (alerts.Count > 0)
        {
            btnShowList.Visible = true;
            ucBrowseItems1.DisplayItems(alerts);
            myMP.PostMessage(string.Format("There are {0} items requiring attention before a return file can be generated.", alerts.Count));
        }
        else
        {
            Generate();
        }
        btnShowList.Visible = true;
    }

    protected void btnShowList_Click(object sender, EventArgs e)
    {
        DisplayItems();
    }

    protected List<ItemDetail> GetMarkedList()
    {
        QueryOptions Options = new QueryOptions();
        X9Query db = Globals.NewX9Query();
        List<ItemDetailCriteria> Criteria = new List<ItemDetailCriteria>();
        Criteria.Add(new ItemDetailCriteria(EItemDetailField.ItemStatus, ((int)EItemStatus.MarkedForReturned).ToString(), EFieldOrder.NoOrder));
        Options.QueryRows = EQueryRows.All;
        List<ItemDetail> items = new List<ItemDetail>();
        try
        {
            // On failure the error is posted and an empty list is returned.
            items = db.GetItemDetail(Options, Criteria, EItemType.ForwardItem);
        }
        catch (Exception ex)
        {
            myMP.PostMessage(ex.Message);
        }
        return items;
    }

    protected void btnReturn_Click(object sender, EventArgs e)
    {
        pnlDisplayLog.Visible = false;
        pnlItemList.Visible = true;
        pnlItemDetail.Visible = false;
    }
}
