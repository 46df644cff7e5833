/*
 * Lists the cash letters of one file in a repeater and turns clicks on their count links into
 * drill-down notifications for the hosting page. A caller passes a file ID to DisplayCashLetters,
 * which stores it and rebinds the repeater. The data source's Selecting handler hands that ID and
 * an all-rows query option to the select method. The Selected handler then switches between the
 * repeater and a none-found label. A command on a row is reported upward through
 * NotifyParentHandler with the cash letter's ID, its name and an item count read from that row.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using MelsaRia.X9SQL;
using MelsaRia.X9SQL.Query;
using GaltaVia;
using UtilityWeb;

public partial class ucBrowseCashLetters : System.Web.UI.UserControl
{               
    /// <summary>
    /// Held only in the control instance, not in ViewState, so it keeps the ID only for the request
    /// in which DisplayCashLetters set it.
    /// </summary>
    int FileID;
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    #region  Custom Event Handler
    public delegate void BrowseEventHandler(object sender, BrowseEventArgs BEA); 
    public event BrowseEventHandler NotifyParentHandler;
    // Notify parent
    void NotifyParent(BrowseEventArgs.BrowseAction Action, int CLID, string CLName, int ItemCount)
    {
        // With no subscriber the action is dropped.
        if (NotifyParentHandler != null)
        {
            // Every notification is at cash-letter level with 0 as the fourth argument; the ID and
            // name identify the cash letter, and ItemCount carries the count taken from the
            // clicked row.
            BrowseEventArgs BEA = new BrowseEventArgs(Action, CLID, CLName, 0, BrowseEventArgs.BrowseLevel.CashLetter, ItemCount);
            BEA.Level = BrowseEventArgs.BrowseLevel.CashLetter;
            NotifyParentHandler(this, BEA);
        }
    }
    #endregion  Custom Event Handler
    #region Events for UI Controls ////////////////
    #region Event Handlers for CashLetter Grid
    /// <summary>
    /// Handler to display labels when no record.  This could not be done in .aspx page for templates
    /// </summary>
    protected void rptCashLetters_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        // Header, footer and separator items have no data item, so they are left as rendered.
        if (e.Item.DataItem == null)
        {
            return;
        }
        ItemSummary CL = (ItemSummary)e.Item.DataItem;
        LinkButton hylDuplicates = (LinkButton)e.Item.FindControl("hylDuplicates");
        // Each count has a link and a label pair: the link shows when the count is above zero and
        // the label when it is zero. For counts of zero or more, exactly one of each pair is
        // visible, and only non-zero counts can be clicked.
        hylDuplicates.Visible = CL.NumDuplicateItemsDetected > 0;

        Label lblDuplicates = (Label)e.Item.FindControl("lblDuplicates");
        lblDuplicates.Visible = CL.NumDuplicateItemsDetected == 0;

        LinkButton hylDupsReturned = (LinkButton)e.Item.FindControl("hylDupsReturned");
        hylDupsReturned.Visible = CL.NumDuplicateItemsReturned > 0;

        Label lblDupsReturned = (Label)e.Item.FindControl("lblDupsReturned");
        lblDupsReturned.Visible = CL.NumDuplicateItemsReturned == 0;

        LinkButton hylMarkedReturn = (LinkButton)e.Item.FindControl("hylMarkedReturn");
        hylMarkedReturn.Visible = CL.NumItemsMarkedForReturn > 0;

        Label lblMarkedReturn = (Label)e.Item.FindControl("lblMarkedReturn");
        lblMarkedReturn.Visible = CL.NumItemsMarkedForReturn == 0;

        LinkButton hylReturned = (LinkButton)e.Item.FindControl("hylReturned");
        hylReturned.Visible = CL.NumItemsReturned > 0;

        Label lblReturned = (Label)e.Item.FindControl("lblReturned");
        lblReturned.Visible = CL.NumItemsReturned == 0;
    }
    protected void rptCashLetters_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int itemCount = 0;
        // Set before the switch, so it is recorded for every command name, including names that
        // fall to the default case.
        Session["Drilling"] = "true";
        switch (e.CommandName)
        {
            case "Select":
                // The command argument is parsed as the cash letter ID and the name is read from
                // the row's hylCashLetter link; int.Parse throws if the label or argument text is
                // not a whole number.
                itemCount = int.Parse(((Label)e.Item.FindControl("lblNumItems")).Text);
                NotifyParent(BrowseEventArgs.BrowseAction.ShowBundles, int.Parse(e.CommandArgument.ToString()), ((LinkButton)e.Item.FindControl("hylCashLetter")).Text, itemCount);
                break;
            // Display all duplicate items
            case "ShowDuplicates":
                // since the num returned saved in the hyperlink does not include the duplicates, 
                // it is double the count
                itemCount = int.Parse(((LinkButton)e.Item.FindControl("hylDuplicates")).Text);
                // For example, a link showing 3 sends an item count of 6.
                itemCount = itemCount * 2;
                NotifyParent(BrowseEventArgs.BrowseAction.ShowDuplicates, int.Parse(e.CommandArgument.ToString()), ((LinkButton)e.Item.FindControl("hylCashLetter")).Text, itemCount);
                break;
            // Display items that have been requested for return and labeled returned
            case "ShowDupsReturned":
                itemCount = int.Parse(((LinkButton)e.Item.FindControl("hylDupsReturned")).Text);
                NotifyParent(BrowseEventArgs.BrowseAction.ShowDupsReturned, int.Parse(e.CommandArgument.ToString()), ((LinkButton)e.Item.FindControl("hylCashLetter")).Text, itemCount);
                break;
            // Display items that have been marked for return but not actually returned
            case "ShowWaitingReview":
                itemCount = int.Parse(((LinkButton)e.Item.FindControl("hylWaitingReview")).Text);
                NotifyParent(BrowseEventArgs.BrowseAction.ShowWaitingReview, int.Parse(e.CommandArgument.ToString()), ((LinkButton)e.Item.FindControl("hylCashLetter")).Text, itemCount);
                break;
            // Display items that have been marked for return and returned
            case "ShowMarkedReturn":
                itemCount = int.Parse(((LinkButton)e.Item.FindControl("hylMarkedReturn")).Text);
                NotifyParent(BrowseEventArgs.BrowseAction.ShowMarkedReturn, int.Parse(e.CommandArgument.ToString()), ((LinkButton)e.Item.FindControl("hylCashLetter")).Text, itemCount);
                break;
            // Display items that have been returned
            case "ShowReturned":
                itemCount = int.Parse(((LinkButton)e.Item.FindControl("hylReturned")).Text);
                NotifyParent(BrowseEventArgs.BrowseAction.ShowReturned, int.Parse(e.CommandArgument.ToString()), ((LinkButton)e.Item.FindControl("hylCashLetter")).Text, itemCount);
                break;
            // Unknown command names send no notification.
            default:
                break;
        }
    }
    #endregion
    #endregion  Events for UI Controls
    #region Data Source for Grid
    /// <summary>
    /// Display the cash letters of the given file
    /// </summary>
    public void DisplayCashLetters(int iFileID)
    {
        // Must be set before DataBind, because odsCashLetters_Selecting reads this field when the
        // data source queries.
        FileID = iFileID;
        rptCashLetters.DataBind();
    }
    protected void odsCashLetters_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
    {
        QueryOptions o = new QueryOptions();
        // All rows are requested, so the repeater gets every cash letter of the file in one bind,
        // with no paging.
        o.QueryRows = EQueryRows.All;
        e.InputParameters["o"] = o;
        e.InputParameters["FileID"] = FileID;
    }
    protected void odsCashLetters_Selected(object sender, ObjectDataSourceStatusEventArgs e)
    {
        List<ItemSummary> List = (List<ItemSummary>)e.ReturnValue;
        // An empty list hides the repeater and shows lblNoneFound instead.
        rptCashLetters.Visible = List.Count > 0;
        lblNoneFound.Visible = List.Count == 0;
    }
    protected void odsCashLetters_DataBinding(object sender, EventArgs e)
    {
    }
    #endregion  Data Source for Grid
}
