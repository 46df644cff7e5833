/*
 * Shows a paged grid of items that match a saved list of ItemDetailCriteria, and lets rows be
 * marked for return with a reason and a routing number through client-side script calls. Parent
 * pages call a DisplayItems overload or DisplaySpecial to set the criteria and the total count.
 * Both are kept in ViewState, so later postbacks from paging, page-size changes and the status
 * radio list can rebuild the query in BindPagingGrid, which fetches one page at a time from
 * X9Wrapper. Row selection and errors are passed up through the NotifyParentHandler and
 * ControlErrorHandler events rather than handled here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Configuration;
using System.Security.Cryptography;

using MelsaRia.X9SQL;
using MelsaRia.X9SQL.Query;

using GaltaVia;

namespace GaltaVia
{
    public partial class ucBrowseItems : System.Web.UI.UserControl
    {
        /// <summary>
        /// Set on each Page_Load from Globals.IsSuperUser(). RowDataBound reads it to decide
        /// whether a MarkedForReturned row stays editable, and passes it into the ChangeStatusLabel
        /// script call.
        /// </summary>
        private bool blnUserIsSuper;

        #region Private Properties

        /// <summary>
        /// Pager mode kept across postbacks in ViewState. When nothing has been stored, it reads as
        /// NumericFirstLast.
        /// </summary>
        private PagerButtons SavedPagerSettingsMode
        {
            get
            {
                if (ViewState["PagerSettingsMode"] == null)
                {
                    return PagerButtons.NumericFirstLast;
                }
                return (PagerButtons)ViewState["PagerSettingsMode"];
            }
            set
            {
                ViewState["PagerSettingsMode"] = value;
            }
        }

        /// <summary>
        /// Fetched from Globals once per request and then reused, so binding many rows reads the
        /// global list only once.
        /// </summary>
        private List<ReturnReasonItem> ReturnReasons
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
        /// Cached per request in the same way as ReturnReasons.
        /// </summary>
        private List<VendorID> VendorIDs
        {
            get
            {
                if (_VendorIDs == null)
                {
                    _VendorIDs = Globals.VendorIDs;
                }
                return _VendorIDs;
            }
        }

        private List<ReturnReasonItem> _ReturnReasons;

        private List<VendorID> _VendorIDs;

        /// <summary>
        /// Request-level copy of the criteria, so ViewState is read at most once per request.
        /// </summary>
        private List<ItemDetailCriteria> localCriteriaList;

        /// <summary>
        /// The getter never returns null: it falls back to the ViewState copy and then to a new
        /// empty list. The setter always updates the request copy. It writes ViewState only when
        /// ItemDetailCriteria is serializable, because ViewState must serialize what it holds. If
        /// the type is not serializable, the criteria are lost on the next postback and the getter
        /// returns an empty list.
        /// </summary>
        protected List<ItemDetailCriteria> savedCriteriaList
        {
            get
            {
                if (localCriteriaList == null)
                {
                    localCriteriaList = (List<ItemDetailCriteria>)ViewState["CriteriaList"];
                    if (localCriteriaList == null)
                    {
                        localCriteriaList = new List<ItemDetailCriteria>();
                    }
                }
                return localCriteriaList;
            }
            set
            {
                localCriteriaList = value;
                // This instance is created only so its type can be checked.
                ItemDetailCriteria idc = new ItemDetailCriteria();
                //  Only store the search criteria if it's serializable
                if (idc.GetType().IsSerializable)
                {
                    ViewState["CriteriaList"] = value;
                }
            }
        }


        /// <summary>
        /// Uses -1 as the "no count known" value. The getter tries the request field first, then
        /// ViewState, then -1. The setter writes both places, so the count survives postbacks.
        /// </summary>
        private int? _ItemCount = null;
        protected int ItemCount
        {
            get
            {
                if (!_ItemCount.HasValue)
                {
                    _ItemCount = (int?)ViewState["ItemCount"];
                }
                if (!_ItemCount.HasValue)
                {
                    _ItemCount = -1;
                }
                return _ItemCount.Value;
            }
            set
            {
                _ItemCount = value;
                ViewState["ItemCount"] = value;
            }
        }

        #endregion

        #region Public Properties

        private bool _showReturnFiles;

        /// <summary>
        /// Besides the flag, the setter picks the item type that BindPagingGrid and the status
        /// recount pass to X9Wrapper. The value is a plain field, so it lasts only for the current
        /// request unless it is set again.
        /// </summary>
        public bool ShowReturnFiles
        {
            get
            {
                return _showReturnFiles;
            }
            set
            {
                _showReturnFiles = value;
                _showItemType = (value)
                                    ? EItemType.ReturnItem
                                    : EItemType.ForwardItem;
            }
        }

        /// <summary>
        /// Write-only. It sets the text the grid shows when the bound list is empty.
        /// </summary>
        public string NoDataMessage
        {
            set
            {
                this.grdMatches.EmptyDataText = value;
            }
        }

        #endregion

        // Define our Error Handler Event
        public event Globals.ControlErrorEventHandler ControlErrorHandler;

        /// <summary>
        /// Does nothing when no handler is attached, so errors are shown only if the parent
        /// subscribes.
        /// </summary>
        private void ShowError(string Message)
        {
            if (ControlErrorHandler != null)
            {
                ControlErrorEventArgs oControlError =
                    new ControlErrorEventArgs(Message);
                ControlErrorHandler(this, oControlError);
            }
        }


        public delegate void BrowseEventHandler(object sender, BrowseEventArgs BEA);
        public event BrowseEventHandler NotifyParentHandler;

        /// <summary>
        /// Tags the event with Level = Item so the parent can tell it came from the item grid.
        /// Nothing happens without a subscriber.
        /// </summary>
        private void NotifyParent(
            BrowseEventArgs.BrowseAction Action, int ItemID,
            int ReturnItemID, string ItemName)
        {
            if (this.NotifyParentHandler != null)
            {
                BrowseEventArgs BEA = new BrowseEventArgs(
                    Action, ItemID, ReturnItemID, ItemName);
                BEA.Level = BrowseEventArgs.BrowseLevel.Item;
                this.NotifyParentHandler(this, BEA);
            }
        }


        private bool _ShowStatusSelector;

        /// <summary>
        /// Plain field. Page_Load uses it to show the status filter panel, and the DisplayItems
        /// overloads use it to decide whether to sync the radio list.
        /// </summary>
        public bool ShowStatusSelector
        {
            get
            {
                return _ShowStatusSelector;
            }
            set
            {
                _ShowStatusSelector = value;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The radio list is filled only on the first load. On postbacks the existing items are
            // kept rather than rebuilt, so the user's selection is not reset.
            if (!Page.IsPostBack)
            {
                LoadDDLStatus();
            }

            blnUserIsSuper = Globals.IsSuperUser();
            pnlStatusFilter.Visible = this.ShowStatusSelector;
            if (ShowStatusSelector)
            {
                // Runs the client-side showWait before the radio list's postback.
                rblStatus.Attributes.Add("onclick", "showWait();");
            }
        }

        private void LoadDDLStatus()
        {
            WebHelper.SetupBrowseStatusRBL(rblStatus);
        }

        protected void grdMatches_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Records in session that the drill-down started from this item list.
            Session["DrillFrom"] = "ViewItems";

            // The first two data-key values of the selected row are read as the item ID and the
            // return-item ID. Their order follows the grid's data-key names.
            int Item_ID = Convert.ToInt32(grdMatches.SelectedDataKey[0]);
            int ReturnItem_ID = Convert.ToInt32(grdMatches.SelectedDataKey[1]);
            GridView g = (GridView)sender;

            // The item name passed up is a fixed string.
            NotifyParent(BrowseEventArgs.BrowseAction.ShowItem, Item_ID, ReturnItem_ID, "hello");
        }

        #region Display functions

        /// <summary>
        /// Restricts the grid to one bundle, sorted ascending by bundle ID, and binds the current
        /// page. The count given by the caller becomes the total used for paging until
        /// BindPagingGrid corrects it on a short page.
        /// </summary>
        public void DisplayItems(int BundleID, int BundleItemCount)
        {
            List<ItemDetailCriteria> criteriaList = new List<ItemDetailCriteria>();
            criteriaList.Add(new ItemDetailCriteria(EItemDetailField.BundleID, BundleID.ToString(), EFieldOrder.Ascending));

            savedCriteriaList = criteriaList;
            // Chained assignment: ItemCount is stored, including in ViewState, and the same value
            // goes to the grid's pager.
            grdMatches.VirtualItemCount = ItemCount = BundleItemCount;
            this.BindPagingGrid();
            pnlPageSizeSelector.Visible = ItemCount > 0;
            // When the status selector is shown, it is reset to the "all" entry, since bundle
            // browsing applies no status filter.
            if (ShowStatusSelector)
                rblStatus.SelectedIndex = WebHelper.GetALLIndex();
        }


        /// <summary>
        /// Display a subset of items
        /// </summary>
        /// <param name="dList">List already populated with a subset of Items</param>
        public void DisplayItems(List<ItemDetail> dList)
        {
            // Binds the given list directly, with no query. savedCriteriaList is not changed, so a
            // later BindPagingGrid call (paging, RefreshData, page size) queries with the
            // previously saved criteria rather than this list.
            this.grdMatches.DataSource = dList;
            ItemCount = dList.Count;
            grdMatches.VirtualItemCount = ItemCount;
            // DataSourceID is cleared because a GridView throws when both DataSource and
            // DataSourceID are set.
            this.grdMatches.DataSourceID = null;
            grdMatches.DataBind();
            pnlStatusFilter.Visible = false;
            pnlPageSizeSelector.Visible = ItemCount > 0;
        }

        /// <summary>
        /// Display a subset of items based on selection criteria
        /// </summary>
        public void DisplayItems(List<ItemDetailCriteria> cList, int Count)
        {
            // Saves the criteria and count, switches the pager to next/previous buttons, and
            // binds. It then makes the radio list match any status criterion. An
            // IngestedItemStatus criterion is checked second, so it overrides an ItemStatus one.
            // Any exception, including a bad status index, is passed to ShowError instead of
            // escaping.
            try
            {
                savedCriteriaList = cList;
                ItemCount = Count;
                grdMatches.VirtualItemCount = ItemCount;

                grdMatches.PagerSettings.Mode = System.Web.UI.WebControls.PagerButtons.NextPrevious;
                SavedPagerSettingsMode = grdMatches.PagerSettings.Mode;

                this.BindPagingGrid();

                pnlPageSizeSelector.Visible = ItemCount > 0;

                if (ShowStatusSelector)
                {
                    ItemDetailCriteria idcSTCHNG = savedCriteriaList.Find(IDC => IDC.FieldTag == EItemDetailField.ItemStatus);
                    if (idcSTCHNG != null)
                    {
                        // The criterion's EqualValue is used directly as the radio index. For
                        // example, "3" selects the fourth entry. A non-numeric or out-of-range
                        // value throws and ends up in the catch below.
                        rblStatus.SelectedIndex = Convert.ToInt32(idcSTCHNG.EqualValue);
                    }
                    ItemDetailCriteria idcRETURN = savedCriteriaList.Find(IDC => IDC.FieldTag == EItemDetailField.IngestedItemStatus);
                    if (idcRETURN != null)
                    {
                        // Fixed index 6 of the radio list.
                        rblStatus.SelectedIndex = 6;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Builds criteria from two independent parts: a status filter chosen by BEA.Action and a
        /// scope chosen by BEA.Level, using BEA.SelectedID. An action or level not listed adds
        /// nothing for that part. For example, ShowDupsReturned at Bundle level with SelectedID 42
        /// gives three criteria: DuplicateItemReturned = 1, ItemStatus = MarkedForReturned, and
        /// BundleID = 42. It then shows them with BEA.ElementCount as the total.
        /// </summary>
        public void DisplaySpecial(BrowseEventArgs BEA)
        {
            List<ItemDetailCriteria> criteriaList = new List<ItemDetailCriteria>();

            switch (BEA.Action)
            {
                case BrowseEventArgs.BrowseAction.ShowDupsReturned:
                    criteriaList.Add(new ItemDetailCriteria(EItemDetailField.DuplicateItemReturned, "1", EFieldOrder.NoOrder));
                    // The enum's numeric value is turned into a string by concatenating it with an
                    // empty string.
                    criteriaList.Add(new ItemDetailCriteria(EItemDetailField.ItemStatus, (int)EItemStatus.MarkedForReturned + "", EFieldOrder.NoOrder));
                    break;
                case BrowseEventArgs.BrowseAction.ShowWaitingReview:
                    criteriaList.Add(new ItemDetailCriteria(EItemDetailField.IngestedItemStatus, (int)EItemStatus.WaitingReview + "", EFieldOrder.NoOrder));
                    break;
                case BrowseEventArgs.BrowseAction.ShowReturned:
                    criteriaList.Add(new ItemDetailCriteria(EItemDetailField.ItemStatus, (int)EItemStatus.Returned + "", EFieldOrder.NoOrder));
                    break;
                case BrowseEventArgs.BrowseAction.ShowMarkedReturn:
                    criteriaList.Add(new ItemDetailCriteria(EItemDetailField.ItemStatus, (int)EItemStatus.MarkedForReturned + "", EFieldOrder.NoOrder));
                    break;
            }
            string idNbr = BEA.SelectedID.ToString();
            ItemDetailCriteria idcItem = null;
            switch (BEA.Level)
            {
                case BrowseEventArgs.BrowseLevel.File:
                    idcItem = new ItemDetailCriteria(EItemDetailField.FileID, idNbr, EFieldOrder.NoOrder);
                    break;
                case BrowseEventArgs.BrowseLevel.CashLetter:
                    idcItem = new ItemDetailCriteria(EItemDetailField.CLID, idNbr, EFieldOrder.NoOrder);
                    break;
                case BrowseEventArgs.BrowseLevel.Bundle:
                    idcItem = new ItemDetailCriteria(EItemDetailField.BundleID, idNbr, EFieldOrder.NoOrder);
                    break;
            }

            if (idcItem != null)
            {
                criteriaList.Add(idcItem);
            }

            DisplayItems(criteriaList, BEA.ElementCount);
        }

        #endregion

        /// <summary>
        /// Refresh display grid
        /// </summary>
        public void RefreshData()
        {
            BindPagingGrid();
        }

        /// <summary>
        /// Fetches only the rows of the current page. beginRow is 1-based: PageSize 25 at PageIndex
        /// 2 gives beginRow 51 and rowCount 25. A short page means the end was reached, so the
        /// total is corrected; 10 rows returned gives ItemCount = 51 + 10 - 1 = 60.
        /// VirtualItemCount tells the grid that total so it can size the pager while holding only
        /// one page.
        /// </summary>
        private void BindPagingGrid()
        {
            grdMatches.PageSize = int.Parse(ddlPageSize.SelectedValue);

            int beginRow = grdMatches.PageSize * grdMatches.PageIndex + 1;
            int rowCount = grdMatches.PageSize;

            try
            {
                X9Wrapper X9Layer = new X9Wrapper();
                List<ItemDetail> itemList = X9Layer.ItemList(this.savedCriteriaList, beginRow, rowCount, _showItemType);
                if (rowCount > itemList.Count)
                {
                    ItemCount = beginRow + itemList.Count - 1;
                }
                grdMatches.VirtualItemCount = ItemCount;

                grdMatches.Visible = true;
                grdMatches.DataSource = itemList;
                grdMatches.DataBind();
            }
            catch (Exception ex)
            {
                // On failure the error goes to the parent, and the grid is bound to nothing so it
                // shows its empty-data text.
                ShowError(ex.Message);
                grdMatches.DataSource = null;
                grdMatches.DataBind();
            }
        }

        /// <summary>
        /// Supplies the saved criteria as the "criteria" parameter whenever the odsItems data
        /// source selects.
        /// </summary>
        protected void odsItems_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
        {
            e.InputParameters["criteria"] = savedCriteriaList;
        }

        #region Status

        /// <summary>
        /// Works only on data rows. It first decides whether the reason list is editable and, if
        /// so, wires the row's script calls by client ID. Otherwise it swaps the button and
        /// dropdown for labels. Next it styles the status button by status and checks Returned rows
        /// for a reason and a routing number. Last, it disables the inputs for users who cannot
        /// edit reasons.
        /// </summary>
        protected void grdMatches_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType.Equals(DataControlRowType.DataRow))
            {
                // The grid is bound from ItemDetail lists, so each row's data item is read as one.
                ItemDetail idRow = e.Row.DataItem as ItemDetail;
                string passItemID = idRow.ItemID.ToString();

                TextBox txtRoutingNum = (TextBox)e.Row.FindControl("txtRoutingNum");

                HtmlInputButton btnStatus = (HtmlInputButton)e.Row.FindControl("btnStatus");
                btnStatus.Value = Globals.ItemStatusText(idRow.ItemStatus);

                HtmlInputButton btnSave = (HtmlInputButton)e.Row.FindControl("btnSave");

                TextBox hdnID = (TextBox)e.Row.FindControl("hdnID");
                Image imgReasonError = (Image)e.Row.FindControl("imgReasonError");
                Image imgRoutingError = (Image)e.Row.FindControl("imgRoutingError");


                DropDownList ddlReasons = (DropDownList)e.Row.FindControl("ddlReasons");
                DropDownList ddlVendors = (DropDownList)e.Row.FindControl("ddlVendors");

                e.Row.Cells[0].Attributes.Add("onclick", "showWait();");

                // The hidden box holds "1" for a Returned row and "0" otherwise. ChangeStatusLabel
                // receives its client ID, so the script can read and flip the row's state.
                hdnID.Text = (idRow.ItemStatus == EItemStatus.Returned)
                                ? "1"
                                : "0";

                // A MarkedForReturned row is editable only for a super user and only when
                // ReturnItemID is negative. Any other status is editable whenever
                // CanEditReturnReason is true.
                if (Globals.CanEditReturnReason
                        && ((blnUserIsSuper && idRow.ReturnItemID < 0)
                            || idRow.ItemStatus != EItemStatus.MarkedForReturned))
                { 
                    ddlReasons.DataTextField = "ReturnText";
                    ddlReasons.DataValueField = "ReturnCode";
                    ddlReasons.DataSource = ReturnReasons;
                    ddlReasons.DataBind();
                    // A blank or null code leaves the dropdown on its first entry. Any other code
                    // must be one of the ReturnCode values, because setting SelectedValue to an
                    // unknown value throws.
                    if (idRow.ReturnReasonChar != " " && idRow.ReturnReasonChar != null)
                    {
                        ddlReasons.SelectedValue = idRow.ReturnReasonChar;
                    }


                    // The script locates the row's controls by their client IDs. The item ID is
                    // embedded as a quoted string.
                    btnSave.Attributes.Add("onclick", "SaveRow('" + passItemID + "', '" + btnStatus.ClientID.ToString() + "', '" + ddlReasons.ClientID.ToString() + "', '" + txtRoutingNum.ClientID.ToString() + "', '" + btnSave.ClientID.ToString() + "');");


                    bool marked = idRow.ItemStatus == EItemStatus.MarkedForReturned ? true : false;
                    // blnUserIsSuper and marked are formatted by C# as "True" or "False", so the
                    // script receives those strings rather than JavaScript booleans.
                    btnStatus.Attributes.Add("onclick", "ChangeStatusLabel('" + hdnID.ClientID + "', '" + btnStatus.ClientID.ToString() + "', '" + ddlReasons.ClientID.ToString() + "', '" + txtRoutingNum.ClientID.ToString() + "', '" + imgReasonError.ClientID + "', '" + imgRoutingError.ClientID + "', '" + blnUserIsSuper + "', '" + btnSave.ClientID.ToString() + "', '" + marked + "');");
                    ddlReasons.Attributes.Add("onblur", "ValidateRow('" + passItemID + "', '" + ddlReasons.ClientID.ToString() + "', '" + txtRoutingNum.ClientID.ToString() + "', '" + imgReasonError.ClientID + "', '" + imgRoutingError.ClientID + "', 0, true);");
                    ddlReasons.Attributes.Add("onchange", "MarkChange('" + btnSave.ClientID.ToString() + "');");

                    // Same call as the reason list's blur handler, except the sixth argument is 1
                    // instead of 0.
                    txtRoutingNum.Attributes.Add("onblur", "ValidateRow('" + passItemID + "', '" + ddlReasons.ClientID.ToString() + "', '" + txtRoutingNum.ClientID.ToString() + "', '" + imgReasonError.ClientID + "', '" + imgRoutingError.ClientID + "', 1, true);");
                    txtRoutingNum.Attributes.Add("onkeyup", "MarkChange('" + btnSave.ClientID.ToString() + "');");
                }
                else
                {
                    // Read-only view: the status and the short reason text are shown as labels in
                    // place of the button and the dropdown. The routing-number box is not hidden
                    // here.
                    Label lblStatus;
                    lblStatus = (Label)e.Row.FindControl("lblStatus");
                    lblStatus.Visible = true;
                    btnStatus.Visible = false;
                    Label lblReason;
                    lblReason = (Label)e.Row.FindControl("lblReason");
                    lblReason.Text = idRow.ReturnReasonShortText;
                    lblReason.Visible = true;
                    ddlReasons.Visible = false;
                }




                // Sets the button's CSS class by status and disables the inputs for Presented,
                // MarkedForReturned, InvalidForReturn and WaitingReview rows. Only Returned rows
                // are validated, and only when reasons can be edited. Statuses not listed keep the
                // control defaults.
                switch (idRow.ItemStatus)
                {
                    case EItemStatus.Returned:
                        if (Globals.CanEditReturnReason)
                        {
                            // Only a single-space code counts as missing here; a null code takes
                            // the valid branch.
                            if (idRow.ReturnReasonChar == " ")
                            {
                                ddlReasons.CssClass = "invalidElement";
                                imgReasonError.ImageUrl = "../Images/errorIcon.gif";
                            }
                            else
                            {
                                ddlReasons.CssClass = "validElement";
                                imgReasonError.ImageUrl = "../Images/Clear.gif";
                            }

                            // The routing number must be exactly nine characters after trimming.
                            // For example, " 12345678 " trims to 8 characters and is flagged.
                            if (string.IsNullOrEmpty(idRow.ReturnRoutingNum) || idRow.ReturnRoutingNum.Trim().Length != 9)
                            {
                                txtRoutingNum.CssClass = "invalidElement";
                                imgRoutingError.ImageUrl = "../Images/errorIcon.gif";
                            }
                            else
                            {
                                txtRoutingNum.CssClass = "validElement";
                                imgRoutingError.ImageUrl = "../Images/Clear.gif";
                            }
                        }
                        btnStatus.Attributes.Add("class", "ButtonMarked");
                        break;
                    case EItemStatus.Presented:
                        ddlReasons.Enabled = false;
                        txtRoutingNum.Enabled = false;
                        btnStatus.Attributes.Add("class", "ButtonPresented");
                        break;
                    case EItemStatus.MarkedForReturned:
                        ddlReasons.Enabled = false;
                        txtRoutingNum.Enabled = false;
                        btnStatus.Attributes.Add("class", "ButtonReturned");
                        break;
                    case EItemStatus.InvalidForReturn:
                        ddlReasons.Enabled = false;
                        txtRoutingNum.Enabled = false;
                        btnStatus.Attributes.Add("class", "ButtonInvalid");
                        break;
                    case EItemStatus.WaitingReview:
                        //  Make both readonly
                        ddlReasons.Enabled = false;
                        txtRoutingNum.Enabled = false;
                        btnStatus.Attributes.Add("class", "ButtonWaiting");
                        break;
                }

                // Applied after the switch so that, for users without edit rights, no status
                // leaves the inputs enabled.
                if (!Globals.CanEditReturnReason)
                {
                    ddlReasons.Enabled = false;
                    txtRoutingNum.Enabled = false;
                    imgReasonError.Visible = false;
                }
            }
        }

        #endregion

        #region Grid Resetting

        /// <summary>
        /// The helper receives the saved list, which is not reassigned afterward. Only changes made
        /// to that list object itself carry into the recount and the rebind. The total is recounted
        /// because the filter changes how many items match.
        /// </summary>
        protected void rblStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            WebHelper.AlterCriteriaForRBL(rblStatus, this.savedCriteriaList);

            X9Wrapper X9Layer = new X9Wrapper();
            ItemCount = X9Layer.ItemCount(savedCriteriaList, _showItemType);

            // Returns to the first page, since the filtered result may have fewer pages than the
            // current index.
            grdMatches.PageIndex = 0;

            BindPagingGrid();
        }

        /// <summary>
        /// Item type sent with every query. It starts as ForwardItem, is changed only by
        /// ShowReturnFiles, and is not kept in ViewState.
        /// </summary>
        public EItemType _showItemType = EItemType.ForwardItem;

        /// <summary>
        /// The grid holds just one page of data, so changing pages means setting the index and
        /// fetching that page again.
        /// </summary>
        protected void grdMatches_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            grdMatches.PageIndex = e.NewPageIndex;
            BindPagingGrid();
        }

        /// <summary>
        /// Returns to the first page because the old index may be past the last page at the new
        /// size. BindPagingGrid reads the new size from ddlPageSize.
        /// </summary>
        protected void ddlPageSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            grdMatches.PageIndex = 0;
            BindPagingGrid();
        }

        #endregion
    }
}
