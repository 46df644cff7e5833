/*
 * Shows one cheque item, either a forward item or a return item, with front and rear images, a
 * detail form, return reason and routing editors, a vendor combo and its addendum records, and
 * then saves the user's edits. DisplayItem keeps the IDs in ViewState and calls LoadImages,
 * LoadItemDetail and LoadEndorsementTrail in that order. LoadImages also reads the item row,
 * stores its status and file in ViewState and sets up the return and vendor controls.
 * DisplayNextItem and AcceptChanges later read that ViewState back on postback. Errors are mostly
 * raised through the ControlErrorHandler event rather than thrown.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Profile;
using System.Configuration;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Drawing;
using AjaxControlToolkit;
using MelsaRia.X9SQL.Export;
using MelsaRia.X9SQL.Query;
using MelsaRia.X9SQL;
using GaltaVia;
using GaltaVia.Encryption;

public partial class ucItemDetail : System.Web.UI.UserControl
{
    /// <summary>
    /// Stored in ViewState as a string so it survives postbacks; the getter reads the entry without
    /// a null check, so DisplayItem must have set it on an earlier request before DisplayNextItem
    /// or AcceptChanges read it.
    /// </summary>
    public string ItemID
    {
        get { return ViewState["ItemID"].ToString(); }
        set { ViewState["ItemID"] = value; }
    }


    /// <summary>
    /// Zero here means the control is showing a forward item; DisplayItem stores both IDs, and a
    /// positive ReturnItemID is what makes AcceptChanges save a vendor.
    /// </summary>
    public string ReturnItemID
    {
        get { return ViewState["ReturnItemID"].ToString(); }
        set { ViewState["ReturnItemID"] = value; }
    }


    /// <summary>
    /// Set by LoadImages from the item row and used by DisplayNextItem to keep navigation within
    /// the same file.
    /// </summary>
    public string FileID
    {
        get { return ViewState["FileID"].ToString(); }
        set { ViewState["FileID"] = value; }
    }


    /// <summary>
    /// Kept in ViewState as an int and cast back through a string conversion; LoadImages sets it
    /// before LoadVendorInfo reads it to hide the accept-and-next button for returned items.
    /// </summary>
    public EItemStatus ItemStatus
    {
        get { return (EItemStatus)Convert.ToInt32(ViewState["ItemStatus"].ToString()); }
        set { ViewState["ItemStatus"] = (int)value; }
    }


    /// <summary>
    /// Status recorded at ingestion; DisplayNextItem passes it to the next-item queries, and
    /// LoadVendorInfo puts its text on the accept-and-next button.
    /// </summary>
    public EItemStatus IngestedItemStatus
    {
        get { return (EItemStatus)Convert.ToInt32(ViewState["IngestedItemStatus"].ToString()); }
        set { ViewState["IngestedItemStatus"] = (int)value; }
    }


    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)(this.Context.Profile);
        }
    }
    protected new Global ApplicationInstance
    {
        get
        {
            return (Global)(this.Context.ApplicationInstance);
        }
    }




    // Controls
    protected System.Web.UI.WebControls.Button ButtonPrint;
    protected System.Web.UI.WebControls.Image imgMatchFront;
    protected System.Web.UI.WebControls.Label lblNoFrontImage;
    protected System.Web.UI.WebControls.Image imgMatchRear;
    protected System.Web.UI.WebControls.Label lblNoRearImage;
    protected System.Web.UI.HtmlControls.HtmlInputButton btnStatus;
    protected System.Web.UI.WebControls.Literal lblReturnReason;
    protected System.Web.UI.WebControls.DropDownList ddlReturnReason;
    protected System.Web.UI.WebControls.Image imgReasonError;
    protected System.Web.UI.WebControls.Literal lblRouting;
    protected System.Web.UI.HtmlControls.HtmlInputText txtRouting;
    protected System.Web.UI.WebControls.Image imgRoutingError;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hdnStatus;
    protected System.Web.UI.WebControls.Literal lblVendor;
    protected AjaxControlToolkit.ComboBox cmbVendor;
    protected System.Web.UI.WebControls.Panel pnlReturnInfo;
    protected System.Web.UI.WebControls.FormView frmDetailView;
    protected System.Web.UI.WebControls.Panel pnlDetailView;
    protected System.Web.UI.WebControls.Label lblAddendumA;
    protected System.Web.UI.WebControls.GridView gvwRecordA;
    protected System.Web.UI.WebControls.Label lblAddendumCD;
    protected System.Web.UI.WebControls.GridView gvwRecordCD;
    protected System.Web.UI.WebControls.Panel pnlEndorsements;


    /// <summary>
    /// Raised by ShowError; the hosting page subscribes to show messages.
    /// </summary>
    public event Globals.ControlErrorEventHandler ControlErrorHandler;


    /// <summary>
    /// With no subscriber the message is dropped silently, so errors routed here never reach the
    /// user unless a handler is attached.
    /// </summary>
    public void ShowError(string Message)
    {
        if (ControlErrorHandler != null)
        {
            ControlErrorEventArgs args = new ControlErrorEventArgs(Message);
            ControlErrorHandler(this, args);
        }
    }




    protected void Page_Load(object sender, EventArgs e)
    {
    }




    /// <summary>
    /// Exactly one of the IDs is normally positive and picks the query: DisplayItem(0, 57) loads
    /// return item 57, while DisplayItem(120, 0) loads forward item 120. LoadImages must run first
    /// because it writes ItemStatus, IngestedItemStatus and FileID and configures the return and
    /// vendor controls. The returned status comes from LoadItemDetail.
    /// </summary>
    public EItemStatus DisplayItem(int ItemID, int ReturnItemID)
    {
        EItemStatus result = EItemStatus.Presented;

        this.ItemID = ItemID.ToString();
        this.ReturnItemID = ReturnItemID.ToString();

        LoadImages(ItemID, ReturnItemID, imgMatchFront, imgMatchRear);
        result = LoadItemDetail(ItemID, ReturnItemID); 
        LoadEndorsementTrail(ItemID, ReturnItemID);

        return result;
    }








    /// <summary>
    /// Asks for at most one row, filtered by ItemID when positive and otherwise by ReturnItemID,
    /// and binds the whole result list to the form view. Returns the first row's status, or
    /// Presented when the query gives no rows.
    /// </summary>
    private EItemStatus LoadItemDetail(int ItemID, int ReturnItemID)
    {
        EItemStatus result = EItemStatus.Presented;

        X9Query X9data = Globals.NewX9Query();
        QueryOptions options = new QueryOptions();
        options.Top = 1;
        options.QueryRows = EQueryRows.ByTop;

        List<ItemDetailCriteria> crits = new List<ItemDetailCriteria>();
        if (ItemID > 0)
        {
            crits.Add(new ItemDetailCriteria(EItemDetailField.ItemID, ItemID.ToString(), EFieldOrder.NoOrder));
        }
        else if (ReturnItemID > 0)
        {
            crits.Add(new ItemDetailCriteria(EItemDetailField.ReturnItemID, ReturnItemID.ToString(), EFieldOrder.NoOrder));
        }

        // A positive ItemID selects forward-item detail; any other value is treated as a return
        // item, even when ReturnItemID is also zero.
        EItemType itemType = ItemID > 0 ? EItemType.ForwardItem : EItemType.ReturnItem;
        List<ItemDetail> details = X9data.GetItemDetail(options, crits, itemType);

        foreach (ItemDetail item in details)
        {
            result = item.ItemStatus;
            break;
        }


        frmDetailView.DataSource = details;
        frmDetailView.DataBind();

        return result;
    }




    /// <summary>
    /// Used when the item row cannot be found, so the user cannot mark or route an item that was
    /// not loaded.
    /// </summary>
    private void DisableReturnInfo()
    {
        btnStatus.Value = "Returned";
        btnStatus.Disabled = true;
        ddlReturnReason.Enabled = false;
        txtRouting.Value = "";
        txtRouting.Disabled = true;
    }




    /// <summary>
    /// Does nothing unless vendor processing is on. Otherwise it binds the vendor list and shows
    /// the item's vendor. The combo is editable only for incoming return items, and the host page's
    /// Back, Accept and Accept-and-Next buttons are relabelled or hidden to match. Each button is
    /// looked up in NamingContainer, and a missing one is skipped.
    /// </summary>
    private bool LoadVendorInfo(ItemDetail iDetail)
    {
        bool result = true;

        try
        {
            if (Globals.ProcessWithVendors)
            {

                cmbVendor.DataSource = Globals.VendorIDs;
                cmbVendor.DataTextField = "IDText";
                cmbVendor.DataValueField = "ID";
                cmbVendor.DataBind();


                // The blank entry is added after binding so that an item with no vendor can show
                // an empty selection.
                cmbVendor.Items.Add("");

                try
                {
                    if (iDetail.VendorIdentifier == null)
                    {
                        cmbVendor.Text = "";
                    }
                    else
                    {
                        cmbVendor.Text = iDetail.VendorIdentifier;
                    }
                    // Example: ReturnItemID 57 with IsIncoming true enables the combo; a forward
                    // item (ReturnItemID 0) or an outgoing return is read-only.
                    cmbVendor.Enabled = (iDetail.ReturnItemID > 0 && iDetail.IsIncoming);
                }
                catch (Exception)
                {
                    cmbVendor.Text = "";
                }
                cmbVendor.Focus();


                // Outgoing return items hide the combo entirely and explain why in the label.
                if (iDetail.ReturnItemID > 0 && !iDetail.IsIncoming)
                {
                    lblVendor.Text = "Return item is a system output and is readonly";
                    cmbVendor.Visible = false;
                }
                else if (iDetail.IsCreditItem == true)
                {
                    lblVendor.Text = "Vendor: (credit item)";
                }
                else
                {
                    lblVendor.Text = "Vendor:";
                }

                Button btn = (Button)this.NamingContainer.FindControl("btnBack");
                if (btn != null)
                {
                    if (!cmbVendor.Enabled)
                    {
                        btn.Text = "Return to List";
                    }
                }

                btn = (Button)this.NamingContainer.FindControl("btnAccept");
                if (btn != null)
                {
                    if (!cmbVendor.Enabled)
                    {
                        btn.Visible = false;
                    }
                }

                btn = (Button)this.NamingContainer.FindControl("btnAcceptAndNext");
                if (btn != null)
                {
                    // ItemStatus was written to ViewState by LoadImages just before this method
                    // was called.
                    if (ItemStatus == EItemStatus.Returned)
                    {
                        btn.Visible = false;
                    }

                    // With an editable combo the button reads "Next <ingested status text> Item
                    // (Accept Changes)", matching the status DisplayNextItem will search by.
                    if (cmbVendor.Enabled)
                    {
                        EItemStatus status = IngestedItemStatus;
                        string statustext = Globals.ItemStatusText(status);

                        btn.Text = "Next " + statustext + " Item (Accept Changes)";
                    }
                    else
                    {
                        btn.Text = "Next Presented Item";
                    }
                }
            }
        }
        catch (Exception)
        {
            // The exception is rethrown, so callers see either true or the exception itself.
            result = false;
            throw;
        }

        return result;
    }




    /// <summary>
    /// When the user may not edit return reasons, all return controls are hidden and nothing else
    /// is set up. Otherwise the controls are loaded from the item. hdnStatus becomes "1" for
    /// MarkedForReturned and "0" otherwise, and client scripts are attached that keep hdnStatus,
    /// the reason and the routing in step on the browser side.
    /// </summary>
    private bool LoadReturnInfo(ItemDetail iDetail)
    {
        if (!Globals.CanEditReturnReason)
        {
            this.btnStatus.Visible = false;
            this.ddlReturnReason.Visible = false;
            this.lblReturnReason.Visible = false;
            this.lblRouting.Visible = false;
            this.txtRouting.Visible = false;
            return true;
        }



        btnStatus.Disabled = false;
        ddlReturnReason.Enabled = true;
        txtRouting.Disabled = false;


        EItemStatus status = iDetail.ItemStatus;
        int iID = (int)iDetail.ItemID;

        btnStatus.Value = Globals.ItemStatusText(iDetail.ItemStatus);
        // AcceptChanges reads this hidden value, not the button text, to decide which status
        // string to save.
        hdnStatus.Value = (iDetail.ItemStatus == EItemStatus.MarkedForReturned ? "1" : "0");


        // Fill list of Return Reasons 
        ddlReturnReason.DataTextField = "ReturnText";
        ddlReturnReason.DataValueField = "ReturnCode";
        ddlReturnReason.DataSource = Globals.ReturnReasons;
        ddlReturnReason.DataBind();
        // A single space or null reason code means no reason is stored, so the list's default
        // selection is kept.
        if ((iDetail.ReturnReasonChar != " ") && (iDetail.ReturnReasonChar != null))
        {
            ddlReturnReason.SelectedValue = iDetail.ReturnReasonChar;
        }

        txtRouting.Value = string.IsNullOrEmpty(iDetail.ReturnRoutingNum) ? "" : iDetail.ReturnRoutingNum;

        btnStatus.Disabled = false;

        if (status == EItemStatus.MarkedForReturned)
        {
            btnStatus.Attributes.Add("class", "ButtonMarked");

            // Index 0, the first entry bound from Globals.ReturnReasons, is treated as no reason
            // chosen and flagged with the error icon.
            if (ddlReturnReason.SelectedIndex == 0)
            {
                ddlReturnReason.CssClass = "invalidElement";
                imgReasonError.ImageUrl = "../Images/errorIcon.gif";
            }
            else
            {
                ddlReturnReason.CssClass = "validElement";
                imgReasonError.ImageUrl = "../Images/Clear.gif";
            }

            ddlReturnReason.Enabled = true;

            txtRouting.Disabled = false;
        }
        else
        {
            // Items not marked for return keep the reason and routing inputs locked until the
            // client script changes the status.
            ddlReturnReason.Enabled = false;
            txtRouting.Disabled = true;

            if (status == EItemStatus.Presented)
            {
                btnStatus.Attributes.Add("class", "ButtonPresented");
            }
            else
            {
                btnStatus.Attributes.Add("class", "ButtonReturned");
            }
        }


        bool superUserMode = Globals.IsSuperUser();
        // Concatenated as a C# bool, so the script receives the strings 'True' or 'False', as it
        // does for superUserMode.
        bool controlsAlwaysEnabled = (iDetail.ItemStatus == EItemStatus.Returned);

        // Client IDs are passed so ChangeStatusLabel can flip hdnStatus and enable the inputs
        // without a postback; the flipped hdnStatus value is what reaches AcceptChanges.
        btnStatus.Attributes.Add("onclick", "ChangeStatusLabel('" + hdnStatus.ClientID.ToString() + "', '" + btnStatus.ClientID.ToString() + "', '" + ddlReturnReason.ClientID.ToString() + "', '" + txtRouting.ClientID.ToString() + "', '" + imgReasonError.ClientID + "', '" + imgRoutingError.ClientID + "', '" + superUserMode + "', '', '" + controlsAlwaysEnabled + "');");

        txtRouting.Attributes.Add("onkeydown", "return KeyPress(event, " + ddlReturnReason.ClientID.ToString() + "); return false;");

        // The numeric argument tells ValidateRow which field lost focus: 0 for the reason list
        // here, 1 for the routing box below.
        ddlReturnReason.Attributes.Add("onblur", "ValidateRow('" + iID.ToString() + "', '" + ddlReturnReason.ClientID.ToString() + "', '" + txtRouting.ClientID.ToString() + "', '" + imgReasonError.ClientID + "', '" + imgRoutingError.ClientID + "', 0, true );");

        txtRouting.Attributes.Add("onblur", "ValidateRow('" + iID.ToString() + "', '" + ddlReturnReason.ClientID.ToString() + "', '" + txtRouting.ClientID.ToString() + "', '" + imgReasonError.ClientID + "', '" + imgRoutingError.ClientID + "', 1, true );");

        return true;
    }




    /// <summary>
    /// Besides the images, this runs the item-detail query a second time to capture status, file ID
    /// and the print label fields, and it sets up the return and vendor controls. Each image side
    /// is written to a temp GIF under a fresh GUID name. The print button is wired only when both
    /// files exist on disk.
    /// </summary>
    private bool LoadImages(int ID, int ReturnID, System.Web.UI.WebControls.Image Front, System.Web.UI.WebControls.Image Rear)
    {
        Front.Visible = false;
        Rear.Visible = false;

        X9Query X9data = Globals.NewX9Query();
        QueryOptions options = new QueryOptions();
        options.Top = 1;

        List<ItemDetailCriteria> crits = new List<ItemDetailCriteria>();
        if (ID > 0)
        {
            crits.Add(new ItemDetailCriteria(EItemDetailField.ItemID, ID.ToString(), EFieldOrder.NoOrder));
        }
        else if (ReturnID > 0)
        {
            crits.Add(new ItemDetailCriteria(EItemDetailField.ReturnItemID, ReturnID.ToString(), EFieldOrder.NoOrder));
        }

        EItemType itemType = ID > 0 ? EItemType.ForwardItem : EItemType.ReturnItem;
        List<ItemDetail> details = X9data.GetItemDetail(options, crits, itemType);

        // An empty ItemDetail stands in when the lookup fails, so the print label below can still
        // be formatted.
        ItemDetail misc = new ItemDetail();     
        // Only an exact single match is used; zero rows disable the return controls and report the
        // item as not found.
        if (details.Count == 1)
        {
            misc = details[0];

            ItemStatus = misc.ItemStatus;
            IngestedItemStatus = misc.IngestedItemStatus;
            FileID = misc.FileID.ToString();

            LoadReturnInfo(misc);
            LoadVendorInfo(misc);
        }
        else
        {
            DisableReturnInfo();
            ShowError("Returned item detail not found.");
        }



        // The GUID file names are appended directly to both this virtual path and its mapped
        // physical path, so the setting has to end with a path separator for the URLs and the
        // File.Exists checks to line up.
        string sDirURL = ConfigurationManager.AppSettings["TempDirLogical"];
        string FrontFileName = Guid.NewGuid().ToString() + ".gif";
        string RearFileName = Guid.NewGuid().ToString() + ".gif";



        ImageDetail imageDetail = X9data.GetImageDetail(ID, ReturnID);


        // Write image files from X9 file
        try
        {
            // Each side is extracted in its own try block, so a missing front image still lets the
            // rear be shown, and the reverse.
            X9ImageWriter.WriteImageFile(
                imageDetail.FileURL,
                imageDetail.FileName,
                (int)imageDetail.FrontImageDataIndex,
                (int)imageDetail.FrontImageDataLength,
                ImageFormatType.GIF,
                Server.MapPath(sDirURL),
                FrontFileName,
                750,
                -1);

            Front.ImageUrl = sDirURL + FrontFileName;
            Front.Visible = true;

            Front.Attributes.Add("onclick", "toggleImage();");
            Front.Attributes.Add("onload", "resizeImage();");

            lblNoFrontImage.Visible = false;
        }
        catch (Exception ex)
        {
            // On failure the message is reported, the image is hidden and the "no image" label
            // takes its place, keeping the same click handler.
            ShowError(ex.Message);
            Front.Visible = false;
            lblNoFrontImage.Visible = true;

            lblNoFrontImage.Attributes.Add("onclick", "toggleImage();");
        }




        // Write image files from X9 file
        try
        {
            X9ImageWriter.WriteImageFile(
                imageDetail.FileURL,
                imageDetail.FileName,
                (int)imageDetail.RearImageDataIndex,
                (int)imageDetail.RearImageDataLength,
                ImageFormatType.GIF,
                Server.MapPath(sDirURL),
                RearFileName,
                750,
                -1);

            Rear.ImageUrl = sDirURL + RearFileName;
            Rear.Visible = true;

            Rear.Attributes.Add("onclick", "toggleImage();");
            Rear.Attributes.Add("onload", "resizeImage();");

            lblNoRearImage.Visible = false;
        }
        catch (Exception ex)
        {
            ShowError(ex.Message);
            Rear.Visible = false;
            lblNoRearImage.Visible = true;

            lblNoRearImage.Attributes.Add("onclick", "toggleImage();");
        }


        // Printing needs both sides; if either file was not written, the print button is hidden
        // and the method returns false.
        if (!File.Exists(Server.MapPath(sDirURL) + RearFileName) || (!File.Exists(Server.MapPath(sDirURL) + FrontFileName)))
        {
            ButtonPrint.Visible = false;
            return false;
        }

        // The label text and both image URLs are encrypted with the configured key and
        // URL-encoded, so ImagePrint.aspx receives them only as opaque query-string values.
        SymetricEncryption encryption = new SymetricEncryption(ConfigurationManager.AppSettings["EncryptPassword"]);
        string strEncryptLabel = encryption.Encrypt(string.Format("File: {0}<br/>Cash Letter: {1}<br/>Bundle: {2}<br/>Item Sequence #: {3}", misc.FileName, misc.CLID, misc.BundleID, misc.SequenceNum));
        string strEncryptFront = encryption.Encrypt(Front.ImageUrl);
        string strEncryptRear = encryption.Encrypt(Rear.ImageUrl);

        string sPrintURL = string.Format("label={0}&front={1}&rear={2}", Server.UrlEncode(strEncryptLabel), Server.UrlEncode(strEncryptFront), Server.UrlEncode(strEncryptRear));

        UriBuilder builder = new UriBuilder(Request.Url.Scheme, Request.Url.Host, Request.Url.Port);
        // The built scheme, host and port prefix makes the print page open in a new window at the
        // site root instead of relative to this control's path.
        ButtonPrint.OnClientClick = string.Format("javascript:window.open('{0}/ImagePrint.aspx?{1}','',''); return false", builder, sPrintURL);

        return true;
    }



    /// <summary>
    /// A positive ItemID shows Addendum A and C records for the forward item; otherwise the same
    /// two grids and labels show Return Addendum A and D records for ReturnItemID. DisplayItem
    /// always passes plain ints, so the nullable values are never null on that path.
    /// </summary>
    protected void LoadEndorsementTrail(int? ItemID, int? ReturnItemID)
    {
        X9Query X9data = Globals.NewX9Query();

        if (ItemID.Value > 0)
        {
            lblAddendumA.Text = "Addendum A Records";
            List<AddendumADetail> details = X9data.GetAddendumADetail(ItemID);
            gvwRecordA.DataSource = details;
            gvwRecordA.DataBind();

            lblAddendumCD.Text = "Addendum C Records";
            List<AddendumCDetail> details2 = X9data.GetAddendumCDetail(ItemID);
            gvwRecordCD.DataSource = details2;
            gvwRecordCD.DataBind();
        }
        else
        {
            lblAddendumA.Text = "Return Addendum A Records";
            List<ReturnAddendumADetail> details = X9data.GetReturnAddendumADetail(ReturnItemID);
            gvwRecordA.DataSource = details;
            gvwRecordA.DataBind();

            lblAddendumCD.Text = "Return Addendum D Records";
            List<ReturnAddendumDDetail> details2 = X9data.GetReturnAddendumDDetail(ReturnItemID);
            gvwRecordCD.DataSource = details2;
            gvwRecordCD.DataBind();
        }
    }






    /// <summary>
    /// The host passes the client ID of the button that a key press in the vendor combo should
    /// trigger through the clickButton script.
    /// </summary>
    public void SetupVendorControls(string sButtonClientID)
    {
        this.cmbVendor.Attributes.Add("onKeyPress", "clickButton(event,'" + sButtonClientID + "')");
    }



    /// <summary>
    /// Each positive stored ID is advanced to the next item in the same file with the same ingested
    /// status. Example: ItemID 120 and ReturnItemID 0 call only GetNextItem; if that returns 0 or
    /// less, the error is shown and false is returned, otherwise DisplayItem reloads everything for
    /// the new IDs.
    /// </summary>
    public bool DisplayNextItem()
    {
        int iItem = Convert.ToInt32(ItemID);
        int iRItem = Convert.ToInt32(ReturnItemID);
        int iFile = Convert.ToInt32(FileID);
        X9Query X9data = Globals.NewX9Query();

        if (iRItem > 0)
            iRItem = X9data.GetNextReturnItem(iRItem, iFile, IngestedItemStatus);


        if (iItem > 0)
            iItem = X9data.GetNextItem(iItem, iFile, IngestedItemStatus);


        // Navigation stops when neither ID points to an item; a skipped zero ID counts as
        // exhausted.
        if (iRItem <= 0 && iItem <= 0)
        {
            ShowError(string.Format("There are no other items {0} ",  Globals.ItemStatusText(IngestedItemStatus)));
            return false;
        }

        DisplayItem(iItem, iRItem);
        return true;
    }




    /// <summary>
    /// The local ItemStatus string below hides the ItemStatus property for the rest of this method.
    /// Forward items save the status chosen by hdnStatus ("1" means "Marked For Return", anything
    /// else "Presented") along with the reason and routing. Return items save the vendor only if
    /// Globals.VendorExists accepts it; otherwise false is returned and focus moves to the combo.
    /// When both IDs are positive, both updates are attempted.
    /// </summary>
    public bool AcceptChanges()
    {
        bool result = true;

        string status = btnStatus.Value;
        int nItemID = int.Parse(this.ItemID);
        int nReturnItemID = int.Parse(this.ReturnItemID);

        string ItemStatus = (hdnStatus.Value == "1" ? "Marked For Return" : "Presented");
        string routing = txtRouting.Value;

        ItemUpdate update = new ItemUpdate();

        if (nItemID > 0)
        {
            update.UpdateItemAll(nItemID, ItemStatus, ddlReturnReason.SelectedValue, routing);
        }

        if (nReturnItemID > 0)
        {
            // SelectedValue is the vendor ID bound through DataValueField; the blank entry added
            // by LoadVendorInfo takes the validation's failing path.
            string strVendorIdentifier = cmbVendor.SelectedValue;
            if (Globals.VendorExists(strVendorIdentifier))
            {
                update.UpdateVendorAsync(nReturnItemID, strVendorIdentifier);
            }
            else
            {
                result = false;
                ShowError("Please enter a valid vendor.");
                cmbVendor.Focus();
            }
        }

        return result;
    }
}
