/*
 * Lets a user browse ICL files and drill down from files to cash letters, bundles, items,
 * duplicates and single item detail, all inside one MultiView. With M=Home in the query string,
 * the file level is a set of per-day lists built from a recent summary query; otherwise it is one
 * list filtered by a received-date range. Child controls raise BrowseEventArgs, and
 * BrowseActionHandler turns each one into a ShowData call that switches the view and fills that
 * level's control. The current path is kept in a BreadCrumb in ViewState, which the breadcrumb
 * links and back buttons use to return to earlier levels.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Collections.Generic;

using MelsaRia.X9SQL.Maintain;
using MelsaRia.X9SQL.Query;

using GaltaVia;


public partial class X9BrowseDocument : AuthorizedPageBase
{
    private X9MasterPage myMP;

    private enum ItemType { Item, ReturnItem, Both };

    /// <summary>
    /// Breadcrumb path kept across postbacks; the getter hands out a fresh object while ViewState
    /// is empty, so changes only persist once the property is assigned back.
    /// </summary>
    private GaltaVia.BreadCrumb Crumb
    {
        get
        {
            if (ViewState["BreadCrumb"] == null)
            {
                return new BreadCrumb();
            }
            return (BreadCrumb)ViewState["BreadCrumb"];
        }
        set
        {
            ViewState["BreadCrumb"] = value;
        }
    }

    private int[] ActiveID
    {
        get
        {
            if (ViewState["ActiveID"] == null)
            {
                return new int[] { 0, 0, 0, 0, 0, 0 };
            }
            return (int[])ViewState["ActiveID"];
        }
        set
        {
            ViewState["ActiveID"] = value;
        }
    }

    private int ReturnedItemID
    {
        get
        {
            if (ViewState["ReturnedItemID"] == null)
            {
                return 0;
            }
            return (int)ViewState["ReturnedItemID"];
        }
        set
        {
            ViewState["ReturnedItemID"] = value;
        }
    }

    private string WorkingDirectoryName //Local storage of Directory Name for working file.
    {
        get
        {
            if (ViewState["WorkingDirectoryName"] == null)
            {
                return "";
            }
            return (string)ViewState["WorkingDirectoryName"];
        }
        set
        {
            ViewState["WorkingDirectoryName"] = value;
        }
    }


    private string WorkingFileName //Local storage of File Name for working file.
    {
        get
        {
            if (ViewState["WorkingFileName"] == null)
            {
                return "";
            }
            return (string)ViewState["WorkingFileName"];
        }
        set
        {
            ViewState["WorkingFileName"] = value;
        }
    }


    private DateTime DateRangeFrom
    {
        get
        {
            if (ViewState["DateRangeFrom"] == null)
            {
                return DateTime.Today.AddDays(-1);
            }
            return (DateTime)ViewState["DateRangeFrom"];
        }
        set
        {
            ViewState["DateRangeFrom"] = value;
        }
    }


    private DateTime DateRangeTo
    {
        get
        {
            if (ViewState["DateRangeTo"] == null)
            {
                return DateTime.Today.AddDays(0);
            }
            return (DateTime)ViewState["DateRangeTo"];
        }
        set
        {
            ViewState["DateRangeTo"] = value;
        }
    }

    /// <summary>
    /// Dynamic file lists must be rebuilt on every request, before view state and postback events
    /// are processed. On the home page they are rebuilt only on a first request or when a control
    /// whose ID contains "hylFile" posted back; other postbacks leave the panel without them.
    /// </summary>
    protected void Page_Init(object sender, EventArgs e)
    {
        if (Request.QueryString["M"] == "Home")
        {
            string eventTarget = Request["__EVENTTARGET"];
            if (string.IsNullOrEmpty(eventTarget) || eventTarget.IndexOf("hylFile") >= 0)
            {
                SetupAsHomePage();
            }
        }
        else
        {
            SetupAsBrowsePage();
        }
    }

    /// <summary>
    /// Event subscriptions are not kept between requests, so every child control handler is
    /// attached here on each load, before postback events are raised.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        myMP = (X9MasterPage)Master;
        if (myMP != null) //sanity check
        {
            if (Request.QueryString["M"] == "Home")
            {
                myMP.PageTitle = "Home Page";
                myMP.PageName = "AX9HomePage";
            }
            else
            {
                myMP.PageTitle = "Browse ICL Files";
                myMP.PageName = "AX9BrowseICLFiles";
            }
        }

        if (!Page.IsPostBack)
        {
            // Only a first request resets the date filter to today and opens the file level (view
            // 0, ID 0, item count -1).
            ucFileReceivedDateRange.Reset(ucDateRangeFilter.DateRange.Today);
            ShowData(0, 0, -1);
        }

        ucFileReceivedDateRange.NotifyParentHandler += CalendarNotification;

        ucBrowseCashLetters1.NotifyParentHandler += BrowseActionHandler;
        ucBrowseBundles1.NotifyParentHandler += BrowseActionHandler;
        ucBrowseItems1.NotifyParentHandler += BrowseActionHandler;
        ucBrowseDups1.NotifyParentHandler += BrowseActionHandler;
        ucBreadCrumb1.NotifyParentHandler += BrowseActionHandler;

        ucItemDetail1.ControlErrorHandler += ControlErrorHandler;
    }



    /// <summary>
    /// Loads a single file list with the fixed ID "ucBrowseFiles1"; FillBrowsePage finds it by that
    /// ID, so the two must stay in step.
    /// </summary>
    private void SetupAsBrowsePage()
    {
        lblFileReceivedDateRange.Visible = true;
        ucFileReceivedDateRange.Visible = true;

        ucBrowseFiles newUcBrowseFiles = (ucBrowseFiles)LoadControl("~/UserControls/ucBrowseFiles.ascx");
        newUcBrowseFiles.ID = "ucBrowseFiles1";
        newUcBrowseFiles.ShowReturnFiles = true;
        pnlBrowseFiles.Controls.Add(newUcBrowseFiles);
        newUcBrowseFiles.NotifyParentHandler += BrowseActionHandler;
        ucBrowseItems1.ShowReturnFiles = true;
    }


    /// <summary>
    /// Shows the files received within the date range selected in the filter control.
    /// </summary>
    private void FillBrowsePage()
    {
        DateTime startDateTime = ucFileReceivedDateRange.FromDateTime.Value;
        DateTime endDateTime = ucFileReceivedDateRange.ToDateTime.Value;

        ucBrowseFiles newUcBrowseFiles = pnlBrowseFiles.FindControl("ucBrowseFiles1") as ucBrowseFiles;
        if (newUcBrowseFiles != null)
        {
            newUcBrowseFiles.ShowReturnFiles = true;
            newUcBrowseFiles.DisplayFiles(startDateTime, endDateTime);
        }
        else
        {
            lblNoFilesFound.Visible = true;
        }
    }

    /// <summary>
    /// Fetches the top 30 file summaries recorded from 60 days ago through tomorrow and adds one
    /// file-list control per run of consecutive summaries that share a recorded date.
    /// </summary>
    private void SetupAsHomePage()
    {
        lblFileReceivedDateRange.Visible = false;
        ucFileReceivedDateRange.Visible = false;
        ucBrowseItems1.ShowReturnFiles = false;

        X9Wrapper theWrapper = new X9Wrapper();
        QueryOptions myOptions = new QueryOptions();
        myOptions.QueryRows = EQueryRows.ByTop;
        myOptions.Top = 30;

        try
        {
            List<ItemSummary> theSummary = theWrapper.SummaryByFile(myOptions, DateTime.Today.AddDays(-60), DateTime.Today.AddDays(1), true, false);
            // Starts at DateTime.MinValue, so the first summary opens the first group.
            DateTime? processingDate = DateTime.MinValue;
            ucBrowseFiles newUcBrowseFiles = null;

            foreach (var SummaryItem in theSummary)
            {
                // A control is created only when the date differs from the previous summary's
                // date, so equal dates must be adjacent to share a control. For example, dates D1,
                // D1, D2 give two controls, the first holding two items.
                if (!(SummaryItem.RecordedDateTime.Value.Date == processingDate))
                {
                    newUcBrowseFiles = (ucBrowseFiles)LoadControl("../UserControls/ucBrowseFiles.ascx");
                    newUcBrowseFiles.NotifyParentHandler += BrowseActionHandler;
                    newUcBrowseFiles.ShowDate = SummaryItem.RecordedDateTime.Value.Date;
                    newUcBrowseFiles.ShowReturnFiles = false;

                    // The return-file flag of the first summary in each date group decides
                    // ShowReturnFiles for the whole group.
                    if (SummaryItem.IsReturnFile.HasValue)
                    {
                        newUcBrowseFiles.ShowReturnFiles = SummaryItem.IsReturnFile.Value;
                    }
                    pnlBrowseFiles.Controls.Add(newUcBrowseFiles);
                    processingDate = SummaryItem.RecordedDateTime.Value.Date;
                }
                newUcBrowseFiles.AddItem(SummaryItem);
            }
        }
        catch (Exception exc)
        {
            // This runs during Page_Init, before Page_Load sets myMP; PostMessage fetches the
            // master page itself for that reason.
            PostMessage(exc.Message);
        }
    }

    /// <summary>
    /// Asks every per-day list built by SetupAsHomePage to render its items.
    /// </summary>
    private void FillHomePage()
    {
        bool found = false;
        foreach (Control someControl in pnlBrowseFiles.Controls)
        {
            if (someControl is ucBrowseFiles)
            {
                ((ucBrowseFiles)someControl).ShowItems();
                found = true;
            }
        }
        lblNoFilesFound.Visible = !found; // Display message when page is completely empty.
    }

    private void ControlErrorHandler(object sender, ControlErrorEventArgs CEEA)
    {
        PostMessage(CEEA.Message);
    }

    /// <summary>
    /// Each drill-down records the selected ID and name at its level and clears the names of deeper
    /// levels, so the breadcrumb never shows an older, deeper selection. The updated crumb is
    /// written back to ViewState at the end.
    /// </summary>
    protected void BrowseActionHandler(object sender, BrowseEventArgs BEA)
    {

        int activeView = 0;
        BreadCrumb theCrumb = Crumb;

        switch (BEA.Action)
        {
            case BrowseEventArgs.BrowseAction.GoBack:
                int queryLevel;
                // Back only takes effect from the cash letter view (index 1), returning to the
                // file level; from any other view nothing happens.
                queryLevel = mviewRecordTypes.ActiveViewIndex - 1;
                if (queryLevel == 0)
                    ShowData(0, ActiveID[0], -1);
                break;

            case BrowseEventArgs.BrowseAction.ShowCashLetters:
                theCrumb.FileID = BEA.SelectedID;
                theCrumb.FileName = BEA.SelectedElement;
                theCrumb.CashLetterName = null;
                theCrumb.BundleName = null;
                theCrumb.ItemName = null;
                theCrumb.ItemCount = BEA.ElementCount;
                ShowData(1, theCrumb.FileID, BEA.ElementCount);
                ucBreadCrumb1.Setup(theCrumb);
                break;

            case BrowseEventArgs.BrowseAction.ShowBundles:
                theCrumb.CashLetterID = BEA.SelectedID;
                theCrumb.CashLetterName = BEA.SelectedElement;
                theCrumb.BundleName = null;
                theCrumb.ItemName = null;
                theCrumb.ItemCount = BEA.ElementCount;
                ShowData(2, theCrumb.CashLetterID, BEA.ElementCount);
                ucBreadCrumb1.Setup(theCrumb);
                break;

            case BrowseEventArgs.BrowseAction.ShowItems:
                theCrumb.BundleID = BEA.SelectedID;
                theCrumb.BundleName = BEA.SelectedElement;
                theCrumb.ItemName = null;
                theCrumb.ItemCount = BEA.ElementCount;
                ShowData(3, theCrumb.BundleID, BEA.ElementCount);
                ucBreadCrumb1.Setup(theCrumb);
                break;

            case BrowseEventArgs.BrowseAction.ShowItem:
                theCrumb.ItemID = BEA.SelectedID;
                theCrumb.ReturnItemID = BEA.ReturnItemID;
                theCrumb.ItemName = BEA.SelectedElement;
                theCrumb.ItemCount = BEA.ElementCount;
                ShowItemDetail(BEA.SelectedID, BEA.ReturnItemID);
                ucBreadCrumb1.Setup(theCrumb);
                break;

            case BrowseEventArgs.BrowseAction.ShowDuplicates:
                // The crumb is updated at the level the duplicate request came from, and that
                // level is passed on to the duplicates view (index 4).
                switch (BEA.Level)
                {
                    case BrowseEventArgs.BrowseLevel.File:
                        theCrumb.FileID = BEA.SelectedID;
                        theCrumb.FileName = BEA.SelectedElement;
                        theCrumb.CashLetterName = null;
                        theCrumb.BundleName = null;
                        theCrumb.ItemName = null;
                        theCrumb.ItemCount = BEA.ElementCount;
                        break;

                    case BrowseEventArgs.BrowseLevel.CashLetter:
                        theCrumb.CashLetterID = BEA.SelectedID;
                        theCrumb.CashLetterName = BEA.SelectedElement;
                        theCrumb.BundleName = null;
                        theCrumb.ItemName = null;
                        theCrumb.ItemCount = BEA.ElementCount;
                        break;

                    case BrowseEventArgs.BrowseLevel.Bundle:
                        theCrumb.BundleID = BEA.SelectedID;
                        theCrumb.BundleName = BEA.SelectedElement;
                        theCrumb.ItemName = null;
                        theCrumb.ItemCount = BEA.ElementCount;
                        break;
                }
                ShowData(4, BEA.SelectedID, BEA.Level, BEA.ElementCount);
                ucBreadCrumb1.Setup(theCrumb);
                break;

            case BrowseEventArgs.BrowseAction.ShowDupsReturned:
            case BrowseEventArgs.BrowseAction.ShowWaitingReview:
            case BrowseEventArgs.BrowseAction.ShowMarkedReturn:
            case BrowseEventArgs.BrowseAction.ShowReturned:
                // The current view is read before ShowData(3) switches to the item view, so the
                // crumb is updated for the level the request came from. From views 3 and above,
                // only the item count changes.
                activeView = mviewRecordTypes.ActiveViewIndex;
                ShowData(3);
                ucBrowseItems1.DisplaySpecial(BEA);
                if (activeView == 0)
                {
                    theCrumb.FileID = BEA.SelectedID;
                    theCrumb.FileName = BEA.SelectedElement;
                }
                if (activeView == 1)
                {
                    theCrumb.CashLetterID = BEA.SelectedID;
                    theCrumb.CashLetterName = BEA.SelectedElement;
                }
                if (activeView == 2)
                {
                    theCrumb.BundleID = BEA.SelectedID;
                    theCrumb.BundleName = BEA.SelectedElement;
                }
                theCrumb.ItemCount = BEA.ElementCount;
                ucBreadCrumb1.Setup(theCrumb);
                break;

            case BrowseEventArgs.BrowseAction.RemoveFile:
                RemoveFile(BEA.SelectedID);
                break;
        }
        Crumb = theCrumb;
    }

    /// <summary>
    /// The date filter reports back here; a non-empty error message is shown instead of reloading
    /// the file list.
    /// </summary>
    private void CalendarNotification(object sender, EventArgs e)
    {
        if (ucFileReceivedDateRange.ErrorMessage.Length > 0)
        {
            Master.PostMessage(ucFileReceivedDateRange.ErrorMessage);
        }
        else
        {
            ShowData(0, 0, -1);
        }
    }

    protected void btnBackToFiles_Click(object sender, EventArgs e)
    {
        ShowData(0, 0, -1);
    }

    /// <summary>
    /// Deletes the file through the configured connection string and reports the outcome. In home
    /// mode the per-day lists are then rebuilt so the deleted file drops out, and the page goes
    /// back to the file level whether or not the delete succeeded.
    /// </summary>
    private bool RemoveFile(int ID)
    {
        try
        {
            string connectionString = ConfigurationManager.ConnectionStrings["AX9SQLConnect"].ToString();

            X9Maintain.DeleteFile(connectionString, ID, true);
            PostMessage("File has been removed.");
        }
        catch (Exception exc)
        {
            PostMessage(exc.Message);
        }

        if (Request.QueryString["M"] == "Home")
        {
            ClearHomePage();
            SetupAsHomePage();
        }

        ShowData(0, 0, -1); //Go to the home level
        return true;

    }

    private void ClearHomePage()
    {
        // Walks backwards because removing a control shifts later ones down, and a forward walk
        // would skip the control after each removal.
        for (int i = pnlBrowseFiles.Controls.Count; i > 0; i--)
        {
            Control theControl = pnlBrowseFiles.Controls[i - 1];
            if (theControl is ucBrowseFiles)
                pnlBrowseFiles.Controls.Remove(theControl);
        }
    }

    /// <summary>
    /// Used for the normal drill-down levels, so BrowseLevel.Next is passed as the level.
    /// </summary>
    private bool ShowData(int MultiViewIndex, int ID, int ItemCount)
    {
        return ShowData(MultiViewIndex, ID, BrowseEventArgs.BrowseLevel.Next, ItemCount);
    }

    /// <summary>
    /// Switches the MultiView first and then fills the control for that view. Index 0 is files, 1
    /// cash letters, 2 bundles, 3 items and 4 duplicates; other indexes only switch the view.
    /// </summary>
    private bool ShowData(int MultiViewIndex, int ID, BrowseEventArgs.BrowseLevel Level, int ItemCount)
    {
        ShowData(MultiViewIndex);
        ActiveID[MultiViewIndex] = ID;

        switch (MultiViewIndex)
        {
            case 0:
                if (Request.QueryString["M"] == "Home")
                {
                    FillHomePage();
                }
                else
                {
                    FillBrowsePage();
                }
                break;

            case 1:
                ucBrowseCashLetters1.DisplayCashLetters(ID);
                break;

            case 2:
                ucBrowseBundles1.DisplayBundles(ID);
                break;

            case 3:
                ucBrowseItems1.DisplayItems(ID, ItemCount);
                break;

            case 4:
                ucBrowseDups1.DisplayItems(ID, Level, ItemCount);
                break;
        }
        return true;
    }

    /// <summary>
    /// Setting ActiveViewIndex raises mviewRecordTypes_ActiveViewChanged, which updates the title
    /// and the breadcrumb visibility.
    /// </summary>
    private bool ShowData(int MultiViewIndex)
    {
        mviewRecordTypes.Visible = true;
        mviewRecordTypes.ActiveViewIndex = MultiViewIndex;
        return true;
    }

    /// <summary>
    /// Opens the detail view (index 5). Load errors are shown inside the detail control rather than
    /// on the master page.
    /// </summary>
    private bool ShowItemDetail(int ItemID, int ReturnItemID)
    {
        try
        {
            ShowData(5);
            ucItemDetail1.DisplayItem(ItemID, ReturnItemID);
        }
        catch (Exception exc)
        {
            ucItemDetail1.ShowError(exc.Message);

        }
        return true;
    }

    private bool ShowItems()
    {
        return true;
    }


    /// <summary>
    /// Breadcrumb links re-show an earlier level using the IDs stored in Crumb. The item count
    /// passed along is the last one stored, whatever level it came from.
    /// </summary>
    protected void lbnNav_Command(object sender, CommandEventArgs e)
    {
        switch (e.CommandName)
        {
            case "NavToFiles":
                ShowData(0, 0, -1);
                break;

            case "NavToCL":
                ShowData(1, Crumb.FileID, Crumb.ItemCount);
                break;

            case "NavToBundles":
                ShowData(2, Crumb.CashLetterID, Crumb.ItemCount);
                break;

            case "NavToItems":
                ShowData(3, Crumb.BundleID, Crumb.ItemCount);
                break;
        }
    }

    /// <summary>
    /// Clears the crumb's names and then redirects, keeping the M=Home mode. The new request is not
    /// a postback, so Page_Load starts again at the file level.
    /// </summary>
    protected void btnBackHome_Click(object sender, EventArgs e)
    {
        BreadCrumb theCrumb;
        theCrumb = Crumb;
        theCrumb.FileName = null;
        theCrumb.CashLetterName = null;
        theCrumb.BundleName = null;
        theCrumb.ItemName = null;
        theCrumb.ItemCount = 0;
        ucBreadCrumb1.Setup(theCrumb);
        if (Request.QueryString["M"] == "Home")
        {
            Response.Redirect("~/AMP/X9BrowseDocument.aspx?M=Home");
        }
        else
        {
            Response.Redirect("~/AMP/X9BrowseDocument.aspx");
        }
    }

    /// <summary>
    /// Fetches the master page if Page_Load has not run yet, as happens for messages raised during
    /// Page_Init.
    /// </summary>
    protected void PostMessage(string Msg)
    {
        if (myMP == null)
        {
            myMP = (X9MasterPage)Master;
        }

        if (myMP != null)
        {
            myMP.PostMessage(Msg);
        }
    }

    protected void btnBack_Click(object sender, EventArgs e)
    {
        NavBackFromDetail();
    }

    /// <summary>
    /// Returns to the list only when the detail control accepts the changes.
    /// </summary>
    protected void btnAccept_Click(object sender, EventArgs e)
    {
        if (ucItemDetail1.AcceptChanges())
            NavBackFromDetail();
    }

    /// <summary>
    /// Moves to the next item only after the current changes are accepted.
    /// </summary>
    protected void btnAcceptAndNext_Click(object sender, EventArgs e)
    {
        if (ucItemDetail1.AcceptChanges())
            if (ucItemDetail1.DisplayNextItem())
                ;
    }

    protected void btnCancelAndNext_Click(object sender, EventArgs e)
    {
        if (ucItemDetail1.DisplayNextItem())
            ;
    }

    /// <summary>
    /// Session "DrillFrom" decides whether detail returns to the duplicates view or the items view;
    /// that list is refreshed so edits made in detail appear.
    /// </summary>
    protected void NavBackFromDetail()
    {
        if (Session["DrillFrom"].ToString() == "ViewDups")
        {
            mviewRecordTypes.ActiveViewIndex = 4;
            ucBrowseDups1.RefreshData();
        }
        else
        {
            mviewRecordTypes.ActiveViewIndex = 3;
            ucBrowseItems1.RefreshData();
        }
    }
    /// <summary>
    /// The breadcrumb is hidden only on the detail view. View 0 keeps the title that Page_Load set.
    /// </summary>
    protected void mviewRecordTypes_ActiveViewChanged(object sender, EventArgs e)
    {
        pnlBreadCrumb.Visible = (mviewRecordTypes.ActiveViewIndex == 5) ? false : true;
        switch (mviewRecordTypes.ActiveViewIndex)
        {
            case 0:
            default:
                break;
            case 1:
                myMP.PageTitle = "View Cash Letters";
                break;
            case 2:
                myMP.PageTitle = "View Bundles";
                break;
            case 3:
                myMP.PageTitle = "View Items";
                break;
            case 4:
                myMP.PageTitle = "View Duplicates";
                break;
            case 5:
                myMP.PageTitle = "View Item Detail";
                break;
        }
    }
}
