/*
 * Runs an item research page with three panels, a search form, a matches list and a selected-item
 * detail, and shows one at a time. Each search button checks the low/high boxes for its field
 * group, or for every group, then turns the filled boxes into ItemDetailCriteria and passes that
 * list to the browse control and the criteria summary. When the browse control raises ShowItem,
 * the detail panel opens; Back and Accept return to the list and refresh it. The validators share
 * the ErrorMessage field, so each caller posts a message before the next validator overwrites it.
 * The file and status lists are built only on the first request; postbacks rely on the controls
 * keeping their items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data;
using System.Data.Odbc;

using GaltaVia;
using MelsaRia.X9SQL.Query;

public partial class AMP_X9FindDocument : AuthorizedPageBase
{
    #region "Properties/Data"

    /// <summary>
    /// Selects which criteria group a search uses. All combines every group that has input, plus
    /// the status filter; each other value limits both validation counting and criteria building to
    /// its own pair of boxes.
    /// </summary>
    private enum SearchOnField
    {
        All,
        RoutingA,
        RoutingB,
        Date,
        Account,
        DepositAccount,
        Check,
        Amount,
        ItemNumber,
        FRBDIN,
        FRBDINDate,
        AccountNum,
        CheckNum
    }

    /// <summary>
    /// Scratch field that the validators write and AllSearchFieldsValid reads. Each validator
    /// clears it on entry, so it holds only the last call's message and must be posted before the
    /// next validator runs.
    /// </summary>
    private string ErrorMessage = "";

    /// <summary>
    /// Cached master page reference, set in Page_Load; PostMessage fetches it again if it is still
    /// null, but other methods use it without a check.
    /// </summary>
    private X9MasterPage myMP;

    /// <summary>
    /// Kept in ViewState so it survives postbacks; reads as an empty string until something assigns
    /// it.
    /// </summary>
    private string WorkingDirectoryName
    {
        get
        {
            if (ViewState["WorkingDirectoryName"] == null)
                return "";
            return (string)ViewState["WorkingDirectoryName"];
        }
        set { ViewState["WorkingDirectoryName"] = value; }
    }

    private string WorkingFileName
    {
        get
        {
            if (ViewState["WorkingFileName"] == null)
                return "";
            return (string)ViewState["WorkingFileName"];
        }
        set { ViewState["WorkingFileName"] = value; }
    }


    private string ExportFileName
    {
        get
        {
            if (ViewState["ExportFileName"] == null)
                return "";
            return (string)ViewState["ExportFileName"];
        }
        set { ViewState["ExportFileName"] = value; }
    }

    /// <summary>
    /// ViewState-backed flag that reads as false until set; the getter casts directly, so only a
    /// bool may be stored under this key.
    /// </summary>
    private bool ExportIsSetup
    {
        get
        {
            if (ViewState["ExportIsSetup"] == null)
                return false;
            return (bool)ViewState["ExportIsSetup"];
        }
        set { ViewState["ExportIsSetup"] = value; }
    }

    #endregion

    /// <summary>
    /// Runs on every request, first load and postback alike.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Cached before SetupPage so that LoadDDLFindFile can post load errors through it.
        myMP = Master;

        if (myMP != null)
        {
            myMP.PageTitle = "Item Research";
            myMP.PageName = "X9FindDocument";
        }

        // The panels and lists are set only on the first request, so postbacks keep whatever panel
        // and selections the user left.
        if (!Page.IsPostBack)
            SetupPage();

        // Handlers attached in code last only for the current request, so they are wired on every
        // load, postbacks included, before control events are raised.
        ucBrowseItems1.NotifyParentHandler += new ucBrowseItems.BrowseEventHandler(BrowseActionHandler);
        ItemDetail1.ControlErrorHandler += ItemDetail1_ControlErrorHandler;
    }

    /// <summary>
    /// Passes errors raised by the item detail control to the master page's message area.
    /// </summary>
    private void ItemDetail1_ControlErrorHandler(object sender, ControlErrorEventArgs CEEA)
    {
        PostMessage(CEEA.Message);
    }

    /// <summary>
    /// Fetches the master again if Page_Load has not cached it, and drops the message silently if
    /// there is still no master.
    /// </summary>
    protected void PostMessage(string Msg)
    {
        if (myMP == null) myMP = Master;
        if (myMP != null)
            myMP.PostMessage(Msg);
    }

    #region "Button Events"

    /// <summary>
    /// Every search button uses the same two steps: validation posts its own messages and stops the
    /// search on failure, otherwise the criteria for the button's group go straight to ShowMatches.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        if (!AllSearchFieldsValid(SearchOnField.All))
            return;

        ShowMatches(MatchesFound(SearchOnField.All));
    }

    protected void btnFindRouting1_Click(object sender, EventArgs e)
    {
        if (!AllSearchFieldsValid(SearchOnField.RoutingA))
            return;

        ShowMatches(MatchesFound(SearchOnField.RoutingA));
    }

    protected void btnFindRouting2_Click(object sender, EventArgs e)
    {
        if (!AllSearchFieldsValid(SearchOnField.RoutingB))
            return;

        ShowMatches(MatchesFound(SearchOnField.RoutingB));
    }

    protected void btnFindDate_Click(object sender, EventArgs e)
    {
        if (!AllSearchFieldsValid(SearchOnField.Date))
            return;

        ShowMatches(MatchesFound(SearchOnField.Date));
    }

    protected void btnFindAccount_Click(object sender, EventArgs e)
    {
        if (!AllSearchFieldsValid(SearchOnField.Account))
            return;

        ShowMatches(MatchesFound(SearchOnField.Account));
    }

    protected void btnFindAccountNum_Click(object sender, EventArgs e)
    {
        if (!AllSearchFieldsValid(SearchOnField.AccountNum))
            return;

        ShowMatches(MatchesFound(SearchOnField.AccountNum));
    }

    protected void btnFindCheckNum_Click(object sender, EventArgs e)
    {
        if (!AllSearchFieldsValid(SearchOnField.CheckNum))
            return;

        ShowMatches(MatchesFound(SearchOnField.CheckNum));
    }

    protected void btnFindDepositAccount_Click(object sender, EventArgs e)
    {
        if (!AllSearchFieldsValid(SearchOnField.DepositAccount))
            return;

        ShowMatches(MatchesFound(SearchOnField.DepositAccount));
    }

    protected void btnFindCheck_Click(object sender, EventArgs e)
    {
        if (!AllSearchFieldsValid(SearchOnField.Check))
            return;

        ShowMatches(MatchesFound(SearchOnField.Check));
    }

    protected void btnFindAmount_Click(object sender, EventArgs e)
    {
        if (!AllSearchFieldsValid(SearchOnField.Amount))
            return;

        ShowMatches(MatchesFound(SearchOnField.Amount));
    }

    protected void btnFindItemNumber_Click(object sender, EventArgs e)
    {
        if (!AllSearchFieldsValid(SearchOnField.ItemNumber))
            return;

        ShowMatches(MatchesFound(SearchOnField.ItemNumber));
    }

    protected void btnFindFRBDIN_Click(object sender, EventArgs e)
    {
        if (!AllSearchFieldsValid(SearchOnField.FRBDIN))
            return;

        ShowMatches(MatchesFound(SearchOnField.FRBDIN));
    }

    protected void btnFindFRBDINDate_Click(object sender, EventArgs e)
    {
        if (!AllSearchFieldsValid(SearchOnField.FRBDINDate))
            return;

        ShowMatches(MatchesFound(SearchOnField.FRBDINDate));
    }

    /// <summary>
    /// Resets the search boxes but leaves the visible panel as it is.
    /// </summary>
    protected void btnClearSearch_Click(object sender, EventArgs e)
    {
        SearchClearFields();
    }

    /// <summary>
    /// Returns to the search panel without clearing it, so the previous criteria stay in the boxes
    /// for editing.
    /// </summary>
    protected void btnSearchMatchesBack_Click(object sender, EventArgs e)
    {
        pnlMatches.Visible = false;
        pnlSearch.Visible = true;
    }
    #endregion

    #region "Control Setup/Access"

    /// <summary>
    /// Starts on the search panel with the results and detail panels hidden, then fills the file
    /// and status lists.
    /// </summary>
    private void SetupPage()
    {
        pnlSearch.Visible = true;
        pnlMatches.Visible = false;
        pnlSelectedItem.Visible = false;

        LoadDDLFindFile();
        LoadDDLStatus();
    }

    /// <summary>
    /// Binds the file list with FileID as the value and FileName as the text, then appends an "[All
    /// Files]" entry with value -1 and selects it.
    /// </summary>
    private void LoadDDLFindFile()
    {
        X9Query wq = GaltaVia.Globals.NewX9Query();
        // Uses a default QueryOptions, and both flags passed to GetFiles are false.
        QueryOptions wo = new QueryOptions();
        List<FileDetail> Items = new List<FileDetail>();
        try
        {
            Items = wq.GetFiles(wo, false, false);

            ddlFindFile.DataSource = Items;
            ddlFindFile.DataValueField = "FileID";
            ddlFindFile.DataTextField = "FileName";
            ddlFindFile.DataBind();
        }
        catch (Exception ex)
        {
            // A load failure is shown as a message instead of ending the request; the list is then
            // left without bound files.
            myMP.PostMessage(ex.Message); 
        }
        // Added after the try block, so the "[All Files]" option exists even when loading the
        // files failed; MatchesFound reads -1 as no file filter, and SearchClearFields relies on
        // this entry being last.
        ddlFindFile.Items.Add (new ListItem ("[All Files]", "-1"));
        ddlFindFile.SelectedValue = "-1";
    }

    private void LoadDDLStatus()
    {
        WebHelper.SetupBrowseStatusRBL(rblStatus);
    }
    #endregion

    #region "Search Setup/Criteria Construction"

    /// <summary>
    /// Makes two passes. First it counts the non-blank boxes in the chosen group and rejects the
    /// search if that count is zero. Then it format-checks every routing, date, amount, FRBDIN and
    /// FRBDIN date box, whatever group was chosen, and posts one message per bad box. Deposit
    /// account, account number, check number and item number boxes are only counted, never
    /// format-checked.
    /// </summary>
    private bool AllSearchFieldsValid(SearchOnField sof)
    {
        int NumFieldsPopulated = 0;

        switch (sof)
        {
            // For an all-field search, any one filled box or a status other than ALL is enough to
            // pass the first pass.
            case SearchOnField.All:
                if (txtFindRouting1Low.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindRouting1High.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindRouting2Low.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindRouting2High.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindDateLow.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindDateHigh.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindDepositAccountLow.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindDepositAccountHigh.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindAccountNumLow.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindAccountNumHigh.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindCheckNumLow.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindCheckNumHigh.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindAmountLow.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindAmountHigh.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindItemNumberLow.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindItemNumberHigh.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindFRBDINLow.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindFRBDINHigh.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindFRBDINDateLow.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindFRBDINDateHigh.Text.Trim().Length > 0) NumFieldsPopulated++;
                // A status choice counts as a criterion only in the All case, so a single-field
                // button with empty boxes is rejected even when a status is selected.
                if (rblStatus.SelectedItem.Text.ToUpper() != "ALL") NumFieldsPopulated++;
                break;
            case SearchOnField.RoutingA:
                if (txtFindRouting1Low.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindRouting1High.Text.Trim().Length > 0) NumFieldsPopulated++;
                break;
            case SearchOnField.RoutingB:
                if (txtFindRouting2Low.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindRouting2High.Text.Trim().Length > 0) NumFieldsPopulated++;
                break;
            case SearchOnField.Date:
                if (txtFindDateLow.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindDateHigh.Text.Trim().Length > 0) NumFieldsPopulated++;
                break;
            case SearchOnField.DepositAccount:
                if (txtFindDepositAccountLow.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindDepositAccountHigh.Text.Trim().Length > 0) NumFieldsPopulated++;
                break;
            case SearchOnField.AccountNum:
                if (txtFindAccountNumLow.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindAccountNumHigh.Text.Trim().Length > 0) NumFieldsPopulated++;
                break;
            case SearchOnField.CheckNum:
                if (txtFindCheckNumLow.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindCheckNumHigh.Text.Trim().Length > 0) NumFieldsPopulated++;
                break;
            case SearchOnField.Amount:
                if (txtFindAmountLow.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindAmountHigh.Text.Trim().Length > 0) NumFieldsPopulated++;
                break;
            case SearchOnField.ItemNumber:
                if (txtFindItemNumberLow.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindItemNumberHigh.Text.Trim().Length > 0) NumFieldsPopulated++;
                break;
            case SearchOnField.FRBDIN:
                if (txtFindFRBDINLow.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindFRBDINHigh.Text.Trim().Length > 0) NumFieldsPopulated++;
                break;
            case SearchOnField.FRBDINDate:
                if (txtFindFRBDINDateLow.Text.Trim().Length > 0) NumFieldsPopulated++;
                if (txtFindFRBDINDateHigh.Text.Trim().Length > 0) NumFieldsPopulated++;
                break;
        }

        // For example, pressing the amount button with both amount boxes blank gives a count of 0,
        // which posts the message and blocks the search.
        if (NumFieldsPopulated == 0)
        {
            myMP.PostMessage("At least one search field is required");
            return false;
        }

        // Set when any field fails. The method returns its negation, so true means every field
        // passed.
        bool anyInvalid = false;

        // Blank boxes pass because every check here passes Required as false, so only non-blank
        // entries can fail; all checks run, so several messages can be posted at once.
        if (!RoutingNumberAppearsValid(txtFindRouting1Low.Text.Trim(), false))
        {
            myMP.PostMessage(ErrorMessage);
            anyInvalid = true;
        }
        if (!RoutingNumberAppearsValid(txtFindRouting1High.Text.Trim(), false))
        {
            myMP.PostMessage(ErrorMessage);
            anyInvalid = true;
        }
        if (!RoutingNumberAppearsValid(txtFindRouting2Low.Text.Trim(), false))
        {
            myMP.PostMessage(ErrorMessage);
            anyInvalid = true;
        }
        if (!RoutingNumberAppearsValid(txtFindRouting2High.Text.Trim(), false))
        {
            myMP.PostMessage(ErrorMessage);
            anyInvalid = true;
        }
        if (!DateAppearsValid(txtFindDateLow.Text.Trim(), false))
        {
            myMP.PostMessage(ErrorMessage);
            anyInvalid = true;
        }
        if (!DateAppearsValid(txtFindDateHigh.Text.Trim(), false))
        {
            myMP.PostMessage(ErrorMessage);
            anyInvalid = true;
        }
        if (!AmountAppearsValid(txtFindAmountLow.Text.Trim(), false))
        {
            myMP.PostMessage(ErrorMessage);
            anyInvalid = true;
        }
        if (!AmountAppearsValid(txtFindAmountHigh.Text.Trim(), false))
        {
            myMP.PostMessage(ErrorMessage);
            anyInvalid = true;
        }
        if (!SequenceNumberAppearsValid(txtFindFRBDINLow.Text.Trim(), false))
        {
            myMP.PostMessage(ErrorMessage);
            anyInvalid = true;
        }
        if (!SequenceNumberAppearsValid(txtFindFRBDINHigh.Text.Trim(), false))
        {
            myMP.PostMessage(ErrorMessage);
            anyInvalid = true;
        }
        if (!DateAppearsValid(txtFindFRBDINDateLow.Text.Trim(), false))
        {
            myMP.PostMessage(ErrorMessage);
            anyInvalid = true;
        }
        if (!DateAppearsValid(txtFindFRBDINDateHigh.Text.Trim(), false))
        {
            myMP.PostMessage(ErrorMessage);
            anyInvalid = true;
        }

        return !anyInvalid;
    }

    /// <summary>
    /// Does no format check at all; the only failure is a blank value when Required is true.
    /// </summary>
    private bool AccountAppearsValid(string Account, bool Required)
    {
        ErrorMessage = "";
        if (Required)
        {
            if (Account.Length == 0)
            {
                ErrorMessage = "Account # required - cannot be blank";
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Checks only that the text parses as a decimal, for example "125.50" passes and "abc" fails
    /// with "[abc] is not a valid decimal number".
    /// </summary>
    private bool AmountAppearsValid(string Amount, bool Required)
    {
        ErrorMessage = "";
        if (Required)
        {
            if (Amount.Length == 0)
            {
                ErrorMessage = "Amount field cannot be blank";
                return false;
            }
        }

        try
        {
            // The parsed value is thrown away; this call serves only to trigger the exception for
            // non-numeric text.
            decimal.Parse(Amount);
        }
        catch
        {
            // decimal.Parse throws on an empty string, so a blank that is not required is accepted
            // here in the catch block instead of before parsing.
            if (!Required && Amount.Length == 0) return true;
            ErrorMessage = string.Format("[{0}] is not a valid decimal number", Amount);
            return false;
        }


        return true;
    }

    /// <summary>
    /// Handles blanks before parsing, unlike the numeric validators, and uses TryParse under the
    /// current culture, so "2/30" fails while a real calendar date passes.
    /// </summary>
    private bool DateAppearsValid(string DateString, bool Required)
    {
        ErrorMessage = "";

        if (DateString.Length == 0)
        {
            if (!Required) return true;
            ErrorMessage = "Date field cannot be blank";
            return false;
        }

        DateTime dt;
        if (!DateTime.TryParse(DateString, out dt))
        {
            ErrorMessage = string.Format("[{0}] is not a valid date", DateString);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Accepts any text that parses as a decimal, so "000123" passes and "12A" posts the "must be
    /// numeric" message; it does not check length or sign.
    /// </summary>
    private bool SequenceNumberAppearsValid(string SequenceNumber, bool Required)
    {
        ErrorMessage = "";
        if (Required)
        {
            if (SequenceNumber.Length == 0)
            {
                ErrorMessage = "SequenceNumber # required - cannot be blank";
                return false;
            }
        }

        try
        {
            decimal.Parse(SequenceNumber);
        }
        catch
        {
            if (!Required && SequenceNumber.Length == 0) return true;
            ErrorMessage = string.Format("[{0}] is not a valid sequence number - it must be numeric", SequenceNumber);
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// Only checks that the value is numeric; decimal.Parse also accepts signs, decimal points and
    /// surrounding spaces, so the length and check-digit rules of routing numbers are not applied.
    /// </summary>
    private bool RoutingNumberAppearsValid(string RoutingNumber, bool Required)
    {
        ErrorMessage = "";
        if (Required)
        {
            if (RoutingNumber.Length == 0)
            {
                ErrorMessage = "RoutingNumber # required - cannot be blank";
                return false;
            }
        }

        try
        {
            decimal.Parse(RoutingNumber);
        }
        catch
        {
            // Same blank handling as AmountAppearsValid: an empty optional value reaches the catch
            // block and is accepted.
            if (!Required && RoutingNumber.Length == 0) return true;
            ErrorMessage = string.Format("[{0}] is not a valid Routing number - it must be numeric", RoutingNumber);
            return false;
        }


        return true;
    }

    /// <summary>
    /// Builds the criteria list in a fixed order: status filter, file filter, then one entry per
    /// group that is allowed by sof and has a low or high value. Boxes are re-read here, so this
    /// depends on AllSearchFieldsValid having run first.
    /// </summary>
    private List<ItemDetailCriteria> MatchesFound(SearchOnField sof)
    {
        List<ItemDetailCriteria> Criteria = new List<ItemDetailCriteria>();

        // The status filter is applied before any field criteria, so it also applies to
        // single-field searches.
        WebHelper.AlterCriteriaForRBL(rblStatus, Criteria);

        // "[All Files]" carries -1, which fails the > 0 test, so no file criterion is added; a
        // real file adds an exact FileID match.
        int FileID = int.Parse(ddlFindFile.SelectedItem.Value.ToString());
        if (FileID > 0)
            Criteria.Add(NewCriteria(EItemDetailField.FileID, FileID.ToString(),
                                        "", EFieldCompareMethod.Full, false));

        string Low = "";
        string High = "";
        EItemDetailField id;

        if (sof == SearchOnField.All || sof == SearchOnField.RoutingA)
        {
            // The dropdown's value must be the name of an EItemDetailField member, matched
            // ignoring case; any other value makes Enum.Parse throw ArgumentException.
            id = (EItemDetailField)Enum.Parse(typeof(EItemDetailField), ddlFindRouting1.SelectedValue, true);
            Low = txtFindRouting1Low.Text.Trim();
            High = txtFindRouting1High.Text.Trim();

            if (SearchValuesPresent(Low, High))
                Criteria.Add(NewCriteria(id, Low, High, EFieldCompareMethod.Full, cbxFindRouting1SortBy.Checked));
        }

        if (sof == SearchOnField.All || sof == SearchOnField.RoutingB)
        {
            id = (EItemDetailField)Enum.Parse(typeof(EItemDetailField), ddlFindRouting2.SelectedValue, true);
            Low = txtFindRouting2Low.Text.Trim();
            High = txtFindRouting2High.Text.Trim();

            if (SearchValuesPresent(Low, High))
                Criteria.Add(NewCriteria(id, Low, High, EFieldCompareMethod.Full, cbxFindRouting2SortBy.Checked));
        }

        // Dates are rewritten in the current culture's short date form before use; text that
        // cannot be parsed becomes blank, so that bound is dropped instead of raising an error.
        if (sof == SearchOnField.All || sof == SearchOnField.Date)
        {
            id = (EItemDetailField)Enum.Parse(typeof(EItemDetailField), ddlFindDate.SelectedValue, true);
            try
            {
                DateTime Dt = DateTime.Parse(txtFindDateLow.Text.Trim());
                Low = Dt.ToShortDateString();
            }
            catch
            {
                Low = "";
            }
            try
            {
                DateTime Dt = DateTime.Parse(txtFindDateHigh.Text.Trim());
                High = Dt.ToShortDateString();
            }
            catch
            {
                High = "";
            }

            if (SearchValuesPresent(Low, High))
                Criteria.Add(NewCriteria(id, Low, High, EFieldCompareMethod.Full, cbxFindDateSortBy.Checked));
        }

        // Account number, check number, deposit account and both FRBDIN groups search fixed
        // fields; the other groups pick their field from a dropdown.
        if (sof == SearchOnField.All || sof == SearchOnField.AccountNum)
        {
            id = EItemDetailField.AccountNum;
            Low = txtFindAccountNumLow.Text.Trim();
            High = txtFindAccountNumHigh.Text.Trim();

            if (SearchValuesPresent(Low, High))
                Criteria.Add(NewCriteria(id, Low, High, EFieldCompareMethod.Full, cbxFindAccountNumSortBy.Checked));
        }

        if (sof == SearchOnField.All || sof == SearchOnField.CheckNum)
        {
            id = EItemDetailField.CheckNum;
            Low = txtFindCheckNumLow.Text.Trim();
            High = txtFindCheckNumHigh.Text.Trim();

            // Check numbers use Left comparison for a single value; when both bounds are present
            // NewCriteria switches to Between no matter which method is passed.
            if (SearchValuesPresent(Low, High))
                Criteria.Add(NewCriteria(id, Low, High, EFieldCompareMethod.Left, cbxFindCheckNumSortBy.Checked));
        }
        
        if (sof == SearchOnField.All || sof == SearchOnField.DepositAccount)
        {
            id = EItemDetailField.BOFDDepositAccount;
            Low = txtFindDepositAccountLow.Text.Trim();
            High = txtFindDepositAccountHigh.Text.Trim();

            if (SearchValuesPresent(Low, High))
                Criteria.Add(NewCriteria(id, Low, High, EFieldCompareMethod.Full, cbxFindDepositAccountSortBy.Checked));
        }

        if (sof == SearchOnField.All || sof == SearchOnField.Amount)
        {
            id = (EItemDetailField)Enum.Parse(typeof(EItemDetailField), ddlFindAmount.SelectedValue, true);
            Low = txtFindAmountLow.Text.Trim();
            High = txtFindAmountHigh.Text.Trim();

            if (SearchValuesPresent(Low, High))
                Criteria.Add(NewCriteria(id, Low, High, EFieldCompareMethod.Full, cbxFindAmountSortBy.Checked));
        }

        if (sof == SearchOnField.All || sof == SearchOnField.ItemNumber)
        {
            id = (EItemDetailField)Enum.Parse(typeof(EItemDetailField), ddlFindItemNumber.SelectedValue, true);
            Low = txtFindItemNumberLow.Text.Trim();
            High = txtFindItemNumberHigh.Text.Trim();

            if (SearchValuesPresent(Low, High))
                Criteria.Add(NewCriteria(id, Low, High, EFieldCompareMethod.Left, cbxFindItemNumberSortBy.Checked));
        }

        if (sof == SearchOnField.All || sof == SearchOnField.FRBDIN)
        {
            // The FRBDIN boxes always search FRBSequenceNum, and the FRBDIN date boxes always
            // search FRBBusinessDate.
            id = EItemDetailField.FRBSequenceNum;
            
            Low = txtFindFRBDINLow.Text.Trim();
            High = txtFindFRBDINHigh.Text.Trim();

            if (SearchValuesPresent(Low, High))
                Criteria.Add(NewCriteria(id, Low, High, EFieldCompareMethod.Left, cbxFRBDINSortBy.Checked));
        }

        if (sof == SearchOnField.All || sof == SearchOnField.FRBDINDate)
        {
            id = EItemDetailField.FRBBusinessDate;
            try
            {
                DateTime Dt = DateTime.Parse(txtFindFRBDINDateLow.Text.Trim());
                Low = Dt.ToShortDateString();
            }
            catch
            {
                Low = "";
            }
            try
            {
                High = DateTime.Parse(txtFindFRBDINDateHigh.Text.Trim()).ToShortDateString();
            }
            catch
            {
                High = "";
            }

            if (SearchValuesPresent(Low, High))
                Criteria.Add(NewCriteria(id, Low, High, EFieldCompareMethod.Full, cbxFRBDINDateSortBy.Checked));
        }
        // Never null, so the null guard in ShowMatches does not stop a search; when nothing is
        // added beyond the status filter the list can be empty.
        return Criteria;
    }

    /// <summary>
    /// True when at least one bound is non-blank, so NewCriteria is only reached when it will build
    /// a criterion.
    /// </summary>
    private bool SearchValuesPresent(string s1, string s2)
    {
        return (s1.Length + s2.Length) > 0;
    }

    /// <summary>
    /// Turns a low/high pair into one criterion. With both bounds it builds a Between range; with
    /// one bound it builds a single-value match using compareMethod; with neither it returns null.
    /// </summary>
    private ItemDetailCriteria NewCriteria(EItemDetailField searchField, string lowValue, 
                                    string highValue, EFieldCompareMethod compareMethod, 
                                    bool SortBy)
    {
        string strValue = "";
        ItemDetailCriteria idc = null;

        // For example, low "100" and high "200" give Between 100 and 200, and the caller's
        // compareMethod is ignored.
        if (lowValue.Length > 0 && highValue.Length > 0)
            idc = new ItemDetailCriteria(searchField, lowValue, highValue, EFieldCompareMethod.Between, EFieldOrder.NoOrder);
        else
        {
            // Only one side is non-blank here, so joining them gives that side alone: low "" and
            // high "5000" searches for "5000" with compareMethod.
            strValue = lowValue + highValue;
            if (strValue.Length > 0)
                idc = new ItemDetailCriteria(searchField, strValue, compareMethod, EFieldOrder.NoOrder);
        }

        if (idc != null)
        {
            // Criteria are created with no ordering; a checked sort box changes that to ascending
            // on that field.
            if (SortBy) 
                idc.FieldOrder = EFieldOrder.Ascending;
        }
        return idc;
    }

    #endregion

    #region "Results/Matches Browsing"

    /// <summary>
    /// Hides the search panel and shows the matches panel, then passes the same criteria list and
    /// record limit to the browse control and the criteria summary.
    /// </summary>
    private void ShowMatches(List<ItemDetailCriteria> criteriaList)
    {
        if (criteriaList == null) return;
        pnlSearch.Visible = false;
        pnlMatches.Visible = true;

        BrowseEventArgs.BrowseStatus bs = WebHelper.GetBrowseStatus(rblStatus);
        // The limit dropdown's value must be an integer; int.Parse throws on anything else.
        int numRecordsToShow = int.Parse(ddlLimitSearch.SelectedValue);

        ucBrowseItems1.DisplayItems(criteriaList, numRecordsToShow);
        criteriaSummary.ShowSummary(criteriaList, numRecordsToShow, bs);
    }


    /// <summary>
    /// Sets the file list to its last entry, which is "[All Files]" because LoadDDLFindFile appends
    /// it after the bound files, and sets status to the ALL option. Field dropdowns and sort
    /// checkboxes keep their current state.
    /// </summary>
    private void SearchClearFields()
    {
        ddlFindFile.SelectedIndex = ddlFindFile.Items.Count - 1;
        rblStatus.SelectedIndex = WebHelper.GetALLIndex();

        txtFindRouting1Low.Text = string.Empty;
        txtFindRouting1High.Text = string.Empty;
        txtFindRouting2Low.Text = string.Empty;
        txtFindRouting2High.Text = string.Empty;
        txtFindDateLow.Text = string.Empty;
        txtFindDateHigh.Text = string.Empty;
        txtFindDepositAccountLow.Text = string.Empty;
        txtFindDepositAccountHigh.Text = string.Empty;
        txtFindAccountNumLow.Text = string.Empty;
        txtFindAccountNumHigh.Text = string.Empty;
        txtFindCheckNumLow.Text = string.Empty;
        txtFindCheckNumHigh.Text = string.Empty;
        txtFindAmountLow.Text = string.Empty;
        txtFindAmountHigh.Text = string.Empty;
        txtFindItemNumberLow.Text = string.Empty;
        txtFindItemNumberHigh.Text = string.Empty;
        txtFindFRBDINLow.Text = string.Empty;
        txtFindFRBDINHigh.Text = string.Empty;
        txtFindFRBDINDateLow.Text = string.Empty;
        txtFindFRBDINDateHigh.Text = string.Empty;
    }

    #endregion

    #region ItemDetail Actions/NavActions

    /// <summary>
    /// Only ShowItem is handled; the page ignores every other browse action.
    /// </summary>
    protected void BrowseActionHandler(object sender, BrowseEventArgs BEA)
    {
        switch (BEA.Action)
        {
            case BrowseEventArgs.BrowseAction.ShowItem:
                ShowData(BEA.SelectedID, BEA.ReturnItemID);
                break;
        }
    }

    /// <summary>
    /// Swaps the matches panel for the detail panel and loads the chosen item into the first
    /// ucItemDetail found; it returns true even when no detail control was found.
    /// </summary>
    private bool ShowData(int ID, int ReturnItemID)
    {
        pnlMatches.Visible = false;
        pnlSelectedItem.Visible = true;

        ucItemDetail uid = null;
        // Only the panel's direct children are searched, so a ucItemDetail placed inside another
        // container would not be found.
        foreach (Control c in pnlSelectedItem.Controls)
        {
            if (c is ucItemDetail)
            {
                uid = (ucItemDetail)c;
                break;
            }
        }
        if (uid != null)
        {
            uid.DisplayItem(ID, ReturnItemID);
        }
        return true;
    }

    protected void ButtonBackToList_Click(object sender, EventArgs e)
    {
        NavBackFromDetail();
    }

    /// <summary>
    /// Refreshes the browse list on the way back so it is reloaded from the same criteria.
    /// </summary>
    private void NavBackFromDetail()
    {
        pnlSelectedItem.Visible = false;
        pnlMatches.Visible = true;
        ucBrowseItems1.RefreshData();
    }

    /// <summary>
    /// Saves the detail edits before returning, so the refresh in NavBackFromDetail runs after the
    /// accept call.
    /// </summary>
    protected void btnAccept_Click(object sender, EventArgs e)
    {
        ItemDetail1.AcceptChanges();
        NavBackFromDetail();
    }

    #endregion
}
