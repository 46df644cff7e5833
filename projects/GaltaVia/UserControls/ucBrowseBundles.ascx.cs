/*
 * Lists the bundles of one cash letter in a repeater with per-bundle counts, and reports row
 * clicks to the parent as BrowseEventArgs at the Bundle level. A parent calls DisplayBundles with
 * the cash letter ID, which is stored in _CLID before the repeater is rebound. The odsBundles
 * Selecting handler feeds that ID and an all-rows QueryOptions to the data source, and the
 * Selected handler switches between the repeater and the none-found label. For each row,
 * ItemDataBound decides whether each count appears as a clickable link or a plain label.
 * ItemCommand parses the clicked count and forwards it with the bundle ID and name.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using MelsaRia.X9SQL.Query;
using GaltaVia;

public partial class ucBrowseBundles : System.Web.UI.UserControl
{
    #region EventArgs

    #endregion

    #region CustomEvents

    public delegate void BrowseEventHandler(Object sender, BrowseEventArgs BEA);
    public event BrowseEventHandler NotifyParentHandler;

    /// <summary>
    /// Cash letter ID for the current binding. It is a plain field, so it lasts only for this
    /// request's control instance, and DisplayBundles must set it before any select that reads it.
    /// </summary>
    private int _CLID;

    #endregion

    #region CustomMethods

    /// <summary>
    /// The fourth constructor argument is always 0 here; the parent receives the bundle's ID, its
    /// name and the item count passed in.
    /// </summary>
    void NotifyParent(BrowseEventArgs.BrowseAction Action, Int32 BundleID, String BundleName, Int32 ItemCount)
    {
        if (NotifyParentHandler != null)
        {
            BrowseEventArgs EventArgs = new BrowseEventArgs(Action, BundleID, BundleName, 0, BrowseEventArgs.BrowseLevel.Bundle, ItemCount);
            EventArgs.Level = BrowseEventArgs.BrowseLevel.Bundle;
            NotifyParentHandler(this, EventArgs);
        }
    }

    #endregion

    #region Events

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Rows with no DataItem, such as header, footer and separator rows, are skipped.
    /// </summary>
    protected void rptBundles_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        if (e.Item.DataItem == null)
        {
            return;
        }

        ItemSummary Item = (ItemSummary)e.Item.DataItem;

        LinkButton hylDuplicates = (LinkButton)e.Item.FindControl("hylDuplicates");
        // Each count pairs a link, shown when the value is above zero (null treated as 0), with a
        // label shown only when the value equals 0 exactly. Example: 3 shows only the link, 0
        // shows only the label, and null shows neither.
        hylDuplicates.Visible = (Item.NumDuplicateItemsDetected ?? 0) > 0;

        Label lblDuplicates = (Label)e.Item.FindControl("lblDuplicates");
        lblDuplicates.Visible = Item.NumDuplicateItemsDetected == 0;

        LinkButton hylDupsReturned = (LinkButton)e.Item.FindControl("hylDupsReturned");
        hylDupsReturned.Visible = (Item.NumDuplicateItemsReturned ?? 0) > 0;

        Label lblDupsReturned = (Label)e.Item.FindControl("lblDupsReturned");
        lblDupsReturned.Visible = Item.NumDuplicateItemsReturned == 0;

        LinkButton hylMarkedReturn = (LinkButton)e.Item.FindControl("hylMarkedReturn");
        hylMarkedReturn.Visible = (Item.NumItemsMarkedForReturn ?? 0) > 0;

        Label lblMarkedReturn = (Label)e.Item.FindControl("lblMarkedReturn");
        lblMarkedReturn.Visible = Item.NumItemsMarkedForReturn == 0;

        LinkButton hylReturned = (LinkButton)e.Item.FindControl("hylReturned");
        hylReturned.Visible = (Item.NumItemsReturned ?? 0) > 0;

        Label lblReturned = (Label)e.Item.FindControl("lblReturned");
        lblReturned.Visible = Item.NumItemsReturned == 0;
    }

    /// <summary>
    /// The bundle ID comes from CommandArgument and the count from the text of a control in the
    /// row, both through Int32.Parse, so non-numeric text throws FormatException. An unknown
    /// command name raises nothing.
    /// </summary>
    protected void rptBundles_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        Int32 ItemCount = 0;

        switch (e.CommandName)
        {
            case "Select" :
				ItemCount = Int32.Parse(((Label)e.Item.FindControl("lblNumItems")).Text);
				NotifyParent(BrowseEventArgs.BrowseAction.ShowItems, Int32.Parse(e.CommandArgument.ToString()), ((LinkButton)e.Item.FindControl("hylBundle")).Text, ItemCount);
				break;
			
			case "ShowDuplicates" :
                ItemCount = Int32.Parse(((LinkButton)e.Item.FindControl("hylDuplicates")).Text);
                // Doubles the figure shown; for example, a link reading "4" sends an ItemCount of
                // 8.
                ItemCount = ItemCount * 2;
                NotifyParent(BrowseEventArgs.BrowseAction.ShowDuplicates, Int32.Parse(e.CommandArgument.ToString()), ((LinkButton)e.Item.FindControl("hylBundle")).Text, ItemCount);
				break;
				
			case "ShowDupsReturned" :
                ItemCount = Int32.Parse(((LinkButton)e.Item.FindControl("hylDupsReturned")).Text);
                NotifyParent(BrowseEventArgs.BrowseAction.ShowDupsReturned, Int32.Parse(e.CommandArgument.ToString()), ((LinkButton)e.Item.FindControl("hylBundle")).Text, ItemCount);
				break;
				
			case "ShowMarkedReturn" :
                ItemCount = Int32.Parse(((LinkButton)e.Item.FindControl("hylMarkedReturn")).Text);
                NotifyParent(BrowseEventArgs.BrowseAction.ShowMarkedReturn, Int32.Parse(e.CommandArgument.ToString()), ((LinkButton)e.Item.FindControl("hylBundle")).Text, ItemCount);
				break;
				
			case "ShowWaitingReview" :
                ItemCount = Int32.Parse(((LinkButton)e.Item.FindControl("hylWaitingReview")).Text);
                NotifyParent(BrowseEventArgs.BrowseAction.ShowWaitingReview, Int32.Parse(e.CommandArgument.ToString()), ((LinkButton)e.Item.FindControl("hylBundle")).Text, ItemCount);
				break;
				
			case "ShowReturned" :
                ItemCount = Int32.Parse(((LinkButton)e.Item.FindControl("hylReturned")).Text);
                NotifyParent(BrowseEventArgs.BrowseAction.ShowReturned, Int32.Parse(e.CommandArgument.ToString()), ((LinkButton)e.Item.FindControl("hylBundle")).Text, ItemCount);
				break;
        }
    }

    public void DisplayBundles(int iCLID)
    {
        _CLID = iCLID;
        rptBundles.DataBind();
    }
    /// <summary>
    /// Called when the data source selects; it relies on _CLID having been set by DisplayBundles
    /// earlier in the same request.
    /// </summary>
    protected void odsBundles_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
    {
        QueryOptions qo = new QueryOptions();
        qo.QueryRows = EQueryRows.All;
        e.InputParameters["o"] = qo;
        e.InputParameters["CLID"] = _CLID;
    }
    /// <summary>
    /// The return value is cast to List&lt;ItemSummary&gt;. An empty list hides the repeater and
    /// shows lblNoneFound instead.
    /// </summary>
    protected void odsBundles_Selected(object sender, ObjectDataSourceStatusEventArgs e)
    {
        List<MelsaRia.X9SQL.Query.ItemSummary> oCL = (List<MelsaRia.X9SQL.Query.ItemSummary>)e.ReturnValue;

        if (oCL.Count > 0)
        {
            this.rptBundles.Visible = true;
            this.lblNoneFound.Visible = false;
        }
        else
        {
            this.rptBundles.Visible = false;
            this.lblNoneFound.Visible = true;
        }
    }

    #endregion
}
