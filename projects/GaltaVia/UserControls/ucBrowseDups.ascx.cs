/*
 * Shows the duplicate matches under a file, cash letter or bundle in a paged grid and lets users
 * mark or unmark items for return. The parent calls DisplayItems with the drill ID, the level and
 * the total count. These values are kept in ViewState, so postbacks for paging, page-size changes
 * and the mark or unmark buttons can rebuild the same query through BindPagingGrid. Rows where
 * IsTheDuplicate is true get status, reason and routing-number controls wired to client-side
 * scripts for saving and validation. Other rows show only a status label. Selecting a row tells
 * the parent to show that item, and mark or unmark actions write through X9Return and then rebind.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;
using System.Collections.Generic;
using MelsaRia.X9SQL;
using UtilityWeb;
using GaltaVia;
using MelsaRia.X9SQL.Query;

public partial class ucBrowseDups : System.Web.UI.UserControl
{
    /// <summary>
    /// Background colour of the last highlighted row. It changes only on IsTheDuplicate rows, so
    /// the rows that follow one share its colour. Its default is Color.Empty, so rows before the
    /// first highlighted row get no set colour, and the first highlighted row turns White.
    /// </summary>
    private Color lastColor;
    /// <summary>
    /// Filled in Page_Load, which runs before the postback event handlers that bind the grid, so
    /// row binding sees the current user's role.
    /// </summary>
    bool blnUserIsSuper;
    List<ReturnReasonItem> _ReturnReasons;

    #region Properties
    /// <summary>
    /// Loaded once per control instance from Globals.ReturnReasons and reused for the mark-all list
    /// and for every row's reason list.
    /// </summary>
    List<ReturnReasonItem> ReturnReasons
    {
        get
        {
            if (_ReturnReasons == null)
            {
                _ReturnReasons = Globals.ReturnReasons;
            }

            return _ReturnReasons;
        }
    }

    /// <summary>
    /// Returns 0 when nothing has been stored yet.
    /// </summary>
    int DrillID
    {
        get
        {
            if (ViewState["DrillID"] != null)
            {
                return int.Parse(ViewState["DrillID"].ToString());
            }
            else
            {
                return 0;
            }
        }
        set
        {
            ViewState["DrillID"] = value;
        }
    }

    /// <summary>
    /// Defaults to BrowseLevel.Next when nothing has been stored.
    /// </summary>
    BrowseEventArgs.BrowseLevel DrillLevel
    {
        get
        {
            if (ViewState["DrillLevel"] != null)
            {
                return (BrowseEventArgs.BrowseLevel)ViewState["DrillLevel"];
            }
            else
            {
                return BrowseEventArgs.BrowseLevel.Next;
            }
        }
        set
        {
            ViewState["DrillLevel"] = value;
            // The mark-all panel is shown only at file level, which matches btnMark_Click, since
            // it acts only at that level.
            pnlMarkAll.Visible = value == BrowseEventArgs.BrowseLevel.File;
        }
    }

        /// <summary>
        /// Saved in ViewState and used to calculate the number of pages
        /// </summary>
        int? _ItemCount = null;
        /// <summary>
        /// Set from the itemCount given to DisplayItems. BindPagingGrid uses it for the page total
        /// and the header text, and the cached field spares repeated ViewState reads within one
        /// request.
        /// </summary>
        protected int ItemCount
        {
            get
            {
                if (!_ItemCount.HasValue)
                {
                    // store in _ItemCount
                    _ItemCount = (int)this.ViewState["ItemCount"];
                }
                if (!_ItemCount.HasValue)
                {
                    _ItemCount = -1;
                }

                return _ItemCount.Value;
            }
            set
            {
                _ItemCount = value; // store in _ItemCount
                this.ViewState["ItemCount"] = value;    // store in ViewState
            }
        }
        #endregion // Properties
    #region Custom Event Handler
    public delegate void BrowseEventHandler(object sender, BrowseEventArgs BEA);
    public event BrowseEventHandler NotifyParentHandler;
    // Notify parent
    void NotifyParent(BrowseEventArgs.BrowseAction Action, 
        int ItemID, string ItemName)
    {
        if (NotifyParentHandler != null)
        {
            BrowseEventArgs BEA = new BrowseEventArgs(Action, ItemID, ItemName);
            NotifyParentHandler(this, BEA);
        }
    }
    #endregion  Custom Event Handler


    protected void Page_Load(object sender, EventArgs e)
    {
        // showWait runs on the client before the postback for both buttons.
        btnMark.Attributes.Add("onclick", "showWait();");
        btnUnMark.Attributes.Add("onclick", "showWait();");

        // The client IDs of the reason list and the mark button are passed so toggleMarkAll can
        // act on both controls.
        ddlReturnReasonAll.Attributes.Add("onchange", string.Format(
                "toggleMarkAll('{0}', '{1}');",
                ddlReturnReasonAll.ClientID.ToString(),
                btnMark.ClientID.ToString()));
        blnUserIsSuper = Globals.IsSuperUser();
    }
    protected void grdMatches_SelectedIndexChanged(object sender, EventArgs e)
    {

        // Records that the item view was reached from this duplicates list before the parent is
        // told to show the item.
        Session["DrillFrom"] = "ViewDups";
        // The selected row's data key is used as the item ID, and the name passed is empty.
        int ItemID = System.Convert.ToInt32(grdMatches.SelectedDataKey.Value);
        NotifyParent(BrowseEventArgs.BrowseAction.ShowItem, ItemID, "");
    }

    public void DisplayItems(int DrillID, BrowseEventArgs.BrowseLevel Level, 
        int itemCount)
    {
        ddlReturnReasonAll.DataTextField = "ReturnText";
        ddlReturnReasonAll.DataValueField = "ReturnCode";
        ddlReturnReasonAll.DataSource = ReturnReasons;             // get return reasons
        ddlReturnReasonAll.DataBind();


        // Stored before binding because BindPagingGrid and later postbacks read these values back
        // from ViewState.
        this.DrillID = DrillID;
        this.DrillLevel = Level;
        this.ItemCount = itemCount;

        BindPagingGrid();
    }

    public void RefreshData()
    {
        // Rebinds with the stored drill ID, level and count and the grid's current page and page
        // size.
        BindPagingGrid();
    }
    #region Events for UI Control
    protected void grdMatches_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Only process data rows
        if (!e.Row.RowType.Equals(DataControlRowType.DataRow))
        {
            return;
        }
        // get data row
        ItemDetail ID = e.Row.DataItem as ItemDetail;
        // populate is duplicate label
        Label lblDupStatus = (Label)e.Row.FindControl("lblDupStatus");
        // Any value other than true shows Original.
        lblDupStatus.Text = ID.IngestedAsDuplicate == true ? "Duplicate" : "Original";

        string strDupType = " ";
        if (ID.IngestedAsDuplicate == true)
        {
            // The type comes from the two flags: both set gives Item, image only gives Image, MICR
            // only gives MICR, and neither gives File. Originals keep a single space.
            if (ID.IsMicrDuplicate.Value && ID.IsImageDuplicate.Value)
            {
                strDupType = "Item";
            }
            else if (ID.IsImageDuplicate.Value)
            {
                strDupType = "Image";
            }
            else if (ID.IsMicrDuplicate.Value)
            {
                strDupType = "MICR";
            }
            else
            {
                strDupType = "File";
            }
        }

        string strItemID = ID.ItemID.ToString();
        // get txt controls
        TextBox hdnID = (TextBox)e.Row.FindControl("hdnID");
        Label lblDupType = (Label)e.Row.FindControl("lblDupType");
        lblDupType.Text = strDupType;
        Label lblItemID = (Label)e.Row.FindControl("lblItemID");

        TextBox txtRoutingNum = (TextBox)e.Row.FindControl("txtRoutingNum");

        // set button properties
        HtmlInputButton btnStatus = (HtmlInputButton)e.Row.FindControl("btnStatus");
        Label lblStatus = (Label)e.Row.FindControl("lblStatus");



        HtmlInputButton btnSave = (HtmlInputButton)e.Row.FindControl("btnSave");


        // field 1
        DropDownList ddlReasons = (DropDownList)e.Row.FindControl("ddlReasons");
        // field 1 image
        System.Web.UI.WebControls.Image imgReasonError = (System.Web.UI.WebControls.Image)e.Row.FindControl("imgReasonError");
        // field 2 image
        System.Web.UI.WebControls.Image imgRoutingError = (System.Web.UI.WebControls.Image)e.Row.FindControl("imgRoutingError");


        // Only rows flagged IsTheDuplicate get the editable controls and toggle the row colour.
        if (ID.IsTheDuplicate == true)
        {
            #region  If this item is to be highlighted and possibly updated
            // get edit status locally to indicate if the data is editable
            bool blnEdit = !blnUserIsSuper || ID.ReturnItemID != null
                ? ID.ItemStatus != EItemStatus.Returned
                : true;
            // don't display status label
            lblStatus.Visible = false;
            // toggle background row color
            lastColor = (lastColor == Color.White) ? Color.LightGray : Color.White;
            //set button values
            btnStatus.Value = Globals.ItemStatusText(ID.ItemStatus);
            // populate return reasons
            ddlReasons.DataTextField = "ReturnText";
            ddlReasons.DataValueField = "ReturnCode";
            ddlReasons.DataSource = ReturnReasons;
            ddlReasons.DataBind();

            // When the item has no stored reason code, the list keeps its first entry selected.
            if (!string.IsNullOrEmpty(ID.ReturnReasonChar))
            {
                ddlReasons.SelectedValue = ID.ReturnReasonChar;        // return reason
            }

            // blnEdit is always true for a super user when ReturnItemID is null; otherwise the row
            // is editable only while its status is not Returned. So blnMarked is true only for a
            // super user's Returned row with no ReturnItemID, and it is passed to
            // ChangeStatusLabel.
            bool blnMarked = ID.ItemStatus == EItemStatus.Returned && blnEdit;
            if (blnEdit)
            {
                // set field level onclick for save button.
                btnSave.Attributes.Add("onclick", "SaveRow('" + strItemID + "', '" +
                    btnStatus.ClientID.ToString() + "', '" +
                                                  ddlReasons.ClientID.ToString() + "', '" +
                                                  txtRoutingNum.ClientID.ToString() + "', '" +
                                                  btnSave.ClientID.ToString() + "');");
                // The status button hands the script the client IDs of every control in the row,
                // plus the role and marked flags rendered as text such as 'True' or 'False'.
                btnStatus.Attributes.Add("onclick", "ChangeStatusLabel('" +
                                                        hdnID.ClientID + "', '" +
                                                        btnStatus.ClientID.ToString() + "', '" +
                                                        ddlReasons.ClientID.ToString() + "', '" +
                                                        txtRoutingNum.ClientID.ToString() + "', '" +
                                                        imgReasonError.ClientID + "', '" +
                                                        imgRoutingError.ClientID + "', '" +
                                                        blnUserIsSuper + "', '" +
                                                        btnSave.ClientID.ToString() + "', '" +
                                                        blnMarked + "');");

                // ValidateRow is called with 0 from this list and with 1 from the routing box. A
                // change to either field calls MarkChange on the row's save button.
                ddlReasons.Attributes.Add("onblur", "ValidateRow('" 
                                                 + strItemID + "', '"
                                                 + ddlReasons.ClientID.ToString() + "', '" +
                                                   txtRoutingNum.ClientID.ToString() + "', '" +
                                                   imgReasonError.ClientID + "', '" +
                                                   imgRoutingError.ClientID + "', 0, true);");

                ddlReasons.Attributes.Add("onchange", "MarkChange('" + btnSave.ClientID.ToString() + "');");
                txtRoutingNum.Attributes.Add("onblur", "ValidateRow('" 
                                                    + strItemID + "', '" +
                                                    ddlReasons.ClientID.ToString() + "', '" +
                                                    txtRoutingNum.ClientID.ToString() + "', '" +
                                                    imgReasonError.ClientID + "', '" +
                                                    imgRoutingError.ClientID + "', 1, true);");

                txtRoutingNum.Attributes.Add("onkeyup", "MarkChange('" + btnSave.ClientID.ToString() + "');");
            }
            // get status of row to set up color codes
            if (ID.ItemStatus == EItemStatus.MarkedForReturned)
            {
                // set return reason color coding
                if (ID.ReturnReasonChar == " ")
                {
                    // A reason equal to a single space counts as missing.
                    ddlReasons.CssClass = "invalidElement";
                    imgReasonError.ImageUrl = "../Images/errorIcon.gif";
                }
                else
                {
                    ddlReasons.CssClass = "validElement";
                    imgReasonError.ImageUrl = "../Images/Clear.gif";
                }
                // set return routing number color coding
                if (string.IsNullOrEmpty(ID.ReturnRoutingNum) || ID.ReturnRoutingNum.Trim().Length != 9)
                {
                    // The routing number must be exactly nine characters after trimming; for
                    // example, " 12345678 " trims to 8 characters and is flagged.
                    txtRoutingNum.CssClass = "invalidElement";
                    imgRoutingError.ImageUrl = "../Images/errorIcon.gif";
                }
                else
                {
                    txtRoutingNum.CssClass = "validElement";
                    imgRoutingError.ImageUrl = "../Images/Clear.gif";
                }
                btnStatus.Attributes.Add("class", "ButtonMarked");      // set button css to marked button value
            }
            else
            {
                // Rows that are not marked for return cannot have their reason or routing number
                // edited.
                ddlReasons.Enabled = false;
                txtRoutingNum.Enabled = false;

                if(ID.ItemStatus == EItemStatus.Presented)
                    btnStatus.Attributes.Add("class", "ButtonPresented");      // set button css to presented button value
                else
                    btnStatus.Attributes.Add("class", "ButtonReturned");      // set button css to returned button value
            }

            #endregion // If this item is to be highlighted and possibly updated
        }
        else
        {
            #region Checked Section - set all controls as NOT VISIBLE
            // don't display
            txtRoutingNum.Visible = false;
            btnStatus.Visible = false;
            btnSave.Visible = false;
            // Rows that are not the duplicate show their status only as read-only text.
            lblStatus.Visible = true;
            lblStatus.Text = Globals.ItemStatusText(ID.ItemStatus);
            ddlReasons.Visible = false;
            txtRoutingNum.Enabled = false;
            #endregion // Checked Section
        }
        // set backcolor for the row
        e.Row.BackColor = lastColor;
    }
    /// <summary>
    /// Acts only at file level; at any other level the click does nothing.
    /// </summary>
    protected void btnMark_Click(object sender, EventArgs e)
    {
        // if marking all as return for a file
        if (DrillLevel == BrowseEventArgs.BrowseLevel.File)
        {
            // get connection string
            string strConnect = ConfigurationManager.ConnectionStrings["AX9SQLConnect"].ToString();
            // Get validated return code from selected value from check all drop down
            char returnCode = MelsaRia.X9SQL.GlobalSettings.GetValidatedReturnCode(ddlReturnReasonAll.SelectedValue).Value;
            // mark all items as to be returned
            X9Return.MarkAllItemsForReturn(strConnect, DrillID, returnCode);
            // update grid for refreshed data
            BindPagingGrid();

        }
    }

    protected void btnUnMark_Click(object sender, EventArgs e)
    {
        string strConnect = ConfigurationManager.ConnectionStrings["AX9SQLConnect"].ToString();
        X9Wrapper X9SQL = new X9Wrapper();
        QueryOptions o = new QueryOptions();
        o.QueryRows = EQueryRows.All;

        if (DrillLevel == BrowseEventArgs.BrowseLevel.File)
        {
            // At file level one call unmarks every item under the file.
            X9Return.UnmarkAllItemsForReturn(strConnect, DrillID);
            this.BindPagingGrid();
        }
        else
        {
            // Cash letter and bundle levels look up the forward items under that ID that are
            // marked for return and unmark them one at a time; any other level throws.
            List<ItemDetailCriteria> c = new List<ItemDetailCriteria>();
            switch (DrillLevel)
            {
                case BrowseEventArgs.BrowseLevel.CashLetter:
                    c.Add(new ItemDetailCriteria(EItemDetailField.CLID, DrillID.ToString(), EFieldOrder.NoOrder));
                    break;
                case BrowseEventArgs.BrowseLevel.Bundle:
                    c.Add(new ItemDetailCriteria(EItemDetailField.BundleID, DrillID.ToString(), EFieldOrder.NoOrder));
                    break;
                default:
                    throw new Exception(string.Format("Unmark items not supported for {0}", DrillLevel));
            }

            // This second criterion keeps only items whose marked-for-return flag is set.
            c.Add(new ItemDetailCriteria(EItemDetailField.ItemMarkedForReturn, 1.ToString(), EFieldOrder.NoOrder));
            List<ItemDetail> Itemlist = X9SQL.ItemList(c, o.Start, o.Top, EItemType.ForwardItem);
            foreach (ItemDetail ID in Itemlist)
            {
                X9Return.UnmarkItemForReturn(strConnect, (int)ID.ItemID, false);
            }

            this.BindPagingGrid();
        }
    }


    #endregion //Events for UI Control
    #region Data Source for Grid
    protected void BindPagingGrid()
    {
        // The page size is read from the drop-down on every bind, so a new choice takes effect on
        // the next query.
        int _pageSize = int.Parse(this.ddlPageSize.SelectedValue);
        int _itemCount = this.ItemCount;

        X9Wrapper X9SQL = new X9Wrapper();
        QueryOptions o = new QueryOptions();
        o.QueryRows = EQueryRows.ByStartEnd;
        // One-based inclusive row range: with a page size of 25 on PageIndex 2, Start is 51 and
        // End is 75.
        o.Start = _pageSize * grdMatches.PageIndex + 1;
        o.End = o.Start + _pageSize - 1;

        List<ItemDetail> MatchList =
            X9SQL.DuplicatesList(o, DrillLevel, DrillID);
        // throw exception if no items to change status on
        if (MatchList.Count == 0)
        {
            // An empty page raises an exception instead of showing an empty grid.
            throw new Exception("No data");
        }
        // calculate total pages
        int _totalPages = _itemCount / _pageSize;
        // Ceiling division: 60 items at 25 per page gives 2 pages, plus 1 for the remainder of 10,
        // so 3.
        if ((_itemCount % _pageSize) > 0) _totalPages++;

        // The grid gets the current page's row count as its page size and that count times the
        // page total as its virtual size. With 25 rows and 3 pages, the pager sees 75 items and
        // shows 3 pages.
        grdMatches.VirtualItemCount = (MatchList.Count) * _totalPages;
        grdMatches.PageSize = MatchList.Count;

        grdMatches.DataSource = MatchList;
        grdMatches.DataBind();
        lblHeader.Text = "(" + this.ItemCount.ToString() + ") Duplicates";
    }
    protected void grdMatches_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The index is stored before rebinding because BindPagingGrid computes the row range from
        // it.
        grdMatches.PageIndex = e.NewPageIndex;
        BindPagingGrid();
    }
    protected void ddlPageSize_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Returns to the first page, since the old index may lie past the end under the new page
        // size.
        grdMatches.PageIndex = 0;
        BindPagingGrid();
    }
    #endregion // Data Source for Grid

}
