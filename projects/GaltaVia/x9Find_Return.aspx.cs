/*
 * Runs a returns-research page that switches between three panels: a search form, a result list
 * and a single-item detail view. The first request fills the file drop-down and the status list.
 * Each Find button checks that its low/high pair has input (Search checks every field plus
 * status). It turns the entries into ItemDetailCriteria through MatchesFound and NewCriteria, and
 * hands them with the row limit to the browse control and the criteria summary. The browse control
 * reports a chosen item through BrowseActionHandler, which opens the detail control. Accept and
 * Return close the detail view and refresh the list.
 */
using System;
using System.Linq;
using MelsaRia.X9SQL;
using MelsaRia.X9SQL.Database;
using MelsaRia.X9SQL.Query;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using GaltaVia;

public partial class X9FindReturn : AuthorizedPageBase, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Set at the start of every Page_Load, before SetupPage or any button handler runs.
    /// LoadDDLFindFile and AllSearchFieldsValid use it without a null check and depend on that
    /// order; PostMessage re-reads Master if it is still null.
    /// </summary>
    private X9MasterPage myMP;

    /// <summary>
    /// Chooses which low/high text-box pair a button validates and turns into criteria. All covers
    /// every pair; the file and status choices are applied by MatchesFound whatever the value.
    /// </summary>
    private enum SearchOnField
    {
        All,
        Date,
        SequenceNum,
        RoutingNum,
        PayorBankEndorseDate,
        PayorBankSequenceNum,
        Amount,
        FRBDIN,
        FRBDINDate,
        AccountNum,
        CheckNum
    }

    /// <summary>
    /// Runs on every request. Setup happens only on the first one, so postbacks keep the user's
    /// entries. The two control event subscriptions below are attached every time, because the page
    /// object and its handlers are rebuilt for each request.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        myMP = this.Master;
        myMP.PageTitle = "Returns Research";
        myMP.PageName = "X9FindReturn";

        if (!Page.IsPostBack)
        {
            SetupPage();
        }

        //--------------------------------------------------
        // attach control eventhandler to allow communication up to parent
        // i.e. the user control lives on this page so needs to alert us 
        // when something occurs
        //--------------------------------------------------
        ucBrowseItems1.NotifyParentHandler += new ucBrowseItems.BrowseEventHandler(BrowseActionHandler);
        // Errors raised inside the detail control are shown in the master page's message area
        // through PostMessage.
        ItemDetail1.ControlErrorHandler += new GaltaVia.Globals.ControlErrorEventHandler(ItemDetail1_ControlErrorHandler);
    }


    private void ItemDetail1_ControlErrorHandler(object sender, ControlErrorEventArgs CEEA)
    {
        PostMessage(CEEA.Message);
    }

    /// <summary>
    /// Null-tolerant wrapper: it reads Master again when myMP is unset and does nothing when the
    /// page has no master.
    /// </summary>
    protected void PostMessage(string Msg)
    {
        if (myMP == null)
        {
            myMP = this.Master;
        }
        if (myMP != null)
        {
            myMP.PostMessage(Msg);
        }
    }




    //--------------------------------------------------
    // button events
    //--------------------------------------------------
    protected void btnSearch_Click(object sender, System.EventArgs e)
    {
        // Search uses every field at once. It is refused only when all boxes are empty and the
        // status is ALL, so status alone is enough here.
        if (!AllSearchFieldsValid(SearchOnField.All))
        {
            return;
        }

        ShowMatches(MatchesFound(SearchOnField.All));
    }

    /// <summary>
    /// This and the other Find handlers follow the Search pattern but validate and search only
    /// their own pair. A selected file and status still filter the results, but they do not count
    /// as input for these buttons.
    /// </summary>
    protected void btnFindDate_Click(object sender, System.EventArgs e)
    {
        if (!AllSearchFieldsValid(SearchOnField.Date))
        {
            return;
        }

        ShowMatches(MatchesFound(SearchOnField.Date));
    }

    protected void btnFindRoutingNum_Click(object sender, System.EventArgs e)
    {
        if (!AllSearchFieldsValid(SearchOnField.RoutingNum))
        {
            return;
        }

        ShowMatches(MatchesFound(SearchOnField.RoutingNum));
    }

    protected void btnFindSeqNum_Click(object sender, System.EventArgs e)
    {
        if (!AllSearchFieldsValid(SearchOnField.SequenceNum))
        {
            return;
        }

        ShowMatches(MatchesFound(SearchOnField.SequenceNum));
    }

    protected void btnFindPayorEndorseDate_Click(object sender, System.EventArgs e)
    {
        if (!AllSearchFieldsValid(SearchOnField.PayorBankEndorseDate))
        {
            return;
        }

        ShowMatches(MatchesFound(SearchOnField.PayorBankEndorseDate));
    }

    protected void btnFindPayorSeqNum_Click(object sender, System.EventArgs e)
    {
        if (!AllSearchFieldsValid(SearchOnField.PayorBankSequenceNum))
        {
            return;
        }

        ShowMatches(MatchesFound(SearchOnField.PayorBankSequenceNum));
    }

    protected void btnFindAccountNum_Click(object sender, System.EventArgs e)
    {
        if (!AllSearchFieldsValid(SearchOnField.AccountNum))
        {
            return;
        }

        ShowMatches(MatchesFound(SearchOnField.AccountNum));
    }

    protected void btnFindCheckNum_Click(object sender, System.EventArgs e)
    {
        if (!AllSearchFieldsValid(SearchOnField.CheckNum))
        {
            return;
        }

        ShowMatches(MatchesFound(SearchOnField.CheckNum));
    }

    protected void btnFindAmount_Click(object sender, System.EventArgs e)
    {
        if (!AllSearchFieldsValid(SearchOnField.Amount))
        {
            return;
        }

        ShowMatches(MatchesFound(SearchOnField.Amount));
    }

    protected void btnFindFRBDIN_Click(object sender, System.EventArgs e)
    {
        if (!AllSearchFieldsValid(SearchOnField.FRBDIN))
        {
            return;
        }

        ShowMatches(MatchesFound(SearchOnField.FRBDIN));
    }

    protected void btnFindFRBDINDate_Click(object sender, System.EventArgs e)
    {
        if (!AllSearchFieldsValid(SearchOnField.FRBDINDate))
        {
            return;
        }

        ShowMatches(MatchesFound(SearchOnField.FRBDINDate));
    }


    protected void btnClearSearch_Click(object sender, System.EventArgs e)
    {
        SearchClearFields();
    }

    /// <summary>
    /// Goes from the result list back to the search form; the search entries are left as they were,
    /// so the user can adjust and search again.
    /// </summary>
    protected void btnSearchMatchesBack_Click(object sender, System.EventArgs e)
    {
        pnlMatches.Visible = false;
        pnlSearch.Visible = true;
    }
 
    protected void ButtonReturnToList_Click(object sender, System.EventArgs e)
    {
        NavBackFromDetail();
    }
    
    /// <summary>
    /// Shared by Return and Accept: hides the detail view, shows the list again and has the browse
    /// control reload its rows.
    /// </summary>
    private void NavBackFromDetail()
    {
        pnlSelectedItem.Visible = false;
        pnlMatches.Visible = true;
        ucBrowseItems1.RefreshData();
    }

    protected void btnAccept_Click(object sender, System.EventArgs e)
    {
        // Changes are applied before leaving the detail view, so the refresh in NavBackFromDetail
        // reads the updated item.
        ItemDetail1.AcceptChanges();
        NavBackFromDetail();
    }






    /// <summary>
    /// Called only on the first request; it starts on the search form and fills both choice lists.
    /// </summary>
    private void SetupPage()
    {
        pnlSearch.Visible = true;
        pnlMatches.Visible = false;
        pnlSelectedItem.Visible = false;

        LoadDDLFindFile();
        LoadDDLStatus();
    }

    private void LoadDDLStatus()
    {
        WebHelper.SetupBrowseStatusRBL(rblStatus);
    }

    //--------------------------------------------------
    // method to load the list of x9cycledata files 
    //--------------------------------------------------
    private void LoadDDLFindFile()
    {
        X9Query x9q = Globals.NewX9Query();
        QueryOptions qo = new QueryOptions();
        List<FileDetail> liFD = new List<FileDetail>();

        //--------------------------------------------------
        // get the files in x9cycledata
        //--------------------------------------------------
        try
        {
            liFD = x9q.GetFiles(qo, true, false);
            ddlFindFile.DataSource = liFD;
            ddlFindFile.DataValueField = "FileID";
            ddlFindFile.DataTextField = "FileName";
            ddlFindFile.DataBind();
        }
        catch (Exception e1)
        {
            myMP.PostMessage(e1.Message);
        }

        // Added after binding, and also when GetFiles failed, so it is always the last item and
        // the default. SearchClearFields picks the last index to restore it, and MatchesFound adds
        // no file filter for -1.
        ddlFindFile.Items.Add(new ListItem("[All Files]", "-1"));
        ddlFindFile.SelectedValue = "-1";
    }

   

    //--------------------------------------------------
    // method to determine if at least one search field has value
    //--------------------------------------------------
    private bool AllSearchFieldsValid(SearchOnField sof)
    {
       
        // Only zero versus non-zero matters, so a single low or high value is enough and
        // whitespace-only boxes count as empty.
        int fieldValueCount = 0;

        switch (sof)
        {
            
            case SearchOnField.All:

                if (txtFindDateLow.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindDateHigh.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindRoutingNumLow.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindRoutingNumHigh.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindSeqNumLow.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindSeqNumHigh.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindPayorEndorseDateLow.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindPayorEndorseDateHigh.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindPayorSeqNumLow.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindPayorSeqNumHigh.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindAccountNumLow.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindAccountNumHigh.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindCheckNumLow.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindCheckNumHigh.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindAmountLow.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindAmountHigh.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindFRBDINLow.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindFRBDINHigh.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindFRBDINDateLow.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindFRBDINDateHigh.Text.Trim().Length > 0) { fieldValueCount++; }
                // Assumes a status item is selected; SelectedItem would otherwise be null and this
                // line would throw.
                if (rblStatus.SelectedItem.Text.ToUpper() != "ALL") { fieldValueCount++; }
                break;

            case SearchOnField.Date:
                // For the single-pair cases the status is not counted: a non-ALL status with both
                // date boxes empty is refused here.
                if (txtFindDateLow.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindDateHigh.Text.Trim().Length > 0) { fieldValueCount++; }
                break;

            case SearchOnField.RoutingNum:
                if (txtFindRoutingNumLow.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindRoutingNumHigh.Text.Trim().Length > 0) { fieldValueCount++; }
                break;

            case SearchOnField.SequenceNum:
                if (txtFindSeqNumLow.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindSeqNumHigh.Text.Trim().Length > 0) { fieldValueCount++; }
                break;

            case SearchOnField.PayorBankEndorseDate:
                if (txtFindPayorEndorseDateLow.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindPayorEndorseDateHigh.Text.Trim().Length > 0) { fieldValueCount++; }
                break;

            case SearchOnField.PayorBankSequenceNum:
                if (txtFindPayorSeqNumLow.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindPayorSeqNumHigh.Text.Trim().Length > 0) { fieldValueCount++; }
                break;

            case SearchOnField.AccountNum:
                if (txtFindAccountNumLow.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindAccountNumHigh.Text.Trim().Length > 0) { fieldValueCount++; }
                break;

            case SearchOnField.CheckNum:
                if (txtFindCheckNumLow.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindCheckNumHigh.Text.Trim().Length > 0) { fieldValueCount++; }
                break;

            case SearchOnField.Amount:
                if (txtFindAmountLow.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindAmountHigh.Text.Trim().Length > 0) { fieldValueCount++; }
                break;

            case SearchOnField.FRBDIN:
                if (txtFindFRBDINLow.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindFRBDINHigh.Text.Trim().Length > 0) { fieldValueCount++; }
                break;

            case SearchOnField.FRBDINDate:
                if (txtFindFRBDINDateLow.Text.Trim().Length > 0) { fieldValueCount++; }
                if (txtFindFRBDINDateHigh.Text.Trim().Length > 0) { fieldValueCount++; }
                break;
        }

        // The message goes through myMP directly, so this needs Page_Load to have set it.
        if (fieldValueCount == 0)
        {
            myMP.PostMessage("At least one search field is required");
            return false;
        }
        return true;
    }

    //--------------------------------------------------
    // method to setup search with criteria objects
    //--------------------------------------------------
    private List<ItemDetailCriteria> MatchesFound(SearchOnField sof)
    {
        // Criteria are added in a fixed order: file, status, then each pair chosen by sof. A pair
        // adds at most one criterion, and nothing when both values end up empty. The list can
        // therefore be empty, for example when the Date button is used with text that doesn't
        // parse as a date, All Files and status ALL.
        List<ItemDetailCriteria> criteriaList = new List<ItemDetailCriteria>();

        try
        {
            // Read even when the status is ALL; the value is used only in the branch below.
            EItemStatus browseStatus = WebHelper.GetItemStatus(rblStatus);

            //--------------------------------------------------
            // setup the criteria objects, because user may not search on general
            // criteria like Presentment.Date, we may have to interpret
            // user input to get what we internally search on.
            //--------------------------------------------------
            int fileID = int.Parse(ddlFindFile.SelectedItem.Value.ToString());
            // -1 is the [All Files] entry, and any ID not above zero adds no file filter. The
            // int.Parse above throws on non-numeric text, which the outer catch rewraps.
            if (fileID > 0)
            {
                criteriaList.Add(NewCriteria(EItemDetailField.FileID, fileID.ToString(), "", EFieldCompareMethod.Full, false));
            }

            if (rblStatus.SelectedItem.Text.ToUpper() != "ALL")
            {
                // Status entries after index 5 filter on IngestedItemStatus, the others on
                // ItemStatus. This depends on the order in which WebHelper.SetupBrowseStatusRBL
                // fills the list. In both branches the enum's numeric value is sent as text.
                if (rblStatus.SelectedIndex > 5)
                {
                    criteriaList.Add(new ItemDetailCriteria(EItemDetailField.IngestedItemStatus, Convert.ToInt32(browseStatus).ToString()));
                }
                else
                {
                    criteriaList.Add(new ItemDetailCriteria(EItemDetailField.ItemStatus, Convert.ToInt32(browseStatus).ToString(), EFieldCompareMethod.Full));
                }
            }

            // Reused by every block below. Each block assigns both before reading them, so a value
            // never carries over from one field to the next.
            string fromField = "";
            string toField = "";
            EItemDetailField edf;

            if (sof == SearchOnField.All || sof == SearchOnField.Date)
            {
                edf = EItemDetailField.BusinessDate;
                try
                {
                    // A parsed date is rewritten in the current culture's short date form. Text
                    // that doesn't parse becomes empty, so that bound is dropped instead of
                    // failing the search.
                    fromField = DateTime.Parse(txtFindDateLow.Text.Trim()).ToShortDateString();
                }
                catch
                {
                    fromField = "";
                }
                try
                {
                    toField = DateTime.Parse(txtFindDateHigh.Text.Trim()).ToShortDateString();
                }
                catch
                {
                    toField = "";
                }


                if (SearchValuesPresent(fromField, toField))
                {
                    criteriaList.Add(NewCriteria(edf, fromField, toField, EFieldCompareMethod.Full, cbxFindDateSortBy.Checked));
                }
            }

            if (sof == SearchOnField.All || sof == SearchOnField.RoutingNum)
            {
                edf = EItemDetailField.RoutingNum;
                fromField = txtFindRoutingNumLow.Text.Trim();
                toField = txtFindRoutingNumHigh.Text.Trim();
                if (SearchValuesPresent(fromField, toField))
                {
                    // The compare method given here only applies when one bound is filled; with
                    // both bounds NewCriteria uses Between instead.
                    criteriaList.Add(NewCriteria(edf, fromField, toField, EFieldCompareMethod.Left, cbxFindRoutingNumSortBy.Checked));
                }
            }

            if (sof == SearchOnField.All || sof == SearchOnField.SequenceNum)
            {
                edf = EItemDetailField.SequenceNum;
                fromField = txtFindSeqNumLow.Text.Trim();
                toField = txtFindSeqNumHigh.Text.Trim();
                if (SearchValuesPresent(fromField, toField))
                {
                    criteriaList.Add(NewCriteria(edf, fromField, toField, EFieldCompareMethod.Right, cbxFindSeqNumSortBy.Checked));
                }
            }

            if (sof == SearchOnField.All || sof == SearchOnField.PayorBankEndorseDate)
            {
                // Unlike the Date and FRBDIN-date pairs, these values are passed as typed, with no
                // date parsing or reformatting.
                edf = EItemDetailField.PayorBusinessDate;
                fromField = txtFindPayorEndorseDateLow.Text.Trim();
                toField = txtFindPayorEndorseDateHigh.Text.Trim();
                if (SearchValuesPresent(fromField, toField))
                {
                    criteriaList.Add(NewCriteria(edf, fromField, toField, EFieldCompareMethod.Full, cbxFindPayorEndorseDateSortBy.Checked));
                }
            }


            if (sof == SearchOnField.All || sof == SearchOnField.PayorBankSequenceNum)
            {
                edf = EItemDetailField.PayorSequenceNum;
                fromField = txtFindPayorSeqNumLow.Text.Trim();
                toField = txtFindPayorSeqNumHigh.Text.Trim();
                if (SearchValuesPresent(fromField, toField))
                {
                    criteriaList.Add(NewCriteria(edf, fromField, toField, EFieldCompareMethod.Right, cbxFindPayorSeqNumSortBy.Checked));
                }
            }

            if (sof == SearchOnField.All || sof == SearchOnField.AccountNum)
            {
                edf = EItemDetailField.AccountNum;
                fromField = txtFindAccountNumLow.Text.Trim();
                toField = txtFindAccountNumHigh.Text.Trim();
                if (SearchValuesPresent(fromField, toField))
                {
                    criteriaList.Add(NewCriteria(edf, fromField, toField, EFieldCompareMethod.Full, cbxFindAccountNumSortBy.Checked));
                }
            }

            if (sof == SearchOnField.All || sof == SearchOnField.CheckNum)
            {
                edf = EItemDetailField.CheckNum;
                fromField = txtFindCheckNumLow.Text.Trim();
                toField = txtFindCheckNumHigh.Text.Trim();
                if (SearchValuesPresent(fromField, toField))
                {
                    criteriaList.Add(NewCriteria(edf, fromField, toField, EFieldCompareMethod.Right, cbxFindCheckNumSortBy.Checked));
                }
            }

            if (sof == SearchOnField.All || sof == SearchOnField.Amount)
            {
                // Amounts are passed as raw trimmed text; no number parsing happens on this page.
                edf = EItemDetailField.ItemAmount;
                fromField = txtFindAmountLow.Text.Trim();
                toField = txtFindAmountHigh.Text.Trim();
                if (SearchValuesPresent(fromField, toField))
                {
                    criteriaList.Add(NewCriteria(edf, fromField, toField, EFieldCompareMethod.Full, cbxFindAmountSortBy.Checked));
                }
            }

            if (sof == SearchOnField.All || sof == SearchOnField.FRBDIN)
            {
                // The FRBDIN boxes filter on the FRBSequenceNum field.
                edf = EItemDetailField.FRBSequenceNum;
                fromField = txtFindFRBDINLow.Text.Trim();
                toField = txtFindFRBDINHigh.Text.Trim();
                if (SearchValuesPresent(fromField, toField))
                {
                    criteriaList.Add(NewCriteria(edf, fromField, toField, EFieldCompareMethod.Right, cbxFRBDINSortBy.Checked));
                }
            }

            if (sof == SearchOnField.All || sof == SearchOnField.FRBDINDate)
            {
                edf = EItemDetailField.FRBBusinessDate;
                // Parsed the same way as the business date above, so unparsable text drops that
                // bound.
                try
                {
                    fromField = DateTime.Parse(txtFindFRBDINDateLow.Text.Trim()).ToShortDateString();
                }
                catch
                {
                    fromField = "";
                }
                try
                {
                    toField = DateTime.Parse(txtFindFRBDINDateHigh.Text.Trim()).ToShortDateString();
                }
                catch
                {
                    toField = "";
                }

                if (SearchValuesPresent(fromField, toField))
                {
                    criteriaList.Add(NewCriteria(edf, fromField, toField, EFieldCompareMethod.Full, cbxFRBDINDateSortBy.Checked));
                }
            }
        }
        catch (Exception e1)
        {
            // Any failure here, such as int.Parse or a null SelectedItem, is rethrown as a plain
            // Exception that carries the sof name and the original message text. The original
            // exception is not attached as the inner exception, and the button handlers don't
            // catch it.
            throw new Exception(string.Format("Error collecting the criteria for {0}.  {1}", sof.ToString(), e1.Message));
        }

        return criteriaList;
    }


    //--------------------------------------------------
    // method to see if there are values in the low and high fields
    //--------------------------------------------------
    private bool SearchValuesPresent(string s1, string s2)
    {
        // True when either bound is non-empty. Callers pass trimmed or reformatted values, so
        // blank or unparsable input has already become empty.
        return ((s1.Length + s2.Length) > 0);
    }

    //--------------------------------------------------
    // method to create a criteria object
    //--------------------------------------------------
    private ItemDetailCriteria NewCriteria(EItemDetailField searchField, string lowValue, string highValue, EFieldCompareMethod compareMethod, bool SortBy)
    {
        // With both bounds the criterion is Between low and high, and compareMethod is ignored.
        // With one bound, joining the two strings yields the filled one (low "123", high "" gives
        // "123"), used with compareMethod. With neither, null is returned. SortBy only sets
        // ascending order; otherwise FieldOrder keeps the constructor's default.
        string s;
        ItemDetailCriteria idc = null;

        if ((lowValue.Length > 0) && (highValue.Length > 0))
        {
            idc = new ItemDetailCriteria(searchField, lowValue, highValue, EFieldCompareMethod.Between);
        }
        else
        {
            s = string.Format("{0}{1}", lowValue, highValue);
            if (s.Length > 0)
            {
                idc = new ItemDetailCriteria(searchField, s, compareMethod);
            }
        }

        if (idc != null)
        {
            if (SortBy)
            {
                idc.FieldOrder = EFieldOrder.Ascending;
            }
        }

        return idc;
    }

    //--------------------------------------------------
    // call sub to populate browse
    //--------------------------------------------------
    private void ShowMatches(List<ItemDetailCriteria> criteriaList)
    {
        // MatchesFound returns a list or throws, never null, so this check matters only for other
        // callers. An empty list is passed on.
        if (criteriaList == null)
        {
            return;
        }

        pnlSearch.Visible = false;
        pnlMatches.Visible = true;

        // The status is read here only to describe the search in the summary; the criteria already
        // carry it.
        BrowseEventArgs.BrowseStatus browseStatus = WebHelper.GetBrowseStatus(rblStatus);
        // The same row limit goes to the browse control and to the summary, so the summary shows
        // the limit actually applied.
        int limitSearch = int.Parse(ddlLimitSearch.SelectedValue);
        ucBrowseItems1.DisplayItems(criteriaList, limitSearch);
        criteriaSummary.ShowSummary(criteriaList, limitSearch, browseStatus);
    }


    //--------------------------------------------------
    // clear search fields
    //--------------------------------------------------
    private void SearchClearFields()
    {
        // Depends on [All Files] having been appended last in LoadDDLFindFile.
        ddlFindFile.SelectedIndex = ddlFindFile.Items.Count - 1;
        rblStatus.SelectedIndex = WebHelper.GetALLIndex();

        txtFindDateLow.Text = string.Empty;
        txtFindDateHigh.Text = string.Empty;
        txtFindRoutingNumHigh.Text = string.Empty;
        txtFindRoutingNumLow.Text = string.Empty;
        txtFindSeqNumLow.Text = string.Empty;
        txtFindSeqNumHigh.Text = string.Empty;
        txtFindPayorEndorseDateLow.Text = string.Empty;
        txtFindPayorEndorseDateHigh.Text = string.Empty;
        txtFindPayorSeqNumLow.Text = string.Empty;
        txtFindPayorSeqNumHigh.Text = string.Empty;
        txtFindAccountNumLow.Text = string.Empty;
        txtFindAccountNumHigh.Text = string.Empty;
        txtFindCheckNumLow.Text = string.Empty;
        txtFindCheckNumHigh.Text = string.Empty;
        txtFindAmountLow.Text = string.Empty;
        txtFindAmountHigh.Text = string.Empty;
        txtFindFRBDINLow.Text = string.Empty;
        txtFindFRBDINHigh.Text = string.Empty;
        txtFindFRBDINDateLow.Text = string.Empty;
        txtFindFRBDINDateHigh.Text = string.Empty;
    }




    //--------------------------------------------------
    // event handler thrown by the ucBrowseItems
    //--------------------------------------------------
    protected void BrowseActionHandler(object sender, BrowseEventArgs BEA)
    {
        // Only ShowItem is handled; any other action from the browse control is ignored on this
        // page.
        switch (BEA.Action)
        {
            case BrowseEventArgs.BrowseAction.ShowItem:
                ShowData(BEA.SelectedID, BEA.ReturnItemID);
                break;
        }
    }


    //--------------------------------------------------
    // show item detail for item selected on browse screen
    //--------------------------------------------------
    private bool ShowData(int ID, int ReturnItemID)
    {
        // The list is hidden before the detail control is found. If no ucItemDetail is found, an
        // empty detail panel is shown.
        pnlMatches.Visible = false;
        pnlSelectedItem.Visible = true;

        //--------------------------------------------------
        // find the childcontrol in order to point
        // it to selectedID
        //--------------------------------------------------
        ucItemDetail ucid = null;
        // Only direct children of pnlSelectedItem are searched; a ucItemDetail nested deeper would
        // not be found.
        foreach (System.Web.UI.Control ctrl in pnlSelectedItem.Controls)
        {
            if (ctrl is ucItemDetail)
            {
                ucid = (ucItemDetail)ctrl;
                break;
            }
        }
        //--------------------------------------------------
        // ask the user control to populate itself
        //--------------------------------------------------
        if (ucid != null)
        {
            ucid.DisplayItem(ID, ReturnItemID);
        }

        // Always returns true, and BrowseActionHandler ignores the result.
        return true;
    }

}
